namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Convertors
{
    using Foundation.Data.Sbo.BusinessObjects.Convertors;

    /// <summary>
    /// Stored codes of whether a move order's logistic units move in one go.
    /// </summary>
    public class TordeniaMoveInOneTimeConvertor : TordeniaEnumConvertor<TordeniaMoveInOneTimeConvertor, TordeniaMoveInOneTime>
    {
        public TordeniaMoveInOneTimeConvertor()
        {
            Map(TordeniaMoveInOneTime.CanBeInOneTime, "Y");
            Map(TordeniaMoveInOneTime.CannotBeMovedInOneTime, "N");
            Map(TordeniaMoveInOneTime.MustBeMovedInOneTime, "M");
        }
    }
}
