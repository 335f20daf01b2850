/*
 * A text type that stores values unchanged: String2Object returns the string itself, and
 * Object2String calls ToString on the stored object.
 */
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
    public class PlainTextType : DataType
    {
        public PlainTextType(SchemaTreeNode schemaTreeNode)
            : base(schemaTreeNode, false)
        {
        }

        public override string Object2String(object value)
        {
            return value.ToString();
        }

        public override object String2Object(string value)
        {
            return value;
        }
    }
}
