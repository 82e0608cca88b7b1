/*
 * Data access for the Rakshak act settings. The constructor opens a connection inside an
 * ldclasslibrary instance and obtains a Database for the user. getFirmDetails runs a query built
 * from two caption strings. SaveRakshakDetails runs one stored procedure per list item inside a
 * single transaction on that same connection. Both public methods end by calling DBConnection.Kill
 * on the shared library object in their finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Diagnostics;
using Model;
using Ldcommon;
using DAL;

namespace DAL
{
    public class dalRakshakAct : DalDispose
    {
        Database gcDB;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser CurrUserObj { get; set; }
        /// <summary>
        /// Holds the connection and the last error message that both public methods read after the
        /// constructor sets them up.
        /// </summary>
        private ldclasslibrary gcldclasslibrary = null;
        private string vSQL = string.Empty;
        private string vSQLUpdmain = string.Empty;

        public dalRakshakAct(modUser vCurrUserObj)
        {
            gcldclasslibrary = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            string vReturn = DBConnection.Initconnection(CurrUserObj, gcldclasslibrary, "");
            gcDB = DBHelper.GetDatabase(CurrUserObj);
        }

        public DataTable getFirmDetails()
        {
            DataTable dt = new DataTable();
            try
            {
                vSQL = Caption.LD068;
                vSQL += Caption.LD052;
                // The query runs through a separate dalLDClassLibrary, but errors are read from
                // this instance's library object below.
                dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(vSQL, true);
                string lcerrormsg = gcldclasslibrary.gcErrormessage;
                // A reported error becomes an exception; the finally block still runs Kill before
                // it propagates.
                if (ErrorHelper.HasError(lcerrormsg))
                {
                    throw new Exception(lcerrormsg);
                }
            }
            finally
            {
                DBConnection.Kill(gcldclasslibrary);
            }
            return dt;
        }

        public List<Model.RakshakActSC> SaveRakshakDetails(List<Model.RakshakActSC> lstRakshakAct)
        {
            string loStrErrorMsg = string.Empty;
            OracleTransaction lastra = null;
            OracleCommand oraCmd;
            oraCmd = new OracleCommand();
            lastra = gcldclasslibrary.gcConn.BeginTransaction();
            oraCmd.CommandType = CommandType.StoredProcedure;
            oraCmd.Connection = gcldclasslibrary.gcConn;
            try
            {
                string UserInfo = Caption.LD451;
                new dalLDClassLibrary(CurrUserObj).OptionHistory(Caption.LD012, UserInfo, 1800, Caption.LD106, "", "", 0, true, 1);
                // The parameter objects are built once and re-added for every item, with fixed
                // sizes: 10 characters for the firm code and Int16 for each flag.
                OracleParameter iaParam = new OracleParameter(Caption.LD014, OracleDbType.Char, 10);
                OracleParameter iaParam1 = new OracleParameter(Caption.LD475, OracleDbType.Int16, 1);
                OracleParameter iaParam2 = new OracleParameter(Caption.LD488, OracleDbType.Int16, 1);
                OracleParameter iaParam3 = new OracleParameter(Caption.LD498, OracleDbType.Int16, 1);
                OracleParameter iaParam4 = new OracleParameter(Caption.LD502, OracleDbType.Int16, 1);
                OracleParameter iaParam5 = new OracleParameter(Caption.LD504, OracleDbType.Int16, 1);
                vSQLUpdmain = Caption.LD501;
                foreach (RakshakActSC obj in lstRakshakAct)
                {
                    // A failure on one item is written into that item's cremark and the loop moves
                    // on, so the other items are still saved and committed.
                    try
                    {
                        // Clearing is needed because the same parameter objects are added again;
                        // without it the command would gather duplicates for each item.
                        oraCmd.Parameters.Clear();
                        oraCmd.Parameters.Add(iaParam).Value = obj.cuserfirmcode;
                        oraCmd.Parameters.Add(iaParam1).Value = obj.nignorerisktrade;
                        oraCmd.Parameters.Add(iaParam2).Value = obj.nignoreriskfinancial;
                        oraCmd.Parameters.Add(iaParam3).Value = obj.nignoreriskbeneficiary;
                        oraCmd.Parameters.Add(iaParam4).Value = obj.nignoremasterpickup;
                        oraCmd.Parameters.Add(iaParam5).Value = obj.nignoreterminalpickup;
                        oraCmd.CommandText = vSQLUpdmain;
                        int Result = oraCmd.ExecuteNonQuery();
                        obj.cremark = "Sucessfully Completed";
                    }
                    catch (Exception exc)
                    {
                        obj.cremark = Caption.LD334 + Convert.ToString(exc.Message);
                    }
                }
                // One commit covers every item whose call succeeded.
                lastra.Commit();
            }
            catch (Exception exc)
            {
                loStrErrorMsg = exc.Message;
                // Rethrows only when HasError reports an error; otherwise the exception is
                // swallowed and the list is still returned.
                if (ErrorHelper.HasError(exc.Message, out loStrErrorMsg))
                    throw new Exception(loStrErrorMsg);
            }
            finally
            {
                DBConnection.Kill(gcldclasslibrary);
            }
            // Returns the caller's own list, with cremark set on each item to show success or the
            // error text.
            return lstRakshakAct;
        }
      

    }
}
