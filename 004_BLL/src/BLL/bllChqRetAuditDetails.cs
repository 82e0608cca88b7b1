/*
 * Fetches cheque-return audit records for the current user's firm and returns them as a compressed
 * archive. The public method logs the option use, builds a query on the audit view, and narrows it
 * by modification date, client code or cheque number. It then loads the rows, throws if there are
 * none, and maps each row to a model through the private mapper before compression. The user
 * object given to the constructor supplies the firm number and is passed to each data-access call.
 */
using Reports;
using DocumentFormat.OpenXml.Wordprocessing;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace BLL
{
    public class bllChqRetAuditDetails : BllDisposable
    {
        public bllChqRetAuditDetails(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Set only by the constructor; every query and log call in this class depends on it.
        /// </summary>
        private modUser CurrUserObj { get; set; }
        public clsZipFile getChqRetAuditDetails(modChqRetDetailsparam param)
        {
            // The option-history entry is written before the query runs, so it is recorded even
            // when no rows are found and the method throws.
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("ChqRetAuditDetails", "Frm", 2387, "GetChqRetAuditDetails", "", "", 0, true);
            var lvList = new List<ListContainer>();
            var listChqRetAudit = new List<modChqRetAuditDetails>();
            var sb = new System.Text.StringBuilder();
            // Every column named in this select list must match a name read in
            // GetChqRetAuditDetails, or the mapping of that field fails.
            sb.Append($"{"Select CCLIENTCODE,CVOUCHERNO,DOLDCHEQUEDATE,DNEWCHEQUEDATE,CBOXNO,COLDREASON,CNEWREASON,COLDFIRSTCHQRETCODE,CNEWFIRSTCHQRETCODE,"}");
            sb.Append($"{"COLDSECONDCHQRETCODE,CNEWSECONDCHQRETCODE,COLDTHIRDCHQRETCODE,"}");
            sb.Append($"{"CNEWTHIRDCHQRETCODE,COLDFINALCHQRETCODE,CNEWFINALCHQRETCODE,NOLDFIRSTSELECTED,NNEWFIRSTSELECTED,NOLDSECONDSELECTED,"}");
            sb.Append($"{"NNEWSECONDSELECTED,NOLDTHIRDSELECTED,NNEWTHIRDSELECTED,NOLDFINALSELECTED,"}");
            sb.Append($"{"NNEWFINALSELECTED,COLDRECOVERYSTATUS,CNEWRECOVERYSTATUS,COLDREMARK1,CNEWREMARK1,"}");
            sb.Append($"{"COLDREMARK2,CNEWREMARK2,DMODDATE,CUSERNAME,CMACHINEIP,"}");
            sb.Append($"{"CCHEQUENO,NVOUCHERAMOUNT"}");
            sb.Append($"{" from VIEW_CHQRET_AUDIT_DETAILS "}");
            // The firm filter is always present, so rows from other firms are never returned
            // whatever SelecnStatus holds.
            sb.AppendFormat($"{" where CFIRMNO = {0} "}", CurrUserObj.FirmNumber);

            // Any SelecnStatus other than 1, 2 or 3 adds no further condition, so every audit row
            // of the firm is returned.
            if (param.SelecnStatus == 1)
            {

                // SelecnStatus 1 filters by modification date; the range includes both end days. Each
                // date is formatted as text with no time part, for example "05-Mar-2024".
                sb.AppendFormat($"{" AND DMODDATE >= '{0}' "}", Convert.ToDateTime(param.FromDate).ToString("dd-MMM-yyyy"));
                // The upper bound is the start of the day after the end date, so the whole end
                // day is included.
                sb.AppendFormat($"{" AND DMODDATE < '{0}' "}", Convert.ToDateTime(param.ToDate).AddDays(1).ToString("dd-MMM-yyyy"));
            }
            else if (param.SelecnStatus == 2)
            {
                // Interpolation turns a null client code into empty text before Replace runs.
                // Doubling each quote keeps the value inside the SQL literal, for example O'Hara
                // becomes O''Hara.
                sb.AppendFormat($"{" AND CCLIENTCODE = '{0}' "}", $"{param.ClCode}".Replace("'", "''"));
            }
            else if (param.SelecnStatus == 3)
            {
                // The cheque number is quoted the same way as the client code above.
                sb.AppendFormat($"{" AND CCHEQUENO = '{0}' "}", $"{param.ChqNo}".Replace("'", "''"));
            }
            var sqlStr = sb.ToString();
            var dtb = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(sqlStr);

            // An empty result is reported as an exception rather than as an empty archive, so
            // callers must handle it.
            if (dtb == null || dtb.Rows.Count == 0)
                throw (new Exception("Audit Details Not Found."));
            listChqRetAudit = GetChqRetAuditDetails(dtb);
            // The mapped list goes through Compressor.ExeByte and AddCollection, and the resulting
            // container list is given to Execute, whose zip-file object is the method's result.
            lvList = Compressor.AddCollection(Compressor.ExeByte(listChqRetAudit));
            return Compressor.Execute(lvList);
        }
        /// <summary>
        /// Maps the table one row to one model, keeping the row order the query returned.
        /// </summary>
        private List<modChqRetAuditDetails> GetChqRetAuditDetails(DataTable dtbl)
        {
            var list = new List<modChqRetAuditDetails>();
            // Most numeric columns are read with GetInt32, but NVOUCHERAMOUNT is read as a
            // nullable double so a missing amount can be kept.
            list = dtbl.Rows.Cast<DataRow>().Select(x => new modChqRetAuditDetails
            {
                CCLIENTCODE = x.GetString("CCLIENTCODE"),
                CVOUCHERNO = x.GetString("CVOUCHERNO"),
                DOLDCHEQUEDATE = x.GetDateTime("DOLDCHEQUEDATE"),
                DNEWCHEQUEDATE = x.GetDateTime("DNEWCHEQUEDATE"),
                CBOXNO = x.GetString("CBOXNO"),
                COLDREASON = x.GetString("COLDREASON"),
                CNEWREASON = x.GetString("CNEWREASON"),
                COLDFIRSTCHQRETCODE = x.GetString("COLDFIRSTCHQRETCODE"),
                CNEWFIRSTCHQRETCODE = x.GetString("CNEWFIRSTCHQRETCODE"),
                COLDSECONDCHQRETCODE = x.GetString("COLDSECONDCHQRETCODE"),
                CNEWSECONDCHQRETCODE = x.GetString("CNEWSECONDCHQRETCODE"),
                COLDTHIRDCHQRETCODE = x.GetString("COLDTHIRDCHQRETCODE"),
                CNEWTHIRDCHQRETCODE = x.GetString("CNEWTHIRDCHQRETCODE"),
                COLDFINALCHQRETCODE = x.GetString("COLDFINALCHQRETCODE"),
                CNEWFINALCHQRETCODE = x.GetString("CNEWFINALCHQRETCODE"),
                NOLDFIRSTSELECTED = x.GetInt32("NOLDFIRSTSELECTED"),
                NNEWFIRSTSELECTED = x.GetInt32("NNEWFIRSTSELECTED"),
                NOLDSECONDSELECTED = x.GetInt32("NOLDSECONDSELECTED"),
                NNEWSECONDSELECTED = x.GetInt32("NNEWSECONDSELECTED"),
                NOLDTHIRDSELECTED = x.GetInt32("NOLDTHIRDSELECTED"),
                NNEWTHIRDSELECTED = x.GetInt32("NNEWTHIRDSELECTED"),
                NOLDFINALSELECTED = x.GetInt32("NOLDFINALSELECTED"),
                NNEWFINALSELECTED = x.GetInt32("NNEWFINALSELECTED"),
                COLDRECOVERYSTATUS = x.GetString("COLDRECOVERYSTATUS"),
                CNEWRECOVERYSTATUS = x.GetString("CNEWRECOVERYSTATUS"),
                COLDREMARK1 = x.GetString("COLDREMARK1"),
                CNEWREMARK1 = x.GetString("CNEWREMARK1"),
                COLDREMARK2 = x.GetString("COLDREMARK2"),
                CNEWREMARK2 = x.GetString("CNEWREMARK2"),
                DMODDATE = x.GetDateTime("DMODDATE"),
                CUSERNAME = x.GetString("CUSERNAME"),
                CMACHINEIP = x.GetString("CMACHINEIP"),
                CCHEQUENO = x.GetString("CCHEQUENO"),
                NVOUCHERAMOUNT = x.GetNullableDouble("NVOUCHERAMOUNT"),
            }).ToList();
            return list;
        }
    }
}
