/*
 * Reads audit records for a date range from Dal.dalAuditAcGeneralDtls and hands them to callers
 * either as the raw DataTable or as lists of Model.AuditSegActiveSC. Every public method creates a
 * fresh data-access object in c_dalAudit, runs one query, then either returns the table or
 * projects each DataRow into a model object. The projections tolerate queries that omit columns: a
 * missing column yields an empty string, zero or the placeholder date 01/01/1000, while a present
 * column is converted through bllBase helpers. No method depends on another having been called
 * first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using Model;
using System.Windows;
using System.Windows.Forms;

namespace BLL
{
    /// <summary>
    /// Get and Set Values to properties of AuditSegActiveSC class and returns the model class.
    /// </summary>
    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        /// <summary>
        /// Replaced by a new instance at the start of every method, so no query reuses an object
        /// from an earlier call; it is read only by the method that has just set it.
        /// </summary>
        Dal.dalAuditAcGeneralDtls c_dalAudit;
        /// <summary>
        /// Only GetGeneralAuditActivitiesReport and GetSummaryAuditGeneralActivitiesReport write
        /// this field. The other methods declare a local of the same name, or use a differently
        /// named local, so their results never land here. After one of those two calls it still
        /// holds that call's table.
        /// </summary>
        DataTable c_dtbl;

        #region GetAuditSegActiveSCByBillPreviewGrid

        /// <summary>
        /// Get Values to properties and returns set of AuditSegActiveSC class.
        /// </summary>
        public List<Model.AuditSegActiveSC> GetAuditSegActiveSCByBillPreviewGrid(DateTime dtFromDate, DateTime dtToDate)
        {
            {
                DataTable dtbl = new DataTable();
                c_dalAudit = new Dal.dalAuditAcGeneralDtls();
                // The table the data layer returns is the one projected below; if it has no rows
                // the method returns an empty list.
                dtbl = c_dalAudit.GetAuditSegActiveSCByBillPreviewGrid(dtFromDate, dtToDate);
                // Each column is tested with Columns.Contains before it is read, so a result
                // without, say, CSEGMENT still maps and leaves that property empty instead of
                // throwing. DMODDATE is read directly, so the query must return it or the indexer
                // throws. The placeholder has 01 for both day and month, so it parses to 1 January
                // 1000 whichever order the current culture uses. This mapper passes true as the
                // second argument to bllBase.String, which the other mappers here do not.
                return dtbl.AsEnumerable()
                    .Select(dr => new Model.AuditSegActiveSC
                    {
                        CCLIENTCODE = dtbl.Columns.Contains("CCLIENTCODE") ? BLL.bllBase.String(dr["CCLIENTCODE"], true) : "",
                        CCLIENTNAME = dtbl.Columns.Contains("CCLIENTNAME") ? BLL.bllBase.String(dr["CCLIENTNAME"], true) : "",
                        CEXCHANGE = dtbl.Columns.Contains("CEXCHANGE") ? BLL.bllBase.String(dr["CEXCHANGE"], true) : "",
                        CSEGMENT = dtbl.Columns.Contains("CSEGMENT") ? BLL.bllBase.String(dr["CSEGMENT"], true) : "",
                        COLDACTIVATION = dtbl.Columns.Contains("COLDACTIVATION") ? BLL.bllBase.String(dr["COLDACTIVATION"], true) : "",
                        CNEWACTIVATION = dtbl.Columns.Contains("CNEWACTIVATION") ? BLL.bllBase.String(dr["CNEWACTIVATION"], true) : "",
                        DOLDAGREEMENTDATE = dtbl.Columns.Contains("DOLDAGREEMENTDATE") ?  BLL.bllBase.DateTime(dr["DOLDAGREEMENTDATE"]) : Convert.ToDateTime("01/01/1000"),
                        DNEWAGREEMENTDATE = dtbl.Columns.Contains("DNEWAGREEMENTDATE") ? BLL.bllBase.DateTime(dr["DNEWAGREEMENTDATE"]) : Convert.ToDateTime("01/01/1000"),
                        DOLDCLOSUREDATE = dtbl.Columns.Contains("DOLDCLOSUREDATE") ?  BLL.bllBase.DateTime(dr["DOLDCLOSUREDATE"]) : Convert.ToDateTime("01/01/1000"),
                        DNEWCLOSUREDATE = dtbl.Columns.Contains("DNEWCLOSUREDATE") ?  BLL.bllBase.DateTime(dr["DNEWCLOSUREDATE"]) : Convert.ToDateTime("01/01/1000"),
                        COLDREASONFORACTDEACT = dtbl.Columns.Contains("COLDREASONFORACTDEACT") ? BLL.bllBase.String(dr["COLDREASONFORACTDEACT"], true) : "",
                        CNEWREASONFORACTDEACT = dtbl.Columns.Contains("CNEWREASONFORACTDEACT") ? BLL.bllBase.String(dr["CNEWREASONFORACTDEACT"], true) : "",
                        COLDODINDIETFLAG = dtbl.Columns.Contains("COLDODINDIETFLAG") ? BLL.bllBase.String(dr["COLDODINDIETFLAG"], true) : "",
                        CNEWODINDIETFLAG = dtbl.Columns.Contains("CNEWODINDIETFLAG") ? BLL.bllBase.String(dr["CNEWODINDIETFLAG"], true) : "",
                        CMODULE = dtbl.Columns.Contains("CMODULE") ? BLL.bllBase.String(dr["CMODULE"], true) : "",
                        CINTERNALACTION = dtbl.Columns.Contains("CINTERNALACTION") ? BLL.bllBase.String(dr["CINTERNALACTION"], true) : "",
                        CMACHINEIP = dtbl.Columns.Contains("CMACHINEIP") ? BLL.bllBase.String(dr["CMACHINEIP"], true) : "",
                        DMODDATE = BLL.bllBase.DateTime(dr["DMODDATE"]),
                        CUSERNAME = dtbl.Columns.Contains("CUSERNAME") ? BLL.bllBase.String(dr["CUSERNAME"], true) : "",
                    }
                    ).ToList();

            }
        }

        #endregion

        #region GetAuditSegActiveSCByMarkedFlag

        /// <summary>
        /// Get Values to properties and returns set of AuditSegActiveSC class.
        /// </summary>
        public List<Model.AuditSegActiveSC> GetAuditSegActiveSCByBillPreviewGrid(DateTime dtFromDate, DateTime dtToDate, string CColumn_Data)
        {
            c_dalAudit = new Dal.dalAuditAcGeneralDtls();
            // CColumn_Data is only forwarded to the matching DAL overload; this layer does not
            // inspect it, so any filtering it drives happens in the query.
            DataTable c_dtbl = c_dalAudit.GetAuditSegActiveSCByBillPreviewGrid(dtFromDate, dtToDate, CColumn_Data);
            // Maps the same columns as the two-argument overload plus CACTIVETYPE, calling
            // bllBase.String with one argument. As there, DMODDATE must be present, while every
            // other column falls back to an empty string or 01/01/1000 when absent.
            return c_dtbl.AsEnumerable()
                .Select(dr => new Model.AuditSegActiveSC
                {
                    CCLIENTCODE = c_dtbl.Columns.Contains("CCLIENTCODE") ? BLL.bllBase.String(dr["CCLIENTCODE"]) : "",
                    CCLIENTNAME = c_dtbl.Columns.Contains("CCLIENTNAME") ? BLL.bllBase.String(dr["CCLIENTNAME"]) : "",
                    CACTIVETYPE = c_dtbl.Columns.Contains("CACTIVETYPE") ? BLL.bllBase.String(dr["CACTIVETYPE"]) : "",
                    CEXCHANGE = c_dtbl.Columns.Contains("CEXCHANGE") ? BLL.bllBase.String(dr["CEXCHANGE"]) : "",
                    COLDACTIVATION = c_dtbl.Columns.Contains("COLDACTIVATION") ? BLL.bllBase.String(dr["COLDACTIVATION"]) : "",
                    DOLDAGREEMENTDATE = c_dtbl.Columns.Contains("DOLDAGREEMENTDATE") ? BLL.bllBase.DateTime(dr["DOLDAGREEMENTDATE"]) : Convert.ToDateTime("01/01/1000"),
                    DOLDCLOSUREDATE = c_dtbl.Columns.Contains("DOLDCLOSUREDATE") ? BLL.bllBase.DateTime(dr["DOLDCLOSUREDATE"]) : Convert.ToDateTime("01/01/1000"),
                    COLDREASONFORACTDEACT = c_dtbl.Columns.Contains("COLDREASONFORACTDEACT") ? BLL.bllBase.String(dr["COLDREASONFORACTDEACT"]) : "",
                    COLDODINDIETFLAG = c_dtbl.Columns.Contains("COLDODINDIETFLAG") ? BLL.bllBase.String(dr["COLDODINDIETFLAG"]) : "",
                    CSEGMENT = c_dtbl.Columns.Contains("CSEGMENT") ? BLL.bllBase.String(dr["CSEGMENT"]) : "",
                    CNEWACTIVATION = c_dtbl.Columns.Contains("CNEWACTIVATION") ? BLL.bllBase.String(dr["CNEWACTIVATION"]) : "",
                    DNEWAGREEMENTDATE = c_dtbl.Columns.Contains("DNEWAGREEMENTDATE") ? BLL.bllBase.DateTime(dr["DNEWAGREEMENTDATE"]) : Convert.ToDateTime("01/01/1000"),
                    DNEWCLOSUREDATE = c_dtbl.Columns.Contains("DNEWCLOSUREDATE") ? BLL.bllBase.DateTime(dr["DNEWCLOSUREDATE"]) : Convert.ToDateTime("01/01/1000"),
                    CNEWREASONFORACTDEACT = c_dtbl.Columns.Contains("CNEWREASONFORACTDEACT") ? BLL.bllBase.String(dr["CNEWREASONFORACTDEACT"]) : "",
                    CNEWODINDIETFLAG = c_dtbl.Columns.Contains("CNEWODINDIETFLAG") ? BLL.bllBase.String(dr["CNEWODINDIETFLAG"]) : "",
                    CMODULE = c_dtbl.Columns.Contains("CMODULE") ? BLL.bllBase.String(dr["CMODULE"]) : "",
                    CINTERNALACTION = c_dtbl.Columns.Contains("CINTERNALACTION") ? BLL.bllBase.String(dr["CINTERNALACTION"]) : "",
                    CMACHINEIP = c_dtbl.Columns.Contains("CMACHINEIP") ? BLL.bllBase.String(dr["CMACHINEIP"]) : "",
                    DMODDATE = BLL.bllBase.DateTime(dr["DMODDATE"]),
                    CUSERNAME = c_dtbl.Columns.Contains("CUSERNAME") ? BLL.bllBase.String(dr["CUSERNAME"]) : "",
                }
                ).ToList();
        }

        #endregion

        #region GetSummaryBySystemSettings

        /// <summary>
        /// Get Values to properties and returns set of AuditSegActiveSC class.
        /// </summary>
        public List<Model.AuditSegActiveSC> GetSummaryBySystemSettings(DateTime dtFromDate, DateTime dtToDate)
        {
            DataTable c_dtbl = new DataTable();

            c_dalAudit = new Dal.dalAuditAcGeneralDtls();
            c_dtbl = c_dalAudit.GetSummaryBySystemSettings(dtFromDate, dtToDate);
            // Renames the summary's columns onto the shared model: USER goes to CUSERNAME,
            // INTERNALACTION to Period and CLIENTCOUNT to Count through bllBase.NullableDecimal. A
            // result with no CLIENTCOUNT column gives Count 0 on every row. No date column is
            // read, so unlike the other list mappers here this query need not return DMODDATE.
            return c_dtbl.AsEnumerable()
                .Select(dr => new Model.AuditSegActiveSC
                {
                    CUSERNAME = c_dtbl.Columns.Contains("USER") ? BLL.bllBase.String(dr["USER"]) : "",
                    Period = c_dtbl.Columns.Contains("INTERNALACTION") ? BLL.bllBase.String(dr["INTERNALACTION"]) : "",
                    Count = c_dtbl.Columns.Contains("CLIENTCOUNT") ? BLL.bllBase.NullableDecimal(dr["CLIENTCOUNT"]) : 0
                }
                ).ToList();
        }

        #endregion

        #region GetSEGActiveSummary

        /// <summary>
        /// Passes the data layer's summary table straight through with no column checks, so callers
        /// receive whatever columns the query produced.
        /// </summary>
        public DataTable GetSEGActiveSummary(DateTime dtFromDate, DateTime dtToDate)
        {
            DataTable c_dtbl = new DataTable();

            c_dalAudit = new Dal.dalAuditAcGeneralDtls();
            c_dtbl = c_dalAudit.GetSEGActiveSummary(dtFromDate, dtToDate);
            return c_dtbl; 
        }

        #endregion

        #region GetSEGActiveDefaultSummary

        /// <summary>
        /// Same pass-through as GetSEGActiveSummary but against the default summary query; callers
        /// must know its column layout themselves.
        /// </summary>
        public DataTable GetSEGActiveDefaultSummary(DateTime dtFromDate, DateTime dtToDate)
        {
            DataTable c_dtbl = new DataTable();

            c_dalAudit = new Dal.dalAuditAcGeneralDtls();
            c_dtbl = c_dalAudit.GetSEGActiveDefaultSummary(dtFromDate, dtToDate);
            return c_dtbl;
        }

        #endregion

        #region GetBalanceTagVerificationByBillPreviewGrid

        /// <summary>
        /// Get Values to properties and returns set of AuditSegActiveSC class.
        /// </summary>
        public List<Model.AuditSegActiveSC> GetBalanceTagVerificationByBillPreviewGrid(string CCLIENTCODE, DateTime dtFromDate, DateTime dtToDate)
        {
            c_dalAudit = new Dal.dalAuditAcGeneralDtls();
            // The client code goes to the data layer unchanged together with the date range; this
            // method does not check it for null or empty.
            DataTable c_dtbl = c_dalAudit.GetBalanceTagVerificationByBillPreviewGrid(CCLIENTCODE, dtFromDate, dtToDate);
            // NDRCBALANCE and NCRCBALANCE are read through bllBase.String, so the balances reach
            // the model as text and any arithmetic must parse them back. Each debit and credit tag
            // date falls back to 01/01/1000 when its column is absent, while DMODDATE is again
            // read without a presence check.
            return c_dtbl.AsEnumerable()
                .Select(dr => new Model.AuditSegActiveSC
                {
                    CBILLNUMBER = c_dtbl.Columns.Contains("CBILLNUMBER") ? BLL.bllBase.String(dr["CBILLNUMBER"]) : "",
                    DBILLDATE = c_dtbl.Columns.Contains("DBILLDATE") ? BLL.bllBase.DateTime(dr["DBILLDATE"]) : Convert.ToDateTime("01/01/1000"),

                    NDRCBALANCE = c_dtbl.Columns.Contains("NDRCBALANCE") ? BLL.bllBase.String(dr["NDRCBALANCE"]) : "",
                    BTAGCREDIT = c_dtbl.Columns.Contains("BTAGCREDIT") ? BLL.bllBase.String(dr["BTAGCREDIT"]) : "",
                    CDRTAGBY = c_dtbl.Columns.Contains("CDRTAGBY") ? BLL.bllBase.String(dr["CDRTAGBY"]) : "",
                    DDRTAGDATETIME = c_dtbl.Columns.Contains("DDRTAGDATETIME") ? BLL.bllBase.DateTime(dr["DDRTAGDATETIME"]) : Convert.ToDateTime("01/01/1000"),

                    NCRCBALANCE = c_dtbl.Columns.Contains("NCRCBALANCE") ? BLL.bllBase.String(dr["NCRCBALANCE"]) : "",
                    BTAGDEBIT = c_dtbl.Columns.Contains("BTAGDEBIT") ? BLL.bllBase.String(dr["BTAGDEBIT"]) : "",
                    CCRTAGBY = c_dtbl.Columns.Contains("CCRTAGBY") ? BLL.bllBase.String(dr["CCRTAGBY"]) : "",
                    DCRTAGDATETIME = c_dtbl.Columns.Contains("DCRTAGDATETIME") ? BLL.bllBase.DateTime(dr["DCRTAGDATETIME"]) : Convert.ToDateTime("01/01/1000"),

                    CMODULE = c_dtbl.Columns.Contains("CMODULE") ? BLL.bllBase.String(dr["CMODULE"]) : "",
                    CINTERNALACTION = c_dtbl.Columns.Contains("CINTERNALACTION") ? BLL.bllBase.String(dr["CINTERNALACTION"]) : "",
                    CMACHINEIP = c_dtbl.Columns.Contains("CMACHINEIP") ? BLL.bllBase.String(dr["CMACHINEIP"]) : "",
                    DMODDATE = BLL.bllBase.DateTime(dr["DMODDATE"]),
                    CUSERNAME = c_dtbl.Columns.Contains("CUSERNAME") ? BLL.bllBase.String(dr["CUSERNAME"]) : "",
                }
                ).ToList();
        }

        #endregion

        #region GetGeneralAuditActivitiesReport

        /// <summary>
        /// Fills the c_dtbl field rather than a local, so the lambda below reads the field; a later
        /// call on the same instance replaces it.
        /// </summary>
        public List<Model.AuditSegActiveSC> GetGeneralAuditActivitiesReport(DateTime dtfromdate, DateTime dttodate, string SERVER, string MODULE, string Status)
        {
            c_dtbl = new DataTable();
            c_dalAudit = new Dal.dalAuditAcGeneralDtls();
            // SERVER, MODULE and Status go to the data layer unchanged and shape the query there.
            c_dtbl = c_dalAudit.GetGeneralAuditActivitiesReport(dtfromdate, dttodate,  SERVER , MODULE, Status);
            // Unlike the other list mappers, this one checks DMODDATE with Columns.Contains as
            // well, so a query that drops it yields the 01/01/1000 placeholder instead of an
            // exception. Contract, branch, bench and bill columns each default to an empty string
            // when missing.
            return c_dtbl.AsEnumerable()
                .Select(dr => new Model.AuditSegActiveSC
                {
                    CCONTRACTTYPE = c_dtbl.Columns.Contains("CCONTRACTTYPE") ? BLL.bllBase.String(dr["CCONTRACTTYPE"]) : "",
                    CCLIENTCODE = c_dtbl.Columns.Contains("CCLIENTCODE") ? BLL.bllBase.String(dr["CCLIENTCODE"]) : "",
                    CCLIENTNAME = c_dtbl.Columns.Contains("CCLIENTNAME") ? BLL.bllBase.String(dr["CCLIENTNAME"]) : "",
                    CBRANCHCODE = c_dtbl.Columns.Contains("CBRANCHCODE") ? BLL.bllBase.String(dr["CBRANCHCODE"]) : "",
                    CBRANCHNAME = c_dtbl.Columns.Contains("CBRANCHNAME") ? BLL.bllBase.String(dr["CBRANCHNAME"]) : "",
                    CBENCHCODE = c_dtbl.Columns.Contains("CBENCHCODE") ? BLL.bllBase.String(dr["CBENCHCODE"]) : "",
                    CBILLTYPE = c_dtbl.Columns.Contains("CBILLTYPE") ? BLL.bllBase.String(dr["CBILLTYPE"]) : "",
                    CBILLNO = c_dtbl.Columns.Contains("CBILLNO") ? BLL.bllBase.String(dr["CBILLNO"]) : "",
                    DBILLDATE = c_dtbl.Columns.Contains("DBILLDATE") ? BLL.bllBase.DateTime(dr["DBILLDATE"]) : Convert.ToDateTime("01/01/1000"),
                    CMODULE = c_dtbl.Columns.Contains("CMODULE") ? BLL.bllBase.String(dr["CMODULE"]) : "",
                    CINTERNALACTION = c_dtbl.Columns.Contains("CINTERNALACTION") ? BLL.bllBase.String(dr["CINTERNALACTION"]) : "",
                    CMACHINEIP = c_dtbl.Columns.Contains("CMACHINEIP") ? BLL.bllBase.String(dr["CMACHINEIP"]) : "",
                    DMODDATE = c_dtbl.Columns.Contains("DMODDATE") ? BLL.bllBase.DateTime(dr["DMODDATE"]) : Convert.ToDateTime("01/01/1000"),
                    CUSERNAME = c_dtbl.Columns.Contains("CUSERNAME") ? BLL.bllBase.String(dr["CUSERNAME"]) : "",
                }
                ).ToList();
        }

        #endregion

        #region GetSummaryAuditGeneralActivitiesReport

        /// <summary>
        /// Takes the same filter arguments as GetGeneralAuditActivitiesReport but returns the
        /// summary table unmapped, also leaving it in the c_dtbl field.
        /// </summary>
        public DataTable GetSummaryAuditGeneralActivitiesReport(DateTime dtfromdate, DateTime dttodate, string SERVER, string MODULE, string Status)
        {
            c_dtbl = new DataTable();
            c_dalAudit = new Dal.dalAuditAcGeneralDtls();
            c_dtbl = c_dalAudit.GetSummaryAuditGeneralActivitiesReport(dtfromdate, dttodate, SERVER, MODULE, Status);
            return c_dtbl;
        }

        #endregion

        /// <summary>
        /// Its public name differs from the DAL method it calls,
        /// GetDRCRActivitiesSPNonTransactional; SELECT_DRCR and Status are forwarded unchanged.
        /// </summary>
        public DataTable GenerateDRCRActivitiesReport(DateTime dtfromdate, DateTime dttodate, string SELECT_DRCR, string Status)
        {
            DataTable dt = new DataTable();
            c_dalAudit = new Dal.dalAuditAcGeneralDtls();
            // The data layer returns a set of tables and only the first is kept, so any further
            // tables are dropped, and a set with no tables makes the Tables[0] index throw.
            dt = c_dalAudit.GetDRCRActivitiesSPNonTransactional(dtfromdate , dttodate , SELECT_DRCR , Status).Tables[0];

            return dt;
        }
    }
}
