/*
 * One named value of a docflow's meta, with both parts held as strings.
 */
namespace Kontur.LandaNex.Api.Client.V1.Docflows.POCOs
{
    public class DCMetaItemDTO
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
