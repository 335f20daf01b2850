/*
 * Plain data holder with public mutable fields and no behaviour; readers invoke the PrefixGetter
 * delegate to obtain the prefix.
 */
using System;

namespace TelnoVik.Formats.Fns.Tools
{
    public class IdFileData
    {
        public string Guid;
        public string Mri;
        public Func<string> PrefixGetter;
        public string ReportDate;
        public string SenderInn;
        public string SenderKpp;

        public int Gfv;
        public string Idpol;
    }
}
