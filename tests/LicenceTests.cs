/*
 * Unit tests for Module1's licence logic. A feature counts as activated only through a licence in
 * the list that has no end or has not yet expired, and feature names map to a product, a level and
 * a SKU. A new activation check fails whatever the flags, activation codes give a timebomb status,
 * and the destroy helpers release what they hold. Each test builds native strings and licences
 * with Native's helpers and passes their addresses to Module1.
 */
using System;
using Xunit;
using static CSCombi20.Tests.Native;

namespace CSCombi20.Tests
{
    public unsafe class LicenceTests
    {
        [Fact]
        public void FeatureIsActivatedByAValidLicenceOnly()
        {
            // The zeroed vector is treated as empty, and PushBackLicense then adds each licence to
            // it.
            std.gj list = default(std.gj);
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // The test expects expiration 0 to count as no end; the other two lie 3600 seconds
            // either side of now, in Unix seconds.
            FNELicense permanent = License("co_profe", 0);
            FNELicense expired = License("cd_profe", now - 3600);
            FNELicense running = License("cd_prime", now + 3600);
            std.cw coProfe = Text("co_profe");
            std.cw cdProfe = Text("cd_profe");
            std.cw cdPrime = Text("cd_prime");
            std.cw other = Text("other");

            Module1.PushBackLicense(&list, &permanent);
            Module1.PushBackLicense(&list, &expired);
            Module1.PushBackLicense(&list, &running);
            // co_profe has no end and passes, cd_profe lapsed an hour ago and fails, cd_prime runs
            // for another hour and passes, and a name with no licence fails; the null first
            // argument is accepted.
            Assert.True(Module1.IsActivated(null, &list, &coProfe));
            Assert.False(Module1.IsActivated(null, &list, &cdProfe));
            Assert.True(Module1.IsActivated(null, &list, &cdPrime));
            Assert.False(Module1.IsActivated(null, &list, &other));
        }

        /// <summary>
        /// Each row gives the count GetProductFromFeatureName should return and the product and
        /// level it should leave: 1, 2 and 4 for the three known names, and 0 for co_prof. That
        /// name is one letter short of co_profe, leaves both outputs unknown and maps to
        /// SKU_Invalid.
        /// </summary>
        [Theory]
        [InlineData("co_profe", 1, ProdCode.Prod_co_Opt_Prof, LevCode.Lev_basic, SKUActivated.SKU_co_Opt_Prof)]
        [InlineData("cd_profe", 2, ProdCode.Prod_cd_Par, LevCode.Lev_basic, SKUActivated.SKU_cd_Par)]
        [InlineData("cd_prime", 4, ProdCode.Prod_ce, LevCode.Lev_pro, SKUActivated.SKU_cd_Prime)]
        [InlineData("co_prof", 0, ProdCode.Prod_unknown, LevCode.Lev_unknown, SKUActivated.SKU_Invalid)]
        internal void FeatureNameMapsToProductLevelAndSku(string featureName, int found, ProdCode product, LevCode level, SKUActivated sku)
        {
            std.cw name = Text(featureName);
            // Both outputs start unknown, so the 0 row checks that they end that way.
            ProdCode prod = ProdCode.Prod_unknown;
            LevCode lev = LevCode.Lev_unknown;

            Assert.Equal(found, Module1.GetProductFromFeatureName(&name, &prod, &lev));
            Assert.Equal(product, prod);
            Assert.Equal(level, lev);
            Assert.Equal(sku, Module1.ProductAndLevelToSKU(prod, lev));
            // FeatureNameNE is true against all three named features exactly when the lookup found
            // nothing, so the lookup and the name constants must agree.
            Assert.Equal(found == 0, Module1.FeatureNameNE(&name, Module1.FNE_Feature_co_profe) && Module1.FeatureNameNE(&name, Module1.FNE_Feature_cd_profe) && Module1.FeatureNameNE(&name, Module1.FNE_Feature_cd_prime));
        }

        [Fact]
        public void NewCheckFailsBothWays()
        {
            // A zeroed check with only a feature name set should report failure for either value
            // of CheckActivationFailed's last argument.
            ActivateCheck check = default(ActivateCheck);
            check.featureName = Text("co_profe");

            Assert.True(Module1.CheckActivationFailed(&check, false, false));
            Assert.True(Module1.CheckActivationFailed(&check, false, true));
            // aai is static state shared with other tests, so it is set back to false at the end;
            // RunActivationCheck should give NotActivated with the flag clear or set.
            Module1.aai = false;
            Assert.Equal(ActivationReturnValue.NotActivated, Module1.RunActivationCheck(&check));
            Module1.aai = true;
            Assert.Equal(ActivationReturnValue.NotActivated, Module1.RunActivationCheck(&check));
            Module1.aai = false;
        }

        /// <summary>
        /// A low eight-digit last part gives 2 and a high one gives 1. A four-digit last part, or
        /// no third part at all, gives 0.
        /// </summary>
        [Theory]
        [InlineData("ABCD-EFGH-20000101", 2)]
        [InlineData("ABCD-EFGH-29991231", 1)]
        [InlineData("ABCD-EFGH-1234", 0)]
        [InlineData("ABCD-EFGH", 0)]
        public void ActivationCodeGivesTimebombStatus(string code, int status)
        {
            std.cw actcode = Text(code);

            Assert.Equal(status, Module1.GetTimebombStatusFromActCode(&actcode));
        }

        [Fact]
        public void ExactMatchOnlyParentValidatesNothing()
        {
            // A child within a small distance of a positive parent (9.005 against 9.0) is
            // validated, but 9.02 is not. A negative parent validates neither its own magnitude
            // nor a lower negative value.
            Assert.True(Module1.IsValidatedBy(9.005, 9.0));
            Assert.False(Module1.IsValidatedBy(9.02, 9.0));
            Assert.False(Module1.IsValidatedBy(9.0, -9.0));
            Assert.False(Module1.IsValidatedBy(-10.0, -9.0));
        }

        [Fact]
        public void RegistryEntriesCompareKeyPathAndValueName()
        {
            // Entries with the same key path and value name compare equal; changing only the value
            // name makes them differ.
            ActivationRegEntry a = default(ActivationRegEntry);
            ActivationRegEntry b = default(ActivationRegEntry);
            a.keyPath = Text("Software\\Key");
            a.valueName = Text("Value");
            b.keyPath = Text("Software\\Key");
            b.valueName = Text("Value");

            Assert.False(Module1.ActivationRegEntryNotEqual(&a, &b));
            b.valueName = Text("Other");
            Assert.True(Module1.ActivationRegEntryNotEqual(&a, &b));
        }

        [Fact]
        public void DestroyingReleasesWhatIsHeld()
        {
            FNEActivationHelperWin helper = default(FNEActivationHelperWin);
            // Both texts are long. After destruction the test expects a null first pointer in the
            // licence vector and a zero _Myres in the string.
            FNELicense license = License("a feature name longer than the buffer", 0);
            UTF8String text = default(UTF8String);
            text.@base.bytes = Text("text longer than the inline buffer");

            // helper is zeroed, so its licence vector starts empty and this push gives it its only
            // element.
            Module1.PushBackLicense(&helper.@base.licenses, &license);
            Module1.DestroyActivationHelperWin(&helper);
            Assert.True(helper.@base.licenses._Myfirst == null);
            Module1.DestroyUTF8String(&text);
            Assert.Equal(0uL, text.@base.bytes._Myres);
        }
    }
}
