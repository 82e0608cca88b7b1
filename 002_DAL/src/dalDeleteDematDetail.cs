/*
 * Runs delete stored procedures for demat entries, settlement details and opening details, and
 * reads or updates lock and unlock dates for the current user. The three delete methods fetch an
 * Enterprise Library Database on each call, bind parameters and return either a string-table
 * success text or the exception message, so they do not throw. The lock and unlock methods first
 * write an option-history entry, then call lockunlock with the Ldcommon connection opened in the
 * constructor, throw when gcErrormessage holds an error, and pass Ldcommon to DBConnection.Kill in
 * finally.
 */
using System;
using Model;
using System.Data;
using Src = A;

namespace DAL
{
    /// <summary>
    /// Callers tell success from failure in the delete methods only by comparing the returned
    /// string with the success text.
    /// </summary>
    public class dalDeleteDematDetail
    {
        #region Local Variables
        /// <summary>
        /// Overwritten at the start of each delete method with a fresh Database for CurrUserObj.
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Data.Database databs;
        /// <summary>
        /// Last error text read from Ldcommon by the lock and unlock methods.
        /// </summary>
        private string mess;
        #endregion Local Variables
        /// <summary>
        /// Used only by getlockunlockDetails and updateLockUnlock; the delete methods use databs
        /// instead.
        /// </summary>
        Ldcommon.ldclasslibrary Ldcommon = null;
        public dalDeleteDematDetail(Model.modUser vCurrUserObj)
        {
            Ldcommon = new Ldcommon.ldclasslibrary();
           
            CurrUserObj = vCurrUserObj;
            // The returned string is discarded; the connection state lives in Ldcommon.
            string initconn = DBConnection.Initconnection(CurrUserObj, Ldcommon, "");
        }
        #region Public Properties
        private Model.modUser _vCurrUserObj;
        /// <summary>
        /// Set once in the constructor and read by every method for firm, year and database lookup.
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get { return _vCurrUserObj; }
            set { _vCurrUserObj = value; }
        }
        #endregion Public Properties



        #region Public Methods
       
        /// <summary>
        /// Dates are bound as strings, not DateTime values, so their format is passed unchanged
        /// from the parameter object.
        /// </summary>
        public string ExProcDelDemEntry(Model.DelDemaEntyExParm vDelDemaEntyExParm)
        {
            string mReturn = null;
            databs = DBHelper.GetDatabase(CurrUserObj);


            System.Data.Common.DbCommand cmd = null;
            try
            {
                cmd = databs.GetStoredProcCommand(Src.StringTable.Get(2136227));
                databs.AddInParameter(cmd, Src.StringTable.Get(235), DbType.String, vDelDemaEntyExParm.icfirmnumber);
                databs.AddInParameter(cmd, Src.StringTable.Get(291), DbType.String, vDelDemaEntyExParm.icexchcode);
                databs.AddInParameter(cmd, Src.StringTable.Get(312), DbType.String, vDelDemaEntyExParm.icbooktype);
                databs.AddInParameter(cmd, Src.StringTable.Get(333), DbType.String, vDelDemaEntyExParm.icbooktypecode);
                databs.AddInParameter(cmd, Src.StringTable.Get(362), DbType.Int32, vDelDemaEntyExParm.insettlement);
                databs.AddInParameter(cmd, Src.StringTable.Get(545372), DbType.String, vDelDemaEntyExParm.idstartdate);
                databs.AddInParameter(cmd, Src.StringTable.Get(545395), DbType.String, vDelDemaEntyExParm.idenddate);
                databs.AddInParameter(cmd, Src.StringTable.Get(2136159), DbType.String, vDelDemaEntyExParm.ictransactiontype);
                int success = databs.ExecuteNonQuery(cmd);
                int sucrs = databs.ExecuteNonQuery(cmd);
                mReturn = Src.StringTable.Get(1898);
            }
            catch (Exception err)
            {
                mReturn = err.Message;
            }
            finally
            {
                // The command is disposed on the failure path too; the Database object is not
                // disposed here.
                if (cmd != null)
                    cmd.Dispose();
            }

            return mReturn;
        }

