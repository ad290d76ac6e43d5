using Fensanix.Foundation.Data.Sbo;

namespace Fensanix.Sbo.Logex.Data.Providers
{
  /// <summary>
  /// Provider for the General data object; all behaviour comes from <see cref="TordeniaGeneralProviderBase"/>.
  /// </summary>
  public class TordeniaGeneralProvider : TordeniaGeneralProviderBase
  {

    public TordeniaGeneralProvider(TordeniaDbConnection conn)
      : base(conn)
    {
    }
  }
}
