/*
 * Fetches shortage-delivery and internal-market shortage data for the current user's firm through
 * Shortage.Shortdelivery, and reads internal-code rows with a direct SQL query. The constructor
 * resolves the database from the user, creates two ldclasslibrary objects and initialises the
 * connection on objclass. That same objclass goes into each Shortdelivery call, and the wrapper
 * reads its gcErrormessage afterwards. The first three wrappers throw when ErrorHelper.HasError
 * flags the message, unless it contains "Recordset is empty", so an empty result comes back as a
 * table rather than an exception.
 */
using LbDBTxLib;
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Ldcommon;
using AldeRia;
using Microsoft.SqlServer.Server;

namespace DAL
{
    public class dalShortageAllocation
    {
        /// <summary>
        /// Database resolved from the current user in the constructor; only GetInternalCode uses it
        /// directly.
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Data.Database _DBInstance;
        private string _strErrMsg;
        private Model.modUser _CurrUserObj;
        /// <summary>
        /// Passed into every Shortdelivery call; its gcErrormessage is read back into _strErrMsg
        /// after each one.
        /// </summary>
        ldclasslibrary objclass = null;
        /// <summary>
        /// Passed alongside objclass to the Shortdelivery calls; no connection is initialised on it
        /// here.
        /// </summary>
        Ldcommon.ldclasslibrary objclassAddon = null;
        public dalShortageAllocation(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            this._DBInstance = DBHelper.GetDatabase(CurrUserObj);
            objclass = new Ldcommon.ldclasslibrary();
            objclassAddon = new Ldcommon.ldclasslibrary();
            // Only objclass gets the connection set up here; objclassAddon is left as constructed.
            DBConnection.Initconnection(CurrUserObj, objclass, "");
        }

        public Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        public DataTable ShortageDeliveries(string NodelFilter, string PhysicalFilter, string DematFilter, string SettlementFilter, string Exchange, string BookType, int Settlement, int AllowReduction, string InternalCode, string tcProductfilter, DateTime tdMarketdate)
        {
            Shortage.Shortdelivery lbShortageObj = new Shortage.Shortdelivery();
            // The leading literal arguments are fixed for every call; the exchange, book type,
            // settlement, filters, firm number, product filter and market date come from the
            // caller and the current user.
            DataTable dtShortages = lbShortageObj.Shortagedeliveries(4, 0, "Dairy", "", "", 1, "3850", Exchange, BookType, Settlement, NodelFilter, PhysicalFilter, DematFilter, objclass, SettlementFilter, "", objclassAddon, "" ,CurrUserObj.FirmNumber,tcProductfilter,tdMarketdate);
            _strErrMsg = objclass.gcErrormessage;

            // An empty-recordset message skips the error check, so the caller receives whatever
            // table came back instead of an exception.
            if (!(_strErrMsg.Contains("Recordset is empty")))
            {
                if ((ErrorHelper.HasError(_strErrMsg)))
                {
                    throw new Exception(_strErrMsg);
                }
            }
            return dtShortages;
        }

        public DataTable InternalMarketShortage(string NodelFilter, string PhysicalFilter, string DematFilter, string SettlementFilter, string Exchange, string BookType, int Settlement, int AllowReduction, string InternalCode)
        {
            Shortage.Shortdelivery lbShortageObj = new Shortage.Shortdelivery();
            // Same routine and arguments as getInterMktShort except that the first argument is 1
            // instead of 2.
            DataTable dtShortages = lbShortageObj.InternalmarketShortage(1, 0, "Dairy", "", "", 0, Exchange, BookType, Settlement, NodelFilter, PhysicalFilter, DematFilter, objclass, SettlementFilter, objclassAddon);
            _strErrMsg = objclass.gcErrormessage;
            if (!(_strErrMsg.Contains("Recordset is empty")))
            {
                if ((ErrorHelper.HasError(_strErrMsg)))
                {
                    throw new Exception(_strErrMsg);
                }
            }
            return dtShortages;
        }

