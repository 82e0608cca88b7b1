/*
 * Manual trade entry data access for one user: the constructor binds that user to an Enterprise
 * Library database and opens a connection on a shared class-library object. Two methods delegate
 * to that library object (a company lookup and a trade upload), read its gcErrormessage afterwards
 * and call DBConnection.Kill in finally blocks. Two more build firm-filtered SQL for commodity and
 * exchange/book-type lists and run it through moDatabase, disposing each command.
 */
using System;
using System.Linq;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using System.Data.Sql;
using System.Data.SqlTypes;
using System.Data.SqlClient;

namespace DAL
{
    public class DALManualTransEntryMTC : DalDispose
    {
        private string lcErrormessage;
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        ldclasslibrary moclasslibrary = null;
        Model.modUser moUser = null;

        public DALManualTransEntryMTC(Model.modUser currUser)
        {
            moclasslibrary = new ldclasslibrary();
            moUser = currUser;
            moDatabase = DBHelper.GetDatabase(moUser);
            string lcError = DBConnection.Initconnection(currUser, moclasslibrary, "");
        }



        #region ManualTradeharmonyEntry

        public DataTable CompanyForExchange_Booktype(string tcExchangecode, string tcBooktypecode, int tnFullstkcode, string tcDbfalias, int tnIndexorder, int tnDatasessionid, string tcMainstring, int tnAngleselection)
        {
            DataTable loData = new DataTable();
            try
            {
                loData = moclasslibrary.CompanyForExchange_Booktype(tcExchangecode, tcBooktypecode, tnFullstkcode, tcDbfalias, tnIndexorder, tnDatasessionid, tcMainstring, tnAngleselection);
                lcErrormessage = moclasslibrary.gcErrormessage;
                // The library's error text is checked before the data, so a library error takes
                // precedence over the empty-result message.
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                // Null or zero rows are treated as missing setup data, so the caller is told to
                // run the populate procedure instead of getting an empty table.
                if (loData == null || loData.Rows.Count <= 0)
                    throw (new Exception("Please Run PopulateCompanyForExchange_Booktype Procedure"));

                return loData;

            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception carrying only the message text.
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs on success and on every throw, so the library connection is killed after
                // each lookup.
                DBConnection.Kill(moclasslibrary);
            }
        }

        public string SaveManualTransEntry(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcTradesxmlfile
            , string tcOperation, DateTime tdTransactiondate, string tcFilepath, string tcBooktype, int tnConvertqty, string tcMembercode, bool tlClienttoclient, string tcClearoperation)
        {
            try
            {
                contract.exchangecontract batch = new contract.exchangecontract();

                // Tradeupload is given the shared library object, which is why its error text is
                // read from moclasslibrary afterwards.
                bool lnSaveSucess = batch.Tradeupload( moclasslibrary,tcExchangecode, tcBooktypecode
                    , tnSettlement, tcTradesxmlfile, tcOperation, tdTransactiondate, tcFilepath, tcBooktype, tnConvertqty, tcMembercode, tlClienttoclient, tcClearoperation);
                lcErrormessage = moclasslibrary.gcErrormessage;

                 

                // The error string is checked before the boolean, so any reported error throws
                // even when Tradeupload returned true.
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                // A false result becomes a status string rather than an exception.
                if (lnSaveSucess)
                    return "Sucessfully Completed...";
                else
                    return "Operation Failed";
            }


            finally
            {
                DBConnection.Kill(moclasslibrary);
            }
        }

        #region Commodity Trade Upload
        public DataSet getCommodity()
        {

            DataSet loData = new DataSet();
            System.Data.Common.DbCommand loCmd = null;
            string lcsql = string.Empty;

            try
            {
                // Casting the code to NUMBER yields a numeric NCODE next to the text CCODE, and
                // the firm number is concatenated straight into the SQL text.
                lcsql = "select Distinct Cast(p.Commoditycode as NUMBER) NCODE, p.Commoditycode CCODE, p.Commodityname CNAME  from ora_views.Commodityparameter P  Where P.Firmnumber="+ moUser.FirmNumber +" Order By P.Commodityname ";
                                     
                // The text passes through QueryCreator here, unlike the query in getExchangeParam.
                string sqlCmd = DBHelper.QueryCreator(lcsql);

                loCmd = moDatabase.GetSqlStringCommand(sqlCmd);

                // Attaches a cursor of the CONST_LDVIEW_CURSORTYPE1 kind to the command before it
                // is executed.
                DBHelper.AddCursor(ref loCmd, DBConstants.CONST_LDVIEW_CURSORTYPE1);

                loData = moDatabase.ExecuteDataSet(loCmd);
            }
            finally
            {
                // loCmd is still null if building the command threw, hence the check.
                if (loCmd != null)
                {
                    loCmd.Dispose();
                }
            }

            return loData;

        }


        public DataSet getExchangeParam()
        {

            DataSet loData = new DataSet();
            System.Data.Common.DbCommand loCmd = null;
            string lcsql = string.Empty;

            try
            {

                // BOOKTYPENUMBLOD carries the parameter's book type number, while the BOOKTYPE
                // alias carries the name from BOOKTYPEINFO.
                lcsql = " SELECT E.EXCHANGECODE EXCODE ,E.EXCHANGENAME EXNAME ,P.BOOKTYPE BOOKTYPENUMBLOD ,I.BOOKTYPECODE BOOKTYPECODE ,I.BOOKTYPENAME BOOKTYPE";
                lcsql += " FROM ORA_VIEWS.EXCHANGEPARAMETER P INNER JOIN ORA_VIEWS.BOOKTYPEINFO I";
                lcsql += " ON P.BOOKTYPE = I.BOOKTYPENUMBER INNER JOIN ORA_VIEWS.EXCHANGEMASTER E ON P.EXCHANGECODE = E.EXCHANGECODE";
                // Rows come back ordered by exchange code, one per matched exchange parameter and
                // book type.
                lcsql = lcsql + " WHERE  E.FIRMNUMBER= " + moUser.FirmNumber + " ORDER BY E.EXCHANGECODE";
                              

                // The text is sent as built, without QueryCreator.
                loCmd = moDatabase.GetSqlStringCommand(lcsql);

                DBHelper.AddCursor(ref loCmd, DBConstants.CONST_LDVIEW_CURSORTYPE1);

                loData = moDatabase.ExecuteDataSet(loCmd);
            }
            finally
            {
                if (loCmd != null)
                {
                    loCmd.Dispose();
                }
            }

            return loData;

        }

        #endregion

        #endregion



    }
}
