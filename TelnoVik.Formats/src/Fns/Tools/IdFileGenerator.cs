/*
 * Builds an IdFile from IdFileData, filling each empty input from a fallback. It reads one
 * classification snapshot per call, so both lookups see the same data. Date and guid are generated
 * fresh when not supplied, and guid2 is always null. TryGenerateIdFile wraps the same call and
 * turns any exception into a null result.
 */
using System;

using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.Tools;

namespace TelnoVik.Formats.Fns.Tools
{
    public class IdFileGenerator : IIdfileGenerator
    {
        private readonly IClassificationProvider classificationProvider;

        public IdFileGenerator(IClassificationProvider classificationProvider)
        {
            this.classificationProvider = classificationProvider;
        }

        public IdFile GenerateIdFile(IdFileData idFileData)
        {
            var classification = classificationProvider.Snapshot;

            // The classification form prefix wins; PrefixGetter is asked only when that is null,
            // and prefix stays null if PrefixGetter is also null.
            var prefix = classification.Classification.GetForm(idFileData.Gfv).GetFormPrefix() ?? idFileData.PrefixGetter?.Invoke();
            // A supplied Idpol is kept; otherwise it becomes "0000" for Gfv values the trash
            // classification flags, else null.
            var idpol = string.IsNullOrEmpty(idFileData.Idpol) ? (classification.ClassificationTrash.IsNds2015Attachment(idFileData.Gfv) ? "0000" : null) : idFileData.Idpol;
            // The local clock gives an eight-digit date, for example 20240131 for 31 January 2024.
            var currentDate = string.IsNullOrEmpty(idFileData.ReportDate) ? DateTime.Now.ToString("yyyyMMdd") : idFileData.ReportDate;
            var guid = string.IsNullOrEmpty(idFileData.Guid) ? Guid.NewGuid().ToString() : idFileData.Guid;
            // The second argument is Mri when given, so with no Mri it repeats idpol.
            var idFile = new IdFile(prefix,
                                    string.IsNullOrEmpty(idFileData.Mri) ? idpol : idFileData.Mri,
                                    idpol,
                                    idFileData.SenderInn,
                                    idFileData.SenderKpp,
                                    currentDate,
                                    guid,
                                    guid2: null);
            return idFile;
        }

        public IdFile TryGenerateIdFile(IdFileData idFileData)
        {
            try
            {
                return GenerateIdFile(idFileData);
            }
            catch
            {
                // The catch has no filter, so every failure, not only bad input, yields null.
                return null;
            }
        }
    }
}
