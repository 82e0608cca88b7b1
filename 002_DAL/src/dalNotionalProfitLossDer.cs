/*
 * Wraps several report and lookup data sources behind one data-access object built for a single
 * user. The constructor resolves a database for that user and prepares a shared connection
 * context, objInitConn. Almost every public method creates a helper object, passes it the caller's
 * filters and objInitConn, and gets a DataTable back. After the call it reads
 * objInitConn.gcErrormessage, throws on any error, and always passes objInitConn to
 * DBConnection.Kill in a finally block. getScripMaster is the one exception: it builds its own SQL
 * text and runs it through the Enterprise Library database held in mobjDatabase.
 */
using System;
using System.Data.Common;
using Model;
using Microsoft.VisualBasic;
using DAL;
using Ldcommon;
using System.Data;
namespace DAL
{
    /// <summary>
    /// Every instance is tied to the user given to its constructor. All report methods share the
    /// single objInitConn created there, so each call depends on state left by the constructor and
    /// by any earlier call.
    /// </summary>
    public class dalNotionalProfitLossDer : DalDispose
    {
        /// <summary>
        /// Set once in the constructor from the current user. Only getScripMaster uses it, to build
        /// and run its own SQL command.
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Data.Database mobjDatabase;
        #region Decaleration
        /// <summary>
        /// Supplies the firm number that getScripMaster uses to scope its queries to one
        /// subbrokerid.
        /// </summary>
        private Model.modUser _CurrentUser { get; set; }
        /// <summary>
        /// Shared by every method. It carries the connection into each helper call and brings back
        /// gcErrormessage, gnAccessControl and gcUserid. It is passed to DBConnection.Kill at the
        /// end of most methods.
        /// </summary>
        private Ldcommon.ldclasslibrary objInitConn = null;


        #region Constructors

        /// <summary>
        /// Setup order matters: the user is stored first because both GetDatabase and
        /// Initconnection read it. objInitConn must exist before Initconnection receives it.
        /// </summary>
        public dalNotionalProfitLossDer(Model.modUser vCurrUserObj)
        {
            _CurrentUser = vCurrUserObj;
            objInitConn = new Ldcommon.ldclasslibrary();
            // Only getScripMaster uses this database object. The other methods reach data through
            // objInitConn.
            mobjDatabase = DBHelper.GetDatabase(_CurrentUser);
            // Initconnection works on the objInitConn created two lines above and gets an empty
            // string as its last argument.
            string cErrormsg = DBConnection.Initconnection(_CurrentUser, objInitConn, "");

        }

        #endregion

        #endregion

        #region Properties
        #endregion

        #region Private Methods
        #endregion
        #region Protected Menthods
        #endregion
        #region Public Methods


        #region Tranplus Methods


