/*
 * Turns a client data table into a single getkradetails object by reading its first row. The text
 * fields are read only when their column is present, and default to an empty string otherwise. The
 * four date fields are read without that check, so the table must always contain dappdate,
 * dbusinessdate, DMAINADDPROOFDT, DCORADDPROOFDT and cchkdate1. The String and DateTime helpers
 * come from bllBase through the static using directive.
 */
using static BLL.bllBase;
using System;
using System.Data;
using DAL;
using Model;
using System.Linq;
namespace BLL
{
    public partial class bllCliUccDetails : BllDisposable
    {
        #region Common
        #region Get
        /// <summary>
        /// Precondition: dt must hold at least one row, because First throws
        /// InvalidOperationException on an empty table. Rows after the first are ignored. Select is
        /// lazy, so only the first row is ever mapped. A missing date column makes the DataRow
        /// indexer throw ArgumentException.
        /// </summary>
        public getkradetails getkradetailsa(DataTable dt)
        {
            // Each text field follows the same pattern: Columns.Contains guards the lookup,
            // String(value, true) converts it, and ?? turns a null result into "". For example, a
            // table without CNRIPROOF gives CNRIPROOF = "". Some properties read differently named
            // columns: CUCCSERVICEREQD comes from CREQCELL and DBANKSTMTDATE comes from cchkdate1.
            // Any change to the column names must be made here.
            return dt.AsEnumerable().Select(_ => new getkradetails
            {
                CUCCSERVICEREQD = dt.Columns.Contains("CREQCELL") ? (String(_["CREQCELL"], true) ?? "") : "",
                CENTITYCODE = dt.Columns.Contains("CENTITYCODE") ? (String(_["CENTITYCODE"], true) ?? "") : "",
                CAPPNO = dt.Columns.Contains("CAPPNO") ? (String(_["CAPPNO"], true) ?? "") : "",
                DAPPDATE = DateTime(_["dappdate"]),
                CPANCOPYENCLOSED = dt.Columns.Contains("CPANCOPYENCLOSED") ? (String(_["CPANCOPYENCLOSED"], true) ?? "") : "",
                CPANEXEMPTED = dt.Columns.Contains("CPANEXEMPTED") ? (String(_["CPANEXEMPTED"], true) ?? "") : "",
                CPANEXEMPTCODE = dt.Columns.Contains("CPANEXEMPTCODE") ? (String(_["CPANEXEMPTCODE"], true) ?? "") : "",
                CPANEXEMPTIDPROOF = dt.Columns.Contains("CPANEXEMPTIDPROOF") ? (String(_["CPANEXEMPTIDPROOF"], true) ?? "") : "",
                CNATIONALITYCODE = dt.Columns.Contains("CNATIONALITYCODE") ? (String(_["CNATIONALITYCODE"], true) ?? "") : "",
                CCOUNTRYCODE = dt.Columns.Contains("CCOUNTRYCODE") ? (String(_["CCOUNTRYCODE"], true) ?? "") : "",
                CCOMPANYOTHERS = dt.Columns.Contains("CCOMPANYOTHERS") ? (String(_["CCOMPANYOTHERS"], true) ?? "") : "",
                CRESISTATUS = dt.Columns.Contains("CRESISTATUS") ? (String(_["CRESISTATUS"], true) ?? "") : "",
                CNRIPROOF = dt.Columns.Contains("CNRIPROOF") ? (String(_["CNRIPROOF"], true) ?? "") : "",
                CDOCSUBMITTED = dt.Columns.Contains("CDOCSUBMITTED") ? (String(_["CDOCSUBMITTED"], true) ?? "") : "",
                CINCORPPLACE = dt.Columns.Contains("CINCORPPLACE") ? (String(_["CINCORPPLACE"], true) ?? "") : "",
                CANYOTHERINFORMATION = dt.Columns.Contains("CANYOTHERINFORMATION") ? (String(_["CANYOTHERINFORMATION"], true) ?? "") : "",
                CFATHERNAME = dt.Columns.Contains("CFATHERNAME") ? (String(_["CFATHERNAME"], true) ?? "") : "",
                DBUSINESSDATE = DateTime(_["dbusinessdate"]),
                CMAINADDPROOF = dt.Columns.Contains("CMAINADDPROOF") ? (String(_["CMAINADDPROOF"], true) ?? "") : "",
                CMAINADDPROOFID = dt.Columns.Contains("CMAINADDPROOFID") ? (String(_["CMAINADDPROOFID"], true) ?? "") : "",
                DMAINADDPROOFDT = DateTime(_["DMAINADDPROOFDT"]),
                CCORADDPROOF = dt.Columns.Contains("CCORADDPROOF") ? (String(_["CCORADDPROOF"], true) ?? "") : "",
                CCORADDPROOFID = dt.Columns.Contains("CCORADDPROOFID") ? (String(_["CCORADDPROOFID"], true) ?? "") : "",
                DCORADDPROOFDT = DateTime(_["DCORADDPROOFDT"]),
                DBANKSTMTDATE = DateTime(_["cchkdate1"]),
                CCORCIN = dt.Columns.Contains("CCORCIN") ? (String(_["CCORCIN"], true) ?? "") : "",
                CCORCINFLAG = dt.Columns.Contains("CCORCINFLAG") ? (String(_["CCORCINFLAG"], true) ?? "") : "",
                CAMLCATEGORY = dt.Columns.Contains("CAMLCATEGORY") ? (String(_["CAMLCATEGORY"], true) ?? "") : "",
                CNAMEOFPERSONDOINGIPV = dt.Columns.Contains("CNAMEOFPERSONDOINGIPV") ? (String(_["CNAMEOFPERSONDOINGIPV"], true) ?? "") : "",
                CIPVPERSONDESIGNATION = dt.Columns.Contains("CIPVPERSONDESIGNATION") ? (String(_["CIPVPERSONDESIGNATION"], true) ?? "") : "",
                CORGPERSONIPV = dt.Columns.Contains("CORGPERSONIPV") ? (String(_["CORGPERSONIPV"], true) ?? "") : "",
                CMASTERPANCODE = dt.Columns.Contains("CMASTERPANCODE") ? (String(_["CMASTERPANCODE"], true) ?? "") : "",
                CMASTERPANRELATIONSHIP = dt.Columns.Contains("CMASTERPANRELATIONSHIP") ? (String(_["CMASTERPANRELATIONSHIP"], true) ?? "") : "",
                COMPANYSTATUS = dt.Columns.Contains("COMPANYSTATUS") ? (String(_["COMPANYSTATUS"], true) ?? "") : "",
                COCCUPATION = dt.Columns.Contains("COCCUPATION") ? (String(_["COCCUPATION"], true) ?? "") : "",
                COCCUPATIONDETAIL = dt.Columns.Contains("COCCUPATIONDETAIL") ? (String(_["COCCUPATIONDETAIL"], true) ?? "") : "",
                CMARITALSTATUS = dt.Columns.Contains("CMARITALSTATUS") ? (String(_["CMARITALSTATUS"], true) ?? "") : "",
                CFatherSpouse = dt.Columns.Contains("CFatherSpouse") ? (String(_["CFatherSpouse"], true) ?? "") : "",
                CPrefix = dt.Columns.Contains("CPrefix") ? (String(_["CPrefix"], true) ?? "") : "",
                CoccupationDesc = dt.Columns.Contains("CoccupationDesc") ? (String(_["CoccupationDesc"], true) ?? "") : "",
                CPANEXEMPTIDDESC = dt.Columns.Contains("CPANEXEMPTIDDESC") ? (String(_["CPANEXEMPTIDDESC"], true) ?? "") : "",
                cnameasperpan = dt.Columns.Contains("cnameasperpan") ? (String(_["cnameasperpan"], true) ?? "") : ""
            }).First();
        }
        #endregion
        #endregion
    }
}
