using System;

namespace Kontur.Forms.PropertiesCollector.Common
{
    /// <summary>
    /// Values the rules read with the global operation, by member name: gfv, DateTimeNow, NewGuid,
    /// and stringNull, the null string that the regex match rules compare their input with.
    /// </summary>
    public class GlobalContainer
    {
        public readonly int gfv;

        public GlobalContainer(int gfv)
        {
            this.gfv = gfv;
        }

        public DateTime DateTimeNow => DateTime.Now;

        public string NewGuid => Guid.NewGuid().ToString();

        public string stringNull => null;
    }
}
