/*
 * Exposes shortage-delivery and internal-market shortage data for the current user's firm by
 * calling Shortage.Shortdelivery routines. It also runs a direct query on AUTOALLOCATION and an
 * export or update step for internal-market shortage files. The constructor picks the Enterprise
 * Library Database for the user, creates two ldclasslibrary objects and opens the connection on
 * objLdlibrary, which is handed to every Shortdelivery call. After each call the wrapper reads
 * objLdlibrary.gcErrormessage and throws if ErrorHelper.HasError flags it; the three shortage
 * queries skip that check when the message contains General.gcStrBalanceFile. Every Shortdelivery
 * wrapper passes objLdlibrary to DBConnection.Kill in a finally block, whether or not the call
 * throws.
 */
#region Using Directives

using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;
using Shortage;

#endregion Using Directives

namespace DAL
{
    /// <summary>
    ///    Data access class for shortage allocation
    /// </summary>
    public class dalShortageAllocation : DalDispose    {

        #region Class Level Declarations

        /// <summary>
        /// Enterprise Library database chosen from CurrUserObj in the constructor; only
        /// GetInternalCode uses it.
        /// </summary>
        Database odatabase;

        /// <summary>
        /// Hidden from the debugger's variable views; callers reach it through CurrUserObj.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser  _CurrUserObj;

        /// <summary>
        /// Holds the error text read from objLdlibrary after the most recent Shortdelivery call.
        /// </summary>
        string gstrErrormessage;

        /// <summary>
        /// Carries the connection into each Shortdelivery call and is passed to DBConnection.Kill
        /// when each wrapper finishes.
        /// </summary>
        Ldcommon.ldclasslibrary objLdlibrary = null;

        /// <summary>
        /// Passed with objLdlibrary to the shortage queries; no connection is initialised on it
        /// here.
        /// </summary>
        Ldcommon.ldclasslibrary objAddons = null;

        #endregion Class Level Declarations

        #region Class Constructors

        public dalShortageAllocation(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            odatabase = DBHelper.GetDatabase(CurrUserObj);

            objLdlibrary = new Ldcommon.ldclasslibrary();
            objAddons = new Ldcommon.ldclasslibrary();
          
            // Opens the connection on objLdlibrary only; objAddons gets none.
            string strError = DBConnection.Initconnection(CurrUserObj, objLdlibrary, "");
          }

        public Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        /// <summary>
        /// Returns the mode-4 shortage-delivery table for the given exchange, book type and
        /// settlement, narrowed by the nodal, physical, demat, settlement and product filters and
        /// the market date.
        /// </summary>
        public DataTable ShortageDeliveries(   string   NodelFilter,
                                                 string   PhysicalFilter,
                                                 string   DematFilter, 
                                                 string   SettlementFilter,

                                                            string Exchange,
                                                            string BookType,
                                                            int    Settlement,
                                                            int    AllowReduction,
                                                            string InternalCode,
                                                            string tcProductfilter, DateTime tdMarketdate)
        {
            DataTable dt = new DataTable();

            try
            {
                var ShortDeValue = new Shortage.Shortdelivery();

                // General.gcallsAll fills the third argument, and the firm number is taken from
                // the current user rather than from a parameter.
                dt = ShortDeValue.Shortagedeliveries(        4,
                                                           0,
                                                           General.gcallsAll,
                                                           "",
                                                          "",
                                                          1,
                                                          "",

                                                          Exchange,
                                                          BookType,
                                                          Settlement,

                                                          NodelFilter,
                                                          PhysicalFilter,
                                                          DematFilter,
                                                          objLdlibrary, SettlementFilter, "", objAddons, "",
                                                          CurrUserObj.FirmNumber, tcProductfilter,tdMarketdate);


            
                gstrErrormessage = objLdlibrary.gcErrormessage;

                // A message containing General.gcStrBalanceFile is exempt from the error check, so
                // in that case the table is returned instead of an exception.
                if (! gstrErrormessage.Contains(General.gcStrBalanceFile))
                {
                    if (ErrorHelper.HasError(gstrErrormessage)) { throw new Exception(gstrErrormessage); }
                }

            }
            finally
            {
                // Runs on every exit path, including when the call or the error check throws,
                // handing objLdlibrary to DBConnection.Kill.
                DBConnection.Kill(objLdlibrary);
            }
            return dt; 
        }

