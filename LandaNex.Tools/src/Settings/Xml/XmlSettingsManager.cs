/*
 * Reads and writes settings objects of type T as XML through the IFile abstraction, using one
 * XmlSerializer per manager that is built in the constructor.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using LandaNex.Common.Tools.IO;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Settings.Xml
{
	public class XmlSettingsManager<T> : IXmlSettingsManager<T> where T : IXmlSettings
	{
		public XmlSettingsManager()
		{
			serializer = new XmlSerializer(typeof (T));
		}

		#region IXmlSettingsManager<T> Members

		public T GetFromFile(IFile file)
		{
			if (file == null) throw new ArgumentNullException("file");
			// The file is opened read-only with FileShare.Read, so other readers can open it at
			// the same time.
			using(var stream = file.CreateStream(FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.None))
				return (T)serializer.Deserialize(stream);
		}

		public void SaveToFile(IFile file, T settings)
		{
			if (file == null) throw new ArgumentNullException("file");
			if (settings == null) throw new ArgumentNullException("settings");
			file.Directory.Create();
			using(var stream = file.CreateStream(FileMode.Create, FileAccess.ReadWrite, FileShare.Read, 4096, FileOptions.None))
				serializer.Serialize(stream, settings, new XmlSerializerNamespaces(new[] {new XmlQualifiedName(string.Empty, string.Empty)}));
		}

		#endregion

		private readonly XmlSerializer serializer;
	}
}
