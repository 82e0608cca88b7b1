/*
 * Wraps the poainstructions calls that move POA stock to the beneficiary side: the transfer
 * formula, beneficiary instructions, margin shortfall, SMS data, the export and the stock or
 * pledge update. As in the pay-in class, the constructor opens a connection on one shared
 * ldclasslibrary, and each public method hands it to a single library call. Each method then
 * rethrows any text found in gcErrormessage and passes ocommon to DBConnection.Kill in a finally
 * block. Unlike the pay-in class, it logs no option history. Only Poabenformula saves a table to
 * disk.
 */
using Ldcommon;
using Model;
using Poatoobligation;
using System;
using System.Data;

namespace DAL
{
    public class dalPOAtoBen
    {
        /// <summary>
        /// Shared connection and error carrier. Library routines put failure text in gcErrormessage
        /// rather than throwing.
        /// </summary>
        ldclasslibrary ocommon = null;
        modUser modUser = null;

        public dalPOAtoBen(modUser currUser)
        {
            ocommon = new ldclasslibrary();
            modUser = currUser;
            // The only place the connection is opened; every method here ends by passing ocommon
            // to DBConnection.Kill.
            string connStatus = DBConnection.Initconnection(currUser, ocommon, "");
        }

        /// <summary>
        /// A non-blank pledgee DP code selects the margin pledge update, which takes the pledgee
        /// code and id, the machine IP and the entry location. A blank code selects the plain stock
        /// update with mode 2, which is the only path that uses tdPoadate. Either path throws if
        /// the library set an error.
        /// </summary>
        public bool setPoastkupdate(string tcPoaxmlfile, DateTime tdPoadate, string tcPledgeeDpcode, string tcPledgeeDpid, string tcMarginreqfile, string tcMachineIP, string tcEntryDoneAt)
        {
            try
            {
                bool isSuccess = false;
                Poatoobligation.poainstructions oPoaInstruction = new Poatoobligation.poainstructions();
                // True when no pledgee DP code is given, and true sends the call to the plain
                // stock update below.
                bool isPoatoMargin = string.IsNullOrWhiteSpace(tcPledgeeDpcode);
                if (!isPoatoMargin)
                {
                    // The call hands back its result text; errors on this path show up only
                    // through the gcErrormessage check below, so a return is success.
                    string liML = oPoaInstruction.UpdatePoatoMarginPledge(ocommon, tcPledgeeDpcode, tcPledgeeDpid, tcPoaxmlfile, tcMachineIP, tcEntryDoneAt, true);
                    isSuccess = true;
                }
                else
                    isSuccess = oPoaInstruction.setPoastkupdate(tcPoaxmlfile, ocommon, tdPoadate, 2);

                if (ErrorHelper.HasError(ocommon.gcErrormessage))
                    throw new Exception(ocommon.gcErrormessage);

                return isSuccess;
            }
            finally
            {
                DBConnection.Kill(ocommon);
            }
        }
        /// <summary>
        /// Forwards the filters to the beneficiary instruction routine with ocommon and two fresh
        /// ldclasslibrary objects, then returns the table unchanged after the error check.
        /// </summary>
        public DataTable poatobeninstruction(int tnDatasessionid, DateTime tdPoadate, string tcDpid, int tnProductpickup, string tcDepository, string tcTransfercritieria,
                                        string tcBackend, DateTime tdExecutiondate, int tnBenapprovedscrips, int tnIlliquidscrips, string tcBendpid
                                        , string tcBendpcode, DateTime tdMarketdate, DateTime tdIlldate, string tcExchangecode, string tcBooktypecode, Int32 tnSebimtfapprovedscrips, Int32 tnOnlySebimtfclients, Int32 tnOnlyApprovedScrips, int tnAngleselection, string ImportfileName)
        {
            try
            {
                poainstructions oPoaInstruction = new poainstructions();
                DataTable dtExportData = oPoaInstruction.poatobeninstruction(tnDatasessionid, tdPoadate, tcDpid, tcDepository,
                 tcBackend, tdExecutiondate, ocommon, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary(), tnBenapprovedscrips, tnIlliquidscrips,
                 tcBendpid, tcBendpcode, tdMarketdate, tdIlldate, tcExchangecode, tcBooktypecode, tnSebimtfapprovedscrips, tnOnlySebimtfclients, tnOnlyApprovedScrips, tnAngleselection, ImportfileName);

                if (ErrorHelper.HasError(ocommon.gcErrormessage))
                    throw new Exception(ocommon.gcErrormessage);

                return dtExportData;
            }
            finally
            {
                DBConnection.Kill(ocommon);
            }
        }

        /// <summary>
        /// The library reads the POA XML file named here and applies the span shortfall option.
        /// </summary>
        public DataTable poatobenmarginshortfall(string tcPoaxmlfile, DateTime tdPoadate, int tnSpanshortfall)
        {
            try
            {
                poainstructions oPoaInstruction = new poainstructions();
                DataTable dtExportData = oPoaInstruction.poatobenmarginshortfall(tcPoaxmlfile, ocommon, tdPoadate, tnSpanshortfall);

                if (ErrorHelper.HasError(ocommon.gcErrormessage))
                    throw new Exception(ocommon.gcErrormessage);

                return dtExportData;
            }
            finally
            {
                DBConnection.Kill(ocommon);
            }
        }

