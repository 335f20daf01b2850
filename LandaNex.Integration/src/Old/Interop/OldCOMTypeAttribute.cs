using System;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop
{
    /// <summary>
    /// Этот атрибут помечает C# класс ИЛИ интерфейс, который создается только для задоволения потребностей COM-интеропа.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
    class OldCOMTypeAttribute : Attribute
    {
    }
}
