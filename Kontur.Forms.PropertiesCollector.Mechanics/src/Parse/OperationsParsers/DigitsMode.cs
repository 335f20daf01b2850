/*
 * Enumerates three digit modes: Integer, Fraction and Total.
 */
namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
  internal enum DigitsMode
  {
    Integer,
    Fraction,
    Total
  }
}
