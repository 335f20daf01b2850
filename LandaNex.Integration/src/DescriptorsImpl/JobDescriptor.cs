/*
 * Takes a snapshot of a queued job for callers: its numeric id, state name, text, the actions
 * currently allowed, any stored exception, and a descriptor of its document circulation. Values
 * are read once, so later changes to the job are not reflected.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl
{
	internal class JobDescriptor : IJobDescriptor
	{
		private JobDescriptor([NotNull] IJob source, [CanBeNull] IDCDescriptor dc)
		{
			DCDescriptor = dc;
			Id = source.Id.ToNumericString();
			Status = source.State.ToString();
			Text = source.Text();
			// Retry is offered when the job can execute at the moment of construction.
			CanRetry = source.CanExecute();
			CanCancel = source.CanCancel();
			CanSkip = source.CanSkip();
			// An exception object is built only when the job holds one; otherwise Exception stays
			// null.
			Exception = source.Exception != null ? IntergrationExceptionFactory.CreateJobDescriptorException(source) : null;
		}

		public IDCDescriptor DCDescriptor { get; private set; }

		public string Text { get; private set; }

		public string Status { get; private set; }

		public string Id { get; private set; }

		public bool CanRetry { get; private set; }

		public bool CanCancel { get; private set; }

		public bool CanSkip { get; private set; }
		public Exception Exception { get; private set; }

		public static IJobDescriptor Create([CanBeNull] IJob source, [CanBeNull] IDCDescriptor dc)
		{
			return DescriptorsFactory.CreateSafely(source, s => new JobDescriptor(s, dc));
		}
	}
}
