/*
 * Wraps the pay-in calls of poainstructions: it builds market instructions, records stock and
 * status updates, exports instructions and lists companies. The constructor opens the connection
 * on one shared ldclasslibrary, ocommon, and every method hands that object to the library call.
 * The library reports failure through ocommon.gcErrormessage, which each method checks after its
 * call and rethrows as an Exception. Methods with a try/finally pass ocommon to DBConnection.Kill
 * on both success and failure, and Initconnection is called only in the constructor. Some methods
 * also log option history through dalLDClassLibrary or save their result table to a temporary XML
 * file named with a GUID.
 */
using Ldcommon;
using Model;
using Poatoobligation;
using System;
using System.Data;

namespace DAL
{
    public class dalPOAPayin
    {
        /// <summary>
        /// Carries the connection and the error text that the library sets; each method reads
        /// gcErrormessage from it after its library call.
        /// </summary>
        ldclasslibrary ocommon = null;
        /// <summary>
        /// In this class the user is only used to build dalLDClassLibrary for option history
        /// entries.
        /// </summary>
        Model.modUser modUser = null;

        public dalPOAPayin(Model.modUser currUser)
        {
            ocommon = new ldclasslibrary();
            modUser = currUser;
            // Opens the connection on ocommon before any method runs, and every method below
            // relies on that connection.
            string connStatus = DBConnection.Initconnection(currUser, ocommon, "");
        }

        /// <summary>
        /// Picks a library routine by OptionName. POAIN calls the full market-instruction routine,
        /// and POAINNBFC calls the NBFC variant, which takes tnPoainNbfc and tcSecuritiesFirmnumber
        /// instead of the offer-for-buy, exchange, scrip and finance arguments. Any other name
        /// leaves OptionID at 0, sMsg empty and the table empty, and that empty table is still
        /// written to XML and logged.
        /// </summary>
        public DataTable poatomarketinstruction(int tnDatasessionid, string tcCashsettlementfilter, string tcPhysicalsettlementfilter, string tcDematsettlementfilter, DateTime tdPoadate, string tcDpid, int tnProductpickup, string tcDepository, string tcTransfercritieria, string tcBackend, DateTime tdExecutiondate, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorenbfcfirm, string tcNbfcFirmnumber, Int32 tnOnlylasclient, Int32 tnSpicepoa, int tnCheckholding, int multiDP, string tcResponseFile, int tnPoainNbfc,
                string tcSecuritiesFirmnumber, string OptionName, int tnOfferforbuy, string tcExchangecode, string tcBooktype, string tcBooktypecode, int tnSettlement, string tcOperation, int tnIgnoreSpanclient, DateTime tdTransactiondate, string tcScripfilter, string tcPoadpid, string tcPoadpcode, int tnOnlyFinance, DateTime tdFinancedate, int tnUseallPoaid, string tcEarlyPayinsettlement, int tnNonpoastocks)
        {
            try
            {
                int OptionID = 0;
                string sMsg = "";
                poainstructions oPoaInstruction = new poainstructions();
                DataTable dtExportData = new DataTable();
                if (OptionName == PoaConstants.POAIN)
                {
                    OptionID = (int)OptionMenu.ExportPOAInstruc;
                    sMsg = PoaConstants.POExportPOAInmsg + Convert.ToString(tcDpid);
                    // Two fresh ldclasslibrary objects go in next to ocommon, but only ocommon's
                    // error text is checked afterwards.
                    dtExportData = oPoaInstruction.poatomarketinstruction(tnDatasessionid, tcCashsettlementfilter, tcPhysicalsettlementfilter, tcDematsettlementfilter,
                        tdPoadate, tcDpid, tnProductpickup, tcDepository, tcTransfercritieria, tcBackend, tdExecutiondate, ocommon, tnTimeselection, tdStartdate, tdEnddate, tnIgnorenbfcfirm, tcNbfcFirmnumber, tnOnlylasclient, tnSpicepoa, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary(), tnCheckholding, multiDP, tcResponseFile, tnOfferforbuy, tcExchangecode, tcBooktype, tcBooktypecode, tnSettlement, tcOperation
                            , tnIgnoreSpanclient, tdTransactiondate, tcScripfilter, tcPoadpid, tcPoadpcode, tnOnlyFinance, tdFinancedate, tnUseallPoaid, tcEarlyPayinsettlement, tnNonpoastocks);

                }
                else if (OptionName == PoaConstants.POAINNBFC)
                {
                    OptionID = (int)OptionMenu.POAINNBFC;
                    sMsg = PoaConstants.POAINEXPORTNBFC + Convert.ToString(tcDpid);
                    dtExportData = oPoaInstruction.NbfcPoatomarketinstruction(tnDatasessionid, tcCashsettlementfilter, tcPhysicalsettlementfilter, tcDematsettlementfilter, tdPoadate, tcDpid, tnProductpickup, tcDepository, tcTransfercritieria, tcBackend, tdExecutiondate, ocommon, tnPoainNbfc,
                           tcSecuritiesFirmnumber, tnOnlylasclient, tnSpicepoa, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary(), tnCheckholding, multiDP, tcResponseFile);
                }

                // This check runs before the XML write and the history entry, so a failed call
                // writes no file and logs nothing.
                if (ErrorHelper.HasError(ocommon.gcErrormessage))
                    throw new Exception(ocommon.gcErrormessage);

                // Formatting a new GUID into POAINTEMPFILE gives each run its own file name, so
                // repeated exports do not overwrite each other.
                DALHelper.DataTableToXml(string.Format(PoaConstants.POAINTEMPFILE, Guid.NewGuid().ToString()), dtExportData);
                new dalLDClassLibrary(modUser).OptionHistory(StaticData.UserName, sMsg, OptionID, PoaConstants.COMPLETED, "", "", 0, true);
                return dtExportData;
            }
            finally
            {
                DBConnection.Kill(ocommon);
            }
        }


