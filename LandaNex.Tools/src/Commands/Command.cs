/*
 * Abstract base for commands that holds an optional description and a settable stopping flag,
 * leaves Execute to subclasses, and reports itself actual unless a subclass overrides IsActual.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.Commands
{
    public abstract class Command : ICommand
    {
        public string Description { get; private set; }
        public bool OnStopping { get; set; }

        public abstract void Execute();

        protected Command()
        {
        }

        protected Command(string description)
        {
            Description = description;
        }

        public virtual bool IsActual()
        {
            return true;
        }
    }
}
