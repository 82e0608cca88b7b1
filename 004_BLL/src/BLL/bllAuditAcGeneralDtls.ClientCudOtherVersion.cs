/*
 * Loads client detail records from a data-layer query and turns each row into an audit model that
 * pairs every old value with its new value. For each old/new pair it sets a 0/1 flag: 1 when the
 * two differ and 0 when they match. It then keeps only the rows where at least one flag is 1, so
 * callers get just the clients whose details changed. Both methods follow the same path: fetch a
 * DataTable, number the rows, project them into models, filter on the flags, and return a list.
 * The second method fetches from a separate query, fills a wider model, and adds three more
 * comparisons.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        #region Public Methods


        /// <summary>
        /// Builds the list of changed client records for an audit screen from the table that the
        /// data layer returns for the given date, branch string and view-all flag. Each field is
        /// copied only when its column exists in the table. A missing string column becomes an
        /// empty string, a missing date column becomes a fixed 1900 fallback date, and a missing
        /// numeric flag column becomes 0. The flag expressions index the row by column name without
        /// that existence check, so every compared column must be present in the table. If one is
        /// absent, the DataRow indexer throws instead of returning a default.
        /// </summary>
        public List<Model.tblAuditcliuccSC> GetclientCudDtlsForAuditUpdt(DateTime date, string strBranches, bool isViewAll)
        {
            // The three arguments go straight to the data layer unchanged. Any filtering by date
            // or branch happens there, not in this method, and this method only compares the
            // columns that come back.
            DataTable dtCudDtls = new bllcdDetails.bllcdDetails().GetclientCudDtlsForAuditUpdt(date, strBranches, isViewAll);

            // The list starts empty so the method returns an empty list, not null, when the query
            // yields no rows. Callers can enumerate the result or check its Count without a null
            // check.
            List<Model.tblAuditcliuccSC> lstCudDtls = new List<Model.tblAuditcliuccSC>();
            // When the helper reports no rows, the projection and filter are skipped entirely and
            // the empty list created above is returned.
            if (bllBase.Data.HasRows(dtCudDtls))
            {
                // The counter is captured by the Select lambda below and incremented once per
                // source row as ToList enumerates the query. Numbers are therefore assigned before
                // the Where filter runs, so they reflect each row's position in the fetched table
                // and can have gaps. For example, with three source rows where only the second is
                // unchanged, the result holds RowId 1 and RowId 3. The counter is local, so each
                // call starts again at 1.
                int rowID = 1;
                // Each row becomes one model object. For every field, the old value comes from the
                // column prefixed with OLD and the new value from the matching current column.
                // String flags coalesce a null result to an empty string before comparing, so a
                // null old value against an empty new value yields 0. Date and numeric flags
                // compare with ==, so any difference, even in time-of-day or fraction, yields 1.
                // The address-proof reference date pair is read and compared as text, not as
                // DateTime. The trailing Where keeps a record if any of flags 1 to 79 is nonzero.
                lstCudDtls = dtCudDtls.AsEnumerable().Select(r => new Model.tblAuditcliuccSC
                {
                    RowId = rowID++,
                    CCLIENTCODE = dtCudDtls.Columns.Contains("CCUSTCODE") ? bllBase.String(r["CCUSTCODE"]) : "",
                    CCLIENTNAME = dtCudDtls.Columns.Contains("CCUSTNAME") ? bllBase.String(r["CCUSTNAME"]) : "",
                    CINTERNALCODE = dtCudDtls.Columns.Contains("CINTERNALCODE") ? bllBase.String(r["CINTERNALCODE"]) : "",

                    COLDPASSPORTNO = dtCudDtls.Columns.Contains("COLDPASSPORTNO") ? bllBase.String(r["COLDPASSPORTNO"]) : "",
                    CNEWPASSPORTNO = dtCudDtls.Columns.Contains("CPASSPORTNO") ? bllBase.String(r["CPASSPORTNO"]) : "",
                    NVALCONVERTER1 = (bllBase.String(r["COLDPASSPORTNO"]) ?? "") == (bllBase.String(r["CPASSPORTNO"]) ?? "") ? 0 : 1,

                    COLDPASSPORTISSUEPLACE = dtCudDtls.Columns.Contains("COLDPASSPORTISSUEPLACE") ? bllBase.String(r["COLDPASSPORTISSUEPLACE"]) : "",
                    CNEWPASSPORTISSUEPLACE = dtCudDtls.Columns.Contains("CPASSPORTISSUEPLACE") ? bllBase.String(r["CPASSPORTISSUEPLACE"]) : "",
                    NVALCONVERTER2 = (bllBase.String(r["COLDPASSPORTISSUEPLACE"]) ?? "") == (bllBase.String(r["CPASSPORTISSUEPLACE"]) ?? "") ? 0 : 1,

                    DOLDPASSPORTISSUEDATE = dtCudDtls.Columns.Contains("DOLDPASSPORTISSUEDATE") ? bllBase.DateTime(r["DOLDPASSPORTISSUEDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWPASSPORTISSUEDATE = dtCudDtls.Columns.Contains("DPASSPORTISSUEDATE") ? bllBase.DateTime(r["DPASSPORTISSUEDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER3 = (bllBase.DateTime(r["DOLDPASSPORTISSUEDATE"]) == bllBase.DateTime(r["DPASSPORTISSUEDATE"])) ? 0 : 1,

                    COLDDRIVINGLICNO = dtCudDtls.Columns.Contains("COLDDRIVINGLICNO") ? bllBase.String(r["COLDDRIVINGLICNO"]) : "",
                    CNEWDRIVINGLICNO = dtCudDtls.Columns.Contains("CDRIVINGLICNO") ? bllBase.String(r["CDRIVINGLICNO"]) : "",
                    NVALCONVERTER4 = (bllBase.String(r["COLDDRIVINGLICNO"]) ?? "") == (bllBase.String(r["CDRIVINGLICNO"]) ?? "") ? 0 : 1,

                    COLDDRIVLICISSUEPLACE = dtCudDtls.Columns.Contains("COLDDRIVLICISSUEPLACE") ? bllBase.String(r["COLDDRIVLICISSUEPLACE"]) : "",
                    CNEWDRIVLICISSUEPLACE = dtCudDtls.Columns.Contains("CDRIVLICISSUEPLACE") ? bllBase.String(r["CDRIVLICISSUEPLACE"]) : "",
                    NVALCONVERTER5 = (bllBase.String(r["COLDDRIVLICISSUEPLACE"]) ?? "") == (bllBase.String(r["CDRIVLICISSUEPLACE"]) ?? "") ? 0 : 1,

                    DOLDDRIVELICISSUEDATE = dtCudDtls.Columns.Contains("DOLDDRIVELICISSUEDATE") ? bllBase.DateTime(r["DOLDDRIVELICISSUEDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWDRIVELICISSUEDATE = dtCudDtls.Columns.Contains("DDRIVELICISSUEDATE") ? bllBase.DateTime(r["DDRIVELICISSUEDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER6 = (bllBase.DateTime(r["DOLDDRIVELICISSUEDATE"]) == bllBase.DateTime(r["DDRIVELICISSUEDATE"]) ? 0 : 1),

                    COLDVOTERID = dtCudDtls.Columns.Contains("COLDVOTERID") ? bllBase.String(r["COLDVOTERID"]) : "",
                    CNEWVOTERID = dtCudDtls.Columns.Contains("CVOTERID") ? bllBase.String(r["CVOTERID"]) : "",
                    NVALCONVERTER7 = (bllBase.String(r["COLDVOTERID"]) ?? "") == (bllBase.String(r["CVOTERID"]) ?? "") ? 0 : 1,

                    COLDREGNO = dtCudDtls.Columns.Contains("COLDREGNO") ? bllBase.String(r["COLDREGNO"]) : "",
                    CNEWREGNO = dtCudDtls.Columns.Contains("CREGNO") ? bllBase.String(r["CREGNO"]) : "",
                    NVALCONVERTER8 = (bllBase.String(r["COLDREGNO"]) ?? "") == (bllBase.String(r["CREGNO"]) ?? "") ? 0 : 1,

                    COLDREGAUTHORITY = dtCudDtls.Columns.Contains("COLDREGAUTHORITY") ? bllBase.String(r["COLDREGAUTHORITY"]) : "",
                    CNEWREGAUTHORITY = dtCudDtls.Columns.Contains("CREGAUTHORITY") ? bllBase.String(r["CREGAUTHORITY"]) : "",
                    NVALCONVERTER9 = (bllBase.String(r["COLDREGAUTHORITY"]) ?? "") == (bllBase.String(r["CREGAUTHORITY"]) ?? "") ? 0 : 1,

                    COLDREGPLACE = dtCudDtls.Columns.Contains("COLDREGPLACE") ? bllBase.String(r["COLDREGPLACE"]) : "",
                    CNEWREGPLACE = dtCudDtls.Columns.Contains("CREGPLACE") ? bllBase.String(r["CREGPLACE"]) : "",
                    NVALCONVERTER10 = (bllBase.String(r["COLDREGPLACE"]) ?? "") == (bllBase.String(r["CREGPLACE"]) ?? "") ? 0 : 1,

                    DOLDREGDATE = dtCudDtls.Columns.Contains("DOLDREGDATE") ? bllBase.DateTime(r["DOLDREGDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWREGDATE = dtCudDtls.Columns.Contains("DNEWREGDATE") ? bllBase.DateTime(r["DNEWREGDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER11 = (bllBase.DateTime(r["DOLDREGDATE"]) == bllBase.DateTime(r["DNEWREGDATE"])) ? 0 : 1,

                    COLDVOTERIDISSUEPLACE = dtCudDtls.Columns.Contains("COLDVOTERIDISSUEPLACE") ? bllBase.String(r["COLDVOTERIDISSUEPLACE"]) : "",
                    CNEWVOTERIDISSUEPLACE = dtCudDtls.Columns.Contains("CVOTERIDISSUEPLACE") ? bllBase.String(r["CVOTERIDISSUEPLACE"]) : "",
                    NVALCONVERTER12 = (bllBase.String(r["COLDVOTERIDISSUEPLACE"]) ?? "") == (bllBase.String(r["CVOTERIDISSUEPLACE"]) ?? "") ? 0 : 1,

                    DOLDVOTERIDISSUEDATE = dtCudDtls.Columns.Contains("DOLDVOTERIDISSUEDATE") ? bllBase.DateTime(r["DOLDVOTERIDISSUEDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWVOTERIDISSUEDATE = dtCudDtls.Columns.Contains("DVOTERIDISSUEDATE") ? bllBase.DateTime(r["DVOTERIDISSUEDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER13 = (bllBase.DateTime(r["DOLDVOTERIDISSUEDATE"]) == bllBase.DateTime(r["DVOTERIDISSUEDATE"])) ? 0 : 1,

                    COLDREGCARDNO = dtCudDtls.Columns.Contains("COLDREGCARDNO") ? bllBase.String(r["COLDREGCARDNO"]) : "",
                    CNEWREGCARDNO = dtCudDtls.Columns.Contains("CREGCARDNO") ? bllBase.String(r["CREGCARDNO"]) : "",
                    NVALCONVERTER14 = (bllBase.String(r["COLDREGCARDNO"]) ?? "") == (bllBase.String(r["CREGCARDNO"]) ?? "") ? 0 : 1,

                    COLDREGISSUEPLACE = dtCudDtls.Columns.Contains("COLDREGISSUEPLACE") ? bllBase.String(r["COLDREGISSUEPLACE"]) : "",
                    CNEWREGISSUEPLACE = dtCudDtls.Columns.Contains("CREGISSUEPLACE") ? bllBase.String(r["CREGISSUEPLACE"]) : "",
                    NVALCONVERTER15 = (bllBase.String(r["COLDREGISSUEPLACE"]) ?? "") == (bllBase.String(r["CREGISSUEPLACE"]) ?? "") ? 0 : 1,

                    DOLDREGISSUEDATE = dtCudDtls.Columns.Contains("DOLDREGISSUEDATE") ? bllBase.DateTime(r["DOLDREGISSUEDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWREGISSUEDATE = dtCudDtls.Columns.Contains("DREGISSUEDATE") ? bllBase.DateTime(r["DREGISSUEDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER16 = (bllBase.DateTime(r["DOLDREGISSUEDATE"]) == bllBase.DateTime(r["DREGISSUEDATE"])) ? 0 : 1,

                    DOLDDRIVLICEXPIRYDATE = dtCudDtls.Columns.Contains("DOLDDRIVLICEXPIRYDATE") ? bllBase.DateTime(r["DOLDDRIVLICEXPIRYDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWDRIVLICEXPIRYDATE = dtCudDtls.Columns.Contains("DDRIVELICEXPIRYDATE") ? bllBase.DateTime(r["DDRIVELICEXPIRYDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER17 = (bllBase.DateTime(r["DOLDDRIVLICEXPIRYDATE"]) == bllBase.DateTime(r["DDRIVELICEXPIRYDATE"])) ? 0 : 1,

                    DOLDPASSPORTEXPIRYDATE = dtCudDtls.Columns.Contains("DOLDPASSPORTEXPIRYDATE") ? bllBase.DateTime(r["DOLDPASSPORTEXPIRYDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWPASSPORTEXPIRYDATE = dtCudDtls.Columns.Contains("DPASSPORTEXPIRYDATE") ? bllBase.DateTime(r["DPASSPORTEXPIRYDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER18 = (bllBase.DateTime(r["DOLDPASSPORTEXPIRYDATE"]) == bllBase.DateTime(r["DPASSPORTEXPIRYDATE"])) ? 0 : 1,

                    COLDUCCCLIENTCATEGORY = dtCudDtls.Columns.Contains("COLDUCCCLIENTCATEGORY") ? bllBase.String(r["COLDUCCCLIENTCATEGORY"]) : "",
                    CNEWUCCCLIENTCATEGORY = dtCudDtls.Columns.Contains("CUCCCLIENTCATEGORY") ? bllBase.String(r["CUCCCLIENTCATEGORY"]) : "",
                    NVALCONVERTER19 = (bllBase.String(r["COLDUCCCLIENTCATEGORY"]) ?? "") == (bllBase.String(r["CUCCCLIENTCATEGORY"]) ?? "") ? 0 : 1,

                    COLDNAMEOFNONINDCLIENT = dtCudDtls.Columns.Contains("COLDNAMEOFNONINDCLIENT") ? bllBase.String(r["COLDNAMEOFNONINDCLIENT"]) : "",
                    CNEWNAMEOFNONINDCLIENT = dtCudDtls.Columns.Contains("CNAMEOFNONINDCLIENT") ? bllBase.String(r["CNAMEOFNONINDCLIENT"]) : "",
                    NVALCONVERTER20 = (bllBase.String(r["COLDNAMEOFNONINDCLIENT"]) ?? "") == (bllBase.String(r["CNAMEOFNONINDCLIENT"]) ?? "") ? 0 : 1,

                    COLDNAMEOFCONTACTPERSON = dtCudDtls.Columns.Contains("COLDNAMEOFCONTACTPERSON") ? bllBase.String(r["COLDNAMEOFCONTACTPERSON"]) : "",
                    CNEWNAMEOFCONTACTPERSON = dtCudDtls.Columns.Contains("CNAMEOFCONTACTPERSON") ? bllBase.String(r["CNAMEOFCONTACTPERSON"]) : "",
                    NVALCONVERTER21 = (bllBase.String(r["COLDNAMEOFCONTACTPERSON"]) ?? "") == (bllBase.String(r["CNAMEOFCONTACTPERSON"]) ?? "") ? 0 : 1,

                    DOLDAGREEMENTDATE = dtCudDtls.Columns.Contains("DOLDAGREEMENTDATE") ? bllBase.DateTime(r["DOLDAGREEMENTDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWAGREEMENTDATE = dtCudDtls.Columns.Contains("DAGREEMENTDATE") ? bllBase.DateTime(r["DAGREEMENTDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER22 = (bllBase.DateTime(r["DOLDAGREEMENTDATE"]) == bllBase.DateTime(r["DAGREEMENTDATE"])) ? 0 : 1,

                    DOLDDATEOFBIRTH = dtCudDtls.Columns.Contains("DOLDDATEOFBIRTH") ? bllBase.DateTime(r["DOLDDATEOFBIRTH"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWDATEOFBIRTH = dtCudDtls.Columns.Contains("DDATEOFBIRTH") ? bllBase.DateTime(r["DDATEOFBIRTH"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER23 = (bllBase.DateTime(r["DOLDDATEOFBIRTH"]) == bllBase.DateTime(r["DDATEOFBIRTH"])) ? 0 : 1,

                    DOLDCLOSUREDATE = dtCudDtls.Columns.Contains("DOLDCLOSUREDATE") ? bllBase.DateTime(r["DOLDCLOSUREDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWCLOSUREDATE = dtCudDtls.Columns.Contains("DCLOSUREDATE") ? bllBase.DateTime(r["DCLOSUREDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER24 = (bllBase.DateTime(r["DOLDCLOSUREDATE"]) == bllBase.DateTime(r["DCLOSUREDATE"])) ? 0 : 1,

                    COLDPOSCODE = dtCudDtls.Columns.Contains("COLDPOSCODE") ? bllBase.String(r["COLDPOSCODE"]) : "",
                    CNEWPOSCODE = dtCudDtls.Columns.Contains("CPOSCODE") ? bllBase.String(r["CPOSCODE"]) : "",
                    NVALCONVERTER25 = (bllBase.String(r["COLDPOSCODE"]) ?? "") == (bllBase.String(r["CPOSCODE"]) ?? "") ? 0 : 1,

                    COLDENTITYCODE = dtCudDtls.Columns.Contains("COLDENTITYCODE") ? bllBase.String(r["COLDENTITYCODE"]) : "",
                    CNEWENTITYCODE = dtCudDtls.Columns.Contains("CENTITYCODE") ? bllBase.String(r["CENTITYCODE"]) : "",
                    NVALCONVERTER26 = (bllBase.String(r["COLDENTITYCODE"]) ?? "") == (bllBase.String(r["CENTITYCODE"]) ?? "") ? 0 : 1,

                    COLDAPPLICATIONNUMBER = dtCudDtls.Columns.Contains("COLDAPPLICATIONNUMBER") ? bllBase.String(r["COLDAPPLICATIONNUMBER"]) : "",
                    CNEWAPPLICATIONNUMBER = dtCudDtls.Columns.Contains("CAPPLICATIONNUMBER") ? bllBase.String(r["CAPPLICATIONNUMBER"]) : "",
                    NVALCONVERTER27 = (bllBase.String(r["COLDAPPLICATIONNUMBER"]) ?? "") == (bllBase.String(r["CAPPLICATIONNUMBER"]) ?? "") ? 0 : 1,

                    DOLDAPPLICATIONDATE = dtCudDtls.Columns.Contains("DOLDAPPLICATIONDATE") ? bllBase.DateTime(r["DOLDAPPLICATIONDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWAPPLICATIONDATE = dtCudDtls.Columns.Contains("DAPPLICATIONDATE") ? bllBase.DateTime(r["DAPPLICATIONDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER28 = (bllBase.DateTime(r["DOLDAPPLICATIONDATE"]) == bllBase.DateTime(r["DAPPLICATIONDATE"])) ? 0 : 1,

                    COLDPANCOPYENCLOSED = dtCudDtls.Columns.Contains("COLDPANCOPYENCLOSED") ? bllBase.String(r["COLDPANCOPYENCLOSED"]) : "",
                    CNEWPANCOPYENCLOSED = dtCudDtls.Columns.Contains("CPANCOPYENCLOSED") ? bllBase.String(r["CPANCOPYENCLOSED"]) : "",
                    NVALCONVERTER29 = (bllBase.String(r["COLDPANCOPYENCLOSED"]) ?? "") == (bllBase.String(r["CPANCOPYENCLOSED"]) ?? "") ? 0 : 1,

                    COLDPANEXEMPTED = dtCudDtls.Columns.Contains("COLDPANEXEMPTED") ? bllBase.String(r["COLDPANEXEMPTED"]) : "",
                    CNEWPANEXEMPTED = dtCudDtls.Columns.Contains("CPANEXEMPTED") ? bllBase.String(r["CPANEXEMPTED"]) : "",
                    NVALCONVERTER30 = (bllBase.String(r["COLDPANEXEMPTED"]) ?? "") == (bllBase.String(r["CPANEXEMPTED"]) ?? "") ? 0 : 1,

                    COLDPANEXEMPTCODE = dtCudDtls.Columns.Contains("COLDPANEXEMPTCODE") ? bllBase.String(r["COLDPANEXEMPTCODE"]) : "",
                    CNEWPANEXEMPTCODE = dtCudDtls.Columns.Contains("CPANEXEMPTCODE") ? bllBase.String(r["CPANEXEMPTCODE"]) : "",
                    NVALCONVERTER31 = (bllBase.String(r["COLDPANEXEMPTCODE"]) ?? "") == (bllBase.String(r["CPANEXEMPTCODE"]) ?? "") ? 0 : 1,

                    COLDPANEXEMPTIDPROOF = dtCudDtls.Columns.Contains("COLDPANEXEMPTIDPROOF") ? bllBase.String(r["COLDPANEXEMPTIDPROOF"]) : "",
                    CNEWPANEXEMPTIDPROOF = dtCudDtls.Columns.Contains("CPANEXEMPTIDPROOF") ? bllBase.String(r["CPANEXEMPTIDPROOF"]) : "",
                    NVALCONVERTER32 = (bllBase.String(r["COLDPANEXEMPTIDPROOF"]) ?? "") == (bllBase.String(r["CPANEXEMPTIDPROOF"]) ?? "") ? 0 : 1,

                    COLDDOCIPVCODE = dtCudDtls.Columns.Contains("COLDDOCIPVCODE") ? bllBase.String(r["COLDDOCIPVCODE"]) : "",
                    CNEWDOCIPVCODE = dtCudDtls.Columns.Contains("CDOCIPVCODE") ? bllBase.String(r["CDOCIPVCODE"]) : "",
                    NVALCONVERTER33 = (bllBase.String(r["COLDDOCIPVCODE"]) ?? "") == (bllBase.String(r["CDOCIPVCODE"]) ?? "") ? 0 : 1,

                    DOLDDOCIPVDATE = dtCudDtls.Columns.Contains("DOLDDOCIPVDATE") ? bllBase.DateTime(r["DOLDDOCIPVDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWDOCIPVDATE = dtCudDtls.Columns.Contains("DDOCIPVDATE") ? bllBase.DateTime(r["DDOCIPVDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER34 = (bllBase.DateTime(r["DOLDDOCIPVDATE"]) == bllBase.DateTime(r["DDOCIPVDATE"])) ? 0 : 1,

                    COLDNATIONALITYCODE = dtCudDtls.Columns.Contains("COLDNATIONALITYCODE") ? bllBase.String(r["COLDNATIONALITYCODE"]) : "",
                    CNEWNATIONALITYCODE = dtCudDtls.Columns.Contains("CNATIONALITYCODE") ? bllBase.String(r["CNATIONALITYCODE"]) : "",
                    NVALCONVERTER35 = (bllBase.String(r["COLDNATIONALITYCODE"]) ?? "") == (bllBase.String(r["CNATIONALITYCODE"]) ?? "") ? 0 : 1,

                    COLDOTHERCOUNTRYCODE = dtCudDtls.Columns.Contains("COLDOTHERCOUNTRYCODE") ? bllBase.String(r["COLDOTHERCOUNTRYCODE"]) : "",
                    CNEWOTHERCOUNTRYCODE = dtCudDtls.Columns.Contains("COTHERCOUNTRYCODE") ? bllBase.String(r["COTHERCOUNTRYCODE"]) : "",
                    NVALCONVERTER36 = (bllBase.String(r["COLDOTHERCOUNTRYCODE"]) ?? "") == (bllBase.String(r["COTHERCOUNTRYCODE"]) ?? "") ? 0 : 1,

                    COLDCOMPANYCODE = dtCudDtls.Columns.Contains("COLDCOMPANYCODE") ? bllBase.String(r["COLDCOMPANYCODE"]) : "",
                    CNEWCOMPANYCODE = dtCudDtls.Columns.Contains("CCOMPANYCODE") ? bllBase.String(r["CCOMPANYCODE"]) : "",
                    NVALCONVERTER37 = (bllBase.String(r["COLDCOMPANYCODE"]) ?? "") == (bllBase.String(r["CCOMPANYCODE"]) ?? "") ? 0 : 1,

                    COLDCOMPANYOTHERS = dtCudDtls.Columns.Contains("COLDCOMPANYOTHERS") ? bllBase.String(r["COLDCOMPANYOTHERS"]) : "",
                    CNEWCOMPANYOTHERS = dtCudDtls.Columns.Contains("CCOMPANYOTHERS") ? bllBase.String(r["CCOMPANYOTHERS"]) : "",
                    NVALCONVERTER38 = (bllBase.String(r["COLDCOMPANYOTHERS"]) ?? "") == (bllBase.String(r["CCOMPANYOTHERS"]) ?? "") ? 0 : 1,

                    COLDRESSTATUSCODE = dtCudDtls.Columns.Contains("COLDRESSTATUSCODE") ? bllBase.String(r["COLDRESSTATUSCODE"]) : "",
                    CNEWRSSTATUSCODE = dtCudDtls.Columns.Contains("CRESSTATUSCODE") ? bllBase.String(r["CRESSTATUSCODE"]) : "",
                    NVALCONVERTER39 = (bllBase.String(r["COLDRESSTATUSCODE"]) ?? "") == (bllBase.String(r["CRESSTATUSCODE"]) ?? "") ? 0 : 1,

                    COLDNRIPROOFCODE = dtCudDtls.Columns.Contains("COLDNRIPROOFCODE") ? bllBase.String(r["COLDNRIPROOFCODE"]) : "",
                    CNEWNRIPROOFCODE = dtCudDtls.Columns.Contains("CNRIPROOFCODE") ? bllBase.String(r["CNRIPROOFCODE"]) : "",
                    NVALCONVERTER40 = (bllBase.String(r["COLDNRIPROOFCODE"]) ?? "") == (bllBase.String(r["CNRIPROOFCODE"]) ?? "") ? 0 : 1,

                    NOLDADDRESSFLAG = dtCudDtls.Columns.Contains("NOLDADDRESSFLAG") ? bllBase.Double(r["NOLDADDRESSFLAG"]) : 0,
                    NNEWADDRESSFLAG = dtCudDtls.Columns.Contains("NADDRESSFLAG") ? bllBase.Double(r["NADDRESSFLAG"]) : 0,
                    NVALCONVERTER41 = (bllBase.Double(r["NOLDADDRESSFLAG"]) == bllBase.Double(r["NADDRESSFLAG"]) ? 0 : 1),

                    COLDPEPSTATUSCODE = dtCudDtls.Columns.Contains("COLDPEPSTATUSCODE") ? bllBase.String(r["COLDPEPSTATUSCODE"]) : "",
                    CNEWPEPSTATUSCODE = dtCudDtls.Columns.Contains("CPEPSTATUSCODE") ? bllBase.String(r["CPEPSTATUSCODE"]) : "",
                    NVALCONVERTER42 = (bllBase.String(r["COLDPEPSTATUSCODE"]) ?? "") == (bllBase.String(r["CPEPSTATUSCODE"]) ?? "") ? 0 : 1,

                    COLDDOCSUBMISSIONCODE = dtCudDtls.Columns.Contains("COLDDOCSUBMISSIONCODE") ? bllBase.String(r["COLDDOCSUBMISSIONCODE"]) : "",
                    CNEWDOCSUBMISSIONCODE = dtCudDtls.Columns.Contains("CDOCSUBMISSIONCODE") ? bllBase.String(r["CDOCSUBMISSIONCODE"]) : "",
                    NVALCONVERTER43 = (bllBase.String(r["COLDDOCSUBMISSIONCODE"]) ?? "") == (bllBase.String(r["CDOCSUBMISSIONCODE"]) ?? "") ? 0 : 1,

                    COLDPLACEOFINCORPORATION = dtCudDtls.Columns.Contains("COLDPLACEOFINCORPORATION") ? bllBase.String(r["COLDPLACEOFINCORPORATION"]) : "",
                    CNEWPLACEOFINCORPORATION = dtCudDtls.Columns.Contains("CPLACEOFINCORPORATION") ? bllBase.String(r["CPLACEOFINCORPORATION"]) : "",
                    NVALCONVERTER44 = (bllBase.String(r["COLDPLACEOFINCORPORATION"]) ?? "") == (bllBase.String(r["CPLACEOFINCORPORATION"]) ?? "") ? 0 : 1,

                    COLDANYOTHERINFORMATION = dtCudDtls.Columns.Contains("COLDANYOTHERINFORMATION") ? bllBase.String(r["COLDANYOTHERINFORMATION"]) : "",
                    CNEWANYOTHERINFORMATION = dtCudDtls.Columns.Contains("CANYOTHERINFORMATION") ? bllBase.String(r["CANYOTHERINFORMATION"]) : "",
                    NVALCONVERTER45 = (bllBase.String(r["COLDANYOTHERINFORMATION"]) ?? "") == (bllBase.String(r["CANYOTHERINFORMATION"]) ?? "") ? 0 : 1,

                    COLDFATHERHUSBANDNAME = dtCudDtls.Columns.Contains("COLDFATHERHUSBANDNAME") ? bllBase.String(r["COLDFATHERHUSBANDNAME"]) : "",
                    CNEWFATHERHUSBANDNAME = dtCudDtls.Columns.Contains("CFATHERHUSBANDNAME") ? bllBase.String(r["CFATHERHUSBANDNAME"]) : "",
                    NVALCONVERTER46 = (bllBase.String(r["COLDFATHERHUSBANDNAME"]) ?? "") == (bllBase.String(r["CFATHERHUSBANDNAME"]) ?? "") ? 0 : 1,

                    DOLDBUSINESSDATE = dtCudDtls.Columns.Contains("DOLDBUSINESSDATE") ? bllBase.DateTime(r["DOLDBUSINESSDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWBUSINESSDATE = dtCudDtls.Columns.Contains("DBUSINESSDATE") ? bllBase.DateTime(r["DBUSINESSDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER47 = (bllBase.DateTime(r["DOLDBUSINESSDATE"]) == bllBase.DateTime(r["DBUSINESSDATE"])) ? 0 : 1,

                    COLDADDRESSPROOFCODE = dtCudDtls.Columns.Contains("COLDADDRESSPROOFCODE") ? bllBase.String(r["COLDADDRESSPROOFCODE"]) : "",
                    CNEWADDRESSPROOFCODE = dtCudDtls.Columns.Contains("CADDRESSPROOFCODE") ? bllBase.String(r["CADDRESSPROOFCODE"]) : "",
                    NVALCONVERTER48 = (bllBase.String(r["COLDADDRESSPROOFCODE"]) ?? "") == (bllBase.String(r["CADDRESSPROOFCODE"]) ?? "") ? 0 : 1,

                    COLDADDRESSPROOFREFID = dtCudDtls.Columns.Contains("COLDADDRESSPROOFREFID") ? bllBase.String(r["COLDADDRESSPROOFREFID"]) : "",
                    CNEWADDRESSPROOFREFID = dtCudDtls.Columns.Contains("CADDRESSPROOFREFID") ? bllBase.String(r["CADDRESSPROOFREFID"]) : "",
                    NVALCONVERTER49 = (bllBase.String(r["COLDADDRESSPROOFREFID"]) ?? "") == (bllBase.String(r["CADDRESSPROOFREFID"]) ?? "") ? 0 : 1,

                    DOLDADDRESSPROOFREFIDDATE = dtCudDtls.Columns.Contains("DOLDADDRESSPROOFREFIDDATE") ? bllBase.String(r["DOLDADDRESSPROOFREFIDDATE"]) : "",
                    DNEWADDRESSPROOFREFIDDATE = dtCudDtls.Columns.Contains("DADDRESSPROOFREFIDDATE") ? bllBase.String(r["DADDRESSPROOFREFIDDATE"]) : "",
                    NVALCONVERTER50 = (bllBase.String(r["DOLDADDRESSPROOFREFIDDATE"]) ?? "") == (bllBase.String(r["DADDRESSPROOFREFIDDATE"]) ?? "") ? 0 : 1,

                    COLDPERADDRESSPROOFCODE = dtCudDtls.Columns.Contains("COLDPERADDRESSPROOFCODE") ? bllBase.String(r["COLDPERADDRESSPROOFCODE"]) : "",
                    CNEWPERADDRESSPROOFCODE = dtCudDtls.Columns.Contains("CPERADDRESSPROOFCODE") ? bllBase.String(r["CPERADDRESSPROOFCODE"]) : "",
                    NVALCONVERTER51 = (bllBase.String(r["COLDPERADDRESSPROOFCODE"]) ?? "") == (bllBase.String(r["CPERADDRESSPROOFCODE"]) ?? "") ? 0 : 1,

                    COLDPERADDRESSPROOFREFID = dtCudDtls.Columns.Contains("COLDPERADDRESSPROOFREFID") ? bllBase.String(r["COLDPERADDRESSPROOFREFID"]) : "",
                    CNEWPERADDRESSPROOFREFID = dtCudDtls.Columns.Contains("CPERADDRESSPROOFREFID") ? bllBase.String(r["CPERADDRESSPROOFREFID"]) : "",
                    NVALCONVERTER52 = (bllBase.String(r["COLDPERADDRESSPROOFREFID"]) ?? "") == (bllBase.String(r["CPERADDRESSPROOFREFID"]) ?? "") ? 0 : 1,

                    DOLDPERADDRESSPROOFREFIDDATE = dtCudDtls.Columns.Contains("DOLDPERADDRESSPROOFREFIDDATE") ? bllBase.DateTime(r["DOLDPERADDRESSPROOFREFIDDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWPERADDRESSPROOFREFIDDATE = dtCudDtls.Columns.Contains("DPERADDRESSPROOFREFIDDATE") ? bllBase.DateTime(r["DPERADDRESSPROOFREFIDDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER53 = (bllBase.DateTime(r["DOLDPERADDRESSPROOFREFIDDATE"]) == bllBase.DateTime(r["DPERADDRESSPROOFREFIDDATE"]) ? 0 : 1),

                    COLDREGISTEREDLEASENO = dtCudDtls.Columns.Contains("COLDREGISTEREDLEASENO") ? bllBase.String(r["COLDREGISTEREDLEASENO"]) : "",
                    CNEWREGISTEREDLEASENO = dtCudDtls.Columns.Contains("CREGISTEREDLEASENO") ? bllBase.String(r["CREGISTEREDLEASENO"]) : "",
                    NVALCONVERTER54 = (bllBase.String(r["COLDREGISTEREDLEASENO"]) ?? "") == (bllBase.String(r["CREGISTEREDLEASENO"]) ?? "") ? 0 : 1,

                    COLDPLACEOFREGISTRATION = dtCudDtls.Columns.Contains("COLDPLACEOFREGISTRATION") ? bllBase.String(r["COLDPLACEOFREGISTRATION"]) : "",
                    CNEWPLACEOFREGISTRATION = dtCudDtls.Columns.Contains("CPLACEOFREGISTRATION") ? bllBase.String(r["CPLACEOFREGISTRATION"]) : "",
                    NVALCONVERTER55 = (bllBase.String(r["COLDPLACEOFREGISTRATION"]) ?? "") == (bllBase.String(r["CPLACEOFREGISTRATION"]) ?? "") ? 0 : 1,

                    DOLDDATEOFREGISTRATION = dtCudDtls.Columns.Contains("DOLDDATEOFREGISTRATION") ? bllBase.DateTime(r["DOLDDATEOFREGISTRATION"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWDATEOFREGISTRATION = dtCudDtls.Columns.Contains("DDATEOFREGISTRATION") ? bllBase.DateTime(r["DDATEOFREGISTRATION"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER56 = (bllBase.DateTime(r["DOLDDATEOFREGISTRATION"]) == bllBase.DateTime(r["DDATEOFREGISTRATION"])) ? 0 : 1,

                    COLDREGISTEREDSALEAGREEMENTNO = dtCudDtls.Columns.Contains("COLDREGISTEREDSALEAGREEMENTNO") ? bllBase.String(r["COLDREGISTEREDSALEAGREEMENTNO"]) : "",
                    CNEWREGISTEREDSALEAGREEMENTNO = dtCudDtls.Columns.Contains("CREGISTEREDSALEAGREEMENTNO") ? bllBase.String(r["CREGISTEREDSALEAGREEMENTNO"]) : "",
                    NVALCONVERTER57 = (bllBase.String(r["COLDREGISTEREDSALEAGREEMENTNO"]) ?? "") == (bllBase.String(r["CREGISTEREDSALEAGREEMENTNO"]) ?? "") ? 0 : 1,

                    COLDPLACEOFSALESREGISTRATION = dtCudDtls.Columns.Contains("COLDPLACEOFSALESREGISTRATION") ? bllBase.String(r["COLDPLACEOFSALESREGISTRATION"]) : "",
                    CNEWPLACEOFSALESREGISTRATION = dtCudDtls.Columns.Contains("CPLACEOFSALESREGISTRATION") ? bllBase.String(r["CPLACEOFSALESREGISTRATION"]) : "",
                    NVALCONVERTER58 = (bllBase.String(r["COLDPLACEOFSALESREGISTRATION"]) ?? "") == (bllBase.String(r["CPLACEOFSALESREGISTRATION"]) ?? "") ? 0 : 1,

                    DOLDDATEOFSALEAGREEMENT = dtCudDtls.Columns.Contains("DOLDDATEOFSALEAGREEMENT") ? bllBase.DateTime(r["DOLDDATEOFSALEAGREEMENT"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWDATEOFSALEAGREEMENT = dtCudDtls.Columns.Contains("DDATEOFSALEAGREEMENT") ? bllBase.DateTime(r["DDATEOFSALEAGREEMENT"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER59 = (bllBase.DateTime(r["DOLDDATEOFSALEAGREEMENT"]) == bllBase.DateTime(r["DDATEOFSALEAGREEMENT"])) ? 0 : 1,

                    COLDFLATMAINTENANCENO = dtCudDtls.Columns.Contains("COLDFLATMAINTENANCENO") ? bllBase.String(r["COLDFLATMAINTENANCENO"]) : "",
                    CNEWFLATMAINTENANCENO = dtCudDtls.Columns.Contains("CFLATMAINTENANCENO") ? bllBase.String(r["CFLATMAINTENANCENO"]) : "",
                    NVALCONVERTER60 = (bllBase.String(r["COLDFLATMAINTENANCENO"]) ?? "") == (bllBase.String(r["CFLATMAINTENANCENO"]) ?? "") ? 0 : 1,

                    COLDSOCIETYNAME = dtCudDtls.Columns.Contains("COLDSOCIETYNAME") ? bllBase.String(r["COLDSOCIETYNAME"]) : "",
                    CNEWSOCIETYNAME = dtCudDtls.Columns.Contains("CSOCIETYNAME") ? bllBase.String(r["CSOCIETYNAME"]) : "",
                    NVALCONVERTER61 = (bllBase.String(r["COLDSOCIETYNAME"]) ?? "") == (bllBase.String(r["CSOCIETYNAME"]) ?? "") ? 0 : 1,

                    DOLDDATEOFMAINTENANCE = dtCudDtls.Columns.Contains("DOLDDATEOFMAINTENANCE") ? bllBase.DateTime(r["DOLDDATEOFMAINTENANCE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWDATEOFMAINTENANCE = dtCudDtls.Columns.Contains("DDATEOFMAINTENANCE") ? bllBase.DateTime(r["DDATEOFMAINTENANCE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER62 = (bllBase.DateTime(r["DOLDDATEOFMAINTENANCE"]) == bllBase.DateTime(r["DDATEOFMAINTENANCE"])) ? 0 : 1,

                    COLDINSURANCECOMPANYNAME = dtCudDtls.Columns.Contains("COLDINSURANCECOMPANYNAME") ? bllBase.String(r["COLDINSURANCECOMPANYNAME"]) : "",
                    CNEWINSURANCECOMPANYNAME = dtCudDtls.Columns.Contains("CINSURANCECOMPANYNAME") ? bllBase.String(r["CINSURANCECOMPANYNAME"]) : "",
                    NVALCONVERTER63 = (bllBase.String(r["COLDINSURANCECOMPANYNAME"]) ?? "") == (bllBase.String(r["CINSURANCECOMPANYNAME"]) ?? "") ? 0 : 1,

                    COLDINSURANCEPOLICYNO = dtCudDtls.Columns.Contains("COLDINSURANCEPOLICYNO") ? bllBase.String(r["COLDINSURANCEPOLICYNO"]) : "",
                    CNEWINSURANCEPOLICYNO = dtCudDtls.Columns.Contains("CINSURANCEPOLICYNO") ? bllBase.String(r["CINSURANCEPOLICYNO"]) : "",
                    NVALCONVERTER64 = (bllBase.String(r["COLDINSURANCEPOLICYNO"]) ?? "") == (bllBase.String(r["CINSURANCEPOLICYNO"]) ?? "") ? 0 : 1,

                    DOLDDATEOFPREMIUM = dtCudDtls.Columns.Contains("DOLDDATEOFPREMIUM") ? bllBase.DateTime(r["DOLDDATEOFPREMIUM"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWDATEOFPREMIUM = dtCudDtls.Columns.Contains("DDATEOFPREMIUM") ? bllBase.DateTime(r["DDATEOFPREMIUM"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER65 = (bllBase.DateTime(r["DOLDDATEOFPREMIUM"]) == bllBase.DateTime(r["DDATEOFPREMIUM"])) ? 0 : 1,

                    COLDTELEPHONESERVICEPROVIDER = dtCudDtls.Columns.Contains("COLDTELEPHONESERVICEPROVIDER") ? bllBase.String(r["COLDTELEPHONESERVICEPROVIDER"]) : "",
                    CNEWTELEPHONESERVICEPROVIDER = dtCudDtls.Columns.Contains("CTELEPHONESERVICEPROVIDER") ? bllBase.String(r["CTELEPHONESERVICEPROVIDER"]) : "",
                    NVALCONVERTER66 = (bllBase.String(r["COLDTELEPHONESERVICEPROVIDER"]) ?? "") == (bllBase.String(r["CTELEPHONESERVICEPROVIDER"]) ?? "") ? 0 : 1,

                    COLDTELBILLNO = dtCudDtls.Columns.Contains("COLDTELBILLNO") ? bllBase.String(r["COLDTELBILLNO"]) : "",
                    CNEWTELBILLNO = dtCudDtls.Columns.Contains("CTELBILLNO") ? bllBase.String(r["CTELBILLNO"]) : "",
                    NVALCONVERTER67 = (bllBase.String(r["COLDTELBILLNO"]) ?? "") == (bllBase.String(r["CTELBILLNO"]) ?? "") ? 0 : 1,

                    DOLDDATEOFBILL = dtCudDtls.Columns.Contains("DOLDDATEOFBILL") ? bllBase.DateTime(r["DOLDDATEOFBILL"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWDATEOFBILL = dtCudDtls.Columns.Contains("DDATEOFBILL") ? bllBase.DateTime(r["DDATEOFBILL"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER68 = (bllBase.DateTime(r["DOLDDATEOFBILL"]) == bllBase.DateTime(r["DDATEOFBILL"])) ? 0 : 1,

                    COLDELECTRICITYPROVIDER = dtCudDtls.Columns.Contains("COLDELECTRICITYPROVIDER") ? bllBase.String(r["COLDELECTRICITYPROVIDER"]) : "",
                    CNEWELECTRICITYPROVIDER = dtCudDtls.Columns.Contains("CELECTRICITYPROVIDER") ? bllBase.String(r["CELECTRICITYPROVIDER"]) : "",
                    NVALCONVERTER69 = (bllBase.String(r["COLDELECTRICITYPROVIDER"]) ?? "") == (bllBase.String(r["CELECTRICITYPROVIDER"]) ?? "") ? 0 : 1,

                    COLDELECBILLNO = dtCudDtls.Columns.Contains("COLDELECBILLNO") ? bllBase.String(r["COLDELECBILLNO"]) : "",
                    CNEWELECBILLNO = dtCudDtls.Columns.Contains("CELECBILLNO") ? bllBase.String(r["CELECBILLNO"]) : "",
                    NVALCONVERTER70 = (bllBase.String(r["COLDELECBILLNO"]) ?? "") == (bllBase.String(r["CELECBILLNO"]) ?? "") ? 0 : 1,

                    DOLDDATEOFELECBILL = dtCudDtls.Columns.Contains("DOLDDATEOFELECBILL") ? bllBase.DateTime(r["DOLDDATEOFELECBILL"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWDATEOFELECBILL = dtCudDtls.Columns.Contains("DDATEOFELECBILL") ? bllBase.DateTime(r["DDATEOFELECBILL"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER71 = (bllBase.DateTime(r["DOLDDATEOFELECBILL"]) == bllBase.DateTime(r["DDATEOFELECBILL"])) ? 0 : 1,

                    COLDGASSERVICEPROVIDER = dtCudDtls.Columns.Contains("COLDGASSERVICEPROVIDER") ? bllBase.String(r["COLDGASSERVICEPROVIDER"]) : "",
                    CNEWGASSERVICEPROVIDER = dtCudDtls.Columns.Contains("CGASSERVICEPROVIDER") ? bllBase.String(r["CGASSERVICEPROVIDER"]) : "",
                    NVALCONVERTER72 = (bllBase.String(r["COLDGASSERVICEPROVIDER"]) ?? "") == (bllBase.String(r["CGASSERVICEPROVIDER"]) ?? "") ? 0 : 1,

                    COLDGASBILLNO = dtCudDtls.Columns.Contains("COLDGASBILLNO") ? bllBase.String(r["COLDGASBILLNO"]) : "",
                    CNEWGASBILLNO = dtCudDtls.Columns.Contains("CGASBILLNO") ? bllBase.String(r["CGASBILLNO"]) : "",
                    NVALCONVERTER73 = (bllBase.String(r["COLDGASBILLNO"]) ?? "") == (bllBase.String(r["CGASBILLNO"]) ?? "") ? 0 : 1,

                    DOLDGASBILLDATE = dtCudDtls.Columns.Contains("DOLDGASBILLDATE") ? bllBase.DateTime(r["DOLDGASBILLDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWGASBILLDATE = dtCudDtls.Columns.Contains("DGASBILLDATE") ? bllBase.DateTime(r["DGASBILLDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER74 = (bllBase.DateTime(r["DOLDGASBILLDATE"]) == bllBase.DateTime(r["DGASBILLDATE"])) ? 0 : 1,

                    DOLDBANKSTATEMENTDATE = dtCudDtls.Columns.Contains("DOLDBANKSTATEMENTDATE") ? bllBase.DateTime(r["DOLDBANKSTATEMENTDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWBANKSTATEMENTDATE = dtCudDtls.Columns.Contains("DBANKSTATEMENTDATE") ? bllBase.DateTime(r["DBANKSTATEMENTDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER75 = (bllBase.DateTime(r["DOLDBANKSTATEMENTDATE"]) == bllBase.DateTime(r["DBANKSTATEMENTDATE"])) ? 0 : 1,

                    COLDOTHERSERVICEPROVIDER = dtCudDtls.Columns.Contains("COLDOTHERSERVICEPROVIDER") ? bllBase.String(r["COLDOTHERSERVICEPROVIDER"]) : "",
                    CNEWOTHERSERVICEPROVIDER = dtCudDtls.Columns.Contains("COTHERSERVICEPROVIDER") ? bllBase.String(r["COTHERSERVICEPROVIDER"]) : "",
                    NVALCONVERTER76 = (bllBase.String(r["COLDOTHERSERVICEPROVIDER"]) ?? "") == (bllBase.String(r["COTHERSERVICEPROVIDER"]) ?? "") ? 0 : 1,

                    COLDOTHERBILLNO = dtCudDtls.Columns.Contains("COLDOTHERBILLNO") ? bllBase.String(r["COLDOTHERBILLNO"]) : "",
                    CNEWOTHERBILLNO = dtCudDtls.Columns.Contains("COTHERBILLNO") ? bllBase.String(r["COTHERBILLNO"]) : "",
                    NVALCONVERTER77 = (bllBase.String(r["COLDOTHERBILLNO"]) ?? "") == (bllBase.String(r["COTHERBILLNO"]) ?? "") ? 0 : 1,

                    DOLDOTHERBILLDATE = dtCudDtls.Columns.Contains("DOLDOTHERBILLDATE") ? bllBase.DateTime(r["DOLDOTHERBILLDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWOTHERBILLDATE = dtCudDtls.Columns.Contains("DOTHERBILLDATE") ? bllBase.DateTime(r["DOTHERBILLDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER78 = (bllBase.DateTime(r["DOLDOTHERBILLDATE"]) == bllBase.DateTime(r["DOTHERBILLDATE"])) ? 0 : 1,

                    COLDUCCSERVICEREQUIRED = dtCudDtls.Columns.Contains("COLDUCCSERVICEREQUIRED") ? bllBase.String(r["COLDUCCSERVICEREQUIRED"]) : "",
                    CNEWUCCSERVICEREQUIRED = dtCudDtls.Columns.Contains("CUCCSERVICEREQUIRED") ? bllBase.String(r["CUCCSERVICEREQUIRED"]) : "",
                    NVALCONVERTER79 = (bllBase.String(r["COLDUCCSERVICEREQUIRED"]) ?? "") == (bllBase.String(r["CUCCSERVICEREQUIRED"]) ?? "") ? 0 : 1,

                }).Where(c => c.NVALCONVERTER1 != 0 || c.NVALCONVERTER2 != 0 || c.NVALCONVERTER3 != 0 || c.NVALCONVERTER4 != 0 || c.NVALCONVERTER5 != 0 || c.NVALCONVERTER6 != 0 || c.NVALCONVERTER7 != 0
                             || c.NVALCONVERTER8 != 0 || c.NVALCONVERTER9 != 0 || c.NVALCONVERTER10 != 0 || c.NVALCONVERTER11 != 0 || c.NVALCONVERTER12 != 0 || c.NVALCONVERTER13 != 0 || c.NVALCONVERTER14 != 0 || c.NVALCONVERTER15 != 0 || c.NVALCONVERTER16 != 0 || c.NVALCONVERTER17 != 0 || c.NVALCONVERTER18 != 0
                             || c.NVALCONVERTER19 != 0 || c.NVALCONVERTER20 != 0 || c.NVALCONVERTER21 != 0 || c.NVALCONVERTER22 != 0 || c.NVALCONVERTER23 != 0 || c.NVALCONVERTER24 != 0 || c.NVALCONVERTER25 != 0
                             || c.NVALCONVERTER26 != 0 || c.NVALCONVERTER27 != 0 || c.NVALCONVERTER28 != 0 || c.NVALCONVERTER29 != 0 || c.NVALCONVERTER30 != 0
                             || c.NVALCONVERTER31 != 0 || c.NVALCONVERTER32 != 0 || c.NVALCONVERTER33 != 0 || c.NVALCONVERTER34 != 0 || c.NVALCONVERTER35 != 0
                             || c.NVALCONVERTER36 != 0 || c.NVALCONVERTER37 != 0 || c.NVALCONVERTER38 != 0 || c.NVALCONVERTER39 != 0 || c.NVALCONVERTER40 != 0
                             || c.NVALCONVERTER41 != 0 || c.NVALCONVERTER42 != 0 || c.NVALCONVERTER43 != 0 || c.NVALCONVERTER44 != 0 || c.NVALCONVERTER45 != 0
                             || c.NVALCONVERTER46 != 0 || c.NVALCONVERTER47 != 0 || c.NVALCONVERTER48 != 0 || c.NVALCONVERTER49 != 0 || c.NVALCONVERTER50 != 0
                             || c.NVALCONVERTER51 != 0 || c.NVALCONVERTER52 != 0 || c.NVALCONVERTER53 != 0 || c.NVALCONVERTER54 != 0 || c.NVALCONVERTER55 != 0
                             || c.NVALCONVERTER56 != 0 || c.NVALCONVERTER57 != 0 || c.NVALCONVERTER58 != 0 || c.NVALCONVERTER59 != 0 || c.NVALCONVERTER60 != 0
                             || c.NVALCONVERTER61 != 0 || c.NVALCONVERTER62 != 0 || c.NVALCONVERTER63 != 0 || c.NVALCONVERTER64 != 0 || c.NVALCONVERTER65 != 0
                             || c.NVALCONVERTER66 != 0 || c.NVALCONVERTER67 != 0 || c.NVALCONVERTER68 != 0 || c.NVALCONVERTER69 != 0 || c.NVALCONVERTER70 != 0
                             || c.NVALCONVERTER71 != 0 || c.NVALCONVERTER72 != 0 || c.NVALCONVERTER73 != 0 || c.NVALCONVERTER74 != 0 || c.NVALCONVERTER75 != 0
                             || c.NVALCONVERTER76 != 0 || c.NVALCONVERTER77 != 0 || c.NVALCONVERTER78 != 0 || c.NVALCONVERTER79 != 0).ToList();
            }
            // The returned list holds only records with at least one changed pair, in the original
            // table order, and carries the pre-filter RowId values.
            return lstCudDtls;

        }

        /// <summary>
        /// Does the same job as the method above but reads from a separate data-layer query and
        /// fills the tblAuditcliucc model. Flags 1 to 79 are computed exactly as before. Flag 80
        /// compares the old and current internal code, and flag 81 compares the old spouse name
        /// with the DSPOUSENAME column. Flag 82 compares two combined strings built from the
        /// document-name and CLDN columns. Old and new home and office addresses, email, phone and
        /// fax fields, and the KYC and address-proof flags are copied for display only: no flag
        /// compares them, so a change in them alone does not keep a record in the result.
        /// </summary>
        public List<Model.tblAuditcliucc> GetclientCudDtlsForAuditUpdt_V1(DateTime date, string strBranches, bool isViewAll)
        {
            // The arguments pass through unchanged to the _v1 data-layer query, which supplies the
            // extra columns this projection reads, such as internal code, spouse name and document
            // name. The flags guarded by Contains default to 0 when those columns are missing.
            DataTable dtCudDtls = new bllcdDetails.bllcdDetails().GetclientCudDtlsForAuditUpdt_v1(date, strBranches, isViewAll);
            // The list starts empty, so a query with no rows returns an empty list rather than
            // null.
            List<Model.tblAuditcliucc> lstCudDtls = new List<Model.tblAuditcliucc>();
            // The projection only runs when the helper reports rows. Otherwise the empty list from
            // above is returned as it is.
            if (bllBase.Data.HasRows(dtCudDtls))
            {
                // The counter increments inside the Select during ToList enumeration, before the
                // Where filter. As in the first method, kept rows keep their source positions, for
                // example 2 and 5 out of 5 rows, so RowId values can have gaps.
                int rowID = 1;
                // Flags 80 and 81 check that both columns exist and yield 0 when either is
                // missing, unlike flags 1 to 79, which index the row directly. Flag 82 joins each
                // side as document name, then " || ", then CLDN, using an empty string for a
                // missing column. For example, an old name "X" with no OCLDN column gives "X || ",
                // which matches a new side of "X" and an empty DCLDN, so the flag is 0. The Where
                // keeps a record when any of flags 1 to 82 is nonzero.
                lstCudDtls = dtCudDtls.AsEnumerable().Select(r => new Model.tblAuditcliucc
                {
                    RowId = rowID++,
                    CCLIENTCODE = dtCudDtls.Columns.Contains("CCUSTCODE") ? bllBase.String(r["CCUSTCODE"]) : "",
                    CCLIENTNAME = dtCudDtls.Columns.Contains("CCUSTNAME") ? bllBase.String(r["CCUSTNAME"]) : "",
                    CINTERNALCODE = dtCudDtls.Columns.Contains("CINTERNALCODE") ? bllBase.String(r["CINTERNALCODE"]) : "",
                    COLDPASSPORTNO = dtCudDtls.Columns.Contains("COLDPASSPORTNO") ? bllBase.String(r["COLDPASSPORTNO"]) : "",
                    CNEWPASSPORTNO = dtCudDtls.Columns.Contains("CPASSPORTNO") ? bllBase.String(r["CPASSPORTNO"]) : "",
                    NVALCONVERTER1 = (bllBase.String(r["COLDPASSPORTNO"]) ?? "") == (bllBase.String(r["CPASSPORTNO"]) ?? "") ? 0 : 1,
                    COLDPASSPORTISSUEPLACE = dtCudDtls.Columns.Contains("COLDPASSPORTISSUEPLACE") ? bllBase.String(r["COLDPASSPORTISSUEPLACE"]) : "",
                    CNEWPASSPORTISSUEPLACE = dtCudDtls.Columns.Contains("CPASSPORTISSUEPLACE") ? bllBase.String(r["CPASSPORTISSUEPLACE"]) : "",
                    NVALCONVERTER2 = (bllBase.String(r["COLDPASSPORTISSUEPLACE"]) ?? "") == (bllBase.String(r["CPASSPORTISSUEPLACE"]) ?? "") ? 0 : 1,
                    DOLDPASSPORTISSUEDATE = dtCudDtls.Columns.Contains("DOLDPASSPORTISSUEDATE") ? bllBase.DateTime(r["DOLDPASSPORTISSUEDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWPASSPORTISSUEDATE = dtCudDtls.Columns.Contains("DPASSPORTISSUEDATE") ? bllBase.DateTime(r["DPASSPORTISSUEDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER3 = (bllBase.DateTime(r["DOLDPASSPORTISSUEDATE"]) == bllBase.DateTime(r["DPASSPORTISSUEDATE"])) ? 0 : 1,
                    COLDDRIVINGLICNO = dtCudDtls.Columns.Contains("COLDDRIVINGLICNO") ? bllBase.String(r["COLDDRIVINGLICNO"]) : "",
                    CNEWDRIVINGLICNO = dtCudDtls.Columns.Contains("CDRIVINGLICNO") ? bllBase.String(r["CDRIVINGLICNO"]) : "",
                    NVALCONVERTER4 = (bllBase.String(r["COLDDRIVINGLICNO"]) ?? "") == (bllBase.String(r["CDRIVINGLICNO"]) ?? "") ? 0 : 1,
                    COLDDRIVLICISSUEPLACE = dtCudDtls.Columns.Contains("COLDDRIVLICISSUEPLACE") ? bllBase.String(r["COLDDRIVLICISSUEPLACE"]) : "",
                    CNEWDRIVLICISSUEPLACE = dtCudDtls.Columns.Contains("CDRIVLICISSUEPLACE") ? bllBase.String(r["CDRIVLICISSUEPLACE"]) : "",
                    NVALCONVERTER5 = (bllBase.String(r["COLDDRIVLICISSUEPLACE"]) ?? "") == (bllBase.String(r["CDRIVLICISSUEPLACE"]) ?? "") ? 0 : 1,
                    DOLDDRIVELICISSUEDATE = dtCudDtls.Columns.Contains("DOLDDRIVELICISSUEDATE") ? bllBase.DateTime(r["DOLDDRIVELICISSUEDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWDRIVELICISSUEDATE = dtCudDtls.Columns.Contains("DDRIVELICISSUEDATE") ? bllBase.DateTime(r["DDRIVELICISSUEDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER6 = (bllBase.DateTime(r["DOLDDRIVELICISSUEDATE"]) == bllBase.DateTime(r["DDRIVELICISSUEDATE"]) ? 0 : 1),
                    COLDVOTERID = dtCudDtls.Columns.Contains("COLDVOTERID") ? bllBase.String(r["COLDVOTERID"]) : "",
                    CNEWVOTERID = dtCudDtls.Columns.Contains("CVOTERID") ? bllBase.String(r["CVOTERID"]) : "",
                    NVALCONVERTER7 = (bllBase.String(r["COLDVOTERID"]) ?? "") == (bllBase.String(r["CVOTERID"]) ?? "") ? 0 : 1,
                    COLDREGNO = dtCudDtls.Columns.Contains("COLDREGNO") ? bllBase.String(r["COLDREGNO"]) : "",
                    CNEWREGNO = dtCudDtls.Columns.Contains("CREGNO") ? bllBase.String(r["CREGNO"]) : "",
                    NVALCONVERTER8 = (bllBase.String(r["COLDREGNO"]) ?? "") == (bllBase.String(r["CREGNO"]) ?? "") ? 0 : 1,
                    COLDREGAUTHORITY = dtCudDtls.Columns.Contains("COLDREGAUTHORITY") ? bllBase.String(r["COLDREGAUTHORITY"]) : "",
                    CNEWREGAUTHORITY = dtCudDtls.Columns.Contains("CREGAUTHORITY") ? bllBase.String(r["CREGAUTHORITY"]) : "",
                    NVALCONVERTER9 = (bllBase.String(r["COLDREGAUTHORITY"]) ?? "") == (bllBase.String(r["CREGAUTHORITY"]) ?? "") ? 0 : 1,
                    COLDREGPLACE = dtCudDtls.Columns.Contains("COLDREGPLACE") ? bllBase.String(r["COLDREGPLACE"]) : "",
                    CNEWREGPLACE = dtCudDtls.Columns.Contains("CREGPLACE") ? bllBase.String(r["CREGPLACE"]) : "",
                    NVALCONVERTER10 = (bllBase.String(r["COLDREGPLACE"]) ?? "") == (bllBase.String(r["CREGPLACE"]) ?? "") ? 0 : 1,
                    DOLDREGDATE = dtCudDtls.Columns.Contains("DOLDREGDATE") ? bllBase.DateTime(r["DOLDREGDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWREGDATE = dtCudDtls.Columns.Contains("DNEWREGDATE") ? bllBase.DateTime(r["DNEWREGDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER11 = (bllBase.DateTime(r["DOLDREGDATE"]) == bllBase.DateTime(r["DNEWREGDATE"])) ? 0 : 1,
                    COLDVOTERIDISSUEPLACE = dtCudDtls.Columns.Contains("COLDVOTERIDISSUEPLACE") ? bllBase.String(r["COLDVOTERIDISSUEPLACE"]) : "",
                    CNEWVOTERIDISSUEPLACE = dtCudDtls.Columns.Contains("CVOTERIDISSUEPLACE") ? bllBase.String(r["CVOTERIDISSUEPLACE"]) : "",
                    NVALCONVERTER12 = (bllBase.String(r["COLDVOTERIDISSUEPLACE"]) ?? "") == (bllBase.String(r["CVOTERIDISSUEPLACE"]) ?? "") ? 0 : 1,
                    DOLDVOTERIDISSUEDATE = dtCudDtls.Columns.Contains("DOLDVOTERIDISSUEDATE") ? bllBase.DateTime(r["DOLDVOTERIDISSUEDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWVOTERIDISSUEDATE = dtCudDtls.Columns.Contains("DVOTERIDISSUEDATE") ? bllBase.DateTime(r["DVOTERIDISSUEDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER13 = (bllBase.DateTime(r["DOLDVOTERIDISSUEDATE"]) == bllBase.DateTime(r["DVOTERIDISSUEDATE"])) ? 0 : 1,
                    COLDREGCARDNO = dtCudDtls.Columns.Contains("COLDREGCARDNO") ? bllBase.String(r["COLDREGCARDNO"]) : "",
                    CNEWREGCARDNO = dtCudDtls.Columns.Contains("CREGCARDNO") ? bllBase.String(r["CREGCARDNO"]) : "",
                    NVALCONVERTER14 = (bllBase.String(r["COLDREGCARDNO"]) ?? "") == (bllBase.String(r["CREGCARDNO"]) ?? "") ? 0 : 1,
                    COLDREGISSUEPLACE = dtCudDtls.Columns.Contains("COLDREGISSUEPLACE") ? bllBase.String(r["COLDREGISSUEPLACE"]) : "",
                    CNEWREGISSUEPLACE = dtCudDtls.Columns.Contains("CREGISSUEPLACE") ? bllBase.String(r["CREGISSUEPLACE"]) : "",
                    NVALCONVERTER15 = (bllBase.String(r["COLDREGISSUEPLACE"]) ?? "") == (bllBase.String(r["CREGISSUEPLACE"]) ?? "") ? 0 : 1,
                    DOLDREGISSUEDATE = dtCudDtls.Columns.Contains("DOLDREGISSUEDATE") ? bllBase.DateTime(r["DOLDREGISSUEDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWREGISSUEDATE = dtCudDtls.Columns.Contains("DREGISSUEDATE") ? bllBase.DateTime(r["DREGISSUEDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER16 = (bllBase.DateTime(r["DOLDREGISSUEDATE"]) == bllBase.DateTime(r["DREGISSUEDATE"])) ? 0 : 1,
                    DOLDDRIVLICEXPIRYDATE = dtCudDtls.Columns.Contains("DOLDDRIVLICEXPIRYDATE") ? bllBase.DateTime(r["DOLDDRIVLICEXPIRYDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWDRIVLICEXPIRYDATE = dtCudDtls.Columns.Contains("DDRIVELICEXPIRYDATE") ? bllBase.DateTime(r["DDRIVELICEXPIRYDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER17 = (bllBase.DateTime(r["DOLDDRIVLICEXPIRYDATE"]) == bllBase.DateTime(r["DDRIVELICEXPIRYDATE"])) ? 0 : 1,
                    DOLDPASSPORTEXPIRYDATE = dtCudDtls.Columns.Contains("DOLDPASSPORTEXPIRYDATE") ? bllBase.DateTime(r["DOLDPASSPORTEXPIRYDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWPASSPORTEXPIRYDATE = dtCudDtls.Columns.Contains("DPASSPORTEXPIRYDATE") ? bllBase.DateTime(r["DPASSPORTEXPIRYDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER18 = (bllBase.DateTime(r["DOLDPASSPORTEXPIRYDATE"]) == bllBase.DateTime(r["DPASSPORTEXPIRYDATE"])) ? 0 : 1,
                    COLDUCCCLIENTCATEGORY = dtCudDtls.Columns.Contains("COLDUCCCLIENTCATEGORY") ? bllBase.String(r["COLDUCCCLIENTCATEGORY"]) : "",
                    CNEWUCCCLIENTCATEGORY = dtCudDtls.Columns.Contains("CUCCCLIENTCATEGORY") ? bllBase.String(r["CUCCCLIENTCATEGORY"]) : "",
                    NVALCONVERTER19 = (bllBase.String(r["COLDUCCCLIENTCATEGORY"]) ?? "") == (bllBase.String(r["CUCCCLIENTCATEGORY"]) ?? "") ? 0 : 1,
                    COLDNAMEOFNONINDCLIENT = dtCudDtls.Columns.Contains("COLDNAMEOFNONINDCLIENT") ? bllBase.String(r["COLDNAMEOFNONINDCLIENT"]) : "",
                    CNEWNAMEOFNONINDCLIENT = dtCudDtls.Columns.Contains("CNAMEOFNONINDCLIENT") ? bllBase.String(r["CNAMEOFNONINDCLIENT"]) : "",
                    NVALCONVERTER20 = (bllBase.String(r["COLDNAMEOFNONINDCLIENT"]) ?? "") == (bllBase.String(r["CNAMEOFNONINDCLIENT"]) ?? "") ? 0 : 1,
                    COLDNAMEOFCONTACTPERSON = dtCudDtls.Columns.Contains("COLDNAMEOFCONTACTPERSON") ? bllBase.String(r["COLDNAMEOFCONTACTPERSON"]) : "",
                    CNEWNAMEOFCONTACTPERSON = dtCudDtls.Columns.Contains("CNAMEOFCONTACTPERSON") ? bllBase.String(r["CNAMEOFCONTACTPERSON"]) : "",
                    NVALCONVERTER21 = (bllBase.String(r["COLDNAMEOFCONTACTPERSON"]) ?? "") == (bllBase.String(r["CNAMEOFCONTACTPERSON"]) ?? "") ? 0 : 1,
                    DOLDAGREEMENTDATE = dtCudDtls.Columns.Contains("DOLDAGREEMENTDATE") ? bllBase.DateTime(r["DOLDAGREEMENTDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWAGREEMENTDATE = dtCudDtls.Columns.Contains("DAGREEMENTDATE") ? bllBase.DateTime(r["DAGREEMENTDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER22 = (bllBase.DateTime(r["DOLDAGREEMENTDATE"]) == bllBase.DateTime(r["DAGREEMENTDATE"])) ? 0 : 1,
                    DOLDDATEOFBIRTH = dtCudDtls.Columns.Contains("DOLDDATEOFBIRTH") ? bllBase.DateTime(r["DOLDDATEOFBIRTH"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWDATEOFBIRTH = dtCudDtls.Columns.Contains("DDATEOFBIRTH") ? bllBase.DateTime(r["DDATEOFBIRTH"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER23 = (bllBase.DateTime(r["DOLDDATEOFBIRTH"]) == bllBase.DateTime(r["DDATEOFBIRTH"])) ? 0 : 1,
                    DOLDCLOSUREDATE = dtCudDtls.Columns.Contains("DOLDCLOSUREDATE") ? bllBase.DateTime(r["DOLDCLOSUREDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWCLOSUREDATE = dtCudDtls.Columns.Contains("DCLOSUREDATE") ? bllBase.DateTime(r["DCLOSUREDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER24 = (bllBase.DateTime(r["DOLDCLOSUREDATE"]) == bllBase.DateTime(r["DCLOSUREDATE"])) ? 0 : 1,
                    COLDPOSCODE = dtCudDtls.Columns.Contains("COLDPOSCODE") ? bllBase.String(r["COLDPOSCODE"]) : "",
                    CNEWPOSCODE = dtCudDtls.Columns.Contains("CPOSCODE") ? bllBase.String(r["CPOSCODE"]) : "",
                    NVALCONVERTER25 = (bllBase.String(r["COLDPOSCODE"]) ?? "") == (bllBase.String(r["CPOSCODE"]) ?? "") ? 0 : 1,
                    COLDENTITYCODE = dtCudDtls.Columns.Contains("COLDENTITYCODE") ? bllBase.String(r["COLDENTITYCODE"]) : "",
                    CNEWENTITYCODE = dtCudDtls.Columns.Contains("CENTITYCODE") ? bllBase.String(r["CENTITYCODE"]) : "",
                    NVALCONVERTER26 = (bllBase.String(r["COLDENTITYCODE"]) ?? "") == (bllBase.String(r["CENTITYCODE"]) ?? "") ? 0 : 1,
                    COLDAPPLICATIONNUMBER = dtCudDtls.Columns.Contains("COLDAPPLICATIONNUMBER") ? bllBase.String(r["COLDAPPLICATIONNUMBER"]) : "",
                    CNEWAPPLICATIONNUMBER = dtCudDtls.Columns.Contains("CAPPLICATIONNUMBER") ? bllBase.String(r["CAPPLICATIONNUMBER"]) : "",
                    NVALCONVERTER27 = (bllBase.String(r["COLDAPPLICATIONNUMBER"]) ?? "") == (bllBase.String(r["CAPPLICATIONNUMBER"]) ?? "") ? 0 : 1,
                    DOLDAPPLICATIONDATE = dtCudDtls.Columns.Contains("DOLDAPPLICATIONDATE") ? bllBase.DateTime(r["DOLDAPPLICATIONDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWAPPLICATIONDATE = dtCudDtls.Columns.Contains("DAPPLICATIONDATE") ? bllBase.DateTime(r["DAPPLICATIONDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER28 = (bllBase.DateTime(r["DOLDAPPLICATIONDATE"]) == bllBase.DateTime(r["DAPPLICATIONDATE"])) ? 0 : 1,
                    COLDPANCOPYENCLOSED = dtCudDtls.Columns.Contains("COLDPANCOPYENCLOSED") ? bllBase.String(r["COLDPANCOPYENCLOSED"]) : "",
                    CNEWPANCOPYENCLOSED = dtCudDtls.Columns.Contains("CPANCOPYENCLOSED") ? bllBase.String(r["CPANCOPYENCLOSED"]) : "",
                    NVALCONVERTER29 = (bllBase.String(r["COLDPANCOPYENCLOSED"]) ?? "") == (bllBase.String(r["CPANCOPYENCLOSED"]) ?? "") ? 0 : 1,
                    COLDPANEXEMPTED = dtCudDtls.Columns.Contains("COLDPANEXEMPTED") ? bllBase.String(r["COLDPANEXEMPTED"]) : "",
                    CNEWPANEXEMPTED = dtCudDtls.Columns.Contains("CPANEXEMPTED") ? bllBase.String(r["CPANEXEMPTED"]) : "",
                    NVALCONVERTER30 = (bllBase.String(r["COLDPANEXEMPTED"]) ?? "") == (bllBase.String(r["CPANEXEMPTED"]) ?? "") ? 0 : 1,
                    COLDPANEXEMPTCODE = dtCudDtls.Columns.Contains("COLDPANEXEMPTCODE") ? bllBase.String(r["COLDPANEXEMPTCODE"]) : "",
                    CNEWPANEXEMPTCODE = dtCudDtls.Columns.Contains("CPANEXEMPTCODE") ? bllBase.String(r["CPANEXEMPTCODE"]) : "",
                    NVALCONVERTER31 = (bllBase.String(r["COLDPANEXEMPTCODE"]) ?? "") == (bllBase.String(r["CPANEXEMPTCODE"]) ?? "") ? 0 : 1,
                    COLDPANEXEMPTIDPROOF = dtCudDtls.Columns.Contains("COLDPANEXEMPTIDPROOF") ? bllBase.String(r["COLDPANEXEMPTIDPROOF"]) : "",
                    CNEWPANEXEMPTIDPROOF = dtCudDtls.Columns.Contains("CPANEXEMPTIDPROOF") ? bllBase.String(r["CPANEXEMPTIDPROOF"]) : "",
                    NVALCONVERTER32 = (bllBase.String(r["COLDPANEXEMPTIDPROOF"]) ?? "") == (bllBase.String(r["CPANEXEMPTIDPROOF"]) ?? "") ? 0 : 1,
                    COLDDOCIPVCODE = dtCudDtls.Columns.Contains("COLDDOCIPVCODE") ? bllBase.String(r["COLDDOCIPVCODE"]) : "",
                    CNEWDOCIPVCODE = dtCudDtls.Columns.Contains("CDOCIPVCODE") ? bllBase.String(r["CDOCIPVCODE"]) : "",
                    NVALCONVERTER33 = (bllBase.String(r["COLDDOCIPVCODE"]) ?? "") == (bllBase.String(r["CDOCIPVCODE"]) ?? "") ? 0 : 1,
                    DOLDDOCIPVDATE = dtCudDtls.Columns.Contains("DOLDDOCIPVDATE") ? bllBase.DateTime(r["DOLDDOCIPVDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWDOCIPVDATE = dtCudDtls.Columns.Contains("DDOCIPVDATE") ? bllBase.DateTime(r["DDOCIPVDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER34 = (bllBase.DateTime(r["DOLDDOCIPVDATE"]) == bllBase.DateTime(r["DDOCIPVDATE"])) ? 0 : 1,
                    COLDNATIONALITYCODE = dtCudDtls.Columns.Contains("COLDNATIONALITYCODE") ? bllBase.String(r["COLDNATIONALITYCODE"]) : "",
                    CNEWNATIONALITYCODE = dtCudDtls.Columns.Contains("CNATIONALITYCODE") ? bllBase.String(r["CNATIONALITYCODE"]) : "",
                    NVALCONVERTER35 = (bllBase.String(r["COLDNATIONALITYCODE"]) ?? "") == (bllBase.String(r["CNATIONALITYCODE"]) ?? "") ? 0 : 1,
                    COLDOTHERCOUNTRYCODE = dtCudDtls.Columns.Contains("COLDOTHERCOUNTRYCODE") ? bllBase.String(r["COLDOTHERCOUNTRYCODE"]) : "",
                    CNEWOTHERCOUNTRYCODE = dtCudDtls.Columns.Contains("COTHERCOUNTRYCODE") ? bllBase.String(r["COTHERCOUNTRYCODE"]) : "",
                    NVALCONVERTER36 = (bllBase.String(r["COLDOTHERCOUNTRYCODE"]) ?? "") == (bllBase.String(r["COTHERCOUNTRYCODE"]) ?? "") ? 0 : 1,
                    COLDCOMPANYCODE = dtCudDtls.Columns.Contains("COLDCOMPANYCODE") ? bllBase.String(r["COLDCOMPANYCODE"]) : "",
                    CNEWCOMPANYCODE = dtCudDtls.Columns.Contains("CCOMPANYCODE") ? bllBase.String(r["CCOMPANYCODE"]) : "",
                    NVALCONVERTER37 = (bllBase.String(r["COLDCOMPANYCODE"]) ?? "") == (bllBase.String(r["CCOMPANYCODE"]) ?? "") ? 0 : 1,
                    COLDCOMPANYOTHERS = dtCudDtls.Columns.Contains("COLDCOMPANYOTHERS") ? bllBase.String(r["COLDCOMPANYOTHERS"]) : "",
                    CNEWCOMPANYOTHERS = dtCudDtls.Columns.Contains("CCOMPANYOTHERS") ? bllBase.String(r["CCOMPANYOTHERS"]) : "",
                    NVALCONVERTER38 = (bllBase.String(r["COLDCOMPANYOTHERS"]) ?? "") == (bllBase.String(r["CCOMPANYOTHERS"]) ?? "") ? 0 : 1,
                    COLDRESSTATUSCODE = dtCudDtls.Columns.Contains("COLDRESSTATUSCODE") ? bllBase.String(r["COLDRESSTATUSCODE"]) : "",
                    CNEWRSSTATUSCODE = dtCudDtls.Columns.Contains("CRESSTATUSCODE") ? bllBase.String(r["CRESSTATUSCODE"]) : "",
                    NVALCONVERTER39 = (bllBase.String(r["COLDRESSTATUSCODE"]) ?? "") == (bllBase.String(r["CRESSTATUSCODE"]) ?? "") ? 0 : 1,
                    COLDNRIPROOFCODE = dtCudDtls.Columns.Contains("COLDNRIPROOFCODE") ? bllBase.String(r["COLDNRIPROOFCODE"]) : "",
                    CNEWNRIPROOFCODE = dtCudDtls.Columns.Contains("CNRIPROOFCODE") ? bllBase.String(r["CNRIPROOFCODE"]) : "",
                    NVALCONVERTER40 = (bllBase.String(r["COLDNRIPROOFCODE"]) ?? "") == (bllBase.String(r["CNRIPROOFCODE"]) ?? "") ? 0 : 1,
                    NOLDADDRESSFLAG = dtCudDtls.Columns.Contains("NOLDADDRESSFLAG") ? bllBase.Double(r["NOLDADDRESSFLAG"]) : 0,
                    NNEWADDRESSFLAG = dtCudDtls.Columns.Contains("NADDRESSFLAG") ? bllBase.Double(r["NADDRESSFLAG"]) : 0,
                    NVALCONVERTER41 = (bllBase.Double(r["NOLDADDRESSFLAG"]) == bllBase.Double(r["NADDRESSFLAG"]) ? 0 : 1),
                    COLDPEPSTATUSCODE = dtCudDtls.Columns.Contains("COLDPEPSTATUSCODE") ? bllBase.String(r["COLDPEPSTATUSCODE"]) : "",
                    CNEWPEPSTATUSCODE = dtCudDtls.Columns.Contains("CPEPSTATUSCODE") ? bllBase.String(r["CPEPSTATUSCODE"]) : "",
                    NVALCONVERTER42 = (bllBase.String(r["COLDPEPSTATUSCODE"]) ?? "") == (bllBase.String(r["CPEPSTATUSCODE"]) ?? "") ? 0 : 1,
                    COLDDOCSUBMISSIONCODE = dtCudDtls.Columns.Contains("COLDDOCSUBMISSIONCODE") ? bllBase.String(r["COLDDOCSUBMISSIONCODE"]) : "",
                    CNEWDOCSUBMISSIONCODE = dtCudDtls.Columns.Contains("CDOCSUBMISSIONCODE") ? bllBase.String(r["CDOCSUBMISSIONCODE"]) : "",
                    NVALCONVERTER43 = (bllBase.String(r["COLDDOCSUBMISSIONCODE"]) ?? "") == (bllBase.String(r["CDOCSUBMISSIONCODE"]) ?? "") ? 0 : 1,
                    COLDPLACEOFINCORPORATION = dtCudDtls.Columns.Contains("COLDPLACEOFINCORPORATION") ? bllBase.String(r["COLDPLACEOFINCORPORATION"]) : "",
                    CNEWPLACEOFINCORPORATION = dtCudDtls.Columns.Contains("CPLACEOFINCORPORATION") ? bllBase.String(r["CPLACEOFINCORPORATION"]) : "",
                    NVALCONVERTER44 = (bllBase.String(r["COLDPLACEOFINCORPORATION"]) ?? "") == (bllBase.String(r["CPLACEOFINCORPORATION"]) ?? "") ? 0 : 1,
                    COLDANYOTHERINFORMATION = dtCudDtls.Columns.Contains("COLDANYOTHERINFORMATION") ? bllBase.String(r["COLDANYOTHERINFORMATION"]) : "",
                    CNEWANYOTHERINFORMATION = dtCudDtls.Columns.Contains("CANYOTHERINFORMATION") ? bllBase.String(r["CANYOTHERINFORMATION"]) : "",
                    NVALCONVERTER45 = (bllBase.String(r["COLDANYOTHERINFORMATION"]) ?? "") == (bllBase.String(r["CANYOTHERINFORMATION"]) ?? "") ? 0 : 1,
                    COLDFATHERHUSBANDNAME = dtCudDtls.Columns.Contains("COLDFATHERHUSBANDNAME") ? bllBase.String(r["COLDFATHERHUSBANDNAME"]) : "",
                    CNEWFATHERHUSBANDNAME = dtCudDtls.Columns.Contains("CFATHERHUSBANDNAME") ? bllBase.String(r["CFATHERHUSBANDNAME"]) : "",
                    NVALCONVERTER46 = (bllBase.String(r["COLDFATHERHUSBANDNAME"]) ?? "") == (bllBase.String(r["CFATHERHUSBANDNAME"]) ?? "") ? 0 : 1,
                    DOLDBUSINESSDATE = dtCudDtls.Columns.Contains("DOLDBUSINESSDATE") ? bllBase.DateTime(r["DOLDBUSINESSDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWBUSINESSDATE = dtCudDtls.Columns.Contains("DBUSINESSDATE") ? bllBase.DateTime(r["DBUSINESSDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER47 = (bllBase.DateTime(r["DOLDBUSINESSDATE"]) == bllBase.DateTime(r["DBUSINESSDATE"])) ? 0 : 1,
                    COLDADDRESSPROOFCODE = dtCudDtls.Columns.Contains("COLDADDRESSPROOFCODE") ? bllBase.String(r["COLDADDRESSPROOFCODE"]) : "",
                    CNEWADDRESSPROOFCODE = dtCudDtls.Columns.Contains("CADDRESSPROOFCODE") ? bllBase.String(r["CADDRESSPROOFCODE"]) : "",
                    NVALCONVERTER48 = (bllBase.String(r["COLDADDRESSPROOFCODE"]) ?? "") == (bllBase.String(r["CADDRESSPROOFCODE"]) ?? "") ? 0 : 1,
                    COLDADDRESSPROOFREFID = dtCudDtls.Columns.Contains("COLDADDRESSPROOFREFID") ? bllBase.String(r["COLDADDRESSPROOFREFID"]) : "",
                    CNEWADDRESSPROOFREFID = dtCudDtls.Columns.Contains("CADDRESSPROOFREFID") ? bllBase.String(r["CADDRESSPROOFREFID"]) : "",
                    NVALCONVERTER49 = (bllBase.String(r["COLDADDRESSPROOFREFID"]) ?? "") == (bllBase.String(r["CADDRESSPROOFREFID"]) ?? "") ? 0 : 1,
                    DOLDADDRESSPROOFREFIDDATE = dtCudDtls.Columns.Contains("DOLDADDRESSPROOFREFIDDATE") ? bllBase.String(r["DOLDADDRESSPROOFREFIDDATE"]) : "",
                    DNEWADDRESSPROOFREFIDDATE = dtCudDtls.Columns.Contains("DADDRESSPROOFREFIDDATE") ? bllBase.String(r["DADDRESSPROOFREFIDDATE"]) : "",
                    NVALCONVERTER50 = (bllBase.String(r["DOLDADDRESSPROOFREFIDDATE"]) ?? "") == (bllBase.String(r["DADDRESSPROOFREFIDDATE"]) ?? "") ? 0 : 1,
                    COLDPERADDRESSPROOFCODE = dtCudDtls.Columns.Contains("COLDPERADDRESSPROOFCODE") ? bllBase.String(r["COLDPERADDRESSPROOFCODE"]) : "",
                    CNEWPERADDRESSPROOFCODE = dtCudDtls.Columns.Contains("CPERADDRESSPROOFCODE") ? bllBase.String(r["CPERADDRESSPROOFCODE"]) : "",
                    NVALCONVERTER51 = (bllBase.String(r["COLDPERADDRESSPROOFCODE"]) ?? "") == (bllBase.String(r["CPERADDRESSPROOFCODE"]) ?? "") ? 0 : 1,
                    COLDPERADDRESSPROOFREFID = dtCudDtls.Columns.Contains("COLDPERADDRESSPROOFREFID") ? bllBase.String(r["COLDPERADDRESSPROOFREFID"]) : "",
                    CNEWPERADDRESSPROOFREFID = dtCudDtls.Columns.Contains("CPERADDRESSPROOFREFID") ? bllBase.String(r["CPERADDRESSPROOFREFID"]) : "",
                    NVALCONVERTER52 = (bllBase.String(r["COLDPERADDRESSPROOFREFID"]) ?? "") == (bllBase.String(r["CPERADDRESSPROOFREFID"]) ?? "") ? 0 : 1,
                    DOLDPERADDRESSPROOFREFIDDATE = dtCudDtls.Columns.Contains("DOLDPERADDRESSPROOFREFIDDATE") ? bllBase.DateTime(r["DOLDPERADDRESSPROOFREFIDDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWPERADDRESSPROOFREFIDDATE = dtCudDtls.Columns.Contains("DPERADDRESSPROOFREFIDDATE") ? bllBase.DateTime(r["DPERADDRESSPROOFREFIDDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER53 = (bllBase.DateTime(r["DOLDPERADDRESSPROOFREFIDDATE"]) == bllBase.DateTime(r["DPERADDRESSPROOFREFIDDATE"]) ? 0 : 1),
                    COLDREGISTEREDLEASENO = dtCudDtls.Columns.Contains("COLDREGISTEREDLEASENO") ? bllBase.String(r["COLDREGISTEREDLEASENO"]) : "",
                    CNEWREGISTEREDLEASENO = dtCudDtls.Columns.Contains("CREGISTEREDLEASENO") ? bllBase.String(r["CREGISTEREDLEASENO"]) : "",
                    NVALCONVERTER54 = (bllBase.String(r["COLDREGISTEREDLEASENO"]) ?? "") == (bllBase.String(r["CREGISTEREDLEASENO"]) ?? "") ? 0 : 1,
                    COLDPLACEOFREGISTRATION = dtCudDtls.Columns.Contains("COLDPLACEOFREGISTRATION") ? bllBase.String(r["COLDPLACEOFREGISTRATION"]) : "",
                    CNEWPLACEOFREGISTRATION = dtCudDtls.Columns.Contains("CPLACEOFREGISTRATION") ? bllBase.String(r["CPLACEOFREGISTRATION"]) : "",
                    NVALCONVERTER55 = (bllBase.String(r["COLDPLACEOFREGISTRATION"]) ?? "") == (bllBase.String(r["CPLACEOFREGISTRATION"]) ?? "") ? 0 : 1,
                    DOLDDATEOFREGISTRATION = dtCudDtls.Columns.Contains("DOLDDATEOFREGISTRATION") ? bllBase.DateTime(r["DOLDDATEOFREGISTRATION"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWDATEOFREGISTRATION = dtCudDtls.Columns.Contains("DDATEOFREGISTRATION") ? bllBase.DateTime(r["DDATEOFREGISTRATION"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER56 = (bllBase.DateTime(r["DOLDDATEOFREGISTRATION"]) == bllBase.DateTime(r["DDATEOFREGISTRATION"])) ? 0 : 1,
                    COLDREGISTEREDSALEAGREEMENTNO = dtCudDtls.Columns.Contains("COLDREGISTEREDSALEAGREEMENTNO") ? bllBase.String(r["COLDREGISTEREDSALEAGREEMENTNO"]) : "",
                    CNEWREGISTEREDSALEAGREEMENTNO = dtCudDtls.Columns.Contains("CREGISTEREDSALEAGREEMENTNO") ? bllBase.String(r["CREGISTEREDSALEAGREEMENTNO"]) : "",
                    NVALCONVERTER57 = (bllBase.String(r["COLDREGISTEREDSALEAGREEMENTNO"]) ?? "") == (bllBase.String(r["CREGISTEREDSALEAGREEMENTNO"]) ?? "") ? 0 : 1,
                    COLDPLACEOFSALESREGISTRATION = dtCudDtls.Columns.Contains("COLDPLACEOFSALESREGISTRATION") ? bllBase.String(r["COLDPLACEOFSALESREGISTRATION"]) : "",
                    CNEWPLACEOFSALESREGISTRATION = dtCudDtls.Columns.Contains("CPLACEOFSALESREGISTRATION") ? bllBase.String(r["CPLACEOFSALESREGISTRATION"]) : "",
                    NVALCONVERTER58 = (bllBase.String(r["COLDPLACEOFSALESREGISTRATION"]) ?? "") == (bllBase.String(r["CPLACEOFSALESREGISTRATION"]) ?? "") ? 0 : 1,
                    DOLDDATEOFSALEAGREEMENT = dtCudDtls.Columns.Contains("DOLDDATEOFSALEAGREEMENT") ? bllBase.DateTime(r["DOLDDATEOFSALEAGREEMENT"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWDATEOFSALEAGREEMENT = dtCudDtls.Columns.Contains("DDATEOFSALEAGREEMENT") ? bllBase.DateTime(r["DDATEOFSALEAGREEMENT"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER59 = (bllBase.DateTime(r["DOLDDATEOFSALEAGREEMENT"]) == bllBase.DateTime(r["DDATEOFSALEAGREEMENT"])) ? 0 : 1,
                    COLDFLATMAINTENANCENO = dtCudDtls.Columns.Contains("COLDFLATMAINTENANCENO") ? bllBase.String(r["COLDFLATMAINTENANCENO"]) : "",
                    CNEWFLATMAINTENANCENO = dtCudDtls.Columns.Contains("CFLATMAINTENANCENO") ? bllBase.String(r["CFLATMAINTENANCENO"]) : "",
                    NVALCONVERTER60 = (bllBase.String(r["COLDFLATMAINTENANCENO"]) ?? "") == (bllBase.String(r["CFLATMAINTENANCENO"]) ?? "") ? 0 : 1,
                    COLDSOCIETYNAME = dtCudDtls.Columns.Contains("COLDSOCIETYNAME") ? bllBase.String(r["COLDSOCIETYNAME"]) : "",
                    CNEWSOCIETYNAME = dtCudDtls.Columns.Contains("CSOCIETYNAME") ? bllBase.String(r["CSOCIETYNAME"]) : "",
                    NVALCONVERTER61 = (bllBase.String(r["COLDSOCIETYNAME"]) ?? "") == (bllBase.String(r["CSOCIETYNAME"]) ?? "") ? 0 : 1,
                    DOLDDATEOFMAINTENANCE = dtCudDtls.Columns.Contains("DOLDDATEOFMAINTENANCE") ? bllBase.DateTime(r["DOLDDATEOFMAINTENANCE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWDATEOFMAINTENANCE = dtCudDtls.Columns.Contains("DDATEOFMAINTENANCE") ? bllBase.DateTime(r["DDATEOFMAINTENANCE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER62 = (bllBase.DateTime(r["DOLDDATEOFMAINTENANCE"]) == bllBase.DateTime(r["DDATEOFMAINTENANCE"])) ? 0 : 1,
                    COLDINSURANCECOMPANYNAME = dtCudDtls.Columns.Contains("COLDINSURANCECOMPANYNAME") ? bllBase.String(r["COLDINSURANCECOMPANYNAME"]) : "",
                    CNEWINSURANCECOMPANYNAME = dtCudDtls.Columns.Contains("CINSURANCECOMPANYNAME") ? bllBase.String(r["CINSURANCECOMPANYNAME"]) : "",
                    NVALCONVERTER63 = (bllBase.String(r["COLDINSURANCECOMPANYNAME"]) ?? "") == (bllBase.String(r["CINSURANCECOMPANYNAME"]) ?? "") ? 0 : 1,
                    COLDINSURANCEPOLICYNO = dtCudDtls.Columns.Contains("COLDINSURANCEPOLICYNO") ? bllBase.String(r["COLDINSURANCEPOLICYNO"]) : "",
                    CNEWINSURANCEPOLICYNO = dtCudDtls.Columns.Contains("CINSURANCEPOLICYNO") ? bllBase.String(r["CINSURANCEPOLICYNO"]) : "",
                    NVALCONVERTER64 = (bllBase.String(r["COLDINSURANCEPOLICYNO"]) ?? "") == (bllBase.String(r["CINSURANCEPOLICYNO"]) ?? "") ? 0 : 1,
                    DOLDDATEOFPREMIUM = dtCudDtls.Columns.Contains("DOLDDATEOFPREMIUM") ? bllBase.DateTime(r["DOLDDATEOFPREMIUM"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWDATEOFPREMIUM = dtCudDtls.Columns.Contains("DDATEOFPREMIUM") ? bllBase.DateTime(r["DDATEOFPREMIUM"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER65 = (bllBase.DateTime(r["DOLDDATEOFPREMIUM"]) == bllBase.DateTime(r["DDATEOFPREMIUM"])) ? 0 : 1,
                    COLDTELEPHONESERVICEPROVIDER = dtCudDtls.Columns.Contains("COLDTELEPHONESERVICEPROVIDER") ? bllBase.String(r["COLDTELEPHONESERVICEPROVIDER"]) : "",
                    CNEWTELEPHONESERVICEPROVIDER = dtCudDtls.Columns.Contains("CTELEPHONESERVICEPROVIDER") ? bllBase.String(r["CTELEPHONESERVICEPROVIDER"]) : "",
                    NVALCONVERTER66 = (bllBase.String(r["COLDTELEPHONESERVICEPROVIDER"]) ?? "") == (bllBase.String(r["CTELEPHONESERVICEPROVIDER"]) ?? "") ? 0 : 1,
                    COLDTELBILLNO = dtCudDtls.Columns.Contains("COLDTELBILLNO") ? bllBase.String(r["COLDTELBILLNO"]) : "",
                    CNEWTELBILLNO = dtCudDtls.Columns.Contains("CTELBILLNO") ? bllBase.String(r["CTELBILLNO"]) : "",
                    NVALCONVERTER67 = (bllBase.String(r["COLDTELBILLNO"]) ?? "") == (bllBase.String(r["CTELBILLNO"]) ?? "") ? 0 : 1,
                    DOLDDATEOFBILL = dtCudDtls.Columns.Contains("DOLDDATEOFBILL") ? bllBase.DateTime(r["DOLDDATEOFBILL"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWDATEOFBILL = dtCudDtls.Columns.Contains("DDATEOFBILL") ? bllBase.DateTime(r["DDATEOFBILL"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER68 = (bllBase.DateTime(r["DOLDDATEOFBILL"]) == bllBase.DateTime(r["DDATEOFBILL"])) ? 0 : 1,
                    COLDELECTRICITYPROVIDER = dtCudDtls.Columns.Contains("COLDELECTRICITYPROVIDER") ? bllBase.String(r["COLDELECTRICITYPROVIDER"]) : "",
                    CNEWELECTRICITYPROVIDER = dtCudDtls.Columns.Contains("CELECTRICITYPROVIDER") ? bllBase.String(r["CELECTRICITYPROVIDER"]) : "",
                    NVALCONVERTER69 = (bllBase.String(r["COLDELECTRICITYPROVIDER"]) ?? "") == (bllBase.String(r["CELECTRICITYPROVIDER"]) ?? "") ? 0 : 1,
                    COLDELECBILLNO = dtCudDtls.Columns.Contains("COLDELECBILLNO") ? bllBase.String(r["COLDELECBILLNO"]) : "",
                    CNEWELECBILLNO = dtCudDtls.Columns.Contains("CELECBILLNO") ? bllBase.String(r["CELECBILLNO"]) : "",
                    NVALCONVERTER70 = (bllBase.String(r["COLDELECBILLNO"]) ?? "") == (bllBase.String(r["CELECBILLNO"]) ?? "") ? 0 : 1,
                    DOLDDATEOFELECBILL = dtCudDtls.Columns.Contains("DOLDDATEOFELECBILL") ? bllBase.DateTime(r["DOLDDATEOFELECBILL"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWDATEOFELECBILL = dtCudDtls.Columns.Contains("DDATEOFELECBILL") ? bllBase.DateTime(r["DDATEOFELECBILL"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER71 = (bllBase.DateTime(r["DOLDDATEOFELECBILL"]) == bllBase.DateTime(r["DDATEOFELECBILL"])) ? 0 : 1,
                    COLDGASSERVICEPROVIDER = dtCudDtls.Columns.Contains("COLDGASSERVICEPROVIDER") ? bllBase.String(r["COLDGASSERVICEPROVIDER"]) : "",
                    CNEWGASSERVICEPROVIDER = dtCudDtls.Columns.Contains("CGASSERVICEPROVIDER") ? bllBase.String(r["CGASSERVICEPROVIDER"]) : "",
                    NVALCONVERTER72 = (bllBase.String(r["COLDGASSERVICEPROVIDER"]) ?? "") == (bllBase.String(r["CGASSERVICEPROVIDER"]) ?? "") ? 0 : 1,
                    COLDGASBILLNO = dtCudDtls.Columns.Contains("COLDGASBILLNO") ? bllBase.String(r["COLDGASBILLNO"]) : "",
                    CNEWGASBILLNO = dtCudDtls.Columns.Contains("CGASBILLNO") ? bllBase.String(r["CGASBILLNO"]) : "",
                    NVALCONVERTER73 = (bllBase.String(r["COLDGASBILLNO"]) ?? "") == (bllBase.String(r["CGASBILLNO"]) ?? "") ? 0 : 1,
                    DOLDGASBILLDATE = dtCudDtls.Columns.Contains("DOLDGASBILLDATE") ? bllBase.DateTime(r["DOLDGASBILLDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWGASBILLDATE = dtCudDtls.Columns.Contains("DGASBILLDATE") ? bllBase.DateTime(r["DGASBILLDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER74 = (bllBase.DateTime(r["DOLDGASBILLDATE"]) == bllBase.DateTime(r["DGASBILLDATE"])) ? 0 : 1,
                    DOLDBANKSTATEMENTDATE = dtCudDtls.Columns.Contains("DOLDBANKSTATEMENTDATE") ? bllBase.DateTime(r["DOLDBANKSTATEMENTDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWBANKSTATEMENTDATE = dtCudDtls.Columns.Contains("DBANKSTATEMENTDATE") ? bllBase.DateTime(r["DBANKSTATEMENTDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER75 = (bllBase.DateTime(r["DOLDBANKSTATEMENTDATE"]) == bllBase.DateTime(r["DBANKSTATEMENTDATE"])) ? 0 : 1,
                    COLDOTHERSERVICEPROVIDER = dtCudDtls.Columns.Contains("COLDOTHERSERVICEPROVIDER") ? bllBase.String(r["COLDOTHERSERVICEPROVIDER"]) : "",
                    CNEWOTHERSERVICEPROVIDER = dtCudDtls.Columns.Contains("COTHERSERVICEPROVIDER") ? bllBase.String(r["COTHERSERVICEPROVIDER"]) : "",
                    NVALCONVERTER76 = (bllBase.String(r["COLDOTHERSERVICEPROVIDER"]) ?? "") == (bllBase.String(r["COTHERSERVICEPROVIDER"]) ?? "") ? 0 : 1,
                    COLDOTHERBILLNO = dtCudDtls.Columns.Contains("COLDOTHERBILLNO") ? bllBase.String(r["COLDOTHERBILLNO"]) : "",
                    CNEWOTHERBILLNO = dtCudDtls.Columns.Contains("COTHERBILLNO") ? bllBase.String(r["COTHERBILLNO"]) : "",
                    NVALCONVERTER77 = (bllBase.String(r["COLDOTHERBILLNO"]) ?? "") == (bllBase.String(r["COTHERBILLNO"]) ?? "") ? 0 : 1,
                    DOLDOTHERBILLDATE = dtCudDtls.Columns.Contains("DOLDOTHERBILLDATE") ? bllBase.DateTime(r["DOLDOTHERBILLDATE"]) : Convert.ToDateTime("01-01-1900"),
                    DNEWOTHERBILLDATE = dtCudDtls.Columns.Contains("DOTHERBILLDATE") ? bllBase.DateTime(r["DOTHERBILLDATE"]) : Convert.ToDateTime("01-01-1900"),
                    NVALCONVERTER78 = (bllBase.DateTime(r["DOLDOTHERBILLDATE"]) == bllBase.DateTime(r["DOTHERBILLDATE"])) ? 0 : 1,
                    COLDUCCSERVICEREQUIRED = dtCudDtls.Columns.Contains("COLDUCCSERVICEREQUIRED") ? bllBase.String(r["COLDUCCSERVICEREQUIRED"]) : "",
                    CNEWUCCSERVICEREQUIRED = dtCudDtls.Columns.Contains("CUCCSERVICEREQUIRED") ? bllBase.String(r["CUCCSERVICEREQUIRED"]) : "",
                    NVALCONVERTER79 = (bllBase.String(r["COLDUCCSERVICEREQUIRED"]) ?? "") == (bllBase.String(r["CUCCSERVICEREQUIRED"]) ?? "") ? 0 : 1,

                    NVALCONVERTER80 = dtCudDtls.Columns.Contains("COLDINTERNALCODE") && dtCudDtls.Columns.Contains("CINTERNALCODE") ? ((bllBase.String(r["COLDINTERNALCODE"]) ?? "") == (bllBase.String(r["CINTERNALCODE"]) ?? "") ? 0 : 1) : 0,
                    COLDINTERNALCODE = dtCudDtls.Columns.Contains("COLDINTERNALCODE") ? bllBase.String(r["COLDINTERNALCODE"]) : "",
                    COLDEMAILADDRESS = dtCudDtls.Columns.Contains("COLDEMAILADDRESS") ? bllBase.String(r["COLDEMAILADDRESS"]) : "",
                    COLDCUSTEMAIL = dtCudDtls.Columns.Contains("COLDCUSTEMAIL") ? bllBase.String(r["COLDCUSTEMAIL"]) : "",
                    COLDHOMEADDR1 = dtCudDtls.Columns.Contains("COLDHOMEADDR1") ? bllBase.String(r["COLDHOMEADDR1"]) : "",
                    COLDHOMEADDR2 = dtCudDtls.Columns.Contains("COLDHOMEADDR2") ? bllBase.String(r["COLDHOMEADDR2"]) : "",
                    COLDHOMEADDR3 = dtCudDtls.Columns.Contains("COLDHOMEADDR3") ? bllBase.String(r["COLDHOMEADDR3"]) : "",
                    COLDHOMECITY = dtCudDtls.Columns.Contains("COLDHOMECITY") ? bllBase.String(r["COLDHOMECITY"]) : "",
                    COLDHOMESTATE = dtCudDtls.Columns.Contains("COLDHOMESTATE") ? bllBase.String(r["COLDHOMESTATE"]) : "",
                    COLDHOMEPIN = dtCudDtls.Columns.Contains("COLDHOMEPIN") ? bllBase.String(r["COLDHOMEPIN"]) : "",
                    COLDHOMECOUNTRY = dtCudDtls.Columns.Contains("COLDHOMECOUNTRY") ? bllBase.String(r["COLDHOMECOUNTRY"]) : "",
                    COLDHOMETELOUT = dtCudDtls.Columns.Contains("COLDHOMETELOUT") ? bllBase.String(r["COLDHOMETELOUT"]) : "",
                    COLDHOMETELNO = dtCudDtls.Columns.Contains("COLDHOMETELNO") ? bllBase.String(r["COLDHOMETELNO"]) : "",
                    COLDHOMEFAXOUT = dtCudDtls.Columns.Contains("COLDHOMEFAXOUT") ? bllBase.String(r["COLDHOMEFAXOUT"]) : "",
                    COLDHOMEFAXNO = dtCudDtls.Columns.Contains("COLDHOMEFAXNO") ? bllBase.String(r["COLDHOMEFAXNO"]) : "",
                    COLDOFFADDR1 = dtCudDtls.Columns.Contains("COLDOFFADDR1") ? bllBase.String(r["COLDOFFADDR1"]) : "",
                    COLDOFFADDR2 = dtCudDtls.Columns.Contains("COLDOFFADDR2") ? bllBase.String(r["COLDOFFADDR2"]) : "",
                    COLDOFFADDR3 = dtCudDtls.Columns.Contains("COLDOFFADDR3") ? bllBase.String(r["COLDOFFADDR3"]) : "",
                    COLDOFFCITY = dtCudDtls.Columns.Contains("COLDOFFCITY") ? bllBase.String(r["COLDOFFCITY"]) : "",
                    COLDOFFSTATE = dtCudDtls.Columns.Contains("COLDOFFSTATE") ? bllBase.String(r["COLDOFFSTATE"]) : "",
                    COLDOFFPIN = dtCudDtls.Columns.Contains("COLDOFFPIN") ? bllBase.String(r["COLDOFFPIN"]) : "",
                    COLDOFFCOUNTRY = dtCudDtls.Columns.Contains("COLDOFFCOUNTRY") ? bllBase.String(r["COLDOFFCOUNTRY"]) : "",
                    COLDOFFTELOUT = dtCudDtls.Columns.Contains("COLDOFFTELOUT") ? bllBase.String(r["COLDOFFTELOUT"]) : "",
                    COLDOFFTELNO = dtCudDtls.Columns.Contains("COLDOFFTELNO") ? bllBase.String(r["COLDOFFTELNO"]) : "",
                    COLDOFFFAXOUT = dtCudDtls.Columns.Contains("COLDOFFFAXOUT") ? bllBase.String(r["COLDOFFFAXOUT"]) : "",
                    COLDOFFFAXNO = dtCudDtls.Columns.Contains("COLDOFFFAXNO") ? bllBase.String(r["COLDOFFFAXNO"]) : "",
                    COLDKYCCUST = dtCudDtls.Columns.Contains("COLDKYCCUST") ? bllBase.String(r["COLDKYCCUST"]) : "",
                    COLDADDRPROOFFLAG = dtCudDtls.Columns.Contains("COLDADDRPROOFFLAG") ? bllBase.Double(r["COLDADDRPROOFFLAG"]) : 0,
                    CNEWEMAILADDRESS = dtCudDtls.Columns.Contains("CEMAILADDRESS") ? bllBase.String(r["CEMAILADDRESS"]) : "",
                    CNEWCUSTEMAIL = dtCudDtls.Columns.Contains("CCUSTEMAIL") ? bllBase.String(r["CCUSTEMAIL"]) : "",
                    CNEWHOMEADDR1 = dtCudDtls.Columns.Contains("CHOMEADDR1") ? bllBase.String(r["CHOMEADDR1"]) : "",
                    CNEWHOMEADDR2 = dtCudDtls.Columns.Contains("CHOMEADDR2") ? bllBase.String(r["CHOMEADDR2"]) : "",
                    CNEWHOMEADDR3 = dtCudDtls.Columns.Contains("CHOMEADDR3") ? bllBase.String(r["CHOMEADDR3"]) : "",
                    CNEWHOMECITY = dtCudDtls.Columns.Contains("CHOMECITY") ? bllBase.String(r["CHOMECITY"]) : "",
                    CNEWHOMESTATE = dtCudDtls.Columns.Contains("CHOMESTATE") ? bllBase.String(r["CHOMESTATE"]) : "",
                    CNEWHOMEPIN = dtCudDtls.Columns.Contains("CHOMEPIN") ? bllBase.String(r["CHOMEPIN"]) : "",
                    CNEWHOMECOUNTRY = dtCudDtls.Columns.Contains("CHOMECOUNTRY") ? bllBase.String(r["CHOMECOUNTRY"]) : "",
                    CNEWHOMETELOUT = dtCudDtls.Columns.Contains("CHOMETELOUT") ? bllBase.String(r["CHOMETELOUT"]) : "",
                    CNEWHOMETELNO = dtCudDtls.Columns.Contains("CHOMETELNO") ? bllBase.String(r["CHOMETELNO"]) : "",
                    CNEWHOMEFAXOUT = dtCudDtls.Columns.Contains("CHOMEFAXOUT") ? bllBase.String(r["CHOMEFAXOUT"]) : "",
                    CNEWHOMEFAXNO = dtCudDtls.Columns.Contains("CHOMEFAXNO") ? bllBase.String(r["CHOMEFAXNO"]) : "",
                    CNEWOFFADDR1 = dtCudDtls.Columns.Contains("COFFADDR1") ? bllBase.String(r["COFFADDR1"]) : "",
                    CNEWOFFADDR2 = dtCudDtls.Columns.Contains("COFFADDR2") ? bllBase.String(r["COFFADDR2"]) : "",
                    CNEWOFFADDR3 = dtCudDtls.Columns.Contains("COFFADDR3") ? bllBase.String(r["COFFADDR3"]) : "",
                    CNEWOFFCITY = dtCudDtls.Columns.Contains("COFFCITY") ? bllBase.String(r["COFFCITY"]) : "",
                    CNEWOFFSTATE = dtCudDtls.Columns.Contains("COFFSTATE") ? bllBase.String(r["COFFSTATE"]) : "",
                    CNEWOFFPIN = dtCudDtls.Columns.Contains("COFFPIN") ? bllBase.String(r["COFFPIN"]) : "",
                    CNEWOFFCOUNTRY = dtCudDtls.Columns.Contains("COFFCOUNTRY") ? bllBase.String(r["COFFCOUNTRY"]) : "",
                    CNEWOFFTELOUT = dtCudDtls.Columns.Contains("COFFTELOUT") ? bllBase.String(r["COFFTELOUT"]) : "",
                    CNEWOFFTELNO = dtCudDtls.Columns.Contains("COFFTELNO") ? bllBase.String(r["COFFTELNO"]) : "",
                    CNEWOFFFAXOUT = dtCudDtls.Columns.Contains("COFFFAXOUT") ? bllBase.String(r["COFFFAXOUT"]) : "",
                    CNEWOFFFAXNO = dtCudDtls.Columns.Contains("COFFFAXNO") ? bllBase.String(r["COFFFAXNO"]) : "",
                    CNEWKYCCUST = dtCudDtls.Columns.Contains("CKYCCUST") ? bllBase.String(r["CKYCCUST"]) : "",
                    CNEWADDRPROOFFLAG = dtCudDtls.Columns.Contains("CADDRPROOFFLAG") ? bllBase.Double(r["CADDRPROOFFLAG"]) : 0,
                    COLDSPOUSENAME = dtCudDtls.Columns.Contains("COLDSPOUSENAME") ? bllBase.String(r["COLDSPOUSENAME"]) : "",
                    OCPN = dtCudDtls.Columns.Contains("OCPN") ? bllBase.String(r["OCPN"]) : "",
                    CNEWSPOUSENAME = dtCudDtls.Columns.Contains("DSPOUSENAME") ? bllBase.String(r["DSPOUSENAME"]) : "",
                    DPN = dtCudDtls.Columns.Contains("DPN") ? bllBase.String(r["DPN"]) : "",
                    NVALCONVERTER81 = dtCudDtls.Columns.Contains("COLDSPOUSENAME") && dtCudDtls.Columns.Contains("DSPOUSENAME") ? ((bllBase.String(r["COLDSPOUSENAME"]) ?? "") == (bllBase.String(r["DSPOUSENAME"]) ?? "") ? 0 : 1) : 0,
                    OLDINVPROVDOCNAME_CLDN = $"{(dtCudDtls.Columns.Contains("OINVPROVDOCNAME") ? bllBase.String(r["OINVPROVDOCNAME"]) : "")} || {(dtCudDtls.Columns.Contains("OCLDN") ? bllBase.String(r["OCLDN"]) : "")}",
                    CNEWINVPROVDOCNAME_CLDN = $"{(dtCudDtls.Columns.Contains("DINVPROVDOCNAME") ? bllBase.String(r["DINVPROVDOCNAME"]) : "")} || {(dtCudDtls.Columns.Contains("DCLDN") ? bllBase.String(r["DCLDN"]) : "")}",
                    OCLDN = dtCudDtls.Columns.Contains("OCLDN") ? bllBase.String(r["OCLDN"]) : "",
                    DCLDN = dtCudDtls.Columns.Contains("DCLDN") ? bllBase.String(r["DCLDN"]) : "",
                    OINVPROVDOCNAME = dtCudDtls.Columns.Contains("OINVPROVDOCNAME") ? bllBase.String(r["OINVPROVDOCNAME"]) : "",
                    DINVPROVDOCNAME = dtCudDtls.Columns.Contains("DINVPROVDOCNAME") ? bllBase.String(r["DINVPROVDOCNAME"]) : "",
                    NVALCONVERTER82 = (bllBase.String($"{(dtCudDtls.Columns.Contains("OINVPROVDOCNAME") ? bllBase.String(r["OINVPROVDOCNAME"]) : "")} || {(dtCudDtls.Columns.Contains("OCLDN") ? bllBase.String(r["OCLDN"]) : "")}") ?? "") == (bllBase.String($"{(dtCudDtls.Columns.Contains("DINVPROVDOCNAME") ? bllBase.String(r["DINVPROVDOCNAME"]) : "")} || {(dtCudDtls.Columns.Contains("DCLDN") ? bllBase.String(r["DCLDN"]) : "")}") ?? "") ? 0 : 1,
                }).Where(c => c.NVALCONVERTER1 != 0 || c.NVALCONVERTER2 != 0 || c.NVALCONVERTER3 != 0 || c.NVALCONVERTER4 != 0 || c.NVALCONVERTER5 != 0
                             || c.NVALCONVERTER6 != 0 || c.NVALCONVERTER7 != 0 || c.NVALCONVERTER8 != 0 || c.NVALCONVERTER9 != 0 || c.NVALCONVERTER10 != 0 || c.NVALCONVERTER11 != 0 || c.NVALCONVERTER12 != 0
                             || c.NVALCONVERTER13 != 0 || c.NVALCONVERTER14 != 0 || c.NVALCONVERTER15 != 0 || c.NVALCONVERTER16 != 0 || c.NVALCONVERTER17 != 0 || c.NVALCONVERTER18 != 0 || c.NVALCONVERTER19 != 0
                             || c.NVALCONVERTER20 != 0 || c.NVALCONVERTER21 != 0 || c.NVALCONVERTER22 != 0 || c.NVALCONVERTER23 != 0 || c.NVALCONVERTER24 != 0 || c.NVALCONVERTER25 != 0 || c.NVALCONVERTER26 != 0
                             || c.NVALCONVERTER27 != 0 || c.NVALCONVERTER28 != 0 || c.NVALCONVERTER29 != 0 || c.NVALCONVERTER30 != 0 || c.NVALCONVERTER31 != 0 || c.NVALCONVERTER32 != 0 || c.NVALCONVERTER33 != 0
                             || c.NVALCONVERTER34 != 0 || c.NVALCONVERTER35 != 0 || c.NVALCONVERTER36 != 0 || c.NVALCONVERTER37 != 0 || c.NVALCONVERTER38 != 0 || c.NVALCONVERTER39 != 0 || c.NVALCONVERTER40 != 0
                             || c.NVALCONVERTER41 != 0 || c.NVALCONVERTER42 != 0 || c.NVALCONVERTER43 != 0 || c.NVALCONVERTER44 != 0 || c.NVALCONVERTER45 != 0 || c.NVALCONVERTER46 != 0 || c.NVALCONVERTER47 != 0
                             || c.NVALCONVERTER48 != 0 || c.NVALCONVERTER49 != 0 || c.NVALCONVERTER50 != 0 || c.NVALCONVERTER51 != 0 || c.NVALCONVERTER52 != 0 || c.NVALCONVERTER53 != 0 || c.NVALCONVERTER54 != 0
                             || c.NVALCONVERTER55 != 0 || c.NVALCONVERTER56 != 0 || c.NVALCONVERTER57 != 0 || c.NVALCONVERTER58 != 0 || c.NVALCONVERTER59 != 0 || c.NVALCONVERTER60 != 0 || c.NVALCONVERTER61 != 0
                             || c.NVALCONVERTER62 != 0 || c.NVALCONVERTER63 != 0 || c.NVALCONVERTER64 != 0 || c.NVALCONVERTER65 != 0 || c.NVALCONVERTER66 != 0 || c.NVALCONVERTER67 != 0 || c.NVALCONVERTER68 != 0
                             || c.NVALCONVERTER69 != 0 || c.NVALCONVERTER70 != 0 || c.NVALCONVERTER71 != 0 || c.NVALCONVERTER72 != 0 || c.NVALCONVERTER73 != 0 || c.NVALCONVERTER74 != 0 || c.NVALCONVERTER75 != 0
                             || c.NVALCONVERTER76 != 0 || c.NVALCONVERTER77 != 0 || c.NVALCONVERTER78 != 0 || c.NVALCONVERTER79 != 0 || c.NVALCONVERTER80 != 0 || c.NVALCONVERTER81 != 0 || c.NVALCONVERTER82 != 0).ToList();
            }
            // The returned list holds only records where at least one of the 82 compared pairs
            // differs, in source order, each with its pre-filter RowId.
            return lstCudDtls;

        }

        #endregion
    }
}
