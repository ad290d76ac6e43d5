/*
 * Exposes the Code column of the recordset held by the base class, calling GetTypedValue again on
 * every access and caching nothing.
 */
namespace Fensanix.Sbo.Logex.Data.ViewObjects
{
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// The add-on's warehouses.
    /// </summary>
    public class TordeniaGetAllOseWarehousesView : TordeniaViewObject
    {
        public TordeniaGetAllOseWarehousesView(ISboRecordset recordset)
            : base(recordset)
        {
        }

        public string Code => Recordset.GetTypedValue<string>("Code");
    }
}
