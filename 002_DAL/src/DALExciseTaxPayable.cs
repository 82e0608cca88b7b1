/*
 * Wraps the brokerage query object to fetch GST and excise tax report tables and to run the GST
 * export, returning DataTables to the caller. The constructor prepares the shared
 * mobjldcommanclass connection with DBConnection.Initconnection. Each public method passes that
 * object into a broker call and then reads its gcErrormessage, because the broker reports failures
 * there rather than by throwing. Every method runs DBConnection.Kill on the same object in its
 * finally block, whether the call succeeded or threw. The constructor is the only place
 * Initconnection is called.
 */
using System;
using System.Linq;
using System.Data;
using Ldcommon;
using Model;
using DAL;
using System.Data.Common;
using brokerage;

namespace DAL
{
    public partial class DALExciseTaxPayable
    {

        #region "Global Variables"

        /// <summary>
        /// User passed to the constructor; it is read through CurrUserObj when the connection is
        /// set up.
        /// </summary>
        Model.modUser mCurrentUserObj;

        /// <summary>
        /// One library instance is shared by every broker call in this class; it carries the
        /// connection and the error message read after each call.
        /// </summary>
        Ldcommon.ldclasslibrary mobjldcommanclass = null;
        #endregion

        #region "Public Methods"

        public DALExciseTaxPayable(Model.modUser currUser)
        {

            mCurrentUserObj = currUser;
            mobjldcommanclass = new Ldcommon.ldclasslibrary();
            // CurrUserObj returns the field assigned just above, so the connection is set up for
            // the constructor's user.
            string connstr = DBConnection.Initconnection(CurrUserObj, mobjldcommanclass);




        }

        public Model.modUser CurrUserObj
        {
            get { return mCurrentUserObj; }
            set { mCurrentUserObj = value; }


        }

        /// <summary>
        /// Runs the broker's GST export and returns its table, handing back the names of the two
        /// output files through the out parameters.
        /// </summary>
        public DataTable getGSTTaxExport(Int32 tnAngleSelection, string lcXMLFileName, out string lcOutFileName, string tcJvXmlfile, string tcB2cxmlfile, out string tcB2coutputfile)
        {
            // Both out values are set first, so they hold empty strings if the broker call throws
            // and the exception is not rethrown.
            tcB2coutputfile = lcOutFileName = string.Empty;

            DataTable ldtData = new DataTable();

            brokerage.brokqry mBroker;

            string message;
            string errMsg;
            try
            {
                mBroker = new brokerage.brokqry();
                // Each input file name is prefixed with the download folder, and the bare folder
                // is passed as the output location. For example, a file name "a.xml" becomes
                // download path + "a.xml".
                ldtData = mBroker.Gsttaxexport(mobjldcommanclass, bllBase.getDownloadPath() + lcXMLFileName, out lcOutFileName,bllBase.getDownloadPath(),
                tnAngleSelection, bllBase.getDownloadPath()+tcJvXmlfile, bllBase.getDownloadPath()+tcB2cxmlfile, out tcB2coutputfile);

                // The broker signals failure through gcErrormessage, so a non-empty error here is
                // turned into an exception.
                message = mobjldcommanclass.gcErrormessage;
                if (ErrorHelper.HasError(message))
                {
                    throw new Exception(message);
                }
            }
            catch (Exception ex)
            {
                errMsg = string.Empty;

                // The exception is rethrown only when ErrorHelper.HasError yields a message.
                // Otherwise execution continues to the return with whatever ldtData held.
                if (ErrorHelper.HasError(ex.Message, out errMsg))
                {
                    throw new Exception(errMsg);
                }
            }
            finally
            {
                DBConnection.Kill(mobjldcommanclass);
            }

            return ldtData;
        }
        
