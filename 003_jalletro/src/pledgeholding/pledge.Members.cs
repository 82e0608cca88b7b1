using System;
using System.Data;
using Ldcommon;
using OracleErrortrap;

namespace pledgeholding
{
    /// <summary>
    /// The pledge and unpledge requests DAL asks pledge for. Each runs its procedure of package
    /// pkg_pledge on the session's connection; a save takes the rows the user chose from the XML
    /// file. The status is left in the session's gcErrormessage.
    /// </summary>
    public partial class pledge : IDisposable
    {
        /// <summary>
        /// The clients' pledged holdings up to the holding date, for transfer on the transfer
        /// date: of the scrips given, of every branch, region and zone or those given.
        /// </summary>
        public DataTable Pledgesummary(int tnAngleselection, string tdHoldingupto, string tdTransferdate, ldclasslibrary loLdcommon, string tcScripfilter, string tnEntirebranch,
            string tcBranchfilter, string tnEntireregion, string tcRegion, string tnEntirezone, string tcZone)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_pledge.Pledgesummary", "p_angleselection", tnAngleselection, "p_holdingupto", tdHoldingupto, "p_transferdate", tdTransferdate,
                "p_scripfilter", tcScripfilter, "p_entirebranch", tnEntirebranch, "p_branchfilter", tcBranchfilter, "p_entireregion", tnEntireregion, "p_region", tcRegion,
                "p_entirezone", tnEntirezone, "p_zone", tcZone);
        }

        /// <summary>
        /// Saves the pledge requests of the XML file to the pledgee, with the execution and
        /// transfer dates, the agreement and the pledge serial number. Returns the status.
        /// </summary>
        public string SavePledgedetails(ldclasslibrary loLdcommon, string tcXmlfilename, string tcPledgeedpid, string tcPledgeedpcode, string tdExecutiondate, string tdTransferdate,
            int tnAgreementno, int tnPledgeserialno)
        {
            string lcXmldata = oraprocedure.Xmldata(loLdcommon, tcXmlfilename);
            if (lcXmldata != null)
                oraprocedure.Execute(loLdcommon, "pkg_pledge.SavePledgedetails", "p_xmldata", lcXmldata, "p_pledgeedpid", tcPledgeedpid, "p_pledgeedpcode", tcPledgeedpcode,
                    "p_executiondate", tdExecutiondate, "p_transferdate", tdTransferdate, "p_agreementno", tnAgreementno, "p_pledgeserialno", tnPledgeserialno);
            return loLdcommon.gcErrormessage;
        }

        /// <summary>
        /// The pledge request of the serial number, between the beneficiary and the pledgee: as
        /// the pledgor sees it (tnCalltype 1) or as the pledgee does (2).
        /// </summary>
        public DataSet UnPledgeInformation(int tnCalltype, ldclasslibrary loLdcommon, string tcBendpid, string tcBendpcode, string tcPledgeedpid, string tcPledgeedpcode, int tnPledgeserialno)
        {
            return oraprocedure.FillSet(loLdcommon, "pkg_pledge.UnPledgeInformation", 1, "p_calltype", tnCalltype, "p_bendpid", tcBendpid, "p_bendpcode", tcBendpcode,
                "p_pledgeedpid", tcPledgeedpid, "p_pledgeedpcode", tcPledgeedpcode, "p_pledgeserialno", tnPledgeserialno);
        }

        /// <summary>
        /// Saves the pledgee's answer (tcUseraction: accept or reject) to the pledge request of
        /// the serial number, for the rows of the XML file. Returns the status.
        /// </summary>
        public string SavePledgeResponce(ldclasslibrary loLdcommon, string tcXmlfilename, string tcPledgeedpid, string tcPledgeedpcode, string tcBendpid, string tcBendpcode,
            int tnPledgeserialno, string tcUseraction)
        {
            string lcXmldata = oraprocedure.Xmldata(loLdcommon, tcXmlfilename);
            if (lcXmldata != null)
                oraprocedure.Execute(loLdcommon, "pkg_pledge.SavePledgeResponce", "p_xmldata", lcXmldata, "p_pledgeedpid", tcPledgeedpid, "p_pledgeedpcode", tcPledgeedpcode,
                    "p_bendpid", tcBendpid, "p_bendpcode", tcBendpcode, "p_pledgeserialno", tnPledgeserialno, "p_useraction", tcUseraction);
            return loLdcommon.gcErrormessage;
        }

        /// <summary>
        /// Saves the unpledge request of the serial number for the rows of the XML file, to be
        /// executed on the execution date. Returns the status.
        /// </summary>
        public string UpdateUnpledgerequest(ldclasslibrary loLdcommon, string tcXmlfilename, string tcPledgeedpid, string tcPledgeedpcode, string tcBendpid, string tcBendpcode,
            int tnPledgeserialno, string tdExecutiondate)
        {
            string lcXmldata = oraprocedure.Xmldata(loLdcommon, tcXmlfilename);
            if (lcXmldata != null)
                oraprocedure.Execute(loLdcommon, "pkg_pledge.UpdateUnpledgerequest", "p_xmldata", lcXmldata, "p_pledgeedpid", tcPledgeedpid, "p_pledgeedpcode", tcPledgeedpcode,
                    "p_bendpid", tcBendpid, "p_bendpcode", tcBendpcode, "p_pledgeserialno", tnPledgeserialno, "p_executiondate", tdExecutiondate);
            return loLdcommon.gcErrormessage;
        }

        /// <summary>The securities re-pledged with the exchange between the two dates.</summary>
        public DataTable ExchangeRepledgedetails(int tnAngleselection, DateTime tdStartdate, DateTime tdEnddate, ldclasslibrary loLdcommon)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_pledge.ExchangeRepledgedetails", "p_angleselection", tnAngleselection, "p_startdate", tdStartdate, "p_enddate", tdEnddate);
        }

        /// <summary>
        /// The clients' securities to mark up as margin pledge with the exchange, from the
        /// pledgor's to the pledgee's depository account and segment, for the amount to pledge:
        /// by the turnover, span, MTF and ELM mark-ups, haircuts and options given, between the
        /// two dates, for pay-out on the pay-out date. The clients chosen in tcXmlfile, when it
        /// is given, limit the rows.
        /// </summary>
        public DataTable ExchangePledgemarkup(int tnAngleselection, DateTime tdExecutiondate, string tdMarketdate, ldclasslibrary loLdcommon, string tcFromdpid, string tcFromdpcode,
            string tnPledgeamount, string tnExchangepledge, int tnSegmentid, string tnTurnovermarkup, DateTime tdStartdate, DateTime tdEnddate, string tnSpanmarkup,
            string tnIgnoresebimtfclient, string tcTopledgeedpid, string tcTopledgeedpcode, string tnSebimtfmarkup, string tnApplyelmrate, string tnReversemarkup, string tcXmlfile,
            string tnTosegmentid, string tnAboveamount, string tdPayoutdate, string tnAdditionalpercentage, string tnCompanyhaircut, string tnExcluderepledge,
            string tnUseagreementnumber, string tnUsemtfpledgestk, string tnSpecialriskpolicy)
        {
            string lcXmldata = string.Empty;
            if (!string.IsNullOrWhiteSpace(tcXmlfile))
            {
                lcXmldata = oraprocedure.Xmldata(loLdcommon, tcXmlfile);
                if (lcXmldata == null)
                    return null;
            }
            return oraprocedure.Fill(loLdcommon, "pkg_pledge.ExchangePledgemarkup", "p_angleselection", tnAngleselection, "p_executiondate", tdExecutiondate,
                "p_marketdate", tdMarketdate, "p_fromdpid", tcFromdpid, "p_fromdpcode", tcFromdpcode, "p_pledgeamount", tnPledgeamount, "p_exchangepledge", tnExchangepledge,
                "p_segmentid", tnSegmentid, "p_turnovermarkup", tnTurnovermarkup, "p_startdate", tdStartdate, "p_enddate", tdEnddate, "p_spanmarkup", tnSpanmarkup,
                "p_ignoresebimtfclient", tnIgnoresebimtfclient, "p_topledgeedpid", tcTopledgeedpid, "p_topledgeedpcode", tcTopledgeedpcode, "p_sebimtfmarkup", tnSebimtfmarkup,
                "p_applyelmrate", tnApplyelmrate, "p_reversemarkup", tnReversemarkup, "p_xmldata", lcXmldata, "p_tosegmentid", tnTosegmentid, "p_aboveamount", tnAboveamount,
                "p_payoutdate", tdPayoutdate, "p_additionalpercentage", tnAdditionalpercentage, "p_companyhaircut", tnCompanyhaircut, "p_excluderepledge", tnExcluderepledge,
                "p_useagreementnumber", tnUseagreementnumber, "p_usemtfpledgestk", tnUsemtfpledgestk, "p_specialriskpolicy", tnSpecialriskpolicy);
        }

        /// <summary>pledge holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
