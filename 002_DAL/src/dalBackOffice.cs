/*
 * Returns back-office details for one client as DataTable objects, each read through a fetch
 * object from the Ldcommon library. The constructor takes the current user, resolves an Enterprise
 * Library Database for that user, and prepares a shared ldclasslibrary connection object through
 * DBConnection.Initconnection. Every public method follows the same path: build an
 * ldbackofficeclass, pass it the client key and the shared connection object, return its table,
 * and in a finally block hand the connection object to DBConnection.Kill. Initialization happens
 * only in the constructor, while Kill runs at the end of every fetch, so all methods on one
 * instance share that single connection object. No method catches exceptions, so fetch failures
 * reach the caller after Kill has run.
 */
using System.Data;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;

namespace DAL
{
    /// <summary>
    /// Per-user gateway for back-office lookups: construct it with the user whose database settings
    /// apply, then call the LD methods or getDebaaredGrid with a client key.
    /// </summary>
    public class dalBackOffice
    {
        #region private variables
        /// <summary>
        /// Enterprise Library database chosen by DBHelper for the user given to the constructor.
        /// </summary>
        Database db;
        /// <summary>
        /// Receives the connection object's error text in LDGenOptionIII only; the other methods
        /// leave it unchanged, so it keeps the value from the last LDGenOptionIII call.
        /// </summary>
        string lcErrorMsg;
        /// <summary>
        /// Backing field for the CurrUserObj property, set once by the constructor.
        /// </summary>
        Model.modUser currUserObj;
        /// <summary>
        /// Connection object created once in the constructor and shared by every fetch; each method
        /// passes it to its fetch call and then to DBConnection.Kill.
        /// </summary>
        ldclasslibrary objconnect = null;
        #endregion
        #region constructor
        /// <summary>
        /// Order matters: objconnect must exist before Initconnection receives it, and the user
        /// must be stored before DBHelper.GetDatabase and Initconnection read it through
        /// CurrUserObj. Exceptions from either helper leave the constructor unfinished and
        /// propagate to the caller.
        /// </summary>
        public dalBackOffice(Model.modUser vCurrUserObj)
        {
            objconnect = new ldclasslibrary();
            // Stored through the private property; no null check is made, so a null user is handed
            // as-is to both helpers below.
            CurrUserObj = vCurrUserObj;
            db = DBHelper.GetDatabase(CurrUserObj);
            // Prepares the shared connection object for this user, with an empty string as the
            // third argument.
            var msg = DBConnection.Initconnection(CurrUserObj, objconnect, "");
        }
        #endregion 
        #region private properties
        /// <summary>
        /// Private wrapper over currUserObj with no validation; only the constructor assigns it.
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get { return this.currUserObj; }
            set { this.currUserObj = value; }
        }
        #endregion
        #region method
        /// <summary>
        /// Fetch BackOfficeI Details
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <returns></returns>
        public DataTable LDBackOfficeI(string tcClientCode)
        {
            // The method either returns the fetched table or lets the exception escape, so this
            // initial null is never what a caller receives.
            DataTable dt = null;
            try
            {
                // This placeholder is replaced on the next assignment, so the caller receives
                // exactly what getBackOfficeI returns.
                dt = new DataTable();
                // A fresh fetch object is built on every call, while the connection object is the
                // instance field shared with every other method.
                ldbackofficeclass lobjPR_selbackofficeonetwo = new ldbackofficeclass();
                // tcClientCode is not checked here; null or empty codes go straight to the fetch
                // call together with the shared connection object.
                dt = lobjPR_selbackofficeonetwo.getBackOfficeI(tcClientCode, objconnect);
                return dt;
            }
            finally
            {
                // Runs after the return value is computed and also when the fetch throws, so the
                // connection object reaches Kill on every exit; no method on this instance calls
                // Initconnection again.
                DBConnection.Kill(objconnect);
            }
        }
        /// <summary>
        /// Fetch Back office first grid details
        /// </summary>
        /// <param name="tcClientName">Client Name</param>
        /// <returns></returns>
        public DataTable getDebaaredGrid(string tcClientName)
        {
            DataTable dt = null;
          
            try
            {
                dt = new DataTable();
                ldbackofficeclass lobjPR_selbackofficeonetwo = new ldbackofficeclass();
                // Unlike the other methods this one takes a client name rather than a client code,
                // and forwards it unchanged to getGridBackOfficeI.
                dt = lobjPR_selbackofficeonetwo.getGridBackOfficeI(tcClientName, objconnect);
                return dt;
            }
            finally
            {
                // Same cleanup as every other fetch: Kill runs whether the grid query succeeds or
                // throws.
                DBConnection.Kill(objconnect);
            }
        }
        /// <summary>
        /// Fetch BackOfficeII details
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <returns></returns>
        public DataTable LDBackOfficeII(string tcClientCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                ldbackofficeclass lobjPR_selbackofficeonetwo = new ldbackofficeclass();
                // Same flow as LDBackOfficeI, with getBackOfficeII supplying the second
                // back-office section for the given client code.
                dt = lobjPR_selbackofficeonetwo.getBackOfficeII(tcClientCode, objconnect);
                return dt;
            }
            finally
            {
                // Kill runs on both success and failure, as in every method here.
                DBConnection.Kill(objconnect);
            }
        }
        /// <summary>
        /// Fetch BackOfficeIII details
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <returns></returns>
        public DataTable LDBackOfficeIII(string tcClientCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                ldbackofficeclass lobjPR_selbackofficeonetwo = new ldbackofficeclass();
                // Third back-office section; the table comes back from getBackOfficeIII unaltered.
                dt = lobjPR_selbackofficeonetwo.getBackOfficeIII(tcClientCode, objconnect);
                return dt;
            }
            finally
            {
                DBConnection.Kill(objconnect);
            }
        }
        /// <summary>
        /// Get JobBroker fill
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <returns></returns>
        public DataTable LDJobbingBrokerage(string tcClientCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                ldbackofficeclass lobjPR_selbackofficeonetwo = new ldbackofficeclass();
                // Jobbing brokerage rows for the client; this layer adds no filtering or column
                // changes to the returned table.
                dt = lobjPR_selbackofficeonetwo.getJobbingBrokerage(tcClientCode, objconnect);
                return dt;
            }
            finally
            {
                DBConnection.Kill(objconnect);
            }
        }
        /// <summary>
        /// Fetch DeliveryBroker fill
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <returns></returns>
        public DataTable LDDeliveryBrokerage(string tcClientCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                ldbackofficeclass lobjPR_selbackofficeonetwo = new ldbackofficeclass();
                // Delivery brokerage rows come straight from getDeliveryBrokerage using the shared
                // connection object.
                dt = lobjPR_selbackofficeonetwo.getDeliveryBrokerage(tcClientCode, objconnect);
                return dt;
            }
            finally
            {
                DBConnection.Kill(objconnect);
            }
        }
        /// <summary>
        /// Fetch ExtraBroker fill
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <returns></returns>
        public DataTable LDExtraBrokerage(string tcClientCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                ldbackofficeclass lobjPR_selbackofficeonetwo = new ldbackofficeclass();
                // The public name says extra brokerage, but the call made is
                // getExtraLeviesBrokerage; its table is returned as-is.
                dt = lobjPR_selbackofficeonetwo.getExtraLeviesBrokerage(tcClientCode, objconnect);
                return dt;
            }
            finally
            {
                DBConnection.Kill(objconnect);
            }
        }
        /// <summary>
        /// Fetch TurnOver brokerage fill
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <returns></returns>
        public DataTable LDTurnOverBrokerage(string tcClientCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                ldbackofficeclass lobjPR_selbackofficeonetwo = new ldbackofficeclass();
                // Turnover brokerage table for the client code, passed through without change.
                dt = lobjPR_selbackofficeonetwo.getTurnOverBrokerage(tcClientCode, objconnect);
                return dt;
            }
            finally
            {
                DBConnection.Kill(objconnect);
            }
        }
        /// <summary>
        /// Fetch UserDefineII details
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <returns></returns>
        public DataTable LDUserDefineDetailsII(string tcClientCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                ldbackofficeclass lobjPR_selbackofficeonetwo = new ldbackofficeclass();
                // Second set of user-defined details, fetched with the same client code and
                // connection object as the other user-defined lookups.
                dt = lobjPR_selbackofficeonetwo.getUserDefineDetailsII(tcClientCode, objconnect);
                return dt;
            }
            finally
            {
                DBConnection.Kill(objconnect);
            }
        }
        /// <summary>
        /// Fetch UserDefine details
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <returns></returns>
        public DataTable LDUserDefine(string tcClientCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                ldbackofficeclass lobjPR_selbackofficeonetwo = new ldbackofficeclass();
                // User-defined details for the client; the result is returned as-is, and any
                // exception propagates after Kill.
                dt = lobjPR_selbackofficeonetwo.getUserDefine(tcClientCode, objconnect);
                return dt;
            }
            finally
            {
                DBConnection.Kill(objconnect);
            }
        }
        /// <summary>
        /// Fetch UserDefineGrid details
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <returns></returns>
        public DataTable LDUserDefineGrid(string tcClientCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                ldbackofficeclass lobjPR_selbackofficeonetwo = new ldbackofficeclass();
                // Grid form of the user-defined data, read by getUserDefineGrid with the same
                // arguments as LDUserDefine.
                dt = lobjPR_selbackofficeonetwo.getUserDefineGrid(tcClientCode, objconnect);
                return dt;
            }
            finally
            {
                DBConnection.Kill(objconnect);
            }
        }
        /// <summary>
        /// Fetch SMS details
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <returns></returns>
        public DataTable LDSmsInformation(string tcClientCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                ldbackofficeclass lobjPR_selbackofficeonetwo = new ldbackofficeclass();
                // SMS information for the client code, returned unchanged from getSmsInformation.
                dt = lobjPR_selbackofficeonetwo.getSmsInformation(tcClientCode, objconnect);
                return dt;
            }
            finally
            {
                DBConnection.Kill(objconnect);
            }
        }
        /// <summary>
        /// Fetch SMS Grid details
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <returns></returns>
        public DataTable LDSmsGridInform(string tcClientCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                ldbackofficeclass lobjPR_selbackofficeonetwo = new ldbackofficeclass();
                // Grid rows for the SMS section; like every method here, it builds a new fetch
                // object but reuses the instance's connection object.
                dt = lobjPR_selbackofficeonetwo.getSmsGridInform(tcClientCode, objconnect);
                return dt;
            }
            finally
            {
                DBConnection.Kill(objconnect);
            }
        }
        /// <summary>
        /// Fetch Client status details
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <returns></returns>
        public DataTable LDClientStatus(string tcClientCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                ldbackofficeclass lobjPR_selbackofficeonetwo = new ldbackofficeclass();
                // Client status table from getClientStatus, with no status mapping done in this
                // layer.
                dt = lobjPR_selbackofficeonetwo.getClientStatus(tcClientCode, objconnect);
                return dt;
            }
            finally
            {
                DBConnection.Kill(objconnect);
            }
        }
        /// <summary>
        /// Fetch Basic info
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <returns></returns>
        public DataTable LDBasicDataIV(string tcClientCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                ldbackofficeclass lobjPR_selbackofficeonetwo = new ldbackofficeclass();
                // Basic data section IV for the client, passed straight through.
                dt = lobjPR_selbackofficeonetwo.getBasicDataIV(tcClientCode, objconnect);
                return dt;
            }
            finally
            {
                DBConnection.Kill(objconnect);
            }
        }
        /// <summary>
        /// Fetch JointHolders info
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <returns></returns>
        public DataTable LDJointHolder(string tcClientCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                ldbackofficeclass lobjPR_selbackofficeonetwo = new ldbackofficeclass();
                // Joint holder rows for the client code; a client with no joint holders gets
                // whatever getJointHolder returns for that case, since nothing is checked here.
                dt = lobjPR_selbackofficeonetwo.getJointHolder(tcClientCode, objconnect);
                return dt;
            }
            finally
            {
                DBConnection.Kill(objconnect);
            }
        }
        /// <summary>
        /// Fetch UCC Details
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <returns></returns>
        public DataTable LDUCCDetails(string tcClientCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                ldbackofficeclass lobjPR_selbackofficeonetwo = new ldbackofficeclass();
                // The public method is LDUCCDetails, and the call is getUccDetails; the client
                // code and connection object are forwarded unchanged.
                dt = lobjPR_selbackofficeonetwo.getUccDetails(tcClientCode, objconnect);
                return dt;
            }
            finally
            {
                DBConnection.Kill(objconnect);
            }
        }
        /// <summary>
        /// Fetch Generation Option -I table view
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <returns></returns>
        public DataTable LDGenOptionI(string tcClientCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                ldbackofficeclass lobjPR_selbackofficeonetwo = new ldbackofficeclass();
                // Table view for generation option I; its grid counterpart is LDGenOptionIGrid.
                dt = lobjPR_selbackofficeonetwo.getGenOptionI(tcClientCode, objconnect);
                return dt;
            }
            finally
            {
                DBConnection.Kill(objconnect);
            }
        }
        /// <summary>
        /// Fetch Generation Option -I grid details
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <returns></returns>
        public DataTable LDGenOptionIGrid(string tcClientCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                ldbackofficeclass lobjPR_selbackofficeonetwo = new ldbackofficeclass();
                // Grid rows for generation option I, fetched separately from the table view, so
                // each of the two calls reaches Kill on its own.
                dt = lobjPR_selbackofficeonetwo.getGenOptionIGrid(tcClientCode, objconnect);
                return dt;
            }
            finally
            {
                DBConnection.Kill(objconnect);
            }
        }
        /// <summary>
        /// Fetch Generation Option -II table view
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <returns></returns>
        public DataTable LDGenOptionII(string tcClientCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                ldbackofficeclass lobjPR_selbackofficeonetwo = new ldbackofficeclass();
                // Table view for generation option II.
                dt = lobjPR_selbackofficeonetwo.getGenOptionII(tcClientCode, objconnect);
                return dt;
            }
            finally
            {
                DBConnection.Kill(objconnect);
            }
        }
        /// <summary>
        /// Fetch Generation Option -II grid details
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <returns></returns>
        public DataTable LDGenOptionIIGrid(string tcClientCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                ldbackofficeclass lobjPR_selbackofficeonetwo = new ldbackofficeclass();
                // Grid rows for generation option II, returned unchanged.
                dt = lobjPR_selbackofficeonetwo.getGenOptionIIGrid(tcClientCode, objconnect);
                return dt;
            }
            finally
            {
                DBConnection.Kill(objconnect);
            }
        }
        /// <summary>
        /// Fetch Generation Option -III table view
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <returns></returns>
        public DataTable LDGenOptionIII(string tcClientCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                ldbackofficeclass lobjPR_selbackofficeonetwo = new ldbackofficeclass();
                // Table view for generation option III, fetched the same way as the other options.
                dt = lobjPR_selbackofficeonetwo.getGenOptionIII(tcClientCode, objconnect);
                // Copied inside the try so the error text is read before the finally block hands
                // the connection object to Kill; a later LDGenOptionIII call overwrites the stored
                // value.
                lcErrorMsg = objconnect.gcErrormessage;
                return dt;
            }
            finally
            {
                DBConnection.Kill(objconnect);
            }
        }
        /// <summary>
        /// Fetch Generation Option -IV table view
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <returns></returns>
        public DataTable LDGenOptionIV(string tcClientCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                ldbackofficeclass lobjPR_selbackofficeonetwo = new ldbackofficeclass();
                // Table view for generation option IV.
                dt = lobjPR_selbackofficeonetwo.getGenOptionIV(tcClientCode, objconnect);
                return dt;
            }
            finally
            {
                DBConnection.Kill(objconnect);
            }
        }
        /// <summary>
        /// Fetch Generation Option -IV grid details
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <returns></returns>
        public DataTable LDGenOptionIVGrid(string tcClientCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                ldbackofficeclass lobjPR_selbackofficeonetwo = new ldbackofficeclass();
                // Grid rows for generation option IV, read by getGenOptionIVGrid with the same
                // client code.
                dt = lobjPR_selbackofficeonetwo.getGenOptionIVGrid(tcClientCode, objconnect);
                return dt;
            }
            finally
            {
                DBConnection.Kill(objconnect);
            }
        }
        /// <summary>
        /// Fetch Generation Option - V table view
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <returns></returns>
        public DataTable LDGenOptionV(string tcClientCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                ldbackofficeclass lobjPR_selbackofficeonetwo = new ldbackofficeclass();
                // Table view for generation option V.
                dt = lobjPR_selbackofficeonetwo.getGenOptionV(tcClientCode, objconnect);
                return dt;
            }
            finally
            {
                DBConnection.Kill(objconnect);
            }
        }
        /// <summary>
        /// Fetch Generation Option -V grid details
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <returns></returns>
        public DataTable LDGenOptionVGrid(string tcClientCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                ldbackofficeclass lobjPR_selbackofficeonetwo = new ldbackofficeclass();
                // Grid rows for generation option V, passed through without change.
                dt = lobjPR_selbackofficeonetwo.getGenOptionVGrid(tcClientCode, objconnect);
                return dt;
            }
            finally
            {
                DBConnection.Kill(objconnect);
            }
        }
        /// <summary>
        /// Fetch Generation Option - VI table view
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <returns></returns>
        public DataTable LDGenOptionVI(string tcClientCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                ldbackofficeclass lobjPR_selbackofficeonetwo = new ldbackofficeclass();
                // Table view for generation option VI; this option has two separate grids, read by
                // the next two methods.
                dt = lobjPR_selbackofficeonetwo.getGenOptionVI(tcClientCode, objconnect);
                return dt;
            }
            finally
            {
                DBConnection.Kill(objconnect);
            }
        }
        /// <summary>
        /// Fetch Generation Option -VI grid-I details
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <returns></returns>
        public DataTable LDGenOptionVIGridI(string tcClientCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                ldbackofficeclass lobjPR_selbackofficeonetwo = new ldbackofficeclass();
                // First of the two generation option VI grids.
                dt = lobjPR_selbackofficeonetwo.getGenOptionVIGridI(tcClientCode, objconnect);
                return dt;
            }
            finally
            {
                DBConnection.Kill(objconnect);
            }
        }
        /// <summary>
        /// Fetch Generation Option -VI grid-II details
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <returns></returns>
        public DataTable LDGenOptionVIGridII(string tcClientCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                ldbackofficeclass lobjPR_selbackofficeonetwo = new ldbackofficeclass();
                // Second generation option VI grid, fetched independently of the first with the
                // same arguments.
                dt = lobjPR_selbackofficeonetwo.getGenOptionVIGridII(tcClientCode, objconnect);
                return dt;
            }
            finally
            {
                DBConnection.Kill(objconnect);
            }
        }
        /// <summary>
        /// Fetch Reference Details
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <returns></returns>
        public DataTable LDAddReferenceMaster(string tcClientCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                ldbackofficeclass lobjPR_selbackofficeonetwo = new ldbackofficeclass();
                // The public name says AddReferenceMaster, but this only reads, calling
                // getReferenceDetails and returning its table for the client code.
                dt = lobjPR_selbackofficeonetwo.getReferenceDetails(tcClientCode, objconnect);
                return dt;
            }
            finally
            {
                // Last fetch in the class; it ends like the rest by passing the shared connection
                // object to Kill, even if getReferenceDetails throws.
                DBConnection.Kill(objconnect);
            }
        }
        #endregion
    }
}
