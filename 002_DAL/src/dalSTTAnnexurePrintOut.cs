/*
 * Fetches STT calculation, invoice-number and client print data for one user, and writes Form10db
 * digital text files, over the ldLibrary connection opened in the constructor. Each method creates
 * its own cashdersttcalc.Stt or cashandjournal.cashjournal helper and passes ldLibrary into it. It
 * throws when ldLibrary.gcErrormessage holds an error, and in finally hands ldLibrary to
 * DBConnection.Kill and disposes the helper. The STT and invoice methods also log an OptionHistory
 * entry with code 1261. The STT method can first copy a client code from the filter onto the user.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using Model;
using System.ServiceModel;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using System.Data.OleDb;
using System.Security.Cryptography;
using System.Data.SqlClient;

namespace DAL
{
    public class dalSTTAnnexurePrintOut : DalDispose
    {
        /// <summary>
        /// Connected in the constructor and shared by every method, which pass it to their helper
        /// and read its gcErrormessage afterwards.
        /// </summary>
        ldclasslibrary ldLibrary = null;
        /// <summary>
        /// getSttcalculation can write ClientCode on this object, so the change is visible to the
        /// caller that supplied it.
        /// </summary>
        Model.modUser CurrUserObj = null;
        string strErrorMessage;

        public dalSTTAnnexurePrintOut(Model.modUser vCurrUserObj)
        {
            try
            {
                ldLibrary = new ldclasslibrary();
                CurrUserObj = vCurrUserObj;
                // Connects ldLibrary for this user before any method runs; the returned string is
                // not examined, and the catch only rethrows.
                string DALconn = DBConnection.Initconnection(CurrUserObj, ldLibrary, "");
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Returns STT rows for the tdStartdate to tdEnddate range and the separate tdFoStartdate
        /// to tdFoenddate range, together with the client, exchange and book-type filters. An empty
        /// table is returned without an exception.
        /// </summary>
        public System.Data.DataTable getSttcalculation(int tnAngleSelection, string tcClientfilter, string tcSubstring
            , int tnEntireexchange, string tcExchcode, int tnEntireBooktype
            , string tcBooktypecode, int tnStartVallan, int tnEndVallan, DateTime tdStartdate, DateTime tdEnddate
            , string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcExchangeOperation
            , DateTime tdFoStartdate, DateTime tdFoenddate, int nAccessFrom = 1)
        {
            System.Data.DataTable dtStt = null;
            cashdersttcalc.Stt objStt = new cashdersttcalc.Stt();
            try
            {
                int tnBookselection = 0;
                string lcCompanyname;
                dtStt = new System.Data.DataTable();

                // This fixed company-name string is the third argument to Sttcalculation. Book
                // selection is passed as 0, and tcSubstring fills both the fourth and the sixth
                // argument positions.
                lcCompanyname = "CONTOSO SECURITIES";
                // When nAccessFrom equals Accessfrom.ClientCode, the first comma-separated entry
                // of the client filter becomes CurrUserObj.ClientCode before the history call; for
                // example, "A1,B2" sets "A1". A blank filter leaves ClientCode unchanged, and a
                // filter starting with a comma sets an empty code.
                if (nAccessFrom == (int)Accessfrom.ClientCode)
                {
                    if (!string.IsNullOrWhiteSpace(tcClientfilter))
                    {
                        string[] clientCodeSplit = tcClientfilter.Split(',');

                        string clientCode = clientCodeSplit[0];

                        CurrUserObj.ClientCode = clientCode;
                    }
                }
                dalLDClassLibrary dalLDClass = new dalLDClassLibrary(CurrUserObj);
                // The option text puts the two dates on separate lines joined by a CRLF, and
                // nAccessFrom is forwarded to OptionHistory as an extra argument.
                dalLDClass.OptionHistory("STT calculation", "Startdate : " + tdStartdate.ToString("dd/MM/yyyy") + "\r\n" + "Enddate : " + tdEnddate.ToString("dd/MM/yyyy"), 1261, "R", "", "", 0, true, nAccessFrom);
                dtStt = objStt.Sttcalculation(tnAngleSelection, tnBookselection, lcCompanyname, tcSubstring
                    , tcClientfilter, tcSubstring, tnEntireexchange, tcExchcode, tnEntireBooktype
                    , tcBooktypecode, tnStartVallan, tnEndVallan, tdStartdate, tdEnddate, ldLibrary, tcStartclientcode, tcEndclientcode
                    , tcStartclientname, tcEndclientname, tcExchangeOperation, tdFoStartdate, tdFoenddate);

                string lcErrorMessage = ldLibrary.gcErrormessage;

                if (ErrorHelper.HasError(lcErrorMessage))
                {
                    throw new Exception(lcErrorMessage);
                }
                return dtStt;

            }
            catch (Exception) { throw; }
            finally
            {
                DBConnection.Kill(ldLibrary);
                objStt.Dispose();
                objStt = null;
            }
        }

        /// <summary>
        /// Returns invoice rows and, through dtDigTbl, the second table filled by
        /// cashjournal.getInvoicenumber. It is logged with the same "STT calculation" label, date
        /// text and code 1261 as getSttcalculation. An empty result is returned without an
        /// exception.
        /// </summary>
        public System.Data.DataTable getInvoicenumber(int tnAngleselection, string tcMainstring
            , string tcSubstring, DateTime tdStartdate, DateTime tdEnddate, long tnStartinvoicenumber, long tnEndinvoicenumber
            , int tnParticularbranch, string tcBranchfilter, int tnEntireZone, string tcZonefilter
            , int tnEntireregion, string tcRegionfilter, string tcServicestate, string tcDigProvider,
            string tcFilePath, bool lDebitNote, out DataTable dtDigTbl)
        {
            System.Data.DataTable dtInvoicenumber = null;
            cashandjournal.cashjournal objcashjournal = new cashandjournal.cashjournal();

            try
            {
                // This value and the fixed company-name string in lcAlterstring are the only
                // arguments not taken from the caller; the value is passed as 0 on every call.
                int tnUseridorbranch = 0;
                string lcAlterstring;
                dtInvoicenumber = new System.Data.DataTable();
                dtDigTbl = new System.Data.DataTable();
                lcAlterstring = "CONTOSO SECURITIES";
                dalLDClassLibrary dalLDClass = new dalLDClassLibrary(CurrUserObj);
                dalLDClass.OptionHistory("STT calculation", "Startdate : " + tdStartdate.ToString("dd/MM/yyyy") + "\r\n" + "Enddate : " + tdEnddate.ToString("dd/MM/yyyy"), 1261, "R", "", "", 0, true);
                dtInvoicenumber = objcashjournal.getInvoicenumber(tnAngleselection, tcMainstring, tcSubstring
                    , tdStartdate, tdEnddate, tnStartinvoicenumber, tnEndinvoicenumber
                    , tnParticularbranch, tcBranchfilter, tnUseridorbranch, tnEntireZone, tcZonefilter
                    , tnEntireregion, tcRegionfilter, ldLibrary, tcServicestate, out dtDigTbl, tcDigProvider, tcFilePath, lDebitNote);

                string lcErrorMessage = ldLibrary.gcErrormessage;

                if (ErrorHelper.HasError(lcErrorMessage))
                {
                    throw new Exception(lcErrorMessage);
                }

                return dtInvoicenumber;

            }
            catch (Exception) { throw; }
            finally
            {
                DBConnection.Kill(ldLibrary);
                objcashjournal.Dispose();
                objcashjournal = null;
            }
        }

        /// <summary>
        /// Writes the Form10db table as a .txt file through dalContracts.DigitalDatFile and returns
        /// the path it built. Before any path or file work it rejects an error in gcErrormessage, a
        /// zero-row table ("No Record Found") and a DigitalFileName that fails isPlainFileName.
        /// </summary>
        public string getForm10dbDatFiles(int angleselection, int sortorder, string ReportLocation, string digitalprovider, DateTime Enddate, string tcExchangeOperation, string DigitalFileName = "")
        {
            System.Data.DataTable dtForm10 = null;
            cashdersttcalc.Stt objForm10 = new cashdersttcalc.Stt();

            try
            {
                dtForm10 = new System.Data.DataTable();

                dtForm10 = objForm10.Form10dbDigitalfilter(ldLibrary, "", angleselection, sortorder, ReportLocation, digitalprovider, Enddate, tcExchangeOperation);

                strErrorMessage = ldLibrary.gcErrormessage;

                if (ErrorHelper.HasError(strErrorMessage))
                {
                    throw new Exception(strErrorMessage);
                }

                if (dtForm10 != null && dtForm10.Rows.Count == 0)
                {
                    throw new Exception("No Record Found");
                }

                if (!string.IsNullOrWhiteSpace(DigitalFileName) && !isPlainFileName(DigitalFileName))
                {
                    throw new ArgumentException("Invalid file name", "DigitalFileName");
                }

                // The default is a GUID-named file in the download folder, joined with "/"; a
                // non-blank DigitalFileName replaces the GUID.
                string ldbDatFilename = bllBase.getDownloadPath() + @"/" + System.Guid.NewGuid().ToString() + ".txt";
                if (!string.IsNullOrWhiteSpace(DigitalFileName))
                    ldbDatFilename = bllBase.getDownloadPath() + @"/" + DigitalFileName + ".txt";

                // A ReportLocation takes over and is created if missing. The firm number matching
                // the fixed code gets a name from Enddate as yyyyMMdd. Otherwise DigitalFileName
                // gets a "digital_" prefix, or a GUID is used. For example, "batch1" gives
                // ReportLocation plus "/digital_batch1.txt", but the download folder plus
                // "/batch1.txt" when there is no ReportLocation.
                if (!string.IsNullOrWhiteSpace(ReportLocation))
                {
                    if (!Directory.Exists(ReportLocation))
                    {
                        DirectoryInfo dir = Directory.CreateDirectory(ReportLocation);
                    }
                    if (CurrUserObj.FirmNumber == "IS061")
                        ldbDatFilename = ReportLocation + @"/" + Enddate.ToString("yyyyMMdd") + ".txt";
                    else if (!string.IsNullOrWhiteSpace(DigitalFileName))
                        ldbDatFilename = ReportLocation + @"/digital_" + DigitalFileName + ".txt";
                    else
                        ldbDatFilename = ReportLocation + @"/" + System.Guid.NewGuid().ToString() + ".txt";
                }

                List<string> fileName = new dalContracts(CurrUserObj).DigitalDatFile(dtForm10, ldbDatFilename);
                return ldbDatFilename;
            }
            catch (Exception) { throw; }
            finally
            {
                DBConnection.Kill(ldLibrary);
                objForm10.Dispose();
                objForm10 = null;
            }
        }

        /// <summary>
        /// True only when the name has no character from Path.GetInvalidFileNameChars and is
        /// neither "." nor "..". That list holds "/" on every platform, so a passing name cannot
        /// contain the separator used to build paths above.
        /// </summary>
        private static bool isPlainFileName(string fileName)
        {
            return fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && fileName != "." && fileName != "..";
        }

        /// <summary>
        /// Passes the client filter, angle, sort order and ignore-confirm flag to
        /// Stt.getClientprintinformation. It writes no history entry and returns an empty table
        /// without an exception.
        /// </summary>
        public System.Data.DataTable getClientprintinformation(int tnAngleSelection, string tcClientFilter, int tnSortingOrder, int tnIgnoreconfirm)
        {
            System.Data.DataTable dtStatusUpdation = null;
            cashdersttcalc.Stt objStt = new cashdersttcalc.Stt();

            try
            {
                dtStatusUpdation = objStt.getClientprintinformation(ldLibrary, tcClientFilter, tnAngleSelection, tnSortingOrder, tnIgnoreconfirm);

                string lcErrorMessage = ldLibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage))
                {
                    throw new Exception(lcErrorMessage);
                }

                return dtStatusUpdation;
            }
            catch (Exception) { throw; }
            finally
            {
                // Runs on return or throw: ldLibrary goes to DBConnection.Kill, and the Stt helper
                // is disposed and set to null.
                DBConnection.Kill(ldLibrary);
                objStt.Dispose();
                objStt = null;
            }
        }
    }
}
