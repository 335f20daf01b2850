/*
 * Exposes the ION document-circulation service, reusing the base class's shared operations with an
 * ION core and its own service name.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Integration.Services.DCServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl.DCServices
{
	[ComVisible(false)]
	public partial class FnsIonDCService : DCServiceBase, IFnsIonDCService
	{
		public FnsIonDCService([NotNull] IIonCore dcCore, IDCCommonCore dcCommonCore, IAccountCore accountCore, IJobQueueManager jobQueueManager)
			: base(dcCore, dcCommonCore, accountCore, jobQueueManager)
		{
			// The same core object serves the base as its IDCCore and is kept here under its
			// IIonCore type.
			ionCore = dcCore;
		}

		public override string ServiceName
		{
			get { return "FnsIonDCService"; }
		}
	}
}
