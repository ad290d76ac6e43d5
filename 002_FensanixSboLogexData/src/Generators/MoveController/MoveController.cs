using Fensanix.Foundation.Data.Sbo.Providers;

namespace Fensanix.Sbo.Logex.Data.Generators.MoveController
{
    /// <summary>
    /// The default move controller: it holds the connection, which is all a move controller is asked for.
    /// </summary>
    public class MoveController : SboProvider, IMoveController
    {
    }
}
