/*
 * Two data-access routines on the partial dalLDClassLibrary class. CheckLockSettlement turns a
 * delimited status string into records of three fields. It checks each record through
 * checklockstatus and throws on the first one that reports zero. getKycDoc opens its own Oracle
 * connection and queries by client code and file type. It writes each row's byte column to a file
 * under the given folder and returns the last path written, leaving its data adapter on the shared
 * m_DALInitconnection object.
 */
namespace DAL
{
    using A;
    using Ldcommon;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Model;
    using Oracle.ManagedDataAccess.Client;
    using System;
    using System.Collections;
    using System.Configuration;
    using System.Data;
    using System.IO;

    public partial class dalLDClassLibrary
    {
        public void CheckLockSettlement(string tchecklockstatus)
        {
            int num = 0;
            string[] strArray = null;
            // Uppercasing first means the case-sensitive Replace calls below only need to match
            // uppercase forms of their search strings.
            tchecklockstatus = tchecklockstatus.ToUpper();
            tchecklockstatus = tchecklockstatus.Replace(constants.Get(0x51d6b), "");
            // These two replacements map certain tokens onto the field separator and the record
            // separator used by the splits below, so varied input delimiters collapse into the two
            // the parser expects.
            tchecklockstatus = tchecklockstatus.Replace(constants.Get(0x51d7a), constants.Get(0x51d81));
            tchecklockstatus = tchecklockstatus.Replace(constants.Get(0x51d84), constants.Get(0x4b92b));
            // The remaining replacements delete tokens outright, and each one runs on the output
            // of the previous one, so their order matters.
            tchecklockstatus = tchecklockstatus.Replace(constants.Get(0x51d91), "");
            tchecklockstatus = tchecklockstatus.Replace(constants.Get(0x51d98), "");
            tchecklockstatus = tchecklockstatus.Replace(constants.Get(0x51db9), "");
            tchecklockstatus = tchecklockstatus.Replace(constants.Get(0x51dd6), "");
            tchecklockstatus = tchecklockstatus.Replace(constants.Get(0x51df3), "");
            tchecklockstatus = tchecklockstatus.Replace(constants.Get(0x51e10), "");
            tchecklockstatus = tchecklockstatus.Replace(constants.Get(0x51e29), "");
            tchecklockstatus = tchecklockstatus.Replace(constants.Get(0x51e42), "");
            tchecklockstatus = tchecklockstatus.Replace(constants.Get(0x51e6b), "");
            tchecklockstatus = tchecklockstatus.Replace(constants.Get(0x51e9c), "");
            tchecklockstatus = tchecklockstatus.Replace(constants.Get(0x51ec1), "");
            tchecklockstatus = tchecklockstatus.Replace(constants.Get(0x51eee), "");
            tchecklockstatus = tchecklockstatus.Replace(constants.Get(0x51f23), "");
            tchecklockstatus = tchecklockstatus.Replace(constants.Get(0x51f4c), "");
            tchecklockstatus = tchecklockstatus.Replace(constants.Get(0xa6a1), "");
            string tvalue = tchecklockstatus;
            string[] separator = new string[] { constants.Get(0x4b92b) };
            // StringSplitOptions.None keeps empty entries, so a trailing record separator yields
            // an empty record that still reaches field parsing.
            strArray = tvalue.Split(separator, StringSplitOptions.None);
            string[] strArray2 = strArray;
            int index = 0;
            while (true)
            {
                if (index >= strArray2.Length)
                {
                    return;
                }

                string text2 = strArray2[index];
                string[] separator2 = new string[] { constants.Get(0x51d81) };
                string[] strArray3 = text2.Split(separator2, StringSplitOptions.None);
                // Each record needs at least three fields, and fewer throw
                // IndexOutOfRangeException. The third field must parse as Int32 or Convert throws
                // FormatException. A new dalLDClassLibrary built from m_CurrUserObj performs the
                // check.
                num = new dalLDClassLibrary(this.m_CurrUserObj).checklockstatus(constants.Get(0x51f4f), strArray3[0].Trim(), strArray3[1].Trim(), Convert.ToInt32(strArray3[2].Trim()), constants.Get(0x51f64), DateTime.MinValue, false);
                // A zero result aborts the loop with an exception, so later records are never
                // checked; the method returns normally only when every record gives a non-zero
                // result.
                if (num == 0)
                {
                    // The message joins the record's three fields with the record separator
                    // constant, then appends a fixed text.
                    object[] values = new object[] { strArray3[0].Trim(), constants.Get(0x4b92b), strArray3[1].Trim(), constants.Get(0x4b92b), Convert.ToInt32(strArray3[2]), constants.Get(0x51f79) };
                    string message = string.Concat(values);
                    Exception exception = new Exception(message);
                    throw exception;
                }

                index++;
            }
        }

