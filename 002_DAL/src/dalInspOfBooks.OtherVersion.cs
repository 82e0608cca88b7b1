/*
 * Produces one inspection-of-books report, chosen by an option name, through the
 * Inspectionofbooksofaccounts engine. The ldcls object carries the connection and the engine's
 * error text. getClientDetails logs an option-history entry that includes the option and the date
 * range, dispatches on OptionName to one engine query, checks ldcls.gcErrormessage and returns the
 * result in a DataSet. The segment-wise option returns the engine's own DataSet, while the other
 * options add their single table to a new one. A finally block kills the connection when the call
 * ends.
 */
using System;
using System.Data;
using System.Xml.XPath;
using Ldcommon;
using System.Security.AccessControl;
using System.EnterpriseServices;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using System.Data.Common;
using Inspection;
using CustomerDetails;
using ReconcillationDetails;

namespace DAL
{
    /// <summary>
    /// This class represents Inspection of books of accounts.
    /// </summary>
    public class dalInspOfBooks
    {
        private Database db;
        private string gcErrormessage;
        private Model.modUser pCurrUserObj;
        ldclasslibrary ldcls = null;
        /// <summary>
        /// This is a common function to all classes. It initializes the class.
        /// </summary>
        /// <param name="vCurrUserObj">User detail</param>
        /// <remarks></remarks>
        public dalInspOfBooks(Model.modUser vCurrUserObj)
        { 
            CurrUserObj = vCurrUserObj;
            db = DBHelper.GetDatabase(CurrUserObj);
            ldcls = new ldclasslibrary();
            // Opens the connection on ldcls that getClientDetails queries through.
            string rcConninit = DBConnection.Initconnection(CurrUserObj, ldcls);
        }

        public Model.modUser CurrUserObj
        {
            get
            {
                return pCurrUserObj;
            }
            set
            {
                pCurrUserObj = value;
            }
        }
        /// <summary>
        /// This function retrieves the selected Inspection of books of accounts report
        /// </summary>
        /// <param name="FromDate"></param>
        /// <param name="ToDate"></param>
        /// <param name="OptionName"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public DataSet getClientDetails(DateTime FromDate, DateTime ToDate, string OptionName)
        {
            DataSet gDSRiskDashBoard = new DataSet();
            DataTable ldtbl = null;
            Inspectionofbooksofaccounts objclsInsp = new Inspectionofbooksofaccounts();
            try
            {
                string lParameterLog;
                int lOptionName;
                // The dates are formatted day/month/year only for the log text. The queries
                // receive the DateTime values themselves.
                lParameterLog = "Left Menu" + " , " + OptionName + " , " + "From date: " + FromDate.ToString("dd/MM/yyyy") + ", " + "To date: " + ToDate.ToString("dd/MM/yyyy") + ", ";
                lOptionName = 2298;
                dalLDClassLibrary objHistory = new dalLDClassLibrary(this.CurrUserObj);
                objHistory.OptionHistory("Inspection of books of accounts", lParameterLog, lOptionName, "I", "", "", 0, true);

                
                // OptionName must equal one of the Constants values. An unmatched name leaves
                // ldtbl null, and adding null to the Tables collection below throws
                // ArgumentNullException.
                switch (OptionName)
                { 
                    case Constants.strClientDetails:
                        // Convert.ToDateTime on a DateTime returns the same value, so each query
                        // gets FromDate and ToDate as passed.
                        ldtbl=objclsInsp.getcldetails(Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate), ldcls);
                        break;
                    case Constants.strClientDetailswithdepositoryandbankdetails:
                        ldtbl=objclsInsp.getcldetailswithdpandbank(Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate), ldcls);
                        break;
                    case Constants.strDVPTradeDetails:
                        ldtbl=objclsInsp.getDVPtradedetails(Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate), ldcls);
                        break;
                    case Constants.strRegisteredClientDetails:
                        ldtbl=objclsInsp.getRegdofficedet(Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate), ldcls);
                        break;
                    case Constants.strRegisteredClientAndBranchOfficeAddress:
                        ldtbl=objclsInsp.getRegdoffoceandbranchdet(Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate), ldcls);
                        break;
                    case Constants.strSegmentwiseInactiveClientDetails:
                        // This option yields a whole DataSet, so it does its own error check and
                        // returns early. The finally block still kills the connection.
                        gDSRiskDashBoard=objclsInsp.getSegmentwisedet(Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate), ldcls,true,true);
                        gcErrormessage = ldcls.gcErrormessage;
                        if (ErrorHelper.HasError(gcErrormessage))
                        {
                            throw new Exception(gcErrormessage);
                        }

                        return gDSRiskDashBoard;
                    case Constants.strTop25Client:
                        ldtbl=objclsInsp.getTop25Clients(Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate), ldcls);
                        break;
                    case Constants.strTop25Comodity:
                        ldtbl=objclsInsp.getTop25Commodity(Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate), ldcls);
                        break;
                    case Constants.strTurnOverOfAllMember:
                        ldtbl=objclsInsp.getturnoverofall(Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate), ldcls);
                        break;
                    case Constants.strTurnOverOfCommodityMembers:
                        ldtbl=objclsInsp.getturnoverofcommoditymembers(Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate), ldcls);
                        break;
                    case Constants.strUCCWiseClientCount:
                        ldtbl=objclsInsp.getUcccategorywiseclcount(Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate), ldcls);
                        break;
                    case Constants.strUnUtilisedBalance:
                        ldtbl=objclsInsp.getunutilisedbalance(Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate), ldcls);
                        break;
                }

                // A single error check after the switch covers every single-table option.
                gcErrormessage = ldcls.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                // The engine's table is added as the only table of the new DataSet.
                gDSRiskDashBoard.Tables.Add(ldtbl);
                return gDSRiskDashBoard;
            }
            finally
            {
                // There is no catch block, so exceptions reach the caller with their original type
                // once the connection has been killed.
                DBConnection.Kill(ldcls);
            }
        }

    }
}
