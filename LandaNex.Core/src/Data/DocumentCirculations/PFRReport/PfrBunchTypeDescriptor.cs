/*
 * Holds a fixed copy of a bunch's type, form type, correction type and form name, taken either
 * from a bunch document or given directly. The setters are private and only the constructor
 * assigns them, so the values never change afterwards.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
	public class PfrBunchTypeDescriptor : IPfrBunchTypeDescriptor
	{
		public PfrBunchTypeDescriptor([NotNull] IPFRBunchDocument bunchDocument)
			: this(bunchDocument.PfrBunchType, bunchDocument.FormType, bunchDocument.CorrectionType, bunchDocument.FormName)
		{
		}

		public PfrBunchTypeDescriptor(PfrBunchType pfrBunchType, string formType, string correctionType, string formName)
		{
			PfrBunchType = pfrBunchType;
			FormType = formType;
			CorrectionType = correctionType;
			FormName = formName;
		}

		public PfrBunchType PfrBunchType { get; private set; }

		public string FormType { get; private set; }

		public string FormName { get; private set; }

		public string CorrectionType { get; private set; }
	}
}
