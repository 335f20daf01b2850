/*
 * Describes one summed requisite as an element name, an attribute name and an optional operation
 * code that SummingRequisiteReader matches against text.
 */
namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
    public class SumReqProperty
    {
        public string ElementName { get; set; }
        public string AttributeName { get; set; }
        public string VidOperCode { get; set; }

        /// <summary>
        /// Expects "Element@Attribute": input without '@' throws IndexOutOfRangeException, and
        /// parts after a second '@' are ignored.
        /// </summary>
        public static SumReqProperty Simple(string elmAtt)
        {
            return new SumReqProperty
                {
                    ElementName = elmAtt.Split('@')[0],
                    AttributeName = elmAtt.Split('@')[1]
                };
        }

        public static SumReqProperty WithVidDoc(string elmAtt, string vidOperCode)
        {
            var sumReqProperty = Simple(elmAtt);
            sumReqProperty.VidOperCode = vidOperCode;
            return sumReqProperty;
        }
    }
}
