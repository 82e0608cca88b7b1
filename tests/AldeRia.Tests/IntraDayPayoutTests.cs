/*
 * Exercises the intraday payout business class against OracleStandIn. One test loads a client
 * table and a bank table for the details procedure, then reads the banks back from the release's
 * packed result. The other writes one compressed request file and saves it twice. Both tests then
 * inspect the recorded command runs to see what reached the database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The intraday payout release: an approved client's request with the banks it can be paid to.</summary>
    [Collection("OracleStandIn")]
    public class IntraDayPayoutTests
    {
        [Fact]
        public void AnApprovedReleaseListsTheClientsBanksByAccountAndName()
        {
            Given.Prepare();
            // The first loaded table is the client summary and the second the client's banks; the
            // banks come back as table 1 of the zip, which the Unpack at index 1 reads.
            OracleStandIn.Load("USP_GET_INTRADAYCLIENTDETAILS",
                Given.Table(new[] { "Clientcode", "Clientname", "MaxPayout" }, new object[] { "C001", "Client One", 5000d }),
                Given.Table(new[] { "ClientCode", "BankCode", "BankName", "PaymentMode", "BankAccountNumber", "IFSCCode" },
                    new object[] { "C001", "HDFC", "HDFC BANK", "NEFT", "0012345", "HDFC0000001" }));

            clsZipFile zip = new bllIntraDayPayout(Given.User()).GetIntraDayPayRelease("C001", "Approved");

            PayClientBank bank = Given.Unpack<PayClientBank>(zip, 1).Single();
            // The display value joins the account number and the bank name with " - ".
            Assert.Equal("0012345 - HDFC BANK", bank.BankAccNumberName);
            // The grid procedure must also have run, with the client code as its ICCLIENTCODE
            // parameter.
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText == "USP_GET_INTRADAYPAYOUTGRID" && "C001".Equals(r["ICCLIENTCODE"]));
        }

        // Two verification saves of one day each hand their own file to the save, so neither
        // overwrites the other's rows.
        [Fact]
        public void TwoSavesOfADayEachHandTheirOwnFile()
        {
            Given.Prepare();
            // A GUID-based name keeps this file apart from anything other runs left in the
            // download folder.
            string upload = "verify" + Guid.NewGuid().ToString("N");
            var requests = new List<IntraCliVeri> { new IntraCliVeri { CLIENTCODE = "C001", NAMOUNTREQ = 5000 } };
            // The file holds the serialized request list, compressed and written with no
            // extension; the save is handed the same name with ".xml" appended.
            File.WriteAllBytes(bllBase.getDownloadPath() + upload, Compressor.GetCompressedByteArray(Serialization.Server.Serialize(requests)));

            var payout = new bllIntraDayPayout(Given.User());
            payout.IntraDaySave(upload + ".xml", out int firstBatch);
            payout.IntraDaySave(upload + ".xml", out int secondBatch);

            // Each save's ICXMLFILE value is collected, and two distinct values show the second
            // save did not reuse the first one's file.
            var files = OracleStandIn.Runs.Where(r => r.CommandText == "USP_SAVE_INTRADAYVERIFICATION").Select(r => Convert.ToString(r["ICXMLFILE"]));
            Assert.Equal(2, files.Distinct().Count());
        }
    }
}
