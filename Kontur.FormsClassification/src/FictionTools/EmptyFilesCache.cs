/*
 * Returns the empty template of a form, looked up by its identifier in the classification. It can
 * also prefix the template with an XML declaration whose encoding comes from the trash helper.
 */
using Kontur.FormsClassification.Exceptions;
using Kontur.FormsClassification.Trash;

using Vostok.Logging.Abstractions;

namespace Kontur.FormsClassification.FictionTools
{
	public class EmptyFilesCache : IEmptyFilesCache
	{
		private const string Template1251Header = "<?xml version='1.0' encoding='windows-1251'?>";
		private const string TemplateUtf8Header = "<?xml version='1.0' encoding='utf-8'?>";

		public EmptyFilesCache(
			IClassification classification,
			IClassificationTrash classificationTrash,
			ILog log)
		{
			log.Info("EmptyFilesCache.ctor.");
			this.classification = classification;
			this.classificationTrash = classificationTrash;
			this.log = log;
		}

		public string GetEmptyFile(int gfv)
		{
			// The TryGetForm result is ignored. An unknown gfv leaves form null, which makes the
			// template null too, so the call logs and throws.
			classification.TryGetForm(gfv, out Form form);
			string emptyFile = GetFormTemplate(form);
			if (form != null && emptyFile != null)
				return emptyFile;
			log.Error($"Не найден template для gfv = '{gfv}'");
			throw new FSDoesntSupportException("Can't get empty file by gfv", gfv, classification);
		}

		public string GetEmptyFileWithXmlDeclaration(int gfv)
		{
			log.Info("Выполняем GetEmptyFile для gfv: {0}", gfv);
			var emptyFile = GetEmptyFile(gfv);

			log.Info("Выполняем GetEncoding для gfv: {0}", gfv);
			string header;
			// The switch is case-sensitive: only the exact name utf-8 gets the UTF-8 declaration,
			// and every other name gets windows-1251.
			switch (classificationTrash.GetEncoding(gfv).HeaderName)
			{
				case "utf-8":
					header = TemplateUtf8Header;
					break;
				default:
					header = Template1251Header;
					break;
			}
			// The declaration is joined directly to the template, with no line break.
			var result = header + emptyFile;
			log.Info("EmptyFilesCache.GetEmptyFileWithXmlDeclaration успешно выполнен");
			return result;
		}

		private string GetFormTemplate(Form form)
		{
			return form?.Properties["template"];
		}

		private readonly IClassification classification;
		private readonly IClassificationTrash classificationTrash;
		private readonly ILog log;
	}
}
