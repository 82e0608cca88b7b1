/*
 * Fetches the merged contract data set with one data-layer call for all the given filters and
 * packages it, with no per-exchange split, per-contract task, print or digital-file step.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;

namespace BLL
{
    /// <summary>
    /// The merged contract note print that bllInstitutionalsumm's rate update calls and no file holds,
    /// written from its callers: the first arguments are those of the data layer's MergedContract (the
    /// filters, dates and contract options, in its order), the rest the print's settings. The notes'
    /// data set is written to the download folder (MergedContract_&lt;id&gt;.xml) and handed back zipped.
    /// </summary>
    public partial class bllContracts
    {
        /// <summary>
        /// The transaction date is passed as both the from date and the to date. The value 0 goes
        /// in the slot after tnOnlyQrcodeclients, which the data layer's other caller fills with
        /// its fast-method setting.
        /// </summary>
        public clsZipFile MergedContract(string tcCashsettlementfilter, string tcFosettlementfilter, string tcSettlementfilter, string tcLedgerfilter,
            string tcDigitalfilter, string tcContractFilter, string tcBillChargesFilter, string tcClientfilter, string tcExchangefilter,
            DateTime tdTransactiondate, int tnPrintbouncedcontract, int tnOnlyfailures, int tnAnglselection, bool tlContbillcombine,
            string tcExchangeOperation, string tcScripfilter, int tnSortorder, int tnEntirecontract, double tnStartcontractno,
            double tnEndcontractno, int tnIgnoresubbroker, int tnIgnoreeconfirm, int tnIgnoreFamily, string tcCliinstfilter,
            int tnIgnoreinstitution, string tcStartClientCode, string tcEndClientCode, string tcDeliverystatus, int tnPrintatHo,
            out DataSet vpDataSet, out string vAttachmentFile, out List<string> vMergeOrders, out string vFirmDetails,
            bool tblasttradedt, out string vFolderPath, int tnSettlement, string tcStartclientname, string tcEndclientname,
            string tcOutput, string tcOptionType, string tcPrinter, int tnClubbedmastersettings, string tcFileLocation,
            int tnNoofCopies, int tnGSTContract, string tcBuysellindicator, int tnContractOption, int tnEnableclearcorp,
            int tnGlobalcontract, int tnSegment, int tnExcludeGstclients, int tnOnlyQrcodeclients, bool MessageFlag,
            bool tlYearendcontract, bool lbNoDetails, int tnClearingmethod, int tnPrintAnnx, int tnPrintsummary,
            int tnOnlycommodityclients, string tcCommodity)
        {
            // The data layer's own XML name is returned in lcXmlFileName; the attachment below is
            // named separately.
            string lcXmlFileName;
            vpDataSet = new DAL.dalContracts(CurrUserObj).MergedContract(tcCashsettlementfilter, tcFosettlementfilter, tcSettlementfilter,
                tcLedgerfilter, tcDigitalfilter, tcContractFilter, tcBillChargesFilter, tcClientfilter, tcExchangefilter, tdTransactiondate,
                tnPrintbouncedcontract, tnOnlyfailures, tnAnglselection, tlContbillcombine, tcExchangeOperation, tcScripfilter, tnSortorder,
                tnEntirecontract, tnStartcontractno, tnEndcontractno, tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily, tcCliinstfilter,
                tnIgnoreinstitution, tcStartClientCode, tcEndClientCode, out lcXmlFileName, tblasttradedt, tcDeliverystatus, tnPrintatHo,
                tlYearendcontract, tdTransactiondate, tdTransactiondate, tnClubbedmastersettings, tcBuysellindicator, tcStartclientname,
                tcEndclientname, MessageFlag, tcOptionType, tnGSTContract, tnGlobalcontract, tnSegment, tnEnableclearcorp, tnExcludeGstclients,
                tnOnlyQrcodeclients, 0, lbNoDetails, tnClearingmethod, tnPrintAnnx, tnPrintsummary, tnOnlycommodityclients);
            // The folder path is returned to the caller and also used directly as the attachment's
            // prefix, so it must end with a path separator.
            vFolderPath = bllBase.getDownloadPath("", false);
            vFirmDetails = string.Empty;
            string lcName = "MergedContract_" + Guid.NewGuid().ToString();
            vAttachmentFile = vFolderPath + lcName + ".xml";
            (vpDataSet ?? new DataSet()).WriteXml(vAttachmentFile, XmlWriteMode.WriteSchema);
            // vMergeOrders lists only this one XML file, and vFirmDetails stays empty.
            vMergeOrders = new List<string> { vAttachmentFile };
            // The zip takes the same GUID-based name as the XML file inside it.
            return Compressor.createZip(lcName, vAttachmentFile);
        }
    }
}
