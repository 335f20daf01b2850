using System;
using System.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService
{
	public static class DataReaderExtensions
	{
		/// <summary>
		/// Reads a binary (image/varbinary) column whole.
		/// </summary>
		public static byte[] GetContent(this IDataReader reader, int index)
		{
			if(reader == null)
				throw new ArgumentNullException("reader");
			return (byte[])reader.GetValue(index);
		}
	}
}
