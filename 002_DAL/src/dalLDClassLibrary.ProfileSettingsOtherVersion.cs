/*
 * Methods of dalLDClassLibrary that soft-delete a report layout, read periodicities, client net
 * rates, a firm's logo location, firm master data and default banks, and read or create the
 * current user's profile-setting row. The read methods mostly build SQL text, run it through
 * m_DALInitconnection.Ld_Datatable, then read m_DALInitconnection.gcErrormessage and throw an
 * Exception when ErrorHelper.HasError reports one, so query failures surface through that shared
 * field. Firm number, user name and financial year come from m_CurrUserObj. Every method except
 * DeleteLayout and the two static helpers passes m_DALInitconnection to DBConnection.Kill in a
 * finally block, so getProfileSettingDetails calls DBConnection.Initconnection before reading
 * again. Text values are quoted with EscapeSqlText, and numeric strings are normalized with
 * NumericSqlLiteral before they go into SQL.
 */
using LDLib;
using Model;
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using System.Linq;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalLDClassLibrary
    {
        /// <summary>
        /// Soft-deletes a layout by setting lsta to 'D' on the matching myreport rows, along with
        /// the current user name in noperatorcode and sysdate in dmodifiedon, instead of removing
        /// them. It returns a success message when at least one row changed and an error message
        /// otherwise. Database failures reach the caller as a plain Exception carrying only the
        /// original message.
        /// </summary>
        public string DeleteLayout(Model.LayoutSC layout)
        {
            string deleteLayout = "";
            try
            {
                string lcSQLStr = "";
                // Each placeholder is compared with '=', so a null property bound as DBNull.Value
                // matches no row, and the method returns the error message instead of throwing.
                lcSQLStr = lcSQLStr + ("update myreport set lsta ='D',noperatorcode=");
                lcSQLStr = lcSQLStr + (":noperatorcode");
                lcSQLStr = lcSQLStr + (",dmodifiedon=sysdate where nreportcode =");
                lcSQLStr = lcSQLStr + (":nreportcode");
                lcSQLStr = lcSQLStr + (" and clayoutname=");
                lcSQLStr = lcSQLStr + (":clayoutname");
                lcSQLStr = lcSQLStr + (" and csoftwaretype=");
                lcSQLStr = lcSQLStr + (":csoftwaretype");
                lcSQLStr = lcSQLStr + (" ");

                OracleCommand Command = null;
                Command = new OracleCommand(lcSQLStr, m_DALInitconnection.gcConn);
                // With BindByName set, parameters are matched to placeholders by name, so the Add
                // calls need not follow the placeholder order in the SQL; ODP.NET binds by
                // position otherwise.
                Command.BindByName = true;
                Command.Parameters.Add("noperatorcode", (object)m_CurrUserObj.UserName ?? DBNull.Value);
                Command.Parameters.Add("nreportcode", (object)layout.NReportCode ?? DBNull.Value);
                Command.Parameters.Add("clayoutname", (object)layout.LayoutName ?? DBNull.Value);
                Command.Parameters.Add("csoftwaretype", (object)layout.cSoftwaretype ?? DBNull.Value);
                int result = Command.ExecuteNonQuery();
                // ExecuteNonQuery returns the number of updated rows, so several matching rows
                // still count as one success.
                if (result > 0)
                {
                    deleteLayout = "Layout " + layout.LayoutName + " Deleted Sucessfully";
                }
                else
                {
                    deleteLayout = "Error in Deleting Layout";
                }
                return deleteLayout;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// Returns the frequency code and frequency name rows for the given eltalioSoftware value,
        /// ordered by name.
        /// </summary>
        public System.Data.DataTable GetPeriodicity(int eltalioSoftware)
        {
            try
            {
                // eltalioSoftware is an int, so concatenating it can only add digits and a minus sign
                // to the SQL.
                string sqlSelect = "select Ctclfrequency,cFrequencyName from periodicity where eltalioSoftware=" + eltalioSoftware + " order by cfrequencyname";

                // Failures from Ld_Datatable are detected through gcErrormessage, which is copied
                // into the shared lcErrormessage field before it is tested.
                DataTable mdtrep = m_DALInitconnection.Ld_Datatable(sqlSelect);

                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }
                return mdtrep;

            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);

            }
        }


        /// <summary>
        /// Calls the table function fn_getclientnetrate with fifteen positional arguments and
        /// returns its rows. The first two are the current user's firm number and financial year,
        /// and the method's parameters follow in their declared order. Text arguments are quoted
        /// and escaped, while the product code, market rate, strike price and quantity are written
        /// as bare numbers.
        /// </summary>
        public DataTable GetClientNetRate(string icexchcode, string icexchangeoperation, string icbooktypecode, int inproductcode, string icclientcode, string icinternalclientcode, string icscripcode, DateTime idtransactiondate, string icbuyselltype, double inmarketrate, double instrikeprice, string icinstrumenttype, double inquantity)
        {
            DataTable mdtrep = null;

            try
            {
                mdtrep = new DataTable();
                string sqlSelect;
                // Arguments are positional, so inserting or moving one here shifts every later
                // argument the function receives.
                sqlSelect = "select * from table(fn_getclientnetrate('" +  m_CurrUserObj.FirmNumber + "'";
                sqlSelect = sqlSelect + ",'" + m_CurrUserObj.FinancialYear + "'";
                sqlSelect = sqlSelect + ",'" + EscapeSqlText(icexchcode) + "'" + ",'" + EscapeSqlText(icexchangeoperation) + "'";
                sqlSelect = sqlSelect + ",'" + EscapeSqlText(icbooktypecode) + "'" + "," + inproductcode;
                sqlSelect = sqlSelect + ",'" + EscapeSqlText(icclientcode) + "'";
                sqlSelect = sqlSelect + ",'" + EscapeSqlText(icinternalclientcode) + "'" + ",'" + EscapeSqlText(icscripcode) + "'";
                // The date is sent as a quoted dd-MMM-yyyy string (two-digit day, three-letter
                // month, four-digit year) for the database to convert.
                sqlSelect = sqlSelect + ",'" + idtransactiondate.ToString("dd-MMM-yyyy") + "'";
                sqlSelect = sqlSelect + ",'" + EscapeSqlText(icbuyselltype) + "'" + "," + inmarketrate + "," + instrikeprice;
                sqlSelect = sqlSelect + ",'" + EscapeSqlText(icinstrumenttype) + "'";
                sqlSelect = sqlSelect + "," + inquantity + "))";
                mdtrep = m_DALInitconnection.Ld_Datatable(sqlSelect);

                lcErrormessage = m_DALInitconnection.gcErrormessage;
                // This overload writes the message back into lcErrormessage through its out
                // argument, and that value is the one thrown.
                if (ErrorHelper.HasError(lcErrormessage, out lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }
                return mdtrep;

            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);

            }

        }

        /// <summary>
        /// Returns the COMPANYLOGOLOCATION rows for a firm, or null instead of an empty table when
        /// the firm has no row, so callers must check for null. lcFirmNumber goes through
        /// NumericSqlLiteral first, so a non-numeric value throws ArgumentException before any
        /// query runs, and the finally block still reaches Kill.
        /// </summary>
        public DataTable GetCompanyLogo(string lcFirmNumber, string lcFinancialYear)
        {

            try
            {
                string strSQL = "select Companylogolocation from ALDERIA_PROFILE.FIRMCREATIONMASTER where FIRMNUMBER = " + NumericSqlLiteral(lcFirmNumber);
                string sqlConnection = DBConnection.Initconnection(m_CurrUserObj, m_DALInitconnection, "");
                // The query runs through a separate dalLDClassLibrary instance created for the
                // same m_CurrUserObj, using its LD_DataTable overload with true as the second
                // argument.
                DataTable dtRet = new DAL.dalLDClassLibrary(m_CurrUserObj).LD_DataTable(strSQL, true);

                lcErrormessage = m_DALInitconnection.gcErrormessage;

                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);

                }

                if (dtRet != null && dtRet.Rows.Count > 0)

                    return dtRet;
                else
                    return null;
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);

            }
        }

        /// <summary>
        /// Returns the current user's profile settings and first creates a default setting row when
        /// none exists. It reads once and inserts only if that read returned no rows. When exactly
        /// one row was inserted, it reinitializes the connection and reads again. If the insert
        /// reports any other count, the empty table from the first read is returned.
        /// </summary>
        public DataTable getProfileSettingDetails()
        {
            DataTable dt = new DataTable();
            int Insrtcnt = 0;

            try
            {
                dt = getProfileSettingData();

                if (dt.Rows.Count <=0)
                {
                    Insrtcnt = InsertProfileSettingDetails();
                    if (Insrtcnt == 1)
                    {
                        // The first read and InsertProfileSettingDetails both ended by passing
                        // m_DALInitconnection to DBConnection.Kill, so Initconnection is called on
                        // it before the second read.
                        string sqlConnection = DBConnection.Initconnection(m_CurrUserObj, m_DALInitconnection, "");
                        dt = getProfileSettingData();
                    }                   

                }
                                
                return dt;
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }

        /// <summary>
        /// Joins the firm's FIRMCREATIONMASTER row with the current user's USERPROFILESETTING row.
        /// Because the WHERE clause tests U.USERNAME, the result is empty whenever the user has no
        /// setting row, even if the firm exists, and getProfileSettingDetails relies on that empty
        /// result to trigger the insert. nvl supplies 0 for a null DEFAULTVALUE or LTRIALACC.
        /// </summary>
        private DataTable getProfileSettingData()
        {
            DataTable dtProfile = new DataTable();
            string strSqlPrfl = string.Empty;
            try
            {
                strSqlPrfl = "       SELECT F.CLOGNAME,                                                                      ";
                strSqlPrfl = strSqlPrfl + "          F.CURL,                                                                     ";
                strSqlPrfl = strSqlPrfl + "          F.SLOGONAME,                                                                ";
                strSqlPrfl = strSqlPrfl + "          F.SURL,                                                                     ";
                strSqlPrfl = strSqlPrfl + "          nvl(U.USERNAME,'') USERNAME,                                                                   ";
                strSqlPrfl = strSqlPrfl + "          nvl(U.PASSWORD,'') PASSWORD,                                                                   ";
                strSqlPrfl = strSqlPrfl + "          nvl(U.DEFAULTVALUE,0) DEFAULTVALUE,                                                                ";
                strSqlPrfl = strSqlPrfl + "          nvl(U.LTRIALACC,0) LTRIALACC                                                                 ";
                strSqlPrfl = strSqlPrfl + "              FROM ALDERIA_PROFILE.FIRMCREATIONMASTER F                                                ";
                strSqlPrfl = strSqlPrfl + "              LEFT OUTER JOIN ALDERIA_PROFILE.USERPROFILESETTING U                                 ";
                strSqlPrfl = strSqlPrfl + "              ON F.FIRMNUMBER=U.FIRMNUMBER                                                ";
                // The firm number is appended without quotes as a number, while the user name is
                // quoted and has its apostrophes doubled by EscapeSqlText.
                strSqlPrfl = strSqlPrfl + "    WHERE F.FIRMNUMBER = " + m_CurrUserObj.FirmNumber + " AND U.USERNAME='" + EscapeSqlText(m_CurrUserObj.UserName) + "'";
                dtProfile = m_DALInitconnection.Ld_Datatable(strSqlPrfl);

                string profileError = m_DALInitconnection.gcErrormessage;

                if (ErrorHelper.HasError(profileError))
                {
                    throw new Exception(profileError);

                }
                return dtProfile;
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);              
            }
        }

        /// <summary>
        /// Inserts one default USERPROFILESETTING row for the current firm and user and returns the
        /// affected-row count from Database.ExecuteNonQuery, which getProfileSettingDetails
        /// compares with 1. The statement runs through the Enterprise Library Database obtained
        /// from DBHelper.GetDatabase, not through m_DALInitconnection.
        /// </summary>
        public int InsertProfileSettingDetails()
        {
            string lcSQLStr = string.Empty;
            int result = 0;
            DbCommand command = null;

            try
            {

                lcSQLStr = lcSQLStr + @"INSERT INTO ALDERIA_PROFILE.USERPROFILESETTING 
                                                          (FIRMNUMBER, 
                                                          USERNAME, 
                                                          NREPORTCODE, 
                                                          EXCHANGECODE, 
                                                          SCHEMENO, 
                                                          DEFAULTVALUE, 
                                                          NODESC, 
                                                          TITLE, 
                                                          COMPANYTITLE, 
                                                          GLOGO, 
                                                          PASSWORD,
                                                          LTRIALACC,
                                                          LSEARCH,
                                                          LVOUCHER,
                                                          LPOURPOSE,
                                                          LCMODE,
                                                          CEXCHIDS,
                                                          CUSERCD,
                                                          DAADHAAR_VALIDITY_DATE,
                                                          DE_KYC_VALIDITY_DATE,
                                                          DPORVALIDATIONDATE) 
                                                          VALUES(";

                // Values are positional and must stay aligned with the 21-column list above: firm
                // number, then user name, then fixed defaults. For example, the 'X' below goes to
                // COMPANYTITLE, and the two 1s go to LTRIALACC and LSEARCH. A column added to the
                // list needs a value at the same position.
                lcSQLStr = lcSQLStr + m_CurrUserObj.FirmNumber + ",";
                lcSQLStr = lcSQLStr + "'" + EscapeSqlText(m_CurrUserObj.UserName) + "',";

                // Fills NREPORTCODE and EXCHANGECODE; the four zeros that follow go to SCHEMENO,
                // DEFAULTVALUE, NODESC and TITLE.
                lcSQLStr = lcSQLStr + "'','',";
                lcSQLStr = lcSQLStr + "0,";
                lcSQLStr = lcSQLStr + "0,";
                lcSQLStr = lcSQLStr + "0,";
                lcSQLStr = lcSQLStr + "0,";
                lcSQLStr = lcSQLStr + "'X',";
                lcSQLStr = lcSQLStr + "'',";
                lcSQLStr = lcSQLStr + "'',";
                lcSQLStr = lcSQLStr + "1,";
                lcSQLStr = lcSQLStr + "1,";
                // These three empty literals fill LVOUCHER, LPOURPOSE and LCMODE, and the pair on
                // the next line fills CEXCHIDS and CUSERCD.
                lcSQLStr = lcSQLStr + "'',";
                lcSQLStr = lcSQLStr + "'',";
                lcSQLStr = lcSQLStr + "'',";
                lcSQLStr = lcSQLStr + "'','',";
                // DAADHAAR_VALIDITY_DATE, DE_KYC_VALIDITY_DATE and DPORVALIDATIONDATE all receive
                // the same fixed literal, converted by to_date without a format mask, so the
                // session's date format governs how it is read.
                lcSQLStr = lcSQLStr + "to_date('31-jan-2021'),";
                lcSQLStr = lcSQLStr + "to_date('31-jan-2021'),";
                lcSQLStr = lcSQLStr + "to_date('31-jan-2021')";
                lcSQLStr = lcSQLStr + " " + ")";

                currentDatabase = DBHelper.GetDatabase(m_CurrUserObj);
                command = currentDatabase.GetSqlStringCommand(lcSQLStr);
                DBHelper.AddCursor(ref command, "CUR_OUT");

                result = currentDatabase.ExecuteNonQuery(command);

                string insertError = m_DALInitconnection.gcErrormessage;

                if (ErrorHelper.HasError(insertError))
                    throw new Exception(insertError);

                return result;
            }
            finally
            {
                // The command is disposed in finally, so it is released even when ExecuteNonQuery
                // or the error check throws.
                DBConnection.Kill(m_DALInitconnection);

                if (command != null)
                    command.Dispose();
            }
        }

        /// <summary>
        /// Reads the listed FIRMCREATIONMASTER columns for the current user's firm number, which is
        /// appended to the WHERE clause without quotes.
        /// </summary>
        public DataTable getFirmCreationMaster()
        {
            DataTable dt = null;
            try
            {
                string strSqlStmt = string.Empty;

                strSqlStmt = strSqlStmt + @"SELECT FIRMNUMBER, 
                                                         FINANCIALYEAR, 
                                                          FIRMNO, 
                                                          FIRMTITLE, 
                                                          LIVE_FILE, 
                                                          DBPATH, 
                                                          UPLOADPATH, 
                                                          NPREFIXCPCODE, 
                                                          NPREFIXINTCODE, 
                                                          NPREFIXGENCODE1, 
                                                          NPREFIXGENCODE2, 
                                                          NPREFIXGENCODE3, 
                                                          NPREFIXGENERICCODE, 
                                                          NPREFIXACCOUNTCODE, 
                                                          SINGLECONFIG, 
                                                          YEARMONTH, 
                                                          SADD1, 
                                                          SADD2, 
                                                          SADD3, 
                                                          SCITY, 
                                                          SSTATE, 
                                                          SCOUNTRY, 
                                                          SPINCODE, 
                                                          SPANMINUCPANNO, 
                                                          SPANMINUPANNO, 
                                                          STELEPHONENO, 
                                                          SFAXNO, 
                                                          SEMAIL, 
                                                          STIN, 
                                                          SOURCEPATH, 
                                                          USERDEFINEDCODELENGTH, 
                                                          SEBIREGISTERATIONNUMBER, 
                                                          DEBIREGISTERATIONDATE, 
                                                          CPANMINUTAXTYPE, 
                                                          SSERVICETAXNUMBER, 
                                                          DSTARTYEAR, 
                                                          DENDYEAR, 
                                                          SBRANCHMODE, 
                                                          STDSCODE, 
                                                          SPHONENO, 
                                                          LSTA, 
                                                          CMID, 
                                                          NMID, 
                                                          CSTAMPFILENAME, 
                                                          CSIGNFILENAME, 
                                                          COMPANYTITLE, 
                                                          COMPANYLOGOLOCATION 
                                       FROM ALDERIA_PROFILE.FIRMCREATIONMASTER F where firmnumber=" + m_CurrUserObj.FirmNumber + "";

                dt = m_DALInitconnection.Ld_Datatable(strSqlStmt);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage)) throw new Exception(lcErrormessage);

                return dt;
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);              
            }
        }

        /// <summary>
        /// Builds the list of banks a default bank can be chosen from. It is the union of bank
        /// accounts in vis2.accountmaster and bank entities in the entity table of
        /// LDConstants.Schemaname.BLRCommon, each combined with the current firm's
        /// FIRMCREATIONMASTER settings. DefaultSeries selects which column becomes the display
        /// label DEFAULTLABEL.
        /// </summary>
        public DataTable getDefaultBank(string DefaultSeries)
        {
            DataTable dt = null;
            string strSQL = string.Empty;

            try
            {
                // DefaultSeries is turned into a plain number so it can be compared in the CASE
                // expressions below; a non-numeric value throws ArgumentException before any SQL
                // runs.
                string defaultSeries = NumericSqlLiteral(DefaultSeries);
                strSQL = strSQL + @" select DEFAULTLABEL,CBANKCODE,DCLOSINGBALANCEON,IDEFAULTSL,INDIANRUPEES,PAGECONFIGURATION,PAYCODING,CDEFAULTBANKCODE,LDACCODING,LSAMEPAGE from ( ";
                strSQL = strSQL + @"     SELECT DISTINCT CDEFAULTBANKCODE DEFAULTLABEL,";
                strSQL = strSQL + @"          IARCODE CBANKCODE,";
                strSQL = strSQL + @"          DCLOSINGBALANCEON,";
                strSQL = strSQL + @"          IDEFAULTSL,";
                strSQL = strSQL + @"          INDIANRUPEES,";
                strSQL = strSQL + @"          NVL(PAGECONFIGURATION,0) PAGECONFIGURATION,                                                 ";
                strSQL = strSQL + @"          NVL(PAYCODING,' ') PAYCODING,                                                 ";
                strSQL = strSQL + @"          CDEFAULTBANKCODE,";
                strSQL = strSQL + @"          NVL(LDACCODING,0) LDACCODING,NVL(LSAMEPAGE,0) LSAMEPAGE      ";
                // The comma join has no join condition, so each bank row is paired with the firm
                // row selected by FIRMNUMBER, and that firm's settings columns repeat on every
                // bank row.
                strSQL = strSQL + @"     FROM ALDERIA_PROFILE.FIRMCREATIONMASTER,";
                strSQL = strSQL + @"          (SELECT iarcode, ";
                strSQL = strSQL + @"                  cCode, ";
                strSQL = strSQL + @"                  cName, ";
                // DefaultSeries picks the label column: 4 gives cName, 5 gives cCode, 6 gives
                // SearchName, 7 gives SearchCode and any other value gives ''. For example,
                // DefaultSeries "5" makes DEFAULTLABEL the account code.
                strSQL = strSQL + @"                       Case When " + defaultSeries + "=4 Then cName ";
                strSQL = strSQL + @"                            When " + defaultSeries + "=5 Then cCode ";
                strSQL = strSQL + @"                            When " + defaultSeries + "=6 Then SearchName ";
                strSQL = strSQL + @"                            When " + defaultSeries + "=7 Then SearchCode  else '' End as CDEFAULTBANKCODE ";
                strSQL = strSQL + @"             FROM vis2.accountmaster";
                // The flag column name is the prefix l followed by
                // LDConstants.EntityMode.BankMaster; the entity branch below uses the prefix c
                // instead. Rows whose lSta is 'D' are excluded from both branches.
                strSQL = strSQL + @"              where l" + LDConstants.EntityMode.BankMaster + @"=1 AND NVL(lSta,' ') <> 'D')";
                strSQL = strSQL + @"       WHERE FIRMNUMBER = " + m_CurrUserObj.FirmNumber + "";
                // UNION drops rows duplicated across the two sources. The second branch uses ccode
                // as both IARCODE and CBANKCODE and reports LSAMEPAGE as 0 for every row.
                strSQL = strSQL + @" union ";
                strSQL = strSQL + @"     SELECT DISTINCT CDEFAULTBANKCODE DEFAULTLABEL,";
                strSQL = strSQL + @"          CCODE CBANKCODE,";
                strSQL = strSQL + @"          DCLOSINGBALANCEON,";
                strSQL = strSQL + @"          IDEFAULTSL,";
                strSQL = strSQL + @"          INDIANRUPEES,                                                      ";
                strSQL = strSQL + @"          NVL(PAGECONFIGURATION,0) PAGECONFIGURATION,                        ";
                strSQL = strSQL + @"          NVL(PAYCODING,' ') PAYCODING,                                      ";
                strSQL = strSQL + @"          CDEFAULTBANKCODE,";
                strSQL = strSQL + @"          NVL(LDACCODING,0) LDACCODING,";
                strSQL = strSQL + @"          0 LSAMEPAGE ";
                strSQL = strSQL + @"     FROM ALDERIA_PROFILE.FIRMCREATIONMASTER,";
                strSQL = strSQL + @"          (SELECT ccode IARCODE, ";
                strSQL = strSQL + @"                  cCode, ";
                strSQL = strSQL + @"                  cName, ";
                strSQL = strSQL + @"                  Case When " + defaultSeries + "=4 Then cName ";
                strSQL = strSQL + @"                       When " + defaultSeries + "=5 Then cCode ";
                strSQL = strSQL + @"                       When " + defaultSeries + "=6 Then SearchName ";
                strSQL = strSQL + @"                       When " + defaultSeries + "=7 Then SearchCode  else '' End as CDEFAULTBANKCODE ";
                strSQL = strSQL + @"             FROM " + LDConstants.Schemaname.BLRCommon + ".entity";
                strSQL = strSQL + @"              where c" + LDConstants.EntityMode.BankMaster + @"=1 AND NVL(lSta,' ') <> 'D')";
                strSQL = strSQL + @"       WHERE FIRMNUMBER = " + m_CurrUserObj.FirmNumber + "";
                strSQL = strSQL + @"       order by DEFAULTLABEL)";

                dt = m_DALInitconnection.Ld_Datatable(strSQL);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                return dt;
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);                
            }
        }

        /// <summary>
        /// Delegates to getStockexchangecode on a new Ldcommon.ldclasslibrary instance and returns
        /// its result unchanged. The finally block still passes m_DALInitconnection to Kill,
        /// although this method runs no query on it.
        /// </summary>
        public string getstockexhcangecode(string OperationTye)
        {
            string stockexhcangecode = string.Empty;
            try
            {
                Ldcommon.ldclasslibrary lcLibrary = new Ldcommon.ldclasslibrary();
                stockexhcangecode = lcLibrary.getStockexchangecode(OperationTye);
                return stockexhcangecode;
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }

        /// <summary>
        /// Doubles each apostrophe so the value can sit inside a single-quoted SQL literal; for
        /// example, it's becomes it''s. A null input returns null, and C# concatenation turns null
        /// into nothing, so callers end up writing an empty '' literal.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Parses the text as an invariant-culture decimal and returns its invariant string form,
        /// so the result contains only digits, an optional minus sign and a decimal point.
        /// </summary>
        private static string NumericSqlLiteral(string value)
        {
            decimal number;
            // NumberStyles.Number without AllowThousands accepts surrounding white space, a
            // leading or trailing sign and a decimal point, but rejects group separators and
            // exponents. For example, " 42 " becomes "42", "-3.50" stays "-3.50" because decimal
            // keeps trailing zeros, and "1,000" or "1e3" is rejected.
            NumberStyles styles = NumberStyles.Number & ~NumberStyles.AllowThousands;
            if (value == null || !decimal.TryParse(value, styles, CultureInfo.InvariantCulture, out number))
            {
                // Null, empty or non-numeric text throws ArgumentException with the rejected value
                // in its message.
                throw new ArgumentException("Value is not a number: " + value);
            }
            return number.ToString(CultureInfo.InvariantCulture);
        }
    }
}
