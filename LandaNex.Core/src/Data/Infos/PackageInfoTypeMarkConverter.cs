/*
 * Translates in both directions between docflow type strings and the package info type marks that
 * select a PackageInfo subclass. Each method checks the candidates one after another. Null input
 * throws ArgumentNullException, and anything unsupported throws ArgumentException naming the
 * value, so every new docflow type must be added to both methods.
 */
using System;
using KE.API.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Infos
{
    public class PackageInfoTypeMarkConverter : IPackageInfoTypeMarkConverter
    {
        public PackageInfoTypeMark ConvertDocflowTypeToPackageInfoTypeMark(string docflowType)
        {
            if (docflowType == null)
                throw new ArgumentNullException("docflowType");

            // Fns534Report maps to the external-news mark rather than to Fns534PackageInfoMark, so
            // a report type converted here selects ExternFns534PackageInfo.
            if (docflowType == DocflowType.Fns534Report)
                return PackageInfoTypeMark.ExternFns534PackageInfoMark;
            if (docflowType == DocflowType.Fns534Ion)
                return PackageInfoTypeMark.FnsIon534PackageInfoMark;
            if (docflowType == DocflowType.StatReport)
                return PackageInfoTypeMark.StatPackageInfoMark;
            if (docflowType == DocflowType.FssReport)
                return PackageInfoTypeMark.FssPackageInfoMark;
            if (docflowType == DocflowType.Fns534Submission)
                return PackageInfoTypeMark.Fns534SubmissionPackageInfoMark;
            if (docflowType == DocflowType.SfrReport)
                return PackageInfoTypeMark.SfrReportPackageInfoMark;
            if (docflowType == DocflowType.PfrReport)
                return PackageInfoTypeMark.PFRPackageInfoMark;

            // The message carries the raw docflow type for diagnosis.
            throw new ArgumentException("Неподдерживаемый тип ДО: '" + docflowType + "'", "docflowType");
        }

        public string ConvertPackageInfoTypeMarkToDocflowType(PackageInfoTypeMark packageInfoTypeMark)
        {
            if (packageInfoTypeMark == null)
                throw new ArgumentNullException("packageInfoTypeMark");

            // Both Fns534 marks map to Fns534Report, so the two methods are not exact inverses:
            // Fns534PackageInfoMark becomes Fns534Report, which converts back to
            // ExternFns534PackageInfoMark.
            if (packageInfoTypeMark == PackageInfoTypeMark.Fns534PackageInfoMark || packageInfoTypeMark == PackageInfoTypeMark.ExternFns534PackageInfoMark)
                return DocflowType.Fns534Report;

            if (packageInfoTypeMark == PackageInfoTypeMark.FnsIon534PackageInfoMark)
                return DocflowType.Fns534Ion;
            if (packageInfoTypeMark == PackageInfoTypeMark.StatPackageInfoMark)
                return DocflowType.StatReport;
            if (packageInfoTypeMark == PackageInfoTypeMark.FssPackageInfoMark)
                return DocflowType.FssReport;
            if (packageInfoTypeMark == PackageInfoTypeMark.Fns534SubmissionPackageInfoMark)
                return DocflowType.Fns534Submission;
            if (packageInfoTypeMark == PackageInfoTypeMark.SfrReportPackageInfoMark)
                return DocflowType.SfrReport;
            if (packageInfoTypeMark == PackageInfoTypeMark.PFRPackageInfoMark)
                return DocflowType.PfrReport;

            // The message uses the mark's PackageInfoType name, so an unknown mark is reported by
            // its class name.
            throw new ArgumentException("Неподдерживаемый тип пакета: '" + packageInfoTypeMark.PackageInfoType.Name + "'", "packageInfoTypeMark");
        }
    }
}
