using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Data.Common;
using System.Diagnostics;
using System.Transactions;
using System.IO;

using Microsoft.Practices.EnterpriseLibrary.Data;


using Model;

namespace DAL
{
    /// <summary>
    /// Wraps demat confirmation, holding and client-list calls for one user. The library connection
    /// is set up only in the constructor, and every public method calls DBConnection.Kill in its
    /// finally block, so a second call on the same instance runs after that Kill.
    /// </summary>
    public partial class DALClientDematConf : DalDispose
    {
        Database Db;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser _CurrUserObj;
        string _errormessage;
        Ldcommon.ldclasslibrary _gloledcommclass = null;
        public DALClientDematConf(modUser vCurrUserObj)
        {

            this._gloledcommclass = new Ldcommon.ldclasslibrary();
            this.CurrUserObj = vCurrUserObj;
            // The returned message is discarded. Errors are only read back from gcErrormessage
            // after each library call.
            string _Message = DBConnection.Initconnection(CurrUserObj, _gloledcommclass, "");
        }

        private modUser CurrUserObj
        {
            get { return _CurrUserObj; }

            set
            {
                _CurrUserObj = value;
            }
        }
        /// <summary>
        /// Same body as demattransaction: it passes 2 in the seventh slot and records the same
        /// history row under screen 337.
        /// </summary>
        public DataTable FinanceDematTran(string tcDatacriteria, DateTime tdStartdate, DateTime tdEnddate, int tnIncludebeneficiary, string tcClientfilter,
            int tnEntireexchange, string tcExchangecode, string tcStartclientnamefilter, string tcEndclientnamefilter, string tcMainstring = "", string tcSubstring = "", int tnEconfirmFlag = 0)
        {
            dematconfirmation.dematconf tldconf = new dematconfirmation.dematconf();
            try
            {
                DataTable dt = new DataTable();

                dt = tldconf.demattransaction(_gloledcommclass, tcDatacriteria, tdStartdate, tdEnddate, tnIncludebeneficiary, tcClientfilter, 2, tnEntireexchange,
                    tcExchangecode, tcStartclientnamefilter, tcEndclientnamefilter, tcMainstring, tcSubstring, tnEconfirmFlag);
                // The library reports failure through gcErrormessage instead of throwing. It must
                // be read right after the call and before the history row, so a failed query
                // records no history.
                _errormessage = _gloledcommclass.gcErrormessage;
                if (ErrorHelper.HasError(_errormessage)) throw (new Exception(_errormessage));

                String lcHistory = "demat conf:" + Convert.ToString(tcClientfilter);
                // Convert.ToString turns a null client filter into an empty string, so the history
                // text is then just "demat conf:".
                new dalLDClassLibrary(CurrUserObj).OptionHistory(blloptions.DematInstructions, lcHistory, 337, "", "", "", 0, true);
                return dt;
            }
            catch (Exception ex)
            {
                // Only the message is kept. The original exception type and stack trace do not
                // reach the caller.
                throw (new Exception(ex.Message));
            }
            finally
            {
                // Runs on success and on failure, so the connection from the constructor ends with
                // this call.
                DBConnection.Kill(_gloledcommclass);
                tldconf.Dispose();
                tldconf = null;
            }
        }

