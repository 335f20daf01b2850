/*
 * Turns an exception raised while adding a document into command-link data, or null when no link
 * applies. Only warning exceptions get links; each is routed by its DCType to one of two
 * generators injected at construction.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Tool.AddDocumentWrapping;
using TelnoVik.GARLENOR.ReportsSender.Gui.CommandListBox;

using DCType = TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.DCType;

namespace TelnoVik.GARLENOR.ReportsSender.AddReports.CommandHolder.CommandLinkDataGenerators
{
    public class CommandLinkDataGenerator : ICommandLinkDataGenerator
    {
        /// <summary>
        /// Rejects null generators here so the later dispatch never dereferences a missing one.
        /// </summary>
        public CommandLinkDataGenerator([NotNull] IFnsCommandLinkDataGenerator fnsCommandLinkDataGenerator,
                                        [NotNull] IPfrCommandLinkDataGenerator pfrCommandLinkDataGenerator)
        {
            this.fnsCommandLinkDataGenerator = fnsCommandLinkDataGenerator ?? throw new ArgumentNullException(nameof(fnsCommandLinkDataGenerator));
            this.pfrCommandLinkDataGenerator = pfrCommandLinkDataGenerator ?? throw new ArgumentNullException(nameof(pfrCommandLinkDataGenerator));
        }

        public CommandLinkData CreateExceptionLinkData(Exception exception)
        {
            // The "as" cast also gives null for a null exception, so both that and any non-warning
            // exception return null.
            var exceptionAsWarningException = exception as AddDocumentWarningException;
            return exceptionAsWarningException == null
                       ? null
                       : CreateWarningExceptionLinkData(exceptionAsWarningException);
        }

        private CommandLinkData CreateWarningExceptionLinkData(AddDocumentWarningException warningException)
        {
            // Only Fns and Pfr map to a generator; every other DCType value falls through to null.
            switch(warningException.DCType)
            {
            case DCType.Fns:
                return fnsCommandLinkDataGenerator.GenerateFor(warningException);

            case DCType.Pfr:
                return pfrCommandLinkDataGenerator.GenerateFor(warningException);

            default:
                return null;
            }
        }

        private readonly IFnsCommandLinkDataGenerator fnsCommandLinkDataGenerator;
        private readonly IPfrCommandLinkDataGenerator pfrCommandLinkDataGenerator;
    }
}
