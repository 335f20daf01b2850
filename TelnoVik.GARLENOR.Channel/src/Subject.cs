/*
 * Identifies a party by type and id; serializers write the id unchanged and translate the type in
 * the OTP format.
 */
namespace TelnoVik.GARLENOR.Channel
{
    public class Subject
    {
        private readonly string type;
        private readonly string id;

        public Subject(string type, string id)
        {
            this.type = type;
            this.id = id;
        }

        public string Type
        {
            get { return type; }
        }

        public string Id
        {
            get { return id; }
        }
    }
}
