using Fensanix.Sbo.Logex.Data.DataObjects;

namespace Fensanix.Sbo.Logex.Data.Providers.Generics
{
    /// <summary>
    /// A move item taken back from a pick list (see TordeniaPickListProvider.UndoPicking).
    /// </summary>
    public class MoveItemInfoExtended : MoveItemInfo
    {
    }
}
