/*
 * Runs a canonicalization transform over the data and returns the transform output as new sized
 * data.
 */
using System;
using System.Security.Cryptography.Xml;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Data.Converters;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Transforms.Facades
{
	public class C14NTransformFacade : TransformFacadeBase
	{
		public C14NTransformFacade(
			[NotNull] Transform transform,
			[NotNull] IDataWithSizeConverter dataWithSizeConverter)
			: base(transform, dataWithSizeConverter)
		{
		}

		/// <summary>
		/// The input stream is closed right after LoadInput, which reads it fully. The output is
		/// read as a stream and converted before that stream is disposed. The same transform object
		/// serves every call on this facade.
		/// </summary>
		public override IDataWithSize Transform(IDataWithSize data)
		{
			if (data == null)
				throw new ArgumentNullException(nameof(data));

			using (var stream = data.GetStream())
				transform.LoadInput(stream);

			using (var outputStream = (System.IO.Stream)transform.GetOutput(typeof(System.IO.Stream)))
				return dataWithSizeConverter.GetFrom(outputStream);
		}
	}
}
