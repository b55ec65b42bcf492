/*
 * Tests that Module1 fills the activation pages from templates into an Activation folder under the
 * temp directory and opens them, and that it opens the help page. The xdg-open found first on PATH
 * should record each page it gets in xdg-open.log in the temp directory. AssertOpened polls that
 * log because opening runs apart from the test.
 */
using System.IO;
using System.Threading;
using Xunit;
using static CSCombi20.Tests.Native;

namespace CSCombi20.Tests
{
    // The browser is the stand-in stubs/xdg-open, first on PATH as the README's test command puts it.
    public unsafe class WebPageTests
    {
        private static readonly string Log = Path.Combine(Path.GetTempPath(), "xdg-open.log");

        /// <summary>
        /// Polls up to 100 times at 50 ms, about five seconds, until the log exists and names the
        /// page. A final assertion then fails with the log's text on a timeout.
        /// </summary>
        private static void AssertOpened(string page)
        {
            for (int tries = 0; tries < 100 && !(File.Exists(Log) && File.ReadAllText(Log).Contains(page)); tries++)
            {
                Thread.Sleep(50);
            }
            Assert.Contains(page, File.ReadAllText(Log));
        }

        [Fact]
        public void MakesAndShowsTheActivationPages()
        {
            string folder = Path.Combine(Path.GetTempPath(), "Activation");

            // The merged page should hold every field, with the full name split at its last space,
            // and links to the fax and email pages. Those two pages are written beside it with the
            // same values.
            Module1.CreateAndShowActivationHTMLPage("registerproduct.html", "Ada Maria Lovelace", "8.0", "SN-1234", "Engines Ltd", "ada@example.org", "ACT-42-20991231");
            string merged = File.ReadAllText(Path.Combine(folder, "registerproduct.html"));
            foreach (string value in new[] { "Ada Maria", "Lovelace", "8.0", "SN-1234", "Engines Ltd", "ada@example.org", "ACT-42-20991231", "href=\"registerproductfax.html\"", "href=\"registerproductemail.html\"" })
            {
                Assert.Contains(value, merged);
            }
            Assert.Contains("ACT-42-20991231", File.ReadAllText(Path.Combine(folder, "registerproductfax.html")));
            Assert.Contains("Engines Ltd", File.ReadAllText(Path.Combine(folder, "registerproductemail.html")));
            AssertOpened(Path.Combine(folder, "registerproduct.html"));
        }

        [Fact]
        public void MissingTemplateMakesNothing()
        {
            // A template that doesn't exist makes the call return null and write no page.
            Assert.Null(Module1.CreateModifiedActivationHTMLPage("missing.html", "Ada Lovelace", "8.0", "SN", "Co", "a@b.c", "", "", "ACT"));
            Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), "Activation", "missing.html")));
        }

        [Fact]
        public void ShowsTheHelpPage()
        {
            // The help file need not exist; only the path given to the opener is checked.
            std.cw helpFile = Text("/usr/share/doc/help-page.html");

            Module1.ShowHelpPage(null, &helpFile);
            AssertOpened("/usr/share/doc/help-page.html");
        }
    }
}
