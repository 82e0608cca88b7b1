using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalClientGlobalOption : DalDispose
    {
        private Database database;
        private Model.modUser currUser;
        private Ldcommon.ldclasslibrary classLibrary = null;

        public dalClientGlobalOption(Model.modUser vCurrUserObj)
        {
            classLibrary = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            // The database is chosen once from the current user, and every save through this
            // instance goes to that database.
            database = DBHelper.GetDatabase(CurrUserObj);
        }

        private Model.modUser CurrUserObj
        {
            get { return currUser; }
            set { currUser = value; }
        }

        /// <summary>
        /// Returns a status string and never throws: the success text when the save completes,
        /// otherwise the exception message. Callers must compare the returned text to tell success
        /// from failure.
        /// </summary>
        public string getclientglobaloption(Model.CliGlobalOptionParam vGlobalParam, string UserAction)
        {
            string result = null;
            DbCommand command = null;
            try
            {
                // The command is only built for this one user action. The history entry and all
                // parameters depend on this match.
                if (UserAction == StringResolver.Get(288351))
                {
                    string optionName = StringResolver.Get(3302319);
                    string optionGroup = StringResolver.Get(332915);
                    int optionCode = 1390;
                    // The history entry is written before the procedure runs, so it is recorded
                    // even when building or running the save fails afterwards.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(optionGroup, optionName, optionCode, StringResolver.Get(13356), "", "", 0, true, 1);

                    command = database.GetStoredProcCommand(StringResolver.Get(3302457));
                    // Every string setting is trimmed. A null property throws here, and that
                    // message is returned. No save happens, but the history entry above remains.
                    database.AddInParameter(command, StringResolver.Get(10783), DbType.String, vGlobalParam.icfirmnumber.Trim());
                    // Only the first four characters of the user's financial year are sent. A
                    // value shorter than four characters throws, and that message is returned.
                    database.AddInParameter(command, StringResolver.Get(288218), DbType.String, CurrUserObj.FinancialYear.Substring(0, 4));
                    database.AddInParameter(command, StringResolver.Get(523817), DbType.String, vGlobalParam.icuseraction.Trim());
                    database.AddInParameter(command, StringResolver.Get(13893), DbType.String, vGlobalParam.icbranchcode.Trim());
                    database.AddInParameter(command, StringResolver.Get(3302510), DbType.String, vGlobalParam.icfamilyfrom.Trim());
                    database.AddInParameter(command, StringResolver.Get(3302535), DbType.String, vGlobalParam.icfamilyto.Trim());
                    database.AddInParameter(command, StringResolver.Get(3302556), DbType.String, vGlobalParam.icclientfrom.Trim());
                    database.AddInParameter(command, StringResolver.Get(3302581), DbType.String, vGlobalParam.icclientto.Trim());
                    database.AddInParameter(command, StringResolver.Get(3302602), DbType.Double, vGlobalParam.icintrate);
                    database.AddInParameter(command, StringResolver.Get(3302621), DbType.Int16, vGlobalParam.icgraceperiod);
                    database.AddInParameter(command, StringResolver.Get(3302648), DbType.String, vGlobalParam.iconesidebrok.Trim());
                    database.AddInParameter(command, StringResolver.Get(3302675), DbType.String, vGlobalParam.icdelbrok.Trim());
                    database.AddInParameter(command, StringResolver.Get(3302704), DbType.String, vGlobalParam.icprintcontract.Trim());
                    database.AddInParameter(command, StringResolver.Get(3302747), DbType.String, vGlobalParam.icprintbill.Trim());
                    database.AddInParameter(command, StringResolver.Get(3302782), DbType.String, vGlobalParam.icpostspanmargin.Trim());
                    database.AddInParameter(command, StringResolver.Get(3302819), DbType.String, vGlobalParam.icexchmarginrules.Trim());
                    database.AddInParameter(command, StringResolver.Get(3302856), DbType.String, vGlobalParam.iccontractdel.Trim());
                    database.AddInParameter(command, StringResolver.Get(3302883), DbType.String, vGlobalParam.icbilldel.Trim());
                    database.AddInParameter(command, StringResolver.Get(3302902), DbType.String, vGlobalParam.icsharesdel.Trim());
                    database.AddInParameter(command, StringResolver.Get(3302925), DbType.String, vGlobalParam.icdematstatus.Trim());
                    database.AddInParameter(command, StringResolver.Get(3302952), DbType.String, vGlobalParam.iceconfirm.Trim());
                    database.AddInParameter(command, StringResolver.Get(3302983), DbType.String, vGlobalParam.icbuytrans.Trim());
                    database.AddInParameter(command, StringResolver.Get(3303016), DbType.String, vGlobalParam.icselltrans.Trim());
                    database.AddInParameter(command, StringResolver.Get(3303051), DbType.String, vGlobalParam.icprioritygrade.Trim());
                    database.AddInParameter(command, StringResolver.Get(3303080), DbType.String, vGlobalParam.icLatepaymentflag.Trim());
                    database.AddInParameter(command, StringResolver.Get(3303115), DbType.String, vGlobalParam.icBrokerageOptionflag.Trim());
                    database.AddInParameter(command, StringResolver.Get(3303158), DbType.String, vGlobalParam.icPrintathoflag.Trim());
                    database.AddInParameter(command, StringResolver.Get(3303189), DbType.String, vGlobalParam.icMarginCalculation.Trim());
                    database.AddInParameter(command, StringResolver.Get(3303228), DbType.String, vGlobalParam.icDeliverystatusflag.Trim());
                    database.AddInParameter(command, StringResolver.Get(3303269), DbType.String, vGlobalParam.icGeneralOptionflag.Trim());
                    database.AddInParameter(command, StringResolver.Get(3303308), DbType.String, vGlobalParam.icBuyTransactionflag.Trim());
                    database.AddInParameter(command, StringResolver.Get(3303349), DbType.String, vGlobalParam.icSellTransactionflag.Trim());
                    database.AddInParameter(command, StringResolver.Get(3303392), DbType.String, vGlobalParam.icDematGradation.Trim());
                    database.AddInParameter(command, StringResolver.Get(3303425), DbType.String, vGlobalParam.icActive.Trim());
                    database.AddInParameter(command, StringResolver.Get(3303466), DbType.String, vGlobalParam.icActInActive.Trim());
                    database.AddInParameter(command, StringResolver.Get(3303499), DbType.String, vGlobalParam.icAuthorization.Trim());
                    database.AddInParameter(command, StringResolver.Get(3303530), DbType.String, vGlobalParam.icEconfirmationFlag.Trim());
                    database.AddInParameter(command, StringResolver.Get(3303569), DbType.String, vGlobalParam.idReactivationdate);
                }
                database.ExecuteNonQuery(command);
                // Set only after the procedure returns without an exception.
                result = StringResolver.Get(10371);
            }
            catch (Exception ex)
            {
                // Every failure comes back as text, including a failed history write, failed
                // parameter building and a procedure error. Nothing is rethrown.
                result = ex.Message;
            }
            finally
            {
                // The command is null when it was never built, so it is only disposed if it
                // exists. Disposal runs after both success and failure.
                if (command != null)
                {
                    command.Dispose();
                }
            }
            return result;
        }
    }
}
