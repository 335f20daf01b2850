/*
 * Collects one report's main file, its possible circulation type, form name, attachments and file
 * problems found while grouping. Callers fill the Attachments and Problems lists directly or
 * through AddFileProblem; IsOK is true only while Problems is empty.
 */
using System.Collections.Generic;

using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Adding;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public class ReportFilesGroup
    {
        public ReportFilesGroup(IFile mainFile, PossibleDCType mainFilePossibleDCType, string formname)
        {
            MainFile = mainFile;
            MainFilePossibleDCType = mainFilePossibleDCType;
            ReportFormname = formname;
            Problems = new List<ReportFilesProblem>();
            // A list of pairs rather than a dictionary, so the same attachment type can appear
            // more than once.
            Attachments = new List<KeyValuePair<ReportAttachmentType, IFile>>();
        }

        public void AddFileProblem(ReportFilesProblemType problemType, ReportAttachmentType attachmentType, string filename)
        {
            Problems.Add(new ReportFilesProblem(problemType, attachmentType, filename));
        }

        public IFile MainFile { get; }
        public PossibleDCType MainFilePossibleDCType { get; }
        public string ReportFormname { get; }
        public List<KeyValuePair<ReportAttachmentType, IFile>> Attachments { get; }
        public List<ReportFilesProblem> Problems { get; }
        public bool IsOK => Problems.Count == 0;
    }
}
