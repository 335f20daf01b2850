/*
 * Converts a transport UserInfo into a new object whose user, abonent and main-organization ids
 * are passed through the injected URN decoder.
 */
using System;

using JetBrains.Annotations;

using KE.API.Tools;

namespace KE.API.AbonentsService.Users
{
    public class UserInfoAdapter : IUserInfoAdapter
    {
        public UserInfoAdapter([NotNull] IKELiteUrnDecoder urnDecoder)
        {
            if (urnDecoder == null)
                throw new ArgumentNullException("urnDecoder");
            this.urnDecoder = urnDecoder;
        }

        public UserInfo FromTransport(UserInfo userInfo)
        {
            // Checks run in this order: a null user throws ArgumentNullException, then a missing
            // abonent or main organization throws ArgumentException. A missing Id is not checked.
            if (userInfo == null)
                throw new ArgumentNullException("userInfo");
            if (userInfo.AbonentId == null)
                throw new ArgumentException("Не указан id абонента");
            if (userInfo.MainOrganizationId == null)
                throw new ArgumentException("Не указан id головной организации");
            // Links is the same array instance as in the source, not a copy, so changes to its
            // elements show in both objects.
            return new UserInfo
                {
                    AbonentId = new IdInfo(urnDecoder.Decode(userInfo.AbonentId.Id)),
                    Id = urnDecoder.Decode(userInfo.Id),
                    MainOrganizationId = new IdInfo(urnDecoder.Decode(userInfo.MainOrganizationId.Id)),
                    Links = userInfo.Links
                };
        }

        private readonly IKELiteUrnDecoder urnDecoder;
    }
}
