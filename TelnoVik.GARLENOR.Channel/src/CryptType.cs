namespace TelnoVik.GARLENOR.Channel
{
    /// <summary>
    /// The crypto provider type written into an Otp description as типСКЗИ.
    /// </summary>
    public class CryptType
    {
        private readonly string name;

        public CryptType(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }
    }
}
