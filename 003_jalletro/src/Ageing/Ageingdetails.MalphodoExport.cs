/*
 * Exports amount rows from an XML file into four timestamped files. The caller's open Oracle
 * connection, passed in `loLdcommon`, supplies the starting file-name table and receives status
 * and error messages. The method checks the connection, the process bitness, the target directory
 * and the input file, returning null after each failed check. It then reads the XML into a
 * DataTable and writes each nonzero row as a line in one of two writers. A row goes to the first
 * writer when its type_code has text and to the second otherwise. This pass runs twice, the second
 * time into "Chk" files with " Chk" appended to each line, and the method returns the table
 * listing every file written.
 */
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;

namespace Ageing
{
    public partial class Ageingdetails
    {
      /// <summary>
      /// Returns null on every failure, with the reason left in `loLdcommon.gcErrormessage`. On
      /// success the connection is left open, while each failure path closes it.
      /// </summary>
      public  System.Data.DataTable Malphodoexport(ldclasslibrary loLdcommon, String tcXmlfilename, String tcFilepath)
        {
            String lcSpname = String.Empty;
            // Declared outside the try so the outer catch can close whichever writers were opened
            // before an exception.
            System.IO.StreamWriter swf = null;
            System.IO.StreamWriter swt = null;
            String lcdirectory;
            try
            {
                #region Check If Connected
                if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = Resources.LangResources.No_connect;
                    return null;
                }

                #endregion
                #region Is64Bit
                // A 32-bit process on a 64-bit OS is rejected, while a 32-bit OS passes this check
                // unchanged.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!(Environment.Is64BitProcess))
                    {
                        loLdcommon.gcErrormessage = Resources.LangResources.D2k_Locate_02 + ", " + Resources.LangResources.File_Gen_04;
                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                            loLdcommon.gcConn.Close();
                        return null;
                    }
                }
                #endregion Is64Bit

                #region Directory Validate
                // A blank or all-space path falls back to the user's temp folder. A null path
                // throws on Trim and ends in the outer catch.
                if (tcFilepath.Trim() == "")
                {
                    lcdirectory = System.IO.Path.GetTempPath();
                }
                else
                {
                    lcdirectory = tcFilepath.Trim();
                }
                if (System.IO.Directory.Exists(lcdirectory) == false)
                {
                    try
                    {
                        // Creates the directory and any missing parents. Failure is reported as a
                        // save error and logged under this method's name.
                        DirectoryInfo di = Directory.CreateDirectory(lcdirectory);

                    }
                    catch (Exception e)
                    {
                        String errorMsg = String.Empty;

                        if (Regex.IsMatch(e.StackTrace, @"line \d+$"))
                        {
                            if (Regex.Match(e.StackTrace, @"line \d+$").Index > 0)
                            {
                                errorMsg = Convert.ToString(e.StackTrace.Substring((e.StackTrace.IndexOf(@"line", 0) + 6)));

                            }
                        }
                        loLdcommon.gcErrormessage = Resources.LangResources.File_Save_03 + lcdirectory + Resources.LangResources.File_Save_05;

                        loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, e.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, Resources.LangResources.Msg_No_07, lcSpname);
                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                            loLdcommon.gcConn.Close();
                        return null;
                    }
                }
                #endregion Directory Validate
                #region File Validations
                if (string.IsNullOrEmpty(tcXmlfilename))
                {
                    loLdcommon.gcErrormessage = Resources.LangResources.File_Dow_04;
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }
                // Checks `tcXmlfilename` as given, not relative to `lcdirectory`, so the input may
                // live anywhere.
                if (System.IO.File.Exists(tcXmlfilename) == false)
                {
                    loLdcommon.gcErrormessage = Resources.LangResources.File_No_08 + tcXmlfilename.Trim() + Resources.LangResources.File_No_08_01;
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }
                #endregion File Validations

                DataTable loDtxmlrepval = new DataTable();
                DataSet loDsxmlrepval = new DataSet();
                System.Data.XmlReadMode lnRetvalxml = loDsxmlrepval.ReadXml(tcXmlfilename);
                // Only the first table ReadXml infers is used. An XML file with no table makes
                // Tables[0] throw, which the outer catch handles.
                loDtxmlrepval = loDsxmlrepval.Tables[0];

