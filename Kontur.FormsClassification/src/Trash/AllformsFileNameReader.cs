/*
 * Builds lookup tables from the properties of every classification form. They map form file names
 * and form codes to gfv numbers and back, and are returned in a TrashContainer.
 */
using System.Collections.Generic;

namespace Kontur.FormsClassification.Trash
{
    using JetBrains.Annotations;

    /// <summary>
    /// Считыватель из данных мусорки
    /// </summary>
    [UsedImplicitly]
    internal class AllformsFileNameReader
    {
        public static TrashContainer ReadFromFormProperties( IClassification classification )
        {
            var fileNameMap = new Dictionary<string, int>();
            var reportFormCodeMap = new Dictionary<string, int>();
            var gfvFileNameMap = new Dictionary<int, string>();
            var gfvReportFormCodeMap = new Dictionary<int, string>();
            var forms = classification.Forms;
            foreach( var pair in forms )
            {
                var gfv = pair.Key;
                var form = pair.Value;

                // The allformsfilename property is preferred; filename is used only when
                // allformsfilename is null.
                var allformsfilename = form.Properties["allformsfilename"] ?? form.Properties["filename"];
                var formcode = form.Properties["formcode"];

                if( allformsfilename != null )
                {
                    // If several forms share a name, the name maps to the last of them in
                    // enumeration order, while each gfv keeps its own name.
                    fileNameMap[allformsfilename] = gfv;
                    gfvFileNameMap[gfv] = allformsfilename;
                }
                if( formcode != null )
                {
                    reportFormCodeMap[formcode] = gfv;
                    gfvReportFormCodeMap[gfv] = formcode;
                }
            }
            return new TrashContainer(fileNameMap, reportFormCodeMap, gfvFileNameMap, gfvReportFormCodeMap);
        }
    }
}
