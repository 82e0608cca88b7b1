/*
 * Builds the compressed payloads for a beneficiary-details screen: a scrip or client picklist, the
 * detail grid, and a zipped CSV report. Each public method creates a fresh DAL object from the
 * current user and queries it for a DataTable. It then maps the rows to model lists or prints them
 * through a report writer, and hands the result to Compressor or ServerZip. The user object set in
 * the constructor is the only instance state the methods share, and every DAL call reads it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.VisualBasic;
using System.Globalization;
using Model;
using DAL;
using System.Diagnostics.Eventing.Reader;

namespace BLL
{
    public class bllBeneficiarydetails : BllDisposable
    {

        #region User Info
        /// <summary>
        /// Passed to every DAL constructor, and the source of the financial year and company name
        /// printed in the report header.
        /// </summary>
        public Model.modUser currUserobj { get; set; }
        public static DataSet DataPreview;
        #endregion

        #region Construction and Destruction
        public bllBeneficiarydetails(Model.modUser vCurrUserObj)
        {
            currUserobj = vCurrUserObj;
        }
        #endregion

        #region Fill Grid
        /// <summary>
        /// The option string picks the row shape: only an exact, case-sensitive "TRANSCRIPCODE"
        /// maps rows to scrip code and name pairs, and any other value goes through the shared
        /// client-list mapper. Both branches serialize the list with ExeByte and wrap it with
        /// AddCollection, so Execute always packs a single-item collection.
        /// </summary>
        public Model.clsZipFile GetScriplist(string tcOption, string tcBranchfilter, DateTime tdPoadate)
        {
            DataTable dtdtOut = new DAL.dalBeneficiarydetails(currUserobj).getcompanylisttable(tcOption, tcBranchfilter, tdPoadate);
            var data_get_clientlisttable = new List<ListContainer>();
            if (tcOption.Equals("TRANSCRIPCODE"))
            {
                List<BenTranscriplist> data = dtdtOut.AsEnumerable().Select(r => new BenTranscriplist
                {
                    CSCRIPCODE = bllBase.StringWithoutTrim(r["cscripcode"], true),
                    CSCRIPNAME = bllBase.String(r["cscripname"], true)
                }).ToList();
                data_get_clientlisttable = Compressor.AddCollection(Compressor.ExeByte(data, ""));

            }
            else
            {
                var data = bllCommon.FillgetClientListTableSC(dtdtOut);
                data_get_clientlisttable = Compressor.AddCollection(Compressor.ExeByte(data, ""));
            }
            return Compressor.Execute(data_get_clientlisttable, true, false, "");
        }

        #endregion
        #region Load Beneficary detail
        /// <summary>
        /// Every filter is forwarded unchanged to the DAL query in positional order, so parameters
        /// added here must keep the same order as the DAL signature.
        /// </summary>
        public Model.clsZipFile GetBeneficiarydet(int tnEntireexchange, string tcExchange, DateTime tdStartdate, DateTime tdEnddate,
            string tcBeneficiaryfilter, int tnInclDirectpayout, string tcUploadTrantype, string tcScripfilter, string tcClientfilter, int tnEntirebranch, string tcBranchfilter,
            int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter,
            string tcOptionType, DateTime tdMarketdate, int tnIncludenotionalentries)
        {
            DataTable dtOut = new DataTable();
            dtOut = new DAL.dalBeneficiarydetails(currUserobj).GetBeneficiarydet
                (tnEntireexchange, tcExchange, tdStartdate, tdEnddate, tcBeneficiaryfilter,
                tnInclDirectpayout, tcUploadTrantype, tcScripfilter, tcClientfilter, tnEntirebranch, tcBranchfilter,
                tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter, tcOptionType, tdMarketdate, tnIncludenotionalentries);

            // Each column except Dtransactiondate is checked with Columns.Contains, so one mapping
            // serves result sets that omit columns and missing ones default to "" or 0.
            // Dtransactiondate is read directly, so it must be present or the DataRow indexer
            // throws ArgumentException. Its value is formatted as d/M/yyyy and parsed back, which
            // drops the time of day: a 14:30 timestamp becomes midnight of the same date.
            List<Model.BeneficiaryDetailsSC> data = dtOut.AsEnumerable().Select(r => new Model.BeneficiaryDetailsSC
            {
                CCLIENTCODE = dtOut.Columns.Contains("Cclientcode") ? bllBase.String(r["Cclientcode"], true) :"",
                CCLIENTNAME = dtOut.Columns.Contains("Cclientname") ? bllBase.String(r["Cclientname"], true) : "",
                CEXCHCODE = dtOut.Columns.Contains("Cexchcode") ? bllBase.String(r["Cexchcode"], true) : "",
                CBOOKTYPE = dtOut.Columns.Contains("Cbooktype") ? bllBase.String(r["Cbooktype"], true) : "",
                CBENDPCODE = dtOut.Columns.Contains("Cbendpcode") ? bllBase.String(r["Cbendpcode"], true) : "",
                CBENDPID = dtOut.Columns.Contains("Cbendpid") ? bllBase.String(r["Cbendpid"], true) : "",
                CSCRIPCODE = dtOut.Columns.Contains("Cscripcode") ? bllBase.String(r["Cscripcode"], true) : "",
                CSCRIPNAME = dtOut.Columns.Contains("Cscripname") ? bllBase.String(r["Cscripname"], true) : "",
                CISINCODE = dtOut.Columns.Contains("Cisincode") ? bllBase.String(r["Cisincode"], true) : "",
                NVALLAN = dtOut.Columns.Contains("Nvallan") ? bllBase.Int32(r["Nvallan"]) : 0,
                CBRANCHCODE = dtOut.Columns.Contains("Cbranchcode") ? bllBase.String(r["Cbranchcode"], true) : "",
                CDEALER = dtOut.Columns.Contains("Cdealer") ? bllBase.String(r["Cdealer"], true) : "",
                CFAMILY = dtOut.Columns.Contains("Cfamily") ? bllBase.String(r["Cfamily"], true) : "",
                CINTRODUCER = dtOut.Columns.Contains("Cintroducer") ? bllBase.String(r["Cintroducer"], true) : "",
                CRELATIONSHIP = dtOut.Columns.Contains("Crelationship") ? bllBase.String(r["Crelationship"], true) : "",
                CSUBFAMILY = dtOut.Columns.Contains("Csubfamily") ? bllBase.String(r["Csubfamily"], true) : "",
                CTEAMLEADER = dtOut.Columns.Contains("Cteamleader") ? bllBase.String(r["Cteamleader"], true) : "",
                NDEPOSIT = dtOut.Columns.Contains("Ndeposit") ? bllBase.Double(r["Ndeposit"]) : 0,
                NWITHDRAW = dtOut.Columns.Contains("Nwithdraw") ? bllBase.Double(r["Nwithdraw"]) : 0,
                NBALANCE = dtOut.Columns.Contains("Nbalance") ? bllBase.Double(r["Nbalance"]) : 0,
                NTRANSACTION = dtOut.Columns.Contains("Ntransaction") ? bllBase.Int64(r["Ntransaction"]) : 0,
                CDESCRIPTION = dtOut.Columns.Contains("Cdescription") ? bllBase.String(r["Cdescription"], true) : "",
                DTRANSACTIONDATE = DateTime.ParseExact(bllBase.DateTime(r["Dtransactiondate"]).ToString("d/M/yyyy"), "d/M/yyyy", new CultureInfo("es-US")),
                CPERSONALDPID = dtOut.Columns.Contains("Cpersonaldpid") ? bllBase.String(r["Cpersonaldpid"], true) : "",
                CPERSONALDPCODE = dtOut.Columns.Contains("Cpersonaldpcode") ? bllBase.String(r["Cpersonaldpcode"], true) : "",
                NDRQUANTITY = dtOut.Columns.Contains("Ndrquantity") ? bllBase.Double(r["Ndrquantity"]) : 0,
                NCRQUANTITY = dtOut.Columns.Contains("Ncrquantity") ? bllBase.Double(r["Ncrquantity"]) : 0,
                NBALANCEQTY = dtOut.Columns.Contains("Nbalanceqty") ? bllBase.Double(r["Nbalanceqty"]) : 0,
                nBalancevalue = dtOut.Columns.Contains("nbalancevalue") ? bllBase.Double(r["nbalancevalue"]) : 0
            }).ToList();

            // The full list is split with 50000 as the chunk size, and the chunks are serialized
            // separately instead of as one list.
            List<List<Model.BeneficiaryDetailsSC>> ListData = Compressor.SplitIntoChunks(data, 50000);

            // ListData is passed by ref, so the callee can replace or alter the caller's chunk
            // list.
            List<Model.clsZipFile> data_clsZipFile = Compressor.SerializeLargeData(ref ListData, "", true);

            return Compressor.Execute(data_clsZipFile, true, false, "");
        }
        #endregion

        /// <summary>
        /// Runs the same DAL query as GetBeneficiarydet. tcFileName, tnCopies, p_OutputType and
        /// tcBendpcodefilter reach only the report writer, not the query.
        /// </summary>
        public Model.clsZipFile getBenDetailsDosfile(int tnEntireexchange, string tcExchange, DateTime tdStartdate, DateTime tdEnddate,
            string tcBeneficiaryfilter, string tcFileName, int tnCopies, string p_OutputType, string tcBendpcodefilter, int tnInclDirectpayout,
            string tcUploadTrantype, string tcScripfilter, string tcClientfilter, int tnEntirebranch, string tcBranchfilter,
            int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter,
            string tcOptionType, DateTime tdMarketdate, int tnIncludenotionalentries)
        {
            DataTable dtOut = null;
            dtOut = new DAL.dalBeneficiarydetails(currUserobj).GetBeneficiarydet
                (tnEntireexchange, tcExchange, tdStartdate, tdEnddate, tcBeneficiaryfilter,
                tnInclDirectpayout, tcUploadTrantype, tcScripfilter, tcClientfilter, tnEntirebranch, tcBranchfilter,
                tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter, tcOptionType, tdMarketdate, tnIncludenotionalentries);

            // The Ledger fields must be set before PrintBody, which receives only the table and
            // the option type.
            BLL.DosReports.dosBeneficiaryDetails.Ledger _Ledger = new BLL.DosReports.dosBeneficiaryDetails.Ledger();
            _Ledger.tcReportselect = p_OutputType;
            // The report path is the given name plus ".csv", so "ben01" is written as "ben01.csv".
            // That same path is later handed to the zipper.
            _Ledger.tcOutputfile = tcFileName + ".csv";
            _Ledger.tnTotcopies = tnCopies;
            _Ledger.tnEntireexchange = tnEntireexchange;
            // The branch code is left empty even when tcBranchfilter is set. That filter was
            // already passed to the query above.
            _Ledger.tcBranchcode = string.Empty;
            _Ledger.tcBendpcode = tcBendpcodefilter;
            _Ledger.tcExchangecode = tcExchange;
            _Ledger.gcFinancialyear = this.currUserobj.FinancialYear;
            _Ledger.gcFirmname = this.currUserobj.CompanyName;
            _Ledger.tdStartdate = tdStartdate;
            _Ledger.tdEnddate = tdEnddate;
            // The upload transaction type is passed to the report as its special message.
            _Ledger.tcSpecialmessage = tcUploadTrantype;
            // PrintBody must finish writing the CSV before the next line zips the file at that
            // path.
            _Ledger.PrintBody(dtOut, tcOptionType);

            // Return as zip file
            return ServerZip.fnZipData(_Ledger.tcOutputfile);
            
        }

    }

}
