namespace Fensanix.Sbo.Logex.Data.Generators.PickListController
{
    using Foundation.Data.Sbo;
    using BusinessObjects;
    using DataObjects;

    /// <summary>
    /// Picks stock for the lines of a pick list and makes it ready.
    /// </summary>
    public interface IPickListController
    {
        TordeniaDbConnection Connection { get; set; }

        bool MakePicklistReady(PickListControllerParameters parameters, ref TordeniaPickList pickList, int? pickListLineNum);
    }
}
