/*
 * Builds Oracle SQL text for type 'V' delivery rows whose party settlement date falls in an
 * inclusive range for the current user's firm, and runs it through the shared moLdLibrary object.
 * getDigitalContract returns detailed contract lines for one client, and getDigitalContractClient
 * returns the distinct clients, names and financial years found in the same kind of window. Both
 * methods turn any error text left by the library into an exception, and both release the
 * library's connection in a finally block whether the query succeeds or fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Data;
using Ldcommon;
using Model;
using System.Configuration;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class dalDigitalContract
    {


        /// <summary>
        /// Returns one row per matching delivery for the given client, shaped into a fixed column
        /// layout, ordered by settlement date, contract number and slip number.
        /// </summary>
        public DataTable getDigitalContract(string Clientcode, DateTime StartDate, DateTime EndDate)
        {
            try
            {
                var lcStr = new StringBuilder();
                lcStr.Append("SELECT CL_CODE AS CLIENTCODE, CL_NAME AS CLIENTNAME,");
                lcStr.Append(" DATATYPE AS BOOKTYPE, FINYEAR AS FINYEAR, DLVRY_DELIVERABLE_QTY AS QTY, DLVRY_DELV_OPTN_IN_RS AS AMOUNT, DLVRY_STK_CODE AS SCRIP,");
                lcStr.Append(" 'EQ' AS SEGMENT, DLVRY_PARTY_SETT_NO AS CONTRACTNO, DLVRY_SETT_TYPE AS SETT_TYPE,");
                lcStr.Append(" HTS_COMPANY_CODE AS COMCODE,");
                // NVL falls back to CL_CODE when the outer-joined EXCSETT or HOLD row is missing,
                // so these columns carry the client code instead of null.
                lcStr.Append(" NVL(EXCSETT_PARTY_CODE,CL_CODE) AS TRAD_DEP, NVL(HOLD_HOLD_PARTY_CODE,CL_CODE) AS HOLD_PARTY,");
                lcStr.Append(" DLVRY_PARTY_SETT_DATE AS SETT_DATE, DLVRY_SETT_NO AS SETTLMENT_NO, 'NA' DUMMY1, DLVRY_SLIP_SR_NO AS SLIPNO, DLVRY_DELV_OPTN_RATE AS RATE,");
                // Every charge and tax column is a constant zero, and the delivery amount is
                // repeated as AMOUNT, BRK_AMT and CONTRACTSATAMT.
                lcStr.Append(" 'NA' DUMMY2,DLVRY_DELV_OPTN_IN_RS AS BRK_AMT,0 AS ST_AMT , 0 AS ED_AMT ,0 AS TURNOVER_TAX ,0 AS FF_ST_AMT,0 AS FF_ED_AMT ,0 AS EXT_AMT ,");
                lcStr.Append(" 0 AS CTSHT_AMT ,0 AS SMSHT_AMT ,0 AS CLEAR_CHRG ,0 AS OTHER_CHRG ,0 AS SEBIFEES ,0 AS ODU_CHRG , DLVRY_DELV_OPTN_IN_RS AS CONTRACTSATAMT, 'NA' AS OPT1, 'NA' AS OPT2, 'NA' AS OPT3, 'NA' AS OPT4, 'NA' AS OPT5 ");
                lcStr.Append(" FROM DLVRY, HISTORY, CLIENT_MSTR, EXCSETT S, HOLD H");
                lcStr.Append(" WHERE DLVRY_COMPANY_CODE = '" + CurrUserObj.FirmNumber + "' ");
                lcStr.Append(" AND DLVRY_PARTY_CODE = '" + QuoteSafe(Clientcode) + "' ");
                // Only the day, month and year are written, so the time of day is dropped; a
                // StartDate of 10:30 still matches rows from midnight of that day.
                lcStr.Append(" AND DLVRY_PARTY_SETT_DATE >= TO_DATE('" + StartDate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY')");
                lcStr.Append(" AND DLVRY_PARTY_SETT_DATE <= TO_DATE('" + EndDate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY')");
                lcStr.Append(" AND DLVRY_TYPE = 'V'");
                // The (+) marks the optional side of an Oracle outer join, so a delivery row is
                // kept even when no HISTORY row matches.
                lcStr.Append(" AND DLVRY_COMPANY_CODE = HTS_COMPANY_CODE(+) AND DLVRY_SETT_NO = HTS_SETT_NO(+) AND DLVRY_SLIP_SR_NO = HTS_SLIP_NO(+) AND DLVRY_CL_TYPE = HTS_CL_TYPE(+) AND DLVRY_PARTY_CODE = HTS_PARTY_CODE(+)");
                lcStr.Append(" AND DLVRY_COMPANY_CODE = CL_COMPANY_CODE(+) AND DLVRY_CL_TYPE = CL_TYPE(+) AND DLVRY_PARTY_CODE = CL_CODE(+)");
                lcStr.Append(" AND DLVRY_COMPANY_CODE = EXCSETT_COMPANY_CODE(+) AND DLVRY_SETT_NO = EXCSETT_SETT_NO(+) AND DLVRY_SLIP_SR_NO = EXCSETT_SLIP_NO(+) AND DLVRY_CL_TYPE = EXCSETT_CL_TYPE(+) AND DLVRY_PARTY_CODE = EXCSETT_PARTY_CODE(+)");
                lcStr.Append(" AND DLVRY_COMPANY_CODE = HOLD_FIRM_NO(+) AND DLVRY_SETT_NO = HOLD_SETT_NO(+) AND DLVRY_SLIP_SR_NO = HOLD_SLIP_NO(+) AND DLVRY_CL_TYPE = HOLD_CL_TYPE(+) AND DLVRY_PARTY_CODE = HOLD_PARTY_CODE(+)");
                lcStr.Append(" ORDER BY SETT_DATE, CONTRACTNO, SLIPNO ");

                // The library reports failures through gcErrormessage rather than by throwing, so
                // the message is read and checked right after the call.
                DataTable mdtRecord = moLdLibrary.Ld_Datatable(lcStr.ToString());

                string lcErrorList = moLdLibrary.gcErrormessage;

                if (ErrorHelper.HasError(lcErrorList))
                {
                    throw new Exception(lcErrorList);
                }
                return mdtRecord;
            }
            finally
            {
                // Runs on both the return and the throw paths, so the connection is released after
                // every call.
                DBConnection.Kill(moLdLibrary);
            }
        }

        /// <summary>
        /// Lists the clients with 'V' deliveries in the range for the current firm, one row per
        /// client code, name and financial year.
        /// </summary>
        public DataTable getDigitalContractClient(DateTime StartDate, DateTime EndDate)
        {
            try
            {
                var lcStr = new StringBuilder();
                lcStr.Append("SELECT CL_CODE AS CLIENTCODE, CL_NAME AS CLIENTNAME, FINYEAR");
                lcStr.Append(" FROM DLVRY, HISTORY, CLIENT_MSTR");
                lcStr.Append(" WHERE DLVRY_TYPE = 'V'");
                lcStr.Append(" AND DLVRY_COMPANY_CODE = HTS_COMPANY_CODE(+)");
                lcStr.Append(" AND DLVRY_PARTY_SETT_DATE >= TO_DATE('" + StartDate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY')");
                lcStr.Append(" AND DLVRY_PARTY_SETT_DATE <= TO_DATE('" + EndDate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY')");
                lcStr.Append(" AND DLVRY_SETT_NO = HTS_SETT_NO(+)");
                lcStr.Append(" AND DLVRY_SLIP_SR_NO = HTS_SLIP_NO(+)");
                lcStr.Append(" AND DLVRY_CL_TYPE = HTS_CL_TYPE(+)");
                // The subquery limits party codes to those with 'V' deliveries for this firm
                // within the same date window.
                lcStr.Append(" AND DLVRY_PARTY_CODE IN (SELECT DLVRY_PARTY_CODE FROM DLVRY WHERE DLVRY_TYPE = 'V'");
                lcStr.Append(" AND DLVRY_COMPANY_CODE = '" + CurrUserObj.FirmNumber + "'");
                lcStr.Append(" AND DLVRY_PARTY_SETT_DATE >= TO_DATE('" + StartDate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY')");
                lcStr.Append(" AND DLVRY_PARTY_SETT_DATE <= TO_DATE('" + EndDate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY')");
                lcStr.Append(" )");
                lcStr.Append(" AND DLVRY_PARTY_CODE = HTS_PARTY_CODE(+)");
                lcStr.Append(" AND DLVRY_COMPANY_CODE = CL_COMPANY_CODE(+)");
                lcStr.Append(" AND DLVRY_COMPANY_CODE = '" + CurrUserObj.FirmNumber + "'");
                lcStr.Append(" AND DLVRY_CL_TYPE = CL_TYPE(+)");
                lcStr.Append(" AND DLVRY_PARTY_CODE = CL_CODE(+)");
                // Appends the clause the library builds from CL_OPERATOR and BRANCH_CODE for the
                // logged-in operator, placed after the AND conditions and before GROUP BY.
                lcStr.Append(moLdLibrary.Loginoperatorfilter("CL_OPERATOR", "BRANCH_CODE", 1, true));
                // Grouping collapses the many delivery rows of a client into one row per client,
                // name and financial year.
                lcStr.Append(" GROUP BY CL_CODE, CL_NAME , FINYEAR ORDER BY CL_CODE ");

                DataTable mdtRecord = moLdLibrary.Ld_Datatable(lcStr.ToString());
                string lcErrorList = moLdLibrary.gcErrormessage;

                if (ErrorHelper.HasError(lcErrorList))
                {
                    throw new Exception(lcErrorList);
                }

                return mdtRecord;
            }
            finally
            {
                DBConnection.Kill(moLdLibrary);
            }
        }




        /// <summary>
        /// Doubles each single quote so the value can sit inside a single-quoted SQL literal,
        /// turning A'B into A''B; null is returned unchanged.
        /// </summary>
        private static string QuoteSafe(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }
    }
}
