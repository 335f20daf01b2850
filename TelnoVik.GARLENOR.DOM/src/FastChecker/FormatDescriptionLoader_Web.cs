/*
 * Loads every file in a folder as format-description XML when constructed. It keeps only those
 * descriptions whose legacyCode is a key of the AllowedFormsList Hashtable in settings. Lookups
 * then search this in-memory list.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace TelnoVik.GARLENOR.DOM.FastChecker
{
    public class FormatDescriptionLoader_Web : IFormatDescriptionLoader
    {
        private readonly List<FormatDescription> formatDescriptions = new List<FormatDescription>();
        public FormatDescriptionLoader_Web(string folder, Settings settings)
        {
            var di = new DirectoryInfo(folder);
            // A file that is not well-formed XML makes Load throw and aborts construction.
            foreach (FileInfo fileInfo in di.GetFiles())
            {
                var d = new XmlDocument();
                // With no resolver set, external resources referenced by a file are not fetched
                // while loading.
                d.XmlResolver = null;
                using (var stream = fileInfo.OpenRead())
                    d.Load(stream);
                var formatDescription = new FormatDescription(d.DocumentElement);
                if (((Hashtable)settings["AllowedFormsList"]).Contains(formatDescription.LegacyCode))
                    formatDescriptions.Add(formatDescription);
            }
        }
        #region IFormatDescriptionLoader Members
        /// <summary>
        /// Returns the first description whose Code and Version equal the arguments exactly, or
        /// null. A null argument never matches, because missing attributes read as empty strings.
        /// </summary>
        public FormatDescription LoadFormat(string кнд, string версия)
        {
            return formatDescriptions.FirstOrDefault(f => f.Code == кнд && f.Version == версия);
        }
        #endregion
    }

}
