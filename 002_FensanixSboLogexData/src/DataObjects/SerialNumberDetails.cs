namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    /// <summary>
    /// Keys of a serial number: the add-on's key and the ERP's system number.
    /// </summary>
    public class SerialNumberDetails
    {
        public int TordeniaInternalKey { get; set; }
        public int? SystemSerialNumber { get; set; }
    }
}
