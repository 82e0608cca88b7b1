using System.Collections.Generic;
using System.Data;

namespace BLL
{
    public partial class BLLTrialBalance : BllDisposable
    {
        /// <summary>The exchange master rows, as bllCommon.FillgetExchangemasterSC maps them.</summary>
        public static List<Model.getExchangemaster> FillgetExchangemaster(DataTable vDataTable)
        {
            return bllCommon.FillgetExchangemasterSC(vDataTable);
        }

        /// <summary>
        /// The data layer the multi-firm trial balance, financial summary, month break-up and
        /// country look-ups read from: the trial balance's own, opened for the user.
        /// </summary>
        private DAL.DALTrialBalance da
        {
            get
            {
                if (trialBalanceDal == null)
                    trialBalanceDal = new DAL.DALTrialBalance(CurrUserObj);
                return trialBalanceDal;
            }
        }

        // The row mappers of the reports: each row's columns into the properties of the same name.

        private static List<Model.getFinancialSummary> FillPeriodicalBalance(DataTable dt)
        {
            return CommonMethods.ColToList<Model.getFinancialSummary>(dt);
        }

        private static List<Model.getFinancialSummary> FillBranchTrialBalance(DataTable dt)
        {
            return CommonMethods.ColToList<Model.getFinancialSummary>(dt);
        }

        private static List<Model.getFinancialSummary> FillBranchFinBal(DataTable dt)
        {
            return CommonMethods.ColToList<Model.getFinancialSummary>(dt);
        }

        private static List<Model.getFinancialSummary> FillFinancialSummary(DataTable dt)
        {
            return CommonMethods.ColToList<Model.getFinancialSummary>(dt);
        }

        private static List<Model.getFinancialSummary> FillTrialBalance(DataTable dt)
        {
            return CommonMethods.ColToList<Model.getFinancialSummary>(dt);
        }

        private static List<Model.getFinancialSummary> FillFinSummaryBalance(DataTable dt)
        {
            return CommonMethods.ColToList<Model.getFinancialSummary>(dt);
        }

        private static List<Model.getMonthBreakup> FillMonthBreakupBalance(DataTable dt)
        {
            return CommonMethods.ColToList<Model.getMonthBreakup>(dt);
        }

        private static List<Model.getexchangwisedrcr> FillExchwiseDrCr(DataTable dt)
        {
            return CommonMethods.ColToList<Model.getexchangwisedrcr>(dt);
        }
    }
}
