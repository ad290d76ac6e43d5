namespace Fensanix.Sbo.Logex.Data.ViewObjects
{
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// The lines of a move, live or archived.
    /// </summary>
    public class TordeniaGetAllMoveLinesView : TordeniaViewObject
    {
        public TordeniaGetAllMoveLinesView(ISboRecordset recordset)
            : base(recordset)
        {
        }
    }
}
