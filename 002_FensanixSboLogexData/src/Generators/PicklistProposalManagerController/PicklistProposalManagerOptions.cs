namespace Fensanix.Sbo.Logex.Data.Generators.PicklistProposalManagerController
{
    /// <summary>
    /// The kind of documents the pick list proposal manager screen shows.
    /// </summary>
    public enum PicklistProposalManagerOptions
    {
        Sales,
        Transfer,
        Production
    }
}
