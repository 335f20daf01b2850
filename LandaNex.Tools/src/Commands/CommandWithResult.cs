/*
 * Execute calls the subclass's ExecuteInternal and stores its return value in Result. Subclasses
 * publish status text and cancel-link text through two protected helpers, and each helper raises
 * its matching event.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Commands
{
    public abstract class CommandWithResult<TResult> : Command, ICommandWithResult<TResult>
    {
        public TResult Result { get; private set; }

        /// <summary>
        /// Both events start with an empty handler, so the helpers can raise them without a null
        /// check even when nobody has subscribed.
        /// </summary>
        public event Action<string> TextChanged = message => { };
        public event Action<string> CancelLinkText = message => { };

        protected CommandWithResult(string description)
            : base(description)
        {
        }

        public override void Execute()
        {
            Result = ExecuteInternal();
        }

        protected abstract TResult ExecuteInternal();

        protected void ChangeText(string message)
        {
            TextChanged(message);
        }

        protected void ChangeCancelLinkText(string message)
        {
            CancelLinkText(message);
        }
    }
}