        /// <summary>
        /// Builds the SMS table from the beneficiary XML file given in tcPoabenXmlfile.
        /// </summary>
        public DataTable poatobenSms(string tcPoabenXmlfile)
        {
            try
            {
                poainstructions oPoaInstruction = new poainstructions();
                DataTable dtExportData = oPoaInstruction.poatobenSms(ocommon, tcPoabenXmlfile);

                if (ErrorHelper.HasError(ocommon.gcErrormessage))
                    throw new Exception(ocommon.gcErrormessage);

                return dtExportData;
            }
            finally
            {
                DBConnection.Kill(ocommon);
            }
        }

        /// <summary>
        /// Runs the transfer formula and returns the whole DataSet. After the error check, it also
        /// saves the second table to the download folder.
        /// </summary>
        public DataSet Poabenformula(int tnDatasessionid, int tnAngleselection, DateTime tdTransactiondate, DateTime tdEffectivedate,
                DateTime tdFinupto, int tnIgnoreamount, string tcDematsettlementfilter, string tcBackend, short tnDisplayledgerbalances, short tnClearbalance,
                short tnIgnorefirmnumber, string tcFirmfilter, short tnIncludefobal, string tcBranchFilter, string tcDematdetails, int tnIncludemargin, string tcCashsettlementfilter
            , Double tnHaircut, Double tnIgnorevalfactor, string tcXmlFile, DateTime tdPoadate, int tnTransfermodeclearance, DateTime tdSpandate, int tnIgnoreSebimtf)
        {
            try
            {
                poainstructions oPoaInstruction = new poainstructions();
                DataSet dsStatus = oPoaInstruction.Poabenformula(tnDatasessionid, tnAngleselection, tdTransactiondate, tdEffectivedate,
                    tdFinupto, tnIgnoreamount, tcDematsettlementfilter, tcBackend, tnClearbalance, tnIgnorefirmnumber,
                    tnIncludefobal, ocommon, tcDematdetails, tnIncludemargin, tcCashsettlementfilter, new Ldcommon.ldclasslibrary(), tnHaircut, tnIgnorevalfactor, tcXmlFile, tdPoadate, tnTransfermodeclearance, tdSpandate, tnIgnoreSebimtf);

                if (ErrorHelper.HasError(ocommon.gcErrormessage))
                    throw new Exception(ocommon.gcErrormessage);

                string s = bllBase.getDownloadPath();
                // Indexing Tables[1] needs at least two tables in the set; with fewer the indexer
                // throws. WriteSchema keeps the column types in the file, and the GUID in
                // pobformula{GUID}.xml keeps each run's file name distinct.
                dsStatus.Tables[1].WriteXml(string.Format("{0}pobformula{1}.xml", bllBase.getDownloadPath(), Guid.NewGuid()), XmlWriteMode.WriteSchema);
                return dsStatus;
            }
            finally
            {
                DBConnection.Kill(ocommon);
            }
        }

        /// <summary>
        /// Passes the export settings to Poatobenexport with ocommon and one fresh ldclasslibrary,
        /// and returns the resulting table once no error text is set.
        /// </summary>
        public DataTable Poatobenexport(string tcCertificateSubject, string tcDpid, string tcDepository, string tcPoadepository, string tcPoaXmlfile,
                       DateTime tdExecutiondate, string tcExchangecode, string tcBooktype, string tcBooktypecode, Int32 tnSettlement, string tcExchangeOperation, Int32 tnSpicePoa,
                       long tnChequeno, String tcPoadpid, Int32 tnDirectexport, Int32 tnNsdledpm, String tcDpcode, Int32 tnSettlementPocket, string tcLastExportedFile, string tcFilepath, string tcReasoncode, string tcReasondesc, int tnPhysicaltransfer, int tnPrefixformat, string tcPrefix, string tcPoadpcode)
        {
            try
            {
                poainstructions oPoaInstruction = new poainstructions();
                DataTable dtExportData = oPoaInstruction.Poatobenexport(tcCertificateSubject, ocommon, new Ldcommon.ldclasslibrary(), tcDpid, tcDepository, tcPoadepository,
                   tcPoaXmlfile, tdExecutiondate, tcExchangecode, tcBooktype, tcBooktypecode, tnSettlement, tcExchangeOperation, tnSpicePoa, tnChequeno, tcPoadpid, tnDirectexport, tnNsdledpm,
                   tcDpcode, tnSettlementPocket, tcFilepath, tcReasoncode, tcReasondesc, tnPhysicaltransfer, tnPrefixformat, tcPrefix, tcPoadpcode);

                if (ErrorHelper.HasError(ocommon.gcErrormessage))
                    throw new Exception(ocommon.gcErrormessage);

                return dtExportData;
            }
            finally
            {
                DBConnection.Kill(ocommon);
            }
        }
    }
}
