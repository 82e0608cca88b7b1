/*
 * Produces a tilde-delimited text file for each entry of a set of comma-separated parallel lists,
 * built from pending rows of dmi_client_extdet, and marks those rows as sent in the same pass.
 * Processing is gated by config 1001 of the firm and by the tcOperation/tcMainoperation pair, and
 * it all runs on the open gcConn of the session passed in. For an entry with rows, the file is
 * written line by line while three updates per row run inside one transaction. The file then gets
 * a trailer and goes to CopyFiletoServer, and the transaction commits only if that returns true.
 */
using System;
using System.Linq;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Text.RegularExpressions;
using System.IO;
namespace contract
{
   public partial class exchangecontract
    {
        /// <summary>
        /// Returns true when every qualifying exchange entry was written, copied and committed, and
        /// also when nothing qualified; otherwise returns false with gcErrormessage set. gcConn
        /// must already be open, and the method closes it on every path but the first check, so a
        /// further database call needs it reopened.
        /// </summary>
        public Boolean Bsecustmarkup(Ldcommon.ldclasslibrary loldclasslibrary, string tcExchangecode
            , string tcBooktypecode, string tnVallan, string tcTransactionfilter, string tcOperation, DateTime tdTransactiondate,
            string tcFilepath, string tcBooktype, string tcMainoperation)
        {
            DataTable loldatatable = new DataTable();
            string lcSql = string.Empty;
            // The writer and the transaction are declared before the try so that the catch block
            // can still close the file and roll back.
            System.IO.StreamWriter loldatafile = null;
            OracleTransaction loOracletransaction = null;
            try
            {
                #region Open connection

                // Refuses to run on a closed connection; this is the only failure path that
                // returns without closing gcConn.
                if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loldclasslibrary.gcErrormessage = "Unable to process your request at this time.Please try in some time";
                    return false;
                }

                // On a 64-bit OS the process itself must be 64-bit or the call is refused; a
                // 32-bit OS passes this check.
                if (Environment.Is64BitOperatingSystem == true)
                {
                    if (Environment.Is64BitProcess == false)
                    {
                        loldclasslibrary.gcErrormessage = "Server not supported (32 bit)";
                        if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        {
                            loldclasslibrary.gcConn.Close();
                        }

                        return false;
                    }
                }
                #endregion

                #region check transaction filter
                // An empty filter list means nothing to export and ends the call as a failure
                // before any query runs.
                if (string.IsNullOrEmpty(tcTransactionfilter))
                {
                    loldclasslibrary.gcErrormessage = "No BSE Customers Available for generating Markup File";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }

                    return false;
                }
                #endregion
                DataTable affecteddata = new DataTable();

                // Reads config 1001 for the firm once. nvl turns a null value into 0, and a
                // missing row makes Rows[0] below throw, which the catch turns into a false
                // result.
                lcSql = " Select nvl(config_value,0) config_value "
                    + "  from atconfigmaster "
                    + " where pk_config = '1001' and firmnumber =" + loldclasslibrary.gcFirmnumber;
                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcSql, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.Fill(affecteddata);

                // These five lists are parallel: entry li of each belongs to the same exchange
                // entry. Every list therefore needs at least as many entries as tcExchangecode
                // has, and no entry may itself contain a comma.
                string[] larexchangecode = tcExchangecode.Split(',');
                string[] larbooktype = tcBooktype.Split(',');
                string[] larbooktypecode = tcBooktypecode.Split(',');
                string[] larvallan = tnVallan.Split(',');
                string[] larbooktranstype = tcTransactionfilter.Split(',');

