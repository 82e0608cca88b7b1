/*
 * Reads and saves a client's opening portfolio through the portopening component, using the
 * ldclasslibrary object created and connected in the constructor. SavePortfolio first sets flag
 * 'D' on removed lddpconsolidated rows inside one Oracle transaction on that object's gcConn, then
 * hands the XML file to Updateportfolioopen. Neither method calls Initconnection or Kill, so both
 * rely on the constructor's connection. Library errors are read from gcErrormessage and raised as
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
namespace DAL
{
    public class dalOpeningStock
    {
        private Database moDatabase;
        private modUser goUser;
        ldclasslibrary clsldLibrary = null;
        string gcErrormessage = string.Empty;

        public dalOpeningStock(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
            clsldLibrary = new ldclasslibrary();
            string ret = DBConnection.Initconnection(CurrUserObj, clsldLibrary, "");
        }
        public modUser CurrUserObj { get { return goUser; } set { goUser = value; } }
        public DataTable getOpeningStockdetails(modOpeningStockparam param)
        {
            DataTable dtjvData = new DataTable();
            dalLDClassLibrary dalLD = new dalLDClassLibrary(CurrUserObj);
            string funCloseRate = ".getopeningstockdetails";
            int nremark = 80;
            // The call is logged before the portfolio read, so it is recorded even when the read
            // fails.
            int outval = dalLD.OptionHistory("AldeRia Start", funCloseRate, nremark, " ", "", "", 0, true);
            portopen.portopening obj = new portopen.portopening();
            // clsldLibrary is passed in so that any failure can be read back from its
            // gcErrormessage below.
            dtjvData = obj.getportfolioopen(param.ClientCode, param.BranchCode, clsldLibrary, param.StockCtgry);
            gcErrormessage = clsldLibrary.gcErrormessage;
            if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);
            return dtjvData;
        }
        public string SavePortfolio(List<modOpeningStock> listdeleteditems, string tcXmlFile, modOpeningStockparam param)
        {
            // A null list throws here. An empty list skips the flagging step and goes straight to
            // the XML update.
            if (listdeleteditems.Count > 0)
            {
                dalLDClassLibrary dalLD = new dalLDClassLibrary(CurrUserObj);
                string funCloseRate = ".SavePortfolioDeleted";
                int nremark = 80;
                int outval = dalLD.OptionHistory("AldeRia Start", funCloseRate, nremark, " ", "", "", 0, true);
                OracleTransaction objtrans = null;
                objtrans = null;
                // The transaction runs on the gcConn connection prepared by the constructor's
                // Initconnection call.
                objtrans = clsldLibrary.gcConn.BeginTransaction();
                OracleCommand cmdObj = clsldLibrary.gcConn.CreateCommand();
                cmdObj.CommandType = CommandType.Text;
                cmdObj.Transaction = objtrans;
                cmdObj.BindByName = true;
                int ntransactionno = 0;
                try
                {
                    foreach (modOpeningStock obj in listdeleteditems)
                    {
                        string sqlSelect = string.Empty;
                        sqlSelect += @"select count(contractno) from lddpconsolidated where ";
                        sqlSelect += @" ntransaction = :ntransaction and firmid = :firmid and cclientcode = :cclientcode";
                        cmdObj.CommandText = sqlSelect;
                        cmdObj.Parameters.Clear();
                        cmdObj.Parameters.Add(new OracleParameter("ntransaction", ToDbValue(obj.NTRANSACTION)));
                        cmdObj.Parameters.Add(new OracleParameter("firmid", ToDbValue(CurrUserObj.FirmNumber)));
                        cmdObj.Parameters.Add(new OracleParameter("cclientcode", ToDbValue(obj.CCLIENTCODE)));
                        ntransactionno = 0;
                        ntransactionno = Convert.ToInt32(cmdObj.ExecuteScalar());
                        // Only an exact count of 1 flags the row. Zero or several matches for the
                        // same transaction, firm and client are left untouched.
                        if (ntransactionno == 1)
                        {
                            sqlSelect = string.Empty;
                            // The update reuses the three parameters still bound from the count
                            // query, so they are not added again.
                            sqlSelect += @"update lddpconsolidated set flag ='D'";
                            sqlSelect += @" where ntransaction = :ntransaction";
                            sqlSelect += @" and firmid = :firmid and cclientcode = :cclientcode";
                            cmdObj.CommandText = sqlSelect;
                            int c = cmdObj.ExecuteNonQuery();
                        }
                    }
                    // All flag updates commit before the XML update runs, so they stay committed
                    // if that later step fails.
                    objtrans.Commit();
                    cmdObj.Dispose();
                    cmdObj = null;
                }
                catch (Exception ex)
                {
                    objtrans.Rollback();
                    if (ex.Message.StartsWith("Abondant Transaction"))
                    {
                        throw new Exception("Abondant Transaction, Try again ");
                    }
                    else
                    {
                        throw new Exception(ex.Message);
                    }
                }
            }
            string retMessage = string.Empty;
            portopen.portopening obj1 = new portopen.portopening();
            // The text from Updateportfolioopen is returned to the caller unless the library
            // reports an error.
            retMessage = obj1.Updateportfolioopen(tcXmlFile, param.ClientCode, param.BranchCode, param.StockCtgry, clsldLibrary);
            gcErrormessage = clsldLibrary.gcErrormessage;
            if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);
            return retMessage;
        }

        /// <summary>
        /// Maps null or empty text to DBNull and binds every other value as a string.
        /// </summary>
        private static object ToDbValue(object value)
        {
            string text = Convert.ToString(value);
            return string.IsNullOrEmpty(text) ? (object)DBNull.Value : text;
        }
    }
}
