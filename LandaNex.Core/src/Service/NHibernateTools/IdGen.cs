/*
 * Produces names made of a fixed prefix and a counter that starts at 1 and grows by one on each
 * call, unique for each IdGen instance.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools
{
    internal class IdGen
    {
        internal IdGen(string prefix)
        {
            this.prefix = prefix;
            counter = 0;
        }

        /// <summary>
        /// For the prefix "p", the first call gives "p1", the second "p2", and so on.
        /// </summary>
        internal string Generate()
        {
            ++counter;
            return string.Format("{0}{1}", prefix, counter);
        }

        private string prefix;
        private int counter;
    }
}
