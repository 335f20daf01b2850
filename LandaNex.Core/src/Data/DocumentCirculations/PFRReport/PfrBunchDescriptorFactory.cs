/*
 * Parses bunch content into a document, resolves its bunch type from the form name and picks the
 * descriptor class for that type. Create(File) wraps the result together with its source file.
 * CreateSafely catches any failure on that path and returns it inside an InvalidPfrBunchDescriptor
 * instead of throwing.
 */
using System;
using System.Linq;

using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;


namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
	public class PfrBunchDescriptorFactory : IPfrBunchDescriptorFactory
	{
		public PfrBunchDescriptorFactory(IPfrBunchTypeResolver pfrBunchTypeResolver, [NotNull] IKELiteDocumentsCreator landaNexDocumentsCreator)
		{
			this.pfrBunchTypeResolver = pfrBunchTypeResolver;
			this.landaNexDocumentsCreator = landaNexDocumentsCreator ?? throw new ArgumentNullException(nameof(landaNexDocumentsCreator));
		}

		public IPfrBunchDescriptor Create(byte[] content)
		{
			return CreateInternal(content, null);
		}

		public IPfrBunchDescriptorWithFile Create(File file)
		{
			return new PfrBunchDescriptorWithFile(CreateInternal(file.Content.Data, file.FullPath), file);
		}

		public IPfrBunchDescriptorWithFile CreateSafely(File file)
		{
			try
			{
				return Create(file);
			}
			catch (Exception exception)
			{
				// Catches every exception, including parse errors and unknown form names, and
				// carries it in the returned descriptor.
				return new InvalidPfrBunchDescriptor(file, exception);
			}
		}

		private IPfrBunchDescriptor CreateInternal(byte[] content, [CanBeNull] string fileName)
		{
			var pfrDocument = CreatePfrDocument(content, fileName);
			var pfrBunchType = pfrBunchTypeResolver.GetPfrBunchType(pfrDocument.FormName);

			// Adv and the two Adv6 types share one descriptor class, and Rsv1 and Rsv2 get the RSV
			// one, whose constructor rejects any other type. Rsv1_6 is in no family, so it needs
			// its own check to get a descriptor with balance; every other type gets the plain
			// descriptor.
			if(PfrBunchTypeSets.AdvFamily.Contains(pfrBunchType)
			|| PfrBunchTypeSets.Adv6Family.Contains(pfrBunchType))
				return new AdvPfrBunchDescriptor(pfrDocument);
			if (PfrBunchTypeSets.RsvFamily.Contains(pfrBunchType))
				return new RsvPfrBunchDescriptor(pfrDocument);
			if(pfrBunchType == PfrBunchType.Rsv1_6)
				return new PfrBunchDescriptorWithBalance(pfrDocument);
			return new PfrBunchDescriptor(pfrDocument);
		}

		private LandaNexPfrDocument CreatePfrDocument(byte[] content, [CanBeNull] string fileFullPath)
		{
			try
			{
				return landaNexDocumentsCreator.GetLandaNexPfrDocument(content.AsMemoryStream(), new LandaNexInputProperties());
			}
			catch (DocumentFormatException exception)
			{
				throw new PfrDocumentFormatException(fileFullPath, exception);
			}
			catch (Exception exception)
			{
				throw new ApplicationException("Не удалось создать пачку ПФР из файла " + fileFullPath + ".", exception);
			}
		}

		private readonly IPfrBunchTypeResolver pfrBunchTypeResolver;
		private readonly IKELiteDocumentsCreator landaNexDocumentsCreator;
	}
}
