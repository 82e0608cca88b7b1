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
            // The front end hands the business layer its settings (bllBase.WebConfigVal reads
            // them): those of its own configuration, App.config's appSettings.
            BLL.ConfigurationManager.AppSettings = System.Configuration.ConfigurationManager.AppSettings;
            PrepareDownloadFolder();
            Login(NewUser());
            LicenceMapping(Arg(args, 0, "1001"), Arg(args, 1, "HO"), Arg(args, 2, "ALDERIA"), Arg(args, 3, ""));
            CommodityScreen(NewUser());
            BankMasterScreen(NewUser());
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

        // The login as the front end runs it once the user is known: bllUserConfig reads the company
        // details (the user's row from the firm's user master, loaded first as the database would
        // hold it), and a user found there goes through the licence mapping, which refuses.
        private static void Login(Model.modUser user)
        {
            string[] columns = { "CFIRMNUMBER", "CFIRMCODE", "NSINGLELOGIN", "CLOGINCOMPUTER", "CLOGINCOMPUTERIP", "NWEBUSER", "CLICKEY", "NBRANCHUSER", "NFAMILYUSER" };
            DataTable[] details = new DataTable[7];
            for (int i = 0; i < details.Length; i++)
            {
                details[i] = new DataTable();
                foreach (string column in columns)
                    details[i].Columns.Add(column);
            }
            details[1].Rows.Add(user.FirmNumber, "AL", "N", "", "", "N", "", "N", "N");
            details[3].Rows.Add(user.FirmNumber, "AL", "N", "", "", "N", "", "N", "N");
            DataTable server = new DataTable();
            server.Columns.Add("SERVER_DATE");
            server.Columns.Add("DBNAME");
            server.Rows.Add(DateTime.Today.ToString("yyyyMMdd"), user.DataString);
            // The eight result sets of the company-details query, in its order; the firm add-on read
            // again on its own; the user's branch map (option BOB).
            OracleStandIn.Load("SELECT * FROM LD_AC_USERM WHERE", details[0], details[1], details[2], details[3], details[4], details[5], details[6], server);
            OracleStandIn.Load("amaid_code AS FIRM_NAME", details[4]);
            DataTable count = new DataTable();
            count.Columns.Add("COUNT");
            count.Rows.Add("0");
            DataTable branches = new DataTable();
            branches.Columns.Add("PARVALUE");
            branches.Rows.Add("HO");
            OracleStandIn.Load("OPTION_NAME = 'BOB'", count, branches);

            try
            {
                Model.clsZipFile company = new BLL.bllUserConfig(user).GetCompanyMastertDetails();
                Console.WriteLine("login of {0} (firm {1}): company details came back ({2})", user.UserName, user.FirmNumber, company);
            }
            catch (Exception refused)
            {
                Console.WriteLine("login of {0} (firm {1}): refused: {2}", user.UserName, user.FirmNumber, refused.Message);
            }
        }

        // The commodity screen's list and save through its business layer over the database
        // stand-in: the client's row and its items are loaded first, as the database would hold them.
        private static void CommodityScreen(Model.modUser user)
        {
            OracleStandIn.Load("CLIENTCODE ='C01'", Table(new[] { "CLIENTNAME", "CLIENTCODE" }, "Asha", "C01"));
            OracleStandIn.Load("FROM tbl_commitemposition", Table(new[] { "CCOMMITEM", "CFLAG", "CEXCHANGECODE" }, "GOLD", "Y", "MCX"));

            var screen = new BLL.bllClientCommItemModification(user);
            int count;
            string[] roles;
            Model.clsZipFile list = screen.GetClientCommId(null, false, "C01", out count, out roles);
            var containers = BLL.Compressor.DecompExecute<System.Collections.Generic.List<Model.ListContainer>>(BLL.Compressor.getUncompressByteArray(list.ZipStream));
            var items = BLL.Compressor.ProtoBufDeserial<System.Collections.Generic.List<Model.modclientcommitemModificationgrd>>(containers[1].ListItem);
            Console.WriteLine("commodity list for C01: {0} item(s), first item {1}", items.Count, items[0].cCommitem);

            string saved = screen.GetClientCommItemUpdate(new Model.modclientcommitemModificationgrd { CLIENTCODE = "C01", lcCommodityCategory = "MCX", csubcatdesc = "BULLION", lcCommItemUpdate = "SILVER" }, "U");
            OracleRun run = OracleStandIn.Runs.Last();
            Console.WriteLine("commodity save: message '{0}'; sent {1} with CCLIENTCODE={2}, lcCommItemUpdate={3}", saved, run.CommandText, run["CCLIENTCODE"], run["lcCommItemUpdate"]);
        }

        private static DataTable Table(string[] columns, params object[] row)
        {
            DataTable table = new DataTable();
            foreach (string column in columns)
                table.Columns.Add(column);
            table.Rows.Add(row);
            return table;
        }

        // A BLL screen's job: the bank master screen adds a bank for the signed-in firm; its data
        // layer sends the insert procedure, printed here as the database stand-in received it.
        private static void BankMasterScreen(Model.modUser user)
        {
            string result = new BLL.bllBankMaster(user).SetBankMaster("HDFC01", "5010", "Fort", "", "", "Mumbai", 400001, 14, "HDFC BANK", "NEFT", "ADD", "HDFC", "C1", 1, 0, 0, "", "HDFC0000001", "A1", "Y", 200000);
            OracleRun run = OracleStandIn.Runs.Last();
            Console.WriteLine("bank master save: result '{0}'; sent {1} with pc_FirmCode={2}, pc_CownCode={3}", result, run.CommandText, run["pc_FirmCode"], run["pc_CownCode"]);
        }

        // The checks append their logs to the download folder, which the front end creates.
        private static void PrepareDownloadFolder()
        {
            Directory.CreateDirectory(bllBase.getDownloadPath());
            Directory.CreateDirectory(BLL.bllBase.getDownloadPath(""));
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
