/*
 * Runs the DividendAllocation jobs on a session from LoggedOnSession. Each query's result is
 * loaded into OracleStandIn under a fragment of its command text. Input files are written to
 * TempFolder, either as plain text in a depository layout or through XmlFile. Each test then reads
 * the recorded runs to check the arrays bound to an insert or update. For the two file
 * conversions, it also checks that a COMMIT follows the update directly.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.JalletroJob;

namespace AldeRia.Tests
{
    /// <summary>
    /// Corporate benefit jobs of the 003 library (CorporateBenefits.DividendAllocation: IPO files,
    /// IPO, bonus and demerger allocations), run on a logged-on session over the Oracle stand-in.
    /// </summary>
    [Collection("OracleStandIn")]
    public class CorporateBenefitJobTests
    {
        [Fact]
        public void IpoCdslAllotmentFileStampsItsHoldersAndCommitsTheStamps()
        {
            ldclasslibrary session = LoggedOnSession();
            // Settlement 19101 is loaded here, the same settlement number the job is given.
            OracleStandIn.Load("from settlementmaster", Given.Table(new[] { "SETTLEMENTNO" }, new object[] { 19101m }));
            // The "where 1=2" query is answered with these columns and no rows.
            OracleStandIn.Load("dp29s_data d where 1=2", Given.TextTable(new[] { "clientbenid", "transactionid", "boholdertype", "win", "boid", "dpclientid",
                "boname", "npppouttxn", "isin", "stepcode", "buybenupd", "nppppostedflg", "slipprnflg", "hostatus" }));
            OracleStandIn.Load("from isinmaster", Given.Table(new[] { "bkisin", "rdbkshrtname", "rdbkpayinupd" }, new object[] { "INE001A01036", "IPO1", "Y" }));
            // dpid and clientid are padded to ten characters. Their digits, 12010900 followed by
            // 00001234, form the 16-digit id at the start of the file's second line.
            OracleStandIn.Load("where d.firmnumber", Given.Table(new[] { "dpid", "clientid", "nppppostedflg", "slipprnflg", "hostatus" },
                new object[] { "12010900  ", "00001234  ", "Y", "N", "N" }));
            string file = Path.Combine(TempFolder(), "DP29.txt");
            // The first line carries the ISIN, and the second carries one holder's fields
            // separated by ~.
            File.WriteAllLines(file, new[] { "INE001A01036~IPO", "1201090000001234~T1~1~31~B1~1234~ASHA RAO~N" });

            DataTable holders = new CorporateBenefits.DividendAllocation().IpoCdsldp29fileconversion(0, "NSE", "N", 19101, session, file,
                new DateTime(2019, 6, 3), TempFolder(), "N", "N", "", session, session);

            // If the job returns null, the session's error message becomes the failure text.
            Assert.True(holders != null, session.gcErrormessage);
            // The holder's posted flag must read Y, the value loaded for the matching dpid and
            // client id.
            Assert.Equal("Y", holders.Rows.Cast<DataRow>().Single()["nppppostedflg"]);
            string[] runs = OracleStandIn.Runs.Select(r => r.CommandText).ToArray();
            int update = Array.FindIndex(runs, t => t.StartsWith("Update t2ksettbal.dp29s_data"));
            // The statement right after the dp29s_data update must be COMMIT.
            Assert.Equal("COMMIT", runs[update + 1]);
        }

        [Fact]
        public void IpoNsdlBenposFileTakesEachHoldersNameAndTaxStatusAndCommitsTheQuantities()
        {
            ldclasslibrary session = LoggedOnSession();
            OracleStandIn.Load("from settlementmaster", Given.Table(new[] { "SETTLEMENTNO" }, new object[] { 19101m }));
            OracleStandIn.Load("from DEMATDPOSITION where 1=2", Given.TextTable(new[] { "clidtemp", "accidtemp", "poaidtemp", "poassidtemp", "draka",
                "reqqtytemp", "fillqtytemp", "isincode", "dpmicrnumber", "facedecidtemp", "benclientname", "dpidtemp", "holderidtemp", "taxflagstatustemp" }));
            OracleStandIn.Load("from isinmaster", Given.Table(new[] { "isin", "dpmicrnumber", "facevalue" }, new object[] { "INE001A01036 ", "M1", "10" }));
            // The padded mclientid and maccountno correspond to the file's "01IN300001" header and
            // to account 10000001 on the next line.
            OracleStandIn.Load("from companybenposmaster", Given.Table(new[] { "mclientid", "benecifiryname", "mdpid", "maccountno", "taxflagstatus" },
                new object[] { "IN300001  ", "ASHA RAO", "IN300001", "10000001  ", "RES" }));
            string file = Path.Combine(TempFolder(), "BENPOS.txt");
            // The holder line is 17 spaces, account 10000001, "01", the ISIN padded to 13
            // characters, "P", and an 18-digit quantity field.
            File.WriteAllLines(file, new[] { "01IN300001", new string(' ', 17) + "10000001" + "01" + "INE001A01036 " + "P" + "000000000000012500" });

            DataTable holders = new CorporateBenefits.DividendAllocation().IpoNsdlbenfileconversion(0, "NSE", "M", 19101, session, file,
                new DateTime(2019, 6, 3), TempFolder(), "N", "M", "", session, session);

            Assert.True(holders != null, session.gcErrormessage);
            DataRow holder = holders.Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "ASHA RAO", "IN300001", "RES" }, new[] { "benclientname", "dpidtemp", "taxflagstatustemp" }.Select(c => holder[c]));
            string[] runs = OracleStandIn.Runs.Select(r => r.CommandText).ToArray();
            // The last benpos query must join the trimmed name parts with single spaces, and add
            // nothing when the second part is null.
            Assert.Contains("trim(mclientname1)||decode(trim(mclientname2),null,'',' '||trim(mclientname2))||", runs.Last(t => t.Contains("from companybenposmaster")));
            int update = Array.FindIndex(runs, t => t.StartsWith("Update DEMATDPOSITION"));
            Assert.Equal("COMMIT", runs[update + 1]);
        }

        [Fact]
        public void IpoAllocationStoresEachAccountWithItsOwnQuantity()
        {
            ldclasslibrary session = LoggedOnSession();
            OracleStandIn.Load("from settlementmaster", Given.Table(new[] { "SETTLEMENTNO" }, new object[] { 19101m }));
            // Only dp accounts with no close date answer; here that is account 5001.
            OracleStandIn.Load("from dpmast where iclosedt is null", Given.Table(new[] { "iacno" }, new object[] { 5001m }));
            string file = XmlFile(Given.Table(new[] { "SCRIPCODE", "QTY", "BONUSQTY", "SBUSERID", "BENFID" },
                new object[] { "INE009A01021", 100.0, 10.0, "U1", "B1" }), "IPOALLOT");

            Assert.Equal("SUCCESS", new CorporateBenefits.DividendAllocation().SaveIpoallocation(session, "NSE", "N", 19101, "INFY", file,
                new DateTime(2019, 6, 3), session, 105.5));

            OracleRun insert = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("INSERT INTO dp0007"));
            Assert.Equal(new[] { 5001L }, (long[])insert["acno"]);
            // The insert binds acno as the long 5001 and a parameter named isin as 90.0, which
            // equals QTY 100 less BONUSQTY 10.
            Assert.Equal(new[] { 90.0 }, (double[])insert["isin"]);
        }

        [Fact]
        public void BonusAllocationOfPoaRowsUpdatesThePoaFlowUnderThePoaSettlement()
        {
            ldclasslibrary session = LoggedOnSession();
            session.gcOracledmpdir = TempFolder();
            // The settlement query returns the POA exchange NSEP, book PB and NUSERID 7.
            OracleStandIn.Load("from settlementmaster", Given.Table(new[] { "CPOAEXCH", "CPOABOOK", "NUSERID" }, new object[] { "NSEP", "PB", 7m }));
            OracleStandIn.Load("NUSERID.NEXTVAL", Given.Table(new[] { "NEXTVAL" }, new object[] { 501m }));
            string[] columns = { "DATATYPE", "POSTFLAG", "RATEPERSHARE", "QUANTITY", "CUSTACCNO", "ISINCODE", "POSTINGNO", "HOLDERID" };
            // The single POA row has POSTFLAG 0 and a quantity given as the text "12500".
            string file = XmlFile(Given.Table(columns, new object[] { "POA", 0, 2.5, "12500", "C1", "INE001A01036", "P1", 1 }), "BONUS");
            string folder = TempFolder() + Path.DirectorySeparatorChar;

            Assert.Equal("OK", new CorporateBenefits.DividendAllocation().SaveBonusallocation(session, "NSE", "N", 19101, "INFY", new DateTime(2019, 6, 3),
                "PU", folder, file, 2.5, false, session, false, true, false, "PO", "NSE", "N", 19101, new DateTime(2019, 6, 3)));

            OracleRun flow = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("UPDATE NSDL_FLOW_POA") && r.CommandText.Contains("N_CONTRA_RATE"));
            Assert.Equal(new[] { "12500" }, (string[])flow["ldinscont_postin"]);
            Assert.Equal(new[] { "NSEP" }, (string[])flow["ldclear_exch"]);
            // The clearing settlement in the WHERE clause is 7, the NUSERID loaded above, not the
            // 19101 the job is called with.
            Assert.EndsWith("N_CLEAR_SETTNO = 7 AND N_STATUS = '0'", flow.CommandText);

            // The same row is sent again without the POSTFLAG column. The job must then return
            // null and leave an error message starting "Error occured : ".
            file = XmlFile(Given.Table(columns.Where(c => c != "POSTFLAG").ToArray(), new object[] { "POA", 2.5, "12500", "C1", "INE001A01036", "P1", 1 }), "BONUS");
            Assert.Null(new CorporateBenefits.DividendAllocation().SaveBonusallocation(session, "NSE", "N", 19101, "INFY", new DateTime(2019, 6, 3),
                "PU", folder, file, 2.5, false, session, false, true, false, "PO", "NSE", "N", 19101, new DateTime(2019, 6, 3)));
            Assert.StartsWith("Error occured : ", session.gcErrormessage);
        }

        [Fact]
        public void ScripDemergerMarksEachPoaHoldingWithItsOwnSlipUnderTheSettlement()
        {
            ldclasslibrary session = LoggedOnSession();
            session.gcOracledmpdir = TempFolder();
            OracleStandIn.Load("from settlementmaster", Given.Table(new[] { "SUBBOOKTYPECODE", "HOLDERNO", "JOINTHOLDER", "SETTLEMENTDATE" },
                new object[] { "S1", "H1", 2m, new DateTime(2019, 6, 3) }));
            // The DUAL query answers with SECACTCODE 11 and TRANSCODE 21.
            OracleStandIn.Load("FROM DUAL", Given.Table(new[] { "SECACTCODE", "TRANSCODE" }, new object[] { 11m, 21m }));
            string[] columns = { "ISIN", "DEP_BALANCE_LD", "BAL_QTSN", "SCRIPCODE", "QTY", "BENHOLDERNO", "JOINTHOLDERNO", "CLN_ID" };
            // The two holdings of the old ISIN have quantities 40 and 60 and belong to clients C1
            // and C2.
            string demerge = XmlFile(Given.Table(columns, new object[] { "INE001A01036", "N", 0, "NEWCO", 40.0, "B1", 1, "C1" },
                new object[] { "INE001A01036", "N", 0, "NEWCO", 60.0, "B2", 1, "C2" }), "DEMERGE");
            string newscrip = XmlFile(Given.Table(new[] { "NEWISIN", "RATIO" }, new object[] { "NEWCO", 1.0 }), "NEWSCRIP");
            string sauda = XmlFile(Given.Table(new[] { "ISINCODE", "TRANSCODE" }, new object[] { "INE001A01036", 1m }), "SAUDA");

            Assert.Equal("CN-000000", new CorporateBenefits.DividendAllocation().SaveScripdemerge(session, new DateTime(2019, 6, 3), "NSE", "N", "5027", 19101,
                "OLDCO", TempFolder() + Path.DirectorySeparatorChar, demerge, 0, session, "PO", true, new DateTime(2019, 6, 3), newscrip, sauda, "INE002A01018"));

            OracleRun marker = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("UPDATE SECURITYDET SET MARKERSLIPNO"));
            // Each holding gets its own slip number, 1 and 2, and each row binds exchange NSE and
            // book PO. The WHERE clause ends on settlement 19101.
            Assert.Equal(new[] { 1, 2 }, (int[])marker[":LNSLIPNO"]);
            Assert.Equal(new[] { "NSE", "NSE" }, (string[])marker[":LCEXCHANGE1"]);
            Assert.Equal(new[] { "PO", "PO" }, (string[])marker[":LCBOOKTYPE1"]);
            Assert.EndsWith("BOOKTYPECODE = :LCBOOKTYPE1 AND SETTLEMENT_NO = 19101)", marker.CommandText);
        }
    }
}
