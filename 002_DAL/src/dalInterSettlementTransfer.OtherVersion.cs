/*
 * Serves inter-settlement transfer and pledge work for one user. The constructor gets an
 * Enterprise Library Database for the user and opens a connection on a shared ldclasslibrary
 * instance. GetDepositor queries the depository list directly through that Database, and
 * GetSlipBook reads slip books through the library. The other three methods log an option-history
 * event, call a dematInstructions.deminst routine with _ldclass, turn a gcErrormessage error into
 * an exception, and kill the connection in finally.
 */
using System;
using System.Data;
using WELVAVEX.Windows.BLL;
using WELVAVEX.Windows.Model;
using WELVAVEX.WINDOWS.KeyValues;
using WELVAVEX.WINDOWS.BLL;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Ldcommon;
using dsplstatement;
namespace DAL
{
    public class dalInterSettlementTransfer
    {
        #region "Database object"
        /// <summary>
        /// Enterprise Library database for CurrUserObj; only GetDepositor's SQL command uses it.
        /// </summary>
        Database MyDb;
        string tcErrormsg = null;
        Model.modUser _CurrUserObj;
        /// <summary>
        /// Shared by all calls: it carries the connection opened in the constructor and each
        /// routine's error text. Three of the methods kill its connection in finally.
        /// </summary>
        Ldcommon.ldclasslibrary _ldclass = null;
        #endregion

        #region "Constructors "

        public dalInterSettlementTransfer(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            // GetDepositor depends on this Database; the other methods work through _ldclass.
            MyDb = DBHelper.GetDatabase(CurrUserObj);
            _ldclass = new Ldcommon.ldclasslibrary();
            System.String initconnectrtn = DBConnection.Initconnection(CurrUserObj, _ldclass, "");
        }

        #endregion

        #region "Properties"

        public Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        #endregion

        #region public spreads"

        /// <summary>
        /// Gets the Depositor
        /// </summary>
        /// <returns></returns>
        public DataSet GetDepositor()
        {
            DataSet dsreturn = new DataSet();
            DbCommand cmd = null;
            string str = string.Empty;
            try
            {
                // The three DPSysAungleselectfn calls add apikey, dpid and urlname columns to each
                // row, computed from that row's dpid and depository.
                str = " Select dp_name,dpid,depository ";

                str += " ,DPSysAungleselectfn('apikey','',dpid,depository,'') apikey,  ";
                str += " DPSysAungleselectfn('dpid','',dpid,depository,'') dpid, ";
                str += " DPSysAungleselectfn('urlname','',dpid,depository,'') urlname ";
                // Only rows with Irecordstatus 0 that belong to the current user's firm are
                // returned, sorted by dp_name.
                str += " From view_demdpdtl a where Irecordstatus=0 and Cfirmno ='" + CurrUserObj.FirmNumber + "' ";
                str += " Order by dp_name ";

                cmd = MyDb.GetSqlStringCommand(str);
                // Adds a cursor parameter named C to the command before it runs; the result lands
                // in the returned DataSet.
                DBHelper.AddCursor(ref cmd, "C");
                dsreturn = MyDb.ExecuteDataSet(cmd);
            }
            finally
            {
                // The command is disposed even when execution throws. The DataSet is returned only
                // after a successful run.
                if (cmd != null)
                    cmd.Dispose();
            }
            return dsreturn;
        }

        /// <summary>
        ///  Gets the slipbook
        /// </summary>
        /// <returns></returns>
        public DataTable GetSlipBook()
        {
            // Unlike the instruction methods, this leaves the connection open and does not check
            // gcErrormessage, so the caller gets whatever table the routine returned.
            Ldcommon.ldclasslibrary obj = new Ldcommon.ldclasslibrary();
            DataTable dt = obj.getslipbook(1, 0, "", "", "", _ldclass);
            return dt;
        }

        /// <summary>
        /// This routine populates data in the datagridview 
        /// </summary>
        /// <param name="tnLastserialno">optional</param>
        /// <param name="tcSlipbookxmlfile">mandatory</param>
        /// <param name="tcDpid">mandatory</param>
        /// <param name="tcDepository">mandatory</param>
        /// <param name="tnOptionselected">mandatory</param>
        /// <param name="tcExchangecode">optional</param>
        /// <param name="tdExecutiondate">mandatory</param>
        /// <param name="tnEntireserialno">mandatory</param>
        /// <param name="tnStartserial">mandatory</param>
        /// <param name="tnEndserial">mandatory</param>
        /// <param name="tcParentbroker">optional</param>
        /// <param name="tcOperation">mandatory</param>
        /// <param name="tnReinitialize">1 - Y / 0 - N</param>
        /// <param name="tnClubisin">optional</param>
        /// <param name="tcOrderby">optional</param>
        /// <returns></returns>
        public DataSet GetInterSettlementTransfer(System.Int64 tnLastserialno,
                                        System.String tcSlipbookxmlfile,
                                        System.String tcDpid,
                                        System.String tcDepository,
                                        System.Int32 tnOptionselected,
                                        System.String tcExchangecode,
                                        System.DateTime tdExecutiondate,
                                        System.Int32 tnEntireserialno,
                                        System.Int64 tnStartserial,
                                        System.Int64 tnEndserial,
                                        System.String tcParentbroker,
                                        System.String tcOperation,
                                        System.Int32 tnReinitialize,
                                        System.Int32 tnClubisin,
                                        System.String tcOrderby)

