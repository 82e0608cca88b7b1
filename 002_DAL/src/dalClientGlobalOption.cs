/*
 * Saves a client global option record by calling the stored procedure
 * clientglobaloption.icspcreate, using a database resolved from the current user. The caller
 * passes a filled CliGlobalOptionParam and a user action code. For the insert code "I", the method
 * first writes an option history entry, then binds every option field as a procedure parameter and
 * runs it. The outcome is returned as a string, either a success message or the text of the
 * exception caught.
 */
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;


namespace DAL
{
    public partial class dalClientGlobalOption
    {
        /// <summary>
        /// Set once in the constructor from DBHelper.GetDatabase, and used for every command this
        /// instance builds.
        /// </summary>
        private Database DataBaseObj;
        private string errMsg;
        /// <summary>
        /// Supplies the connection choice and the financial year that getclientglobaloption passes
        /// to the procedure.
        /// </summary>
        private modUser currUserObj;
        /// <summary>
        /// The DataBaseObj is resolved from the given user, so each instance works against that user's
        /// connection.
        /// </summary>
        ldclasslibrary objldclasslibrary = null; public dalClientGlobalOption(Model.modUser vCurrUserObj)
        {
            objldclasslibrary = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            // Depends on CurrUserObj being assigned on the line above, because the database is
            // looked up from that user.
            DataBaseObj = DAL.DBHelper.GetDatabase(CurrUserObj);

        }

        private modUser CurrUserObj
        {

            get { return currUserObj; }
            set { currUserObj = value; }

        }

        /// <summary>
        /// The result is always a string. "Saved Successfully" is returned when ExecuteNonQuery
        /// returns without an exception, and any exception's Message is returned otherwise, so
        /// callers must compare the text rather than catch errors.
        /// </summary>
        public string getclientglobaloption(CliGlobalOptionParam vGlobalParam, string UserAction)
        {


            string result = null;
            DbCommand dbCommandObj = null;



            try
            {
                // Only the exact, case-sensitive value "I" builds a command. For any other value
                // dbCommandObj is still null when it reaches ExecuteNonQuery below.
                if (UserAction == "I")
                {
                    #region user login histrory
                    string strAction;
                    string strModuleName;
                    int iUserId;
                    strAction = "INSERT";
                    strModuleName = "GLOBALOPIT";
                    iUserId = 1390;
                    dalLDClassLibrary objUserdb = new dalLDClassLibrary(CurrUserObj);
                    // The history entry is written before the procedure command is even built, so
                    // it is already recorded if any later step throws.
                    objUserdb.OptionHistory(strModuleName, strAction, iUserId, "", "", "", 0, true);
                    #endregion


                    dbCommandObj = DataBaseObj.GetStoredProcCommand("clientglobaloption.icspcreate");
                    // Each string field is trimmed before binding. A null field throws
                    // NullReferenceException here, and the catch returns that message without
                    // running the procedure.
                    DataBaseObj.AddInParameter(dbCommandObj, "icfirmnumber", DbType.String, vGlobalParam.icfirmnumber.Trim());
                    // Only the first four characters of the user's FinancialYear are sent; for a
                    // value such as "ABCD1234" the parameter is "ABCD". A value shorter than four
                    // characters throws ArgumentOutOfRangeException, which is returned as the
                    // message.
                    DataBaseObj.AddInParameter(dbCommandObj, "icfinyear", DbType.String, CurrUserObj.FinancialYear.Substring(0, 4));
                    DataBaseObj.AddInParameter(dbCommandObj, "icuseraction", DbType.String, vGlobalParam.icuseraction.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "icbranchcode", DbType.String, vGlobalParam.icbranchcode.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "icfamilyfrom", DbType.String, vGlobalParam.icfamilyfrom.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "icfamilyto", DbType.String, vGlobalParam.icfamilyto.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "icclientfrom", DbType.String, vGlobalParam.icclientfrom.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "icclientto", DbType.String, vGlobalParam.icclientto.Trim());
                    // The numeric fields are bound without trimming, with interest rate as Double
                    // and grace period as Int16.
                    DataBaseObj.AddInParameter(dbCommandObj, "icintrate", DbType.Double, vGlobalParam.icintrate);
                    DataBaseObj.AddInParameter(dbCommandObj, "icgraceperiod", DbType.Int16, vGlobalParam.icgraceperiod);
                    DataBaseObj.AddInParameter(dbCommandObj, "iconesidebrok", DbType.String, vGlobalParam.iconesidebrok.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "icdelbrok", DbType.String, vGlobalParam.icdelbrok.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "icprintcontract", DbType.String, vGlobalParam.icprintcontract.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "icprintbill", DbType.String, vGlobalParam.icprintbill.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "icpostspanmargin", DbType.String, vGlobalParam.icpostspanmargin.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "icexchmarginrules", DbType.String, vGlobalParam.icexchmarginrules.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "iccontractdel", DbType.String, vGlobalParam.iccontractdel.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "icbilldel", DbType.String, vGlobalParam.icbilldel.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "icsharesdel", DbType.String, vGlobalParam.icsharesdel.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "icdematstatus", DbType.String, vGlobalParam.icdematstatus.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "iceconfirm", DbType.String, vGlobalParam.iceconfirm.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "icbuytrans", DbType.String, vGlobalParam.icbuytrans.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "icselltrans", DbType.String, vGlobalParam.icselltrans.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "icprioritygrade", DbType.String, vGlobalParam.icprioritygrade.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "icLatepaymentflag", DbType.String, vGlobalParam.icLatepaymentflag.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "icBrokerageOptionflag", DbType.String, vGlobalParam.icBrokerageOptionflag.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "icPrintathoflag", DbType.String, vGlobalParam.icPrintathoflag.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "icMarginCalculation", DbType.String, vGlobalParam.icMarginCalculation.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "icDeliverystatusflag", DbType.String, vGlobalParam.icDeliverystatusflag.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "icGeneralOptionflag", DbType.String, vGlobalParam.icGeneralOptionflag.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "icBuyTransactionflag", DbType.String, vGlobalParam.icBuyTransactionflag.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "icSellTransactionflag", DbType.String, vGlobalParam.icSellTransactionflag.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "icDematGradation", DbType.String, vGlobalParam.icDematGradation.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "icActive", DbType.String, vGlobalParam.icActive.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "icActInActive", DbType.String, vGlobalParam.icActInActive.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "icAuthorization", DbType.String, vGlobalParam.icAuthorization.Trim());
                    DataBaseObj.AddInParameter(dbCommandObj, "icEconfirmationFlag", DbType.String, vGlobalParam.icEconfirmationFlag.Trim());
                    // The reactivation date is bound as a string and is not trimmed, unlike the
                    // other string fields.
                    DataBaseObj.AddInParameter(dbCommandObj, "idReactivationdate", DbType.String, vGlobalParam.idReactivationdate);
                }
                // The affected-row count is stored but not checked, so success depends only on the
                // call not throwing.
                int Stat = DataBaseObj.ExecuteNonQuery(dbCommandObj);
                return result = "Saved Successfully";
            }
            catch (Exception ex)
            {
                // Every failure, from parameter building, the history call or the procedure, ends
                // here and is returned as a message instead of being rethrown.
                return result = ex.Message;
            }
            finally
            {
                // Runs on both the success and failure paths. The null check covers a command that
                // was never created.
                if (dbCommandObj != null) dbCommandObj.Dispose();
            }
        }
    }
}
