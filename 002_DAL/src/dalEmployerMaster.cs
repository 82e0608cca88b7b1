/*
 * Builds employer-master queries and writes employer rows for the session user's firm and
 * four-character financial-year prefix. The constructor stores the user, gets the Database through
 * DBHelper and calls DBConnection.Initconnection with the class's helper instance. EmpQuiry
 * returns select text without executing it, and for options other than "EmployerMaster" it logs
 * the query to OptionHistory. ExProcEmpMast matches full-word actions ("INSERT", "UPDATE",
 * "DELETE"). For "EmployerMaster" it builds literal SQL, passing text values through SqlText; for
 * other options it logs the action and calls stored procedures. It returns "SUCCESS" or the
 * exception message.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using System.Data;
using System.Data.Common;
using System.Web;
using System.Security.Cryptography;
using System.Windows;

namespace DAL
{
   public  class dalEmployerMaster : DalDispose
    {
        /// <summary>
        /// Set in the constructor and fetched again for the current user at the start of each
        /// ExProcEmpMast call.
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Data.Database db;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser currObj;
        string exMsg;
        /// <summary>
        /// Helper instance passed to Initconnection during construction.
        /// </summary>
        Ldcommon.ldclasslibrary dalret = null;
        /// <summary>
        /// The user must be assigned before GetDatabase and Initconnection, because both read it
        /// through CurrUserObj.
        /// </summary>
        public dalEmployerMaster(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            dalret = new Ldcommon.ldclasslibrary();
            this.db = DBHelper.GetDatabase(this.CurrUserObj);
            string xErrmsg=DBConnection.Initconnection(this.CurrUserObj, this.dalret, "");
        }

        /// <summary>
        /// Private holder for the session user; FirmNumber and FinancialYear are read from it by
        /// every statement built below.
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get { return this.currObj; }
            set { this.currObj = value; }
        }

        /// <summary>
        /// Makes a value fit inside a single-quoted SQL literal by doubling each apostrophe, so
        /// O'Neil becomes O''Neil. Null becomes the empty string, so a missing field is written as
        /// '' rather than NULL.
        /// </summary>
        private static string SqlText(object value)
        {
            if (value == null)
                return "";
            return value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Returns SQL text for the caller to run. The two options differ in column list, filters
        /// and logging, and neither adds an ORDER BY.
        /// </summary>
        public string EmpQuiry(string tcoptname)
        {
            string strSql = "";
            if (tcoptname == "EmployerMaster")
            {
                strSql = @"Select icfirmnumber,icfinancialyear,icemployercode,icemployername,icemployeraddress1,";
                strSql += " icemployeraddress2,icemployeraddress3,icemployercity,inemployerpincode,icemployercountry, ";
                strSql += " icemployerstate,icemployeremailid,con_add_1,con_add_2,con_add_3,con_pincode,ictelephone1,";
                strSql += " ictelephone2,icmobileno,icfaxnumber,icemailadd,icemailaddcc,icemailaddbcc,insalary,instatus,";
                strSql += " insenttempcount,increatedby,icdateofjoining,icdateofresignation,icsitename,inscheduletimesetting,";
                strSql += " inupdatestatus,drupdatedon,cremark,cpannumber,ctradeapproval from Employer_Master";
                // The year prefix is quoted here while the firm number is not. Substring(0, 4)
                // throws if FinancialYear is shorter than four characters.
                strSql += " where icfinancialyear = '" + CurrUserObj.FinancialYear.Substring(0, 4) + "' ";
                strSql += @" and icfirmnumber = " + CurrUserObj.FirmNumber;
            }
            else
            {
                // Any option other than the exact string "EmployerMaster" takes this branch and
                // selects every column.
                strSql = "Select * from Employer_Master where icfinancialyear = '" + CurrUserObj.FinancialYear.Substring(0, 4) + "' ";
                // like '%%' matches any non-null name. The other filters keep rows with
                // inscheduletimesetting 0 and drop the rows whose name is 'A10A17' or whose code
                // is '999999'.
                strSql += " and icemployername like '%%' and inscheduletimesetting = 0 and icemployername <> 'A10A17' ";
                strSql += " and icemployercode <> '999999' ";
                strSql += @" and icfirmnumber = " + CurrUserObj.FirmNumber;
                dalLDClassLibrary cm = new dalLDClassLibrary(CurrUserObj);
                // Records the query in OptionHistory under code 1896. The nine-argument overload
                // is used and its return value is ignored.
                cm.OptionHistory("Employer", "Employer Master Query", 1896, "", "", "", 0, true, 1);
            }
            return strSql;
        }
        /// <summary>
        /// Performs one employer write and returns "SUCCESS", or the exception message on failure.
        /// The option name selects inline SQL or a stored procedure, and the action must be an
        /// exact upper-case word.
        /// </summary>
        public string ExProcEmpMast(Model.EmployerParam vGetProcEmpParam, string UserAction)
        {
            string MsgRetVal = null;
            DataTable dtTable = new DataTable();
            string strQuery = string.Empty;
            this.db = DBHelper.GetDatabase(this.CurrUserObj);
            DbCommand dbCommand = null;            
            try
            {
                // The comparison is exact, so "Employer Master" with a space does not match and
                // goes to the stored-procedure path.
                if (vGetProcEmpParam.tcoptname == "EmployerMaster")
                {
                    // An action other than these three cases leaves dbCommand null when execution
                    // is reached.
                    switch (UserAction)
                    {
                        case "INSERT":
                        case "UPDATE":
                            {
                                // Insert and update are the same step: the begin ... end; block
                                // deletes the row keyed by firm, year and code, then inserts it
                                // again, so both statements go in one command. Columns missing
                                // from the insert list, such as city or pincode, are not carried
                                // over from the deleted row.
                                strQuery = "begin ";
                                strQuery = strQuery + @" delete from Employer_Master where icfirmnumber = " + CurrUserObj.FirmNumber + "";
                                strQuery = strQuery + " and icfinancialyear = '" + CurrUserObj.FinancialYear.Substring(0, 4) + "'";
                                strQuery = strQuery + " and icemployercode = '" + SqlText(vGetProcEmpParam.icemployercode) + "';";
                                strQuery = strQuery + "Insert into Employer_Master";
                                strQuery = strQuery + "(icfirmnumber,icfinancialyear,icemployercode,icemployername,icemployeraddress1,icemployeraddress2,";
                                strQuery = strQuery + " icemployeraddress3,icmobileno,insalary,";
                                strQuery = strQuery + " icemailadd,icemailaddcc,icemailaddbcc,instatus,";
                                strQuery = strQuery + " icdateofjoining,icdateofresignation,";
                                strQuery = strQuery + " cremark,cpannumber,ctradeapproval)";
                                strQuery = strQuery + " Values ("+ CurrUserObj.FirmNumber;
                                // The year prefix is written unquoted in the values list, although
                                // the delete above compares it as a quoted string.
                                strQuery = strQuery + @","+CurrUserObj.FinancialYear.Substring(0, 4)+",";
                                strQuery = strQuery + "'" + SqlText(vGetProcEmpParam.icemployercode) + "',";
                                strQuery = strQuery + "'" + SqlText(vGetProcEmpParam.icemployername) + "',";
                                strQuery = strQuery + "'" + SqlText(vGetProcEmpParam.icemployeraddress1) + "',";
                                strQuery = strQuery + "'" + SqlText(vGetProcEmpParam.icemployeraddress2) + "',";
                                strQuery = strQuery + "'" + SqlText(vGetProcEmpParam.icemployeraddress3) + "',";
                                strQuery = strQuery + "'" + SqlText(vGetProcEmpParam.icmobileno) + "',";
                                strQuery = strQuery + "'" + SqlText(vGetProcEmpParam.insalary) + "',";
                                strQuery = strQuery + "'" + SqlText(vGetProcEmpParam.icemailadd) + "',";
                                strQuery = strQuery + "'" + SqlText(vGetProcEmpParam.icemailaddcc) + "',";
                                strQuery = strQuery + "'" + SqlText(vGetProcEmpParam.icemailaddbcc) + "',";
                                strQuery = strQuery + "'" + SqlText(vGetProcEmpParam.instatus) + "',";
                                // Dates are written as dd/MMM/yyyy text passed to to_date. MMM is
                                // the abbreviated month name from the current culture.
                                strQuery = strQuery + "to_date('" + vGetProcEmpParam.icdateofjoining.ToString("dd/MMM/yyyy") + "'),";
                                strQuery = strQuery + "to_date('" + vGetProcEmpParam.icdateofresignation.ToString("dd/MMM/yyyy") + "'),";
                                strQuery = strQuery + "'" + SqlText(vGetProcEmpParam.CREMARK) + "',";
                                strQuery = strQuery + "'" + SqlText(vGetProcEmpParam.CPANNUMBER) + "',";
                                strQuery = strQuery + "'" + SqlText(vGetProcEmpParam.CTRADEAPPROVAL) + "');";
                                strQuery = strQuery + "end; ";
                                dbCommand = db.GetSqlStringCommand(strQuery);
                                break;
                            }
                        case "DELETE":
                            {
                                // Delete is a soft delete: INStatus is set to 0 and the row is
                                // kept. Year is not part of the key, so the status changes for
                                // that code in every financial year of the firm.
                                strQuery = "Update Employer_Master set INStatus = 0";
                                strQuery = strQuery + @" Where icfirmnumber = " + CurrUserObj.FirmNumber + " ";
                                strQuery = strQuery + " And icemployercode = '" + SqlText(vGetProcEmpParam.icemployercode) + "' ";
                                dbCommand = db.GetSqlStringCommand(strQuery);
                                break;
                            }
                    }
                }
                else
                {
                    dalLDClassLibrary cm = new dalLDClassLibrary(CurrUserObj);
                    // The log description combines the employer code and action, for example
                    // "EmployerMaster Proc:E001,INSERT". It is written before the action is
                    // matched.
                    string TableName = "EmployerMaster Proc:" + vGetProcEmpParam.icemployercode + "," + UserAction;
                    string strLogSqlUI = "EmployerMaster";
                    int nLogCode = 1896;
                    cm.OptionHistory(strLogSqlUI, TableName, nLogCode,"","","",0,true,1);

                    if (UserAction == "INSERT")
                    {
                        // Stored-procedure parameters take firm and year from the parameter object
                        // rather than the session user. Their names carry the @In_ prefix that the
                        // procedure expects.
                        dbCommand = db.GetStoredProcCommand("PRC_EMPCODE_INSERT");
                        db.AddInParameter(dbCommand, "@In_FirmNo", DbType.String, vGetProcEmpParam.icfirmnumber);
                        db.AddInParameter(dbCommand, "@In_FinYear", DbType.String, vGetProcEmpParam.icfinancialyear);
                        db.AddInParameter(dbCommand, "@In_EmployerCode", DbType.String, vGetProcEmpParam.icemployercode);
                        db.AddInParameter(dbCommand, "@In_EmployerName", DbType.String, vGetProcEmpParam.icemployername);
                        db.AddInParameter(dbCommand, "@In_EmployerAddr1", DbType.String, vGetProcEmpParam.icemployeraddress1);
                        db.AddInParameter(dbCommand, "@In_EmployerAddr2", DbType.String, vGetProcEmpParam.icemployeraddress2);
                        db.AddInParameter(dbCommand, "@In_EmployerAddr3", DbType.String, vGetProcEmpParam.icemployeraddress3);
                        db.AddInParameter(dbCommand, "@In_EmployerCity", DbType.String, vGetProcEmpParam.icemployercity);
                        // The pincode goes as Int64; every other value is sent as a string.
                        db.AddInParameter(dbCommand, "@In_EmployerPin", DbType.Int64, vGetProcEmpParam.inemployerpincode);
                        db.AddInParameter(dbCommand, "@In_EmployerCountry", DbType.String, vGetProcEmpParam.icemployercountry);
                        db.AddInParameter(dbCommand, "@In_EmployerState", DbType.String, vGetProcEmpParam.icemployerstate);
                        db.AddInParameter(dbCommand, "@In_Telephone1", DbType.String, vGetProcEmpParam.ictelephone1);
                        db.AddInParameter(dbCommand, "@In_MobileNo", DbType.String, vGetProcEmpParam.icmobileno);
                        db.AddInParameter(dbCommand, "@In_EmailAdd", DbType.String, vGetProcEmpParam.icemailadd);
                        db.AddInParameter(dbCommand, "@In_PanNumber", DbType.String, vGetProcEmpParam.CPANNUMBER);
                        db.AddInParameter(dbCommand, "@In_TradeApproval", DbType.String, vGetProcEmpParam.CTRADEAPPROVAL);
                    }
                    else if (UserAction == "UPDATE")
                    {
                        dbCommand = db.GetStoredProcCommand("PRC_EMPCODE_UPDATE");
                        db.AddInParameter(dbCommand, "@In_FirmNo", DbType.String, vGetProcEmpParam.icfirmnumber);
                        db.AddInParameter(dbCommand, "@In_FinYear", DbType.String, vGetProcEmpParam.icfinancialyear);
                        db.AddInParameter(dbCommand, "@In_EmployerCode", DbType.String, vGetProcEmpParam.icemployercode);
                        db.AddInParameter(dbCommand, "@In_EmployerName", DbType.String, vGetProcEmpParam.icemployername);
                        db.AddInParameter(dbCommand, "@In_EmployerAddr1", DbType.String, vGetProcEmpParam.icemployeraddress1);
                        db.AddInParameter(dbCommand, "@In_EmployerAddr2", DbType.String, vGetProcEmpParam.icemployeraddress2);
                        db.AddInParameter(dbCommand, "@In_EmployerAddr3", DbType.String, vGetProcEmpParam.icemployeraddress3);
                        db.AddInParameter(dbCommand, "@In_EmployerCity", DbType.String, vGetProcEmpParam.icemployercity);
                        db.AddInParameter(dbCommand, "@In_EmployerPin", DbType.Int64, vGetProcEmpParam.inemployerpincode);
                        db.AddInParameter(dbCommand, "@In_EmployerCountry", DbType.String, vGetProcEmpParam.icemployercountry);
                        db.AddInParameter(dbCommand, "@In_EmployerState", DbType.String, vGetProcEmpParam.icemployerstate);
                        db.AddInParameter(dbCommand, "@In_Telephone1", DbType.String, vGetProcEmpParam.ictelephone1);
                        db.AddInParameter(dbCommand, "@In_MobileNo", DbType.String, vGetProcEmpParam.icmobileno);
                        db.AddInParameter(dbCommand, "@In_EmailAdd", DbType.String, vGetProcEmpParam.icemailadd);
                        db.AddInParameter(dbCommand, "@In_PanNumber", DbType.String, vGetProcEmpParam.CPANNUMBER);
                        db.AddInParameter(dbCommand, "@In_TradeApproval", DbType.String, vGetProcEmpParam.CTRADEAPPROVAL);
                    }
                    else if (UserAction == "DELETE")
                    {
                        // In this path, delete calls the inactivate procedure with only firm, year
                        // and code.
                        dbCommand = db.GetStoredProcCommand("PRC_EMPCODE_INACTIVE");
                        db.AddInParameter(dbCommand, "@In_FirmNo", DbType.String, vGetProcEmpParam.icfirmnumber);
                        db.AddInParameter(dbCommand, "@In_FinYear", DbType.String, vGetProcEmpParam.icfinancialyear);
                        db.AddInParameter(dbCommand, "@In_EmployerCode", DbType.String, vGetProcEmpParam.icemployercode);
                    }
                }
                
                
                // The row count is captured but not checked, so a statement that affects no rows
                // still returns "SUCCESS".
                int GetRowCount = db.ExecuteNonQuery(dbCommand); 
                MsgRetVal = "SUCCESS";
            }
            catch (Exception EX)
            {
                // Any exception while building or executing the command is turned into its message
                // text, which becomes the return value.
                MsgRetVal = EX.Message.ToString();
            }
            finally
            {
                // The command is disposed on every exit path once it has been created.
                if (dbCommand != null)
                    dbCommand.Dispose();
            }

            return MsgRetVal;
        }
    }
}