        /// <summary>
        /// Returns a client list for a transaction date, built by tranposplus.getClientlisttable.
        /// It passes the raw cash and F&amp;O strings along with a combined, rewritten copy of both
        /// in cGroupcriteria1.
        /// </summary>
        public DataTable getClientList(
                                              int _Angleselection,
                                               string _Ordercriteria,
                                               string _Cashstring,
                                               string _Fostring,
                                               string tcStartclientcode,
                                               string tcEndclientcode,
                                               string tcStartclientname,
                                               string tcEndclientname,
                                               string tcClientfilter,
                                               int tnPrintbouncedContract,
                                               int tnOnlyFailure,
                                               int tnMergedContract,
            System.DateTime tdTranDate)
        {

            // Stays null until the helper returns. It is returned only when no error message was
            // reported.
            DataTable x = null;
            string cErrmsg = string.Empty;

            try
            {

                // Upper-cases each input, turns every BLANK_CHAR into COMMA_CHAR, and ends each
                // part with STRING_CHR124. With cash "a b" and F&O "c", the result is "A" +
                // COMMA_CHAR + "B" + STRING_CHR124 + "C" + STRING_CHR124. A null _Cashstring or
                // _Fostring throws a NullReferenceException here, before any helper is called.
                string cGroupcriteria1 = _Cashstring.ToUpper().Replace(DALCONST.BLANK_CHAR, DALCONST.COMMA_CHAR) + DALCONST.STRING_CHR124 + _Fostring.ToUpper().Replace(DALCONST.BLANK_CHAR, DALCONST.COMMA_CHAR) + DALCONST.STRING_CHR124;

                // Swaps table-qualified column names for other qualifiers. Both the SYS14 script
                // code and the SYS18 security code map to the same SCR1.SCRIPCODE. This runs after
                // upper-casing, so lower-case input also matches these upper-case patterns.
                cGroupcriteria1 = cGroupcriteria1.Replace("COM1.SYS14.SCRIPCODE", "SCR1.SCRIPCODE").Replace("COM1.SYS18.SECURITYCODE", "SCR1.SCRIPCODE").Replace("COM8.SYS20.TRANSACTIONTYPE", "OPT8.TRANSACTIONTYPE");
                tranpluspos.tranposplus objTran = new tranpluspos.tranposplus();

                // The two literal arguments, 0 and STRING_CHR124, are fixed for every call. Only
                // the rewritten cGroupcriteria1 goes in the grouping position; the raw strings are
                // passed separately.
                x = objTran.getClientlisttable(
                                               _Angleselection,
                                               0,
                                               DALCONST.STRING_CHR124,
                                               _Ordercriteria,
                                               _Cashstring,
                                               _Fostring,
                                               DALCONST.SEPARATOR,
                                               objInitConn,
                                               tcStartclientcode,
                                               tcEndclientcode,
                                               tcStartclientname,
                                               tcEndclientname,
                                               tcClientfilter,
                                               tnPrintbouncedContract,
                                               tnOnlyFailure,
                                               cGroupcriteria1,
                                               tnMergedContract,
            tdTranDate);

                //--------------------
                cErrmsg = objInitConn.gcErrormessage;
                // Errors come back through objInitConn.gcErrormessage, not as exceptions. Any
                // message that ErrorHelper.HasError accepts discards x.
                if (ErrorHelper.HasError(cErrmsg))
                {
                    // The switch has only a default branch, so every error message is rethrown
                    // unchanged as a plain Exception.
                    switch (cErrmsg)
                    {
                        default:
                            {
                                throw new Exception(cErrmsg);
                            }
                    }
                }

                // The finally block below still runs after this return, so objInitConn is handed
                // to Kill on success as well.
                return x;

            }
            finally
            {
                // Runs on every exit path, including after the exception above.
                DBConnection.Kill(objInitConn);
            }
        }

        //----------------------------------------------------------------************************************************************

        public DataTable getDematClientList(
                                               int _Angleselection,
                                               string _Ordercriteria,
                                               string _Mainstring,
                                               string _Substring)
        {

            // Returns a client list from dematconf.getClientlisttable, passing the main and sub
            // filter strings with the same fixed 0 and STRING_CHR124 arguments as getClientList.
            DataTable x = null;
            string cErrmsg = string.Empty;

            // Created before the try, so the finally block can always dispose it once the try has
            // begun.
            dematconfirmation.dematconf objDemat = new dematconfirmation.dematconf(); 
            try
            {
                x = objDemat.getClientlisttable(_Angleselection,
                0,
                DALCONST.STRING_CHR124,
                _Ordercriteria,
                _Mainstring,
                _Substring, DALCONST.SEPARATOR, objInitConn);


                // Same error rule as the other methods: any error message that HasError accepts
                // becomes an exception, and the table is dropped.
                cErrmsg = objInitConn.gcErrormessage;
                if (ErrorHelper.HasError(cErrmsg))
                {
                    switch (cErrmsg)
                    {
                        default:
                            {
                                throw new Exception(cErrmsg);
                            }
                    }
                }
                return x;
            }
            finally
            {
                DBConnection.Kill(objInitConn);

                // The helper is disposed after objInitConn is passed to Kill, on both the success
                // and the exception path.
                objDemat.Dispose(); objDemat = null;
            }
        }



        //------------------------------------------------------

        

