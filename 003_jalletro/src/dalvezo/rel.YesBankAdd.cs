/*
 * Turns a payment XML file into rows shaped like the FIN.YESBANK_MASTER table and records the
 * import. Yesbankadd checks the connection, process bitness, file, series tag and period lock. It
 * then reads the XML and, for each record with a cheque number, looks up a series number, a group
 * code and a posting date in Oracle. Each such record becomes a new row in the returned table and
 * a line in a text file. AddBindValue attaches named bind values to each query built on the shared
 * adapter field, and each return after the first check closes the shared connection if it is open.
 */
using System;
using System.Linq;
using System.Data;
using System.IO;
using System.Data.SqlClient;
using System.Dynamic;
using System.Data.OleDb;
using System.Net.Mail;

using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Reflection;
#region Oracle
using Oracle.ManagedDataAccess;
using Oracle.ManagedDataAccess.Client;
#endregion


namespace dalvezo
{
    public partial class rel
    {

        /// <summary>
        /// Returns the YESBANK_MASTER rows already stored plus one appended row per XML record with
        /// a non-empty v_no, or null when any check or query fails.
        /// </summary>
        public System.Data.DataTable Yesbankadd(string tcYesbankXmlfile, Ldcommon.ldclasslibrary loLdcommon
                                  , Ldcommon.ldclasslibrary loAldeRia, Ldcommon.ldclasslibrary loLdmasters
                                  , DateTime tdVoucherdate, string tcSeriescode, string tcSeriestag
                                  , string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4
                                  , string tcCashbankcode, string tcExchangecode
                                  , string tcFilepath, DateTime tdShortdate
                                  , int tnCommodity, out string tcFilename
                                  , Int32 tnPurpose)
        {
            // The columns of lodata come from the YESBANK_MASTER select below, so every name
            // assigned on a new row must be one of those columns.
            DataTable lodata = new DataTable();
            tcFilename = null;

            // The caller must open the connection beforehand; this method never opens it, and on
            // this path it only sets the error text.
            if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "Database connection not found!";
                return null;
            }

            // A 32-bit process on a 64-bit OS is rejected; the check above guarantees the
            // connection is open here, so the inner branch closes it and returns null.
            if (Environment.Is64BitOperatingSystem)
            {
                if (!Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = " - Upgrade the application to x64 OR \n - Correct the compilation option of the assemblies ( Targetplatform - AnyCPU";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                        return null;
                    }
                }
            }

            StreamReader loStreamReader = null;
            // Both streams are declared outside the try so the catch block can close them.
            StreamWriter loStreamWriter = null;

