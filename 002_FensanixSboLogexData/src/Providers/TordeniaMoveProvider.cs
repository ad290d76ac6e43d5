using System.Collections.Generic;

using Fensanix.Foundation.Data.Sbo;
using Fensanix.Sbo.Logex.Data.DataObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
	/// <summary>
	/// Provider for moves; all behaviour comes from <see cref="TordeniaMoveProviderBase"/>.
	/// </summary>
	public class TordeniaMoveProvider : TordeniaMoveProviderBase
	{
		public TordeniaMoveProvider(TordeniaDbConnection conn)
			: base(conn)
		{
		}

		/// <summary>
		/// The move items of all lines of a move order, as MakeMoveFromMoveOrder takes them.
		/// </summary>
		public List<MoveItemInfo> GetMoveItemInfoListFromMoveOrder(int docEntry)
		{
			return GetMoveItemInfoListFromMoveOrder(docEntry, null, 0, null);
		}
	}
}
