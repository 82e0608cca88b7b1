/*
 * Builds bank reconciliation summary outputs for this partial class and converts DataTable rows
 * into model lists. getDosBankrecoSummary gets the summary table from dalBankRecoSummary. It then
 * either writes the table as XML under a random GUID name, or passes a copy sorted by SerialNo to
 * DosBankRecoSum.Ledger to print an RTF file. In both cases it zips the produced file with
 * ServerZip. XlsxFileGenr turns the first row of a summary table into a numbered list of
 * particulars followed by three label-only total lines. The private Get methods each map a
 * DataTable into a typed list by column name, and GetClassData does the same for CollRegister by
 * reflection while recording which properties received a value.
 */
using System;
using System.Data;
using Model;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Xml.Serialization;
using System.IO.Compression;
using DAL;
using System.Security.Cryptography;
using static BLL.bllBankRecoSummary;


namespace BLL
{
    public partial class bllBankRecoSummary:BllDisposable
    {
        /// <summary>
        /// Turns the first row of a summary table into a vertical list of up to 12 labelled amounts
        /// plus three label-only trailing lines, and returns that list converted back to a
        /// DataTable through XmlFileWriter.ListToDataTable.
        /// </summary>
        public DataTable XlsxFileGenr(DataTable ds)
        {
            List<DtFiledname> obj_dsfilednames = new List<DtFiledname>();

            DataTable source = ds;
            // Only the first row is read, so the table must hold at least one row. Any further
            // rows are ignored.
            DataRow ObjdrSource = source.Rows[0];
            // i does two jobs: it picks the label for the current column position and it becomes
            // that line's SrNo. It advances only when a line is added.
            int i = 1;
            string Particuler;
            foreach (DataColumn ObjCol in ObjdrSource.Table.Columns)
            {
                string FieldName = "";
                string Remarks = "";
                // Columns are labelled by position, not by name. The first column gets case 1, the
                // second gets case 2, and so on, so the caller's column order decides which amount
                // sits under which label.
                switch (i)
                {
                    case 1:
                        FieldName = "Opening Balance "; Remarks = "";
                        break;
                    case 2:
                        FieldName = "Cash (-) / Receipt (+) Pymt.to Cli Today (Bra.)"; Remarks = "";
                        break;
                    case 3:
                        FieldName = "Cash (+) / Payment (-) Recd.from Cli Today(Bra.)"; Remarks = "";
                        break;
                    case 4:
                        FieldName = "Client Ledger Cheque issue (-)"; Remarks = "";
                        break;
                    case 5:
                        FieldName = "Client Funds/Securities Receivable(+)"; Remarks = "";
                        break;
                    case 6:
                        FieldName = "Client Fund Payment Payable (-)"; Remarks = "";
                        break;
                    case 7:
                        FieldName = "OPGN + GN (+)"; Remarks = "";
                        break;
                    case 8:
                        FieldName = "OPPN + PN ( - )"; Remarks = "";
                        break;
                    case 9:
                        FieldName = "Fr. Pledge for SLBM issue"; Remarks = "";
                        break;
                    case 10:
                        FieldName = "Fr. PN transaction"; Remarks = "";
                        break;
                    case 11:
                        FieldName = "Cash (+) / Pymt. (-) paid to Exchange (Firms Daily Collection)"; Remarks = "";
                        break;
                    case 12:
                        FieldName = "Cash (-) / Receipt (+) by Exchange (Firms Daily Payment)"; Remarks = ""; 
                        break;
                }
                // Cases 1 to 12 all set a name, so the first 12 columns become SrNo "1" to "12".
                // At the 13th column i is 13, no case matches, and the name stays empty. Nothing
                // is added and i stays 13, so every later column is skipped as well. A table with
                // 15 columns still yields 12 numbered lines.
                if (!string.IsNullOrEmpty(FieldName))
                {
                    // Amt holds the cell text as given by Convert.ToString, so a DBNull cell
                    // becomes an empty string rather than zero.
                    obj_dsfilednames.Add(new DtFiledname
                    {
                        SrNo = Convert.ToString(i++),
                        Particuler = FieldName,
                        Amt = Convert.ToString(ObjdrSource[ObjCol.ColumnName]),
                        Remarks = Remarks
                    });
                }
            }
            Particuler = string.Empty;
            // Adds exactly three trailer lines in a fixed order: net amount, client segregation,
            // balance.
            for (int c1 = 0; c1 <= 2; c1++)
            {
                if (c1 == 0)
                    Particuler = "Net amount credit / debit (S.No.1+2+3-4+5-6+7-8+9+10+11+12)";
                if (c1 == 1)
                    Particuler = "Client Segrigation";
                if (c1 == 2)
                    Particuler = "Balance";
                obj_dsfilednames.Add(new DtFiledname
                {
                    Particuler = Particuler,
                   
                });
            }
            // The column layout of the returned table comes from the DtFiledname properties as
            // ListToDataTable maps them, not from the input table.
            DataTable dt = XmlFileWriter.ListToDataTable(obj_dsfilednames);
            return dt;
        }
        /// <summary>
        /// Fetches the bank reconciliation summary for one firm or for all firms up to
        /// tdRecouptodate, then builds a zipped output file. tnFileType 2 produces XML, and any
        /// other value produces an RTF ledger report. p_OutputType returns the XML file name for
        /// type 2 and an empty string otherwise. The method returns null only when the data layer
        /// gives back no table.
        /// </summary>
        public clsZipFile getDosBankrecoSummary(DateTime tdRecouptodate, int tnRecomade, int tnFileType, int tncopies,string tcFirmname,string tcfilename, out string p_OutputType,int tnDaytodaypledge, string tcCommodityfirmnumber, string PreFinancialYear,int tnMg13varfile)
        {

            // The user, IP, node, process, segment, auto-entry, client and location values below
            // keep their zero, empty or current-time defaults and are passed to the data layer
            // unchanged.
            DataTable ds = null;
            int tnUser = 0;
            string tcIP = string.Empty;
            int tcNodeid = 0;
            DateTime tcsysdate = DateTime.Now;
            DateTime tctrntime = DateTime.Now;
            int tnproccode = 0;
            int tnsegcode = 0;
            int tnautoentry = 0;
            int tncltcode = 0;
            int tnlocationcode = 0;
            string firmname = string.Empty;
            string mbrcode = string.Empty;
            // tcFirmname is expected as "<firm>##<member code>". For example, "ABC##ALL" gives
            // firmname "ABC" and mbrcode "ALL".
            string[] strfirmname = tcFirmname.Split(new string[] { "##" }, StringSplitOptions.None);
            // With fewer than two parts, both firmname and mbrcode stay empty. The empty member
            // code then takes the single-member branch below.
            if (strfirmname != null && strfirmname.Length >= 2)
            {
                firmname = strfirmname[0];
                mbrcode = strfirmname[1];
            }
            DAL.dalBankRecoSummary dalofDal = new DAL.dalBankRecoSummary(CurrUserObj);
            // Only the exact, case-sensitive text "ALL" selects the all-members query.
            if (mbrcode == "ALL")
            {
                // The all-members call passes "ALL" as the member code together with the firm
                // name.
                ds = dalofDal.BankrecoSummary(tdRecouptodate, tnRecomade, "ALL", 0, 0, 0, 0, DateTime.Now, 0, firmname, string.Empty, tnUser, tcIP, tcNodeid, tcsysdate, tctrntime, tnproccode, tnsegcode, tnautoentry, tncltcode, "", "", "", "", tnDaytodaypledge, tcCommodityfirmnumber,PreFinancialYear, tnMg13varfile, tnlocationcode,0,0,0, 0);
            }
            else
            { 
                // The single-member call passes the parsed member code and an empty firm name, so
                // here the member code alone picks the data.
                ds = dalofDal.BankrecoSummary(tdRecouptodate, tnRecomade, mbrcode, 0, 0, 0, 0, DateTime.Now, 0, string.Empty, string.Empty, tnUser, tcIP, tcNodeid, tcsysdate, tctrntime, tnproccode, tnsegcode, tnautoentry, tncltcode, "", "", "", "", tnDaytodaypledge, tcCommodityfirmnumber, PreFinancialYear, tnMg13varfile, tnlocationcode,0,0,0, 0);
            }
            // The data-layer object is released as soon as the table is in hand. Nothing after
            // this point uses it.
            dalofDal.Dispose();
            dalofDal = null;
         

            // File type 2 exports the raw table as XML. Every other type goes through the RTF
            // ledger printer.
            if (tnFileType == 2)
            {

                // An empty result is reported as an exception instead of producing an empty XML
                // file.
                if (ds != null && ds.Rows.Count == 0)
                {
                    throw new Exception("No Record Found");
                }
                string filenamepath = "";

                // A fresh GUID string serves as the file name, so repeated exports do not
                // overwrite each other.
                filenamepath = Guid.NewGuid().ToString();
                // DefaultView.ToTable() writes a copy of the rows as the current view presents
                // them.
                XmlFileWriter.DataTableToXml(ds.DefaultView.ToTable(), filenamepath, true);
                // The generated name is handed back through p_OutputType, since the zipped result
                // alone does not carry it.
                p_OutputType = filenamepath;
                return ServerZip.fnZipData(filenamepath);
            }
            else
            {

                if (ds != null)
                {
                    DosBankRecoSum.Ledger objledger = new DosBankRecoSum.Ledger(CurrUserObj);
                    // Types 0, 1 and 3 select three different report layouts by name. Any other
                    // value leaves tcReportselect empty.
                    objledger.tcReportselect = tnFileType == 0 ? "coll_exp_mg13varfils" : tnFileType == 1 ? "ledgerbk_Client" : tnFileType == 3 ? "ledgerbk_Overall" : "";
                    objledger.gcFinancialyear = PreFinancialYear;
                    // An empty file name falls back to "sample.rtf". Otherwise ".rtf" is appended,
                    // so "rep1" becomes "rep1.rtf".
                    objledger.tcOutputfile = tcfilename == string.Empty ? "sample.rtf" : tcfilename + ".rtf";
                    objledger.tnTotcopies = tncopies;
                    objledger.tdMarketdate = tdRecouptodate;
                    // gcFirmname receives the full "<firm>##<member code>" text, not the split
                    // firm name.
                    objledger.gcFirmname = tcFirmname;
                    // Sorting needs a SerialNo column in the result. The sort must be set before
                    // ToTable so the printer receives rows in serial order.
                    ds.DefaultView.Sort = "SerialNo";

                    DataTable ds1 = ds.DefaultView.ToTable();
                    // PrintBody writes the report to tcOutputfile. That same path is then zipped
                    // on the next line.
                    objledger.PrintBody(ds1);
                    p_OutputType = "";
                    return ServerZip.fnZipData(objledger.tcOutputfile);
                }
                else
                {
                    // This is the only path that returns null. The caller has to handle it
                    // separately from a zipped result.
                    p_OutputType = string.Empty;
                    return null;
                }
            }


        }
        /// <summary>
        /// Maps every row into a BankrecoSummarySC by fixed column names. Each named column must be
        /// present in the table.
        /// </summary>
        private List<BankrecoSummarySC> GetBankrecoSummarySC(DataTable Dt)
        {
            var BankrecoSummarySClist = (from DataRow row in Dt.Rows
                                         select new BankrecoSummarySC()
                                         {
                                             // The StateName column feeds the statename property.
                                             // String columns accept DBNull as null.
                                             GstinNumber = row.Field<String>("GstinNumber"),
                                             statename = row.Field<String>("StateName"),
                                             Entity_Name_Firstapplicant = row.Field<String>("Entity_Name_Firstapplicant"),
                                           
                                             Cross_TotalAmount = row.Field<Int32>("Cross_TotalAmount"),
                                             Credit_Debit_Amount = row.Field<Int32>("Credit_Debit_Amount"),
                                            Opening_balance = row.Field<Int32>("Opening_balance"),
                                            Branch_cash_Today = row.Field<Int32>("Branch_cash_Today"),
                                            Branch_cash_To = row.Field<Int32>("Branch_cash_To"),
                                            ClientLedger_Cheque = row.Field<Int32>("ClientLedger_Cheque"),
                                            ClientFunds = row.Field<Int32>("ClientFunds"),
                                           ClientPayement = row.Field<Int32>("ClientPayement"),
                                          OPGN_GN = row.Field<Int32>("OPGN_GN"),
                                           OPPN_PN = row.Field<Int32>("OPPN_PN"),
                                          Pledge_SLBM_issue = row.Field<Int32>("Pledge_SLBM_issue"),
                                           FrPN_Transaction = row.Field<Int32>("FrPN_Transaction"),
                                           Exchange = row.Field<Int32>("Exchange"),
                                          FirmsDaily = row.Field<Int32>("FirmsDaily"),
                                           Excludenormal_fr_Fullbal = row.Field<Int32>("Excludenormal_fr_Fullbal"),
                                           Excluderefusal_CM = row.Field<Int32>("Excluderefusal_CM"),
                                           Excluderefusal_CPCB = row.Field<Int32>("Excluderefusal_CPCB"),
                                           Excluderefusal_SLB = row.Field<Int32>("Excluderefusal_SLB"),
                                           Excluderefusal_DEL = row.Field<Int32>("Excluderefusal_DEL"),
                                           Drpaidoutof_overall_balance = row.Field<Int32>("Drpaidoutof_overall_balance"),
                                           BR_Ledger_Total = row.Field<Int32>("BR_Ledger_Total"),
                                           Overall_BR_Ledger = row.Field<Int32>("Overall_BR_Ledger"),
                                           Cash_in_Transit = row.Field<Int32>("Cash_in_Transit"),
                                           ADVA_DEBITS_overall = row.Field<Int32>("ADVA_DEBITS_overall"),
                                           CRED_Nettobal_overall = row.Field<Int32>("CRED_Nettobal_overall"),
                                           FixBalabcename = row.Field<String>("FixBalabcename"),
                                           TurnoverPlot_segment = row.Field<Int32>("TurnoverPlot_segment"),
                                           TurnoverPlot_collection = row.Field<Int32>("TurnoverPlot_collection"),
                                           badtnoverPlot_ledger = row.Field<Int32>("badtnoverPlot_ledger"),
                                           ERROR_BAL = row.Field<Int32>("ERROR_BAL"),
                                           GNIntradayBalR1 = row.Field<Int32>("GNIntradayBalR1"),
                                           GNIntradayBalR2 = row.Field<Int32>("GNIntradayBalR2"),
                                           LiveMgViolation = row.Field<Int32>("LiveMgViolation"),
                                           Mgreversed = row.Field<Int32>("Mgreversed"),
                                           ExtraBaldrTotal = row.Field<Int32>("ExtraBaldrTotal"),
                                           ExtraBalcrTotal = row.Field<Int32>("ExtraBalcrTotal"),
                                           DrMinus = row.Field<Int32>("DrMinus"),
                                           CrMinus = row.Field<Int32>("CrMinus"),
                                           tcFirstTotAmt = row.Field<string>("tcFirstTotAmt"),
                                           tcNextTotAmt = row.Field<string>("tcNextTotAmt"),
                                           tcFirstTotAmt1 = row.Field<string>("tcFirstTotAmt1"),
                                           tcNextTotAmt1 = row.Field<string>("tcNextTotAmt1"),
                                           RevisedTotAmt = row.Field<string>("RevisedTotAmt"),
                                           RevisedTotAmt1 = row.Field<string>("RevisedTotAmt1"),
                                           FundsRetained = row.Field<Int32>("FundsRetained"),
                                           fundsretained_other = row.Field<Int32>("fundsretained_other"),
                                           Vouch_grand_total = row.Field<string>("Vouch_grand_total"),
                                           NormalExcluded = row.Field<Int32>("NormalExcluded"),
                                           firstpayin_tot = row.Field<Int32>("firstpayin_tot"),
                                           nextpayin_tot = row.Field<Int32>("nextpayin_tot"),
                                          NormalIncluded = row.Field<Int32>("NormalIncluded"),
                                          Diff = row.Field<Int32>("Diff"),
                                          Nettotalamt = row.Field<Int32>("Nettotalamt"),
                                          Differnce = row.Field<Int32>("Differnce")



                                         }).ToList();
            return BankrecoSummarySClist;
        }