        /// <summary>
        /// Logs the option history first and then runs the stock update with mode 1; dalPOAtoBen
        /// calls the same library method with 2. It returns Sucess or EXPORTFAILED, and a library
        /// error throws instead.
        /// </summary>
        public string setPoastkupdate(string tcPoaxmlfile, DateTime tdPoadate)
        {
            try
            {
                int optionid = (int)OptionMenu.ExportPOAInstruc;
                // For example, the message is POAINStatus, a space, then tdPoadate in the
                // DownLoadDate format.
                string sMessage = PoaConstants.POAINStatus + " " + tdPoadate.ToString(ApplicationConstants.DownLoadDate);
                // Because history is written before the update, a COMPLETED entry exists even if
                // the update then fails.
                new dalLDClassLibrary(modUser).OptionHistory(StaticData.UserName, sMessage, optionid, PoaConstants.COMPLETED, "", "", 0, true);

                poainstructions oPoaInstruction = new poainstructions();
                bool isSuccess = oPoaInstruction.setPoastkupdate(tcPoaxmlfile, ocommon, tdPoadate, 1);
                if (ErrorHelper.HasError(ocommon.gcErrormessage))
                    throw new Exception(ocommon.gcErrormessage);

                if (isSuccess)
                    return ApplicationConstants.Sucess;

                return PoaConstants.EXPORTFAILED;
            }
            finally
            {
                DBConnection.Kill(ocommon);
            }
        }
        /// <summary>
        /// Records an OFS or finance status update, logging history before calling the library,
        /// just as setPoastkupdate does.
        /// </summary>
        public string setOFSstatusupdate(string tcPoaxmlfile, DateTime tdPoadate, int tnOptionselected, string tcOption)
        {
            try
            {
            int optionid = 0;
            string sMessage = string.Empty;
            // A tnOptionselected of 1 gives SUCCESS text and any other value gives EXPORTFAILED;
            // the same number is also passed to the library call.
            string sOption = tnOptionselected == 1 ? PoaConstants.SUCCESS : PoaConstants.EXPORTFAILED;

            // Only the exact string "F" selects the finance message and option id 2713; any other
            // value, including null, uses the POA instruction option.
            if (tcOption == "F")
            {
                optionid = 2713;
                sMessage = PoaConstants.Financestatus + sOption + PoaConstants.toFile;
            }
            else
            {
                optionid = (int)OptionMenu.ExportPOAInstruc;
                sMessage = PoaConstants.POAINStatus + sOption + PoaConstants.toFile;
            }
            new dalLDClassLibrary(modUser).OptionHistory(StaticData.UserName, sMessage, optionid, PoaConstants.COMPLETED, "", "", 0, true);
            poainstructions oPoaInstruction = new poainstructions();
            bool isSuccess = oPoaInstruction.setOFSstatusupdate(tcPoaxmlfile, ocommon, tdPoadate, tnOptionselected);
            if (ErrorHelper.HasError(ocommon.gcErrormessage))
                throw new Exception(ocommon.gcErrormessage);

            if (isSuccess)
                return ApplicationConstants.Sucess;

            // When the call returns false without raising an error, the caller gets the current
            // gcErrormessage text rather than a fixed failure string.
            return ocommon.gcErrormessage;
            }
            finally
            {
                DBConnection.Kill(ocommon);
            }
        }

