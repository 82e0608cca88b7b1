/*
 * Builds a bank payment export: for each payment-formula row it resolves the paying bank, the
 * account code and a voucher number, checks the account and company set-up in the database, and
 * writes one tilde-separated line to a text file. Input comes from three XML files (batch
 * accounts, payment formulas and per-bank details), from tables queried over loLdcommon's
 * connection, and from a bank master returned by getBankmaster. Voucher numbers come from one of
 * two sources, chosen by tnRtgsgeneratechequeno and the payment method. One source is in-memory
 * counters in the batch and detail tables, which are advanced per payment. The other is
 * vouchertypecontrol. loLdcommon is shared state: its connection must be open on entry, each query
 * replaces its moDataadapter field, and gcErrormessage carries the result text on both success and
 * failure. Every failure after the first check closes the connection, while the successful path
 * returns with it still open.
 */
using System;
using System.Linq;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;

namespace riskdetails
{
    public partial class riskinfo
    {
        /// <summary>
        /// Writes one tilde-separated record per payment-formula row whose paynetamt is non-zero,
        /// to ExportPayment_&lt;yyyyMMdd&gt;.txt under tcFilepath, or under the temp folder when
        /// tcFilepath is blank. On success it returns true and sets tcPaymentexportfile. On any
        /// failure it returns false, leaves tcPaymentexportfile null and puts the reason in
        /// gcErrormessage.
        /// </summary>
        public bool Paytoreleasesave(string tcPayxmlfile, Ldcommon.ldclasslibrary loAldeRia, Ldcommon.ldclasslibrary loLdmasters, Ldcommon.ldclasslibrary loLdcommon, string tcPayformulaxmlfile, string tcPaytrfxmlfile, string tcFilepath, string tcExchangecode, DateTime tdVoucherdate, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, out string tcPaymentexportfile, int tnRtgsgeneratechequeno, int tnUsecommonsequence ,int tnPurpose)
        {
            // It is declared before the try so the catch block can pass the last SQL text to the
            // error log. Each query below either resets this string or builds it up from empty, so
            // after a failure it holds the statement most recently built here.
            string lcSqlstatement = string.Empty;
            // Assigning the out parameter first satisfies the compiler for every early return.
            // Only the success path replaces it with the written file's path.
            tcPaymentexportfile = null;
            // It is declared outside the try so that the early returns inside the loop and the
            // catch block can all close it. It stays null until just before the loop, which is why
            // every close checks for null first.
            StreamWriter writer = null;
            try
            {
                
                // The connection must already be open, because this method never opens it. This
                // first failure returns without closing anything, since the connection is not
                // open.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Oracle Connection is Close, Please Check Connection of Exception Log";
                    return false;
                }

                // A 32-bit process on a 64-bit operating system is rejected here. On a 32-bit
                // operating system the check is skipped entirely.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!(Environment.Is64BitProcess))
                    {
                        loLdcommon.gcErrormessage = "You must be compatable platform to the Oracle Driver";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return false;
                    }
                }
                
