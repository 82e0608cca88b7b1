/*
 * Runs MTF and derivatives position exports by handing the caller's arguments to external export
 * classes and returning the DataSet they produce. Each method follows the same path. It picks an
 * exporter by an exact string match and calls it with the lc field built in the constructor plus a
 * fresh ldclasslibrary. It then copies lc.gcErrormessage and throws if ErrorHelper.HasError flags
 * it. The two MTF methods then also write an option-history entry through dalLDClassLibrary.
 * Initconnection runs on lc in the constructor before any export, and each method passes lc to
 * DBConnection.Kill in a finally block whether the export returns or throws.
 */
using System;
using Model;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using Ldcommon;
using Ageing;
using System.Web;
using System.Web.UI.WebControls;
using System.Net.Mail;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using System.Security.Cryptography;
using System.ServiceModel.Syndication;
using System.Web.Compilation;
using System.Web.UI;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.Devices;

namespace DAL
{
    public partial class dalFTPositionExport
    {
        /// <summary>
        /// Holds the error text copied from lc right after an export; each call overwrites it and
        /// reads it only within that same call.
        /// </summary>
        private string gcErrorMessage;
        /// <summary>
        /// Created once in the constructor and shared by all three export methods, each of which
        /// hands it to its exporter and then to DBConnection.Kill.
        /// </summary>
        private ldclasslibrary lc = null;
        private modUser currUser = null;

        /// <summary>
        /// Class constructor.
        /// </summary>
        public dalFTPositionExport(modUser currUser)
        {
            //initializes an instance of the security API (ldclasslibrary) object            
            lc = new ldclasslibrary();
            // Kept so the MTF methods can build a dalLDClassLibrary for the same user when they
            // record history.
            this.currUser = currUser;
            //initializing connection using connection name
            string lcErrormessage = DBConnection.Initconnection(currUser, lc, "");

        }//constructor

        /// <summary>
        /// Runs the export only when OptionName is exactly "MTF POSITION EXPORT"; the match is
        /// ordinal and case-sensitive, so "mtf position export" skips it. On any other name the
        /// method still records a history entry with an empty note and flag 0 and returns the empty
        /// DataSet created below.
        /// </summary>
        public DataSet FtMTFPosition(string OptionName, string tcFilepath, string tcFilename, int tnProductclassification, DateTime tdTransactiondate, string tcVersioncontrol, int tnIgnoreprovider, int tnIpaddress, int tnVarmargin, int tnHasindicator, string tcExchangecode, string tcBooktypecode, string tcExchangeoperation, int tnDealermaster, int tnDealerfrontcode)
        {
            DataSet lodset = new DataSet();

            try
            {
                //initializing new security API object
                Ldcommon.ldclasslibrary lc1 = new Ldcommon.ldclasslibrary();
                Veldevio.clientdetail ccustomized = new Veldevio.clientdetail();
                string lcHistory = string.Empty;
                int historyflag = 0;

                if (OptionName == "MTF POSITION EXPORT")
                {
                    // tdTransactiondate is passed in two argument positions, and the exporter
                    // receives both lc and the fresh lc1.
                    lodset = ccustomized.Ftmtfposition(1, tcFilepath, tcFilename, lc, tnProductclassification, tdTransactiondate,
                   tcVersioncontrol, "",
                   lc1, tnIgnoreprovider, tdTransactiondate, tnIpaddress, tnVarmargin, tnHasindicator, tcExchangecode, tcBooktypecode, tcExchangeoperation,
                   tnDealermaster, tnDealerfrontcode);

                   //historynote
                    lcHistory = "Export Successfully";
                    // This flag marks the generic MTF export in history; the SEBI and NOW Prideren
                    // exports use 2684 and 2690.
                    historyflag = 2706;
                }

                //checking any error occurred and throws exception message
                gcErrorMessage = lc.gcErrormessage;
                // The error check comes before the history call, so a failed export throws and
                // records no history entry, while the finally block still runs.
                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }

                dalLDClassLibrary oDl = new dalLDClassLibrary(this.currUser);
                // Only the note and flag vary between callers; the remaining arguments are fixed
                // values.
                oDl.OptionHistory("UI", lcHistory, historyflag, "", "", "", 0, true);
                return lodset;



            }
            finally
            {
                //destroys the connection object and sets it to null in the garbage collector
                DBConnection.Kill(lc);
            }
        }

