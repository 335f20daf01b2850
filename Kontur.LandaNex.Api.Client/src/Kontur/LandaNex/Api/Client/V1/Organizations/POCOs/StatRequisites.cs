/*
 * The StatRequisites of an OrganizationDto: two codes, both kept as strings.
 */
namespace Kontur.LandaNex.Api.Client.V1.Organizations.POCOs
{
    public class StatRequisites
    {
        public string Okpo { get; set; }

        public string Togs { get; set; }
    }
}