                // The three input files are checked in a fixed order: batch, then formula, then
                // detail. When several are missing, only the first one's path is reported, and the
                // caller sees the next one only on a later run.
                if (System.IO.File.Exists(tcPayxmlfile) == false)
                {
                    loLdcommon.gcErrormessage = "Payment batch xml file not found " + tcPayxmlfile + " Please check.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }

                if (System.IO.File.Exists(tcPayformulaxmlfile) == false)
                {
                    loLdcommon.gcErrormessage = "Payment formula xml file not found " + tcPayformulaxmlfile + " Please check.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }

                if (System.IO.File.Exists(tcPaytrfxmlfile) == false)
                {
                    loLdcommon.gcErrormessage = "Payment detail xml file not found " + tcPaytrfxmlfile + " Please check.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }

                DataTable dtPayxmlfile = new DataTable();
                // If the file cannot be loaded into a table, ReadXml throws. The catch block then
                // reports that failure, and the row-count message below is never reached.
                dtPayxmlfile.ReadXml(tcPayxmlfile);
                // The batch file must hold exactly two account rows. Row 0 is used for CHQ/RTGS
                // and row 1 for every other method.
                if (dtPayxmlfile.Rows.Count != 2)
                {
                    loLdcommon.gcErrormessage = "Working File not having values, Payment Not able to Generate. Please check the Payment batch";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }

                

                // This loads every voucher type row for the firm. Only vouchertypecode and legend1
                // to legend4 are read later, through the primary key set below.
                DataTable dsBatchmaster = new DataTable();
                lcSqlstatement = lcSqlstatement + "Select vouchertypecode , vouchertypedesc , vouchertypetype , vouchertypecategory , vouchertypeaccountcode ";
                lcSqlstatement = lcSqlstatement + " ,vouchertypecodecashaccountcode,vouchertypecodecashaccountcode2";
                lcSqlstatement = lcSqlstatement + " ,vouchertypecodeaddressid,vouchertypechqprintaddress,vouchertypecodeformcode1,vouchertypecodeformcode2,vouchertypecodeformcode3";
                lcSqlstatement = lcSqlstatement + " ,vouchertypecodeformcode4,vouchertypecodeformcode5";
                lcSqlstatement = lcSqlstatement + " ,vouchertypecodeformcode6,vouchertypecodeformcode7";
                lcSqlstatement = lcSqlstatement + " , vouchertypecodeformcode8,vouchertypecodeformcode9,vouchertypecodeformcode10";
                lcSqlstatement = lcSqlstatement + " , vouchertypecodeprintformat,vouchertypecodereprintformat";
                lcSqlstatement = lcSqlstatement + " , legend1, legend2, legend3, legend4";
                lcSqlstatement = lcSqlstatement + " , vouchertypecodeactiveyn ";
                lcSqlstatement = lcSqlstatement + "  from vouchertypemasterpay WHERE FIRM_cNumber = '" + loLdcommon.gcFirmnumber + "'";
                // moDataadapter is a shared field on loLdcommon, and each query in this method
                // replaces it. After a failure it therefore refers to the adapter of the most
                // recent query.
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(dsBatchmaster);
                // The primary key lets Rows.Find match a payment method to its voucher type row,
                // in order to pick up legend1 to legend4.
                dsBatchmaster.PrimaryKey = new[] { dsBatchmaster.Columns["vouchertypecode"] };


                DataTable dsBankmaster = new DataTable();
                // Only the lun column of this table is used later, when the narration legends are
                // built.
                dsBankmaster = loLdmasters.getBankmaster(1, 1, "Select bankcode , bankname, bankpayformat ,bankrdformat, BankOVerdraftaccYN, lun  from bankmaster WHERE bankcode = IFNULL(bankcode,'0') ", "0", "0", 1, loLdcommon);
                // Setting the key throws if bankcode repeats in the returned rows, which ends the
                // export in the catch block. The key lets Rows.Find look up a formula row's
                // vouchertypecode.
                dsBankmaster.PrimaryKey = new[] { dsBankmaster.Columns["bankcode"] };

                DataTable dsDebitBankpayformula = new DataTable();
                dsDebitBankpayformula.ReadXml(tcPayformulaxmlfile);
                // The key makes banktcde plus voucherslno unique. ReadXml data with a duplicate
                // pair throws here.
                dsDebitBankpayformula.PrimaryKey = new[] { dsDebitBankpayformula.Columns["banktcde"], dsDebitBankpayformula.Columns["voucherslno"] };
                // In Accounting order, rows are processed by descending banktcde. The ToTable copy
                // drops the primary key set above.
                if (loLdcommon.gcReportorder.Trim() == "Accounting")
                {
                    dsDebitBankpayformula.DefaultView.Sort = "banktcde Desc";
                    dsDebitBankpayformula = dsDebitBankpayformula.DefaultView.ToTable();
                }

                DataTable dsBatchpay = new DataTable();
                // For each BankaccountcodePay value, the detail file supplies an account code and
                // a running voucher number. The numbers are advanced in memory as payments use
                // them, and this method never writes the table back to the file.
                dsBatchpay.ReadXml(tcPaytrfxmlfile);

                 DataTable dtPayvoucherctl = new DataTable();
                lcSqlstatement = "";
                lcSqlstatement = lcSqlstatement + " Select  ";
                lcSqlstatement = lcSqlstatement + " frm_cYear, FIRM_cNumber, vouchertypecode , vouchertypecategory ";
                lcSqlstatement = lcSqlstatement + ", vouchertypeprefixunit, vouchertypeformatedno, vouchertypevoucherno";
                lcSqlstatement = lcSqlstatement + ",  vouchertypepostingyn, vouchertypetdatetime ";
                lcSqlstatement = lcSqlstatement + ",  vouchertypelastuseyear, vouchertypelastvoucherno ";
                lcSqlstatement = lcSqlstatement + ", vouchertypesuffixunit ";
                lcSqlstatement = lcSqlstatement + ",Userkey,accountingyear";
                lcSqlstatement = lcSqlstatement + " from vouchertypecontrol where FIRM_cNumber = '" + loLdcommon.gcFirmnumber + "'";


                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                // These control rows are filtered in memory for each payment, by banktcde and by
                // category. Whether a row is found helps decide if a payment takes the fixed batch
                // rows or the detail file.
                loLdcommon.moDataadapter.Fill(dtPayvoucherctl);

                int lnRiskdetailsrowno = 0;
                string filepath = string.Empty;

                // The write-permission check runs before the blank-path fallback, so
                // Createdirectory receives the raw tcFilepath.
                bool llRetval = loLdcommon.Createdirectory(tcFilepath);
                // Only the boolean result of Createdirectory matters here. A false result stops
                // the export before any output file is created.
                if (llRetval == false)
                {
                    loLdcommon.gcErrormessage = "No Write Previlage, Payment Not able to Generate.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }

                // A blank or whitespace-only path falls back to the system temp folder. Otherwise
                // the trimmed path is used.
                if (tcFilepath.Trim() == "")
                {
                    filepath = System.IO.Path.GetTempPath();
                }
                else
                {
                    filepath = tcFilepath.Trim();
                }

                // One table is reused for every payment's account lookup. It is cleared at the
                // start of each row, so a previous payment's account row never carries over.
                DataTable msDestBankpayformulatemp = new DataTable();
                // The name uses only today's date, so a second run on the same day overwrites the
                // earlier file.
                string NBNxmlfilename = filepath + "\\ExportPayment_" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
                // A StreamWriter built from a path alone creates or truncates the file and writes
                // UTF-8 without a byte order mark. The file exists from this point on, so any
                // later failure leaves it holding whatever records were written before that
                // failure.
                writer = new StreamWriter(NBNxmlfilename);

                // Records are written in the order of dsDebitBankpayformula. That is the file
                // order, or descending banktcde when the report order is Accounting.
                for (int ndbformulacount = 0; ndbformulacount <= dsDebitBankpayformula.Rows.Count - 1; ndbformulacount++)
                {
              
                    if ( Convert.ToDouble( dsDebitBankpayformula.Rows[ndbformulacount]["paynetamt"]) != 0)
                    {
                        lcSqlstatement = string.Empty;
                        msDestBankpayformulatemp.Clear();
                        // The quotes are part of the value. They let it be spliced straight into
                        // the account query as an SQL string literal, and they also appear at the
                        // start of the DispBankAC field.
                        string lcVouchertype = "'0301001'";
                        string lcBankaccountcode = string.Empty;
                        string lcBankcode = string.Empty;
                        // Stays 0 when no number source matches, for example a knocked-off row
                        // whose paybankcode has no BankaccountcodePay row in the detail file. That
                        // 0 is then written as the cheque number.
                        long lcChequelno = 0;

                        DataRow[] orBatchmaster_list;
		                DataRow[] orBatchmaster_list1;
                        DataRow[] oBatchpay_list;

                        // A knockedoff value of 0 means the paying bank is resolved from the batch
                        // file or the voucher control table. Any other value takes paybankcode and
                        // paybankaccountcode straight from the formula row.
                        if (Convert.ToInt32(dsDebitBankpayformula.Rows[ndbformulacount]["knockedoff"]) == 0)
                        {
                            // This branch runs when cheque numbers come from the files rather than
                            // the database. That is the case whenever tnRtgsgeneratechequeno is 0,
                            // or the method is anything other than CHQ, RTGS or EFT.
                            if (tnRtgsgeneratechequeno == 0 || (Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["paymetthod"]).Trim() != "CHQ" && Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["paymetthod"]).Trim() != "RTGS" && Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["paymetthod"]).Trim() != "EFT"))
                            {
                                // RTGS is looked up under the CHQ category, so RTGS payments share
                                // the cheque voucher control rows.
                                orBatchmaster_list = dtPayvoucherctl.Select("vouchertypecode in ('" + (Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["banktcde"])) + "') and vouchertypecategory = '" + (Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["paymetthod"]).Replace("RTGS", "CHQ")) + "'");
                                // CHQ, RTGS and CASH always take the fixed batch rows, even when a
                                // control row exists. Only other methods, such as EFT, use the
                                // per-bank detail file.
                                if (orBatchmaster_list.Length == 0 || Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["paymetthod"]).Trim() == "CHQ" || Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["paymetthod"]).Trim() == "RTGS" || Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["paymetthod"]).Trim() == "CASH")
                                {
                                    // Row 0 of the batch file is the cheque/RTGS account and row 1
                                    // is the other account. The row-count check on dtPayxmlfile
                                    // requires exactly 2 rows for this reason. The number is taken
                                    // first and then incremented in memory, so consecutive
                                    // payments get consecutive numbers, for example 1500, 1501,
                                    // 1502.
                                    if (Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["paymetthod"]).Trim() == "CHQ" || Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["paymetthod"]).Trim() == "RTGS")
                                    {
                                        lcBankaccountcode = Convert.ToString(dtPayxmlfile.Rows[0]["vouchertypeaccountcode"]);
                                        lcBankcode = Convert.ToString(dtPayxmlfile.Rows[0]["vouchertypecode"]);
                                        lcChequelno = Convert.ToInt64(dtPayxmlfile.Rows[0]["vouchertypevoucherno"]);
                                        // Select and Rows both return the table's own rows, so
                                        // this increment changes dtPayxmlfile itself, and the next
                                        // CHQ or RTGS payment reads the new value. A blank or
                                        // non-numeric stored number makes Convert.ToInt64 throw,
                                        // and the export stops.
                                        dtPayxmlfile.Rows[0]["vouchertypevoucherno"] = (Convert.ToInt64(dtPayxmlfile.Rows[0]["vouchertypevoucherno"]) + 1);
                                    }
                                    else
                                    {
                                        // Row 1 serves CASH and any method that found no control
                                        // row. For example, an EFT payment whose banktcde has no
                                        // EFT control row ends up here when file numbering is in
                                        // use.
                                        lcBankaccountcode = Convert.ToString(dtPayxmlfile.Rows[1]["vouchertypeaccountcode"]);
                                        lcBankcode = Convert.ToString(dtPayxmlfile.Rows[1]["vouchertypecode"]);
                                        lcChequelno = Convert.ToInt64(dtPayxmlfile.Rows[1]["vouchertypevoucherno"]);
                                        dtPayxmlfile.Rows[1]["vouchertypevoucherno"] = (Convert.ToInt64(dtPayxmlfile.Rows[1]["vouchertypevoucherno"]) + 1);
                                    }
                                    
                                }
                                else
                                {
                                    // The bank code is set before the detail lookup so that the
                                    // error message below can name the code that had no detail
                                    // row.
                                    lcBankcode = Convert.ToString(orBatchmaster_list[0]["vouchertypecode"]);
                                    // The number is taken from the first detail row for that bank
                                    // code and then advanced on that row. Later payments through
                                    // the same bank therefore continue the same sequence.
                                    orBatchmaster_list1 = dsBatchpay.Select("BankaccountcodePay = '" + Convert.ToString(orBatchmaster_list[0]["vouchertypecode"]) + "'");
                                    if (orBatchmaster_list1.Length != 0)
                                    {
                                        lcBankaccountcode = Convert.ToString(orBatchmaster_list1[0]["vouchertypeaccountcode"]);
                                        lcChequelno = Convert.ToInt64(orBatchmaster_list1[0]["vouchertypevoucherno"]);
                                        // Select returns the live rows of dsBatchpay, so this
                                        // increment is seen by the next Select on the same
                                        // BankaccountcodePay.
                                        orBatchmaster_list1[0]["vouchertypevoucherno"] = (Convert.ToInt64(orBatchmaster_list1[0]["vouchertypevoucherno"]) + 1);
                                    }
                                    else
                                    {
                                        // The export stops at the first payment whose control row
                                        // has no matching detail row. Records already written stay
                                        // in the file.
                                        loLdcommon.gcErrormessage = "Pay formula file not having the bank code " + lcBankcode + " for " + Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["banktcde"]) + " " + Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["paymetthod"]);
                                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                                        {
                                            loLdcommon.gcConn.Close();
                                        }
                                        if (writer != null) writer.Close();
                                        return false;
                                    }

                                }

                                    
                            }
                            else
                            {
                                // Database numbering: the current vouchertypevoucherno is read
                                // fresh for each payment and is never incremented or written back
                                // here. Payments in the same run therefore all receive the same
                                // number.
                                DataTable dtVouchernumber = new DataTable();
                                // With tnUsecommonsequence set, RTGS, CHQ and EFT all draw from
                                // the single cheque sequence '0301001'.
                                if (tnUsecommonsequence == 0)
                                {
                                    // The branch condition lets only CHQ, RTGS and EFT reach this
                                    // point, and the switch compares the same trimmed value. One
                                    // case therefore always matches, and lcSqlstatement is always
                                    // set before the query runs.
                                    switch (Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["paymetthod"]).Trim())
                                    {
                                        case "RTGS":
                                            lcSqlstatement = "Select vouchertypevoucherno from vouchertypecontrol where vouchertypecode = '0301002'";
		                                    break;
                                        case "CHQ":
                                            lcSqlstatement = "Select vouchertypevoucherno from vouchertypecontrol where vouchertypecode = '0301001'";
		                                    break;
                                        case "EFT":
                                            lcSqlstatement = "Select vouchertypevoucherno from vouchertypecontrol where vouchertypecode = '0301026'";
		                                    break;
	                                    }
                                }
                                else
                                {
                                    lcSqlstatement = "Select vouchertypevoucherno from vouchertypecontrol where vouchertypecode = '0301001'";
                                }

                                // Only the first returned row is read. Nothing in this method
                                // writes a new number back to vouchertypecontrol.
                                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                                loLdcommon.moDataadapter.Fill(dtVouchernumber);

                                if (dtVouchernumber.Rows.Count != 0)
                                {
                                    // A null vouchertypevoucherno in that row makes
                                    // Convert.ToInt64 throw, which ends the export in the catch
                                    // block.
                                    lcChequelno = Convert.ToInt64(dtVouchernumber.Rows[0]["vouchertypevoucherno"]);
                                }
                                else
                                {
                                    if (writer != null) writer.Close();
                                    // A missing control row for the chosen code stops the export,
                                    // even when earlier payments have already been written to the
                                    // file.
                                    loLdcommon.gcErrormessage = "Voucher tyep code not set up , Export Payment Not able to Generate.";
                                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                                    {
                                        loLdcommon.gcConn.Close();
                                    }
                                    return false;
                                }

                                orBatchmaster_list = dtPayvoucherctl.Select("vouchertypecode in ('" + (Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["banktcde"])) + "') and vouchertypecategory = '" + (Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["paymetthod"]).Replace("RTGS", "CHQ")) + "'");
                                // The bank and account are resolved exactly as in the
                                // file-numbered branch. The in-memory counters are still advanced,
                                // but lcChequelno keeps the value read from the database.
                                if (orBatchmaster_list.Length == 0 || Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["paymetthod"]).Trim() == "CHQ" || Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["paymetthod"]).Trim() == "RTGS" || Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["paymetthod"]).Trim() == "CASH")
                                {
                                    if (Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["paymetthod"]).Trim() == "CHQ" || Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["paymetthod"]).Trim() == "RTGS")
                                    {
                                        lcBankaccountcode = Convert.ToString(dtPayxmlfile.Rows[0]["vouchertypeaccountcode"]);
                                        lcBankcode = Convert.ToString(dtPayxmlfile.Rows[0]["vouchertypecode"]);
                                        dtPayxmlfile.Rows[0]["vouchertypevoucherno"] = (Convert.ToInt64(dtPayxmlfile.Rows[0]["vouchertypevoucherno"]) + 1);
                                    }
                                    else
                                    {
                                        lcBankaccountcode = Convert.ToString(dtPayxmlfile.Rows[1]["vouchertypeaccountcode"]);
                                        lcBankcode = Convert.ToString(dtPayxmlfile.Rows[1]["vouchertypecode"]);
                                        dtPayxmlfile.Rows[1]["vouchertypevoucherno"] = (Convert.ToInt64(dtPayxmlfile.Rows[1]["vouchertypevoucherno"]) + 1);
                                    }
                                }
                                else
                                {
                                    lcBankcode = Convert.ToString(orBatchmaster_list[0]["vouchertypecode"]);
                                    orBatchmaster_list1 = dsBatchpay.Select("BankaccountcodePay = '" + Convert.ToString(orBatchmaster_list[0]["vouchertypecode"]) + "'");
                                    if (orBatchmaster_list1.Length != 0)
                                    {
                                        lcBankaccountcode = Convert.ToString(orBatchmaster_list1[0]["vouchertypeaccountcode"]);
                                        orBatchmaster_list1[0]["vouchertypevoucherno"] = (Convert.ToInt64(orBatchmaster_list1[0]["vouchertypevoucherno"]) + 1);
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Pay formula file not having the bank code " + lcBankcode + " for " + Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["banktcde"]) + " " + Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["paymetthod"]);
                                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                                        {
                                            loLdcommon.gcConn.Close();
                                        }
                                        if (writer != null) writer.Close();
                                        return false;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Knocked-off rows already carry their paying bank and account.
                            lcBankcode = Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["paybankcode"]);
                            // paybankaccountcode may be empty here. The empty-account check after
                            // these branches then stops the export.
                            lcBankaccountcode = Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["paybankaccountcode"]);

                            // Knocked-off rows follow the same rule as other rows when choosing
                            // between file numbering and database numbering.
                            if (tnRtgsgeneratechequeno == 0 || (Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["paymetthod"]).Trim() != "CHQ" && Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["paymetthod"]).Trim() != "RTGS" && Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["paymetthod"]).Trim() != "EFT"))
                            {
                                // When paybankcode has no row in the detail file, no error is
                                // raised and the cheque number stays 0.
                                oBatchpay_list = dsBatchpay.Select("BankaccountcodePay = '" + (lcBankcode) + "'");

                                if (oBatchpay_list.Length != 0)
                                {
                                    // The first detail row for the paying bank supplies the number
                                    // and is advanced in place. A knocked-off payment and another
                                    // payment that match the same BankaccountcodePay value
                                    // therefore draw from one counter.
                                    lcChequelno = Convert.ToInt64(oBatchpay_list[0]["vouchertypevoucherno"]);
                                    oBatchpay_list[0]["vouchertypevoucherno"] = (Convert.ToInt64(oBatchpay_list[0]["vouchertypevoucherno"]) + 1);
                                }
                            }
                            else
                            {
                                DataTable dtVouchernumber = new DataTable();
                                 if (tnUsecommonsequence == 0)
                                {
                                    // This is the same selection as in the other database branch.
                                    // With tnUsecommonsequence at 0, each method reads its own
                                    // control code; otherwise all three read the code used for
                                    // CHQ.
                                    switch (Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["paymetthod"]).Trim())
                                    {
                                        case "RTGS":
                                            lcSqlstatement = "Select vouchertypevoucherno from vouchertypecontrol where vouchertypecode = '0301002'";
		                                    break;
                                        case "CHQ":
                                            lcSqlstatement = "Select vouchertypevoucherno from vouchertypecontrol where vouchertypecode = '0301001'";
		                                    break;
                                        case "EFT":
                                            lcSqlstatement = "Select vouchertypevoucherno from vouchertypecontrol where vouchertypecode = '0301026'";
		                                    break;
	                                    }
                                }
                                else
                                {
                                    lcSqlstatement = "Select vouchertypevoucherno from vouchertypecontrol where vouchertypecode = '0301001'";
                                }


                                 loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                                loLdcommon.moDataadapter.Fill(dtVouchernumber);
                               
                                if (dtVouchernumber.Rows.Count != 0)
                                {
                                    // As in the other database branch, the number is read but not
                                    // incremented. Knocked-off payments of one method in the same
                                    // run therefore share it.
                                    lcChequelno = Convert.ToInt64(dtVouchernumber.Rows[0]["vouchertypevoucherno"]);
                                }
                                else
                                {
                                    if (writer != null) writer.Close();
                                    loLdcommon.gcErrormessage = "Voucher tyep code not set up , Export Payment Not able to Generate.";
                                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                                    {
                                        loLdcommon.gcConn.Close();
                                    }
                                    return false;
                                }

                            }

                        }

                        // The untrimmed method is kept for the error message. It is trimmed before
                        // the voucher type lookup and again when it is written to the record.
                        string lpaytype = Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["paymetthod"]);
                        // Every path must yield a paying account code, because the account master
                        // lookup below filters on it.
                        if (string.IsNullOrEmpty(lcBankaccountcode))
                        {
                            // The message names both the resolved bank code and the payment
                            // method, so the row that lacked an account can be traced.
                            loLdcommon.gcErrormessage = "lcbankcode is null , Payment Not able to Generate." + lcBankcode + " " + lpaytype;
                            if (loLdcommon.gcConn.State == ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }
                            if (writer != null) writer.Close();
                            return false;
                        }

                        // Each payment must match a bankaccountmaster row for the firm, the
                        // financial year and the fixed voucher type held in lcVouchertype.
                        // Otherwise the whole export stops.
                        lcSqlstatement = "Select bankaccountcode , bankaccountformatedno  , bankaccountreserachorpension , bankaccountuanno , bankaccountsuffix , bankaccountno from bankaccountmaster where  bankcode = " + loLdcommon.gcFirmnumber + "";
                        // The account code is bound as a named parameter. BindByName makes Oracle
                        // match :bankaccountcode by name rather than by position, while the firm,
                        // year and voucher type are spliced in as text.
                        lcSqlstatement = lcSqlstatement + " and frm_cYear = " + loLdcommon.gcFinancialyear + " and bankaccountcode = :bankaccountcode and vouchertypecode = " + lcVouchertype + "";
                        Oracle.ManagedDataAccess.Client.OracleDataAdapter loAccountadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                        loAccountadapter.SelectCommand.BindByName = true;
                        loAccountadapter.SelectCommand.Parameters.Add("bankaccountcode", lcBankaccountcode);
                        loLdcommon.moDataadapter = loAccountadapter;
                        // A fresh adapter is built for each payment and is also stored in the
                        // shared moDataadapter field, replacing the previous one.
                        loLdcommon.moDataadapter.Fill(msDestBankpayformulatemp);
                        // Only the first matching account row is read below; any further matches
                        // are ignored.
                        if (msDestBankpayformulatemp.Rows.Count == 0)
                        {
                            if (writer != null) writer.Close();
                            loLdcommon.gcErrormessage = "Payment account code Not available , Payment Not able to Generate.";
                            if (loLdcommon.gcConn.State == ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }
                            return false;
                        }

                        // bankaccountformatedno must hold an integer, or Convert.ToInt32 throws
                        // and the catch block reports the failure.
                        int lnBankverificationLength = Convert.ToInt32(msDestBankpayformulatemp.Rows[0]["bankaccountformatedno"]);

                        // The integer's text is padded later but never cut. For example, a stored
                        // 1234567890 stays ten digits, which makes DispBankAC longer than a
                        // seven-digit number would.
                        string DispPaymentType = lnBankverificationLength.ToString().Trim();
                        // DispBankAC joins the quoted voucher type, the account code right-padded
                        // to 5 characters, and the formatted number left-padded with zeros to 7
                        // digits. For example, account "AB" with number 42 gives "'0301001'AB
                        // 0000042".
                        string DispBankAC = lcVouchertype + lcBankaccountcode.PadRight(5, ' ') + DispPaymentType.PadLeft(7, '0');

                        // These five values are not changed before the record is built. Their
                        // columns are therefore written as empty text, and Chequeno as 0.
                        object custname = new object();
                        custname = "";
                        string custaccno = "";
                        string custbnkname = "";
                        // A fixed block of spaces is written as the requestor field, so this
                        // column keeps a constant width.
                        string FinalRequestor = "                                                                                                                                                                                                                                                     ";
                        string transuniqueid;
                        int Chequeno = 0;

                        transuniqueid = "";

                            // The first Companymaster query matches the firm, the payment's
                            // banktcde as the company bank account code, and tcExchangecode as the
                            // unit. Only unitmasterCompsetupyn is read from its result.
                            DataTable orCompanymaster = new DataTable();
                            lcSqlstatement = string.Empty;
                            lcSqlstatement = lcSqlstatement + " select companyfurequestorname , unitmasterCompsetupyn ";
                            lcSqlstatement = lcSqlstatement + " from Companymaster ";
                            lcSqlstatement = lcSqlstatement + " where companycode = '" + loLdcommon.gcFirmnumber + "' AND companybankaccountcode = :banktcde";
                            lcSqlstatement = lcSqlstatement + " AND sysunitcode = :sysunitcode";
                            Oracle.ManagedDataAccess.Client.OracleDataAdapter loCompanyadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                            loCompanyadapter.SelectCommand.BindByName = true;
                            loCompanyadapter.SelectCommand.Parameters.Add("banktcde", Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["banktcde"]));
                            loCompanyadapter.SelectCommand.Parameters.Add("sysunitcode", tcExchangecode);
                            loLdcommon.moDataadapter = loCompanyadapter;
                            loLdcommon.moDataadapter.Fill(orCompanymaster);
                            // The unit code written to the record defaults to the caller's
                            // tcExchangecode.
                            var SystemTransid = tcExchangecode;

                            // Reads Rows[0] with no row-count check. When no Companymaster row
                            // matches the bank and unit, this throws and the catch block ends the
                            // export. If unitmasterCompsetupyn is 0, the unit code is taken from
                            // the company's bank setup instead of tcExchangecode.
                            if ( Convert.ToInt16 ( orCompanymaster.Rows[0]["unitmasterCompsetupyn"]) == 0)
                            {
                            // The second query drops the unit filter and takes sysunitcode from
                            // the first company row for that bank account. If no row matches,
                            // tcExchangecode is kept.
                            orCompanymaster.Clear();
                            lcSqlstatement = string.Empty;
                            lcSqlstatement = lcSqlstatement + " select companyfurequestorname  , sysunitcode , companybankcode ";
                            lcSqlstatement = lcSqlstatement + " from Companymaster ";
                            lcSqlstatement = lcSqlstatement + " where companycode = '" + loLdcommon.gcFirmnumber + "' AND companybankaccountcode = :banktcde";
                            Oracle.ManagedDataAccess.Client.OracleDataAdapter loCompanybankadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                            loCompanybankadapter.SelectCommand.BindByName = true;
                            loCompanybankadapter.SelectCommand.Parameters.Add("banktcde", Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["banktcde"]));
                            loLdcommon.moDataadapter = loCompanybankadapter;
                            loLdcommon.moDataadapter.Fill(orCompanymaster);
                            if (orCompanymaster.Rows.Count != 0)
                            {
                                SystemTransid = Convert.ToString(orCompanymaster.Rows[0]["sysunitcode"]);
                            }
                            }
                           // The caller's narration lines are the starting values, and the legend
                           // branch below may replace all four of them.
                           var       lcNarrationline1 = tcNarrationline1;
                           var      lcNarrationline2 = tcNarrationline2;
                          var       lcNarrationline3 = tcNarrationline3;
                          var      lcNarrationline4 =tcNarrationline4;
                            var lcRiskheaderdetail = string.Empty;
                            DataRow bk;
                            // The voucher type master is keyed by vouchertypecode, so a payment
                            // method that matches a code there replaces the four caller-supplied
                            // narration lines with its legend templates. Otherwise the caller's
                            // lines are used unchanged.
                            bk = dsBatchmaster.Rows.Find(lpaytype.Trim());
                            if (bk != null)
                            {
                                // Falls back to "0" when the row's vouchertypecode is not in the
                                // bank master.
                                DataRow bkBankmaster = dsBankmaster.Rows.Find(dsDebitBankpayformula.Rows[ndbformulacount]["vouchertypecode"]);
                                // All four legends get the same arguments: the bank's lun or "0",
                                // rcode or an empty string, paymonth, payyear, dedcompcon and
                                // banktcde. Only the template taken from the voucher type row
                                // differs.
                                lcNarrationline1 = PaymentnarrationLegend(Convert.ToString(bk["legend1"]), bkBankmaster != null ? Convert.ToString(bkBankmaster["lun"]) : "0", string.IsNullOrEmpty(Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["rcode"])) ? "" : Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["rcode"]), Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["paymonth"]), Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["payyear"]), Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["dedcompcon"]), Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["banktcde"]));
                                lcNarrationline2 = PaymentnarrationLegend(Convert.ToString(bk["legend2"]), bkBankmaster != null ? Convert.ToString(bkBankmaster["lun"]) : "0", string.IsNullOrEmpty(Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["rcode"])) ? "" : Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["rcode"]), Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["paymonth"]), Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["payyear"]), Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["dedcompcon"]), Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["banktcde"]));
                                lcNarrationline3 = PaymentnarrationLegend(Convert.ToString(bk["legend3"]), bkBankmaster != null ? Convert.ToString(bkBankmaster["lun"]) : "0", string.IsNullOrEmpty(Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["rcode"])) ? "" : Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["rcode"]), Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["paymonth"]), Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["payyear"]), Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["dedcompcon"]), Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["banktcde"]));
                                lcNarrationline4 = PaymentnarrationLegend(Convert.ToString(bk["legend4"]), bkBankmaster != null ? Convert.ToString(bkBankmaster["lun"]) : "0", string.IsNullOrEmpty(Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["rcode"])) ? "" : Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["rcode"]), Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["paymonth"]), Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["payyear"]), Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["dedcompcon"]), Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["banktcde"]));

                            }

                            // The field order here is the file layout, so adding, removing or
                            // moving a field shifts every later column. Some fields are
                            // deliberately left empty; they are placeholders that keep the column
                            // count stable.
                            lcRiskheaderdetail = "";
		                    lcRiskheaderdetail = lcRiskheaderdetail + DispBankAC + "~";
		                    // In a .NET custom format, "/" stands for the current culture's date
		                    // separator. Under some cultures the written date therefore uses a
		                    // different separator.
		                    lcRiskheaderdetail = lcRiskheaderdetail + tdVoucherdate.ToString("dd/MM/yyyy") + "~";
		                    // Fields 3 and 4 are the paying bank code resolved above and the unit
		                    // code chosen from Companymaster.
		                    lcRiskheaderdetail = lcRiskheaderdetail + lcBankcode + "~";
		                    lcRiskheaderdetail = lcRiskheaderdetail + SystemTransid + "~";
		                    // Field 5, netpay, is written as stored. paynetamt, the amount that
		                    // decides whether a row is skipped, appears twice further on, as
		                    // fields 7 and 11, after a double conversion.
		                    lcRiskheaderdetail = lcRiskheaderdetail + Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["netpay"]) + "~";
		                    lcRiskheaderdetail = lcRiskheaderdetail + lcChequelno.ToString().Trim() + "~";
		                    // paynetamt goes through double, so it is written in the current
		                    // culture's default number format with trailing zeros dropped. For
		                    // example, 1200.50 is written as "1200.5".
		                    lcRiskheaderdetail = lcRiskheaderdetail + System.Convert.ToString(System.Convert.ToDouble((dsDebitBankpayformula.Rows[ndbformulacount]["paynetamt"]))) + "~";
		                    // Fields 8, 9 and 12 come from the empty customer values set before
		                    // the company lookup.
		                    lcRiskheaderdetail = lcRiskheaderdetail + custname + "~";
		                    lcRiskheaderdetail = lcRiskheaderdetail + custaccno + "~";
		                    // Field 10 repeats banktcde, the value that earlier drove the voucher
		                    // control and Companymaster lookups.
		                    lcRiskheaderdetail = lcRiskheaderdetail + Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["banktcde"]) + "~";
		                    lcRiskheaderdetail = lcRiskheaderdetail + System.Convert.ToString(System.Convert.ToDouble((dsDebitBankpayformula.Rows[ndbformulacount]["paynetamt"]))) + "~";
		                    lcRiskheaderdetail = lcRiskheaderdetail + custbnkname + "~";
		                    // Fields 13 to 16 are the narration lines. A "~" inside any of them
		                    // would shift every later column.
		                    lcRiskheaderdetail = lcRiskheaderdetail + lcNarrationline1 + "~";
		                    lcRiskheaderdetail = lcRiskheaderdetail + lcNarrationline2 + "~";
		                    lcRiskheaderdetail = lcRiskheaderdetail + lcNarrationline3 + "~";
		                    lcRiskheaderdetail = lcRiskheaderdetail + lcNarrationline4 + "~";
		                    // lnRiskdetailsrowno is never incremented, so every record carries 0
		                    // here.
		                    lcRiskheaderdetail = lcRiskheaderdetail + Convert.ToString(lnRiskdetailsrowno) + "~";
		                    // This line adds no separator, so vouchertypecode follows the row
		                    // number directly after its "~".
		                    lcRiskheaderdetail = lcRiskheaderdetail + "";
                            // An empty vouchertypecode is written as "0". Convert.ToString turns a
                            // DBNull value into an empty string, so a null column also gives "0".
                            lcRiskheaderdetail = lcRiskheaderdetail + (string.IsNullOrEmpty(Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["vouchertypecode"])) ? "0" : Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["vouchertypecode"])) + "~";
		                    lcRiskheaderdetail = lcRiskheaderdetail + "~";
		                    // Field 20 is rcode, or empty when the row has none. It sits between
		                    // two empty fields.
		                    lcRiskheaderdetail = lcRiskheaderdetail + (string.IsNullOrEmpty(Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["rcode"])) ? "" : Convert.ToString(dsDebitBankpayformula.Rows[ndbformulacount]["rcode"])) + "~";
		                    lcRiskheaderdetail = lcRiskheaderdetail + "~";
		                    lcRiskheaderdetail = lcRiskheaderdetail + FinalRequestor + "~";
		                    lcRiskheaderdetail = lcRiskheaderdetail + "~";
		                    // Field 24 holds Chequeno, which is always "0". The resolved number
		                    // appears only in field 6.
		                    lcRiskheaderdetail = lcRiskheaderdetail + Convert.ToString(Chequeno) + "~";
		                    lcRiskheaderdetail = lcRiskheaderdetail + transuniqueid + "~";
		                    lcRiskheaderdetail = lcRiskheaderdetail + "~";
		                    lcRiskheaderdetail = lcRiskheaderdetail + "";
		                    // The empty string added just before this line adds no column, so the
		                    // trimmed payment method becomes field 27.
		                    lcRiskheaderdetail = lcRiskheaderdetail + lpaytype.Trim() + "~";
		                    lcRiskheaderdetail = lcRiskheaderdetail + "~";
		                    // The record ends with tnPurpose as field 29 and a closing "~".
		                    // Splitting a line on "~" therefore gives 30 parts, the last of them
		                    // empty.
		                    lcRiskheaderdetail = lcRiskheaderdetail + Convert.ToString(tnPurpose) + "~";

                        // WriteLine ends each record with the writer's default line terminator,
                        // which is the platform newline.
                        writer.WriteLine(lcRiskheaderdetail);


                    }
                }
                // Closing flushes the buffered records, so the file is complete only after this
                // call.
                if (writer != null) writer.Close();
                // The out parameter receives the full path only here, after all records were
                // written and the file was closed.
                tcPaymentexportfile = NBNxmlfilename;
                // The count reported is every formula row, including zero-amount rows that were
                // skipped.
                loLdcommon.gcErrormessage = "No of Payments to be proccess:" + dsDebitBankpayformula.Rows.Count.ToString();
                // On success the connection is left open; only the failure paths close it.
                return true;
            }
            catch (Exception ex)
            {
                // It stays empty unless the pattern below matches, in which case part of the trace
                // is appended to the message.
                var stackTrace = string.Empty;

                // The code part of the stack trace is extracted only when the trace ends in a
                // "drive:\path.cs:line N" frame that is not at position 0. Otherwise the message
                // is logged without it.
                if (Regex.IsMatch(ex.StackTrace, @"([a-zA-Z][:\\]+[\s\S]*cs):line (\d+)$"))
                {
                    if (Regex.Match(ex.StackTrace, @"([a-zA-Z][:\\]+[\s\S]*cs):line (\d+)$").Index > 0)
                    {
                        // The kept text starts six characters after the first "at ", which skips
                        // that word and the three characters that follow it in the frame text.
                        stackTrace = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf("at ", 0) + 6));
                    }
                }


                // Every exception type, including file and conversion errors, gets the same
                // "Oracle" prefix in the message.
                loLdcommon.gcErrormessage = "Oracle " + ex.Message + Environment.NewLine;
                // GetCurrentMethod names this method, so the text reads " in Paytoreleasesave at "
                // followed by any extracted trace.
                loLdcommon.gcErrormessage = loLdcommon.gcErrormessage + " in " + System.Reflection.MethodBase.GetCurrentMethod().Name + " at " + stackTrace;
                // The last SQL text built is logged with the error, so the failing query can be
                // identified.
                loLdcommon.WriteToErrorLog("Payment Export", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "0", lcSqlstatement);
                // The writer and connection are closed on every exit path. A partly written export
                // file is left on disk.
                if (writer != null) writer.Close();
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // The exception is not rethrown, so callers must read the cause from
                // gcErrormessage after a false return.
                return false;
            }

        }

    }
}