        public DataTable poaExport(int tnDatasessionid, string tcCertificateSubject, string tcDpid, long tnChequeno, int tnLasclients, string tcBackend, int tnHoldingbalance, string tcPoaFile, DateTime tdExecutiondate, int tnSpicePoa, string tcFilepath, int tnMultidp, int tnDirectexport, int tnNsdledpm, int tnSettlementPocket, string tcTransferto, string tcDepository, int tnPrefixformat, int tnReasoncode, string tcReasondesc, int tnPhysicaltransfer, String tcPoadpid, String tcPoadpcode, String tcPrefix, int tnBatchnumber, int tnOfferforbuy, int tnEasiformat, int tnNonpoastocks)
        {
            try
            {
                // A null, empty or whitespace DP id or code is replaced with "**" before it
                // reaches the library.
                if (string.IsNullOrWhiteSpace(tcPoadpid)) { tcPoadpid = "**"; }
                if (string.IsNullOrWhiteSpace(tcPoadpcode)) tcPoadpcode = "**";

                poainstructions oPoaInstruction = new poainstructions();
                DataTable dtData = oPoaInstruction.poaExport(tnDatasessionid, ocommon, tcCertificateSubject, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary(), tcDpid,
                tnChequeno, tnLasclients, tcBackend, tnHoldingbalance, tcPoaFile, tdExecutiondate, tnSpicePoa, tcFilepath, tnMultidp, tnDirectexport, tnNsdledpm,
                            tnSettlementPocket, tcTransferto, tcDepository, tnPrefixformat, tnReasoncode, tcReasondesc, tnPhysicaltransfer, tcPoadpid, tcPoadpcode, tcPrefix, tnBatchnumber, tnOfferforbuy, tnEasiformat, tnNonpoastocks);

                if (ErrorHelper.HasError(ocommon.gcErrormessage))
                    throw new Exception(ocommon.gcErrormessage);

                // A null or zero-row result throws even when the library set no error, so callers
                // never get an empty export table.
                if (dtData == null || dtData.Rows.Count == 0)
                    throw new Exception("Could not generate POA To Transfer");

                // The export is saved under POATOTEMPFILE with a new GUID, just as the market
                // instructions are.
                DALHelper.DataTableToXml(string.Format(PoaConstants.POATOTEMPFILE, Guid.NewGuid().ToString()), dtData);
                return dtData;
            }
            finally
            {
                DBConnection.Kill(ocommon);
            }
        }

        /// <summary>
        /// Passes 0 as the second argument to getCompanyListtable. Unlike the other methods, it has
        /// no finally block that calls DBConnection.Kill.
        /// </summary>
        public DataTable getCompanylist(int tnAngleselection, DateTime tdTransaction, string tcMainstring, string tcSubstring)
        {
            poainstructions oPoaInstruction = new poainstructions();
            DataTable lCompany = oPoaInstruction.getCompanyListtable(tnAngleselection, 0, tcMainstring, tcSubstring, ocommon, tdTransaction);

            if (ErrorHelper.HasError(ocommon.gcErrormessage))
                throw new Exception(ocommon.gcErrormessage);

            return lCompany;
        }
    }
}
