/*
 * Reads and updates posting-account rows in tbbbap for the current user's firm and country, with
 * the country defaulting to IN when the user has none. GetPostingAccount serves browse and
 * single-record lookups through a Database command with two cursors. GetPostingAccountDetail
 * fetches the full column set through dalLDClassLibrary. GetPostAccountDtlUpdate sends add, change
 * and delete actions to the spInsertPosAcctDtl procedure. Each method writes an OptionHistory
 * entry under sock type 1613 before touching the data.
 */
using System;
using System.Data;
using System.Linq;
using Model;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;

namespace DAL
{
    public class dalPostingAccountDetail
    {
        private Database vDatabase;
        private modUser CurrUserObj = null;
        Ldcommon.ldclasslibrary objLDClassLibrary = null;
        public dalPostingAccountDetail(modUser vCurrUserObj)
        {
            objLDClassLibrary = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;

            vDatabase = DBHelper.GetDatabase(vCurrUserObj);
            string InitMesg = DBConnection.Initconnection(CurrUserObj, objLDClassLibrary, "");
        }
        /// <summary>
        /// Builds one of three queries. With no record number, it returns all charge codes for the
        /// firm and country, capped at 200 rows unless AllRecords is set, with an order by
        /// firmnumber joined on through QueryCreator. With SearchRecord, it does an exact match on
        /// upper(icChargeCode). Otherwise it compares icChargeCode numerically with the record
        /// number.
        /// </summary>
        public DataSet GetPostingAccount(Nullable<int> vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, string lcChargeCode, string lcOptionType)
        {
            DataSet dSet = new DataSet();
            DbCommand vDBCommand = null;

            string QryList = string.Empty;
            string vCountry = CurrUserObj.Country == null ? "IN" : CurrUserObj.Country;
            try
            {
                Count = 0;

                QryList = " Select icChargeCode,";
                QryList += " icPostingAccount,";
                QryList += " firmnumber,";
                QryList += " country";
                QryList += " from tbbbap ";

                if (vRecordnumber == null)
                {
                    QryList = QryList + " where firmnumber = '" + CurrUserObj.FirmNumber + "'";
                    QryList = QryList + " and  country = '" + vCountry + "'";
                    // LIKE '%' keeps every row whose icChargeCode is not null.
                    QryList += " and icChargeCode like '%'";
                    if (!AllRecords)
                    {
                        QryList += " and rownum <=200 ";
                    }
                    String[] vQryParamValue ={ QryList, " order by firmnumber" };
                    QryList = DBHelper.QueryCreator(vQryParamValue);
                }
                else
                {
                    if (SearchRecord)
                    {
                        QryList = QryList + " where firmnumber = '" + CurrUserObj.FirmNumber + "'";
                        QryList = QryList + " and  country = '" + vCountry + "'";
                        // Only the column is upper-cased, so the caller must pass the charge code
                        // in upper case for a match. Quotes are doubled, turning it's into it''s,
                        // and a null code becomes an empty string.
                        QryList += " and upper(icChargeCode) = '" + (lcChargeCode ?? string.Empty).Replace("'", "''") + "'";
                    }
                    else
                    {
                        QryList = QryList + " where firmnumber = '" + CurrUserObj.FirmNumber + "'";
                        QryList = QryList + " and  country = '" + vCountry + "'";
                        // The record number is compared without quotes, so for 15 the clause is
                        // icChargeCode = 15.
                        QryList += " and icChargeCode = " + vRecordnumber;
                    }
                }

                vDBCommand = vDatabase.GetSqlStringCommand(QryList);

                string lcOPtion = "Browse /F11    Select *";

                // The option type only changes the history text logged below, not the query that
                // is run.
                if (AllRecords && !string.IsNullOrWhiteSpace(lcOptionType))
                    lcOPtion += " And icPostingAccount like '" + lcOptionType + "' ";

                //Add History
                new dalLDClassLibrary(CurrUserObj).OptionHistory("tbbbap", lcOPtion, 1613, "+", "", "", 0, true);

                DBHelper.AddCursor(ref vDBCommand, "rpoRpCatList");
                DBHelper.AddCursor(ref vDBCommand, "RetCur");
                dSet = vDatabase.ExecuteDataSet(vDBCommand);
            }
            finally
            {
                if (vDBCommand != null) vDBCommand.Dispose();
            }
            return dSet;
        }