            try
            {
                if (!File.Exists(tcYesbankXmlfile))
                {
                    loLdcommon.gcErrormessage = "The Yes Bank XML file " + tcYesbankXmlfile + " not exists!";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                #region Getconnection string

                string lcExltable = String.Empty;

                lcExltable = "SELECT serial_no, instr_type, customer_tpin, beneficiary_account_no, ifsc_code, micr_code, phone1, phone2, email, ";
                lcExltable += "city, state_code, country, counter_party, narrative1, narrative2, narrative3, narrative4, ";
                lcExltable += "flag, post_dt, chqcode, chqdate, ntgroupcode, company_debit_amt, cashbank_name, ac_no, cashbank_code, ";
                lcExltable += "exchange_code, exchange_name, currency_code, currency_name, order_id, instmentdt ";
                lcExltable += "FROM FIN.YESBANK_MASTER ";

                // Fill supplies both the column set and the existing master rows, so the returned
                // table starts with those rows before any new ones.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcExltable, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(lodata);
                #endregion
                // The value is trimmed first, so " M " passes but "m" does not; this runs after
                // the master read, which is then discarded with the null result.
                if (tcSeriestag.Trim() != "M")
                {
                    loLdcommon.gcErrormessage = " Invalid series tag, allowed only \"M\" series ";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // Only a result of exactly 1 continues; any other value returns null without this
                // method setting gcErrormessage.
                int lnErrFlag = loLdcommon.checklockstatus("FIN", "N", "N", 0, "N", tdVoucherdate, true);

                if (lnErrFlag != 1)
                {
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                DataTable FINAL_DATA = new DataTable();
                // The loop reads the columns v_no, v_amt, beneficiary_ac_number, beneficiary_ifsc,
                // email_id and mobile_no; a record set lacking one of them throws and ends in the
                // catch block.
                FINAL_DATA.ReadXml(tcYesbankXmlfile);

                #region Create Hassin File
                DataTable lodataTemp = new DataTable();

                String lcDestinationPath = String.Empty;

                // An empty or all-space path falls back to the user's temp folder.
                if (tcFilepath.Trim() == "")
                {
                    lcDestinationPath = System.IO.Path.GetTempPath();
                }
                else
                {
                    lcDestinationPath = tcFilepath.Trim();
                }

                string lcSourcef = System.IO.Path.GetRandomFileName() + @".txt";
                // The name has the form CB1_<18-digit timestamp>_<random name>.txt for a cash/bank
                // code "CB1", so two calls in the same tick still get different files.
                String lcDestf = lcDestinationPath + @"//" + tcCashbankcode.Trim() + @"_" + DateTime.Now.ToString("yyyyMMddHHmmssffff") + @"_" + lcSourcef;

                loStreamWriter = new StreamWriter(lcDestf);

                // lnRowscount counts every XML record, including skipped ones, while lnCounter
                // counts only rows actually added; both are reported at the end.
                int lnRowscount = FINAL_DATA.Rows.Count;
                int lnCounter = 0;
                int lnRow = 0;
                while (lnRow <= FINAL_DATA.Rows.Count - 1)
                {
                    // Records whose v_no is null or empty are skipped and appear neither in the
                    // output table nor in lnCounter.
                    if (!string.IsNullOrEmpty(Convert.ToString(FINAL_DATA.Rows[lnRow]["v_no"])))
                    {
                        lcExltable = string.Empty;
                        // Clear removes the rows of the previous iteration but keeps its columns,
                        // so Rows[0] below always refers to this iteration's lookup.
                        lodataTemp.Clear();

                        lcExltable = "SELECT code, variable_name, value, table_name, ";
                        lcExltable += "  display_names, remarks FROM firm_master ";
                        lcExltable += "WHERE code = :code ";

                        lcExltable += "AND year = :year ";
                        lcExltable += "  AND series_code = :series_code ";
                        // Because of the LIKE, any firm_master tag containing the series tag
                        // matches; only the first returned row is used.
                        lcExltable += "  AND tag LIKE '%' || :tag || '%' ";
                        loLdcommon.moDataadapter = new OracleDataAdapter(lcExltable, loLdcommon.gcConn);
                        AddBindValue(loLdcommon.moDataadapter, "code", loLdcommon.gcFirmnumber);
                        AddBindValue(loLdcommon.moDataadapter, "year", loLdcommon.gcFinancialyear);
                        AddBindValue(loLdcommon.moDataadapter, "series_code", tcSeriescode);
                        AddBindValue(loLdcommon.moDataadapter, "tag", tcSeriestag);
                        loLdcommon.moDataadapter.Fill(lodataTemp);

                        if (lodataTemp.Rows.Count == 0)
                        {
                            loLdcommon.gcErrormessage = "Series details not found, Please check";
                            if (loStreamWriter != null) { loStreamWriter.Close(); }
                            if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }
                            return null;
                        }

                        int lnVoucherno = Convert.ToInt32(lodataTemp.Rows[0]["value"]);
                        // The stored value minus one becomes the number, and the value is only
                        // read here, so records in one run get the same number unless firm_master
                        // changes between iterations.
                        String lcVtype = (lnVoucherno - 1).ToString().Trim();

                        // For series code "AB" and a stored value of 125 this gives "MAB
                        // 0000124": "M", the code padded to 5 characters, then 124 padded to 7
                        // digits.
                        String lcCVno = "M" + tcSeriescode.PadRight(5, ' ') + lcVtype.PadLeft(7, '0');

                        String lcCustPaymentType = @"PAYMENT";
                        string lcPart = @"N";
                        string lcCostcentrecode = @"0001";
                        String lcErece = @"N";
                        String lcBlock_cint = @"N";

                        Int32 tnNarrationsr = 0;

                        #region Product Group Code
                        DataTable lodataproductgrp = new DataTable();

                        lcExltable = "SELECT COUNT(*) AS related_count ";
                        lcExltable += "FROM ntgroup_chq_master c ";
                        lcExltable += "WHERE c.company_code = :company_code ";
                        lcExltable += "AND c.chqcode = :chqcode ";
                        lcExltable += "AND c.ntgroupcode = :ntgroupcode ";
                        lcExltable += "AND c.chq_purpose = 'N' ";

                        loLdcommon.moDataadapter = new OracleDataAdapter(lcExltable, loLdcommon.gcConn);
                        AddBindValue(loLdcommon.moDataadapter, "company_code", loLdcommon.gcFirmnumber);
                        AddBindValue(loLdcommon.moDataadapter, "chqcode", Convert.ToString(FINAL_DATA.Rows[lnRow]["v_no"]));
                        AddBindValue(loLdcommon.moDataadapter, "ntgroupcode", tcExchangecode);
                        loLdcommon.moDataadapter.Fill(lodataproductgrp);

                        string lcRelated_Ntgroup = tcExchangecode;

                        // When the exchange code is not linked to this cheque code, the highest
                        // linked group code is used instead. MAX over no rows still yields one row
                        // holding NULL, so the count check passes and Convert.ToString turns the
                        // NULL into an empty string.
                        if (Convert.ToInt16(lodataproductgrp.Rows[0]["related_count"]) == 0)
                        {
                            lodataproductgrp.Clear();
                            lcExltable = "SELECT MAX(c.ntgroupcode) AS related_ntgroup ";
                            lcExltable += "FROM ntgroup_chq_master c ";
                            lcExltable += "WHERE c.company_code = :company_code ";
                            lcExltable += "AND c.chqcode = :chqcode ";
                            lcExltable += "AND c.chq_purpose = 'N' ";

                            loLdcommon.moDataadapter = new OracleDataAdapter(lcExltable, loLdcommon.gcConn);
                            AddBindValue(loLdcommon.moDataadapter, "company_code", loLdcommon.gcFirmnumber);
                            AddBindValue(loLdcommon.moDataadapter, "chqcode", Convert.ToString(FINAL_DATA.Rows[lnRow]["v_no"]));
                            loLdcommon.moDataadapter.Fill(lodataproductgrp);

                            if (lodataproductgrp.Rows.Count != 0)
                            {
                                lcRelated_Ntgroup = Convert.ToString(lodataproductgrp.Rows[0]["related_ntgroup"]);
                            }
                        }

                        #endregion



                        DataTable lodataCurtranVtype = new DataTable();
                        // The database clock, not the local one, supplies the fallback posting
                        // date.
                        lcExltable = "SELECT sysdate FROM dual";
                        loLdcommon.moDataadapter = new OracleDataAdapter(lcExltable, loLdcommon.gcConn);
                        loLdcommon.moDataadapter.Fill(lodataCurtranVtype);

                        DateTime ldCur_date = Convert.ToDateTime(lodataCurtranVtype.Rows[0]["sysdate"]);
                        lodataCurtranVtype.Clear();

                        // The query returns the latest non-cancelled voucher date on or before the
                        // voucher date for this cheque code, or the database date when none
                        // exists. The commodity variant further limits it to the given exchange
                        // and to commodflag 'Y'.
                        if (tnCommodity == 0)
                        {
                            lcExltable = "SELECT NVL(MAX(f.vdate), :cur_date) AS vdate ";
                            lcExltable += "FROM finacc_master f ";
                            lcExltable += "WHERE f.firm_code = :firm_code ";
                            lcExltable += "AND f.chqcode = :chqcode ";
                            lcExltable += "AND f.vdate <= :voucher_date ";
                            lcExltable += "AND f.cancel = 'N'";
                        }
                        else
                        {
                            lcExltable = "SELECT NVL(MAX(f.vdate), :cur_date) AS vdate ";
                            lcExltable += "FROM finacc_master f ";
                            lcExltable += "WHERE f.firm_code = :firm_code ";
                            lcExltable += "AND f.exchange_code = :exchange_code ";
                            lcExltable += "AND f.chqcode = :chqcode ";
                            lcExltable += "AND f.vdate <= :voucher_date ";
                            lcExltable += "AND f.commodflag = 'Y' AND f.cancel = 'N'";
                        }

                        loLdcommon.moDataadapter = new OracleDataAdapter(lcExltable, loLdcommon.gcConn);
                        AddBindValue(loLdcommon.moDataadapter, "cur_date", ldCur_date.Date);
                        AddBindValue(loLdcommon.moDataadapter, "firm_code", loLdcommon.gcFirmnumber);
                        // Binding is by name, so the order of these calls does not matter;
                        // exchange_code is added only when the commodity query contains
                        // :exchange_code.
                        if (tnCommodity != 0)
                        {
                            AddBindValue(loLdcommon.moDataadapter, "exchange_code", tcExchangecode);
                        }
                        AddBindValue(loLdcommon.moDataadapter, "chqcode", Convert.ToString(FINAL_DATA.Rows[lnRow]["v_no"]));
                        AddBindValue(loLdcommon.moDataadapter, "voucher_date", tdVoucherdate.Date);
                        loLdcommon.moDataadapter.Fill(lodataCurtranVtype);

                        DataRow loNewrow = lodata.NewRow();
                        loNewrow["serial_no"] = lcCVno;
                        // The posting date is stored as day/month/year text, not as a DateTime.
                        loNewrow["post_dt"] = Convert.ToDateTime(lodataCurtranVtype.Rows[0]["vdate"]).ToString("dd/MM/yyyy");
                        loNewrow["cashbank_code"] = tcCashbankcode;
                        loNewrow["ntgroupcode"] = lcRelated_Ntgroup;
                        loNewrow["beneficiary_account_no"] = FINAL_DATA.Rows[lnRow]["beneficiary_ac_number"].ToString();
                        loNewrow["flag"] = "N";
                        // The amount passes through a double, so a value like "1500.50" is written
                        // as "1500.5" where the current culture uses '.' as the decimal separator.
                        loNewrow["company_debit_amt"] = Convert.ToString(Convert.ToDouble(FINAL_DATA.Rows[lnRow]["v_amt"]));
                        loNewrow["instr_type"] = lcCustPaymentType;
                        loNewrow["counter_party"] = lcPart;
                        loNewrow["chqcode"] = Convert.ToString(FINAL_DATA.Rows[lnRow]["v_no"]);
                        loNewrow["company_debit_amt"] = Convert.ToString(Convert.ToDouble(FINAL_DATA.Rows[lnRow]["v_amt"]));
                        loNewrow["ac_no"] = lcCostcentrecode;
                        loNewrow["narrative1"] = tcNarrationline1;
                        loNewrow["narrative2"] = tcNarrationline2;
                        loNewrow["narrative3"] = tcNarrationline3;
                        loNewrow["narrative4"] = tcNarrationline4;
                        loNewrow["currency_code"] = "INR";
                        loNewrow["micr_code"] = "N";
                        loNewrow["ifsc_code"] = Convert.ToString(FINAL_DATA.Rows[lnRow]["beneficiary_ifsc"]);
                        loNewrow["phone2"] = "N";
                        loNewrow["email"] = Convert.ToString(FINAL_DATA.Rows[lnRow]["email_id"]);
                        loNewrow["phone1"] = Convert.ToString(FINAL_DATA.Rows[lnRow]["mobile_no"]);
                        loNewrow["customer_tpin"] = lcErece;
                        loNewrow["city"] = "N";
                        // tnNarrationsr is always 0 here, so state_code is written as "0".
                        loNewrow["state_code"] = Convert.ToString(tnNarrationsr);
                        loNewrow["country"] = lcBlock_cint;
                        loNewrow["cashbank_name"] = "N";
                        loNewrow["exchange_name"] = "N";
                        loNewrow["currency_name"] = "INDIAN RUPEE";
                        loNewrow["exchange_code"] = "N";
                        // The caller's purpose number is stored in order_id.
                        loNewrow["order_id"] = tnPurpose;
                        lodata.Rows.Add(loNewrow);

                        // One line per added row, holding its serial number, so the file's line
                        // count equals lnCounter.
                        loStreamWriter.WriteLine("  CHQCode : " + Convert.ToString(lcCVno));
                        lnCounter = lnCounter + 1;
                    }
                    lnRow = lnRow + 1;
                }
                #endregion

                // The writer is closed before the file's length and write time are read, so all
                // buffered lines are flushed and counted.
                if (loStreamWriter != null) { loStreamWriter.Close(); }

                // Records the import with the output file, the exchange code, the total and added
                // record counts, and the file's size and last write time.
                string lcUserResult = loLdcommon.setUserImportFilesstat(DateTime.Now, "YESBANK", lcDestf.Trim(), tcExchangecode, "N", 0
                                           , lnRowscount, lnCounter, new FileInfo(lcDestf).Length, File.GetLastWriteTime(lcDestf));
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                return lodata;
            }
            catch (Exception loException)
            {
                int lnLineno = 0;
                // A ":line N" part appears in a stack trace only when debug symbols are available;
                // otherwise lnLineno stays 0 in the message.
                if (Regex.IsMatch(loException.StackTrace, ":line"))
                {
                    if (Regex.Match(loException.StackTrace, ":line").Index > 0)
                    {
                        int.TryParse(Regex.Match(loException.StackTrace, @":line (\d+)").Groups[1].Value, out lnLineno);
                    }
                }
                if (loStreamReader != null) { loStreamReader.Close(); }
                if (loStreamWriter != null) { loStreamWriter.Close(); }

                loLdcommon.gcErrormessage = string.Concat("Error : ", loException.Message, Environment.NewLine
                                            , "Method : ", MethodBase.GetCurrentMethod().Name, " Line : ", lnLineno);
                // The full stack trace and the composed message are logged with the firm number
                // and user id before the connection is closed.
                loLdcommon.WriteToErrorLog("Yesbankadd", loException.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, "");
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
            }
        }

        /// <summary>
        /// BindByName makes ODP.NET match parameters to the :names in the SQL rather than by
        /// position, its default. A null value is sent as DBNull.Value so the database receives SQL
        /// NULL. Each query uses a new adapter, so parameters never carry over between queries.
        /// </summary>
        private static void AddBindValue(OracleDataAdapter toAdapter, string tcName, object toValue)
        {
            toAdapter.SelectCommand.BindByName = true;
            toAdapter.SelectCommand.Parameters.Add(tcName, toValue ?? DBNull.Value);
        }
    }
}
