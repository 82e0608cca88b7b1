using System;
using System.Data;
using System.IO;
using System.Linq;
using AldeRia.Branch;
using Oracle.ManagedDataAccess.Client;

namespace Example
{
    /// <summary>Runs the back office's jobs as the front end would.</summary>
    public static class Program
    {
        // example.exe [firm code] [branch list] [database name] [company name]
        public static int Main(string[] args)
        {
            PrepareDownloadFolder();
            LicenceMapping(Arg(args, 0, "1001"), Arg(args, 1, "HO"), Arg(args, 2, "ALDERIA"), Arg(args, 3, ""));
            CommodityScreen(NewUser());
            return 0;
        }

        private static string Arg(string[] args, int i, string fallback)
        {
            return args.Length > i ? args[i] : fallback;
        }

        // The user the front end signs in with; DAL connects through DBHelper with its settings.
        private static Model.modUser NewUser()
        {
            return new Model.modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        // A DAL screen's list and save over the database stand-in: the rows its query answers
        // with are loaded first, as the database would hold them.
        private static void CommodityScreen(Model.modUser user)
        {
            DataTable items = new DataTable();
            items.Columns.Add("lcCommItemUpdate");
            items.Columns.Add("csubcatdesc");
            items.Rows.Add("GOLD", "BULLION");
            OracleStandIn.Load("FROM    COMMODITYMASTER", items);

            var screen = new DAL.dalClientCommodityItemModification(user);
            int count;
            DataSet list = screen.GetClientCommID(null, true, "C01", out count);
            Console.WriteLine("commodity list for C01: {0} row(s), first item {1}", list.Tables[0].Rows.Count, list.Tables[0].Rows[0]["lcCommItemUpdate"]);

            string saved = screen.GetClientCommItemUpdate(new Model.modclientcommitemModificationgrd { CLIENTCODE = "C01", lcCommodityCategory = "MCX", csubcatdesc = "BULLION", lcCommItemUpdate = "SILVER" }, "U");
            OracleRun run = OracleStandIn.Runs.Last();
            Console.WriteLine("commodity save: message {0}; sent {1} with CCLIENTCODE={2}, lcCommItemUpdate={3}", saved, run.CommandText, run["CCLIENTCODE"], run["lcCommItemUpdate"]);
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
