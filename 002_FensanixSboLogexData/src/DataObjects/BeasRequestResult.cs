namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// The outcome of a production-integration request: the pick list made and its lines.
    /// </summary>
    public class BeasRequestResult
    {
        public int? PickListDocEntry { get; set; }
        public bool IsPickListReady { get; set; }
        public string TargetLocationCode { get; set; }
        public Collection<BeasRequestResultLine> Lines { get; } = new Collection<BeasRequestResultLine>();
    }
}
