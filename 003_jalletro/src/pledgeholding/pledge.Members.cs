using System;
using System.Data;
using Ldcommon;
using OracleErrortrap;

namespace pledgeholding
{
    /// <summary>
    /// The pledge and unpledge requests DAL asks pledge for. Each runs the procedure of its name
    /// through the session (ldclasslibrary.Ld_Procedure); a save takes the rows the user chose from the XML
    /// file. The status is left in the session's gcErrormessage.
    /// </summary>
    public partial class pledge : IDisposable
    {
        /// <summary>
        /// The form the newer NBFC-to-POA screen calls, which also names the segment the pledge
        /// goes to. The pledge entries bind one segment, tnSegmentid, so this hands on to the
        /// written form; tnToSegmentid is not bound by its statements.
        /// </summary>
        public string UpdateExchangeMarginPledge(ldclasslibrary loLdcommon, string tcMarginreqfile, string tcMachineIP, string tcEntryDoneAt, string tcFrompledgeedpid, string tcFrompledgeedpcode,
            string tcToPledgeedpid, string tcToPledgeedpcode, int tnSegmentid, int tnExchangepledge, int tnSebimtfmarkup, int tnReversemarkup, int tnOnlyunpledge, int tnToSegmentid)
        {
            return UpdateExchangeMarginPledge(loLdcommon, tcMarginreqfile, tcMachineIP, tcEntryDoneAt, tcFrompledgeedpid, tcFrompledgeedpcode, tcToPledgeedpid, tcToPledgeedpcode,
                tnSegmentid, tnExchangepledge, tnSebimtfmarkup, tnReversemarkup, tnOnlyunpledge);
        }

        /// <summary>
        /// The clients' pledged holdings up to the holding date, for transfer on the transfer
        /// date: of the scrips given, of every branch, region and zone or those given.
        /// </summary>
        public DataTable Pledgesummary(int tnAngleselection, string tdHoldingupto, string tdTransferdate, ldclasslibrary loLdcommon, string tcScripfilter, string tnEntirebranch,
            string tcBranchfilter, string tnEntireregion, string tcRegion, string tnEntirezone, string tcZone)
        {
            return loLdcommon.Ld_Procedure("Pledgesummary", new string[0], "tnAngleselection", tnAngleselection, "tdHoldingupto", tdHoldingupto, "tdTransferdate", tdTransferdate,
                "tcScripfilter", tcScripfilter, "tnEntirebranch", tnEntirebranch, "tcBranchfilter", tcBranchfilter, "tnEntireregion", tnEntireregion, "tcRegion", tcRegion,
                "tnEntirezone", tnEntirezone, "tcZone", tcZone).Tables[0].Copy();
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
                loLdcommon.Ld_Procedure("SavePledgedetails", new string[0], "tcXmlfilename", lcXmldata, "tcPledgeedpid", tcPledgeedpid, "tcPledgeedpcode", tcPledgeedpcode,
                    "tdExecutiondate", tdExecutiondate, "tdTransferdate", tdTransferdate, "tnAgreementno", tnAgreementno, "tnPledgeserialno", tnPledgeserialno);
            return loLdcommon.gcErrormessage;
        }

        /// <summary>
        /// The pledge request of the serial number, between the beneficiary and the pledgee: as
        /// the pledgor sees it (tnCalltype 1) or as the pledgee does (2).
        /// </summary>
        public DataSet UnPledgeInformation(int tnCalltype, ldclasslibrary loLdcommon, string tcBendpid, string tcBendpcode, string tcPledgeedpid, string tcPledgeedpcode, int tnPledgeserialno)
        {
            return loLdcommon.Ld_Procedure("UnPledgeInformation", new string[0], "tnCalltype", tnCalltype, "tcBendpid", tcBendpid, "tcBendpcode", tcBendpcode,
                "tcPledgeedpid", tcPledgeedpid, "tcPledgeedpcode", tcPledgeedpcode, "tnPledgeserialno", tnPledgeserialno);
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
                loLdcommon.Ld_Procedure("SavePledgeResponce", new string[0], "tcXmlfilename", lcXmldata, "tcPledgeedpid", tcPledgeedpid, "tcPledgeedpcode", tcPledgeedpcode,
                    "tcBendpid", tcBendpid, "tcBendpcode", tcBendpcode, "tnPledgeserialno", tnPledgeserialno, "tcUseraction", tcUseraction);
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
                loLdcommon.Ld_Procedure("UpdateUnpledgerequest", new string[0], "tcXmlfilename", lcXmldata, "tcPledgeedpid", tcPledgeedpid, "tcPledgeedpcode", tcPledgeedpcode,
                    "tcBendpid", tcBendpid, "tcBendpcode", tcBendpcode, "tnPledgeserialno", tnPledgeserialno, "tdExecutiondate", tdExecutiondate);
            return loLdcommon.gcErrormessage;
        }

