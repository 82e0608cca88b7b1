/*
 * Converts the rows of a DataTable into lists of model objects for three lookups: POA/non-POA flag
 * rows, RMS category rows and trader login rows. Each method takes the same path: when the
 * reporting type is KYC, a LINQ query projects each row into a new model object and the result is
 * turned into a list. A property is filled from a column only if the table has that column;
 * otherwise it gets an empty string, zero or the default date. Any other reporting type returns an
 * empty list. The methods share no state and can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Model;



namespace BLL
{
    public partial class bllTerminal : BllDisposable
    {
        /// <summary>
        /// Returns one poanonpoaflag per row of dt, in row order. For example, a three-row table
        /// with KYC gives three objects, while any other reporting type gives an empty list and
        /// never null.
        /// </summary>
        public List<Model.poanonpoaflag> getTerminalPOANONPOAFlag(DataTable dt, bllCommon.enumReportingTypeNSE eReportingType)
        {
            // This empty list is returned for every reporting type other than KYC, so callers can
            // iterate the result without a null check.
            List<Model.poanonpoaflag> masterListRowSetter = new List<Model.poanonpoaflag>();

            if (eReportingType == bllCommon.enumReportingTypeNSE.KYC)
            {
                // Columns.Contains tests the table, not the row, so the same choice holds for
                // every row. If the table lacks "scripcode", cScripcode is "" on every object and
                // no error is raised.
                var result = from q in dt.AsEnumerable()

                             select new Model.poanonpoaflag()
                             {
                                 cClientcode = dt.Columns.Contains("ACBENEFCCODE") ? bllBase.String(q["ACBENEFCCODE"]) : "",
                                 cBranchcode = dt.Columns.Contains("cbranchcode") ? bllBase.String(q["cbranchcode"]) : "",
                                 cClientname = dt.Columns.Contains("CLIENTNAME") ? bllBase.String(q["CLIENTNAME"]) : "",
                                 cFamilycode = dt.Columns.Contains("familycode") ? bllBase.String(q["familycode"]) : "",
                                 cSubcode = dt.Columns.Contains("subcode") ? bllBase.String(q["subcode"]) : "",
                                 cSubfamily = dt.Columns.Contains("subfamily") ? bllBase.String(q["subfamily"]) : "",
                                 cDealercode = dt.Columns.Contains("dealercode") ? bllBase.String(q["dealercode"]) : "",
                                 cTeamleader = dt.Columns.Contains("teamleader") ? bllBase.String(q["teamleader"]) : "",
                                 cIntroducercode = dt.Columns.Contains("introducercode") ? bllBase.String(q["introducercode"]) : "",
                                 cRelationshipcode = dt.Columns.Contains("relationshipcode") ? bllBase.String(q["relationshipcode"]) : "",
                                 cScripcode = dt.Columns.Contains("scripcode") ? bllBase.String(q["scripcode"]) : "",
                                 cScripname = dt.Columns.Contains("scripname") ? bllBase.String(q["scripname"]) : "",
                                 cIsincode = dt.Columns.Contains("isincode") ? bllBase.String(q["isincode"]) : "",
                                 cClientdpcode = dt.Columns.Contains("cbenefcm") ? bllBase.String(q["cbenefcm"]) : "",
                                 cClientdpid = dt.Columns.Contains("cbenefid") ? bllBase.String(q["cbenefid"]) : "",
                                 dDtoftran = dt.Columns.Contains("DTOFTRAN") ? bllBase.DateTime(q["DTOFTRAN"]) : default(DateTime),
                                 nQuantity = dt.Columns.Contains("TRANQTY") ? bllBase.Double(q["TRANQTY"]) : (double)0,
                                 nPayinstock = dt.Columns.Contains("CTRANTYPE") ? bllBase.Double(q["CTRANTYPE"]) : (double)0,
                                 nProductcode = dt.Columns.Contains("dpbalqty") ? bllBase.Int32(q["dpbalqty"]) : 0,
                                 cMarginbenefit = dt.Columns.Contains("dpcharge2") ? bllBase.String(q["dpcharge2"]) : "",
                                 nPledgestock = dt.Columns.Contains("TotalPledgedQty") ? bllBase.Double(q["TotalPledgedQty"]) : (double)0,
                                 nUsablepledgestock = dt.Columns.Contains("CPI") ? bllBase.Double(q["CPI"]) : (double)0,
                                 nEarmarkquantity = dt.Columns.Contains("TRANCODE") ? bllBase.Double(q["TRANCODE"]) : (double)0,
                                 nUnpledgeqty = dt.Columns.Contains("cliuniqueid") ? bllBase.Double(q["cliuniqueid"]) : (double)0,
                                 nBlockedqty = dt.Columns.Contains("PIMSID") ? bllBase.Double(q["PIMSID"]) : 0,
                                 nEdisnumber = dt.Columns.Contains("hmmiid") ? bllBase.Int32(q["hmmiid"]) : 0,
                             };


                // ToList runs the deferred query at this point, so every row is converted inside
                // this method and any conversion failure surfaces from this call.
                return result.ToList();
            }

            return masterListRowSetter;
        }

        /// <summary>
        /// Builds one rmscatlookup per row for KYC, otherwise an empty list. cClientCode and
        /// cClientcode both receive ACBENEFCCODE, so either property yields the same client code.
        /// </summary>
        public List<Model.rmscatlookup> GetRMSCatLookUp(DataTable dt, bllCommon.enumReportingTypeNSE eReportingType)
        {
            List<rmscatlookup> masterListRowSetter = new List<rmscatlookup>();
            if (eReportingType == bllCommon.enumReportingTypeNSE.KYC)
            {
                var result = from q in dt.AsEnumerable()

                             select new rmscatlookup()
                             {
                                 cClientCode = dt.Columns.Contains("ACBENEFCCODE") ? bllBase.String(q["ACBENEFCCODE"]) : "",
                                 NCOMBINEDLIMIT = dt.Columns.Contains("combinedLimit") ? bllBase.Double(q["combinedLimit"]) : (double)0,
                                 NEXPOSURELIMIT = dt.Columns.Contains("exposureLimit") ? bllBase.Double(q["exposureLimit"]) : (double)0,
                                 nBork = dt.Columns.Contains("brokerage") ? bllBase.Double(q["brokerage"]) : (double)0,
                                 ncharges = dt.Columns.Contains("charges") ? bllBase.Double(q["charges"]) : (double)0,
                                 nPrice = dt.Columns.Contains("price") ? bllBase.Double(q["price"]) : (double)0,
                                 cBranchcode = BLLConverter.GetString(q, "cbranchcode"),
                                 cAppannumber = dt.Columns.Contains("appanno") ? bllBase.String(q["appanno"]) : "",
                                 cClientcode = dt.Columns.Contains("ACBENEFCCODE") ? bllBase.String(q["ACBENEFCCODE"]) : "",
                                 cTerminalcode = dt.Columns.Contains("terminalcode") ? bllBase.String(q["terminalcode"]) : "",
                                 Fibsacct = dt.Columns.Contains("fibsacct") ? bllBase.String(q["fibsacct"]) : "",
                                 cFamily = dt.Columns.Contains("family") ? bllBase.String(q["family"]) : "",
                                 cSubcode = dt.Columns.Contains("subcode") ? bllBase.String(q["subcode"]) : "",
                                 cSubFamily = dt.Columns.Contains("subfamily") ? bllBase.String(q["subfamily"]) : "",
                                 cDealercode = dt.Columns.Contains("dealercode") ? bllBase.String(q["dealercode"]) : "",
                                 cTeamleader = dt.Columns.Contains("teamleader") ? bllBase.String(q["teamleader"]) : "",
                                 cIntroducercode = dt.Columns.Contains("introducercode") ? bllBase.String(q["introducercode"]) : "",
                                 cRelationshipcode = dt.Columns.Contains("relationshipcode") ? bllBase.String(q["relationshipcode"]) : "",
                                 cClientpanno = dt.Columns.Contains("panno") ? bllBase.String(q["panno"]) : "",
                                 cSegment = dt.Columns.Contains("segment") ? bllBase.String(q["segment"]) : "",
                                 cOperation = dt.Columns.Contains("operation") ? bllBase.String(q["operation"]) : "",
                                 cContacperson = BLLConverter.GetString(q, "contact_person")
                             };


                return result.ToList();
            }

            // Non-KYC reporting types get this empty list rather than null.
            return masterListRowSetter;
        }
        
        /// <summary>
        /// Reuses rmscatlookup for trader login rows and stores several columns in properties whose
        /// names don't match them. For example, CONTACT_NUMBER goes into cPangir, dpid into
        /// CMOBILE, cbi_panno into CUCCCATEGORY and pangir_no into CPANGIR, and consumers must read
        /// the properties by this mapping.
        /// </summary>
        public List<Model.rmscatlookup> GetTraderLogin(DataTable dt, bllCommon.enumReportingTypeNSE eReportingType)
        {
            List<rmscatlookup> masterListRowSetter = new List<rmscatlookup>();
            if (eReportingType == bllCommon.enumReportingTypeNSE.KYC)
            {
                var result = from q in dt.AsEnumerable()

                             select new rmscatlookup()
                             {
                                 cClientCode = dt.Columns.Contains("ACBENEFCCODE") ? bllBase.String(q["ACBENEFCCODE"]) : "",
                                 cclientname = dt.Columns.Contains("ACBENFNAME") ? bllBase.String(q["ACBENFNAME"]) : "",
                                 cTermcode = dt.Columns.Contains("traderlogin") ? bllBase.String(q["traderlogin"]) : "",
                                 dTradeDate = bllBase.DateTime(q["validfrom"]),
                                 image = bllBase.Byte(q["is_broker_proprietorship"]),
                                 cPangir = dt.Columns.Contains("CONTACT_NUMBER") ? bllBase.String(q["CONTACT_NUMBER"]) : "",
                                 cUccClientcategory = dt.Columns.Contains("ucc_client_category") ? bllBase.String(q["ucc_client_category"]) : "",
                                 cCommodity = dt.Columns.Contains("default_mcx_participant") ? bllBase.String(q["default_mcx_participant"]) : "",
                                 cContractSpec = dt.Columns.Contains("default_ncdex_participant") ? bllBase.String(q["default_ncdex_participant"]) : "",
                                 CMOBILE = dt.Columns.Contains("dpid") ? bllBase.String(q["dpid"]) : "",
                                 CUCCCATEGORY = dt.Columns.Contains("cbi_panno") ? bllBase.String(q["cbi_panno"]) : "",
                                 CPANGIR = dt.Columns.Contains("pangir_no") ? bllBase.String(q["pangir_no"]) : "",
                                 Cincentivetype = dt.Columns.Contains("incentive_type") ? bllBase.String(q["incentive_type"]) : ""
                             };


                // Materializes the query here, so the rows are read and converted only once, at
                // this point.
                return result.ToList();
            }

            // Returned unchanged for any reporting type other than KYC.
            return masterListRowSetter;
        }
    }
}
