/*
 * Turns a bank payment XML file into a table of NEFT payment instructions, one per XML row that
 * has an INSTR_ID, and returns that table. It checks the shared connection, the process bitness,
 * the series tag and a serial-number lock, then looks up the series serial number and the
 * beneficiary master in Oracle for each record. Each built instruction id is also written to a
 * .dat file, whose path comes back through tcFilename, and an import-status entry is recorded
 * through loLdcommon. Every failure leaves null, sets gcErrormessage in most cases and closes
 * loLdcommon.gcConn, which the caller must have opened beforehand.
 */
using System;
using System.Data;
using Microsoft.VisualBasic;
using System.Windows;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data.Common;
using System.Text.RegularExpressions;
using Ldcommon;
using System.IO;
using Oracle.ManagedDataAccess.Client;
namespace dalvezo
{
	public partial class rel
    {
        /// <summary>
        /// Uses loLdcommon for the connection, data adapter, error message and firm settings;
        /// loAldeRia and loLdmasters are not read in this method. tcSeriestag serves both as the
        /// required "NEFT" check and as the unicode bound in the series lookup, and tnPurpose is
        /// copied unchanged into TRFONETAG of every row.
        /// </summary>
        public System.Data.DataTable AtomExportbankadd(string tcYesbankXmlfile,
         Ldcommon.ldclasslibrary loLdcommon, Ldcommon.ldclasslibrary loAldeRia, Ldcommon.ldclasslibrary loLdmasters, string tdVoucherdate, string tcSeriescode, string tcSeriestag, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcCashbankcode, string tcExchangecode, string tcFilepath, DateTime tdshortdate, out string tcFilename , int tnPurpose)
        {

            // The out parameter must be assigned on every path, so it starts as null and is set
            // only just before the successful return.
            tcFilename = null;
            DataTable lodatatable = new DataTable();
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                // Precondition: the caller opens gcConn; this early exit is the only one that does
                // not close it.
                loLdcommon.gcErrormessage = "Database connection not established";
                return null;
            }
            // A 32-bit process on a 64-bit OS is rejected with a message and the open connection
            // is closed before returning null.
            if (System.Environment.Is64BitOperatingSystem == true)
            {
                if (System.Environment.Is64BitProcess == false)
                {
                    loLdcommon.gcErrormessage = "Please set Platform Target of the Solution to x64 and retry";

                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                        return null;
                    }
                }
            }
            StreamReader loSW = null;
            StreamWriter loStreamwriter = null;
            try
            {
                if (System.IO.File.Exists(tcYesbankXmlfile) == false)
                {
                    loLdcommon.gcErrormessage = "File not found : " + tcYesbankXmlfile + "";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                string lcSqlstring = string.Empty;
                // The fixed firm and year literals here do not use gcFirmnumber or
                // gcFinancialyear, and the result fills lodatatable, so the returned table starts
                // with this query's column and any rows it found.
                lcSqlstring = "select unicode from ivoucherseries ";
                lcSqlstring += "where firmnumber='01' ";
                lcSqlstring += "and financialyear='0102' ";
                lcSqlstring += "and statu='Active' ";
                lcSqlstring += "and voucherclass = 'BACC' ";
                lcSqlstring += "and typeofvoucher = 'Forapplicationmodule' ";
                lcSqlstring += "and applicationmodule = 'Accounting'";
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSqlstring, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(lodatatable);
                // Only an exact "NEFT" after trimming passes; any other tag stops the run before
                // the XML is read.
                if (tcSeriestag.Trim() != "NEFT")
                {
                    loLdcommon.gcErrormessage = "Unicode / Series Tag / Series Type not set to NEFT in Common->Balance sheet masters -> Series master";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // Expects a two-digit day, an English three-letter month and a four-digit year
                // separated by hyphens; any other format throws FormatException, which the catch
                // turns into an error message.
                DateTime ldvoucherdate = DateTime.ParseExact(tdVoucherdate, "dd-MMM-yyyy", new System.Globalization.CultureInfo("en-GB"));
                // A status other than 1 returns null without setting gcErrormessage here, so any
                // message comes from checklockstatus itself.
                int lnserialnumberlockstatus = loLdcommon.checklockstatus("param", "", "", 0, "", ldvoucherdate, true);
                if (lnserialnumberlockstatus != 1)//If can't lock SRLNO
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                DataSet lodataset = new DataSet();
                lodataset.ReadXml(tcYesbankXmlfile);
                // Only the first table that ReadXml builds is used; a missing INSTR_ID, ACCOUNT_NO
                // or other read column throws inside the loop and ends in the catch.
                DataTable lodata = lodataset.Tables[0];
                DataTable loSeriesdata = new DataTable();
                string lcFilepath = string.Empty;
                if (tcFilepath.Trim() == "")
                {
                    lcFilepath = System.IO.Path.GetTempPath();
                }
                else
                {
                    lcFilepath = tcFilepath.Trim();
                }
                // The name joins the folder, the trimmed cash/bank code, the current time as
                // ddMMyyyyhhmmss with a 12-hour hour, and a random name plus ".dat", which keeps
                // two runs within the same second apart.
                string lcFilename = System.IO.Path.GetRandomFileName() + ".dat";
                lcFilename = lcFilepath + @"\" + tcCashbankcode.Trim() + "." + DateTime.Now.ToString("ddMMyyyyhhmmss") + "." + lcFilename;
                // The target folder must already exist, or the constructor throws and the catch
                // returns null.
                loStreamwriter = new StreamWriter(lcFilename);
                // Counts every XML row, including those skipped for a blank INSTR_ID, so total and
                // inserted can differ in the status entry.
                int lnrowtotal = lodata.Rows.Count;
                int lnrowinserted = 0;
                int lnrow = 0;
                int lnsrno = 1;
                // Adds these 31 output columns as object type only when absent, after the first
                // query's column, so rows left from that query get null in each of them.
                foreach (string lccolumn in new string[] { "SRNO", "YBVDATE", "SOCCODEBVCODE", "YBVNARRATION", "BENACCOUNTNO", "BenBankName", "AMOUNT", "FLAG", "DESC1", "ChqNumber", "DESC2", "NARRATION1", "NARRATION2", "NARRATION3", "NARRATION4", "NARRATION5", "PayerBnkAcNo", "CUSTOMERREFNO", "ChqDate", "TYPEOFSIP", "BENIFSC", "PYRID", "ChqAMount", "TAXAMOUNT", "PYRNARRATION", "RESERVE1", "COMPANYID", "RESERVE2", "BENEMAILID", "ENVIRONMENT", "TRFONETAG" })
                {
                    if (lodatatable.Columns.Contains(lccolumn) == false)
                    {
                        lodatatable.Columns.Add(lccolumn, typeof(object));
                    }
                }
                // Walks the XML rows by index; lnrow advances on every pass, while lnrowinserted
                // advances only for rows that build an instruction.
                while (lnrow <= lodata.Rows.Count - 1)
                {
                    //--------------------Allow only rows that have an INSTR_ID
                    if (string.IsNullOrEmpty(Convert.ToString(lodata.Rows[lnrow]["INSTR_ID"])) == false)
                    {
                        lcSqlstring = string.Empty;
                        // Fill appends to a table, so clearing first keeps Rows[0] as this
                        // record's series row and not the first record's.
                        loSeriesdata.Clear();
                        lcSqlstring = "select tranunkid, srno from ivoucherseries where firmnumber = :firmnumber ";
                        lcSqlstring += "and financialyear = :financialyear and seriescode = :seriescode and unicode = :unicode";
                        // BindByName makes the parameters match on their names rather than their
                        // order of addition.
                        Oracle.ManagedDataAccess.Client.OracleCommand loCommand = new Oracle.ManagedDataAccess.Client.OracleCommand(lcSqlstring, loLdcommon.gcConn);
                        loCommand.BindByName = true;
                        loCommand.Parameters.Add("firmnumber", loLdcommon.gcFirmnumber);
                        loCommand.Parameters.Add("financialyear", loLdcommon.gcFinancialyear);
                        loCommand.Parameters.Add("seriescode", tcSeriescode);
                        loCommand.Parameters.Add("unicode", tcSeriestag);
                        loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(loCommand);
                        loLdcommon.moDataadapter.Fill(loSeriesdata);
                        if (loSeriesdata.Rows.Count == 0)
                        {
                            loLdcommon.gcErrormessage = "\n Trantunkid does not exists \n";
                            loStreamwriter.Close();
                            if (loLdcommon.gcConn.State == ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }
                            // Records already added are discarded with the null result, though
                            // their ids are already in the closed .dat file.
                            return null;
                        }
                        // SRNO is read again for every record but never written back here, so each
                        // record is offset by the number of records already built in this run.
                        lnsrno = Convert.ToInt32(loSeriesdata.Rows[0]["SRNO"]) + lnrowinserted;

                        // Example: with SRNO 41 and no earlier records, lnsrno is 41 and the text
                        // is "42"; series code "AB" then gives "NEFTAB   0000042", and the next
                        // record gives "0000043".
                        string lcsrnostr = (lnsrno + 1).ToString().Trim();
                        // PadRight and PadLeft only widen, so a series code over five characters
                        // or a number over seven digits makes a longer id.
                        string lcinstruction_unique_no = "NEFT" + tcSeriescode.PadRight(5, ' ') + lcsrnostr.PadLeft(7, '0');
                        // These payment mode, transaction type, product type, payer id and payer
                        // narration values are fixed and the same in every row.
                        string lcpymode = "NEFT_REGULAR";
                        string lctxnType = "OW";
                        string lcproductType = "SAL";
                        string lcpyrId = "21808";
                        string lcpyrNarration = "CONTOSO PAYOUT";
                        int lntdsperc = 0;

                        DataTable loBeneficiarydata = new DataTable();
                        // NVL turns a null account number into 0, so the zero test below covers
                        // both a null and a real zero.
                        lcSqlstring = "Select BENEFICIARYNAME , NVL(BANKACCOUNTNUMBER,0) as BANKACCOUNTNUMBER from imaster where masterType = 'CAMA' ";
                        lcSqlstring += "and activestat = '1' ";
                        lcSqlstring = lcSqlstring + "and firmnumber = :firmnumber ";
                        lcSqlstring = lcSqlstring + "and masterCode = :mastercode ";
                        lcSqlstring = lcSqlstring + "and exchangecode = :exchangecode";
                        loCommand = new Oracle.ManagedDataAccess.Client.OracleCommand(lcSqlstring, loLdcommon.gcConn);
                        loCommand.BindByName = true;
                        loCommand.Parameters.Add("firmnumber", loLdcommon.gcFirmnumber);
                        loCommand.Parameters.Add("mastercode", Convert.ToString(lodata.Rows[lnrow]["INSTR_ID"]));
                        loCommand.Parameters.Add("exchangecode", tcExchangecode);
                        loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(loCommand);
                        loLdcommon.moDataadapter.Fill(loBeneficiarydata);
                        // The name stays the exchange code when the CAMA master has a nonzero
                        // account; the BENEFICIARYNAME it returns is not used.
                        string lcbeneficiaryname = tcExchangecode;
                        // A missing active CAMA master is treated like an account number of 0.
                        if (loBeneficiarydata.Rows.Count == 0 || Convert.ToDecimal(loBeneficiarydata.Rows[0]["BANKACCOUNTNUMBER"]) == 0)
                        {
                            // Cleared so BENE rows do not mix with the CAMA row just read, because
                            // Fill appends.
                            loBeneficiarydata.Clear();
                            lcSqlstring = "Select beneficiaryname , bankaccountnumber from imaster where masterType = 'BENE' ";
                            lcSqlstring += "and activestat = '1' ";
                            lcSqlstring = lcSqlstring + "and firmnumber = :firmnumber ";
                            lcSqlstring = lcSqlstring + "and masterCode = :mastercode";
                            loCommand = new Oracle.ManagedDataAccess.Client.OracleCommand(lcSqlstring, loLdcommon.gcConn);
                            loCommand.BindByName = true;
                            loCommand.Parameters.Add("firmnumber", loLdcommon.gcFirmnumber);
                            loCommand.Parameters.Add("mastercode", Convert.ToString(lodata.Rows[lnrow]["INSTR_ID"]));
                            loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(loCommand);
                            loLdcommon.moDataadapter.Fill(loBeneficiarydata);
                            // If no active BENE master exists either, the exchange code stays as
                            // the name.
                            if (loBeneficiarydata.Rows.Count != 0)
                            {
                                lcbeneficiaryname = Convert.ToString(loBeneficiarydata.Rows[0]["beneficiaryname"]);
                            }
                        }

                        DataTable latestDataTable = new DataTable();
                        lcSqlstring = "";
                        // Asks the database for its current date once per instruction; sys.dual
                        // returns exactly one row, so Rows[0] exists.
                        lcSqlstring = " Select CURRENT_DATE as currentdate from sys.dual";
                        loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSqlstring, loLdcommon.gcConn);
                        loLdcommon.moDataadapter.Fill(latestDataTable);
                        DateTime lcRptDatetime = Convert.ToDateTime(latestDataTable.Rows[0]["currentdate"]);
                        latestDataTable.Clear();

                        DataRow lodatarow = lodatatable.NewRow();
                        lodatarow["SRNO"] = lcinstruction_unique_no;
                        lodatarow["YBVDATE"] = ldvoucherdate;
                        lodatarow["SOCCODEBVCODE"] = tcCashbankcode;
                        lodatarow["YBVNARRATION"] = lcbeneficiaryname;
                        // ACCOUNT_NO goes to BENACCOUNTNO, while BENEFICIARY_ACCOUNT and
                        // BENEFICIARY_NAME land in CUSTOMERREFNO and TYPEOFSIP below.
                        lodatarow["BENACCOUNTNO"] = lodata.Rows[lnrow]["ACCOUNT_NO"].ToString();
                        lodatarow["BenBankName"] = "";
                        // The text is parsed as a double and printed back, so with a dot-decimal
                        // culture "1500.50" becomes "1500.5" and non-numeric text throws.
                        lodatarow["AMOUNT"] = Convert.ToString(Convert.ToDouble(lodata.Rows[lnrow]["AMOUNT"]));

                        lodatarow["FLAG"] = lcpymode;
                        lodatarow["DESC1"] = lctxnType;

                        // The instruction id from the XML is upper-cased here, while the
                        // beneficiary lookups above used it as read.
                        lodatarow["ChqNumber"] = Convert.ToString(lodata.Rows[lnrow]["INSTR_ID"]).ToUpper();
                        lodatarow["AMOUNT"] = Convert.ToString(Convert.ToDouble(lodata.Rows[lnrow]["AMOUNT"]));
                        lodatarow["DESC2"] = lcproductType;
                        lodatarow["NARRATION1"] = tcNarrationline1;
                        lodatarow["NARRATION2"] = tcNarrationline2;
                        lodatarow["NARRATION3"] = tcNarrationline3;
                        lodatarow["NARRATION4"] = tcNarrationline4;
                        lodatarow["NARRATION5"] = "";
                        lodatarow["PayerBnkAcNo"] = "";
                        lodatarow["CUSTOMERREFNO"] = System.Convert.ToString(lodata.Rows[lnrow]["BENEFICIARY_ACCOUNT"]);
                        lodatarow["ChqDate"] = "";
                        lodatarow["TYPEOFSIP"] = Convert.ToString(lodata.Rows[lnrow]["BENEFICIARY_NAME"]);
                        lodatarow["BENIFSC"] = Convert.ToString(lodata.Rows[lnrow]["IFSC_CODE"]);
                        lodatarow["PYRID"] = lcpyrId;
                        lodatarow["ChqAMount"] = "";
                        lodatarow["TAXAMOUNT"] = Convert.ToString(lntdsperc);
                        lodatarow["PYRNARRATION"] = lcpyrNarration;
                        lodatarow["RESERVE1"] = "";
                        lodatarow["COMPANYID"] = "21808";
                        lodatarow["RESERVE2"] = "N";
                        lodatarow["BENEMAILID"] = lodata.Rows[lnrow]["EMAIL_ID"].ToString();
                        lodatarow["ENVIRONMENT"] = "";

                        lodatarow["TRFONETAG"] = tnPurpose;

                        lodatatable.Rows.Add(lodatarow);
                        // Exactly one line is written per added row, so the file's line count
                        // equals lnrowinserted.
                        loStreamwriter.WriteLine("Instruction Id : " + Convert.ToString(lcinstruction_unique_no));
                        // This count offsets the next serial number and is reported as the
                        // inserted total in the status entry.
                        lnrowinserted = lnrowinserted + 1;
                    }
                    lnrow = lnrow + 1;
                }

                if (!(loStreamwriter == null))
                {
                    // Closing flushes the buffered lines, so the FileInfo length and write time
                    // read just below match the finished file.
                    loStreamwriter.Close();
                }
                // Records the import with the type "NEFT", the file name, exchange code, total and
                // inserted row counts, file size and last write time.
                loLdcommon.setUserImportFilesstat(System.DateTime.Now, "NEFT", lcFilename.Trim(), tcExchangecode, "", 0, lnrowtotal, lnrowinserted, new System.IO.FileInfo(lcFilename).Length, System.IO.File.GetLastWriteTime(lcFilename));
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                tcFilename = lcFilename;
                return lodatatable;
            }
            catch (Exception ex)
            {
                // Reads the line number from the digits after the first ":line" in the stack trace.
                int lintLinenum = 0;
                // When the stack trace has no ":line" text, lintLinenum stays 0 in the message.
                if (Regex.IsMatch(ex.StackTrace, ":line"))
                {
                    if (Regex.Match(ex.StackTrace, ":line").Index > 0)
                    {
                        // TryParse leaves 0 if the digits are missing or do not fit in an int.
                        int.TryParse(Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value, out lintLinenum);
                    }
                }
                if (!(loSW == null))
                {
                    loSW.Close();
                }
                // Closing the writer keeps the partial .dat file on disk without any status entry
                // for it.
                if (!(loStreamwriter == null))
                {
                    loStreamwriter.Close();
                }
                // The message joins the exception text, this method's name and the parsed line
                // number, and is also what the error log receives.
                loLdcommon.gcErrormessage = "Error : " + ex.Message + Environment.NewLine + " Method Name : " + System.Reflection.MethodBase.GetCurrentMethod().Name + ", Line Number : " + lintLinenum;
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, "");
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
            }
        }
    }
}