        public DataTable getNotionalProfitLoss(
                                            int tnAngleselection,
                                            string tcClientfilter,
                                            string tcScripfilter,
                                            string tcCashhavingfilter,
                                            string tcFohavingfilter,
                                            string tcCashTransactiontype,
                                            string tcFoTransactiontype,
                                            string tcCashsettlementfilter,
                                            string tcFosettlementfilter,
                                            bool tlIncludebf,
                                            bool tlOptionsatprevclose)
        {

            // Returns the net outstanding cash plus F&O position through
            // cashplusfonetoutstandingposition. It adjusts the F&O settlement filter and derives a
            // flag from the angle selection first.
            DataTable loResultSet = null;
            string lcErrmsg = string.Empty;
            // Stays false unless the angle selection is one of the two values tested below.
            bool llStellar = false;

            try
            {
                tranpluspos.tranposplus objTran = new tranpluspos.tranposplus();
                // Every occurrence of SYS19.SETTLEMENTNO in the F&O settlement filter is renamed
                // to SYS19.COBACT before the helper sees it. A null filter throws here.
                tcFosettlementfilter = tcFosettlementfilter.Replace("SYS19.SETTLEMENTNO", "SYS19.COBACT");

                // With angle 302 or 5, llStellar becomes true; with any other value, such as 1, it
                // stays false.
                if (tnAngleselection == 302 || tnAngleselection == 5)
                    llStellar = true;

                // objInitConn sits between the filters and the flags, and STRING_CHR124 is passed
                // as a fixed argument. tlIncludebf and tlOptionsatprevclose pass through
                // unchanged.
                loResultSet = objTran.cashplusfonetoutstandingposition(
                                                                        tnAngleselection,
                                                                        tcClientfilter,
                                                                        tcScripfilter,
                                                                        tcCashhavingfilter,
                                                                        tcFohavingfilter,
                                                                        tcCashTransactiontype,
                                                                        tcFoTransactiontype,
                                                                        tcCashsettlementfilter,
                                                                        tcFosettlementfilter,
                                                                        objInitConn,
                                                                        DALCONST.STRING_CHR124,
                                                                        tlIncludebf,
                                                                        llStellar,
                                                                        tlOptionsatprevclose);
                //--------------------
                lcErrmsg = objInitConn.gcErrormessage;
                // A reported error throws and discards loResultSet.
                if (ErrorHelper.HasError(lcErrmsg))
                {
                    switch (lcErrmsg)
                    {
                        default:
                            {
                                throw new Exception(lcErrmsg);
                            }
                    }
                }
                // The result is returned as the helper built it, with no further shaping.
                return loResultSet;
            }
            finally
            {

                // As in every report method, objInitConn goes to Kill whether the call succeeded
                // or threw.
                DBConnection.Kill(objInitConn);
            }
        }

        //------------------------------------------------------

        public DataTable getNotionalProfitLossPDF(
                                                int tnAngleselection,
                                                string tcClientfilter,
                                                string tcScripfilter,
                                                string tcCashhavingfilter,
                                                string tcFohavingfilter,
                                                string tcCashTransactiontype,
                                                string tcFoTransactiontype,
                                                string tcCashsettlementfilter,
                                                string tcFosettlementfilter,
                                                bool tlIncludebf, 
                bool tlOptionsatprevclose)
        {

            // Makes the same filter rewrite, the same flag rule and the same
            // cashplusfonetoutstandingposition call as getNotionalProfitLoss. For equal inputs
            // both return the same kind of table.
            DataTable loResultSet = null;
            string lcErrmsg = string.Empty;
            // Set by the same rule as in getNotionalProfitLoss: only angle 302 or 5 sets it to
            // true.
            bool llStellar = false;

            try
            {
                tranpluspos.tranposplus objTran = new tranpluspos.tranposplus();

                // The same SETTLEMENTNO to COBACT rename is applied, so callers pass the F&O
                // filter in the same form to both methods.
                tcFosettlementfilter = tcFosettlementfilter.Replace("SYS19.SETTLEMENTNO", "SYS19.COBACT");

                if (tnAngleselection == 302 || tnAngleselection == 5)
                    llStellar = true;

                // The argument order matches the call in getNotionalProfitLoss exactly.
                loResultSet = objTran.cashplusfonetoutstandingposition(
                                                             tnAngleselection,
                                                            tcClientfilter,
                                                            tcScripfilter,
                                                            tcCashhavingfilter,
                                                            tcFohavingfilter,
                                                            tcCashTransactiontype,
                                                            tcFoTransactiontype,
                                                            tcCashsettlementfilter,
                                                            tcFosettlementfilter,
                                                            objInitConn,
                                                            DALCONST.STRING_CHR124,
                                                            tlIncludebf,
                                                            llStellar,
                                                            tlOptionsatprevclose);
                //--------------------
                lcErrmsg = objInitConn.gcErrormessage;
                // Any reported error message is rethrown as a plain Exception.
                if (ErrorHelper.HasError(lcErrmsg))
                {
                    switch (lcErrmsg)
                    {
                        default:
                            {
                                throw new Exception(lcErrmsg);
                            }
                    }
                }
                return loResultSet;
            }
            finally
            {

                // Runs on both the success and the exception path.
                DBConnection.Kill(objInitConn);
            }
        }

