/*
 * Plain mutable holder for one time block: its start moment and the XML element carrying its
 * content.
 */
using System;
using System.Xml;

namespace Kontur.FormsClassification.Core.Tools
{
    /// <summary>
    /// <see cref="ITimeBlock"/> implementation
    /// </summary>
    public class TimeBlock : ITimeBlock
    {
        public XmlElement Content { get; set; }

        public DateTime From { get; set; }
    }
}