        /// <summary>
        /// Exports MTF positions in the SEBI or NOW Prideren layout, chosen by an exact match on
        /// OptionName. Any other name returns an empty DataSet.
        /// </summary>
        public DataSet SEBIMTFPosition(int tnOptionselected, int tnEntireclients, string tcClientcode, string tcFilepath, string tcFilename, int tnProductclassification, string tcOptionwriterexposure, string tcExchangecode, DateTime tdTransactiondate, string tcOperation, string tcExportdatafor, int tnDealermaster, int tnDealerfrontendcode, int tnDealerexchangeselection, string tcVersioncontrol, int tnLowestDealer, int tnIgnoreprovider, string OptionName)
        {
            DataSet lodset = new DataSet();

            try
            {
                Prisavex.Dravano cAsian = new Prisavex.Dravano();
                nowprideren.now_prideren_ctclexport cNow_prideren = new nowprideren.now_prideren_ctclexport();
                //initializing new security API object
                Ldcommon.ldclasslibrary lc1 = new Ldcommon.ldclasslibrary();
                Veldevio.clientdetail ccustomized = new Veldevio.clientdetail();
                string lcHistory = string.Empty;
                int historyflag = 0;

                // The SEBI and NOW Prideren branches record different history flags, so the note
                // alone does not tell the two exports apart.
                if (OptionName == "MTF SEBI POSITION EXPORT")
                {
                    // From the caller's arguments this exporter receives only the path, file name,
                    // product classification, date, exchange, operation and version control; the
                    // client, dealer and option arguments go to neither exporter.
                    lodset = cAsian.Sebimtfposition(1, tcFilepath, tcFilename, lc, tnProductclassification, tdTransactiondate,
                        tcExchangecode, tcOperation, "",
                        tcVersioncontrol, "", lc1);

                    lcHistory = "Export Successfully";
                    historyflag = 2684;
                }
                else if (OptionName == "MTF NOW PRIDEREN POSITION EXPORT")
                {
                    bool vustaad = true;
                    // vustaad is always true on this branch, and tnIgnoreprovider is forwarded
                    // only here, not to the SEBI exporter.
                    lodset = cNow_prideren.Nowomnemtfposition(1, tcFilepath, tcFilename, lc, tnProductclassification, tdTransactiondate, tcExchangecode, tcOperation, "", tcVersioncontrol, "", lc1, vustaad, tnIgnoreprovider);
                    lcHistory = "Export Successfully";
                    historyflag = 2690;
                }

                //checking any error occurred and throws exception message
                gcErrorMessage = lc.gcErrormessage;
                // A failure throws before history is written, so neither SEBI nor NOW Prideren
                // history is recorded for a failed export.
                if (ErrorHelper.HasError(gcErrorMessage))
                    throw new Exception(gcErrorMessage);

                dalLDClassLibrary oDl = new dalLDClassLibrary(this.currUser);
                oDl.OptionHistory("UI", lcHistory, historyflag, "", "", "", 0, true);
                return lodset;

            }
            finally
            {
                //destroys the connection object and sets it to null in the garbage collector
                DBConnection.Kill(lc);
            }
        }


        /// <summary>
        /// Chooses the exporter by tcVersioncontrol: "ASIAN" or "ASIAN_VERSION_CODE" go to the
        /// Asian derivatives export, and any other value, including null or empty, goes to the
        /// customized one. Unlike the MTF methods, this one records no option history.
        /// </summary>
        public DataSet Ftderivativesposition(int tnOptionselected, int tnEntireclients, string tcClientcode, string tcFilepath, string tcFilename, int tnProductclassification, string tcOptionwriterexposure, string tcExchangecode, DateTime tdTransactiondate, string tcOperation, string tcExportdatafor, int tnDealermaster, int tnDealerfrontendcode, int tnDealerexchangeselection, string tcVersioncontrol, int tnLowestDealer, int tnIgnoreprovider, int tnCommoninternetdealer)
        {
            DataSet lodset = new DataSet();        
                        
            try
            {
                Prisavex.Dravano cAsian = new Prisavex.Dravano();
                Veldevio.clientdetail cCustomized = new Veldevio.clientdetail();
                Ldcommon.ldclasslibrary lc1 = new Ldcommon.ldclasslibrary();
                // The Asian branch does not receive the dealer, lowest-dealer, ignore-provider or
                // common-internet-dealer arguments; only the customized branch forwards them.
                if (tcVersioncontrol == "ASIAN" || tcVersioncontrol == "ASIAN_VERSION_CODE")
                {
                    //fetching data of Client Detail               
                    lodset = cAsian.Asianderivativesposition(tnOptionselected, tnEntireclients, tcClientcode, tcFilepath, tcFilename, lc, tnProductclassification, tcOptionwriterexposure, tcExchangecode, tdTransactiondate,
                                                      tcOperation, tcExportdatafor, tcVersioncontrol, "", lc1);

                }
                else
                {
                    //fetching data of Client Detail               
                   lodset = cCustomized.Ftderivativesposition(tnOptionselected, tnEntireclients, tcClientcode, tcFilepath, tcFilename, lc, tnProductclassification, tcOptionwriterexposure, tcExchangecode, tdTransactiondate,
                                                    tcOperation, tcExportdatafor, tnDealermaster, tnDealerfrontendcode, tnDealerexchangeselection, tcVersioncontrol, "", tnLowestDealer, lc1, tnIgnoreprovider, tnCommoninternetdealer);
                }

                //checking any error occurred and throws exception message
                gcErrorMessage = lc.gcErrormessage;
                if (ErrorHelper.HasError(gcErrorMessage))
                    throw new Exception(gcErrorMessage);                        
                // Reached only when HasError reports no error; the DataSet is whatever the chosen
                // exporter returned.
                return lodset;
                
            }
            finally
            {
                //destroys the connection object and sets it to null in the garbage collector
                DBConnection.Kill(lc);
            }                                 
        }

    }
}
