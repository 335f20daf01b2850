/*
 * Pairs a finished archive stream with its file name. Both serializers return one, and group
 * packaging uses Name as the entry name and in its order listing.
 */
namespace TelnoVik.GARLENOR.Channel
{
    using System.IO;

    public class SerializedPackage
    {
        private readonly Stream content;
        private readonly string name;

        public SerializedPackage(Stream content, string name)
        {
            this.content = content;
            this.name = name;
        }

        public Stream Content
        {
            get { return content; }
        }

        public string Name
        {
            get { return name; }
        }
    }
}
