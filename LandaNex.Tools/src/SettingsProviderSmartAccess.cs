/*
 * Keeps one settings object of type T, read from and written back to an XML file at a fixed path,
 * and hands it out through the narrower TAccessInterface. The first read of Settings calls Load,
 * which deserializes the file or falls back to GetDefault when the file is absent or unreadable,
 * then lets a subclass adjust the result in Correct. When overwriteOnLoad is set, every Load
 * immediately rewrites the file, so defaults and corrections are persisted. Save writes the cached
 * instance, loading it first if nothing has been read yet.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using log4net;

using TelnoVik.GARLENOR.Core;

namespace TelnoVik.GARLENOR.LandaNex.Tools;

public abstract class SettingsProviderSmartAccess<T, TAccessInterface> : ISettingsProvider<TAccessInterface>
		where T : class, TAccessInterface where TAccessInterface : class
{
	protected SettingsProviderSmartAccess(string filePath, bool overwriteOnLoad)
	{
		this.filePath = filePath;
		this.overwriteOnLoad = overwriteOnLoad;
	}

	public string FilePath => filePath;

	public TAccessInterface Settings
	{
		get
		{
			// Reads the field once into a local so the null check and the return see the same
			// reference; a null cache triggers Load.
			var result = settings;
			if(result == null)
				settings = result = Load();
			return result;
		}
	}

	public void Save()
	{
		// The cast holds because the cache is only filled by Load, which stores a T.
		Save((T)Settings);
	}

	public TAccessInterface Load()
	{
		T settingsLoaded;
		if(System.IO.File.Exists(filePath))
		{
			BinaryData bd = new TelnoVik.GARLENOR.Core.File(filePath).Content;
			var xmlSerializer = new XmlSerializer(typeof(T));
			// A file that exists but fails to deserialize is logged, reported to the user in a
			// modal box, and replaced by defaults; the broken file stays on disk unless
			// overwriteOnLoad rewrites it.
			try
			{
				settingsLoaded = (T)xmlSerializer.Deserialize((Stream)bd);
			}
			catch(Exception e)
			{
				rootLog.Error("Ошибка при чтении настроек из файла \"" + filePath + "\"", e);
				MessageBox.Show(string.Format("Не удалось прочитать настройки из файла \"{0}\".\nБудут восстановлены значения по умолчанию.", filePath), "Загрузка настроек", MessageBoxButtons.OK, MessageBoxIcon.Error);
				settingsLoaded = GetDefault();
			}
		}
		else
		{
			coreLog.Info($"Settings with path '{filePath}' does not exist. Settings set as default.");
			settingsLoaded = GetDefault();
		}
		// Correct runs on both loaded and default values before any write, so the file and the
		// cache both hold the corrected object.
		Correct(settingsLoaded);
		if(overwriteOnLoad)
			Save(settingsLoaded);
		// A public call to Load replaces the cached instance, discarding unsaved changes to the
		// previous one.
		return settings = settingsLoaded;
	}

	protected virtual void Correct(T settingsNew)
	{
	}

	protected abstract T GetDefault();

	private void Save(T obj)
	{
		coreLog.Info($"Save settings file '{filePath}'");

		TelnoVik.GARLENOR.Core.File settingsFile = new TelnoVik.GARLENOR.Core.File(filePath);
		// The parent directory is created first so saving to a new location does not fail;
		// FileMode.Create then truncates any existing file.
		settingsFile.Directory.Create();

		using (var s = settingsFile.GetStream(FileMode.Create))
		{
			var xmlSerializer = new XmlSerializer(typeof(T));
			// The single empty prefix-to-namespace mapping stops XmlSerializer from adding the
			// default xsi and xsd declarations to the root element.
			xmlSerializer.Serialize(s, obj, new XmlSerializerNamespaces(new[] { new XmlQualifiedName("", "") }));
		}
	}

	/// <summary>
	/// Read failures go to the root logger, while routine load and save notices go to the "Core"
	/// logger.
	/// </summary>
	private static readonly ILog rootLog = LogManager.GetLogger("");
	private static readonly ILog coreLog = LogManager.GetLogger("Core");

	/// <summary>
	/// Null until the first Load; Settings uses null as the signal to load.
	/// </summary>
	[CanBeNull]
	private TAccessInterface settings;

	private readonly string filePath;
	private readonly bool overwriteOnLoad;
}
