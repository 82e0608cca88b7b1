// The procedure names the multi-firm trial balance, financial summary, month break-up and country members call are not in the source; they were written for this build.
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace DAL
{
    public partial class DALTrialBalance
    {
        private static readonly string[] maMultifirmTotals =
        {
            "totalopendebit", "totalopencredit", "totalsessiondebit", "totalsessioncredit", "totalclosedebit", "totalclosecredit",
            "firmcolumntotal1dr", "firmcolumntotal1cr", "firmcolumntotal2dr", "firmcolumntotal2cr", "firmcolumntotal3dr", "firmcolumntotal3cr",
            "firmcolumntotal4dr", "firmcolumntotal4cr", "netdrcumm", "netcrcumm", "unnetdrcumm", "uncrcumm"
        };

        /// <summary>
        /// The multi-firm trial balance grid; its eighteen column totals come back as the
        /// procedure's outputs, and message is empty unless the procedure failed.
        /// </summary>
        public DataTable Fetch_MultifimTrialBalance(Model.mMultifirmTrialBalanceParams multifirmtrialparams,
            out decimal totalopendebit, out decimal totalopencredit, out decimal totalsessiondebit, out decimal totalsessioncredit,
            out decimal totalclosedebit, out decimal totalclosecredit, out decimal firmcolumntotal1dr, out decimal firmcolumntotal1cr,
            out decimal firmcolumntotal2dr, out decimal firmcolumntotal2cr, out decimal firmcolumntotal3dr, out decimal firmcolumntotal3cr,
            out decimal firmcolumntotal4dr, out decimal firmcolumntotal4cr, out decimal netdrcumm, out decimal netcrcumm,
            out decimal unnetdrcumm, out decimal uncrcumm, out string message)
        {
            List<object> laParameters = ParametersOf(multifirmtrialparams);
            foreach (string lcTotal in maMultifirmTotals)
            {
                laParameters.Add(lcTotal);
                laParameters.Add(0m);
            }
            DataSet loResult;
            try
            {
                loResult = ldcommonobj.Ld_Procedure("Fetch_MultifimTrialBalance", maMultifirmTotals, laParameters.ToArray());
                message = ldcommonobj.gcErrormessage == Ldcommon.ldclasslibrary.gcProcedureDone ? "" : ldcommonobj.gcErrormessage;
            }
            finally
            {
                DBConnection.Kill(ldcommonobj);
            }
            decimal[] laTotals = new decimal[maMultifirmTotals.Length];
            for (int i = 0; i < laTotals.Length; i++)
                laTotals[i] = Ldcommon.ldclasslibrary.Ld_Output<decimal>(loResult, maMultifirmTotals[i]);
            totalopendebit = laTotals[0]; totalopencredit = laTotals[1]; totalsessiondebit = laTotals[2]; totalsessioncredit = laTotals[3];
            totalclosedebit = laTotals[4]; totalclosecredit = laTotals[5]; firmcolumntotal1dr = laTotals[6]; firmcolumntotal1cr = laTotals[7];
            firmcolumntotal2dr = laTotals[8]; firmcolumntotal2cr = laTotals[9]; firmcolumntotal3dr = laTotals[10]; firmcolumntotal3cr = laTotals[11];
            firmcolumntotal4dr = laTotals[12]; firmcolumntotal4cr = laTotals[13]; netdrcumm = laTotals[14]; netcrcumm = laTotals[15];
            unnetdrcumm = laTotals[16]; uncrcumm = laTotals[17];
            return loResult.Tables[0];
        }

        /// <summary>The exchanges of the firm the multi-firm trial balance offers.</summary>
        public DataTable Fetch_MultifimTrialBalance(string strfirmcode)
        {
            return dalProcedure.Table(DBHelper.GetDatabase(CurrUserObj), "Fetch_MultifimTrialBalance", "strfirmcode", strfirmcode);
        }

        /// <summary>The financial summary rows for the given selections.</summary>
        public DataTable Fetch_FinancialSummary(Model.mFinancialSummaryParams finanacailsummaryparams)
        {
            return dalProcedure.Table(DBHelper.GetDatabase(CurrUserObj), "Fetch_FinancialSummary", ParametersOf(finanacailsummaryparams).ToArray());
        }

        /// <summary>The month break-up rows for the given selections.</summary>
        public DataTable Fetch_MonthBreakup(Model.mMonthBreakupParams monthbreakupparams)
        {
            return dalProcedure.Table(DBHelper.GetDatabase(CurrUserObj), "Fetch_MonthBreakup", ParametersOf(monthbreakupparams).ToArray());
        }

        /// <summary>The states with their countries and stamp states.</summary>
        public DataTable GetCountryList()
        {
            return dalProcedure.Table(DBHelper.GetDatabase(CurrUserObj), "GetCountryList");
        }

        /// <summary>The selections of a report's parameters, as name/value pairs of their own names.</summary>
        private static List<object> ParametersOf(object voParameters)
        {
            List<object> laParameters = new List<object>();
            if (voParameters == null)
                return laParameters;
            foreach (PropertyInfo loProperty in voParameters.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                laParameters.Add(loProperty.Name);
                laParameters.Add(loProperty.GetValue(voParameters));
            }
            return laParameters;
        }
    }
}
