/*
 * Maps the program's own docflow kinds onto the API client's DocflowType, starting from either the
 * DCType enum or a string type code. The two overloads do not cover the same set. The string form
 * also accepts the PfrLetter and PfrCuLetter codes, which have no DCType case here. Both methods
 * throw ArgumentException for anything they do not map, so a new docflow kind has to be added to
 * both methods.
 */
using System;

using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

using GarlenorDocflowTypes = TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.DocflowType;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Docflows
{
    public class DocflowTypeConverter : IDocflowTypeConverter
    {
        public DocflowType ToDocflowType(DCType dcType)
        {
            // The Fns and Ion enum members map to the Fns534-prefixed API values. Every other case
            // maps to the API value with the matching name.
            switch(dcType)
            {
            case DCType.Fns:
                return DocflowType.Fns534Report;
            case DCType.Ion:
                return DocflowType.Fns534Ion;
            case DCType.Stat:
                return DocflowType.StatReport;
            case DCType.Fss:
                return DocflowType.FssReport;
            case DCType.Fns534Submission:
                return DocflowType.Fns534Submission;
            case DCType.Sfr:
                return DocflowType.SfrReport;
            case DCType.Pfr:
                return DocflowType.PfrReport;
            default:
                throw new ArgumentException($"Неподдерживаемый тип ДО: '{dcType}'", nameof(dcType));
            }
        }

        public DocflowType ToDocflowType(string docflowType)
        {
            // Each check is a plain equality test against one type constant. An input that matches
            // none of them ends at the ArgumentException below.
            if(docflowType == GarlenorDocflowTypes.Fns534Report)
                return DocflowType.Fns534Report;
            if(docflowType == GarlenorDocflowTypes.PfrReport)
                return DocflowType.PfrReport;
            if(docflowType == GarlenorDocflowTypes.StatReport)
                return DocflowType.StatReport;
            if(docflowType == GarlenorDocflowTypes.PfrLetter)
                return DocflowType.PfrLetter;
            if(docflowType == GarlenorDocflowTypes.PfrCuLetter)
                return DocflowType.PfrCuLetter;
            if(docflowType == GarlenorDocflowTypes.Fns534Ion)
                return DocflowType.Fns534Ion;
            if(docflowType == GarlenorDocflowTypes.FssReport)
                return DocflowType.FssReport;
            if(docflowType == GarlenorDocflowTypes.Fns534Submission)
                return DocflowType.Fns534Submission;
            if(docflowType == GarlenorDocflowTypes.SfrReport)
                return DocflowType.SfrReport;
            throw new ArgumentException($"Неподдерживаемый тип ДО: '{docflowType}'", nameof(docflowType));
        }
    }
}
