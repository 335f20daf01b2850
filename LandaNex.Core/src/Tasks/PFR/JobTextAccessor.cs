/*
 * Caches a job's display text, producing it lazily from a delegate on first request.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    internal class JobTextAccessor
    {
        public JobTextAccessor([NotNull] Func<string> textDelegate)
        {
            this.textDelegate = textDelegate;
        }

        [CanBeNull]
        public string GetText()
        {
            // A null result is not cached, so the delegate runs again on the next call; UpdateText
            // forces a recompute.
            if (text == null)
                UpdateText();
            return text;
        }

        public void UpdateText()
        {
            text = textDelegate.Invoke();
        }

        [NotNull]
        private readonly Func<string> textDelegate;

        [CanBeNull]
        private string text;
    }
}
