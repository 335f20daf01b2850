/*
 * Wraps the check-tasks facade and turns its domain check tasks into the transport check task
 * type. Each method rejects a null docflow, delegates to the inner facade with the same arguments
 * and converts the result, passing the docflow to the converter as context. No state is held
 * beyond the two collaborators.
 */
using System;

using KE.API.ExternDocflowServiceV2.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks
{
    public class CheckTasksFacadeAdapter : ICheckTasksFacadeAdapter
    {
        public CheckTasksFacadeAdapter([NotNull] ICheckTasksFacade checkTasksFacade, [NotNull] IKELiteCheckTaskToCheckTaskConverter checkTaskConverter)
        {
            this.checkTasksFacade = checkTasksFacade ?? throw new ArgumentNullException(nameof(checkTasksFacade));
            this.checkTaskConverter = checkTaskConverter ?? throw new ArgumentNullException(nameof(checkTaskConverter));
        }

        public CheckTask CreateFor(IDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            var checkTask = checkTasksFacade.CreateFor(dc);
            // The docflow goes to the converter as a second input alongside the task, so
            // conversion can use docflow data that the task itself lacks.
            return checkTaskConverter.Convert(checkTask, dc);
        }

        public CheckTask GetFor(IDC dc, Guid checkTaskId)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            var checkTask = checkTasksFacade.GetFor(dc, checkTaskId);
            return checkTaskConverter.Convert(checkTask, dc);
        }

        private readonly ICheckTasksFacade checkTasksFacade;
        private readonly IKELiteCheckTaskToCheckTaskConverter checkTaskConverter;
    }
}