        /// <summary>The securities re-pledged with the exchange between the two dates.</summary>
        public DataTable ExchangeRepledgedetails(int tnAngleselection, DateTime tdStartdate, DateTime tdEnddate, ldclasslibrary loLdcommon)
        {
            return loLdcommon.Ld_Procedure("ExchangeRepledgedetails", new string[0], "tnAngleselection", tnAngleselection, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate).Tables[0].Copy();
        }

        /// <summary>
        /// The clients' securities to mark up as margin pledge with the exchange, from the
        /// pledgor's to the pledgee's depository account and segment, for the amount to pledge:
        /// by the turnover, span, MTF and ELM mark-ups, haircuts and options given, between the
        /// two dates, for pay-out on the pay-out date. The clients chosen in tcXmlfile, when it
        /// is given, limit the rows.
        /// </summary>
        public DataTable ExchangePledgemarkup(int tnAngleselection, DateTime tdExecutiondate, DateTime tdMarketdate, ldclasslibrary loLdcommon, string tcFromdpid, string tcFromdpcode,
            double tnPledgeamount, int tnExchangepledge, int tnSegmentid, string tnTurnovermarkup, DateTime tdStartdate, DateTime tdEnddate, string tnSpanmarkup,
            string tnIgnoresebimtfclient, string tcTopledgeedpid, string tcTopledgeedpcode, int tnSebimtfmarkup, string tnApplyelmrate, int tnReversemarkup, string tcXmlfile,
            int tnTosegmentid, string tnAboveamount, string tdPayoutdate, double tnAdditionalpercentage, string tnCompanyhaircut, string tnExcluderepledge,
            string tnUseagreementnumber, string tnUsemtfpledgestk, string tnSpecialriskpolicy)
        {
            string lcXmldata = string.Empty;
            if (!string.IsNullOrWhiteSpace(tcXmlfile))
            {
                lcXmldata = oraprocedure.Xmldata(loLdcommon, tcXmlfile);
                if (lcXmldata == null)
                    return null;
            }
            return loLdcommon.Ld_Procedure("ExchangePledgemarkup", new string[0], "tnAngleselection", tnAngleselection, "tdExecutiondate", tdExecutiondate,
                "tdMarketdate", tdMarketdate, "tcFromdpid", tcFromdpid, "tcFromdpcode", tcFromdpcode, "tnPledgeamount", tnPledgeamount, "tnExchangepledge", tnExchangepledge,
                "tnSegmentid", tnSegmentid, "tnTurnovermarkup", tnTurnovermarkup, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnSpanmarkup", tnSpanmarkup,
                "tnIgnoresebimtfclient", tnIgnoresebimtfclient, "tcTopledgeedpid", tcTopledgeedpid, "tcTopledgeedpcode", tcTopledgeedpcode, "tnSebimtfmarkup", tnSebimtfmarkup,
                "tnApplyelmrate", tnApplyelmrate, "tnReversemarkup", tnReversemarkup, "tcXmlfile", lcXmldata, "tnTosegmentid", tnTosegmentid, "tnAboveamount", tnAboveamount,
                "tdPayoutdate", tdPayoutdate, "tnAdditionalpercentage", tnAdditionalpercentage, "tnCompanyhaircut", tnCompanyhaircut, "tnExcluderepledge", tnExcluderepledge,
                "tnUseagreementnumber", tnUseagreementnumber, "tnUsemtfpledgestk", tnUsemtfpledgestk, "tnSpecialriskpolicy", tnSpecialriskpolicy).Tables[0].Copy();
        }

        /// <summary>pledge holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
