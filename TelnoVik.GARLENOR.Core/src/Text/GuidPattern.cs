/*
 * Accepts a string only if the Guid constructor can parse it. Format, overflow and null errors are
 * rethrown as SatisfyException, with the original exception kept as the inner one.
 */
#region

using System;

#endregion

namespace TelnoVik.GARLENOR.Core.Text
{
    public class GuidPattern : StringPattern
    {
        public override void Check(string testedString)
        {
            try
            {
                new Guid(testedString);
            }
            catch(FormatException exception)
            {
                ReThrowException(exception, testedString);
            }
            catch(OverflowException exception)
            {
                ReThrowException(exception, testedString);
            }
            catch(ArgumentNullException exception)
            {
                // On null the message shows the word null as the tested value.
                ReThrowException(exception, "null");
            }
        }

        private static void ReThrowException(Exception exception, string testedString)
        {
            throw new SatisfyException(string.Format("Значение \"{0}\" не является Guid или ссылка пуста", testedString), exception);
        }
    }
}
