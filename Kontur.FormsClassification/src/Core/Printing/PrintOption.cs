/*
 * Mutable bag of print settings: technology, format, option strings, optional size limit in
 * megabytes and template path; ToString renders technology, format, comma-joined options and size
 * limit.
 */
using System.Linq;

namespace Kontur.FormsClassification.Core.Printing
{
    public class PrintOption
    {
        public string PrintTechnology { get; set; }

        public string Format { get; set; }

        public string[] Options { get; set; }

        public int? SizeLimitMb { get; set; }

        public string TemplatePath { get; set; }

        public override string ToString()
            => $"(Technology: {PrintTechnology}, Format: {Format}, Options: [{string.Join(", ", Options)}]), SizeLimit: {SizeLimitMb}";
    }
}
