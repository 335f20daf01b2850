/*
 * One parameter of a parsed method signature: its type and, for out parameters, the name of the
 * local that receives the value.
 */
using System;
using System.Linq;

namespace Kontur.Forms.Flash.Utils.Emit
{
    public class ParameterDescription
    {
        public ParameterDescription(Type type, string outName = null)
        {
            Type = type;
            OutName = outName;
        }

        public Type Type { get; }
        public string OutName { get; }

        /// <summary>
        /// Out-ness is signalled only by a non-null OutName.
        /// </summary>
        public bool IsOut => OutName != null;

        /// <summary>
        /// An out parameter appears in a method signature as the by-ref form of its type.
        /// </summary>
        public Type SignatureType => IsOut ? Type.MakeByRefType() : Type;

        public static ParameterDescription Parse(string parameter)
        {
            // Accepts exactly "type" or "out type name"; splitting on spaces tolerates extra
            // spaces. Anything else, such as "ref int x", throws InvalidOperationException.
            var splitted = parameter.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (splitted.Count == 1)
            {
                return new ParameterDescription(
                    CompilerHelper.ToType(splitted[0]));
            }
            if (splitted.Count == 3 && splitted[0] == "out")
            {
                return new ParameterDescription(
                    CompilerHelper.ToType(splitted[1]),
                    splitted[2]);
            }
            else
            {
                throw new InvalidOperationException("Не удалось получить параметр из строки '" + parameter + "'");
            }
        }

        public string GetText()
        {
            if (IsOut)
                return $"out {Type} {OutName}";
            else
                return Type.ToString();
        }
    }
}
