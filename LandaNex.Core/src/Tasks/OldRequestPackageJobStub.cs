/*
 * A one-session job built from a PackageInfo, whose only task, and main task, is
 * OldRequestPackageJobStubMainTask. Its text is a fixed prefix plus the package's document text.
 * DCId exposes the package's DC id for that task.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
	public class OldRequestPackageJobStub : Job
	{
		public OldRequestPackageJobStub([NotNull] PackageInfo packageInfo, IAccount account)
			: base(JobType.jtOneSession, account)
		{
			this.packageInfo = packageInfo ?? throw new ArgumentNullException(nameof(packageInfo));
		}

		public override string Text()
		{
			return "Получение документа " + packageInfo.GetDocumentUserText();
		}

		public override bool IsMainTask(ITask task)
		{
			return task is OldRequestPackageJobStubMainTask;
		}

		public Guid DCId
		{
			get { return packageInfo.DCId; }
		}

		protected override System.Collections.Generic.IEnumerable<Type> GetTaskTypesInternal()
		{
			return new[] {typeof(OldRequestPackageJobStubMainTask)};
		}

		private readonly PackageInfo packageInfo;
	}
}