        /// <summary>
        /// Returns every tbbbap column the detail view uses for the firm and country. The rows are
        /// fetched by passing the query text to dalLDClassLibrary.LD_DataTable after a browse entry
        /// is logged.
        /// </summary>
        public DataTable GetPostingAccountDetail()
        {
            DataTable dTable = new DataTable();
            DbCommand dbCommand = null;
            string vCountry = CurrUserObj.Country == null ? "IN" : CurrUserObj.Country;
            string StrQry = string.Empty;

            try
            {
                StrQry = " Select icChargeCode,";
                StrQry += " icPostingAccount,";
                StrQry += " isNextReference,";
                StrQry += " iiNextNumber,";
                StrQry += " icBackUpChargeCode,";
                StrQry += " icAllowOverdrawn,";
                StrQry += " iiPartBCode,";
                StrQry += " firmnumber,";
                StrQry += " country,";
                StrQry += " DEP_CHARGECODE,";
                StrQry += " EXCESS_CHARGECODE,";
                StrQry += " EXCESS_BRANCH";
                StrQry += " from tbbbap";
                StrQry += " where firmnumber = '" + CurrUserObj.FirmNumber + "'";
                StrQry += " and  country = '" + vCountry + "'";

                dbCommand = vDatabase.GetSqlStringCommand(StrQry);

                string lcOption = "Browse /F11    Select *";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("tbbbap", lcOption, 1613, "+", "", "", 0, true);

                dTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(StrQry, true);
            }
            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }
            return dTable;

        }

        /// <summary>
        /// Logs the action, then calls spInsertPosAcctDtl for actions A, C or D. It returns
        /// Success, or Transaction Failed: followed by the exception text.
        /// </summary>
        public string GetPostAccountDtlUpdate(PostingAccountDetailSC vPostingAccountDetailSC, string UserAction)
        {
            string strReturn = null;
            DbCommand dBCommand = null;
            try
            {
                // History text example: charge code CH1, account AC9 and action C give
                // spInsertPosAcctDtl CH1,AC9Change /F2. Any action other than A or C is labelled
                // Delete /F5.
                string[] vQryParamValue = { "spInsertPosAcctDtl ", vPostingAccountDetailSC.icChargeCode, ",", vPostingAccountDetailSC.icPostingAccount, UserAction == "A" ? "New /F6" : UserAction == "C" ? "Change /F2" : "Delete /F5" };

                string StrQuery = string.Concat(vQryParamValue);

                new dalLDClassLibrary(CurrUserObj).OptionHistory("tbbbap", StrQuery, 1613, "+", "", "", 0, true);

                if (UserAction == "A" || UserAction == "C" || UserAction == "D")
                {
                    dBCommand = vDatabase.GetStoredProcCommand("spInsertPosAcctDtl");
                    vDatabase.AddInParameter(dBCommand, "iciFirmNumber", DbType.String, vPostingAccountDetailSC.icFirmnumber);
                    vDatabase.AddInParameter(dBCommand, "iciChargeCode", DbType.String, vPostingAccountDetailSC.icChargeCode);
                    vDatabase.AddInParameter(dBCommand, "iciPostingAccount", DbType.String, vPostingAccountDetailSC.icPostingAccount);
                    // The operation code sent to the procedure is the entity's inOptionselected;
                    // UserAction only decides whether the call is built.
                    vDatabase.AddInParameter(dBCommand, "inOptionselected", DbType.Int32, vPostingAccountDetailSC.inOptionselected);
                }
                int Update = vDatabase.ExecuteNonQuery(dBCommand);

                strReturn = "Success"; //Success Message.
                return strReturn;
            }
            catch (Exception ex)
            {
                strReturn = "Transaction Failed:" + ex.Message;
            }
            finally
            {
                if (dBCommand != null) dBCommand.Dispose();
            }

            return strReturn;
        }
    }
}
