/*
 * Reads and saves option writer brokerage rows in option_brok, joined with compsegment and
 * brokcategory, and trading-flag slabs kept in russback and rnsebackbk, always for the current
 * user's firm. The constructor prepares an Enterprise Library Database for cursor queries and the
 * stored procedure, and an ldclasslibrary instance whose Ld_Datatable, gcErrormessage and gcConn
 * serve the browse and save methods. The view methods log an OptionHistory entry, run a cursor
 * query and, when rows come back, append a second table filtered on the first row's first column.
 * The slab save writes both slab tables inside one transaction, and the save methods return
 * "SUCCESS" on success.
 */
#region NameSpace
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
#endregion
namespace DAL
{
    public class dalOptionWriterBrokerage : DalDispose
    {
        /// <summary>
        /// Database resolved from the user in the constructor; the view, other-details and update
        /// methods use it.
        /// </summary>
        Database retDB;
        #region Public Property Method
        /// <summary>
        /// Hides the user object from debugger variable windows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;

        #endregion
        /// <summary>
        /// Supplies Ld_Datatable and gcErrormessage for browsing and gcConn for the slab
        /// transaction. DBConnection.Kill is called on it after each browse or save.
        /// </summary>
        Ldcommon.ldclasslibrary IDManagerObj = null;

        ///  <summary>
        /// Public Constructor
        ///  </summary>
        public dalOptionWriterBrokerage(Model.modUser vCurrUserObj)
        {
            IDManagerObj = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            // CurrUserObj is set first because GetDatabase reads it.
            retDB = DAL.DBHelper.GetDatabase(CurrUserObj);
            string vErrMsg = DBConnection.Initconnection(CurrUserObj, IDManagerObj, "");
        }
        private Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        /// <summary>
        /// Doubles single quotes for embedding in a quoted literal; null stays null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region Option Writer Brokerage
        /// <summary>
        /// Lists, searches or fetches option_brok rows. A broker is kept only when its segment
        /// matches compsegment after trimming. The category is left-joined ignoring case and outer
        /// spaces, so an unmatched category gives null icbrokdefault and caccno. The returned
        /// icbrokdefault is the category table's value. Count is set to 0 only.
        /// </summary>
        public DataSet GetOptionWriterBrokerageView(int? vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, string lcOownCode)
        {
            DataSet dsOptionWriterBrokerage = new DataSet();
            DataTable dtOptionWriterBrokerageTax = new DataTable();
            DbCommand cmd = null;
            String query = string.Empty;

            try
            {
                Count = 0;


                // compsegmentdesc takes cdesc when COMPSEGMENT is 'NA' and compDesc1 otherwise.
                query = "select opt.nexchangeseg  as dgselect,(case when opt.COMPSEGMENT='NA' then cseg.cdesc else cseg.compDesc1 end) as compsegmentdesc,opt.ccompsegment,opt.icfirmnumber,";
                query += "opt.icfinancialyear,opt.icbrokcode,opt.icbrokname,mcb.ccategory as icbrokdefault,mcb.caccno,opt.incontractbrok,opt.icbrokdetail, '' as compsegment ";
                query += "from option_brok opt JOIN compsegment cseg on trim(opt.ccompsegment) = trim(cseg.ccode) ";
                query += "left join brokcategory mcb on trim(upper(opt.icbrokdefault)) = trim(upper(mcb.ccategory)) ";

                if (vRecordnumber == null)
                {
                    query += " where opt.icfirmnumber = '" + CurrUserObj.FirmNumber + "'";
                    query += " order by opt.icbrokcode";

                    if (!AllRecords)
                    {
                        // Without AllRecords the list stops at 20 rows.
                        query += " " + " Limit 20";
                    }
                    // The array form gives QueryCreator the page query and a count of all the
                    // firm's option_brok rows.
                    query = DBHelper.QueryCreator(new string[] { query, "select count(*) from option_brok where icfirmnumber = '" + CurrUserObj.FirmNumber + "'" });
                }
                else
                {
                    if (SearchRecord)
                    {
                        query += " where opt.icfirmnumber = '" + CurrUserObj.FirmNumber + "'";
                        // The stored code is trimmed before it is compared, so padded codes still
                        // match.
                        query += " and trim(opt.icbrokcode) = '" + SqlText(lcOownCode) + "' ";
                    }
                    else
                    {
                        query += " where opt.icfirmnumber = '" + CurrUserObj.FirmNumber + "'";
                        query += " and opt.iirecordnumber = " + vRecordnumber.ToString() + "";
                    }
                }

                cmd = retDB.GetSqlStringCommand(query);

                string GetDynamicSPHistoryString = "Option Writer Brokerage";
                if (SearchRecord && !string.IsNullOrWhiteSpace(lcOownCode)) GetDynamicSPHistoryString += " Search : " + lcOownCode + "";
                else GetDynamicSPHistoryString += " View : In Pages ";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("AddBrokerage", GetDynamicSPHistoryString, 1211, "INFORMATION", "", "", 0, true, 1);

                // Header and Tax are the two result cursors.
                DBHelper.AddCursor(ref cmd, "Header");
                DBHelper.AddCursor(ref cmd, "Tax");

                dsOptionWriterBrokerage = retDB.ExecuteDataSet(cmd);

                if (dsOptionWriterBrokerage.Tables[0].Rows.Count > 0)
                {
                    query = "";
                    query += "select opt.nexchangeseg as dgselect,opt.icbrokcode,opt.icbrokname,opt.incontractbrok,opt.icbrokdetail, '' as gridview ";
                    query += "from option_brok opt ";
                    query += " where opt.icfirmnumber = '" + CurrUserObj.FirmNumber + "' ";
                    // Column 0 of the first row is dgselect, i.e. nexchangeseg. Every broker of
                    // that segment is fetched as an extra table. A DBNull value gives "" here, so
                    // the query then matches an empty segment.
                    query += " and opt.nexchangeseg = '" + dsOptionWriterBrokerage.Tables[0].Rows[0][0]?.ToString() + "' ";
                    query += " order by opt.icbrokcode";
                    dtOptionWriterBrokerageTax = new dalLDClassLibrary(CurrUserObj).LD_DataTable(query, true);
                    dsOptionWriterBrokerage.Tables.Add(dtOptionWriterBrokerageTax);
                }
            }
            finally { if (cmd != null) cmd.Dispose(); }
            return dsOptionWriterBrokerage;
        }

