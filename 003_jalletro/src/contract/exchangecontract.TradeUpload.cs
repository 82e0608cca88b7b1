/*
 * Reads trade rows from an XML file, writes those with Entry_status 1 as comma-separated lines to
 * a randomly named .csv file, and passes that file to CopyFiletoServer. Each row takes one of two
 * layouts, chosen by tlClienttoclient. An Oracle transaction is started on the caller's shared
 * connection before the file is written. It is committed only when the copy succeeds and is rolled
 * back on copy failure or on an exception. After the initial open check, each return path closes
 * the shared connection if it is open, and failures are reported through gcErrormessage on the
 * library object.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess;
using Oracle.ManagedDataAccess.Client;

using System.IO;
using System.Reflection; // for get current method name
using Ldcommon;




namespace contract
{
    public partial class exchangecontract
    {

        /// <summary>
        /// Returns true only after CopyFiletoServer succeeds and the transaction commits. Every
        /// other path returns false, with gcErrormessage set except on the copy-failure path, where
        /// only CopyFiletoServer could have set it.
        /// </summary>
        public bool Tradeupload(ldclasslibrary loldclasslibrary, string tcExchangecode, string tcBooktypecode, int tnVallan, string tcTradesxmlfile, string tcOperation, DateTime tdTransactiondate, string tcFilepath
                                , string tcBooktype, int tnConvertqty, string tcMembercode,bool tlClienttoclient,string tcClearoperation)
        {

            // The table's columns are inferred by ReadXml from the file, so each column name read
            // below must exist there or the row access throws and lands in the generic catch.
            DataTable ldt = new DataTable();
            string lcMessage = string.Empty;
            // Both are declared outside the try so the catch blocks can roll back the transaction
            // and close the writer.
            StreamWriter loStream = null;
            OracleTransaction loOratran = null;
            try
            {
                // The caller must open the connection beforehand; this method never opens it but
                // closes it on most exits, so it has to be reopened before the next call.
                if (loldclasslibrary.gcConn.State != ConnectionState.Open)
                {
                    loldclasslibrary.gcErrormessage = LookupData.DBNOTOPEN;
                    return false;
                }


                if (Environment.Is64BitOperatingSystem)
                {
                    // A 32-bit process on a 64-bit OS is refused before any file or database work
                    // starts.
                    if (Environment.Is64BitProcess == false)
                    {
                        //Executing 64 bit services require installing 64 bit ocal_w path variable 
                        loldclasslibrary.gcErrormessage = LookupData.WEBAPP64BIT;
                         if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        { loldclasslibrary.gcConn.Close(); }
                        return false;
                    }
                }

                // A missing source file is reported with its trimmed path, and nothing has been
                // written yet.
                if (System.IO.File.Exists(tcTradesxmlfile) == false)
                {
                    loldclasslibrary.gcErrormessage = "Source Xml file not exist " + tcTradesxmlfile.Trim();
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    { loldclasslibrary.gcConn.Close(); }
                    return false;
                }

                // With no Entrycancel column, the two flag fields of each standard row are derived
                // from the sign of Trade_time instead.
                ldt.ReadXml(tcTradesxmlfile);
                //Tell whether Entrycancel column is  exists in given Xml file
                Boolean llEntrycancel = ldt.Columns.Contains("Entrycancel") ? true : false;

                string lcFilepath = string.Empty;
                // 13/12/2016  if directory not exists it will create
                bool llDircreate = loldclasslibrary.Createdirectory(tcFilepath);
               
                // end
                if (tcFilepath.Trim() == "")
                {
                    // A blank or whitespace-only tcFilepath falls back to the system temp
                    // directory.
                    lcFilepath = System.IO.Path.GetTempPath();
                }
                else
                {
                    lcFilepath = tcFilepath.Trim();
                }

                string lcFilenamewithpath = string.Empty;
                // The directory and a random name are joined with a backslash, and ".csv" is
                // appended after the random name's own extension.
                lcFilenamewithpath = lcFilepath + @"\" + System.IO.Path.GetRandomFileName() + ".csv";
                try
                {

                    // A failure to delete only sets a warning and processing continues; the
                    // StreamWriter below creates or overwrites the file anyway.
                    if (System.IO.File.Exists(lcFilenamewithpath))
                    {
                        // delete existing files
                        System.IO.File.Delete(lcFilenamewithpath);
                    }
                }
                catch (Exception exc)
                {
                    loldclasslibrary.gcWarningmessage = "Unable to delete file " + lcFilenamewithpath + " .";
                }


                string lcMembercode = string.Empty;
                // 11/05/2018 temporary till proper solution get made for VLINK_MEMBER_CODE  in month start.
                if(string.IsNullOrEmpty( tcMembercode))
                {
                     // When no member code is passed in, one is looked up from tcClearoperation;
                     // the result fills the member field of standard rows.
                     lcMembercode = loldclasslibrary.getStockexchangecode(tcClearoperation);
                }
                else
                {
                     lcMembercode = tcMembercode;
                }

                // end 11/05/2018  temperoray till proper solution gets made for month start.
               

                // write logi here
                loStream = new System.IO.StreamWriter(lcFilenamewithpath);
                // The command is bound to the transaction opened next, so it shares that
                // transaction's commit or rollback.
                OracleCommand loCmd = loldclasslibrary.gcConn.CreateCommand();
                loCmd.CommandType = CommandType.Text;


                // The transaction is opened before any row is written, and its outcome is decided
                // only after the copy result is known.
                loOratran = loldclasslibrary.gcConn.BeginTransaction();
                loCmd.Transaction = loOratran;
                // Every row is visited, but rows whose Entry_status is not 1 are skipped without
                // output. A non-numeric Entry_status makes Convert.ToInt16 throw, which ends the
                // whole upload in the generic catch.
                for (int lnI = 0; lnI <= ldt.Rows.Count - 1; lnI++)
                {

                    // 17/07/2018 exchnage changing validation so that the entry allow on the Entry_status = 1   01-Entered,02-Release,03-Blocked,04-Rejected
                    if (Convert.ToInt16(ldt.Rows[lnI]["Entry_status"]) == 1)
                    {
                        //    end 17/07/2018

                        string lcReplacesymbol = tcBooktypecode == ".DV" ? "000" : "0";
                        // Both layouts write this fixed allot reference. Rows for book type ".DV"
                        // start with "000", and all other book types start with "0".
                        string lcAllotreference = "NB";
                        double lnTradeqty = Convert.ToDouble(ldt.Rows[lnI]["Tradeqty"]);
                        // Create a record into csv file.

                        short lnTransactions = 0;
                        // The transactions and reversing fields are always written as 0.
                        short lnReversing = 0;

                        // wriiting one by one record into file for sending to control 


                        if (!(tlClienttoclient))
                        {
                            // In the standard layout, the member field is empty when Order_number
                            // is "0" and tcOperation is not "1". The flag pair is "BD","1" when
                            // Entrycancel is "1". When the Entrycancel column is absent and
                            // Trade_time is positive, the pair is also "BD","1". Example: no
                            // Entrycancel and Trade_time -5 give "1","BD", and Trade_time is then
                            // written as 5. Order_number is written raw and again as a double, so
                            // "00123" appears as "00123" and "123".
                            loStream.WriteLine(
                                 lcReplacesymbol + "," + tcExchangecode + "," + tcBooktypecode + "," + tnVallan + ","

                                 + Convert.ToString(ldt.Rows[lnI]["Trade_No"]).Trim() + ","
                                 + ((Convert.ToString(ldt.Rows[lnI]["Order_number"]).Trim() == "0" && tcOperation.Trim() != "1") ? "" : lcMembercode.Trim()) + ","
                                 + (llEntrycancel ? (Convert.ToString(ldt.Rows[lnI]["Entrycancel"]) == "1" ? "BD" : "1") : (Convert.ToDouble(ldt.Rows[lnI]["Trade_time"]) > 0 ? "BD" : "1")) + ","  // For update and insert dont confuse always it will be insert on the control while only BD will be upates for update			  
                                 + Convert.ToString(ldt.Rows[lnI]["Client_ucc"]) + ","
                                 + (llEntrycancel ? (Convert.ToString(ldt.Rows[lnI]["Entrycancel"])) : (Convert.ToDouble(ldt.Rows[lnI]["Trade_time"]) > 0 ? "1" : "BD")) + ","
                                 + Convert.ToString(ldt.Rows[lnI]["Scrip_symbol"]) + ","
                                 + Convert.ToString(ldt.Rows[lnI]["Instrument_name"]) + ","
                                 + Convert.ToString(ldt.Rows[lnI]["Member_category"]) + ","
                                 + Convert.ToString(ldt.Rows[lnI]["Segment"]) + ","
                                 + Convert.ToString(ldt.Rows[lnI]["Series"]) + ","
                                 + Convert.ToString(ldt.Rows[lnI]["Order_number"]) + ","
                                 + Convert.ToString(Math.Abs(Convert.ToDouble(ldt.Rows[lnI]["Trade_time"]))) + ","
                                 + Convert.ToString(Convert.ToDouble(ldt.Rows[lnI]["Trade_type"])) + ","
                                 + Convert.ToString(Convert.ToString(ldt.Rows[lnI]["Trade_type"])) + ","
                                 + Convert.ToString(Convert.ToString(ldt.Rows[lnI]["Member_code"])) + ","
                                 + Convert.ToString(ldt.Rows[lnI]["Counter_party_code"]).Trim()
                                 + "," + lcAllotreference + ","
                                 + Convert.ToString(Convert.ToDouble(ldt.Rows[lnI]["Order_number"])) + ","
                                 + Convert.ToString(ldt.Rows[lnI]["Fit_id"]) + ","
                                 + Convert.ToString(ldt.Rows[lnI]["Revision_reference_new"]) + ","
                                 + lnTradeqty.ToString() + ","
                                 + Convert.ToString(Convert.ToDouble(ldt.Rows[lnI]["Clear_cm_id"])) + ","
                                 + Convert.ToString(ldt.Rows[lnI]["Ca_level"]) + ","
                                 + lnTransactions.ToString() + ","
                                 + lnReversing + ","
                                 + tdTransactiondate.ToString("dd/MM/yyyy") + "," + Convert.ToInt16(ldt.Rows[lnI]["UNDERLYING_YEARMON"]).ToString()
                                 + "," + Convert.ToString(ldt.Rows[lnI]["market_pos_asondate"]) + "," + tdTransactiondate.ToString("dd/MM/yyyy")
                                 + "," + ((llEntrycancel) ? Convert.ToString(ldt.Rows[lnI]["Entrycancel"]) + "," : "0,")
                                 + "," + ldt.Rows[lnI]["trade_seqno"] + ","
                               );

                            // end 
                        }
                        else
                        {

                            // Client to client 16/07/2016

                            var lnTradeprice = Convert.ToDouble(ldt.Rows[lnI]["Contract_price"]);

                            // The client-to-client layout has no member or flag fields. It writes
                            // Counter_client_ucc after Client_ucc and Counter_firm_code after
                            // Member_code, and it puts Unique_fill_number where the standard
                            // layout has Revision_reference_new. Revision_reference_new and
                            // Contract_price come after the second date, and the line ends with
                            // trade_seqno and a trailing comma.
                            loStream.WriteLine(
                                 lcReplacesymbol + "," + tcExchangecode + "," + tcBooktypecode + "," + tnVallan + ","

                                 + Convert.ToString(ldt.Rows[lnI]["Trade_No"]).Trim() + ","
                                 + Convert.ToString(ldt.Rows[lnI]["Client_ucc"]) + ","
                                 + Convert.ToString(ldt.Rows[lnI]["Counter_client_ucc"]) + ","
                                 + Convert.ToString(ldt.Rows[lnI]["Scrip_symbol"]) + ","
                                 + Convert.ToString(ldt.Rows[lnI]["Instrument_name"]) + ","
                                 + Convert.ToString(ldt.Rows[lnI]["Member_category"]) + ","
                                 + Convert.ToString(ldt.Rows[lnI]["Segment"]) + ","
                                 + Convert.ToString(ldt.Rows[lnI]["Series"]) + ","
                                 + Convert.ToString(ldt.Rows[lnI]["Order_number"]) + ","
                                 + Math.Abs(Convert.ToDouble(ldt.Rows[lnI]["Trade_time"])) + ","
                                 + Convert.ToString(Convert.ToDouble(ldt.Rows[lnI]["Trade_type"])) + ","
                                 + Convert.ToString(Convert.ToString(ldt.Rows[lnI]["Member_code"])) + ","
                                 + Convert.ToString(Convert.ToString(ldt.Rows[lnI]["Counter_firm_code"])) + ","
                                 + Convert.ToString(ldt.Rows[lnI]["Counter_party_code"]).Trim()
                                 + "," + lcAllotreference + ","
                                 + Convert.ToString(Convert.ToDouble(ldt.Rows[lnI]["Order_number"])) + ","
                                 + Convert.ToString(ldt.Rows[lnI]["Fit_id"]) + ","
                                 + Convert.ToString(ldt.Rows[lnI]["Unique_fill_number"]) + ","
                                 + lnTradeqty.ToString() + ","
                                 + Convert.ToString(Convert.ToDouble(ldt.Rows[lnI]["Clear_cm_id"])) + ","
                                 + Convert.ToString(ldt.Rows[lnI]["Ca_level"]) + ","
                                 + lnTransactions.ToString()
                                 + "," + lnReversing
                                 + "," + tdTransactiondate.ToString("dd/MM/yyyy")
                                 + "," + Convert.ToInt16(ldt.Rows[lnI]["UNDERLYING_YEARMON"]).ToString()
                                 + "," + Convert.ToString(ldt.Rows[lnI]["market_pos_asondate"]) + "," + tdTransactiondate.ToString("dd/MM/yyyy")
                                 + "," + Convert.ToString(ldt.Rows[lnI]["Revision_reference_new"])
                                 + "," + lnTradeprice.ToString()
                                 + "," + ldt.Rows[lnI]["trade_seqno"] + ","
                                );





                            //end 16/07/2016

                        }


                    }



                }



                if (loStream != null)
                {
                    // The "end of file" footer is written and the stream closed before the copy,
                    // so CopyFiletoServer receives a complete, unlocked file.
                    loStream.WriteLine("end of file");
                    loStream.Close();
                }


                // The copy result alone decides whether the transaction commits or rolls back.
                bool llFlag = CopyFiletoServer(lcFilenamewithpath, loldclasslibrary, tcExchangecode, tcBooktype, tcBooktypecode, tnVallan);

                if (!llFlag)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        if (loOratran != null)
                        {
                            // Rollback runs only while the connection is open and the transaction
                            // still holds a connection.
                            if (loOratran.Connection != null)
                            { loOratran.Rollback(); }
                        }
                        { loldclasslibrary.gcConn.Close(); }
                    }
                    return false;

                }
                else
                {
                    loOratran.Commit();


                    // On success gcErrormessage carries the same "end of file" text as the footer,
                    // so callers should not read a non-empty message as a failure.
                    loldclasslibrary.gcErrormessage = "end of file";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    { loldclasslibrary.gcConn.Close(); }
                    return true;

                }
            }
            catch (OracleException ex)
            {
                // The error code and message are combined for the log entry written below.
                string lcOraerrormessage = "ORA-" + ex.ErrorCode + " : " + ex.Message;

                // The rollback and connection close happen before logging, so the log calls run on
                // a closed connection.
                if (loOratran != null)
                {
                    if (loOratran.Connection != null)
                    { loOratran.Rollback(); }
                }
                if ((loldclasslibrary.gcConn.State == ConnectionState.Open))
                { loldclasslibrary.gcConn.Close(); }

                OracleErrortrap.oraerror.Oraclegenericerror(ex.Message, loldclasslibrary);
                // The user id and login IP address are concatenated into a single log argument.
                loldclasslibrary.WriteToErrorLog("Tradeupload", ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, (loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress), lcOraerrormessage);
                return false;
            }
            catch (Exception ex)
            {
                string lcStacktrace = string.Empty;
                // 25/07/2017
                if (Regex.IsMatch(ex.StackTrace,"(c:line)"))
                {                                                 
                    var lnIndex = Regex.Match(ex.StackTrace, @"(c:line)").Index;
                    if (lnIndex > 0) { lcStacktrace = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf("c:line", 0) + 6)); }
                }
                // 25/07/2017 change

                loldclasslibrary.gcErrormessage = "Message : " + ex.Message + Environment.NewLine + " Unhandled  Error in  method : "
                      + MethodBase.GetCurrentMethod().Name + "\n Stack Error Message : " + lcStacktrace;

               
                // This entry uses an empty firm number and "NB" instead of the session values the
                // Oracle branch passes.
                loldclasslibrary.WriteToErrorLog (MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage, "", "NB", lcMessage);
                if (loOratran != null)
                {
                    if (loOratran.Connection != null)
                    { loOratran.Rollback(); }
                }
                if ((loldclasslibrary.gcConn.State == ConnectionState.Open))
                { loldclasslibrary.gcConn.Close(); }
                if (loStream != null)
                {
                    // The writer is closed here, but the partly written .csv stays on disk and is
                    // not copied.
                    loStream.Close();
                }
                return false;
            }
        }

    }
}
