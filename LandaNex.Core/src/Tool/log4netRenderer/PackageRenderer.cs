/*
 * Renders a Package for log4net as its type name followed by a multi-line dump. The dump shows the
 * transaction, the circulation id and four subject roles, then each document with its data,
 * content and signatures. The subject, XML and byte dumps are virtual, so subclasses can change
 * how much detail is written.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

using log4net.ObjectRenderer;

using TelnoVik.GARLENOR.Channel;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.log4netRenderer
{
	public class PackageRenderer : IObjectRenderer
	{
		public void RenderObject(RendererMap rendererMap, object obj, TextWriter writer)
		{
			// Unlike the other renderers here, an object that is not a Package writes nothing
			// instead of throwing.
			if(obj is Package package)
				writer.Write(package.GetType().FullName + ":\n" + Dump(package) + "\n");
		}

		protected virtual string Dump(Subject subject)
		{
			// Each subject prints as its Id followed by its Type in parentheses.
			return subject.Id + "(" + subject.Type + ")";
		}

		protected virtual string Dump(XmlElement xml)
		{
			// Null prints <null>; otherwise the full outer XML sits between start and end marker
			// lines.
			if(xml == null)
				return "<null>";

			var builder = new StringBuilder();
			builder.Append("\n");
			builder.Append("--- start of XmlElement ---\n");
			builder.Append(xml.OuterXml + "\n");
			builder.Append("--- end of XmlElement ---");
			return builder.ToString();
		}

		protected virtual string Dump(byte[] content)
		{
			if(content == null)
				return "<null>";

			var builder = new StringBuilder();
			builder.Append("\n");
			builder.Append("--- start of BinaryData ---\n");
			// Content up to 10 MiB (10,485,760 bytes) is decoded with RussianEncodings.Enc1251. An
			// 11 MiB array logs only the notice line.
			if(content.Length <= tenMBytes)
				builder.Append(content.DecodeString(RussianEncodings.Enc1251, false) + "\n");
			else
				builder.Append("binary content exceeds 10 MBytes and has not been logged\n");
			builder.Append("--- end of BinaryData ---");
			return builder.ToString();
		}

		private string Dump(Package package)
		{
			var builder = new StringBuilder();
			// Package lines are indented four spaces, document lines eight and signature lines
			// twelve. A blank line follows each signature and each document.
			builder.Append("    Transaction: " + package.DCType + "." + package.TransactionType + "\n");
			builder.Append(string.Format("    DocumentCirculationId: {0}\n", package.DCId));
			builder.Append("    InitialSender: " + Dump(package.InitialSender) + "\n");
			builder.Append("    ImmediateSender: " + Dump(package.ImmediateSender) + "\n");
			builder.Append("    ImmediateRecipient: " + Dump(package.ImmediateRecipient) + "\n");
			builder.Append("    FinalRecipient: " + Dump(package.FinalRecipient) + "\n");
			builder.AppendFormat("    Documents:\n");
			foreach(var d in package.PackageDocuments)
			{
				builder.Append("        Type: " + d.Type + "\n");
				builder.Append(string.Format("        Id: {0}\n", d.Id));
				builder.Append("        Data: " + Dump(d.Data) + "\n");
				builder.Append("        Content: " + Dump(d.ContentBytes) + "\n");
				builder.AppendFormat("        Signatures:\n");
				foreach(var signature in d.PackageSignatures)
				{
					builder.Append("            Role: " + signature.Role + "\n");
					builder.Append("            Content: " + Dump(signature.ContentBytes) + "\n");
					builder.AppendFormat("\n");
				}
				builder.AppendFormat("\n");
			}
			return builder.ToString();
		}

		private const long tenMBytes = 10*1024*1024;
	}
}
