//****
//Class Name: dalFamilyMaster
//Functionality: To have Data access function related to Family Master
//Date: 01/Jan/2016
//Series: Connection Establishment->Connection String->Metadata Creation->DB Method Call->Retrieval/Insertion to DB->Return Values
//****

#region Using List...
using System;
using System.Data;

using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

using Model;

#endregion
namespace DAL
{
    /// <summary>
    /// Data access for family records. Read methods build SQL text and open a connection through
    /// DBConnection.Initconnection, releasing it with DBConnection.Kill in finally. Writes go
    /// through named stored procedures on the Database resolved in the constructor.
    /// </summary>
    public class dalFamilyMaster
    {
        #region Class Variable Declaration...
        /// <summary>
        /// Resolved once per instance from the user; it serves both the SQL-text reads in
        /// GetFamilyMaster and the stored-procedure writes.
        /// </summary>
        Database database;
        /// <summary>
        /// Shared by getfamily and GetBlankFamilySegmentActivation, which overwrite it on each call
        /// with the error text read from ldCommon.
        /// </summary>
        string strErrormessage;
        modUser CurrUserObj;
        /// <summary>
        /// Created in the constructor. getfamily and GetBlankFamilySegmentActivation read
        /// gcErrormessage from this instance, and GetBlankFamilySegmentActivation passes it to
        /// DBConnection.Kill.
        /// </summary>
        Ldcommon.ldclasslibrary ldCommon = null;          
        #endregion

        #region constructor Part - For Initializing the Database object..
        /// <summary>
        /// The user is stored before GetDatabase is called, because that call reads it to choose
        /// the database.
        /// </summary>
        public dalFamilyMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;            
            database = DBHelper.GetDatabase(CurrUserObj);
            ldCommon = new Ldcommon.ldclasslibrary();
        }
        #endregion
		
