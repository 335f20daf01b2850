/*
 * Maps a page of docflows from the API to the local list model. It keeps TotalCount and converts
 * each docflow with the injected converter.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Converters
{
    public class DocflowsListDtoToLandanexDocflowsListConverter : IDocflowsListDtoToLandanexDocflowsListConverter
    {
        public DocflowsListDtoToLandanexDocflowsListConverter([NotNull] IDocflowDTOToLandanexDocflowConverter docflowConverter)
        {
            if (docflowConverter == null)
                throw new ArgumentNullException(nameof(docflowConverter));
            this.docflowConverter = docflowConverter;
        }

        public LandaNexDocflowsList Convert(DocflowsListDTO dto)
        {
            if (dto == null)
                throw new ArgumentNullException(nameof(dto));

            // TotalCount is copied unchanged rather than computed from the docflows here. A null
            // Docflows array becomes an empty array, and a null element inside it makes the item
            // converter throw.
            return new LandaNexDocflowsList
                {
                    TotalCount = dto.TotalCount,
                    Docflows = dto.Docflows != null ? Array.ConvertAll(dto.Docflows, docflow => docflowConverter.Convert(docflow)) : new LandaNexDocflow[0],
                };
        }

        private readonly IDocflowDTOToLandanexDocflowConverter docflowConverter;
    }
}
