/*
 * Exports the rows of an XML file into one or more delimited text files, one per row of an Oracle
 * query, and hands back the paths it wrote. The method first checks that loLdcommon's connection
 * is open and that a 64-bit OS runs a 64-bit process. It then loads the XML, fills the output
 * table from a query, reads setup parameters and queries the codes that pick each file's name and
 * header. SQL text, column names, date formats and separators all come from
 * loLdcommon.getsyserrmsg. Failures set loLdcommon.gcErrormessage and return null.
 */
using System;
using System.IO;
using System.Data;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
///////////////////////////////////////////////////////////////////////////////////////////////////////
namespace jalletro
///////////////////////////////////////////////////////////////////////////////////////////////////////
{
    public partial class Sebienreport
    ///////////////////////////////////////////////////////////////////////////////////////////////////////
    {
        /// <summary>
        /// Returns a stored success message once every file is written, or null after setting
        /// gcErrormessage; tblFilename stays null if the method stops before the output table is
        /// created.
        /// </summary>
        public string ExportCashequivalent(Ldcommon.ldclasslibrary loLdcommon, string tcFilepath, string tcXmlfilename, System.DateTime tdTransactiondate, out DataTable tblFilename)
        {
            string lcReturnresult, lcFilepath, lcWhereclause, lcTargetfilename;
            DataTable lcXmlresultset = new DataTable();
            DataTable lcResultset, lcReportparameter;
            int i, j;
            System.IO.StreamWriter file = null;
            int lcCurrentline;

            DataRow loRow;

            tblFilename = null;


            try
            {
                lcReturnresult = string.Empty;

                // Check the connection
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    // Only this check leaves the connection as it is; every later failure closes
                    // it before returning.
                    loLdcommon.gcErrormessage = loLdcommon.getsyserrmsg(1);
                    return (null);
                }

                // Check operating system is 64 Bit 
                if (Environment.Is64BitOperatingSystem)
                {
                    // If the process is not 64 bit, break out
                    if (Environment.Is64BitProcess == false)
                    {
                        // A 32-bit process on a 64-bit OS is rejected before any file or database
                        // work.
                        loLdcommon.gcErrormessage = loLdcommon.getsyserrmsg(205);
                        if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                        return (null);
                    }
                }

                // Check whether the file is available
                if (System.IO.File.Exists(tcXmlfilename) == false)
                {
                    loLdcommon.gcErrormessage = loLdcommon.getsyserrmsg(14488804) + tcXmlfilename.Trim() + loLdcommon.getsyserrmsg(443218);
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return (null);
                }

                // Read Xml file
                lcXmlresultset.ReadXml(tcXmlfilename);

                // Determine Target path

                if (tcFilepath.Trim() == string.Empty)
                {
                    // Use temporary folder
                    lcFilepath = System.IO.Path.GetTempPath();
                }
                else
                {
                    // Use specific folder
                    lcFilepath = tcFilepath.Trim();
                }

                tblFilename = new DataTable();

                // Select File detail
                lcWhereclause = loLdcommon.getsyserrmsg(443251);
                loLdcommon.moDataadapter = new OracleDataAdapter(lcWhereclause, loLdcommon.gcConn);
                // Filling from this query gives tblFilename the column that receives each
                // generated path; any rows the query returns stay ahead of those paths.
                loLdcommon.moDataadapter.Fill(tblFilename);


                // Retrieve reporting parameters
                lcReportparameter = loLdcommon.getsetupparameters(1, 5);

                // Operation was aborted due to previous failure
                if (loLdcommon.gcErrormessage.Substring(0, 2) != loLdcommon.getsyserrmsg(21467))
                {
                    // Reached when the first two characters of gcErrormessage, as left by
                    // getsetupparameters, differ from the stored value; a message under two
                    // characters makes Substring throw and goes to the catch instead.
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }


                lcResultset = new DataTable();

                // Select File detail
                lcWhereclause = String.Empty;
                lcWhereclause = loLdcommon.getsyserrmsg(2272593);
                lcWhereclause += loLdcommon.getsyserrmsg(21257);
                lcWhereclause += loLdcommon.getsyserrmsg(1446812);
                // Each single quote in the firm number is doubled so the value stays inside its
                // quoted SQL literal.
                lcWhereclause += loLdcommon.getsyserrmsg(14488867) + Convert.ToString((object)loLdcommon.gcFirmnumber).Replace("'", "''") + loLdcommon.getsyserrmsg(8864);
                lcWhereclause += loLdcommon.getsyserrmsg(14488934);
                loLdcommon.moDataadapter = new OracleDataAdapter(lcWhereclause, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(lcResultset);

                // Loop for each row of data
                for (i = 0; i <= lcResultset.Rows.Count - 1; i++)
                {
                    // Reset for each row, so a code matching no case leaves an empty name;
                    // StreamWriter throws on an empty path, and the catch then ends the whole
                    // export.
                    lcTargetfilename = string.Empty;
                    // Codes 1 and 3 build the same pattern, but the trimmed code is part of the
                    // name, so the same date still gives two distinct files.
                    switch (Convert.ToString(lcResultset.Rows[i][loLdcommon.getsyserrmsg(21604)]).Trim())
                    {
                        case "1":
                            // Folder, stored prefix, the first setup-parameter row's value, the
                            // date in a stored format, the code, then a stored suffix; a custom
                            // tcFilepath is joined with no separator added, and an empty parameter
                            // table throws on Rows[0].
                            lcTargetfilename = lcFilepath + loLdcommon.getsyserrmsg(613423)
                                + Convert.ToString(lcReportparameter.Rows[0][loLdcommon.getsyserrmsg(2738200)]).Trim()
                                + loLdcommon.getsyserrmsg(14489043)
                                + tdTransactiondate.ToString(loLdcommon.getsyserrmsg(568801)) + loLdcommon.getsyserrmsg(588692)
                                + Convert.ToString(lcResultset.Rows[i][loLdcommon.getsyserrmsg(21604)]).Trim()
                                + loLdcommon.getsyserrmsg(8130655);
                                break;
                        case "3":
                              lcTargetfilename = lcFilepath + loLdcommon.getsyserrmsg(613423)
                                + Convert.ToString(lcReportparameter.Rows[0][loLdcommon.getsyserrmsg(2738200)]).Trim()
                                + loLdcommon.getsyserrmsg(14489043)
                                + tdTransactiondate.ToString(loLdcommon.getsyserrmsg(568801)) + loLdcommon.getsyserrmsg(588692)
                                + Convert.ToString(lcResultset.Rows[i][loLdcommon.getsyserrmsg(21604)]).Trim()
                                + loLdcommon.getsyserrmsg(8130655);
                                break;
                        case "4":
                               // Code 4 leaves out both the setup parameter and the code, so two
                               // code-4 rows on one date map to one path, and the second
                               // StreamWriter overwrites the first file.
                               lcTargetfilename = lcFilepath + loLdcommon.getsyserrmsg(14489052)
                                + tdTransactiondate.ToString(loLdcommon.getsyserrmsg(5905102))
                                + loLdcommon.getsyserrmsg(9413699);
                                break;
                        default:
                            break;
                    }


                    // Add Record to the re-combine
                    loRow = tblFilename.NewRow();
                    // The path is recorded before the file is opened, so a path whose open fails
                    // still appears in tblFilename.
                    loRow[loLdcommon.getsyserrmsg(443436)] = lcTargetfilename;
                    tblFilename.Rows.Add(loRow);

                    // Initiare file
                    file = new System.IO.StreamWriter(lcTargetfilename);

                    // Column header
                    switch (Convert.ToString(lcResultset.Rows[i][loLdcommon.getsyserrmsg(21604)]).Trim())
                    {
                        // Codes 1 and 3 share a header line and code 4 has its own; any other code
                        // has already failed at the StreamWriter.
                        case "1":
                            file.WriteLine(loLdcommon.getsyserrmsg(14489065));
                            break;
                        case "3":
                            file.WriteLine(loLdcommon.getsyserrmsg(14489065));
                            break;
                        case "4":
                            file.WriteLine(loLdcommon.getsyserrmsg(14489593));
                            break;
                    }


                    //Put Data into File
                    for (j = 0; j <= lcXmlresultset.Rows.Count - 1; j++)
                    {
                        // Every file gets the same XML rows, each as one line of thirteen columns
                        // joined by one stored separator; some values are trimmed and some are
                        // written as read, and a missing column makes the indexer throw.
                        file.WriteLine(
                            Convert.ToString(lcXmlresultset.Rows[j][loLdcommon.getsyserrmsg(2279621)]).Trim()
                            + loLdcommon.getsyserrmsg(371)
                            + Convert.ToString(lcXmlresultset.Rows[j][loLdcommon.getsyserrmsg(14490109)])
                            + loLdcommon.getsyserrmsg(371)
                            + Convert.ToString(lcXmlresultset.Rows[j][loLdcommon.getsyserrmsg(318814)]).Trim()
                            + loLdcommon.getsyserrmsg(371)
                            + Convert.ToString(lcXmlresultset.Rows[j][loLdcommon.getsyserrmsg(14490138)]).Trim()
                            + loLdcommon.getsyserrmsg(371)
                            + Convert.ToString(lcXmlresultset.Rows[j][loLdcommon.getsyserrmsg(569815)]).Trim()
                            + loLdcommon.getsyserrmsg(371)
                            + Convert.ToString(lcXmlresultset.Rows[j][loLdcommon.getsyserrmsg(14490159)]).Trim()
                            + loLdcommon.getsyserrmsg(371)
                            + Convert.ToString(lcXmlresultset.Rows[j][loLdcommon.getsyserrmsg(14490172)])
                            + loLdcommon.getsyserrmsg(371)
                            + Convert.ToString(lcXmlresultset.Rows[j][loLdcommon.getsyserrmsg(14490195)])
                            + loLdcommon.getsyserrmsg(371)
                            + Convert.ToString(lcXmlresultset.Rows[j][loLdcommon.getsyserrmsg(14490222)])
                            + loLdcommon.getsyserrmsg(371)
                            + Convert.ToString(lcXmlresultset.Rows[j][loLdcommon.getsyserrmsg(14490235)])
                            + loLdcommon.getsyserrmsg(371)
                            + Convert.ToString(lcXmlresultset.Rows[j][loLdcommon.getsyserrmsg(14490244)])
                            + loLdcommon.getsyserrmsg(371)
                            + Convert.ToString(lcXmlresultset.Rows[j][loLdcommon.getsyserrmsg(14490255)])
                            + loLdcommon.getsyserrmsg(371)
                            + Convert.ToString(lcXmlresultset.Rows[j][loLdcommon.getsyserrmsg(14490266)])
                        );

                    }

                    // Closing flushes the buffered lines before the next row reuses the variable.
                    if (file != null) { file.Close(); }

                }

                // Set only after all the files are written; the final return passes it back.
                lcReturnresult = loLdcommon.getsyserrmsg(23245);

            }
            catch (Exception e)
            {
                // Current line of code
                lcCurrentline = 0;
                // lcCurrentline stays 0 unless the stored pattern appears in the stack trace past
                // its first character.
                if (Regex.IsMatch(e.StackTrace, loLdcommon.getsyserrmsg(23252)))
                {
                    if (Regex.Match(e.StackTrace, loLdcommon.getsyserrmsg(23252)).Index > 0)
                    {
                        // Skips six characters past the first occurrence of a second stored marker
                        // and reads the leading digits; if no digits follow, TryParse leaves the
                        // line number at 0.
                        int.TryParse(Regex.Match(e.StackTrace.Substring(e.StackTrace.IndexOf(loLdcommon.getsyserrmsg(23263), 0) + 6), "^\\d+").Value, out lcCurrentline);
                    }
                }

                // The exception text, this method's name and the recovered line number are joined
                // here, then logged together with the raw stack trace, firm number and user id.
                loLdcommon.gcErrormessage = loLdcommon.getsyserrmsg(23276) + e.Message + Environment.NewLine + loLdcommon.getsyserrmsg(23323) +
                                System.Reflection.MethodBase.GetCurrentMethod().Name + loLdcommon.getsyserrmsg(218294)
                                + lcCurrentline;
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, e.StackTrace, loLdcommon.gcErrormessage,
                                                    loLdcommon.gcFirmnumber, loLdcommon.gcUserid, "");

                // Close the connection if it is still open
                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                // Exceptions from ReadXml, the queries, the column lookups or the file writes all
                // end here, and tblFilename keeps whatever rows it already held.
                return (null);
            }









            return (lcReturnresult);
        }

    }


}
