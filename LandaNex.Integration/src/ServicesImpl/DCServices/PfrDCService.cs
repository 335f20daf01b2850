/*
 * Exposes PFR report document circulation operations: four ways to create a circulation from bunch
 * and attachment inputs, plus creation of check jobs. Each create method only decides how file
 * document proxies are built, from raw bytes, Base64 text or file paths. It hands that step to the
 * private CreateDC, which runs it against pfrCore inside IntergationInvoker.Invoke and turns the
 * result into a descriptor. The PfrCore given to the constructor is passed to the base class and
 * also kept in its own field for PFR-specific calls.
 */
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Pfr;
using TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl;
using TelnoVik.GARLENOR.LandaNex.Integration.Services.DCServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl.DCServices
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class PfrDCService : DCServiceBase, IPfrDCService
	{
		public PfrDCService(
			PfrCore pfrCore,
			IDCCommonCore dcCommonCore,
			IAccountCore accountCore,
			IJobQueueManager jobQueueManager
			)
			: base(pfrCore, dcCommonCore, accountCore, jobQueueManager)
		{
			// Kept as PfrCore so CreateAndReassignDCFromFiles and CreateCheckJob can be called
			// directly.
			this.pfrCore = pfrCore;
		}

		public override string ServiceName
		{
			get { return "PfrDCService"; }
		}

		public IPfrReportDCDescriptor CreateDC(IEnumerable<byte[]> bunchesContents, IEnumerable<string> bunchesFileNames, IEnumerable<string> attachmentsFileNames)
		{
			return CreateDC(
				core =>
				{
					var bunchDocuments = FileDocumentProxiesFactory.Create(bunchesContents, bunchesFileNames);
					// Here attachments are read from file paths while bunches come from byte
					// contents. The Select is not materialized, so proxies are created only when
					// the core enumerates the sequence.
					IEnumerable<IFileDocumentProxy> attachmentDocuments =
						attachmentsFileNames.Select(attFileName => DocumentProxyFactory.Create(new File(attFileName)));
					return core.CreateAndReassignDCFromFiles(bunchDocuments, attachmentDocuments);
				});
		}

		public IPfrReportDCDescriptor CreateDCFromContents(IEnumerable<byte[]> bunchesContents, IEnumerable<string> bunchesFileNames,
		                                                   IEnumerable<byte[]> attachmentsContents, IEnumerable<string> attachmentsFileNames)
		{
			return CreateDC(core =>
				{
					var bunchDocuments = FileDocumentProxiesFactory.Create(bunchesContents, bunchesFileNames);
					var attachmentDocuments = FileDocumentProxiesFactory.Create(attachmentsContents, attachmentsFileNames);
					return core.CreateAndReassignDCFromFiles(bunchDocuments, attachmentDocuments);
				}
				);
		}

		public IPfrReportDCDescriptor CreateDCFromBase64Contents(IEnumerable<string> bunchesContents, IEnumerable<string> bunchesFileNames,
		                                                         IEnumerable<string> attachmentsContents, IEnumerable<string> attachmentsFileNames,
		                                                         bool contentCompressed)
		{
			return CreateDC(core =>
				{
					// The contentCompressed flag applies to bunches and attachments alike.
					var bunchDocuments = FileDocumentProxiesFactory.Create(bunchesContents, bunchesFileNames, contentCompressed);
					var attachmentDocuments = FileDocumentProxiesFactory.Create(attachmentsContents, attachmentsFileNames, contentCompressed);
					return core.CreateAndReassignDCFromFiles(bunchDocuments, attachmentDocuments);
				}
				);
		}

		public IPfrReportDCDescriptor CreateDCFromFiles(IEnumerable<string> bunchesFileNames, IEnumerable<string> attachmentsFileNames)
		{
			return CreateDC(core =>
				{
					IFileDocumentProxy[] bunchDocuments =
						bunchesFileNames.Select(fileName => DocumentProxyFactory.Create(new File(fileName))).ToArray();
					IFileDocumentProxy[] attachmentDocuments =
						attachmentsFileNames.Select(attFileName => DocumentProxyFactory.Create(new File(attFileName))).ToArray();
					return core.CreateAndReassignDCFromFiles(bunchDocuments, attachmentDocuments);
				});
		}

		public ICollection<IJobDescriptor> CreateCheckJobs(string id)
		{
			return IntergationInvoker.Invoke(() =>
				{
					// The cast throws InvalidCastException if the circulation found for id is not
					// a PFR report.
					var dc = (IPFRReportDC)GetDC(id);
					var dcDescrtiptor = DCDescriptorFactory.CreateDCDescriptor(dc);
					// The result always holds exactly one job descriptor, tied to the circulation
					// descriptor built above.
					return new List<IJobDescriptor>
						{
							JobDescriptor.Create(pfrCore.CreateCheckJob(dc), dcDescrtiptor)
						};
				});
		}

		#region methods

		private IPfrReportDCDescriptor CreateDC(System.Func<PfrCore, IPFRReportDC> createDC)
		{
			return IntergationInvoker.Invoke(
				() =>
				{
					var dc = createDC(pfrCore);
					// The cast expects the factory to return a PFR report descriptor for a PFR
					// report circulation.
					return (IPfrReportDCDescriptor)DCDescriptorFactory.CreateDCDescriptor(dc);
				});
		}

		#endregion

		private readonly PfrCore pfrCore;
	}
}
