/*
 * Builds the client brokerage audit report, filtered by exchange, book type and either derivatives
 * account codes or an operator. The constructor stores the user, gets a Database for that user and
 * opens a connection on a shared library object. getAuditClBrok logs the request with its filters,
 * resolves a comma-separated list of account codes through getCode when account mode is chosen,
 * then passes the filters and resolved codes to the Auditreports library and turns any library
 * error message into an exception. UsernameQuery just returns SQL text for listing distinct
 * FIREDFROM values and runs nothing.
 */
using Ldcommon;
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Auditreports;

namespace DAL
{
    /// <summary>
    /// This Class is used to Take Account or Operator Name Input into the Tct Get,Account Code or Operator code into the Tct Get
    /// </summary>
    public class dalAuditClientBrokerage : DalDispose
    {
        #region Common Declarations
        Database dbase;

        /// <summary>
        /// currUserObj
        /// </summary>

        modUser currUserObj;
        public modUser CurrUserObj
        {
            get { return currUserObj; }
            set { currUserObj = value; }
        }




        /// <summary>
        /// Holds the connection and the gcErrormessage checked after the report call.
        /// </summary>
        ldclasslibrary lclibobj = null;
        string cErrormsg = string.Empty;

        /// <summary>
        /// Function to Intialize the Data  
        /// </summary>
        /// <param name="vCurrUserObj">User Information</param>

        public dalAuditClientBrokerage(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            dbase = DBHelper.GetDatabase(currUserObj);
            lclibobj = new ldclasslibrary();
            // Opens the connection that getAuditClBrok releases in its finally block.
            string err = DBConnection.Initconnection(CurrUserObj, lclibobj, "");
        }
        #endregion

        #region Functions
        /// <summary>
        /// Function to Account Name Query 
        /// </summary>
        /// <returns></returns>
        public string UsernameQuery()
        {
            string strData = string.Empty;
            strData = "SELECT DISTINCT(FIREDFROM) FROM ADMIN02.AUDITHIT ";
            return strData;
        }

        /// <summary>
        /// To Get Code or Name 
        /// </summary>
        /// <param name="InCode">Getting Input Code</param>
        /// <returns></returns>
        public void getCode(string InCode, out string passvalue)
        {
            // Each matched code is appended with a trailing comma, and the last comma is trimmed
            // after the loop.
            passvalue = string.Empty;
            DataTable dtCode = new DataTable();
            // Pieces are not trimmed, so "A1, B2" queries the patterns "A1" and " B2", the second
            // including its leading space.
            String[] strArray = InCode.Split(',');

            foreach (var Code in strArray)
            {
                // RLIKE treats each code as a regular expression anchored to the whole account
                // code; only quotes are escaped. The account master table is
                // chosen by firm number, and only DERIVATIVES accounts count.
                dtCode = new dalLDClassLibrary(currUserObj).LD_DataTable("SELECT TACCHO.TACC_ACCCODE FROM ADMIN02.CUSTOM_ACCOUNTCODE TACCHO LEFT JOIN TACCTMASTER" + CurrUserObj.FirmNumber + " TACCACC ON TACCHO.TACC_ACCCODE=TACCACC.TACC_ACCCODE WHERE TACCHO.TACC_ACCCODE RLIKE '^(" + Code.Replace("'", "''") + ")$' AND TACCHO.TACC_MKTTYPE='DERIVATIVES' ", cConnectionstr: true);

                // Only the first row of each result is used, so a pattern matching several
                // accounts adds one code; blank values are skipped. For "A1,B2" with both found,
                // passvalue becomes "A1,B2,".
                if (dtCode != null && dtCode.Rows.Count > 0)
                    if (!string.IsNullOrWhiteSpace(dtCode.Rows[0].ItemArray[0].ToString()))
                        passvalue += dtCode.Rows[0].ItemArray[0].ToString().Trim() + ",";
            }
            // Drops the trailing comma, so "A1,B2," becomes "A1,B2".
            passvalue = passvalue.TrimEnd(',');

            // Throws when no piece matched, so a caller that gets past this always has at least
            // one code.
            if (string.IsNullOrWhiteSpace(passvalue))
                throw new Exception("make sure the code available in DERIVATIVES Account master");
        }

        /// <summary>
        /// To Get Audit ClientBrokerage 
        /// </summary>
        /// <param name="param">Audit ClientBrokerage Parameter</param>
        /// <returns></returns>
        public DataSet getAuditClBrok(AuditClBrokerageparam param)
        {
            DataTable dtTrd = new DataTable();
            DataSet dsAuditClientBrokerage = new DataSet();
            Auditreports.Audit audObj = new Auditreports.Audit();
            try
            {
                // History text: an exchange or book-type flag of 0 logs the specific code and any
                // other value logs ALL, while nAcctorOperator 1 logs ALL instead of the operator.
                // E.g. nEntireexchange 0 with code X1 gives "exch X1".
                string comment = "exch " + ((Convert.ToInt16(param.nEntireexchange) == 0) ? param.cExchangecode : "ALL") + " Ent book " + ((Convert.ToInt16(param.nEntirebooktype) == 0) ? param.cBooktypecode : "ALL") + " AcntOprt " + ((Convert.ToInt16(param.nAcctorOperator) == 1) ? "ALL" : param.cOperator) + " From " + Convert.ToString(param.FromDate) + " To " + Convert.ToString(param.ToDate);
                new dalLDClassLibrary(CurrUserObj).OptionHistory("A.P.T. Report", @"TctPRocess TO Get Client Brokerage Report" + comment, 591, currUserObj.Userid.ToString(), "", "", 0, true);
                string Code = string.Empty;
                // Codes are resolved only in account mode (1) with a non-blank cAccountcode and
                // nIgnoreacctopname 0; otherwise Code stays empty.
                if (Convert.ToInt16(param.nAcctorOperator) == 1 && !string.IsNullOrWhiteSpace(param.cAccountcode) && param.nIgnoreacctopname == 0)
                    getCode(param.cAccountcode, out Code);
                // In account mode the resolved codes go as the name, otherwise the operator;
                // exchange and book codes are sent only when their entire flag is 0, else empty
                // strings.
                dsAuditClientBrokerage = audObj.getAuditclientbrokerage(lObjLibrary: lclibobj, dtmfromdate: Convert.ToDateTime(param.FromDate), dtmtodate: Convert.ToDateTime(param.ToDate), intEntireexchange: Convert.ToInt16(param.nEntireexchange),
                    strexchangecode: (Convert.ToInt16(param.nEntireexchange) == 0) ? param.cExchangecode : String.Empty, intEntirebooktype: Convert.ToInt16(param.nEntirebooktype), strbooktypecode: (Convert.ToInt16(param.nEntirebooktype) == 0) ? param.cBooktypecode : string.Empty,
                    intEntireacoperator: Convert.ToInt16(param.nAcctorOperator), strAcoperatorname: (Convert.ToInt16(param.nAcctorOperator) == 1) ? Code : param.cOperator, intnamewithtype: Convert.ToInt16(param.nIgnoreacctopname));
                cErrormsg = lclibobj.gcErrormessage;
                if (ErrorHelper.HasError(cErrormsg))
                    throw new Exception(cErrormsg);
                // Although it returns from inside try, the finally still releases the connection
                // and disposes the library object before the caller receives the set.
                return dsAuditClientBrokerage;
            }
            finally
            {
                DBConnection.Kill(lObjLibrary: lclibobj);
                audObj.Dispose();
                audObj = null;
            }
        }

        #endregion
    }
}