        /// <summary>
        /// Builds one of three query shapes: detached, all records, or a filtered list or single
        /// record. It runs the query with two cursors attached and logs an option-history entry
        /// first. Count is set to 0 at the start of the try and never changed, so callers always
        /// receive 0.
        /// </summary>
        public DataSet GetFamilyMaster(int? vRecordnumber, bool AllRecords, out int Count,string tcOptionType)
        {
            DataSet ds = new DataSet();
            DbCommand Cmd = null;
            string tcQuery = string.Empty;
            string tcOption = string.Empty;
            // This local instance hides the field of the same name; the connection is opened with
            // it and released with it in finally.
            Ldcommon.ldclasslibrary ldCommon = new Ldcommon.ldclasslibrary();
            // Initconnection runs before the try, so if it throws, the finally block and its Kill
            // call are not reached.
            string tcConnectionStatus = DBConnection.Initconnection(CurrUserObj, ldCommon, "");
            try
            {
                Count = 0;
                // The match is exact and case-sensitive; any other value, including "detached",
                // takes the non-detached branches.
                if (tcOptionType == "DETACHED")
                {
                    tcQuery = "SELECT ";
                    tcQuery = tcQuery + " A.cfinancialyear,A.cfirmnumber,A.cownCode,b.cfullname as cownName,A.cfibsacct, ";
                    tcQuery = tcQuery + " A.caddress1,A.caddress2,A.caddress3,A.ccity,A.cpincode,A.cstate,A.ccountry,A.cactive , ";
                    // Only this detached query trims cfundepositacct and returns the PAN number
                    // from the pan subquery.
                    tcQuery = tcQuery + " a.cbroker,pan.panno,a.cbrcode,a.cbrokpaidacct,trim(a.cfundepositacct)cfundepositacct,a.csharedepositacct, " ;
                    tcQuery = tcQuery + " a.cmasterfranchise,a.cgstno,a.cremarks,a.dopeningdate,a.dclosedate,a.cstatustype,a.cintac ";
                    tcQuery = tcQuery + " from family a ";
                    tcQuery = tcQuery + " left join owncode b on a.cfirmnumber=b.cfirmnumber and a.cownCode=b.cownCode ";
                    tcQuery = tcQuery + " left join brkconfig c on a.cbroker=c.cBroker and a.cfirmnumber=c.cfirmnumber ";
                    tcQuery = tcQuery + " left join(select m.cownCode,m.cBrokAcctNo,m.cFirmNumber,m.dEffectiveDate, n.cPanno as cPanno from ownCodeDBP m ";
                    tcQuery = tcQuery + " left join owncode n on m.cFirmNumber = n.cFirmNumber and m.cownCode=n.cownCode ";
                    // The pan subquery joins only ownCodeDBP rows with ceffaction 'A' and bactive
                    // 1, and its PAN comes from the matching owncode row.
                    tcQuery = tcQuery + " where m.ceffaction='A' and m.bactive=1)pan on a.cfirmnumber=pan.cfirmnumber and a.cownCode=pan.cownCode";
                    // A row counts as current when the '@*GETDATE' token falls between the opening
                    // date and the close date; a null close date means the record is still open.
                    tcQuery = tcQuery + " where '@*GETDATE'>=a.dOpeningDate and ('@*GETDATE'<=a.dclosedate or a.dclosedate is null) "; 
                    // The firm number is concatenated without quotes. This detached query is a
                    // single statement with no login-operator filter and no QueryCreator call.
                    tcQuery = tcQuery + " and a.cfirmnumber=" + CurrUserObj.FirmNumber + " ";
                }//If Option Type Is Detached Then..
                else
                {
                    // The all-records shape adds the extended columns and a left join to TOCOMGRPM
                    // on five matching columns. Rows are ordered by close date, newest first.
                    if (AllRecords)
                    {
                        tcQuery = "SELECT ";
                        tcQuery = tcQuery + " a.cfinancialyear,a.cfirmnumber,a.cownCode,b.cfullname as cownName,a.cfibsacct, ";
                        tcQuery = tcQuery + " a.caddress1,a.caddress2,a.caddress3,a.ccity,a.cpincode,a.cstate,a.ccountry,a.cactive, ";
                        tcQuery = tcQuery + " a.cBroker,a.cbrcode,a.cbrokpaidacct,a.cfundepositacct,a.csharedepositacct, ";
                        tcQuery = tcQuery + " a.cmasterfranchise,a.cgstno,a.cremarks,a.dopeningdate,a.dclosedate,a.cstatustype,a.cintac, ";
                        tcQuery = tcQuery + " a.nApplyChanges,a.cMgacry, a.cInstitute,a.cMobile, a.cSegmentDetails,a.cBlkFmly,C.cName as cComGctm,a.cAtlasId, ";
                        tcQuery = tcQuery + " a.cDomicile,a.cOptFlg ,a.cEmailId,a.cFax, a.nActive, a.cStatusType,A.cBrokPaidAcct,A.cFundDepositAcct,A.cShareDepositAcct,A.cMasterFranchise ";
                        tcQuery = tcQuery + " from family a ";
                        // An inner join, so family rows with no matching OwnCode row are left out,
                        // unlike the left join in the detached query.
                        tcQuery = tcQuery + " JOIN OwnCode B ON A.CFIRMNUMBER = B.CFIRMNUMBER AND A.COWNCODE=B.COWNCODE ";
                        tcQuery = tcQuery + " LEFT JOIN TOCOMGRPM C ON A.CBLKFMLY = C.CBLKFMLY AND A.CMGACRY=C.CMGACRY AND A.CINTAC=C.CINTAC AND A.CINSTITUTE=C.CINSTITUTE AND A.CFIRMNUMBER=C.CFIRMNUMBER ";
                        tcQuery = tcQuery + " WHERE '@*GETDATE'>=A.dOpeningDate and ('@*GETDATE'<=A.dclosedate or A.dclosedate is null) ";
                        tcQuery = tcQuery + "and a.cfirmnumber=" + CurrUserObj.FirmNumber + " ";
                        // The filter text is appended directly, and the next fragment "order by"
                        // has no leading space. It therefore relies on the filter ending in
                        // whitespace, or being empty after the trailing space of the firm clause.
                        tcQuery = tcQuery + ldCommon.Loginoperatorfilter("a.cfibsacct", "@^LOGINBANKACCOUNT^@", 1, true);
                        tcQuery = tcQuery + "order by a.dClosedate desc";
                        // The second statement reads the alias labels from TOTABLEPREF group
                        // FAMILYSETUP under the same firm and filter. QueryCreator merges both
                        // statements into the single command text run below.
                        string[] querycreator = { tcQuery, "SELECT cName OwnNameAlias,cValue2 OwnCodeAlias FROM TOTABLEPREF a WHERE CFIRMNUMBER=" + CurrUserObj.FirmNumber + "  AND cgroupnme='FAMILYSETUP'" + ldCommon.Loginoperatorfilter("a.cfibsacct", "@^LOGINBANKACCOUNT^@", 1, true) };
                        tcQuery = DBHelper.QueryCreator(querycreator);
                    }
                    else
                    {
                        tcQuery = "SELECT ";
                        tcQuery = tcQuery + " a.cfinancialyear,a.cfirmnumber,a.cownCode,b.cfullname as cownName,a.cfibsacct, ";
                        tcQuery = tcQuery + " a.caddress1,a.caddress2,a.caddress3,a.ccity,a.cpincode,a.cstate,a.ccountry,a.cactive, ";
                        tcQuery = tcQuery + " a.cBroker,a.cbrcode,a.cbrokpaidacct,a.cfundepositacct,a.csharedepositacct, ";
                        tcQuery = tcQuery + " a.cmasterfranchise,a.cgstno,a.cremarks,a.dopeningdate,a.dclosedate,a.cstatustype,a.cintac ";
                        tcQuery = tcQuery + " from family a ";
                        tcQuery = tcQuery + " JOIN OwnCode B ON A.CFIRMNUMBER = B.CFIRMNUMBER AND A.COWNCODE=B.COWNCODE ";
                        tcQuery = tcQuery + " WHERE '@*GETDATE'>=A.dOpeningDate and ('@*GETDATE'<=A.dclosedate or A.dclosedate is null) ";
                        // A null record number lists every current record for the firm. A value
                        // restricts the result to that one owncode and builds a single statement,
                        // without the TOTABLEPREF query.
                        if (vRecordnumber == null)
                        {
                            tcQuery = tcQuery + "and a.cfirmnumber=" + CurrUserObj.FirmNumber + " ";
                            tcQuery = tcQuery + ldCommon.Loginoperatorfilter("a.cfibsacct", "@^LOGINBANKACCOUNT^@", 1, true);
                            // This branch is reached only when AllRecords is false, so the check
                            // always passes and the list is always ordered by owncode.
                            if (!AllRecords)
                            {
                                tcQuery = tcQuery + " ORDER BY A.COWNCODE";
                            }
                            string[] querycreator = { tcQuery, "SELECT cName OwnNameAlias,cValue2 OwnCodeAlias FROM TOTABLEPREF a WHERE CFIRMNUMBER=" + CurrUserObj.FirmNumber + "  AND cgroupnme='FAMILYSETUP'" + ldCommon.Loginoperatorfilter("a.cfibsacct", "@^LOGINBANKACCOUNT^@", 1, true) };                            
                            tcQuery = DBHelper.QueryCreator(querycreator);
                        }
                        else
                        {
                            tcQuery = tcQuery + "and a.cfirmnumber=" + CurrUserObj.FirmNumber + " ";
                            tcQuery = tcQuery + ldCommon.Loginoperatorfilter("a.cfibsacct", "@^LOGINBANKACCOUNT^@", 1, true);
                            // The number is appended as a bare literal: for example, 105 gives
                            // "and a.cOwnCode=105".
                            tcQuery = tcQuery + " and a.cOwnCode=" + vRecordnumber;
                        }
                    }
                }

                Cmd = database.GetSqlStringCommand(tcQuery);
                // Only the wording of the history entry depends on the option type; the query has
                // already been built.
                if (tcOptionType == "DETACHED")
                    tcOption = "Family Set Up->Detached";
                else
                    tcOption = "Family Set Up";
                // Module id 9999 is logged for detached mode and 2010 otherwise. The entry is
                // written before the query runs, so a failing query still leaves it.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Family Master", tcOption, (tcOptionType == "DETACHED" ? 9999 : 2010), "Operation Performed", "", "", 0, true);
                // Both cursors are added on every path, including the detached and single-record
                // shapes, which build only one statement.
                DBHelper.AddCursor(ref Cmd, "OwnNameAlias");
                DBHelper.AddCursor(ref Cmd, "OwnCodeAlias");
                ds = (DataSet)database.ExecuteDataSet(Cmd);
            }
            finally
            {
                if (Cmd != null)
                    Cmd.Dispose();
                // Releases the connection opened with the local ldCommon, whether the query
                // succeeded or threw.
                DBConnection.Kill(ldCommon);
            }
            return ds;
        }