                if (larexchangecode.Length > 0)
                {
                    // The loop stops one short of the split length, so the last element is never
                    // processed. With tcExchangecode "A,B," the split gives three entries, and
                    // only the first two, the non-empty ones, are visited.
                    for (int li = 0; li < larexchangecode.Count() - 1; li++)
                    {
                        if (larexchangecode[li] != "")
                        {
                            // Config 1001 must equal 1 for any file to be produced; the value is
                            // read once, so it gates every entry alike.
                            if (System.Convert.ToInt16(affecteddata.Rows[0]["config_value"]) == 1)
                            {
                                // && binds tighter than ||, so this reads (CM and CM) or (IU and
                                // CM): tcMainoperation must be CM and tcOperation either CM or IU.
                                if (tcOperation.Trim() == "CM" && tcMainoperation.Trim() == "CM" || tcOperation.Trim() == "IU" && tcMainoperation.Trim() == "CM")
                                {
                                    DateTime ldFrom = tdTransactiondate;
                                    DateTime ldTo = tdTransactiondate;
                                    string lcTransdefdate = "20100101";
                                    // Twelve spaces. Compared with the error code padded to twelve
                                    // by rpad, it matches only rows whose transperderrorcode is
                                    // null or all spaces.
                                    string lcFill = string.Empty.PadLeft(12, ' ');
                                    int recno = 0;
                                    // Fill appends to existing rows, so clearing here keeps the
                                    // previous entry's rows from being written again; the columns
                                    // stay.
                                    loldatatable.Clear();
                                    // Selects pending rows for the firm. The where conditions on
                                    // custm and ext drop unmatched rows, so the left joins act as
                                    // inner joins, and rows already marked NSDLDONE, at status 2
                                    // or carrying an error code are excluded. The filter entry is
                                    // appended verbatim after the last condition, so it must be
                                    // empty or a SQL fragment that starts with a connective such
                                    // as and.
                                    lcSql = " select '1' record_code"
                                    + " , custm.exch_cust_id client_code"
                                    + " , '00026' entity_type "
                                    + " , '022' location_code"
                                    + " , RPAD(nvl(custm.pan_no,' '),11,' ') pan_no"
                                    + " , '' LTCG_INT "
                                    + " , '' STCG_INT"
                                    + "  , '' UTILISED_BY"
                                    + " , '' CHICASA "
                                    + " , '' REF_NUMBER"
                                    + " , nvl(custm.EXCH_BRANCH_CODE,' ') BRANCH_CODE"
                                    + " , ''  MANHATTN"
                                    + " , '' REGSTATUS"
                                    + " , custm.exch_cust_id dynexchcode"
                                    + " , ext.client_code client_id"
                                    + " , nvl(ext.nettamt,0) nettamt"
                                    + " , nvl(ext.dramount,0) dramt"
                                    + " , nvl(ext.fromesttax,0) fromesttax"
                                    + " , nvl(ext.fromsttax,0) fromsttax"
                                    + " , nvl(ext.brokpaid,0) brokpaid"
                                    + " , nvl(ext.taxamt,0) Taxamt"
                                    + " , '" + loldclasslibrary.gcFirmnumber + "' firm_number"
                                    + " , '" + larexchangecode[li].Replace("'", "''") + "' Exchcode"
                                    + "  , '" + larbooktype[li].Replace("'", "''") + "' book_type"
                                    + " , '" + larvallan[li].Replace("'", "''") + "' Vallan"
                                    + " , '" + ldFrom.ToString("yyyyMMdd") + "'  Trans_fromdate"
                                    + " , '" + ldTo.ToString("yyyyMMdd") + "' Trans_todate"
                                    + " , '' DAIL_IN"
                                    + " , '" + lcTransdefdate + "' Effect_fromdate"
                                    + " , '" + recno + "' RECORDSEQNUM"
                                    + "  from nsdl_holdings_account hold"
                                    + "  left join atcustomermaster custm on custm.firmnumber = '" + loldclasslibrary.gcFirmnumber + "' and hold.customercode = custm.customercode"
                                    + "  left join dmi_client_extdet ext on ext.client_code = custm.exch_cust_id"
                                    + "  and ext.firmnumber = '" + loldclasslibrary.gcFirmnumber + "'"
                                    + " and ext.division = 'DB'"
                                    + " where hold.firmnumber ='" + loldclasslibrary.gcFirmnumber + "'"
                                    + " and custm.EXCH_CUST_ID is not null and custm.EXCH_CUST_ID != ' '"
                                    + " and hold.exchangecode = 'NSDL'"
                                    + " and ext.client_code is not null"
                                    + " and nvl(ext.transperddone,' ') != 'NSDLDONE'"
                                    + " and nvl(ext.transperdstatus,0) != 2"
                                    + " and rpad(nvl(ext.transperderrorcode,' '),12,' ') = '" + lcFill + "' " + larbooktranstype[li];
                                    loldclasslibrary.moDataadapter = new OracleDataAdapter(lcSql, loldclasslibrary.gcConn);
                                    loldclasslibrary.moDataadapter.Fill(loldatatable);

                                    // With no rows, this entry produces no file, transaction or
                                    // copy, and the loop moves on.
                                    if (loldatatable.Rows.Count > 0)
                                    {
                                        string pcPath = string.Empty;

                                        bool isval = loldclasslibrary.Createdirectory(tcFilepath);
                                        // A blank tcFilepath falls back to the system temp folder;
                                        // the file name gets a random component, so each entry
                                        // writes a new file.
                                        if (tcFilepath.Trim() == "") { pcPath = System.IO.Path.GetTempPath(); }
                                        else
                                        {
                                            pcPath = tcFilepath.Trim();
                                        }

                                        string lcFilename = string.Empty;
                                        lcFilename = pcPath + "/" + System.IO.Path.GetRandomFileName() + ".txt";
                                        try
                                        {
                                            // A failed delete only records a warning and
                                            // processing continues; the StreamWriter below then
                                            // overwrites any existing file of that name.
                                            if (File.Exists(lcFilename))
                                            {
                                                File.Delete(lcFilename);
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            loldclasslibrary.gcWarningmessage = "File is in use, Process cannot continue - " + lcFilename + "";
                                        }
                                        string loldcode = loldclasslibrary.getStockexchangecode(tcMainoperation);
                                        // Fixed value written as the sixth field of every line.
                                        string lcexchCode = "SECN";

                                        loldatafile = new System.IO.StreamWriter(lcFilename);

                                        // One command and one transaction serve each exchange
                                        // entry; the command is reused for all three updates of
                                        // every row, with its text and parameters replaced each
                                        // time.
                                        OracleCommand loUpdcommand = loldclasslibrary.gcConn.CreateCommand();
                                        loUpdcommand.CommandType = CommandType.Text;
                                        loOracletransaction = loldclasslibrary.gcConn.BeginTransaction();
                                        loUpdcommand.Transaction = loOracletransaction;
                                        for (int i = 0; i <= loldatatable.Rows.Count - 1; i++)
                                        {
                                            // Depends only on the book type of the entry: CM gives
                                            // 1, anything else gives 2.
                                            string lcActiontype = larbooktype[li] == "CM" ? "1" : "2";

                                            string LcReservedField = "";
                                            string lcBSERetErr = string.Empty;
                                            string Lcoldattemptcnt = "IU";
                                            double loldbalanceamount = 0;
                                            string lcClientgeneralcode = string.Empty;
                                            // Net amount with its sign flipped; for example,
                                            // nettamt 1500 is written as -1500.
                                            double lcbalanceamount = System.Convert.ToDouble(loldatatable.Rows[i]["nettamt"]) * -1;
                                            string lcTradingCode = string.Empty;
                                            Int16 lcallocationcode = 0;
                                            Int16 lcSecurityPOA = 0;
                                            Int16 lcSettlementmethod = 0;
                                            string lcSIPcode = string.Empty;

                                            // Writes one record of tilde-separated fields. When
                                            // dramt is above 0 the two flag fields around pan_no
                                            // read 2 and 3, otherwise 3 and 2; dramt 250 gives
                                            // ~SECN~2~PAN~3~. fromsttax fills three fields in a
                                            // row, first via double and then twice as its raw
                                            // string. Both dates use dd-MMM-yyyy under the current
                                            // culture, and five extra tildes close the line.
                                            loldatafile.WriteLine(lcActiontype + "~" +
                                            larexchangecode[li].Trim() + "~" + larbooktype[li].Trim() + "~" + larvallan[li].ToString().Trim() + "~"
                                            + System.Convert.ToString(loldatatable.Rows[i]["client_code"]).Trim() + "~" + lcexchCode.Trim() + "~"
                                            + (System.Convert.ToDouble(loldatatable.Rows[i]["dramt"]) > 0 ? "2" : "3") + "~"
                                            + System.Convert.ToString(loldatatable.Rows[i]["pan_no"]) + "~"
                                            + (System.Convert.ToDouble(loldatatable.Rows[i]["dramt"]) > 0 ? "3" : "2") + "~"
                                            + System.Convert.ToString(loldatatable.Rows[i]["LTCG_INT"]) + "~"
                                            + System.Convert.ToString(loldatatable.Rows[i]["STCG_INT"]) + "~"
                                            + System.Convert.ToString(loldatatable.Rows[i]["UTILISED_BY"]) + "~"
                                            + System.Convert.ToString(loldatatable.Rows[i]["REF_NUMBER"]) + "~"
                                            + LcReservedField + "~" + lcBSERetErr + "~" + Convert.ToString(System.Convert.ToDouble(loldatatable.Rows[i]["fromesttax"])) + "~"
                                            + Convert.ToString(System.Convert.ToDouble(loldatatable.Rows[i]["fromsttax"])) + "~"
                                            + Convert.ToString(System.Convert.ToString(loldatatable.Rows[i]["fromsttax"])) + "~"
                                            + Convert.ToString(System.Convert.ToString(loldatatable.Rows[i]["fromsttax"])) + "~"
                                            + Convert.ToString(loldatatable.Rows[i]["BRANCH_CODE"]).Trim() + "~"
                                            + Lcoldattemptcnt + "~" + (loldbalanceamount).ToString() + "~"
                                            + lcClientgeneralcode + "~" + Convert.ToString(loldatatable.Rows[i]["dynexchcode"]) + "~"
                                            + (lcbalanceamount).ToString() + "~"
                                            + Convert.ToString(System.Convert.ToDouble(loldatatable.Rows[i]["brokpaid"])) + "~"
                                            + lcTradingCode + "~" + lcallocationcode + "~" + lcSecurityPOA + "~" + tdTransactiondate.ToString("dd-MMM-yyyy") + "~"
                                            + lcSettlementmethod + "~" + lcSIPcode + "~" + tdTransactiondate.ToString("dd-MMM-yyyy") + "~"
                                            + Convert.ToString(System.Convert.ToDouble(loldatatable.Rows[i]["Taxamt"])) + "~"
                                            + Convert.ToString(System.Convert.ToDouble(loldatatable.Rows[i]["dramt"]))
                                            + "~" + "~" + "~" + "~" + "~");

                                            #region transperd
                                            // First marks the matched rows as sent: status 2,
                                            // error code 00 and the database's current date as
                                            // file date. Rows are matched by client, firm,
                                            // division DB and the exact dramt read above, so every
                                            // row of that client with the same debit amount is
                                            // updated together.
                                            loUpdcommand.CommandText = "update dmi_client_extdet set transperdstatus = 2 , "
                                                   + "transperderrorcode = :transperderrorcode ,transferdfiledate = sysdate";
                                            loUpdcommand.CommandText += " where "
                                                    + " dramount = :dramount and firmnumber = :firmnumber ";
                                            loUpdcommand.CommandText += " and client_code = :client_code ";
                                            loUpdcommand.CommandText += "   and division = 'DB'  ";
                                            loUpdcommand.Parameters.Clear();
                                            // Parameters are added in the order their placeholders
                                            // appear. ODP.NET binds by position unless BindByName
                                            // is set, so the two orders must stay aligned.
                                            OracleParameter loParatrans = loUpdcommand.Parameters.Add("transperderrorcode", "00");
                                            OracleParameter loParamdrams = loUpdcommand.Parameters.Add("dramount", System.Convert.ToDouble(loldatatable.Rows[i]["dramt"]));
                                            loUpdcommand.Parameters.Add("firmnumber", loldclasslibrary.gcFirmnumber);
                                            OracleParameter loParascro = loUpdcommand.Parameters.Add("client_code", System.Convert.ToString(loldatatable.Rows[i]["client_id"]));

                                            int tmp = loUpdcommand.ExecuteNonQuery();
                                            #endregion

                                            #region transperdattempcnt
                                            // Runs after the first update because it matches
                                            // transperderrorcode 00, which that update has just
                                            // written; it adds one to the attempt count, limited
                                            // to the listed transtype values.
                                            loUpdcommand.CommandText = "update dmi_client_extdet set transperdattempcnt = nvl(transperdattempcnt,0) + 1  ";
                                            loUpdcommand.CommandText += " where "
                                                    + " transperderrorcode = :transperderrorcode and dramount = :dramount and firmnumber = :firmnumber ";
                                            loUpdcommand.CommandText += "   and division = 'DB'  and transtype in ( 'NSDLBANK', 'NSDLSTT', 'NSDLTXC', 'NSDLSEC', 'STHKMARJN', 'NONPAY', 'F&O' ) and client_code = :client_code ";
                                            loUpdcommand.Parameters.Clear();
                                            loUpdcommand.Parameters.Add("transperderrorcode", "00");
                                            loParamdrams = loUpdcommand.Parameters.Add("dramount", System.Convert.ToDouble(loldatatable.Rows[i]["dramt"]));
                                            OracleParameter loParafirm = loUpdcommand.Parameters.Add("firmnumber", loldclasslibrary.gcFirmnumber);
                                            loUpdcommand.Parameters.Add("client_code", System.Convert.ToString(loldatatable.Rows[i]["client_id"]));

                                            tmp = loUpdcommand.ExecuteNonQuery();
                                            #endregion

                                            #region transperddone
                                            // Sets NSDLDONE, which together with status 2 keeps
                                            // these rows out of the select on a later run; unlike
                                            // the two updates above, it carries no division
                                            // condition.
                                            loUpdcommand.CommandText = "update dmi_client_extdet set  transperddone = 'NSDLDONE'  where  transperderrorcode = :transperderrorcode  ";
                                            loUpdcommand.CommandText += " and dramount = :dramount and firmnumber = :firmnumber ";
                                            loUpdcommand.CommandText += "  and transtype in ( 'NSDLBANK', 'NSDLSTT', 'NSDLTXC', 'NSDLSEC', 'STHKMARJN', 'NONPAY', 'F&O' ) and client_code = :client_code ";

                                            loUpdcommand.Parameters.Clear();
                                            loUpdcommand.Parameters.Add("transperderrorcode", "00");
                                            loParamdrams = loUpdcommand.Parameters.Add("dramount", System.Convert.ToDouble(loldatatable.Rows[i]["dramt"]));
                                            loUpdcommand.Parameters.Add("firmnumber", loldclasslibrary.gcFirmnumber);
                                            loUpdcommand.Parameters.Add("client_code", System.Convert.ToString(loldatatable.Rows[i]["client_id"]));
                                            loUpdcommand.ExecuteNonQuery();
                                            #endregion
                                        }
                                        if (loldatafile != null)
                                        {
                                            loldatafile.WriteLine("0");
                                            loldatafile.Close();
                                        }
                                        // The vallan entry is converted to Int32, so a non-numeric
                                        // entry throws and ends in the catch. If the copy reports
                                        // false, this entry's updates are rolled back and the call
                                        // fails, while entries committed earlier in the loop stay
                                        // committed.
                                        if (CopyFiletoServer(lcFilename, loldclasslibrary, larexchangecode[li], larbooktypecode[li], larbooktype[li], System.Convert.ToInt32(larvallan[li])) == false)
                                        {
                                            if (loOracletransaction != null)
                                            {
                                                if (loOracletransaction.Connection != null)
                                                {
                                                    loOracletransaction.Rollback();
                                                }
                                            }
                                            if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                                            {
                                                loldclasslibrary.gcConn.Close();
                                            }
                                            return false;
                                        }
                                        // Committing only after CopyFiletoServer returns true
                                        // keeps the sent marks in line with files it accepted.
                                        loOracletransaction.Commit();
                                    }
                                }

                            }
                        }
                    }

                }

                // Success sets gcErrormessage to 0, also when no entry produced a file.
                loldclasslibrary.gcErrormessage = "0";

                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return true;

            }
            #region Exception
            //if the query has exception then write it to the error log
            catch (System.Exception loEx)
            {
                string lcactionname = string.Empty;

                // Extracts text from the stack trace after the first "--> " marker found past
                // position 0. The substring starts six characters after the start of the marker,
                // which skips the four marker characters and the two that follow.
                if (System.Text.RegularExpressions.Regex.IsMatch(loEx.StackTrace, "--> "))
                {
                    if (System.Text.RegularExpressions.Regex.Match(loEx.StackTrace, "--> ").Index > 0)
                    {
                        lcactionname = System.Convert.ToString(loEx.StackTrace.Substring(loEx.StackTrace.IndexOf("--> ", 0) + 6));
                    }
                }
                loldclasslibrary.gcErrormessage = "Error: " + loEx.Message + System.Environment.NewLine + "Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + "at" + lcactionname;
                // lcSql holds the last query text built, which once the loop has started is the
                // customer select rather than any update command.
                loldclasslibrary.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, loEx.StackTrace, loldclasslibrary.gcErrormessage, "", "", lcSql);

                // After Commit or Rollback an OracleTransaction no longer has a Connection, so
                // this rolls back only a transaction that is still open, such as the current
                // entry's; entries already committed are kept.
                if (loOracletransaction != null)
                {
                    if (loOracletransaction.Connection != null)
                    {
                        loOracletransaction.Rollback();
                    }
                }
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                // The writer may already be closed from an earlier entry; it is closed here in
                // case the failure came while a file was still being written.
                if (loldatafile != null)
                {
                    loldatafile.Close();
                }
                return false;
            }

            #endregion

        }
    }
}
