/*
 * Reads firm details and saves per-firm Rakshak Act risk-ignore settings to an Oracle database.
 * The constructor opens the connection through DBConnection.Initconnection, and SaveRakshakDetails
 * later uses ldUtil.gcConn from that same ldUtil. SaveRakshakDetails runs one stored-procedure
 * call per item inside a single transaction. It records each item's outcome in that item's cremark
 * instead of stopping at the first failure.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Model;
using System.Collections.Generic;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;


namespace DAL
{
    public class dalRakshakAct
    {
        private Database gvAldeRia;
        private Model.modUser currUser;
        private ldclasslibrary ldUtil = null;
        private string gcSql = string.Empty;
        private string gcCommandText = string.Empty;

        public dalRakshakAct(modUser vCurrUserObj)
        {
            ldUtil = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            // Must run before SaveRakshakDetails, which begins its transaction on ldUtil.gcConn.
            string lcConn = DBConnection.Initconnection(CurrUserObj, ldUtil, string.Empty);
            gvAldeRia = DBHelper.GetDatabase(CurrUserObj);
        }

        private modUser CurrUserObj
        {
            get { return currUser; }
            set { currUser = value; }
        }
        public DataTable getFirmDetails()
        {
            DataTable lColl = new DataTable();
            // The query text is built from four stored constants appended in this order.
            gcSql = Convert.ToString(FaultTolerance.FaultTolerance.Constants.cauction1);
            gcSql += Convert.ToString(FaultTolerance.FaultTolerance.Constants.cauction7);
            gcSql += Convert.ToString(FaultTolerance.FaultTolerance.Constants.ccommodity13);
            gcSql += Convert.ToString(FaultTolerance.FaultTolerance.Constants.cimdcommodity20);
            lColl = new dalLDClassLibrary(CurrUserObj).LD_DataTable(gcSql, true);
            string lcErrorVal = ldUtil.gcErrormessage;
            // The error text is read from this class's ldUtil, not from the dalLDClassLibrary
            // instance that ran the query.
            if (ErrorHelper.HasError(lcErrorVal)) throw new Exception(lcErrorVal);
            return lColl;
        }

        public List<RakshakActSC> SaveRakshakDetails(List<RakshakActSC> lstRakshakAct)
        {

            string lcErrorVal = string.Empty;
            OracleTransaction myTransaction = null;
            OracleCommand objCmd = new OracleCommand();
            // One transaction spans the history entry and every item in the list.
            myTransaction = ldUtil.gcConn.BeginTransaction();
            objCmd.CommandType = CommandType.StoredProcedure;
            objCmd.Connection = ldUtil.gcConn;
            try
            {
                string lcAction = FaultTolerance.FaultTolerance.Constants.cauction1;
                // The option history is written once per call, before any item is saved.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("uspSaveRakshakActSetting", lcAction, 1800, "RAKSHAK_ACT", "", "", 0, true);
                // The six parameter objects are created once and reused for every item. Only their
                // values change inside the loop.
                OracleParameter lpAction = new OracleParameter("cuserfirmcode", OracleDbType.Char, 10);
                OracleParameter lpnignoreRisktrade = new OracleParameter("cignoreriskTrade", OracleDbType.Int16, 1);
                OracleParameter lpignoreRiskFinancial = new OracleParameter("cignoreriskFinancial", OracleDbType.Int16, 1);
                OracleParameter lpignoreriskBeneficiary = new OracleParameter("cignoreriskBeneficiary", OracleDbType.Int16, 1);
                OracleParameter lpignoremasterpickup = new OracleParameter("cignoremasterrefpickup", OracleDbType.Int16, 1);
                OracleParameter lpignoreterminalpickup = new OracleParameter("cignoreterminalrefpickup", OracleDbType.Int16, 1);

                gcCommandText = FaultTolerance.FaultTolerance.Constants.cinsertSp;

                foreach (var item in lstRakshakAct)
                {
                    try
                    {
                        // Clearing first keeps parameters from the previous iteration from piling
                        // up, since the same objects are added again each time.
                        objCmd.Parameters.Clear();
                        lpAction.Value = item.cuserfirmcode;
                        lpnignoreRisktrade.Value = item.nignorerisktrade;
                        lpignoreRiskFinancial.Value = item.nignoreriskfinancial;
                        lpignoreriskBeneficiary.Value = item.nignoreriskbeneficiary;
                        lpignoremasterpickup.Value = item.nignoremasterpickup;
                        lpignoreterminalpickup.Value = item.nignoreterminalpickup;
                        objCmd.Parameters.Add(lpAction);
                        objCmd.Parameters.Add(lpnignoreRisktrade);
                        objCmd.Parameters.Add(lpignoreRiskFinancial);
                        objCmd.Parameters.Add(lpignoreriskBeneficiary);
                        objCmd.Parameters.Add(lpignoremasterpickup);
                        objCmd.Parameters.Add(lpignoreterminalpickup);
                        objCmd.CommandText = gcCommandText;

                        int liValue = objCmd.ExecuteNonQuery();
                        // The return value of ExecuteNonQuery is not checked; reaching this line
                        // without an exception counts as success.
                        item.cremark = "Rakshak Act Setting Successfully Saved";
                    }
                    catch (Exception ex)
                    {
                        // A failing item is marked and the loop goes on to the next item.
                        item.cremark = "Rakshak Act Setting Error-" + Convert.ToString(ex.Message);
                    }

                }
                // Commit runs after the loop whether or not some items failed, so the items that
                // succeeded are kept.
                myTransaction.Commit();
            }
            catch (Exception ex)
            {
                lcErrorVal = ex.Message;
                // The exception is rethrown only when ErrorHelper reports the message as an error;
                // otherwise the method returns the list normally.
                if (ErrorHelper.HasError(ex.Message, out lcErrorVal)) throw new Exception(lcErrorVal);
            }
            finally
            {
                myTransaction.Dispose();
                objCmd.Dispose();
                // Runs on every path, after the transaction and command are disposed.
                DBConnection.Kill(ldUtil);
            }
            // Returns the same list instance with cremark set on each item that was processed; an
            // empty input list comes back empty.
            return lstRakshakAct;
        }
    }

}
