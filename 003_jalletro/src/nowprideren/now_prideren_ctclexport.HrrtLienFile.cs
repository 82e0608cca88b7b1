/*
 * Exports lien records for one segment type to a pipe-delimited text file and returns the rows it
 * read. getHrrtLienfile first checks the shared connection held by the ldclasslibrary object and
 * builds branch filter text from that object's branch settings. It then assembles a query string
 * whose quoted literals depend on the segment type and fills a DataTable through an Oracle data
 * adapter. Next it picks or creates the output folder, writes a header line and one line per row
 * with a nonzero LIENAMT, and records the file's counts, size and write time through
 * setUserImportFilesstat. Every failure path sets gcErrormessage on the shared object, closes the
 * connection and returns null, while the success path leaves the connection open.
 */
using System;
using System.IO;
using System.Data;
using Ldcommon;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
using System.Reflection;
using System.Diagnostics;
using System.Data.Common;
using System.Data.OleDb;


namespace nowprideren
{
    public partial class now_prideren_ctclexport
    {

        /// <summary>
        /// On success, returns the filled table and sets tcOutputfile to the full path written. On
        /// failure, returns null and leaves tcOutputfile null, except when the folder cannot be
        /// created, which sets it to an empty string. loLdcommon must already hold an open
        /// connection in gcConn. tcFilepath may be blank to use the temp folder, and tnIgnoresuffix
        /// equal to 1 drops SUFFIX from trading codes of SUBBRTYPE 1 rows.
        /// </summary>
        public DataTable getHrrtLienfile(Ldcommon.ldclasslibrary loLdcommon, DateTime tdTodaydate, DateTime tdFinancedate, string tcFilepath, out string tcOutputfile, string tcSegmenttype, int tnIgnoresuffix = 0)
        {
            // Sqlstr starts empty so the catch block can pass it to the error log even when the
            // failure happens before any query text is built.
            string Sqlstr = string.Empty, Outputfile = string.Empty, Branchquery, Branchfiltercond, srtvar;
            // The out parameter is set at once because C# requires it on every return path. The
            // writer starts null so the catch block can tell whether a file was opened.
            DataTable loDatatable = new DataTable(); tcOutputfile = null; StreamWriter swExportUpload = null;
             // Temp first receives the row count returned by Fill and is later reset and reused to
             // count written lines.
             long Temp = 0;
            // Holds the total rows fetched, including rows later skipped for a zero LIENAMT. It is
            // reported beside the written-line count in the status record.
            int lnNo_Of_CLTRS = 0;
            try
            {

                // Nothing in this method opens the connection, so a closed or broken connection
                // stops the export before any work is done.
                if (loLdcommon.gcConn.State != ConnectionState.Open) { loLdcommon.gcErrormessage = "Database connection error. Please connect Connection..."; return null; }
                if (Environment.Is64BitOperatingSystem)
                {
                    // On a 64-bit OS a 32-bit process is refused and the connection is closed. On
                    // a 32-bit OS this check is not reached at all.
                    if ((Environment.Is64BitProcess == false)) { loLdcommon.gcErrormessage = "Please enable this option in your database connection..."; if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); } return null; }
                }

                Branchquery = string.Empty;
                Branchfiltercond = string.Empty;

