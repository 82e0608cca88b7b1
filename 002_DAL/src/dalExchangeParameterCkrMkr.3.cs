using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.Common;

namespace DAL
{
    public partial class dalExchangeParameterCkrMkr : DalDispose
    {
        private Database Database;

        private Model.modUser _CurrUserObj;
        /// <summary>
        /// Current user, used to resolve the firm's database connection
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get
            {
                return _CurrUserObj;
            }
            set
            {
                _CurrUserObj = value;
            }
        }

        public dalExchangeParameterCkrMkr(Model.modUser vCurrUserObj)
        {
            try
            {
                CurrUserObj = vCurrUserObj;

                //Db Connection String from CurrUserObj.FirmNumber only 
                Database = DBHelper.GetDatabase(CurrUserObj);
            }
            catch (Exception)
            {
                // Failures here reach the caller, unlike GetExchangeParameterCode, which reports
                // them through mResult.
                throw;
            }
        }

        /// <summary>
        /// Used to get all exchange parameter code base on exchangeCode1 
        /// </summary>
        /// <param name="vCriteria"></param>
        /// <param name="mResult"></param>
        /// <returns></returns>
        public DataSet GetExchangeParameterCode(string vCriteria, out string mResult)
        {
            // Null on success. On failure it holds the exception message, and the empty DataSet
            // created here is returned.
            mResult = null;
            DataSet DS = new DataSet();
            DbCommand DbCmd = null;
            string SQry;

            try
            {
                // FirmNumber is used as the schema, so each firm reads its own ExchangeParameter
                // table. Code0 is the code with the separator appended.
                SQry = "Select Distinct ExchangeCode || '" + Helper.gc_szCommaCharater + "' Code0, ExchangeCode Code1  from " + CurrUserObj.FirmNumber + ".ExchangeParameter";
                // "0" returns every code. "1" matches the code with the separator appended. Any
                // other value matches the bare code.
                if (vCriteria != "0")
                {
                    if (vCriteria == "1")
                    {
                        SQry += " Where ExchangeCode || '" + Helper.gc_szCommaCharater + "' = :ExchangeCode || '" + Helper.gc_szCommaCharater + "'";
                    }
                    else
                    {
                        SQry += " Where ExchangeCode = :ExchangeCode ";
                    }

                }
                // Sorts by the second column, Code1.
                SQry += " Order by 2 ";
                DbCmd = Database.GetSqlStringCommand(SQry);
                DS = Database.ExecuteDataSet(DbCmd);

            }
            catch (Exception ex)
            {
                mResult = ex.Message;
            }
            finally
            {
                if (DbCmd != null)
                    DbCmd.Dispose();
            }
            return DS;
        }

    }
}
