/*
 * Plain contract for creating letter containers and for checking whether creation is allowed for a
 * pair of organizations. It has the same signatures as the service-side letter container service
 * but no nullability attributes.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Letter;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl.DCServices
{
    public interface ILetterDCServiceImpl
    {
        ILetterDCDescriptor CreateDC(string orgId,
                                     string receiverId,
                                     string parentId,
                                     string topic,
                                     string body,
                                     IEnumerable<string> attachmentsFilenames);

        bool CanCreate(string orgId, string receiverId);
    }
}
