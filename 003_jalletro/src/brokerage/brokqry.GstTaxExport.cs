/*
 * Builds two pipe-delimited text exports from XML snapshots and returns the last snapshot loaded.
 * The method first checks that the shared connection is open and that a 64-bit OS is not running a
 * 32-bit process. It then reads sale invoices and journal vouchers into one dated sale file, and
 * B2C rows into a dated summary file. Each file's path is passed back through the out parameters.
 * On every exit after the first check, the connection on loLdcommon is closed, and errors are
 * reported through its gcErrormessage rather than thrown.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Ldcommon;
using System.IO;
using Microsoft.VisualBasic.CompilerServices;
using System.Data.OleDb;

namespace brokerage
{
    public partial class brokqry
    {

        /// <summary>
        /// Returns the B2C DataTable on success and null on any failure. Out paths stay empty
        /// unless their file was fully written and closed.
        /// </summary>
        public DataTable Gsttaxexport(ldclasslibrary loLdcommon, string tcXmlfile, out string tcOutputfile, string tcFilepath, int tnAngleselection, string tcJvXmlfile, string tcB2cxmlfile, out string tcB2coutputfile)
        {
            tcOutputfile = string.Empty;
            tcB2coutputfile = string.Empty;
            string lcOutFilepath;
            bool lnResult;
            DataTable laData;
            StreamWriter loFile = null;
            string lcTableClassglobalfile;
            int lnI;
            DateTime lddate;
            double ln_invValue = 0;
            int lnI2;
            DateTime lddate2;
            int lnStackline;
           
            try
            {
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Not connected to database.";
                    return null;
                }

                // On a 64-bit OS only a 64-bit process may continue, so a 32-bit process stops
                // here.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = "32 bit Process is not allowed to 64 bit Windows Operating System";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }

                if (!File.Exists(tcXmlfile))
                {
                    loLdcommon.gcErrormessage = "Xml File Not found in the path : " + tcXmlfile + " Please contact Support Team";

                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }

                // An empty or blank path falls back to the user's temp folder. A null path throws
                // and ends up in the catch block.
                if (tcFilepath.Trim() == "")
                {
                    lcOutFilepath = System.IO.Path.GetTempPath();
                }
                else
                {
                    lcOutFilepath = tcFilepath.Trim();
                }

                lnResult = loLdcommon.Createdirectory(lcOutFilepath);

                // No message is set here when Createdirectory returns false; the method only
                // closes the connection and returns null.
                if (lnResult == false)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }


                laData = new DataTable();
                laData.ReadXml(tcXmlfile);

                loFile = null;
                // The name carries only the date, so a second run on the same day overwrites the
                // earlier file, because StreamWriter(string) truncates an existing file.
                lcTableClassglobalfile = lcOutFilepath + "\\" + "LS_OUT_SALE_" + DateTime.Now.ToString("yyyyMMdd") + ".txt";

                loFile = new StreamWriter(lcTableClassglobalfile);
                loFile.WriteLine("bill_no|bill_date|invoice_amount|invoice_no|invoice_value|bill_type");
                
                // An empty table writes only the header line. invdate is converted before the
                // invno check, so even rows that are skipped need a parseable date.
                for (lnI = 0; lnI <= laData.Rows.Count-1; lnI++)
                {
                    lddate = Convert.ToDateTime(laData.Rows[lnI]["invdate"]);
                    if(!string.IsNullOrEmpty(Convert.ToString(laData.Rows[lnI]["invno"])))
                   {
                    // Reset for each row so that a row whose three value columns are all zero
                    // writes 0 and not the previous row's value.
                    ln_invValue = 0;
                    if (Convert.ToDouble(laData.Rows[lnI]["invvalue"]) != 0 )
                    {
                        ln_invValue = Convert.ToDouble(laData.Rows[lnI]["invvalue"]);
                    }
                    else if (Convert.ToDouble(laData.Rows[lnI]["basicValue"]) != 0 )
                    {
                        ln_invValue = Convert.ToDouble(laData.Rows[lnI]["basicValue"]) + Convert.ToDouble(laData.Rows[lnI]["assessablevalue"]);
                    }
                    else if (Convert.ToDouble(laData.Rows[lnI]["grossvalue"]) != 0 )
                    {
                        ln_invValue = Convert.ToDouble(laData.Rows[lnI]["grossvalue"]) + Convert.ToDouble(laData.Rows[lnI]["assessablevalue"]);
                    }


                    loFile.WriteLine(Convert.ToString(laData.Rows[lnI]["invno"]).Trim() + "|" + Convert.ToString(laData.Rows[lnI]["gstin"]).Trim() + "|" + lddate.ToString("yyyy-MM-dd") +"|"+ Convert.ToString(Convert.ToDouble(laData.Rows[lnI]["itemvalue"])
                        + Convert.ToDouble(laData.Rows[lnI]["detothchargeval"]) + Convert.ToDouble(laData.Rows[lnI]["cenvalue"]) + Convert.ToDouble(laData.Rows[lnI]["statevalue"]) + Convert.ToDouble(laData.Rows[lnI]["ugstvalue"])
                        + Convert.ToDouble(laData.Rows[lnI]["igstvalue"]) + Convert.ToDouble(laData.Rows[lnI]["cessvalue"])) + "|" + Convert.ToString(laData.Rows[lnI]["vouno"]).Trim()
                        + "|" + ln_invValue + "|" + Convert.ToString(Convert.ToDouble(laData.Rows[lnI]["itemvalue"])
                        + Convert.ToDouble(laData.Rows[lnI]["detothchargeval"]) + Convert.ToDouble(laData.Rows[lnI]["othervalue"])) + "|");

                   }
                }


                // Journal rows are appended to the same open sale file after the invoice rows.
                laData = new DataTable();
                laData.ReadXml(tcJvXmlfile);

                for (lnI2 = 0; lnI2 <= laData.Rows.Count-1; lnI2++)
                {
                    lddate2 = Convert.ToDateTime(laData.Rows[lnI2]["voudate"]);
                    
                    if (!string.IsNullOrEmpty(Convert.ToString(laData.Rows[lnI2]["refinvno"])))
                    {
                        // curqtybelow1231 appears twice, once with the four tax columns added and
                        // once with them subtracted. For example, 1180 with cgst 90 and sgst 90
                        // writes 1360 and then 1000.
                        loFile.WriteLine(Convert.ToString(laData.Rows[lnI2]["refinvno"]).Trim() + "|" + Convert.ToString(laData.Rows[lnI2]["partygstin"]).Trim() + "|" + lddate2.ToString("yyyy-MM-dd") +"|"+ Convert.ToString(Convert.ToDouble(laData.Rows[lnI2]["curqtybelow1231"]) 
                            + Convert.ToDouble(laData.Rows[lnI2]["totcgstamt"]) + Convert.ToDouble(laData.Rows[lnI2]["totsgstamt"])
                            + Convert.ToDouble(laData.Rows[lnI2]["totigstamt"]) + Convert.ToDouble(laData.Rows[lnI2]["totcessamt"])) + "|" + Convert.ToString(laData.Rows[lnI2]["vouno"]).Trim() + "|" + Convert.ToString(Convert.ToString(Convert.ToDouble(laData.Rows[lnI2]["curqtybelow1231"])
                            - (Convert.ToDouble(laData.Rows[lnI2]["totcgstamt"]) + Convert.ToDouble(laData.Rows[lnI2]["totsgstamt"])
                            + Convert.ToDouble(laData.Rows[lnI2]["totigstamt"]) + Convert.ToDouble(laData.Rows[lnI2]["totcessamt"])))) + "|");                        

                    }
                }

                // The sale file must be closed before the summary writer reuses loFile, or its
                // buffered lines are lost. On an exception the catch block closes it.
                if(loFile != null)
                    loFile.Close();

                // Assigned only after the close succeeds, so a failure in the sale phase leaves
                // this out value empty.
                tcOutputfile = lcTableClassglobalfile;

                laData = new DataTable();
                laData.ReadXml(tcB2cxmlfile);
                // From here lcOutFilepath holds the full summary file path, not the folder.
                lcOutFilepath = lcOutFilepath + "\\" + "GSTSummaryReport_" + DateTime.Now.ToString("yyyyMMdd") + ".txt";

                loFile = new StreamWriter(lcOutFilepath);
                loFile.WriteLine("Item.Category.Code|Taxable.Value|Integrated.Tax|Central.Tax|State.UT.Tax|Cess|State");

                for (lnStackline = 0; lnStackline <= laData.Rows.Count-1; lnStackline++)
                {
                    // Every row gets the fixed label "1 : 5% B2C", then vouno, then item plus
                    // other-charge plus othervalue, then four empty fields and the literal 24.
                    loFile.WriteLine("1 : 5% B2C|" + Convert.ToString(laData.Rows[lnStackline]["vouno"]).Trim() + "|" + Convert.ToString(Convert.ToDouble(laData.Rows[lnStackline]["itemvalue"])
                             + Convert.ToDouble(laData.Rows[lnStackline]["detothchargeval"]) + Convert.ToDouble(laData.Rows[lnStackline]["othervalue"])) + "|||||" + "24");
                }

                if(loFile != null)
                    loFile.Close();

                // Set only after the summary file is closed, so a B2C failure leaves this empty
                // while tcOutputfile may already be set.
                tcB2coutputfile = lcOutFilepath;

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The returned table is the B2C snapshot, because laData was last reloaded from
                // tcB2cxmlfile.
                return laData;

            }

            catch (Exception ex)
            {
                // Stays 0 when the stack trace has no line information, for example when there are
                // no debug symbols.
                lnStackline = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line \d+$"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line \d+$").Index > 0)
                    {
                        // Only the digits after the first ":line" marker are read, so later
                        // frames do not reach ToInt32.
                        lnStackline = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value);
                    }
                }

                // Builds a message from the exception text, this method's name and the parsed line
                // number.
                loLdcommon.gcErrormessage = "Alderia- Error: " + ex.Message + Environment.NewLine + "Error Source: " + System.Reflection.MethodInfo.GetCurrentMethod().Name + " Stackframe Line No: " + lnStackline;
                loLdcommon.WriteToErrorLog("performance", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "0", "0");

                // Closing here releases whichever writer was open when the exception occurred.
                if (loFile != null)
                    loFile.Close();

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // Callers must check for null and read gcErrormessage; out parameters keep
                // whatever was assigned before the failure.
                return null;
            }
        }

    }
}
