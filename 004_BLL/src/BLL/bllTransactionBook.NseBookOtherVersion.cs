/*
 * Reads NSE transaction-book rows for a date range and book type, turns each row into a
 * POAToNBFCSC record, and returns the list through FormatResultWithReportDate together with the
 * same dates. A DataTable comes back from daTransactionBook.GetData. Each DataRow is converted
 * field by field with the String, StringWithoutTrim, Double and DateTime helpers. Core trade
 * columns are read directly, while the hierarchy name and code columns are optional and fall back
 * to an empty string when the table lacks them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Model;
using DAL;
using System.Web.UI;
using System.Web;
namespace BLL
{
    public partial class bllTransactionBook : BllDisposable
    {
        /// <summary>
        /// Fromdate and Todate are used twice: once as data-call arguments and again unchanged for
        /// FormatResultWithReportDate. Cbooktype is only forwarded to the data call, so whatever
        /// book filtering happens is decided by that call. The return value is whatever the
        /// formatter produces from the mapped list.
        /// </summary>
        public List<POAToNBFCSC> GetNsebookfinal(DateTime Fromdate, DateTime Todate, string Cbooktype)
        {
            // The DataTable's column set decides which optional fields get real values below.
            // Columns read without a Contains check, such as CEXCHCODE, NSERIAL or DEXPIRY, must
            // be present. A DataRow indexer given an unknown column name throws ArgumentException,
            // so a missing required column fails the whole call.
            DataTable dt = daTransactionBook.GetData("FillNsetransactionBook ", Fromdate, Todate, Cbooktype);
            // Rows are projected in table order and materialised with ToList before formatting, so
            // the output keeps the data-call ordering. An empty table yields an empty list, which
            // is still passed to the formatter with both dates.
            return FormatResultWithReportDate(
                   dt.Rows.OfType<DataRow>()
                    .Select(
                         r => {
                             // EFFDATE, AMT and QTY come through Model.Accounting.Column constants
                             // and land in DDTOFTRAN, NSETTLEMENT and NGIVQTY, and DEXPIRY fills
                             // DEXDATE. Code columns use StringWithoutTrim, while most names use
                             // String. Optional columns are tested per row with
                             // dt.Columns.Contains. For example, if the table has no CRONAME
                             // column, every record gets "" there instead of an exception.
                             // CROCODE, CZOCODE, CRONAME and CZONAME also coalesce a null String
                             // result to "". Cfamilyname reads the column spelled FMAILYNAME, so
                             // renaming that column would silently empty the field.
                             return new POAToNBFCSC
                             {
                                 DDTOFTRAN = DateTime(r[Model.Accounting.Column.EFFDATE]),
                                 CEXCHCODE = String(r["CEXCHCODE"]),
                                 CBOOKTYPE = String(r["CBOOKTYPE"]),
                                 NSETTLEMENT = Double(r[Model.Accounting.Column.AMT]),
                                 CSCRIPCODE = StringWithoutTrim(r["CSCRIPCODE"]),

                                 CSCRIPNAME = String(r["CSCRIPNAME"]),
                                 CCLIENTCODE = StringWithoutTrim(r["CCLIENTCODE"]),
                                 CCLIENTNAME = String(r["CCLIENTNAME"]),
                                 CTERMCODE = StringWithoutTrim(r["CTERMCODE"]),

                                 CFAMILY = StringWithoutTrim(r["CFAMILY"]),
                                 CSUBCODE = StringWithoutTrim(r["CSUBCODE"]),
                                 CBRANCHCODE = StringWithoutTrim(r["CBRANCHCODE"]),
                                 CSUBFAMILY = StringWithoutTrim(r["CSUBFAMILY"]),
                                 CDEALERCODE = StringWithoutTrim(r["CDEALERCODE"]),
                                 CTEAMLEADER = StringWithoutTrim(r["CTEAMLEADER"]),
                                 CINTRODUCERCODE = StringWithoutTrim(r["CINTRODUCERCODE"]),
                                 CRELATIONSHIPCODE = StringWithoutTrim(r["CRELATIONSHIPCODE"]),
                                 CISINCODE = String(r["CISINCODE"]),
                                 NGIVQTY = Double(r[Model.Accounting.Column.QTY]),
                                 CFROMDPCODE = String(r["CFROMDPCODE"]),
                                 CFROMDPID = String(r["CFROMDPID"]),
                                 CTODPID = String(r["CTODPID"]),
                                 CTODPCODE = String(r["CTODPCODE"]),
                                 CRECDEPOSITORY = String(r["CRECDEPOSITORY"]),
                                 CGIVDEPOSITORY = String(r["CGIVDEPOSITORY"]),
                                 NSERIAL = Double(r["NSERIAL"]),
                                 CTRANSFERFLAG = String(r["CTRANSFERFLAG"]),
                                 DEXDATE = DateTime(r["DEXPIRY"]),
                                 Cfamilyname = dt.Columns.Contains("FMAILYNAME") ? StringWithoutTrim(r["FMAILYNAME"]) : "",
                                 Csubfamilyname = dt.Columns.Contains("SUBFAMILYNAME") ? StringWithoutTrim(r["SUBFAMILYNAME"]) : "",
                                 Cdealername = dt.Columns.Contains("CDEALERNAME") ? StringWithoutTrim(r["CDEALERNAME"]) : "",
                                 Cteamleadername = dt.Columns.Contains("CTEAMLEADERNAME") ? StringWithoutTrim(r["CTEAMLEADERNAME"]) : "",
                                 Cintroducername = dt.Columns.Contains("CINTRODUCERNAME") ? StringWithoutTrim(r["CINTRODUCERNAME"]) : "",
                                 Crelationshipname = dt.Columns.Contains("CRELATIONSHIPNAME") ? StringWithoutTrim(r["CRELATIONSHIPNAME"]) : "",
                                 Cnationalheadcode = dt.Columns.Contains("CNATIONALHEADCODE") ? StringWithoutTrim(r["CNATIONALHEADCODE"]) : "",
                                 Cnationalheadname = dt.Columns.Contains("CNATIONALHEADNAME") ? StringWithoutTrim(r["CNATIONALHEADNAME"]) : "",
                                 Cregionalheadcode = dt.Columns.Contains("CREGIONALHEADCODE") ? StringWithoutTrim(r["CREGIONALHEADCODE"]) : "",
                                 Cregionalheadname = dt.Columns.Contains("CREGIONALHEADNAME") ? StringWithoutTrim(r["CREGIONALHEADNAME"]) : "",
                                 Cregionalmanagercode = dt.Columns.Contains("CREGIONALMANAGERCODE") ? StringWithoutTrim(r["CREGIONALMANAGERCODE"]) : "",
                                 Cregionalmanagername = dt.Columns.Contains("CREGIONALMANAGERNAME") ? StringWithoutTrim(r["CREGIONALMANAGERNAME"]) : "",
                                 Careamanagercode = dt.Columns.Contains("CAREAMANAGERCODE") ? StringWithoutTrim(r["CAREAMANAGERCODE"]) : "",
                                 Careamanagername = dt.Columns.Contains("CAREAMANAGERNAME") ? StringWithoutTrim(r["CAREAMANAGERNAME"]) : "",
                                 Cbranchmanagercode = dt.Columns.Contains("CBRANCHMANAGERCODE") ? StringWithoutTrim(r["CBRANCHMANAGERCODE"]) : "",
                                 Cbranchmanagername = dt.Columns.Contains("CBRANCHMANAGERNAME") ? StringWithoutTrim(r["CBRANCHMANAGERNAME"]) : "",
                                 Cclusterheadcode = dt.Columns.Contains("CCLUSTERHEADCODE") ? StringWithoutTrim(r["CCLUSTERHEADCODE"]) : "",
                                 Cclusterheadname = dt.Columns.Contains("CCLUSTERHEADNAME") ? StringWithoutTrim(r["CCLUSTERHEADNAME"]) : "",
                                 Cteammanagercode = dt.Columns.Contains("CTEAMMANAGERCODE") ? StringWithoutTrim(r["CTEAMMANAGERCODE"]) : "",
                                 Cteammanagername = dt.Columns.Contains("CTEAMMANAGERNAME") ? StringWithoutTrim(r["CTEAMMANAGERNAME"]) : "",
                                 CBRANCHNAME = dt.Columns.Contains("CBRANCHNAME") ? StringWithoutTrim(r["CBRANCHNAME"]) : "",
                                 CROCODE = dt.Columns.Contains("CROCODE") ? String(r["CROCODE"]) ?? "" : "",
                                 CZOCODE = dt.Columns.Contains("CZOCODE") ? String(r["CZOCODE"]) ?? "" : "",
                                 CRONAME = dt.Columns.Contains("CRONAME") ? String(r["CRONAME"]) ?? "" : "",
                                 CZONAME = dt.Columns.Contains("CZONAME") ? String(r["CZONAME"]) ?? "" : ""
                             };
                         }     
                    )
                    .ToList()
                , Fromdate, Todate
           );

        }
    }
}
