/*
 * Reads and saves two firm-specific master lists, POA/ID rows and sub-product rows, through an
 * Enterprise Library Database. The constructor binds the instance to the current user, gets the
 * Database from DBHelper and passes a new ldclasslibrary to DBConnection.Initconnection, so every
 * later query uses that user's firm number. The grid readers build SQL text whose table name ends
 * in the firm number, add either a firm filter or a ROWNUM cap, and return a DataSet. The save
 * methods write a history entry through dalLDClassLibrary, then call a stored procedure and report
 * any failure as the exception text. Every command is disposed in a finally block.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using Model;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Ldcommon;
using Lddllproject;
using LDCDSLSLDll;

namespace DAL
{
    public class dalPOAIdMaster
    {
        #region "Private Variables"
        /// <summary>
        /// Database chosen by DBHelper for the current user in the constructor; every command in
        /// this class is created and run on it.
        /// </summary>
        Database vDatabase;
        private modUser vCurrUserObj;
        /// <summary>
        /// Instance handed to DBConnection.Initconnection when the object is built.
        /// </summary>
        ldclasslibrary objclass = null;
        #endregion

        #region "public Constructor"
        /// <summary>
        /// CurrUserObj is assigned first because both DBHelper.GetDatabase and Initconnection take
        /// the user through the property.
        /// </summary>
        public dalPOAIdMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            vDatabase = DBHelper.GetDatabase(CurrUserObj);
            objclass = new ldclasslibrary();
            string ReturnVal = DBConnection.Initconnection(CurrUserObj, objclass, "");
        }
        #endregion

        #region "public properties"

        #region " Current User Details "
        /// <summary> 
        /// set/get current user details  
        /// </summary> 
        /// <value></value> 
        /// <remarks></remarks> 
        public modUser CurrUserObj
        {
            get { return vCurrUserObj; }
            set { vCurrUserObj = value; }
        }
        #endregion

        #endregion


        #region "POA/ID Master GRID"

        #region "Get POA/ID Details"
        /// <summary> 
        /// Get POA/ID Details.
        /// </summary>
        public DataSet GetPOAIdMaster(int? RecordNum, bool AllRecords, out int Count)
        {
            // There is no catch block here, so a failed query throws to the caller after the
            // finally block has disposed the command.
            DataSet vDsPOAIdMaster = new DataSet();
            DbCommand POAIdMasterCommand = null;
            Count = 0;
            string QueryStr = string.Empty;
            try
            {
                // Full list: the table name is a fixed prefix followed by the firm number, so firm
                // 7 gives ADDON_INSTALLATION001137 aliased POAID.
                if (AllRecords == true)
                {
                    //In this part of the code whole query string is created from starting to ending. This part of the code works when the query does not possess "ROWNUM <=" which means that the query has no boundation of ending.
                    QueryStr = "select POAID.DPID, POAID.DPCODE,POAID.FIRMNUMBER, ";
                    QueryStr = QueryStr + "POAID.FINANCIALYEAR, POAID.COEXECUTINGBROKERNAME,";
                    QueryStr = QueryStr + "POAID.CUSTODIANNAME, POAID.ISWITHPOA, ";
                    QueryStr = QueryStr + "POAID.ISWITHID,POAID.ICUACT from ADDON_INSTALLATION00113" + CurrUserObj.FirmNumber.ToString();
                    QueryStr = QueryStr + "  POAID ";
                    // The select text and the firm WHERE clause are passed as two separate
                    // elements, and the text that DBHelper.QueryCreator returns replaces QueryStr.
                    string[] vQueryAarry = new string[2];
                    vQueryAarry[0] = QueryStr;
                    vQueryAarry[1] = " WHERE  POAID.FIRMNUMBER = " + CurrUserObj.FirmNumber.ToString() + "";
                    QueryStr = DBHelper.QueryCreator(vQueryAarry);
                }
                else
                {
                    //In this part of the code whole query string is created from starting to ending. This part of the code works when the query possess "ROWNUM <=" which means that the query has a boundation to end the particular query string to execute properly.
                    QueryStr = "select * from (";
                    // The select is wrapped in an outer query so that the ROWNUM cap applies to
                    // the inner result.
                    QueryStr = QueryStr + "select POAID.DPID, POAID.DPCODE,POAID.FIRMNUMBER, ";
                    QueryStr = QueryStr + "POAID.FINANCIALYEAR, POAID.COEXECUTINGBROKERNAME,";
                    QueryStr = QueryStr + "POAID.CUSTODIANNAME, POAID.ISWITHPOA, ";
                    QueryStr = QueryStr + "POAID.ISWITHID,POAID.ICUACT from ADDON_INSTALLATION00113" + CurrUserObj.FirmNumber.ToString();
                    QueryStr = QueryStr + "  POAID ";

                    // With no count the outer text ends ") where 1 = 1 AND ROWNUM <= 1", so at
                    // most one row comes back; "1 = 1" lets the AND be appended. The firm clause
                    // then goes to QueryCreator as well.
                    if (RecordNum == null)
                    {
                        QueryStr = QueryStr + ") where 1 = 1";
                        if (AllRecords == false)
                        {
                            QueryStr = QueryStr + " AND ROWNUM <= " + 1;
                        }
                        string[] vQueryAarry = new string[2];
                        vQueryAarry[0] = QueryStr;
                        vQueryAarry[1] = " WHERE  POAID.FIRMNUMBER = " + CurrUserObj.FirmNumber.ToString() + "";
                        QueryStr = DBHelper.QueryCreator(vQueryAarry);
                    }
                    else
                    {
                        // With a count such as 25, the text ends ") where ROWNUM <= 25" and is
                        // used as it stands, without passing through QueryCreator.
                        QueryStr = QueryStr + ") where ROWNUM <= " + RecordNum;
                    }
                }

                // The finished text runs as a plain SQL command. DBHelper.AddCursor is called on
                // it by reference with ctPOAIdMaster and then OUT, before ExecuteDataSet fills the
                // result.
                POAIdMasterCommand = vDatabase.GetSqlStringCommand(QueryStr);

                DBHelper.AddCursor(ref POAIdMasterCommand, "ctPOAIdMaster");
                DBHelper.AddCursor(ref POAIdMasterCommand, "OUT");
                vDsPOAIdMaster = vDatabase.ExecuteDataSet(POAIdMasterCommand);
            }
            finally
            {
                if (POAIdMasterCommand != null) POAIdMasterCommand.Dispose();
            }
            return vDsPOAIdMaster;
        }


        #endregion

        #region "Save POA/ID details"

        /// <summary> 
        /// Save POA/ID master.
        /// </summary>
        public string GetPOAIdDetails(POAIDMasterEntity vPOAIdParam, string UserAction)
        {
            string FunReturn = null;
            string RetVal = string.Empty;
            DbCommand vPOAIdCmd = null;
            System.Data.DataSet dsRedemptionMasterLog = new DataSet();
            try
            {
                // Non-short-circuit | evaluates all three comparisons; a match on any of them
                // enters the block.
                if (UserAction == TaskType.ADD | UserAction == TaskType.EDIT | UserAction == TaskType.DELETE)
                {
                    string vDescription = string.Empty;
                    vDescription = "DPID = " + vPOAIdParam.DPID;
                    vDescription = vDescription + " AND DPCODE = " + vPOAIdParam.DPCode;
                    // For ADD with DPID 10 and DPCode AB this yields "DPID = 10 AND DPCODE = AB
                    // ICUACT =" followed by TaskType.vADD and " AND USERID =". Any action other
                    // than ADD or EDIT maps to vDELETE.
                    vDescription = vDescription + " ICUACT =" + (UserAction == TaskType.ADD ? TaskType.vADD : UserAction == TaskType.EDIT ? TaskType.vEDIT : TaskType.vDELETE) + " AND USERID =";


                    string vModuleName = TaskType.vMPOAIDMASTER;
                    int vEndUserActionTaskID = (int)Model.EndUserActionTypes.MPOAIDMaster;

                    // The history entry is written through a new dalLDClassLibrary for the same
                    // user before the procedure runs, so it is recorded even when the save itself
                    // later fails.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(vModuleName, vDescription, vEndUserActionTaskID);

                    // The row key (DPID, DPCODE) and ICUACT come from the entity; firm and
                    // financial year come from the current user.
                    vPOAIdCmd = vDatabase.GetStoredProcCommand("USPINSERTORUPDATEPOAID");
                    vDatabase.AddInParameter(vPOAIdCmd, "ICUACT", DbType.String, vPOAIdParam.icuact);//param for Corporate Action
                    vDatabase.AddInParameter(vPOAIdCmd, "FIRMNUMBER", DbType.String, CurrUserObj.FirmNumber);
                    vDatabase.AddInParameter(vPOAIdCmd, "FINANCIALYEAR", DbType.String, CurrUserObj.FinancialYear);
                    vDatabase.AddInParameter(vPOAIdCmd, "DPCODE", DbType.String, vPOAIdParam.DPCode);
                    vDatabase.AddInParameter(vPOAIdCmd, "DPID", DbType.String, vPOAIdParam.DPID);
                }

                vDatabase.ExecuteNonQuery(vPOAIdCmd);
                // On success the fixed text is returned from inside try, and the finally block
                // still disposes the command.
                FunReturn = "Data Save SuccessFully";
                return FunReturn;
            }
            catch (Exception ex)
            {
                // Any exception, including one from the history write, becomes the return value,
                // so callers tell success from failure by comparing with the success text.
                FunReturn = ex.Message;
            }

            finally
            {
                if (vPOAIdCmd != null) vPOAIdCmd.Dispose();
            }
            return FunReturn;
        }

        #endregion

        #endregion

        #region "DDO id details pouplation"
        /// <summary> 
        /// Get POA/ID DDO id.
        /// </summary>
        public DataSet getPOAIDDOSDetails()
        {
            // Lists DPID for every row of the firm's table with no filter. For firm 7 the three
            // appends produce "select DPID from ADDON_INSTALLATION001137 POAID ".
            DataSet dssubprod = new DataSet();
            DbCommand subprodCmd = null;
            StringBuilder SubPrdQueryStr = new System.Text.StringBuilder();
            try
            {
                //*In this part of the code whole query string is created from starting to ending. This part of the code works when the query does not possess "ROWNUM <=" which means that the query has no boundation of ending.*

                StringBuilder vQueryString = SubPrdQueryStr.Append("select DPID from ADDON_INSTALLATION00113");
                StringBuilder vQueryString1 = SubPrdQueryStr.Append("" + CurrUserObj.FirmNumber + "");
                StringBuilder vQueryString2 = SubPrdQueryStr.Append(" POAID ");


                subprodCmd = vDatabase.GetSqlStringCommand(SubPrdQueryStr.ToString());

                // Only one cursor name is added here, where the grid readers add two.
                DBHelper.AddCursor(ref subprodCmd, "ctPOAIdMaster");
                dssubprod = vDatabase.ExecuteDataSet(subprodCmd);
            }
            finally
            {
                if (subprodCmd != null) subprodCmd.Dispose();
            }
            return dssubprod;
        }

        #endregion


        #region "SubProduct Master GRID"

        #region "Get SubProduct Details"
        /// <summary> 
        /// Get SubProduct Details.
        /// </summary>
        public DataSet GetSubProductMaster(int? RecordNum, bool AllRecords, out int Count)
        {
            DataSet vDsSubProdMaster = new DataSet();
            DbCommand SubProdMasterCommand = null;
            Count = 0;
            string QueryStr = string.Empty;
            try
            {
                // Same scheme as the POA/ID grid with prefix ADDON_INSTALLATION00114, so firm 7
                // reads ADDON_INSTALLATION001147 aliased subprodmast.
                if (AllRecords == true)
                {
                    //In this part of the code whole query string is created from starting to ending. This part of the code works when the query does not possess "ROWNUM <=" which means that the query has no boundation of ending.
                    QueryStr = "select subprodmast.NSUBPRODUCTCODE, subprodmast.CPRODUCTDESCRIPTION,	subprodmast.NPRODUCTCODE, ";
                    QueryStr = QueryStr + "subprodmast.FIRMNUMBER, subprodmast.FINANCIALYEAR, ";
                    QueryStr = QueryStr + "subprodmast.ICUACT from ADDON_INSTALLATION00114" + CurrUserObj.FirmNumber.ToString();
                    QueryStr = QueryStr + " subprodmast ";
                    string[] vQueryAarry = new string[2];
                    vQueryAarry[0] = QueryStr;
                    vQueryAarry[1] = " WHERE   subprodmast.FIRMNUMBER = " + CurrUserObj.FirmNumber.ToString() + "";
                    QueryStr = DBHelper.QueryCreator(vQueryAarry);
                }
                else
                {
                    //In this part of the code whole query string is created from starting to ending. This part of the code works when the query possess "ROWNUM <=" which means that the query has a boundation to end the particular query string to execute properly.
                    QueryStr = "select * from (";
                    // The inner select is wrapped so that the outer ROWNUM cap limits its rows.
                    QueryStr = QueryStr + "select subprodmast.NSUBPRODUCTCODE, subprodmast.CPRODUCTDESCRIPTION,	subprodmast.NPRODUCTCODE, ";
                    QueryStr = QueryStr + "subprodmast.FIRMNUMBER, subprodmast.FINANCIALYEAR, ";
                    QueryStr = QueryStr + "subprodmast.ICUACT from ADDON_INSTALLATION00114" + CurrUserObj.FirmNumber.ToString();
                    QueryStr = QueryStr + " subprodmast ";

                    // With no count the outer filter becomes "where 1 = 1 AND ROWNUM <= 1", and
                    // the firm clause still goes through QueryCreator.
                    if (RecordNum == null)
                    {
                        QueryStr = QueryStr + ") where 1 = 1";
                        if (AllRecords == false)
                        {
                            QueryStr = QueryStr + " AND ROWNUM <= " + 1;
                        }
                        string[] vQueryAarry = new string[2];
                        vQueryAarry[0] = QueryStr;
                        vQueryAarry[1] = " WHERE   subprodmast.FIRMNUMBER = " + CurrUserObj.FirmNumber.ToString() + "";
                        QueryStr = DBHelper.QueryCreator(vQueryAarry);
                    }
                    else
                    {
                        // With RecordNum 40 the outer filter is "where ROWNUM <= 40", and no firm
                        // clause is added.
                        QueryStr = QueryStr + ") where ROWNUM <= " + RecordNum;
                    }
                }

                SubProdMasterCommand = vDatabase.GetSqlStringCommand(QueryStr);

                DBHelper.AddCursor(ref SubProdMasterCommand, "ctPOAIdMaster");
                DBHelper.AddCursor(ref SubProdMasterCommand, "OUT");
                vDsSubProdMaster = vDatabase.ExecuteDataSet(SubProdMasterCommand);
            }
            finally
            {
                if (SubProdMasterCommand != null) SubProdMasterCommand.Dispose();
            }
            return vDsSubProdMaster;
        }

        #endregion

        #region "Save SubProduct details"

        /// <summary> 
        /// Save SubProduct master.
        /// </summary>
        public string GetSubProductDetails(SubProductMasterSC vSubProdParam, string UserAction)
        {
            string FunReturn = null;
            string RetVal = string.Empty;
            DbCommand vSubProdCmd = null;
            System.Data.DataSet dsRedemptionMasterLog = new DataSet();
            try
            {
                if (UserAction == TaskType.ADD | UserAction == TaskType.EDIT | UserAction == TaskType.DELETE)
                {
                    string vDescription = string.Empty;
                    // The code is converted and trimmed, so code 12 with EDIT gives
                    // "NSUBPRODUCTCODE = 12 AND ICUACT =" followed by TaskType.vEDIT and " AND
                    // USERID =".
                    vDescription = "NSUBPRODUCTCODE = " + vSubProdParam.NSUBPRODUCTCODE.ToString().Trim();
                    vDescription = vDescription + " AND ICUACT =" + (UserAction == TaskType.ADD ? TaskType.vADD : UserAction == TaskType.EDIT ? TaskType.vEDIT : TaskType.vDELETE) + " AND USERID =";

                    // The module name is the same one the POA/ID save uses; only the task ID
                    // separates the two kinds of entry.
                    string vModuleName = TaskType.vMPOAIDMASTER;
                    int vEndUserActionTaskID = (int)Model.EndUserActionTypes.MSubProdMaster;

                    new dalLDClassLibrary(CurrUserObj).OptionHistory(vModuleName, vDescription, vEndUserActionTaskID);

                    // The description is bound to the procedure parameter COPT1, and both codes
                    // are sent as Int32.
                    vSubProdCmd = vDatabase.GetStoredProcCommand("USPINSERTORUPDATEDSUBPRODMASTER");
                    vDatabase.AddInParameter(vSubProdCmd, "FIRMNUMBER", DbType.String, CurrUserObj.FirmNumber);
                    vDatabase.AddInParameter(vSubProdCmd, "FINANCIALYEAR", DbType.String, CurrUserObj.FinancialYear);
                    vDatabase.AddInParameter(vSubProdCmd, "NSUBPRODUCTCODE", DbType.Int32, vSubProdParam.NSUBPRODUCTCODE);
                    vDatabase.AddInParameter(vSubProdCmd, "COPT1", DbType.String, vSubProdParam.CPRODUCTDESCRIPTION);
                    vDatabase.AddInParameter(vSubProdCmd, "NPRODUCTCODE", DbType.Int32, vSubProdParam.NPRODUCTCODE);
                    vDatabase.AddInParameter(vSubProdCmd, "ICUACT", DbType.String, vSubProdParam.icuact);
                }

                // Success leaves FunReturn null, so a null return means saved and any other value
                // is the exception message.
                int RowsAffect = vDatabase.ExecuteNonQuery(vSubProdCmd);
            }
            catch (Exception ex)
            {
                FunReturn = ex.Message;
            }

            finally
            {
                if (vSubProdCmd != null) vSubProdCmd.Dispose();
            }
            return FunReturn;
        }

        #endregion

        #endregion

        #region "product id details pouplation"
        /// <summary> 
        /// Get product id.
        /// </summary>
        public DataSet getSubProductDetails()
        {
            // Returns COPT1 aliased productdesc with NPRODUCTCODE for every row of the firm's
            // table, for example ADDON_INSTALLATION001147 subprodmast for firm 7.
            DataSet dssubprod = new DataSet();
            DbCommand subprodCmd = null;
            StringBuilder SubPrdQueryStr = new System.Text.StringBuilder();
            try
            {
                // *In this part of the code whole query string is created from starting to ending. This part of the code works when the query does not possess "ROWNUM <=" which means that the query has no boundation of ending.*

                StringBuilder vQueryString = SubPrdQueryStr.Append("select subprodmast.COPT1 as productdesc, ");
                StringBuilder vQueryString1 = SubPrdQueryStr.Append(" subprodmast.NPRODUCTCODE  from ADDON_INSTALLATION00114");
                StringBuilder vQueryString2 = SubPrdQueryStr.Append("" + CurrUserObj.FirmNumber + "");
                StringBuilder vQueryString3 = SubPrdQueryStr.Append(" subprodmast ");


                subprodCmd = vDatabase.GetSqlStringCommand(SubPrdQueryStr.ToString());

                DBHelper.AddCursor(ref subprodCmd, "ctPOAIdMaster");
                dssubprod = vDatabase.ExecuteDataSet(subprodCmd);
            }
            finally
            {
                if (subprodCmd != null) subprodCmd.Dispose();
            }
            return dssubprod;
        }

        #endregion

    }
}
