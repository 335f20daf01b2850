/*
 * The answer of GetDocflowsList: a count as a long, plus an array of docflows.
 */
namespace Kontur.LandaNex.Api.Client.V1.Docflows.POCOs
{
    public class DocflowsListDTO
    {
        public long TotalCount { get; set; }

        public DocflowDTO[] Docflows { get; set; }
    }
}
