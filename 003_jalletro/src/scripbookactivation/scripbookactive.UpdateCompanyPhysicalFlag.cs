/*
 * Reads a pipe-delimited activation file, looks each qualifying line up against the firm's
 * diary_book rows loaded from Oracle, and marks the matching ORDFORM_BOOK rows as COMPLETED in one
 * array-bound update inside a transaction. It first checks the shared connection, the process
 * bitness and the file. It then loads pending orders into the result table and the diary_book rows
 * into a lookup table. File lines become "UPD" or "INS" rows, and only the UPD rows feed the
 * update. Every failure sets loLdcommon.gcErrormessage and returns null, and success logs the
 * import and returns the result table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Microsoft.VisualBasic;
using System.Runtime.CompilerServices;
using Oracle.ManagedDataAccess.Client;
using System.Text.RegularExpressions;
using System.Diagnostics;


namespace scripbookactivation
{

    public partial class scripbookactive {
        /// <summary>
        /// Returns null with gcErrormessage set on failure. Every path after the first check closes
        /// loLdcommon.gcConn, so the caller must reopen it before calling again.
        /// </summary>
        public DataTable Updatecompanyphysicalflag(string tcFilename, Ldcommon.ldclasslibrary loLdcommon, string tcMainFilename)
        {
            string lcErrormessage = string.Empty;
            string lcSQL = string.Empty;
            DataTable dtconsinput, dtdbtable;
            dtconsinput = new DataTable();
            dtdbtable = new DataTable();
            StreamReader reader = null;
            int lnI;
            OracleTransaction loTrans=null;
            OracleCommand loCmd;
            string[] aOutput_line;
            int lntotalRecords, lnAppendedRecords;
            // The command is created before the try block, so a failure here is not handled by the
            // catch below.
            loCmd = loLdcommon.gcConn.CreateCommand();
            try
            {
                if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Database Connectivity Problem";
                    return null;

                }

                // A 32-bit process on a 64-bit OS is rejected, while a 32-bit OS passes this
                // check.
                if ((Environment.Is64BitOperatingSystem))
                {
                    if (!Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = "Incompatible dll error. Please contact ZalsaRen";
                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }


                if (string.IsNullOrEmpty(tcFilename))
                {
                    loLdcommon.gcErrormessage = "File Not Found";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null; ;
                }

                if (!File.Exists(@tcFilename))
                {
                    loLdcommon.gcErrormessage = "Error in reading " + tcFilename + " file.";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null; ;
                }

                //Selecting form book detail table
                lcSQL = string.Empty;
                // The result table starts with orders that are neither delivered nor cancelled,
                // are activated or in trial, and are not yet COMPLETED. File rows are appended
                // after these, so the returned table holds both kinds.
                lcSQL = "select firmid, customerid, orderid from ordform_book ";
                lcSQL = lcSQL + "where ((ordform_book.delivery_flag<>'Y' and ordform_book.cancelflag<>'Y') And ";
                lcSQL = lcSQL + " (ORDFORM_BOOK.Activationdate is not null or ORDFORM_BOOK.Trialstartdate is not null) and ";
                lcSQL = lcSQL + " ( (BOOK_ACT_STAT is null) or (BOOK_ACT_STAT<>'COMPLETED') )) ";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSQL, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(dtconsinput);
                lcSQL = "select firmid, customerid, orderid, bookid, effectivedate from diary_book";
                // The bound firmid limits the lookup table to the current firm.
                lcSQL = lcSQL + " where firmid = :firmid";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSQL, loLdcommon.gcConn);
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("firmid", Convert.ToString(loLdcommon.gcFirmnumber));
                loLdcommon.moDataadapter.Fill(dtdbtable);
                dtdbtable.PrimaryKey = new DataColumn[] {dtdbtable.Columns["CUSTOMERID"],
                                dtdbtable.Columns["ORDERID"],
                                dtdbtable.Columns["BOOK_ACT_STAT"] };


                // An empty lookup table stops the run before the file is opened.
                if (dtdbtable.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Failed as Book file has empty data";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                reader = File.OpenText(tcFilename);
                // The first line is read and discarded as a header.
                reader.ReadLine();
                lcErrormessage = string.Empty; lntotalRecords=0;lnAppendedRecords=0;
                while (reader.Peek() != -1)
                {
                    string input_line = reader.ReadLine();
                    aOutput_line = input_line.Split('|');
                    lntotalRecords++;
                    // Each line must split into exactly 69 fields, that is 68 pipes. The first
                    // line that does not aborts the whole run before anything is written.
                    if (aOutput_line.Length != 69){
                        reader.Close();loLdcommon.gcErrormessage="Incompatible file format";
                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open){loLdcommon.gcConn.Close();}
                        return null;
                    }
                    // Only lines whose field 63 is exactly three spaces are counted as appended
                    // and processed. Other lines count only toward the total.
                    if (aOutput_line[63].ToString() == "   "){
                        lnAppendedRecords++;
                        // The order id from field 3 is trimmed and right-padded to ten characters,
                        // for example "A12" becomes "A12" followed by seven spaces, so it compares
                        // equal to values stored at that width.
                        var rows = dtdbtable.Select("ORDERID=" + aOutput_line[3].Trim().PadRight(10, ' ') + "");
                        if (rows.Count() > 0)
                        {
                            int lnCount = 0;
                            while (rows.Count() > lnCount)
                            {
                                // One UPD row is added per matching lookup row, so an order with
                                // three books yields three rows. BOOK_ACT_STAT carries the raw
                                // field 3 text.
                                DataRow drnew = dtconsinput.NewRow();
                                drnew["CUSTOMERID"] = rows[lnCount]["CUSTOMERID"];
                                drnew["ORDERID"] = rows[lnCount]["ORDERID"];
                                drnew["FIRMID"] = rows[lnCount]["FIRMID"];
                                drnew["BOOK_ACT_STAT"] = aOutput_line[3];//Updated Orderid
                                drnew["TYPE"] = "UPD";
                                dtconsinput.Rows.Add(drnew);
                                lnCount = lnCount + 1;
                            }
                        }
                        else
                        {
                            // With no match, an INS row with empty keys is added. INS rows are
                            // only returned and are never written to the database.
                            DataRow dr = dtconsinput.NewRow();
                            dr["CUSTOMERID"] = "";
                            dr["ORDERID"] = "";
                            dr["FIRMID"] = "";
                            dr["BOOK_ACT_STAT"] = aOutput_line[3];
                            dr["TYPE"] = "INS";
                            dtconsinput.Rows.Add(dr);
                        }
                    }

                }
              
                reader.Close();

                // This is reached only when the initial query returned nothing and no file line
                // produced a row.
                if (dtconsinput.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Records not found to process";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                //Update Order_Book table from activation file
                loCmd.CommandType = System.Data.CommandType.Text;
                // The update runs inside this transaction, so its rows become visible only at the
                // commit.
                loTrans = loLdcommon.gcConn.BeginTransaction();
                loCmd.Transaction = loTrans;

                List<string> loCustomerid = new List<string>();
                List<string> loDate= new List<string>();
                OracleParameter poCustomerid = new OracleParameter("customerid", OracleDbType.Char, 10);
                OracleParameter poAutodate = new OracleParameter("autodate", OracleDbType.Char);
                lnI = 0;
                //Prepares Bind array parameters to update Order_Book table.
                while (lnI <= dtconsinput.Rows.Count - 1)
                {
                    // Only UPD rows are collected. The two lists grow together, so index i of each
                    // supplies one execution of the update.
                    if (Convert.ToString(dtconsinput.Rows[lnI]["TYPE"]) == "UPD")
                    {
                        loCustomerid.Add(Convert.ToString(dtconsinput.Rows[lnI]["CUSTOMERID"]));
                        // The ORDERID value is collected here and is later bound to :autodate.
                        loDate.Add(Convert.ToString(dtconsinput.Rows[lnI]["ORDERID"]));
                    }
                    lnI = lnI + 1;
                }

                if (loCustomerid.Count > 0)
                {
                    // BindByName matches the parameters to the placeholders by name rather than by
                    // the order they are added.
                    loCmd.BindByName = true;

                    lcSQL = "update ORDFORM_BOOK set BOOK_ACT_STAT='COMPLETED' ";
                    lcSQL = lcSQL + " , BOOK_ACT_STAT_UPDATE = :autodate ";
                    lcSQL = lcSQL + " where  ";
                    lcSQL = lcSQL + "ordfirm" + " =:firmid and customerid=:customerid";

                    loCmd.CommandText = lcSQL;
                    // With array binding, the statement runs once per UPD row. For example, three
                    // UPD rows give three-element arrays for customerid and autodate, and three
                    // copies of gcFirmnumber for firmid.
                    loCmd.ArrayBindCount = Convert.ToInt32(loCustomerid.Count);
                    loCmd.Parameters.Clear();
                    poCustomerid.Value = loCustomerid.ToArray();
                    poAutodate.Value = loDate.ToArray();
                    OracleParameter poFirmid = new OracleParameter("firmid", OracleDbType.Varchar2);
                    poFirmid.Value = Enumerable.Repeat(Convert.ToString(loLdcommon.gcFirmnumber), loCustomerid.Count).ToArray();
                    OracleParameter oparamorderid = loCmd.Parameters.Add(poCustomerid);
                    OracleParameter oparamdate = loCmd.Parameters.Add(poAutodate);
                    loCmd.Parameters.Add(poFirmid);

                    int aresult = loCmd.ExecuteNonQuery();
                }

                // The commit happens even when no UPD rows existed and the transaction is empty.
                loTrans.Commit();
                // The import statistics record the lines read after the header, the appended
                // count, the file size and the file's last write time.
                loLdcommon.setUserImportFilesstat(DateTime.Now, "COMPLETED", tcMainFilename, "", "", 0, lntotalRecords, lnAppendedRecords, new FileInfo(tcFilename).Length, File.GetLastWriteTime(tcFilename));

                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The reported count includes both the rows from the initial query and the rows
                // built from the file.
                loLdcommon.gcErrormessage = "Successfully Processed Data for Book Activation " + dtconsinput.Rows.Count.ToString();
                return dtconsinput;
            }

            catch (Exception aeException)
            {
                int lnLineno = 0;
                if (reader != null)
                {
                    reader.Close();
                }
                // The line number is taken from the first "line N" in the stack trace, and only
                // when that match is not at position 0. It stays 0 when the trace has no line
                // information.
                if (Regex.IsMatch(aeException.StackTrace, @"((?<=\bline\s)\w+)"))
                {
                    if (Regex.Match(aeException.StackTrace, @"((?<=\bline\s)\w+)").Index > 0)
                    {
                        int.TryParse(Regex.Match(aeException.StackTrace, @"((?<=\bline\s)\w+)").Value, out lnLineno);
                    }
                }
                loLdcommon.gcErrormessage = "Error occured while processing function " + aeException.Message + Environment.NewLine + " Function name " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Line No." + lnLineno;
                // The log entry includes the last SQL text assigned, which shows which query or
                // update step was running when the failure happened.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, aeException.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSQL);
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
            }
        }
    }

}
