/*
 * Tests for Module1's vector routines over licences, product-and-level pairs, SKU licences and
 * strings. They cover growth by repeated push_back, including pushing an element of the same
 * vector, and also indexed access, iterators, range copies into separately allocated room, and
 * destruction that nulls the vector's pointers. The vectors are zeroed structs, and the tests read
 * their _Myfirst, _Mylast and _Myend pointers and sometimes set them by hand.
 */
using Xunit;
using static CSCombi20.Tests.Native;

namespace CSCombi20.Tests
{
    public unsafe class ListTests
    {
        [Fact]
        public void KeepsLicencesThroughGrowthIterationAndCopy()
        {
            std.gj list = default(std.gj);

            for (int n = 0; n < 5; n++)
            {
                // Expiration is set to the loop index, so the loop below can check order by it.
                FNELicense license = License("a feature name longer than the buffer " + n, n);
                Module1.PushBackLicense(&list, &license);
                // The local licence is destroyed right after the push, so the vector must hold a
                // copy of its own; reading index 3 back shows that it does.
                Module1.DestroyRange(&list, &license, &license + 1);
            }
            Assert.Equal("a feature name longer than the buffer 3", Module1.GetString(Module1.AsFeatureName(Module1.LicenseAt(&list, 3))));

            std.mx it;
            std.mx end;
            int count = 0;
            Module1.LicensesBegin(&list, &it);
            // The end iterator is built straight from _Mylast, with a null second argument.
            Module1.InitIterator(&end, list._Mylast, null);
            for (; Module1.IteratorNotEqual(&it, &end); Module1.Increment(&it))
            {
                // Elements come back in push order, with expirations 0 to 4.
                Assert.Equal(count++, Module1.Dereference(&it)->expiration);
            }
            Assert.Equal(5, count);

            // AllocateLicenses takes the vector cast to the allocator type and returns raw room
            // for 5 licences. CopyLicenses returns one past the last element written, copy + 5.
            FNELicense* copy = Module1.AllocateLicenses((std.ie*)&list, 5);
            Assert.True(Module1.CopyLicenses(&list, list._Myfirst, list._Mylast, copy) == copy + 5);
            // LicenseNotEquals is false for matching positions, and true for index 3 against index
            // 4, whose names and expirations differ.
            Assert.False(Module1.LicenseNotEquals(copy + 4, Module1.LicenseAt(&list, 4)));
            Assert.True(Module1.LicenseNotEquals(copy + 3, Module1.LicenseAt(&list, 4)));
            // Once the originals are destroyed, the copy still reads its own text.
            Module1.DestroyVector(&list);
            Assert.True(list._Myfirst == null && list._Mylast == null);
            Assert.Equal("a feature name longer than the buffer 4", Module1.GetString(&copy[4].featureName));
        }

        [Fact]
        public void PushesBackOneOfItsOwnLicencesWhileGrowing()
        {
            std.gj list = default(std.gj);
            // Each push passes an element of the list itself while the list may need to grow, so
            // the source must be read before the old storage goes away. The third element still
            // holds the first name.
            FNELicense license = License("the first licence, on the heap", 0);

            Module1.PushBackLicense(&list, &license);
            Module1.PushBackLicense(&list, Module1.LicenseAt(&list, 0));
            Module1.PushBackLicense(&list, Module1.LicenseAt(&list, 1));
            Assert.Equal("the first licence, on the heap", Module1.GetString(&Module1.LicenseAt(&list, 2)->featureName));
            Module1.DestroyVector(&list);
        }

