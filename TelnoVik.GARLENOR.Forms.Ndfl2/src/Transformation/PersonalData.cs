/*
 * Shared base that maps a numeric rate to its rate element name. Rates other than 9, 13, 15, 30
 * and 35 yield null.
 */
namespace TelnoVik.GARLENOR.Forms.Ndfl2.Transformation
{
	class PersonalData
	{
		protected static string GetIncomeNodeName(int rate)
		{
			switch (rate)
			{
				case 9: return "Ставка9";
				case 13: return "Ставка13";
				case 15: return "Ставка15";
				case 35: return "Ставка35";
				case 30: return "Ставка30";
			}
			return null;
		}
	}
}
