/*
 * Reads and writes account master records for the current user's firm. The constructor stores the
 * user, obtains a database handle and sets up a connection through a local ldclasslibrary
 * instance, and every method then relies on that state, so it must run first.
 * GetSetupAccountMaster builds SQL text joining INITMASTERUL with INITMASTERUL_LEAD and returns
 * one or two tables in a DataSet. GetSetupAccountTable builds a filtered lookup query, throws when
 * nothing comes back and always closes the connection. GetSetupAccountMasterUpdate writes a
 * history entry and runs an update or delete stored procedure, turning any exception into a
 * failure string.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Model;

namespace DAL
{
    /// <summary>
    /// One instance is tied to one modUser, whose firm number and branch settings are spliced into
    /// every query it builds.
    /// </summary>
    public class dalSetupAccountsMaster : DalDispose
    {
        #region Declaration
        /// <summary>
        /// Handle from DBHelper for the current user; only GetSetupAccountMasterUpdate uses it,
        /// while the read methods go through dalLDClassLibrary.
        /// </summary>
        Database DbLDAccounts;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private modUser _currUserObj;
        /// <summary>
        /// The same instance goes to DBConnection.Initconnection here and to DBConnection.Kill in
        /// GetSetupAccountTable, and its gcErrormessage is read after the lookup query.
        /// </summary>
        private ldclasslibrary clsLocalDeclaration = null;
        #endregion
        public dalSetupAccountsMaster(modUser vCurrUserObj)
        {
            clsLocalDeclaration = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            // GetDatabase reads CurrUserObj, so the user has to be stored on the line above first.
            DbLDAccounts = DBHelper.GetDatabase(CurrUserObj);
            string tcErrormsg = DBConnection.Initconnection(CurrUserObj, clsLocalDeclaration, "");
        }
        private modUser CurrUserObj
        {
            get { return _currUserObj; }
            set { _currUserObj = value; }
        }

        /// <summary>
        /// The first table holds master rows with their lead columns; when AllRecords is false a
        /// second table holds lead rows that have no master row. Count and SearchRecNo are set to
        /// zero and never changed, and query errors are not caught here, so they reach the caller.
        /// </summary>
        public DataSet GetSetupAccountMaster(int? vRecordnumber, Boolean AllRecords, out Int32 Count, Boolean SearchRecord,
                                             string lcOownCode, string tcOptionType, out Int32 SearchRecNo)
        {
            DataSet LDAccounts = new DataSet();
            DataTable LDAccountsargs = new DataTable();
            DataTable dt = new DataTable();
            DbCommand objCommand = null;
            string tcErrormsg = string.Empty;
            try
            {
                string tcVoucherBranchCode1 = string.Empty;
                // When OleClass is false no extra branch condition is used; otherwise it is either
                // the user's branch code list plus '000' or the user's prepared BranchFilter text,
                // depending on ChkForEnterPrise.
                if (CurrUserObj.OleClass == true)
                {
                    tcVoucherBranchCode1 = Brokcommonlayer.ChkForEnterPrise(CurrUserObj.OleClass) ? " and IMU.ICBRANCHCODE in ('000'," + CurrUserObj.BranchCodeList + ") " : CurrUserObj.BranchFilter;
                }
                string tcBranchFilter = string.Empty;
                // For the UpperCaseLiteral option a lead row only attaches when its branch equals
                // the master row's branch.
                if (tcOptionType == ControlConstraints.UpperCaseLiteral)
                {
                    tcBranchFilter = " and IMU.ICBRANCHCODE = IMUL.ICBRANCHCODE";
                }
                SearchRecNo = 0;
                Count = 0;
                string tcSqlStatement = "";
                tcSqlStatement = "";
                tcSqlStatement = tcSqlStatement + " Select	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICMAINCLIENTCODE,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICACCOUNTNAME,	";
                tcSqlStatement = tcSqlStatement + "	IMU.REFERREDBY,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICCHEQUEPRINTNAME,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICACCOUNTTYPE,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICACCOUNTGROUPCODE,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICBRANCHCODE,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICACCOUNTPREFIX,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICADDRESSLINE1,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICADDRESSLINE2,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICADDRESSLINE3,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICCITY,	";
                tcSqlStatement = tcSqlStatement + "	IMU.INPINCODE,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICSTATE,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICCOUNTRY,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICISDSTDNUMBER,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICTELEPHONE1,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICTELEPHONE2,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICTELEPHONE3,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICFAX,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICMOBILE,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICPAGER,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICEMAILADDRESS,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICPANGIR,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICBANKCODE,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICBANKNAME,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICACCOUNTNUMBER,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICBANKACCOUNTTYPE,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICBANKBRANCHCODE,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICCMSBANK,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICMICRBANKCODE,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICBANKDETAILS,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICOPERATIONTYPE,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICORAEFINCODE,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICFIRMBANKACCOUNTTYPE,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICGSTNUMBER,	";
                tcSqlStatement = tcSqlStatement + "	IMU.INACCOUNTTYPE,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICSESSIONID,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICEXCHSEGCODE,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICSOURCEBANKCODE,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICRESTRICTBRANCHACCESS,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICCLIENTCODE,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICFIRMNUMBER,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICFINANCIALYEAR,	";
                tcSqlStatement = tcSqlStatement + "	IMU.BILLACNO,	";
                tcSqlStatement = tcSqlStatement + "	IMU.ICINTERNALCLIENTCODE	";
                // Lead columns get aliases so they do not clash with master columns; the lead
                // branch comes back as LEADBRANCHCODE.
                tcSqlStatement = tcSqlStatement + ",IMUL.ICBRANCHCODE LEADBRANCHCODE,IMUL.L_ICFILTERBY L_ICFILTERBY,IMUL.L_ICFILTERVALUE L_ICFILTERVALUE    ";
                tcSqlStatement = tcSqlStatement + ",IMUL.P_ICFILTERBY P_ICFILTERBY,IMUL.P_ICFILTERVALUE P_ICFILTERVALUE";
                // P_ICFILTERBYNAME is filled only when P_ICFILTERBY is '1' or '2', taking one
                // ICTABLENAME from INITTABLELINKS for the same firm (ROWNUM < 2 limits it to a
                // single row); any other value gives an empty string.
                tcSqlStatement = tcSqlStatement + ",CASE WHEN IMUL.P_ICFILTERBY IN ('1','2') THEN NVL ((SELECT ICTABLENAME FROM INITTABLELINKS WHERE ICFIRMNUMBER = IMUL.ICFIRMNUMBER AND ICTABLECODE = IMUL.P_ICFILTERBY AND ROWNUM < 2),'')  ELSE '' END P_ICFILTERBYNAME";
                tcSqlStatement = tcSqlStatement + ",IMU.ISCASHCOSTCENTRE	";
                tcSqlStatement = tcSqlStatement + " From INITMASTERUL IMU ";
                // The outer join keeps every master row; only lead rows in branch '1' or '000' of
                // the user's firm can attach.
                tcSqlStatement = tcSqlStatement + " left outer join INITMASTERUL_LEAD IMUL ";
                tcSqlStatement = tcSqlStatement + "	on IMU.ICMAINCLIENTCODE = IMUL.ICMAINCLIENTCODE    ";
                tcSqlStatement = tcSqlStatement + "	and IMUL.ICBRANCHCODE in ('1','000')                    ";
                tcSqlStatement = tcSqlStatement + "	and IMUL.Icfirmnumber    =" + CurrUserObj.FirmNumber + Environment.NewLine;
                // Both branch strings are appended inside the join condition, ahead of any WHERE
                // clause, which is why the enterprise branch text begins with ' and '.
                tcSqlStatement = tcSqlStatement + tcBranchFilter + Environment.NewLine + tcVoucherBranchCode1;
                // The code filter is skipped only when AllRecords is true, SearchRecord is false
                // and lcOownCode is empty. Example: AllRecords true, SearchRecord true, code null
                // gives WHERE Icclientcode = '', because null becomes empty; single quotes in the
                // code are doubled.
                if (!(AllRecords && !SearchRecord) || !string.IsNullOrEmpty(lcOownCode))
                {
                    tcSqlStatement = tcSqlStatement + " where IMU.Icclientcode = '" + (lcOownCode ?? "").Replace("'", "''") + "'";
                }

                // The master table is always the first table in the set; the variable is reused
                // for the second query.
                LDAccountsargs = new dalLDClassLibrary(CurrUserObj).LD_DataTable(tcSqlStatement, true);
                LDAccounts.Tables.Add(LDAccountsargs);
                // The second table is only added when AllRecords is false, so callers reading
                // Tables[1] must have passed false.
                if (AllRecords == false)
                {
                    tcSqlStatement = "";
                    // Lead rows are selected with a constant rownumber of 0 and left-joined to the
                    // master table, and the IS NULL test keeps only leads with no matching master
                    // row.
                    tcSqlStatement = tcSqlStatement + " select 0 as rownumber,IMUl.ICFIRMNUMBER,IMUl.ICBRANCHCODE   ";
                    tcSqlStatement = tcSqlStatement + " ,IMUl.ICMAINCLIENTCODE,IMUl.ICACCOUNTNAME,IMUl.ICADDRESSLINE1   ";
                    tcSqlStatement = tcSqlStatement + " ,IMUl.ICADDRESSLINE2,IMUl.ICADDRESSLINE3, IMUl.ICSTATE         ";
                    tcSqlStatement = tcSqlStatement + " ,IMUl.ICCOUNTRY,IMUl.ICTELEPHONE1,IMUl.ICTELEPHONE2,IMUl.ICEMAILADDRESS ";
                    tcSqlStatement = tcSqlStatement + " ,IMUl.ICPANGIR 	, IMUl.ICBANKCODE,IMUl.ICBANKNAME,IMUl.ICACCOUNTNUMBER   ";
                    tcSqlStatement = tcSqlStatement + " ,IMUl.ICBANKBRANCHCODE,IMUl.ICGSTNUMBER ";
                    tcSqlStatement = tcSqlStatement + " ,IMUl.L_ICFILTERBY L_ICFILTERBY,IMUl.L_ICFILTERVALUE L_ICFILTERVALUE     ";
                    tcSqlStatement = tcSqlStatement + " ,IMUl.P_ICFILTERBY P_ICFILTERBY,IMUl.P_ICFILTERVALUE P_ICFILTERVALUE  ";
                    tcSqlStatement = tcSqlStatement + ",CASE WHEN IMUL.P_ICFILTERBY IN ('1','2') THEN NVL ((SELECT ICTABLENAME FROM INITTABLELINKS WHERE ICFIRMNUMBER = IMUL.ICFIRMNUMBER AND ICTABLECODE = IMUL.P_ICFILTERBY AND ROWNUM < 2),'')  ELSE '' END P_ICFILTERBYNAME";
                    tcSqlStatement = tcSqlStatement + ",IMUl.ISCASHCOSTCENTRE	";
                    tcSqlStatement = tcSqlStatement + "  from INITMASTERUL_LEAD IMUl                                  ";
                    tcSqlStatement = tcSqlStatement + "  left outer join INITMASTERUL IMU                             ";
                    tcSqlStatement = tcSqlStatement + "	on IMUL.ICMAINCLIENTCODE = IMU.ICMAINCLIENTCODE                 ";
                    tcSqlStatement = tcSqlStatement + "	and IMUL.ICBRANCHCODE in ('1','000')                            ";
                    tcSqlStatement = tcSqlStatement + "	and IMUL.Icfirmnumber    =" + CurrUserObj.FirmNumber + Environment.NewLine;
                    tcSqlStatement = tcSqlStatement + " where IMU.ICMAINCLIENTCODE is   null  ";

                    // Inside this block AllRecords is false, so this test is always true and the
                    // code filter is always applied to the lead query.
                    if (!(AllRecords && !SearchRecord) || !string.IsNullOrEmpty(lcOownCode))
                    {
                        tcSqlStatement = tcSqlStatement + " AND  IMUL.ICMAINCLIENTCODE='" + (lcOownCode ?? "").Replace("'", "''") + "'";
                    }
                    tcSqlStatement = tcSqlStatement + " order by IMU.Icclientcode                                         ";
                    LDAccountsargs = new dalLDClassLibrary(CurrUserObj).LD_DataTable(tcSqlStatement, true);
                    LDAccounts.Tables.Add(LDAccountsargs);
                }
            }
            finally
            { if (objCommand != null) objCommand.Dispose(); }
            return LDAccounts;
        }

        /// <summary>
        /// tcMainString picks the base condition, and tcSubString is split on LD_SplittingChar: its
        /// first part is extra SQL text, and a second part of "AddBranchCode" switches to the
        /// voucher-branch query. An empty result or a reported error raises an exception, and the
        /// connection is killed on every path.
        /// </summary>
        public DataTable GetSetupAccountTable(string tcMainString, string tcSubString)
        {
            string tcFunction = "GetSetupAccountTable";
            string lcModuleName = ControlConstraints.LowerCaseLiteral;
            int lnLogMode = 10;
            // The history entry is written before the query runs, so a call is logged even when it
            // later fails.
            new dalLDClassLibrary(CurrUserObj).OptionHistory(lcModuleName, tcFunction, lnLogMode, HistoryLiterals.HistoryType, "", "", 0, true, 1);

            DataTable objDataTable = null;
            string tcErrormsg = string.Empty;
            try
            {
                string tcSqlStatement = string.Empty,
                tcBranchFilter = "and ICBRANCHCODE = '1'";
                // Split returns at least one element, so tcArrString[0] exists even for an empty
                // string; a null tcSubString throws here.
                string[] tcArrString = tcSubString.Split(new string[] { ControlConstraints.LD_SplittingChar }, StringSplitOptions.None);
                string tcAddBranchCode = string.Empty;
                // With a second part present, the default branch condition is replaced by the
                // ADDBRANCHCODE text and an extra filter from BranchFilter is fetched for
                // appending later.
                if (tcArrString.Count() > 1)
                {
                    tcBranchFilter = ",(Select tccommon from tbgeneral where ictablename = 'MULIMASTERVOUCHER' and ictablecode = 'ICVOUCHERBRANCHCODE' and icfirmnumber = " + CurrUserObj.FirmNumber + " and ictablecondition = ic.ICVOUCHERBRANCHCODE) ADDBRANCHCODE";
                    tcAddBranchCode = new dalLDClassLibrary(CurrUserObj).BranchFilter();
                }
                tcSqlStatement = " Select IMU.ICFIRMNUMBER, IMU.ICBRANCHCODE, ";
                tcSqlStatement = tcSqlStatement + " IMU.ICMAINCLIENTCODE,IMU.ICCLIENTCODE,IMU.ICACCOUNTNAME,IMU.ICADDRESSLINE1,IMU.ICCITY,IMU.INPINCODE ";
                tcSqlStatement = tcSqlStatement + " from INITMASTERUL IMU ";
                // UpperCaseLiteral gives branches '1' and '000', "AddClientCode" gives rows with a
                // client code, and any other value uses tcBranchFilter; the firm number is quoted
                // in all three.
                if (tcMainString == ControlConstraints.UpperCaseLiteral)
                    tcSqlStatement = tcSqlStatement + " where IMU.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "' and IMU.ICBRANCHCODE in ('1','000') ";
                else if (tcMainString == "AddClientCode")
                    tcSqlStatement = tcSqlStatement + " where IMU.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "' and IMU.ICCLIENTCODE is not null ";
                else
                {
                    tcSqlStatement = tcSqlStatement + " where IMU.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'" + tcBranchFilter + ControlConstraints.trailText;
                }
                // This replaces the statement built above, dropping the tcMainString-based
                // condition, and keeps only branches listed as voucher branch codes in TBGENERAL.
                if ((tcArrString.Count() > 1) && (tcArrString[1] == "AddBranchCode"))
                {
                    tcSqlStatement = " Select IMU.ICFIRMNUMBER, IMU.ICBRANCHCODE, ";
                    tcSqlStatement = tcSqlStatement + "	IMU.ICACCOUNTNAME,IMU.ICADDRESSLINE1,IMU.ICCITY,IMU.INPINCODE,IMU.ICMAINCLIENTCODE ";
                    tcSqlStatement = tcSqlStatement + " from INITMASTERUL IMU ";
                    tcSqlStatement = tcSqlStatement + " where IMU.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'" + tcBranchFilter + ControlConstraints.trailText;
                    tcSqlStatement = tcSqlStatement + " and IMU.ICBRANCHCODE in (select tccommon from TBGENERAL where ICTABLENAME = 'MULIMASTERVOUCHER' and ictablecode = 'ICVOUCHERBRANCHCODE') ";
                }

                // Empty unless the sub string had a second part.
                tcSqlStatement = tcSqlStatement + tcAddBranchCode;

                if (!string.IsNullOrEmpty(tcArrString[0]))
                {
                    // The first part of the sub string is inserted as written, wrapped in
                    // trailText on both sides.
                    tcSqlStatement = tcSqlStatement + ControlConstraints.trailText + tcArrString[0] + ControlConstraints.trailText;
                }

                // Any other non-empty main string is treated as a main client code, compared after
                // trimming the column; "O'NEIL" is sent as 'O''NEIL'.
                if (!string.IsNullOrEmpty(tcMainString))
                    if (tcMainString != ControlConstraints.UpperCaseLiteral && tcMainString != "AddClientCode" && tcMainString != "AddBranchCode")
                    {
                        tcSqlStatement = tcSqlStatement + " and  trim(IMU.ICMAINCLIENTCODE)='" + tcMainString.Replace("'", "''") + "'";
                    }
                objDataTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(tcSqlStatement, true);
                // The error text comes from the same ldclasslibrary instance that was passed to
                // Initconnection.
                tcErrormsg = clsLocalDeclaration.gcErrormessage;
                if (ErrorHelper.HasError(tcErrormsg)) throw new Exception(tcErrormsg);
                // Callers never receive an empty or null table from this method; they get a "no
                // data" exception instead.
                if ((objDataTable == null) || (objDataTable.Rows.Count <= 0))
                {
                    throw new Exception("no data");
                }
            }
            finally
            {
                // Runs whether the query succeeded or threw.
                DBConnection.Kill(clsLocalDeclaration);
            }
            return objDataTable;
        }
        //New Setup Accounts Masters
        public string GetSetupAccountMasterUpdate(SetupAccountsParam vSetupAccountsParam, string UserAction)
        {
            string vMessage = null;
            DbCommand objCommand = null;
            try
            {
                if (UserAction == ControlConstraints.UAEM_New)
                {
                    DataTable objDataTable = new DataTable();
                    string tcSqlStatement = string.Empty;
                    // Next internal code is the current maximum plus one; with a maximum of '41'
                    // the cast branch yields 42. When the maximum casts to 0, DECODE takes its
                    // first branch, max+1.
                    tcSqlStatement += " Select decode( cast (nvl(max(ICINTERNALCLIENTCODE),0) as int),0,(max(ICINTERNALCLIENTCODE)+1),cast (max(ICINTERNALCLIENTCODE) as int)+1) as ICINTERNALCLIENTCODE ";
                    tcSqlStatement += " FROM INITMASTERUL IMU";
                    objDataTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(tcSqlStatement, true);
                    // An aggregate with no GROUP BY returns exactly one row, so Rows[0] exists;
                    // the result overwrites any internal code the caller supplied.
                    if (objDataTable != null)
                    {
                        vSetupAccountsParam.icinternalclientcode = objDataTable.Rows[0][CppCsHelperForLiterals.ICINTERNALCLIENTCODE].ToString();
                    }
                }
                // New and Edit share one stored procedure and differ only in the history text.
                if (UserAction == ControlConstraints.UAEM_New || UserAction == ControlConstraints.UAEM_Edit)
                {
                    string tcEntryDetails = " igst amountfull " + vSetupAccountsParam.icmainclientcode +
                      ", Account Name : " + vSetupAccountsParam.icaccountname +
                      (UserAction == ControlConstraints.UAEM_New ? " added in Account Master." : " modified in Account Master.");
                    string lcModuleName = ControlConstraints.LowerCaseLiteral;
                    int lnLogMode = 10;
                    // History is logged before the procedure runs, so the entry exists even if the
                    // update then fails.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(lcModuleName, tcEntryDetails, lnLogMode, HistoryLiterals.HistoryType, "", "", 0, true, 1);

                    // Parameter names carry a v prefix to match the procedure; pincode is sent as
                    // Double and INACCOUNTTYPE as Int32, the rest as strings.
                    objCommand = DbLDAccounts.GetStoredProcCommand("SPMCUPDSETUPACCOUNTMASTER");
                    DbLDAccounts.AddInParameter(objCommand, "vICFIRMNUMBER", DbType.String, vSetupAccountsParam.icfirmnumber);
                    DbLDAccounts.AddInParameter(objCommand, "vICFINANCIALYEAR", DbType.String, vSetupAccountsParam.icfinancialyear);
                    DbLDAccounts.AddInParameter(objCommand, "vICINTERNALCLIENTCODE", DbType.String, vSetupAccountsParam.icinternalclientcode);
                    DbLDAccounts.AddInParameter(objCommand, "vICMAINCLIENTCODE", DbType.String, vSetupAccountsParam.icmainclientcode);
                    DbLDAccounts.AddInParameter(objCommand, "vICACCOUNTNAME", DbType.String, vSetupAccountsParam.icaccountname);
                    DbLDAccounts.AddInParameter(objCommand, "vICCHEQUEPRINTNAME", DbType.String, vSetupAccountsParam.icchequeprintname);
                    DbLDAccounts.AddInParameter(objCommand, "vICACCOUNTTYPE", DbType.String, vSetupAccountsParam.icaccounttype);
                    DbLDAccounts.AddInParameter(objCommand, "vICACCOUNTGROUPCODE", DbType.String, vSetupAccountsParam.icaccountgroupcode);
                    DbLDAccounts.AddInParameter(objCommand, "vICBRANCHCODE", DbType.String, vSetupAccountsParam.icbranchcode);
                    DbLDAccounts.AddInParameter(objCommand, "vICRESTRICTBRANCHACCESS", DbType.String, vSetupAccountsParam.icrestrictbranchaccess);
                    DbLDAccounts.AddInParameter(objCommand, "vICACCOUNTPREFIX", DbType.String, vSetupAccountsParam.icaccountprefix);
                    DbLDAccounts.AddInParameter(objCommand, "vICADDRESSLINE1", DbType.String, vSetupAccountsParam.icaddressline1);
                    DbLDAccounts.AddInParameter(objCommand, "vICADDRESSLINE2", DbType.String, vSetupAccountsParam.icaddressline2);
                    DbLDAccounts.AddInParameter(objCommand, "vICADDRESSLINE3", DbType.String, vSetupAccountsParam.icaddressline3);
                    DbLDAccounts.AddInParameter(objCommand, "vICCITY", DbType.String, vSetupAccountsParam.iccity);
                    DbLDAccounts.AddInParameter(objCommand, "vINPINCODE", DbType.Double, vSetupAccountsParam.inpincode);
                    DbLDAccounts.AddInParameter(objCommand, "vICSTATE", DbType.String, vSetupAccountsParam.icstate);
                    DbLDAccounts.AddInParameter(objCommand, "vICCOUNTRY", DbType.String, vSetupAccountsParam.iccountry);
                    DbLDAccounts.AddInParameter(objCommand, "vICISDSTDNUMBER", DbType.String, vSetupAccountsParam.icisdstdnumber);
                    DbLDAccounts.AddInParameter(objCommand, "vICTELEPHONE1", DbType.String, vSetupAccountsParam.ictelephone1);
                    DbLDAccounts.AddInParameter(objCommand, "vICTELEPHONE2", DbType.String, vSetupAccountsParam.ictelephone2);
                    DbLDAccounts.AddInParameter(objCommand, "vICTELEPHONE3", DbType.String, vSetupAccountsParam.ictelephone3);
                    DbLDAccounts.AddInParameter(objCommand, "vICFAX", DbType.String, vSetupAccountsParam.icfax);
                    DbLDAccounts.AddInParameter(objCommand, "vICMOBILE", DbType.String, vSetupAccountsParam.icmobile);
                    DbLDAccounts.AddInParameter(objCommand, "vICPAGER", DbType.String, vSetupAccountsParam.icpager);
                    DbLDAccounts.AddInParameter(objCommand, "vICEMAILADDRESS", DbType.String, vSetupAccountsParam.icemailaddress);
                    DbLDAccounts.AddInParameter(objCommand, "vICPANGIR", DbType.String, vSetupAccountsParam.icpangir);
                    DbLDAccounts.AddInParameter(objCommand, "vREFERREDBY", DbType.String, vSetupAccountsParam.icreferredby);
                    // Null or empty bank code, bank name, account number, bank branch code and
                    // MICR code are sent as trailText instead of being passed empty.
                    DbLDAccounts.AddInParameter(objCommand, "vICBANKCODE", DbType.String, string.IsNullOrEmpty(vSetupAccountsParam.icbankcode) ? ControlConstraints.trailText : vSetupAccountsParam.icbankcode);
                    DbLDAccounts.AddInParameter(objCommand, "vICBANKNAME", DbType.String, string.IsNullOrEmpty(vSetupAccountsParam.icbankname) ? ControlConstraints.trailText : vSetupAccountsParam.icbankname);
                    DbLDAccounts.AddInParameter(objCommand, "vICACCOUNTNUMBER", DbType.String, string.IsNullOrEmpty(vSetupAccountsParam.icaccountnumber) ? ControlConstraints.trailText : vSetupAccountsParam.icaccountnumber);
                    DbLDAccounts.AddInParameter(objCommand, "vICBANKACCOUNTTYPE", DbType.String, vSetupAccountsParam.icbankaccounttype);
                    DbLDAccounts.AddInParameter(objCommand, "vICBANKBRANCHCODE", DbType.String, string.IsNullOrEmpty(vSetupAccountsParam.icbankbranchcode) ? ControlConstraints.trailText : vSetupAccountsParam.icbankbranchcode);
                    DbLDAccounts.AddInParameter(objCommand, "vICCMSBANK", DbType.String, vSetupAccountsParam.iccmsbank);
                    DbLDAccounts.AddInParameter(objCommand, "vICMICRBANKCODE", DbType.String, string.IsNullOrEmpty(vSetupAccountsParam.icmicrbankcode) ? ControlConstraints.trailText : vSetupAccountsParam.icmicrbankcode);
                    DbLDAccounts.AddInParameter(objCommand, "vICBANKDETAILS", DbType.String, vSetupAccountsParam.icbankdetails);
                    DbLDAccounts.AddInParameter(objCommand, "vICOPERATIONTYPE", DbType.String, vSetupAccountsParam.icoperationtype);
                    DbLDAccounts.AddInParameter(objCommand, "vICORAEFINCODE", DbType.String, vSetupAccountsParam.icoraefincode);
                    DbLDAccounts.AddInParameter(objCommand, "vICFIRMBANKACCOUNTTYPE", DbType.String, vSetupAccountsParam.icfirmbankaccounttype);
                    DbLDAccounts.AddInParameter(objCommand, "vICGSTNUMBER", DbType.String, vSetupAccountsParam.icgstnumber);
                    DbLDAccounts.AddInParameter(objCommand, "vINACCOUNTTYPE", DbType.Int32, vSetupAccountsParam.inaccounttype);
                    DbLDAccounts.AddInParameter(objCommand, "vICSOURCEBANKCODE", DbType.String, vSetupAccountsParam.icsourcebankcode);
                }
                else if (UserAction == ControlConstraints.UAEM_Delete)
                {
                    string tcEntryDetails = " igst amountfull " + vSetupAccountsParam.icmainclientcode +
                     ", Account Name : " + vSetupAccountsParam.icaccountname +
                     " deleted in Account Master.";
                    string lcModuleName = ControlConstraints.LowerCaseLiteral;
                    int lnLogMode = 10;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(lcModuleName, tcEntryDetails, lnLogMode, HistoryLiterals.HistoryType, "", "", 0, true, 1);

                    // The delete procedure receives firm, financial year, client code and client
                    // name.
                    objCommand = DbLDAccounts.GetStoredProcCommand("SPMCDELSETUPACCOUNTMASTER");
                    DbLDAccounts.AddInParameter(objCommand, "vICFIRMNUMBER", DbType.String, vSetupAccountsParam.icfirmnumber);
                    DbLDAccounts.AddInParameter(objCommand, "vICFINANCIALYEAR", DbType.String, vSetupAccountsParam.icfinancialyear);
                    DbLDAccounts.AddInParameter(objCommand, "vICCLIENTCODE", DbType.String, vSetupAccountsParam.icclientcode);
                    DbLDAccounts.AddInParameter(objCommand, "vICCLIENTNAME", DbType.String, vSetupAccountsParam.icclientname);
                }

                // A single execution covers whichever command was built above; for any other
                // UserAction no command is built.
                int returnValue = DbLDAccounts.ExecuteNonQuery(objCommand);
                vMessage = ErrorHelper.SUCCESS_RESPONSE;
                return vMessage;
            }
            catch (Exception Ex)
            {
                // Callers tell outcomes apart by the response prefix, since exceptions from the
                // body do not escape this method.
                vMessage = ErrorHelper.FAILURE_RESPONSE + Ex.Message;
            }
            finally
            { if (objCommand != null) objCommand.Dispose(); }
            // Reached only after the catch, so the value returned here is always the failure
            // message.
            return vMessage;
        }
    }
}
