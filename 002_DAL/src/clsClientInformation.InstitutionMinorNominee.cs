/*
 * Reads client records from Oracle views using the shared ldclasslibrary context, which supplies
 * the connection, firm number and financial year, and receives the data adapter and a status or
 * error message. The two fetch methods follow the same steps: they check that gcConn is open,
 * refuse to run in a 32-bit process on a 64-bit OS, bind named parameters, and fill a DataTable.
 * They then return the table with a record-count message, or return null with the reason in
 * gcErrormessage. Callers must open gcConn first and read gcErrormessage whenever null comes back.
 * getSetupParameter looks up a product code for the firm and year and falls back to "%".
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using System.Text;
using System.Text.RegularExpressions;

namespace DAL
{
    public partial class clsClientInformation
    {

        /// <summary>
        /// Returns the client information rows for the context's firm number, the given client code
        /// and the given branch code. It returns null on a closed connection, a wrong process
        /// bitness, an empty result or an exception.
        /// </summary>
        public DataTable getInstitutionParameter(string tcClientCode,string tcbranchcode, ldclasslibrary loldclasslibrary)
        {
            
            // The connection is never opened here. A closed connection yields null and a message,
            // and the connection is left as it is.
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection Closed";
                return null;
            }

            // The check runs only on a 64-bit OS. A 32-bit process there gets null and a closed
            // connection, so the caller must reopen gcConn before the next call. On a 32-bit OS
            // the check is skipped.
            if (Environment.Is64BitOperatingSystem == true)
            {
                if (Environment.Is64BitProcess == false)
                {
                    loldclasslibrary.gcErrormessage = "This Process Should be Allow in 64 bit.";

                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
            }
            string tcsql = string.Empty;
            StringBuilder sq = new StringBuilder();
            DataSet ds = new DataSet();
            DataTable ldtbl = new DataTable();
            int linestart = 0;
            try
            {
                sq.Append(" SELECT FIRMNUMBER,CLIENTCODE,CLIENTNAME, CLIENTGROUP,BRANCHCODE,PANNO,REGTYPE,CLSTYPE,COMPMAILID");
                sq.Append(", TAXSTATUS, STATUSCODE, STATUSDESC, KRA_STATUS_DESC, PANGIRNO,ADDR1, ADDR2, ADDR3, CITY");
                sq.Append(", PIN,STATE, COUNTRY, RESPERSON, RESADDR1, RESADDR2, RESADDR3, RESCITY, RESPIN, RESSTATE");
                sq.Append(", RESCOUNTRY, RESPHONE1, RESPHONE2, RESFAX1, RESFAX2, OFFPERSON, OFFADDR1, OFFADDR2");
                sq.Append(", OFFADDR3, OFFCITY, OFFPIN, OFFSTATE, OFFCOUNTRY, OFFPHONE1, OFFPHONE2, OFFFAX1, OFFFAX2");
                sq.Append(", EMAIL1, EMAIL2, INCOME, ISSSTAMP, BANKNAME");
                sq.Append(", BANKBRANCH, BANKACNO, BANKACTYPE, BANKMICR, BANKIFSC");
                sq.Append(", DPCODE1, DPACNO1, DPCODE2, DPACNO2, ACTIVE_INACTIVE_BOX");
                sq.Append(" , ACTIVE_INACTIVE_MODE, DECEASED, SINGAPORE_CLIENT, KARTA_NAME, GSTNO");
                sq.Append("  FROM ALDERIA_VIEW_CLIENT_INFORMATION ");
                sq.Append(" WHERE FIRMNUMBER = :FIRMNUMBER AND CLIENTCODE = :CLIENTCODE ");
                sq.Append(@" AND BRANCHCODE = :BRANCHCODE");
                OracleCommand locmd = new OracleCommand(sq.ToString(), loldclasslibrary.gcConn);
                // Without BindByName, ODP.NET binds parameters by position rather than by the
                // :NAME placeholders in the SQL text.
                locmd.BindByName = true;
                // Null arguments are sent as empty strings, never as DBNull.
                locmd.Parameters.Add("FIRMNUMBER", OracleDbType.Char).Value = loldclasslibrary.gcFirmnumber ?? string.Empty;
                locmd.Parameters.Add("CLIENTCODE", OracleDbType.Char).Value = tcClientCode ?? string.Empty;
                locmd.Parameters.Add("BRANCHCODE", OracleDbType.Char).Value = tcbranchcode ?? string.Empty;
                // The adapter is stored on the shared context and replaces whatever adapter a
                // previous call left there.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(locmd);
                int noofrecords = loldclasslibrary.moDataadapter.Fill(ldtbl);
                ds.Tables.Add(ldtbl);
                // An empty result closes the connection and returns null, just as a failure does.
                // The message text is the only way for a caller to tell "no rows" apart from an
                // error.
                if (ldtbl.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "No Data is Export...";

                    return null;
                }

                // On success the message is replaced with the row count. For example, one matching
                // row gives "Total Records : 1".
                loldclasslibrary.gcErrormessage = "Total Records : " + ldtbl.Rows.Count.ToString();
                return ldtbl;
            }
            catch (Exception ex)
            {
                linestart = 0;
                // This looks for the first occurrence of "line" in the stack trace and converts
                // the text that starts six characters after it. linestart stays 0 when the trace
                // has no "line" or when the first match is at position 0.
                if ((Regex.IsMatch(ex.StackTrace, "line")) == true)
                {
                    if (Regex.Match(ex.StackTrace, "line").Index > 0)
                    {
                        linestart = Convert.ToInt32(ex.StackTrace.Substring((ex.StackTrace.IndexOf("line", 0) + 6)));
                    }
                }
                loldclasslibrary.gcErrormessage = "Error : " + ex.Message + Environment.NewLine + "Module is :" + System.Reflection.MethodBase.GetCurrentMethod().Name + " at Line" + linestart;
                // The log entry gets the method name, the raw stack trace, the composed message,
                // the firm, the user, and the SQL built so far. The SQL may be partial if the
                // failure happened while it was being built.
                loldclasslibrary.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage,
                    loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, sq.ToString());
                return null;
            }
        }

        /// <summary>
        /// Returns the holder and nominee detail rows whose CLIENT_INTERNAL_KEY equals
        /// cInternalCode, within the context's firm number. The null and message rules are the same
        /// as in getInstitutionParameter.
        /// </summary>
        public DataTable getminornomineedetail(string tcClientCode, string tcbranchcode, string cInternalCode, ldclasslibrary loldclasslibrary)
        {
            
            // Same precondition as the method above: gcConn must already be open, and a closed
            // connection is reported but not changed.
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection Closed";
                return null;
            }

            // A 32-bit process on a 64-bit OS closes the connection and returns null, so the
            // caller must reopen it.
            if (Environment.Is64BitOperatingSystem == true)
            {
                if (Environment.Is64BitProcess == false)
                {
                    loldclasslibrary.gcErrormessage = "This Process Should be Allow in 64 bit.";

                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
            }
            string tcsql = string.Empty;
            StringBuilder sq = new StringBuilder();
            DataSet ds = new DataSet();
            DataTable ldtbl = new DataTable();
            int linestart = 0;
            try
            {
                sq.Append(" SELECT FIRMNUMBER,MODULE_KEY,CLIENT_INTERNAL_KEY,RECORD_SERIAL_NO,NAME");
                sq.Append(",HOLDING_NATURE_INDICATOR,HOLDER_STATUS_INDICATOR,HOLDING_MODE_INDICATOR");
                sq.Append(",PAN_NUMBER,FATHER_HUSBAND_TITLE,FATHER_SPOUSE_FIRST_NAME,FATHER_SPOUSE_MIDDLE_NAME");
                sq.Append(",FATHER_SPOUSE_LAST_NAME,RELATIONSHIP_CODE,RELATIONSHIP_DESCRIPTION,GGG_FIRST_NAME");
                sq.Append(",GGG_MIDDLE_NAME,GGG_SURNAME,DATE_OF_BIRTH,UIDNO,RESIDENT_INDICATOR,CITIZEN_INDICATOR");
                sq.Append(",STATUS_INDICATOR,COMMUNICATION_ADDRESS_INDICATOR,ELECTR_COMM_ADDR_INDICATOR");
                sq.Append(",ELECTRONIC_COMM_ADD_CODE,MOBILE_E_MAIL_ID,PHYSICAL_ADDR_INDICATOR,THIRD_PARTY_INDICATOR");
                sq.Append(",ADDITIONAL_ITEM,INCOME,CITY_OF_BIRTH,COUNTRY_OF_BIRTH,GENDER_CODE,EDUCATION_LEVEL_CODE");
                sq.Append(",OCCUPATION_CODE,NATIONALITY,POLITICAL_CONNECT,WEALTH_SOURCE,ANNUAL_INCOME_CODE");
                sq.Append(",NET_WORTH_MARKET_VALUE,NET_WORTH_VALUE_DATE,ADDRESS_LINE_1,ADDRESS_LINE_2,ADDRESS_LINE_3");
                sq.Append(",CITY,STATE_CODE,STATE_DESCRIPTION,COUNTRY_CODE,COUNTRY_DESCRIPTION,PIN_CODE,ADDRESS_TYPE");
                sq.Append(",UAN_NUMBER,KYC_CODE,KYC_DESCRIPTION,IPV_FLAG,IPV_DATE,VERIFIED_BY,VERIFICATION_STATUS");
                sq.Append(",COMPANY_NAME,ACTIVE_INACTIVE_STATUS,REASON_FOR_UPDATING,COMM_INDICATOR,DEMAT_MASTER1_CODE");
                sq.Append(",BANK_TITLE,BANK_ACCOUNT_CODE,BANK_DESCRIPTION,NATURE_OF_BUSINESS_CODE,NATURE_OF_BUSINESS_DESC,BRANCH_NAME,CITY_NAME");
                sq.Append(",POST_OFFICE_INDICATOR,BANK_ACCOUNT_SEQUENCE,BANK_CODE,BRANCH_CODE,OCCUPATION_DESCRIPTION");
                sq.Append(" FROM ALDERIA_TRNH_VIEW");
                sq.Append(" WHERE FIRMNUMBER = :FIRMNUMBER   AND CLIENT_INTERNAL_KEY = :CLIENT_INTERNAL_KEY ");

                OracleCommand locmd = new OracleCommand(sq.ToString(), loldclasslibrary.gcConn);
                locmd.BindByName = true;
                locmd.Parameters.Add("FIRMNUMBER", OracleDbType.Char).Value = loldclasslibrary.gcFirmnumber ?? string.Empty;
                // A null internal key is bound as an empty string, so the query still runs instead
                // of failing on the bind.
                locmd.Parameters.Add("CLIENT_INTERNAL_KEY", OracleDbType.Char).Value = cInternalCode ?? string.Empty;
                loldclasslibrary.moDataadapter = new OracleDataAdapter(locmd);
                loldclasslibrary.moDataadapter.Fill(ldtbl);
                ds.Tables.Add(ldtbl);
                // No rows for the key closes the connection and sets "No Data is Export...", so a
                // later call on the same context first needs gcConn reopened.
                if (ldtbl.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "No Data is Export...";
                    return null;
                }
                // The count message overwrites any earlier message, so gcErrormessage reflects
                // only the most recent call.
                loldclasslibrary.gcErrormessage = "Total Records : " + ldtbl.Rows.Count.ToString();
                return ldtbl;
            }
            catch (Exception ex)
            {
                linestart = 0;
                if ((Regex.IsMatch(ex.StackTrace, "line")) == true)
                {
                    if (Regex.Match(ex.StackTrace, "line").Index > 0)
                    {
                        linestart = Convert.ToInt32(ex.StackTrace.Substring((ex.StackTrace.IndexOf("line", 0) + 6)));
                    }
                }
                loldclasslibrary.gcErrormessage = "Error : " + ex.Message + Environment.NewLine + "Module is :" + System.Reflection.MethodBase.GetCurrentMethod().Name + " at Line" + linestart;
                loldclasslibrary.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage,
                    loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, sq.ToString());
                return null;
            }
        }

        /// <summary>
        /// Reads PRODUCTCODE from FIRMSETUP_EXTERNAL for the context's firm number and financial
        /// year. The value comes back both as the return value and through ProductCode. There is no
        /// connection check and no try/catch, so a closed connection or a query error throws to the
        /// caller and gcErrormessage is not set.
        /// </summary>
        public string getSetupParameter(ldclasslibrary loldclasslibrary,out string ProductCode)
        {
            string strsql = string.Empty;
            DataTable ldtbl = new DataTable();
            // The out parameter is assigned before the query runs, so it already holds a value if
            // Fill throws.
            ProductCode = string.Empty;
            strsql = "SELECT PRODUCTCODE FROM FIRMSETUP_EXTERNAL WHERE FIRMNUMBER = :FIRMNUMBER AND "
                + "FINANCIALYEAR= :FINANCIALYEAR";

            OracleCommand locmd = new OracleCommand(strsql, loldclasslibrary.gcConn);
            locmd.BindByName = true;
            locmd.Parameters.Add("FIRMNUMBER", OracleDbType.Char).Value = loldclasslibrary.gcFirmnumber ?? string.Empty;
            locmd.Parameters.Add("FINANCIALYEAR", OracleDbType.Char).Value = loldclasslibrary.gcFinancialyear ?? string.Empty;
            // This also replaces the adapter stored on the shared context, as the fetch methods
            // do.
            loldclasslibrary.moDataadapter = new OracleDataAdapter(locmd);
            int rec = loldclasslibrary.moDataadapter.Fill(ldtbl);
            // Only the first column of the first row is used, so with several matching rows the
            // first one returned wins. With no setup row for the firm and year, both the out
            // parameter and the return value are "%".
            if (ldtbl.Rows.Count > 0)
                ProductCode = ldtbl.Rows[0][0].ToString();
            else
                ProductCode = "%";
            return ProductCode;
        }
    }
}
