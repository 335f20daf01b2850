/*
 * Each method copies the package's document array, swaps each qualifying document for a clone over
 * a gzip stream with the matching Compressed flag, and returns a package clone holding the new
 * array, so the input package's array is not modified.
 */
using System;
using TelnoVik.GARLENOR.Channel.Compression;

namespace TelnoVik.GARLENOR.Channel
{
	/// <summary>
	/// Gzips document content before encryption and unpacks it after decryption. Documents without
	/// content, and encrypted ones, are passed through as they are.
	/// </summary>
	public class CompressionTransformer
	{
		public static CompressionTransformer Create_Format3()
		{
			return new CompressionTransformer();
		}

		private CompressionTransformer()
		{
		}

		public Package Compress(Package package)
		{
			if(package == null)
				throw new ArgumentNullException("package");

			var packageDocuments = new PackageDocument[package.PackageDocuments.Length];
			for(int i = 0; i < packageDocuments.Length; i++)
			{
				packageDocuments[i] = package.PackageDocuments[i];
				// Documents already compressed or encrypted keep their stream, so calling Compress
				// on its own output does not gzip twice.
				if(packageDocuments[i].Content != null && !packageDocuments[i].Compressed && !packageDocuments[i].Encrypted)
					packageDocuments[i] = packageDocuments[i].Clone(new GzipCompressingStream(packageDocuments[i].Content), true);
			}
			return package.Clone(packageDocuments);
		}

		public Package Decompress(Package package)
		{
			if(package == null)
				throw new ArgumentNullException("package");

			var packageDocuments = new PackageDocument[package.PackageDocuments.Length];
			for(int i = 0; i < packageDocuments.Length; i++)
			{
				packageDocuments[i] = package.PackageDocuments[i];
				// A document both compressed and encrypted is left untouched, whatever its
				// content.
				if(packageDocuments[i].Content != null && packageDocuments[i].Compressed && !packageDocuments[i].Encrypted)
					packageDocuments[i] = packageDocuments[i].Clone(new GzipDecompressingStream(packageDocuments[i].Content), false);
			}
			return package.Clone(packageDocuments);
		}
	}
}
