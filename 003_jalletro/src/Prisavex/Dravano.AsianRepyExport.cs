/*
 * Reads a pipe-delimited input file of PY, RE and JV entries, checks the two parties named on each
 * entry against a client list, and writes the entries that pass into three comma-separated export
 * files. AsianRepyExport first checks the connection and the process bitness. It then loads each
 * non-blank line into an in-memory table shaped by an empty Oracle query, and walks that table
 * once, reading a series number from MASTERNUM per row and picking an output writer by entry type.
 * Every PY, RE or JV row ends with a remark in cremarks: either Exported or the reason it was
 * rejected. The returned DataSet pairs a table of output file paths with that annotated entry
 * table; the early checks and the catch block instead store a reason in loLdcommon.gcErrormessage
 * and return null.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.IO;
using System.Net.Mail;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Diagnostics;
namespace Prisavex
{
    public partial class Dravano
    {
        /// <summary>
        /// loLdcommon supplies the open connection, the firm and financial-year keys, the shared
        /// data adapter and the error fields, while loAldeRia only supplies the client list.
        /// tnchkClientbocode set to 1 matches parties on CLIENT_BOCODE, and any other value matches
        /// on MAILADDRESS2. The three series code and tag pairs feed the MASTERNUM lookups for PY,
        /// RE and JV rows. dtTransactiondate, tcExchange and tnPurpose are copied into every
        /// exported line.
        /// </summary>
        public System.Data.DataSet AsianRepyExport(Ldcommon.ldclasslibrary loLdcommon, Ldcommon.ldclasslibrary loAldeRia,
                                           string tcFiletouse, int tnchkClientbocode,
                                           string tcFilepath, string tcPySeriescode, string tcPySeriestag,
                                           string tcReSeriescode, string tcReSeriestag, string tcJvSeriescode, string tcJvSeriestag,
                                          DateTime dtTransactiondate,string tcExchange,int tnPurpose)
        {
                
                // Every query below runs on gcConn, so the method stops before touching the file
                // system when the connection is not open; this path leaves the connection as it
                // is.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "You are not Connected to Exceller.";
                    return null;
                }


                // On a 64-bit OS, a 32-bit process is refused and the connection is closed. On a
                // 32-bit OS the check is skipped.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = "Please Setup your machine to point to batch job servers";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }  
           
                // loFilename ends up as the first table of the result and loDravanotrans as the
                // second. The three writers are declared here, outside the try, so the catch block
                // can close whichever of them were already opened.
                DataSet loDataset = new DataSet();
                DataTable loDravanotrans = new DataTable();
                DataTable loClient = new DataTable();
                DataTable loDebitseries = new DataTable();
                //For file storage
                DataTable loFilename = new DataTable();
                StreamReader loFileToRead = null;
                StreamWriter loStrinputDeb = null;
                StreamWriter loStrinputCred = null;
                StreamWriter loStrinputJournal = null;            
                string lcLinetoread = string.Empty;
                string lcQuery = string.Empty;
                string lcSuppliercode = string.Empty;
                string lcLinetowrite = string.Empty;
                string lcDebseries = string.Empty;
                
                try
                {
                    // The input path must be non-empty and must point to an existing file. Each
                    // check closes the connection before returning null, as the later failure
                    // paths do.
                    if (string.IsNullOrEmpty(tcFiletouse))
                    {
                        loLdcommon.gcErrormessage = "Please Select input file to continue";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                    if (!File.Exists(tcFiletouse))
                    {
                        loLdcommon.gcErrormessage = "File " + tcFiletouse + " doesn't exists.";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }

                    // Check the Export Path, IF not exists create it
                    string lcDirPath = string.Empty;
                    // An empty or all-blank tcFilepath falls back to the user's temp folder for
                    // this check. The output file names further down are still built from
                    // tcFilepath exactly as passed in.
                    if (tcFilepath.Trim() == "")
                    {
                        lcDirPath = Path.GetTempPath();
                    }
                    else
                    {
                        lcDirPath = tcFilepath.Trim();
                    }

                    // When Createdirectory reports failure the method returns null at once,
                    // without setting a message here and without closing the connection.
                    if (Directory.Exists(lcDirPath) == false)
                    {
                        bool llDirCreate = loLdcommon.Createdirectory(lcDirPath);
                        if (llDirCreate == false)
                        {
                            return null;
                        }
                    }

                    //Fetching Client list
                    loClient = loAldeRia.getClientlisttable(55, 0, "", "", "", "", "", loLdcommon);

                    //Structure of the transaction table
                    lcQuery = "select ";
                    // The query selects seven empty literal columns from dual with a condition
                    // that is never true. Filling from it yields no rows, only the column layout
                    // that the parsed lines are stored in.
                    lcQuery = lcQuery + " '' as cpartycode,";
                    lcQuery = lcQuery + " '' as ccpartyname,";
                    lcQuery = lcQuery + " '' as ccpartytype,";
                    lcQuery = lcQuery + " '' as cdocamount,";
                    lcQuery = lcQuery + " '' as mdet_narration,";
                    lcQuery = lcQuery + " '' as cc_of_collg_offc,";
                    lcQuery = lcQuery + " '' as cremarks";
                    lcQuery = lcQuery + " from dual where 1 = 2";

                    // The adapter is kept on loLdcommon.moDataadapter and is replaced before each
                    // query, so the later queries reuse the same field.
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcQuery, loLdcommon.gcConn);
                    loLdcommon.moDataadapter.Fill(loDravanotrans);

                    // Reading the data from the text file
                loFileToRead = File.OpenText(tcFiletouse);
                    // The loop reads until Peek reports end of stream, and blank lines are
                    // skipped. Each remaining line must split into exactly seven pipe-separated
                    // fields, in this order: entry type, first party, second party, amount, an
                    // unused field, the narration text, and the remark text.
                    while (loFileToRead.Peek() != -1)
                    {
                        lcLinetoread = loFileToRead.ReadLine();
                        if (string.IsNullOrEmpty(lcLinetoread) == false)
                        {
                            string[] lcArrreadvalues = lcLinetoread.Split('|');
                            // A line with fewer or more than seven fields stops the whole import:
                            // the reader and the connection are closed, null is returned, and no
                            // output file has been created yet.
                            if (lcArrreadvalues.Length != 7)
                            {
                                loFileToRead.Close();
                                loLdcommon.gcErrormessage = "Input File values contains more than 7 Columns.";
                                if (loLdcommon.gcConn.State == ConnectionState.Open)
                                {
                                    loLdcommon.gcConn.Close();
                                }
                                return null;
                            }
                            DataRow loNewrow = loDravanotrans.NewRow();
                            loNewrow["cpartycode"] = Convert.ToString(lcArrreadvalues[0]);
                            loNewrow["ccpartyname"] = Convert.ToString(lcArrreadvalues[1]);
                            loNewrow["ccpartytype"] = Convert.ToString(lcArrreadvalues[2]);
                            loNewrow["cdocamount"] = Convert.ToDouble(lcArrreadvalues[3]).ToString("#############.00");
                            loNewrow["mdet_narration"] = Convert.ToString(lcArrreadvalues[6]);
                            // The sixth field (index 5) is padded to 180 characters so it can
                            // later be cut into four 45-character pieces without Substring running
                            // past the end. Text beyond 180 characters is kept in the row but
                            // never written out.
                            loNewrow["cc_of_collg_offc"] = Convert.ToString(lcArrreadvalues[5]).PadRight(180);
                            loNewrow["cremarks"] =  "";
                            loDravanotrans.Rows.Add(loNewrow);
                        }
                    }
                    // The reader is also closed on the early-return path above. From here on it is
                    // finished, and the catch block does not touch it.
                    if (loFileToRead != null)
                    {
                        loFileToRead.Close();
                    }
                    //Get File Description and append its extension
                    lcQuery = "Select reportdir||filename from asreedireport where empcode = '11235'";

                    // Any rows returned by this query stay in loFilename ahead of the three paths
                    // added below, and all of them are returned to the caller in the first result
                    // table.
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcQuery, loLdcommon.gcConn);
                    loLdcommon.moDataadapter.Fill(loFilename);

                    DataRow lodrfilename = null;

                    // Each output name is tcFilepath, a backslash, a fixed prefix and a ten-digit
                    // stamp of day, month, hour, minute and second. Each path is recorded in
                    // loFilename before its writer is created. PY lines go to this first file.
                    string d = tcFilepath + @"\" + "PR-SP-EXPORT-RECEIPT-CR-" + DateTime.Now.ToString("ddMMHHmmss") + @"";
                    lodrfilename = loFilename.NewRow();
                    lodrfilename["filename"] = d;
                    loFilename.Rows.Add(lodrfilename);

                    //FileOutput for Debit type
                    loStrinputDeb = new StreamWriter(d);

                    // This second file receives the RE lines. DateTime.Now is read again for each
                    // name, so the three stamps can differ if the second changes between calls.
                    string f = tcFilepath + @"\" + "PR-SP-EXPORT-RECEIPT-DB-" + DateTime.Now.ToString("ddMMHHmmss") + @"";
                    lodrfilename = loFilename.NewRow();
                    lodrfilename["filename"] = f;
                    loFilename.Rows.Add(lodrfilename);
                    //for Credit type
                    loStrinputCred = new StreamWriter(f);

                    // This third file receives the JV lines, two lines per exported entry. All
                    // three writers are created, so all three files exist even when no row of
                    // their type is exported.
                    string lcJournalfile = tcFilepath + @"\" + "PR-SP-EXPORT-JOURNAL-" + DateTime.Now.ToString("ddMMHHmmss") + @"";
                    lodrfilename = loFilename.NewRow();
                    lodrfilename["filename"] = lcJournalfile;
                    loFilename.Rows.Add(lodrfilename);
                    //for Journal type
                    loStrinputJournal = new StreamWriter(lcJournalfile);

                    DataRow[] loArrdrClient = null;
                    DataRow[] loArrdroption = null;

                    // Each row of a known type gets exactly one final cremarks value. Rows whose
                    // first field is not PY, RE or JV match no branch and keep the empty remark
                    // set during parsing.
                    for (int i = 0; i <= loDravanotrans.Rows.Count - 1; i++)
                    {
                        lcLinetowrite = string.Empty;
                        // PY rows are written with direction D and flag S. The first party
                        // (ccpartyname) must be an EXTERNAL or CLIENT account, and the second
                        // party (ccpartytype) must belong to some other class.
                        if (Convert.ToString(loDravanotrans.Rows[i]["cpartycode"]) == "PY")
                        {
                            // The named parameters are bound by name rather than position. A null
                            // financial year, series code or tag is sent as DBNull, and nvl turns
                            // a null tag into '-' so it can match rows stored with that
                            // placeholder.
                            lcQuery = "SELECT (MASTERNUM.SEVVALUE +1) as SEVVALUE FROM MASTERNUM WHERE  MASTERNUM.firmnumber = :firmnumber and MASTERNUM.financialyear = :financialyear and  MASTERNUM.SBT = :seriescode and MASTERNUM.sertag = nvl(:seriestag,'-') order by MASTERNUM.firmnumber, MASTERNUM.financialyear, MASTERNUM.sbt, MASTERNUM.sertag";
                            loLdcommon.moDataadapter = new OracleDataAdapter(lcQuery, loLdcommon.gcConn);
                            loLdcommon.moDataadapter.SelectCommand.BindByName = true;
                            loLdcommon.moDataadapter.SelectCommand.Parameters.Add("firmnumber", loLdcommon.gcFirmnumber);
                            loLdcommon.moDataadapter.SelectCommand.Parameters.Add("financialyear", (object)loLdcommon.gcFinancialyear ?? DBNull.Value);
                            loLdcommon.moDataadapter.SelectCommand.Parameters.Add("seriescode", (object)tcPySeriescode ?? DBNull.Value);
                            loLdcommon.moDataadapter.SelectCommand.Parameters.Add("seriestag", (object)tcPySeriestag ?? DBNull.Value);
                            int llret = loLdcommon.moDataadapter.Fill(loDebitseries);

                            // The document number is the type prefix, the series code padded to
                            // five characters, and the next counter value zero-padded to seven
                            // digits. For example, series AB with SEVVALUE 41 gives "PYAB
                            // 0000042". A query that returns no row makes Rows[0] throw, which
                            // ends in the catch block. A null series code makes PadRight throw in
                            // the same way.
                            lcDebseries = "PY" + tcPySeriescode.PadRight(5, ' ') + loDebitseries.Rows[0]["SEVVALUE"].ToString().PadLeft(7, '0');
                            // loArrdroption holds the matches for the first party and
                            // loArrdrClient holds the matches for the second. Only the first match
                            // of each is used. Both fields come from the input file and are placed
                            // inside the quotes of the DataTable.Select filter.
                            if (tnchkClientbocode == 1)
                            {
                                loArrdroption = loClient.Select("CLIENT_BOCODE = '" + Convert.ToString(loDravanotrans.Rows[i]["ccpartyname"]) + "'");
                                loArrdrClient = loClient.Select("CLIENT_BOCODE = '" + Convert.ToString(loDravanotrans.Rows[i]["ccpartytype"]) + "'");
                            }
                            else
                            {
                                loArrdrClient = loClient.Select("MAILADDRESS2 = '" + Convert.ToString(loDravanotrans.Rows[i]["ccpartytype"]) + "'");
                                loArrdroption = loClient.Select("MAILADDRESS2 = '" + Convert.ToString(loDravanotrans.Rows[i]["ccpartyname"]) + "'");
                            }

                            //find Business code has available in CLIENT table
                            if (loArrdroption.Length > 0)
                            {
                                // A first party found with a class other than EXTERNAL or CLIENT
                                // gets the CL remark, and continue skips every other check for
                                // this row.
                                if (Convert.ToString(loArrdroption[0]["PARENTCLASS"]) != "EXTERNAL")
                                {
                                    if (Convert.ToString(loArrdroption[0]["PARENTCLASS"]) != "CLIENT")
                                    {
                                        loDravanotrans.Rows[i]["cremarks"] = "Invalid Party " + loDravanotrans.Rows[i]["ccpartyname"] + " CL " + Convert.ToString(loDravanotrans.Rows[i]["mdet_narration"]);
                                        continue;
                                    }
                                }
                                // The second party must exist and must not be EXTERNAL or CLIENT.
                                // The remark tag shows which rule failed: PR means not found, CR
                                // means wrong class.
                                if (loArrdrClient.Length == 0)
                                {
                                    loDravanotrans.Rows[i]["cremarks"] = "Invalid Party " + loDravanotrans.Rows[i]["ccpartytype"] + " PR " + Convert.ToString(loDravanotrans.Rows[i]["mdet_narration"]);
                                }
                                else if (Convert.ToString(loArrdrClient[0]["PARENTCLASS"]) == "EXTERNAL" || Convert.ToString(loArrdrClient[0]["PARENTCLASS"]) == "CLIENT" )
                                {
                                    loDravanotrans.Rows[i]["cremarks"] = "Invalid Party " + loDravanotrans.Rows[i]["ccpartytype"] + " CR " + Convert.ToString(loDravanotrans.Rows[i]["mdet_narration"]);
                                }
                                else
                                {
                                    // The line holds: document number, date as dd/MM/yyyy, first
                                    // party, exchange, the second party's EXCHANGETRADECODE, a
                                    // fixed currency text, amount, 1, second party, the amount
                                    // again, D, the four upper-cased 45-character pieces of the
                                    // padded field, three empty fields, N, S and the purpose code.
                                    // The line ends with a trailing comma.
                                    lcLinetowrite = lcDebseries + "," + dtTransactiondate.ToString("dd/MM/yyyy") + "," + Convert.ToString(loDravanotrans.Rows[i]["ccpartyname"]) + "," + tcExchange + ","
                                                                     + Convert.ToString(loArrdrClient[0]["EXCHANGETRADECODE"]) + ",US INR,"
                                                                     + Convert.ToString(loDravanotrans.Rows[i]["cdocamount"]) + ",1,"
                                                                     + Convert.ToString(loDravanotrans.Rows[i]["ccpartytype"]) + ","
                                                                     + Convert.ToString(loDravanotrans.Rows[i]["cdocamount"]) + ",D,"
                                                                     + Convert.ToString(loDravanotrans.Rows[i]["cc_of_collg_offc"]).Substring(0, 45).Trim().ToUpper() + ","
                                                                     + Convert.ToString(loDravanotrans.Rows[i]["cc_of_collg_offc"]).Substring(45, 45).Trim().ToUpper() + ","
                                                                     + Convert.ToString(loDravanotrans.Rows[i]["cc_of_collg_offc"]).Substring(90, 45).Trim().ToUpper() + ","
                                                                     + Convert.ToString(loDravanotrans.Rows[i]["cc_of_collg_offc"]).Substring(135, 45).Trim().ToUpper() + ",,,,N,S,"
                                                                     + tnPurpose.ToString() + ",";

                                    // Only a row that reaches this write is marked Exported.
                                    loStrinputDeb.WriteLine(lcLinetowrite);
                                    loDravanotrans.Rows[i]["cremarks"] = "Exported";
                                }
                            }//if client code length is greather than 0
                            else
                            {
                                loDravanotrans.Rows[i]["cremarks"] = "Invalid Party " + loDravanotrans.Rows[i]["ccpartyname"] + " PR " + Convert.ToString(loDravanotrans.Rows[i]["mdet_narration"]);
                            }
                        }
                        else if (Convert.ToString(loDravanotrans.Rows[i]["cpartycode"]) == "RE")
                        {
                            // Clearing the table before Fill makes Rows[0] the counter for the RE
                            // series and not a row left over from an earlier lookup.
                            loDebitseries.Clear();
                            lcQuery = "SELECT (MASTERNUM.SEVVALUE+1) as SEVVALUE FROM MASTERNUM WHERE  MASTERNUM.firmnumber = :firmnumber and MASTERNUM.financialyear = :financialyear and  MASTERNUM.SBT = :seriescode and MASTERNUM.sertag = nvl(:seriestag,'-') order by MASTERNUM.firmnumber, MASTERNUM.financialyear, MASTERNUM.sbt, MASTERNUM.sertag";
                            loLdcommon.moDataadapter = new OracleDataAdapter(lcQuery, loLdcommon.gcConn);
                            loLdcommon.moDataadapter.SelectCommand.BindByName = true;
                            loLdcommon.moDataadapter.SelectCommand.Parameters.Add("firmnumber", loLdcommon.gcFirmnumber);
                            loLdcommon.moDataadapter.SelectCommand.Parameters.Add("financialyear", (object)loLdcommon.gcFinancialyear ?? DBNull.Value);
                            loLdcommon.moDataadapter.SelectCommand.Parameters.Add("seriescode", (object)tcReSeriescode ?? DBNull.Value);
                            loLdcommon.moDataadapter.SelectCommand.Parameters.Add("seriestag", (object)tcReSeriestag ?? DBNull.Value);
                            int llret = loLdcommon.moDataadapter.Fill(loDebitseries);

                            // The same number layout as the PY branch is used, with the RE prefix
                            // and the RE series code and tag.
                            lcDebseries = "RE" + tcReSeriescode.PadRight(5, ' ') + loDebitseries.Rows[0]["SEVVALUE"].ToString().PadLeft(7, '0');

                            // lcSuppliercode is taken from the first party's CLIENT_CODE whenever
                            // that party is found. It is declared outside the loop and is not
                            // reset per row, so it keeps its last value when no match is found.
                            if (tnchkClientbocode == 1)
                            {
                                loArrdrClient = loClient.Select("CLIENT_BOCODE = '" + Convert.ToString(loDravanotrans.Rows[i]["ccpartytype"]) + "'");
                                loArrdroption = loClient.Select("CLIENT_BOCODE = '" + Convert.ToString(loDravanotrans.Rows[i]["ccpartyname"]) + "'");

                                if (loArrdroption.Length > 0)
                                {
                                    lcSuppliercode = loArrdroption[0]["CLIENT_CODE"].ToString();
                                }
                            }
                            else
                            {
                                loArrdrClient = loClient.Select("MAILADDRESS2 = '" + Convert.ToString(loDravanotrans.Rows[i]["ccpartytype"]) + "'");
                                loArrdroption = loClient.Select("MAILADDRESS2 = '" + Convert.ToString(loDravanotrans.Rows[i]["ccpartyname"]) + "'");

                                if (loArrdroption.Length > 0)
                                {
                                    lcSuppliercode = loArrdroption[0]["CLIENT_CODE"].ToString();
                                }
                            }
                            //find Business code has available in CLIENT table
                            if (loArrdrClient.Length > 0)
                            {
                                // RE is the mirror of PY: here the second party is the one that
                                // must be EXTERNAL or CLIENT. Unlike the PY branch there is no
                                // continue, so after the CL remark the row still goes through the
                                // checks below, which set cremarks again.
                                if (Convert.ToString(loArrdrClient[0]["PARENTCLASS"]) != "EXTERNAL")
                                {
                                    if (Convert.ToString(loArrdrClient[0]["PARENTCLASS"]) != "CLIENT")
                                    {
                                        loDravanotrans.Rows[i]["cremarks"] = "Invalid Party " + loDravanotrans.Rows[i]["ccpartytype"] + " CL " + Convert.ToString(loDravanotrans.Rows[i]["mdet_narration"]);
                                    }
                                }
                                // The first party must exist and must not be EXTERNAL or CLIENT.
                                // Otherwise the row gets the PR or CR remark and nothing is
                                // written.
                                if (loArrdroption.Length == 0)
                                {
                                    loDravanotrans.Rows[i]["cremarks"] = "Invalid Party " + loDravanotrans.Rows[i]["ccpartyname"] + " PR " + Convert.ToString(loDravanotrans.Rows[i]["mdet_narration"]);
                                }
                                else if ((Convert.ToString(loArrdroption[0]["PARENTCLASS"]) == "EXTERNAL") || (Convert.ToString(loArrdroption[0]["PARENTCLASS"]) == "CLIENT"))
                                {
                                    loDravanotrans.Rows[i]["cremarks"] = "Invalid Party " + loDravanotrans.Rows[i]["ccpartyname"] + " CR " + Convert.ToString(loDravanotrans.Rows[i]["mdet_narration"]);
                                }
                                else
                                {
                                    // This differs from the PY layout in its fields: the second
                                    // party comes first, the trade code comes from the first
                                    // party, lcSuppliercode stands in the party slot, the
                                    // direction is C, the flag is R, and the narration text is
                                    // added before the purpose code.
                                    lcLinetowrite = lcDebseries + "," + dtTransactiondate.ToString("dd/MM/yyyy") + "," + loDravanotrans.Rows[i]["ccpartytype"] + "," + tcExchange + ","
                                                                 + Convert.ToString(loArrdroption[0]["EXCHANGETRADECODE"]) + ",US INR,"
                                                                 + Convert.ToString(loDravanotrans.Rows[i]["cdocamount"]) + ",1,"
                                                                 + lcSuppliercode + ","
                                                                 + Convert.ToString(loDravanotrans.Rows[i]["cdocamount"]) + ",C,"
                                                                 + Convert.ToString(loDravanotrans.Rows[i]["cc_of_collg_offc"]).Substring(0, 45).Trim().ToUpper() + ","
                                                                 + Convert.ToString(loDravanotrans.Rows[i]["cc_of_collg_offc"]).Substring(45, 45).Trim().ToUpper() + ","
                                                                 + Convert.ToString(loDravanotrans.Rows[i]["cc_of_collg_offc"]).Substring(90, 45).Trim().ToUpper() + ","
                                                                 + Convert.ToString(loDravanotrans.Rows[i]["cc_of_collg_offc"]).Substring(135, 45).Trim().ToUpper() + ",,,,N,R,"
                                                                 + Convert.ToString(loDravanotrans.Rows[i]["mdet_narration"]) + ","
                                                                 + tnPurpose.ToString() + ",";

                                    // RE lines go to the second file, the one whose name contains
                                    // DB.
                                    loStrinputCred.WriteLine(lcLinetowrite);
                                    loDravanotrans.Rows[i]["cremarks"] = "Exported";
                                }
                            }
                            else
                            {
                                loDravanotrans.Rows[i]["cremarks"] = "Invalid Party " + loDravanotrans.Rows[i]["ccpartytype"] + " PR " + Convert.ToString(loDravanotrans.Rows[i]["mdet_narration"]);
                            }
                        }
                        else if (Convert.ToString(loDravanotrans.Rows[i]["cpartycode"]) == "JV")
                        {
                            // The JV remark text is collected in lcInvalidremark so that, when
                            // both parties are missing, the second message is appended to the
                            // first.
                            string lcFirstClientcode = string.Empty;
                            string lcSecondClientcode = string.Empty;
                            string lcInvalidremark = string.Empty;
                            loDebitseries.Clear();
                            lcQuery = "SELECT (MASTERNUM.SEVVALUE+1) as SEVVALUE FROM MASTERNUM WHERE  MASTERNUM.firmnumber = :firmnumber and MASTERNUM.financialyear = :financialyear and  MASTERNUM.SBT = :seriescode and MASTERNUM.sertag = nvl(:seriestag,'-') order by MASTERNUM.firmnumber, MASTERNUM.financialyear, MASTERNUM.sbt, MASTERNUM.sertag";
                            loLdcommon.moDataadapter = new OracleDataAdapter(lcQuery, loLdcommon.gcConn);
                            loLdcommon.moDataadapter.SelectCommand.BindByName = true;
                            loLdcommon.moDataadapter.SelectCommand.Parameters.Add("firmnumber", loLdcommon.gcFirmnumber);
                            loLdcommon.moDataadapter.SelectCommand.Parameters.Add("financialyear", (object)loLdcommon.gcFinancialyear ?? DBNull.Value);
                            loLdcommon.moDataadapter.SelectCommand.Parameters.Add("seriescode", (object)tcJvSeriescode ?? DBNull.Value);
                            loLdcommon.moDataadapter.SelectCommand.Parameters.Add("seriestag", (object)tcJvSeriestag ?? DBNull.Value);
                            int llret = loLdcommon.moDataadapter.Fill(loDebitseries);
                            // Here loDebitseries is cleared before Fill as in the RE branch, and
                            // the number uses the JV prefix with the JV series code and tag.
                            lcDebseries = "JV" + tcJvSeriescode.PadRight(5, ' ') + loDebitseries.Rows[0]["SEVVALUE"].ToString().PadLeft(7, '0');

                            if (tnchkClientbocode == 1)
                            {
                                loArrdrClient = loClient.Select("CLIENT_BOCODE = '" + Convert.ToString(loDravanotrans.Rows[i]["ccpartytype"]) + "'");
                                loArrdroption = loClient.Select("CLIENT_BOCODE = '" + Convert.ToString(loDravanotrans.Rows[i]["ccpartyname"]) + "'");
                            }
                            else
                            {
                                loArrdrClient = loClient.Select("MAILADDRESS2 = '" + Convert.ToString(loDravanotrans.Rows[i]["ccpartytype"]) + "'");
                                loArrdroption = loClient.Select("MAILADDRESS2 = '" + Convert.ToString(loDravanotrans.Rows[i]["ccpartyname"]) + "'");
                            }
                            //find Business code has available in CLIENT table
                            if (loArrdroption.Length == 0)
                            {
                                // A missing first party sets the remark ending in J1. A missing
                                // second party then appends its own name, PR and the narration, or
                                // starts the remark fresh when lcInvalidremark is still empty.
                                lcInvalidremark = "Invalid Party " + loDravanotrans.Rows[i]["ccpartyname"] + " PR " + Convert.ToString(loDravanotrans.Rows[i]["mdet_narration"]) + " J1";
                                loDravanotrans.Rows[i]["cremarks"] = lcInvalidremark;
                            }

                            if (loArrdrClient.Length == 0)
                            {
                                loDravanotrans.Rows[i]["cremarks"] = lcInvalidremark + loDravanotrans.Rows[i]["ccpartytype"] + " PR " + Convert.ToString(loDravanotrans.Rows[i]["mdet_narration"]);
                            }

                            // Nothing is written unless both parties are found. For a party whose
                            // CLIENT_CODE starts with CL, its EXCHANGETRADECODE becomes that
                            // side's code.
                            if (loArrdroption.Length > 0 && loArrdrClient.Length > 0)
                            {
                                if (loArrdroption[0]["CLIENT_CODE"].ToString().StartsWith("CL"))
                                {
                                    lcFirstClientcode = loArrdroption[0]["EXCHANGETRADECODE"].ToString();
                                }
                                if (loArrdrClient[0]["CLIENT_CODE"].ToString().StartsWith("CL"))
                                {
                                    lcSecondClientcode = loArrdrClient[0]["EXCHANGETRADECODE"].ToString();
                                }
                                // When neither side produced a code, both trade codes are loaded
                                // anyway. For example, first CLIENT_CODE CL01 with trade code X1
                                // and second AC9 gives X1 against an empty code; neither starting
                                // with CL gives each party's own trade code.
                                if (string.IsNullOrWhiteSpace(lcFirstClientcode))
                                {
                                    if (string.IsNullOrWhiteSpace(lcSecondClientcode))
                                    {
                                        lcFirstClientcode = loArrdroption[0]["EXCHANGETRADECODE"].ToString();
                                        lcSecondClientcode = loArrdrClient[0]["EXCHANGETRADECODE"].ToString();
                                    }
                                }

                                // These class checks only set a remark and do not stop the row.
                                // The J2 or Exported assignment below always replaces it.
                                if (Convert.ToString(loArrdrClient[0]["PARENTCLASS"]) == "EXTERNAL" || Convert.ToString(loArrdrClient[0]["PARENTCLASS"]) == "CLIENT")
                                {
                                    loDravanotrans.Rows[i]["cremarks"] = "Invalid Party " + loDravanotrans.Rows[i]["ccpartytype"] + " CL " + Convert.ToString(loDravanotrans.Rows[i]["mdet_narration"]);
                                }
                                else if (Convert.ToString(loArrdroption[0]["PARENTCLASS"]) == "EXTERNAL" || Convert.ToString(loArrdroption[0]["PARENTCLASS"]) == "CLIENT")
                                {
                                    loDravanotrans.Rows[i]["cremarks"] = "Invalid Party " + loDravanotrans.Rows[i]["ccpartyname"] + " CR " + Convert.ToString(loDravanotrans.Rows[i]["mdet_narration"]);
                                }

                                // The two codes must match exactly. In the example above, X1
                                // against an empty code is rejected with J2, and two empty codes
                                // count as a match.
                                if (lcFirstClientcode != lcSecondClientcode)
                                {
                                    loDravanotrans.Rows[i]["cremarks"] = "Invalid Party J2 " + Convert.ToString(loDravanotrans.Rows[i]["mdet_narration"]);
                                }
                                else
                                {
                                    // The debit line, flagged T, carries the second party with the
                                    // second code. It has no currency, quantity or purpose fields
                                    // and no trailing comma, unlike the PY and RE lines.
                                    lcLinetowrite = lcDebseries + "," +
                                                                    dtTransactiondate.ToString("dd/MM/yyyy") + "," +
                                                                    tcExchange + "," +
                                                                    lcSecondClientcode.ToString() + "," +
                                                                    loDravanotrans.Rows[i]["ccpartytype"] + "," +
                                                                    Convert.ToString(loDravanotrans.Rows[i]["cdocamount"]) + ",D,"
                                                                  + Convert.ToString(loDravanotrans.Rows[i]["cc_of_collg_offc"]).Substring(0, 45).Trim().ToUpper() + ","
                                                                        + Convert.ToString(loDravanotrans.Rows[i]["cc_of_collg_offc"]).Substring(45, 45).Trim().ToUpper() + ","
                                                                        + Convert.ToString(loDravanotrans.Rows[i]["cc_of_collg_offc"]).Substring(90, 45).Trim().ToUpper() + ","
                                                                        + Convert.ToString(loDravanotrans.Rows[i]["cc_of_collg_offc"]).Substring(135, 45).Trim().ToUpper() + ",,,,N,T";

                                    loStrinputJournal.WriteLine(lcLinetowrite);

                                    // The credit line, flagged U, carries the first party with the
                                    // first code, the same document number and the same amount.
                                    // Each exported JV entry is therefore a pair of consecutive
                                    // lines.
                                    lcLinetowrite = lcDebseries + "," +
                                                                    dtTransactiondate.ToString("dd/MM/yyyy") + "," +
                                                                    tcExchange + "," +
                                                                    lcFirstClientcode.ToString() + "," +
                                                                    loDravanotrans.Rows[i]["ccpartyname"] + "," +
                                                                    Convert.ToString(loDravanotrans.Rows[i]["cdocamount"]) + ",C,"
                                                                    + Convert.ToString(loDravanotrans.Rows[i]["cc_of_collg_offc"]).Substring(0, 45).Trim().ToUpper() + ","
                                                                        + Convert.ToString(loDravanotrans.Rows[i]["cc_of_collg_offc"]).Substring(45, 45).Trim().ToUpper() + ","
                                                                        + Convert.ToString(loDravanotrans.Rows[i]["cc_of_collg_offc"]).Substring(90, 45).Trim().ToUpper() + ","
                                                                        + Convert.ToString(loDravanotrans.Rows[i]["cc_of_collg_offc"]).Substring(135, 45).Trim().ToUpper() + ",,,,N,U";
                                    loStrinputJournal.WriteLine(lcLinetowrite);
                                    loDravanotrans.Rows[i]["cremarks"] ="Exported";
                                }
                            }
                        }
                    }//End of For


                    // Closing the writers flushes their buffered lines to disk. On the success
                    // path the connection is left open.
                    if (loStrinputDeb != null)
                    {
                        loStrinputDeb.Close();
                    }

                    if (loStrinputCred != null)
                    {
                        loStrinputCred.Close();
                    }

                    if (loStrinputJournal != null)
                    {
                        loStrinputJournal.Close();
                    }

                    // Table 0 lists the rows returned by the query followed by the three output
                    // paths. Table 1 has one row per non-blank input line with its cremarks
                    // result.
                    loDataset.Tables.Add(loFilename);
                    loDataset.Tables.Add(loDravanotrans);
                }
                catch (Exception loError)
                {
                    int lnline = 0;
                    // The line number is taken as the text that follows the first ":line " in the
                    // stack trace, converted to an integer. It stays 0 when the trace has no such
                    // marker.
                    if (Regex.IsMatch(loError.StackTrace, @":line\s\d"))
                    {
                        if (Regex.Match(loError.StackTrace, @":line\s\d").Index > 0)
                            lnline = Convert.ToInt32((loError.StackTrace.Substring(loError.StackTrace.IndexOf(
                                     ":line", 0) + 6)));
                    }
                    // The stored message combines the exception text, this method's name and the
                    // extracted line number.
                    loLdcommon.gcErrormessage = "Error : " + loError.Message + Environment.NewLine
                                              + "Function : " + MethodBase.GetCurrentMethod().Name
                                              + " in Line number :" + lnline;

                    // lcQuery holds whichever query was assigned last, which identifies the step
                    // that was running when the error occurred.
                    loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, loError.StackTrace, loLdcommon.gcErrormessage,
                                  loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcQuery);
                    // Cleanup closes the connection and all three writers; writers that were never
                    // created are still null and are skipped. Files already created stay on disk,
                    // and the rows written so far are flushed into them.
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    if (loStrinputDeb != null)
                    {
                        loStrinputDeb.Close();
                    }

                    if (loStrinputCred != null)
                    {
                        loStrinputCred.Close();
                    }
                    if (loStrinputJournal != null)
                    {
                        loStrinputJournal.Close();
                    }
                    // Any exception, including a bad amount, a missing series row or a write
                    // error, returns null in place of a partial DataSet.
                    return null;
                }
                return loDataset;
        }
    }
}
