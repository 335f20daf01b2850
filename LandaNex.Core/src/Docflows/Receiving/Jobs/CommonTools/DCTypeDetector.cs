/*
 * Maps a docflow's DocflowType to its DCType through a chain of equality checks. A null docflow
 * throws ArgumentNullException, and any type without a match throws ArgumentException.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.CommonTools
{
    public class DCTypeDetector : IDCTypeDetector
    {
        public DCType DetectFor(LandaNexDocflow docflow)
        {
            if (docflow == null)
                throw new ArgumentNullException(nameof(docflow));
            // The names differ for two types: Fns534Report maps to DCType.Fns and Fns534Ion maps
            // to DCType.Ion. All seven DCTypes returned here are in the list for which
            // DocflowReceivingTechnologyDetector reports true.
            if (docflow.Type == DocflowType.Fns534Report)
                return DCType.Fns;
            if (docflow.Type == DocflowType.Fns534Ion)
                return DCType.Ion;
            if (docflow.Type == DocflowType.Fns534Submission)
                return DCType.Fns534Submission;
            if (docflow.Type == DocflowType.StatReport)
                return DCType.Stat;
            if (docflow.Type == DocflowType.FssReport)
                return DCType.Fss;
            if (docflow.Type == DocflowType.SfrReport)
                return DCType.Sfr;
            if (docflow.Type == DocflowType.PfrReport)
                return DCType.Pfr;
            // An unsupported type names itself in the exception message instead of falling back to
            // some default DCType.
            throw new ArgumentException($"Неподдерживаемый тип ДО: '{docflow.Type}'", nameof(docflow));
        }
    }
}
