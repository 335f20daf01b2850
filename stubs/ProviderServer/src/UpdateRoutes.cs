// Stands in for the update server: the versions list given on the command line (--versions) at the address the
// auto-update fetcher reads, and the files of the update folder (--update-dir: classificationresources/updates.xml, the
// update packages ...) below /lite/.
//   GET /lite/autoupdate/v1/versions.xml   the versions file (<landaNexVersions><release version=.../></landaNexVersions>)
//   GET /lite/{path}                       {update-dir}/{path}
using System;
using System.IO;
using System.Linq;
using System.Xml;

namespace ProviderServer
{
    public class UpdateRoutes
    {
        public UpdateRoutes(ServerOptions options)
        {
            this.options = options;
        }

        public void Serve(Exchange x)
        {
            if(x.Method != "GET" || x.Segments.Any(s => s == ".." || s.Contains('/') || s.Contains('\\')))
                return;
            var path = string.Join("/", x.Segments.Skip(1));
            var file = path == "autoupdate/v1/versions.xml" && options.VersionsFile != null
                           ? options.VersionsFile
                           : options.UpdateDirectory == null ? null : Path.Combine(options.UpdateDirectory, Path.Combine(x.Segments.Skip(1).ToArray()));
            if(file != null && File.Exists(file))
                x.Reply(200, File.ReadAllBytes(file), file.EndsWith(".xml") ? "application/xml" : "application/octet-stream");
        }

        // The highest release of the versions file, or null without one.
        public static Version LatestVersion(ServerOptions options)
        {
            if(options.VersionsFile == null)
                return null;
            var document = new XmlDocument();
            document.Load(options.VersionsFile);
            return document.SelectNodes("landaNexVersions/release").Cast<XmlElement>().Select(r => new Version(r.GetAttribute("version"))).DefaultIfEmpty().Max();
        }

        private readonly ServerOptions options;
    }
}
