/*
 * Imports a payment request file and returns two compressed lists in one container. The file is
 * first copied to the server through dalPaymentReqImport using the user's file directory, and the
 * returned table is mapped to client code and notes only. A second data-layer call then reads the
 * full payment details, which are mapped with all request, bank and margin fields. Both lists are
 * packed with the full-details list first and the import list second, so callers unpacking by
 * position depend on that order.
 */
using BLL;
using DAL;
using System;
using System.Data;
using System.Linq;
using Model;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Mail;
using DocumentFormat.OpenXml.Bibliography;


namespace BLL
{
    
    public class bllPaymentReqImport : BllDisposable
    {
       
       [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser CurrUserObj { get; set; }

        public bllPaymentReqImport(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// tcFilename, tnIgnorepay and lcmainfilename go straight to the copy call together with
        /// the directory from bllCommon.filedirectory.
        /// </summary>
        public clsZipFile getPaymentRequestImport(string tcFilename, int tnIgnorepay, string lcmainfilename)
        {
            DataSet vValues = new DataSet();
            DataTable vDataTable = new DataTable();
            List<PaymentReqImportSC> lPaymentReqImportSCWithError = new List<PaymentReqImportSC>();
            List<PaymentReqImportSC> lPaymentReqImportSCwithoutError = new List<PaymentReqImportSC>();

            vDataTable = new dalPaymentReqImport(CurrUserObj).CopytoServer(tcFilename, tnIgnorepay, lcmainfilename, bllCommon.filedirectory(CurrUserObj));

            lPaymentReqImportSCwithoutError = fnPaymentReqImportView(vDataTable);

            vValues = new dalPaymentReqImport(CurrUserObj).getPaymentDetails();
            // Only the first table of the payment-details DataSet is mapped.
            lPaymentReqImportSCWithError = fnPaymentReqImportViewWithNoError(vValues.Tables[0]);

            // Container order is fixed: index 0 holds the full payment details, index 1 the import
            // result.
            List<ListContainer> vListCollection = Compressor.AddCollection(new[] {
                Compressor.ExeByte<List<PaymentReqImportSC>>(lPaymentReqImportSCWithError, ""), Compressor.ExeByte<List<PaymentReqImportSC>>(lPaymentReqImportSCwithoutError, "")
            });
            return Compressor.Execute(vListCollection, true, false , "");
        }

        /// <summary>
        /// Maps each row into a fully populated PaymentReqImportSC, taking the client name from
        /// cname and the transfer mode from cbankmodetransfer; every listed column must exist in
        /// the table or the row indexer throws.
        /// </summary>
        private List<PaymentReqImportSC> fnPaymentReqImportViewWithNoError(DataTable vDataTable)
        {
            List<PaymentReqImportSC> lPaymentReqImportSC = null;
            try
            {
                lPaymentReqImportSC = vDataTable.Rows.Cast<DataRow>().Select(vrows => new PaymentReqImportSC
                {
                    dRequestdate = bllBase.DateTime(vrows["drequestdate"]),
                    nTokennumber = bllBase.Int32(vrows["ntokennumber"]),
                    cClientcode = bllBase.String(vrows["cclientcode"], true),
                    cClientname = bllBase.String(vrows["cname"], true),
                    nAmountrequested = bllBase.Double(vrows["namountrequested"]),
                    nproductcode = bllBase.Int32(vrows["nproductcode"]),
                    cBankcode = bllBase.String(vrows["cbankcode"], true),
                    cBankmodeoftransfer = bllBase.String (vrows["cbankmodetransfer"], true),
                    cBankaccountnumber = bllBase.String(vrows["cbankaccountnumber"], true),
                    cIfsccode = bllBase.String(vrows["cifsccode"], true),
                    nnetavailablemargin = bllBase.Double(vrows["nnetavailablemargin"]),
                    ngrossexposure = bllBase.Double(vrows["ngrossexposure"]),
                    ncurrentpercentage = bllBase.Double(vrows["ncurrentpercentage"]),
                    ntodaydrcr = bllBase.Double(vrows["ntodaydrcr"]),
                    nforthdrcr = bllBase.Double(vrows["nforthdrcr"]),
                    naccruedinterest = bllBase.Double(vrows["naccruedinterest"]),
                    ncreditgiven = bllBase.Double(vrows["ncreditgiven"]),
                    npercentage = bllBase.Double(vrows["npercentage"]),
                    napprovedcredit = bllBase.Double(vrows["napprovedcredit"]),
                    crequestprocessed = bllBase.String(vrows["crequestprocessed"], true),
                    crequestedby = bllBase.String(vrows["crequestedby"], true),
                    capprovedby = bllBase.String(vrows["capprovedby"], true),
                    cvouchernumber = bllBase.String(vrows["cvouchernumber"], true),
                    cusernotes = bllBase.String(vrows["cusernotes"], true),
                    cstatus = bllBase.String(vrows["cstatus"], true)
                }).ToList();
            }
            finally { }
            return lPaymentReqImportSC;
        }

        /// <summary>
        /// Fills only client code and notes, with notes read from cnotes into cusernotes, leaving
        /// all other fields at their defaults; an empty table gives an empty list.
        /// </summary>
        private List<PaymentReqImportSC> fnPaymentReqImportView(DataTable vDataTable)
        {
            List<PaymentReqImportSC> lPaymentReqImportSC = null;
            try
            {
                lPaymentReqImportSC = vDataTable.Rows.Cast<DataRow>().Select(vrows => new PaymentReqImportSC
                {
                    cClientcode = bllBase.String(vrows["cclientcode"], true),
                    cusernotes = bllBase.String(vrows["cnotes"], true)
                }).ToList();
            }
            finally { }
            return lPaymentReqImportSC;
        }
    }
}
