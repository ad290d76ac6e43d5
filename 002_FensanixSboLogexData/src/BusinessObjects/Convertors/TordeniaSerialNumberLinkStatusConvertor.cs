namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Convertors
{
    using Foundation.Data.Sbo.BusinessObjects.Convertors;

    /// <summary>
    /// Stored codes of the serial number link status.
    /// </summary>
    public class TordeniaSerialNumberLinkStatusConvertor : TordeniaEnumConvertor<TordeniaSerialNumberLinkStatusConvertor, TordeniaSerialNumberLinkStatus>
    {
        public TordeniaSerialNumberLinkStatusConvertor()
        {
            Map(TordeniaSerialNumberLinkStatus.NotProcessed, "N");
        }
    }
}
