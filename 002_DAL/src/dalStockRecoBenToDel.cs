/*
 * Serves stock-reconciliation, ledger-funded-position and stock-valuation tables for one user over
 * a connection helper, objconnectivity, that the constructor prepares with
 * DBConnection.Initconnection. Each method writes an option-history entry, calls an external
 * worker with that helper and checks the helper's error text. Every method's finally passes
 * objconnectivity to DBConnection.Kill, whether the call returned or threw. StockrecoBreakup and
 * getStockValuation turn failures into FaultException with the first three characters of the
 * message removed, while Stockreco lets its exceptions pass out unchanged.
 */
using System;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.SqlClient;
using System.ServiceModel;

using Ldcommon;




namespace DAL
{
    public class dalStockRecoBenToDel : DalDispose
    {
        #region " Enums "
        #endregion

        #region " Declared Varibles "
        /// <summary>
        /// Backing field for the static currentDatabase property, hidden from the debugger; being
        /// static, it is shared by all instances.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private static Microsoft.Practices.EnterpriseLibrary.Data.Database currentDatabaseValue;

        /// <summary>
        /// Backing field for currentOracleDatabase, also static and hidden from the debugger.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private static Microsoft.Practices.EnterpriseLibrary.Data.Oracle.OracleDatabase currentOracleDatabaseValue;


        /// <summary>
        /// Helper passed to every worker; its gcErrormessage is read after each call.
        /// </summary>
        private ldclasslibrary objconnectivity = null;
        private Model.modUser currUser = null;
        /// <summary>
        /// Holds the error text last copied from objconnectivity. Stockreco and StockrecoBreakup
        /// overwrite it on each call.
        /// </summary>
        private String gcErrormessage = String.Empty;
        #endregion

        #region " Constructors "
        //---------------------------------------------------------------------
        //Name      : dalStockRecoBenToDel
        //Purpose   : Constructor to set the Connection for Property handling
        //Input     : None.
        //Output    : None.
        //---------------------------------------------------------------------
        public dalStockRecoBenToDel(Model.modUser currUser)
        {
            this.objconnectivity = new ldclasslibrary();
            this.currUser = currUser;
            string cErrormsg = DBConnection.Initconnection(currUser, this.objconnectivity, "");
        }
        #endregion

        #region " Properties "
        //---------------------------------------------------------------------
        //Name      : currentDatabase
        //Purpose   : Property to get the current database handler
        //Input     : None.
        //Output    : None.
        //---------------------------------------------------------------------
        public static Microsoft.Practices.EnterpriseLibrary.Data.Database currentDatabase
        {
            get
            {
                return currentDatabaseValue;
            }
            set
            {
                currentDatabaseValue = value;
            }
        }



        //---------------------------------------------------------------------
        public static Microsoft.Practices.EnterpriseLibrary.Data.Oracle.OracleDatabase currentOracleDatabase
        {
            get
            {
                return currentOracleDatabaseValue;
            }
            set
            {
                currentOracleDatabaseValue = value;
            }
        }
        #endregion

        #region " Public Functions "

        /// <summary>
        /// OptionType "EqBen" changes the whole method: a different log text, option number 3015
        /// instead of 1691, and the sebimtf.Sebimtfdetails worker instead of todeleqben.Stockreco.
        /// There is no catch here, so callers see the original exception rather than a
        /// FaultException.
        /// </summary>
        public DataTable Stockreco(DateTime tdPayindate, int tnAngleselection, DateTime tdAuctionPayindate, DateTime tdCloseoutdate, string OptionType)
        {

            DataTable ldtbStockreco = null;
            Todeliverequalbenstock.todeleqben obj = new Todeliverequalbenstock.todeleqben();
            try
            {
                string ParamValues = "tdPayindate:" + tdPayindate.ToString(("dd/MMM/yyyy"));
                ParamValues = ParamValues + ",tdAuctionPayindate:" + tdAuctionPayindate.ToString(("dd/MMM/yyyy"));
                ParamValues = ParamValues + ",tdCloseoutdate:" + tdCloseoutdate.ToString(("dd/MMM/yyyy"));
                // The default log text labels each date in dd/MMM/yyyy form and ends with a comma.
                ParamValues = ParamValues + ",";
                int lnOptionNo = 1691;
                if (OptionType == "EqBen") {
                    // The EqBen text replaces the default text entirely and leaves out the
                    // close-out date.
                    ParamValues = "EqBen" + ",tdPayindate:" + tdPayindate.ToString(("dd/MMM/yyyy")) + ",tdAuctionPayindate:" + tdAuctionPayindate.ToString(("dd/MMM/yyyy")) + ",";
                    lnOptionNo = 3015;
                }
                new dalLDClassLibrary(currUser).OptionHistory("alderia", ParamValues, lnOptionNo, "I", "", "", 0, true, 1);
                sebimtf.Sebimtfdetails objdetails = new sebimtf.Sebimtfdetails();
                if (OptionType == "EqBen")
                {
                    // Dates are passed with .Date, which drops any time of day; tdCloseoutdate is
                    // not used on this path.
                    ldtbStockreco = objdetails.SebimtfLedgerfundedposition(this.objconnectivity, tdPayindate.Date, tdAuctionPayindate.Date, tnAngleselection);
                    gcErrormessage = this.objconnectivity.gcErrormessage;
                    if (ErrorHelper.HasError(gcErrormessage))
                    {
                        // Error text containing ORA-20001 is tolerated, and the table is returned;
                        // any other error is thrown.
                        if (!gcErrormessage.Contains("ORA-20001"))
                        {
                            throw new Exception(gcErrormessage);
                        }
                    }
                }
                else
                {
                    ldtbStockreco = obj.Stockreco(tdPayindate, tnAngleselection, this.objconnectivity, tdAuctionPayindate, tdCloseoutdate);
                    gcErrormessage = this.objconnectivity.gcErrormessage;
                    if (ErrorHelper.HasError(gcErrormessage))
                        throw new Exception(gcErrormessage);
                }
            }
            finally
            {
                // The helper is handed to Kill before the todeleqben worker is disposed. The
                // worker is created and disposed even on the EqBen path, which does not call it.
                DBConnection.Kill(this.objconnectivity);
                obj.Dispose();
                obj = null;
            }
            return ldtbStockreco;
        }
        //---------------------------------------------------------------------

