/*
 * Writes series master records through stored procedures against the current user's database. The
 * constructor resolves the database from the user, and ExProcVovSeriesMast resolves it again on
 * each call. Each call logs an option-history entry, then picks the update/delete procedure or the
 * insert procedure from UserAction. The outcome comes back as a string: a fixed success message or
 * the text of whatever exception occurred, so nothing is thrown to the caller.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    public class dalVouSeriesMaster
    {
        #region Variable

        private Database database = null;
        private modUser _modUser = null;
        #endregion

        #region Constructor

        public dalVouSeriesMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            database = DBHelper.GetDatabase(CurrUserObj);
        }
        #endregion

        #region Properties

        private modUser CurrUserObj
        {
            set { _modUser = value; }
            get { return _modUser; }
        }

        #endregion

        #region Method

        /// <summary>
        /// UserAction is matched against the names of Modules.Update, Modules.Delete and
        /// Modules.Insert; the parameter object supplies every value sent to the database.
        /// </summary>
        public string ExProcVovSeriesMast(Model.GetVoucharSeriesParam vGetProcVovSeriesMastExeParm,string UserAction)
        {
            string strOutPut = null;
            database = DBHelper.GetDatabase(CurrUserObj);

            DbCommand dbCommand = null;

            try
            {
                // History is logged under Modules.Get with code 59, the first letter of UserAction
                // and the exchange code. For example, series S1 with Update gives
                // "procExvoucharseriesmast S1UsrAct Update". A null or empty UserAction fails here
                // and its message is returned.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(Modules.Get.ToString(),"procExvoucharseriesmast " + vGetProcVovSeriesMastExeParm.ICSERIRSCODE + "UsrAct " + UserAction, 59, UserAction.Substring(0, 1), vGetProcVovSeriesMastExeParm.ICEXCHANGECODE, "", 0, true);

                // Update and delete share one procedure that receives the full record.
                if (UserAction == Modules.Update.ToString() || UserAction == Modules.Delete.ToString())
                {
                    dbCommand = database.GetStoredProcCommand("SP_UPDDELEIGVOUCHARSERIESMASTER");
                    database.AddInParameter(dbCommand, "PCFIRMNUMBER", DbType.String, vGetProcVovSeriesMastExeParm.ICFIRMNUMBER );
                    database.AddInParameter(dbCommand, "PCFINANCIALYEAR", DbType.String, vGetProcVovSeriesMastExeParm.ICFINANCIALYEAR);
                    database.AddInParameter(dbCommand, "PCSERIESCODE", DbType.String, vGetProcVovSeriesMastExeParm.ICSERIRSCODE);
                    database.AddInParameter(dbCommand, "PCSERIESDESCRIPTION", DbType.String, vGetProcVovSeriesMastExeParm.ICSERIESDESCRIPTION);
                    database.AddInParameter(dbCommand, "PCSERIESBRANCH", DbType.String, vGetProcVovSeriesMastExeParm.ICSERIESBRANCH);
                    database.AddInParameter(dbCommand, "PCSERIESTAG", DbType.String, vGetProcVovSeriesMastExeParm.ICSERIESTAG);
                    database.AddInParameter(dbCommand, "PCSERIESTYPE", DbType.String, vGetProcVovSeriesMastExeParm.ICSERIESTYPE);
                    // The series date is sent as a string, so its format is whatever the caller
                    // placed in IDSERIESDATE.
                    database.AddInParameter(dbCommand, "PDSERIESDATE", DbType.String, vGetProcVovSeriesMastExeParm.IDSERIESDATE);
                    database.AddInParameter(dbCommand, "PCSERIESMONTH", DbType.String, vGetProcVovSeriesMastExeParm.ICSERIESMONTH);
                    // Only the last series number and the correlate value are sent as integers.
                    database.AddInParameter(dbCommand, "PNLASTSERIESNUMBER", DbType.Int32, vGetProcVovSeriesMastExeParm.INLASTSERIESNUMBER);
                    database.AddInParameter(dbCommand, "PNSERIESCORRELATE", DbType.Int32, vGetProcVovSeriesMastExeParm.INSERIESCORRELATE);
                    database.AddInParameter(dbCommand, "PCEXCHANGECODE", DbType.String, vGetProcVovSeriesMastExeParm.ICEXCHANGECODE);
                    database.AddInParameter(dbCommand, "PCBANKCODE", DbType.String, vGetProcVovSeriesMastExeParm.ICBANKCODE);
                    // PCACTION comes from ICUSERACTION on the parameter object, not from
                    // UserAction, so the two must agree for the logged action to match the one the
                    // procedure performs.
                    database.AddInParameter(dbCommand, "PCACTION", DbType.String, vGetProcVovSeriesMastExeParm.ICUSERACTION);
               
                }

                else if (UserAction == Modules.Insert.ToString())
                {
                    // Insert sends just firm, year, series tag and series code.
                    dbCommand = database.GetStoredProcCommand("SP_INSIGVOUCHARSERIESMASTER");
                    database.AddInParameter(dbCommand, "PCFIRMNUMBER", DbType.String, vGetProcVovSeriesMastExeParm.ICFIRMNUMBER);
                    database.AddInParameter(dbCommand, "PCFINANCIALYEAR", DbType.String, vGetProcVovSeriesMastExeParm.ICFINANCIALYEAR);
                    database.AddInParameter(dbCommand, "PCSERIESTAG", DbType.String, vGetProcVovSeriesMastExeParm.ICSERIESTAG);
                    database.AddInParameter(dbCommand, "PCSERIESCODE", DbType.String, vGetProcVovSeriesMastExeParm.ICSERIRSCODE);
                }

                int i = database.ExecuteNonQuery(dbCommand);

                strOutPut = "Sucessfully Complete Process!";
            }
            catch (Exception ex)
            {
                // Exceptions from logging, command building or execution all end here and become
                // the returned text.
                strOutPut = ex.Message;
            }
            finally 
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return strOutPut;
        }

      
        #endregion
    }
}
