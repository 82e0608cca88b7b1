/*
 * Wraps back-office lookups for one client behind a data-access class bound to one user. The
 * constructor builds a single Ldcommon library object, stores the user, resolves a database for
 * that user and initialises the connection on the library object. Each public method then creates
 * a fresh ldbackofficeclass and passes it the client code (or name) together with that shared
 * library object. It copies the library's error text into a field, throws an Exception carrying
 * that text when ErrorHelper reports an error, and otherwise returns the table. A finally block
 * hands the library object to DBConnection.Kill whether the lookup returned or threw, so
 * connection setup happens once but teardown happens after every call.
 */
using Ldcommon;
using System;
using System.Data;

namespace DAL
{
    /// <summary>
    /// Derives from DalDispose. The constructor must finish before any lookup runs, because every
    /// method below works through the library object that the constructor creates and initialises.
    /// </summary>
    public class dalBackOffice : DalDispose
    {
        #region Constant
        /// <summary>
        /// Database resolved for the current user by DBHelper.GetDatabase in the constructor.
        /// </summary>
        Microsoft.Practices.EnterpriseLibrary.Data.Database myDataBase;
        /// <summary>
        /// Error text copied from the library object after the most recent business call. It is
        /// overwritten on each call that gets back from the business layer, so it only reflects the
        /// last lookup run on this instance.
        /// </summary>
        string gsErrormessage;

        /// <summary>
        /// Single library object shared by three parties: the constructor's Initconnection, each
        /// business call as its context argument, and DBConnection.Kill in each finally block. Its
        /// gcErrormessage is read after every lookup to decide whether to throw.
        /// </summary>
        Ldcommon.ldclasslibrary oLDClassLibrary = null;
        #endregion Constant
        /// <summary>
        /// Takes the user whose settings select the database and the connection; the order of the
        /// statements below is what makes that user visible to both setup calls.
        /// </summary>
        public dalBackOffice(Model.modUser vCurrUserObj)
        {
            // Created first because Initconnection below receives it as an argument; moving this
            // line later would hand that call a null reference.
            oLDClassLibrary = new ldclasslibrary();
            // Stored before anything reads CurrUserObj, so GetDatabase and Initconnection both see
            // this user instead of null.
            this.CurrUserObj = vCurrUserObj;
            // Depends on the assignment above having run, since it reads the user through the
            // CurrUserObj property.
            myDataBase = DBHelper.GetDatabase(this.CurrUserObj);
            // Sets up the connection state on oLDClassLibrary for this user. This is the only
            // place in the class where the connection is initialised, while Kill runs at the end
            // of every lookup.
            var b = DBConnection.Initconnection(this.CurrUserObj, oLDClassLibrary, "");
        }

        #region Internal User & Database Connection
        /// <summary>
        /// Hides the backing field from the debugger's variable windows, so only the CurrUserObj
        /// property appears when inspecting an instance.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        Model.modUser myCurrUser;
        /// <summary>
        /// Private pass-through property over myCurrUser with no validation; whatever the
        /// constructor receives, null included, is stored as given.
        /// </summary>
        Model.modUser CurrUserObj
        {
            get { return this.myCurrUser; }
            set { this.myCurrUser = value; }
        }
        #endregion Internal User & Database Connection

