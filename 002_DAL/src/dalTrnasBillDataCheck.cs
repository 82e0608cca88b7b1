/*
 * Runs the transaction-plus-bill data check for a settlement through billfintran, either as an
 * update that returns a success flag or as a processed run that returns a DataSet. The constructor
 * sets the user before resolving the Enterprise Library database from it, then connects an
 * Ldcommon engine. Each method logs a history entry, records its arguments to a text file, calls
 * billfintran, rethrows any engine error text, and releases the connection and helper in finally.
 */
using System;
using System.Data;
using System.Data.Common;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Diagnostics;


namespace DAL
{
    public class dalTrnasBillDataCheck : DalDispose
    {
        Database DB;
        Ldcommon.ldclasslibrary oDBEngine = null;

        #region CommonAccessors
        /// <summary>
        /// Hides the backing field in the debugger so that only the CurrUserObj property is shown.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser _CurrUserObj;
        #endregion

        public dalTrnasBillDataCheck(modUser vCurrUserObj)
        {
            // The user is set through the property first because GetDatabase and Initconnection
            // both read it.
            this.CurrUserObj = vCurrUserObj;
            this.DB = DBHelper.GetDatabase(this.CurrUserObj);
            oDBEngine = new Ldcommon.ldclasslibrary();
            string err = DBConnection.Initconnection(this.CurrUserObj, this.oDBEngine, "");
        }

        public modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        public bool getTransBillDataCheckDetailsUpdate(Model.getSettlementMaster settlementdata,int tnRunRoundoff)
        {
            // Produces text such as Exchange=X1,Group=G1,Date= followed by VALLAN and a trailing
            // comma, for the history entry.
            string tcHisTrig = "Exchange="+settlementdata.EXCHCODE+",Group="+settlementdata.GROUPNAME + ",Date=" + Convert.ToString(settlementdata.VALLAN)+",";

            dalLDClassLibrary objHisOpt = new dalLDClassLibrary(CurrUserObj);
            objHisOpt.OptionHistory("Data Check", tcHisTrig, 571, "1", "", "", 0, true, 1);

            string lcrErrormsg = string.Empty;
            // PadRight(2) turns a one-character group code like A into "A " and leaves longer
            // codes untouched; EXCHCODE is padded to 4 in the same way.
            string lcGROUPCODE = settlementdata.GROUPCODE.PadRight(2);

            billplusfinanceplustran.billfintran tranplusbill = new billplusfinanceplustran.billfintran();
            // The flag takes whatever Tranplusbill returns; if the call throws, the exception
            // propagates after the finally block and nothing is returned.
            bool tnResult = false;
            try
            {
                string lcFileName = "Tranplusbill_DBD.txt";
                // The tilde-joined line repeats the arguments given to Tranplusbill and is written
                // before the call, so it exists even when the call throws; the null-conditional
                // leaves the engine field empty if oDBEngine is null.
                bllBase.FileWrite(lcFileName, settlementdata.EXCHCODE.PadRight(4) + "~" + settlementdata.OPERATION + "~" + settlementdata.GROUPNAME + "~" + lcGROUPCODE + "~" + settlementdata.VALLAN.ToString() + "~" + oDBEngine?.ToString() + "~" + tnRunRoundoff.ToString() + "~" + settlementdata.OP_DATE.ToString());

                tnResult = tranplusbill.Tranplusbill(1, settlementdata.EXCHCODE.PadRight(4), settlementdata.OPERATION, settlementdata.GROUPNAME, lcGROUPCODE, settlementdata.VALLAN, oDBEngine, tnRunRoundoff, settlementdata.OP_DATE);

                lcrErrormsg = oDBEngine.gcErrormessage;
                if (ErrorHelper.HasError(lcrErrormsg))
                {
                    throw new Exception(lcrErrormsg);
                }
            }
            finally
            {
                DBConnection.Kill(this.oDBEngine);
                tranplusbill.Dispose();
                tranplusbill = null;
            }
            return tnResult;
        }

        public DataSet getTransBillDataCheckDetails(Model.getSettlementMaster settlementdata,int tnRunRoundoff)
        {
            string tcHisTrig = "Exchange=" + settlementdata.EXCHCODE + ",Group=" + settlementdata.GROUPNAME + ",Date=" + Convert.ToString(settlementdata.VALLAN) + ",";

            dalLDClassLibrary objHisOpt = new dalLDClassLibrary(CurrUserObj);
            objHisOpt.OptionHistory("Data Check", tcHisTrig, 571, "1", "", "", 0, true, 1);

            string lcrErrormsg = string.Empty;
            DataSet DS = new DataSet();
            string lcGROUPCODE = settlementdata.GROUPCODE.PadRight(2);

            billplusfinanceplustran.billfintran tranplusbill = new billplusfinanceplustran.billfintran();

            try
            {
                bllBase.FileWrite("Tranplusbill_DBD.txt", settlementdata.EXCHCODE.PadRight(4) + "~" + settlementdata.OPERATION + "~" + settlementdata.GROUPNAME + "~" + lcGROUPCODE + "~" + settlementdata.VALLAN.ToString() + "~" + oDBEngine?.ToString() + "~" + tnRunRoundoff.ToString() + "~" + settlementdata.OP_DATE.ToString());
                // Takes the same arguments as the update method, but Tranplusbillprocessed returns
                // the processed DataSet instead of a flag.
                DS = tranplusbill.Tranplusbillprocessed(1,settlementdata.EXCHCODE.PadRight(4), settlementdata.OPERATION, settlementdata.GROUPNAME, lcGROUPCODE, settlementdata.VALLAN, oDBEngine, tnRunRoundoff, settlementdata.OP_DATE);

                lcrErrormsg = oDBEngine.gcErrormessage;
                if (ErrorHelper.HasError(lcrErrormsg))
                {
                    throw new Exception(lcrErrormsg);
                }
            }
            finally
            {
                DBConnection.Kill(this.oDBEngine);
                tranplusbill.Dispose();
                tranplusbill = null;
            }
            return DS;
        }
    }
}
