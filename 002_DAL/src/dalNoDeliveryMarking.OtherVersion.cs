/*
 * Reads and updates settlement-level no-delivery, daily margin, badla and volatility figures for
 * scrips within the current user's session. The constructor builds one ldclasslibrary instance,
 * and every method works through it. GetNoDeliveryInformation hands it to a daytoday fetch and
 * then checks its gcErrormessage. The four update methods open a transaction on its gcConn and
 * embed its gcFirmnumber in their SQL. Each update first runs a check query, then runs one
 * array-bound UPDATE on the table named by CommonMessages.ScripGroupSettStatusPermitedTable, where
 * element i of every input array drives execution i, then commits and writes one OptionHistory
 * entry.
 */
namespace DAL
{
    using System;
    using System.Data.Common;
    using System.Linq;
    using System.Text;
    using Model;
    using System.Data;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using daytodaymasters;

    /// <summary>
    /// Build one instance per logged-in user before calling any method. Every method depends on the
    /// LDLibrary instance that the constructor creates and hands to DBConnection.Initconnection.
    /// </summary>
    public class dalNoDeliveryMarking
    {
        #region "Declaration Part"
        Database Database_Object;
        modUser vLogin_Object;

        /// <summary>
        /// Shared ldclasslibrary. The methods read its gcConn, gcFirmnumber and gcErrormessage, and
        /// the daytoday fetches receive it as their last argument. Failures from those fetches and
        /// from LD_DataTable are reported through its gcErrormessage text rather than by throwing.
        /// </summary>
        Ldcommon.ldclasslibrary LDLibrary = null;


        DbCommand Dbcmd = null;


        #endregion
        #region "Constructor"
        /// <summary>
        /// Constructor To Connect To DataBase And Assign User Object With Currunt Session
        /// </summary>
        /// <param name="vCurrUserObj">User Information</param>
        public dalNoDeliveryMarking(modUser vCurrUserObj)
        {
            // Created before Initconnection so that call receives the same instance the methods
            // later read connection, firm number and error text from.
            LDLibrary = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            // Initconnection is passed the user together with the LDLibrary instance whose gcConn
            // and gcErrormessage the methods read later.
            string message = DBConnection.Initconnection(CurrUserObj, LDLibrary, "");
            Database_Object = DBHelper.GetDatabase(CurrUserObj);

        }
        #endregion
        #region "Properties"
        /// <summary>
        /// Property To Hold User Login Session
        /// </summary>
        private modUser CurrUserObj { get; set; }
        #endregion

        #region "No Delivery Marking"
        /// <summary>
        /// Fetches one of four rate tables through daytoday, chosen by comparing tcOptionName with
        /// the NDMMessages option constants, and then logs the view in option history.
        /// tcSettlementfilter and tnAngleselection pass straight to the fetch, while
        /// vTransactionDate only shapes the history text. If no option name matches, nothing is
        /// fetched: an empty table is returned, and history is still written with an empty text and
        /// option code 0.
        /// </summary>
        public DataTable GetNoDeliveryInformation(string tcSettlementfilter, int tnAngleselection, string tcOptionName, DateTime vTransactionDate)
        {
            // Starts as an empty table, so an unmatched option name returns a table with no rows
            // rather than null.
            DataTable dt = new DataTable();

            // This early read is overwritten after the fetch; only the later value decides whether
            // the method throws.
            string message = LDLibrary.gcErrormessage;
            string vValue = string.Empty;


            Ldcommon.ldclasslibrary AldeRiaLibrary = new Ldcommon.ldclasslibrary();
            // Stays 0 when no branch matches. Each branch sets it from the UserOptions member for
            // its screen, and that value is cast to short.
            short OptionCode = 0;
            try
            {
                // Ordinal, case-sensitive string equality, so callers must pass the NDMMessages
                // constant text exactly.
                if (tcOptionName == NDMMessages.NDMOption)
                {
                    // History text is the option's NDMMessages value followed by the date as
                    // two-digit day, two-digit month and four-digit year, joined by hyphens.
                    vValue = NDMMessages.NDMValue + vTransactionDate.ToString("dd-MM-yyyy");
                    OptionCode = (short)UserOptions.OptionNoDeliveryMarking;
                    daytoday objdaytodaymasters = new daytoday();
                    // The fetch receives LDLibrary and reports any failure in
                    // LDLibrary.gcErrormessage, which is why the message is read again after the
                    // branches.
                    dt = objdaytodaymasters.getNoDeliveryInformation(tcSettlementfilter, tnAngleselection, LDLibrary);
                }
                else if (tcOptionName == NDMMessages.DailymarginOption)
                {
                    vValue = NDMMessages.DailymarginValue + vTransactionDate.ToString("dd-MM-yyyy");
                    OptionCode = (short)UserOptions.OptionDailyMarginRate;
                    daytoday objdaytodaymasters = new daytoday();
                    dt = objdaytodaymasters.getDailymargin(tcSettlementfilter, tnAngleselection, LDLibrary);
                }
                else if (tcOptionName == NDMMessages.BadlarateOption)
                {
                    vValue = NDMMessages.BadlarateValue + vTransactionDate.ToString("dd-MM-yyyy");
                    OptionCode = (short)UserOptions.OptionBADLAMarketRate;
                    daytoday objdaytodaymasters = new daytoday();
                    dt = objdaytodaymasters.getBadlarate(tcSettlementfilter, tnAngleselection, LDLibrary);
                }
                else if (tcOptionName == NDMMessages.VolatalityrateOption)
                {
                    vValue = NDMMessages.VolatalityrateValue + vTransactionDate.ToString("dd-MM-yyyy");
                    OptionCode = (short)UserOptions.OptionVolatalityRate;
                    daytoday objdaytodaymasters = new daytoday();
                    dt = objdaytodaymasters.getVolatilityrate(tcSettlementfilter, tnAngleselection, LDLibrary);
                }
                // Any error text left by whichever fetch ran aborts the method before the history
                // write. The finally block still runs.
                message = LDLibrary.gcErrormessage;
                if (ErrorHelper.HasError(message)) throw new Exception(message);

                // History is written through a separate dalLDClassLibrary for the same user. The
                // text and option code come from the chosen branch; the remaining arguments are
                // fixed for this read.
                dalLDClassLibrary dalldclibary = new dalLDClassLibrary(CurrUserObj);
                dalldclibary.OptionHistory(TransactionType.Options, vValue, Convert.ToInt16(OptionCode), "PRCINS", "", "", 0, true);



                if (ErrorHelper.HasError(message)) throw new Exception(message);

                return dt;
            }
            finally
            {
                // Runs after success or an exception, so LDLibrary is always handed to
                // DBConnection.Kill once the fetch attempt ends.
                DBConnection.Kill(LDLibrary);
            }

        }

