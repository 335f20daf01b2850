/*
 * The description part of DocflowDTO. GFVs are ints here, while DocumentDescriptionDTO keeps its
 * Gfv as a string.
 */
namespace Kontur.LandaNex.Api.Client.V1.Docflows.POCOs
{
    public class DocflowDescriptionDTO
    {
        public int[] GFVs { get; set; }

        public string FssId { get; set; }

        public string Recipient { get; set; }

        public SfrSection[] SfrSections { get; set; }

        public string PfrRegistrationNumber { get; set; }
    }
}
