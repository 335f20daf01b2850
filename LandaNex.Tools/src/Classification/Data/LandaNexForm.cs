/*
 * A plain data holder for a classification form, filled by FormConverter, with no logic or
 * validation.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.Classification.Data
{
    public class LandaNexForm
    {
        public LandaNexFormAttributes Properties { get; set; }

        public string Name { get; set; }

        public string ShortName { get; set; }

        public int Id { get; set; }

        public int FormatId{ get; set; }

        public int VariantId { get; set; }

        public bool HasSections { get; set; }
    }
}
