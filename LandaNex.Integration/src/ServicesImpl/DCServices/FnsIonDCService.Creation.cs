using System.IO;
using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.FnsIon;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl.DCServices
{
	public partial class FnsIonDCService
	{
		/// <summary>
		/// The ION core reads its request from a file whose name it needs, so the content is written
		/// under that name into a temporary directory, which is removed afterwards.
		/// </summary>
		public IFnsIonDCDescriptor CreateDC(byte[] content, string fileName)
		{
			return IntergationInvoker.Invoke(() =>
				{
					using(var directory = TemporaryDirectory.CreateDefault())
					{
						directory.Create();
						var file = directory.GetFile(Path.GetFileName(fileName));
						System.IO.File.WriteAllBytes(file.FullPath, content);
						var dc = CreateDCFromPath(file.FullPath);
						// Until the event of their saving evicts them, the cached contents of the documents read
						// this file, which goes with the directory; so they go first and are read from the database.
						foreach(var document in dc.GetDocuments())
							ContentAccessorsFactory.RemoveFromCache(new System.Guid(document.Id));
						return dc;
					}
				});
		}

		public IFnsIonDCDescriptor CreateDCFromFile(string path)
		{
			return IntergationInvoker.Invoke(() => CreateDCFromPath(path));
		}

		private IFnsIonDCDescriptor CreateDCFromPath(string path)
		{
			var creationDCResult = ionCore.CreateDCFromFile(path);
			// As for the other services: without a created DC the creation error is thrown.
			return (IFnsIonDCDescriptor)DCDescriptorFactory.CreateDCDescriptor(creationDCResult.DC ?? throw creationDCResult.Exception);
		}

		private readonly IIonCore ionCore;
	}
}
