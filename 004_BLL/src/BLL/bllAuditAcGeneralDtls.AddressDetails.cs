/*
 * Turns a DataTable of audit rows, each holding old and new values of a client's address and
 * profile data, into a list of tblAuditcladdressdetailSC objects. Each old/new pair is copied into
 * the model and paired with an NVALCONVERTER flag numbered 1 to 73: 0 when the two values are
 * equal and 1 when they differ. CCLIENTCODE, CCLIENTNAME and CINTERNALCODE are copied with no
 * flag. The row-to-object step is handed to bllBase.Conv as a lambda, which shares a running
 * counter so that each built object gets its own RowId.
 */
using System;
using DAL;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using Model;

namespace BLL
{

    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        /// <summary>
        /// Copies each value column only when dt has it, and otherwise falls back to "" for
        /// strings, 0 for numbers or the fixed fallback date for the two business-date fields. The
        /// flag expressions read row[...] without that Contains check, so dt must hold both the old
        /// and the new column of every pair. The model and row names are used exactly as they
        /// stand. For example, the flag for position held compares COLDPOSITIONHELD with
        /// CNEWPSOITIONHELD, so a source column spelled any other way is not matched. The method is
        /// static and keeps no state between calls.
        /// </summary>
        public static List<Model.tblAuditcladdressdetailSC> Auditdeatails(DataTable dt)
        {
            // The lambda captures this local, so every object the lambda builds reads it and then
            // increments it. The first object gets RowId 0, the next gets 1, and so on, in the
            // order bllBase.Conv invokes the lambda. Because the counter is a new local on each
            // call, RowId starts again at 0 every time Auditdeatails runs.
            int ctr = 0;
            // String flags apply ?? "" to both sides before == compares them, so a null on one
            // side and "" on the other count as unchanged. After that step, == is an ordinal,
            // case-sensitive comparison. For example, COLDCITY "ABC" against CNEWCITY "ABC" gives
            // NVALCONVERTER6 = 0, while "ABC" against "abc" gives 1. Numeric flags compare
            // bllBase.Double results with ==, so NOLDPINCODE 400001 against NNEWPINCODE 400001
            // gives NVALCONVERTER7 = 0 and any other value gives 1. Date flag 49 compares the
            // bllBase.DateTime results with ==. Each flag reads the row again on its own and does
            // not reuse the value stored in the property above it.
            return bllBase.Conv<DataRow, Model.tblAuditcladdressdetailSC>(dt.Select(), row => new Model.tblAuditcladdressdetailSC()
            {
                RowId = ctr++,
                CCLIENTCODE = dt.Columns.Contains("CCLIENTCODE") ? bllBase.String(row["CCLIENTCODE"], true) : "",
                CCLIENTNAME = dt.Columns.Contains("CCLIENTNAME") ? bllBase.String(row["CCLIENTNAME"], true) : "",
                CINTERNALCODE = dt.Columns.Contains("CINTERNALCODE") ? bllBase.String(row["CINTERNALCODE"], true) : "",

                COLDPREFIX = dt.Columns.Contains("COLDPREFIX") ? bllBase.String(row["COLDPREFIX"], true) : "",
                CNEWPREFIX = dt.Columns.Contains("CNEWPREFIX") ? bllBase.String(row["CNEWPREFIX"], true) : "",
                NVALCONVERTER1 = (bllBase.String(row["COLDPREFIX"], true) ?? "") == (bllBase.String(row["CNEWPREFIX"], true) ?? "") ? 0 : 1,

                COLDADDRESS1 = dt.Columns.Contains("COLDADDRESS1") ? bllBase.String(row["COLDADDRESS1"], true) : "",
                CNEWADDRESS1 = dt.Columns.Contains("CNEWADDRESS1") ? bllBase.String(row["CNEWADDRESS1"], true) : "",
                NVALCONVERTER2 = (bllBase.String(row["COLDADDRESS1"], true) ?? "") == (bllBase.String(row["CNEWADDRESS1"], true) ?? "") ? 0 : 1,

                COLDADDRESS2 = dt.Columns.Contains("COLDADDRESS2") ? bllBase.String(row["COLDADDRESS2"], true) : "",
                CNEWADDRESS2 = dt.Columns.Contains("CNEWADDRESS2") ? bllBase.String(row["CNEWADDRESS2"], true) : "",
                NVALCONVERTER3 = (bllBase.String(row["COLDADDRESS2"], true) ?? "") == (bllBase.String(row["CNEWADDRESS2"], true) ?? "") ? 0 : 1,

                COLDADDRESS3 = dt.Columns.Contains("COLDADDRESS3") ? bllBase.String(row["COLDADDRESS3"], true) : "",
                CNEWADDRESS3 = dt.Columns.Contains("CNEWADDRESS3") ? bllBase.String(row["CNEWADDRESS3"], true) : "",
                NVALCONVERTER4 = (bllBase.String(row["COLDADDRESS3"], true) ?? "") == (bllBase.String(row["CNEWADDRESS3"], true) ?? "") ? 0 : 1,

                COLDPANGIR = dt.Columns.Contains("COLDPANGIR") ? bllBase.String(row["COLDPANGIR"], true) : "",
                CNEWPANGIR = dt.Columns.Contains("CNEWPANGIR") ? bllBase.String(row["CNEWPANGIR"], true) : "",
                NVALCONVERTER5 = (bllBase.String(row["COLDPANGIR"], true) ?? "") == (bllBase.String(row["CNEWPANGIR"], true) ?? "") ? 0 : 1,

                COLDCITY = dt.Columns.Contains("COLDCITY") ? bllBase.String(row["COLDCITY"], true) : "",
                CNEWCITY = dt.Columns.Contains("CNEWCITY") ? bllBase.String(row["CNEWCITY"], true) : "",
                NVALCONVERTER6 = (bllBase.String(row["COLDCITY"], true) ?? "") == (bllBase.String(row["CNEWCITY"], true) ?? "") ? 0 : 1,

                NOLDPINCODE = dt.Columns.Contains("NOLDPINCODE") ? bllBase.Double(row["NOLDPINCODE"]) : 0,
                NNEWPINCODE = dt.Columns.Contains("NNEWPINCODE") ? bllBase.Double(row["NNEWPINCODE"]) : 0,
                NVALCONVERTER7 = bllBase.Double(row["NOLDPINCODE"]) == bllBase.Double(row["NNEWPINCODE"]) ? 0 : 1,

                COLDCOUNTRY = dt.Columns.Contains("COLDCOUNTRY") ? bllBase.String(row["COLDCOUNTRY"], true) : "",
                CNEWCOUNTRY = dt.Columns.Contains("CNEWCOUNTRY") ? bllBase.String(row["CNEWCOUNTRY"], true) : "",
                NVALCONVERTER8 = (bllBase.String(row["COLDCOUNTRY"], true) ?? "") == (bllBase.String(row["CNEWCOUNTRY"], true) ?? "") ? 0 : 1,

                COLDTELEPHONE1 = dt.Columns.Contains("COLDTELEPHONE1") ? bllBase.String(row["COLDTELEPHONE1"], true) : "",
                CNEWTELEPHONE1 = dt.Columns.Contains("CNEWTELEPHONE1") ? bllBase.String(row["CNEWTELEPHONE1"], true) : "",
                NVALCONVERTER9 = (bllBase.String(row["COLDTELEPHONE1"], true) ?? "") == (bllBase.String(row["CNEWTELEPHONE1"], true) ?? "") ? 0 : 1,

                COLDTELEPHONE2 = dt.Columns.Contains("COLDTELEPHONE2") ? bllBase.String(row["COLDTELEPHONE2"], true) : "",
                CNEWTELEPHONE2 = dt.Columns.Contains("CNEWTELEPHONE2") ? bllBase.String(row["CNEWTELEPHONE2"], true) : "",
                NVALCONVERTER10 = (bllBase.String(row["COLDTELEPHONE2"], true) ?? "") == (bllBase.String(row["CNEWTELEPHONE2"], true) ?? "") ? 0 : 1,

                COLDTELEPHONE3 = dt.Columns.Contains("COLDTELEPHONE3") ? bllBase.String(row["COLDTELEPHONE3"], true) : "",
                CNEWTELEPHONE3 = dt.Columns.Contains("CNEWTELEPHONE3") ? bllBase.String(row["CNEWTELEPHONE3"], true) : "",
                NVALCONVERTER11 = (bllBase.String(row["COLDTELEPHONE3"], true) ?? "") == (bllBase.String(row["CNEWTELEPHONE3"], true) ?? "") ? 0 : 1,

                COLDFAX = dt.Columns.Contains("COLDFAX") ? bllBase.String(row["COLDFAX"], true) : "",
                CNEWFAX = dt.Columns.Contains("CNEWFAX") ? bllBase.String(row["CNEWFAX"], true) : "",
                NVALCONVERTER12 = (bllBase.String(row["COLDFAX"], true) ?? "") == (bllBase.String(row["CNEWFAX"], true) ?? "") ? 0 : 1,

                COLDMOBILE = dt.Columns.Contains("COLDMOBILE") ? bllBase.String(row["COLDMOBILE"], true) : "",
                CNEWMOBILE = dt.Columns.Contains("CNEWMOBILE") ? bllBase.String(row["CNEWMOBILE"], true) : "",
                NVALCONVERTER13 = (bllBase.String(row["COLDMOBILE"], true) ?? "") == (bllBase.String(row["CNEWMOBILE"], true) ?? "") ? 0 : 1,

                COLDPAGER = dt.Columns.Contains("COLDPAGER") ? bllBase.String(row["COLDPAGER"], true) : "",
                CNEWPAGER = dt.Columns.Contains("CNEWPAGER") ? bllBase.String(row["CNEWPAGER"], true) : "",
                NVALCONVERTER14 = (bllBase.String(row["COLDPAGER"], true) ?? "") == (bllBase.String(row["CNEWPAGER"], true) ?? "") ? 0 : 1,

                COLDCLIENTREFERREDBY = dt.Columns.Contains("COLDCLIENTREFERREDBY") ? bllBase.String(row["COLDCLIENTREFERREDBY"], true) : "",
                CNEWCLIENTREFERREDBY = dt.Columns.Contains("CNEWCLIENTREFERREDBY") ? bllBase.String(row["CNEWCLIENTREFERREDBY"], true) : "",
                NVALCONVERTER15 = (bllBase.String(row["COLDCLIENTREFERREDBY"], true) ?? "") == (bllBase.String(row["CNEWCLIENTREFERREDBY"], true) ?? "") ? 0 : 1,

                COLDSEBIREGNO = dt.Columns.Contains("COLDSEBIREGNO") ? bllBase.String(row["COLDSEBIREGNO"], true) : "",
                CNEWSEBIREGNO = dt.Columns.Contains("CNEWSEBIREGNO") ? bllBase.String(row["CNEWSEBIREGNO"], true) : "",
                NVALCONVERTER16 = (bllBase.String(row["COLDSEBIREGNO"], true) ?? "") == (bllBase.String(row["CNEWSEBIREGNO"], true) ?? "") ? 0 : 1,

                COLDCONDELSTATUS = dt.Columns.Contains("COLDCONDELSTATUS") ? bllBase.String(row["COLDCONDELSTATUS"], true) : "",
                CNEWCONDELSTATUS = dt.Columns.Contains("CNEWCONDELSTATUS") ? bllBase.String(row["CNEWCONDELSTATUS"], true) : "",
                NVALCONVERTER17 = (bllBase.String(row["COLDCONDELSTATUS"], true) ?? "") == (bllBase.String(row["CNEWCONDELSTATUS"], true) ?? "") ? 0 : 1,

                COLDBILDELSTATUS = dt.Columns.Contains("COLDBILDELSTATUS") ? bllBase.String(row["COLDBILDELSTATUS"], true) : "",
                CNEWBILDELSTATUS = dt.Columns.Contains("CNEWBILDELSTATUS") ? bllBase.String(row["CNEWBILDELSTATUS"], true) : "",
                NVALCONVERTER18 = (bllBase.String(row["COLDBILDELSTATUS"], true) ?? "") == (bllBase.String(row["CNEWBILDELSTATUS"], true) ?? "") ? 0 : 1,

                COLDSHADELSTATUS = dt.Columns.Contains("COLDSHADELSTATUS") ? bllBase.String(row["COLDSHADELSTATUS"], true) : "",
                CNEWSHADELSTATUS = dt.Columns.Contains("CNEWSHADELSTATUS") ? bllBase.String(row["CNEWSHADELSTATUS"], true) : "",
                NVALCONVERTER19 = (bllBase.String(row["COLDSHADELSTATUS"], true) ?? "") == (bllBase.String(row["CNEWSHADELSTATUS"], true) ?? "") ? 0 : 1,

                COLDSTATE = dt.Columns.Contains("COLDSTATE") ? bllBase.String(row["COLDSTATE"], true) : "",
                CNEWSTATE = dt.Columns.Contains("CNEWSTATE") ? bllBase.String(row["CNEWSTATE"], true) : "",
                NVALCONVERTER20 = (bllBase.String(row["COLDSTATE"], true) ?? "") == (bllBase.String(row["CNEWSTATE"], true) ?? "") ? 0 : 1,

                COLDSTDNO = dt.Columns.Contains("COLDSTDNO") ? bllBase.String(row["COLDSTDNO"], true) : "",
                CNEWSTDNO = dt.Columns.Contains("CNEWSTDNO") ? bllBase.String(row["CNEWSTDNO"], true) : "",
                NVALCONVERTER21 = (bllBase.String(row["COLDSTDNO"], true) ?? "") == (bllBase.String(row["CNEWSTDNO"], true) ?? "") ? 0 : 1,

                COLDMAPINID = dt.Columns.Contains("COLDMAPINID") ? bllBase.String(row["COLDMAPINID"], true) : "",
                CNEWMAPINID = dt.Columns.Contains("CNEWMAPINID") ? bllBase.String(row["CNEWMAPINID"], true) : "",
                NVALCONVERTER22 = (bllBase.String(row["COLDMAPINID"], true) ?? "") == (bllBase.String(row["CNEWMAPINID"], true) ?? "") ? 0 : 1,

                COLDCORRADDRESS1 = dt.Columns.Contains("COLDCORRADDRESS1") ? bllBase.String(row["COLDCORRADDRESS1"], true) : "",
                CNEWCORRADDRESS1 = dt.Columns.Contains("CNEWCORRADDRESS1") ? bllBase.String(row["CNEWCORRADDRESS1"], true) : "",
                NVALCONVERTER23 = (bllBase.String(row["COLDCORRADDRESS1"], true) ?? "") == (bllBase.String(row["CNEWCORRADDRESS1"], true) ?? "") ? 0 : 1,

                COLDCORRADDRESS2 = dt.Columns.Contains("COLDCORRADDRESS2") ? bllBase.String(row["COLDCORRADDRESS2"], true) : "",
                CNEWCORRADDRESS2 = dt.Columns.Contains("CNEWCORRADDRESS2") ? bllBase.String(row["CNEWCORRADDRESS2"], true) : "",
                NVALCONVERTER24 = (bllBase.String(row["COLDCORRADDRESS2"], true) ?? "") == (bllBase.String(row["CNEWCORRADDRESS2"], true) ?? "") ? 0 : 1,

                COLDCORRADDRESS3 = dt.Columns.Contains("COLDCORRADDRESS3") ? bllBase.String(row["COLDCORRADDRESS3"], true) : "",
                CNEWCORRADDRESS3 = dt.Columns.Contains("CNEWCORRADDRESS3") ? bllBase.String(row["CNEWCORRADDRESS3"], true) : "",
                NVALCONVERTER25 = (bllBase.String(row["COLDCORRADDRESS3"], true) ?? "") == (bllBase.String(row["CNEWCORRADDRESS3"], true) ?? "") ? 0 : 1,

                COLDCORRCITY = dt.Columns.Contains("COLDCORRCITY") ? bllBase.String(row["COLDCORRCITY"], true) : "",
                CNEWCORRCITY = dt.Columns.Contains("CNEWCORRCITY") ? bllBase.String(row["CNEWCORRCITY"], true) : "",
                NVALCONVERTER26 = (bllBase.String(row["COLDCORRCITY"], true) ?? "") == (bllBase.String(row["CNEWCORRCITY"], true) ?? "") ? 0 : 1,

                NOLDCORRPINCODE = dt.Columns.Contains("NOLDCORRPINCODE") ? bllBase.Double(row["NOLDCORRPINCODE"]) : 0,
                NNEWCORRPINCODE = dt.Columns.Contains("NNEWCORRPINCODE") ? bllBase.Double(row["NNEWCORRPINCODE"]) : 0,
                NVALCONVERTER27 = bllBase.Double(row["NOLDCORRPINCODE"]) == bllBase.Double(row["NNEWCORRPINCODE"]) ? 0 : 1,

                COLDCORRCOUNTRY = dt.Columns.Contains("COLDCORRCOUNTRY") ? bllBase.String(row["COLDCORRCOUNTRY"], true) : "",
                CNEWCORRCOUNTRY = dt.Columns.Contains("CNEWCORRCOUNTRY") ? bllBase.String(row["CNEWCORRCOUNTRY"], true) : "",
                NVALCONVERTER28 = (bllBase.String(row["COLDCORRCOUNTRY"], true) ?? "") == (bllBase.String(row["CNEWCORRCOUNTRY"], true) ?? "") ? 0 : 1,

                COLDCORRSTATE = dt.Columns.Contains("COLDCORRSTATE") ? bllBase.String(row["COLDCORRSTATE"], true) : "",
                CNEWCORRSTATE = dt.Columns.Contains("CNEWCORRSTATE") ? bllBase.String(row["CNEWCORRSTATE"], true) : "",
                NVALCONVERTER29 = (bllBase.String(row["COLDCORRSTATE"], true) ?? "") == (bllBase.String(row["CNEWCORRSTATE"], true) ?? "") ? 0 : 1,

                COLDFIRSTNAME = dt.Columns.Contains("COLDFIRSTNAME") ? bllBase.String(row["COLDFIRSTNAME"], true) : "",
                CNEWFIRSTNAME = dt.Columns.Contains("CNEWFIRSTNAME") ? bllBase.String(row["CNEWFIRSTNAME"], true) : "",
                NVALCONVERTER30 = (bllBase.String(row["COLDFIRSTNAME"], true) ?? "") == (bllBase.String(row["CNEWFIRSTNAME"], true) ?? "") ? 0 : 1,

                COLDSECONDNAME = dt.Columns.Contains("COLDSECONDNAME") ? bllBase.String(row["COLDSECONDNAME"], true) : "",
                CNEWSECONDNAME = dt.Columns.Contains("CNEWSECONDNAME") ? bllBase.String(row["CNEWSECONDNAME"], true) : "",
                NVALCONVERTER31 = (bllBase.String(row["COLDSECONDNAME"], true) ?? "") == (bllBase.String(row["CNEWSECONDNAME"], true) ?? "") ? 0 : 1,

                COLDLASTNAME = dt.Columns.Contains("COLDLASTNAME") ? bllBase.String(row["COLDLASTNAME"], true) : "",
                CNEWLASTNAME = dt.Columns.Contains("CNEWLASTNAME") ? bllBase.String(row["CNEWLASTNAME"], true) : "",
                NVALCONVERTER32 = (bllBase.String(row["COLDLASTNAME"], true) ?? "") == (bllBase.String(row["CNEWLASTNAME"], true) ?? "") ? 0 : 1,

                COLDREFERREDCODE1 = dt.Columns.Contains("COLDREFERREDCODE1") ? bllBase.String(row["COLDREFERREDCODE1"], true) : "",
                CNEWREFERREDCODE1 = dt.Columns.Contains("CNEWREFERREDCODE1") ? bllBase.String(row["CNEWREFERREDCODE1"], true) : "",
                NVALCONVERTER33 = (bllBase.String(row["COLDREFERREDCODE1"], true) ?? "") == (bllBase.String(row["CNEWREFERREDCODE1"], true) ?? "") ? 0 : 1,

                COLDREFERREDCODE2 = dt.Columns.Contains("COLDREFERREDCODE2") ? bllBase.String(row["COLDREFERREDCODE2"], true) : "",
                CNEWREFERREDCODE2 = dt.Columns.Contains("CNEWREFERREDCODE2") ? bllBase.String(row["CNEWREFERREDCODE2"], true) : "",
                NVALCONVERTER34 = (bllBase.String(row["COLDREFERREDCODE2"], true) ?? "") == (bllBase.String(row["CNEWREFERREDCODE2"], true) ?? "") ? 0 : 1,

                COLDREFERREDCODE3 = dt.Columns.Contains("COLDREFERREDCODE3") ? bllBase.String(row["COLDREFERREDCODE3"], true) : "",
                CNEWREFERREDCODE3 = dt.Columns.Contains("CNEWREFERREDCODE3") ? bllBase.String(row["CNEWREFERREDCODE3"], true) : "",
                NVALCONVERTER35 = (bllBase.String(row["COLDREFERREDCODE3"], true) ?? "") == (bllBase.String(row["CNEWREFERREDCODE3"], true) ?? "") ? 0 : 1,

                COLDSHORTDEALERNAME = dt.Columns.Contains("COLDSHORTDEALERNAME") ? bllBase.String(row["COLDSHORTDEALERNAME"], true) : "",
                CNEWSHORTDEALERNAME = dt.Columns.Contains("CNEWSHORTDEALERNAME") ? bllBase.String(row["CNEWSHORTDEALERNAME"], true) : "",
                NVALCONVERTER36 = (bllBase.String(row["COLDSHORTDEALERNAME"], true) ?? "") == (bllBase.String(row["CNEWSHORTDEALERNAME"], true) ?? "") ? 0 : 1,

                COLDEMPLOYERCODE = dt.Columns.Contains("COLDEMPLOYERCODE") ? bllBase.String(row["COLDEMPLOYERCODE"], true) : "",
                CNEWEMPLOYERCODE = dt.Columns.Contains("CNEWEMPLOYERCODE") ? bllBase.String(row["CNEWEMPLOYERCODE"], true) : "",
                NVALCONVERTER37 = (bllBase.String(row["COLDEMPLOYERCODE"], true) ?? "") == (bllBase.String(row["CNEWEMPLOYERCODE"], true) ?? "") ? 0 : 1,

                COLDORAEFINCODE = dt.Columns.Contains("COLDORAEFINCODE") ? bllBase.String(row["COLDORAEFINCODE"], true) : "",
                CNEWORAEFINCODE = dt.Columns.Contains("CNEWORAEFINCODE") ? bllBase.String(row["CNEWORAEFINCODE"], true) : "",
                NVALCONVERTER38 = (bllBase.String(row["COLDORAEFINCODE"], true) ?? "") == (bllBase.String(row["CNEWORAEFINCODE"], true) ?? "") ? 0 : 1,

                COLDSTATEOFORIGIN = dt.Columns.Contains("COLDSTATEOFORIGIN") ? bllBase.String(row["COLDSTATEOFORIGIN"], true) : "",
                CNEWSTATEOFORIGIN = dt.Columns.Contains("CNEWSTATEOFORIGIN") ? bllBase.String(row["CNEWSTATEOFORIGIN"], true) : "",
                NVALCONVERTER39 = (bllBase.String(row["COLDSTATEOFORIGIN"], true) ?? "") == (bllBase.String(row["CNEWSTATEOFORIGIN"], true) ?? "") ? 0 : 1,

                COLDGENDER = dt.Columns.Contains("COLDGENDER") ? bllBase.String(row["COLDGENDER"], true) : "",
                CNEWGENDER = dt.Columns.Contains("CNEWGENDER") ? bllBase.String(row["CNEWGENDER"], true) : "",
                NVALCONVERTER40 = (bllBase.String(row["COLDGENDER"], true) ?? "") == (bllBase.String(row["CNEWGENDER"], true) ?? "") ? 0 : 1,

                COLDOCCUPATION = dt.Columns.Contains("COLDOCCUPATION") ? bllBase.String(row["COLDOCCUPATION"], true) : "",
                CNEWOCCUPATION = dt.Columns.Contains("CNEWOCCUPATION") ? bllBase.String(row["CNEWOCCUPATION"], true) : "",
                NVALCONVERTER41 = (bllBase.String(row["COLDOCCUPATION"], true) ?? "") == (bllBase.String(row["CNEWOCCUPATION"], true) ?? "") ? 0 : 1,

                COLDPOSITIONHELD = dt.Columns.Contains("COLDPOSITIONHELD") ? bllBase.String(row["COLDPOSITIONHELD"], true) : "",
                CNEWPSOITIONHELD = dt.Columns.Contains("CNEWPSOITIONHELD") ? bllBase.String(row["CNEWPSOITIONHELD"], true) : "",
                NVALCONVERTER42 = (bllBase.String(row["COLDPOSITIONHELD"], true) ?? "") == (bllBase.String(row["CNEWPSOITIONHELD"], true) ?? "") ? 0 : 1,

                COLDUNIQUEIDENTIFICATION = dt.Columns.Contains("COLDUNIQUEIDENTIFICATION") ? bllBase.String(row["COLDUNIQUEIDENTIFICATION"], true) : "",
                CNEWUNIQUEIDENTIFICATION = dt.Columns.Contains("CNEWUNIQUEIDENTIFICATION") ? bllBase.String(row["CNEWUNIQUEIDENTIFICATION"], true) : "",
                NVALCONVERTER43 = (bllBase.String(row["COLDUNIQUEIDENTIFICATION"], true) ?? "") == (bllBase.String(row["CNEWUNIQUEIDENTIFICATION"], true) ?? "") ? 0 : 1,

                COLDMARITALSTATUS = dt.Columns.Contains("COLDMARITALSTATUS") ? bllBase.String(row["COLDMARITALSTATUS"], true) : "",
                CNEWMARITALSTATUS = dt.Columns.Contains("CNEWMARITALSTATUS") ? bllBase.String(row["CNEWMARITALSTATUS"], true) : "",
                NVALCONVERTER44 = (bllBase.String(row["COLDMARITALSTATUS"], true) ?? "") == (bllBase.String(row["CNEWMARITALSTATUS"], true) ?? "") ? 0 : 1,

                NOLDPOLITICALEXPOSED = dt.Columns.Contains("NOLDPOLITICALEXPOSED") ? bllBase.Double(row["NOLDPOLITICALEXPOSED"]) : 0,
                NNEWPOLITICALEXPOSED = dt.Columns.Contains("NNEWPOLITICALEXPOSED") ? bllBase.Double(row["NNEWPOLITICALEXPOSED"]) : 0,
                NVALCONVERTER45 = bllBase.Double(row["NOLDPOLITICALEXPOSED"]) == bllBase.Double(row["NNEWPOLITICALEXPOSED"]) ? 0 : 1,

                NOLDPOLITICALRELATION = dt.Columns.Contains("NOLDPOLITICALRELATION") ? bllBase.Double(row["NOLDPOLITICALRELATION"]) : 0,
                NNEWPOLITICALRELATION = dt.Columns.Contains("NNEWPOLITICALRELATION") ? bllBase.Double(row["NNEWPOLITICALRELATION"]) : 0,
                NVALCONVERTER46 = bllBase.Double(row["NOLDPOLITICALRELATION"]) == bllBase.Double(row["NNEWPOLITICALRELATION"]) ? 0 : 1,

                NOLDISDNUMBER = dt.Columns.Contains("NOLDISDNUMBER") ? bllBase.Double(row["NOLDISDNUMBER"]) : 0,
                NNEWISDNUMBER = dt.Columns.Contains("NNEWISDNUMBER") ? bllBase.Double(row["NNEWISDNUMBER"]) : 0,
                NVALCONVERTER47 = bllBase.Double(row["NOLDISDNUMBER"]) == bllBase.Double(row["NNEWISDNUMBER"]) ? 0 : 1,

                COLDFATHERHUSBANDNAME = dt.Columns.Contains("COLDFATHERHUSBANDNAME") ? bllBase.String(row["COLDFATHERHUSBANDNAME"], true) : "",
                CNEWFATHERHUSBANDNAME = dt.Columns.Contains("CNEWFATHERHUSBANDNAME") ? bllBase.String(row["CNEWFATHERHUSBANDNAME"], true) : "",
                NVALCONVERTER48 = (bllBase.String(row["COLDFATHERHUSBANDNAME"], true) ?? "") == (bllBase.String(row["CNEWFATHERHUSBANDNAME"], true) ?? "") ? 0 : 1,

                DOLDBUSINESSDATE = dt.Columns.Contains("DOLDBUSINESSDATE") ? bllBase.DateTime(row["DOLDBUSINESSDATE"]) : Convert.ToDateTime("31 Dec 2050"),
                DNEWBUSINESSDATE = dt.Columns.Contains("DNEWBUSINESSDATE") ? bllBase.DateTime(row["DNEWBUSINESSDATE"]) : Convert.ToDateTime("31 Dec 2050"),
                NVALCONVERTER49 = bllBase.DateTime(row["DOLDBUSINESSDATE"]) == bllBase.DateTime(row["DNEWBUSINESSDATE"]) ? 0 : 1,

                COLDOTHEROCCUPATION = dt.Columns.Contains("COLDOTHEROCCUPATION") ? bllBase.String(row["COLDOTHEROCCUPATION"], true) : "",
                CNEWOTHEROCCUPATION = dt.Columns.Contains("CNEWOTHEROCCUPATION") ? bllBase.String(row["CNEWOTHEROCCUPATION"], true) : "",
                NVALCONVERTER50 = (bllBase.String(row["COLDOTHEROCCUPATION"], true) ?? "") == (bllBase.String(row["CNEWOTHEROCCUPATION"], true) ?? "") ? 0 : 1,

                COLDATLASID = dt.Columns.Contains("COLDATLASID") ? bllBase.String(row["COLDATLASID"], true) : "",
                CNEWATLASID = dt.Columns.Contains("CNEWATLASID") ? bllBase.String(row["CNEWATLASID"], true) : "",
                NVALCONVERTER51 = (bllBase.String(row["COLDATLASID"], true) ?? "") == (bllBase.String(row["CNEWATLASID"], true) ?? "") ? 0 : 1,

                COLDCOUNTRYOFDOMICLE = dt.Columns.Contains("COLDCOUNTRYOFDOMICLE") ? bllBase.String(row["COLDCOUNTRYOFDOMICLE"], true) : "",
                CNEWCOUNTRYOFDOMICLE = dt.Columns.Contains("CNEWCOUNTRYOFDOMICLE") ? bllBase.String(row["CNEWCOUNTRYOFDOMICLE"], true) : "",
                NVALCONVERTER52 = (bllBase.String(row["COLDCOUNTRYOFDOMICLE"], true) ?? "") == (bllBase.String(row["CNEWCOUNTRYOFDOMICLE"], true) ?? "") ? 0 : 1,

                NOLDOPTOUTFLAG = dt.Columns.Contains("NOLDOPTOUTFLAG") ? bllBase.Double(row["NOLDOPTOUTFLAG"]) : 0,
                NNEWOPTOUTFLAG = dt.Columns.Contains("NNEWOPTOUTFLAG") ? bllBase.Double(row["NNEWOPTOUTFLAG"]) : 0,
                NVALCONVERTER53 = bllBase.Double(row["NOLDOPTOUTFLAG"]) == bllBase.Double(row["NNEWOPTOUTFLAG"]) ? 0 : 1,

                COLDREFERREDCODE4 = dt.Columns.Contains("COLDREFERREDCODE4") ? bllBase.String(row["COLDREFERREDCODE4"], true) : "",
                CNEWREFERREDCODE4 = dt.Columns.Contains("CNEWREFERREDCODE4") ? bllBase.String(row["CNEWREFERREDCODE4"], true) : "",
                NVALCONVERTER54 = (bllBase.String(row["COLDREFERREDCODE4"], true) ?? "") == (bllBase.String(row["CNEWREFERREDCODE4"], true) ?? "") ? 0 : 1,

                COLDREFERREDCODE5 = dt.Columns.Contains("COLDREFERREDCODE5") ? bllBase.String(row["COLDREFERREDCODE5"], true) : "",
                CNEWREFERREDCODE5 = dt.Columns.Contains("CNEWREFERREDCODE5") ? bllBase.String(row["CNEWREFERREDCODE5"], true) : "",
                NVALCONVERTER55 = (bllBase.String(row["COLDREFERREDCODE5"], true) ?? "") == (bllBase.String(row["CNEWREFERREDCODE5"], true) ?? "") ? 0 : 1,

                COLDREFERREDCODE6 = dt.Columns.Contains("COLDREFERREDCODE6") ? bllBase.String(row["COLDREFERREDCODE6"], true) : "",
                CNEWREFERREDCODE6 = dt.Columns.Contains("CNEWREFERREDCODE6") ? bllBase.String(row["CNEWREFERREDCODE6"], true) : "",
                NVALCONVERTER56 = (bllBase.String(row["COLDREFERREDCODE6"], true) ?? "") == (bllBase.String(row["CNEWREFERREDCODE6"], true) ?? "") ? 0 : 1,

                COLDREFERREDCODE7 = dt.Columns.Contains("COLDREFERREDCODE7") ? bllBase.String(row["COLDREFERREDCODE7"], true) : "",
                CNEWREFERREDCODE7 = dt.Columns.Contains("CNEWREFERREDCODE7") ? bllBase.String(row["CNEWREFERREDCODE7"], true) : "",
                NVALCONVERTER57 = (bllBase.String(row["COLDREFERREDCODE7"], true) ?? "") == (bllBase.String(row["CNEWREFERREDCODE7"], true) ?? "") ? 0 : 1,

                COLDREFERREDCODE8 = dt.Columns.Contains("COLDREFERREDCODE8") ? bllBase.String(row["COLDREFERREDCODE8"], true) : "",
                CNEWREFERREDCODE8 = dt.Columns.Contains("CNEWREFERREDCODE8") ? bllBase.String(row["CNEWREFERREDCODE8"], true) : "",
                NVALCONVERTER58 = (bllBase.String(row["COLDREFERREDCODE8"], true) ?? "") == (bllBase.String(row["CNEWREFERREDCODE8"], true) ?? "") ? 0 : 1,

                COLDREFERREDCODE9 = dt.Columns.Contains("COLDREFERREDCODE9") ? bllBase.String(row["COLDREFERREDCODE9"], true) : "",
                CNEWREFERREDCODE9 = dt.Columns.Contains("CNEWREFERREDCODE9") ? bllBase.String(row["CNEWREFERREDCODE9"], true) : "",
                NVALCONVERTER59 = (bllBase.String(row["COLDREFERREDCODE9"], true) ?? "") == (bllBase.String(row["CNEWREFERREDCODE9"], true) ?? "") ? 0 : 1,

                COLDREFERREDCODE10 = dt.Columns.Contains("COLDREFERREDCODE10") ? bllBase.String(row["COLDREFERREDCODE10"], true) : "",
                CNEWREFERREDCODE10 = dt.Columns.Contains("CNEWREFERREDCODE10") ? bllBase.String(row["CNEWREFERREDCODE10"], true) : "",
                NVALCONVERTER60 = (bllBase.String(row["COLDREFERREDCODE10"], true) ?? "") == (bllBase.String(row["CNEWREFERREDCODE10"], true) ?? "") ? 0 : 1,

                COLDREFERREDCODE11 = dt.Columns.Contains("COLDREFERREDCODE11") ? bllBase.String(row["COLDREFERREDCODE11"], true) : "",
                CNEWREFERREDCODE11 = dt.Columns.Contains("CNEWREFERREDCODE11") ? bllBase.String(row["CNEWREFERREDCODE11"], true) : "",
                NVALCONVERTER61 = (bllBase.String(row["COLDREFERREDCODE11"], true) ?? "") == (bllBase.String(row["CNEWREFERREDCODE11"], true) ?? "") ? 0 : 1,

                COLDREFERREDCODE12 = dt.Columns.Contains("COLDREFERREDCODE12") ? bllBase.String(row["COLDREFERREDCODE12"], true) : "",
                CNEWREFERREDCODE12 = dt.Columns.Contains("CNEWREFERREDCODE12") ? bllBase.String(row["CNEWREFERREDCODE12"], true) : "",
                NVALCONVERTER62 = (bllBase.String(row["COLDREFERREDCODE12"], true) ?? "") == (bllBase.String(row["CNEWREFERREDCODE12"], true) ?? "") ? 0 : 1,

                COLDREFERREDCODE13 = dt.Columns.Contains("COLDREFERREDCODE13") ? bllBase.String(row["COLDREFERREDCODE13"], true) : "",
                CNEWREFERREDCODE13 = dt.Columns.Contains("CNEWREFERREDCODE13") ? bllBase.String(row["CNEWREFERREDCODE13"], true) : "",
                NVALCONVERTER63 = (bllBase.String(row["COLDREFERREDCODE13"], true) ?? "") == (bllBase.String(row["CNEWREFERREDCODE13"], true) ?? "") ? 0 : 1,

                COLDREFERREDCODE14 = dt.Columns.Contains("COLDREFERREDCODE14") ? bllBase.String(row["COLDREFERREDCODE14"], true) : "",
                CNEWREFERREDCODE14 = dt.Columns.Contains("CNEWREFERREDCODE14") ? bllBase.String(row["CNEWREFERREDCODE14"], true) : "",
                NVALCONVERTER64 = (bllBase.String(row["COLDREFERREDCODE14"], true) ?? "") == (bllBase.String(row["CNEWREFERREDCODE14"], true) ?? "") ? 0 : 1,

                COLDREFERREDCODE15 = dt.Columns.Contains("COLDREFERREDCODE15") ? bllBase.String(row["COLDREFERREDCODE15"], true) : "",
                CNEWREFERREDCODE15 = dt.Columns.Contains("CNEWREFERREDCODE15") ? bllBase.String(row["CNEWREFERREDCODE15"], true) : "",
                NVALCONVERTER65 = (bllBase.String(row["COLDREFERREDCODE15"], true) ?? "") == (bllBase.String(row["CNEWREFERREDCODE15"], true) ?? "") ? 0 : 1,

                COLDREFERREDCODE16 = dt.Columns.Contains("COLDREFERREDCODE16") ? bllBase.String(row["COLDREFERREDCODE16"], true) : "",
                CNEWREFERREDCODE16 = dt.Columns.Contains("CNEWREFERREDCODE16") ? bllBase.String(row["CNEWREFERREDCODE16"], true) : "",
                NVALCONVERTER66 = (bllBase.String(row["COLDREFERREDCODE16"], true) ?? "") == (bllBase.String(row["CNEWREFERREDCODE16"], true) ?? "") ? 0 : 1,

                COLDREFERREDCODE17 = dt.Columns.Contains("COLDREFERREDCODE17") ? bllBase.String(row["COLDREFERREDCODE17"], true) : "",
                CNEWREFERREDCODE17 = dt.Columns.Contains("CNEWREFERREDCODE17") ? bllBase.String(row["CNEWREFERREDCODE17"], true) : "",
                NVALCONVERTER67 = (bllBase.String(row["COLDREFERREDCODE17"], true) ?? "") == (bllBase.String(row["CNEWREFERREDCODE17"], true) ?? "") ? 0 : 1,

                COLDREFERREDCODE18 = dt.Columns.Contains("COLDREFERREDCODE18") ? bllBase.String(row["COLDREFERREDCODE18"], true) : "",
                CNEWREFERREDCODE18 = dt.Columns.Contains("CNEWREFERREDCODE18") ? bllBase.String(row["CNEWREFERREDCODE18"], true) : "",
                NVALCONVERTER68 = (bllBase.String(row["COLDREFERREDCODE18"], true) ?? "") == (bllBase.String(row["CNEWREFERREDCODE18"], true) ?? "") ? 0 : 1,

                COLDREFERREDCODE19 = dt.Columns.Contains("COLDREFERREDCODE19") ? bllBase.String(row["COLDREFERREDCODE19"], true) : "",
                CNEWREFERREDCODE19 = dt.Columns.Contains("CNEWREFERREDCODE19") ? bllBase.String(row["CNEWREFERREDCODE19"], true) : "",
                NVALCONVERTER69 = (bllBase.String(row["COLDREFERREDCODE19"], true) ?? "") == (bllBase.String(row["CNEWREFERREDCODE19"], true) ?? "") ? 0 : 1,

                COLDREFERREDCODE20 = dt.Columns.Contains("COLDREFERREDCODE20") ? bllBase.String(row["COLDREFERREDCODE20"], true) : "",
                CNEWREFERREDCODE20 = dt.Columns.Contains("CNEWREFERREDCODE20") ? bllBase.String(row["CNEWREFERREDCODE20"], true) : "",
                NVALCONVERTER70 = (bllBase.String(row["COLDREFERREDCODE20"], true) ?? "") == (bllBase.String(row["CNEWREFERREDCODE20"], true) ?? "") ? 0 : 1,

                COLDFOREIGNADD1 = dt.Columns.Contains("COLDFOREIGNADD1") ? bllBase.String(row["COLDFOREIGNADD1"], true) : "",
                CNEWFOREIGNADD1 = dt.Columns.Contains("CNEWFOREIGNADD1") ? bllBase.String(row["CNEWFOREIGNADD1"], true) : "",
                NVALCONVERTER71 = (bllBase.String(row["COLDFOREIGNADD1"], true) ?? "") == (bllBase.String(row["CNEWFOREIGNADD1"], true) ?? "") ? 0 : 1,

                COLDFOREIGNADD2 = dt.Columns.Contains("COLDFOREIGNADD2") ? bllBase.String(row["COLDFOREIGNADD2"], true) : "",
                CNEWFOREIGNADD2 = dt.Columns.Contains("CNEWFOREIGNADD2") ? bllBase.String(row["CNEWFOREIGNADD2"], true) : "",
                NVALCONVERTER72 = (bllBase.String(row["COLDFOREIGNADD2"], true) ?? "") == (bllBase.String(row["CNEWFOREIGNADD2"], true) ?? "") ? 0 : 1,

                COLDFOREIGNADD3 = dt.Columns.Contains("COLDFOREIGNADD3") ? bllBase.String(row["COLDFOREIGNADD3"], true) : "",
                CNEWFOREIGNADD3 = dt.Columns.Contains("CNEWFOREIGNADD3") ? bllBase.String(row["CNEWFOREIGNADD3"], true) : "",
                NVALCONVERTER73 = (bllBase.String(row["COLDFOREIGNADD3"], true) ?? "") == (bllBase.String(row["CNEWFOREIGNADD3"], true) ?? "") ? 0 : 1

            });
        }
    }
}
