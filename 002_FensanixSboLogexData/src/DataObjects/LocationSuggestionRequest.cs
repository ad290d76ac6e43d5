namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// What a location suggestion is asked for: the items to move and the locations to leave out.
    /// </summary>
    public class LocationSuggestionRequest
    {
        public Collection<MoveItemInfo> ListOfItemsToMove { get; set; }
        public Collection<string> ListOfExcludedLocationCodes { get; set; }
        public Collection<string> ListOfUsedLocationCodes { get; set; }
    }
}