        /// <summary>
        /// Returns the first back-office table for tcClientCode through getBackOfficeI. The methods
        /// that follow repeat this exact sequence with a different business call, so a change to
        /// the pattern has to be made in each of them.
        /// </summary>
        public DataTable LDBackOfficeI(string tcClientCode)
        {
            // The null initial value is never returned, because it is replaced on the next line
            // before any business call can fail.
            DataTable loTbl = null;
            try
            {
                // This empty table is only a placeholder. The assignment from the business call
                // replaces it, so the caller receives whatever object getBackOfficeI returns.
                loTbl = new DataTable();
                //make business class object
                ldbackofficeclass loOBackFront = new ldbackofficeclass();
                //cal backffice class methods
                loTbl = loOBackFront.getBackOfficeI(tcClientCode, oLDClassLibrary);
                //error trapping as required
                gsErrormessage = oLDClassLibrary.gcErrormessage;
                // ErrorHelper decides what counts as an error in the copied text. When it finds
                // one, the text becomes the message of a plain Exception, and the table already
                // fetched is discarded. There is no catch, so this exception, like any thrown by
                // the business call itself, reaches the caller after the finally block runs.
                if (ErrorHelper.HasError(gsErrormessage)) { throw new Exception(gsErrormessage); }
                // Reached only when no error was reported; the finally block still runs before
                // control goes back to the caller.
                return loTbl;
            }
            finally
            {
                // Runs on both success and failure, so the connection held through oLDClassLibrary
                // is torn down after this single lookup. Nothing in the class sets it up again,
                // since Initconnection is called only from the constructor.
                DBConnection.Kill(oLDClassLibrary);
            }
        }
        /// <summary>
        /// Differs from its neighbours in taking a client name rather than a code. The name is
        /// passed unchanged to getGridBackOfficeI, so any matching rules on it are the business
        /// layer's.
        /// </summary>
        public DataTable getDebaaredGrid(string tcClientName)
        {
            DataTable loTbl = null;
            try
            {
                // Replaced by the result of getGridBackOfficeI, like the placeholder in every
                // other method.
                loTbl = new DataTable();
                //make business class object
                ldbackofficeclass loOBackFront = new ldbackofficeclass();
                //cal backffice class methods
                loTbl = loOBackFront.getGridBackOfficeI(tcClientName, oLDClassLibrary);
                //error trapping as required
                gsErrormessage = oLDClassLibrary.gcErrormessage;
                // A reported message throws even though the business call has already produced a
                // table; the caller then gets the exception and no rows.
                if (ErrorHelper.HasError(gsErrormessage)) { throw new Exception(gsErrormessage); }
                return loTbl;
            }
            finally
            {
                // Teardown follows the name-based lookup exactly as it follows the code-based
                // ones.
                DBConnection.Kill(oLDClassLibrary);
            }
        }
        /// <summary>
        /// Second back-office table for a client code, fetched with getBackOfficeII using the same
        /// create, call, check and kill sequence.
        /// </summary>
        public DataTable LDBackOfficeII(string tcClientCode)
        {
            DataTable loTbl = null;
            try
            {
                loTbl = new DataTable();
                //make business class object
                ldbackofficeclass loOBackFront = new ldbackofficeclass();
                //cal backffice class methods
                loTbl = loOBackFront.getBackOfficeII(tcClientCode, oLDClassLibrary);
                //error trapping as required
                gsErrormessage = oLDClassLibrary.gcErrormessage;
                // The message checked here is whatever the library object holds after
                // getBackOfficeII, read into the same shared field the other methods use.
                if (ErrorHelper.HasError(gsErrormessage)) { throw new Exception(gsErrormessage); }
                return loTbl;
            }
            finally
            {
                DBConnection.Kill(oLDClassLibrary);
            }
        }
        /// <summary>
        /// Third back-office table for a client code, fetched with getBackOfficeIII.
        /// </summary>
        public DataTable LDBackOfficeIII(string tcClientCode)
        {
            DataTable loTbl = null;
            try
            {
                loTbl = new DataTable();
                //make business class object
                ldbackofficeclass loOBackFront = new ldbackofficeclass();
                //cal backffice class methods
                loTbl = loOBackFront.getBackOfficeIII(tcClientCode, oLDClassLibrary);
                //error trapping as required
                gsErrormessage = oLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gsErrormessage)) { throw new Exception(gsErrormessage); }
                return loTbl;
            }
            finally
            {
                // Teardown is unconditional here as well; an exception from getBackOfficeIII still
                // reaches Kill before it propagates.
                DBConnection.Kill(oLDClassLibrary);
            }
        }
        /// <summary>
        /// Jobbing brokerage rows for a client code through getJobbingBrokerage. tcClientCode is
        /// passed on untouched, so empty or null codes are handled, if at all, by the business
        /// layer.
        /// </summary>
        public DataTable LDJobbingBrokerage(string tcClientCode)
        {
            DataTable loTbl = null;
            try
            {
                loTbl = new DataTable();
                //make business class object
                ldbackofficeclass loOBackFront = new ldbackofficeclass();
                //cal backffice class methods
                loTbl = loOBackFront.getJobbingBrokerage(tcClientCode, oLDClassLibrary);
                //error trapping as required
                gsErrormessage = oLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gsErrormessage)) { throw new Exception(gsErrormessage); }
                return loTbl;
            }
            finally
            {
                DBConnection.Kill(oLDClassLibrary);
            }
        }
        /// <summary>
        /// Delivery brokerage rows for a client code through getDeliveryBrokerage.
        /// </summary>
        public DataTable LDDeliveryBrokerage(string tcClientCode)
        {
            DataTable loTbl = null;
            try
            {
                loTbl = new DataTable();
                //make business class object
                ldbackofficeclass loOBackFront = new ldbackofficeclass();
                //cal backffice class methods
                loTbl = loOBackFront.getDeliveryBrokerage(tcClientCode, oLDClassLibrary);
                //error trapping as required
                gsErrormessage = oLDClassLibrary.gcErrormessage;
                // Same check-then-throw step: the Exception keeps only the message text copied
                // from the library object.
                if (ErrorHelper.HasError(gsErrormessage)) { throw new Exception(gsErrormessage); }
                return loTbl;
            }
            finally
            {
                DBConnection.Kill(oLDClassLibrary);
            }
        }
        /// <summary>
        /// The public name says ExtraBrokerage, but the business call made is
        /// getExtraLeviesBrokerage; search for that name when tracing where the rows come from.
        /// </summary>
        public DataTable LDExtraBrokerage(string tcClientCode)
        {
            DataTable loTbl = null;
            try
            {
                loTbl = new DataTable();
                //make business class object
                ldbackofficeclass loOBackFront = new ldbackofficeclass();
                //cal backffice class methods
                loTbl = loOBackFront.getExtraLeviesBrokerage(tcClientCode, oLDClassLibrary);
                //error trapping as required
                gsErrormessage = oLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gsErrormessage)) { throw new Exception(gsErrormessage); }
                return loTbl;
            }
            finally
            {
                DBConnection.Kill(oLDClassLibrary);
            }
        }
        /// <summary>
        /// Turnover brokerage rows for a client code through getTurnOverBrokerage.
        /// </summary>
        public DataTable LDTurnOverBrokerage(string tcClientCode)
        {
            DataTable loTbl = null;
            try
            {
                loTbl = new DataTable();
                //make business class object
                ldbackofficeclass loOBackFront = new ldbackofficeclass();
                //cal backffice class methods
                loTbl = loOBackFront.getTurnOverBrokerage(tcClientCode, oLDClassLibrary);
                //error trapping as required
                gsErrormessage = oLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gsErrormessage)) { throw new Exception(gsErrormessage); }
                return loTbl;
            }
            finally
            {
                // Kill receives the same library object the constructor initialised, not a new one
                // per call.
                DBConnection.Kill(oLDClassLibrary);
            }
        }
        /// <summary>
        /// User-defined detail table (second variant) for a client code through
        /// getUserDefineDetailsII.
        /// </summary>
        public DataTable LDUserDefineDetailsII(string tcClientCode)
        {
            DataTable loTbl = null;
            try
            {
                loTbl = new DataTable();
                //make business class object
                ldbackofficeclass loOBackFront = new ldbackofficeclass();
                //cal backffice class methods
                loTbl = loOBackFront.getUserDefineDetailsII(tcClientCode, oLDClassLibrary);
                //error trapping as required
                gsErrormessage = oLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gsErrormessage)) { throw new Exception(gsErrormessage); }
                return loTbl;
            }
            finally
            {
                DBConnection.Kill(oLDClassLibrary);
            }
        }
        /// <summary>
        /// User-defined data for a client code through getUserDefine; the grid form comes from the
        /// next method.
        /// </summary>
        public DataTable LDUserDefine(string tcClientCode)
        {
            DataTable loTbl = null;
            try
            {
                loTbl = new DataTable();
                //make business class object
                ldbackofficeclass loOBackFront = new ldbackofficeclass();
                //cal backffice class methods
                loTbl = loOBackFront.getUserDefine(tcClientCode, oLDClassLibrary);
                //error trapping as required
                gsErrormessage = oLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gsErrormessage)) { throw new Exception(gsErrormessage); }
                return loTbl;
            }
            finally
            {
                DBConnection.Kill(oLDClassLibrary);
            }
        }
        /// <summary>
        /// Grid rows for the user-defined data through getUserDefineGrid, paired with LDUserDefine
        /// above.
        /// </summary>
        public DataTable LDUserDefineGrid(string tcClientCode)
        {
            DataTable loTbl = null;
            try
            {
                loTbl = new DataTable();
                //make business class object
                ldbackofficeclass loOBackFront = new ldbackofficeclass();
                //cal backffice class methods
                loTbl = loOBackFront.getUserDefineGrid(tcClientCode, oLDClassLibrary);
                //error trapping as required
                gsErrormessage = oLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gsErrormessage)) { throw new Exception(gsErrormessage); }
                return loTbl;
            }
            finally
            {
                DBConnection.Kill(oLDClassLibrary);
            }
        }
        /// <summary>
        /// SMS information for a client code through getSmsInformation.
        /// </summary>
        public DataTable LDSmsInformation(string tcClientCode)
        {
            DataTable loTbl = null;
            try
            {
                loTbl = new DataTable();
                //make business class object
                ldbackofficeclass loOBackFront = new ldbackofficeclass();
                //cal backffice class methods
                loTbl = loOBackFront.getSmsInformation(tcClientCode, oLDClassLibrary);
                //error trapping as required
                gsErrormessage = oLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gsErrormessage)) { throw new Exception(gsErrormessage); }
                return loTbl;
            }
            finally
            {
                DBConnection.Kill(oLDClassLibrary);
            }
        }

        /// <summary>
        /// SMS grid rows for a client code through getSmsGridInform, paired with LDSmsInformation.
        /// </summary>
        public DataTable LDSmsGridInform(string tcClientCode)
        {
            DataTable loTbl = null;
            try
            {
                loTbl = new DataTable();
                //make business class object
                ldbackofficeclass loOBackFront = new ldbackofficeclass();
                //cal backffice class methods
                loTbl = loOBackFront.getSmsGridInform(tcClientCode, oLDClassLibrary);
                //error trapping as required
                gsErrormessage = oLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gsErrormessage)) { throw new Exception(gsErrormessage); }
                return loTbl;
            }
            finally
            {
                DBConnection.Kill(oLDClassLibrary);
            }
        }


        /// <summary>
        /// Client status table for a client code through getClientStatus.
        /// </summary>
        public DataTable LDClientStatus(string tcClientCode)
        {
            DataTable loTbl = null;
            try
            {
                loTbl = new DataTable();
                //make business class object
                ldbackofficeclass loOBackFront = new ldbackofficeclass();
                //cal backffice class methods
                loTbl = loOBackFront.getClientStatus(tcClientCode, oLDClassLibrary);
                //error trapping as required
                gsErrormessage = oLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gsErrormessage)) { throw new Exception(gsErrormessage); }
                return loTbl;
            }
            finally
            {
                DBConnection.Kill(oLDClassLibrary);
            }
        }
        /// <summary>
        /// Basic data table (fourth variant) for a client code through getBasicDataIV.
        /// </summary>
        public DataTable LDBasicDataIV(string tcClientCode)
        {
            DataTable loTbl = null;
            try
            {
                loTbl = new DataTable();
                //make business class object
                ldbackofficeclass loOBackFront = new ldbackofficeclass();
                //cal backffice class methods
                loTbl = loOBackFront.getBasicDataIV(tcClientCode, oLDClassLibrary);
                //error trapping as required
                gsErrormessage = oLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gsErrormessage)) { throw new Exception(gsErrormessage); }
                return loTbl;
            }
            finally
            {
                DBConnection.Kill(oLDClassLibrary);
            }
        }
        /// <summary>
        /// Joint holder rows for a client code through getJointHolder.
        /// </summary>
        public DataTable LDJointHolder(string tcClientCode)
        {
            DataTable loTbl = null;
            try
            {
                loTbl = new DataTable();
                //make business class object
                ldbackofficeclass loOBackFront = new ldbackofficeclass();
                //cal backffice class methods
                loTbl = loOBackFront.getJointHolder(tcClientCode, oLDClassLibrary);
                //error trapping as required
                gsErrormessage = oLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gsErrormessage)) { throw new Exception(gsErrormessage); }
                return loTbl;
            }
            finally
            {
                DBConnection.Kill(oLDClassLibrary);
            }
        }
        /// <summary>
        /// UCC detail rows; the business method it calls is spelled getUccDetails.
        /// </summary>
        public DataTable LDUCCDetails(string tcClientCode)
        {
            DataTable loTbl = null;
            try
            {
                loTbl = new DataTable();
                //make business class object
                ldbackofficeclass loOBackFront = new ldbackofficeclass();
                //cal backffice class methods
                loTbl = loOBackFront.getUccDetails(tcClientCode, oLDClassLibrary);
                //error trapping as required
                gsErrormessage = oLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gsErrormessage)) { throw new Exception(gsErrormessage); }
                return loTbl;
            }
            finally
            {
                DBConnection.Kill(oLDClassLibrary);
            }
        }
        /// <summary>
        /// General options, first group, through getGenOptionI. The GenOption methods from here on
        /// come in pairs of a plain table and a grid table, each pair with its own business call.
        /// </summary>
        public DataTable LDGenOptionI(string tcClientCode)
        {
            DataTable loTbl = null;
            try
            {
                loTbl = new DataTable();
                //make business class object
                ldbackofficeclass loOBackFront = new ldbackofficeclass();
                //cal backffice class methods
                loTbl = loOBackFront.getGenOptionI(tcClientCode, oLDClassLibrary);
                //error trapping as required
                gsErrormessage = oLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gsErrormessage)) { throw new Exception(gsErrormessage); }
                return loTbl;
            }
            finally
            {
                DBConnection.Kill(oLDClassLibrary);
            }
        }
        /// <summary>
        /// Grid rows for the first general-option group through getGenOptionIGrid.
        /// </summary>
        public DataTable LDGenOptionIGrid(string tcClientCode)
        {
            DataTable loTbl = null;
            try
            {
                loTbl = new DataTable();
                //make business class object
                ldbackofficeclass loOBackFront = new ldbackofficeclass();
                //cal backffice class methods
                loTbl = loOBackFront.getGenOptionIGrid(tcClientCode, oLDClassLibrary);
                //error trapping as required
                gsErrormessage = oLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gsErrormessage)) { throw new Exception(gsErrormessage); }
                return loTbl;
            }
            finally
            {
                DBConnection.Kill(oLDClassLibrary);
            }
        }
        /// <summary>
        /// General options, second group, through getGenOptionII.
        /// </summary>
        public DataTable LDGenOptionII(string tcClientCode)
        {
            DataTable loTbl = null;
            try
            {
                loTbl = new DataTable();
                //make business class object
                ldbackofficeclass loOBackFront = new ldbackofficeclass();
                //cal backffice class methods
                loTbl = loOBackFront.getGenOptionII(tcClientCode, oLDClassLibrary);
                //error trapping as required
                gsErrormessage = oLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gsErrormessage)) { throw new Exception(gsErrormessage); }
                return loTbl;
            }
            finally
            {
                DBConnection.Kill(oLDClassLibrary);
            }
        }
        /// <summary>
        /// Grid rows for the second general-option group through getGenOptionIIGrid.
        /// </summary>
        public DataTable LDGenOptionIIGrid(string tcClientCode)
        {
            DataTable loTbl = null;
            try
            {
                loTbl = new DataTable();
                //make business class object
                ldbackofficeclass loOBackFront = new ldbackofficeclass();
                //cal backffice class methods
                loTbl = loOBackFront.getGenOptionIIGrid(tcClientCode, oLDClassLibrary);
                //error trapping as required
                gsErrormessage = oLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gsErrormessage)) { throw new Exception(gsErrormessage); }
                return loTbl;
            }
            finally
            {
                DBConnection.Kill(oLDClassLibrary);
            }
        }
        /// <summary>
        /// General options, third group, through getGenOptionIII. This group has no grid method in
        /// the class.
        /// </summary>
        public DataTable LDGenOptionIII(string tcClientCode)
        {
            DataTable loTbl = null;
            try
            {
                loTbl = new DataTable();
                //make business class object
                ldbackofficeclass loOBackFront = new ldbackofficeclass();
                //cal backffice class methods
                loTbl = loOBackFront.getGenOptionIII(tcClientCode, oLDClassLibrary);
                //error trapping as required
                gsErrormessage = oLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gsErrormessage)) { throw new Exception(gsErrormessage); }
                return loTbl;
            }
            finally
            {
                DBConnection.Kill(oLDClassLibrary);
            }
        }
        /// <summary>
        /// General options, fourth group, through getGenOptionIV.
        /// </summary>
        public DataTable LDGenOptionIV(string tcClientCode)
        {
            DataTable loTbl = null;
            try
            {
                loTbl = new DataTable();
                //make business class object
                ldbackofficeclass loOBackFront = new ldbackofficeclass();
                //cal backffice class methods
                loTbl = loOBackFront.getGenOptionIV(tcClientCode, oLDClassLibrary);
                //error trapping as required
                gsErrormessage = oLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gsErrormessage)) { throw new Exception(gsErrormessage); }
                return loTbl;
            }
            finally
            {
                DBConnection.Kill(oLDClassLibrary);
            }
        }
        /// <summary>
        /// Grid rows for the fourth general-option group through getGenOptionIVGrid.
        /// </summary>
        public DataTable LDGenOptionIVGrid(string tcClientCode)
        {
            DataTable loTbl = null;
            try
            {
                loTbl = new DataTable();
                //make business class object
                ldbackofficeclass loOBackFront = new ldbackofficeclass();
                //cal backffice class methods
                loTbl = loOBackFront.getGenOptionIVGrid(tcClientCode, oLDClassLibrary);
                //error trapping as required
                gsErrormessage = oLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gsErrormessage)) { throw new Exception(gsErrormessage); }
                return loTbl;
            }
            finally
            {
                DBConnection.Kill(oLDClassLibrary);
            }
        }
        /// <summary>
        /// General options, fifth group, through getGenOptionV.
        /// </summary>
        public DataTable LDGenOptionV(string tcClientCode)
        {
            DataTable loTbl = null;
            try
            {
                loTbl = new DataTable();
                //make business class object
                ldbackofficeclass loOBackFront = new ldbackofficeclass();
                //cal backffice class methods
                loTbl = loOBackFront.getGenOptionV(tcClientCode, oLDClassLibrary);
                //error trapping as required
                gsErrormessage = oLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gsErrormessage)) { throw new Exception(gsErrormessage); }
                return loTbl;
            }
            finally
            {
                DBConnection.Kill(oLDClassLibrary);
            }
        }
        /// <summary>
        /// Grid rows for the fifth general-option group through getGenOptionVGrid.
        /// </summary>
        public DataTable LDGenOptionVGrid(string tcClientCode)
        {
            DataTable loTbl = null;
            try
            {
                loTbl = new DataTable();
                //make business class object
                ldbackofficeclass loOBackFront = new ldbackofficeclass();
                //cal backffice class methods
                loTbl = loOBackFront.getGenOptionVGrid(tcClientCode, oLDClassLibrary);
                //error trapping as required
                gsErrormessage = oLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gsErrormessage)) { throw new Exception(gsErrormessage); }
                return loTbl;
            }
            finally
            {
                DBConnection.Kill(oLDClassLibrary);
            }
        }

        /// <summary>
        /// General options, sixth group, through getGenOptionVI. This group has two grid methods,
        /// suffixed GridI and GridII.
        /// </summary>
        public DataTable LDGenOptionVI(string tcClientCode)
        {
            DataTable loTbl = null;
            try
            {
                loTbl = new DataTable();
                //make business class object
                ldbackofficeclass loOBackFront = new ldbackofficeclass();
                //cal backffice class methods
                loTbl = loOBackFront.getGenOptionVI(tcClientCode, oLDClassLibrary);
                //error trapping as required
                gsErrormessage = oLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gsErrormessage)) { throw new Exception(gsErrormessage); }
                return loTbl;
            }
            finally
            {
                DBConnection.Kill(oLDClassLibrary);
            }
        }
        /// <summary>
        /// First grid for the sixth general-option group through getGenOptionVIGridI.
        /// </summary>
        public DataTable LDGenOptionVIGridI(string tcClientCode)
        {
            DataTable loTbl = null;
            try
            {
                loTbl = new DataTable();
                //make business class object
                ldbackofficeclass loOBackFront = new ldbackofficeclass();
                //cal backffice class methods
                loTbl = loOBackFront.getGenOptionVIGridI(tcClientCode, oLDClassLibrary);
                //error trapping as required
                gsErrormessage = oLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gsErrormessage)) { throw new Exception(gsErrormessage); }
                return loTbl;
            }
            finally
            {
                DBConnection.Kill(oLDClassLibrary);
            }
        }
        /// <summary>
        /// Second grid for the sixth general-option group through getGenOptionVIGridII.
        /// </summary>
        public DataTable LDGenOptionVIGridII(string tcClientCode)
        {
            DataTable loTbl = null;
            try
            {
                loTbl = new DataTable();
                //make business class object
                ldbackofficeclass loOBackFront = new ldbackofficeclass();
                //cal backffice class methods
                loTbl = loOBackFront.getGenOptionVIGridII(tcClientCode, oLDClassLibrary);
                //error trapping as required
                gsErrormessage = oLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gsErrormessage)) { throw new Exception(gsErrormessage); }
                return loTbl;
            }
            finally
            {
                DBConnection.Kill(oLDClassLibrary);
            }
        }
        /// <summary>
        /// The public name mentions a reference master, but the call made is getReferenceDetails
        /// with the client code, so the rows come from that business method.
        /// </summary>
        public DataTable LDAddReferenceMaster(string tcClientCode)
        {
            DataTable loTbl = null;
            try
            {
                loTbl = new DataTable();
                //make business class object
                ldbackofficeclass loOBackFront = new ldbackofficeclass();
                //cal backffice class methods
                loTbl = loOBackFront.getReferenceDetails(tcClientCode, oLDClassLibrary);
                //error trapping as required
                gsErrormessage = oLDClassLibrary.gcErrormessage;
                // A reported error here throws after getReferenceDetails has returned, just as in
                // the other lookups.
                if (ErrorHelper.HasError(gsErrormessage)) { throw new Exception(gsErrormessage); }

                return loTbl;
            }
            finally
            {
                // Last teardown in the class; like the others, it runs whether the reference
                // lookup returned or threw.
                DBConnection.Kill(oLDClassLibrary);
            }
        }
    }
}
