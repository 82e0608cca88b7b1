using System;
using System.IO;
using AldeRia.Branch;

namespace Example
{
    /// <summary>Runs the back office's jobs as the front end would.</summary>
    public static class Program
    {
        // example.exe [firm code] [branch list] [database name] [company name]
        public static int Main(string[] args)
        {
            PrepareDownloadFolder();
            LicenceMapping(Arg(args, 0, "ARNZ3"), Arg(args, 1, "HO,BR1"), Arg(args, 2, "NNV1_NZARIAWAPP"), Arg(args, 3, ""));
            return 0;
        }

        private static string Arg(string[] args, int i, string fallback)
        {
            return args.Length > i ? args[i] : fallback;
        }

        // The checks append their logs to the download folder, which the front end creates.
        private static void PrepareDownloadFolder()
        {
            Directory.CreateDirectory(bllBase.getDownloadPath());
        }

        // The licence mapping check of BLL's login (bllUserConfig), on the given arguments.
        private static void LicenceMapping(string firm, string branches, string db, string company)
        {
            bool allowed = new MappingDet().SecurityCheck(branches, firm, db, company, "");
            Console.WriteLine("licence mapping: firm {0}, database {1}, company '{2}', branches '{3}': {4}",
                firm, db, company, branches, allowed ? "allowed" : "refused");
        }
    }
}
