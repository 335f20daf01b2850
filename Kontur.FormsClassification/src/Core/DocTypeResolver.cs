/*
 * Maps document type codes to form version numbers. A fixed table gives candidate versions, and a
 * contract version per type is read once, at construction, from a comma-separated property of one
 * classification format. Lookups for unknown types return null rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kontur.FormsClassification.Exceptions;
using Vostok.Logging.Abstractions;


namespace Kontur.FormsClassification.Core
{
    public class DocTypeResolver : IDocTypeResolver
    {
        private const string mappingDocTypeToContractGfPropertyName = "mappingDocTypeToContractGf";

        private readonly Dictionary<string, List<int>> docTypeToGfvs =
            new Dictionary<string, List<int>>
            {
                {"ION3", new List<int> { 600204 }},
                {"ION4", new List<int> { 600204 }},
                {"ION5", new List<int> { 600204 }},
                {"ION6", new List<int> { 600204 }},
                {"ION7", new List<int> { 600204 }},
            };

        private readonly int gf = 600200;

        private readonly IClassification classification;
        private readonly ILog log;

        private Dictionary<string, int> docTypeToGfContract = new Dictionary<string, int>();

        public DocTypeResolver(IClassification classification, ILog log)
        {
            log.Info("DocTypeResolver.ctor");
            
            this.classification = classification;
            this.log = log;
            CreateMap();
        }

        public List<int> GetGfvsByDocType(string docType)
        {
            // For an unknown type TryGetValue leaves gfvs null, so callers get null; for a known
            // type the stored list itself is returned.
            docTypeToGfvs.TryGetValue(docType, out var gfvs);
            return gfvs;
        }

        public int? GetContractGfByDocType(string docType)
        {
            docTypeToGfContract.TryGetValue(docType, out var gfv);
            // A mapped value of 0 cannot be told apart from a missing key and also yields null.
            return gfv != default(int) ? gfv : (int?)null;
        }

        private void CreateMap()
        {
            try
            {
                var form = classification.GetFormat(gf);
                var mapping = form.Properties[mappingDocTypeToContractGfPropertyName];
                if (string.IsNullOrEmpty(mapping))
                    return;

                string[] mapStrings = mapping.Split(',');
                if (mapStrings.IsEmpty()) 
                    return;

                // Expects 'type:number' pairs, e.g. 'A:5,B:7' gives A→5 and B→7; keys are not
                // trimmed, and a pair without a colon, a non-number or a repeated type ends in the
                // FormatException below.
                docTypeToGfContract = mapping.Split(',')
                    .Select(i => i.Split(':'))
                    .ToDictionary(i => i[0], i => int.Parse(i[1]));
            }
            catch (UnknownGFVException)
            {
                // A classification without this format leaves the contract map empty instead of
                // failing construction.
                docTypeToGfContract = new Dictionary<string, int>();
            }
            catch (Exception e)
            {
                log.Error(e);
                throw new FormatException("Неверный формат атрибута " + mappingDocTypeToContractGfPropertyName);
            }
        }
    }
}