        public DataTable demattransaction(string tcDatacriteria, DateTime tdStartdate, DateTime tdEnddate, int tnIncludebeneficiary, string tcClientfilter,
            int tnEntireexchange, string tcExchangecode, string tcStartclientnamefilter, string tcEndclientnamefilter, string tcMainstring = "", string tcSubstring = "", int tnEconfirmFlag = 0)
        {
            dematconfirmation.dematconf tldconf = new dematconfirmation.dematconf();
            try
            {
                DataTable dt = new DataTable();

                dt = tldconf.demattransaction(_gloledcommclass, tcDatacriteria, tdStartdate, tdEnddate, tnIncludebeneficiary, tcClientfilter, 2, tnEntireexchange,
                tcExchangecode, tcStartclientnamefilter, tcEndclientnamefilter, tcMainstring, tcSubstring, tnEconfirmFlag);
                _errormessage = _gloledcommclass.gcErrormessage;
                if (ErrorHelper.HasError(_errormessage)) throw (new Exception(_errormessage));

                String lcHistory = "demat conf:" + Convert.ToString(tcClientfilter);
                new dalLDClassLibrary(CurrUserObj).OptionHistory(blloptions.DematInstructions, lcHistory, 337, "", "", "", 0, true);
                return dt;
            }
            catch (Exception ex)
            {
                throw (new Exception(ex.Message));
            }
            finally
            {
                DBConnection.Kill(_gloledcommclass);
                tldconf.Dispose();
                tldconf = null;
            }
        }
        /// <summary>
        /// The end date fills two argument slots and the start date one. ShowMsg decides whether a
        /// library error is raised.
        /// </summary>
        public DataTable beneficiaryholding(DateTime tdStartdate, DateTime tdEnddate, string tcMainstring, int tnEconfirmFlag = 0, bool ShowMsg = true)
        {
            try
            {
                DataTable _dt = new DataTable();
                AldeRia.ldclasslibrary gloalderia = new AldeRia.ldclasslibrary();
                _dt = gloalderia.beneficiaryholding(0, 8, "", "3681", tdEnddate, "", "", "", 1, "", tcMainstring, 0, "", tdEnddate, tdStartdate, _gloledcommclass, tnEconfirmFlag);
                _errormessage = _gloledcommclass.gcErrormessage;
                // With ShowMsg false, a reported error is ignored and whatever table the library
                // returned is handed back.
                if (ShowMsg && ErrorHelper.HasError(_errormessage)) throw (new Exception(_errormessage));
                return _dt;
            }
            catch (Exception ex)
            {
                throw (new Exception(ex.Message));
            }
            finally
            {
                DBConnection.Kill(_gloledcommclass);
            }
        }
        /// <summary>
        /// Builds a holdings data file and returns its full path. The file is written by
        /// DigitalDatFile, and the path depends on ReportLocation, DigitalFileName and the firm
        /// number.
        /// </summary>
        public string getDematHldgsDatfiles(Int32 tnAngleselection, Int32 tnDatasessionid, String tcDbfalias, String tcOrdercriteria, String tcMainstring, String tcSubstring, String tcBackend, string ReportLocation, string tcDigitalprovider, DateTime tdStartdate, DateTime tdEnddate, string DigitalFileName = "")
        {
            dematconfirmation.dematconf tldconf = new dematconfirmation.dematconf();
            try
            {
                DataTable _dt = new DataTable();
                // Only the exact filter "N bal gt '0'" sets the flag to 1; any other text,
                // including null, gives 0. The main string is then cleared, so the library
                // receives the flag but never the text.
                int _somestrisup = tcMainstring == "N bal gt '0'" ? 1 : 0;
                tcMainstring = string.Empty;
                _dt = tldconf.Dematconfdigitalfilter(tnAngleselection, tnDatasessionid, tcDbfalias, tcOrdercriteria, tcMainstring, tcSubstring, tcBackend, _gloledcommclass, ReportLocation, tcDigitalprovider, tdStartdate, tdEnddate, _somestrisup);
                _errormessage = _gloledcommclass.gcErrormessage;
                if (ErrorHelper.HasError(_errormessage)) throw (new Exception(_errormessage));
                // The default name is a new GUID in the download folder, so parallel runs do not
                // share a file. A non-blank DigitalFileName replaces the GUID.
                string downloadPath = BLL.bllBase.getDownloadPath() + @"\" + Guid.NewGuid().ToString() + ".TXT";
                if (!string.IsNullOrWhiteSpace(DigitalFileName)) downloadPath = BLL.bllBase.getDownloadPath() + @"\" + DigitalFileName + ".TXT";

                // A non-blank report location overrides the download folder, and the folder is
                // created if it is missing.
                if (!string.IsNullOrWhiteSpace(ReportLocation))
                {
                    if (!Directory.Exists(ReportLocation)) Directory.CreateDirectory(ReportLocation);

                    // For firm 3630 the name comes from the end date as yyyyMMdd, so runs for the
                    // same end date use the same file name.
                    if (CurrUserObj.FirmNumber == "3630")
                        downloadPath = ReportLocation + @"\" + tdEnddate.ToString("yyyyMMdd") + ".TXT";
                    else if (!string.IsNullOrWhiteSpace(DigitalFileName)) downloadPath = ReportLocation + @"\" + DigitalFileName + ".TXT";
                    else downloadPath = ReportLocation + @"\" + Guid.NewGuid().ToString() + ".TXT";
                }
                // Warnings from the writer are not returned; the caller only gets the path.
                List<String> _warnings = new dalContracts(CurrUserObj).DigitalDatFile(_dt, downloadPath, "", "", 0, 0);
                return downloadPath;
            }
            finally
            {
                DBConnection.Kill(_gloledcommclass);
                tldconf.Dispose();
                tldconf = null;
            }
        }
        /// <summary>
        /// Runs the client list for the chosen angle selection with fixed arguments, and closes the
        /// connection like the other calls.
        /// </summary>
        public DataTable getClientlisttable(Int32 tnAngleselection, string tcMainstring, string tcSubstring)
        {
            dematconfirmation.dematconf gloldconf = new dematconfirmation.dematconf();
            try
            {
                DataTable _dtclntlist = new DataTable();

                _dtclntlist = gloldconf.getClientlisttable(tnAngleselection, 0, string.Empty, string.Empty, tcMainstring, tcSubstring, "3681", _gloledcommclass);



                _errormessage = _gloledcommclass.gcErrormessage;
                if (ErrorHelper.HasError(_errormessage)) throw (new Exception(_errormessage));
                return _dtclntlist;
            }
            catch (Exception ex)
            {
                throw (new Exception(ex.Message));
            }
            finally
            {
                DBConnection.Kill(_gloledcommclass);
                gloldconf.Dispose();
                gloldconf = null;
            }
        }
    }
}
