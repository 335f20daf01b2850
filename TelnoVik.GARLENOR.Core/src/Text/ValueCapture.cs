/*
 * A pattern that accepts any string: Check stores the string as Value and raises Capture with it.
 */
using System.Runtime.CompilerServices;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.Core.Text
{
    public class ValueCapture : StringPattern
    {
        public delegate void EventDelegate(string value);

        public override void Check([NotNull] string testedString)
        {
            value = testedString;
            if(eventDelegate != null)
                eventDelegate(value);
        }

        public string Value
        {
            get { return value; }
        }

        public event EventDelegate Capture
        {
            // The synchronized accessors lock the instance, so subscribers added or removed
            // concurrently are not lost when the delegate is combined.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { eventDelegate += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { eventDelegate -= value; }
        }
        
        private EventDelegate eventDelegate;
        private string value;
    }
}
