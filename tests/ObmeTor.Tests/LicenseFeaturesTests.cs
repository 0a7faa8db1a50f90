/*
 * Checks that each licence type string sets exactly its own flag among IsPro, IsPremium and
 * IsFree, and that the match is case-sensitive.
 */
using ObmeTor;

namespace ObmeTor.Tests
{
    public class LicenseFeaturesTests
    {
        [Fact]
        public void EachLicenceTypeTurnsOnOnlyItsOwnFlag()
        {
            var pro = new LicenseFeatures("Product", "Pro", null);
            var premium = new LicenseFeatures("Product", "Premium", null);
            // Only the Free licence is given a date, thirty days ahead; the others pass null.
            var free = new LicenseFeatures("Product", "Free", DateTime.UtcNow.AddDays(30));
            var lowerCase = new LicenseFeatures("Product", "pro", null);

            Assert.Equal((true, false, false), (pro.IsPro, pro.IsPremium, pro.IsFree));
            Assert.Equal((false, true, false), (premium.IsPro, premium.IsPremium, premium.IsFree));
            Assert.Equal((false, false, true), (free.IsPro, free.IsPremium, free.IsFree));
            // Lower-case "pro" matches no type, so all three flags are false.
            Assert.Equal((false, false, false), (lowerCase.IsPro, lowerCase.IsPremium, lowerCase.IsFree));
        }
    }
}
