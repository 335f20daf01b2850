/*
 * Holds the text of one document view and saves it to a file. The text comes from a supplied
 * function that is called lazily and cached, and print and display both return this same text.
 * Saving either runs a caller-supplied action or writes the text as UTF-8.
 */
using System;
using System.IO;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations
{
	public class DocumentViewInfo : IDocumentViewInfo
	{
		/// <summary>
		/// Wraps a fixed string in a function so both constructors share the same lazy path.
		/// </summary>
		public DocumentViewInfo(ContentType saveContentType, string text, Action<string> saveContent = null)
			: this(saveContentType, () => text, saveContent)
		{
		}

		public DocumentViewInfo(ContentType saveContentType, Func<string> getText, Action<string> saveContent = null)
		{
			this.getText = getText;
			this.saveContent = saveContent;
			ContentType = saveContentType;
		}

		public string GetPrintText()
		{
			return GetTextInternal();
		}

		public string GetDisplayText()
		{
			return GetTextInternal();
		}

		/// <summary>
		/// A supplied save action replaces the default write completely. Without one, the cached
		/// text is encoded as UTF-8 and overwrites the file.
		/// </summary>
		public void Save(string filename)
		{
			if(saveContent != null)
			{
				saveContent(filename);
				return;
			}
			File.WriteAllBytes(filename, System.Text.Encoding.UTF8.GetBytes(GetTextInternal()));
		}

		public ContentType ContentType { get; private set; }

		/// <summary>
		/// The getter runs on first use and its result is reused after that. A null result is not
		/// cached, so the getter runs again on the next call.
		/// </summary>
		private string GetTextInternal()
		{
			return text = text ?? getText();
		}

		private readonly Func<string> getText;

		[CanBeNull]
		private readonly Action<string> saveContent;

		private string text;
	}
}
