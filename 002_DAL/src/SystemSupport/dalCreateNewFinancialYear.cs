/*
 * Checks whether a financial year already exists, and creates one by running a back-end stored
 * procedure under credentials supplied with the request. The constructor opens a library
 * connection for the current user. Each method releases that connection in its finally block, and
 * CheckNewFinancialYearExist opens it again before querying. CreateNewFinancialYear instead
 * reaches the database through a separate handle built from the request's user name, password and
 * service name.
 */
using System;
using System.Linq;
using System.Text;

namespace DAL.SystemSupport
{
    public partial class dalCreateNewFinancialYear
    {

        /// <summary>
        /// Holds the outcome of the last call; CreateNewFinancialYear returns it, while
        /// CheckNewFinancialYearExist only records it.
        /// </summary>
        private string errorMessage;
        private Model.modUser m_CurrUserObj;
        private Ldcommon.ldclasslibrary dalCreateNewFinancialYearObj = null;



        public dalCreateNewFinancialYear(Model.modUser vCurrUserObj)
        {
            dalCreateNewFinancialYearObj = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            string errorMessage = DBConnection.Initconnection(CurrUserObj, dalCreateNewFinancialYearObj, "");
        }


        private Model.modUser CurrUserObj
        {
            get { return m_CurrUserObj; }
            set { m_CurrUserObj = value; }
        }



        public string CreateNewFinancialYear(Model.SystemSupport.modCreateNewFinancialYear vCreateNewFinancialYear)
        {
            System.Data.DataTable dataTable = new System.Data.DataTable();
            System.Text.StringBuilder sbSql = new System.Text.StringBuilder();
            string connectionString = string.Empty;


            string vCfaYear = vCreateNewFinancialYear.CFAYEAR;
            // A null CFAYEAR throws here, before the try, so the caller gets the exception instead
            // of a message. A value with no hyphen gives one part and is rejected; extra hyphens
            // give more parts and still pass.
            string[] arrvCfaYear = vCfaYear.Split(new string[] { "-" }, StringSplitOptions.None);
            if (arrvCfaYear == null || arrvCfaYear.Length < 2) return "Enter valid Financial Year (YYYY-YYYY)";

            string vFirstVal = ".." + arrvCfaYear[0];
            string vLastVal = ".." + arrvCfaYear[1];

            Model.modUser objCurrUser = new Model.modUser();
            objCurrUser.UserName = vCreateNewFinancialYear.CUSERNAME;
            objCurrUser.Password = vCreateNewFinancialYear.CPASSWORD;
            objCurrUser.DataString = vCreateNewFinancialYear.CSERVICENAME;

            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DBHelper.GetDatabase(objCurrUser);
            System.Data.Common.DbCommand dbCmd = null;

            try
            {

                dbCmd = db.GetStoredProcCommand("sp_backendupdation_forsystemsupport");
                // The whole CFAYEAR string is passed unchanged, not the split parts.
                db.AddInParameter(dbCmd, "p_cfayear", System.Data.DbType.String, vCreateNewFinancialYear.CFAYEAR);

                int inIntVal = db.ExecuteNonQuery(dbCmd);

                errorMessage = "Success";

            }
            catch (Exception ex)
            {
                // Failures come back as the exception text rather than being thrown.
                errorMessage = ex.Message;
            }
            finally
            {
                DBConnection.Kill(dalCreateNewFinancialYearObj);
            }

            return errorMessage;
        }



        public bool CheckNewFinancialYearExist(string vFinancialYear)
        {
            bool bResult = false;
            System.Data.DataTable dataTable = new System.Data.DataTable();
            System.Text.StringBuilder sbSql = new System.Text.StringBuilder();

            try
            {

                // Single quotes are doubled so the value stays one SQL literal; null is searched
                // as an empty string.
                sbSql.AppendFormat(" select * from finanyear where cfinanyear = '{0}'", (vFinancialYear ?? string.Empty).Replace("'", "''"));

                // Reopens the connection, because an earlier call on this instance may already
                // have released the constructor's one.
                string dbConnectionString = DBConnection.Initconnection(CurrUserObj, dalCreateNewFinancialYearObj, "");
                dataTable = dalCreateNewFinancialYearObj.Ld_Datatable(sbSql.ToString());

                errorMessage = dalCreateNewFinancialYearObj.gcErrormessage;
                if (ErrorHelper.HasError(errorMessage))
                {
                    throw new Exception(errorMessage);
                }

                // Any matching row counts as existing; a query error lands in the catch and leaves
                // the result false.
                if (dataTable != null && dataTable.Rows.Count > 0) bResult = true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }
            finally
            {
                DBConnection.Kill(dalCreateNewFinancialYearObj);
            }

            return bResult;

        }

    }
}
