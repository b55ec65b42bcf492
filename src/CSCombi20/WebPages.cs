using System;
using System.Diagnostics;
using System.IO;

namespace CSCombi20
{
    internal partial class Module1
    {
        /// <summary>
        /// Fills a template page that ships beside the program with the user's details and writes
        /// it, under the template's file name, to one folder in the temp directory, where the pages
        /// that link each other are found. Returns that path, or null when the template can't be
        /// read.
        /// </summary>
        internal static string CreateModifiedActivationHTMLPage(string template, string name, string version, string serial, string company, string email, string faxPage, string emailPage, string actcode)
        {
            string templatePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, template);
            string folder = Path.Combine(Path.GetTempPath(), "Activation");
            string result = Path.Combine(folder, Path.GetFileName(template));
            string fname = null;
            string lname = null;

            if (!File.Exists(templatePath))
            {
                return null;
            }
            NameSplit(name, ref fname, ref lname);
            Directory.CreateDirectory(folder);
            File.WriteAllText(result, File.ReadAllText(templatePath)
                .Replace("%FIRSTNAME%", fname)
                .Replace("%LASTNAME%", lname)
                .Replace("%VERSION%", version)
                .Replace("%SERIAL%", serial)
                .Replace("%COMPANY%", company)
                .Replace("%EMAIL%", email)
                .Replace("%FAXPAGE%", faxPage)
                .Replace("%EMAILPAGE%", emailPage)
                .Replace("%ACTCODE%", actcode));
            return result;
        }

        /// <summary>
        /// Opens the page in the desktop's browser: through the shell on Windows, elsewhere through
        /// the desktop's opener. With waitForExit the call returns once that program has ended.
        /// </summary>
        internal static void ShowWebPage(string page, bool waitForExit)
        {
            bool windows = Environment.OSVersion.Platform == PlatformID.Win32NT;

            using (Process browser = windows ? Process.Start(page) : Process.Start("xdg-open", "\"" + page + "\""))
            {
                if (waitForExit && browser != null)
                {
                    browser.WaitForExit();
                }
            }
        }
    }
}
