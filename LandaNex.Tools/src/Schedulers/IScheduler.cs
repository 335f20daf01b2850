/*
 * Scheduler contract with only Start and Stop and no state query.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.Schedulers
{
	public interface IScheduler
	{
		void Start();
		void Stop();
	}
}
