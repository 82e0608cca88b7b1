/*
 * Builds the employer-master listing query and writes employer rows, scoped to the current user's
 * firm number and the first four characters of their financial year. The constructor stores the
 * user, gets the Database handle from DBHelper and initialises the connection. EmpQuiry does not
 * run any SQL: it returns select text for the caller to execute, and in one branch it also writes
 * an OptionHistory entry. ExProcEmpMast chooses between an inline upsert or delete and stored
 * procedures, based on the option name and a one-letter action code. It executes the command and
 * returns "True" or the exception message. Both methods read firm and year from the user held in
 * CurrUserObj.
 */
#pragma warning disable CS0618
using System;
using System.Data;

using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;

namespace DAL
{
    public class dalEmployerMaster
    {
        /// <summary>
        /// Enterprise Library database handle; set in the constructor and fetched again at the
        /// start of each ExProcEmpMast call.
        /// </summary>
        Database db;

        string _strQry;
        modUser _currUserObj;
        /// <summary>
        /// Helper instance that is handed to DBConnection.Initconnection when the object is
        /// constructed.
        /// </summary>
        ldclasslibrary ldobj = null;
        /// <summary>
        /// The order matters: the user must be stored first, because DBHelper.GetDatabase and
        /// Initconnection both read it through CurrUserObj.
        /// </summary>
        public dalEmployerMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            ldobj = new ldclasslibrary();
            db = DBHelper.GetDatabase(CurrUserObj);
            string strErr = DBConnection.Initconnection(CurrUserObj, ldobj, "");
        }
        