        /// <summary>
        /// Marks no-delivery status for a batch of rows with one array-bound UPDATE. The five
        /// arrays are parallel: index i of each supplies the values for execution i, and the length
        /// of tcScripcode sets how many executions run. Returns
        /// NDMMessages.UpdateBadllaRateRateSuccessMessage only when no exception escapes; every
        /// failure surfaces as an exception.
        /// </summary>
        public string UpdateNoDeliMark(string[] tcScripcode, string[] tcexchange, string[] tcbooktypecode, int[] tnvallan, string[] tcNodelivery)
        {
            // The same constant is assigned again after commit. Failures always throw, so this
            // text is the only value a caller can receive.
            string vReturn = NDMMessages.UpdateBadllaRateRateSuccessMessage;
            Oracle.ManagedDataAccess.Client.OracleTransaction orTransaction = null;

            try
            {
                #region "Not General Defination"
                string vSQLText = string.Empty;
                string vSQL = string.Empty;
                string message = string.Empty;
                string vUserName = CurrUserObj.DataString;
                string vUID = CurrUserObj.UserName;
                string vPWD = CurrUserObj.Password;
                string vErr = string.Empty;
                DataTable dt = new DataTable();
                // Security master table name, used as the BOOK_TYPE value in the check query and
                // quoted in its error text.
                string mSecurityTable = ComConstants.SecurityMasterTableName;
                string mCondsql = "";
                DataTable dti = new DataTable();
                #endregion

                // Check query: selects SCRIP_CD from a table named by the current user name,
                // filtered on BOOK_TYPE. mCondsql is empty, so it adds no further condition.
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append(" SELECT SCRIP_CD ");
                sb.Append(string.Format(" FROM {0} ", CurrUserObj.UserName));
                sb.Append(string.Format(" WHERE BOOK_TYPE = '{0}' {1} ", mSecurityTable, mCondsql));

                // Runs on a fresh dalLDClassLibrary for the same user. Its error is read back from
                // this class's LDLibrary.gcErrormessage on the next line.
                DataTable radgrddt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(sb.ToString(), true);

                vErr = LDLibrary.gcErrormessage;
                if (ErrorHelper.HasError(vErr)) throw new Exception(vErr);

                // A null or empty result stops the method before any transaction is opened, so
                // nothing is written.
                if (radgrddt == null || radgrddt.Rows.Count == 0)
                {
                    vErr = "SCRIP CODE DOES NOT EXISTS IN THE" + mSecurityTable + "..";
                    throw new Exception(vErr);
                }
                // For each matched row, sets the settlement type bound from tcNodelivery, sets
                // NODELIVERYMARK to 1, and stamps NODELIVERYMARKTIME with the database server's
                // SYSDATE.
                vSQL += " UPDATE " + CommonMessages.ScripGroupSettStatusPermitedTable + "  SET NODELIVERYSETT =:TSETTTYPE,NODELIVERYMARK=1,NODELIVERYMARKTIME=SYSDATE,NODELIVERYMARKUSER=:vUID  Where  scrip_Cd =:TScripCode ";
                // The firm number is concatenated into the SQL text rather than bound, so it is
                // identical for every array element.
                vSQL += " and Exchange =:TExchange And Book_type =:TBooktype and Sauda_date= To_date(:TSaudaDate,'DD/MM/YYYY') and cocd = " + LDLibrary.gcFirmnumber + " ";
                // Limits rows to settlements listed in NODELIVERY_DT under the serial bound from
                // tnvallan, comparing SETTNO joined to SETTTYPE against BILLNO joined to BILLTYPE.
                // For example, SETTNO 101 with SETTTYPE N compares as the string 101N.
                vSQL += " And SETTNO || SETTTYPE IN ( select BILLNO || BILLTYPE from NODELIVERY_DT where SNO = :TPublicValue ) ";

                // The command is created on LDLibrary.gcConn, so it shares the connection the
                // transaction is begun on.
                Oracle.ManagedDataAccess.Client.OracleCommand orCmd = LDLibrary.gcConn.CreateCommand();
                orCmd.CommandText = vSQL;
                orCmd.CommandType = CommandType.Text;
                // The transaction begins only after the check query, so the check runs outside it.
                orTransaction = LDLibrary.gcConn.BeginTransaction();
                orCmd.Transaction = orTransaction;
                // Parameters are matched by name, so the order of the Add calls below does not
                // have to follow the placeholder order in the SQL.
                orCmd.BindByName = true;
                // Array binding makes the statement execute once per element. With three scrip
                // codes, ArrayBindCount is 3 and execution i takes element i of every bound array,
                // so every array must hold at least that many elements. A count above 32767
                // overflows Convert.ToInt16, which throws.
                orCmd.ArrayBindCount = Convert.ToInt16(tcScripcode.Count());
                // Sizes are per-element limits: 25 characters for the settlement type and scrip
                // code, 4 for the exchange, 2 for the book type.
                Oracle.ManagedDataAccess.Client.OracleParameter pttSetttype = new Oracle.ManagedDataAccess.Client.OracleParameter("TSETTTYPE", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 25, ParameterDirection.Input);
                Oracle.ManagedDataAccess.Client.OracleParameter pttScrip = new Oracle.ManagedDataAccess.Client.OracleParameter("TScripCode", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 25, ParameterDirection.Input);
                Oracle.ManagedDataAccess.Client.OracleParameter ptTExchange = new Oracle.ManagedDataAccess.Client.OracleParameter("TExchange", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 4, ParameterDirection.Input);
                Oracle.ManagedDataAccess.Client.OracleParameter TBooktype = new Oracle.ManagedDataAccess.Client.OracleParameter("TBooktype", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 2, ParameterDirection.Input);
                Oracle.ManagedDataAccess.Client.OracleParameter TPublicValue = new Oracle.ManagedDataAccess.Client.OracleParameter("TPublicValue", Oracle.ManagedDataAccess.Client.OracleDbType.Int32, 7, ParameterDirection.Input);

                // Each Value is a whole array, as array binding requires; element i goes to
                // execution i.
                pttSetttype.Value = tcNodelivery; ;
                pttScrip.Value = tcScripcode;
                ptTExchange.Value = tcexchange;
                TBooktype.Value = tcbooktypecode;
                TPublicValue.Value = tnvallan;

                Oracle.ManagedDataAccess.Client.OracleParameter metttSetttype = orCmd.Parameters.Add(pttSetttype);
                Oracle.ManagedDataAccess.Client.OracleParameter metttScrip = orCmd.Parameters.Add(pttScrip);
                Oracle.ManagedDataAccess.Client.OracleParameter mettExchange = orCmd.Parameters.Add(ptTExchange);
                Oracle.ManagedDataAccess.Client.OracleParameter meTBooktype = orCmd.Parameters.Add(TBooktype);
                Oracle.ManagedDataAccess.Client.OracleParameter meTPublicValue = orCmd.Parameters.Add(TPublicValue);

                // Returns the total rows updated across all executions; the count is not used
                // afterwards.
                int i = orCmd.ExecuteNonQuery();

                orCmd.Dispose();
                orCmd = null;
                // The commit happens before the history write, so an exception from OptionHistory
                // still reaches the caller even though the update is already committed.
                orTransaction.Commit();
                string vValue = "PARTY " + " No Delivery";
                dalLDClassLibrary dalLDLibrary = new dalLDClassLibrary(CurrUserObj);
                // History takes only the first element of tcexchange, tcbooktypecode and tnvallan,
                // so one entry covers the whole batch.
                dalLDLibrary.OptionHistory(TransactionType.Options, vValue, Convert.ToInt16(UserOptions.OptionNoDeliveryMarking), BSEOboMessages.BSEOBOTransactionText, tcexchange[0], tcbooktypecode[0], tnvallan[0], true);
                vReturn = NDMMessages.UpdateBadllaRateRateSuccessMessage;
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception carrying only the message, so callers lose the
                // original exception type and stack trace.
                throw new Exception(ex.Message);
            }
            return vReturn;
        }


