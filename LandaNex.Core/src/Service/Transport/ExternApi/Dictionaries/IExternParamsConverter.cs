/*
 * Declares two-way conversion between an extern parameter type and a format-4 parameter type, with
 * a Get form and a Find form for each direction. It is marked obsolete, so every use draws a
 * warning.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries
{
    [Obsolete("petrov. Выпилить этот класс, а зачем и его родителя как только представится возможность")]
    public interface IExternParamsConverter<TExtern, TFormat4>
    {
        TExtern GetExtern(TFormat4 format4Param);
        TExtern FindExtern(TFormat4 format4Param);
        TFormat4 GetFormat4(TExtern externParam);
        TFormat4 FindFormat4(TExtern externParam);
    }
}
