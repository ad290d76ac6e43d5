namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Convertors
{
    using Foundation.Data.Sbo.BusinessObjects.Convertors;

    /// <summary>
    /// Stored codes of the move order type; SboCommands selects replenish orders by 'R'.
    /// </summary>
    public class TordeniaMoveOrderTypeConvertor : TordeniaEnumConvertor<TordeniaMoveOrderTypeConvertor, TordeniaMoveOrderType>
    {
        public TordeniaMoveOrderTypeConvertor()
        {
            Map(TordeniaMoveOrderType.PutAway, "P");
            Map(TordeniaMoveOrderType.PutAwayProduction, "O");
            Map(TordeniaMoveOrderType.Replenish, "R");
        }
    }
}
