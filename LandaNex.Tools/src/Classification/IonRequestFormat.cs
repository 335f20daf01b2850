/*
 * Three Ion request format levels, numbered by default as VeryOld 0, Old 1 and Actual 2.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.Classification
{
	public enum IonRequestFormat
	{
		VeryOld,
		Old,
		Actual
	}
}
