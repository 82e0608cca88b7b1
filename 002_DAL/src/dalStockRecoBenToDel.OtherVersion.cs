/*
 * Fetches stock-reconciliation and stock-valuation tables for one user through a connection helper
 * that the constructor prepares, logging each request to option history. Each method calls an
 * external worker with the helper and treats a null table as failure by throwing a FaultException
 * that carries the helper's gcErrormessage. Every exception in a method, that one included, is
 * caught and rethrown as a new FaultException whose message drops the first three characters. The
 * two static database properties are shared by every instance.
 */
using System;
using System.Data;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Oracle;
using Oracle.ManagedDataAccess;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public class dalStockRecoBenToDel
    {
        /// <summary>
        /// Helper built in the constructor and passed to every worker call; its gcErrormessage
        /// supplies the failure text.
        /// </summary>
        Ldcommon.ldclasslibrary p_objConn = null;
        modUser objmoduser=null;
        public dalStockRecoBenToDel(modUser currUser)
        {
            p_objConn = new Ldcommon.ldclasslibrary();

            objmoduser = currUser;

            string p_cmessage = Data.DBConnection.Initconnection(currUser,p_objConn, "");
        }

        /// <summary>
        /// Static, so one value is shared by all instances; the property only reads and writes it.
        /// </summary>
        static Database _CurrentDatabase = null;
        public static Database currentDatabase
        {
            get { return _CurrentDatabase; }
            set { _CurrentDatabase = value; }
        }


        static OracleDatabase _currentOracleDatabase = null;
        /// <summary>
        /// Same pattern for an OracleDatabase: one static value that all instances share.
        /// </summary>
        public static OracleDatabase currentOracleDatabase
        {
            get
            {
                return _currentOracleDatabase;
            }
            set
            {
                _currentOracleDatabase = value;
            }
        }

        /// <summary>
        /// Logs the three dates as dd/MM/yyyy under event code 1691, then fetches the
        /// reconciliation table from todeleqben.Stockreco.
        /// </summary>
        public DataTable Stockreco(DateTime tdPayindate, int tnAngleselection, DateTime tdAuctionPayindate, DateTime tdCloseoutdate)
        {
            DataTable retailagreement = null;


            try
            {
                var logtext = "Stockreco Delivery details :"+"tdPayindate:"+tdPayindate.ToString("dd/MM/yyyy")+"tdAuctionPayindate:"+tdAuctionPayindate.ToString("dd/MM/yyyy")+"tdCloseoutdate:"+tdCloseoutdate.ToString("dd/MM/yyyy")+"";

                dalLDClassLibrary objlog = new dalLDClassLibrary(objmoduser);
                objlog.OptionHistory("Software", logtext, 1691, "Admin", "", "", 0, true);
                Todeliverequalbenstock.todeleqben objBenToDel = new Todeliverequalbenstock.todeleqben();
                retailagreement = objBenToDel.Stockreco(tdPayindate, tnAngleselection, p_objConn, tdAuctionPayindate, tdCloseoutdate);
                // A null table is the failure signal. The FaultException thrown here is itself
                // caught below, so its message also loses its first three characters.
                if (retailagreement == null)
                {
                    throw new System.ServiceModel.FaultException(p_objConn.gcErrormessage);
                }
            }
            catch (Exception ex)
            {
                // ex.Message.Substring(3) drops the first three characters of whatever was caught,
                // and the new FaultException carries the remainder.
                throw new System.ServiceModel.FaultException(ex.Message.Substring(3).ToString());
            }
            return retailagreement;
        }

        /// <summary>
        /// Client-level breakup with the same logging and error flow as Stockreco. The client,
        /// branch and scrip codes are added to the worker call; the branch code is not written to
        /// the log.
        /// </summary>
        public DataTable StockrecoBreakup(DateTime tdPayindate, int tnAngleselection, string tcClientcode, string tcBranchcode, string tcScripcode, DateTime tdAuctionPayindate, DateTime tdCloseoutdate)
        {
            DataTable retailagreement = null;

            try
            {
                var logtext = "Stockreco Delivery details :";
						logtext += "tcClientcode:"+ tcClientcode+ "tcScripcode:"+ tcScripcode+ "tdPayindate: "+ tdPayindate.ToString("dd/MM/yyyy")+ "tdAuctionPayindate:"+ tdAuctionPayindate.ToString("dd/MM/yyyy")+ "tdCloseoutdate:"+ tdCloseoutdate.ToString("dd/MM/yyyy")+ "";
                dalLDClassLibrary objlog = new dalLDClassLibrary(objmoduser);
                objlog.OptionHistory("Software", logtext, 1691, "Admin", "", "", 0, true);
                Todeliverequalbenstock.todeleqben objBenToDel = new Todeliverequalbenstock.todeleqben();
                retailagreement = objBenToDel.Clistockreco(tdPayindate, tnAngleselection, p_objConn, tcClientcode, tcBranchcode, tcScripcode, tdAuctionPayindate, tdCloseoutdate);
                if (retailagreement == null)
                {
                    throw new System.ServiceModel.FaultException(p_objConn.gcErrormessage);
                }
            }
            catch (Exception ex)
            {
                throw new System.ServiceModel.FaultException(ex.Message.Substring(3).ToString());
            }

            return retailagreement;
        }

        /// <summary>
        /// The valuation runs before logging, so the history entry is written even when the worker
        /// returns null. Angle 1 logs under 1879, and any other angle logs under 1882.
        /// </summary>
        public DataTable getStockValuation(int tnAngleselection, DateTime tdHoldingupto)
        {
            DataTable retailagreement = null;

            try
            {
                beneficiaryholding.benholding objBene = new beneficiaryholding.benholding();
                retailagreement = objBene.DematStockvalue(tnAngleselection, tdHoldingupto, p_objConn);
				
                if (tnAngleselection == 1)
                {
                    var logtext = "getStock Valuation details :"+"tnAngleselection: 1 tdHoldingupto: "+tdHoldingupto.ToString("dd/MM/yyyy")+"";
                    dalLDClassLibrary objlog = new dalLDClassLibrary(objmoduser);
                    objlog.OptionHistory("Software", logtext, 1879, "Admin", "", "", 0, true);
                }
                else
                {
                    var logtext = "getStock Valuation details :"+"tnAngleselection: 2 tdHoldingupto: "+tdHoldingupto.ToString("dd/MM/yyyy")+"";
                    dalLDClassLibrary objlog = new dalLDClassLibrary(objmoduser);
                    objlog.OptionHistory("Software", logtext,1882, "Admin", "", "", 0, true);
                }
                if (retailagreement == null)
                {
                    throw new System.ServiceModel.FaultException(p_objConn.gcErrormessage);
                }
            }
            catch (Exception ex)
            {
                throw new System.ServiceModel.FaultException(ex.Message.Substring(3).ToString());
            }
            return retailagreement;
        }
        
    }
}
