/*
 * Runs a database function in the current user's firm schema to read a tax number and returns the
 * rows as a DataSet. The constructor picks the database from the user object, and the query method
 * also uses that object to build the schema prefix. Failures are reported through the out string
 * instead of being thrown.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Data.Common;
using Model;

namespace DAL
{
    public partial class dalExchangeParameterCkrMkr
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database _database;
        private modUser _CurrUserObj;
        public dalExchangeParameterCkrMkr(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            // The user must be assigned first, because the database lookup reads it.
            _database = DBHelper.GetDatabase(CurrUserObj);
        }
        private modUser CurrUserObj { get => _CurrUserObj; set => _CurrUserObj = value; }
        public DataSet GetExchangeParameterCode(string vCriteria ,out string mResult)
        {
            mResult = null;
            DataSet Filldset = new DataSet();
            DbCommand dbCommand = null;
            string strQuery = string.Empty;
            try
            {

                // The firm number is used as the schema name that qualifies the function.
                strQuery = "SELECT " + CurrUserObj.FirmNumber + ".FN_SERVICES_TAX_TO_PRINT() GST_NO FROM DUAL";

                // Empty criteria add no filter. "TAX INVOICE" adds index 3, 5 or 8, and any other
                // value, null included, adds index 5 only.
                if (vCriteria != "")
                {
                    if (vCriteria == "TAX INVOICE")
                    {
                        strQuery = strQuery + " where ofd.index_no in (3, 5, 8)";
                    }
                    else
                    {
                        strQuery = strQuery + " where ofd.index_no = 5";
                    }
                }
                strQuery = strQuery + " ";

                dbCommand = _database.GetSqlStringCommand(strQuery);
                Filldset = _database.ExecuteDataSet(dbCommand);
            }
            catch (Exception ex)
            {
                // On failure the caller gets this message and the empty DataSet created above. On
                // success mResult stays null.
                mResult = ex.Message.ToString();
            }
            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }
            return Filldset;
        }
    }
}