        /// <summary>
        /// Returns the firm's categories with their account numbers through the single OtherDetails
        /// cursor.
        /// </summary>
        public DataSet GetOptionWriterBrokerageOtherDetails()
        {
            DataSet dsOtherDetails = new DataSet();
            DbCommand cmd = null;
            String query = string.Empty;
            string[] queries = new string[1];

            try
            {
                queries[0] = "select ccategory, caccno from brokcategory where icfirmnumber = '" + CurrUserObj.FirmNumber + "'";
                query += DBHelper.QueryCreator(queries);

                cmd = retDB.GetSqlStringCommand(query);
                DBHelper.AddCursor(ref cmd, "OtherDetails");

                dsOtherDetails = retDB.ExecuteDataSet(cmd);
            }
            finally { if (cmd != null) cmd.Dispose(); }
            return dsOtherDetails;
        }

        /// <summary>
        /// Returns the view's columns for every broker of the firm. Ordering by code and then
        /// segment puts a broker's segments on consecutive rows. The error text reaches p_Error
        /// before any throw.
        /// </summary>
        public DataTable GetOptionWriterBrokerageBrowse(string tcMainstring, string tcSubString, ref string p_Error)
        {
            DataTable dtBrowse = null;
            string lcSqlstr = String.Empty;
            try
            {
                lcSqlstr = "select opt.nexchangeseg as dgselect,";
                lcSqlstr += "(case when opt.COMPSEGMENT='NA' then cseg.cdesc else cseg.compDesc1 end) as compsegmentdesc,";
                lcSqlstr += "opt.ccompsegment,opt.icfirmnumber,";
                lcSqlstr += "opt.icfinancialyear,opt.icbrokcode,";
                lcSqlstr += "opt.icbrokname,mcb.ccategory as icbrokdefault,";
                lcSqlstr += "mcb.caccno,opt.incontractbrok,";
                lcSqlstr += "opt.icbrokdetail ";
                lcSqlstr += "from option_brok opt ";
                lcSqlstr += "JOIN compsegment cseg on trim(opt.ccompsegment) = trim(cseg.ccode) ";
                lcSqlstr += "left join brokcategory mcb on trim(upper(opt.icbrokdefault)) = trim(upper(mcb.ccategory)) ";
                lcSqlstr += " where opt.icfirmnumber = '" + CurrUserObj.FirmNumber + "'";
                lcSqlstr += " order by ";
                lcSqlstr += "opt.icbrokcode,";
                lcSqlstr += "opt.ccompsegment";

                dtBrowse = IDManagerObj.Ld_Datatable(lcSqlstr);
                p_Error = IDManagerObj.gcErrormessage;

                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);

                return (dtBrowse);
            }
            finally { DBConnection.Kill(IDManagerObj); }
        }

