/*
 * Reads and saves brokerage-sharing master rows, joining MISBMASTER to FINSCHEMEMASTER and
 * resolving lookup descriptions from lookupd, always filtered by the current user's firm number.
 * The constructor stores the user object and resolves the Enterprise Library database from it, so
 * every method depends on that user's FirmNumber. The view, lookup and update methods run commands
 * through that database and dispose each command in a finally block. The browse method uses the
 * Ldcommon library instance instead, reading its error text afterwards and killing its connection
 * after every call. Saving records an option-history entry first, then runs the update stored
 * procedure.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace DAL
{
    public class dalBrokerageSharing
    {

        /// <summary>
        /// Database resolved once per instance from the user object; all commands except the browse
        /// query go through it.
        /// </summary>
        Database _db = null;
        Model.modUser _currUserObj;

        /// <summary>
        /// Shared library instance used by the browse query; its connection is killed after each
        /// browse, and its gcErrormessage carries that query's error text.
        /// </summary>
        Ldcommon.ldclasslibrary _ldclasslibrary = null;

        /// <summary>
        /// Order matters here: the user object must be stored before DBHelper.GetDatabase and
        /// DBConnection.Initconnection read it.
        /// </summary>
        public dalBrokerageSharing(Model.modUser vCurrUserObj)
        {
            _ldclasslibrary = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            _db = DBHelper.GetDatabase(CurrUserObj);
            String lcConnStr = DBConnection.Initconnection(CurrUserObj, _ldclasslibrary, "");
        }

        private modUser CurrUserObj
        {
            get { return _currUserObj; }
            set { _currUserObj = value; }
        }

        /// <summary>
        /// Builds the paged view in one of three modes chosen by vRecordnumber and SearchRecord,
        /// and adds a second table of register-number bounds when rows come back. Count is always
        /// set to zero.
        /// </summary>
        public DataSet GetBrokerageSharingView(int? vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, String lcOownCode)
        {
            DataSet lobjDataSet = new DataSet();
            System.Data.DataTable lcBrokerageSharingDataTable = new System.Data.DataTable();
            DbCommand objCmd = null;
            string lccommand = string.Empty;
            try
            {
                Count = 0;
                // Shared column list; each branch below completes it with window columns giving
                // the first and last sno over the whole ordered result, plus the FROM clause.
                lccommand += "SELECT rowid,a.bmn_owncode, b.FSL_Name,bmn_coreg,";
                lccommand += "(SELECT lua_desc FROM lookupd WHERE lua_code = bmn_coreg AND luh_type = 'COREG') bmn_coregdesc,";
                lccommand += "bmn_resareg,(SELECT lua_desc FROM lookupd WHERE lua_code = bmn_resareg AND luh_type = 'AREACODE') bmn_resaregdesc,";
                // With no record number, the first page is loaded: at most 15 rows (rownum < 16),
                // or every row when AllRecords is true.
                if (!vRecordnumber.HasValue)
                {
                    lccommand = lccommand + " , First(sno) OVER(ORDER BY bmn_owncode range between unbounded preceding and unbounded following) startrec, last(sno) OVER(ORDER BY bmn_owncode range between unbounded preceding and unbounded following) endrec FROM MISBMASTER a INNER JOIN FINSCHEMEMASTER b ON a.bmn_owncode=b.FSL_CODE AND a.company_code=" + CurrUserObj.FirmNumber + "";
                    lccommand += " and b.Company_Code=a.company_code ";
                    if (!AllRecords)
                    {
                        lccommand += " WHERE rownum < 16 ";
                    }
                    // DBHelper.QueryCreator joins the built query with the ordering fragment.
                    lccommand = DBHelper.QueryCreator(new string[] { lccommand, " Order By bmn_owncode and company_code=" + CurrUserObj.FirmNumber + "" });
                }
                else
                {
                    // With a record number, SearchRecord selects rows whose owner code sorts at or
                    // after lcOownCode; otherwise up to vRecordnumber rows are returned, for
                    // example 30 gives rownum <= 30.
                    if (SearchRecord)
                    {
                        lccommand = lccommand + " , First(sno) OVER(ORDER BY bmn_owncode range between unbounded preceding and unbounded following) startrec, last(sno) OVER(ORDER BY bmn_owncode range between unbounded preceding and unbounded following) endrec FROM MISBMASTER a INNER JOIN FINSCHEMEMASTER b ON a.bmn_owncode=b.FSL_CODE AND a.company_code=" + CurrUserObj.FirmNumber + "";
                        lccommand = lccommand + " and a.bmn_owncode >= '" + lcOownCode + "'";
                    }
                    else
                    {
                        lccommand = lccommand + " , First(sno) OVER(ORDER BY bmn_owncode range between unbounded preceding and unbounded following) startrec, last(sno) OVER(ORDER BY bmn_owncode range between unbounded preceding and unbounded following) endrec FROM MISBMASTER a INNER JOIN FINSCHEMEMASTER b ON a.bmn_owncode=b.FSL_CODE AND a.company_code=" + CurrUserObj.FirmNumber + "";
                        lccommand = lccommand + "  where rownum <= " + vRecordnumber + " ";
                    }
                }
                objCmd = _db.GetSqlStringCommand(lccommand);
                // Two cursor parameters are registered on the command through DBHelper.AddCursor
                // before it runs.
                DBHelper.AddCursor(ref objCmd, "PCUR_LDSCALE1");
                DBHelper.AddCursor(ref objCmd, "PCUR_LDSCALE2");

                lobjDataSet = _db.ExecuteDataSet(objCmd);

                // The bounds query only runs when the view returned rows, because it reads the
                // first column of the first row.
                if (lobjDataSet.Tables[0].Rows.Count > 0)
                {
                    lccommand = " select fparam.startregnumber,fparam.endregnumber ";
                    lccommand += "from ";
                    lccommand += "(select ";
                    lccommand += "distinct  'OWNCODE' before1  ";
                    lccommand += ",nvl((select S.FSL_NAME FROM FINSCHEMEMASTER S WHERE S.FSL_CODE = parameterFile.FP_CODE ),' ') after1  ";
                    lccommand += ", 'FIN' before2   ";
                    lccommand += ",nvl((select FDYM_FINYEARCODE FROM FINYEARMASTER WHERE FDYM_lockstatus ='1'),'') after2  ";
                    lccommand += ", 'SIR' before3   ";
                    lccommand += ",nvl((select MAX(INR_NO)	FROM INVREC WHERE INR_DESC = parameterFile.FP_CODE AND INR_STATE = 'AL'),'') after3  ";
                    lccommand += ", 'RI'  before4  ";
                    lccommand += ",NVL((SELECT ERM_REGNO FROM (SELECT ERM_REGNO,rANK() OVER (ORDER BY ROWID DESC) rn FROM ERM WHERE INSTR(ERM_LIST,parameterFile.FP_CODE) >0) WHERE rn=1),' ')after4  ";
                    lccommand += "FROM FINPARAMETERS AS parameterFile)    ";
                    // Adds the highest invrec number for this firm, matched on the first column of
                    // the first view row, as the inr_no column of the fparam source.
                    lccommand = lccommand + ",(select max(inr_no) from invrec where company_code='" + CurrUserObj.FirmNumber + "'";
                    lccommand = lccommand + " and inr_desc='" + lobjDataSet.Tables[0].Rows[0][0] + "'";
                    lccommand += ") as inr_no )fparam";

                    // The bounds result is added to the same DataSet, so callers find it at
                    // Tables[1] when it exists.
                    lcBrokerageSharingDataTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lccommand, true);
                    lobjDataSet.Tables.Add(lcBrokerageSharingDataTable);
                }
            }
            finally
            {
                if (objCmd != null) { objCmd.Dispose(); }
            }
            return lobjDataSet;
        }

        /// <summary>
        /// Returns the COREG lookup codes and descriptions for the current firm, used to describe
        /// bmn_coreg values.
        /// </summary>
        public DataSet GetBrokerageSharingOtherDetails()
        {
            DataSet lobjDataSet = new DataSet();
            DbCommand lobjDbCommand = null;
            string lccommand = string.Empty;
            try
            {
                lccommand += DBHelper.QueryCreator(new string[] { " select lua_code,lua_desc from lookupd where luh_type ='COREG' and Company_Code =" + CurrUserObj.FirmNumber + "" });
                lobjDbCommand = _db.GetSqlStringCommand(lccommand);
                DBHelper.AddCursor(ref lobjDbCommand, "PCUR_LDSCALE3");

                lobjDataSet = _db.ExecuteDataSet(lobjDbCommand);
            }
            finally
            {
                if (lobjDbCommand != null)
                    lobjDbCommand.Dispose();
            }

            return lobjDataSet;
        }


        /// <summary>
        /// Returns browse rows for the firm; p_Error receives the library's error text and a
        /// non-empty error is raised as an exception.
        /// </summary>
        public DataTable GetBrokerageSharingBrowse(String tcMainstring, String tcSubString, ref String p_Error)
        {
            System.Data.DataTable lcBrokerageSharingDataTable = null;
            String lccommand = string.Empty;
            try
            {
                // tcMainstring is expected as "column{*}value". For example "BMN_OWNCODE{*}'X'"
                // becomes "  AND BMN_OWNCODE = 'X'", so the value must already carry any quotes.
                // If either half is blank, the string is appended unchanged.
                if (tcMainstring.Trim() != String.Empty)
                {
                    String[] tcArray = tcMainstring.Split(new String[] { "{*}" }, StringSplitOptions.None);

                    if (tcArray[0].Trim() != String.Empty && tcArray[1].Trim() != String.Empty)
                        tcMainstring = "  AND " + tcArray[0] + " = " + tcArray[1] + "";
                }

                lccommand = " SELECT BMN_OWNCODE ,FSL_NAME ,BMN_ACCOUNTTYPE, ";
                lccommand += " (SELECT lua_desc FROM lookupd WHERE lua_code = BMN_ACCOUNTTYPE and luh_type='BRKT') BMN_ACCOUNTTYPE_DESC, ";
                lccommand += " BMN_COREG ,LOOKUPD.lua_desc  BMN_COREG_DESC, ";
                lccommand += " BMN_DEFAULTTENURE, ";
                lccommand += " (SELECT lua_desc FROM lookupd WHERE lua_code = BMN_DEFAULTTENURE  and luh_type='TEN') BMN_DEFAULTTENURE_DESC, ";
                lccommand += " BMN_CALCULATINGMETHOD, ";
                lccommand += " (SELECT lua_desc FROM lookupd WHERE lua_code = BMN_CALCULATINGMETHOD and luh_type='CLCM') BMN_CALCULATINGMETHOD_DESC, ";
                lccommand += " BMN_BROKERATE, BMN_BROKAMT, BMN_RESAREG, lookupd.lua_desc BMN_RESAREG_DESC, ";
                lccommand += " BMN_REMARK , bmn_brokid, bmn_schemetype ";
                lccommand += " FROM misbmaster ,FINSCHEMEMASTER ,lookupd ";
                // The lookupd join matches on BMN_COREG, so BMN_COREG_DESC and BMN_RESAREG_DESC
                // both read that same joined lookup row.
                lccommand = lccommand + " WHERE bmn_owncode = fsl_code AND lookupd.lua_code =misbmaster.BMN_COREG AND misbmaster.company_code=" + CurrUserObj.FirmNumber + "";
                lccommand += " and FINSCHEMEMASTER.Company_Code=misbmaster.company_code ";
                lccommand = lccommand + " " + tcMainstring + " ";
                lccommand += " ) ";

                lcBrokerageSharingDataTable = _ldclasslibrary.Ld_Datatable(lccommand);

                p_Error = _ldclasslibrary.gcErrormessage;
                // The error is checked only after the table is read; the finally block still kills
                // the connection when this throws.
                if (ErrorHelper.HasError(p_Error)) { throw new Exception(p_Error); }

                return lcBrokerageSharingDataTable;
            }
            finally
            {
                DBConnection.Kill(_ldclasslibrary);
            }
        }

        /// <summary>
        /// Saves one master record and returns "SAVED" on success or the exception message on
        /// failure, so callers must compare the returned text rather than catch exceptions.
        /// </summary>
        public string GetBrokerageSharingUpdate(BrokerageSharingMasterParam vBrokerageSharingMasterParamParam, string UserAction)
        {
            string lcResult = null;

            DbCommand lobjDbCommand = null;

            try
            {
                // Only INSERT, UPDATE and DELETE build a command.
                if (UserAction == "INSERT"
                   || UserAction == "UPDATE"
                   || UserAction == "DELETE")
                {
                    #region History

                    // The action is mapped to the history label ADD, EDIT or DELETE, so an UPDATE
                    // is logged as "useraction ='EDIT'".
                    string lcHitID;
                    if (UserAction == "INSERT")
                    {
                        lcHitID = "ADD";
                    }
                    else if (UserAction == "UPDATE")
                    {
                        lcHitID = "EDIT";
                    }
                    else
                    {
                        lcHitID = "DELETE";
                    }

                    String lcrefkey = "ownercode ='" + vBrokerageSharingMasterParamParam.icbrokcode + "',useraction ='" + lcHitID + "'";

                    string lchistoryreferencenumber = "BMN_OWNCODE";
                    int lchistorycallid = 1831;

                    // The history entry is written before the stored procedure runs, so it exists
                    // even if the save then fails.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(lchistoryreferencenumber, lcrefkey, lchistorycallid, "", "", "", 0, true);

                    #endregion

                    // The procedure receives icuseraction from the parameter object, not the
                    // UserAction argument; only the history entry uses UserAction.
                    lobjDbCommand = _db.GetStoredProcCommand("brokeragesharingmasterupdate");
                    _db.AddInParameter(lobjDbCommand, "icfirmnumber", DbType.String, vBrokerageSharingMasterParamParam.icfirmnumber);
                    _db.AddInParameter(lobjDbCommand, "icfinancialyear", DbType.String, vBrokerageSharingMasterParamParam.icfinancialyear);
                    _db.AddInParameter(lobjDbCommand, "icuseraction", DbType.String, vBrokerageSharingMasterParamParam.icuseraction);
                    _db.AddInParameter(lobjDbCommand, "icbrokcode", DbType.String, vBrokerageSharingMasterParamParam.icbrokcode);
                    _db.AddInParameter(lobjDbCommand, "icbrokname", DbType.String, vBrokerageSharingMasterParamParam.icbrokname);
                    _db.AddInParameter(lobjDbCommand, "icchargesinterval", DbType.String, vBrokerageSharingMasterParamParam.icchargesinterval);
                    _db.AddInParameter(lobjDbCommand, "icbrokschemetype", DbType.String, vBrokerageSharingMasterParamParam.icbrokschemetype);
                    _db.AddInParameter(lobjDbCommand, "icbrokdetail", DbType.String, vBrokerageSharingMasterParamParam.icbrokdetail);
                }

                // Any exception from here or above is turned into the returned message by the
                // catch below.
                int lnResult = _db.ExecuteNonQuery(lobjDbCommand);

                lcResult = "SAVED";
            }
            catch (Exception lex)
            {
                lcResult = lex.Message;
            }
            finally
            {
                if (lobjDbCommand != null)
                    lobjDbCommand.Dispose();
            }

            return lcResult;
        }
    }
}
