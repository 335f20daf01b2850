/*
 * Turns a transform algorithm URI into a new ITransformFacade. The lookup table is built lazily
 * under a lock on first use and then reused. Each entry is a creator function, so every Create
 * call gets a new facade wrapping a new .NET transform object. Inclusive and exclusive
 * canonicalization, each with or without comments, map to C14NTransformFacade, and the
 * enveloped-signature URI maps to the facade that strips Signature elements.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.Xml;

using JetBrains.Annotations;

using LandaNex.Common.Tools.Extensions;

using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Transforms.Facades;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Data.Converters;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Transforms
{
	public class TransformFacadeFactory : ITransformFacadeFactory
	{
		public TransformFacadeFactory(
			[NotNull] IDataWithSizeConverter dataWithSizeConverter,
			[NotNull] ISignatureTool signatureTool)
		{
			this.dataWithSizeConverter = dataWithSizeConverter ?? throw new ArgumentNullException(nameof(dataWithSizeConverter));
			this.signatureTool = signatureTool ?? throw new ArgumentNullException(nameof(signatureTool));
		}

		public ITransformFacade Create(string transformName)
		{
			if (transformName == null)
				throw new ArgumentNullException(nameof(transformName));

			// When no creator is found, the resulting null leads to an ArgumentException that
			// quotes the unknown name.
			var createFunc = Map.GetOrDefault(transformName);
			if (createFunc == null)
				throw new ArgumentException($"Неизвестный тип преобразования XML: '{transformName}'");

			return createFunc();
		}

		private IDictionary<string, Func<ITransformFacade>> CreateMap()
		{
			// Keys compare case-insensitively, so a URI that differs only in letter case still
			// matches.
			return new Dictionary<string, Func<ITransformFacade>>(StringComparer.InvariantCultureIgnoreCase)
			{
				[TransformName.XmlDsigC14NTransform] = () => new C14NTransformFacade(new XmlDsigC14NTransform(), dataWithSizeConverter),
				[TransformName.XmlDsigC14NWithCommentsTransform] = () => new C14NTransformFacade(new XmlDsigC14NWithCommentsTransform(), dataWithSizeConverter),
				[TransformName.XmlDsigEnvelopedSignatureTransform] = () => new XmlDsigEnvelopedSignatureTransformFacade(new XmlDsigEnvelopedSignatureTransform(), dataWithSizeConverter, signatureTool),
				[TransformName.XmlDsigExcC14NTransform] = () => new C14NTransformFacade(new XmlDsigExcC14NTransform(), dataWithSizeConverter),
				[TransformName.XmlDsigExcC14NWithCommentsTransform] = () => new C14NTransformFacade(new XmlDsigExcC14NWithCommentsTransform(), dataWithSizeConverter),
			};
		}

		private IDictionary<string, Func<ITransformFacade>> Map
		{
			get
			{
				// The outer check skips the lock once the map is built, and the inner check stops
				// two racing threads from both building it.
				if (map == null)
				{
					lock (lockObject)
					{
						if (map == null)
						{
							map = CreateMap();
						}
					}
				}
				return map;
			}
		}

		private readonly IDataWithSizeConverter dataWithSizeConverter;
		private readonly ISignatureTool signatureTool;
		/// <summary>
		/// This stays null until Map is first read.
		/// </summary>
		private IDictionary<string, Func<ITransformFacade>> map;
		private readonly object lockObject = new object();
	}
}
