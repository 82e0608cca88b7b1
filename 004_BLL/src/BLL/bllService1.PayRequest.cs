/*
 * Turns pipe-delimited pay-request input into SQL statements that insert new rows or update
 * existing ones in the PRADV and PRADVSUM tables, and builds a position export through the data
 * layer. LD_PayrequestSave builds each statement as text, uses SqlText and SqlNumber to turn
 * values into SQL literals, and runs the statements one at a time through dalLDClassLibrary.
 * Manualposition passes its many filter flags to the data layer, hands two of the returned tables
 * to the position-file exporter and zips the list of generated file names. DescribeResultCode maps
 * integer result codes to user-facing messages.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Net;
using DAL;
using Model;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime;
using Newtonsoft.Json;
using System.Reflection;

namespace BLL
{
    public partial class bllService1 : BllDisposable
    {
        /// <summary>
        /// Reports its outcome only as returned text: a success string, a fixed message when the
        /// next serial cannot be read, or an error prefix followed by the exception message.
        /// </summary>
        public string LD_PayrequestSave(string p_ComionStr, string p_Str, string lcDataString, string tcUserid, string tcUserpass, string tcFirmnumber, string tcFinancialyear, ref string p_Error)
        {
            string cmdTypeText = null;
            DataTable dt = new DataTable();
            int ln_max_Slno = 0;
            int ln_Slno = 0;
            try
            {
                string[] lc_frstr;
                string[] lc_custid;

                lc_frstr = p_Str.Split(new[] { "|" }, StringSplitOptions.None);
                // p_ComionStr is header data shared by all items: position 0 is the numeric code
                // written to PRADVBCODE, and positions 1 and 2 go to ADDUSER and ADDDATE on
                // inserts.
                lc_custid = p_ComionStr.Split(new[] { "|" }, StringSplitOptions.None);

                // The bound Length - 2 leaves out the last segment, so input ending in a
                // separator, such as "x|y|", gives three segments and only the first two are
                // processed.
                for (ln_max_Slno = 0; ln_max_Slno <= lc_frstr.Length - 2; ln_max_Slno++)
                {
                    string[] lc_itemstr;
                    // Item fields are read by position: 0 serial number, 1 PV type, 2 pay amount,
                    // 3 the PRADVPBODYD value, 4 GL account, 5 bank code, 6 cheque number.
                    lc_itemstr = lc_frstr[ln_max_Slno].Split(new[] { "|" }, StringSplitOptions.None);

                    ln_Slno = Convert.ToInt32(lc_itemstr[0]);

                    // A serial of 0 marks a new request and takes the insert branch; any other
                    // value is treated as an existing serial to update.
                    if (ln_Slno == 0)
                    {
                        dt = null;
                        // The next serial is computed at save time as the current maximum plus
                        // one, and both inserts below share it, so the PRADV and PRADVSUM rows are
                        // keyed by the same branch code and serial.
                        dt = new dalLDClassLibrary(CurrentUser).LD_DataTable("SELECT max(pradvpslno)+1 from pradv", true);
                        if (dt == null || dt.Rows.Count == 0)
                        {
                            // Returned as text rather than thrown, so no rows are written for this
                            // item or later ones, while items earlier in the loop stay saved.
                            return "Error in Pradv max slno";
                        }
                        if (dt != null)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                ln_Slno = Convert.ToInt32(dt.Rows[0][0]);
                            }
                        }

                        // The header row is inserted with a fixed status of 2 and the item's
                        // amount; the add user and add date come from the header string, not from
                        // the item.
                        cmdTypeText = "INSERT INTO PRADV (PRADVBCODE,PRADVSLNO,PRADVSTATUS,PRADVPAYAMT,PRADVPBODYD,ADDUSER,ADDDATE";
                        cmdTypeText = cmdTypeText + ") VALUES (" + SqlNumber(lc_custid[0]) + "," + ln_Slno.ToString() + ",2," + SqlNumber(lc_itemstr[2]) + ",";
                        cmdTypeText = cmdTypeText + SqlText(lc_itemstr[3]) + "," + SqlText(lc_custid[1]) + "," + SqlText(lc_custid[2]) + ")";
                        dt = null;
                        dt = new dalLDClassLibrary(CurrentUser).LD_DataTable(cmdTypeText, true);

                        // A blank GL account or bank code is written as the unquoted SQL keyword
                        // NULL rather than an empty quoted string, so the column is stored as
                        // null.
                        string cf_Glcode = "NULL";
                        if (!String.IsNullOrEmpty(lc_itemstr[4].ToString().Trim())) cf_Glcode = SqlText(lc_itemstr[4]);
                        string cf_Bankcode = "NULL";
                        if (!String.IsNullOrEmpty(lc_itemstr[5].ToString().Trim())) cf_Bankcode = SqlText(lc_itemstr[5]);

                        cmdTypeText = "INSERT INTO PRADVSUM (PRADVBCODE,PRADVSLNO,PRADVGLACC,PRADVPVTYPE,PRADVPBODYD,PRADVBANKCODE,PRADVCHQNO,PRADVPAYAMT";
                        cmdTypeText = cmdTypeText + ") VALUES (" + SqlNumber(lc_custid[0]) + "," + ln_Slno.ToString() + "," + cf_Glcode + "," + SqlText(lc_itemstr[1]) + ",";
                        cmdTypeText = cmdTypeText + SqlText(lc_itemstr[3]) + "," + cf_Bankcode + "," + SqlText(lc_itemstr[6]) + "," + SqlNumber(lc_itemstr[2]) + ")";
                        dt = null;
                        dt = new dalLDClassLibrary(CurrentUser).LD_DataTable(cmdTypeText, true);

                    }
                    else
                    {
                        // The update branch changes PRADVPBODYD on both tables, plus the summary's
                        // GL account, PV type, bank code and cheque number; the pay amount at item
                        // position 2 is not rewritten, so an existing request keeps its saved
                        // amount.
                        string cf_Bankcode = "NULL";
                        if (!String.IsNullOrEmpty(lc_itemstr[5].ToString().Trim())) cf_Bankcode = SqlText(lc_itemstr[5]);
                        cmdTypeText = "UPDATE PRADV SET PRADVPBODYD=" + SqlText(lc_itemstr[3]) + " WHERE PRADVBCODE=" + SqlNumber(lc_custid[0]) + " AND PRADVSLNO=" + ln_Slno.ToString() + " ";
                        dt = null;
                        dt = new dalLDClassLibrary(CurrentUser).LD_DataTable(cmdTypeText, true);
                        string cf_Glcode = "NULL";
                        if (!String.IsNullOrEmpty(lc_itemstr[4].ToString().Trim())) cf_Glcode = SqlText(lc_itemstr[4]);

                        cmdTypeText = "UPDATE PRADVSUM SET PRADVPBODYD=" + SqlText(lc_itemstr[3]) + ", PRADVGLACC=" + cf_Glcode + ", PRADVPVTYPE=" + SqlText(lc_itemstr[1]) + ", PRADVBANKCODE=" + cf_Bankcode + ", PRADVCHQNO=" + SqlText(lc_itemstr[6]) + " WHERE PRADVBCODE=" + SqlNumber(lc_custid[0]) + " AND PRADVSLNO=" + ln_Slno.ToString() + " ";

                        dt = null;
                        dt = new dalLDClassLibrary(CurrentUser).LD_DataTable(cmdTypeText, true);
                    }
                }

                return "Pay Request Saved";
            }
            catch (Exception ex)
            {
                // Any exception, including a FormatException from SqlNumber on a blank or
                // non-numeric amount, is logged with the raw input and turned into a returned
                // message; statements that ran before it are not undone, because this method opens
                // no transaction.
                WriteToErrorLog(ex.Message, ex.StackTrace, MethodBase.GetCurrentMethod().Name, lcDataString, p_Str);

                return "Error in Pay Request Save" + ex.Message;
            }
        }

        public clsZipFile Manualposition(string tcDatacriteria, string tcFirmfilter, DateTime tdPoadate, string tcFirstexfile, string tcSecondexfile, string tcExportdatafor, int tnIgnoresales, int tnVarmargin, double tnCreditforsalehaircut, string tcVersioncontrol, int tnDeducttodayqty, int tnStocklogic, int tnCfshaircut, int tnIpaddress, int tnLoginFirm, int tnSoftwareprovider, int tnActiveclients, int tnNricfs, int tnNriclearstocks, int tnIgnorePoabenefitflag, int tnIgnoreprovider, int tnPersonalhaircut, int tnIncludemarginstock, int tnIgnoreSebimtfmarginstock, int tnClearstocksfornonpoa, int tnAboveage, string tcExchangecode, string tcBooktypecode, string tcExchangeoperation, int tnDealermaster, int tnDealerfrontcode, int tnIgnoreofferforbuy, out clsZipFile toGridVal, int tnIgnoreSebimtf)
        {
            DataTable dtbl1 = new DataTable();
            DataTable dtbl2 = new DataTable();
            DataTable dtbl3 = new DataTable();

            toGridVal = new clsZipFile();
            // savepath is passed to the data layer as the folder for generated files, and the same
            // path is stripped from each returned file name below.
            string savepath = bllBase.getDownloadPath("", false);

            // The data layer fills three tables through out parameters, replacing the empty tables
            // created above: dtbl2 supplies file paths in its first column, and dtbl3 and dtbl1 go
            // to the position-file exporter.
            string lcfld = new dalLDClassLibrary(CurrentUser).Manualposition(tcDatacriteria, tcFirmfilter, tdPoadate, tcFirstexfile, tcSecondexfile, savepath, tcExportdatafor, tnIgnoresales, tnVarmargin, tnCreditforsalehaircut, tcVersioncontrol, out dtbl2, out dtbl1, tnDeducttodayqty, tnStocklogic, tnCfshaircut, tnIpaddress, out dtbl3, tnLoginFirm, tnSoftwareprovider, tnActiveclients, tnNricfs, tnNriclearstocks, tnIgnorePoabenefitflag, tnIgnoreprovider, tnPersonalhaircut, tnIncludemarginstock, tnIgnoreSebimtfmarginstock, tnClearstocksfornonpoa, tnAboveage, tcExchangecode, tcBooktypecode, tcExchangeoperation, tnDealermaster, tnDealerfrontcode, tnIgnoreofferforbuy, tnIgnoreSebimtf);

            ArrayList files = new ArrayList();
            foreach (DataRow dr in dtbl2.Rows)
            {
                // Leaves names relative to the download folder; for example, with a download path
                // of D:\dl\ a row value D:\dl\pos.csv becomes pos.csv.
                files.Add(dr[0].ToString().Replace(bllBase.getDownloadPath("", false), ""));
            }

            DataSet ds = new DataSet();
            // Tables are added in the order dtbl3, then dtbl1, so the exporter finds them at
            // indexes 0 and 1 of the DataSet.
            ds.Tables.Add(dtbl3);
            ds.Tables.Add(dtbl1);
            clsZipFile zipstream = new bllFTPositionFileExport().LD_PositionFileExport(ds);
            // The export zip goes back through toGridVal, while the return value is a separate zip
            // built from the file-name list, so callers receive two results.
            toGridVal.ZipName = zipstream.ZipName;
            toGridVal.ZipStream = zipstream.ZipStream;

            #region clear datatables

            // Disposal comes only after the exporter has produced its stream, because the DataSet
            // holds dtbl3 and dtbl1 until then.
            if (dtbl1 != null)
            {
                dtbl1.Rows.Clear();
                dtbl1.Columns.Clear();
                dtbl1.Dispose();
            }
            dtbl1 = null;

            if (dtbl2 != null)
            {
                dtbl2.Rows.Clear();
                dtbl2.Columns.Clear();
                dtbl2.Dispose();
            }
            dtbl2 = null;

            if (dtbl3 != null)
            {
                dtbl3.Rows.Clear();
                dtbl3.Columns.Clear();
                dtbl3.Dispose();
            }
            dtbl3 = null;

            ds.Clear();
            ds.Dispose();
            ds = null;

            #endregion

            // files is wrapped in an object array and passed as the only parameter of the zip
            // helper.
            return Compressor.fnZipDataParam(new object[] { files });
        }

        private static string SqlText(string value)
        {
            // Doubles each single quote and wraps the result in quotes, so it's becomes 'it''s'; a
            // null value throws before anything is built.
            return "'" + value.Replace("'", "''") + "'";
        }

        private static string SqlNumber(string value)
        {
            // Parses with the invariant culture and NumberStyles.Number, which accepts a sign, a
            // decimal point and thousands separators, so " 1,234.50 " becomes 1234.50, and decimal
            // keeps the trailing zero; empty or non-numeric text throws FormatException instead of
            // reaching the SQL.
            return decimal.Parse(value.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        private string DescribeResultCode(int resultCode)
        {
            // Each code is compared for equality, so the order of the checks does not change the
            // result; codes 13 and 17 give the same text, 15 and 16 differ by one word, and any
            // unmapped code returns "NA".
            if (resultCode == 2)
                return "All Specified NRIC does not have latest signed PoA copies. Check and Import.";
            else if (resultCode == 9)
                return "One of the specified NRIC’s last PoA signed copy is not in ‘Current’ status. ";
            else if (resultCode == 3)
                return "One of the specified NRIC’s latest PoA signed copy does not have over 200 days validity";
            else if (resultCode == 11)
                return "One of the specified NRIC’s latest PoA signed copy is registered as Revoked/Expired";
            else if (resultCode == 12)
                return "One of the specified NRIC’s latest PoA signed copy is not available in Nucleus database.Import the latest signed copy received from the Client.Use ‘Authorization Check Report’ for more details.";
            else if (resultCode == 7)
                return "Summary Details of the NRIC Executions not available in NSE files – Not Executed Orders / Orders in CDS Log are not verified.";
            else if (resultCode == 17)
                return "There is some issue with your PoA copy. Please contact us to resolve this";
            else if (resultCode == 13)
                return "There is some issue with your PoA copy. Please contact us to resolve this";
            else if (resultCode == 14)
                return "A fatal error has been encountered.Please re-upload the PoA copy again.If you still face the difficulty, please try using another internet browser like Internet Explorer, Microsoft Edge or Mozilla Firefox.";
            else if (resultCode == 15)
                return "You have exceeded the maximum trials. Try after sometime or please Contact your Broker.";
            else if (resultCode == 16)
                return "You have exceeded the maximum trials. Try after sometime or Contact your Broker.";
            else if (resultCode == 6)
                return "PoA copy verification by your Broker is under process.Please recheck the Application Status after sometime.";
            else if (resultCode == 19)
                return "The NRIC for which you are currently uploading does not have valid signed copy of PoA.Please send the Power to continue with trading in NSE/BSE.";
            else if (resultCode == 8)
                return "As per Authorization check report by your Broker, we could not verify your existing POA copy.You can still process the Application with uploading the copy again.";
            else
                return "NA";
        }
    }
}
