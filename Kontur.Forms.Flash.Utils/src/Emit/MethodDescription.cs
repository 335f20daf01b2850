/*
 * Splits a text such as "Foo(int, out decimal x)" into the method name "Foo" and one
 * ParameterDescription per comma-separated part, here "int" and "out decimal x". Empty parentheses
 * give an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Kontur.Forms.Flash.Utils.Emit
{
    public class MethodDescription
    {
        /// <summary>
        /// The Signature group repeats, so each parameter becomes one capture. The match is not
        /// anchored, so text around the first match is ignored.
        /// </summary>
        private static readonly Regex methodWithSignatureRegex =
            new Regex(@"(?<MethodName>\w+)\((?<Signature>.+?)?(,\s*(?<Signature>.+?))*\)", RegexOptions.Compiled);

        private MethodDescription(string methodName, List<ParameterDescription> parameters)
        {
            MethodName = methodName;
            Parameters = parameters;
        }

        public string MethodName { get; }
        public List<ParameterDescription> Parameters { get; }

        public static MethodDescription Parse(string methodWithSignature)
        {
            var match = methodWithSignatureRegex.Match(methodWithSignature);
            if (!match.Success)
            {
                throw new InvalidOperationException("Строка '" + methodWithSignature +
                                                    "' не выглядит как сигнатура метода");
            }
            return new MethodDescription(
                match.Groups["MethodName"].Value,
                match
                .Groups["Signature"].Captures
                .Cast<Capture>()
                .Select(x => ParameterDescription.Parse(x.Value))
                .ToList());
        }

        public void Deconstruct(out string methodName, out List<ParameterDescription> parameters)
        {
            methodName = MethodName;
            // ToList hands out a new list, so changing it leaves Parameters untouched.
            parameters = Parameters.ToList();
        }
    }
}