        //---------------------

        public DataTable getDematpluspledgeholding(

                                                int tnAngleselection,
                                                DateTime tdStartdate,
                                                DateTime tdEnddate,
                                                string tcClientfilter,
                                                string tcStartclientnamefilter,
                                                string tcEndclientnamefilter,
                                                string tcStartclientcode,
                                                string tcEndclientcode,
                                                int tnPickupLtp,
                                                System.DateTime tdMarketdate,
                                                int tnProductbreakup,
                DateTime tdVardate)
        {

            // Returns combined demat and pledge holdings from dematconf.dematpluspledgeholding. It
            // derives a margin flag from the angle selection and the client filter before the
            // call.
            DataTable loresult = null;
            string lcErrmsg = string.Empty;
            // Angle 1 with a client filter such as "A1" gives true. Angle 1 with a null, empty or
            // all-space filter gives false. Angle 4 gives true whatever the filter, and any other
            // angle gives false.
            bool llMargin = false;
            if (tnAngleselection == 1 && !string.IsNullOrWhiteSpace(tcClientfilter))
            {
                llMargin = true;
            }
            else if (tnAngleselection == 4)
            {
                llMargin = true;
            }

            // Created outside the try, so it is disposed only after the try begins. A failure in
            // this constructor skips the finally block.
            dematconfirmation.dematconf objDematbal = new dematconfirmation.dematconf();


            try
            {

                // Unlike the other helpers, this one takes objInitConn as its first argument. The
                // two date ranges, tdMarketdate and tdVardate, pass through untouched.
                loresult = objDematbal.dematpluspledgeholding(objInitConn,
                                                                tdStartdate,
                                                                tdEnddate,
                                                                tcClientfilter,
                                                                tnAngleselection,
                                                                tcStartclientnamefilter,
                                                                tcEndclientnamefilter,
                                                                tcStartclientcode,
                                                                tcEndclientcode,
                                                                tnPickupLtp,
                    tdMarketdate,
                    llMargin,
                                                                tnProductbreakup,
                                                                tdVardate);
                // A non-empty error from the helper overrides any table it returned.
                lcErrmsg = objInitConn.gcErrormessage;
                if (ErrorHelper.HasError(lcErrmsg))
                {
                    switch (lcErrmsg)
                    {
                        default:
                            {
                                throw new Exception(lcErrmsg);
                            }
                    }
                }


                return loresult;
            }
            finally
            {
                // Kill runs first, and then the demat helper is disposed and its reference
                // cleared.
                DBConnection.Kill(objInitConn);

                objDematbal.Dispose();
                objDematbal = null;
            }
        }
        //------------------------------------ 

