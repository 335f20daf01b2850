/*
 * Reads embedded manifest resources from one assembly, which defaults to the one running this
 * code. GetResource returns the stream of the first resource whose name ends with the given text.
 * GetAllResources opens every resource whose name matches a regular expression and pairs it with a
 * name shortened past the assembly name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Kontur.FormsClassification.Tools
{
    public class AssemblyResourcesHelper
    {
        private readonly Assembly assembly;

        public AssemblyResourcesHelper(Assembly assembly = null)
        {
            this.assembly = assembly ?? Assembly.GetExecutingAssembly();
        }

        /// <summary>
        /// Returns the first suffix match in manifest order, so a short name like "a.xml" also
        /// matches "data.xml"; throws when nothing matches.
        /// </summary>
        public Stream GetResource(string name)
        {
            foreach (var resName in assembly.GetManifestResourceNames())
                if (resName.EndsWith(name))
                    return assembly.GetManifestResourceStream(resName);
            throw new Exception("Файл "+name+" не найден в ресурсах");
        }

        public IList<NamedStream> GetAllResources(string pattern)
        {
            var res = new List<NamedStream>();
            foreach (var resName in assembly.GetManifestResourceNames())
            {
                var regex = new Regex(pattern);
                var match = regex.Match(resName);
                if (!match.Success)
                {
                    continue;
                }
                // Each matching stream is opened here and handed back undisposed, so the caller
                // owns and must close it.
                var stream = assembly.GetManifestResourceStream(resName);
                res.Add(new NamedStream
                {
                    Name = resName.SubstringAfterFirstIndex(assembly.GetName().Name + "."),
                    Stream = stream,
                });
            }
            return res;
        }
    }
}
