namespace Fensanix.Sbo.Logex.Data
{
    /// <summary>
    /// The filter of the pick list proposal manager query.
    /// </summary>
    public class PicklistProposalManagerParams
    {
    }
}