                String lcAmtxmlfname = String.Empty;
                String lcAmttextfname = String.Empty;
                DataTable loDtFilename = new DataTable();
                DataRow loDtrow;
                // Set before the call so any error log written from here on names this stored
                // procedure.
                lcSpname = "usp_ld_File_Name";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSpname, loLdcommon.gcConn);
                loLdcommon.moDataadapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                // Filling from the stored procedure supplies the "file_name" column that the added
                // rows below depend on. Any rows it returns stay in the result ahead of the
                // generated names.
                loLdcommon.moDataadapter.Fill(loDtFilename);
                // The stamp format yyyyMMddhhmm uses a 12-hour hour. StreamWriter replaces an
                // existing file, so a second run by the same user with the same stamp overwrites
                // the earlier output.
                lcAmtxmlfname = @"" + lcdirectory + @"\ageing" + System.DateTime.Now.ToString(@"yyyyMMddhhmm") + loLdcommon.gcUserid.Trim() + ".xml";

                swf = new System.IO.StreamWriter(@"" + lcAmtxmlfname);

                // Named "ageingtxt" but still given the ".xml" extension, like the other three
                // outputs.
                lcAmttextfname = @"" + lcdirectory + @"\ageingtxt" + System.DateTime.Now.ToString(@"yyyyMMddhhmm") + loLdcommon.gcUserid.Trim() + ".xml";
                swt = new System.IO.StreamWriter(@"" + lcAmttextfname);

                loDtrow = loDtFilename.NewRow();
                loDtrow["file_name"] = @"" + lcAmtxmlfname;
                loDtFilename.Rows.Add(loDtrow);

                loDtrow = loDtFilename.NewRow();
                loDtrow["file_name"] = @"" + lcAmttextfname;
                loDtFilename.Rows.Add(loDtrow);

                int lnRecord = 1;

                // Rows whose Amt_used converts to zero are skipped in both files and do not
                // advance lnRecord.
                for (int lnI = 0; lnI <= loDtxmlrepval.Rows.Count - 1; lnI++)
                {
                    if (Convert.ToDouble(loDtxmlrepval.Rows[lnI]["Amt_used"]) != 0)
                    {
                        // A missing type_code converts to an empty string, so such rows are routed
                        // to the second writer.
                        if (!string.IsNullOrEmpty(Convert.ToString(loDtxmlrepval.Rows[lnI]["type_code"])))
                        {
                            swf.WriteLine("   <entry>" + Convert.ToString(loDtxmlrepval.Rows[lnI]["Amt_used"]) + "</entry>   <paymt>" + Convert.ToString(loDtxmlrepval.Rows[lnI]["Amt_used"]) + "</entry>   <paymt>" + Convert.ToString(loDtxmlrepval.Rows[lnI]["type_code"]).Trim() + "</type> " + "<memo>" + Convert.ToString(loDtxmlrepval.Rows[lnI]["apinv_no"]).Trim() + @"</memo> ");
                        }
                        else
                        {
                            // lnRecord counts only lines written to this writer, padded to seven
                            // characters; for example, 1 becomes "1" followed by six spaces.
                            // Columns vendor_id, _NA_ and apinv_no must exist in the XML or the
                            // lookup throws.
                            swt.WriteLine("@amount {" + lnRecord.ToString().PadRight(7, ' ') + @",type " + Convert.ToString(loDtxmlrepval.Rows[lnI]["vendor_id"]) + ", memo " + Convert.ToString(loDtxmlrepval.Rows[lnI]["_NA_"]) + ", amount " + Convert.ToString(loDtxmlrepval.Rows[lnI]["Amt_used"]) + ", person " + Convert.ToString(loDtxmlrepval.Rows[lnI]["apinv_no"]) + " }");
                            lnRecord++;

                        }

                    }
                }

                //closing the StreamWriter Objects
                if (swf != null) { swf.Close(); }
                // Both writers must be closed before they are reassigned below, or the first
                // pair's buffered text would never be flushed.
                if (swt != null) { swt.Close(); }

                #region Checkonlyamount
                // The second pass repeats the same filter and split over the same rows. The
                // timestamp is read again, so it can differ from the first pair's stamp if the
                // minute changes between passes.
                lcAmtxmlfname = @"" + lcdirectory + @"\ageingChk" + System.DateTime.Now.ToString(@"yyyyMMddhhmm") + loLdcommon.gcUserid.Trim() + ".xml";

                swf = new System.IO.StreamWriter(@"" + lcAmtxmlfname);

                lcAmttextfname = @"" + lcdirectory + @"\ageingtxtChk" + System.DateTime.Now.ToString(@"yyyyMMddhhmm") + loLdcommon.gcUserid.Trim() + ".xml";
                swt = new System.IO.StreamWriter(@"" + lcAmttextfname);

                loDtrow = loDtFilename.NewRow();
                loDtrow["file_name"] = @"" + lcAmtxmlfname;
                loDtFilename.Rows.Add(loDtrow);

                loDtrow = loDtFilename.NewRow();
                loDtrow["file_name"] = @"" + lcAmttextfname;
                loDtFilename.Rows.Add(loDtrow);

                // The counter restarts, so both text files number their lines from 1.
                lnRecord = 1;
                for (int lnI = 0; lnI <= loDtxmlrepval.Rows.Count - 1; lnI++)
                {

                    if (Convert.ToDouble(loDtxmlrepval.Rows[lnI]["Amt_used"]) != 0)
                    {
                        if (!string.IsNullOrEmpty(Convert.ToString(loDtxmlrepval.Rows[lnI]["type_code"])))
                        {
                            swf.WriteLine("   <entry>" + Convert.ToString(loDtxmlrepval.Rows[lnI]["Amt_used"]) + "</entry>   <paymt>" + Convert.ToString(loDtxmlrepval.Rows[lnI]["Amt_used"]) + "</entry>   <paymt>" + Convert.ToString(loDtxmlrepval.Rows[lnI]["type_code"]).Trim() + "</type> " + "<memo>" + Convert.ToString(loDtxmlrepval.Rows[lnI]["apinv_no"]).Trim() + @"</memo> Chk");
                        }
                        else
                        {
                            swt.WriteLine("@amount {" + lnRecord.ToString().PadRight(7, ' ') + @",type " + Convert.ToString(loDtxmlrepval.Rows[lnI]["vendor_id"]) + ", memo " + Convert.ToString(loDtxmlrepval.Rows[lnI]["_NA_"]) + ", amount " + Convert.ToString(loDtxmlrepval.Rows[lnI]["Amt_used"]) + ", person " + Convert.ToString(loDtxmlrepval.Rows[lnI]["apinv_no"]) + " } Chk");
                            lnRecord++;

                        }

                    }
                }
                //closing the StreamWriter Objects
                if (swf != null) { swf.Close(); }
                if (swt != null) { swt.Close(); }
                #endregion Checkonlyamount

                // The count covers every row in the returned table, including any that came from
                // the stored procedure, not just the four files written here.
                loLdcommon.gcErrormessage = Resources.LangResources.data_Cnt_05 + loDtFilename.Rows.Count.ToString();
                return loDtFilename;
            }
            catch (Exception Ex)
            {
                string lcErrorMsg = string.Empty;
                // Takes the text of the stack trace starting six characters past where a trailing
                // "line N" match begins. This is appended to the message as the line number.
                if (Regex.IsMatch(Ex.StackTrace, @"line \d+$"))
                {
                    if (Regex.Match(Ex.StackTrace, @"line \d+$").Index > 0)
                    {
                        lcErrorMsg = Ex.StackTrace.Substring((Regex.Match(Ex.StackTrace, @"line \d+$").Index + 6));

                    }
                }
                loLdcommon.gcErrormessage = Resources.LangResources.Exe_Err + Ex.Message + System.Environment.NewLine
                    + Resources.LangResources.Function_01 + System.Reflection.MethodBase.GetCurrentMethod().Name +
                    Resources.LangResources.Line_No + lcErrorMsg;
                // Closes any writer that was opened, so an exception partway through still
                // releases the file handles before the error is logged.
                if (swf != null) { swf.Close(); }
                if (swt != null) { swt.Close(); }
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    loLdcommon.gcConn.Close();
                loLdcommon.WriteToErrorLog(Resources.LangResources.File_Gen, Ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSpname);
                return null;
            }
        }
    }
}
