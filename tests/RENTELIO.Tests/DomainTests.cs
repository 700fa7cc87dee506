using System.Linq;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Users;
using RENTELIO.Support.Exceptions;
using Xunit;

namespace RENTELIO.Tests
{
    public class DomainTests
    {
        [Fact]
        public void ReleaseIsReleasedOnlyOnceActive()
        {
            var release = new Release("R1", "first", new User("Ann", "ann", "ann@example.com"));
            Assert.ThrowsAny<DomainException>(() => release.SetReleased());
            release.SetActive();
            release.SetReleased();
            Assert.Equal(ReleaseStatus.Released, release.Status);
        }
    }
}
