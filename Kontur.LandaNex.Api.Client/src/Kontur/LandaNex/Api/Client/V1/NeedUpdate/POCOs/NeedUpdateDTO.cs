/*
 * The answer of NeedUpdateClient.Get. Flag is false when the field is absent.
 */
namespace Kontur.LandaNex.Api.Client.V1.NeedUpdate.POCOs
{
    public class NeedUpdateDTO
    {
        public bool Flag { get; set; }
    }
}