        /// <summary>
        /// Private holder for the session user; every query takes FirmNumber and FinancialYear from
        /// here.
        /// </summary>
        private modUser CurrUserObj
        {
            get { return _currUserObj; }
            set { _currUserObj = value; }
        }
         /// <summary>
         /// Returns SQL text only. Both branches build the same select; the branch for any option
         /// other than "Employer Master" also logs the query to OptionHistory with an empty table
         /// name and code 1896.
         /// </summary>
         public string EmpQuiry(string tcoptname)
        {
            string strData = "";
            if (tcoptname == "Employer Master")
            {
                // The year prefix and firm number are joined in unquoted, so the SQL compares the
                // right-trimmed columns with bare literals. Substring(0, 4) throws
                // ArgumentOutOfRangeException if FinancialYear is shorter than four characters.
                strData = "select IESTABLISHMENTCODE ,IFIRMNUMBER ,IFINANCIALYEAR ,IEMPLOYERCODE ,IEMPLOYERNAME ,IEMPLOYERADDRESS1 ,IEMPLOYERADDRESS2 ,IEMPLOYERADDRESS3 ,IEMPLOYERCITY ,IEMPLOYERPINCODE ,IEMPLOYERCOUNTRY ,IEMPLOYERSTATE ,ITELEPHONE1 ,IMOBILENO ,ISALARY ,IEMAILADD ,IEMAILADDCC ,IEMAILADDBCC ,ISTATUS ,IDATEOFJOINING ,IDATEOFRESIGNATION ,CREMARK from employermaster where rtrim(IFINANCIALYEAR) =" + CurrUserObj.FinancialYear.Substring(0, 4) + " and rtrim(IFIRMNUMBER)= " + CurrUserObj.FirmNumber + " order by IEMPLOYERCODE";
            }
            else
            {
                strData = "select IESTABLISHMENTCODE ,IFIRMNUMBER ,IFINANCIALYEAR ,IEMPLOYERCODE ,IEMPLOYERNAME ,IEMPLOYERADDRESS1 ,IEMPLOYERADDRESS2 ,IEMPLOYERADDRESS3 ,IEMPLOYERCITY ,IEMPLOYERPINCODE ,IEMPLOYERCOUNTRY ,IEMPLOYERSTATE ,ITELEPHONE1 ,IMOBILENO ,ISALARY ,IEMAILADD ,IEMAILADDCC ,IEMAILADDBCC ,ISTATUS ,IDATEOFJOINING ,IDATEOFRESIGNATION ,CREMARK  from employermaster where rtrim(IFINANCIALYEAR) =" + CurrUserObj.FinancialYear.Substring(0, 4) +
                    " and rtrim(IFIRMNUMBER)= " + CurrUserObj.FirmNumber + " order by IEMPLOYERCODE";
                dalLDClassLibrary dalobj = new dalLDClassLibrary(CurrUserObj);
                string tblname = "";
                int ipCode = 1896;
                // The log call runs every time this branch is taken, and its returned text is not
                // checked before the query is returned.
                string errstrrr = dalobj.OptionHistory(tblname, "Employer Master Query", ipCode, "S", "", "", 0, true);
            }
            return strData;
        }
        /// <summary>
        /// Runs one write for an employer row and reports the result as a string: "True" on
        /// success, otherwise the exception message. With option "Employer Master" it uses inline
        /// SQL; with any other option it logs the action and then calls a stored procedure.
        /// </summary>
        public string ExProcEmpMast(Model.EmployerParam vGetProcEmpParam, string UserAction) 
        {
            string strRetVal = null;
            DataTable dt = new DataTable();
            string strParam = string.Empty;
            // Gets the database again for the current user, so the call uses the handle that
            // matches CurrUserObj at the time of the call.
            db = DBHelper.GetDatabase(CurrUserObj);
            DbCommand dbCmd = null;
            try
            {
                if (vGetProcEmpParam.tcoptname == "Employer Master")
                {
                    // "A" and "E" share one statement that updates the row if the firm, year and
                    // code key exists and inserts it if not. So "A" on an existing code updates
                    // it, and "E" on a missing code inserts it.
                    if (UserAction == "A" || UserAction == "E")
                    {
                        strParam = "if exists (select 1 from employermaster where IFIRMNUMBER=@IFirmNumber and IFINANCIALYEAR=@IFinancialYear and IEMPLOYERCODE=@EmployerCode)";
                        strParam += " update employermaster set IEMPLOYERNAME=@EmployerName ,IEMPLOYERADDRESS1=@EmployerAdd1 ,IEMPLOYERADDRESS2=@EmployerAdd2 ,IEMPLOYERADDRESS3=@EmployerAdd3 ,IMOBILENO=@EmployerMobileNo ,ISALARY=@Salary ,IEMAILADD=@EmailAdd ,IEMAILADDCC=@EmailAddCC ,IEMAILADDBCC=@EmailAddBCC ,ISTATUS=@Status ,IDATEOFJOINING=@DateOfJoining ,IDATEOFRESIGNATION=@DateOfResignation ,CREMARK=@Remark";
                        strParam += " where IFIRMNUMBER=@IFirmNumber and IFINANCIALYEAR=@IFinancialYear and IEMPLOYERCODE=@EmployerCode";
                        strParam += " else insert into employermaster (IFIRMNUMBER ,IFINANCIALYEAR ,IEMPLOYERCODE ,IEMPLOYERNAME ,IEMPLOYERADDRESS1 ,IEMPLOYERADDRESS2 ,IEMPLOYERADDRESS3 ,IMOBILENO ,ISALARY ,IEMAILADD ,IEMAILADDCC ,IEMAILADDBCC ,ISTATUS ,IDATEOFJOINING ,IDATEOFRESIGNATION ,CREMARK)";
                        strParam += " values (@IFirmNumber ,@IFinancialYear ,@EmployerCode ,@EmployerName ,@EmployerAdd1 ,@EmployerAdd2 ,@EmployerAdd3 ,@EmployerMobileNo ,@Salary ,@EmailAdd ,@EmailAddCC ,@EmailAddBCC ,@Status ,@DateOfJoining ,@DateOfResignation ,@Remark)";
                        // Every value is sent as a DbType.String parameter, including salary and
                        // status. Firm and year come from the session user, not from the parameter
                        // object.
                        dbCmd = db.GetSqlStringCommand(strParam);
                        db.AddInParameter(dbCmd, "@IFirmNumber", DbType.String, Convert.ToString(CurrUserObj.FirmNumber));
                        db.AddInParameter(dbCmd, "@IFinancialYear", DbType.String, CurrUserObj.FinancialYear.Substring(0, 4));
                        db.AddInParameter(dbCmd, "@EmployerCode", DbType.String, Convert.ToString(vGetProcEmpParam.icemployercode));
                        db.AddInParameter(dbCmd, "@EmployerName", DbType.String, Convert.ToString(vGetProcEmpParam.icemployername));
                        db.AddInParameter(dbCmd, "@EmployerAdd1", DbType.String, Convert.ToString(vGetProcEmpParam.icemployeraddress1));
                        db.AddInParameter(dbCmd, "@EmployerAdd2", DbType.String, Convert.ToString(vGetProcEmpParam.icemployeraddress2));
                        db.AddInParameter(dbCmd, "@EmployerAdd3", DbType.String, Convert.ToString(vGetProcEmpParam.icemployeraddress3));
                        db.AddInParameter(dbCmd, "@EmployerMobileNo", DbType.String, Convert.ToString(vGetProcEmpParam.icmobileno));
                        db.AddInParameter(dbCmd, "@Salary", DbType.String, Convert.ToString(vGetProcEmpParam.insalary));
                        db.AddInParameter(dbCmd, "@EmailAdd", DbType.String, Convert.ToString(vGetProcEmpParam.icemailadd));
                        db.AddInParameter(dbCmd, "@EmailAddCC", DbType.String, Convert.ToString(vGetProcEmpParam.icemailaddcc));
                        db.AddInParameter(dbCmd, "@EmailAddBCC", DbType.String, Convert.ToString(vGetProcEmpParam.icemailaddbcc));
                        db.AddInParameter(dbCmd, "@Status", DbType.String, Convert.ToString(vGetProcEmpParam.instatus));
                        // Dates are sent as text in the yyyy-MM-dd pattern rather than as date
                        // parameters.
                        db.AddInParameter(dbCmd, "@DateOfJoining", DbType.String, vGetProcEmpParam.icdateofjoining.ToString("yyyy-MM-dd"));
                        db.AddInParameter(dbCmd, "@DateOfResignation", DbType.String, vGetProcEmpParam.icdateofresignation.ToString("yyyy-MM-dd"));
                        db.AddInParameter(dbCmd, "@Remark", DbType.String, Convert.ToString(vGetProcEmpParam.CREMARK));
                    }
                    else if (UserAction == "D")
                    {
                        // The key here is firm number and employer code only, with no year. The
                        // delete therefore removes that code's rows for every financial year of
                        // the firm.
                        strParam = "delete from employermaster";
                        strParam += " where IFIRMNUMBER=@IFirmNumber";
                        strParam += " and IEMPLOYERCODE=@EmployerCode";
                        dbCmd = db.GetSqlStringCommand(strParam);
                        db.AddInParameter(dbCmd, "@IFirmNumber", DbType.String, Convert.ToString(CurrUserObj.FirmNumber));
                        db.AddInParameter(dbCmd, "@EmployerCode", DbType.String, Convert.ToString(vGetProcEmpParam.icemployercode));
                    }
                }
                else
                {
                    // This log entry is written before the action is checked, so it is recorded
                    // even for an action code that matches no branch below.
                    string strLogDesc = "";
                    strLogDesc = "Employee Code: " + vGetProcEmpParam.icemployercode + ", Action: " + UserAction;
                    string tblname = "Employee Master";
                    int ipCode = 1896;
                    dalLDClassLibrary objldcls = new dalLDClassLibrary(CurrUserObj);
                    string errstr1 = objldcls.OptionHistory(tblname, strLogDesc, ipCode, "S", "", "", 0, true);
                    // In the stored-procedure path, firm and year come from the parameter object's
                    // icfirmnumber and icfinancialyear, not from the session user.
                    if (UserAction == "A")
                    {
                        dbCmd = db.GetStoredProcCommand("PR_Insert_EmpMaster");
                        db.AddInParameter(dbCmd, "@IFirmNumber", DbType.String, vGetProcEmpParam.icfirmnumber);
                        db.AddInParameter(dbCmd, "@IFinancialYear", DbType.String, vGetProcEmpParam.icfinancialyear);
                        db.AddInParameter(dbCmd, "@EmployerCode", DbType.String, vGetProcEmpParam.icemployercode);
                        db.AddInParameter(dbCmd, "@EmployerName", DbType.String, vGetProcEmpParam.icemployername);
                        db.AddInParameter(dbCmd, "@EmployerAdd1", DbType.String, vGetProcEmpParam.icemployeraddress1);
                        db.AddInParameter(dbCmd, "@EmployerAdd2", DbType.String, vGetProcEmpParam.icemployeraddress2);
                        db.AddInParameter(dbCmd, "@EmployerAdd3", DbType.String, vGetProcEmpParam.icemployeraddress3);
                        db.AddInParameter(dbCmd, "@EmployerCity", DbType.String, vGetProcEmpParam.icemployercity);
                        // The pincode is the only value typed as Int64; all the others are
                        // strings.
                        db.AddInParameter(dbCmd, "@EmployerPincode", DbType.Int64, vGetProcEmpParam.inemployerpincode);
                        db.AddInParameter(dbCmd, "@EmployerCountry", DbType.String, vGetProcEmpParam.icemployercountry);
                        db.AddInParameter(dbCmd, "@EmployerState", DbType.String, vGetProcEmpParam.icemployerstate);
                        db.AddInParameter(dbCmd, "@EmployerTelephone1", DbType.String, vGetProcEmpParam.ictelephone1);
                        db.AddInParameter(dbCmd, "@EmployerMobileNo", DbType.String, vGetProcEmpParam.icmobileno);
                    }
                    else if (UserAction == "E")
                    {
                        dbCmd = db.GetStoredProcCommand("PR_Update_EmpMaster");
                        db.AddInParameter(dbCmd, "@IFirmNumber", DbType.String, vGetProcEmpParam.icfirmnumber);
                        db.AddInParameter(dbCmd, "@IFinancialYear", DbType.String, vGetProcEmpParam.icfinancialyear);
                        db.AddInParameter(dbCmd, "@EmployerCode", DbType.String, vGetProcEmpParam.icemployercode);
                        db.AddInParameter(dbCmd, "@EmployerName", DbType.String, vGetProcEmpParam.icemployername);
                        db.AddInParameter(dbCmd, "@EmployerAdd1", DbType.String, vGetProcEmpParam.icemployeraddress1);
                        db.AddInParameter(dbCmd, "@EmployerAdd2", DbType.String, vGetProcEmpParam.icemployeraddress2);
                        db.AddInParameter(dbCmd, "@EmployerAdd3", DbType.String, vGetProcEmpParam.icemployeraddress3);
                        db.AddInParameter(dbCmd, "@EmployerCity", DbType.String, vGetProcEmpParam.icemployercity);
                        db.AddInParameter(dbCmd, "@EmployerPincode", DbType.Int64, vGetProcEmpParam.inemployerpincode);
                        db.AddInParameter(dbCmd, "@EmployerCountry", DbType.String, vGetProcEmpParam.icemployercountry);
                        db.AddInParameter(dbCmd, "@EmployerState", DbType.String, vGetProcEmpParam.icemployerstate);
                        db.AddInParameter(dbCmd, "@EmployerTelephone1", DbType.String, vGetProcEmpParam.ictelephone1);
                        db.AddInParameter(dbCmd, "@EmployerMobileNo", DbType.String, vGetProcEmpParam.icmobileno);
                    }
                    else if (UserAction == "D")
                    {
                        // The delete procedure receives the year as well, unlike the inline delete
                        // above.
                        dbCmd = db.GetStoredProcCommand("PR_Delete_EmpMaster");
                        db.AddInParameter(dbCmd, "@IFirmNumber", DbType.String, vGetProcEmpParam.icfirmnumber);
                        db.AddInParameter(dbCmd, "@IFinancialYear", DbType.String, vGetProcEmpParam.icfinancialyear);
                        db.AddInParameter(dbCmd, "@EmployerCode", DbType.String, vGetProcEmpParam.icemployercode);
                    }
                }
                // The affected-row count is discarded. Reaching the next line is what signals
                // success.
                db.ExecuteNonQuery(dbCmd);
                strRetVal = "True";
            }
            catch (Exception ex)
            {
                // On any failure, whether building the command or executing it, the exception
                // message becomes the return value in place of "True".
                strRetVal = ex.Message;
            }
            finally
            {
                // The command is disposed whether or not execution succeeded; it stays null if no
                // branch created one.
                if (dbCmd != null) dbCmd.Dispose();
            }

            return strRetVal;
        }
  }
}
