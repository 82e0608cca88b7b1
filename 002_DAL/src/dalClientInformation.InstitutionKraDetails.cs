/*
 * Loads a client's or institution's stored settings and returns them as model objects. Each public
 * method makes one lookup through dalAddonString.getString, passing a dtAddon.Clients selector and
 * a single code. It then maps the first row of the returned DataTable onto a new object from
 * Model. Most columns are read by name and converted with the bllBase helpers String, Int32,
 * Double or DateTime. A few columns instead go through dalAddonString.Trans, which also receives
 * the whole table and the row. The methods share no state, so they can be called in any order.
 */
using Model;
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalClientInformation : DalDispose
    {
        /// <summary>
        /// Returns the institution-level parameters for one bank code, taken from the
        /// drpInstitutional lookup.
        /// </summary>
        public InstitutionalParameterSC GetInstitutionalParameter(string p_bankcode)
        {
            // The bank code is the only key passed in; the third argument is always an empty
            // string in this file.
            DataTable l_bankDetail = dalAddonString.getString(dtAddon.Clients.drpInstitutional, p_bankcode, "");
            // Builds the mapping as a local lambda that captures l_bankDetail. This lets the Trans
            // calls inside it reach the same table the row came from. DataRow's string indexer
            // throws if a named column is missing, so any column rename in the lookup must be
            // matched here.
            Func<DataRow, InstitutionalParameterSC> InstitutionalParameterSC_Map = row1 => new InstitutionalParameterSC
            {
                Line1 = bllBase.String(row1["Line1"]),
                Line2 = bllBase.String(row1["Line2"]),
                Line3 = bllBase.String(row1["Line3"]),
                Line4 = bllBase.String(row1["Line4"]),
                Line5 = bllBase.String(row1["Line5"]),
                Cbsecustodian = bllBase.String(row1["Cbsecustodian"]),
                Cnsecustodian = bllBase.String(row1["Cnsecustodian"]),
                Parentscheme = bllBase.Int32(row1["Parentscheme"]),
                Backofficecode = bllBase.String(row1["Backofficecode"]),
                Ctaxesallinclusive = dalAddonString.Trans("ctaxesallinclusive", l_bankDetail, row1),
                Cbankcode = bllBase.String(row1["Cbankcode"]),
                Cbsefocustodian = bllBase.String(row1["Cbsefocustodian"]),
                Cnsefocustodian = bllBase.String(row1["Cnsefocustodian"]),
                Ccmcxcashparticipant = bllBase.String(row1["Ccmcxcashparticipant"]),
                Ccmcxcashfoparticipant = bllBase.String(row1["Ccmcxcashfoparticipant"]),
                CNseCurrparticipant = bllBase.String(row1["CNseCurrparticipant"]),
                CBseCurrparticipant = bllBase.String(row1["CBseCurrparticipant"]),
                Ccstpprovider = bllBase.String(row1["Ccstpprovider"]),
                Clientexchangecode = bllBase.String(row1["Clientexchangecode"]),
                Custodiansebiregno = bllBase.String(row1["Custodiansebiregno"]),
                Comgeoacronym = bllBase.String(row1["Comgeoacronym"]),
                Stptradebreakup = dalAddonString.Trans("stptradebreakup", l_bankDetail, row1),
                Sebiregistration = bllBase.String(row1["Sebiregistration"]),
                Nmarginalclient = bllBase.Int32(row1["Nmarginalclient"]),
                Nomegoclient = bllBase.Int32(row1["Nomegoclient"]),
                CFundManagerCode = bllBase.String(row1["CFundManagerCode"]),
                CDomicile = bllBase.String(row1["CDomicile"]),
                COutputflag = dalAddonString.Trans("coutputflag", l_bankDetail, row1),
                nTdsonbrokerage = bllBase.Int32(row1["nTdsonbrokerage"]),
            };
            // Only row index 0 is mapped: if the lookup returns three rows, the other two are
            // ignored. An empty table makes Rows[0] throw rather than return an empty object.
            return InstitutionalParameterSC_Map(l_bankDetail.Rows[0]);
        }


        /// <summary>
        /// Returns one client's KRA-related details from the drpKraClient lookup, keyed by client
        /// code.
        /// </summary>
        public KraClientDetailsSC GetKraClientDetails(string p_strclientcode)
        {
            // The same getString pattern as the institutional lookup, with the client code as the
            // key.
            DataTable l_dtKraClient = dalAddonString.getString(dtAddon.Clients.drpKraClient, p_strclientcode, "");
            // Property names and column names differ here; for example, Centitycode is filled from
            // the column "entitycode". The left side follows the model and the right side follows
            // the lookup's result, so each side must be changed separately. The date columns go
            // through bllBase.DateTime, while CPoliticalRelation alone goes through Trans.
            Func<DataRow, KraClientDetailsSC> KraClientDetailsSC_Map = row1 => new KraClientDetailsSC
            {
                Centitycode = bllBase.String(row1["entitycode"]),
                Centitydesc = bllBase.String(row1["entitydesc"]),
                Capplicationnumber = bllBase.String(row1["applicationnumber"]),
                Dtstatement = bllBase.DateTime(row1["dtstatement"]),
                Dapplicationdate = bllBase.DateTime(row1["dapplicationdate"]),
                dtbusinessdt = bllBase.DateTime(row1["dtbusinessdt"]),
                Cpancopyenclosed = bllBase.String(row1["cpancopyenclosed"]),
                Cpanexempted = bllBase.String(row1["cpanexempted"]),
                Cpanexemptcode = bllBase.String(row1["cpanexemptcode"]),
                Cpanexemptdesc = bllBase.String(row1["cpanexemptdesc"]),
                Cfatherhusbandname = bllBase.String(row1["cfatherhusbandname"]),
                Cnationalitycode = bllBase.String(row1["cnationalitycode"]),
                Cnationalitydesc = bllBase.String(row1["cnationalitydesc"]),
                Cothercountrycode = bllBase.String(row1["cothercountrycode"]),
                Cnationalityothers = bllBase.String(row1["cnationalityothers"]),
                Othernationality = bllBase.String(row1["Othernationality"]),
                Cresdstatuscode = bllBase.String(row1["cresdstatuscode"]),
                Cresdstatusdesc = bllBase.String(row1["cresdstatusdesc"]),
                Coccupationcode = bllBase.String(row1["coccupationcode"]),
                Coccupationdesc = bllBase.String(row1["coccupationdesc"]),
                Coccupationothers = bllBase.String(row1["coccupationothers"]),
                Cplaceofincorporation = bllBase.String(row1["cplaceofincorporation"]),
                Canyotherinformation = bllBase.String(row1["canyotherinformation"]),
                Caddressproofcode = bllBase.String(row1["caddressproofcode"]),
                Ccorrespondenceaddproof = bllBase.String(row1["ccorrespondenceaddproof"]),
                Caddressproofrefid = bllBase.String(row1["caddressproofrefid"]),
                Cperaddressproofcode = bllBase.String(row1["cperaddressproofcode"]),
                Cperproofdesc = bllBase.String(row1["cperproofdesc"]),
                Cpfraddressproofrefid = bllBase.String(row1["cpfraddressproofrefid"]),
                Dpfraddressproofdate = bllBase.DateTime(row1["dpfraddressproofdate"]),
                Daddressproofdate = bllBase.DateTime(row1["daddressproofdate"]),
                Dpfraddressproofdate1 = bllBase.DateTime(row1["dpfraddressproofdate1"]),
                Cdocsubmissioncode = bllBase.String(row1["cdocsubmissioncode"]),
                Personivp = bllBase.String(row1["personivp"]),
                Ivppersondesig = bllBase.String(row1["ivppersondesig"]),
                Ivporgname = bllBase.String(row1["ivporgname"]),
                CAmlcategory = bllBase.String(row1["CAmlcategory"]),
                Cnriproofdesc = bllBase.String(row1["cnriproofdesc"]),
                CPoliticalExposed = bllBase.String(row1["CPoliticalExposed"]),
                CPoliticalRelation = dalAddonString.Trans("CPoliticalRelation", l_dtKraClient, row1)
            };
            // As with the other getters, a lookup that returns no rows throws here, and any extra
            // rows are dropped.
            return KraClientDetailsSC_Map(l_dtKraClient.Rows[0]);
        }

        /// <summary>
        /// Returns a client's bank, DP and cost settings from the drpOtherdetail lookup.
        /// </summary>
        public BankandDpOtherDetailsSC GetBankandDpOtherDetailsInfo(string p_strclientcode)
        {
            // The table is kept in a local so that the Trans call for ninterexchangeiv can be
            // given both the table and the current row.
            DataTable l_dtOtherDetails = dalAddonString.getString(dtAddon.Clients.drpOtherdetail, p_strclientcode, "");
            // The rates, periods and min/percent cost pairs are all read through bllBase.Double.
            // The payout, frequency, bank and grade codes are read as strings.
            Func<DataRow, BankandDpOtherDetailsSC> Map = row1 => new BankandDpOtherDetailsSC
            {
                Ninterestrate = bllBase.Double(row1["ninterestrate"]),
                Ngraceperiod = bllBase.Double(row1["ngraceperiod"]),
                Ncreditinterest = bllBase.Double(row1["ncreditinterest"]),
                Ndrcostmin = bllBase.Double(row1["ndrcostmin"]),
                Ndrcostminpercent = bllBase.Double(row1["ndrcostminpercent"]),
                Ncrcostmin = bllBase.Double(row1["ncrcostmin"]),
                Ncrcostminpercent = bllBase.Double(row1["ncrcostminpercent"]),
                Nholdingcost = bllBase.Double(row1["nholdingcost"]),
                Npledgecostmin = bllBase.Double(row1["npledgecostmin"]),
                Npledgecostminpercent = bllBase.Double(row1["npledgecostminpercent"]),
                Nunpledgecostmin = bllBase.Double(row1["nunpledgecostmin"]),
                Nunpledgecostminpercent = bllBase.Double(row1["nunpledgecostminpercent"]),
                Cpayoutstatus = bllBase.String(row1["cpayoutstatus"]),
                Cinterestfrequency = bllBase.String(row1["cinterestfrequency"]),
                Cmsbank = bllBase.String(row1["cmsbank"]),
                PriorityGrade = bllBase.String(row1["PriorityGrade"]),
                Ninterexchangeiv = dalAddonString.Trans("ninterexchangeiv", l_dtOtherDetails, row1),
                cchequprintname = bllBase.String(row1["cchequprintname"])
            };
            // The mapping is applied once, to the first row only; an empty result throws.
            return Map(l_dtOtherDetails.Rows[0]);
        }

        /// <summary>
        /// Returns a client's billing and margin settings from the drpBilldetails lookup.
        /// </summary>
        public BillDetailsSC GetBillDetails(string p_strclientcode)
        {
            // Fetches the billing row by client code; this table is captured by the lambda below
            // for the Trans calls.
            DataTable l_dtBillDetails = dalAddonString.getString(dtAddon.Clients.drpBilldetails, p_strclientcode, "");
            // Most delivery, print and margin-display flags, plus ninterexchangeiv and
            // nconsolidate, are resolved through Trans rather than read directly. The limits and
            // margins (var percentage, turnover, mark-to-market, net exposure, margin and worth)
            // go through bllBase.Int32. Dauthorizationdate is the only date field.
            Func<DataRow, BillDetailsSC> Map = row1 => new BillDetailsSC
            {
                Ccontractdelivery = bllBase.String(row1["ccontractdelivery"]),
                Cbilldelivery = bllBase.String(row1["cbilldelivery"]),
                Csharesdelivery = bllBase.String(row1["csharesdelivery"]),
                Cprintbill = dalAddonString.Trans("cprintbill", l_dtBillDetails, row1),
                Cscripwisebill = dalAddonString.Trans("cscripwisebill", l_dtBillDetails, row1),
                Cconsolidatebill = dalAddonString.Trans("cconsolidatebill", l_dtBillDetails, row1),
                Cchargecfmargininbill = dalAddonString.Trans("cchargecfmargininbill", l_dtBillDetails, row1),
                Cshowmarginseperately = dalAddonString.Trans("cshowmarginseperately", l_dtBillDetails, row1),
                Cshowbadlaseperately = dalAddonString.Trans("cshowbadlaseperately", l_dtBillDetails, row1),
                Cchargedailymargininbill = dalAddonString.Trans("cchargedailymargininbill", l_dtBillDetails, row1),
                Cchargevolmargininbill = dalAddonString.Trans("cchargevolmargininbill", l_dtBillDetails, row1),
                Ninterexchangeiv = dalAddonString.Trans("ninterexchangeiv", l_dtBillDetails, row1),
                Nconsolidate = dalAddonString.Trans("nconsolidate", l_dtBillDetails, row1),
                Ccashmarginac = bllBase.String(row1["ccashmarginac"]),
                Nvarpercentage = bllBase.Int32(row1["nvarpercentage"]),
                Nturnoverlimit = bllBase.Int32(row1["nturnoverlimit"]),
                Nturnovertimes = bllBase.Int32(row1["nturnovertimes"]),
                Nturnovermargin = bllBase.Int32(row1["nturnovermargin"]),
                Nmarktomarket = bllBase.Int32(row1["nmarktomarket"]),
                Nnetexposure = bllBase.Int32(row1["nnetexposure"]),
                Nnetmargin = bllBase.Int32(row1["nnetmargin"]),
                Nnetworth = bllBase.Int32(row1["nnetworth"]),
                Cfinancialmargin = bllBase.String(row1["cfinancialmargin"]),
                Cauthorizationtype = bllBase.String(row1["cauthorizationtype"]),
                Dauthorizationdate = bllBase.DateTime(row1["dauthorizationdate"]),
                Cstatus = bllBase.String(row1["cstatus"]),
                CPoacategoryname = bllBase.String(row1["CPoacategoryname"]),
            };
            // Maps only the first billing row; with no rows, Rows[0] throws instead of returning
            // defaults.
            return Map(l_dtBillDetails.Rows[0]);
        }
    }
}
