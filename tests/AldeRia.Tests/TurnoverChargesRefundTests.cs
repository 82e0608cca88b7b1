using System;
using System.IO;
using System.Linq;
using DAL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The general charges' journal vouchers, written from the staged charge rows over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class TurnoverChargesRefundTests
    {
        // Posts the staged rows (branch, account, side, offset, charge and GST amounts) and
        // hands back the voucher file's lines split into their fields.
        private static string[][] PostCharges(params object[][] rows)
        {
            Given.Prepare();
            string folder = Path.Combine(Path.GetTempPath(), "chgjv" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            File.WriteAllText(folder + "charges.txt", "B1,A1,,,,100,D,OFF,0,S,9,9,0,0,0,0,Charges\n");
            OracleStandIn.Load("from dual where 1 = 0", Given.TextTable(("fldbranchcode,fldglaccount,Narration1,Narration2,Narration3,fldamount,fldDrCr,fldoffsetglcode,"
                + "fldocalcamt,fldsegcode,fldcgstamt,fldsgstamt,fldigstamt,fldcgstrevamt,fldsgstrevamt,fldigstrevamt,fldnarration").Split(',')));
            OracleStandIn.Load("from tempgeneralcharge", Given.TextTable(("branchcode,fldglaccount,fldDrCr,fldoffsetglcode,fldnarration,fldchargeamt,fldrefundamt,"
                + "fldrefundglcode,fldcgstamt,fldcgstrevamt,fldsgstamt,fldsgstrevamt,fldigstamt,fldigstrevamt").Split(','), rows));
            OracleStandIn.Load("from JournalArchive", Given.Table(new[] { "fldvoucherno" }, new object[] { 5 }));
            Ldcommon.ldclasslibrary library = new Ldcommon.ldclasslibrary();
            library.Initconnection("ALDERIA", "clerk", "pw", "1001", "2026", "", "", 0, new DateTime(2026, 3, 31), "", false, "", 0);
            string output;

            new dalTurnoverChargesRefund(Given.User()).generalcharge(library, 1, folder, "JV", "T", "NSE", "", "", "", "", "S", new DateTime(2026, 12, 10), "N", 1,
                out output, "CGST", "SGST", "IGST", "UGST", folder + "charges.txt");

            return File.ReadAllLines(output).Select(line => line.Split(',')).ToArray();
        }

        // A debit charge with GST: the account's debit equals the credits of the offset and the
        // GST legs.
        [Fact]
        public void DebitChargeWithGstGivesABalancedVoucher()
        {
            string[][] lines = PostCharges(new object[] { "B1", "A1", "D", "OFF", "", "100", "0", "OFF", "9", "0", "9", "0", "0", "0" });

            Assert.Equal(118.0, lines.Where(l => l[9] == "D").Sum(l => double.Parse(l[8])));
            Assert.Equal(118.0, lines.Where(l => l[9] == "C").Sum(l => double.Parse(l[8])));
        }

        // Two charges of one run get two voucher numbers, one after the other.
        [Fact]
        public void TwoChargesGetConsecutiveVoucherNumbers()
        {
            string[][] lines = PostCharges(new object[] { "B1", "A1", "C", "OFF", "", "100", "0", "OFF", "0", "0", "0", "0", "0", "0" },
                new object[] { "B1", "A2", "C", "OFF", "", "50", "0", "OFF", "0", "0", "0", "0", "0", "0" });

            Assert.Equal(new[] { "0000005", "0000006" }, lines.Select(l => l[0].Substring(l[0].Length - 7)).Distinct().ToArray());
        }
    }
}
