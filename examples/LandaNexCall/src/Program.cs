/*
 * Runs one method of the LandaNex integration library from the command line and prints its result.
 * Main first looks for an exported class with the given name. A found class is created and, when
 * it has Initialize(string, string), initialized; otherwise the app is initialized and the named
 * service is fetched. Invoke picks an overload by name and argument count, Convert turns each
 * string argument into its parameter's type, Print walks the result, and finally shuts the target
 * down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TelnoVik.GARLENOR.LandaNex.Integration;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;

namespace LandaNexCall
{
    /// <summary>
    /// What an accounting program does with the integration library: initialize it, call one method of a
    /// service (by its name) or of a COM class (created by its class name), print what comes back, shut down.
    /// Usage: LandaNexCall.exe &lt;ServiceName|COM class&gt; &lt;Method&gt; [args...]
    /// </summary>
    public static class Program
    {
        private const string ClientId = "LandaNexCall";
        private const string ClientVersion = "1.0";

        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: LandaNexCall.exe <ServiceName|COM class> <Method> [args...]");
                return 2;
            }
            // A matching exported class is tried first, so a class and a service with the same
            // name resolve to the class.
            var comType = FindComType(args[0]);
            var app = LandaNexApp.GetLandaNexApp();
            object target = null;
            try
            {
                if (comType != null)
                {
                    target = Activator.CreateInstance(comType);
                    // A COM client initializes the object before any other call.
                    var initialize = comType.GetMethod("Initialize", new[] {typeof(string), typeof(string)});
                    // Initialize is skipped when the requested method's name starts with
                    // Initialize, so the caller's own Initialize call is not preceded by a second
                    // one.
                    if (initialize != null && !args[1].StartsWith("Initialize"))
                        initialize.Invoke(target, new object[] {ClientId, ClientVersion});
                }
                else
                {
                    app.Initialize(ClientId, ClientVersion);
                    target = app.GetService(args[0]);
                    if (target == null)
                        throw new ArgumentException("No service or COM class " + args[0] + "; services: " + string.Join(", ", app.GetAvailableServices()));
                }
                Print(Invoke(target, args[1], args.Skip(2).ToArray()), "", 0);
                return 0;
            }
            catch (Exception e)
            {
                // Reflection wraps an exception thrown by the called method in
                // TargetInvocationException, so the inner exception is printed instead.
                Console.Error.WriteLine((e is TargetInvocationException ? e.InnerException : e).ToString());
                return 1;
            }
            finally
            {
                try
                {
                    // A COM object is shut down only if it was created and has a parameterless
                    // Shutdown. On the service path the app is shut down even when Initialize or
                    // the call failed.
                    var shutdown = comType == null ? null : comType.GetMethod("Shutdown", Type.EmptyTypes);
                    if (shutdown != null && target != null)
                        shutdown.Invoke(target, null);
                    else if (comType == null)
                        app.Shutdown();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("Shutdown: " + (e.InnerException ?? e).Message);
                }
            }
        }

        /// <summary>
        /// A public class of the library with a public parameterless constructor, named in full or by its
        /// last parts ("LandaNexCoreCOMAdapter", "COM.LandaNexApp").
        /// </summary>
        private static Type FindComType(string name)
        {
            // Services are excluded, so a service name falls through to GetService. When several
            // classes match by suffix, the shortest full name wins: for "Foo", "A.Foo" is chosen
            // over "A.B.Foo".
            return typeof(LandaNexApp).Assembly.GetExportedTypes()
                .Where(t => t.IsClass && !t.IsAbstract && !typeof(IService).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                .Where(t => t.FullName == name || t.FullName.EndsWith("." + name))
                .OrderBy(t => t.FullName.Length)
                .FirstOrDefault();
        }

        private static object Invoke(object target, string methodName, string[] args)
        {
            // Every public overload with the right name and exactly as many parameters as
            // arguments is a candidate; optional and params parameters get no special treatment.
            var methods = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.Name == methodName && m.GetParameters().Length == args.Length).ToList();
            Exception error = new MissingMethodException(target.GetType().FullName, methodName + " with " + args.Length + " arguments");
            foreach (var method in methods)
            {
                object[] values;
                try
                {
                    // If an argument cannot be converted for this overload, the error is kept and
                    // the next overload is tried. When all of them fail, the last conversion error
                    // is thrown.
                    values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
                }
                catch (Exception e)
                {
                    error = e;
                    continue;
                }
                var result = method.Invoke(target, values);
                return method.ReturnType == typeof(void) ? "(done)" : result;
            }
            throw error;
        }

        /// <summary>
        /// "null" gives null; string[] and other collections come as comma lists; byte[] is read from a file path.
        /// </summary>
        private static object Convert(string text, Type type)
        {
            // For a non-nullable value type, "null" is not special and fails in the conversion
            // below, which moves Invoke on to another overload.
            if (text == "null" && (!type.IsValueType || Nullable.GetUnderlyingType(type) != null))
                return null;
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(string) || type == typeof(object))
                return text;
            // This is checked before the collection case, so a byte[] argument is taken as a file
            // path rather than a comma list.
            if (type == typeof(byte[]))
                return File.ReadAllBytes(text);
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            if (type == typeof(Guid))
                return Guid.Parse(text);
            if (type == typeof(DateTime))
                return DateTime.Parse(text, CultureInfo.InvariantCulture);
            var itemType = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : type == typeof(IEnumerable) ? typeof(string) : null;
            if (itemType != null && typeof(IEnumerable).IsAssignableFrom(type))
            {
                // An empty string gives no items. Parts are not trimmed, so "1, 2" passes " 2",
                // with its space, to the item conversion.
                var items = text.Length == 0 ? new string[0] : text.Split(',');
                var array = Array.CreateInstance(itemType, items.Length);
                for (var i = 0; i < items.Length; i++)
                    array.SetValue(Convert(items[i], itemType), i);
                // The array is passed as it is when the parameter accepts it, as string[] or
                // IEnumerable<int> do. Otherwise a List of the item type is built from it: "1,2,3"
                // for List<int> gives int[] {1, 2, 3}, then a List<int> of those three.
                return type.IsAssignableFrom(array.GetType()) ? array : Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType), array);
            }
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Plain values as they are, collections item by item, other objects with their public properties;
        /// an object inside an object is shown one level deep, deeper ones by their text.
        /// </summary>
        private static void Print(object value, string indent, int depth)
        {
            // Order matters here. A string is IEnumerable, so it must be caught as plain first,
            // and byte[] comes before the collection case so that its length is shown instead of
            // every byte.
            if (IsPlain(value))
                Console.WriteLine(indent + (value ?? "null"));
            else if (value is byte[])
                Console.WriteLine(indent + "(" + ((byte[])value).Length + " bytes)");
            else if (value is IEnumerable)
            {
                var index = 0;
                foreach (var item in (IEnumerable)value)
                {
                    Console.WriteLine(indent + "[" + index++ + "]");
                    Print(item, indent + "  ", depth);
                }
                if (index == 0)
                    Console.WriteLine(indent + "(empty)");
            }
            else if (depth > 1)
                Console.WriteLine(indent + value);
            else
            {
                Console.WriteLine(indent + value.GetType().FullName);
                foreach (var property in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
                {
                    object propertyValue;
                    try
                    {
                        // A throwing getter is shown as "! message", so one failing property does
                        // not end the output.
                        propertyValue = property.GetValue(value, null);
                    }
                    catch (Exception e)
                    {
                        propertyValue = "! " + (e.InnerException ?? e).Message;
                    }
                    if (IsPlain(propertyValue))
                        Console.WriteLine(indent + "  " + property.Name + ": " + (propertyValue ?? "null"));
                    else
                    {
                        Console.WriteLine(indent + "  " + property.Name + ":");
                        Print(propertyValue, indent + "    ", depth + 1);
                    }
                }
            }
        }

        private static bool IsPlain(object value)
        {
            // decimal, Guid and DateTime are listed because they are not primitive types, while
            // int, bool, double and char are.
            return value == null || value is string || value is Guid || value is DateTime || value is decimal || value.GetType().IsPrimitive || value.GetType().IsEnum;
        }
    }
}
