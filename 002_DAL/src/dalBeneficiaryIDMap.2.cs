using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data.Common;
using System.Diagnostics;

namespace DAL
{
    /// <summary>
    /// Reads branch and beneficiary-account mappings for the current user's firm and stores new
    /// mappings.
    /// </summary>
    public partial class dalBeneficiaryIDMap : DalDispose
    {
        Database _FirmDB;

       
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]

        private Model.modUser _CurrUserObj;

        public static string str;

        Ldcommon.ldclasslibrary _LDClasslibrary = null;


        public dalBeneficiaryIDMap(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
         
            // The firm database is taken before the connection state is initialised on
            // _LDClasslibrary.
            _FirmDB = DBHelper.GetDatabase(CurrUserObj);
            _LDClasslibrary = new Ldcommon.ldclasslibrary();
            string errmesg = DBConnection.Initconnection(CurrUserObj, _LDClasslibrary, "");
        }

      
        public Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        /// <summary>
        /// Only BSE branches for product CAP with the fixed close month and client code in this
        /// filter are returned.
        /// </summary>
        public DataSet getbranchmaster()
        {
            DataSet ds = new DataSet();
            DbCommand command = null;
            string strSelect = string.Empty;

            try
            {
                
                strSelect = "SELECT T_CSCCODE , T_BRANCHCODE , T_BRANCHNAME , T_COMPANYNAME FROM TBRANCHMASTER";
                strSelect += " Where t_Exchange = 'BSE' and t_product = 'CAP' and t_closemonth = 999999 and t_clientcode = '0' and t_firmnumber =" + CurrUserObj.FirmNumber + ""; 
                command = _FirmDB.GetSqlStringCommand(strSelect);
                
                DBHelper.AddCursor(ref command, "CUR_TABLE");

                ds = _FirmDB.ExecuteDataSet(command);
            }
            finally
            {
               if (command != null) command.Dispose();
            }
            return ds;
        }

        /// <summary>
        /// T_IMPORTDATE comes back as yyyymmdd text, not a date, so callers must parse it. Rows are
        /// limited to BSE and the fixed book and BO values below.
        /// </summary>
        public DataSet GetDpIDDpCode()
        {
            DataSet ds = new DataSet();
            DbCommand command = null;
            string strSelect = string.Empty;

            try
            {

                strSelect = "SELECT to_char(T_IMPORTDATE,'yyyymmdd') as T_IMPORTDATE , T_CDSLBOOK , T_DPID , T_DPCODE , T_EXCHANGE , T_CSCCODE , T_CLIENTCODE ,T_BENEFICIARYID , T_FIRMNUMBER , T_CLIENTNAME";
                strSelect += " FROM TBENEFICIARYIDMAP" ;
                strSelect += " where t_firmnumber ="+ CurrUserObj.FirmNumber + " and t_exchange = 'BSE' and t_cdslbook = '02336365'" ;
                strSelect += " and t_cdslbo = '10630200'"  ;
                command = _FirmDB.GetSqlStringCommand(strSelect);

                DBHelper.AddCursor(ref command, "CUR_TABLE");

                ds = _FirmDB.ExecuteDataSet(command);
            }
            finally
            {
                if (command != null) command.Dispose();
            }
            return ds;
        }

        /// <summary>
        /// Returns null on success. Any exception from building or running the procedure is caught
        /// and its message returned instead of being thrown.
        /// </summary>
        public string SetBeneFiciaryIDMap(string ExchangeCode, string BranchCode , string DPID , string DPCODE)
        {
            string message = null;
            string strSql = string.Empty;
            DbCommand command = null;
            DataSet dsCheckID = new DataSet();
            try
            {

                command = _FirmDB.GetStoredProcCommand("INSERTBENEFICIARYIDMAP");
                _FirmDB.AddInParameter(command, "P_FIRMNUMBER", DbType.String, CurrUserObj.FirmNumber);
                _FirmDB.AddInParameter(command, "P_Finyear", DbType.String, CurrUserObj.FinancialYear);
                _FirmDB.AddInParameter(command, "P_CSCCODE", DbType.String, BranchCode);
                _FirmDB.AddInParameter(command, "P_EXCHANGECODE", DbType.String, ExchangeCode);
                _FirmDB.AddInParameter(command, "P_DPCODE", DbType.String, DPCODE);
                _FirmDB.AddInParameter(command, "P_DPID", DbType.String, DPID);


                int retval = _FirmDB.ExecuteNonQuery(command);
                
            }
            catch(Exception ex)
            {
                message = ex.Message;
            }
            finally
            {
                if (command != null) { command.Dispose(); }
            }
            return message;
        }
    }
}
