using System;
using System.Data;
using System.IO;
using DAL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The beneficiary dividend allocation's POA clients, over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class BeneficiaryDivAllocationTests
    {
        // A scrip file none of whose folios the depository holds finds no POA clients: the
        // folio look-up's rows are not handed back as clients.
        [Fact]
        public void ScripFileWithNoKnownFolioFindsNoPoaClients()
        {
            Given.Prepare();
            OracleStandIn.Load("FROM DBOOPTRN CDH", Given.Table(new[] { "FOLIONUMBER", "Scripcode" }, new object[] { "F9".PadRight(12), "INE001A01036" }));
            DataTable scrips = Given.Table(new[] { "FOLIONUMBER", "TOTALQTY", "POAHANDOVERDATE" }, new object[] { "F1", 100.0, new DateTime(2026, 12, 1) });
            scrips.TableName = "scrip";
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "poascrips.xml");
            scrips.WriteXml(file, XmlWriteMode.WriteSchema);
            Ldcommon.ldclasslibrary session = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(Given.User(), session);

            DataTable clients = new dalBeneficiarydivallocation(Given.User()).getPoaDivAllocation(session, "INE001A01036", new DateTime(2026, 12, 1), 1.5, new DateTime(2026, 12, 1), true, file, session);

            Assert.Null(clients);
            Assert.Equal("No POA clients found", session.gcErrormessage);
        }
    }
}