        public DataTable getTransactions(
                                        int tnAngleselection,
                                        string tcClientfilter,
                                        string tcScripfilter,
                                        string tcCashhavingfilter,
                                        string tcFohavingfilter,
                                        string tcCashTransactiontype,
                                        string tcFoTransactiontype,
                                        string tcCashsettlementfilter,
                                        string tcFosettlementfilter,
                                        int tnStockExchangeCode,
                                        string tcStartclientcode,
                                        string tcEndclientcode,
                                        string tcStartclientname,
                                        string tcEndclientname)
        {

            // Returns cash plus F&O transactions through cashplusfotransaction, filtered by
            // exchange code and client code and name ranges. A flag derived from the angle
            // selection is passed along.
            DataTable loResultSet = null;
            string lcErrmsg = string.Empty;
            // Uses a different rule from the position reports: angle 1 with a non-blank client
            // filter, or angle 3, sets it. Angle 302 or 5 leaves it false here.
            bool llStellar = false;

            try
            {

                tranpluspos.tranposplus objTran = new tranpluspos.tranposplus();



                // IsNullOrWhiteSpace makes a null filter safe for this test and counts "   " as
                // blank, so that case falls to false.
                if (tnAngleselection == 1 && !string.IsNullOrWhiteSpace(tcClientfilter))
                {
                    llStellar = true;
                }
                else if (tnAngleselection == 3)
                {
                    llStellar = true;
                }
                // The literals 0 and "" are fixed arguments. The settlement filters are passed
                // without the COBACT rename used by the position reports.
                loResultSet = objTran.cashplusfotransaction(
                                                        tnAngleselection,
                                                        tcClientfilter,
                                                        tcScripfilter,
                                                        tcCashhavingfilter,
                                                        tcFohavingfilter,
                                                        tcCashTransactiontype,
                                                        tcFoTransactiontype,
                                                        tcCashsettlementfilter,
                                                        tcFosettlementfilter,
                                                        objInitConn,
                                                        0,
                                                        "",
                                                        tnStockExchangeCode,
                                                        tcStartclientcode,
                                                        tcEndclientcode,
                                                        tcStartclientname,
                                                        tcEndclientname,
                    llStellar);

                //--------------------
                lcErrmsg = objInitConn.gcErrormessage;
                // Errors are read only after the call returns, so a partly built table is never
                // returned alongside an error.
                if (ErrorHelper.HasError(lcErrmsg))
                {
                    switch (lcErrmsg)
                    {
                        default:
                            {
                                throw new Exception(lcErrmsg);
                            }
                    }
                }


                // On success the table is returned as built, and the finally block then passes
                // objInitConn to Kill.
                return loResultSet;
            }
            finally
            {

                DBConnection.Kill(objInitConn);
            }
        }

        //------------------------------------

        public DataTable getConfContractDetails(
                                                int tnAngleselection,
                                                string tcClientfilter,
                                                string tcContractSettlementFilter,
                                                string tcStartclientcode,
                                                string tcEndclientcode,
                                                string tcStartclientname,
                                                string tcEndclientname,
                                                string tcCashSettlementFilter,
                                                string tcFOSettlementFilter)
        {

            // Returns contract details from tranposplus.Contractdetails. The contract, cash and
            // F&O settlement filters and the client code and name bounds pass through as given.
            DataTable x = null;
            string cErrmsg = string.Empty;

            try
            {

                tranpluspos.tranposplus objTran = new tranpluspos.tranposplus();
                // objInitConn goes fourth here, ahead of the client code bounds, unlike the other
                // tranposplus calls.
                x = objTran.Contractdetails(tnAngleselection,
                                                tcClientfilter,
                                                tcContractSettlementFilter,
                                                objInitConn, tcStartclientcode,
                                                tcEndclientcode,
                                                tcStartclientname,
                                                tcEndclientname,
                                                tcCashSettlementFilter,
                                                tcFOSettlementFilter);



                // The same error rule applies: any message that HasError accepts throws before x
                // is returned.
                cErrmsg = objInitConn.gcErrormessage;
                if (ErrorHelper.HasError(cErrmsg))
                {
                    switch (cErrmsg)
                    {
                        default:
                            {
                                throw new Exception(cErrmsg);
                            }
                    }
                }
                return x;



            }
            finally
            {
                // Runs on every exit path.
                DBConnection.Kill(objInitConn);
            }
        }