        /// <summary>
        /// Returns the broker's excise tax payable table for the given date range and the exchange,
        /// zone, branch and region selections.
        /// </summary>
        public DataTable getExciseTaxPayable(Int32 tnAngleselection, DateTime ldStartDate, DateTime ldEndDate,
                                              Int32 lnEntireExchange, string lcExchange, string lcMainstring,
                                              string lcSubstring, Int32 lnEntireZone, string lcZone, Int32 lnEntireBranch, string lcBranch,
                                              Int32 lnEntireRegion, string lcRegion)
        {
            DataTable ldtData = new DataTable();
            try
            {
                brokerage.brokqry mBroker;
                string message;
                mBroker = new brokerage.brokqry();
                // The broker expects the region pair before the branch pair, the reverse of this
                // method's parameter order. It also takes an empty string just before the library
                // object.
                ldtData = mBroker.Excisetaxpayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, tnAngleselection, lcMainstring, lcSubstring, lnEntireZone, lcZone, lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", mobjldcommanclass);
                 message = mobjldcommanclass.gcErrormessage;
                if (ErrorHelper.HasError(message))
                {
                    throw new Exception(message);
                }
            }
            catch (Exception ex)
            {
                string errMsg = string.Empty;

                if (ErrorHelper.HasError(ex.Message, out errMsg))
                {
                    throw new Exception(errMsg);
                }
            }
            finally
            {
                DBConnection.Kill(mobjldcommanclass);
            }

            return ldtData;

        }
        
