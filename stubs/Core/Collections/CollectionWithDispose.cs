// Stand-in for the maker's framework (Fensanix.Foundation): a collection that disposes its items.
using System;
using System.Collections.ObjectModel;

namespace Fensanix.Foundation.Collections
{
    public class CollectionWithDispose<T> : Collection<T>, IDisposable
    {
        public void Dispose()
        {
            foreach (T item in this)
            {
                (item as IDisposable)?.Dispose();
            }
        }
    }
}