        //-------------------------------------------
        public DataTable getCollateralStatement(
                                                int tnAngleselection,
                                                string tcClientfilter,
                                                string tcStartclientname,
                                                string tcEndclientname,
                                                DateTime tdStartTransactiondate,
                                                DateTime tdEndTransactiondate,
                                                string tcStatus,
                                                string tcExchangecode,
                                                string tcStartclientcode,
                                                string tcEndclientcode)
        {

            // Returns a collateral statement from Initmargincalc.CollateralConfirmation for a
            // transaction date range, a status and an exchange code, along with client name and
            // code bounds.
            DataTable x = null;
            string cErrmsg = string.Empty;

            try
            {

                // The local is named objTran but holds an Initmargincalc, not a tranposplus.
                Initmargin.Initmargincalc objTran = new Initmargin.Initmargincalc();
                // objInitConn goes in third position, right after the client filter. The dates and
                // status pass through untouched.
                x = objTran.CollateralConfirmation(tnAngleselection,
                                                        tcClientfilter,
                                                        objInitConn,
                                                        tcStartclientname,
                                                        tcEndclientname,
                                                        tdStartTransactiondate,
                                                        tdEndTransactiondate,
                                                        tcStatus,
                                                        tcExchangecode,
                                                        tcStartclientcode,
                                                        tcEndclientcode);



                // Any reported error replaces the result with an exception.
                cErrmsg = objInitConn.gcErrormessage;
                if (ErrorHelper.HasError(cErrmsg))
                {
                    switch (cErrmsg)
                    {
                        default:
                            {
                                throw new Exception(cErrmsg);
                            }
                    }
                }
                return x;



            }
            finally
            {
                // objInitConn is passed to Kill here as in the other report methods.
                DBConnection.Kill(objInitConn);
            }
        }




        #endregion
        /// <summary>
        /// Returns the company list from ldclasslibrary.getcompanylisttable. It uses a fresh
        /// library object for the call, but the shared objInitConn for the connection and error
        /// reporting.
        /// </summary>
        public DataTable getCompanylisttable(int tnAngleSelection, string tcSubstring)
        {
            try
            {
                string cErrmsg = string.Empty;
                // This empty table is always replaced by the helper's return value below.
                DataTable x = new DataTable();


                // Only this object's method is used. Connection state still comes from
                // objInitConn, not from this new instance.
                Ldcommon.ldclasslibrary objCompanyList = new Ldcommon.ldclasslibrary();

                // The main filter is always empty, so only tcSubstring narrows the list.
                string cMainString = string.Empty;

                // It passes 0, an empty string and DALCONST.ORDER_CLAUSE as fixed arguments, and
                // the sort comes from the constant, not from the caller.
                x = objCompanyList.getcompanylisttable(tnAngleSelection,
                                              0,
                                              "",
                                              DALCONST.ORDER_CLAUSE,
                                              cMainString,
                                              tcSubstring, objInitConn);
                // The error is read from objInitConn, not from objCompanyList, because the
                // connection context is what was passed in.
                cErrmsg = objInitConn.gcErrormessage;
                if (ErrorHelper.HasError(cErrmsg))
                {
                    switch (cErrmsg)
                    {

                        default:
                            {
                                throw new Exception(cErrmsg);
                            }
                    }

                }

                return x;
            }
            finally
            {
                // objInitConn is passed to Kill even though a separate library object did the
                // work.
                DBConnection.Kill(objInitConn);
            }
        }

