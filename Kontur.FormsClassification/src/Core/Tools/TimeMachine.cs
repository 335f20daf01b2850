using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace Kontur.FormsClassification.Core.Tools
{
    /// <summary>
    /// Time Block manager
    /// </summary>
    public class TimeMachine
    {
        private readonly List<NamedTimeBlock> timeBlocks;

        /// <param name="namedStreams">Классификация, в формате тайм-блоков</param>
        public TimeMachine(IEnumerable<NamedStream> namedStreams)
        {
            var timeBlocksEnumerable = ConvertStreamsToTimeBlocks(namedStreams);
            // Every stream is read and parsed here, once; later calls reuse this list, so newest
            // blocks come first.
            timeBlocks = timeBlocksEnumerable.OrderByDateTimeDescending().ToList();
        }

        /// <summary>
        /// Shift future time blocks to <paramref name="from"/>
        /// </summary>
        public IEnumerable<NamedStream> ShiftToDateTime(DateTime from)
        {
            var timeBlocksEnumerable = timeBlocks.GetFromPast(from);
            return ConvertToNamedStreams(timeBlocksEnumerable);
        }

        /// <summary>
        /// Convert array <see cref="NamedTimeBlock"/> to <see cref="NamedStream"/>
        /// </summary>
        private static IEnumerable<NamedStream> ConvertToNamedStreams(IEnumerable<NamedTimeBlock> timeBlocks)
        {
            foreach (var i in timeBlocks)
            {
                // Only the inner XML is written, without the timeBlock wrapper or its from
                // attribute. Several top-level children give a fragment rather than one document.
                byte[] content = Encoding.UTF8.GetBytes(i.Content.InnerXml);
                // A new stream is made on each enumeration, and the caller owns it.
                var stream = new MemoryStream(content);

                yield return new NamedStream
                {
                    Name = i.Name,
                    Stream = stream
                };
            }
        }

        /// <summary>
        /// Convert from <see cref="NamedStream"/> to array <see cref="NamedTimeBlock"/>
        /// </summary>
        private static IEnumerable<NamedTimeBlock> ConvertStreamToTimeBlocks(NamedStream namedStream)
        {
            var xmlDocument = new XmlDocument();
            var resourceName = namedStream.Name;
            // The stream is rewound first, so a stream that was already read is loaded from its
            // start.
            xmlDocument.Load(namedStream.Stream.SeekToOrigin());

            var timeBlocksEnumerable = xmlDocument.ToTimeBlocks();
            foreach (var (timeBlock, index) in timeBlocksEnumerable.Select((n, i) => (n, i)))
            {
                yield return new NamedTimeBlock
                {
                    Name = resourceName + (index == 0 ? string.Empty : index.ToString()),
                    From = timeBlock.From,
                    Content = timeBlock.Content
                };
            }
        }

        /// <summary>
        /// Convert <see cref="NamedStream"/> to array <see cref="NamedTimeBlock"/>
        /// </summary>
        private static IEnumerable<NamedTimeBlock> ConvertStreamsToTimeBlocks(IEnumerable<NamedStream> resources)
        {
            // Streams are parsed in order, one after another, into a single flat sequence.
            return resources.Select(ConvertStreamToTimeBlocks).SelectMany(i => i);
        }

        /// <summary>
        /// <see cref="TimeBlock"/> with name
        /// </summary>
        private class NamedTimeBlock : TimeBlock
        {
            /// <summary>
            /// <see cref="TimeBlock"/>'s file name 
            /// </summary>
            public string Name { get; set; }
        }
    }
}
