/*
 * Builds a document in three steps. First the stream is resolved to a form and variant id. Then
 * properties for that variant are collected through LocalPropertiesProvider, optionally fed an
 * extra ClientInfo XML stream built from the input properties. Finally DocumentProvider turns the
 * properties, variant id and form into the document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.Tools;

namespace TelnoVik.Formats
{
	internal class LocalFlashDocumentsFactory
	{
		private readonly IClassificationProvider classificationProvider;
		/// <summary>
		/// Both helpers are built in the constructor from the same classification provider that
		/// resolves forms, so all three share one classification source.
		/// </summary>
		private readonly DocumentProvider documentProvider;
		private readonly LocalPropertiesProvider propertiesProvider;

		public LocalFlashDocumentsFactory(IClassificationProvider classificationProvider)
		{
			this.classificationProvider = classificationProvider;
			this.propertiesProvider = new LocalPropertiesProvider(classificationProvider);
			this.documentProvider = new DocumentProvider(classificationProvider);
		}


		public IDocument Create(
			Stream content,
			IEnumerable<PropEntry> inputProperties,
			string scenarioName,
			string propertiesScenario = null
		)
		{
			if (content == null)
				throw new ArgumentNullException("content");

			// Rewinds so resolution starts at the first byte; a non-seekable stream is used from
			// its current position.
			if (content.CanSeek)
				content.Seek(0, SeekOrigin.Begin);

			try
			{
				return UnsafeGetReportInfo(content, inputProperties, scenarioName, propertiesScenario);
			}
			catch (Exception e)
			{
				var errorText = "Неверный формат документа. ";
				// Removes the prefix from the inner message text so a message that already carries
				// it does not repeat it; a null message leaves just the prefix.
				throw new DocumentFormatException(errorText + e.GetFormatExceptionMessage()?.Replace(errorText, ""), e);
			}
		}

		protected IDocument UnsafeGetReportInfo(
			Stream content,
			IEnumerable<PropEntry> inputProperties,
			string scenarioName,
			string propertiesScenario
		)
		{
			var form = classificationProvider.Snapshot.Resolver.Resolve(
				content,
				scenarioName,
				out var formVariantId
			);

		    var clientInfo = ConstructClientInfo(inputProperties);

			// The resolved variant id selects the properties collector; the ClientInfo stream is
			// passed only when one was built.
			var properties = propertiesProvider.Get(
				content,
				formVariantId,
				clientInfo != null
					? new List<Stream> { clientInfo }
					: null,
				propertiesScenario
			);

			return documentProvider.TryGetDocument(properties, formVariantId, form);
		}
	
		/// <summary>
		/// Input properties with UpfrCode "X" produce
		/// &lt;ClientInfo&gt;&lt;Recipient&gt;&lt;UpfrCode&gt;X&lt;/UpfrCode&gt;&lt;/Recipient&gt;&lt;/ClientInfo&gt;.
		/// Null is returned when the properties are null or have no UpfrCode.
		/// </summary>
		public static Stream ConstructClientInfo(IEnumerable<PropEntry> inputProperties)
		{
			var upfrCode = inputProperties?.GetValueOrDefault("UpfrCode");

			if (upfrCode != null)
			{
				var memoryStream = new MemoryStream();
				var clientInfo = new XElement("ClientInfo",
				                              new XElement("Recipient",
				                                           new XElement("UpfrCode", upfrCode)));
			    clientInfo.Save(memoryStream);
			    return memoryStream;
			}

			return null;
		}
	}
}
