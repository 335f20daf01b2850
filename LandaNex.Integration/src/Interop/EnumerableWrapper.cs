using System;
using System.Collections;
using System.Runtime.InteropServices;

using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Interop
{
    /// <summary>
    /// Этот класс предназначен только для использования интеграторами.
    /// <para /><br />Реализация обертки над IEnumerable для приема извне через COM-интерфейс.
    /// Для этого в класс следует добавить атрибут [ClassInterface(ClassInterfaceType.None)]
    /// и указать _EnumerableWrapper в качестве интерфейса. <para />
    /// Этот класс предполагается использовать для упаковки получаемых из функций объектов и 
    /// их последующей передачи в функции на стороне внешнего приложения:
    /// <para /><br />
    /// импорт этого класса в коммонАПИ <para />
    /// [DispId(2001)] 
    /// <para />
    /// BadDCInfos GetBadDCInfos(); 
    /// <para />
    /// результирующая его таблица в COM-интерфейсах импортированной библиотеки (LandaNex.exe.x86.tlb) </para> 
    ///<para/>
    /// interface __BadDCInfos <para />
    /// [DispId(-4)] <para />
    /// IUnknown* _NewEnum() ; <para />
    /// // Properties. <para /> 
    /// [DispId(1)] <para />
    /// VARIANT Item([MarshalAs(UnmanagedType.U2)] __int16 Index)  ; <para />
    /// [DispId(2)] <para />
    /// __int16 Count() ; <para />
    /// } ; <para />
    /// // Methods. <para />
    /// [DispId(3)] <para />
    /// void ForEach([MarshalAs(UnmanagedType.FunctionPtr)]    
    /// <para />
    /// PFN_ICOLLECTIONENUMPROC Callback, [MarshalAs(UnmanagedType.LPWStr)]   
    /// <para />
    /// LPWSTR Param) ; <para />
    /// [DispId(0)] <para />
    /// VARIANT Item([MarshalAs(UnmanagedType.LPWStr)]  
    /// <para />
    /// LPWSTR key) ; <para />
    /// }; 
    /// <para /> 
    /// interface BadDCInfos <para />
    /// [DispId(0)] <para />
    /// BadDCInfos();  <para />
    /// }; <para />
    /// и ее передачи в качестве аргумента на С++ </para>
    /// <para /><br />
    /// Создаем класс в интегрируемом приложении
    /// <para/> 
    /// public partial class Completer {<para />
    /// private EnumerableWrapper GetBadDCInfosAsEnumerableWrapper() {<para />
    ///	var t = new EnumerableWrapper(); <para />
    ///	t.Assign(GetBadDCInfos()); <para />
    /// return t;  <para />
    /// }<para />
    /// }<para/>
    /// <para />
    /// добавляем функцию в С++
    /// STDMETHOD(GetEnumerableWraperFromBadDCInfos) (/*[out, retval]*/_EnumerableWrapper **result);
    /// STDMETHOD(GetEnumerableWraperFromBadDCInfos) (_EnumerableWrapper **result) {<para />
    /// return m_comTypeHelper.CallScriptFunction<_EnumerableWrapper>(result, Methods.GetEnumerableWrapperFromBadDCInfos); <para />
    /// }
    /// <para />
    /// Создаем макрос для вызова функции из скрипта
    /// <para />
    /// Table.setValues(GetEnumerableWraperFromBadDCInfos());
    /// </summary>
    [Guid("26D7BDA3-A303-46ea-99F5-580472746EAA")]
    [ClassInterface(ClassInterfaceType.None)]
    [RegisteredComType]
    [Obsolete("Этот класс предназначен только для использования интеграторами.")]
    [OldCOMType]
    public class EnumerableWrapper : _EnumerableWrapper
    {
        #region Implementation of _EnumerableWrapper

        /// <summary>
        /// Assign an enumerable instance.
        /// </summary>
        public void Assign(IEnumerable enumerable)
        {
            // A null argument is rejected up front, so the wrapper never holds a null enumerator
            // once assigned.
            if (enumerable == null)
            {
                throw new ArgumentNullException("enumerable");
            }
            // Only the enumerator is kept, not the enumerable, so calling Assign again replaces
            // the current position with a fresh enumerator from the new source.
            enumerator = enumerable.GetEnumerator();
        }

        /// <summary>
        /// Resets the enumerator.
        /// </summary>
        public void Reset()
        {
            // Every member checks first, so a wrapper created through COM but never assigned fails
            // with a clear exception instead of a NullReferenceException.
            Check();
            // Whether Reset works depends on the assigned enumerator; many enumerators, such as
            // those from LINQ queries, throw NotSupportedException here.
            enumerator.Reset();
        }

        /// <summary>
        /// Tries to move next.
        /// </summary>
        public bool MoveNext()
        {
            Check();
            // Follows the usual IEnumerator contract: false once the sequence is exhausted, and
            // Current is only meaningful after a call that returned true.
            return enumerator.MoveNext();
        }

        /// <summary>
        /// Gets a current item.
        /// </summary>
        public Object Current
        {
            get
            {
                Check();
                // Items are handed to COM exactly as the source yields them; the wrapper does no
                // conversion of its own.
                return enumerator.Current;
            }
        }

        /// <summary>
        /// Shared guard for Reset, MoveNext and Current; Assign does not need it because it sets
        /// the field itself.
        /// </summary>
        private void Check()
        {
            if (enumerator == null)
            {
                throw new EnumerableWrapperNotAssignedException();
            }
        }

        #endregion

        /// <summary>
        /// Stays null until Assign is called, which is the state Check detects.
        /// </summary>
        private IEnumerator enumerator = null;
    }

    /// <summary>
    /// EnumerableWrapper is not assigned to an inner enumerator exception.
    /// </summary>
    public class EnumerableWrapperNotAssignedException : Exception
    {
        /// <summary>
        /// Creates an instance.
        /// </summary>
        public EnumerableWrapperNotAssignedException()
            : base("Экземпляру EnumerableWrapper не присвоен необходимый IEnumerable")
        {
        }
    }
}
