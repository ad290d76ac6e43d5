namespace Fensanix.Sbo.Logex.Data.Generators.PicklistProposalManagerController
{
    using Foundation.Collections;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// Names the view, sort order and localization key of the pick list proposal manager screen.
    /// </summary>
    public interface IPicklistProposalManagerController
    {
        string GetOrderBy(TordeniaDictionary<string, TordeniaParameterValue> parameters, PicklistProposalManagerOptions options);

        string GetViewName(TordeniaDictionary<string, TordeniaParameterValue> parameters, PicklistProposalManagerOptions options);

        string GetLocalizationKey(TordeniaDictionary<string, TordeniaParameterValue> parameters, PicklistProposalManagerOptions options);
    }
}