        public DataTable StockrecoBreakup(DateTime tdPayindate, int tnAngleselection, string tcClientcode, string tcBranchcode, string tcScripcode, DateTime tdAuctionPayindate, DateTime tdCloseoutdate)
        {
            DataTable ldtbStockreco = null;
            Todeliverequalbenstock.todeleqben obj = new Todeliverequalbenstock.todeleqben();

            try
            {
                string ParamValues = "tcClientcode:" + tcClientcode + ",tcScripcode:" + tcScripcode + ",tdPayindate:" + tdPayindate.ToString(("dd/MMM/yyyy")) + ",tdAuctionPayindate:" + tdAuctionPayindate.ToString(("dd/MMM/yyyy")) + ",tdCloseoutdate:" + tdCloseoutdate.ToString(("dd/MMM/yyyy")) + ",tnAngleselection:";
                // Logged under option number 1691, the same number the default Stockreco path
                // uses.
                new dalLDClassLibrary(currUser).OptionHistory("alderia", ParamValues, 1691, "I", "", "", 0, true, 1);

                ldtbStockreco = obj.Clistockreco(tdPayindate, tnAngleselection, this.objconnectivity, tcClientcode, tcBranchcode, tcScripcode, tdAuctionPayindate, tdCloseoutdate);

                gcErrormessage = this.objconnectivity.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);
            }

            catch (Exception ex)
            {
                // Every exception, including the one thrown above for a helper error, is rethrown
                // as a FaultException with the first three characters of its message removed.
                throw new FaultException(ex.Message.Substring(3).ToString());
            }

            finally
            {
                DBConnection.Kill(this.objconnectivity);
                obj.Dispose();
                obj = null;
            }
            return ldtbStockreco;
        }
        //---------------------------------------------------------------------
        public DataTable getStockValuation(int tnAngleselection, DateTime tdHoldingupto)
        {

            DataTable ldtbbenholding = null;
            try
            {
                beneficiaryholding.benholding objbenholding = new beneficiaryholding.benholding();
                // The worker runs before the history entry is written, so the entry is recorded
                // even when the worker returns null.
                ldtbbenholding = objbenholding.DematStockvalue(tnAngleselection, tdHoldingupto, this.objconnectivity);
                // Angle 1 logs under option 1879 with a tdPayindate label; any other angle logs
                // under 1882 with a Ledger Funded Position label.
                if (tnAngleselection == 1)
                {
                    string ParamValues = "tdPayindate" + tdHoldingupto.ToString(("dd/MMM/yyyy")) + ",";
                    new dalLDClassLibrary(currUser).OptionHistory("alderia", ParamValues, 1879, "I", "", "", 0, true, 1);
                }
                else
                {
                    string ParamValues = "Ledger Funded Position : tdHoldingupto" + tdHoldingupto.ToString(("dd/MMM/yyyy")) + ",";
                    new dalLDClassLibrary(currUser).OptionHistory("alderia", ParamValues, 1882, "I", "", "", 0, true, 1);
                }
                // Null is the failure signal here, and gcErrormessage is read directly from the
                // helper without being copied into the field. The FaultException thrown is caught
                // and rewrapped below.
                if (ldtbbenholding == null)
                {
                    throw new FaultException(objconnectivity.gcErrormessage);
                }
            }
            catch (Exception ex)
            {
                throw new FaultException(ex.Message.Substring(3).ToString());
            }
            finally
            {
                DBConnection.Kill(this.objconnectivity);
            }
            return ldtbbenholding;
        }
        #endregion
    }
}
