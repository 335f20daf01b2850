/*
 * Command contract: an IsActual check, Execute, a description and a settable OnStopping flag.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.Commands
{
	public interface ICommand
	{
		bool IsActual();

		void Execute();

		string Description { get; }
		bool OnStopping { get; set; }
	}
}