        [Fact]
        public void KeepsProductsAndLevels()
        {
            ProgInfo info = default(ProgInfo);
            // item is reused for every push; PushBackProductLevel takes it by address.
            ProgInfo.ValidProductAndLevel item;

            for (int n = 0; n < 5; n++)
            {
                item.ProdCode = (ProdCode)n;
                item.LevCode = LevCode.Lev_pro;
                // GetValidProducts gives the address of info's validProducts. The count of 6 below
                // shows that these five pushes and the direct push land in the same vector.
                Module1.PushBackProductLevel(Module1.GetValidProducts(&info), &item);
            }
            // The vector's own fifth element (ProdCode 4) is pushed back onto it, giving six
            // entries where index 5 equals index 4.
            Module1.PushBackProductLevel(&info.validProducts, Module1.FirstValidProduct(&info.validProducts) + 4);
            Assert.Equal(6, (int)(info.validProducts._Mylast - info.validProducts._Myfirst));
            Assert.Equal((ProdCode)4, info.validProducts._Myfirst[5].ProdCode);

            // Room for six pairs on the stack; CopyValidProducts fills it and returns copy + 6.
            ProgInfo.ValidProductAndLevel* copy = stackalloc ProgInfo.ValidProductAndLevel[6];
            Assert.True(Module1.CopyValidProducts(&info.validProducts, info.validProducts._Myfirst, info.validProducts._Mylast, copy) == copy + 6);
            Assert.Equal((ProdCode)3, copy[3].ProdCode);
            Module1.DestroyProgInfo(&info);
            Assert.True(info.validProducts._Myfirst == null);
        }

        [Fact]
        public void KeepsSkuLicences()
        {
            // The list is filled by hand. AllocateSkuLicenses gives room for two, _Myend marks
            // that room, and CopySkuLicenses returns the new _Mylast.
            std.pl list = default(std.pl);
            SKU_FNELicense* source = stackalloc SKU_FNELicense[2];

            source[0].license = License("co_profe with a long feature name", 0);
            source[0].sku = SKUActivated.SKU_co_Opt_Prof;
            source[1].license = License("cd_prime", 0);
            source[1].sku = SKUActivated.SKU_cd_Prime;
            list._Myfirst = Module1.AllocateSkuLicenses((std.po*)&list, 2);
            list._Myend = list._Myfirst + 2;
            list._Mylast = Module1.CopySkuLicenses(&list, source, source + 2, list._Myfirst);

            std.pm begin;
            Module1.SkuLicensesBegin(&list, &begin);
            // The std.pm filled by SkuLicensesBegin is read as a std.pk so Dereference and
            // Increment can take it, which relies on the two sharing a layout.
            std.pk it = *(std.pk*)&begin;
            std.pk end;
            Module1.InitIterator(&end, list._Mylast, null);
            Assert.Equal(SKUActivated.SKU_co_Opt_Prof, Module1.Dereference(&it)->sku);
            Assert.Equal("co_profe with a long feature name", Module1.GetString(&Module1.Dereference(&it)->license.featureName));
            Module1.Increment(&it);
            Assert.Equal(SKUActivated.SKU_cd_Prime, Module1.Dereference(&it)->sku);
            Module1.Increment(&it);
            // Two increments from begin reach the iterator built from _Mylast.
            Assert.True(Module1.IteratorEqual(&it, &end));
            Module1.DestroySkuLicenses(&list);
            Assert.True(list._Myfirst == null);
        }

        [Fact]
        public void KeepsStrings()
        {
            std.gh list = default(std.gh);

            // 3 * 32 bytes is taken as room for three std.cw, so the test counts a string as 32
            // bytes.
            list._Myfirst = (std.cw*)Module1.AllocateBytes(3 * 32);
            list._Mylast = list._Myfirst + 3;
            list._Myend = list._Mylast;
            for (int n = 0; n < 3; n++)
            {
                list._Myfirst[n] = Text("a string on the heap, number " + n);
            }
            Assert.Equal("a string on the heap, number 2", Module1.GetString(Module1.StringVectorAt(&list, 2)));
            // StringVectorBegin returns _Myfirst itself.
            Assert.True(Module1.StringVectorBegin(&list) == list._Myfirst);
            Module1.DestroyVector(&list);
            Assert.True(list._Myfirst == null);
        }
    }
}
