namespace KE.API.TransportObjects
{
    public class ExternNewsDocflowInfo
    {
        public ExternUrn Id { get; set; }

        public string Type { get; set; }
    }
}
