namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    /// <summary>
    /// Status of a serial number link to a document; TordeniaSerialNumberLinkStatusConvertor maps it to the stored code.
    /// </summary>
    public enum TordeniaSerialNumberLinkStatus
    {
        NotProcessed
    }
}
