/*
 * Plain settable holder for one bunch's registration number, reporting period, correction type,
 * file name and Gfv, with no checks or defaults beyond those of its property types.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public class FullBunchDescription
    {
        public string RegNumber
        {
            get;
            set;
        }

        public LandaNexDatePeriod ReportingPeriod
        {
            get;
            set;
        }

        public string CorrectionType
        {
            get;
            set;
        }

        public string FileName
        {
            get;
            set;
        }

        public int Gfv
        {
            get;
            set;
        }
    }
}
