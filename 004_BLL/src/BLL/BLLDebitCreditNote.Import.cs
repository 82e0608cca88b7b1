/*
 * Normalises imported DataTables into the fixed shape of a model type. Each source row is
 * projected into a model object, reading a column only when the source table has it. Text fields
 * fall back to "", numeric fields to 0 and the expiry date to DateTime.MinValue when their column
 * is missing. The resulting list is turned back into a DataTable by XmlFileWriter.ListToDataTable.
 * The two methods are independent: they share only the bllBase converters and need no particular
 * call order.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Runtime.Remoting.Contexts;
using System.Runtime.Remoting.Messaging;
using System.Text;
using Model;

namespace BLL
{
    /// <summary>
    /// Business Logic Layer for DebitCreditNote Import Function.
    /// </summary>
    public partial class BLLDebitCreditNote : BllDisposable
    {
        /// <summary>
        /// Converting a DataTable to a list of ClientAGTSReportSC
        /// </summary>
        /// <param name="dtFiveRowHeader"></param>
        public DataTable ConvertClientAGTSReportSC(DataTable dtFiveRowHeader)
        {
            // Every field is guarded by Columns.Contains, so a source table with any subset of the
            // expected columns still converts, and columns the model does not list are dropped.
            // For example, a table holding only CCLIENTCODE and NPURCHQTY yields rows with
            // CCLIENTNAME "", NSALESQTY 0 and DEXPIRYDATE DateTime.MinValue. The client code goes
            // through StringWithoutTrim(…, true) while the other text fields use String, so
            // swapping the helper changes how that code value is converted. CFINITYFISDOMFLAG has
            // no Contains guard; BLLConverter.GetString decides what a missing column produces.
            // ToList runs the projection at once, so any conversion error surfaces inside this
            // method. An empty input gives an empty list.
            var ClientAGTSReportSC = dtFiveRowHeader.AsEnumerable().Select(dr => new ClientAGTSReportSC()
                {
                    CCLIENTCODE = dtFiveRowHeader.Columns.Contains("CCLIENTCODE") ? bllBase.StringWithoutTrim(dr["CCLIENTCODE"], true) : "",
                    CCLIENTNAME = dtFiveRowHeader.Columns.Contains("CCLIENTNAME") ? bllBase.String(dr["CCLIENTNAME"]) : "",
                    CSCRIPCODE = dtFiveRowHeader.Columns.Contains("CSCRIPCODE") ? bllBase.String(dr["CSCRIPCODE"]) : "",
                    CSCRIPNAME = dtFiveRowHeader.Columns.Contains("CSCRIPNAME") ? bllBase.String(dr["CSCRIPNAME"]) : "",
                    CEXCHCODE = dtFiveRowHeader.Columns.Contains("CEXCHCODE") ? bllBase.String(dr["CEXCHCODE"]) : "",
                    BRCODE = dtFiveRowHeader.Columns.Contains("BRCODE") ? bllBase.String(dr["BRCODE"]) : "",
                    CTERMCODE = dtFiveRowHeader.Columns.Contains("CTERMCODE") ? bllBase.String(dr["CTERMCODE"]) : "",
                    CPANNUMBER = dtFiveRowHeader.Columns.Contains("CPANNUMBER") ? bllBase.String(dr["CPANNUMBER"]) : "",
                    CPREFIX = dtFiveRowHeader.Columns.Contains("CPREFIX") ? bllBase.String(dr["CPREFIX"]) : "",
                    CADDRESS1 = dtFiveRowHeader.Columns.Contains("CADDRESS1") ? bllBase.String(dr["CADDRESS1"]) : "",
                    CADDRESS2 = dtFiveRowHeader.Columns.Contains("CADDRESS2") ? bllBase.String(dr["CADDRESS2"]) : "",
                    CADDRESS3 = dtFiveRowHeader.Columns.Contains("CADDRESS3") ? bllBase.String(dr["CADDRESS3"]) : "",
                    CCITY = dtFiveRowHeader.Columns.Contains("CCITY") ? bllBase.String(dr["CCITY"]) : "",
                    NPINCODE = dtFiveRowHeader.Columns.Contains("NPINCODE") ? bllBase.Double(dr["NPINCODE"]) : 0,
                    CCOUNTRY = dtFiveRowHeader.Columns.Contains("CCOUNTRY") ? bllBase.String(dr["CCOUNTRY"]) : "",
                    CSTATE = dtFiveRowHeader.Columns.Contains("CSTATE") ? bllBase.String(dr["CSTATE"]) : "",
                    CPANGIR = dtFiveRowHeader.Columns.Contains("CPANGIR") ? bllBase.String(dr["CPANGIR"]) : "",
                    CCORRADDRESS1 = dtFiveRowHeader.Columns.Contains("CCORRADDRESS1") ? bllBase.String(dr["CCORRADDRESS1"]) : "",
                    CCORRADDRESS2 = dtFiveRowHeader.Columns.Contains("CCORRADDRESS2") ? bllBase.String(dr["CCORRADDRESS2"]) : "",
                    CCORRADDRESS3 = dtFiveRowHeader.Columns.Contains("CCORRADDRESS3") ? bllBase.String(dr["CCORRADDRESS3"]) : "",
                    CCORRCITY = dtFiveRowHeader.Columns.Contains("CCORRCITY") ? bllBase.String(dr["CCORRCITY"]) : "",
                    NCORRPINCODE = dtFiveRowHeader.Columns.Contains("NCORRPINCODE") ? bllBase.Double(dr["NCORRPINCODE"]) : 0,
                    CCORRCOUNTRY = dtFiveRowHeader.Columns.Contains("CCORRCOUNTRY") ? bllBase.String(dr["CCORRCOUNTRY"]) : "",
                    CCORRSTATE = dtFiveRowHeader.Columns.Contains("CCORRSTATE") ? bllBase.String(dr["CCORRSTATE"]) : "",
                    NPURCHQTY = dtFiveRowHeader.Columns.Contains("NPURCHQTY") ? bllBase.Double(dr["NPURCHQTY"]) : 0,
                    NPURCHVALUE = dtFiveRowHeader.Columns.Contains("NPURCHVALUE") ? bllBase.Double(dr["NPURCHVALUE"]) : 0,
                    NSALESQTY = dtFiveRowHeader.Columns.Contains("NSALESQTY") ? bllBase.Double(dr["NSALESQTY"]) : 0,
                    NSALESVALUE = dtFiveRowHeader.Columns.Contains("NSALESVALUE") ? bllBase.Double(dr["NSALESVALUE"]) : 0,
                    NMULTIPLIER = dtFiveRowHeader.Columns.Contains("NMULTIPLIER") ? bllBase.Double(dr["NMULTIPLIER"]) : 0,
                    NSTRIKEPRICE = dtFiveRowHeader.Columns.Contains("NSTRIKEPRICE") ? bllBase.Double(dr["NSTRIKEPRICE"]) : 0,
                    CEXCHCODE1 = dtFiveRowHeader.Columns.Contains("CEXCHCODE1") ? bllBase.String(dr["CEXCHCODE1"]) : "",
                    DEXPIRYDATE = dtFiveRowHeader.Columns.Contains("DEXPIRYDATE") ? bllBase.DateTime(dr["DEXPIRYDATE"]) : DateTime.MinValue,
                    COPTIONTYPE = dtFiveRowHeader.Columns.Contains("COPTIONTYPE") ? bllBase.String(dr["COPTIONTYPE"]) : "",
                    COPERATION = dtFiveRowHeader.Columns.Contains("COPERATION") ? bllBase.String(dr["COPERATION"]) : "",
                    CINSTRUTYP = dtFiveRowHeader.Columns.Contains("CINSTRUTYP") ? bllBase.String(dr["CINSTRUTYP"]) : "",
                    NBASEUNIT = dtFiveRowHeader.Columns.Contains("NBASEUNIT") ? bllBase.Double(dr["NBASEUNIT"]) : 0,
                    CUNITOFMEASUREMENT = dtFiveRowHeader.Columns.Contains("CUNITOFMEASUREMENT") ? bllBase.String(dr["CUNITOFMEASUREMENT"]) : "",
                    CUNITOFTRADING = dtFiveRowHeader.Columns.Contains("CUNITOFTRADING") ? bllBase.String(dr["CUNITOFTRADING"]) : "",
                    NTRADEABLELOT = dtFiveRowHeader.Columns.Contains("NTRADEABLELOT") ? bllBase.Double(dr["NTRADEABLELOT"]) : 0,
                    NPRICENUMERATOR = dtFiveRowHeader.Columns.Contains("NPRICENUMERATOR") ? bllBase.Double(dr["NPRICENUMERATOR"]) : 0,
                    NPRICEDENOMINATOR = dtFiveRowHeader.Columns.Contains("NPRICEDENOMINATOR") ? bllBase.Double(dr["NPRICEDENOMINATOR"]) : 0,
                    NGENERALNUMERATOR = dtFiveRowHeader.Columns.Contains("NGENERALNUMERATOR") ? bllBase.Double(dr["NGENERALNUMERATOR"]) : 0,
                    NGENERALDENOMINATOR = dtFiveRowHeader.Columns.Contains("NGENERALDENOMINATOR") ? bllBase.Double(dr["NGENERALDENOMINATOR"]) : 0,
                    CEMAILID = dtFiveRowHeader.Columns.Contains("CEMAILID") ? bllBase.String(dr["CEMAILID"]) : "",
                    CEMAILCC = dtFiveRowHeader.Columns.Contains("CEMAILCC") ? bllBase.String(dr["CEMAILCC"]) : "",
                    CEMAILBC = dtFiveRowHeader.Columns.Contains("CEMAILBC") ? bllBase.String(dr["CEMAILBC"]) : "",
                    CFINITYFISDOMFLAG = BLLConverter.GetString(dr, "CFINITYFISDOMFLAG")
                }).ToList();

            // The returned table's columns come from the ClientAGTSReportSC properties, not from
            // the input table. Callers therefore see every model column even when the input lacked
            // it, filled with the defaults above. Its row count equals the input's.
            DataTable dtYourDataTable = XmlFileWriter.ListToDataTable(ClientAGTSReportSC);

            // A new table is returned, and dtFiveRowHeader itself is not modified by this method.
            return dtYourDataTable;
        }

        /// <summary>
        /// Converting a DataTable to a list of getNBFCLedgerDtl
        /// </summary>
        /// <param name="dtFiveRowHeader"></param>
        public DataTable ConvertBanksLedger(DataTable dtFiveRowHeader)
        {
            // The same guarded projection is applied to the eleven getNBFCLedgerDtl fields, all
            // read through bllBase. Unlike the client report, the client code here uses
            // bllBase.String. A row without an NFIRM3BAL column gets 0 for that balance, and an
            // input with none of the listed columns still yields one object per row with every
            // field defaulted. ToList forces the conversion here, and an empty table yields an
            // empty list.
            var getNBFCLedgerDtl = dtFiveRowHeader.AsEnumerable().Select(dr => new getNBFCLedgerDtl()
                {
                    CCLIENTCODE = dtFiveRowHeader.Columns.Contains("CCLIENTCODE") ? bllBase.String(dr["CCLIENTCODE"]) : "",
                    CCLIENTNAME = dtFiveRowHeader.Columns.Contains("CCLIENTNAME") ? bllBase.String(dr["CCLIENTNAME"]) : "",
                    ADDRESS1 = dtFiveRowHeader.Columns.Contains("ADDRESS1") ? bllBase.String(dr["ADDRESS1"]) : "",
                    ADDRESS2 = dtFiveRowHeader.Columns.Contains("ADDRESS2") ? bllBase.String(dr["ADDRESS2"]) : "",
                    ADDRESS3 = dtFiveRowHeader.Columns.Contains("ADDRESS3") ? bllBase.String(dr["ADDRESS3"]) : "",
                    CITY = dtFiveRowHeader.Columns.Contains("CITY") ? bllBase.String(dr["CITY"]) : "",
                    CSTATE = dtFiveRowHeader.Columns.Contains("CSTATE") ? bllBase.String(dr["CSTATE"]) : "",
                    COUNTRY = dtFiveRowHeader.Columns.Contains("COUNTRY") ? bllBase.String(dr["COUNTRY"]) : "",
                    NFIRM1BAL = dtFiveRowHeader.Columns.Contains("NFIRM1BAL") ? bllBase.Double(dr["NFIRM1BAL"]) : 0,
                    NFIRM2BAL = dtFiveRowHeader.Columns.Contains("NFIRM2BAL") ? bllBase.Double(dr["NFIRM2BAL"]) : 0,
                    NFIRM3BAL = dtFiveRowHeader.Columns.Contains("NFIRM3BAL") ? bllBase.Double(dr["NFIRM3BAL"]) : 0
                }).ToList();

            // As in ConvertClientAGTSReportSC, the output columns follow the getNBFCLedgerDtl
            // properties, so input columns outside those eleven do not reach the caller. The row
            // count matches the input.
            DataTable dtYourDataTable = XmlFileWriter.ListToDataTable(getNBFCLedgerDtl);

            // The caller receives the rebuilt table, while the source table passed in is left as
            // it was.
            return dtYourDataTable;
        }
    }
}
