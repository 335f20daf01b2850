/*
 * Lazily reads a delivery notification's XML content and exposes the file id from the root /Файл
 * element and the receive date and time from /Файл/Документ/СвИзвещП. Both properties share one
 * parse, guarded by the parsed flag, so the content stream is opened at most once per instance.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    internal class DeliveryNotificationContentParser
    {
        public DeliveryNotificationContentParser(IData content)
        {
            this.content = content;
        }

        public DateTime? ReceiveDateTime
        {
            get
            {
                ParseIfNeeded();
                return receiveDateTime;
            }
        }

        public string IdFile
        {
            get
            {
                ParseIfNeeded();
                return idFile;
            }
        }

        /// <summary>
        /// Runs once: the finally block sets parsed even on an early return or an exception, so a
        /// failed parse is logged, not rethrown and not retried, and the properties keep whatever
        /// was read before it stopped.
        /// </summary>
        private void ParseIfNeeded()
        {
            if(parsed)
                return;
            try
            {
                using(var stream = content.GetStream())
                {
                    // DTDs are ignored and no XmlResolver is set, so no external entities or
                    // documents are fetched while loading.
                    var xdoc = new XPathDocument(XmlReader.Create(stream, new XmlReaderSettings {DtdProcessing = DtdProcessing.Ignore, XmlResolver = null}));
                    var navigator = xdoc.CreateNavigator();

                    var receiveNode = navigator.SelectSingleNode("/Файл");
                    if(receiveNode == null)
                        return;

                    // Set before the inner node is checked, so a file with the root but no
                    // СвИзвещП yields an IdFile and a null ReceiveDateTime; GetAttribute returns
                    // an empty string, not null, when the attribute is absent.
                    idFile = receiveNode.GetAttribute("ИдФайл", string.Empty);

                    var receiveInfoNode = navigator.SelectSingleNode("/Файл/Документ/СвИзвещП");
                    if(receiveInfoNode == null)
                        return;

                    var datePol = receiveInfoNode.GetAttribute("ДатаПол", string.Empty);
                    var timePol = receiveInfoNode.GetAttribute("ВремяПол", string.Empty);
                    receiveDateTime = DateTimeFormats.Build(datePol, timePol, "dd.MM.yyyy HH.mm.ss");
                }
            }
            catch(Exception e)
            {
                Log.Error("При разборе извещения о получении произошла ошибка.", e);
            }
            finally
            {
                parsed = true;
            }
        }

        private static readonly ILog Log = LogManager.GetLogger("");
        private readonly IData content;
        private bool parsed;
        private DateTime? receiveDateTime;
        private string idFile;
    }
}
