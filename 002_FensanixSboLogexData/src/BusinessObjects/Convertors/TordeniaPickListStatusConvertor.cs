/*
 * Pairs each TordeniaPickListStatus value with the one-letter code stored for it; the base
 * convertor translates between the two in both directions.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Convertors
{
    using Foundation.Data.Sbo.BusinessObjects.Convertors;

    /// <summary>
    /// Stored codes of the pick list and pick list line status.
    /// </summary>
    public class TordeniaPickListStatusConvertor : TordeniaEnumConvertor<TordeniaPickListStatusConvertor, TordeniaPickListStatus>
    {
        /// <summary>
        /// Every status needs a distinct letter. PartiallyPacked is stored as A and Packed as K, so
        /// P belongs only to Picked.
        /// </summary>
        public TordeniaPickListStatusConvertor()
        {
            Map(TordeniaPickListStatus.NotReady, "N");
            Map(TordeniaPickListStatus.Ready, "R");
            Map(TordeniaPickListStatus.Picked, "P");
            Map(TordeniaPickListStatus.PartiallyPacked, "A");
            Map(TordeniaPickListStatus.Packed, "K");
            Map(TordeniaPickListStatus.Closed, "C");
            Map(TordeniaPickListStatus.ForcedClosed, "F");
        }
    }
}
