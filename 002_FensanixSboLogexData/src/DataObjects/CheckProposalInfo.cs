namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    /// <summary>
    /// The reason a base document line got no or too little stock on its pick list proposal.
    /// </summary>
    public class CheckProposalInfo
    {
        public int DocEntry { get; set; }
        public int LineNum { get; set; }
        public ReasonInfo ReasonInfo { get; set; }
    }
}
