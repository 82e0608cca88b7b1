/*
 * Provides the exchange-versus-own comparison table and the exchange preference order for a firm,
 * using an Ldcommon engine that the constructor connects for the current user. The comparison is
 * computed by Exchourturnover from the fields of ExchOurComparisionParam; the preference order
 * comes from a SQL query built here. Each method checks the engine's error text, throws on error,
 * and releases the connection and helpers in finally.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Model;
using System.Text;


namespace DAL
{
    public class dalExchOurComparision : DalDispose
    {
        #region Variable Declaration
        string lcerrormsg;
        Database DB;
        Ldcommon.ldclasslibrary oDBEngine = null;
        modUser currentuser = null;
        DbCommand objCommand = null;
        #endregion

        public dalExchOurComparision(modUser currUser)
        {
            oDBEngine = new Ldcommon.ldclasslibrary();
            currentuser = currUser;
            DBConnection.Initconnection(currUser, oDBEngine, "");
            DB = DBHelper.GetDatabase(currentuser);
        }

        public DataTable ExchOurcompare(ExchOurComparisionParam EOCParam)
        {
            DataTable dttbl = new DataTable();
            exchange_our_comparision.Exchourturnover oeEchOurComp = new exchange_our_comparision.Exchourturnover();
            try
            {
                dttbl = oeEchOurComp.getExchOurcomparison(EOCParam.tnEntiredate, EOCParam.tdStartdate, EOCParam.tdEnddate, EOCParam.tnAngleselection, EOCParam.tnDatasessionid, EOCParam.tcBackend, EOCParam.tcMainstring, EOCParam.tcSubstring, EOCParam.tcFirmFilter, EOCParam.tcProductFilter, EOCParam.tnInclstkprice, EOCParam.tnEntirebranch, EOCParam.tcBranchfilter, EOCParam.tnEntireZone, EOCParam.tcZonefilter, EOCParam.tnEntireregion, EOCParam.tcRegionfilter, oDBEngine);
                lcerrormsg = oDBEngine.gcErrormessage;
                if (ErrorHelper.HasError(lcerrormsg))
                    throw new Exception(lcerrormsg);
                return dttbl;
            }
            finally
            {
                // Kill and Dispose run even when the comparison throws, so the connection and the
                // turnover helper are released on every path.
                DBConnection.Kill(this.oDBEngine);
                oeEchOurComp.Dispose();
                oeEchOurComp = null;
            }
        }

        public DataTable ExchPrefOrder(ExchOurComparisionParam EOCParam)
        {
            DataTable dt = new DataTable();
            StringBuilder strSql = new StringBuilder();
            // A null filter becomes an empty string, and single quotes are doubled before the
            // value goes inside the quoted literal, so A'B turns into 'A''B'.
            string cFirmFilter = (EOCParam.tcFirmFilter ?? string.Empty).Replace("'", "''");
            try
            {
                strSql.Clear();
                // Selects distinct rows of exchange code, business type and preference order,
                // matched to the firm filter through F_BRANCHCD and sorted by the same three
                // columns.
                strSql.AppendLine("SELECT DISTINCT SEG_EXCHG_CODE, UD_ACT_EXCH_BUSE_TYPE, PREFERRAL_ORDER");
                strSql.AppendLine("FROM FIRM, FIRM_UNDERLYING, L_UNDERLYINGDET");
                // A row qualifies only when the underlying type equals both the business type and
                // the derivative flag of FIRM_UNDERLYING.
                strSql.AppendLine("WHERE UD_ACT_EXCH_BUSE_TYPE = FU_BUSINESS_TYPE");
                strSql.AppendLine("AND UD_ACT_EXCH_BUSE_TYPE = FU_DERIV_FLAG");
                strSql.AppendLine("AND F_BRANCHCD = '" + cFirmFilter + "'");
                strSql.AppendLine("ORDER BY SEG_EXCHG_CODE, UD_ACT_EXCH_BUSE_TYPE, PREFERRAL_ORDER");
                dt = oDBEngine.Ld_Datatable(strSql.ToString());
                lcerrormsg = oDBEngine.gcErrormessage;

                if (ErrorHelper.HasError(lcerrormsg))
                    throw new Exception(lcerrormsg);

                return dt;
            }
            finally
            {
                DBConnection.Kill(this.oDBEngine);
                StringBuilder oSql = strSql.Clear();
                strSql = null;
            }
        }

    }
}
