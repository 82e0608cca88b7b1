/*
 * Runs the global position margin calculation once over prepared files and loaded tables. It then
 * checks the two tables the run packs: the F&O balance row and the T2 records read from a CSV
 * file. Each name held by a LocalConstants field is first written as a header-only CSV in the
 * download folder. The finally block deletes all of them, even when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The global position margin run: the session, the F&amp;O balance and the collected CSV tables.</summary>
    [Collection("OracleStandIn")]
    public class MarginMoneyTests
    {
        // The run gives back the client's F&O balance as gathered and the T2 records loaded from
        // their CSV file, a quoted code staying text and a bare amount a number.
        [Fact]
        public void RunGivesTheBalanceAndTheCollectedT2Records()
        {
            Given.Prepare();
            string folder = bllBase.getDownloadPath("", false);
            Directory.CreateDirectory(folder);
            // Each public field of LocalConstants is read as a static string and used as the base
            // name of a CSV file.
            string[] names = typeof(LocalConstants).GetFields().Select(f => (string)f.GetValue(null)).ToArray();
            // A lone Client_Code header gives each CSV zero rows, so only the T2 file written
            // below has data.
            foreach (string name in names)
                File.WriteAllText(folder + name + ".csv", "Client_Code\n");
            // The quoted "1001" must stay text even though it looks numeric, while the bare 12.50
            // and -250.75 become decimals.
            File.WriteAllText(folder + LocalConstants.FO_COLLECTION_T2RECORDS + ".csv",
                "cl_code,tds_collected_tran_fine,debconsi\n\"1001\",12.50,0\n\"C002\",0,-250.75\n");
            string marginFile = folder + "margin.xml";
            // The margin XML names client C002, the client whose balance row is loaded below.
            File.WriteAllText(marginFile, "<NewDataSet><mtmandMarginSummary><Client>C002</Client></mtmandMarginSummary></NewDataSet>");
            // The lprcount query gets 5, and the full balance select gets one row for C002 with a
            // credit margin of 4000.
            OracleStandIn.Load("select distinct lprcount from t_fobodbalance", Given.Table(new[] { "lprcount" }, new object[] { 5m }));
            DataTable balance = Given.Table(new[] { "ClientName", "CreditMargin", "DebitMargin", "Ourbranchcode", "Maincl", "Ourclcode", "LastPaidAmt", "TransactionDate", "lcOldBranchCode", "lcOldMainCl", "lcOldOurClCode" },
                new object[] { "Kumar Traders", 4000m, 150m, "HO", "C002", "C002", 0m, new DateTime(2026, 12, 14), "HO", "C002", "C002" });
            OracleStandIn.Load("select * from t_fobodbalance", balance);
            DateTime day = new DateTime(2026, 12, 14);
            string csv, xml;
            clsZipFile poa, coll2, bento, coll, demat;
            try
            {
                // Every date argument is the same day and most of the others are zero or blank;
                // the test inspects only the returned zip, not the out values.
                clsZipFile facts = new bllMarginMoney(Given.User()).globalposmargincalc(day, 1, "NFO", "", "", "", day, day, day, 0, "N", 0, 0, day, day, day, marginFile, 0, "", 0, "", 1, "", 0, 0, 0, day,
                    "", "", "", 0, day, out csv, out poa, out coll2, out bento, out coll, out demat, out xml, 0, 0, 0, 0, day, 0, 0, "", day, 0, "", "", 0, "", "", 0, day, 0, day, day, day,
                    0, 0, 0, 0, 0, 0, "", "", "", "", "", "", "", "", 0);

                // Table 0 holds exactly one balance row; table 1 holds the T2 records in file
                // order.
                MarBrk brk = Assert.Single(Given.Unpack<MarBrk>(facts, 0));
                Assert.Equal("C002", brk.Ourclcode);
                Assert.Equal(4000m, brk.CreditMargin);
                List<FinBal> t2 = Given.Unpack<FinBal>(facts, 1);
                Assert.Equal(new[] { "1001", "C002" }, t2.Select(r => r.cl_code));
                Assert.Equal(12.5m, t2[0].tds_collected_tran_fine);
                Assert.Equal(-250.75m, t2[1].debconsi);
            }
            finally
            {
                // Deleting the files keeps later tests from finding these header-only CSVs in the
                // shared download folder.
                foreach (string name in names)
                    File.Delete(folder + name + ".csv");
            }
        }
    }
}