        public string GetOptionWriterBrokerageUpdate(Model.OptionWriterBrokerageParam vOptionWriterBrokerageParam, string UserAction)
        {
            string returnMsg = null;
            DbCommand cmd = null;
            try
            {
                // Only ADD, EDIT and DUPLICATE build the procedure call. The non-short-circuit |
                // still evaluates every comparison.
                if (UserAction == "ADD" | UserAction == "EDIT" | UserAction == "DUPLICATE")//Save and Edit
                {
                    #region
                    // The history label maps ADD to New and EDIT to Edit; DUPLICATE falls through
                    // to ADD.
                    string HistoryDescription = " Firm : " + vOptionWriterBrokerageParam.icbrokcode + ",Action : " + (UserAction == "ADD" ? "New" : (UserAction == "EDIT" ? "Edit" : "ADD")) + ",Option_Brok Update Value Given";
                    int typ = 211;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("AddBrokerage", HistoryDescription, typ, "INFORMATION", "", "", 0, true, 1);
                    #region
                    cmd = retDB.GetStoredProcCommand("qrybaseoption_up");//SP EXECUTE

                    retDB.AddInParameter(cmd, "ICFIRMNUMBER", DbType.String, vOptionWriterBrokerageParam.icfirmnumber);//1
                    retDB.AddInParameter(cmd, "ICFINANCIALYEAR", DbType.String, vOptionWriterBrokerageParam.icfinancialyear);//2
                    retDB.AddInParameter(cmd, "ICUSERACTION", DbType.String, vOptionWriterBrokerageParam.icuseraction);//3
                    // The broker code is trimmed before it is sent. A null code throws here, and
                    // the catch below returns that message.
                    retDB.AddInParameter(cmd, "ICBROKCODE", DbType.String, vOptionWriterBrokerageParam.icbrokcode.Trim());//4
                    retDB.AddInParameter(cmd, "ICBROKNAME", DbType.String, vOptionWriterBrokerageParam.icbrokname);//5
                    retDB.AddInParameter(cmd, "ICBROKDEFAULT", DbType.String, vOptionWriterBrokerageParam.icbrokdefault);//6
                    retDB.AddInParameter(cmd, "INCONTRACTBROK", DbType.Double, vOptionWriterBrokerageParam.incontractbrok);//7
                    retDB.AddInParameter(cmd, "ICBROKDETAIL", DbType.String, vOptionWriterBrokerageParam.icbrokdetail);//8
                    #endregion
                    #endregion
                }

                // The affected-row count is not examined; any call that does not throw reports
                // SUCCESS.
                int iReturn = retDB.ExecuteNonQuery(cmd);
                returnMsg = "SUCCESS";

                return returnMsg;
            }
            catch (Exception ex)
            {
                // Failures come back as the exception text instead of propagating.
                returnMsg = ex.Message;
            }
            finally { if (cmd != null) cmd.Dispose(); }

            return returnMsg;
        }
        #endregion
        #region Bse Trading Flags
        /// <summary>
        /// Reads slabs from russback, together with rnsebackbk for a single record or a search.
        /// Count is set to 0 only. The Header and Tax cursors are filled, and the first row's
        /// udfcode drives a second russback table.
        /// </summary>
        public DataSet getBSETranBasicDtlsView(int? vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, string lcOownCode)
        {
            DataSet dsBSETranBasicDtlsm = new DataSet();
            DataTable dtBSETranBasicDtlsTax = new DataTable();
            DbCommand cmd = null;
            String query = string.Empty;

            try
            {
                Count = 0;


                query = "select  udfcode,cexchangecode,exchangename,";
                query += "nstarttrades,nendtrades,nchargeinrs,";
                query += "nexchangeseg as dgselect ";
                query += "from russback ";

                // && binds tighter than ||, so this branch runs for a record number, or for a
                // search with a non-blank code.
                if (vRecordnumber != null || SearchRecord && !string.IsNullOrWhiteSpace(lcOownCode))
                {
                    query = "select * from (select udfcode,cexchangecode,exchangename,nstarttrades,nendtrades,nchargeinrs,";
                    query += "nexchangeseg as dgselect ";
                    query += "from russback ";
                    query += "where icfirmnumber = '" + CurrUserObj.FirmNumber + "' ";
                    query += " union ";
                    query += "select udfcode,cexchangecode,exchangename,nstarttrades,nendtrades,nchargeinrs,nexchangeseg as dgselect ";
                    query += "from rnsebackbk ";
                    query += "where 1 = 1 ";
                    query += " and icfirmnumber = '" + CurrUserObj.FirmNumber + "'";
                    // GROUP BY collapses repeated rnsebackbk rows, and UNION removes rows
                    // duplicated between the two tables.
                    query += " group by udfcode,cexchangecode,exchangename,nstarttrades,nendtrades,nchargeinrs,nexchangeseg";
                    query += ") where 1 = 1";

                    if (vRecordnumber != null)
                        query += " and udfcode = " + vRecordnumber.ToString() + " ";

                    if (SearchRecord && !string.IsNullOrWhiteSpace(lcOownCode))
                        query += " and upper(trim(CEXCHANGECODE)) = upper('" + SqlText(lcOownCode) + "')";

                }
                else if (vRecordnumber == null)
                {
                    query += " where icfirmnumber = '" + CurrUserObj.FirmNumber + "'";
                    query += " order by CEXCHANGECODE desc";


                    if (!AllRecords)
                    {
                        // Without AllRecords the list is limited to 20 rows.
                        query += " " + " Limit 20";

                    }
                    // The total counts only russback rows of the firm that have a udfcode.
                    query = DBHelper.QueryCreator(new string[] { query, "select count(*) from russback where icfirmnumber = '" + CurrUserObj.FirmNumber + "' and udfcode is not null" });
                }
                else
                {
                    if (SearchRecord)
                    {
                        query += " where icfirmnumber = '" + CurrUserObj.FirmNumber + "'";
                        query += " and trim(CEXCHANGECODE) = '" + SqlText(lcOownCode) + "' ";
                    }
                    else
                    {
                        query += " where icfirmnumber = '" + CurrUserObj.FirmNumber + "'";
                        query += " and to_char(udfcode) =" + vRecordnumber.ToString() + "";

                    }
                }

                cmd = retDB.GetSqlStringCommand(query);//NEW

                string GetDynamicSPHistoryString = "";
                if (SearchRecord && !string.IsNullOrWhiteSpace(lcOownCode)) GetDynamicSPHistoryString += " Search : " + lcOownCode + "";
                // The history text stays empty unless a non-blank search code was given.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("getRnsebackbkView", GetDynamicSPHistoryString, 2646, "INFORMATION", "", "", 0, true, 1);

                DBHelper.AddCursor(ref cmd, "Header");
                DBHelper.AddCursor(ref cmd, "Tax");//31-07-2018 Adding Tax as a separate event

                dsBSETranBasicDtlsm = retDB.ExecuteDataSet(cmd);

                if (dsBSETranBasicDtlsm.Tables[0].Rows.Count > 0)
                {
                    query = "";
                    query += "select udfcode,cexchangecode,exchangename,nstarttrades,nendtrades,nchargeinrs,";
                    query += "nexchangeseg as dgselect ";
                    query += "from russback ";
                    query += " where icfirmnumber = '" + CurrUserObj.FirmNumber + "'";
                    // Column 0 of the first row is udfcode; that value's russback rows become the
                    // appended table.
                    query += " and udfcode = '" + dsBSETranBasicDtlsm.Tables[0].Rows[0][0]?.ToString() + "' ";
                    query += " ORDER BY CEXCHANGECODE DESC";
                    dtBSETranBasicDtlsTax = new dalLDClassLibrary(CurrUserObj).LD_DataTable(query, true);
                    dsBSETranBasicDtlsm.Tables.Add(dtBSETranBasicDtlsTax);

                }
            }
            finally { if (cmd != null) cmd.Dispose(); }
            return dsBSETranBasicDtlsm;
        }

