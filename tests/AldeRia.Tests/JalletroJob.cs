/*
 * Shared setup for the library job tests. It gives a session logged on through Initconnection,
 * with branch and user fields set afterwards, plus fresh temp folders and XML files that carry
 * their schema. LoggedOnSession calls OracleStandIn.Clear before logging on, so each test starts
 * from its own loads.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The logged-on session and the files the 003 library job tests start from.</summary>
    internal static class JalletroJob
    {
        public static ldclasslibrary LoggedOnSession()
        {
            OracleStandIn.Clear();
            ldclasslibrary session = new ldclasslibrary();
            // A message starting with "00" counts as a successful log-on; any other prefix fails
            // the test here rather than in a later step.
            Assert.StartsWith("00", session.Initconnection("ALDERIA", "OPER1", "secret", "FIRM01", "201920", "", "", 0,
                new DateTime(2019, 6, 3), "", false, "DESK7", 0));
            session.gcBranchid = "H1B0001";
            session.gcBranchcode = "B01";
            session.gcUserid = "OPER1";
            return session;
        }

        public static string TempFolder()
        {
            // Each call creates a new, uniquely named folder under the system temp path.
            string folder = Path.Combine(Path.GetTempPath(), "jalletro-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string XmlFile(DataTable table, string name)
        {
            table.TableName = name;
            string file = Path.Combine(TempFolder(), name + ".xml");
            // WriteSchema stores the column types with the rows, so a reader gets typed columns
            // back rather than plain strings.
            table.WriteXml(file, XmlWriteMode.WriteSchema);
            return file;
        }
    }
}
