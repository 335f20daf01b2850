/*
 * Converts a stored package mark by subtracting one day, so a mark at day N 10:00 comes back as
 * day N−1 10:00.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    /// Конвертация даты-времени в/из внутреннего представления в базе
    public class AccountPackageMarkDateTimeConverter : IAccountPackageMarkDateTimeConverter
    {
        public DateTime Convert(DateTime mark)
        {
            DateTime latestPackageDate = mark - TimeSpan.FromDays(1);
            DateTime.SpecifyKind(latestPackageDate, DateTimeKind.Utc);

            return latestPackageDate;
        }
    }
}
