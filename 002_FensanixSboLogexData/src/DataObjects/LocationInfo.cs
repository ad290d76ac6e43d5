/*
 * Holds one storage location's codes, names and capacity flags; FreeSpaceForLogUnits is nullable,
 * so an unknown free space reads null, while the bool flags read false unless set.
 */
namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    /// <summary>
    /// A storage location suggested as a move destination.
    /// </summary>
    public class LocationInfo
    {
        public string LocationCode { get; set; }
        public string LocationName { get; set; }
        public string TordeniaWhsCode { get; set; }
        public string TordeniaWhsName { get; set; }
        public string SboWhsCode { get; set; }
        public bool IsEmpty { get; set; }
        public bool BlockMoveWhenNotEmpty { get; set; }
        public int? FreeSpaceForLogUnits { get; set; }
        public bool AllowedSuggestedLocation { get; set; }
    }
}
