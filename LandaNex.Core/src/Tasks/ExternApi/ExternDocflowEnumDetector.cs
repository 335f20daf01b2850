/*
 * Maps a document container type to the ExternDocFlowEnum value that the extern API uses. It picks
 * the first dictionary key that the given type can be assigned to, and an unmatched type raises
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KE.API.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi
{
    public class ExternDocflowEnumDetector : IExternDocflowEnumDetector
    {
        /// <summary>
        /// IFns534ReportDC and IMNSReportDC both map to Fns534Report. If a type implements several
        /// of these interfaces, which one matches depends on the dictionary's enumeration order.
        /// </summary>
        private readonly Dictionary<Type, ExternDocFlowEnum> dictionary = new Dictionary<Type, ExternDocFlowEnum>
        {
            {typeof (IFns534ReportDC), ExternDocFlowEnum.Fns534Report},
            {typeof (IStatReportDC), ExternDocFlowEnum.Stat},
            {typeof (IFssDC), ExternDocFlowEnum.FSSReport},
            {typeof (IFnsIonDC), ExternDocFlowEnum.Ion},
            {typeof (IMNSReportDC), ExternDocFlowEnum.Fns534Report},
        };

        public ExternDocFlowEnum GetDocflowEnumFor(Type dcType)
        {
            var element = dictionary.FirstOrDefault(e => e.Key.IsAssignableFrom(dcType));
            // FirstOrDefault returns the default pair, with a null key, when nothing matches.
            // Every real entry has a non-null key, so equality with the default means there was no
            // match.
            if (element.Equals(default(KeyValuePair<Type, ExternDocFlowEnum>)))
            {
                throw new NotSupportedException($"DCType {dcType.Name} is not supported.");
            }
            return element.Value;
        }
    }
}
