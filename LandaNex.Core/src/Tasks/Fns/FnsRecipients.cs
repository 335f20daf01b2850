/*
 * A named pair of FNS recipient codes on LandaNexTuple, with IfnsCode as Item1 and MriCode as
 * Item2.
 */
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    public class FnsRecipients : LandaNexTuple<string, string>
    {
        public FnsRecipients(string ifnsCode, string mriCode)
            : base(ifnsCode, mriCode)
        {
        }

        public string IfnsCode => Item1;

        public string MriCode => Item2;
    }
}
