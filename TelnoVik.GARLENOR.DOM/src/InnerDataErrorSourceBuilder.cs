/*
 * Builds a new inner data error source on each call, taking no input.
 */
namespace TelnoVik.GARLENOR.DOM
{
    public class InnerDataErrorSourceBuilder
        : IErrorSourceBuilder
    {
        public ErrorSource BuildErrorSource()
        {
            return new InnerDataErrorSource();
        }
    }
}