        /// <summary>
        /// Picks one of three procedures by OptionName; if none matches, cmd stays null before the
        /// parameters are added, and the resulting exception text is what gets returned.
        /// </summary>
        public string ExProcDeleteDet(Model.ExchSpanMarginSC vDelDemaEntyExParm, string OptionName)
        {
            string mReturn = null;
            databs = DBHelper.GetDatabase(CurrUserObj);

            int success;
            System.Data.Common.DbCommand cmd = null;
            try
            {
                if(OptionName.Equals(Src.StringTable.Get(2136266)))
                    cmd = databs.GetStoredProcCommand(Src.StringTable.Get(2136297));
                else if(OptionName.Equals(Src.StringTable.Get(2136334)))
                    cmd = databs.GetStoredProcCommand(Src.StringTable.Get(2136365));
                else if(OptionName.Equals(Src.StringTable.Get(2136402)))
                    cmd = databs.GetStoredProcCommand(Src.StringTable.Get(2136435));

                databs.AddInParameter(cmd, Src.StringTable.Get(235), DbType.String, (CurrUserObj.FirmNumber));
                // Sends only the first four characters of FinancialYear, for example "20232024"
                // becomes "2023"; a value shorter than four characters makes Substring throw, and
                // its message is returned.
                databs.AddInParameter(cmd, Src.StringTable.Get(260), DbType.String, (CurrUserObj.FinancialYear.Substring(0, 4)));

                databs.AddInParameter(cmd, Src.StringTable.Get(1201), DbType.String, vDelDemaEntyExParm.EXCHCODE);
                databs.AddInParameter(cmd, Src.StringTable.Get(312), DbType.String, vDelDemaEntyExParm.GROUPNAME);
                databs.AddInParameter(cmd, Src.StringTable.Get(333), DbType.String, vDelDemaEntyExParm.GROUPCODE);
                databs.AddInParameter(cmd, Src.StringTable.Get(362), DbType.Int32, vDelDemaEntyExParm.VALLAN);
                // The second option adds both the settlement number and DOPDATE, the third adds
                // only DOPDATE, and the first adds neither.
                if(OptionName.Equals(Src.StringTable.Get(2136334)) || OptionName.Equals(Src.StringTable.Get(2136402)))
                {
                    if(OptionName.Equals(Src.StringTable.Get(2136402)) == false) 
                    databs.AddInParameter(cmd, Src.StringTable.Get(2136474), DbType.Int32, vDelDemaEntyExParm.SETTLEVALLAN);
                    databs.AddInParameter(cmd, Src.StringTable.Get(387), DbType.DateTime, (vDelDemaEntyExParm.DOPDATE));
                }
                success = databs.ExecuteNonQuery(cmd);
                int sucrs = databs.ExecuteNonQuery(cmd);
                mReturn = Src.StringTable.Get(1898);
            }
            catch (Exception err)
            {
                mReturn = err.Message;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }

            return mReturn;
        }

        /// <summary>
        /// Takes no arguments; firm number and the four-character year come from CurrUserObj.
        /// </summary>
        public string ExProcDeleteOpeningDet()
        {
            string mReturn = null;
            databs = DBHelper.GetDatabase(CurrUserObj);

            System.Data.Common.DbCommand cmd = null;
            try
            {

                cmd = databs.GetStoredProcCommand(Src.StringTable.Get(2136507));
                databs.AddInParameter(cmd, Src.StringTable.Get(235), DbType.String, CurrUserObj.FirmNumber);
                databs.AddInParameter(cmd, Src.StringTable.Get(260), DbType.String, (CurrUserObj.FinancialYear.Substring(0, 4)));
                int success = databs.ExecuteNonQuery(cmd);
                int sucrs = databs.ExecuteNonQuery(cmd);
                mReturn = Src.StringTable.Get(1898);
            }
            catch (Exception err)
            {
                mReturn = err.Message;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }

            return mReturn;
        }


        /// <summary>
        /// The history entry, which records the requested date range, is written before the fetch,
        /// so it is logged even when the fetch fails.
        /// </summary>
        public DataTable getlockunlockDetails(DateTime tdFrom,DateTime tdTo)
        {
            try
            {
                DataTable dt = new DataTable();
                dalLDClassLibrary LDClassLibDal = new dalLDClassLibrary(CurrUserObj);

                string logact = Src.StringTable.Get(2136550) + tdFrom.ToString(Src.StringTable.Get(248484)) + Src.StringTable.Get(2136647) + tdTo.ToString(Src.StringTable.Get(248484));
                LDClassLibDal.OptionHistory(Src.StringTable.Get(469327), logact, 634, Src.StringTable.Get(2738), "", "", 0, true);

                lockunlockdetails.lockunlock polLt = new lockunlockdetails.lockunlock();
                dt = polLt.getlockunlockDetails(Ldcommon, tdFrom,tdTo);

                mess = Ldcommon.gcErrormessage;
                // An error reported through Ldcommon discards the fetched table and surfaces as an
                // exception.
                if (ErrorHelper.HasError(mess))
                    throw new Exception(mess);
                return dt;
            }
            finally
            {
                // The connection is killed after each call, including a failed one.
                DBConnection.Kill(Ldcommon);
            }
        }

        /// <summary>
        /// The history text includes only the receipt and payment dates; chkDinCrit and DtJouEntry
        /// reach the update but not the log.
        /// </summary>
        public string updateLockUnlock (string tcxmlFilename,Int32 chkDinCrit, DateTime dtCBRec, DateTime dtCBPay, DateTime DtJouEntry)
        {
            string strret;
            try
            {
                dalLDClassLibrary LDClassLibDal = new dalLDClassLibrary(CurrUserObj);
               
                string logact = Src.StringTable.Get(2136666) + dtCBRec.ToString(Src.StringTable.Get(248484)) + Src.StringTable.Get(2136647) + dtCBPay.ToString(Src.StringTable.Get(248484)); 
                
                LDClassLibDal.OptionHistory(Src.StringTable.Get(438316), logact, 634, Src.StringTable.Get(2738), "", "", 0, true);

                lockunlockdetails.lockunlock polLt = new lockunlockdetails.lockunlock();
                strret = polLt.updateLockUnlock(Ldcommon,tcxmlFilename,chkDinCrit,dtCBRec,dtCBPay, DtJouEntry);
                
                mess = Ldcommon.gcErrormessage;
                if (ErrorHelper.HasError(mess))
                    throw new Exception(mess);
                
                return strret;
            }
            finally
            {
                DBConnection.Kill(Ldcommon);
            }
        }

        #endregion Public Methods
    }
}
