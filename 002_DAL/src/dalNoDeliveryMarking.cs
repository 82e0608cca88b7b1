/*
 * Reads and updates no-delivery, daily margin, badla and volatility values, with one database
 * session per instance built for the current user. GetNoDeliveryInformation picks a daytoday fetch
 * by a literal option name and logs the view. Each of the four update methods runs a lookup that
 * must return rows, then runs one array-bound PL/SQL block on nsecl.settradecontract inside a
 * transaction on mLdCommon.gcConn, commits and logs. All five methods pass mLdCommon to
 * DBConnection.Kill in a finally block, and each fetch shares its history option number with one
 * update method.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common; //needed for dbcommand
using Ldcommon; //for ldclasslibrary
using System.Data; //needed for reader
using System.Linq;
using System.Text;
using global::Model;
using global::Oracle.ManagedDataAccess.Client;
using DAL;

namespace DAL
{
    /// <summary>
    /// Construct once per logged-in user. Every method reads connection, firm number and error text
    /// from the mLdCommon instance made in the constructor.
    /// </summary>
    public class dalNoDeliveryMarking : DalDispose
    {
        private Database database;
        /// <summary>
        /// ldclasslibrary passed to Initconnection and to the daytoday fetches. Its gcErrormessage
        /// is how fetches and lookups report failure.
        /// </summary>
        private Ldcommon.ldclasslibrary mLdCommon = null;
        private DbCommand gDBCmd = null;

        public dalNoDeliveryMarking(Model.modUser vCurrUserObj)
        {
            mLdCommon = new Ldcommon.ldclasslibrary();
            this.CurrUserObj  = vCurrUserObj;
            // Receives the same mLdCommon instance whose gcConn and gcFirmnumber the methods read
            // later.
            DBConnection.Initconnection(CurrUserObj,mLdCommon, "");
            this.database = DBHelper.GetDatabase(CurrUserObj);
        }
        Model.modUser CurrUserObj { get; set; }
        #region Function
        /// <summary>
        /// Fetches one of four rate tables through daytoday, selected by tcOptionName, then writes
        /// an activity-log history entry for the view. The filter and angle selection pass straight
        /// through to the fetch, and vTransactionDate only appears in the history text.
        /// </summary>
        public DataTable GetNoDeliveryInformation(string tcSettlementfilter,int tnAngleselection,string tcOptionName,DateTime vTransactionDate)
        {
            // Returned as-is when no option name matches, so callers get an empty table rather
            // than null.
            DataTable dt = new DataTable();
            string lcErrorMessage = mLdCommon.gcErrormessage;
            string lcHistory = string.Empty;
           Ldcommon.ldclasslibrary alderia = new Ldcommon.ldclasslibrary();
           short OptionNo = 0;

            try
            {
                // Literal, case-sensitive comparisons. Any other value skips every fetch, returns
                // an empty table, and logs option 0 with an empty text.
                if (tcOptionName == "NoDelivery")
                {

					// The history text ends with the date as eight digits: four-digit year, then
					// month, then day.
					lcHistory ="Intellect - No Delivery Information " + vTransactionDate.ToString("yyyyMMdd");
					// UpdateNoDeliMark logs under the same number, 71.
					OptionNo = 71;

					daytodaymasters.daytoday Daytoday = new daytodaymasters.daytoday();
                    dt = Daytoday.getNoDeliveryInformation(tcSettlementfilter, tnAngleselection, mLdCommon);

                }


                else if (tcOptionName == "Daily Margin")
                {
					lcHistory = "Intellect - Daily Margin " + vTransactionDate.ToString("yyyyMMdd");
					// UpdateDailymarginRate logs under the same number, 72.
					OptionNo = 72;
					daytodaymasters.daytoday Daytoday = new daytodaymasters.daytoday();
                    dt = Daytoday.getDailymargin(tcSettlementfilter, tnAngleselection, mLdCommon);
                }
                else if (tcOptionName == "Badla Rate")
                {
					lcHistory = "Intellect - Badla Rate " + vTransactionDate.ToString("yyyyMMdd");
					// UpdateHavalaMktRate logs under the same number, 75.
					OptionNo = 75;
					daytodaymasters.daytoday Daytoday = new daytodaymasters.daytoday();
                    dt = Daytoday.getBadlarate(tcSettlementfilter, tnAngleselection, mLdCommon);
                }
                else if (tcOptionName == "Volatility Rate")
                {
					lcHistory = "Intellect - Volatility Rate " + vTransactionDate.ToString("yyyyMMdd");
					// UpdateVolatilityRate logs under the same number, 77.
					OptionNo = 77;
					daytodaymasters.daytoday Daytoday = new daytodaymasters.daytoday();
                    dt = Daytoday.getVolatilityrate(tcSettlementfilter, tnAngleselection, mLdCommon);
                }
                // Reread after the fetch, because daytoday reports failure only through
                // mLdCommon.gcErrormessage. Error text here throws before anything is logged.
                lcErrorMessage = mLdCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage))
                    throw new Exception(lcErrorMessage);
				// Activity-log entry with the chosen text and number. Exchange, book type and
				// serial are passed as blanks and 0, since a read has no single row to name.
				new dalLDClassLibrary(CurrUserObj).OptionHistory(AldeRia.ClientEventHistoryFunction.OptionsActivityLog, lcHistory, OptionNo, "", "", "", 0, true, 1);
				if (ErrorHelper.HasError(lcErrorMessage))
                    throw new Exception(lcErrorMessage);
                return dt;
            }
            finally
            {
                // Releases mLdCommon through DBConnection.Kill whether the fetch succeeded or
                // threw.
                DBConnection.Kill(mLdCommon);
            }
        }
        /// <summary>
        /// Sets nodelivery in nsecl.settradecontract for a batch of rows identified by scrip,
        /// exchange, book type, serial and firm. The five arrays are parallel and tcScripcode's
        /// length sets the execution count. A lookup with res code N must return rows first.
        /// Returns "Records updated successfully." on success; every failure throws.
        /// </summary>
        public string UpdateNoDeliMark(string[] tcScripcode, string[] tcexchange, string[] tcbooktypecode, int[] tnvallan, string[] tcNodelivery)
        {

            // UPDATED~ is only a starting value. Success overwrites it and every failure throws,
            // so callers never receive it.
            String lcreturnValue = "UPDATED~";
            OracleTransaction lcTransaction = null;
            try
            {
                String lcReturns = String.Empty;
                String lcQuery = String.Empty;
                String lcFirmParms = String.Empty;
                String lcUserId = CurrUserObj.DataString;
                String lcUserName = CurrUserObj.UserName;
                String lcPwd = CurrUserObj.Password;
                String lcMessage = String.Empty;
                DataTable lcTable = new DataTable();

                // Lookup pieces: the table text and the res condition are appended after the where
                // keyword. The four update methods differ here only in the res letter.
                String lcTableName = "nsesom.owner_holiday";
                String lcWhereClause = "res='N'";
                DataTable loRsLys = new DataTable();
                System.Text.StringBuilder loSqlStr;
                loSqlStr = new System.Text.StringBuilder();
                loSqlStr.Append("  SELECT res FROM " );
                loSqlStr.Append("" + " " + CurrUserObj.UserName + " . user_seemynumber where");
                loSqlStr.Append("" + " " + lcTableName +" "+ "and" + " " + lcWhereClause + "");
                // Runs the lookup on a fresh dalLDClassLibrary for the same user. Failure is read
                // back from mLdCommon.gcErrormessage on the next line.
                loRsLys = new dalLDClassLibrary(CurrUserObj).LD_DataTable(loSqlStr.ToString(), true);
                lcMessage = mLdCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcMessage))
                    throw (new Exception(lcMessage));
                // A null or empty lookup result throws a message naming lcTableName before any
                // transaction starts, so nothing is written.
                if (loRsLys == null || loRsLys.Rows.Count == 0)
                {
                    lcreturnValue = "No Recordset found " + lcTableName + " due to ";
                    throw (new Exception(lcreturnValue));
                }



                // The UPDATE sits inside an anonymous PL/SQL begin...end block. Under array
                // binding, the block runs once per element.
                lcQuery += "begin ";
                lcQuery += "UPDATE nsecl.settradecontract SET ";
                lcQuery += "nodelivery = :pcnodelivery ";
                lcQuery += "WHERE scripcode = :pcscripcode ";
                lcQuery += "and exchange = :pcexchange ";
                lcQuery += "and booktypecode = :pcbooktypecode ";
                lcQuery += "and vallan = :pnvallan ";
                // The firm number is concatenated into the block text rather than bound, so every
                // execution uses the same value.
                lcQuery += " and firmnumber = " + (mLdCommon.gcFirmnumber) + ";";
                lcQuery += "end;";
                OracleCommand lcCommad;
                lcCommad = mLdCommon.gcConn.CreateCommand();
                lcCommad.CommandText = lcQuery;
                lcCommad.CommandType = CommandType.Text;
                // The transaction is begun on the same connection as the command, after the lookup
                // has already run outside it.
                lcTransaction = mLdCommon.gcConn.BeginTransaction();
                lcCommad.Transaction = lcTransaction;
                // Parameters are matched by name, so the order of the Add calls does not have to
                // follow the placeholders in the block.
                lcCommad.BindByName = true;
                OracleParameter lcpcnodelivery;
                OracleParameter lcpcscripcode;
                OracleParameter lcpcexchange;
                OracleParameter lcpcbooktypecode;
                OracleParameter lcpnvallan;
                // Execution i takes element i of every bound array. With four scrip codes, the
                // block runs four times, so every array needs at least four elements. A count
                // above 32767 overflows Convert.ToInt16, which throws.
                lcCommad.ArrayBindCount = Convert.ToInt16(tcScripcode.Count());



                // Per-element limits: 25 characters for nodelivery and scrip code, 4 for the
                // exchange, 2 for the book type.
                lcpcnodelivery = new OracleParameter("pcnodelivery", OracleDbType.Char, 25, ParameterDirection.Input);
                lcpcscripcode = new OracleParameter("pcscripcode", OracleDbType.Char, 25, ParameterDirection.Input);
                lcpcexchange = new OracleParameter("pcexchange", OracleDbType.Char, 4, ParameterDirection.Input);
                lcpcbooktypecode = new OracleParameter("pcbooktypecode", OracleDbType.Char, 2, ParameterDirection.Input);
                lcpnvallan = new OracleParameter("pnvallan", OracleDbType.Int32, 7, ParameterDirection.Input);
                lcpcnodelivery.Value = tcNodelivery;
                lcpcscripcode.Value = tcScripcode;
                lcpcexchange.Value = tcexchange;
                lcpcbooktypecode.Value = tcbooktypecode;
                lcpnvallan.Value = tnvallan;
                lcCommad.Parameters.Add(lcpcnodelivery);
                lcCommad.Parameters.Add(lcpcscripcode);
                lcCommad.Parameters.Add(lcpcexchange);
                lcCommad.Parameters.Add(lcpcbooktypecode);
                lcCommad.Parameters.Add(lcpnvallan);

                // For a PL/SQL block this count is not used afterwards, so the method does not
                // confirm how many rows changed.
                int affectedRecords = lcCommad.ExecuteNonQuery();
                lcCommad.Dispose();
                lcCommad = null;

                // The commit precedes the history write, so an exception from OptionHistory still
                // reaches the caller after the update is committed.
                lcTransaction.Commit();
                string lcHistory = "Node delivery ";
                // One history entry for the whole batch, built from the first element of the
                // exchange, book type and serial arrays.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(AldeRia.ClientEventHistoryFunction.OptionsActivityLog, lcHistory, 71, "", tcexchange[0], tcbooktypecode[0], tnvallan[0], true, 1);
                lcreturnValue = "Records updated successfully.";
            }
            catch (Exception lcException)
			{
                // Rethrows a plain Exception with only the message, losing the original type and
                // stack trace.
                throw (new Exception(lcException.Message));
            }
            finally
            {
                // Runs after every outcome, including a committed update or a failed lookup.
                DBConnection.Kill(mLdCommon);
            }
            return lcreturnValue;
        }
        /// <summary>
        /// Sets HavalaMktRate, havalabuymargin and havalasellmargin for a batch of rows, in the
        /// same lookup, bind, commit and history sequence as UpdateNoDeliMark. The lookup here uses
        /// res code M. The three double arrays are indexed in step with the four key arrays.
        /// </summary>
        public string UpdateHavalaMktRate(string[] tcScripcode, string[] tcexchange, string[] tcbooktypecode, int[] tnvallan, double[] tcHavalMktRate, double[] tcBuyerMargin, double[] tcSellerMargin)
        {

            String lcreturnValue = "UPDATED~";
            OracleTransaction lcTransaction = null;
            try
            {
                String lcReturns = String.Empty;
                String lcQuery = String.Empty;
                String lcFirmParms = String.Empty;
                String lcUserId = CurrUserObj.DataString;
                String lcUserName = CurrUserObj.UserName;
                String lcPwd = CurrUserObj.Password;
                String lcMessage = String.Empty;
                DataTable lcTable = new DataTable();

                String lcTableName = "nsesom.owner_holiday";
                // The only lookup difference from the other updates is the letter M.
                String lcWhereClause = "res='M'";
                DataTable loRsLys = new DataTable();
                System.Text.StringBuilder loSqlStr;
                loSqlStr = new System.Text.StringBuilder();
                loSqlStr.Append("  SELECT res FROM ");
                loSqlStr.Append("" + " " + CurrUserObj.UserName + " . user_seemynumber where");
                loSqlStr.Append("" + " " + lcTableName +" "+ "and" + " " + lcWhereClause + "");
                loRsLys = new dalLDClassLibrary(CurrUserObj).LD_DataTable(loSqlStr.ToString(), true);
                lcMessage = mLdCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcMessage))
                    throw (new Exception(lcMessage));
                if (loRsLys == null || loRsLys.Rows.Count == 0)
                {
                    lcreturnValue = "No Recordset found " + lcTableName + " due to ";
                    throw (new Exception(lcreturnValue));
                }


                lcQuery += "begin ";
                lcQuery += "UPDATE nsecl.settradecontract SET ";
                // The three SET values map by name to tcHavalMktRate, tcBuyerMargin and
                // tcSellerMargin.
                lcQuery += "HavalaMktRate = :pcHavalaMktRate, havalabuymargin = :pcBuyerMargin, ";
                lcQuery += "havalasellmargin = :pcSellermargin ";
                lcQuery += "WHERE scripcode = :pcscripcode ";
                lcQuery += "and exchange = :pcexchange ";
                lcQuery += "and booktypecode = :pcbooktypecode ";
                lcQuery += "and vallan = :pnvallan ";
                lcQuery += " and firmnumber = " + (mLdCommon.gcFirmnumber) + ";";
                lcQuery += "end;";
                OracleCommand lcCommad;
                lcCommad = mLdCommon.gcConn.CreateCommand();
                lcCommad.CommandText = lcQuery;
                lcCommad.CommandType = CommandType.Text;
                lcTransaction = mLdCommon.gcConn.BeginTransaction();
                lcCommad.Transaction = lcTransaction;
                lcCommad.BindByName = true;
                // The count comes from tcScripcode, so the rate and margin arrays must be at least
                // that long.
                lcCommad.ArrayBindCount = Convert.ToInt16(tcScripcode.Count());


                OracleParameter lcpcHavalaMktRate;
                OracleParameter lcBuyerMargin;
                OracleParameter lcpcSellermargin;
                OracleParameter lcpcscripcode;
                OracleParameter lcpcexchange;
                OracleParameter lcpcbooktypecode;
                OracleParameter lcpnvallan;



                lcpcHavalaMktRate = new OracleParameter("pcHavalaMktRate", OracleDbType.Double, 25, ParameterDirection.Input);
                lcBuyerMargin = new OracleParameter("pcBuyerMargin", OracleDbType.Double, 25, ParameterDirection.Input);
                lcpcSellermargin = new OracleParameter("pcSellermargin", OracleDbType.Double, 25, ParameterDirection.Input);
                lcpcscripcode = new OracleParameter("pcscripcode", OracleDbType.Char, 25, ParameterDirection.Input);
                lcpcexchange = new OracleParameter("pcexchange", OracleDbType.Char, 4, ParameterDirection.Input);
                lcpcbooktypecode = new OracleParameter("pcbooktypecode", OracleDbType.Char, 2, ParameterDirection.Input);
                lcpnvallan = new OracleParameter("pnvallan", OracleDbType.Int32, 7, ParameterDirection.Input);

                lcpcHavalaMktRate.Value = tcHavalMktRate;
                lcBuyerMargin.Value = tcBuyerMargin;
                lcpcSellermargin.Value = tcSellerMargin;
                lcpcscripcode.Value = tcScripcode;
                lcpcexchange.Value = tcexchange;
                lcpcbooktypecode.Value = tcbooktypecode;
                lcpnvallan.Value = tnvallan;
                

                lcCommad.Parameters.Add(lcpcHavalaMktRate);
                lcCommad.Parameters.Add(lcBuyerMargin);
                lcCommad.Parameters.Add(lcpcSellermargin);
                lcCommad.Parameters.Add(lcpcscripcode);
                lcCommad.Parameters.Add(lcpcexchange);
                lcCommad.Parameters.Add(lcpcbooktypecode);
                lcCommad.Parameters.Add(lcpnvallan);

                int affectedRecords = lcCommad.ExecuteNonQuery();
                lcCommad.Dispose();
                lcCommad = null;

                lcTransaction.Commit();
				string lcHistory = "Intellect - Badla Rate Update";
			// Logged under 75, the number GetNoDeliveryInformation uses for Badla Rate.
			new dalLDClassLibrary(CurrUserObj).OptionHistory(AldeRia.ClientEventHistoryFunction.OptionsActivityLog, lcHistory, 75, "", tcexchange[0], tcbooktypecode[0], tnvallan[0], true, 1);
                lcreturnValue = "Records updated successfully.";
            }
            catch (Exception lcException)
            {
                throw (new Exception(lcException.Message));
            }
            finally
            {
                // Releases mLdCommon whether the batch committed or threw.
                DBConnection.Kill(mLdCommon);
            }
            return lcreturnValue;
        }
        /// <summary>
        /// Sets volbuyper, volsellper, purmargin and salmargin for a batch of rows, in the same
        /// lookup, bind, commit and history sequence as the other updates. The lookup here uses res
        /// code W. Eight parallel arrays are used, and tcScripcode sets the execution count.
        /// </summary>
        public string UpdateVolatilityRate(string[] tcScripcode, string[] tcexchange, string[] tcbooktypecode, int[] tnvallan, double[] tcVolbuyper, double[] tcVolsellper, double[] tcPurmargin, double[] tcSalmargin)
        {

            String lcreturnValue = "UPDATED~";
            OracleTransaction lcTransaction = null;
            try
            {
                String lcReturns = String.Empty;
                String lcQuery = String.Empty;
                String lcFirmParms = String.Empty;
                String lcUserId = CurrUserObj.DataString;
                String lcUserName = CurrUserObj.UserName;
                String lcPwd = CurrUserObj.Password;
                String lcMessage = String.Empty;
                DataTable lcTable = new DataTable();

                String lcTableName = "nsesom.owner_holiday";
                String lcWhereClause = "res='W'";
                DataTable loRsLys = new DataTable();
                System.Text.StringBuilder loSqlStr;
                loSqlStr = new System.Text.StringBuilder();
                loSqlStr.Append("  SELECT res FROM ");
                loSqlStr.Append("" + " " + CurrUserObj.UserName + " . user_seemynumber where");
                loSqlStr.Append("" + " " + lcTableName +" "+ "and" + " " + lcWhereClause + "");
                loRsLys = new dalLDClassLibrary(CurrUserObj).LD_DataTable(loSqlStr.ToString(), true);
                lcMessage = mLdCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcMessage))
                    throw (new Exception(lcMessage));
                if (loRsLys == null || loRsLys.Rows.Count == 0)
                {
                    lcreturnValue = "No Recordset found " + lcTableName + " due to ";
                    throw (new Exception(lcreturnValue));
                }

                lcQuery += "begin ";
                lcQuery += "UPDATE nsecl.settradecontract SET ";
                // purmargin and salmargin are the same columns UpdateDailymarginRate writes, so
                // whichever of the two runs later leaves its margins in place.
                lcQuery += "volbuyper = :pcvolbuyper, volsellper = :pcvolsellper, ";
                lcQuery += "purmargin = :pcpurmargin, salmargin = :pcsalmargin ";
                lcQuery += "WHERE scripcode = :pcscripcode ";
                lcQuery += "and exchange = :pcexchange ";
                lcQuery += "and booktypecode = :pcbooktypecode ";
                lcQuery += "and vallan = :pnvallan ";
                lcQuery += " and firmnumber = " + (mLdCommon.gcFirmnumber) + ";";
                lcQuery += "end;";
                OracleCommand lcCommad;
                lcCommad = mLdCommon.gcConn.CreateCommand();
                lcCommad.CommandText = lcQuery;
                lcCommad.CommandType = CommandType.Text;
                lcTransaction = mLdCommon.gcConn.BeginTransaction();
                lcCommad.Transaction = lcTransaction;
                lcCommad.BindByName = true;
                // All eight bound arrays must hold at least as many elements as tcScripcode.
                lcCommad.ArrayBindCount = Convert.ToInt16(tcScripcode.Count());
                OracleParameter lcpcvolbuyer;
                OracleParameter lcpcvolsellper;
                OracleParameter lcpcpurmargin;
                OracleParameter lcpcsalmargin;
                OracleParameter lcpcscripcode;
                OracleParameter lcpcexchange;
                OracleParameter lcpcbooktypecode;
                OracleParameter lcpnvallan;



                lcpcvolbuyer = new OracleParameter("pcvolbuyper", OracleDbType.Double, 25, ParameterDirection.Input);
                lcpcvolsellper = new OracleParameter("pcvolsellper", OracleDbType.Double, 25, ParameterDirection.Input);
                lcpcpurmargin = new OracleParameter("pcpurmargin", OracleDbType.Double, 25, ParameterDirection.Input);
                lcpcsalmargin = new OracleParameter("pcsalmargin", OracleDbType.Double, 25, ParameterDirection.Input);
                lcpcscripcode = new OracleParameter("pcscripcode", OracleDbType.Char, 25, ParameterDirection.Input);
                lcpcexchange = new OracleParameter("pcexchange", OracleDbType.Char, 4, ParameterDirection.Input);
                lcpcbooktypecode = new OracleParameter("pcbooktypecode", OracleDbType.Char, 2, ParameterDirection.Input);
                lcpnvallan = new OracleParameter("pnvallan", OracleDbType.Int32, 7, ParameterDirection.Input);

                lcpcvolbuyer.Value = tcVolbuyper;
                lcpcvolsellper.Value = tcVolsellper;
                lcpcpurmargin.Value = tcPurmargin;
                lcpcsalmargin.Value = tcSalmargin;
                lcpcscripcode.Value = tcScripcode;
                lcpcexchange.Value = tcexchange;
                lcpcbooktypecode.Value = tcbooktypecode;
                lcpnvallan.Value = tnvallan;
                lcCommad.Parameters.Add(lcpcvolbuyer);
                lcCommad.Parameters.Add(lcpcvolsellper);
                lcCommad.Parameters.Add(lcpcpurmargin);
                lcCommad.Parameters.Add(lcpcsalmargin);
                lcCommad.Parameters.Add(lcpcscripcode);
                lcCommad.Parameters.Add(lcpcexchange);
                lcCommad.Parameters.Add(lcpcbooktypecode);
                lcCommad.Parameters.Add(lcpnvallan);

                int affectedRecords = lcCommad.ExecuteNonQuery();
                lcCommad.Dispose();
                lcCommad = null;

                lcTransaction.Commit();
				string lcHistory = "Intellect - Volatility Update";
			// Logged under 77, the number GetNoDeliveryInformation uses for Volatility Rate.
			new dalLDClassLibrary(CurrUserObj).OptionHistory(AldeRia.ClientEventHistoryFunction.OptionsActivityLog, lcHistory, 77, "", tcexchange[0], tcbooktypecode[0], tnvallan[0], true, 1);
                lcreturnValue = "Records updated successfully.";
            }
            catch (Exception lcException)
            {
                throw (new Exception(lcException.Message));
            }
            finally
            {
                DBConnection.Kill(mLdCommon);
            }
            return lcreturnValue;
        }
        /// <summary>
        /// Sets purmargin and salmargin for a batch of rows, in the same lookup, bind, commit and
        /// history sequence as the other updates. The lookup here uses res code D. Six parallel
        /// arrays are used, and tcScripcode sets the execution count.
        /// </summary>
        public string UpdateDailymarginRate(string[] tcScripcode, string[] tcexchange, string[] tcbooktypecode, int[] tnvallan, double[] tcPdmargin, double[] tcSdmargin)
        {

            String lcreturnValue = "UPDATED~";
            OracleTransaction lcTransaction = null;
            try
            {
                String lcReturns = String.Empty;
                String lcQuery = String.Empty;
                String lcFirmParms = String.Empty;
                String lcUserId = CurrUserObj.DataString;
                String lcUserName = CurrUserObj.UserName;
                String lcPwd = CurrUserObj.Password;
                String lcMessage = String.Empty;
                DataTable lcTable = new DataTable();

                String lcTableName = "nsesom.owner_holiday";
                String lcWhereClause = "res='D'";
                DataTable loRsLys = new DataTable();
                System.Text.StringBuilder loSqlStr;
                loSqlStr = new System.Text.StringBuilder();
                loSqlStr.Append("  SELECT res FROM ");
                loSqlStr.Append("" + " " + CurrUserObj.UserName + " . user_seemynumber where");
                loSqlStr.Append("" + " " + lcTableName +" "+ "and" + " " + lcWhereClause + "");
                loRsLys = new dalLDClassLibrary(CurrUserObj).LD_DataTable(loSqlStr.ToString(), true);
                lcMessage = mLdCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcMessage))
                    throw (new Exception(lcMessage));
                if (loRsLys == null || loRsLys.Rows.Count == 0)
                {
                    lcreturnValue = "No Recordset found " + lcTableName + " due to ";
                    throw (new Exception(lcreturnValue));
                }



                lcQuery += "begin ";
                lcQuery += "UPDATE nsecl.settradecontract SET ";
                // Same two margin columns that UpdateVolatilityRate also sets alongside its
                // volatility percentages.
                lcQuery += "purmargin = :pcpurmargin, salmargin = :pcsalmargin ";
                lcQuery += "WHERE scripcode = :pcscripcode ";
                lcQuery += "and exchange = :pcexchange ";
                lcQuery += "and booktypecode = :pcbooktypecode ";
                lcQuery += "and vallan = :pnvallan ";
                lcQuery += " and firmnumber = " + (mLdCommon.gcFirmnumber) + ";";
                lcQuery += "end;";
                OracleCommand lcCommad;
                lcCommad = mLdCommon.gcConn.CreateCommand();
                lcCommad.CommandText = lcQuery;
                lcCommad.CommandType = CommandType.Text;
                lcTransaction = mLdCommon.gcConn.BeginTransaction();
                lcCommad.Transaction = lcTransaction;
                lcCommad.BindByName = true;
                lcCommad.ArrayBindCount = Convert.ToInt16(tcScripcode.Count());
                OracleParameter lcpcpdmargin;
                OracleParameter lcpcsdmargin;
                OracleParameter lcpcscripcode;
                OracleParameter lcpcexchange;
                OracleParameter lcpcbooktypecode;
                OracleParameter lcpnvallan;



                // Placeholder names are shared with UpdateVolatilityRate: tcPdmargin binds to
                // pcpurmargin and tcSdmargin to pcsalmargin.
                lcpcpdmargin = new OracleParameter("pcpurmargin", OracleDbType.Double, 25, ParameterDirection.Input);
                lcpcsdmargin = new OracleParameter("pcsalmargin", OracleDbType.Double, 25, ParameterDirection.Input);
                lcpcscripcode = new OracleParameter("pcscripcode", OracleDbType.Char, 25, ParameterDirection.Input);
                lcpcexchange = new OracleParameter("pcexchange", OracleDbType.Char, 4, ParameterDirection.Input);
                lcpcbooktypecode = new OracleParameter("pcbooktypecode", OracleDbType.Char, 2, ParameterDirection.Input);
                lcpnvallan = new OracleParameter("pnvallan", OracleDbType.Int32, 7, ParameterDirection.Input);
                lcpcpdmargin.Value = tcPdmargin;
                lcpcsdmargin.Value = tcSdmargin;
                lcpcscripcode.Value = tcScripcode;
                lcpcexchange.Value = tcexchange;
                lcpcbooktypecode.Value = tcbooktypecode;
                lcpnvallan.Value = tnvallan;

                lcCommad.Parameters.Add(lcpcpdmargin);
                lcCommad.Parameters.Add(lcpcsdmargin);
                lcCommad.Parameters.Add(lcpcscripcode);
                lcCommad.Parameters.Add(lcpcexchange);
                lcCommad.Parameters.Add(lcpcbooktypecode);
                lcCommad.Parameters.Add(lcpnvallan);

                int affectedRecords = lcCommad.ExecuteNonQuery();
                lcCommad.Dispose();
                lcCommad = null;

                lcTransaction.Commit();
				string lcHistory = "Intellect - Daily Margin Update";
			// Logged under 72, the number GetNoDeliveryInformation uses for Daily Margin.
			new dalLDClassLibrary(CurrUserObj).OptionHistory(AldeRia.ClientEventHistoryFunction.OptionsActivityLog, lcHistory, 72, "", tcexchange[0], tcbooktypecode[0], tnvallan[0], true, 1);
                lcreturnValue = "Records updated successfully.";
            }
            catch (Exception lcException)
            {
                throw (new Exception(lcException.Message));
            }
            finally
            {
                // Releases mLdCommon after every outcome, as in the other update methods.
                DBConnection.Kill(mLdCommon);
            }
            return lcreturnValue;
        }
        #endregion function
	}
}