        /// <summary>
        /// Returns the current-firm family rows that match a caller-supplied SQL condition, ordered
        /// by owncode. The method throws when the lookup reports an error or finds no rows.
        /// </summary>
        public DataTable getfamily(string tcMainString, int tnAngleSelection)
        {            
            string tcQuery = string.Empty;
            DataTable ldtFamily = new DataTable();
            Ldcommon.ldclasslibrary ldCommon = new Ldcommon.ldclasslibrary();
            try
            {
                #region tcQueryString..
                // Unlike GetFamilyMaster, the connection is opened inside the try, so Kill runs
                // even if opening fails.
                string tcConnectionStatus = DBConnection.Initconnection(CurrUserObj, ldCommon, "");
                tcQuery = "SELECT ";
                tcQuery = tcQuery + " A.cfinancialyear,A.cfirmnumber,A.cownCode,b.cfullname as cownName,A.cfibsacct, ";
                tcQuery = tcQuery + " a.caddress1,a.caddress2,a.caddress3,a.ccity,a.cpincode,a.cstate,a.ccountry,";
                tcQuery = tcQuery + " a.cbrcode,a.cbrokpaidacct,a.cfundepositacct,a.csharedepositacct, ";
                tcQuery = tcQuery + " a.cmasterfranchise,a.cgstno,a.cremarks,a.dopeningdate,a.dclosedate,a.cstatustype,a.cintac ";
                tcQuery = tcQuery + " from family a ";
                tcQuery = tcQuery + " JOIN OwnCode B ON A.CFIRMNUMBER = B.CFIRMNUMBER AND A.COWNCODE=B.COWNCODE ";
                tcQuery = tcQuery + " WHERE a.cfirmnumber=" + CurrUserObj.FirmNumber + " ";
                // " AND " is always appended, so tcMainString must be a complete boolean
                // condition: for example, "A.CCITY='X'".
                tcQuery = tcQuery + ldCommon.Loginoperatorfilter("a.cfibsacct", "@^LOGINBANKACCOUNT^@", 1, true) + " AND " ;
                tcQuery = tcQuery + tcMainString + " ORDER BY A.COWNCODE";
                #endregion 
                // The query goes through dalLDClassLibrary.LD_DataTable, not the Database field,
                // so this method does not use the Database field.
                ldtFamily = new dalLDClassLibrary(CurrUserObj).LD_DataTable(tcQuery, true);                

                #region Null and Error Checking...
                // The error text comes from the field instance created in the constructor, not
                // from the local ldCommon that opened the connection.
                strErrormessage = this.ldCommon.gcErrormessage;
                // There are three outcomes. Error text that HasError accepts causes a throw. Error
                // text that HasError rejects returns the table, even if it is empty. An empty
                // table with no error text throws "No Family Records Found!!!". For example, a
                // condition matching nothing with no error gives that exception, not an empty
                // table.
                if (ldtFamily.Rows.Count <= 0 || !string.IsNullOrWhiteSpace(strErrormessage))
                {
                    if (!string.IsNullOrWhiteSpace(strErrormessage))
                    {
                        if (ErrorHelper.HasError(strErrormessage)) throw new Exception(strErrormessage);
                    }
                    else
                    {
                        strErrormessage = "No Family Records Found!!!";
                        throw new Exception("No Family Records Found!!!");
                    }
                }
                #endregion

            }
            finally
            {
                // Releases the local connection on every outcome, including the no-records
                // exception.
                DBConnection.Kill(ldCommon);
            }
            return ldtFamily;
        }


