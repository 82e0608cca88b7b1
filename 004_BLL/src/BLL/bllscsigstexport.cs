/*
 * Exports GST invoice lines and client ad hoc charge records for a date range as compressed
 * payloads. Each public method asks the data-access object, created with the current user, for a
 * table covering the start and end dates. It maps the rows to model objects with a private
 * converter and passes the list to Compressor.Execute. The two paths share only the stored user
 * and do not depend on any call order.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public class bllScsigstexport : BllDisposable
    {
        public bllScsigstexport(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        modUser CurrUserObj { get; set; }
        
        /// <summary>
        /// The start and end dates go to the data layer unchanged; any date filtering is done by
        /// that query.
        /// </summary>
        public clsZipFile getscsigstexp(DateTime tdStartdate, DateTime tdEnddate)
        {
            try
            {
                DataTable ldt_Cancelled = null;
                { ldt_Cancelled = new DAL.dalSCSIGstExport(CurrUserObj).GetGstdetails(tdStartdate, tdEnddate); }
                List<scsigstexp> lcol = getGstdetail(ldt_Cancelled);
                return Compressor.Execute(getGstdetail(ldt_Cancelled), true, false, "");
            }
            finally
            {

            }
        }
        /// <summary>
        /// Follows the same fetch, map and compress path as getscsigstexp, but uses the ad hoc
        /// charge query and the ClientAdhocDtl mapping.
        /// </summary>
        public clsZipFile getClientAdhocDtls(DateTime tdStartdate, DateTime tdEnddate)
        {
            try
            {
                DataTable ldt_Cancelled = null;
                { ldt_Cancelled = new DAL.dalSCSIGstExport(CurrUserObj).getClientAdhocDtls(tdStartdate, tdEnddate); }
                List<ClientAdhocDtl> lcol = getClientAdhocDtl(ldt_Cancelled);
                return Compressor.Execute(lcol, true, false, "");
            }
            finally
            {

            }
        }
        /// <summary>
        /// There is no null check, so the table must be non-null; a table with no rows gives an
        /// empty list.
        /// </summary>
        private List<scsigstexp> getGstdetail(DataTable vDatatable)
        {
            List<scsigstexp> lcol = new List<scsigstexp>();
            // Column names must match the query exactly, including "Sgst/ugstamount" with its
            // slash; SacCOde becomes an Int32, while Invoicenumber is kept as a string.
            lcol = vDatatable.Rows.Cast<DataRow>().Select(ldr => new scsigstexp
            {
                cMmyyyy=bllBase.String(ldr["Mmyyyy"],true),
                cFirmgstno=bllBase.String(ldr["Firmgstno"], true),
                nInvoicenumber = bllBase.String(ldr["Invoicenumber"], true),
                dTranDate = bllBase.DateTime(ldr["TranDate"]),
                cClientgstno = bllBase.String(ldr["Clientgstno"], true),
                cClientname = bllBase.String(ldr["Clientname"], true),
                cClientcode = bllBase.String(ldr["Clientcode"],true),
                cClientstate = bllBase.String(ldr["Clientstate"], true),
                nSacCOde = bllBase.Int32(ldr["SacCOde"]),
                cServiceType = bllBase.String(ldr["ServiceType"], true),
                nGSTtaxableAmt = bllBase.Double(ldr["GSTtaxableAmt"]),
                nigstpercent = bllBase.Double(ldr["igstpercent"]),
                nIgstamount = bllBase.Double(ldr["Igstamount"]),
                ncgstpercent = bllBase.Double(ldr["cgstpercent"]),
                nCgstAmount = bllBase.Double(ldr["CgstAmount"]),
                nsgstpercent = bllBase.Double(ldr["sgstpercent"]),
                nSgstugstamount = bllBase.Double(ldr["Sgst/ugstamount"]),
                ntotalAmount = bllBase.Double(ldr["totalAmount"]),
            }).ToList();
            return lcol;
        }

        /// <summary>
        /// Maps each ad hoc row to one object, with the transaction date as DateTime and both
        /// amounts as double; a null table is not allowed here either.
        /// </summary>
        private List<ClientAdhocDtl> getClientAdhocDtl(DataTable vDatatable)
        {
            List<ClientAdhocDtl> lcol = new List<ClientAdhocDtl>();
            lcol = vDatatable.Rows.Cast<DataRow>().Select(ldr => new ClientAdhocDtl
            {
                DTRANSACTIONDATE = bllBase.DateTime(ldr["DTRANSACTIONDATE"]),
                CCLIENTCODE = bllBase.String(ldr["CCLIENTCODE"], true),
                CCLIENTNAME = bllBase.String(ldr["CCLIENTNAME"], true),
                CBRANCH = bllBase.String(ldr["CBRANCH"], true),
                NCHARGEAMOUNT = bllBase.Double(ldr["NCHARGEAMOUNT"]),
                NPISAMOUNT = bllBase.Double(ldr["NPISAMOUNT"]),
            }).ToList();
            return lcol;
        }
    }
}
