/*
 * Fetches the audit client brokerage report for a date range, with optional exchange, book type
 * and account or operator filters. The constructor opens an ldclasslibrary connection and a
 * Database for the user. getAuditClBrok first turns the typed account codes into stored codes
 * through getCode, then passes them with the other filters to the Audit report object. The
 * connection is killed after the report call, whether it succeeds or throws.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Model;
using Auditreports;
using LD = DAL.dalLDClassLibrary;

namespace DAL
{
    public class dalAuditClientBrokerage
    {
        #region declaration
        Database CurrentMFDB;
        Model.modUser currUser;
        Ldcommon.ldclasslibrary lcConnectionObject = null;
        string lcErrmessage = string.Empty;
        #endregion
        public dalAuditClientBrokerage(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            CurrentMFDB = DBHelper.GetDatabase(CurrUserObj);

            lcConnectionObject = new Ldcommon.ldclasslibrary();
            string cErrMsg = DBConnection.Initconnection(CurrUserObj, lcConnectionObject);
        }

        public modUser CurrUserObj
        {
            get { return currUser; }
            set { currUser = value; }
        }

        /// <summary>
        /// Only returns the SQL text for the operator name list; nothing runs it here.
        /// </summary>
        public string UsernameQuery()
        {
            string query1 = string.Empty;
            query1 = "SELECT Name AS [cloperator] FROM OprVw";
            return query1;
        }

        /// <summary>
        /// Each comma-separated code is looked up on its own for the user's firm, and the matches
        /// are trimmed and joined. Example: A1,ZZ where only A1 exists gives A1. The stored code is
        /// trimmed before the comparison but the typed one is not, so ' A1' finds nothing. No match
        /// at all throws.
        /// </summary>
        public void getCode(string InCode, out string passvalue)
        {
            passvalue = string.Empty;
            System.Data.DataTable loDSview = new System.Data.DataTable();
            foreach (string lcvalue in InCode.Split(','))
            {
                loDSview = new dalLDClassLibrary(CurrUserObj).LD_DataTable("SELECT cacctcode FROM acctvew WHERE firmno =" + CurrUserObj.FirmNumber + " AND ltrim(rtrim(cacctcode)) = '" + lcvalue.Replace("'", "''") + "'", true);
                if (loDSview != null && loDSview.Rows.Count > 0)
                {
                    if (!string.IsNullOrWhiteSpace(loDSview.Rows[0].ItemArray[0].ToString()))
                        passvalue = passvalue + loDSview.Rows[0].ItemArray[0].ToString().Trim() + ",";
                }
            }
            passvalue = passvalue.TrimEnd(',');

            if (string.IsNullOrWhiteSpace(passvalue))
                throw new Exception("Please Enter valid Account Code");
        }

        public DataSet getAuditClBrok(AuditClBrokerageparam param)
        {
            DataTable ldt = new DataTable();
            DataSet ds = new DataSet();
            Audit lobjAudit = new Audit();
            try
            {
                string lccode = string.Empty;
                // Codes are resolved only in account mode 1, with a code given and the ignore flag
                // at 0; otherwise lccode stays empty.
                if (param.nAcctorOperator == 1 && (!string.IsNullOrWhiteSpace(param.cAccountcode)) && param.nIgnoreacctopname == 0)
                    getCode(param.cAccountcode, out lccode);

                // An entire flag of 0 sends the chosen exchange or book type code, and any other
                // value sends an empty string. Mode 1 sends the resolved account codes, and other
                // modes send the operator.
                ds = lobjAudit.getAuditclientbrokerage(lcConnectionObject, Convert.ToDateTime(param.FromDate),
                    Convert.ToDateTime(param.ToDate), Convert.ToInt16(param.nEntireexchange),
                    Convert.ToInt16(param.nEntireexchange) == 0 ? param.cExchangecode : string.Empty,
                    Convert.ToInt16(param.nEntirebooktype), Convert.ToInt16(param.nEntirebooktype) == 0
                    ? param.cBooktypecode : string.Empty, Convert.ToInt16(param.nAcctorOperator),
                    Convert.ToInt16(param.nAcctorOperator) == 1 ? lccode : param.cOperator,
                    Convert.ToInt16(param.nIgnoreacctopname));
                lcErrmessage = lcConnectionObject.gcErrormessage;
                if (ErrorHelper.HasError(lcErrmessage))
                    throw new System.Exception(lcErrmessage);
                return ds;
            }
            finally
            {
                DBConnection.Kill(lcConnectionObject);
            }
        }
    }
}