        #region "NO Delivery Link"
        /// <summary>
        /// Writes market rate, buyer margin and seller margin into hav_mkt_rate, hav_buyer_mgn and
        /// Hav_seller_mgn for a batch of rows. It follows the same sequence as UpdateNoDeliMark:
        /// check query, array-bound UPDATE in a transaction, commit, one history entry. The three
        /// double arrays are indexed in step with the four key arrays.
        /// </summary>
        public string UpdateHavalaMktRate(string[] tcScripcode, string[] tcexchange, string[] tcbooktypecode, int[] tnvallan, double[] tcHavalMktRate, double[] tcBuyerMargin, double[] tcSellerMargin)
        {

            string vReturn = NDMMessages.UpdateBadllaRateRateSuccessMessage;
            Oracle.ManagedDataAccess.Client.OracleTransaction orTransaction = null;

            try
            {
                #region "Not General Defination"
                string vSQLText = string.Empty;
                string vSQL = string.Empty;
                string message = string.Empty;
                string vUserName = CurrUserObj.DataString;
                string vUID = CurrUserObj.UserName;
                string vPWD = CurrUserObj.Password;
                string vErr = string.Empty;
                DataTable dt = new DataTable();
                string mSecurityTable = ComConstants.SecurityMasterTableName;
                string mCondsql = "";
                DataTable dti = new DataTable();
                #endregion

                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append(" SELECT SCRIP_CD ");
                sb.Append(string.Format(" FROM {0} ", CurrUserObj.UserName));

                sb.Append(string.Format(" WHERE BOOK_TYPE = '{0}' {1} ", mSecurityTable, mCondsql));

                // Same check query as in UpdateNoDeliMark. An error message or an empty result
                // throws before the transaction starts.
                DataTable radgrddt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(sb.ToString(), true);


                vErr = LDLibrary.gcErrormessage;

                if (ErrorHelper.HasError(vErr))
                {
                    throw new Exception(vErr);
                }
                if (radgrddt == null || radgrddt.Rows.Count == 0)
                {
                    vErr = "SCRIP CODE DOES NOT EXISTS IN THE" + mSecurityTable + "..";
                    throw new Exception(vErr);
                }

                // Same row filter as UpdateNoDeliMark: scrip, exchange, book type, trade date, the
                // embedded firm number and the NODELIVERY_DT settlement list.
                vSQL += " Update " + CommonMessages.ScripGroupSettStatusPermitedTable + " set hav_mkt_rate =:Thav_mkt_rate, hav_buyer_mgn= :Thav_buyer_mgn,Hav_seller_mgn= :Thav_seller_mgn   Where   ";
                vSQL += " scrip_Cd =:TScripCode and Exchange =:TExchange And Book_type =:TBooktype and Sauda_date= To_date(:TSaudaDate,'DD/MM/YYYY') and cocd = " + LDLibrary.gcFirmnumber + " ";
                vSQL += " And SETTNO || SETTTYPE IN ( select BILLNO || BILLTYPE from NODELIVERY_DT where SNO = :TPublicValue ) ";

                Oracle.ManagedDataAccess.Client.OracleCommand orCmd = LDLibrary.gcConn.CreateCommand();
                orCmd.CommandText = vSQL;
                orCmd.CommandType = CommandType.Text;
                orTransaction = LDLibrary.gcConn.BeginTransaction();
                orCmd.Transaction = orTransaction;
                orCmd.BindByName = true;
                // The execution count comes from tcScripcode alone, so the rate and margin arrays
                // must be at least that long.
                orCmd.ArrayBindCount = Convert.ToInt16(tcScripcode.Count());

                Oracle.ManagedDataAccess.Client.OracleParameter pttHavMkt = new Oracle.ManagedDataAccess.Client.OracleParameter("Thav_mkt_rate", Oracle.ManagedDataAccess.Client.OracleDbType.Double, 25, ParameterDirection.Input);
                Oracle.ManagedDataAccess.Client.OracleParameter pThavBuyer = new Oracle.ManagedDataAccess.Client.OracleParameter("Thav_buyer_mgn", Oracle.ManagedDataAccess.Client.OracleDbType.Double, 25, ParameterDirection.Input);
                Oracle.ManagedDataAccess.Client.OracleParameter pThavseller = new Oracle.ManagedDataAccess.Client.OracleParameter("Thav_seller_mgn", Oracle.ManagedDataAccess.Client.OracleDbType.Double, 25, ParameterDirection.Input);
                Oracle.ManagedDataAccess.Client.OracleParameter ptScrip = new Oracle.ManagedDataAccess.Client.OracleParameter("TScripCode", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 25, ParameterDirection.Input);
                Oracle.ManagedDataAccess.Client.OracleParameter pTExchange = new Oracle.ManagedDataAccess.Client.OracleParameter("TExchange", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 4, ParameterDirection.Input);
                Oracle.ManagedDataAccess.Client.OracleParameter ptBooktype = new Oracle.ManagedDataAccess.Client.OracleParameter("TBooktype", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 2, ParameterDirection.Input);
                Oracle.ManagedDataAccess.Client.OracleParameter pTPublicValue = new Oracle.ManagedDataAccess.Client.OracleParameter("TPublicValue", Oracle.ManagedDataAccess.Client.OracleDbType.Int32, 7, ParameterDirection.Input);
    


                // tcHavalMktRate, tcBuyerMargin and tcSellerMargin feed the three SET placeholders
                // by name.
                pttHavMkt.Value = tcHavalMktRate; ;
                pThavBuyer.Value = tcBuyerMargin;
                pThavseller.Value = tcSellerMargin;
                ptScrip.Value = tcScripcode;
                pTExchange.Value = tcexchange;
                ptBooktype.Value = tcbooktypecode;
                pTPublicValue.Value = tnvallan;



                Oracle.ManagedDataAccess.Client.OracleParameter metttSetttype = orCmd.Parameters.Add(pttHavMkt);
                Oracle.ManagedDataAccess.Client.OracleParameter mevUID = orCmd.Parameters.Add(pThavBuyer);
                Oracle.ManagedDataAccess.Client.OracleParameter mevUIDi = orCmd.Parameters.Add(pThavseller);
                Oracle.ManagedDataAccess.Client.OracleParameter metttScrip = orCmd.Parameters.Add(ptScrip);
                Oracle.ManagedDataAccess.Client.OracleParameter mettExchange = orCmd.Parameters.Add(pTExchange);
                Oracle.ManagedDataAccess.Client.OracleParameter meTBooktype = orCmd.Parameters.Add(ptBooktype);
                Oracle.ManagedDataAccess.Client.OracleParameter meTPublicValue = orCmd.Parameters.Add(pTPublicValue);


                int i = orCmd.ExecuteNonQuery();
                orCmd.Dispose();
                // Disposing the command first does not end the transaction, which belongs to the
                // connection.
                orTransaction.Commit();
                orCmd = null;
                string vValue = "PARTY " + "No Delivery-Budla Rate";
                dalLDClassLibrary dalLDLibrary = new dalLDClassLibrary(CurrUserObj);
                // Logged under OptionBADLAMarketRate, the same code GetNoDeliveryInformation uses
                // for its badla branch. Only the first exchange, book type and serial are
                // recorded.
                dalLDLibrary.OptionHistory(TransactionType.Options, vValue, Convert.ToInt16(UserOptions.OptionBADLAMarketRate), BSEOboMessages.BSEOBOTransactionText, tcexchange[0], tcbooktypecode[0], tnvallan[0], true);
                vReturn = NDMMessages.UpdateBadllaRateRateSuccessMessage;
            }
            catch (Exception ex)
            {
                // Rethrows with the message only, as in the other update methods.
                throw new Exception(ex.Message);
            }
            return vReturn;
        }