        /// <summary>
        /// The caller chooses the Shortdelivery mode through lnAngleSele; getInterMktShort is the
        /// same call with the mode fixed at 2.
        /// </summary>
        public DataTable InternalMarketShortage(string NodelFilter,
                                                 string PhysicalFilter,
                                                 string DematFilter,
                                                 string SettlementFilter,

                                                 string Exchange,
                                                 string BookType,
                                                 int Settlement,
                                                 int AllowReduction,
                                                 string InternalCode, int lnAngleSele)
        {
           
            DataTable dt = new DataTable();

            try
            {
                var ShortDeValue = new Shortage.Shortdelivery();

                // lnAngleSele goes first; the remaining arguments match those in getInterMktShort.
                dt = ShortDeValue.InternalmarketShortage(  lnAngleSele,
                                                            0,
                                                            General.gcallsAll,
                                                            "",
                                                            "",
                                                            0,

                                                            Exchange,
                                                            BookType,
                                                            Settlement,

                                                            NodelFilter,
                                                            PhysicalFilter,
                                                            DematFilter,
                                                            objLdlibrary,
                                                            SettlementFilter, objAddons);

                gstrErrormessage = objLdlibrary.gcErrormessage;

                if (!gstrErrormessage.Contains(General.gcStrBalanceFile))
                {
                    if (ErrorHelper.HasError(gstrErrormessage)) { throw new Exception(gstrErrormessage); }
                }

            }
            finally
            {
                DBConnection.Kill(objLdlibrary);
                
               }
            return dt;
        }
        //Internal Market Shortage during  AutoAllo
        public DataTable getInterMktShort(  string NodelFilter,
                                            string PhysicalFilter,
                                            string DematFilter,
                                            string SettlementFilter,
                                            string Exchange,
                                            string BookType,
                                            int Settlement
                                            )
        {

            DataTable dt = new DataTable();

            try
            {
                var ShortDeValue = new Shortage.Shortdelivery();

                // With the mode fixed at 2, this returns what InternalMarketShortage returns when
                // it is given lnAngleSele 2 and the same filters.
                dt = ShortDeValue.InternalmarketShortage(  2,
                                                            0,
                                                            General.gcallsAll,
                                                            "",
                                                            "",
                                                            0,

                                                            Exchange,
                                                            BookType,
                                                            Settlement,

                                                            NodelFilter,
                                                            PhysicalFilter,
                                                            DematFilter,
                                                            objLdlibrary,
                                                            SettlementFilter, objAddons);

                gstrErrormessage = objLdlibrary.gcErrormessage;

                if (!gstrErrormessage.Contains(General.gcStrBalanceFile))
                {
                    if (ErrorHelper.HasError(gstrErrormessage)) { throw new Exception(gstrErrormessage); }
                }

            }
            finally
            {
                // Cleanup happens here as in the other wrappers, whether the call succeeds or
                // throws.
                DBConnection.Kill(objLdlibrary);
               }
            return dt;
        }

        public DataSet GetInternalCode(string InternalCode)
        {
            DataSet ds = new DataSet();
            DbCommand insCommand = null;
            string strSQL = string.Empty;
            try
            {

                // Selects the internal code, payout date, receipt date and a status label for
                // matching auto-allocation rows.
                strSQL = " SELECT INTERNALCODE AS INTERNALCODE,PAYOUTDATE AS PAYOUTDATE,RECEIPTDATE AS RECEIPTDATE, ";
                // Status 6, 4 and 5 become Computed, InProcess and Completed; any other status
                // leaves INTERNALSTATUS NULL.
                strSQL += " CASE STATUS WHEN 6 THEN 'Computed' WHEN 4 THEN 'InProcess' WHEN 5 THEN 'Completed' END AS INTERNALSTATUS ";
                strSQL += " FROM AUTOALLOCATION ";
                // The internal code is quoted with single quotes doubled, and null becomes empty.
                // Only rows flagged '1' for internal market and the user's firm match. FirmNumber
                // is appended without quotes, so it must be numeric text for the statement to
                // parse.
                strSQL += " WHERE INTERNALCODE= '" + (InternalCode ?? string.Empty).Replace("'", "''") + "' AND INTERNALMARKETFLAG='1' AND FIRMNO = " + CurrUserObj.FirmNumber;

                insCommand = odatabase.GetSqlStringCommand(@strSQL);

                // Attaches a cursor parameter named cSegg through DBHelper before the dataset is
                // filled.
                DBHelper.AddCursor(ref insCommand, "cSegg");
                ds = odatabase.ExecuteDataSet(insCommand);
              

            }
            finally
            {

                // Disposes the command even when execution throws.
                if (insCommand != null)
                {
                    insCommand.Dispose();
                }
            }
            return ds;
        }

        /// <summary>
        /// When FilePath equals General.gcExportStatusGenerateFiles, the shortage data is exported
        /// and the resulting table is returned. Any other value runs the update step and returns an
        /// empty table.
        /// </summary>
        public DataTable GetShortageXMLFile(string XmlFileName, string FilePath,string FilterCriteria,string tcInternalcode,DateTime tdPayoutdate)
        {
            DataTable dt = new DataTable();
            try
            {

                var objShortage = new Shortage.Shortdelivery();
                if (FilePath == General.gcExportStatusGenerateFiles)
                {
                    // Output goes to bllBase.getDownloadPath() rather than to FilePath, and a
                    // fresh ldclasslibrary is passed as the last argument.
                    dt = objShortage.ExportInternalMktShortage(objLdlibrary, XmlFileName, bllBase.getDownloadPath(), tcInternalcode, new Ldcommon.ldclasslibrary());
                }
                else
                {
                    // This branch leaves dt as the empty table created above, so the caller learns
                    // the outcome only from whether gcErrormessage raises an exception.
                    var blnIsDone = objShortage.updateInternalMktShortage(objLdlibrary, XmlFileName,tcInternalcode,new Ldcommon.ldclasslibrary(),"",tdPayoutdate);
                   
                    
                }
            
                gstrErrormessage = objLdlibrary.gcErrormessage;
                // No gcStrBalanceFile exemption applies here, so any message ErrorHelper flags
                // throws after either branch.
                if (ErrorHelper.HasError(gstrErrormessage)) { throw new Exception(gstrErrormessage); }
                
            }
            finally { DBConnection.Kill(objLdlibrary); }
            return dt;
        }
      
        #endregion Class Constructors
    }
}
