/*
 * A list that owns its items: disposing it disposes each non-null item and ignores any exception,
 * so one failing item does not stop the rest.
 */
using System;
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.Cryptography.Utilities
{
    public class DisposableList<TItem> : List<TItem>, IDisposable
        where TItem : class, IDisposable
    {
        public void Dispose()
        {
            foreach(var item in this)
            {
                try
                {
                    if(item != null) item.Dispose();
                }
                catch
                {
                }
            }
        }
    }
}
