using System;
using System.IO;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    /// <summary>
    /// This saves cash, bank and journal vouchers through stored procedures. Each call logs and
    /// records usage history for the current user's firm.
    /// </summary>
    public partial class dalCashBankPayDetails
    {
        #region Variable Declaration

        private Database _ldDatabase;
        private Model.modUser _currUserObj;
        Ldcommon.ldclasslibrary objLdCommon = null;
       
        #endregion

        #region Constructor
        
        public dalCashBankPayDetails(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            _ldDatabase = DBHelper.GetDatabase(CurrUserObj);
            this.objLdCommon = new Ldcommon.ldclasslibrary();
            string tcErrormessage = DBConnection.Initconnection(this.CurrUserObj, this.objLdCommon, "");
        }

        #endregion

        #region Property Collection
        private Model.modUser CurrUserObj { get => _currUserObj; set => _currUserObj = value; }
        #endregion

        #region Sql Helper

        /// <summary>
        /// Single quotes are doubled so the value can sit inside a single-quoted SQL literal. Null
        /// is returned as null, which concatenates as empty text.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion

        #region Get Client gst charges

        /// <summary>
        /// An error left on the shared library object is raised as an exception. The connection is
        /// killed in every case, including success.
        /// </summary>
        public DataTable Clientgstcharges(string tcClientcode, string tcServicestate)
        {
            DataTable dt = new DataTable();
            try
            {
                cashandjournal.cashjournal cashjounral = new cashandjournal.cashjournal();
                dt = cashjounral.Clientgstcharges(this.objLdCommon, tcClientcode, tcServicestate);
                string errmsg = this.objLdCommon.gcErrormessage;
                if (ErrorHelper.HasError(errmsg))
                {
                    throw new Exception(errmsg);
                }

                return dt;
            }
            finally
            {
                DBConnection.Kill(this.objLdCommon);
            }
        }

        #endregion

        #region To Get record existance for maker and checker

        /// <summary>
        /// This returns "MZ" by default. It returns "BZ" when the firm's group setup turns on the
        /// checker for the voucher's prefix (CB, BP, BR → columns 0, 1, 2). A row for the current
        /// edit user then overrides this for CB and BP only, and a blank result falls back to "MZ".
        /// The voucher must be at least two characters long.
        /// </summary>
        public string CheckerMakerFlag(string iccashbankvouchernumber)
        {
            string tcret = "MZ";
            string lcSql = string.Empty;
            DataTable dtCashBankChecker = new DataTable();

            lcSql = "select iccashbankgrpsetupchecker1,iccashbankgrpsetupchecker2,iccashbankgrpsetupchecker3 from iccashbankgrpsetup where firmnumber = " + CurrUserObj.FirmNumber;

            dtCashBankChecker = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSql, true);

            if (dtCashBankChecker != null && dtCashBankChecker.Rows.Count > 0)
            {
                if (iccashbankvouchernumber.Substring(0, 2) == "CB" && dtCashBankChecker.Rows[0][0].ToString() == "Y")
                    tcret = "BZ";
                if (iccashbankvouchernumber.Substring(0, 2) == "BP" && dtCashBankChecker.Rows[0][1].ToString() == "Y")
                    tcret = "BZ";
                if (iccashbankvouchernumber.Substring(0, 2) == "BR" && dtCashBankChecker.Rows[0][2].ToString() == "Y")
                    tcret = "BZ";
            }

            lcSql = "select iccashbankdetailchecker,iccashbankedittime from iccashbankgrpsetup where firmnumber = " + CurrUserObj.FirmNumber;
            lcSql = lcSql + " and iccashbankedituser= '" + SqlText(CurrUserObj.UserName) + "'";

            dtCashBankChecker = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSql, true);

            // Only row 0 is read. BR keeps the group-level result.
            if (dtCashBankChecker != null && dtCashBankChecker.Rows.Count > 0 && iccashbankvouchernumber.Substring(0, 2) == "CB")
                tcret = dtCashBankChecker.Rows[0][0].ToString();
            else if (dtCashBankChecker != null && dtCashBankChecker.Rows.Count > 0 && iccashbankvouchernumber.Substring(0, 2) == "BP")
                tcret = dtCashBankChecker.Rows[0][1].ToString();

            if (string.IsNullOrWhiteSpace(tcret))
                tcret = "MZ";

            return tcret;
        }

        #endregion

        #region Cash Bank Entry
        /// <summary>
        /// This never throws. It returns "Voucher &lt;number&gt;" on success or the exception
        /// message on failure, so callers must test the text. Only "SV"/"MD" save and "CUR" runs
        /// the currency procedure; any other action writes only the usage history.
        /// </summary>
        public string CashBankProcedure(Model.CashBankParam vCashBankParam)
        {
            String lcRet = null;
            DbCommand vCMDSav = null;

            try
            {
                if (vCashBankParam.icuseraction == "SV" ||
                    vCashBankParam.icuseraction == "MD")
                {
                    String MkFlag = String.Empty;
               
                    MkFlag = CheckerMakerFlag(vCashBankParam.iccashbankvouchernumber);
                    
                    // The flag is put into the main record before the loop, so every voucher of a
                    // split gets the same flag.
                    vCashBankParam.iccashbankmain = vCashBankParam.iccashbankmain.Replace("@@checkerflag", MkFlag);

                    string tccashbankdetailsave = "procedure_cashjounalmaintsave";
                    // Bank receipt vouchers are saved through a different procedure than cash and
                    // bank payment vouchers.
                    if (vCashBankParam.iccashbankvouchernumber.Substring(0, 2) == "BR")
                    {
                        tccashbankdetailsave = "procedure_brbtbank";
                    }

                    string[] detailarray = vCashBankParam.iccashbankdetail.Split(new string[] { "|" }, StringSplitOptions.None);
                    // The detail must end with '|'. The empty piece after the last '|' is skipped,
                    // and a detail with no '|' at all saves nothing. Without auto-voucher the loop
                    // runs once and the whole detail goes in one call.
                    for (int i = 0; i < detailarray.Length - 1; i++)
                    {
                        if (vCashBankParam.icAutoVoucher)
                        {
                            //each detail line is saved as its own voucher
                            vCashBankParam.iccashbankdetail = detailarray[i] + "|";
                            // The first split voucher keeps the number it was given. Each later
                            // one looks up the next number before it is saved.
                            if (i != 0)
                            {
                                String tcoldvoucher = vCashBankParam.iccashbankvouchernumber;
                                String tcselectcheck = "select jvmaintnumber from jvmaint where FIRMNUMBER = " + CurrUserObj.FirmNumber;
                                tcselectcheck = tcselectcheck + " and FINANCIALYEAR = '" + SqlText(CurrUserObj.FinancialYear) + "' and jvmaintnumber = substr('";
                                tcselectcheck = tcselectcheck + SqlText(tcoldvoucher.Substring(2, 5)) + "',0,length('" + SqlText(tcoldvoucher.Substring(0, 2)) + "')) and bjvgrp='" + SqlText(tcoldvoucher.Substring(0, 2)) + "'";

                                DataTable tdrrecord = new dalLDClassLibrary(CurrUserObj).LD_DataTable(tcselectcheck, true);

                                if (tdrrecord != null && tdrrecord.Rows.Count > 0)
                                {
                                    // The new number is the first seven characters of the old
                                    // voucher plus the found number, zero-padded to seven digits.
                                    // For example, "CB12345" and "42" give "CB123450000042". The
                                    // old voucher must be at least seven characters long.
                                    String tcnewvoucher = string.Format("{0}" + "{1}", tcoldvoucher.Substring(0, 7), tdrrecord.Rows[0][0].ToString().PadLeft(7, '0'));
                                    // The number is replaced in both the voucher and the main
                                    // record so that each voucher of the split carries its own
                                    // number.
                                    vCashBankParam.iccashbankvouchernumber = vCashBankParam.iccashbankvouchernumber.Replace(tcoldvoucher, tcnewvoucher);
                                    vCashBankParam.iccashbankmain = vCashBankParam.iccashbankmain.Replace(tcoldvoucher, tcnewvoucher);
                                }
                            }

                            string[] detailfields = detailarray[i].Split(new string[] { "~" }, StringSplitOptions.None);
                            string[] mainfields = vCashBankParam.iccashbankmain.Split(new string[] { "~" }, StringSplitOptions.None);
                            // Field 6 of the main record is replaced with detail field 1 when
                            // detail field 4 is "N", and with detail field 2 otherwise. Fields 7
                            // and 8 are part of the search text so the match is tied to that
                            // position. The main record needs at least 9 '~' fields and the detail
                            // line at least 5; otherwise the index error is returned as the
                            // message.
                            vCashBankParam.iccashbankmain = vCashBankParam.iccashbankmain.Replace(
                                mainfields[6] + "~" + mainfields[7] + "~" + mainfields[8],
                                (detailfields[4] == "N" ? detailfields[1] : detailfields[2]) + "~" + mainfields[7] + "~" + mainfields[8]);
                        }

                        // Only CB details get "@@C" expanded. A marker at index 0 does not count.
                        if (vCashBankParam.iccashbankvouchernumber.Substring(0, 2) == "CB" && vCashBankParam.iccashbankdetail.IndexOf("@@") > 0)
                        {
                            vCashBankParam.iccashbankdetail = vCashBankParam.iccashbankdetail.Replace("@@C", "@@cashaccount");
                        }

                        vCMDSav = _ldDatabase.GetStoredProcCommand(tccashbankdetailsave);
                        _ldDatabase.AddInParameter(vCMDSav, "lcfirmnumber", DbType.String, vCashBankParam.icfirmnumber);
                        _ldDatabase.AddInParameter(vCMDSav, "lcfinancialyear", DbType.String, vCashBankParam.icfinancialyear);
                        _ldDatabase.AddInParameter(vCMDSav, "lccashbankvoucher", DbType.String, vCashBankParam.iccashbankvouchernumber);
                        _ldDatabase.AddInParameter(vCMDSav, "lccashbankmain", DbType.String, vCashBankParam.iccashbankmain);
                        _ldDatabase.AddInParameter(vCMDSav, "lccashbankdetail", DbType.String, vCashBankParam.iccashbankdetail);
                        _ldDatabase.AddInParameter(vCMDSav, "lccashbankuseraction", DbType.String, vCashBankParam.icuseraction);
                        _ldDatabase.AddInParameter(vCMDSav, "lccheckerflag", DbType.String, MkFlag);

                        // The blob is added on the OracleCommand to use OracleDbType.Blob, so the
                        // cast needs an Oracle provider. Unless the command binds by name, Oracle
                        // binds by position, so this must stay between lccheckerflag and
                        // lcpdfname.
                        OracleParameter P6 = ((OracleCommand)vCMDSav).Parameters.Add("bimage", OracleDbType.Blob, vCashBankParam.bImage, ParameterDirection.Input);
                        _ldDatabase.AddInParameter(vCMDSav, "lcpdfname", DbType.String, vCashBankParam.bPdf);

                        // The payload is logged before execution, so it is recorded even when the
                        // procedure fails.
                        objLdCommon.WriteToErrorLog(vCashBankParam.icfirmnumber, vCashBankParam.icfinancialyear, vCashBankParam.iccashbankvouchernumber + "\n" + vCashBankParam.iccashbankmain + "\n" + vCashBankParam.iccashbankdetail+"", "", "", vCashBankParam.icuseraction);
                        try
                        {
                            _ldDatabase.ExecuteNonQuery(vCMDSav);
                        }
                        catch (Exception ex)
                        {
                            // "IGOTDUPLI" in the message marks a duplicate from the procedure.
                            // Here it is logged with a "DUPLICATE" prefix and still raised, with
                            // no retry.
                            if (ex.Message.Contains("IGOTDUPLI"))
                            {
                                objLdCommon.WriteToErrorLog(vCashBankParam.icfirmnumber, vCashBankParam.icfinancialyear, vCashBankParam.iccashbankvouchernumber + "\n" + vCashBankParam.iccashbankmain + "\n" + vCashBankParam.iccashbankdetail, "", "", "DUPLICATE " + vCashBankParam.icuseraction);
                            }
                            throw new Exception(ex.Message);
                        }

                        if (!vCashBankParam.icAutoVoucher)
                            break;
                    }
                }
                else if (vCashBankParam.icuseraction == "CUR")
                {
                    if (vCashBankParam.iccashbankvouchernumber.Substring(0, 2) == "BR")
                    {
                        vCMDSav = _ldDatabase.GetStoredProcCommand("procedure_brbtcurrate");
                        _ldDatabase.AddInParameter(vCMDSav, "lcfirmnumber", DbType.String, vCashBankParam.icfirmnumber);
                        _ldDatabase.AddInParameter(vCMDSav, "lcfinancialyear", DbType.String, CurrUserObj.FinancialYear);
                        _ldDatabase.AddInParameter(vCMDSav, "lcvouchernumber", DbType.String, vCashBankParam.iccashbankvouchernumber);
                    }
                    else
                    {
                        vCMDSav = _ldDatabase.GetStoredProcCommand("procedure_updatevouchernumber");
                        _ldDatabase.AddInParameter(vCMDSav, "lcfirmnumber", DbType.String, vCashBankParam.icfirmnumber);
                        _ldDatabase.AddInParameter(vCMDSav, "lcfinancialyear", DbType.String, CurrUserObj.FinancialYear);
                        _ldDatabase.AddInParameter(vCMDSav, "lccashbankvoucher", DbType.String, vCashBankParam.iccashbankvouchernumber);
                    }
                        
                    _ldDatabase.ExecuteNonQuery(vCMDSav);

                    
                }
                // The history type depends on the prefix. Any action other than "SV" or "MD" is
                // labelled "Currency". An unknown prefix leaves the description empty and keeps
                // type 2059.
                string operationDesc = "";
                int operationType = 2059;
                if (vCashBankParam.iccashbankvouchernumber.Substring(0, 2) == "CB")
                {
                    operationDesc = "Maintenance Cash and Bank ->Cash- " + (vCashBankParam.icuseraction == "SV" ? "Save" : vCashBankParam.icuseraction == "MD" ? "Modify" : "Currency");
                    operationType = 2059;   
                }
                else if (vCashBankParam.iccashbankvouchernumber.Substring(0, 2) == "BP")
                {
                    operationDesc = "Maintenance Cash and Bank ->Bank Payment- " + (vCashBankParam.icuseraction == "SV" ? "Save" : vCashBankParam.icuseraction == "MD" ? "Modify" : "Currency");
                    operationType = 2060;
                }
                else if (vCashBankParam.iccashbankvouchernumber.Substring(0, 2) == "BR")
                {
                    operationDesc = "Maintenance Cash and Bank ->Bank Receipt- " + (vCashBankParam.icuseraction == "SV" ? "Save" : vCashBankParam.icuseraction == "MD" ? "Modify" : "Currency");
                    operationType = 1824;
                }
                if (!string.IsNullOrWhiteSpace(operationDesc) && vCashBankParam != null && !string.IsNullOrWhiteSpace(vCashBankParam.iccashbankvouchernumber))
                    operationDesc = operationDesc + " Voucher no:" + vCashBankParam.iccashbankvouchernumber;
                new dalLDClassLibrary(CurrUserObj).OptionHistory("httpptr", operationDesc, operationType, "Options", "", "", 0, true);
                lcRet = "Voucher " + vCashBankParam.iccashbankvouchernumber;
            }
            catch (Exception ex)
            {
                lcRet = ex.Message;
            }
            finally
            {
                if (vCMDSav != null) vCMDSav.Dispose();
            }
            return lcRet;
        }
        #endregion 

        #region Journal Entry
        public string JVProcedure(Model.JournalParam vJournalParam, Model.GetDirPath tcOutputlocation)
        {
            String lcRet = null;
            DbCommand vCMDSav = null;
            try
            {
                // The flag is computed for every action, but only "SV" uses it.
                String MkFlag = CheckerMakerFlag(vJournalParam.icjournalvoucher);
                if (vJournalParam.icuseraction == "SV" ||
                    vJournalParam.icuseraction == "MD")
                {
                    // Each call gets a fresh GUID file name, so concurrent saves do not overwrite
                    // each other's detail file. Only the GUID is passed to the procedure, with '|'
                    // stored as '@'.
                    string guid= string.Format("{0}", System.Guid.NewGuid());
                    string fileName = string.Format("{0}{1}", bllBase.getDownloadPath(), guid);
                    string str = vJournalParam.icjournaldetail.Replace("|", "@");
                    //Write detail file
                    File.WriteAllText(fileName, str);

                    //upload detail file to server
                    new dalLDClassLibrary(CurrUserObj).Serverfileupload(fileName);
                    // A save uses the computed flag, and a modify passes icEntryPassed instead.
                    // The inserted text ends with "@@checkerflag" again, so the placeholder is
                    // still in the main record after this call.
                    if (vJournalParam.icuseraction == "SV")
                        vJournalParam.icjournalmain = vJournalParam.icjournalmain.Replace("@@checkerflag", "@" + MkFlag + "@" + vJournalParam.Income + "@" + vJournalParam.CHSNSACCODE + "@@checkerflag");
                    else
                        vJournalParam.icjournalmain = vJournalParam.icjournalmain.Replace("@@checkerflag", "@" + vJournalParam.icEntryPassed + "@" + vJournalParam.Income + "@" + vJournalParam.CHSNSACCODE + "@@checkerflag");
                    // This loop repeats until the save succeeds. A duplicate renumbers the voucher
                    // and tries again, and any other error leaves the loop as an exception.
                    while (true)
                    {
                        vCMDSav = _ldDatabase.GetStoredProcCommand("procedure_brbtbank");
                        _ldDatabase.AddInParameter(vCMDSav, "lcfirmnumber", DbType.String, vJournalParam.icfirmnumber);
                        _ldDatabase.AddInParameter(vCMDSav, "lcfinancialyear", DbType.String, vJournalParam.icfinancialyear);
                        _ldDatabase.AddInParameter(vCMDSav, "lcjournal", DbType.String, vJournalParam.icjournalmain);
                        _ldDatabase.AddInParameter(vCMDSav, "icserverfilename", DbType.String, guid);
                        _ldDatabase.AddInParameter(vCMDSav, "lcDirPath", DbType.String, tcOutputlocation.DirPath);
                        _ldDatabase.AddInParameter(vCMDSav, "lccashbankuseraction", DbType.String, vJournalParam.icuseraction);

                        // This must stay between lccheckerflag's neighbour lccashbankuseraction
                        // and lcpdfname, for the same positional binding.
                        OracleParameter P6 = ((OracleCommand)vCMDSav).Parameters.Add("bimage", OracleDbType.Blob, vJournalParam.bImage, ParameterDirection.Input);
                        _ldDatabase.AddInParameter(vCMDSav, "lcpdfname", DbType.String, vJournalParam.bPdf);
                        try
                        {
                            _ldDatabase.ExecuteNonQuery(vCMDSav);
                            break;
                        }
                        catch (Exception ex)
                        {
                            if (ex.Message.Contains("IGOTDUPLI"))
                            {
                                String tcoldvoucher = vJournalParam.icjournalvoucher;
                                String tcselectcheck = "select jvmaintnumber from jvmaint where FIRMNUMBER = " + CurrUserObj.FirmNumber;
                                tcselectcheck = tcselectcheck + " and FINANCIALYEAR = '" + SqlText(CurrUserObj.FinancialYear) + "' and jvmaintnumber = substr('";
                                tcselectcheck = tcselectcheck + SqlText(tcoldvoucher.Substring(2, 5)) + "',0,length('" + SqlText(tcoldvoucher.Substring(0, 2)) + "')) and bjvgrp='" + SqlText(tcoldvoucher.Substring(0, 2)) + "'";

                                DataTable tdrrecord = new dalLDClassLibrary(CurrUserObj).LD_DataTable(tcselectcheck, true);

                                if (tdrrecord != null && tdrrecord.Rows.Count > 0)
                                {
                                    String tcnewvoucher = string.Format("{0}" + "{1}", tcoldvoucher.Substring(0, 7), tdrrecord.Rows[0][0].ToString().PadLeft(7, '0'));
                                    vJournalParam.icjournalvoucher = vJournalParam.icjournalvoucher.Replace(tcoldvoucher, tcnewvoucher);
                                    vJournalParam.icjournalmain = vJournalParam.icjournalmain.Replace(tcoldvoucher, tcnewvoucher);
                                    objLdCommon.WriteToErrorLog(vJournalParam.icfirmnumber, vJournalParam.icfinancialyear, vJournalParam.icjournalvoucher + "\n" + vJournalParam.icjournalmain, "IGOTDUPLI", "", vJournalParam.icuseraction);
                                }
                            }
                            else
                                throw new Exception(ex.Message);
                        }
                    }

                }
                else if (vJournalParam.icuseraction == "CUR")
                {
                    vCMDSav = _ldDatabase.GetStoredProcCommand("procedure_brbtcurrate");
                    _ldDatabase.AddInParameter(vCMDSav, "lcfirmnumber", DbType.String, vJournalParam.icfirmnumber);
                    _ldDatabase.AddInParameter(vCMDSav, "lcfinancialyear", DbType.String, CurrUserObj.FinancialYear);
                    _ldDatabase.AddInParameter(vCMDSav, "lcvouchernumber", DbType.String, vJournalParam.icjournalvoucher);
                    _ldDatabase.ExecuteNonQuery(vCMDSav);
                }
                if(vJournalParam != null && !string.IsNullOrWhiteSpace(vJournalParam.icjournalvoucher))
                {
                    string lcusage = "Maintenance Cash and Bank ->Bank Receipt- "+ (vJournalParam.icuseraction == "SV" ? "Save" : vJournalParam.icuseraction == "MD" ? "Modify" : "Currency") + " Voucher no:" + vJournalParam.icjournalvoucher;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("httpptr", lcusage, 1824, "Options", "", "", 0, true);
                }
                lcRet = "Voucher " + vJournalParam.icjournalvoucher;

            }
            catch (Exception ex)
            {
                // Like CashBankProcedure, this returns the message instead of throwing.
                return ex.Message;
            }
            finally
            {
                if (vCMDSav != null) vCMDSav.Dispose();
            }
            return lcRet;
        }
        /// <summary>
        /// This applies the same renumbering as the duplicate retry to a voucher that is not the
        /// first of a split.
        /// </summary>
        private void AddVoucherNostoXml(ref JournalParam vJournalParam)
        {
            string tcoldvoucher = vJournalParam.icjournalvoucher;
            string tcselectcheck = "select jvmaintnumber from jvmaint where FIRMNUMBER = " + CurrUserObj.FirmNumber;
            tcselectcheck = tcselectcheck + " and FINANCIALYEAR = '" + SqlText(CurrUserObj.FinancialYear) + "' and jvmaintnumber = substr('";
            tcselectcheck = tcselectcheck + SqlText(tcoldvoucher.Substring(2, 5)) + "',0,length('" + SqlText(tcoldvoucher.Substring(0, 2)) + "')) and bjvgrp='" + SqlText(tcoldvoucher.Substring(0, 2)) + "'";

            DataTable tdrrecord = new dalLDClassLibrary(CurrUserObj).LD_DataTable(tcselectcheck, true);

            if (tdrrecord != null && tdrrecord.Rows.Count > 0)
            {
                String tcnewvoucher = string.Format("{0}" + "{1}", tcoldvoucher.Substring(0, 7), tdrrecord.Rows[0][0].ToString().PadLeft(7, '0'));
                vJournalParam.icjournalvoucher = vJournalParam.icjournalvoucher.Replace(tcoldvoucher, tcnewvoucher);
                vJournalParam.icjournalmain = vJournalParam.icjournalmain.Replace(tcoldvoucher, tcnewvoucher);
            }
        }

        /// <summary>
        /// Only option type "CJ" is split into several vouchers. The result is the last call's
        /// "Voucher ..." text.
        /// </summary>
        public string JournalProcedure(Model.JournalParam vJournalParam, Model.GetDirPath tcOutputlocation)
        {
            string lcRet = string.Empty;
            string[] detailarray;
            string str;
            int j = 0;
            string[] tempdetailstring;
            if (vJournalParam.OptionType == "CJ")
            {
                detailarray = vJournalParam.icjournaldetail.Split('|');
                str = string.Empty;
                for (int i = 0; i < detailarray.Length; i++)
                {
                    if (string.IsNullOrWhiteSpace(detailarray[i]))
                    {
                        continue;
                    }
                    
                    tempdetailstring = detailarray[i].Split('~');
                    // A line whose ninth field is "Y" starts a new voucher, and shorter lines
                    // never do. For example, A, B(Y), C, D(Y) become the vouchers [A], [B,C] and
                    // [D].
                    if (tempdetailstring.Length > 8 && (tempdetailstring[8] == "Y"))
                    {
                        // The lines gathered so far are saved first. Then the "Y" line begins the
                        // next group.
                        if (!string.IsNullOrWhiteSpace(str))
                        {
                            vJournalParam.icjournaldetail = str;
                            // Every voucher after the first gets a fresh number before it is
                            // saved.
                            if (j > 0)
                                AddVoucherNostoXml(ref vJournalParam);
                            lcRet = JVProcedure(vJournalParam, tcOutputlocation);
                            // The error is raised as an exception, so the groups that follow are
                            // not attempted.
                            if (ErrorHelper.HasError(lcRet))
                            {
                                throw new Exception(lcRet);
                            }
                            j = j + 1;
                            str = string.Empty;
                        }
                        str = str + detailarray[i] + "|";
                    }
                    else
                        str = str + detailarray[i] + "|";
                }

                //if any lines is remaining to set from loop that set here 
                if (!string.IsNullOrWhiteSpace(str))
                {
                    // Lines left after the last "Y" line form the final voucher.
                    vJournalParam.icjournaldetail = str;

                    if (j > 0)
                        AddVoucherNostoXml(ref vJournalParam);

                    lcRet = JVProcedure(vJournalParam, tcOutputlocation);
                    if (ErrorHelper.HasError(lcRet))
                    {
                        throw new Exception(lcRet);
                    }
                    str = string.Empty;
                }
            }
            else
                lcRet = JVProcedure(vJournalParam, tcOutputlocation);
            
                return lcRet;
        }
        #endregion
    }
}