        /// <summary>
        /// Returns one row per FAMILYSEGMENTACTIVATION record of the firm. Most columns are
        /// empty-string literals, and a few come from the table, so callers get the full column
        /// layout with cleared values.
        /// </summary>
        public DataTable GetBlankFamilySegmentActivation()
        {
            DataTable ldtFamily = new DataTable();
            string TCMESSAGE = string.Empty;

            try
            {
                string lcsql = string.Empty;

                lcsql = "select ''cfirmnumber, ''cownCode, ''cSegment ,''cSegExch, ''cExch ,''cSegmentRMSCode , ''dRmsActdDate ,''dRmsCnclDate , ''cReason, ''cManControl, ";
                lcsql = lcsql + "''cManAuto, ''cRmsSegAccActiveInDays,''cRmsSegmentStatus,''cUserId, ''cAuthUser , ''cCreUser , ''cModiUser, ";
                lcsql = lcsql + "''cexchsgmentstatus , ''nExsmktsegid,''cSegactRemark,sceactreason sReactRemarks,sceactremainactreason remainReactRemarks,sdempanelmentstatus,sresetdeact ";
                // "0||cFibsAcct" puts a 0 in front of the account before trimming: '123' becomes
                // '0123', and a null account becomes '0'. cFinActionReason is treated the same
                // way.
                lcsql = lcsql + ",trim(0||cFibsAcct) cfibsacct, '0'nfincact, '1800/01/01' dFinActvtnDate, '1800/01/01' dFinDeactvtnDate, ";
                // Here the firm number is quoted as a string literal, unlike the unquoted
                // comparisons in the other queries.
                lcsql = lcsql + "trim(0||cFinActionReason) cFinActionReason, nSegStatus   FROM FAMILYSEGMENTACTIVATION where cfirmnumber='" + CurrUserObj.FirmNumber + "'";
                ldtFamily = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcsql, true);
                strErrormessage = ldCommon.gcErrormessage;
                // Error text is read from the field ldCommon; when HasError accepts it, control
                // passes to the catch below.
                if (ErrorHelper.HasError(strErrormessage))
                {
                    throw new Exception(strErrormessage);
                }
                return ldtFamily;
            }
            catch (Exception ex)
            {
                // Every exception ends here. The message is kept only in a local, and the table,
                // empty or already filled, is returned, so callers cannot tell failure from an
                // empty result.
                TCMESSAGE = ex.Message;
                return ldtFamily;
            }
            finally
            {
                // Passes the field instance to Kill; this method never calls Initconnection
                // itself.
                DBConnection.Kill(ldCommon);
            }

        }

        /// <summary>
        /// Chooses a stored procedure from the detached flag and the action, binds the family
        /// fields and executes it. It returns a "SUCCESS~" message or the exception text, never
        /// throwing.
        /// </summary>
        public string SetFamilyDetails(Model.FullFamilyMaster vFamilyParam, string UserAction)
        {
            string tcomemsg = null;
            DbCommand cmd = null;
            try
            {
                // The detached paths write no option-history entry; only the non-detached add,
                // update and delete are logged.
                if (vFamilyParam.cTcoption == "DETACHED")
                {                    
                    // Actions must be exactly "ADD", "UPDATE" or "DELETE"; cmd is assigned for no
                    // other value.
                    if (UserAction == "ADD" || UserAction == "UPDATE")
                    {                        
                        cmd = database.GetStoredProcCommand("Family_InsertUpdateDetached");
                        database.AddInParameter(cmd, "cFirmnumber", DbType.String, vFamilyParam.CFIRMNUMBER);
                        database.AddInParameter(cmd, "cFinancialyear", DbType.String, vFamilyParam.CFINANCIALYEAR);
                        database.AddInParameter(cmd, "cOwnCode", DbType.String, vFamilyParam.COOWNCODE);
                        database.AddInParameter(cmd, "cFibsacct", DbType.String, vFamilyParam.CFIBSACCT);
                        database.AddInParameter(cmd, "cAddress1", DbType.String, vFamilyParam.CADDRESS1);
                        database.AddInParameter(cmd, "cAddress2", DbType.String, vFamilyParam.CADDRESS2);
                        database.AddInParameter(cmd, "cAddress3", DbType.String, vFamilyParam.CADDRESS3);
                        database.AddInParameter(cmd, "cCity", DbType.String, vFamilyParam.CCITY);
                        database.AddInParameter(cmd, "cPincode", DbType.String, vFamilyParam.CPINCODE);
                        database.AddInParameter(cmd, "cState", DbType.String, vFamilyParam.CSTATE);
                        database.AddInParameter(cmd, "cCountry", DbType.String, vFamilyParam.CCOUNTRY);
                        // The procedure receives only the first letter of the action: "ADD" gives
                        // "A" and "UPDATE" gives "U".
                        database.AddInParameter(cmd, "cAction", DbType.String, UserAction.Substring(0, 1));
                    }//If UserAction Is 'ADD' Or 'UPDATE' Then...
                    else if (UserAction == "DELETE")
                    {
                        cmd = database.GetStoredProcCommand("Family_DeleteDetached");
                        database.AddInParameter(cmd, "cFirmnumber", DbType.String, vFamilyParam.CFIRMNUMBER);
                        database.AddInParameter(cmd, "cFinancialyear", DbType.String, vFamilyParam.CFINANCIALYEAR);
                        database.AddInParameter(cmd, "cOwnCode", DbType.String, vFamilyParam.COOWNCODE);
                    }//If UserAction Is 'DELETE' Then...
                }//If cTcoption Is 'DETACHED' Then...
                else
                {                    
                    if (UserAction == "ADD" || UserAction == "UPDATE")
                    {
                        // For example, owncode 12 and account 5001 with "ADD" give "Family Set Up
                        // Owncode : 12 Fibsacct : 5001 Added".
                        string Message = "Family Set Up Owncode : " + vFamilyParam.COOWNCODE + " Fibsacct : " + vFamilyParam.CFIBSACCT + (UserAction == "ADD" ? " Added" : " Updated");
                        // The entry is logged before the procedure runs, so it stays even if the
                        // procedure fails.
                        new dalLDClassLibrary(CurrUserObj).OptionHistory("Family Master", Message, 2010, "Operation Performed", "", "", 0, true);
                        cmd = database.GetStoredProcCommand("Family_InsertUpdate");
                        database.AddInParameter(cmd, "cFirmnumber", DbType.String, vFamilyParam.CFIRMNUMBER);
                        database.AddInParameter(cmd, "cFinancialyear", DbType.String, vFamilyParam.CFINANCIALYEAR);
                        database.AddInParameter(cmd, "cOwncode", DbType.String, vFamilyParam.COOWNCODE);
                        database.AddInParameter(cmd, "cFibsacct", DbType.String, vFamilyParam.CFIBSACCT);                        
                        database.AddInParameter(cmd, "cBrCode", DbType.String, vFamilyParam.CBRCODE);                        
                        database.AddInParameter(cmd, "cAddress1", DbType.String, vFamilyParam.CADDRESS1);
                        database.AddInParameter(cmd, "cAddress2", DbType.String, vFamilyParam.CADDRESS2);
                        database.AddInParameter(cmd, "cAddress3", DbType.String, vFamilyParam.CADDRESS3);
                        database.AddInParameter(cmd, "cCity", DbType.String, vFamilyParam.CCITY);
                        database.AddInParameter(cmd, "cPincode", DbType.String, vFamilyParam.CPINCODE);
                        database.AddInParameter(cmd, "cState", DbType.String, vFamilyParam.CSTATE);
                        database.AddInParameter(cmd, "cCountry", DbType.String, vFamilyParam.CCOUNTRY);
                        database.AddInParameter(cmd, "cIntac", DbType.String, vFamilyParam.CINTAC);
                        database.AddInParameter(cmd, "cAction", DbType.String, UserAction.Substring(0, 1));
                        // NAPPLYCHANGES is sent as a string, while NACTIVE below is sent as Int32,
                        // so the model values must convert to those types.
                        database.AddInParameter(cmd, "cApplychanges", DbType.String, vFamilyParam.NAPPLYCHANGES);
                        database.AddInParameter(cmd, "cmgacry", DbType.String, vFamilyParam.COMGACRY );
                        database.AddInParameter(cmd, "cInstitute", DbType.String, vFamilyParam.CINSTITUTE);
                        database.AddInParameter(cmd, "cMobile", DbType.String, vFamilyParam.CMOBILE);
                        database.AddInParameter(cmd, "cSegmentDetails", DbType.String, vFamilyParam.CSEGMENTDETAILS);
                        database.AddInParameter(cmd, "cblkfmly", DbType.String, vFamilyParam.CBLKFMLY);
                        database.AddInParameter(cmd, "comgctm", DbType.String, vFamilyParam.COMGCTM);
                        database.AddInParameter(cmd, "catlasid", DbType.String, vFamilyParam.CATLASID);
                        database.AddInParameter(cmd, "cdomicile", DbType.String, vFamilyParam.CDOMICILE);
                        database.AddInParameter(cmd, "coptflg", DbType.String, vFamilyParam.COPTFLG);
                        database.AddInParameter(cmd, "cemailid", DbType.String, vFamilyParam.CEMAILID);
                        database.AddInParameter(cmd, "cfax", DbType.String, vFamilyParam.CFAX);
                        database.AddInParameter(cmd, "nactive", DbType.Int32, vFamilyParam.NACTIVE);                        
                        database.AddInParameter(cmd, "cstatustype", DbType.String, vFamilyParam.CSTATUSTYPE);
                        database.AddInParameter(cmd, "cbrokpaidacct", DbType.String, vFamilyParam.CBROKPAIDACCT);                        
                        database.AddInParameter(cmd, "cfundepositacct", DbType.String, vFamilyParam.CFUNDEPOSITACCT);
                        database.AddInParameter(cmd, "csharedepositacct", DbType.String, vFamilyParam.CSHAREDEPOSITACCT);
                        database.AddInParameter(cmd, "cmasterfranchise", DbType.String, vFamilyParam.CMASTERFRANCHISE);
                        database.AddInParameter(cmd, "cgstno", DbType.String, vFamilyParam.CGSTNO);
                        database.AddInParameter(cmd, "cremarks", DbType.String, vFamilyParam.CREMARKS);
                        // Both dates are bound as DateTime, so DCLOSEDATE carries whatever value
                        // the model holds for a record that is still open.
                        database.AddInParameter(cmd, "dopeningdate", DbType.DateTime, vFamilyParam.DOPENINGDATE);
                        database.AddInParameter(cmd, "dclosedate", DbType.DateTime, vFamilyParam.DCLOSEDATE);                        
                    }//If UserAction Is 'ADD' Or 'UPDATE' Then...
                    else if (UserAction == "DELETE")
                    {
                        string Message = "Family Set Up Owncode : " + vFamilyParam.COOWNCODE + " Fibsacct : " + vFamilyParam.CFIBSACCT + " Deleted";
                        new dalLDClassLibrary(CurrUserObj).OptionHistory("Family Master", Message, 2010, "Operation Performed", "", "", 0, true);
                        cmd = database.GetStoredProcCommand("Family_Delete");
                        database.AddInParameter(cmd, "cFirmnumber", DbType.String, vFamilyParam.CFIRMNUMBER);
                        database.AddInParameter(cmd, "cFinancialyear", DbType.String, vFamilyParam.CFINANCIALYEAR);
                        database.AddInParameter(cmd, "cOwnCode", DbType.String, vFamilyParam.COOWNCODE);
                    }//If UserAction Is 'DELETE' Then...
                }//If cTcoption Is Not 'DETACHED' Then...
                // Reached with cmd still null when the action matches none of the branches; any
                // exception raised here is returned by the catch.
                database.ExecuteNonQuery(cmd);
                // The action is echoed with "ed" appended: "ADD" gives "SUCCESS~Successfully
                // ADDed!!!" and "DELETE" gives "DELETEed".
                tcomemsg = "SUCCESS~Successfully " + UserAction + "ed!!!";
            }
            catch (Exception Ex)
            {
                // On failure, the raw message is returned with no "SUCCESS~" prefix; that prefix
                // is what tells the two apart.
                tcomemsg = Ex.Message;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return tcomemsg;
        }

       



    }
}
