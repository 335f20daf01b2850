/*
 * Form resolution contract: GetForm works from a GFV number or a document, ResolveForm and the
 * stream IsNdsAttachment work on raw content, and the IonRequestFormat lookups take an Ion
 * document or a form.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.Classification.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Classification
{
	/// <summary>
	/// Maps report content, GFV numbers and documents onto LandaNex forms and request formats.
	/// </summary>
	public interface IFormsClassification
	{
		LandaNexForm GetForm(int gfv);

		/// <summary>
		/// Unlike the int overload, this one marks its document argument as non-null.
		/// </summary>
		LandaNexForm GetForm([NotNull] LandaNexDocument document);

		bool IsDeniedFnsForm(LandaNexFnsDocument fnsDocument);

		IonRequestFormat GetIonRequestFormat(LandaNexIonDocument ionDocument);

		IonRequestFormat GetIonRequestFormat(LandaNexForm form);

		bool IsNdsAttachment(LandaNexDocument document);

		/// <summary>
		/// Reports the match as a bool and hands the form back through the out parameter, which C#
		/// requires every implementation to assign on every return path.
		/// </summary>
		bool IsNdsAttachment(System.IO.Stream content, out LandaNexForm attachmentForm);

		LandaNexForm ResolveForm(System.IO.Stream content);
	}
}