        public string getKycDoc(string ClientCode, string FileType, string tcFileLocation)
        {
            OracleConnection connection = null;
            try
            {
                string str2 = null;
                if (!((ConfigurationManager.AppSettings[constants.Get(0x51f9d)] == null) || string.IsNullOrWhiteSpace(ConfigurationManager.AppSettings[constants.Get(0x51f9d)])))
                {
                    str2 = ConfigurationManager.AppSettings[constants.Get(0x51f9d)];
                }
                else
                {
                    str2 = constants.Get(0x51f92);
                }

                string str3 = null;
                string str4 = constants.Get(0x51fb4);
                string schemaUser = constants.Get(0x51fd7);
                string schemaPass = constants.Get(0x51fd7);
                connection = new OracleConnection();
                str3 = constants.Get(0x4d16f) + str4 + constants.Get(0x4d188) + schemaUser + constants.Get(0x4d19b) + schemaPass + constants.Get(0x51fde);
                str3 = str3 + constants.Get(0x4d1cd);
                connection = new OracleConnection(str3);
                connection.Open();
                string str5 = string.Empty;
                // EscapeSqlLiteral doubles single quotes in ClientCode and the uppercased FileType
                // before they are concatenated into the query; FileType.ToUpper throws on null.
                str5 = str5 + constants.Get(0x52015) + EscapeSqlLiteral(ClientCode) + constants.Get(0x520ef) + EscapeSqlLiteral(FileType.ToUpper()) + constants.Get(0x1402);
                bllBase.FileWrite(constants.Get(0x5212a), str5);
                // Storing the adapter on m_DALInitconnection replaces any adapter that shared
                // object held before.
                this.m_DALInitconnection.moDataadapter = new OracleDataAdapter(str5, connection);
                DataTable dataTable = new DataTable();
                this.m_DALInitconnection.moDataadapter.Fill(dataTable);
                // An empty result is raised as an error instead of returning an empty path.
                if (dataTable.Rows.Count < 1)
                {
                    throw new Exception(constants.Get(0x5213f));
                }

                string str6 = string.Empty;
                string str7 = string.Empty;
                IEnumerator enumerator = default(IEnumerator);
                try
                {
                    enumerator = dataTable.Rows.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        DataRow row = (DataRow) enumerator.Current;
                        // The stored name is lowercased, then one of two suffix rules applies. If
                        // the name contains one marker, that marker is removed and a fixed suffix
                        // appended. Otherwise, if a second column is blank, a different marker is
                        // removed and the same suffix appended.
                        string front = Convert.ToString(row[constants.Get(0x5219c)]).ToLower();
                        if (front.Contains(constants.Get(0x521b9)))
                        {
                            front = front.Replace(constants.Get(0x521b9), "") + constants.Get(0x521c4);
                        }
                        else if (string.IsNullOrWhiteSpace(Convert.ToString(row[constants.Get(0x521cd)])))
                        {
                            front = front.Replace(constants.Get(0x521ea), "") + constants.Get(0x521c4);
                        }

                        // FileMode.Create overwrites an existing file, so two rows that map to the
                        // same name leave only the later row's bytes.
                        FileStream stream = new FileStream(tcFileLocation + constants.Get(0x4aeea) + front, FileMode.Create, FileAccess.ReadWrite);
                        // The column is cast directly to byte[], so a DBNull value there throws
                        // InvalidCastException.
                        byte[] buffer = (byte[]) row[constants.Get(0x521f3)];
                        stream.Write(buffer, 0, buffer.Length);
                        stream.Close();
                        stream = null;
                        str6 = tcFileLocation + constants.Get(0x4aeea) + front;
                    }
                    // Every row is saved, but only the path of the last file written is returned.
                    return str6;
                }
                finally
                {
                    if (enumerator is IDisposable)
                    {
                        (enumerator as IDisposable).Dispose();
                    }
                }
            }
            finally
            {
                // The connection is closed whether the query, the empty-result check or a file
                // write throws.
                connection.Close();
                connection = null;
            }
        }

        private static string EscapeSqlLiteral(string value)
        {
            // Each apostrophe is doubled, so ab'c becomes ab''c, keeping the value inside a
            // single-quoted SQL literal; null passes through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
