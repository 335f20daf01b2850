/*
 * Converts task parameters between their stored name/value form and the typed parameters object.
 * ToDictionary is used when a task is created, and
 * ToDecryptedContentSendingBackgroundTaskParameters is used when the task is processed. Both
 * directions therefore share the same three parameter names, and changing a name breaks reading
 * tasks saved before the change.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending
{
    public class DecryptedContentSendingBackgroundTaskParametersConverter : IDecryptedContentSendingBackgroundTaskParametersConverter
    {
        public DecryptedContentSendingBackgroundTaskParametersConverter([NotNull] IBackgroundTaskParametersConversionTool backgroundTaskParametersConversionTool)
        {
            this.backgroundTaskParametersConversionTool = backgroundTaskParametersConversionTool ?? throw new ArgumentNullException(nameof(backgroundTaskParametersConversionTool));
        }

        public DecryptedContentSendingBackgroundTaskParameters ToDecryptedContentSendingBackgroundTaskParameters(BackgroundTaskParameter[] backgroundTaskParameters)
        {
            if (backgroundTaskParameters == null)
                throw new ArgumentNullException(nameof(backgroundTaskParameters));
            // Each id is looked up by name rather than by position in the array.
            return new DecryptedContentSendingBackgroundTaskParameters
                {
                    TransactionId = GetGuid(backgroundTaskParameters, transactionIdParameterName),
                    DocumentId = GetGuid(backgroundTaskParameters, documentIdParameterName),
                    DriveDocumentId = GetGuid(backgroundTaskParameters, driveDocumentIdParameterName),
                };
        }

        public IDictionary<string, string> ToDictionary(DecryptedContentSendingBackgroundTaskParameters decryptedSendingBackgroundTaskParameters)
        {
            if (decryptedSendingBackgroundTaskParameters == null)
                throw new ArgumentNullException(nameof(decryptedSendingBackgroundTaskParameters));
            // Guid.ToString() writes the default hyphenated form, and this string is what GetGuid
            // later reads back through the conversion tool.
            return new Dictionary<string, string>
                {
                    {transactionIdParameterName, decryptedSendingBackgroundTaskParameters.TransactionId.ToString()},
                    {documentIdParameterName, decryptedSendingBackgroundTaskParameters.DocumentId.ToString()},
                    {driveDocumentIdParameterName, decryptedSendingBackgroundTaskParameters.DriveDocumentId.ToString()}
                };
        }

        /// <summary>
        /// Finds the parameter with the given name through the conversion tool and converts its
        /// value to a Guid; what happens for a missing name or an unparsable value is decided by
        /// that tool.
        /// </summary>
        private Guid GetGuid(IEnumerable<BackgroundTaskParameter> taskParameters, string parameterName)
        {
            var parameter = backgroundTaskParametersConversionTool.GetFirstTaskParameter(taskParameters, parameterName);
            return backgroundTaskParametersConversionTool.ToGuid(parameter);
        }

        private readonly IBackgroundTaskParametersConversionTool backgroundTaskParametersConversionTool;

        private const string transactionIdParameterName = "TransactionId";
        private const string documentIdParameterName = "DocumentId";
        private const string driveDocumentIdParameterName = "DriveDocumentId";
    }
}
