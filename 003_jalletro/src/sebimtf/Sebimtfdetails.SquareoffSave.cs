/*
 * Turns square-off rows read from an XML file into a comma-separated text file and hands that file
 * to CopyFiletoServer. The outcome of the copy decides whether a transaction on the shared
 * connection is committed or rolled back. The connection in loLdcommon.gcConn must already be open
 * on entry, and every exit past the first check closes it. Failures return null and report through
 * loLdcommon.gcErrormessage, sometimes with an empty message. Success returns the table that was
 * loaded from the XML.
 */
using System;
using System.Diagnostics;
using System.Data;
using System.IO;
using Oracle.ManagedDataAccess.Client;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Ldcommon;
using System.Text.RegularExpressions;
using System.Net.Configuration;

namespace sebimtf
{
    public partial class Sebimtfdetails
    {

        /// <summary>
        /// Returns the DataTable read from tcSebimtfxmlfile, or null on any rejected input, failed
        /// copy or caught exception, so callers must check for null before using the rows.
        /// </summary>
        public System.Data.DataTable SebimtfSquareoffsave(Ldcommon.ldclasslibrary loLdcommon, string tcSebimtfxmlfile, string tcExchangecode, string tcBooktypecode, string tcFilepath, string tcExchangeOperation, string tcBooktype, string tcProducttype, DateTime tdTransactiondate, int tnSettlement, int tnProductcode, string tcSqExchangecode, string tcSqExchangeOperation)
        {
            // Stays empty and is passed as the parameter text to WriteToErrorLog in the catch
            // block.
            string lcInParameter = string.Empty;
            System.Data.DataTable dt = new System.Data.DataTable();
            // Declared outside the try so the catch block can close a writer that is still open.
            StreamWriter objWriter = null;
            // Stays null until BeginTransaction runs, which is why the catch block checks it for
            // null before rolling back.
            OracleTransaction objDtrans = null;
            string lctemppath;
            string lcFileName;
            string lcExchangeName;
            string lcSqExchangename;
            int lni;
            OracleCommand objCmd;
            string lcEntrytype;
            string lcdepositoryName;
            string lcoBvaev;
            string lcdematAccno;
            double lnquantity;
            string lcdaspquadum1;
            double lnquantity1;
            string lcdaspquadum2;
            Int16 lndum1;
            Int16 lndum2;
            Int16 lndum3;
            string lcOrderBookConversation;
            bool lbcopyfiles;
            int lnlinenumber;

            try
            {

                // The connection is not opened here, so a closed connection makes the method
                // return null at once without touching it.
                if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "";
                    return null;
                }
                else
                {
                    if (Environment.Is64BitOperatingSystem == true)//// 2018/02/27 code chnages for 64 bit
                    {
                        // A 32-bit process on a 64-bit OS is rejected, and the connection is
                        // closed first.
                        if (Environment.Is64BitProcess == false)
                        {
                            loLdcommon.gcErrormessage = "";
                            if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }
                            return null;
                        }
                    }
                }

