/*
 * Exports commodity client fund records for one firm and exchange to comma-separated .dat files
 * and reports the paths written. It first checks the shared connection, the process bitness and
 * the XML input, and loads the XML rows into a table. It then reads file-name details, setup
 * parameters, client fund rows and the exchange setup code from Oracle, and opens one file per
 * client fund row. The file name and header depend on the row's exchange, while the data lines are
 * built from the XML rows. Success returns an empty string; any failure returns null with the
 * reason left in loLdcommon.gcErrormessage.
 */
using System;
using System.IO;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Text.RegularExpressions;
using Ldcommon;
using Microsoft.VisualBasic;

namespace jalletro
{
    public partial class Sebienreport
    {

        /// <summary>
        /// Needs loLdcommon.gcConn already open and gcFirmnumber and gcFinancialyear set, since
        /// they are bound into the queries below.
        /// </summary>
        public string ExportCommodityclientfunds(Ldcommon.ldclasslibrary loLdcommon, string tcFilepath,string tcXmlfilename, DateTime tdTransactiondate,out DataTable tblFilename,string tcExchangecode)
        {
            DataTable tbl = new DataTable();
            StreamWriter writefile =null;
            string lcFile;
            string lcSql = "";
            string tcOutput;
            DataTable tblClientfund;
            DataTable tblSetup;
            // Assigned first because it is an out parameter, so every early return and the catch
            // path leave it null.
            tblFilename = null; 
            string lcWritedata;
            int lnErrorLine = 0;

          
            try
            {
               
                // Nothing is closed here because the connection is already not open; the caller
                // sees null and the message.
                if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = messageconstants.lccommonerrormessage_failedconnectionstate;
                    tcOutput = null;
                    return tcOutput;
                }

                // Rejects a 32-bit process running on a 64-bit OS; from here on, every failure
                // closes the connection before returning null.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = messageconstants.lccommonerrormessage_failed64bitclientconnection;
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    tcOutput = null;
                    return tcOutput;
                }

                // The message appends the trimmed path and "' Exiting". If the file exists,
                // ReadXml below fills tbl with its rows, which feed every data line written.
                if (!File.Exists(tcXmlfilename))
                {
                    loLdcommon.gcErrormessage = messageconstants.lccommonerrormessage_missingalertxml + tcXmlfilename.Trim() + "' Exiting";

                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    tcOutput = null;
                    return tcOutput;
                }

                // Populate dataset 
                XmlReadMode Mymode = tbl.ReadXml(tcXmlfilename);

                // A blank path sends the files to the user's temp folder; otherwise the trimmed
                // path is used as the folder and joined to each name with a backslash.
                if (tcFilepath.Trim() == "")
                {
                    lcFile = Path.GetTempPath();
                }
                else
                {
                    lcFile = tcFilepath.Trim();
                }

                // Filling this table from the file-details query gives it that result's columns,
                // including TRANSACTIONFILENAME. Any rows the query returns stay ahead of the file
                // names appended later.
                tblFilename = new DataTable();

                //Get Filename to Write to
                lcSql = messageconstants.lcsebienreportfiledetails;

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                var lnFilename = loLdcommon.moDataadapter.Fill(tblFilename);

                // Get Setup Details
                loLdcommon.getsetupparameters(1, 5);

                //Extract setup params ( for ZA) Check if Query has gret details
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    // Reached when getsetupparameters leaves gcErrormessage not starting with
                    // "OK"; that message is kept as the reason for returning null.
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    tcOutput = null;
                    return tcOutput;
                }

                // Get Client fund details per Firm. Handle each Exchange seperately
                tblClientfund = new DataTable();
                // Only record type 2 rows for the session's firm and the requested exchange are
                // read, ordered by account number, so every row carries the same EXCHANGE_ID.
                lcSql = string.Empty;
                lcSql += " SELECT";
                lcSql += "  Recordtypeident,";
                lcSql = lcSql + "   firmnumber,"
                    + "   exchange_id,"
                    + "   older1,"
                    + "   settlementday,"
                    + "   settlementmonth,"
                    + "   split,"
                    + "   instruction,"
                    + "   fundtype,"
                    + "   subaccount,"
                    + "   accountnumber_id,"
                    + "   currency_id,"
                    + "   fundbalance,"
                    + "   datecashreceived,"
                    + "   branchnumber,"
                    + "   accounttype,"
                    + "   exc,"
                    + "   tradingaccountnumber,"
                    + "   sectortype,"
                    + "   supplierid,"
                    + "   userid,"
                    + "   DATE_CREATED,"
                    + "   recordkey";
                lcSql += " FROM";
                lcSql = lcSql + "   sebiencommodityclientfund";
                lcSql += " WHERE";
                lcSql = lcSql + " firmnumber = :firmnumber"
                    + "  AND exchange_id = :exchange";
                lcSql += " AND recordtypeident = 2";
                lcSql += " order by accountnumber_id";


                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                // BindByName makes ODP.NET match :firmnumber and :exchange by name rather than by
                // the order of the Add calls. A null value is sent as DBNull, and the comparison
                // then matches no rows.
                loLdcommon.moDataadapter.SelectCommand.BindByName = true;
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("firmnumber", (object)loLdcommon.gcFirmnumber ?? DBNull.Value);
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("exchange", (object)tcExchangecode ?? DBNull.Value);
                var lnrows = loLdcommon.moDataadapter.Fill(tblClientfund);