        {
            DataSet dsReturn = null;

            try
            {
                // History is written before any work, so the event is logged even if the slip book
                // read or the instruction call fails later. The description is empty.
                System.Int32 tcEventCode = 322;
                System.String tcEventdesc = "";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("DEMAT", tcEventdesc, tcEventCode);


                Ldcommon.ldclasslibrary clkxml = new Ldcommon.ldclasslibrary();
                // The slip book is read fresh and written to disk because DematInstruction takes
                // it as an XML file path.
                DataTable dtxml = clkxml.getslipbook(1, 0, "", "", "", _ldclass);

                dtxml.TableName = "table1";
                // A GUID name under the download path gives each call its own file. WriteSchema
                // stores the column definitions alongside the rows, so the table can be rebuilt
                // when the file is read.
                String xmlpath = String.Format("{0}" + Guid.NewGuid().ToString() + "" + ".xml", bllBase.getDownloadPath());
                dtxml.WriteXml(xmlpath, XmlWriteMode.WriteSchema);

                dematInstructions.deminst obj = new dematInstructions.deminst();
                // The option is fixed at 1, and the execution date is cut to its Date part,
                // dropping any time of day. The other inputs go through as given.
                dsReturn = obj.DematInstruction(
                                                _ldclass, tnLastserialno,
                                                xmlpath,
                                                tcDpid,
                                                tcDepository,
                                                1,
                                                tcExchangecode,
                                                tdExecutiondate.Date,
                                                tnEntireserialno,
                                                tnStartserial,
                                                tnEndserial,
                                                tcParentbroker,
                                                tcOperation,
                                                tnReinitialize,
                                                tnClubisin,
                                                tcOrderby);

                tcErrormsg = _ldclass.gcErrormessage;

                // Only the error text left after DematInstruction is checked here. The dataset is
                // returned only when that text shows no error.
                if (ErrorHelper.HasError(tcErrormsg))
                    throw new Exception(tcErrormsg);
                return dsReturn;
            }
            finally
            {
                //Kill the DB Connection after all the datarows are retrieved
                DBConnection.Kill(_ldclass);
            }
        }

        /// <summary>
        ///  This routine Executes the Pledge instruction
        /// </summary>
        /// <param name="tnEntireserial">optional</param>
        /// <param name="tnStartserialno">mandatory</param>
        /// <param name="tnEndserialno">mandatory</param>
        /// <param name="tdExecutiondate">mandatory</param>
        /// <param name="tdMarketdate">mandatory</param>
        /// <returns></returns>
        public DataTable PledgeInstruction(
                                                System.Int32 tnEntireserial,
                                                System.Int32 tnStartserialno,
                                                System.Int32 tnEndserialno,
                                                System.DateTime tdExecutiondate,
                                                System.DateTime tdMarketdate)
        {
            try
            {
                // Logs under DEMAT, with both dates in the description, before the instruction
                // runs.
                System.Int32 tcEventCode = 1571;
                System.String tcEventdesc = "Executed on " + tdExecutiondate + " for  " + tdMarketdate;
                new dalLDClassLibrary(CurrUserObj).OptionHistory("DEMAT", tcEventdesc, tcEventCode);
                DataTable tbeturn = new DataTable();
                dematInstructions.deminst obj = new dematInstructions.deminst();
                // Serial numbers here are Int32, whereas GetInterSettlementTransfer takes its
                // serial range as Int64.
                tbeturn = obj.PledgeInstruction(_ldclass, tnEntireserial, tnStartserialno, tnEndserialno, tdExecutiondate, tdMarketdate);
                tcErrormsg = _ldclass.gcErrormessage;

                if (ErrorHelper.HasError(tcErrormsg))
                    throw new Exception(tcErrormsg);
                return tbeturn;
            }
            finally
            {
                //Kill the DB Connection after all the datarows are retrieved
                DBConnection.Kill(_ldclass);
            }
        }

        /// <summary>
        /// This routine Executes the UnPledgeInstruction 
        /// </summary>
        /// <param name="tnEntireserial">optional</param>
        /// <param name="tnStartserialno">mandatory</param>
        /// <param name="tnEndserialno">mandatory</param>
        /// <param name="tdExecutiondate">mandaoty</param>
        /// <returns></returns>
        public DataTable UnPledgeInstruction(
                                        System.Int32 tnEntireserial,
                                        System.Int32 tnStartserialno,
                                        System.Int32 tnEndserialno,
                                        System.DateTime tdExecutiondate)
        {
            try
            {
                System.Int32 tcEventCode = 1573;
                System.String tcEventdesc = "Executed on " + tdExecutiondate + "";
                // This event is logged under PLEDGE rather than DEMAT, with only the execution
                // date in its description.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("PLEDGE", tcEventdesc, tcEventCode);
                DataTable tbeturn = new DataTable();
                dematInstructions.deminst obj = new dematInstructions.deminst();
                tbeturn = obj.UnPledgeInstruction(_ldclass, tnEntireserial, tnStartserialno, tnEndserialno, tdExecutiondate);
                // The returned table is passed to DataTableToXml before the error check, so that
                // step runs even when an error is about to be raised.
                DALHelper.DataTableToXml("xinterdppyoutultra", tbeturn);
                tcErrormsg = _ldclass.gcErrormessage;

                if (ErrorHelper.HasError(tcErrormsg))
                    throw new Exception(tcErrormsg);
                return tbeturn;
            }
            finally
            {
                //Kill the DB Connection after all the datarows are retrieved
                DBConnection.Kill(_ldclass);
            }
        }

        #endregion
    }
}
