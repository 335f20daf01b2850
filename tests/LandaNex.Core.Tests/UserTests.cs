using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using Xunit;

namespace LandaNex.Core.Tests
{
    public class UserTests
    {
        /// <summary>A password is kept salted: two users with one password store different values, and each knows only its own password.</summary>
        [Fact]
        public void APasswordIsStoredSaltedAndRecognised()
        {
            var first = new User(Guid.NewGuid(), "first", "secret", null, "Первый");
            var second = new User(Guid.NewGuid(), "second", "secret", null, "Второй");
            Assert.NotEqual(first.Password, second.Password);
            Assert.True(first.HasPassword("secret"));
            Assert.False(first.HasPassword("Secret"));
            Assert.False(new User(Guid.NewGuid(), "third", null, null, "Третий").HasPassword("secret"));
        }
    }
}