                // Get Exchange setup per Firm and Financial year
                tblSetup = new DataTable();
                lcSql = string.Empty;
                // Only the first returned JSECODE is used, as the prefix for JSE and JOFJ file
                // names; when no row is returned, those names start with a single space.
                lcSql += " SELECT jsecode";
                lcSql += " FROM sebienexchangesetup";
                lcSql = lcSql + " WHERE firmnumber = :firmnumber";
                lcSql = lcSql + " AND financialyear = :financialyear";
                lcSql = lcSql + " AND exchange_id = :exchange";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.SelectCommand.BindByName = true;
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("firmnumber", (object)loLdcommon.gcFirmnumber ?? DBNull.Value);
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("financialyear", (object)loLdcommon.gcFinancialyear ?? DBNull.Value);
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("exchange", (object)tcExchangecode ?? DBNull.Value);
                var lnTotalnumber = loLdcommon.moDataadapter.Fill(tblSetup);

                // Opens one file per client fund row; with no rows nothing is written and the
                // method still returns the empty string.
                for (int i = 0; i <= tblClientfund.Rows.Count - 1; i++)
                {
                    lcWritedata = string.Empty;


                    //Create Filenames
                    switch (Convert.ToString(tblClientfund.Rows[i]["EXCHANGE_ID"]).Trim())
                    {
                        // For a transaction date of 5 March, ddMM gives "0503", so JOE writes
                        // JSBROUT0503.dat in lcFile. With JSECODE "ABC", JSE gets ABCROUT0503.dat,
                        // while JOFJ uses MMdd and gets ABCOROUT0305.dat. Unlisted exchanges use
                        // COMMROUT.
                        case ("JOE"):
                            lcWritedata = lcFile + "\\" + "JSBROUT" + tdTransactiondate.ToString("ddMM") + ".dat";
                            break;
                        case ("JSE"):
                            if (tblSetup.Rows.Count > 0)
                            {
                                lcWritedata = lcFile + "\\" + tblSetup.Rows[0]["JSECODE"].ToString().Trim() + "ROUT" + tdTransactiondate.ToString("ddMM") + ".dat";
                            }
                            else
                            {
                                lcWritedata = lcFile + "\\" + " "+ "ROUT" + tdTransactiondate.ToString("ddMM") + ".dat";
                            }
                            break;
                        case ("JOFJ"):
                            if (tblSetup.Rows.Count > 0)
                            {
                                lcWritedata = lcFile + "\\" + tblSetup.Rows[0]["JSECODE"].ToString().Trim() + "OROUT" + tdTransactiondate.ToString("MMdd") + ".dat";
                            }
                            else
                            {
                                lcWritedata = lcFile + "\\" + " " + "OROUT" + tdTransactiondate.ToString("MMdd") + ".dat";
                            }
                                break;
                        case ("SAFEX"):
                            lcWritedata = lcFile + "\\" + "ACMT" + tdTransactiondate.ToString("ddMM") + ".dat";
                            break;
                        default:
                            lcWritedata = lcFile + "\\" + "COMMROUT" + tdTransactiondate.ToString("ddMM") + ".dat";
                            break;

                    }

                    //Write data
                    DataRow drfile = tblFilename.NewRow();
                    // The path is recorded before the file is created, so it is listed even if
                    // opening the writer then throws.
                    drfile["TRANSACTIONFILENAME"] = lcWritedata;
                    tblFilename.Rows.Add(drfile);

                    // This StreamWriter constructor overwrites an existing file. Since all rows
                    // share one exchange and date, each iteration rewrites the same path and
                    // tblFilename gains another entry for it.
                    writefile = new StreamWriter(lcWritedata);

                    // JOE gets two header lines and JSE and JOFJ one each; SAFEX and other
                    // exchanges get none.
                    switch (Convert.ToString(tblClientfund.Rows[i]["EXCHANGE_ID"]).Trim())
                    {
                        case ("JOE"):
                            writefile.WriteLine("REC_TYPE_INDICATOR, COMMITTEE_INDICATOR, SYSTEM_INDICATOR, INSTRUCTION_CODE, FILLER1, INVESTOR_ACCT_TYPE, INVESTOR_ACCT_NUM, TRANSACTION_REMARKS, ACC_HOLDER_REF, CURRENCY_CODE, OPTION_NUM, INVESTOR_ACCT_TYPE2, INVESTOR_ACCT_NUM2, COMM_TYPE, RESERVED");
                            writefile.WriteLine("EXCHANGE_CODE,MEMBER_ID,MEMBER_REPGOODS_ACCT_NO,MEMBER_CASH_ACCT_NO,ERROR_ACCT_NO,REC_COUNT,NEW_FILE");
                            break;
                        case ("JSE"):
                            writefile.WriteLine("ADIV,RECORDTYPE,ACCTTYPE,ACCT,BRANCH,INSTRUCTION,FUNDTYPE,SUBACCT,CURRENCY,AMOUNT" );
                            break;
                        case ("JOFJ"):
                            writefile.WriteLine("DATA_CMDTREC");
                            break;
                        default:
                            break;
                    }

                    // Writes every row of tbl, the XML rows, in order, not the current client fund
                    // row. The XML must supply each column named below, or the row lookup throws
                    // and the catch block handles it.
                    for (int j = 0; j <= tbl.Rows.Count - 1; j++)
                    {
                        if (Convert.ToString(tblClientfund.Rows[i]["EXCHANGE_ID"]).Trim() == "JOFJ")
                        {
                            // JOFJ lines start with the date as yyyyMMdd and leave an empty field
                            // between DATECASHRECEIVED and SUBACCOUNT. After INSTRUCTION they
                            // carry the literal text F=011.2 in the field marked Amount, then
                            // RECORDKEY.
                            lcWritedata = tdTransactiondate.ToString("yyyyMMdd")
                            + "," + Convert.ToString(tbl.Rows[j]["RECORDTYPEIDENT"]).Trim()
                            + "," + Convert.ToString(tbl.Rows[j]["FIRMNUMBER"]).Trim()
                            + "," + Convert.ToString(tbl.Rows[j]["EXCHANGE_ID"]).Trim()
                            + "," + Convert.ToString(tbl.Rows[j]["ACCOUNTNUMBER_ID"]).Trim()
                            + "," + Convert.ToString(tbl.Rows[j]["CURRENCY_ID"]).Trim()
                            + "," + Convert.ToString(tbl.Rows[j]["FUNDBALANCE"]).Trim()
                            + "," + Convert.ToString(tbl.Rows[j]["DATECASHRECEIVED"]).Trim()
                            + ",," + Convert.ToString(tbl.Rows[j]["SUBACCOUNT"]).Trim()
                            + "," + Convert.ToString(tbl.Rows[j]["INSTRUCTION"]).Trim()
                            + "," +"F=011.2" + ","                                                       //Amount
                            + Convert.ToString(tbl.Rows[j]["RECORDKEY"]).Trim();
                        }
                        else
                        {
                            // Other exchanges get seven trimmed XML fields, a literal "?" field,
                            // then RECORDKEY; Convert.ToString turns DBNull into an empty field.
                            lcWritedata = Convert.ToString(tbl.Rows[j]["RECORDTYPEIDENT"]).Trim()
                            + "," + Convert.ToString(tbl.Rows[j]["FIRMNUMBER"]).Trim()
                            + "," + Convert.ToString(tbl.Rows[j]["EXCHANGE_ID"]).Trim()
                            + "," + Convert.ToString(tbl.Rows[j]["ACCOUNTNUMBER_ID"]).Trim()
                            + "," + Convert.ToString(tbl.Rows[j]["CURRENCY_ID"]).Trim()
                            + "," + Convert.ToString(tbl.Rows[j]["FUNDBALANCE"]).Trim()
                            + "," + Convert.ToString(tbl.Rows[j]["DATECASHRECEIVED"]).Trim()
                            + "," + "?" + ","
                            + Convert.ToString(tbl.Rows[j]["RECORDKEY"]).Trim();
                        }

                        writefile.WriteLine(lcWritedata);


                    }

                    // Closing flushes the buffered lines to disk before the next row opens a
                    // writer.
                    if (writefile != null)
                    {
                        writefile.Close();
                    }

                }

                // The empty string marks success, and the connection is left open for the caller.
                tcOutput = "";

            }
            catch (Exception ex)
            {
                // To get error Line No
                if (Regex.IsMatch(ex.StackTrace, @":line (\d)+"))
                {
                    // The line number is found only when the stack trace contains ":line n" text;
                    // otherwise lnErrorLine stays 0. Group 1 of the pattern below captures all the
                    // digits.
                    if (Regex.Match(ex.StackTrace, @":line (\d)+").Index > 0)
                    {
                        lnErrorLine = Convert.ToInt32(Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value);
                    }
                }

                loLdcommon.gcErrormessage = messageconstants.lccommonerrormessage + ex.Message + Environment.NewLine + " in '"
                                            + System.Reflection.MethodBase.GetCurrentMethod().Name + "' at line " + lnErrorLine + "";


                // Logs the same message with the stack trace and the session's firm number and
                // user id.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, "");


                // Closing here means the exception path leaves the connection closed, as the
                // earlier failure returns do.
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                tcOutput = null;

            }

            // Shared exit for the success and exception paths, returning "" or null respectively.
            return tcOutput;
        }

    }
}
