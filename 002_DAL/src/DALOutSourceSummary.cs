/*
 * Builds the outsourced summary table for a firm. It records the enquiry, switches the shared user
 * to the requested firm when that firm differs, and lets the file format and commodity flag choose
 * the dalvezo.rel summary builder. Builder errors come back through cLDExceptions and are
 * rethrown. The finally block kills the connection and restores the user's firm.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Web;
using AldeRia;
using RetData;
using CommonHelper;

namespace DAL
{
    public class DALOutSourceSummary
    {
        private Database ldDB;

        private Ldcommon.ldclasslibrary cLDExceptions = null;
        private Model.modUser cModLDUsers = null;
        
        public DALOutSourceSummary(Model.modUser currUser)
        {
            cLDExceptions = new Ldcommon.ldclasslibrary();
            cModLDUsers = currUser;
            var connResult = DBConnection.Initconnection(currUser, cLDExceptions);
            ldDB = DBHelper.GetDatabase(cModLDUsers);
        }



        public DataTable getOutSourceSummary(string tcfirmnumber, DateTime tdfromdate, int tnDatasessionid, DateTime tdLessdate, string tcFileformat, int tnCommodity)
        {
            

            var objDT = new DataTable();
            var vError = cLDExceptions.gcErrormessage;
            objDT = null;
            // Stays null unless the firm is switched, which is how the finally block knows whether
            // FirmNumber must be put back.
            string lcOrigFirmNumber = null;
            try
            {
                var strBuffer = tdfromdate.ToString("yyyy-MM-dd") + "|" + tdLessdate.ToString("yyyy-MM-dd") + "|" + tcFileformat + "|New";
                new dalLDClassLibrary(cModLDUsers).OptionHistory(SQLCommonGeneral.REFENQUIRY, strBuffer, 2081, SQLCommonGeneral.REFSYSTEM);

                dalvezo.rel relOutSource = new dalvezo.rel();
                // The user holds the requested firm for the rest of the call, and the builders
                // below run while FirmNumber is still tcfirmnumber.
                if (tcfirmnumber.Trim() != cModLDUsers.FirmNumber.Trim())
                {
                    var modLDUserss = cModLDUsers;
                    lcOrigFirmNumber = modLDUserss.FirmNumber;
                    modLDUserss.FirmNumber = tcfirmnumber;
                    var connResult = DBConnection.Initconnection(modLDUserss, cLDExceptions);
                }

                var refOutwardBrokerage = new Ldcommon.ldclasslibrary();


                // The format match ignores case, so 'old' or 'OLD' selects the single-date
                // OutsourcestaticSummary, which is not given tdLessdate.
                if (tcFileformat.ToUpperInvariant().Equals("OLD"))
                {
                    objDT = relOutSource.OutsourcestaticSummary(tdfromdate, cLDExceptions, tnDatasessionid, refOutwardBrokerage);
                }
                else
                {
                    // For commodity 1 only SS1 and SS3 are handled. Any other format leaves objDT
                    // null, and that null is what gets returned.
                    if (tnCommodity == 1)
                    {

                        if (tcFileformat.ToUpperInvariant().Equals("SS1"))
                            objDT = relOutSource.Commodity_Outsourcestaticsummary_newformat(tdfromdate, tdLessdate, cLDExceptions, tnDatasessionid, refOutwardBrokerage);
                        else if (tcFileformat.ToUpperInvariant().Equals("SS3"))
                            objDT = relOutSource.Commodity_Outsourcestaticsummary_newformat_gst(tdfromdate, tdLessdate, cLDExceptions, tnDatasessionid, refOutwardBrokerage);

                    }
                    else
                    {
                        objDT = relOutSource.Outsourcestaticsummarynewformat(tdfromdate, tdLessdate, cLDExceptions, tnDatasessionid, refOutwardBrokerage);
                    }
                }
                vError = cLDExceptions.gcErrormessage;
                if (ErrorHelper.HasError(vError))
                    throw new Exception(vError);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(cLDExceptions);
                // Restores the original firm on the failure path as well as on success.
                if (lcOrigFirmNumber != null)
                    cModLDUsers.FirmNumber = lcOrigFirmNumber;
            }
            return objDT;

        }


    }
}
