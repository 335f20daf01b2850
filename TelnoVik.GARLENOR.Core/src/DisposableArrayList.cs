/*
 * An ArrayList whose Dispose disposes each element that implements IDisposable, in list order.
 * Other elements are skipped, and the list keeps its contents.
 */
using System;
using System.Collections;

namespace TelnoVik.GARLENOR.Core
{
    public class DisposableArrayList : ArrayList, IDisposable
    {
        public void Dispose()
        {
            foreach(object obj in this)
            {
                var disposable = obj as IDisposable;
                if(disposable != null)
                    disposable.Dispose();
            }
        }
    }
}
