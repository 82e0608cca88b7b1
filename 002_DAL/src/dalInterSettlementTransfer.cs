/*
 * Reads demat instruction data for one user by combining a direct SQL query on the Enterprise
 * Library Database with calls into the Ldcommon and dematInstructions components. The constructor
 * resolves the Database from the user and initialises a connection on one ldclasslibrary instance,
 * and every component call afterwards receives that same instance. Each instruction method first
 * records an option-history entry for its screen, then calls the component. It then reads
 * gcErrormessage from the shared instance and throws if ErrorHelper reports an error. Its finally
 * block calls DBConnection.Kill on that instance whether or not the call failed.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using System.Transactions;

using Microsoft.Practices.EnterpriseLibrary.Data;


using Model;

namespace DAL
{
    public class dalInterSettlementTransfer:DalDispose
    {
        Database Db;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser _CurrUserObj;
        string _errormessage;
        Ldcommon.ldclasslibrary _gloledcommclass = null;
        /// <summary>
        /// The Database and the ldclasslibrary connection must both be set here, because the
        /// instruction methods rely on the connection having been initialised.
        /// </summary>
        public dalInterSettlementTransfer(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            Db = DBHelper.GetDatabase(CurrUserObj);
            this._gloledcommclass = new Ldcommon.ldclasslibrary();
            string _Message = DBConnection.Initconnection(CurrUserObj, _gloledcommclass, "");

        }
        public modUser CurrUserObj
        {
            get { return _CurrUserObj; }

            set
            {
                _CurrUserObj = value;
            }
        }


        /// <summary>
        /// Returns the depositories mapped to the user's firm number as data_value/data_text pairs
        /// ordered by depository id. Any single quote in the firm number is doubled before it goes
        /// into the SQL text.
        /// </summary>
        public DataSet GetDepositor()
        {
            DataSet ds = new DataSet();
            DbCommand dcmd = null;
            string sql = string.Empty;
            try
            {
                sql = "select depchar as data_value,depositoryname as data_text";
                sql = sql + " from depdepository";
                sql = sql + " inner join storages.ldstobdepmap on storages.ldstobdepmap.depid=depdepository.depid";
                sql = sql + " where storages.ldstobdepmap.stobcode='" + Convert.ToString(CurrUserObj.FirmNumber).Replace("'", "''") + "'";
                sql = sql + " order by depdepository.depid";
                dcmd = Db.GetSqlStringCommand(sql);
                // Registers a cursor named cur_ds on the command through DBHelper before it is
                // executed.
                DBHelper.AddCursor(ref dcmd, "cur_ds");
                ds = Db.ExecuteDataSet(dcmd);

            }

            finally
            {
                // There is no catch block, so a query failure still reaches the caller after the
                // command is disposed.
                if (dcmd != null)
                {
                    dcmd.Dispose();
                }
            }
            return ds;
        } 
        public DataTable GetSlipBook()
        {
             // A fresh ldclasslibrary makes the call, but the connected shared instance is passed
             // as its last argument.
             Ldcommon.ldclasslibrary loldladdon = new Ldcommon.ldclasslibrary();
             DataTable dt = loldladdon.getslipbook(1, 0, "", "", "", _gloledcommclass);
             return dt;
        }
        public DataSet GetInterSettlementTransfer(long tnLastserialno, string tcSlipbookxmlfile, string tcDpid, string tcDepository, int tnOptionselected, string tcExchangecode, DateTime tdExecutiondate, int tnEntireserialno, long tnStartserial, long tnEndserial, string tcParentbroker, string tcOperation, int tnReinitialize, int tnClubisin, string tcOrderby, double tnMarketvalue)
        {
            DataSet _dtds = null;
            try
            {
               
                // Screen 322 is the id this call is logged under in the option history.
                int lnScreenId = 322;
                string strwhere = "execution date = '' ";
                new dalLDClassLibrary(CurrUserObj).OptionHistory(blloptions.DematInstructions, strwhere, lnScreenId, "");

                Ldcommon.ldclasslibrary loldladdon = new Ldcommon.ldclasslibrary();
                DataTable dt = loldladdon.getslipbook(1, 0, "", "", "", _gloledcommclass);
                dt.TableName = "slipbook";
                // The path is the download folder, a backslash, a new GUID and ".xml". Because
                // each call gets a distinct file name, two calls never write to the same file.
                string lcfile = string.Format(@"{0}\" + Guid.NewGuid().ToString() + ".xml", bllBase.getDownloadPath());
                // The schema is written along with the rows, so whatever reads the file can
                // rebuild the slip book columns and types.
                dt.WriteXml(lcfile, XmlWriteMode.WriteSchema);
                dematInstructions.deminst gloldeminst = new dematInstructions.deminst();
                int tnFirstExchangeOfProduct = 0;
                // The option is fixed at 1, the execution date is cut to its date part, and the
                // final argument is always 0.
                _dtds = gloldeminst.DematInstruction(_gloledcommclass, tnLastserialno, lcfile, tcDpid, tcDepository, 1, tcExchangecode, tdExecutiondate.Date, tnEntireserialno, tnStartserial, tnEndserial, tcParentbroker, tcOperation, tnReinitialize, tnClubisin, tcOrderby, tnMarketvalue, tnFirstExchangeOfProduct);
                _errormessage = _gloledcommclass.gcErrormessage;
                // The component reports failure through gcErrormessage rather than by throwing, so
                // this check turns that message into an exception.
                if (ErrorHelper.HasError(_errormessage)) throw (new Exception(_errormessage));
                return _dtds;
            }
            finally
            {
                DBConnection.Kill(_gloledcommclass);
            }
        }
        public DataTable PledgeInstruction(int tnEntireserial, int tnStartserialno, int tnEndserialno, DateTime tdExecutiondate, DateTime tdMarketdate)
        {
            try
            {
                int lnScreenId = 1571;
                // Both dates are written as four-digit year, month and day separated by slashes,
                // and the text is stored only in the option history.
                string strwhere = "ExecutionDate = '" + tdExecutiondate.ToString("yyyy/MM/dd") + "' AND Market Date = '" + tdMarketdate.ToString("yyyy/MM/dd") + "'";
                new dalLDClassLibrary(CurrUserObj).OptionHistory(blloptions.DematInstructions, strwhere, lnScreenId, "");

                DataTable dttable = new DataTable();
                dematInstructions.deminst gloldeminst = new dematInstructions.deminst();
                dttable = gloldeminst.PledgeInstruction(_gloledcommclass, tnEntireserial, tnStartserialno, tnEndserialno, tdExecutiondate, tdMarketdate);
                _errormessage = _gloledcommclass.gcErrormessage;
                if (ErrorHelper.HasError(_errormessage)) throw (new Exception(_errormessage));
                return dttable;
            }
            finally
            {
                DBConnection.Kill(_gloledcommclass);
            }
        }

        public DataTable UnPledgeInstruction(int tnEntireserial, int tnStartserialno, int tnEndserialno, DateTime tdExecutiondate)
        {
            try
            {
                int lnScreenId = 1573;
                string strwhere = "ExecutionDate = '" + tdExecutiondate.ToString("yyyy/MM/dd") + "'";
                // This call is recorded under the BulkDematMarginPledgeMove option instead of
                // DematInstructions.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(blloptions.BulkDematMarginPledgeMove, strwhere, lnScreenId, "");
                DataTable dttable = new DataTable();
                dematInstructions.deminst gloldeminst = new dematInstructions.deminst();

                dttable = gloldeminst.UnPledgeInstruction(_gloledcommclass, tnEntireserial, tnStartserialno, tnEndserialno, tdExecutiondate);
                // The table is written to this fixed path before the error check, so the file is
                // written even when the component reported an error.
                DALHelper.DataTableToXml("d:\\loutdemat.xml", dttable);
                _errormessage = _gloledcommclass.gcErrormessage;
                if (ErrorHelper.HasError(_errormessage)) throw (new Exception(_errormessage));
                return dttable;
            }
            finally
            {
                DBConnection.Kill(_gloledcommclass);
            }
        }
    }
}
