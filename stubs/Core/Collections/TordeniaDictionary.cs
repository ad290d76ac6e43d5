// Stand-in for the maker's framework (Fensanix.Foundation): the framework's dictionary type.
using System.Collections.Generic;

namespace Fensanix.Foundation.Collections
{
    public class TordeniaDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public TordeniaDictionary()
        {
        }

        public TordeniaDictionary(IEqualityComparer<TKey> comparer) : base(comparer)
        {
        }
    }
}
