using System;
using System.Data;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The custodial mark screen's save, through its data layer over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class CustodialMarkTests
    {
        // The marked trades are written to an XML file under the download folder's XML folder,
        // and the procedure is handed that file's full path; its status comes back.
        [Fact]
        public void SaveWritesTheTradesToTheXmlFileTheProcedureIsGiven()
        {
            Given.Prepare();
            OracleStandIn.Load("UpdateCustmarkunmark", Given.Table(new[] { "RESULT" }, new object[] { "00Marked" }));
            var trades = new List<MarkUnmarkDetails>
            {
                new MarkUnmarkDetails { TRADE_NO = "T100", SORDER = "O1", DTOFTRAN = new DateTime(2026, 12, 1) },
                new MarkUnmarkDetails { TRADE_NO = "T101", SORDER = "O2", DTOFTRAN = new DateTime(2026, 12, 1) },
            };

            string status = new bllCustodialMarkUnmark(Given.User()).SaveCustodialMark(trades,
                new modCustodialMarkUnmarkparam { tnAngleselection = 1, Trasdt = "2026-12-01", tcTrantype = "M" });

            Assert.Equal("00Marked", status);
            OracleRun run = OracleStandIn.Runs.Last(r => r.CommandText.Contains("UpdateCustmarkunmark"));
            string file = Convert.ToString(run.Parameters.Select(p => p.Value).First(v => Convert.ToString(v).EndsWith(".xml")));
            Assert.Contains(@"download\xmlPath\", file);
            var written = new DataSet();
            written.ReadXml(file.Replace('\\', Path.DirectorySeparatorChar));
            Assert.Equal(new[] { "T100", "T101" }, written.Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToString(r["TRADE_NO"])));
        }
    }
}