        public DataTable getInterMktShort(string NodelFilter, string PhysicalFilter, string DematFilter, string SettlementFilter, string Exchange, string BookType, int Settlement)
        {
            Shortage.Shortdelivery lbShortageObj = new Shortage.Shortdelivery();
            // Fixed first argument 2 distinguishes this call from InternalMarketShortage, which
            // passes 1.
            DataTable dtShortages = lbShortageObj.InternalmarketShortage(2, 0, "Dairy", "", "", 0, Exchange, BookType, Settlement, NodelFilter, PhysicalFilter, DematFilter, objclass, SettlementFilter, objclassAddon);
            _strErrMsg = objclass.gcErrormessage;
            if (!(_strErrMsg.Contains("Recordset is empty")))
            {
                if ((ErrorHelper.HasError(_strErrMsg)))
                {
                    throw new Exception(_strErrMsg);
                }
            }
            return dtShortages;
        }


        public DataSet GetInternalCode(string InternalCode)
        {
            DataSet dtdisintershortages = new DataSet();
            DbCommand Objcmd = null;
            string SQL = string.Empty;

            try
            {
                // Maps single-letter codes to labels: segment C/D becomes Cash/Derivatives, and
                // exchange and book type N/B become NSE/BSE; any other code leaves the CASE result
                // NULL.
                SQL = "SELECT DISTINCT (CASE WHEN trim(Dis.SEGMENT) = 'C' THEN 'Cash' ELSE (CASE WHEN trim(Dis.SEGMENT) = 'D' THEN 'Derivatives' END) END) SEGMENT, (CASE WHEN trim(Dis.Exchange) = 'N' THEN 'NSE' ELSE (CASE WHEN trim(Dis.Exchange) = 'B' THEN 'BSE' END) END) Exchange,";
                SQL = SQL + " (Case when Dis.Bktype = 'N' THEN 'NSE' ELSE (Case when Dis.Bktype = 'B' THEN 'BSE' END) END) BkType, Dis.Settno, Dis.Internalcode, Dis.Shortqty, Dis.Allocqty, Dis.Remainingqty";
                // Single quotes are doubled and null becomes an empty string, so a code such as
                // AB'C is sent as 'AB''C' and stays inside the literal.
                SQL = SQL + " FROM Disintermktshortage Dis WHERE Dis.INTERNALCODE = '" + (InternalCode ?? string.Empty).Replace("'", "''") + "'";
                SQL = SQL + " AND trim(Dis.Firmnumber) = '" + (CurrUserObj.FirmNumber ?? string.Empty).Replace("'", "''") + "' ORDER BY SETTNO";

                Objcmd = this._DBInstance.GetSqlStringCommand(SQL);
                // Registers a cursor parameter named io_curdata through DBHelper before the
                // dataset is filled.
                DBHelper.AddCursor(ref Objcmd, "io_curdata");
                dtdisintershortages = this._DBInstance.ExecuteDataSet(Objcmd);
            }
            finally
            {
                // Runs whether or not the query throws, so the command is always disposed before
                // the DataSet is returned.
                if ((Objcmd != null))
                {
                    Objcmd.Dispose();
                }
            }
            return dtdisintershortages;
        }

        public DataTable GetShortageXMLFile(string XmlFileName, string FilePath, string FilterCriteria, string tcInternalcode)
        {
            Shortage.Shortdelivery lbShortageObj = new Shortage.Shortdelivery();
            // There is no empty-recordset exemption here, so any message ErrorHelper flags raises
            // an exception.
            DataTable dtShortages = lbShortageObj.updateInternalMktShortage(objclass, XmlFileName, FilePath,tcInternalcode);
            _strErrMsg = objclass.gcErrormessage;
            if ((ErrorHelper.HasError(_strErrMsg)))
            {
                throw new Exception(_strErrMsg);
            }
            return dtShortages;
        }
    }
}