        /// <summary>
        /// Writes volatility buy and sell percentages and purchase and sales margins for a batch of
        /// rows, in the same check, bind, commit and history sequence as the other updates. Eight
        /// parallel arrays are used, and tcScripcode sets the execution count.
        /// </summary>
        public string UpdateVolatilityRate(string[] tcScripcode, string[] tcexchange, string[] tcbooktypecode, int[] tnvallan, double[] tcVolbuyper, double[] tcVolsellper, double[] tcPurmargin, double[] tcSalmargin)
        {

            string vReturn = NDMMessages.UpdateBadllaRateRateSuccessMessage;
            Oracle.ManagedDataAccess.Client.OracleTransaction orTransaction = null;

            try
            {
                #region "Not General Defination"
                string vSQLText = string.Empty;
                string vSQL = string.Empty;
                string message = string.Empty;
                string vUserName = CurrUserObj.DataString;
                string vUID = CurrUserObj.UserName;
                string vPWD = CurrUserObj.Password;
                string vErr = string.Empty;
                DataTable dt = new DataTable();
                string mSecurityTable = ComConstants.SecurityMasterTableName;
                string mCondsql = "";
                DataTable dti = new DataTable();
                #endregion

                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append(" SELECT SCRIP_CD ");
                sb.Append(string.Format(" FROM {0} ", CurrUserObj.UserName));

                sb.Append(string.Format(" WHERE BOOK_TYPE = '{0}' {1} ", mSecurityTable, mCondsql));

                DataTable radgrddt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(sb.ToString(), true);


                vErr = LDLibrary.gcErrormessage;

                if (ErrorHelper.HasError(vErr))
                {
                    throw new Exception(vErr);
                }
                if (radgrddt == null || radgrddt.Rows.Count == 0)
                {
                    vErr = "SCRIP CODE DOES NOT EXISTS IN THE" + mSecurityTable + "..";
                    throw new Exception(vErr);
                }

                // Four columns are set per matched row. The WHERE clause is the same as in the
                // other update methods.
                vSQL += "Update " + CommonMessages.ScripGroupSettStatusPermitedTable + " set volatilitybuyper=:Tvolatilitybuyper, volatilitysellper=:Tvolatilitysellper,volatilitypurchmgn=:Tvolatilitypurchmgn,volatilitysalesmgn= :Tvolatilitysalesmgn Where ";
                vSQL += " scrip_Cd =:TScripCode and Exchange =:TExchange And Book_type =:TBooktype and Sauda_date= To_date(:TSaudaDate,'DD/MM/YYYY') and cocd = " + LDLibrary.gcFirmnumber + " ";
                vSQL += " And SETTNO || SETTTYPE IN ( select BILLNO || BILLTYPE from NODELIVERY_DT where SNO = :TPublicValue ) ";

                Oracle.ManagedDataAccess.Client.OracleCommand orCmd = LDLibrary.gcConn.CreateCommand();
                orCmd.CommandText = vSQL;
                orCmd.CommandType = CommandType.Text;
                orTransaction = LDLibrary.gcConn.BeginTransaction();
                orCmd.Transaction = orTransaction;
                orCmd.BindByName = true;
                // Every one of the eight bound arrays must hold at least as many elements as
                // tcScripcode.
                orCmd.ArrayBindCount = Convert.ToInt16(tcScripcode.Count());

                Oracle.ManagedDataAccess.Client.OracleParameter Tvolatilitybuyper = new Oracle.ManagedDataAccess.Client.OracleParameter("Tvolatilitybuyper", Oracle.ManagedDataAccess.Client.OracleDbType.Double, 25, ParameterDirection.Input);
                Oracle.ManagedDataAccess.Client.OracleParameter Tvolatilitysellper = new Oracle.ManagedDataAccess.Client.OracleParameter("Tvolatilitysellper", Oracle.ManagedDataAccess.Client.OracleDbType.Double, 25, ParameterDirection.Input);
                Oracle.ManagedDataAccess.Client.OracleParameter Tvolatilitypurchmgn = new Oracle.ManagedDataAccess.Client.OracleParameter("Tvolatilitypurchmgn", Oracle.ManagedDataAccess.Client.OracleDbType.Double, 25, ParameterDirection.Input);
                Oracle.ManagedDataAccess.Client.OracleParameter Tvolatilitysalesmgn = new Oracle.ManagedDataAccess.Client.OracleParameter("Tvolatilitysalesmgn", Oracle.ManagedDataAccess.Client.OracleDbType.Double, 25, ParameterDirection.Input);
                Oracle.ManagedDataAccess.Client.OracleParameter ptScrip = new Oracle.ManagedDataAccess.Client.OracleParameter("TScripCode", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 25, ParameterDirection.Input);
                Oracle.ManagedDataAccess.Client.OracleParameter pTExchange = new Oracle.ManagedDataAccess.Client.OracleParameter("TExchange", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 4, ParameterDirection.Input);
                Oracle.ManagedDataAccess.Client.OracleParameter ptBooktype = new Oracle.ManagedDataAccess.Client.OracleParameter("TBooktype", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 2, ParameterDirection.Input);
                Oracle.ManagedDataAccess.Client.OracleParameter pTPublicValue = new Oracle.ManagedDataAccess.Client.OracleParameter("TPublicValue", Oracle.ManagedDataAccess.Client.OracleDbType.Int32, 7, ParameterDirection.Input);
    


                // Values map by placeholder name: tcVolbuyper, tcVolsellper, tcPurmargin and
                // tcSalmargin in the order the SET clause lists them.
                Tvolatilitybuyper.Value = tcVolbuyper; ;
                Tvolatilitysellper.Value = tcVolsellper;
                Tvolatilitypurchmgn.Value = tcPurmargin;
                Tvolatilitysalesmgn.Value = tcSalmargin;
                ptScrip.Value = tcScripcode;
                pTExchange.Value = tcexchange;
                ptBooktype.Value = tcbooktypecode;
                pTPublicValue.Value = tnvallan;


                Oracle.ManagedDataAccess.Client.OracleParameter metttSetttype = orCmd.Parameters.Add(Tvolatilitybuyper);
                Oracle.ManagedDataAccess.Client.OracleParameter mevUID = orCmd.Parameters.Add(Tvolatilitysellper);
                Oracle.ManagedDataAccess.Client.OracleParameter mevUIDi = orCmd.Parameters.Add(Tvolatilitypurchmgn);
                Oracle.ManagedDataAccess.Client.OracleParameter mtvolatilitysalesmgn = orCmd.Parameters.Add(Tvolatilitysalesmgn);
                Oracle.ManagedDataAccess.Client.OracleParameter metttScrip = orCmd.Parameters.Add(ptScrip);
                Oracle.ManagedDataAccess.Client.OracleParameter mettExchange = orCmd.Parameters.Add(pTExchange);
                Oracle.ManagedDataAccess.Client.OracleParameter meTBooktype = orCmd.Parameters.Add(ptBooktype);
                Oracle.ManagedDataAccess.Client.OracleParameter meTPublicValue = orCmd.Parameters.Add(pTPublicValue);


                int i = orCmd.ExecuteNonQuery();
                orCmd.Dispose();
                orTransaction.Commit();
                orCmd = null;
                string vValue = "Volatility Rate";
                dalLDClassLibrary dalLDLibrary = new dalLDClassLibrary(CurrUserObj);
                // Logged under OptionVolatalityRate, matching the volatility branch of
                // GetNoDeliveryInformation.
                dalLDLibrary.OptionHistory(TransactionType.Options, vValue, Convert.ToInt16(UserOptions.OptionVolatalityRate), BSEOboMessages.BSEOBOTransactionText, tcexchange[0], tcbooktypecode[0], tnvallan[0], true);
                vReturn = NDMMessages.UpdateBadllaRateRateSuccessMessage;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            return vReturn;
        }

        /// <summary>
        /// Writes daily margin buy and sell values for a batch of rows, in the same check, bind,
        /// commit and history sequence as the other updates. Six parallel arrays are used, and
        /// tcScripcode sets the execution count.
        /// </summary>
        public string UpdateDailymarginRate(string[] tcScripcode, string[] tcexchange, string[] tcbooktypecode, int[] tnvallan, double[] tcPdmargin, double[] tcSdmargin)
        {

            string vReturn = NDMMessages.UpdateBadllaRateRateSuccessMessage;
            Oracle.ManagedDataAccess.Client.OracleTransaction orTransaction = null;

            try
            {
                #region "Not General Defination"
                string vSQLText = string.Empty;
                string vSQL = string.Empty;
                string message = string.Empty;
                string vUserName = CurrUserObj.DataString;
                string vUID = CurrUserObj.UserName;
                string vPWD = CurrUserObj.Password;
                string vErr = string.Empty;
                DataTable dt = new DataTable();
                string mSecurityTable = ComConstants.SecurityMasterTableName;
                string mCondsql = "";
                DataTable dti = new DataTable();
                #endregion

                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append(" SELECT SCRIP_CD ");
                sb.Append(string.Format(" FROM {0} ", CurrUserObj.UserName));

                sb.Append(string.Format(" WHERE BOOK_TYPE = '{0}' {1} ", mSecurityTable, mCondsql));

                DataTable radgrddt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(sb.ToString(), true);


                vErr = LDLibrary.gcErrormessage;

                if (ErrorHelper.HasError(vErr))
                {
                    throw new Exception(vErr);
                }
                if (radgrddt == null || radgrddt.Rows.Count == 0)
                {
                    vErr = "SCRIP CODE DOES NOT EXISTS IN THE" + mSecurityTable + "..";
                    throw new Exception(vErr);
                }

                // Only Dailymargin_buyper and Dailymargin_sellper change for each matched row.
                vSQL += " Update " + CommonMessages.ScripGroupSettStatusPermitedTable + " set Dailymargin_buyper=:Tdailymargin_buyper, Dailymargin_sellper=:Tdailymargin_sellper   Where   ";
                vSQL += " scrip_Cd =:TScripCode and Exchange =:TExchange And Book_type =:TBooktype and Sauda_date= To_date(:TSaudaDate,'DD/MM/YYYY') and cocd = " + LDLibrary.gcFirmnumber + " ";
                vSQL += " And SETTNO || SETTTYPE IN ( select BILLNO || BILLTYPE from NODELIVERY_DT where SNO = :TPublicValue ) ";

                Oracle.ManagedDataAccess.Client.OracleCommand orCmd = LDLibrary.gcConn.CreateCommand();
                orCmd.CommandText = vSQL;
                orCmd.CommandType = CommandType.Text;
                orTransaction = LDLibrary.gcConn.BeginTransaction();
                orCmd.Transaction = orTransaction;
                orCmd.BindByName = true;
                orCmd.ArrayBindCount = Convert.ToInt16(tcScripcode.Count());

                // These variable names also appear in UpdateHavalaMktRate, but here they are bound
                // to the daily margin placeholders, so tcPdmargin feeds the buy column and
                // tcSdmargin the sell column.
                Oracle.ManagedDataAccess.Client.OracleParameter pThavBuyer = new Oracle.ManagedDataAccess.Client.OracleParameter("Tdailymargin_buyper", Oracle.ManagedDataAccess.Client.OracleDbType.Double, 25, ParameterDirection.Input);
                Oracle.ManagedDataAccess.Client.OracleParameter pThavseller = new Oracle.ManagedDataAccess.Client.OracleParameter("Tdailymargin_sellper", Oracle.ManagedDataAccess.Client.OracleDbType.Double, 25, ParameterDirection.Input);
                Oracle.ManagedDataAccess.Client.OracleParameter ptScrip = new Oracle.ManagedDataAccess.Client.OracleParameter("TScripCode", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 25, ParameterDirection.Input);
                Oracle.ManagedDataAccess.Client.OracleParameter pTExchange = new Oracle.ManagedDataAccess.Client.OracleParameter("TExchange", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 4, ParameterDirection.Input);
                Oracle.ManagedDataAccess.Client.OracleParameter ptBooktype = new Oracle.ManagedDataAccess.Client.OracleParameter("TBooktype", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 2, ParameterDirection.Input);
                Oracle.ManagedDataAccess.Client.OracleParameter pTPublicValue = new Oracle.ManagedDataAccess.Client.OracleParameter("TPublicValue", Oracle.ManagedDataAccess.Client.OracleDbType.Int32, 7, ParameterDirection.Input);
    



                pThavBuyer.Value = tcPdmargin;
                pThavseller.Value = tcSdmargin;
                ptScrip.Value = tcScripcode;
                pTExchange.Value = tcexchange;
                ptBooktype.Value = tcbooktypecode;
                pTPublicValue.Value = tnvallan;


                Oracle.ManagedDataAccess.Client.OracleParameter metttSetttype = orCmd.Parameters.Add(pThavBuyer);
                Oracle.ManagedDataAccess.Client.OracleParameter mevUID = orCmd.Parameters.Add(pThavseller);
                Oracle.ManagedDataAccess.Client.OracleParameter metttScrip = orCmd.Parameters.Add(ptScrip);
                Oracle.ManagedDataAccess.Client.OracleParameter mettExchange = orCmd.Parameters.Add(pTExchange);
                Oracle.ManagedDataAccess.Client.OracleParameter meTBooktype = orCmd.Parameters.Add(ptBooktype);
                Oracle.ManagedDataAccess.Client.OracleParameter meTPublicValue = orCmd.Parameters.Add(pTPublicValue);


                int i = orCmd.ExecuteNonQuery();
                orCmd.Dispose();
                orTransaction.Commit();
                orCmd = null;
                string vValue = "Daily Margin Rate";
                dalLDClassLibrary dalLDLibrary = new dalLDClassLibrary(CurrUserObj);
                // Logged under OptionDailyMarginRate, matching the daily margin branch of
                // GetNoDeliveryInformation.
                dalLDLibrary.OptionHistory(TransactionType.Options, vValue, Convert.ToInt16(UserOptions.OptionDailyMarginRate), BSEOboMessages.BSEOBOTransactionText, tcexchange[0], tcbooktypecode[0], tnvallan[0], true);
                vReturn = NDMMessages.UpdateBadllaRateRateSuccessMessage;
            }
            catch (Exception ex)
            {
                // Rethrows with the message only; the caller never receives the return value on
                // any failure path.
                throw new Exception(ex.Message);
            }

            return vReturn;
        }
        #endregion
        #endregion
    }
}