        /// <summary>
        /// The firm filter is part of the rnsebackbk select only, while ORDER BY sorts the combined
        /// UNION result. The error text reaches p_Error before any throw.
        /// </summary>
        public DataTable getBSETranBasicDtlsBrowse(string tcMainstring, string tcSubString, ref string p_Error)
        {
            DataTable dtSysPara = null;
            string lcSqlstr = String.Empty;
            try
            {
                lcSqlstr = "select  udfcode,cexchangecode,exchangename,nstarttrades,nendtrades,nchargeinrs,nexchangeseg as dgselect from russback ";
                lcSqlstr += " union ";
                lcSqlstr += "select udfcode,cexchangecode,exchangename,";
                lcSqlstr += "nstarttrades,nendtrades,nchargeinrs,";
                lcSqlstr += "nexchangeseg as dgselect ";
                lcSqlstr += "from rnsebackbk ";
                lcSqlstr += "where icfirmnumber = '" + CurrUserObj.FirmNumber + "'";
                lcSqlstr += " ORDER BY CEXCHANGECODE DESC";

                dtSysPara = IDManagerObj.Ld_Datatable(lcSqlstr);
                p_Error = IDManagerObj.gcErrormessage;

                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);

                return (dtSysPara);
            }
            finally { DBConnection.Kill(IDManagerObj); }
        }

        /// <summary>
        /// tcOptionType ADD or EDIT inserts each listed slab into both slab tables, and DELETE
        /// removes one exchange from russback. Everything runs in one transaction. Returns
        /// "SUCCESS" or the duplicate message; failures are rethrown.
        /// </summary>
        public string getBSETranBasicDtlsCrud(List<Model.getBSETransDtls> _BSETrnDtls, string tcOptionType, string tcExchange)
        {
            string retMsg = string.Empty;
            OracleTransaction tran = null;
            try
            {
                #region History
                string SPHistoryString = "BSE Trading Flag Save Start in the Grid ";
                // Labels ADD as New and EDIT as Edit; any other value reads as Delete.
                string HistoryString = tcOptionType == "ADD" ? "New" : tcOptionType == "EDIT" ? "Edit" : "Delete";

                SPHistoryString += HistoryString;
                new dalLDClassLibrary(CurrUserObj).OptionHistory("getRussback", SPHistoryString, 2646, "INFORMATION", "", "", 0, true, 1);
                #endregion

                #region Save Flow
                // count marks the first list item, so only that item's exchange is checked and,
                // for EDIT, cleared.
                int count = 1;
                String updQuery = string.Empty;

                tran = IDManagerObj.gcConn.BeginTransaction();
                OracleCommand cmd1 = IDManagerObj.gcConn.CreateCommand();
                cmd1.Transaction = tran;
                cmd1.BindByName = true;
                cmd1.CommandType = CommandType.Text;

                if (tcOptionType == "ADD" || tcOptionType == "EDIT")
                {
                    foreach (var rec in _BSETrnDtls)
                    {

                        if (count == 1)
                        {
                            count = count + 1;
                            updQuery = string.Empty;
                            updQuery += "select count(*) from RUSSBACK where ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "' AND CEXCHANGECODE = '" + SqlText(rec.CEXCHANGECODE) + "'";

                            cmd1.CommandText = updQuery;
                            int ivalue = 0;
                            ivalue = Convert.ToInt32(cmd1.ExecuteScalar());
                            // An ADD for an exchange that already has russback rows returns before
                            // Commit; Kill still runs in finally.
                            if (ivalue > 0 && tcOptionType == "ADD")
                            {
                                retMsg = "Exchange already exists, Please select a Different Exchange";
                                return retMsg;
                            }
                            else if (ivalue > 0 && tcOptionType == "EDIT")
                            {

                                // EDIT clears the exchange's russback rows before the new inserts,
                                // so the russback slab set is replaced; rnsebackbk rows are not
                                // deleted here.
                                updQuery = string.Empty;
                                updQuery +=
                                "DELETE FROM RUSSBACK WHERE ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "' AND CEXCHANGECODE = '" + SqlText(rec.CEXCHANGECODE) + "'";
                                cmd1.CommandText = updQuery;

                                int iRet1 = cmd1.ExecuteNonQuery();

                            }
                        }


                        updQuery = string.Empty;
                        // An anonymous PL/SQL block inserts the same values into russback and
                        // rnsebackbk in one call. Named binding lets each placeholder be used
                        // twice.
                        updQuery += "BEGIN INSERT INTO RUSSBACK(ICFIRMNUMBER, CEXCHANGECODE, NSTARTTRADES, NENDTRADES, NCHARGEINRS)";
                        updQuery += " VALUES(:ICFIRMNUMBER,";
                        updQuery += " :CEXCHANGECODE,";
                        updQuery += " :NSTARTTRADES,";
                        updQuery += " :NENDTRADES,";
                        updQuery += " :NCHARGEINRS);";
                        updQuery += " INSERT INTO RNSEBACKBK(ICFIRMNUMBER, CEXCHANGECODE, NSTARTTRADES, NENDTRADES, NCHARGEINRS )";
                        updQuery += " VALUES(:ICFIRMNUMBER, :CEXCHANGECODE, :NSTARTTRADES, :NENDTRADES, :NCHARGEINRS); END;";

                        cmd1.CommandText = updQuery;
                        cmd1.Parameters.Clear();
                        // Null values are sent as DBNull.Value, so the columns receive SQL NULL.
                        cmd1.Parameters.Add("ICFIRMNUMBER", (object)CurrUserObj.FirmNumber ?? DBNull.Value);
                        cmd1.Parameters.Add("CEXCHANGECODE", (object)rec.CEXCHANGECODE ?? DBNull.Value);
                        cmd1.Parameters.Add("NSTARTTRADES", (object)rec.NSTARTTRADES ?? DBNull.Value);
                        cmd1.Parameters.Add("NENDTRADES", (object)rec.NENDTRADES ?? DBNull.Value);
                        cmd1.Parameters.Add("NCHARGEINRS", (object)rec.NCHARGEINRS ?? DBNull.Value);

                        int iRet = cmd1.ExecuteNonQuery();

                    }
                }


                // DELETE uses tcExchange, trimmed, and touches russback only; the list is not
                // read.
                if (tcOptionType == "DELETE")
                {
                    updQuery = string.Empty;
                    updQuery += "DELETE FROM RUSSBACK WHERE ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "' AND CEXCHANGECODE = '" + SqlText(tcExchange.Trim()) + "'";
                    cmd1.CommandText = updQuery;

                    cmd1.ArrayBindCount = Convert.ToInt32(1);
                    cmd1.ExecuteNonQuery();
                }




                // Commits only after every statement has run.
                tran.Commit();
                cmd1.Dispose();
                cmd1 = null;

                retMsg = "SUCCESS";

                #endregion

            }
            catch (Exception ex)
            {
                // Roll back transaction
                tran.Rollback();

                retMsg = "Exception Details" + ex.Message;

                // Errors starting with ORA-20010 are replaced with a fixed message. Other errors
                // are rethrown with their text, after the rollback above.
                if (ex.Message.StartsWith("ORA-20010: ERROR "))
                {
                    throw new Exception("Unable to save the Trading Flag details");
                }
                else
                {
                    throw new Exception(ex.Message);
                }

            }
            finally
            {
                // Runs on every exit, including the early duplicate return.
                DBConnection.Kill(IDManagerObj);
            }


            return retMsg;
        }

        #endregion
    }


}
