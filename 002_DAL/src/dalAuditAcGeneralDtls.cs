/*
 * Serves audit report data for one user as DataSet or DataTable results and derives from
 * DalDispose. The constructor creates a shared ldclasslibrary instance, resolves an Enterprise
 * Library Database for the user and calls DBConnection.Initconnection with that instance. Most
 * methods create an Audit and hand it the shared instance plus dates and filters. They copy
 * gcErrormessage into gerrordesc and throw when ErrorHelper reports an error, and their finally
 * blocks call DBConnection.Kill and dispose the Audit. getAuditMasterDtls runs a configured query
 * with a cursor through the Database, and getAuditISINReport builds a large Oracle query by string
 * concatenation and runs it with LDCLASS.Ld_Datatable.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using Model;
using System.Data.Common;
using Auditreports;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace DAL
{
    /// <summary>
    /// Bound to one modUser: all four fields are private and set only in the constructor, so
    /// another user needs another instance.
    /// </summary>
    public class dalAuditAcGeneralDtls : DalDispose
    {
        /// <summary>
        /// Used only by getAuditMasterDtls; the Audit-backed methods and the ISIN query go through
        /// LDCLASS instead.
        /// </summary>
        Database gDatabase = null;
        /// <summary>
        /// Overwritten by each method right before its error check, so it holds only the latest
        /// call's error text.
        /// </summary>
        String gerrordesc = null;
        /// <summary>
        /// Shared by every method. Audit receives it on each call, getAuditISINReport reads
        /// gcFirmnumber and gcRelease2006Schema from it, and DBConnection.Kill is called on it
        /// after each Audit call.
        /// </summary>
        Ldcommon.ldclasslibrary LDCLASS = null;
        Model.modUser gCurrUser = null;

        //Constructor
        public dalAuditAcGeneralDtls(Model.modUser currUser)
        {
            // Created before Initconnection because that call receives this instance.
            LDCLASS = new Ldcommon.ldclasslibrary();
            gCurrUser = currUser;
            gDatabase = DBHelper.GetDatabase(gCurrUser);
            // The returned message is kept only in a local and never checked, so construction
            // succeeds whatever Initconnection returns.
            string lcErrorMessage = DBConnection.Initconnection(currUser,LDCLASS, "");
        } //End of constructor

        /// <summary>
        /// Takes query text from LDCLASS.GetControlValue, wraps it with DBHelper.QueryCreator,
        /// attaches a cursor named V_CURSOR and fills the DataSet through the Enterprise Library
        /// Database. No Audit object or DBConnection.Kill is involved.
        /// </summary>
        public DataSet getAuditMasterDtls()
        {
            DataSet lDtsetMasterDtls = new DataSet();
            DbCommand lDldbCmd = null;
            try
            {

                String lcQry = string.Empty;
                {
                    // GetControlValue resolves the numeric key to the text that is then passed to
                    // QueryCreator.
                    lcQry = LDCLASS.GetControlValue(3862089);

                    // QueryCreator takes an array, so the single query is wrapped in a one-element
                    // array.
                    string lcsSqlQry = DBHelper.QueryCreator(new string[] {
                       lcQry
                    });

                    lDldbCmd = gDatabase.GetSqlStringCommand(lcsSqlQry);
                    // Passed by ref and added before execution so the command carries the V_CURSOR
                    // parameter that ExecuteDataSet reads from.
                    DBHelper.AddCursor(ref lDldbCmd, "V_CURSOR");
                    lDtsetMasterDtls = gDatabase.ExecuteDataSet(lDldbCmd);
                }
            }
            finally
            {
                // lDldbCmd is still null when GetControlValue, QueryCreator or GetSqlStringCommand
                // throws, hence the check before Dispose.
                if (lDldbCmd != null) lDldbCmd.Dispose();
            }
            return lDtsetMasterDtls;
        }

        //Method to fetch dataset for account general details
        public DataSet getAuditAcGeneralDtls(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, String tcAccountcode, int tnIgnoreacctopname)
        {
            // Passes the five filters plus a fixed trailing 0 to
            // Audit.getAuditclientgeneraloptions, so callers cannot change that last argument. The
            // error check here uses the out overload of HasError, so the thrown message is the
            // text ErrorHelper writes back into gerrordesc.
            DataSet lDtAuditGeneralDetls = new DataSet();
            // Audit is constructed before the try, so the finally block can call Dispose on an
            // instance that is never null.
            Audit mLbrAuditGeneralDtls = new Audit();
            try
            {
                //Calling getAuditclientgeneraloptions to fetch data
                lDtAuditGeneralDetls = mLbrAuditGeneralDtls.getAuditclientgeneraloptions(LDCLASS, tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname,0);
                //Update error string             
                gerrordesc = LDCLASS.gcErrormessage;
                
                //Validate if error occurred
                if (ErrorHelper.HasError(gerrordesc, out gerrordesc)) throw new Exception(gerrordesc);
            }
            finally
            {
                //Close dbconnection if opened
                DBConnection.Kill(LDCLASS);
                // Dispose runs after Kill and also when the error check threw, so the Audit is
                // released on every path once the try block has started.
                mLbrAuditGeneralDtls.Dispose();
                mLbrAuditGeneralDtls = null;
            }
            return lDtAuditGeneralDetls;
        }

        //Method to fetch dataset for account client and operator info details
        public DataSet getAuditClientMaster(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, String tcAccountcode, int tnIgnoreacctopname)
        {
            // Client and operator data come from Audit.getAuditAccEdit; the single-argument
            // HasError check throws with the raw gcErrormessage text.
            DataSet lDtAuditGeneralDetls = new DataSet();
            Audit mLbrAuditGeneralDtls = new Audit();
            try
            {
                //Calling getAuditAccEdit to fetch data
                lDtAuditGeneralDetls = mLbrAuditGeneralDtls.getAuditAccEdit(LDCLASS, tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);

                //Update error string             
                gerrordesc = LDCLASS.gcErrormessage;
                //Validate if error occurred
                if (ErrorHelper.HasError(gerrordesc)) throw new Exception(gerrordesc);
            }
            finally
            {
                //Close dbconnection if opened
                DBConnection.Kill(LDCLASS);
                mLbrAuditGeneralDtls.Dispose();
                mLbrAuditGeneralDtls = null;
            }
            return lDtAuditGeneralDetls;
        }

        //Method to fetch dataset for account offline order entry
        public DataSet getAuditOffOrderDtls(DateTime tdAuditstartdate, DateTime tdAuditenddate, String tcAccountcode, int tnIgnoreacctopname)
        {
            // No account-or-operator flag here; only the dates, account code and ignore flag reach
            // Audit.getAuditOffOrderentry.
            DataSet lDtAuditGeneralDetls = new DataSet();
            Audit mLbrAuditGeneralDtls = new Audit();
            try
            {
                //Calling getAuditOffOrderentry to fetch data
                lDtAuditGeneralDetls = mLbrAuditGeneralDtls.getAuditOffOrderentry(LDCLASS, tdAuditstartdate, tdAuditenddate, tcAccountcode, tnIgnoreacctopname);

                //Update error string             
                gerrordesc = LDCLASS.gcErrormessage;
                //Validate if error occurred
                if (ErrorHelper.HasError(gerrordesc)) throw new Exception(gerrordesc);
            }
            finally
            {
                //Close dbconnection if opened
                DBConnection.Kill(LDCLASS);
                mLbrAuditGeneralDtls.Dispose();
                mLbrAuditGeneralDtls = null;
            }
            return lDtAuditGeneralDetls;
        }

        //Method to fetch dataset for account segement activate
        public DataSet getAuditSegmentActive(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, String tcAccountcode, int tnIgnoreacctopname)
        {
            // Forwards the five filters to Audit.getAuditSegActive, with the shared instance
            // first.
            DataSet lDtAuditGeneralDetls = new DataSet();
            Audit mLbrAuditGeneralDtls = new Audit();
            try
            {
                //Calling getAuditSegActive to fetch data
                lDtAuditGeneralDetls = mLbrAuditGeneralDtls.getAuditSegActive(LDCLASS, tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);

                //Update error string             
                gerrordesc = LDCLASS.gcErrormessage;
                //Validate if error occurred
                if (ErrorHelper.HasError(gerrordesc)) throw new Exception(gerrordesc);
            }
            finally
            {
                //Close dbconnection if opened
                DBConnection.Kill(LDCLASS);
                mLbrAuditGeneralDtls.Dispose();
                mLbrAuditGeneralDtls = null;
            }
            return lDtAuditGeneralDetls;
        }

        //Method to fetch dataset for account Audit Physical certifiaction
        public DataSet getAuditPhyCertificate(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, String tcAccountcode, int tnIgnoreacctopname)
        {
            // Same five-filter pattern, calling the Audit method of the same name and returning
            // its DataSet.
            DataSet lDtAuditGeneralDetls = new DataSet();
            Audit mLbrAuditGeneralDtls = new Audit();
            try
            {
                //Calling getAuditPhyCertificate to fetch data
                lDtAuditGeneralDetls = mLbrAuditGeneralDtls.getAuditPhyCertificate(LDCLASS, tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);

                //Update error string             
                gerrordesc = LDCLASS.gcErrormessage;
                //Validate if error occurred
                if (ErrorHelper.HasError(gerrordesc)) throw new Exception(gerrordesc);
            }
            finally
            {
                //Close dbconnection if opened
                DBConnection.Kill(LDCLASS);
                mLbrAuditGeneralDtls.Dispose();
                mLbrAuditGeneralDtls = null;
            }
            return lDtAuditGeneralDetls;
        }

        //Method to fetch dataset for account Audit Dp account Audit
        public DataSet getAuditClientDpAccounts(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, String tcAccountcode, int tnIgnoreacctopname)
        {
            // Returns the DataSet from Audit.getAuditClientDpAccounts for the five filters.
            DataSet lDtAuditGeneralDetls = new DataSet();
            Audit mLbrAuditGeneralDtls = new Audit();
            try
            {
                //Calling getAuditClientDpAccounts to fetch data
                lDtAuditGeneralDetls = mLbrAuditGeneralDtls.getAuditClientDpAccounts(LDCLASS, tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);

                //Update error string             
                gerrordesc = LDCLASS.gcErrormessage;
                //Validate if error occurred
                if (ErrorHelper.HasError(gerrordesc)) throw new Exception(gerrordesc);
            }
            finally
            {
                    //Close dbconnection if opened
                    DBConnection.Kill(LDCLASS);
                    // Kill and Dispose run here whether the Audit call succeeded or threw,
                    // matching the other Audit-backed methods.
                    mLbrAuditGeneralDtls.Dispose();
                    mLbrAuditGeneralDtls = null;
            }
            return lDtAuditGeneralDetls;

        }


        /* trading business logic for Firm Behaviour Report - Start */
        //Method to fetch dataset for account client and operator info details in report
        public DataSet getAuditFirmBehaviour(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnOperator, String tcAccountcode)
        {
            // Takes an operator number and account code with no ignore flag, matching the four
            // filters Audit.getAuditFirmBehaviour accepts.
            DataSet lDtAuditFirmBehaviour = new DataSet();
            Audit mLbrAuditGeneralDtls = new Audit();
            try
            {
                //Calling getAuditFirmBehaviour to fetch data
                lDtAuditFirmBehaviour = mLbrAuditGeneralDtls.getAuditFirmBehaviour(LDCLASS, tdAuditstartdate, tdAuditenddate, tnOperator, tcAccountcode);

                //Update error string             
                gerrordesc = LDCLASS.gcErrormessage;
                //Validate if error occurred
                if (ErrorHelper.HasError(gerrordesc)) throw new Exception(gerrordesc);
            }
            finally
            {
                //Close dbconnection if opened
                DBConnection.Kill(LDCLASS);
                mLbrAuditGeneralDtls.Dispose();
                mLbrAuditGeneralDtls = null;
            }
            return lDtAuditFirmBehaviour;
        }

        //Method to fetch dataset for account settlement limit  details in report
        public DataSet getAuditFrontEndLimit(DateTime  tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, String tcAccountcode,int tnIgnoreacctopname)
        {
            // Forwards the five filters to Audit.getAuditFrontEndLimit and returns the DataSet it
            // produces.
            DataSet lDtAuditSettLimit = new DataSet();
            Audit mLbrAuditGeneralDtls = new Audit();
            try
            {
                //Calling getAuditFrontEndLimit to fetch data
                lDtAuditSettLimit = mLbrAuditGeneralDtls.getAuditFrontEndLimit(LDCLASS, tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);

                //Update error string             
                gerrordesc = LDCLASS.gcErrormessage;
                //Validate if error occurred
                if (ErrorHelper.HasError(gerrordesc)) throw new Exception(gerrordesc);
            }
            finally
            {
                //Close dbconnection if opened
                DBConnection.Kill(LDCLASS);
                mLbrAuditGeneralDtls.Dispose();
                mLbrAuditGeneralDtls = null;
            }
            return lDtAuditSettLimit;
        }
        /* trading business logic for Firm Behaviour Report - End */

        /* Accounting Business logic - Start */
        //Method to fetch dataset for jouranl details in report
        public DataSet getAuditJournal(DateTime tdAuditstartdate, DateTime tdAuditenddate,int tnOperator,String tcOperatorCode,
                                      int tnVoucher,String tcVoucherFrom,String tcVoucherTo,int tnVoucherDate,int tnSortingFilter,
                                      String tcOperation)
        {
            // Journal filters are forwarded in declaration order. Several neighbours share a type
            // (the voucher range strings, the int flags), so reordering parameters without
            // updating the Audit.getAuditJournal call would compile and silently swap filters.
            DataSet lDtsetJournal = new DataSet();
            Audit mLbrAuditGeneralDtls = new Audit();
            try
            {
                //Calling getAuditJournal to fetch data
                lDtsetJournal = mLbrAuditGeneralDtls.getAuditJournal(LDCLASS, tdAuditstartdate, tdAuditenddate, tnOperator, tcOperatorCode,
                                                                     tnVoucher, tcVoucherFrom, tcVoucherTo, tnVoucherDate, tnSortingFilter, tcOperation);

                //Update error string             
                gerrordesc = LDCLASS.gcErrormessage;
                //Validate if error occurred
                if (ErrorHelper.HasError(gerrordesc)) throw new Exception(gerrordesc);
            }
            finally
            {
                //Close dbconnection if opened
                DBConnection.Kill(LDCLASS);
                mLbrAuditGeneralDtls.Dispose();
                mLbrAuditGeneralDtls = null;
            }
            return lDtsetJournal;
        }

        //Method to fetch dataset for client level cash and bank  details in report
        public DataSet getAuditCashBank(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnOperator, String tcAccountFilter,int tnIgnoreacctopname,
                                        int tnAcctorOperator,int lnVoucher,String lcVoucherFrom,String lcVoucherTo,String tcOperation)
        {
            // Arguments reach Audit.getAuditCashBank in this exact order. tnOperator and
            // tnAcctorOperator are both int, and lcVoucherFrom and lcVoucherTo are both string, so
            // a swap would not be caught by the compiler.
            DataSet lDtsetCashBankClient = new DataSet();
            Audit mLbrAuditGeneralDtls = new Audit();
            try
            {
                //Calling getAuditCashBank to fetch client details
                lDtsetCashBankClient = mLbrAuditGeneralDtls.getAuditCashBank(LDCLASS,tdAuditstartdate, tdAuditenddate, tnOperator, tcAccountFilter, tnIgnoreacctopname,
                                        tnAcctorOperator, lnVoucher, lcVoucherFrom, lcVoucherTo, tcOperation);

                //Update error string             
                gerrordesc = LDCLASS.gcErrormessage;
                //Validate if error occurred
                if (ErrorHelper.HasError(gerrordesc)) throw new Exception(gerrordesc);
            }
            finally
            {
                //Close dbconnection if opened
                DBConnection.Kill(LDCLASS);
                mLbrAuditGeneralDtls.Dispose();
                mLbrAuditGeneralDtls = null;
            }
            return lDtsetCashBankClient;
        }


        //Method to fetch datatable for user level modification details in report
        public DataTable getAuditUserModification(DateTime tdAuditstartdate, DateTime tdAuditenddate)
        {
            // Only the date range is a filter; Audit.AuditUserModification takes the library
            // instance last rather than first.
            DataTable lDtsetUserModification = new DataTable();
            Audit mLbrAuditGeneralDtls = new Audit();
            try
            {
                //Calling AuditUserModification to fetch audit details 
                lDtsetUserModification = mLbrAuditGeneralDtls.AuditUserModification(tdAuditstartdate, tdAuditenddate, LDCLASS);
                
                //Update error string             
                gerrordesc = LDCLASS.gcErrormessage;
                //Validate if error occurred
                if (ErrorHelper.HasError(gerrordesc)) throw new Exception(gerrordesc);
            }
            finally
            {
                //Close dbconnection if opened
                DBConnection.Kill(LDCLASS);
                mLbrAuditGeneralDtls.Dispose();
                mLbrAuditGeneralDtls = null;
            }
            return lDtsetUserModification;
        }


        //Method to fetch datatable for user level logon details in report
        public DataTable getAuditUserLogon(DateTime tdAuditstartdate, DateTime tdAuditenddate,String tcOperator)
        {
            // Filters logons by date range and the tcOperator string, with LDCLASS passed last.
            DataTable lDtsLogon = new DataTable();
            Audit mLbrAuditGeneralDtls = new Audit();
            try
            {
                //Calling AuditUserLogon to fetch logon details
                lDtsLogon = mLbrAuditGeneralDtls.AuditUserLogon(tdAuditstartdate, tdAuditenddate,tcOperator, LDCLASS);

                //Update error string             
                gerrordesc = LDCLASS.gcErrormessage;
                //Validate if error occurred
                if (ErrorHelper.HasError(gerrordesc)) throw new Exception(gerrordesc);
            }
            finally
            {
                //Close dbconnection if opened
                DBConnection.Kill(LDCLASS);
                mLbrAuditGeneralDtls.Dispose();
                mLbrAuditGeneralDtls = null;
            }
            return lDtsLogon;
        }

        //Method to fetch dataset for client level demat details in report
        public DataSet getAuditDemat(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnOperator, String tcAccountFilter, int tnIgnoreacctopname,
                                        int tnAcctorOperator, String tcExchangefilter, String tcBooktypefilter, String tcSettlementfilter, String tcOperation)
        {
            // Forwards ten filters including exchange, book type and settlement strings; the same
            // argument-order caution as the cash and bank method applies.
            DataSet lDtsetDemat = new DataSet();
            Audit mLbrAuditGeneralDtls = new Audit();
            try
            {
                //Calling getAuditDemat to fetch demat details 
                lDtsetDemat = mLbrAuditGeneralDtls.getAuditDemat(LDCLASS, tdAuditstartdate, tdAuditenddate, tnOperator, tcAccountFilter, tnIgnoreacctopname,
                                        tnAcctorOperator, tcExchangefilter, tcBooktypefilter, tcSettlementfilter, tcOperation);

                //Update error string             
                gerrordesc = LDCLASS.gcErrormessage;
                //Validate if error occurred
                if (ErrorHelper.HasError(gerrordesc)) throw new Exception(gerrordesc);
            }
            finally
            {
                //Close dbconnection if opened
                DBConnection.Kill(LDCLASS);
                mLbrAuditGeneralDtls.Dispose();
                mLbrAuditGeneralDtls = null;
            }
            return lDtsetDemat;
        }
        /* Accounting Business logic - End */


        /* Complaint Business logic - Start */
        //Method to fetch dataset for client level collateral details  in report
        public DataSet getAuditCollateralDtls(DateTime  tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, String tcAccountcode, 
                                             int tnIgnoreacctopname, int tnCollType)
        {
            // Adds tnCollType to the usual five filters before calling
            // Audit.getAuditCollateralDtls.
            DataSet lDtAuditCollateral = new DataSet();
            Audit mLbrAuditGeneralDtls = new Audit();
            try
            {
                //Calling getAuditCollateralDtls to fetch data
                lDtAuditCollateral = mLbrAuditGeneralDtls.getAuditCollateralDtls(LDCLASS, tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname, tnCollType);

                //Update error string             
                gerrordesc = LDCLASS.gcErrormessage;
                //Validate if error occurred
                if (ErrorHelper.HasError(gerrordesc)) throw new Exception(gerrordesc);
            }
            finally
            {
                //Close dbconnection if opened
                DBConnection.Kill(LDCLASS);
                mLbrAuditGeneralDtls.Dispose();
                mLbrAuditGeneralDtls = null;
            }
            return lDtAuditCollateral;
        }


        //Method to fetch dataset for client level FATCA details in report
        public DataSet getAuditFatcaDtls(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, String tcAccountcode,int tnIgnoreacctopname)
        {
            // The data comes from Audit.getAuditFatcaGuardianpoa, not from an Audit method named
            // after this one.
            DataSet lDtAuditFatcaDtls= new DataSet();
            Audit mLbrAuditGeneralDtls = new Audit();
            try
            {
                //Calling getAuditFatcaGuardianpoa to fetch data
                lDtAuditFatcaDtls = mLbrAuditGeneralDtls.getAuditFatcaGuardianpoa(LDCLASS, tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);

                //Update error string             
                gerrordesc = LDCLASS.gcErrormessage;
                //Validate if error occurred
                if (ErrorHelper.HasError(gerrordesc)) throw new Exception(gerrordesc);
            }
            finally
            {
                //Close dbconnection if opened
                DBConnection.Kill(LDCLASS);
                mLbrAuditGeneralDtls.Dispose();
                mLbrAuditGeneralDtls = null;
            }
            return lDtAuditFatcaDtls;
        }



        //Method to fetch datatable for client level jobbing details  in report
        public DataTable getAuditJobbingDtls(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, String tcAccountcode)
        {
            // Returns a DataTable from Audit.AuditJobbing, with dates, flag and account code first
            // and LDCLASS last.
            DataTable lDt = new DataTable();
            Audit lObj1 = new Audit();
            try
            {
                lDt = lObj1.AuditJobbing(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, LDCLASS);


                //Update error string             
                gerrordesc = LDCLASS.gcErrormessage;
                //Validate if error occurred
                if (ErrorHelper.HasError(gerrordesc)) throw new Exception(gerrordesc);
            }
            finally
            {
                //Close dbconnection if opened
                DBConnection.Kill(LDCLASS);
                // As elsewhere, the Audit is disposed after the shared connection is killed, on
                // both the success and the failure path.
                lObj1.Dispose();
                lObj1 = null;
            }
            return lDt;
        }


        //Method to fetch dataset for client level Mf deatils in report
        public DataSet getAuditMFNotional(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, String tcAccountcode, int tnIgnoreacctopname)
        {
            // Forwards the five filters to Audit.getAuditMFNotional and returns its DataSet.
            DataSet lDtAuditJob = new DataSet();
            Audit mLbrAuditGeneralDtls = new Audit();
            try
            {
                //Calling getAuditMFNotional to fetch data
                lDtAuditJob = mLbrAuditGeneralDtls.getAuditMFNotional(LDCLASS, tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);

                //Update error string             
                gerrordesc = LDCLASS.gcErrormessage;
                
                //Validate if error occurred
                if (ErrorHelper.HasError(gerrordesc)) throw new Exception(gerrordesc);
            }
            finally
            {
                //Close dbconnection if opened
                DBConnection.Kill(LDCLASS);
                mLbrAuditGeneralDtls.Dispose();
                mLbrAuditGeneralDtls = null;
            }
            return lDtAuditJob;
        }
        //Method to fetch datatable for client level Delivery deatils in report
        public DataTable getAuditDeliveryDtls(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, String tcAccountcode)
        {
            // Delivery details come from Audit.getAuditDelivery as one DataTable.
            DataTable lDt = new DataTable();
            Audit lObj1 = new Audit();
            try
            {
                lDt = lObj1.getAuditDelivery(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, LDCLASS);


                //Update error string             
                gerrordesc = LDCLASS.gcErrormessage;
                //Validate if error occurred
                if (ErrorHelper.HasError(gerrordesc)) throw new Exception(gerrordesc);
            }
            finally
            {
                //Close dbconnection if opened
                DBConnection.Kill(LDCLASS);
                lObj1.Dispose();
                lObj1 = null;
            }
            return lDt;
        }

        //Method to fetch datatable for client level Jobber device details in report
        public DataTable getAuditJobbingDevice(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, String tcAccountcode)
        {
            // Same shape as getAuditDeliveryDtls but calls Audit.getAuditJobbingDevice.
            DataTable lDt = new DataTable();
            Audit lObj1 = new Audit();
            try
            {
                lDt = lObj1.getAuditJobbingDevice(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, LDCLASS);


                //Update error string             
                gerrordesc = LDCLASS.gcErrormessage;
                //Validate if error occurred
                if (ErrorHelper.HasError(gerrordesc)) throw new Exception(gerrordesc);
            }
            finally
            {
                //Close dbconnection if opened
                DBConnection.Kill(LDCLASS);
                lObj1.Dispose();
                lObj1 = null;
            }
            return lDt;
        }

        //Method to fetch datatable for client level delivery broker device details in report
        public DataTable getAuditDelBrokDevice(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, String tcAccountcode)
        {
            // Calls Audit.getAuditDelBrokDevice with four filters and LDCLASS last.
            DataTable lDtAuditJob = new DataTable();
            Audit lObj1 = new Audit();
            try
            {
                lDtAuditJob = lObj1.getAuditDelBrokDevice(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, LDCLASS);


                //Update error string             
                gerrordesc = LDCLASS.gcErrormessage;
                //Validate if error occurred
                if (ErrorHelper.HasError(gerrordesc)) throw new Exception(gerrordesc);
            }
            finally
            {
                //Close dbconnection if opened
                DBConnection.Kill(LDCLASS);
                lObj1.Dispose();
                lObj1 = null;
            }
            return lDtAuditJob;
        }

        //Method to fetch datatable for client level Trader broker device details in report
        public DataTable getAuditTerminalBrok(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, String tcAccountcode)
        {
            // Calls Audit.getAuditTerminalBrok; only the date range, flag and account code are
            // filters.
            DataTable lDt = new DataTable();
            Audit lObj1 = new Audit();
            try
            {
                lDt = lObj1.getAuditTerminalBrok(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, LDCLASS);


                //Update error string             
                gerrordesc = LDCLASS.gcErrormessage;
                //Validate if error occurred
                if (ErrorHelper.HasError(gerrordesc)) throw new Exception(gerrordesc);
            }
            finally
            {
                //Close dbconnection if opened
                DBConnection.Kill(LDCLASS);
                lObj1.Dispose();
                lObj1 = null;
            }
            return lDt;
        }

        //Method to fetch dataset for client level account state details in report
        public DataSet getAuditStateDtls(DateTime tdAuditstartdate, DateTime tdAuditenddate, String tcAccountcode)
        {
            // Filters only by date range and account code; the result is a DataSet from
            // Audit.getAuditStateDetails.
            DataSet lDtAuditStateDetls = new DataSet();
            Audit mLbrAuditGeneralDtls = new Audit();
            try
            {
                //Calling getAuditStateDetails to fetch data
                lDtAuditStateDetls = mLbrAuditGeneralDtls.getAuditStateDetails(tdAuditstartdate, tdAuditenddate, tcAccountcode, LDCLASS);

                //Update error string             
                gerrordesc = LDCLASS.gcErrormessage;
                //Validate if error occurred
                if (ErrorHelper.HasError(gerrordesc)) throw new Exception(gerrordesc);
            }
            finally
            {
                //Close dbconnection if opened
                DBConnection.Kill(LDCLASS);
                mLbrAuditGeneralDtls.Dispose();
                mLbrAuditGeneralDtls = null;
            }
            return lDtAuditStateDetls;
        }


        //Method to fetch datatable for client level account ben master details in report
        public DataTable getAuditBenMaster(DateTime tdAuditstartdate, DateTime tdAuditenddate, String tcAccountcode)
        {
            // Returns the DataTable from Audit.getAuditBenMaster for the date range and account
            // code.
            DataTable lDtsBenMaster = new DataTable();
            Audit mLbrAuditGeneralDtls = new Audit();
            try
            {
                //Calling getAuditBenMaster to fetch data
                lDtsBenMaster = mLbrAuditGeneralDtls.getAuditBenMaster(tdAuditstartdate, tdAuditenddate, tcAccountcode, LDCLASS);

                //Update error string             
                gerrordesc = LDCLASS.gcErrormessage;
                //Validate if error occurred
                if (ErrorHelper.HasError(gerrordesc)) throw new Exception(gerrordesc);
            }
            finally
            {
                //Close dbconnection if opened
                DBConnection.Kill(LDCLASS);
                mLbrAuditGeneralDtls.Dispose();
                mLbrAuditGeneralDtls = null;
            }
            return lDtsBenMaster;
        }

        //Method to fetch datatable for client level Lock table details in report
        public DataTable getAuditLockTable(DateTime tdAuditstartdate, DateTime tdAuditenddate, String tcAccountcode)
        {
            // Filtered only by date range and account code. Its error check uses the out overload
            // of HasError, so the thrown text is what ErrorHelper writes back into gerrordesc.
            DataTable lDtsMain = new DataTable();
            Audit lObj1 = new Audit();
            try
            {
                lDtsMain = lObj1.getAuditLockTable(tdAuditstartdate, tdAuditenddate, tcAccountcode, LDCLASS);


                //Update error string             
                gerrordesc = LDCLASS.gcErrormessage;
                //Validate if error occurred
                if (ErrorHelper.HasError(gerrordesc,out gerrordesc)) throw new Exception(gerrordesc);
            }
            finally
            {
                //Close dbconnection if opened
                DBConnection.Kill(LDCLASS);
                lObj1.Dispose();
                lObj1 = null;
            }
            return lDtsMain;
        }

        //Method to fetch datatable for client level Opening balance details in report
        public DataTable getAuditOpeningBal(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, String tcAccountcode, int tnIgnoreacctopname)
        {
            // Opening balance rows come from Audit.getAuditOpeningBal, with LDCLASS passed first.
            DataTable lDtAuditOpen = new DataTable();
            Audit mLbrAuditGeneralDtls = new Audit();
            try
            {
                //Calling getAuditOpeningBal to fetch data
                lDtAuditOpen = mLbrAuditGeneralDtls.getAuditOpeningBal(LDCLASS, tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);

                //Update error string             
                gerrordesc = LDCLASS.gcErrormessage;
                //Validate if error occurred
                if (ErrorHelper.HasError(gerrordesc)) throw new Exception(gerrordesc);
            }
            finally
            {
                //Close dbconnection if opened
                DBConnection.Kill(LDCLASS);
                mLbrAuditGeneralDtls.Dispose();
                mLbrAuditGeneralDtls = null;
            }
            return lDtAuditOpen;
        }

        //Method to fetch datatable for client level Hawala details in report
        public DataTable getAuditHavala(DateTime tdAuditstartdate, DateTime tdAuditenddate, String tcAccountcode)
        {
            // Calls Audit.getAuditHavala with the date range and account code only.
            DataTable lDtAuditOpen = new DataTable();
            Audit lObj1 = new Audit();
            try
            {
                //Calling getAuditHavala to fetch data
                lDtAuditOpen = lObj1.getAuditHavala(tdAuditstartdate, tdAuditenddate, tcAccountcode, LDCLASS);

                //Update error string             
                gerrordesc = LDCLASS.gcErrormessage;
                //Validate if error occurred
                if (ErrorHelper.HasError(gerrordesc)) throw new Exception(gerrordesc);
            }
            finally
            {
                //Close dbconnection if opened
                DBConnection.Kill(LDCLASS);
                lObj1.Dispose();
                lObj1 = null;
            }
            return lDtAuditOpen;
        }

        //Method to fetch datatable for client level Bill Summary in report
        public DataTable getAuditBillSum(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, String tcAccountcode, int tnIgnoreacctopname)
        {
            // Forwards the five filters to Audit.getAuditBillSum and returns its DataTable.
            DataTable lDtAuditOpen = new DataTable();
            Audit mLbrAuditGeneralDtls = new Audit();
            try
            {
                //Calling getAuditBillSum to fetch data
                lDtAuditOpen = mLbrAuditGeneralDtls.getAuditBillSum(LDCLASS, tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);

                //Update error string             
                gerrordesc = LDCLASS.gcErrormessage;
                //Validate if error occurred
                if (ErrorHelper.HasError(gerrordesc)) throw new Exception(gerrordesc);
            }
            finally
            {
                //Close dbconnection if opened
                DBConnection.Kill(LDCLASS);
                mLbrAuditGeneralDtls.Dispose();
                mLbrAuditGeneralDtls = null;
            }
            return lDtAuditOpen;
        }

        //Method to fetch datatable for client level no delivery details in report
        public DataTable getAuditNoDelivery(DateTime tdAuditstartdate, DateTime tdAuditenddate, String tcAccountcode)
        {
            // Calls Audit.getAuditNoDelivery with the date range and account code only.
            DataTable lDtAuditOpen = new DataTable();
            Audit lObj1 = new Audit();
            try
            {
                //Calling getAuditNoDelivery to fetch data
                lDtAuditOpen = lObj1.getAuditNoDelivery(tdAuditstartdate, tdAuditenddate, tcAccountcode, LDCLASS);

                //Update error string             
                gerrordesc = LDCLASS.gcErrormessage;
                //Validate if error occurred
                if (ErrorHelper.HasError(gerrordesc)) throw new Exception(gerrordesc);
            }
            finally
            {
                //Close dbconnection if opened
                DBConnection.Kill(LDCLASS);
                lObj1.Dispose();
                lObj1 = null;
            }
            return lDtAuditOpen;
        }

        //Method to fetch datatable for ISIN report
        public DataTable getAuditISINReport(DateTime tdAuditstartdate, DateTime tdAuditenddate, String tcAccountcode)
        {
            // Builds one Oracle statement that unions five row groups of ISIN quantity data, each
            // tagged by CATEGORY, for the firm in LDCLASS.gcFirmnumber and the audit date range.
            // It returns the rows through LDCLASS.Ld_Datatable. Values are concatenated into the
            // SQL text rather than bound as parameters, so quoting of tcAccountcode is handled in
            // code below.
            DataTable lDtAuditIsinReport = new DataTable();
            String lcQry = string.Empty;
            DbCommand lcCmd = null;
            // Accumulates the statement piece by piece; the pieces rely on their own leading and
            // trailing spaces, so dropping one can run two keywords together.
            StringBuilder lcQryStr = new StringBuilder();

            // Extra account filter used only by the first SELECT of the union; it stays a single
            // space when no account code is given.
            String lcSubQry = string.Empty;

            try
            {
                // tcAccountcode must not be null because Trim is called on it; a blank or
                // whitespace-only value skips the account filter.
                if (tcAccountcode.Trim() != string.Empty)
                {
                    // Doubling single quotes keeps any quote inside an account code within the SQL
                    // string literal; this escaped value is also what later goes to
                    // LDC_AUDITACCINTEGRATEDSHORTAGEUNIFY and LDC_AUDITISINREPORT.
                    tcAccountcode = tcAccountcode.Replace("'", "''");
                    // Each comma-separated code becomes its own TRIM item. For example, A01,B02
                    // yields AND ACCOUNT_CODE IN ( TRIM('A01') , TRIM('B02')), so spaces around
                    // each code are removed by Oracle rather than here.
                    lcSubQry = lcSubQry + " AND ACCOUNT_CODE IN ( TRIM('" + tcAccountcode.Replace(",", "') , TRIM('") + "'))";
                }
                else
                {
                    // A single space keeps the concatenation below well formed when no account
                    // filter applies.
                    lcSubQry = " ";
                }


                // The WITH clause defines ISINNOTIONAL from LDC_AUDITACCINTEGRATEDSHORTAGEUNIFY.
                // It is called with the firm number, both dates inserted as eight-digit yyyyMMdd
                // text, a 0, the account string and a 1.
                lcQryStr.Append("WITH ISINNOTIONAL AS (SELECT TUAA.FIRMID, TUAA.ISIN, TUAA.COMPANYNAME, TUAA.OPENINGBALANCE_NORinSHARES, TUAA.DEMATCLIENT_NORinSHARES,TUAA.DEMATBROKER_NORinSHARES, TUAA.DEMATCM_NORinSHARES, TUAA.NOTIONAL_NORinSHARES, TUAA.PENDING_SALCM_NORinSHARES, TUAA.TRC_NSDL_NORinSHARES, TUAA.TRC_CDSL_NORinSHARES, TUAA.LOCK_IN_SECURITIES_NORinSHARES, TUAA.BROKER_SECURITIES_NORinSHARES, TUAA.NSDL_CDSL_BROKER_NORinSHARES,TUAA.SALE_OBLIGATION_NORinSHARES, TUAA.COLLATERAL_NORinSHARES, TUAA.AVAILABLE_SHARES_NORinSHARES, TUAA.FROM_DATE, TUAA.TO_DATE FROM TABLE (LDC_AUDITACCINTEGRATEDSHORTAGEUNIFY(" + LDCLASS.gcFirmnumber + ", TO_CHAR(DATE'" + tdAuditstartdate.ToString("yyyyMMdd") + "','YYYYMMDD'), TO_CHAR(DATE'" + tdAuditenddate.ToString("yyyyMMdd") + "','YYYYMMDD'), 0, ");
                // The whole, possibly comma-separated, account string goes in as one quoted
                // literal, blank when the caller passed a blank code.
                lcQryStr.Append("'" + tcAccountcode + "'");
                lcQryStr.Append(", 1))TUAA) ");
                // The outer SELECT fixes the eleven output columns, in this order, that every
                // branch of the union must supply: END_DATE, END_DATE_MONTH, START_DATE,
                // START_DATE_MONTH, ISIN, COMPANYNAME, NORINSHARES, SIGN, CATEGORY, CLIENT_COUNT
                // and ATMFLAG.
                lcQryStr.Append("SELECT END_DATE, END_DATE_MONTH, START_DATE, START_DATE_MONTH, ISIN, COMPANYNAME, NORINSHARES, SIGN, CATEGORY, CLIENT_COUNT,ATMFLAG FROM ( ");
                // Category 1. END_DATE and START_DATE are the transaction and settlement dates as
                // DD-MM-YYYY text, or a space when null. END_DATE_MONTH is the last day of the
                // month before the transaction date, so a mid-month transaction gives the previous
                // month's last day. START_DATE_MONTH is the last day of the settlement date's own
                // month. ISIN keeps only its last eight characters, and SIGN is P when the summed
                // quantity is positive, otherwise N.
                lcQryStr.Append("SELECT NVL(TO_CHAR(HTQU.TRANSACTION_DATE,'DD-MM-YYYY'),' ') END_DATE, TO_CHAR(LAST_DAY(ADD_MONTHS(TRUNC(HTQU.TRANSACTION_DATE,'MM'),-1)),'DD-MM-YYYY')  END_DATE_MONTH, NVL(TO_CHAR(HTQU.SETTLEMENT_DATE  ,'DD-MM-YYYY'),' ') START_DATE, TO_CHAR(LAST_DAY(TRUNC(HTQU.SETTLEMENT_DATE,'MM')) ,'DD-MM-YYYY') START_DATE_MONTH,  NVL(SUBSTR(HTQU.ISIN, -8),' ') ISIN, NVL(COMPANYNAME,' ') COMPANYNAME,  SUM(NVL(SFORM_NORinSHARES,0)) NORINSHARES,  CASE WHEN  SUM(SFORM_NORinSHARES) > 0  THEN 'P'  ELSE 'N' END SIGN, 1 CATEGORY, 0 CLIENT_COUNT,0 ATMFLAG ");
                // Rows need a non-blank account code, a non-zero SFORM quantity, a listed
                // construct method, a record type other than CCRECORD, and default BHAVCOPY and
                // OBJFLG values. The (+) makes dp_companyisin an outer join, so ISINs without a
                // company row survive with a blank name, and the optional account filter is
                // appended here.
                lcQryStr.Append("FROM " + LDCLASS.gcRelease2006Schema + ".HOLDING_TRX_QUEUE HTQU, dp_companyisin DPCISIN WHERE NVL(SFORM_NORinSHARES,0) != 0  AND NVL(HTQU.ACCOUNT_CODE,' ') != ' ' AND CONSTRUCT_METHOD IN  ('DAY END','NEW CONSTRUCT','DATE END','SETT NO END','DPM TRANS','POSITION','MARKING')   AND RECORD_TYPE != 'CCRECORD'   AND NVL(BHAVCOPY,'0')='0'   AND NVL(OBJFLG,'N')='N' AND HTQU.ISIN=DPCISIN.ISIN(+) " + lcSubQry.ToString() + " AND ");
                lcQryStr.Append("(");
                // A row qualifies in four cases: ICHTS differs from NORinSHARES with ORG non-zero
                // and CM and CL zero; ORG, CM and CL are all zero; CM is non-zero and CL zero with
                // ICHTS differing; or CM is zero and CL non-zero with ICHTS differing.
                lcQryStr.Append("(ICHTS_NORinSHARES != NORinSHARES AND ORG_NORinSHARES != 0 AND CM_NORinSHARES = 0 AND CL_NORinSHARES = 0)  OR (ORG_NORinSHARES = 0 AND CM_NORinSHARES = 0 AND CL_NORinSHARES = 0) OR (CM_NORinSHARES != 0 AND CL_NORinSHARES = 0 AND ICHTS_NORinSHARES != NORinSHARES) OR (CM_NORinSHARES = 0 AND CL_NORinSHARES != 0 AND ICHTS_NORinSHARES != NORinSHARES) ");
                lcQryStr.Append(")");
                // The same date pair bounds TRANSACTION_DATE; grouping by transaction date,
                // settlement date, eight-character ISIN and company name makes NORINSHARES a sum
                // per ISIN per date pair.
                lcQryStr.Append("AND HTQU.TRANSACTION_DATE BETWEEN TO_CHAR(DATE'" + tdAuditstartdate.ToString("yyyyMMdd") + "','YYYYMMDD') AND TO_CHAR(DATE'" + tdAuditenddate.ToString("yyyyMMdd") + "','YYYYMMDD') GROUP BY HTQU.TRANSACTION_DATE, HTQU.SETTLEMENT_DATE, SUBSTR(HTQU.ISIN, -8), NVL(COMPANYNAME,' ') ");
                lcQryStr.Append("UNION ");
                // Category 2 mirrors category 1 for rows with no account code; it is restricted by
                // FIRM_NUMBER and does not use the optional account filter.
                lcQryStr.Append("SELECT NVL(TO_CHAR(HTQU.TRANSACTION_DATE  ,'DD-MM-YYYY'),' ') END_DATE, TO_CHAR(LAST_DAY(ADD_MONTHS(TRUNC(HTQU.TRANSACTION_DATE,'MM'),-1)),'DD-MM-YYYY') END_DATE_MONTH, NVL(TO_CHAR(HTQU.SETTLEMENT_DATE  ,'DD-MM-YYYY'),' ') START_DATE, TO_CHAR(LAST_DAY(TRUNC(HTQU.SETTLEMENT_DATE ,'MM')),'DD-MM-YYYY') START_DATE_MONTH, NVL(SUBSTR(HTQU.ISIN, -8),' ') ISIN, NVL(COMPANYNAME,' ') COMPANYNAME,  SUM(NVL(SFORM_NORinSHARES,0)) NORINSHARES,  CASE WHEN  SUM(SFORM_NORinSHARES) > 0  THEN 'P'  ELSE 'N' END SIGN,  2 CATEGORY,  0 CLIENT_COUNT,0 ATMFLAG ");
                lcQryStr.Append("FROM " + LDCLASS.gcRelease2006Schema + ".HOLDING_TRX_QUEUE HTQU, dp_companyisin DPCISIN ");
                lcQryStr.Append("WHERE NVL(SFORM_NORinSHARES,0) != 0  AND HTQU.ACCOUNT_CODE IS NULL AND HTQU.FIRM_NUMBER = " + LDCLASS.gcFirmnumber + " AND CONSTRUCT_METHOD IN ('DAY END','NEW CONSTRUCT','DATE END','SETT NO END','DPM TRANS','POSITION','MARKING') AND RECORD_TYPE != 'CCRECORD' AND NVL(BHAVCOPY,'0')='0'   AND NVL(OBJFLG,'N')='N'  AND HTQU.ISIN=DPCISIN.ISIN(+) ");
                lcQryStr.Append("AND HTQU.TRANSACTION_DATE BETWEEN TO_CHAR(DATE'" + tdAuditstartdate.ToString("yyyyMMdd") + "','YYYYMMDD') AND TO_CHAR(DATE'" + tdAuditenddate.ToString("yyyyMMdd") + "','YYYYMMDD')  GROUP BY HTQU.TRANSACTION_DATE, HTQU.SETTLEMENT_DATE, SUBSTR(HTQU.ISIN, -8), NVL(COMPANYNAME,' ') ");
                lcQryStr.Append("UNION ");
                // Category 3 reads LDC_AUDITISINREPORT at the end date only. Its quantity is
                // delivered quantity minus brokerage quantity, and ATMFLAG comes from the
                // function's rows instead of a constant.
                lcQryStr.Append("SELECT NVL(TO_CHAR(TRANDATE  ,'DD-MM-YYYY'),' ') END_DATE, TO_CHAR(LAST_DAY(ADD_MONTHS(TRUNC(TRANDATE,'MM'),-1)) ,'DD-MM-YYYY') END_DATE_MONTH, NVL(TO_CHAR(SETTDATE  ,'DD-MM-YYYY'),' ') START_DATE, TO_CHAR(LAST_DAY(TRUNC(SETTDATE,'MM')),'DD-MM-YYYY') START_DATE_MONTH, SUBSTR(ISIN, -8) ISIN,   NVL(COMPANYNAME,' ') COMPANYNAME,   SUM(NVL(DELNORIQTY,0))-SUM(NVL(BROKERAGE_QTYinSHARES,0)) NORINSHARES,   CASE WHEN  SUM(DELNORIQTY) > 0  THEN  'P'  ELSE  'N' END SIGN, 3 CATEGORY  ,   0 CLIENT_COUNT, ");
                lcQryStr.Append("ATMFLAG FROM TABLE(CAST(LDC_AUDITISINREPORT(" + LDCLASS.gcFirmnumber + ", TO_CHAR(DATE'" + tdAuditenddate.ToString("yyyyMMdd") + "','YYYYMMDD'), ");
                lcQryStr.Append("'" + tcAccountcode + "'") ;
                // Only book types starting with C, compared in upper case, and board-lot rows
                // flagged Y are kept; a null BOOKTYPE becomes a space and fails the LIKE.
                lcQryStr.Append(")  AS WFA_RECTYPE_TABLE))  DHT    WHERE NVL(UPPER(BOOKTYPE),' ') LIKE 'C%'  AND  NVL(UPPER(BOARDLOT),'N') = 'Y'  GROUP BY TRANDATE, SETTDATE, SUBSTR(ISIN, -8),NVL(COMPANYNAME,' '), ATMFLAG  ");
                lcQryStr.Append(" UNION ");
                // This branch takes CATEGORY from the inner rows, counts them in CLIENT_COUNT and
                // sets ATMFLAG to a constant 0.
                lcQryStr.Append("SELECT NVL(TO_CHAR(HTQU.TRANSACTION_DATE  ,'DD-MM-YYYY'),' ') END_DATE, TO_CHAR(LAST_DAY(ADD_MONTHS(TRUNC(HTQU.TRANSACTION_DATE,'MM'),-1)),'DD-MM-YYYY')  END_DATE_MONTH, NVL(TO_CHAR(HTQU.SETTLEMENT_DATE  ,'DD-MM-YYYY'),' ') START_DATE, TO_CHAR(LAST_DAY(TRUNC(HTQU.SETTLEMENT_DATE,'MM')),'DD-MM-YYYY') START_DATE_MONTH, SUBSTR(ISIN, -8) ISIN, NVL(COMPANYNAME,' ')  COMPANYNAME, SUM(NVL(SFORM_NORinSHARES,0)) NORINSHARES,  CASE WHEN  SUM(SFORM_NORinSHARES) > 0  THEN  'P'  ELSE  'N' END SIGN,  CATEGORY CATEGORY,  COUNT(1) CLIENT_COUNT,0 ATMFLAG ");
                lcQryStr.Append("FROM ( ");
                // First half of the inner set: LDC_AUDITISINREPORT at the end date, with
                // SETTLEMENT_DATE converted from YYYYMMDD text, ATMFLAG defaulted to 0 and
                // BOARDLOT to N.
                lcQryStr.Append("SELECT D.FIRM_NUMBER, TRANSACTION_DATE, TO_DATE(SETTLEMENT_DATE,'YYYYMMDD') SETTLEMENT_DATE, TRANSACTION_TYPE,  ACCOUNT_CODE,  ISIN,  POSITION,  NORINSHARES,  SFORM_BEGIN_NORinSHARES,  BENEFICIARY_ACCOUNT_ID,   USER_FIELD,  CDSL_YYBAL_NORinSHARES,  TOTAL_BAL_NORinSHARES,  EXCHANGE ,   DPCLIENTID  , DPID,  CORRECTION_FLAG,  CM_NORinSHARES,   CL_NORinSHARES,  COMPANYNAME,  CATEGORY,  DR_CR ,  RECORD_TYPE,  PAYMENTTYPE,  BOOKTYPE,  SFORM_NORinSHARES, ");
                lcQryStr.Append("INS_BEGIN_NORinSHARES,  STATEMENT_DATED, BEGIN_BAL_NORinSHARES,   TAKEON_NORinSHARES  , BEGIN_DT_NORinSHARES,  COMMITTED_NORinSHARES,  ORG_NORinSHARES,  ICHTS_NORinSHARES, BHAVCOPY,  OBJFLG,NVL(ATMFLAG,0) ATMFLAG,  NVL(BOARDLOT,'N') BOARDLOT,BROKER_QTYinSHARES ");
                lcQryStr.Append("FROM TABLE(CAST(LDC_AUDITISINREPORT( ");
                lcQryStr.Append(LDCLASS.gcFirmnumber + ", TO_CHAR(DATE'" + tdAuditenddate.ToString("yyyyMMdd") + "','YYYYMMDD'), ");
                lcQryStr.Append("'" + tcAccountcode + "' ") ; 
                // ORG_CODES is joined five times under different aliases; characters five and six
                // of the ISIN must equal DPCARGORIGIN from any of them.
                lcQryStr.Append(") AS WFA_RECTYPE_TABLE)) D,(SELECT DPCARGORIGIN FROM ORG_CODES)  DHT ,(SELECT DPCARGORIGIN FROM ORG_CODES)  DHT1,(SELECT DPCARGORIGIN FROM ORG_CODES)  DHT2,(SELECT DPCARGORIGIN FROM ORG_CODES)  DHT3,(SELECT DPCARGORIGIN FROM ORG_CODES)  DHT4   ");
                lcQryStr.Append("WHERE NORINSHARES > 0   AND TO_CHAR(SUBSTR(ISIN,5,2)) IN (TO_CHAR(DHT.DPCARGORIGIN), TO_CHAR(DHT1.DPCARGORIGIN), TO_CHAR(DHT2.DPCARGORIGIN), TO_CHAR(DHT3.DPCARGORIGIN), TO_CHAR(DHT4.DPCARGORIGIN)) ");
                // Same four quantity cases as category 1, except the first case compares
                // SFORM_BEGIN rather than ICHTS with NORinSHARES.
                lcQryStr.Append("AND ((SFORM_BEGIN_NORinSHARES != NORinSHARES AND ORG_NORinSHARES != 0 AND CM_NORinSHARES = 0 AND CL_NORinSHARES = 0)   OR (ORG_NORinSHARES = 0 AND CM_NORinSHARES = 0 AND CL_NORinSHARES = 0) ");
                lcQryStr.Append("OR (CM_NORinSHARES != 0 AND CL_NORinSHARES = 0 AND ICHTS_NORinSHARES != NORinSHARES) OR (CM_NORinSHARES = 0 AND CL_NORinSHARES != 0 AND ICHTS_NORinSHARES != NORinSHARES))  ");
                lcQryStr.Append("AND ACCOUNT_CODE IS NULL AND CONSTRUCT_METHOD IN ('DAY END','NEW CONSTRUCT','DATE END','SETT NO END','DPM TRANS','POSITION','MARKING')  ");
                // Here OBJFLG may be anything but Y, and a null counts as N, whereas categories 1
                // and 2 require it to equal N.
                lcQryStr.Append("AND RECORD_TYPE != 'CCRECORD'   AND NVL(BHAVCOPY,'0')='0'   AND NVL(OBJFLG,'N')!='Y' ");
                // UNION ALL keeps duplicate rows coming from the two date calls, so COUNT(1)
                // counts each of them.
                lcQryStr.Append("AND FIRM_NUMBER = " + LDCLASS.gcFirmnumber + " UNION ALL ");
                lcQryStr.Append("SELECT D.FIRM_NUMBER, TRANSACTION_DATE, TO_DATE(SETTLEMENT_DATE,'YYYYMMDD') SETTLEMENT_DATE, TRANSACTION_TYPE,  ACCOUNT_CODE,  ISIN,  POSITION,  NORINSHARES,  SFORM_BEGIN_NORinSHARES,  BENEFICIARY_ACCOUNT_ID,   USER_FIELD,  CDSL_YYBAL_NORinSHARES, ");
                lcQryStr.Append("TOTAL_BAL_NORinSHARES,  EXCHANGE ,   DPCLIENTID  , DPID,  CORRECTION_FLAG,  CM_NORinSHARES,   CL_NORinSHARES,  COMPANYNAME,  CATEGORY,  DR_CR ,  RECORD_TYPE,  PAYMENTTYPE,  BOOKTYPE,  SFORM_NORinSHARES,  INS_BEGIN_NORinSHARES,  STATEMENT_DATED, ");
                lcQryStr.Append("BEGIN_BAL_NORinSHARES,   TAKEON_NORinSHARES  , BEGIN_DT_NORinSHARES,  COMMITTED_NORinSHARES,  ORG_NORinSHARES,  ICHTS_NORinSHARES, BHAVCOPY,  OBJFLG,NVL(ATMFLAG,0) ATMFLAG ,  NVL(BOARDLOT,'N') BOARDLOT,BROKER_QTYinSHARES ");
                // The second half repeats the first but calls LDC_AUDITISINREPORT at the start
                // date.
                lcQryStr.Append("FROM TABLE(CAST(LDC_AUDITISINREPORT(" + LDCLASS.gcFirmnumber + ", TO_CHAR(DATE'" + tdAuditstartdate.ToString("yyyyMMdd") + "','YYYYMMDD'), ");
                lcQryStr.Append("'" + tcAccountcode + "' ") ; 
                lcQryStr.Append(") AS WFA_RECTYPE_TABLE)) D,(SELECT DPCARGORIGIN FROM ORG_CODES)  DHT ,(SELECT DPCARGORIGIN FROM ORG_CODES)  DHT1,(SELECT DPCARGORIGIN FROM ORG_CODES)  DHT2,(SELECT DPCARGORIGIN FROM ORG_CODES)  DHT3,(SELECT DPCARGORIGIN FROM ORG_CODES)  DHT4  ");
                lcQryStr.Append("WHERE NORINSHARES > 0 AND TO_CHAR(SUBSTR(ISIN,5,2)) IN (TO_CHAR(DHT.DPCARGORIGIN), TO_CHAR(DHT1.DPCARGORIGIN), TO_CHAR(DHT2.DPCARGORIGIN), TO_CHAR(DHT3.DPCARGORIGIN), TO_CHAR(DHT4.DPCARGORIGIN)) ");
                lcQryStr.Append("AND ((SFORM_BEGIN_NORinSHARES != NORinSHARES AND ORG_NORinSHARES != 0 AND CM_NORinSHARES = 0 AND CL_NORinSHARES = 0)   OR (ORG_NORinSHARES = 0 AND CM_NORinSHARES = 0 AND CL_NORinSHARES = 0) ");
                lcQryStr.Append("OR (CM_NORinSHARES != 0 AND CL_NORinSHARES = 0 AND ICHTS_NORinSHARES != NORinSHARES) OR (CM_NORinSHARES = 0 AND CL_NORinSHARES != 0 AND ICHTS_NORinSHARES != NORinSHARES))  ");
                lcQryStr.Append("AND ACCOUNT_CODE IS NULL AND CONSTRUCT_METHOD IN ('DAY END','NEW CONSTRUCT','DATE END','SETT NO END','DPM TRANS','POSITION','MARKING')");
                lcQryStr.Append("AND RECORD_TYPE != 'CCRECORD'   AND NVL(BHAVCOPY,'0')='0'   AND NVL(OBJFLG,'N')!='Y' ");
                // Closes the inner set and groups it by transaction date, the month-end values,
                // settlement date, ISIN suffix, company name, CATEGORY and ATMFLAG.
                lcQryStr.Append("AND FIRM_NUMBER = " + LDCLASS.gcFirmnumber + ") HTQU GROUP BY TRANSACTION_DATE, TO_CHAR(LAST_DAY(ADD_MONTHS(TRUNC(TRANSACTION_DATE,'MM'),-1)),'DD-MM-YYYY'), TO_DATE(SETTLEMENT_DATE,'YYYYMMDD'), TO_CHAR(LAST_DAY(TRUNC(SETTLEMENT_DATE,'MM')),'DD-MM-YYYY'), SUBSTR(ISIN, -8), NVL(COMPANYNAME,' '), CATEGORY, ATMFLAG ");
                lcQryStr.Append("UNION ");
                // Category 4 counts distinct account codes per ISIN and date pair. ATMFLAG is 0
                // when the account's count from LDC_ADD_MODIFY_TBSS is above zero and 1 otherwise,
                // and the inner join drops accounts absent from that function.
                lcQryStr.Append("SELECT NVL(TO_CHAR(HTQU.TRANSACTION_DATE  ,'DD-MM-YYYY'),' ') END_DATE,TO_CHAR(LAST_DAY(ADD_MONTHS(TRUNC(HTQU.TRANSACTION_DATE,'MM'),-1)),'DD-MM-YYYY') END_DATE_MONTH, NVL(TO_CHAR(HTQU.SETTLEMENT_DATE  ,'DD-MM-YYYY'),' ') START_DATE,  TO_CHAR(LAST_DAY(TRUNC(HTQU.SETTLEMENT_DATE,'MM')),'DD-MM-YYYY') START_DATE_MONTH,  NVL(SUBSTR(HTQU.ISIN, -8),' ') ISIN,  NVL(COMPANYNAME,' ') COMPANYNAME, SUM(NVL(SFORM_NORinSHARES,0)) NORINSHARES, CASE WHEN  SUM(SFORM_NORinSHARES) > 0  THEN 'P'  ELSE 'N' END SIGN,  4 CATEGORY,   COUNT(DISTINCT HTQU.ACCOUNT_CODE) CLIENT_COUNT,   CASE WHEN A.CLIENT_COUNT > 0 THEN 0 ELSE 1 END ATMFLAG  ");
                lcQryStr.Append("FROM " + LDCLASS.gcRelease2006Schema + ".HOLDING_TRX_QUEUE HTQU, ");
                lcQryStr.Append(LDCLASS.gcRelease2006Schema + ".ACCOUNT_MASTER B INNER JOIN (SELECT ACCCODE, NVL(COUNT(1),0) CLIENT_COUNT FROM TABLE (LDC_ADD_MODIFY_TBSS( " + LDCLASS.gcFirmnumber + ")) GROUP BY ACCCODE) A ON (B.ACCOUNT_CODE=A.ACCCODE),  dp_companyisin DPCISIN ");
                // Accounts must also match ACCOUNT_MASTER and carry CTM_CODE 0064.
                lcQryStr.Append("WHERE NVL(SFORM_NORinSHARES,0) != 0  AND NVL(HTQU.ACCOUNT_CODE,' ') != ' ' AND HTQU.ACCOUNT_CODE = B.ACCOUNT_CODE AND CTM_CODE IN ('0064')   AND CONSTRUCT_METHOD IN  ('DAY END','NEW CONSTRUCT','DATE END','SETT NO END','DPM TRANS','POSITION','MARKING') ");
                lcQryStr.Append("AND RECORD_TYPE != 'CCRECORD' AND NVL(BHAVCOPY,'0')='0'   AND NVL(OBJFLG,'N')='N'  AND HTQU.ISIN=DPCISIN.ISIN(+)  AND HTQU.TRANSACTION_DATE BETWEEN TO_CHAR(DATE'" + tdAuditstartdate.ToString("yyyyMMdd") + "','YYYYMMDD') AND TO_CHAR(DATE'" + tdAuditenddate.ToString("yyyyMMdd") + "','YYYYMMDD')  GROUP BY HTQU.TRANSACTION_DATE, HTQU.SETTLEMENT_DATE, SUBSTR(HTQU.ISIN, -8), NVL(COMPANYNAME,' '), CASE WHEN A.CLIENT_COUNT > 0 THEN 0 ELSE 1 END ");
                lcQryStr.Append("UNION ");
                // Category 5 counts distinct accounts whose DP id and beneficiary account code
                // match a row in SYNTRAX_MAIL_BODY_DATA; nulls from ACCOUNT_MASTER are turned into
                // 0 before matching.
                lcQryStr.Append("SELECT NVL(TO_CHAR(HTQU.TRANSACTION_DATE,'DD-MM-YYYY'),' ') END_DATE, TO_CHAR(LAST_DAY(ADD_MONTHS(TRUNC(HTQU.TRANSACTION_DATE,'MM'),-1)),'DD-MM-YYYY') END_DATE_MONTH, NVL(TO_CHAR(HTQU.SETTLEMENT_DATE  ,'DD-MM-YYYY'),' ') START_DATE,  TO_CHAR(LAST_DAY(TRUNC(HTQU.SETTLEMENT_DATE,'MM')),'DD-MM-YYYY') START_DATE_MONTH, NVL(SUBSTR(HTQU.ISIN, -8),' ') ISIN, NVL(COMPANYNAME,' ') COMPANYNAME,  SUM(NVL(SFORM_NORinSHARES,0)) NORINSHARES, CASE WHEN  SUM(SFORM_NORinSHARES) > 0  THEN  'P'  ELSE  'N' END SIGN,  5 CATEGORY, ");
                lcQryStr.Append("COUNT(DISTINCT HTQU.ACCOUNT_CODE) CLIENT_COUNT,   0 ATMFLAG  FROM " + LDCLASS.gcRelease2006Schema + ".HOLDING_TRX_QUEUE HTQU, ");
                lcQryStr.Append(LDCLASS.gcRelease2006Schema + ".ACCOUNT_MASTER A, (SELECT DP_ID,TO_NUMBER(ACCOUNT_ID) BO_ID FROM SYNTRAX_MAIL_BODY_DATA) B,  ");
                lcQryStr.Append("dp_companyisin DPCISIN WHERE NVL(SFORM_NORinSHARES,0) != 0  AND NVL(HTQU.ACCOUNT_CODE,' ') != ' '  AND HTQU.ACCOUNT_CODE = A.ACCOUNT_CODE(+)  AND NVL(A.DP_ID,0) = B.DP_ID AND NVL(A.BENEFICIARY_ACCONT_CODE,0) = B.BO_ID  ");
                // Accounts returned by LDC_ADD_MODIFY_TBSS are excluded here, while category 4
                // requires them, so those two categories never count the same account.
                lcQryStr.Append("AND  HTQU.ACCOUNT_CODE NOT IN (SELECT DISTINCT ACCCODE FROM TABLE (LDC_ADD_MODIFY_TBSS(" + LDCLASS.gcFirmnumber + ")))   AND CONSTRUCT_METHOD IN  ('DAY END','NEW CONSTRUCT','DATE END','SETT NO END','DPM TRANS','POSITION','MARKING')  AND RECORD_TYPE != 'CCRECORD' ");
                lcQryStr.Append("AND NVL(BHAVCOPY,'0')='0' AND NVL(OBJFLG,'N')!='Y' AND BHAVCOPY = '0'  AND HTQU.ISIN=DPCISIN.ISIN(+)  AND HTQU.TRANSACTION_DATE BETWEEN TO_CHAR(DATE'" + tdAuditstartdate.ToString("yyyyMMdd") + "','YYYYMMDD') AND TO_CHAR(DATE'" + tdAuditenddate.ToString("yyyyMMdd") + "','YYYYMMDD')  ");
                // Closes the outer SELECT and sorts the combined rows by END_DATE descending.
                lcQryStr.Append("GROUP BY HTQU.TRANSACTION_DATE, HTQU.SETTLEMENT_DATE, SUBSTR(HTQU.ISIN, -8), NVL(COMPANYNAME,' ')) ORDER BY END_DATE DESC ");
                lcQry = lcQryStr.ToString();


                // Ld_Datatable runs the finished text on LDCLASS, and its table is what the caller
                // receives.
                lDtAuditIsinReport = LDCLASS.Ld_Datatable(lcQry);
            }
            finally
            {
                if (lcCmd != null)
                {
                    lcCmd.Dispose();
                }
            }
            return lDtAuditIsinReport;


        }

        /* Complaint Business logic - End */

        public DataSet getHrtBlockAudit(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, String tcAccountcode, int tnIgnoreacctopname, string OptionType)
        {
            // Chooses between two Audit queries that take identical arguments, then applies the
            // common error check and cleanup.
            DataSet lDtset = new DataSet();
            Audit mLbrAuditGeneralDtls = new Audit();
            try
            {

                // Exact, case-sensitive match: only "B" selects getHrtBlockAudit; any other text,
                // an empty string or null selects getHrtEntryAudit.
                if (OptionType == "B")
                    lDtset = mLbrAuditGeneralDtls.getHrtBlockAudit(LDCLASS, tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
                else
                    lDtset = mLbrAuditGeneralDtls.getHrtEntryAudit(LDCLASS, tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);


                //Update error string             
                gerrordesc = LDCLASS.gcErrormessage;
                //Validate if error occurred
                if (ErrorHelper.HasError(gerrordesc)) throw new Exception(gerrordesc);
            }
            finally
            {
                //Close dbconnection if opened
                DBConnection.Kill(LDCLASS);
                mLbrAuditGeneralDtls.Dispose();
                mLbrAuditGeneralDtls = null;
            }
            return lDtset;
        }
    }//End of class dalAudit
}//End of namespace DAL
