/*
 * Checks that GetUniqueIdForLicensing returns the same value on repeated calls and that it differs
 * from GetUniqueIdForLicensingUninc.
 */
using ObmeTor;

namespace ObmeTor.Tests
{
    public class MachineIdentityTests
    {
        [Fact]
        public void UniqueIdIsStableAndHashed()
        {
            string first = LicUtilityCl.GetUniqueIdForLicensing();

            Assert.Equal(first, LicUtilityCl.GetUniqueIdForLicensing());
            Assert.NotEqual(LicUtilityCl.GetUniqueIdForLicensingUninc(), first);
        }
    }
}
