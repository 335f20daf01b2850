/*
 * Descriptor factory typed to FnsDescriptor, with no members beyond the base.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Mns705
{
	public interface IMnsDCDescriptorFactory : IDCDescriptorFactory<FnsDescriptor>
	{
	}
}
