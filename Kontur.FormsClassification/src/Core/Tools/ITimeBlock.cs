using System;
using System.Xml;

namespace Kontur.FormsClassification.Core.Tools
{
    /// <summary>
    /// Time Block contract
    /// </summary>
    public interface ITimeBlock
    {
        /// <summary>
        /// Moment from which to apply this content
        /// </summary>
        DateTime From { get; }

        /// <summary>
        /// xml content of time block
        /// </summary>
        XmlElement Content { get; set; }
    }
}
