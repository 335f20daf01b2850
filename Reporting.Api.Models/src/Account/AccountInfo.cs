/*
 * Identifies an account by three Guids and gives it value equality, so instances with the same
 * three ids compare equal and hash alike; the derived type's registration and removal times take
 * no part in that equality.
 */
using System;

namespace Reporting.Api.Models.Account
{
    public class AccountInfo
    {
        public Guid KeUserId { get; set; }

        public Guid KeAbonentId { get; set; }

        public Guid PortalUserId { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as AccountInfo;
            return other != null && Equals(other);
        }

        public bool Equals(AccountInfo accountInfo)
        {
            return KeAbonentId == accountInfo.KeAbonentId && KeUserId == accountInfo.KeUserId && PortalUserId == accountInfo.PortalUserId;
        }

        public override int GetHashCode()
        {
            // Each step multiplies by 397 and XORs in the next id, so swapping two ids' values
            // usually changes the hash.
            return (KeUserId.GetHashCode()*397 ^ KeAbonentId.GetHashCode())*397 ^ PortalUserId.GetHashCode();
        }
    }

    public class ExtendedAccountInfo : AccountInfo
    {
        public DateTime RegisterDate { get; set; }

        public DateTime RemoveDate { get; set; }

        public ExtendedAccountInfo()
        {
        }

        /// <summary>
        /// Copies only the three ids; RegisterDate becomes the current UTC time and RemoveDate
        /// DateTime.MinValue.
        /// </summary>
        public ExtendedAccountInfo(AccountInfo info)
        {
            KeUserId = info.KeUserId;
            KeAbonentId = info.KeAbonentId;
            PortalUserId = info.PortalUserId;
            RegisterDate = DateTime.UtcNow;
            RemoveDate = DateTime.MinValue;
        }
    }
}
