/*
 * A disposable resolver that returns one or all registered instances of a type, chosen by generic
 * argument or by Type.
 */
using System;
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Container
{
    public interface ISessionContainer : IDisposable
    {
        T Get<T>();
        object Get(Type type);
        IEnumerable<T> GetAll<T>();
        IEnumerable<object> GetAll(Type type);
    }
}