        /// <summary>
        /// Builds a SELECT by string concatenation and runs it through mobjDatabase, returning a
        /// DataSet. When tcClientorScrip is exactly "SCRIP" it reads SYS14; any other value,
        /// including "CLIENT" or null, reads SYS18.
        /// </summary>
        public DataSet getScripMaster(string tcMainString, string tcClientorScrip)
        {
            // This empty DataSet is returned only if ExecuteDataSet never assigns x. Any exception
            // in the try escapes this method instead.
            DataSet x = new DataSet();
            // Kept outside the try so the finally block can dispose it if it was created.
            DbCommand moCommand = null;
            string cSQLstring = string.Empty;
            try
            {
                // The comparison is case-sensitive, so "scrip" takes the SYS18 branch.
                if (tcClientorScrip == "SCRIP")
                {
                    cSQLstring = "SELECT SCRIPCODE , SCRIPNAME ";
                    cSQLstring += " FROM MASTER.SYS14 SYS14";
                    // Only rows with a positive SCRIPCODE are selected, so zero and negative codes
                    // are left out.
                    cSQLstring += " WHERE SCRIPCODE > 0";
                    // The firm number is wrapped in HASH_CHAR, and " and " plus tcMainString is
                    // always appended. tcMainString must be a complete condition, or the SQL ends
                    // in a dangling "and".
                    cSQLstring = cSQLstring + " AND subbrokerid = " + DALCONST.HASH_CHAR + _CurrentUser.FirmNumber + DALCONST.HASH_CHAR + " and " + tcMainString;

                }
                else
                {
                    cSQLstring = "SELECT SECURITYCODE, SECURITYNAME ";
                    cSQLstring += " FROM MASTER.SYS18";
                    // Only securities whose EXPIRYDATE is after DALCONST.TO_DATE are listed.
                    cSQLstring += " WHERE EXPIRYDATE > " + DALCONST.TO_DATE;

                    // The operator restriction is added only when objInitConn.gnAccessControl is 1
                    // and the caller asked for "CLIENT". Any other tcClientorScrip in this branch
                    // skips it.
                    if (objInitConn.gnAccessControl == 1 && tcClientorScrip == "CLIENT")
                    {
                        cSQLstring += " AND ( ";
                        // The opening "AND (" above and the closing "))" two lines down must stay
                        // balanced with this nested subquery.
                        cSQLstring += "subbrokerid IN ( SELECT CLIENTCODE FROM MASTER.SYS17";
                        // Role codes OP and FA are each wrapped in HASH_CHAR, so the subquery
                        // keeps only those SYS17 client roles.
                        cSQLstring += " WHERE CLIENTROLETYPE IN ( " + DALCONST.HASH_CHAR + "OP" + DALCONST.HASH_CHAR + ", " + DALCONST.HASH_CHAR + "FA" + DALCONST.HASH_CHAR + " )";
                        // The subquery is tied to the signed-in user through objInitConn.gcUserid,
                        // and this also closes the IN list and the outer bracket.
                        cSQLstring = cSQLstring + " AND OPERATORCODE = " + DALCONST.HASH_CHAR + objInitConn.gcUserid + DALCONST.HASH_CHAR + " ))";
                    }
                    // Same firm scoping and caller predicate as the SCRIP branch. Here it comes
                    // after any access-control group, so all conditions are joined by AND.
                    cSQLstring = cSQLstring + " AND subbrokerid = " + DALCONST.HASH_CHAR + _CurrentUser.FirmNumber + DALCONST.HASH_CHAR + " and " + tcMainString;
                    // An extra operator filter on SYS18.SUBBROKERID and SYS18.OPERATORCODE from
                    // dalLDClassLibrary is appended last. A new instance is built for the current
                    // user just for this call.
                    cSQLstring += new dalLDClassLibrary(_CurrentUser).Loginoperatorfilter("SYS18.SUBBROKERID", "SYS18.OPERATORCODE", 1, true);

                }

                // The raw SQL text goes through DBHelper.QueryCreator before execution, so the
                // command runs that output, not cSQLstring.
                string cQuery = DBHelper.QueryCreator(cSQLstring);
                moCommand = mobjDatabase.GetSqlStringCommand(cQuery);
                // A cursor parameter sized by DALCONST.BUFFER is attached, and the command must
                // have it before ExecuteDataSet runs.
                DBHelper.AddCursor(ref moCommand, DALCONST.BUFFER);
                x = mobjDatabase.ExecuteDataSet(moCommand);

            }
            finally
            {
                // Disposed only if GetSqlStringCommand got far enough to assign moCommand. This
                // method never passes objInitConn to Kill.
                if (moCommand != null)
                    moCommand.Dispose();
            }
            // Reached only when no exception was thrown, and returns the filled DataSet.
            return x;
        }
    }
    #endregion

    }