        /// <summary>
        /// Uses reflection to copy each row into a CollRegister and computes a per-row Difference.
        /// It also returns through CollRegHeadList one flag per CollRegister property, "F" or "NF",
        /// plus a final "Remarks" entry.
        /// </summary>
        private List<CollRegister> GetClassData(DataTable Dt, out List<CollRegHead> CollRegHeadList)

        {
            List<CollRegister> objCollRegisterSCList = new List<CollRegister>();
            // The out list is created before the loop, so an empty table still returns a head list
            // holding only the final Remarks entry.
            CollRegHeadList = new List<Model.CollRegHead>();

            for (int i = 0; i < Dt.Rows.Count; i++)
            {
                int j = 0;
                // Difference holds this row's Exchnage_Release value, and difference sums all the
                // other numeric values copied from the row. Both restart at zero for each row.
                double Difference = 0;
                double difference = 0;
                // A new CollRegister is made for each row, so no values carry over from the
                // previous row.
                Object ob = Activator.CreateInstance(typeof(CollRegister));

                // j pairs each property with the head entry created for it on the first row. This
                // assumes GetProperties yields the properties in the same order on every pass.
                foreach (System.Reflection.PropertyInfo p in typeof(CollRegister).GetProperties())
                {
                    // Head entries are created only while reading row 0. Later rows update those
                    // same entries, so the final flags reflect all rows together.
                    if (i == 0)
                        CollRegHeadList.Add(new Model.CollRegHead { CKEY = p.Name, CVALUE = "NF" });
                    // Remarks is flagged "F" on every pass, whether or not its column exists.
                    if (p.Name == "Remarks")
                        CollRegHeadList[j].CVALUE = "F";
                    // A property is filled only when the table has a column of the same name and
                    // the cell is not blank or whitespace. Otherwise the property keeps its
                    // default value.
                    if ((Dt.Columns.Contains(p.Name)) && (Dt.Rows[i][p.Name] != null) && (!string.IsNullOrWhiteSpace(Convert.ToString(Dt.Rows[i][p.Name]))))
                    {
                        CollRegHeadList[j].CVALUE = "F";
                        // A read-only property with a value still gets "F" but is not set.
                        if (p.CanWrite)
                        {
                            // The type test is a text match on the type's full name, so any type
                            // whose name contains "STRING" takes this branch.
                            if (p.PropertyType.FullName.ToUpper().Contains("STRING"))
                            {
                                // String values reset the flag to "NF", except for SegmentName and
                                // FullPeriod, which stay "F".
                                CollRegHeadList[j].CVALUE = "NF";
                                if (p.Name == "SegmentName" || p.Name == "FullPeriod")
                                    CollRegHeadList[j].CVALUE = "F";
                                p.SetValue(ob, Dt.Rows[i][p.Name], null);
                            }
                            else
                            {
                                if (p.Name == "Exchnage_Release")
                                    Difference = Convert.ToDouble(Dt.Rows[i][p.Name]);
                                else
                                    difference += Convert.ToDouble(Dt.Rows[i][p.Name]);
                                // Every non-string property is assigned a double, so those
                                // properties must accept a double value.
                                p.SetValue(ob, Convert.ToDouble(Dt.Rows[i][p.Name]), null);
                            }
                        }
                    }
                    j++;
                }
                CollRegister obCollRegisterSC = (CollRegister)ob;
                // The result is Exchnage_Release minus the sum of the other numeric values. For
                // example, a release of 500 with other values of 200 and 100 gives 500 − 300 =
                // 200. This assignment replaces anything the loop stored in Difference.
                obCollRegisterSC.Difference = Difference - difference;
                objCollRegisterSCList.Add(obCollRegisterSC);
            }
            // A Remarks entry flagged "F" is always appended last, in addition to any Remarks
            // entry produced from the properties.
            CollRegHeadList.Add(new Model.CollRegHead { CKEY = "Remarks", CVALUE = "F" });
            return objCollRegisterSCList;
        }
        /// <summary>
        /// Maps each row into a ModCollExpZoom by column name. It reads text columns as string and
        /// the two-letter columns as double.
        /// </summary>
        private List<Model.ModCollExpZoom> GetModCollExpZoomDt(DataTable Dt)
        {
            List<ModCollExpZoom> objModCollExpZoomDt = null;
            try
            {
                // Field<double> needs double cells with no DBNull in those columns, or the ToList
                // call throws.
                objModCollExpZoomDt = Dt.AsEnumerable().Select(row => new ModCollExpZoom
                {
                    BranchName = row.Field<string>("BranchName"),
                    GstinNumber = row.Field<string>("GstinNumber"),
                    statename = row.Field<string>("StateName"),
                    cola = row.Field<string>("cola"),
                    colb = row.Field<string>("colb"),
                    cole = row.Field<string>("cole"),
                    colf = row.Field<string>("colf"),
                    colg = row.Field<string>("colg"),
                    colh = row.Field<string>("colh"),
                    coli = row.Field<string>("coli"),
                    colj = row.Field<string>("colj"),
                    colk = row.Field<string>("colk"),
                    coll = row.Field<string>("coll"),
                    colm = row.Field<string>("colm"),
                    coln = row.Field<string>("coln"),
                    colo = row.Field<string>("colo"),
                    colp = row.Field<string>("colp"),
                    colq = row.Field<string>("colq"),
                    colr = row.Field<string>("colr"),
                    cols = row.Field<string>("cols"),
                    colt = row.Field<string>("colt"),
                    colu = row.Field<string>("colu"),
                    colv = row.Field<string>("colv"),
                    colw = row.Field<string>("colw"),
                    colx = row.Field<string>("colx"),
                    coly = row.Field<string>("coly"),
                    colz = row.Field<string>("colz"),
                    colaa = row.Field<string>("colaa"),
                    colab = row.Field<string>("colab"),
                    colac = row.Field<string>("colac"),
                    colad = row.Field<string>("colad"),
                    colae = row.Field<string>("colae"),
                    colaf = row.Field<string>("colaf"),
                    colag = row.Field<string>("colag"),
                    colah = row.Field<string>("colah"),
                    colai = row.Field<string>("colai"),
                    colaj = row.Field<string>("colaj"),
                    colak = row.Field<string>("colak"),
                    coldd = row.Field<string>("coldd"),
                    colee = row.Field<string>("colee"),
                    colff = row.Field<string>("colff"),
                    bb = row.Field<double>("bb"),
                    cc = row.Field<double>("cc"),
                    dd = row.Field<double>("dd"),
                    ee = row.Field<double>("ee"),
                    ff = row.Field<double>("ff"),
                    gg = row.Field<double>("gg"),
                    ii = row.Field<double>("ii"),
                    jj = row.Field<double>("jj"),
                    kk = row.Field<double>("kk"),
                    ll = row.Field<double>("ll"),
                    mm = row.Field<double>("mm"),
                    nn = row.Field<double>("nn"),
                    oo = row.Field<double>("oo"),
                    qq = row.Field<double>("qq"),
                    rr = row.Field<double>("rr"),
                    ss = row.Field<double>("ss"),                    
                    aa = row.Field<double>("aa"),
                    xx = row.Field<double>("xx"),
                }).ToList();
            }
            finally
            {

            }
            return objModCollExpZoomDt;
        }
        /// <summary>
        /// Copies four text columns per row into ModFundsRetainedZoom. All of them are read as
        /// strings, so DBNull cells become null.
        /// </summary>
        private List<ModFundsRetainedZoom> GetModFundsRetainedZoomDt(DataTable Dt)
        {
            List<ModFundsRetainedZoom> objModFundsRetainedZoomDt = null;
            try
            {
                // Column names here are lower-case, such as "branchname" and "gstinnumber", unlike
                // the mixed-case names used by the other mappers.
                objModFundsRetainedZoomDt = Dt.AsEnumerable().Select(row => new ModFundsRetainedZoom
                {
                    branchname = row.Field<string>("branchname"),
                    gstinnumber = row.Field<string>("gstinnumber"),
                    Remarks = row.Field<string>("Remarks"),
                    DocDate = row.Field<string>("DocDate")

                }).ToList();
            }
            finally
            {

            }
            return objModFundsRetainedZoomDt;
        }
        /// <summary>
        /// Maps rows into modSLBMRollover using the same four text columns as the funds-retained
        /// mapper.
        /// </summary>
        private List<modSLBMRollover> GetModSLBMRolloverDt(DataTable Dt)
        {
            List<modSLBMRollover> objModSLBMrollover = null;
            try
            {
                objModSLBMrollover = Dt.AsEnumerable().Select(row => new modSLBMRollover
                {
                    branchname = row.Field<string>("branchname"),
                    gstinnumber = row.Field<string>("gstinnumber"),
                    Remarks = row.Field<string>("Remarks"),
                    DocDate = row.Field<string>("DocDate")

                }).ToList();
            }
            finally
            {

            }
            return objModSLBMrollover;
        }
        /// <summary>
        /// Maps each row into a ModSegAlloc. It reads the branch, GSTIN, state and cola to colg as
        /// text, and bb to gg as doubles.
        /// </summary>
        private List<ModSegAlloc> GetModSegAllocDt(DataTable Dt)
        {
            List<ModSegAlloc> objModSegAllocDt = null;
            try
            {
                // The StateName column feeds statename. The double columns must hold non-null
                // double values.
                objModSegAllocDt = Dt.AsEnumerable().Select(row => new ModSegAlloc
                {
                    BranchName = row.Field<string>("BranchName"),
                    GstinNumber = row.Field<string>("GstinNumber"),
                    statename = row.Field<string>("StateName"),
                    cola = row.Field<string>("cola"),
                    colb = row.Field<string>("colb"),
                    colc = row.Field<string>("colc"),
                    cold = row.Field<string>("cold"),
                    cole = row.Field<string>("cole"),
                    colf = row.Field<string>("colf"),
                    colg = row.Field<string>("colg"),
                    bb = row.Field<double>("bb"),
                    cc = row.Field<double>("cc"),
                    dd = row.Field<double>("dd"),
                    ee = row.Field<double>("ee"),
                    ff = row.Field<double>("ff"),
                    gg = row.Field<double>("gg")
                }).ToList();


            }
            finally
            {

            }
            return objModSegAllocDt;
        }
        /// <summary>
        /// Maps each row into a ModSegCollExport using text columns only, including firmname, so
        /// DBNull cells become null rather than throwing.
        /// </summary>
        private List<ModSegCollExport> GetModSegCollExportDt(DataTable Dt)
        {
            List<ModSegCollExport> objModSegCollExportDt = null;
            try
            {
                // Every column named in this initializer must be present in the table, or the
                // mapping throws.
                objModSegCollExportDt = Dt.AsEnumerable().Select(row => new Model.ModSegCollExport
                {
                    BranchName = row.Field<string>("BranchName"),
                    GstinNumber = row.Field<string>("GstinNumber"),
                    firmname = row.Field<string>("firmname"),
                    statename = row.Field<string>("StateName"),
                    cola = row.Field<string>("cola"),
                    colb = row.Field<string>("colb"),
                    colc = row.Field<string>("colc"),
                    cold = row.Field<string>("cold"),
                    cole = row.Field<string>("cole"),
                    colf = row.Field<string>("colf"),
                    colg = row.Field<string>("colg"),
                    colh = row.Field<string>("colh"),
                    coli = row.Field<string>("coli"),
                    colj = row.Field<string>("colj"),
                    colk = row.Field<string>("colk"),
                    coll = row.Field<string>("coll"),
                    colm = row.Field<string>("colm"),
                    colmm = row.Field<string>("colmm"),
                    colnn = row.Field<string>("colnn"),
                    coloo = row.Field<string>("coloo"),
                    colpp = row.Field<string>("colpp"),
                    colqq = row.Field<string>("colqq"),
                    colrr = row.Field<string>("colrr"),
                    colss = row.Field<string>("colss"),
                    colaa = row.Field<string>("colaa"),
                    colbb = row.Field<string>("colbb"),
                    colcc = row.Field<string>("colcc"),
                    colar = row.Field<string>("colar")

                }).ToList();
            }
            finally
            {

            }
            return objModSegCollExportDt;
        }
        /// <summary>
        /// Maps ledger-style rows (date, document number, party, narration, pay-out, pay-in,
        /// balance) into SaveRetained. All seven are read as text.
        /// </summary>
        private List<SaveRetained> GetSaveRetainedDt(DataTable Dt)
        {
            List<SaveRetained> objSaveRetainedDt = null;
            try
            {
                objSaveRetainedDt = Dt.AsEnumerable().Select(row => new Model.SaveRetained
                {
                    doc_date = row.Field<string>("doc_date"),
                    doc_no = row.Field<string>("doc_no"),
                    party = row.Field<string>("party"),
                    naration = row.Field<string>("naration"),
                    pay_out = row.Field<string>("pay_out"),
                    pay_in = row.Field<string>("pay_in"),
                    balance = row.Field<string>("balance")

                }).ToList();
            }
            finally
            {

            }
            return objSaveRetainedDt;
        }
        /// <summary>
        /// Maps each row into a DayBrokSummarySC. It reads DATE as text into date, and every other
        /// column as Int32.
        /// </summary>
        private List<DayBrokSummarySC> GetDayBrokSummarySC(DataTable Dt)
        {
            List<DayBrokSummarySC> objDayBrokSummarySCDt = null;
            try
            {
                // Any DBNull or non-Int32 cell in the integer columns makes the whole mapping
                // throw.
                objDayBrokSummarySCDt = Dt.AsEnumerable().Select(row => new Model.DayBrokSummarySC
                {
                    date = row.Field<string>("DATE"),
                    cola = row.Field<Int32>("cola"),
                    colb = row.Field<Int32>("colb"),
                    colc = row.Field<Int32>("colc"),
                    cold = row.Field<Int32>("cold"),
                    cole = row.Field<Int32>("cole"),
                    colf = row.Field<Int32>("colf"),
                    colg = row.Field<Int32>("colg"),
                    colh = row.Field<Int32>("colh"),
                    coli = row.Field<Int32>("coli"),
                    colj = row.Field<Int32>("colj"),
                    colk = row.Field<Int32>("colk"),
                    coll = row.Field<Int32>("coll"),
                    colm = row.Field<Int32>("colm"),
                    colmm = row.Field<Int32>("colmm"),
                    colnn = row.Field<Int32>("colnn"),
                    coloo = row.Field<Int32>("coloo"),
                    colpp = row.Field<Int32>("colpp"),
                    colqq = row.Field<Int32>("colqq"),

                }).ToList();
            }
            finally
            {

            }
            return objDayBrokSummarySCDt;
        }