                // Branch filter text is built only when gcBranchid starts with "O" and is not
                // "OM000". Every other branch id leaves both filter strings empty.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "O")
                {
                    if ((loLdcommon.gcBranchid != "OM000"))
                    {
                        // gnSubho equal to 1 builds terms from the gaSubbranchho list. Otherwise a
                        // single BRANCHCODE term is built from gcBranchcode.
                        if ((loLdcommon.gnSubho == 1))
                        {
                            //   ---Subho branches
                            Int16 i = 1;
                            Branchquery = " AND (FIRMNUMBER = ";
                            // Each entry adds an OR BRANCHCODE term. When the following entry is
                            // blank, " )" is appended and the loop stops, so entries after the
                            // first blank are ignored. For example, entries A, B and "" give terms
                            // for A and B followed by the closing parenthesis.
                            for (i = 0; i <= loLdcommon.gaSubbranchho.Length - 1; i++)
                            {
                                Branchquery = Branchquery + " OR BRANCHCODE='" + loLdcommon.gaSubbranchho[i] + "'";
                                // The bound test keeps the look-ahead from indexing past the end
                                // of the array on the last entry.
                                if (((i + 1) <= loLdcommon.gaSubbranchho.Length - 1))
                                {
                                    if (loLdcommon.gaSubbranchho[i + 1].Trim() != string.Empty)
                                    {
                                        Branchquery = Branchquery + " ";
                                    }
                                    else
                                    {
                                        Branchquery = Branchquery + " )";
                                        break;
                                    }
                                }
                            }
                            //   ---
                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1)
                            {
                                //  ----subho srt users -----
                                i = 0;
                                // Reached only when at least one user-level filter flag equals 1.
                                // The column is taken from the first flag found set, in this
                                // order: family, subfamily, dealer, current dealer, team leader,
                                // introducer. In every other case, including when only
                                // gnRelationshipfilter is set, SUBBROKERCODE is used.
                                Branchfiltercond = Branchfiltercond + " AND (FIRMNUMBER = ";
                                // Uses the same look-ahead rule as the branch loop: the first
                                // blank entry in gaSubbranchcode closes the clause and ends the
                                // loop.
                                for (i = 0; i <= loLdcommon.gaSubbranchcode.Length - 1; i++)
                                {
                                    if (loLdcommon.gnFamilyfilter == 1)
                                    {
                                        Branchfiltercond = Branchfiltercond + " OR FAMILYCODE='" + loLdcommon.gaSubbranchcode[i] + "'";
                                    }
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                    {
                                        Branchfiltercond = Branchfiltercond + " OR SUBFAMILYCODE='" + loLdcommon.gaSubbranchcode[i] + "'";
                                    }
                                    else if (loLdcommon.gnDealerfilter == 1)
                                    {
                                        Branchfiltercond = Branchfiltercond + " OR DEALERCODE='" + loLdcommon.gaSubbranchcode[i] + "'";
                                    }
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        Branchfiltercond = Branchfiltercond + " OR CURDEALERCODE='" + loLdcommon.gaSubbranchcode[i] + "'";
                                    }
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                    {
                                        Branchfiltercond = Branchfiltercond + " OR TEAMLEADERCODE='" + loLdcommon.gaSubbranchcode[i] + "'";
                                    }
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                    {
                                        Branchfiltercond = Branchfiltercond + " OR INTRODUCERCODE='" + loLdcommon.gaSubbranchcode[i] + "'";
                                    }
                                    else
                                    {
                                        Branchfiltercond = Branchfiltercond + " OR SUBBROKERCODE='" + loLdcommon.gaSubbranchcode[i] + "'";
                                    }
                                    if (((i + 1) <= loLdcommon.gaSubbranchcode.Length - 1))
                                    {
                                        if (loLdcommon.gaSubbranchcode[i + 1].Trim() != string.Empty)
                                        {
                                            Branchfiltercond = Branchfiltercond + " ";
                                        }
                                        else
                                        {
                                            Branchfiltercond = Branchfiltercond + " )";
                                            break;
                                        }
                                    }
                                }
                                //  ---
                            }
                        }
                        else
                        {
                            //   -----Normal branches----------
                            Branchquery = " AND (FIRMNUMBER = OR BRANCHCODE='" + loLdcommon.gcBranchcode + "'";
                        }

                    }
                }

                // srtvar supplies the seventh field of every output line. "C" remains when the
                // segment type matches no case below.
                srtvar = "C";
                #region header
                // The segment type is trimmed before matching, so surrounding spaces do not change
                // the case taken. Each case appends comma-prefixed, single-quoted values to Sqlstr
                // in a fixed order, and that position order is what the query text carries.
                switch (tcSegmenttype.Trim())
                {

                    case "OMIAP_ELTALIO":
                        // Padded to 15 characters, but Trim removes the padding when the value is
                        // written, so output lines carry just "O".
                        srtvar = "O".PadRight(15, ' ');

                        Sqlstr = Sqlstr + ",'INITSYM'";
                        Sqlstr = Sqlstr + ",'OMSGMGR'";
                        Sqlstr = Sqlstr + ",'TESTPRD'";
                        Sqlstr = Sqlstr + ",'0'";
                        Sqlstr = Sqlstr + ",'HRTU'";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",'ACK'";
                        Sqlstr = Sqlstr + ",'MDDMMYY'";

                        // Dates are formatted as two-digit day, two-digit month and four-digit
                        // year, with no separators.
                        Sqlstr = Sqlstr + ",'" + tdFinancedate.ToString("ddMMyyyy") + "'";
                        Sqlstr = Sqlstr + ",'UAT'";
                        Sqlstr = Sqlstr + ",'U'";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",'0'";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",'OR'";
                        Sqlstr = Sqlstr + ",'USCI'";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        // In this case the firm number is followed by the financial year and then
                        // the finance date. The MSP/MSI case puts the finance date before the
                        // financial year.
                        Sqlstr = Sqlstr + ",'" + loLdcommon.gcFirmnumber + "'";
                        // The financial year is turned into text by string concatenation and
                        // wrapped in quotes like every other value.
                        Sqlstr = Sqlstr + ",'" + loLdcommon.gnFinancialyear + "'";
                        Sqlstr = Sqlstr + ",'" + tdFinancedate.ToString("ddMMyyyy") + "'";

                        Sqlstr = Sqlstr + ",'KR'";
                        Sqlstr = Sqlstr + ",'P1'";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",'0'";
                        Sqlstr = Sqlstr + ",'HRTU'";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",'ACK'";
                        Sqlstr = Sqlstr + ",'MDDMMYY'";

                        Sqlstr = Sqlstr + ",'" + tdFinancedate.ToString("ddMMyyyy") + "'";
                        Sqlstr = Sqlstr + ",'UAT'";
                        Sqlstr = Sqlstr + ",'U'";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",'0'";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",'OR'";
                        Sqlstr = Sqlstr + ",'USCI'";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",'" + loLdcommon.gcFirmnumber + "'";
                        // This date comes from tdTodaydate, whereas the earlier dates come from
                        // tdFinancedate.
                        Sqlstr = Sqlstr + ",'" + tdTodaydate.ToString("ddMMyyyy") + "'";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        // The firm number appears twice here, separated by two blank values.
                        Sqlstr = Sqlstr + ",'" + loLdcommon.gcFirmnumber + "'";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",'" + loLdcommon.gcFirmnumber + "'";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        break;
                    // MSP_ELTALIO and MSI_ELTALIO share one body. The places that test for MSI
                    // append the same value in both arms, so both segment types produce identical
                    // text here.
                    case "MSP_ELTALIO":
                    case "MSI_ELTALIO":
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",'OMSGMGR'";
                        Sqlstr = Sqlstr + ",'TESTPRD'";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        // Order in this case: firm number, then finance date, then financial year.
                        Sqlstr = Sqlstr + ",'" + loLdcommon.gcFirmnumber + "'";
                        Sqlstr = Sqlstr + ",'" + tdFinancedate.ToString("ddMMyyyy") + "'";
                        Sqlstr = Sqlstr + ",'" + loLdcommon.gnFinancialyear + "'";

                        Sqlstr = Sqlstr + ",'KR'";
                        Sqlstr = Sqlstr + ",'P1'";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        if (tcSegmenttype.Trim() == "MSI_ELTALIO")
                        {
                            Sqlstr = Sqlstr + ",' '";
                            // Both arms set srtvar to "M" padded to 15 characters, which is
                            // trimmed to "M" on output.
                            srtvar = "M".PadRight(15, ' ');
                        }
                        else
                        {
                            Sqlstr = Sqlstr + ",' '";
                            srtvar = "M".PadRight(15, ' ');
                        }

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",'" + loLdcommon.gcFirmnumber + "'";
                        // Firm number and today's date appear as a pair several times in this
                        // case, each time followed by a run of blank values.
                        Sqlstr = Sqlstr + ",'" + tdTodaydate.ToString("ddMMyyyy") + "'";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        if (tcSegmenttype.Trim() == "MSI_ELTALIO")
                        {
                            Sqlstr = Sqlstr + ",' '";
                        }
                        else
                        {
                            Sqlstr = Sqlstr + ",' '";
                        }

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",'" + loLdcommon.gcFirmnumber + "'";
                        Sqlstr = Sqlstr + ",'" + tdTodaydate.ToString("ddMMyyyy") + "'";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        if (tcSegmenttype.Trim() == "MSI_ELTALIO")
                        {
                            Sqlstr = Sqlstr + ",' '";
                        }
                        else
                        {
                            Sqlstr = Sqlstr + ",' '";
                        }

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",'" + loLdcommon.gcFirmnumber + "'";
                        Sqlstr = Sqlstr + ",'" + tdTodaydate.ToString("ddMMyyyy") + "'";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        if (tcSegmenttype.Trim() == "MSI_ELTALIO")
                        {
                            Sqlstr = Sqlstr + ",' '";
                        }
                        else
                        {
                            Sqlstr = Sqlstr + ",' '";
                        }

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",'" + loLdcommon.gcFirmnumber + "'";
                        Sqlstr = Sqlstr + ",'" + tdTodaydate.ToString("ddMMyyyy") + "'";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        if (tcSegmenttype.Trim() == "MSI_ELTALIO")
                        {
                            Sqlstr = Sqlstr + ",' '";
                        }
                        else
                        {
                            Sqlstr = Sqlstr + ",' '";
                        }

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",'" + loLdcommon.gcFirmnumber + "'";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        if (tcSegmenttype.Trim() == "MSI_ELTALIO")
                        {
                            Sqlstr = Sqlstr + ",' '";
                        }
                        else
                        {
                            Sqlstr = Sqlstr + ",' '";
                        }

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",'" + loLdcommon.gcFirmnumber + "'";
                        Sqlstr = Sqlstr + ",'" + tdTodaydate.ToString("ddMMyyyy") + "'";

                        if (tcSegmenttype.Trim() == "MSI_ELTALIO")
                        {
                            Sqlstr = Sqlstr + ",' '";
                        }
                        else
                        {
                            Sqlstr = Sqlstr + ",' '";
                        }

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";

                        // The segment type is embedded exactly as passed, untrimmed, unlike the
                        // trimmed value used by the switch test.
                        Sqlstr = Sqlstr + ",'" + tcSegmenttype + "'";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",' '";

                        Sqlstr = Sqlstr + ",'" + loLdcommon.gcFirmnumber + "'";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",'" + loLdcommon.gcFirmnumber + "'";

                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";
                        Sqlstr = Sqlstr + ",' '";

                        break;
                    // Any other segment type leaves Sqlstr empty and srtvar as "C".
                    default:
                        break;
                }
                #endregion header


                // The adapter is stored in moDataadapter on the shared object, replacing any
                // earlier one, and uses the connection that is already open.
                loLdcommon.moDataadapter = new OracleDataAdapter(Sqlstr, loLdcommon.gcConn);
                // Fill appends the rows to loDatatable and returns how many rows it added.
                Temp = loLdcommon.moDataadapter.Fill(loDatatable);

                // With no rows no file is written, and tcOutputfile stays null.
                if (loDatatable.Rows.Count == 0) { loLdcommon.gcErrormessage = "No Settlement Recods Found ..."; if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); } return null; }

                if ((tcFilepath.Trim() == ""))
                {
                    // A blank path falls back to the current user's temp folder.
                    Outputfile = System.IO.Path.GetTempPath();
                }
                else
                {
                    Outputfile = tcFilepath.Trim();
                }

                #region filepath
                // An existing folder is used as it is. Otherwise the code tries to create it, and
                // a failure is reported to the user as a folder that was not found.
                if (Directory.Exists(Outputfile.Trim()))
                {

                }
                else
                {
                    try
                    {
                        var di = Directory.CreateDirectory(Outputfile.Trim());
                    }
                    catch (Exception ex)
                    {
                        string loExceptionError = string.Empty;
                        // When "at " first occurs after position 0 of the stack trace, the text
                        // from six characters past that position is kept. For example, a first "at
                        // " at index 3 keeps everything from index 9 onward.
                        if (Regex.IsMatch(ex.StackTrace, "at "))
                        {
                            if (Regex.Match(ex.StackTrace, "at ").Index > 0)
                            {
                                loExceptionError = Convert.ToString(ex.StackTrace.Substring((ex.StackTrace.IndexOf("at ", 0) + 6)));
                            }
                        }
                        loLdcommon.gcErrormessage = "Folder (" + Outputfile.Trim() + ") not found. Pls check in your server...";
                        // The log entry records the method name, full stack trace, user message,
                        // firm number and the query text built so far.
                        loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "", Sqlstr);
                        if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                        // Unlike the other failure paths, this one sets tcOutputfile to an empty
                        // string instead of leaving it null.
                        tcOutputfile = "";
                        return null;
                    }
                }
                #endregion filepath

                // The name drops "_ELTALIO" from the segment type and stamps the current system
                // date, not tdTodaydate. For example, "MSI_ELTALIO" gives ELTALIO_CLTSMSI, then
                // the yyyyMMdd stamp, then ".TXT". A second run on the same day therefore reuses
                // the same name.
                string lcFilename = "ELTALIO_CLTS" + tcSegmenttype.Replace("_ELTALIO", "").Trim() + DateTime.Now.ToString("yyyyMMdd") + ".TXT";

                // Folder and file name are joined with a backslash separator.
                Outputfile = Outputfile.Trim() + @"\" + lcFilename;
                // Captured before the loop so the status record gets the fetched count even though
                // some rows are skipped.
                lnNo_Of_CLTRS = loDatatable.Rows.Count;
                Temp = 0;
                // This StreamWriter constructor creates the file or overwrites an existing one,
                // writing UTF-8 text.
                swExportUpload = new StreamWriter(Outputfile);
                swExportUpload.WriteLine("Unique Client Code|Client Category 1|Client Category 2|Dematerialized_account_no|Trading_Account_code|Email_Id|E_Signing_Flag");

                long lnRecord = 0, lnTemp;
                // Rows are visited in the order the query returned them. The long counter is cast
                // back to int for row indexing.
                for (lnTemp = 0; lnTemp <= loDatatable.Rows.Count - 1; lnTemp++)
                {
                    if (Convert.ToDouble(loDatatable.Rows[(int)(lnTemp)]["LIENAMT"]) != 0)
                    {
                        Temp = Temp + 1;
                        string lpTradingcode = string.Empty;

                        // For SUBBRTYPE 1 the trading code is the trimmed CLTCODE plus SUFFIX,
                        // unless tnIgnoresuffix is 1. For example, CLTCODE "A100 " with SUFFIX "X"
                        // gives "A100X", or "A100" when the suffix is ignored. Other types use
                        // CLTCODE alone, trimmed when written. A DBNull SUBBRTYPE makes
                        // Convert.ToInt16 throw.
                        if (Convert.ToInt16(loDatatable.Rows[(int)(lnTemp)]["SUBBRTYPE"]) == 1)
                        {
                            lpTradingcode = Convert.ToString(loDatatable.Rows[(int)(lnTemp)]["CLTCODE"]).Trim() + (tnIgnoresuffix == 1 ? "" : Convert.ToString(loDatatable.Rows[(int)(lnTemp)]["SUFFIX"]));
                        }
                        else
                        {
                            lpTradingcode = Convert.ToString(loDatatable.Rows[(int)(lnTemp)]["CLTCODE"]);
                        }

                        // Writes ten pipe-separated fields, starting with the literal NA. The
                        // amount is rounded to two places and grouped, so 1234.567 becomes
                        // 1,234.57 and 0.5 becomes 0.50, with separators from the current culture.
                        // SAHAM, REFNO and DPACNO are trimmed, while ISIN, EMAILID and ESIGNFLAG
                        // are written as stored. Null text columns become empty fields.
                        swExportUpload.WriteLine(
                        "NA|" +
                        lpTradingcode.Trim() + "|" +
                        string.Format("{0:#,###0.00}", Math.Round(Convert.ToDouble(loDatatable.Rows[(int)(lnTemp)]["LIENAMT"]), 2)) + "|" +
                        Convert.ToString(loDatatable.Rows[(int)(lnTemp)]["ISIN"]) + "|" +
                        Convert.ToString(loDatatable.Rows[(int)(lnTemp)]["SAHAM"]).Trim() + "|" +
                        Convert.ToString(loDatatable.Rows[(int)(lnTemp)]["REFNO"]).Trim() + "|" +
                        srtvar.Trim() + "|" +
                        Convert.ToString(loDatatable.Rows[(int)(lnTemp)]["DPACNO"]).Trim() + "|" +
                        Convert.ToString(loDatatable.Rows[(int)(lnTemp)]["EMAILID"]) + "|" +
                        Convert.ToString(loDatatable.Rows[(int)(lnTemp)]["ESIGNFLAG"])
                     );

                        // lnRecord counts only the lines actually written, so it can be lower than
                        // lnNo_Of_CLTRS.
                        lnRecord = lnRecord + 1;
                    }
                }



                // Closing flushes the buffered text, so the length and write time read next
                // describe the finished file.
                if (swExportUpload != null) { swExportUpload.Close(); }

                // Records a LIEN import entry with the fetched row count, the written line count,
                // the file size in bytes and the file's last write time.
                string setUserImportFilesRetStat = loLdcommon.setUserImportFilesstat(tdTodaydate, "LIEN", Outputfile, "0", "0", 0, lnNo_Of_CLTRS, lnRecord, (new FileInfo(Outputfile).Length), System.IO.File.GetLastWriteTime(Outputfile));
                tcOutputfile = Outputfile;
                // The returned table holds every fetched row, including those skipped for a zero
                // LIENAMT.
                return loDatatable;

            }
            catch (Exception rpError)
            {
                string loExceptionError = string.Empty;
                if (Regex.IsMatch(rpError.StackTrace, "at "))
                {
                    if (Regex.Match(rpError.StackTrace, "at ").Index > 0)
                    {
                        loExceptionError = Convert.ToString(rpError.StackTrace.Substring((rpError.StackTrace.IndexOf("at ", 0) + 6)));
                    }
                }
                // The user message combines the exception text, this method's name and the stack
                // fragment extracted above.
                loLdcommon.gcErrormessage = "Msg:" + rpError.Message + System.Environment.NewLine + "Function:" + MethodBase.GetCurrentMethod().Name + " at " + loExceptionError.Trim();
                // The query text is logged with the error, so a failure while filling the table
                // can be matched to the literals built for that segment type.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, rpError.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "", Sqlstr);
                // Releases the file handle if writing had started. Any partly written file is left
                // on disk.
                if (swExportUpload != null) { swExportUpload.Close(); }
                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                // tcOutputfile is still null here, because it is assigned only on the success
                // path.
                return null;
            }
        }
    }




}
