/*
 * Exposes the Code column of the recordset held by the base class, calling GetTypedValue again on
 * every access and caching nothing.
 */
namespace Fensanix.Sbo.Logex.Data.ViewObjects
{
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// The quality statuses.
    /// </summary>
    public class TordeniaGetAllQualityStatusesView : TordeniaViewObject
    {
        public TordeniaGetAllQualityStatusesView(ISboRecordset recordset)
            : base(recordset)
        {
        }

        public string Code => Recordset.GetTypedValue<string>("Code");
    }
}