                // A product code of zero is rejected before any file work starts.
                if (tnProductcode == 0)
                {
                    loLdcommon.gcErrormessage = "";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // Only product type "D", after trimming, is accepted.
                if (tcProducttype.Trim() != "D")
                {
                    loLdcommon.gcErrormessage = "";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // The comparison is exact and untrimmed, so only "F" passes; "F " with a trailing
                // space is rejected.
                if (tcBooktypecode != "F")
                {
                    loLdcommon.gcErrormessage = "";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                if (File.Exists(tcSebimtfxmlfile) == false)
                {
                    loLdcommon.gcErrormessage = "" + tcSebimtfxmlfile + "";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // Source and destination exchanges must differ. A null tcSqExchangecode throws
                // here and is handled by the catch block.
                if (tcExchangecode.Trim() == tcSqExchangecode.Trim())
                {
                    loLdcommon.gcErrormessage = "Error in Exchange For Buy Exchange " + tcExchangecode.Trim() + " and Sell Exchange " + tcSqExchangecode.Trim() + " is same, should be different";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                //// Reading xml file and loading xml file data into dataset

                dt.ReadXml(tcSebimtfxmlfile);
                // An XML file that yields no rows is treated as a failure rather than producing a
                // file containing only the EOF line.
                if (dt.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }


                //// temp path pointed to data path

                lctemppath = string.Empty;
                // The directory is created before the empty check, so the call gets tcFilepath
                // even when it is blank.
                loLdcommon.Createdirectory(tcFilepath);
                if (tcFilepath.Trim() == "")
                {
                    lctemppath = System.IO.Path.GetTempPath();
                }
                else
                {
                    lctemppath = tcFilepath.Trim();
                }

                //// Creating temperary filename in tempdir

                lcFileName = string.Empty;
                // A blank tcFilepath falls back to the system temp path. The result looks like
                // <dir>\DMAT_<random 8.3 name>.TXT, so the name carries two dots.
                lcFileName = lctemppath + "\\DMAT" + "_" + System.IO.Path.GetRandomFileName() + ".TXT";
                try
                {
                    // A failed delete only sets a warning, and processing continues.
                    if (System.IO.File.Exists(lcFileName) == true)
                        System.IO.File.Delete(lcFileName);
                }
                catch (Exception)
                {
                    loLdcommon.gcWarningmessage = "Unable to delete Physical Temp File " + lcFileName + "";
                }
                //// End Creating temperary filename in tempdir

                lcExchangeName = loLdcommon.getStockexchangecode(tcExchangeOperation);
                lcSqExchangename = loLdcommon.getStockexchangecode(tcSqExchangeOperation);

                objWriter = new System.IO.StreamWriter(lcFileName);

                ////  Purchased quantity

                objCmd = loLdcommon.gcConn.CreateCommand();
                objCmd.CommandType = CommandType.Text;
                // The transaction is opened before any line is written and is settled only after
                // the copy result is known.
                objDtrans = loLdcommon.gcConn.BeginTransaction();
                objCmd.Transaction = objDtrans;

                // Each row can produce up to two lines: one for the source exchange and one for
                // the destination exchange. Both require a non-zero tnbuyqty.
                for (lni = 0; lni <= dt.Rows.Count - 1; lni++)
                {

                    //// Source Exchange
                    if (Convert.ToDouble(dt.Rows[lni]["tnbuyqty"]) != 0)
                    {

                        // A zero Squareoffsource writes nothing for this row on the source side.
                        if (Convert.ToDouble(dt.Rows[lni]["Squareoffsource"]) != 0)
                        {
                            //// START Entry Type...
                            lcEntrytype = tcBooktypecode.Trim() == "F" ? "NWB" : "DWB";


                            //// Source Exchange
                            lcdepositoryName = "";


                            // These placeholders fill fixed positions so every line has the same
                            // column count.
                            lcoBvaev = "";

                            lcdematAccno = "";

                            lnquantity = 0;
                            lcdaspquadum1 = "";
                            lnquantity1 = 0;
                            lcdaspquadum2 = "";
                            lndum1 = 0;
                            lndum2 = 0;
                            lndum3 = 0;

                            lcOrderBookConversation = "";

                            // The sign of Squareoffsource sets two marker fields, and its absolute
                            // value is written as the quantity. For -25, the seventh and ninth
                            // fields are both "S" and the quantity field is 25. For 40, both
                            // markers are empty and the quantity is 40. Zero-padded fields of 20
                            // and 16 characters follow the ISIN, and the transaction date is
                            // written twice as dd/MM/yyyy. Each line ends with ",N".
                            objWriter.WriteLine(lcEntrytype + "," + tcExchangecode + "," + tcBooktypecode + "," + tnSettlement + "," +
     Convert.ToString(dt.Rows[lni]["mcdpid"]).Trim() + "," + lcExchangeName.Trim() + "," + (Convert.ToDouble(dt.Rows[lni]["Squareoffsource"]) < 0 ? "S" : "") + "," + Convert.ToString(dt.Rows[lni]["sstts_isin"]) + "," + (Convert.ToDouble(dt.Rows[lni]["Squareoffsource"]) > 0 ? "" : "S") + "," +
     "".PadLeft(20, '0') + "," + "".PadLeft(16, '0') + ",," + lcdepositoryName + "," + lcoBvaev + "," + Convert.ToString(Math.Abs(Convert.ToDouble(dt.Rows[lni]["Squareoffsource"]))) + "," + lcdematAccno + "," + lnquantity + "," + lcdaspquadum1 + "," + Convert.ToString(dt.Rows[lni]["id_prf"]) + "," + lnquantity1 + "," + Convert.ToString(tnProductcode) + "," + lcdaspquadum2 + "," + lndum1 + "," + lndum2 + "," + tdTransactiondate.ToString("dd/MM/yyyy") + "," + lndum3 + "," + lcOrderBookConversation + "," + tdTransactiondate.ToString("dd/MM/yyyy") + ",N");
                        }
                    }


                    //// Destination Exchange

                    if (Convert.ToDouble(dt.Rows[lni]["tnbuyqty"]) != 0)
                    {

                        // An empty tcSqExchangecode skips destination lines entirely, even when
                        // Squareoffdest is non-zero.
                        if (Convert.ToDouble(dt.Rows[lni]["Squareoffdest"]) != 0 && !string.IsNullOrEmpty(tcSqExchangecode))
                        {
                            lcEntrytype = tcBooktypecode.Trim() == "F" ? "NWB" : "DWB";


                            //// Destination Exchange
                            lcdepositoryName = "";


                            lcoBvaev = "";

                            lcdematAccno = "";

                            lnquantity = 0;
                            lcdaspquadum1 = "";
                            lnquantity1 = 0;
                            lcdaspquadum2 = "";
                            lndum1 = 0;
                            lndum2 = 0;
                            lndum3 = 0;

                            lcOrderBookConversation = "";

                            // Same layout as the source line, but it uses tcSqExchangecode,
                            // lcSqExchangename and the sign and magnitude of Squareoffdest. For
                            // example, Squareoffdest = 10 writes empty markers and quantity 10.
                            objWriter.WriteLine(lcEntrytype + "," + tcSqExchangecode + "," + tcBooktypecode + "," + tnSettlement + "," +
                Convert.ToString(dt.Rows[lni]["mcdpid"]).Trim() + "," + lcSqExchangename.Trim() + "," + (Convert.ToDouble(dt.Rows[lni]["Squareoffdest"]) < 0 ? "S" : "") + "," + Convert.ToString(dt.Rows[lni]["sstts_isin"]) + "," + (Convert.ToDouble(dt.Rows[lni]["Squareoffdest"]) > 0 ? "" : "S") + "," +
                "".PadLeft(20, '0') + "," + "".PadLeft(16, '0') + ",," + lcdepositoryName + "," + lcoBvaev + "," + Convert.ToString(Math.Abs(Convert.ToDouble(dt.Rows[lni]["Squareoffdest"]))) + "," + lcdematAccno + "," + lnquantity + "," + lcdaspquadum1 + "," + Convert.ToString(dt.Rows[lni]["id_prf"]) + "," + lnquantity1 + "," + Convert.ToString(tnProductcode) + "," + lcdaspquadum2 + "," + lndum1 + "," + lndum2 + "," + tdTransactiondate.ToString("dd/MM/yyyy") + "," + lndum3 + "," + lcOrderBookConversation + "," + tdTransactiondate.ToString("dd/MM/yyyy") + ",N");
                        }
                    }
                }


                // The EOF line marks the end of the file, and closing the writer flushes it before
                // the copy reads it.
                if (objWriter != null)
                {
                    objWriter.WriteLine("EOF");
                    objWriter.Close();
                }

                //// Calling CopyFiletoServer function

                lbcopyfiles = CopyFiletoServer(lcFileName, loLdcommon, tcExchangecode, tcBooktype, tcBooktypecode, tnSettlement);

                // If the copy fails, the transaction is rolled back and the connection is closed,
                // so nothing is committed for this file.
                if (lbcopyfiles == false)
                {
                    // A null Connection means the transaction has already completed, so it is
                    // rolled back only while still active.
                    if (objDtrans.Connection != null)
                    {
                        objDtrans.Rollback();
                    }
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                //// End Calling CopyFiletoServer function

                objDtrans.Commit();


                // The connection is closed after the commit.
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The returned table is the XML data as loaded, without the generated lines.
                return dt;

            }
            catch (Exception ex)
            {
                // The line number stays 0 when the stack trace holds no ":line N" text.
                lnlinenumber = 0;
                if (Regex.IsMatch(ex.StackTrace, @":line \d+"))
                {
                    if (Conversion.Val(Regex.Match(ex.StackTrace, @":line \d+").Index) > 0)
                    {
                        lnlinenumber = Convert.ToInt32(Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value);
                    }
                }
                // The message combines the exception text with the method name from reflection and
                // the extracted line number.
                loLdcommon.gcErrormessage = "Error :- " + ex.Message + System.Environment.NewLine + "frml name :- " + System.Reflection.MethodBase.GetCurrentMethod().Name + " line number " + lnlinenumber;
                // The transaction is rolled back only if it was started and has not yet completed.
                if (objDtrans != null && objDtrans.Connection != null)
                {
                    objDtrans.Rollback();
                }
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // The writer is closed here so that an exception thrown mid-loop does not leave
                // the temp file open.
                if (objWriter != null)
                {
                    objWriter.Close();

                }

                // The log entry records the method, the stack trace, the composed message, the
                // firm number, and the user id followed directly by the login IP address.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcInParameter);

                // Every caught exception ends in null, with the details left in gcErrormessage.
                return null;

            }
        }
    }
}
