/*
 * Builds the error presentation shown for a failed job from the exception the job threw. Create
 * strips one ExecutingException wrapper and then picks a presentation by the resulting exception
 * type. Both presentation types share the same tech-info builder, and only the warrant one also
 * gets the web editor URI provider. The parameterless constructor resolves both services from the
 * container and chains into the other constructor, which takes them directly.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Service.ExternalServices;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.ErrorPresentations
{
    public class JobErrorPresentationFactory : IJobErrorPresentationFactory
    {
        private readonly IWarrantWebEditorUriProvider warrantWebEditorUriProvider;
        private readonly IJobErrorTechInfoBuilder techInfoBuilder;

        public JobErrorPresentationFactory()
            : this(KEContainer.Instance.Get<IWarrantWebEditorUriProvider>(), KEContainer.Instance.Get<IJobErrorTechInfoBuilder>())
        {
        }

        public JobErrorPresentationFactory(
            [NotNull] IWarrantWebEditorUriProvider warrantWebEditorUriProvider,
            [NotNull] IJobErrorTechInfoBuilder techInfoBuilder)
        {
            // These null checks cover both constructors, since the parameterless one chains into
            // this one.
            this.warrantWebEditorUriProvider = warrantWebEditorUriProvider ?? throw new ArgumentNullException(nameof(warrantWebEditorUriProvider));
            this.techInfoBuilder = techInfoBuilder ?? throw new ArgumentNullException(nameof(techInfoBuilder));
        }

        /// <summary>
        /// Chooses the power-of-attorney presentation for warrant failures and the standard one for
        /// everything else.
        /// </summary>
        public IJobErrorPresentation Create(Exception executingException)
        {
            if (executingException == null)
                throw new ArgumentNullException(nameof(executingException));

            // Unwrapping before the type test lets a WarrantException carried as the inner
            // exception of an ExecutingException still get the warrant presentation.
            var exception = GetUnwrappedExecutingException(executingException);
            if (exception is WarrantException)
                return new WarrantJobErrorPresentation((WarrantException)exception, warrantWebEditorUriProvider, techInfoBuilder);

            // The standard presentation receives the unwrapped exception, not the original
            // wrapper.
            return new StandartJobErrorPresentation(exception, techInfoBuilder);
        }

        /// <summary>
        /// Removes only one ExecutingException layer, and only when it has an inner exception;
        /// otherwise the exception is returned unchanged.
        /// </summary>
        private Exception GetUnwrappedExecutingException(Exception exception)
        {
            if (!(exception is ExecutingException) || exception.InnerException == null)
                return exception;
            return exception.InnerException;
        }
    }
}
