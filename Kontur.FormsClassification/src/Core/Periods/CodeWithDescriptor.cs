/*
 * Pairs a PeriodDescriptor with a period code and gfv number; the constructor is internal, so only
 * code in this assembly can create one.
 */
namespace Kontur.FormsClassification.Core.Periods
{
    public class CodeWithDescriptor
    {
        internal CodeWithDescriptor(PeriodDescriptor descriptor, string periodCode, int gfv)
        {
            Descriptor = descriptor;
            PeriodCode = periodCode;
            Gfv = gfv;
        }
        
        public PeriodDescriptor Descriptor { get; }
        
        public string PeriodCode { get; }
        
        public int Gfv { get; }
    }
}
