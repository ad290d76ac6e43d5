namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Convertors
{
    using Foundation.Data.Sbo.BusinessObjects.Convertors;

    /// <summary>
    /// Stored codes of the move order line stock level.
    /// </summary>
    public class TordeniaMoveOrderStockLevelConvertor : TordeniaEnumConvertor<TordeniaMoveOrderStockLevelConvertor, TordeniaMoveOrderStockLevel>
    {
        public TordeniaMoveOrderStockLevelConvertor()
        {
            Map(TordeniaMoveOrderStockLevel.None, "N");
        }
    }
}
