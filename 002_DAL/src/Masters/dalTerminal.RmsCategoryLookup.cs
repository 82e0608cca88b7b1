/*
 * Builds or fetches a DataTable for one of several lookup options chosen by rmscat.tcoptname,
 * using the shared LDCommon data object throughout. Some options assemble a SQL string here and
 * leave it to a shared run step after the branches. Others call helper classes, run their own
 * query, or write the result to a file through XmlFileWriter. After any run,
 * LDCommon.gcErrormessage is checked and turned into an exception, and the finally block always
 * hands LDCommon to DBConnection.Kill. EscapeSqlValue doubles single quotes in values placed
 * inside quoted SQL literals.
 */
using System;
using System.Data;
using System.Xml.XPath;
using DAL;
using Model;
using System.Data.OleDb;
using System.Data.SqlClient;
using Ldcommon;
using System.IO;
using System.Web;


namespace DAL.Masters
{
    public partial class dalTerminal : DalDispose
    {
        #region DATATABLE RESULTS
        /// <summary>
        /// Returns an empty table when no branch fills dtbData, for example SHORTAGES with a
        /// userstate other than SELF, B2C or B2B, which leaves strSql empty so the shared run step
        /// is skipped.
        /// </summary>
        public DataTable getrmscatlookup(rmscatlookup rmscat)
        {
            DataTable dtbData = new DataTable();
            string strErrormsg = string.Empty;
            string strSql = string.Empty;

            try
            {
                #region "Sql"
                // Sums balances per client for rows matching one receipt number and one cheque
                // number, and adds branch and sub-broker names from the outer-joined tables.
                if (rmscat.tcoptname == "NONSETTLEBALS")
                {
                    strSql = " Select vccltcd Clientcode,Vcclttenantcode Branchcode , Vcenttercode+comp_name_var As Branchname, Vcborcd+Sb_name_var As Subbrokername, Vccltname clientname, vccltphnfaxttl "
                           + " Contactpersonname,Vccltphnfaxoff Address1,Vccltphnfaxres Address2,Vccltaddrdsrc Address3,Vccltpin pincode,";
                    // MTM sums podesamc only where vccltpin is 'M' or null; other rows add 0.
                    strSql = strSql + "sum(Podesclosingbal) Closetdor, Sum(case when (vccltpin='M' or vccltpin is null) then podesamc else 0 end) MTM,";
                    // Netamt uses Podesclosingbal+podesamc only when the CASE condition holds; in
                    // every other case it takes Podesclosingbal as it is.
                    strSql = strSql + " sum(case when ((vccltpin='M' or vccltpin is null) and  ((Podesclosingbal-podesamc<0  and (nvl(podesamc,0)<=0 and  nvl(podesamc,0) <>0) and SIGN(Podesclosingbal)<>SIGN(nvl(podesamc,0))) or (Podesclosingbal-podesamc>0  and  (nvl(podesamc,0)>=0 and  nvl(podesamc,0) <>0) AND SIGN(Podesclosingbal)<>SIGN(nvl(podesamc,0)))))  then Podesclosingbal+podesamc else Podesclosingbal end) Netamt ";
                    strSql = strSql + " ,VCCLTEMLWRK Email  FROM client_details  "
                           + " left outer Join Enterprisefirmtenant o on vccltenantcode=vcenttercode "
                           + " left outer Join Branch B ON BR_CD=VCBORCD "
                           + " , PartyOpenDetails  ";
                    // The (+) markers are Oracle outer-join notation on the column they follow;
                    // the receipt and cheque values pass through EscapeSqlValue before being
                    // quoted.
                    strSql = strSql + " where vccltcd=vcctycode(+) and vccltfmcd=vctyfmcod(+) and vccltfmcd=vcctyfirmcode(+) and vctyreceiptno ='" + EscapeSqlValue(rmscat.tcreceiptno) + "'";
                    strSql = strSql + " and vctychequeno ='" + EscapeSqlValue(rmscat.tcoldchequeno) + "'";
                    // Every non-aggregated select column is listed here so that the SUM columns
                    // are computed per client row group.
                    strSql = strSql + " group by vccltcd ,Vcclttenantcode , Vcenttercode ,Comp_name_var, Vcborcd ,Sb_name_var, Vccltname ,vccltphnfaxttl,"
                           + " Vccltphnfaxoff,Vccltphnfaxres ,Vccltaddrdsrc ,Vccltpin, VCCLTEMLWRK ";
                }
                else if (rmscat.tcoptname == "SHORTAGES")
                {
                    // Only these three userstate values build a query; any other value leaves
                    // strSql empty.
                    if (rmscat.userstate == "SELF" || rmscat.userstate == "B2C" || rmscat.userstate == "B2B")
                    {
                        // The union pairs a '-1'/'All' row for each active firm with the RMSLOOKUP
                        // rows whose ROWNO is '2', then keeps the user's firm; DISTINCT collapses
                        // repeated rows.
                        strSql = " SELECT DISTINCT ROWNO, VAL FROM ";
                        strSql = strSql + " (SELECT '-1' ROWNO, 'All' VAL, FIRMCODE FROM SECURITYDETAILS ";
                        strSql = strSql + " WHERE ACTIVE = 'Y' ";
                        strSql = strSql + " UNION ";
                        // The firm code is the text of the left-trimmed BOCD before its first '|',
                        // e.g. ' 01|X' trims to '01|X', INSTR gives 3, and SUBSTR(...,1,2) yields
                        // '01'.
                        strSql = strSql + " SELECT ROWNO, VAL, SUBSTR(LTRIM(BOCD),1,INSTR(LTRIM(BOCD),'|')-1) FIRMCODE ";
                        strSql = strSql + " FROM RMSLOOKUP ";
                        strSql = strSql + " WHERE ROWNO = '2') ";
                        strSql = strSql + " WHERE 1 = 1 ";
                        strSql = strSql + " AND FIRMCODE = '" + _CurrentUser.FirmNumber + "' ";
                    }
                }
                else if (rmscat.tcoptname == "GenerateIncomeDetail" || rmscat.tcoptname == "Clientaccountopeninformation" || rmscat.tcoptname == "GenerateVoucherRegister" || rmscat.tcoptname == "GetUCCMODIFICATIONINFORMATION" || rmscat.tcoptname == "converttowinsappfiles" || rmscat.tcoptname == "Tagdetailsfromhringforonline")
                {

                    // Both helpers are created for these six options and disposed once the inner
                    // branch has filled dtbData.
                    Inspection.Inspectionofbooksofaccounts dalClientInspection = new Inspection.Inspectionofbooksofaccounts();
                    genericfunctions.genfunction gfn = new genericfunctions.genfunction();
                    if (rmscat.tcoptname == "GenerateIncomeDetail")
                    {
                        dtbData = dalClientInspection.getTradeinformation(rmscat.tdStartDate, rmscat.tdEndDate, LDCommon, rmscat.Naccountopencross);
                        XmlFileWriter.DataTableToXml(dtbData, "GenerateIncomeDetail.xml", true);
                    }
                    else if (rmscat.tcoptname == "converttowinsappfiles")
                    {
                        dtbData = gfn.Apclientsdetails(rmscat.tnIgnoreInst, rmscat.tdStartDate, rmscat.tdEndDate, LDCommon, rmscat.tnConsiderSet, rmscat.cOperation);
                        // Any existing NSENSEDETAILS.xls under bllBase.getDownloadPath() is
                        // deleted before XmlFileWriter is called with the same file name.
                        if (System.IO.File.Exists(bllBase.getDownloadPath()+"NSENSEDETAILS.xls"))
                        {
                            System.IO.File.Delete(bllBase.getDownloadPath() + "NSENSEDETAILS.xls");
                        }
                         XmlFileWriter.DataTableToXml(dtbData, "NSENSEDETAILS.xls", true);
                     
                    }
                    else if (rmscat.tcoptname == "Clientaccountopeninformation")
                        dtbData = dalClientInspection.getClientaccountopeninformation(rmscat.tdStartDate, rmscat.tdEndDate, LDCommon, 1, rmscat.dtStartCreationDate, rmscat.dtEndCreationDate);
                    else if (rmscat.tcoptname == "GenerateVoucherRegister")
                    {
                        dtbData = dalClientInspection.getClientSettleinformation(rmscat.tdStartDate, rmscat.tdEndDate, LDCommon, 1, rmscat.tnConsiderSet, rmscat.tnIgnoreInst, rmscat.tnIgnoreSubBrok);
                        XmlFileWriter.DataTableToXml(dtbData, "getClientSettleinformation.xml", true);
                    }
                    else if (rmscat.tcoptname == "GetUCCMODIFICATIONINFORMATION")
                    {
                        DataTable dtbpow2 = new DataTable();
                        // strSql is still empty here, so the concatenation yields only this query,
                        // and it runs at once because this option is excluded from the shared run
                        // step.
                        strSql = strSql + "select userstate from securitydetails where firmcode='" + this._CurrentUser.FirmNumber + "' and rownum=1 and finyear='" + this._CurrentUser.FinancialYear + "' ";
                        dtbpow2 = LDCommon.LD_DataTable(strSql, true);
                        // NGroupID is 1 when USERSTATE is "1" and 2 for any other value; with no
                        // rows, Rows[0] throws and control moves to the catch block.
                        int NGroupID = dtbpow2.Rows[0]["USERSTATE"].ToString() == "1" ? 1 : 2;
                        dtbData = dalClientInspection.getUccmodificationinformation(rmscat.tdStartDate, rmscat.tdEndDate, LDCommon, NGroupID);
                        XmlFileWriter.DataTableToXml(dtbData, "getUccmodificationinformation.xml", true);
                    }
                    else if (rmscat.tcoptname == "Tagdetailsfromhringforonline")
                        dtbData = gfn.getpoanonpoastock(LDCommon, rmscat.cClientcode, rmscat.cBranchcode, rmscat.CBUYSELL, rmscat.CACTIVE, rmscat.tdStartDate, rmscat.tnAuditpickup);
                    dalClientInspection.Dispose();
                    dalClientInspection = null;
                    gfn.Dispose();
                    gfn = null;
                }
                else if (rmscat.tcoptname == "UPFRONTINCOMEDETAIL")
                {
                    // The upfront income lookup is delegated entirely to this object, which is
                    // disposed before the result is written to UpfrontIncomeDetail.xml.
                    Sydalia.utinew objUpfrontIncome = new Sydalia.utinew();
                    dtbData = objUpfrontIncome.UpfrontIncome(LDCommon, rmscat.tdStartDate, rmscat.tdEndDate, rmscat.tcreceiptno, rmscat.cPangir,
                    rmscat.CPRODUCTDESCRIPTION, rmscat.cTermcode);
                    objUpfrontIncome.Dispose();
                    objUpfrontIncome = null;
                    XmlFileWriter.DataTableToXml(dtbData, "UpfrontIncomeDetail.xml", true);
                }
                else if (rmscat.tcoptname == "DPHOLDINGINFO")
                {
                    // "All" applies no co_cd filter; any other value restricts the rows to the
                    // escaped client code, and either query returns the highest bo_id as text.
                    if (rmscat.tcreceiptno == "All")
                    {
                        strSql = "SELECT TO_CHAR(MAX(bo_id))  FROM tbl_bo_bank_dtls where (dp_bank='Y' ) ";
                    }
                    else
                    {
                        strSql = "SELECT TO_CHAR(MAX(bo_id))  FROM tbl_bo_bank_dtls ";
                        strSql = strSql + "where (dp_bank='Y' ) ";
                        strSql = strSql + " and co_cd = '" + EscapeSqlValue(rmscat.cClientCode) + "'";
                    }
                }
                else if (rmscat.tcoptname == "GETMARGINSTMT")
                {
                    // This query runs inside the branch, so the option is excluded from the shared
                    // run step to avoid running it twice.
                    strSql = " SELECT * FROM USP_TRADEINFORMATION_MARGINSTMT ";
                    strSql = strSql + " WHERE CLIENTCODE = '" + EscapeSqlValue(rmscat.cClientCode) + "' ";
                    strSql = strSql + " AND FIRMCODE = '" + _CurrentUser.FirmNumber + "'";
                    // Only the first four characters of FinancialYear are compared, so the value
                    // must hold at least four characters or Substring throws.
                    strSql = strSql + " AND FINYEAR = '" + _CurrentUser.FinancialYear.Substring(0, 4) + "'";
                    // Both dates are formatted as dd-MMM-yyyy text and converted back with
                    // TO_DATE, giving an inclusive range on TRADEDATE.
                    strSql = strSql + " AND TRADEDATE >= TO_DATE('" + rmscat.tdStartDate.ToString("dd-MMM-yyyy") + "')";
                    strSql = strSql + " AND TRADEDATE <= TO_DATE('" + rmscat.tdEndDate.ToString("dd-MMM-yyyy") + "')";
                    dtbData = LDCommon.Ld_Datatable(strSql);

                }
                else
                {
                    // The fallback branch records an option-history entry through
                    // dalLDClassLibrary before building the INDUSTRY query.
                    new dalLDClassLibrary(this._CurrentUser).OptionHistory("NewClientMaster",
                    "dalClient-getBankDetails",
                    2754,
                    "Trader",
                    "",
                    "",
                    0, true, 1);
                    #region "Regular"
                    // Display joins INDMCD and INDMRM with '-' using Oracle's || operator.
                    strSql = strSql + " SELECT INDMCD,INDMRM, INDMCD || '-' || INDMRM  Display ";
                    strSql = strSql + " FROM INDUSTRY ";
                    strSql = strSql + " WHERE INDMCT = '2754' ";
                    strSql = strSql + " AND TRIM(INDMCD) IS NOT NULL ";
                    strSql = strSql + " AND trim(INDMFM)= '" + _CurrentUser.FirmNumber + "' ";
                    strSql = strSql + " ORDER BY INDMCD";
                    #endregion
                }

                // This whole condition holds only for options that built a query here and did not run it.
                if (rmscat.tcoptname != "GenerateIncomeDetail" && rmscat.tcoptname != "Clientaccountopeninformation" && rmscat.tcoptname != "GenerateVoucherRegister" && rmscat.tcoptname != "GetUCCMODIFICATIONINFORMATION" && rmscat.tcoptname != "UPFRONTINCOMEDETAIL" && rmscat.tcoptname != "converttowinsappfiles" && rmscat.tcoptname != "Tagdetailsfromhringforonline"
                    && rmscat.tcoptname != "GETMARGINSTMT" && strSql != string.Empty)
                    dtbData = LDCommon.Ld_Datatable(strSql);
                // A run can report failure through LDCommon.gcErrormessage rather than by
                // throwing, so the message is read and raised when ErrorHelper.HasError finds an
                // error in it.
                strErrormsg = LDCommon.gcErrormessage;
                if (ErrorHelper.HasError(strErrormsg))
                {
                    throw new Exception(strErrormsg);
                }
                #endregion
            }
            catch (Exception)
            {
                // Any exception is rethrown with LDCommon's message only when that message holds
                // an error; otherwise it is dropped and whatever dtbData holds is returned.
                strErrormsg = LDCommon.gcErrormessage;
                if (ErrorHelper.HasError(strErrormsg))
                {
                    throw new Exception(strErrormsg);
                }
            }
            finally
            {
                // Runs on every exit path, including thrown exceptions, so LDCommon is passed to
                // DBConnection.Kill once per call.
                DBConnection.Kill(LDCommon);
            }
            return (dtbData);
        }
        #endregion

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, e.g. a'b
        /// becomes a''b; null is returned as null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }
    }
}