        /// <summary>
        /// Maps the slot-level totals into BankrecoSummarySC and keeps the table's row order. Only
        /// the listed properties are filled, and the rest keep their defaults.
        /// </summary>
        private List<BankrecoSummarySC> GetBankrecoSummarySCDt(DataTable Dt)
        {
            List<Model.BankrecoSummarySC> bankrecosummaryDt = null;

            try 
            {
                // SlotTime and GNIntradayBalR2 are read as int, and the amount totals are read as
                // text.
                bankrecosummaryDt = Dt.AsEnumerable().Select(row => new Model.BankrecoSummarySC
                {
                    SlotTime = row.Field<int>("SlotTime"),
                    GstinNumber = row.Field<string>("GstinNumber"),
                    RevisedTotAmt = row.Field<string>("RevisedTotAmt"),
                    RevisedTotAmt1 = row.Field<string>("RevisedTotAmt1"),
                    tcFirstTotAmt = row.Field<string>("tcFirstTotAmt"),
                    tcNextTotAmt = row.Field<string>("tcNextTotAmt"),
                    tcFirstTotAmt1 = row.Field<string>("tcFirstTotAmt1"),
                    tcNextTotAmt1 = row.Field<string>("tcNextTotAmt1"),
                    GNIntradayBalR2 = row.Field<Int32>("GNIntradayBalR2"),
                    Vouch_grand_total = row.Field<string>("Vouch_grand_total"),

                }).ToList();
            }
            finally
            { }
            return bankrecosummaryDt;
        }
        /// <summary>
        /// Reads the same columns as GetBankrecoSummarySCDt, but returns the list sorted by
        /// SlotTime in ascending order.
        /// </summary>
        private List<BankrecoSummarySC> GetBankrecoSLB(DataTable Dt, DateTime Todate = default(DateTime))
        {
            
            // OrderBy is a stable sort, so rows with equal SlotTime keep their original relative
            // order.
            var BankrecoSummarySClist = (from DataRow row in Dt.Rows
                                         select new BankrecoSummarySC()
                                         {
                                             SlotTime = row.Field<int>("SlotTime"),
                                             GstinNumber = row.Field<string>("GstinNumber"),
                                             RevisedTotAmt = row.Field<string>("RevisedTotAmt"),
                                             RevisedTotAmt1 = row.Field<string>("RevisedTotAmt1"),
                                             tcFirstTotAmt = row.Field<string>("tcFirstTotAmt"),
                                             tcNextTotAmt = row.Field<string>("tcNextTotAmt"),
                                             tcFirstTotAmt1 = row.Field<string>("tcFirstTotAmt1"),
                                             tcNextTotAmt1 = row.Field<string>("tcNextTotAmt1"),
                                            GNIntradayBalR2 = row.Field<Int32>("GNIntradayBalR2"),
                                             Vouch_grand_total = row.Field<string>("Vouch_grand_total"),

                                         }).OrderBy(p => p.SlotTime).ToList();
            return BankrecoSummarySClist;
        }
                      /// <summary>
                      /// Builds BankrecoSummarySC objects that carry only GstinNumber, one per row,
                      /// in table order.
                      /// </summary>
                      private List<BankrecoSummarySC> Getloccodemapping(DataTable Dt)
        {
            var BankrecoSummarySClist = (from DataRow row in Dt.Rows
                                         select new BankrecoSummarySC()
                                         {
                                             GstinNumber = row.Field<string>("GstinNumber"),

                                         }).ToList();
            return BankrecoSummarySClist;
        }
        /// <summary>
        /// Maps each row's GSTIN, state and branch name into mobbranchunlock. Column names are read
        /// as given here and copied into lower-case properties where they differ.
        /// </summary>
        private List<Model.mobbranchunlock> GetmobloccodemappingDt(DataTable Dt)
        {
            List<mobbranchunlock> objmobbranchunlockDt = null;
            objmobbranchunlockDt = Dt.AsEnumerable().Select(row => new Model.mobbranchunlock
            {
                gstinnumber = row.Field<string>("GstinNumber"),
                statename = row.Field<string>("StateName"),
                BranchName = row.Field<string>("BranchName")

            }).ToList();
            return objmobbranchunlockDt;
        }
        /// <summary>
        /// Produces one modBrloccodemap per row, carrying only the GSTIN value, which may be null
        /// when the cell is DBNull.
        /// </summary>
        private List<Model.modBrloccodemap> GetmodBrloccodemapDt(DataTable Dt)
        {
            List<modBrloccodemap> objlodbrDt = null;
            objlodbrDt = Dt.AsEnumerable().Select(row => new Model.modBrloccodemap
            {
                gstinnumber = row.Field<string>("GstinNumber")
             }).ToList();
            return objlodbrDt;
        }






    }
}
