namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Convertors
{
    using Foundation.Data.Sbo.BusinessObjects.Convertors;

    /// <summary>
    /// Stored codes of the move order status; SboCommands filters open orders on 'N'.
    /// </summary>
    public class TordeniaMoveOrderStatusConvertor : TordeniaEnumConvertor<TordeniaMoveOrderStatusConvertor, TordeniaMoveOrderStatus>
    {
        public TordeniaMoveOrderStatusConvertor()
        {
            Map(TordeniaMoveOrderStatus.NothingMoved, "N");
        }
    }
}