        /// <summary>
        /// Returns the main GST payable table and fills up to ten extra report tables through the
        /// out parameters. Which tables get filled depends on tnAngleselection and on markers
        /// inside lcMainstring. Every out table starts as an empty DataTable, so callers get a
        /// non-null, empty table for any report type that was not requested.
        /// </summary>
        public DataTable getGSTTaxPayable(Int32 tnAngleselection, DateTime ldStartDate, DateTime ldEndDate,
                                              Int32 lnEntireExchange, string lcExchange, string lcMainstring,
                                              string lcSubstring, Int32 lnEntireZone, string lcZone, Int32 lnEntireBranch, string lcBranch,
            Int32 lnEntireRegion, string lcRegion, Int32 tnFinancePosting, out DataTable dtExtraGst, out DataTable dtRevCre,
            out DataTable dtClientDet, out DataTable dtIGSTDet, out DataTable dtJVIncome, out DataTable dtHeaderJv, out DataTable dtCrBreakup,
            out DataTable dtInvRevJV, out DataTable dtInvRevHeaderJv,out DataTable dtCanInv, out DataTable dtB2cDtl)
        {
            DataTable ldtData = new DataTable();
            dtExtraGst = new DataTable();
            dtRevCre = new DataTable();
            dtClientDet = new DataTable();
            dtIGSTDet = new DataTable();
            dtJVIncome = new DataTable();
            dtHeaderJv = new DataTable();
            dtCrBreakup = new DataTable();
            dtInvRevJV = new DataTable();
            dtInvRevHeaderJv = new DataTable();
            dtCanInv = new DataTable();
            dtB2cDtl = new DataTable();
            string errMsg = string.Empty;
            
            try
            {
                string lcRetAfterfilter = string.Empty;
                // A main string that starts with "STATECODE" is treated as a list of report
                // markers. It is moved into lcRetAfterfilter and cleared, so the broker calls
                // receive an empty main string. Any other main string leaves lcRetAfterfilter
                // empty, so no marker check below can match.
                if (lcMainstring.StartsWith("STATECODE"))
                {
                    lcRetAfterfilter = lcMainstring;
                    lcMainstring = string.Empty;
                }
                brokerage.brokqry mBroker;


                mBroker = new brokerage.brokqry();

                // With selection 1 the main table is fetched only when the markers contain
                // "TYPE(1)". This substring also matches inside any longer marker that ends the
                // same way. With selection 2 the main table is always fetched.
                if (tnAngleselection == 1 && lcRetAfterfilter.Contains("TYPE(1)"))
                    ldtData = mBroker.Gsttaxpayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, tnAngleselection, lcMainstring, lcSubstring, lnEntireZone, lcZone, lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", mobjldcommanclass,tnFinancePosting);
                if (tnAngleselection == 2)
                    ldtData = mBroker.Gsttaxpayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, tnAngleselection, lcMainstring, lcSubstring, lnEntireZone, lcZone, lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", mobjldcommanclass, tnFinancePosting);

                errMsg = mobjldcommanclass.gcErrormessage;
                if (ErrorHelper.HasError(errMsg))
                {
                    throw new Exception(errMsg);
                }

                // Selection 2 returns only the main table. For other selections, each marker found
                // adds one extra broker call with its own selection code. For example, a main
                // string of "STATECODE...REPORTTYPE(EXTRAGST)" with selection 1 fills only
                // dtExtraGst, using code 3.
                if (tnAngleselection != 2)
                {
                    if (lcRetAfterfilter.Contains("REPORTTYPE(EXTRAGST)"))
                    {
                        dtExtraGst = mBroker.Gsttaxpayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, 3, lcMainstring, lcSubstring, lnEntireZone, lcZone, lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", mobjldcommanclass,tnFinancePosting);
                    }
                    if (lcRetAfterfilter.Contains("REPORTTYPE(REVERSECHARGE)"))
                    {
                        dtRevCre = mBroker.Gsttaxpayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, 4, lcMainstring, lcSubstring, lnEntireZone, lcZone, lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", mobjldcommanclass, tnFinancePosting);
                    }
                    if (lcRetAfterfilter.Contains("REPORTTYPE(CLIENTDETAILREPORT)"))
                    {
                        dtClientDet = mBroker.Gsttaxpayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, 5, lcMainstring, lcSubstring, lnEntireZone, lcZone, lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", mobjldcommanclass,tnFinancePosting);
                    }
                    if (lcRetAfterfilter.Contains("REPORTTYPE(IGSTREPORTFORAPICALL)"))
                    {
                        dtIGSTDet = mBroker.Gsttaxpayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, 6, lcMainstring, lcSubstring, lnEntireZone, lcZone, lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", mobjldcommanclass,tnFinancePosting);
                    }
                    // One marker fills two tables, with codes 7 and 8.
                    if (lcRetAfterfilter.Contains("REPORTTYPE(JVCENTER)"))
                    {
                        dtJVIncome = mBroker.Gsttaxpayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, 7, lcMainstring, lcSubstring, lnEntireZone, lcZone, lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", mobjldcommanclass, tnFinancePosting);
                        dtHeaderJv = mBroker.Gsttaxpayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, 8, lcMainstring, lcSubstring, lnEntireZone, lcZone, lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", mobjldcommanclass, tnFinancePosting);
                                               
                    }
                    // As with the JV marker, one marker fills two tables, here with codes 11 and
                    // 12.
                    if (lcRetAfterfilter.Contains("REPORTTYPE(INVREVJVCENTER)"))
                    {
                        dtInvRevJV = mBroker.Gsttaxpayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, 11, lcMainstring, lcSubstring, lnEntireZone, lcZone, lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", mobjldcommanclass, tnFinancePosting);
                        dtInvRevHeaderJv = mBroker.Gsttaxpayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, 12, lcMainstring, lcSubstring, lnEntireZone, lcZone, lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", mobjldcommanclass, tnFinancePosting);

                    }
                    if (lcRetAfterfilter.Contains("REPORTTYPE(CANCELVOUCHER)"))
                    {
                        dtCanInv = mBroker.Gsttaxpayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, 13, lcMainstring, lcSubstring, lnEntireZone, lcZone, lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", mobjldcommanclass, tnFinancePosting);
                    }
                    if (lcRetAfterfilter.Contains("REPORTTYPE(CLEARINGCREDIT)"))
                    {
                        dtCrBreakup = mBroker.Gsttaxpayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, 9, lcMainstring, lcSubstring, lnEntireZone, lcZone, lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", mobjldcommanclass, tnFinancePosting);
                    }                    
                    if (lcRetAfterfilter.Contains("REPORTTYPE(GST_B2C)"))
                    {
                        dtB2cDtl = mBroker.Gsttaxpayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, 14, lcMainstring, lcSubstring, lnEntireZone, lcZone, lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", mobjldcommanclass, tnFinancePosting);
                    }
                }
                // gcErrormessage is not checked between the extra calls, so all requested reports
                // run before any error is raised.
                errMsg = mobjldcommanclass.gcErrormessage;
                if (ErrorHelper.HasError(errMsg))
                {
                    throw new Exception(errMsg);
                }

            }
            catch (Exception ex)
            {
                // The message is written to the log file and then rethrown as a new Exception.
                // Only the message text is carried over, not the original exception type or stack
                // trace.
                DALHelper.FileWrite("GST Tax Payable", ex.Message);
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(mobjldcommanclass);
            }

            return ldtData;

        }

        #endregion
    }
}
