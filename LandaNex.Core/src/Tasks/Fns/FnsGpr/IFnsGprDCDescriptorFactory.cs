/*
 * Descriptor factory typed to FnsGprReportDCDescriptor; it declares no members of its own.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.FnsGpr
{
	public interface IFnsGprDCDescriptorFactory : IDCDescriptorFactory<FnsGprReportDCDescriptor>
	{
	}
}
