using System;
using System.Runtime.InteropServices;
using CSCombi20;

// Builds a licence list, asks about a feature, maps it to its product, level and SKU, converts a
// version code, runs the activation check and makes and shows the activation pages.
internal static unsafe class Program
{
    private static void Main()
    {
        sbyte* featureName = (sbyte*)Marshal.StringToHGlobalAnsi("cd_profe");
        std.gj licenses = default(std.gj);
        FNELicense license = default(FNELicense);
        std.cw feature = default(std.cw);
        ActivateCheck check = default(ActivateCheck);
        ProdCode prod = ProdCode.Prod_unknown;
        LevCode lev = LevCode.Lev_unknown;

        Module1.AssignCString(&license.featureName, featureName);
        Module1.PushBackLicense(&licenses, &license);
        Module1.AssignCString(&feature, featureName);
        Console.WriteLine("cd_profe activated by a permanent licence: " + Module1.IsActivated(null, &licenses, &feature));

        Module1.GetProductFromFeatureName(&feature, &prod, &lev);
        Console.WriteLine("cd_profe is " + prod + ", " + lev + ", " + Module1.ProductAndLevelToSKU(prod, lev));
        Console.WriteLine("OV2019 is version " + Module1.VersionCodeToVersionDouble(OfficeVer.OV2019));

        Module1.AssignCString(&check.featureName, featureName);
        Console.WriteLine("activation check: " + Module1.RunActivationCheck(&check));

        Module1.CreateAndShowActivationHTMLPage("registerproduct.html", "Ada Lovelace", "11.0", "SN-0001", "Engines Ltd", "ada@example.org", "ACT-0001-20991231");
        Console.WriteLine("activation pages shown");
        Module1.DestroyVector(&licenses);
    }
}
