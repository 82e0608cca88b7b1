/*
 * Builds SQL text for reading the settlement master table and runs inserts, changes and deletes of
 * settlement records through a stored procedure. The constructor stores the current user, gets a
 * database handle from DBHelper and sets up the connection through DBConnection with the shared
 * library object. The query builders only return SQL text for a caller to run. ExProcSettleMast
 * writes an option-history entry, reads the segment's quantity validity with a separate query,
 * then passes it with the settlement fields to the procedure, and returns any exception's message
 * as its result instead of throwing.
 */
using System;
using System.Linq;
using Model;
using System.Data.Common;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public class dalSettelmentMaster : DalDispose
    {
        /// <summary>
        /// Database handle for the current user, fetched in the constructor and fetched again at
        /// the start of ExProcSettleMast.
        /// </summary>
        Database ldDB;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private modUser currUserObj = null;
        Model.modUser CurrUserObj
        {
            get { return currUserObj; }
            set { currUserObj = value; }
        }

        string sqlCmd;

        /// <summary>
        /// Passed to DBConnection.Initconnection in the constructor; getClearincgExchdet reads its
        /// gcFirmnumber rather than the firm number on CurrUserObj.
        /// </summary>
        private Ldcommon.ldclasslibrary lDclassLibraryobj = null;

        public dalSettelmentMaster(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            lDclassLibraryobj = new Ldcommon.ldclasslibrary();

            ldDB = DBHelper.GetDatabase(CurrUserObj);

            string errormsg = DBConnection.Initconnection(CurrUserObj, lDclassLibraryobj, "");
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, so O'Neil
        /// becomes O''Neil; null stays null and adds nothing when concatenated.
        /// </summary>
        private static string SqlEscape(string value)
        {
            if (value == null) return null;
            return value.Replace("'", "''");
        }

        public string SettleQuiry(string lcExchange, string lcBooktype)
        {
            // The history text holds the raw, unquoted values and is logged even when both filters
            // are empty.
            string lcHistory = "icexchangecode = " + lcExchange + " and icbooktype = " + lcBooktype;
            dalLDClassLibrary objlib = new dalLDClassLibrary(CurrUserObj);
            objlib.OptionHistory("STDHLIB INDEX DEF-1", lcHistory, 69, "S", "", "", 0, true, 1);

            string sqlCmd = string.Empty;

            sqlCmd = "select icexchangecode,icbooktype,vexchangename,vbooktypename,vclosetodate,";
            sqlCmd = sqlCmd + "icsetasdefault from lsettlemast where lsettlemast.firmnumber = '" + CurrUserObj.FirmNumber + "'";

            // A null or empty filter adds no condition and so matches every row; exchange "X1"
            // with an empty book type filters on exchange only.
            if (!string.IsNullOrEmpty(lcExchange)) sqlCmd = sqlCmd + " and lsettlemast.icexchangecode = '" + SqlEscape(lcExchange) + "'";
            if (!string.IsNullOrEmpty(lcBooktype)) sqlCmd = sqlCmd + " and lsettlemast.icbooktype = '" + SqlEscape(lcBooktype) + "'";

            sqlCmd = sqlCmd + " order by icexchangecode,icbooktype";

            return sqlCmd;
        }

        #region Processing SettelmentMaster
        public string ExProcSettleMast(SettelmentParam vGetProcSettleParam, string UserAction)
        {
            string Result = null;
            ldDB = DBHelper.GetDatabase(CurrUserObj);
            DbCommand dbCommand = null;
            try
            {
                dalLDClassLibrary objlib = new dalLDClassLibrary(CurrUserObj);
                // The first character of UserAction becomes the history action code; a null or
                // empty UserAction throws here, and the catch below returns that message.
                objlib.OptionHistory("STDHLIB INDEX DEF-1", "icexchangecode = " + vGetProcSettleParam.icexchangecode + " and icbooktype = " + vGetProcSettleParam.icbooktype + " - " + UserAction, 69, UserAction.Substring(0, 1), "", "", 0, true, 1);
                // The procedure command and all its parameters are built only for the actions I, M
                // and D.
                if (UserAction == "I" || UserAction == "M" || UserAction == "D")
                {
                    dbCommand = ldDB.GetStoredProcCommand("proc_processsettlemast");

                    ldDB.AddInParameter(dbCommand, "p_firmnumber", DbType.String, vGetProcSettleParam.icfirmnumber);
                    // The procedure gets the action stored on the parameter object, not the
                    // UserAction argument checked above.
                    ldDB.AddInParameter(dbCommand, "p_useraction", DbType.String, vGetProcSettleParam.icuseraction);
                    ldDB.AddInParameter(dbCommand, "p_icexchangecode", DbType.String, vGetProcSettleParam.icexchangecode);
                    ldDB.AddInParameter(dbCommand, "p_icbooktype", DbType.String, vGetProcSettleParam.icbooktype);
                    ldDB.AddInParameter(dbCommand, "p_invGrpCode", DbType.String, vGetProcSettleParam.icgroupcode);
                    ldDB.AddInParameter(dbCommand, "p_invalLan", DbType.Int64, vGetProcSettleParam.invallan);
                    ldDB.AddInParameter(dbCommand, "p_insettlevallan", DbType.Int64, vGetProcSettleParam.insettlevallan);
                    ldDB.AddInParameter(dbCommand, "p_idopdate", DbType.String, vGetProcSettleParam.idopdate);
                    ldDB.AddInParameter(dbCommand, "p_idcldate", DbType.String, vGetProcSettleParam.idcldate);
                    ldDB.AddInParameter(dbCommand, "p_idpayindates", DbType.String, vGetProcSettleParam.idpayindates);
                    ldDB.AddInParameter(dbCommand, "p_idpayoutdates", DbType.String, vGetProcSettleParam.idpayoutdates);
                    ldDB.AddInParameter(dbCommand, "p_idpayindatef", DbType.String, vGetProcSettleParam.idpayindatef);
                    ldDB.AddInParameter(dbCommand, "p_idpayoutdatef", DbType.String, vGetProcSettleParam.idpayoutdatef);
                    ldDB.AddInParameter(dbCommand, "p_icsetasdefault", DbType.String, vGetProcSettleParam.icsetasdefault);
                    ldDB.AddInParameter(dbCommand, "p_icfinancialyear", DbType.String, vGetProcSettleParam.icfinancialyear);


                    #region Code unitlity to txn_exchange
                    string sqlCmd = string.Empty;
                    // Looks up the segment whose company code equals the settlement's exchange
                    // code, for the user's firm and financial year.
                    sqlCmd = "select txn_quantityvalidity from sbsegmentmaster ";
                    sqlCmd = sqlCmd + " where sbsegmentmaster.firmnumber = '" + CurrUserObj.FirmNumber + "'" + " and sbsegmentmaster.iccompanycode = '" + SqlEscape(vGetProcSettleParam.icexchangecode) + "'";
                    sqlCmd = sqlCmd + " and sbsegmentmaster.icfinancialyear = '" + CurrUserObj.FinancialYear + "'";
                    DbCommand cmd = ldDB.GetSqlStringCommand(sqlCmd);
                    IDataReader dr1 = ldDB.ExecuteReader(cmd);
                    string vQtyValidity = string.Empty;
                    // With several rows the last one read wins; with no rows the value stays an
                    // empty string.
                    while (dr1.Read())
                    {
                        vQtyValidity = Convert.ToString(dr1[0]);
                    }
                    // The reader is closed before the procedure command is executed.
                    dr1.Close();

                    ldDB.AddInParameter(dbCommand, "p_txn_quantityvalidity", DbType.String, vQtyValidity);
                    ldDB.AddInParameter(dbCommand, "p_ClearingExchange", DbType.String, vGetProcSettleParam.ClearingExchange);
                    ldDB.AddInParameter(dbCommand, "p_ClearingBooktype", DbType.String, vGetProcSettleParam.ClearingBooktype);
                    ldDB.AddInParameter(dbCommand, "p_ClearingBooktypecode", DbType.String, vGetProcSettleParam.ClearingBooktypecode);
                    ldDB.AddInParameter(dbCommand, "p_Clearvallan", DbType.String, vGetProcSettleParam.Clearvallan);
                    #endregion
                }
                // The success text is set only after the procedure returns; a failure in the
                // history call, the lookup or the procedure replaces it with the exception
                // message.
                int r = ldDB.ExecuteNonQuery(dbCommand);
                Result = "Settelment Master update Successfully";
            }
            catch (Exception ex)
            {
                Result = ex.Message;
            }
            finally
            {
                // The command is disposed whether the call succeeded or failed.
                if (dbCommand != null) dbCommand.Dispose();
            }
            return Result;
        }
        #endregion

        /// <summary>
        /// Returns SQL text that finds the exchange code of the settlement row matching both the
        /// exchange and the book type, using the library object's firm number.
        /// </summary>
        public string getClearincgExchdet(string tcExch, string tcBooktypecode)
        {
            string sqlCmd = string.Empty;
            sqlCmd = "select lsettlemast.icexchangecode  from lsettlemast where";
            sqlCmd = sqlCmd + " lsettlemast.firmnumber = '" + lDclassLibraryobj.gcFirmnumber + "'";
            sqlCmd = sqlCmd + " and lsettlemast.icexchangecode = '" + SqlEscape(tcExch) + "' and lsettlemast.icbooktype = '" + SqlEscape(tcBooktypecode) + "'";
            return sqlCmd;
        }

    }
}
