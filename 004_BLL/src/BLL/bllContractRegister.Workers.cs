/*
 * Copies rows of a contract query into sheet objects, and runs the realized profit-and-loss data
 * fetch as two separate worker calls. MapToSheet turns one DataRow into a ModNBFCControlSheetSC:
 * each zero amount becomes NullAmount, and each optional name column becomes empty text when the
 * table lacks it. ContractData holds the query parameters, two data-access objects and two result
 * tables. Execute, given a boxed tag of 1 or 2, fills the matching result. A failure inside either
 * call is written to an error file in the download folder and then rethrown.
 */
using DAL;
using Model;
using System;
using System.Data;
using System.IO;
using Exception = System.Exception;

namespace BLL
{
    public partial class bllContractRegister : BllDisposable
    {
        private sealed partial class ContractLoadState
        {
            /// <summary>
            /// Code and amount columns are read by name with no guard, so dr's table must hold
            /// every one of them or the indexer throws. Only the name columns checked with Contains
            /// may be missing. Those checks look at Table, not dr.Table, so they describe dr only
            /// when dr belongs to Table.
            /// </summary>
            internal ModNBFCControlSheetSC MapToSheet(DataRow dr)
            {
                // Each amount is read twice, once for the zero test and once to store it. A value
                // of 0 becomes NullAmount, while 1250.5 is stored as 1250.5. NTOTALUNAPPSTK alone
                // takes its zero test through bllBase.Int64, though its stored value still comes
                // from bllBase.Double.
                return new ModNBFCControlSheetSC()
                {
                    CCLIENTCODE = bllBase.String(dr["CCLIENTCODE"], true),
                    CCLIENTNAME = bllBase.String(dr["CCLIENTNAME"], true),
                    CBRANCHCODE = bllBase.String(dr["CBRANCHCODE"], true),
                    CFAMILY = bllBase.String(dr["CFAMILY"], true),
                    CTERMCODE = bllBase.String(dr["CTERMCODE"], true),
                    CSUBFAMILY = bllBase.String(dr["CSUBFAMILY"], true),
                    CDEALERCODE = bllBase.String(dr["CDEALERCODE"], true),
                    CTEAMLEADER = bllBase.String(dr["CTEAMLEADER"], true),
                    CINTRODUCERCODE = bllBase.String(dr["CINTRODUCERCODE"], true),
                    CRELATIONSHIPCODE = bllBase.String(dr["CRELATIONSHIPCODE"], true),

                    NSECAPPBENSTK = bllBase.Double(dr["NSECAPPBENSTK"]) == 0 ? NullAmount : bllBase.Double(dr["NSECAPPBENSTK"]),
                    NAPPROVEDCOLLAT = bllBase.Double(dr["NAPPROVEDCOLLAT"]) == 0 ? NullAmount : bllBase.Double(dr["NAPPROVEDCOLLAT"]),
                    NUNAPPROVEDCOLLAT = bllBase.Double(dr["NUNAPPROVEDCOLLAT"]) == 0 ? NullAmount : bllBase.Double(dr["NUNAPPROVEDCOLLAT"]),
                    NCLIAPPPOASTOCK = bllBase.Double(dr["NCLIAPPPOASTOCK"]) == 0 ? NullAmount : bllBase.Double(dr["NCLIAPPPOASTOCK"]),
                    NCLIUNAPPPOASTK = bllBase.Double(dr["NCLIUNAPPPOASTK"]) == 0 ? NullAmount : bllBase.Double(dr["NCLIUNAPPPOASTK"]),
                    NNETLOANOS = bllBase.Double(dr["NNETLOANOS"]) == 0 ? NullAmount : bllBase.Double(dr["NNETLOANOS"]),
                    NTOTALAPPSTK = bllBase.Double(dr["NTOTALAPPSTK"]) == 0 ? NullAmount : bllBase.Double(dr["NTOTALAPPSTK"]),
                    NTOTALUNAPPSTK = bllBase.Int64(dr["NTOTALUNAPPSTK"]) == 0 ? NullAmount : bllBase.Double(dr["NTOTALUNAPPSTK"]),
                    NTOTALSTK = bllBase.Double(dr["NTOTALSTK"]) == 0 ? NullAmount : bllBase.Double(dr["NTOTALSTK"]),
                    NAPPEXPOSURE = bllBase.Double(dr["NAPPEXPOSURE"]) == 0 ? NullAmount : bllBase.Double(dr["NAPPEXPOSURE"]),
                    NTOTALEXPOSURE = bllBase.Double(dr["NTOTALEXPOSURE"]) == 0 ? NullAmount : bllBase.Double(dr["NTOTALEXPOSURE"]),
                    NSECUNAPPBENSTK = bllBase.Double(dr["NSECUNAPPBENSTK"]) == 0 ? NullAmount : bllBase.Double(dr["NSECUNAPPBENSTK"]),
                    NCASHMARGIN = bllBase.Double(dr["NCASHMARGIN"]) == 0 ? NullAmount : bllBase.Double(dr["NCASHMARGIN"]),
                    NINTEREST = bllBase.Double(dr["NINTEREST"]) == 0 ? NullAmount : bllBase.Double(dr["NINTEREST"]),
                    NLOANUTILISED = bllBase.Double(dr["NLOANUTILISED"]) == 0 ? NullAmount : bllBase.Double(dr["NLOANUTILISED"]),
                    NTOTALLIMIT = bllBase.Double(dr["NTOTALLIMIT"]) == 0 ? NullAmount : bllBase.Double(dr["NTOTALLIMIT"]),
                    NSECLEDBAL = bllBase.Double(dr["NSECLEDBAL"]) == 0 ? NullAmount : bllBase.Double(dr["NSECLEDBAL"]),

                    Cfamilyname = Table.Columns.Contains("Cfamilyname") ? bllBase.String(dr["Cfamilyname"], true) : "",
                    Csubfamilyname = Table.Columns.Contains("Csubfamilyname") ? bllBase.String(dr["Csubfamilyname"], true) : "",
                    Cdealername = Table.Columns.Contains("Cdealername") ? bllBase.String(dr["Cdealername"], true) : "",
                    Cteamleadername = Table.Columns.Contains("Cteamleadername") ? bllBase.String(dr["Cteamleadername"], true) : "",
                    Cintroducername = Table.Columns.Contains("Cintroducername") ? bllBase.String(dr["Cintroducername"], true) : "",
                    Crelationshipname = Table.Columns.Contains("Crelationshipname") ? bllBase.String(dr["Crelationshipname"], true) : "",
                    Cnationalheadcode = Table.Columns.Contains("Cnationalheadcode") ? bllBase.String(dr["Cnationalheadcode"], true) : "",
                    Cnationalheadname = Table.Columns.Contains("Cnationalheadname") ? bllBase.String(dr["Cnationalheadname"], true) : "",
                    Cregionalheadcode = Table.Columns.Contains("Cregionalheadcode") ? bllBase.String(dr["Cregionalheadcode"], true) : "",
                    Cregionalheadname = Table.Columns.Contains("Cregionalheadname") ? bllBase.String(dr["Cregionalheadname"], true) : "",
                    Cregionalmanagercode = Table.Columns.Contains("Cregionalmanagercode") ? bllBase.String(dr["Cregionalmanagercode"], true) : "",
                    Cregionalmanagername = Table.Columns.Contains("Cregionalmanagername") ? bllBase.String(dr["Cregionalmanagername"], true) : "",
                    Careamanagercode = Table.Columns.Contains("Careamanagercode") ? bllBase.String(dr["Careamanagercode"], true) : "",
                    Careamanagername = Table.Columns.Contains("Careamanagername") ? bllBase.String(dr["Careamanagername"], true) : "",
                    Cbranchmanagercode = Table.Columns.Contains("Cbranchmanagercode") ? bllBase.String(dr["Cbranchmanagercode"], true) : "",
                    Cbranchmanagername = Table.Columns.Contains("Cbranchmanagername") ? bllBase.String(dr["Cbranchmanagername"], true) : "",
                    Cclusterheadcode = Table.Columns.Contains("Cclusterheadcode") ? bllBase.String(dr["Cclusterheadcode"], true) : "",
                    Cclusterheadname = Table.Columns.Contains("Cclusterheadname") ? bllBase.String(dr["Cclusterheadname"], true) : "",
                    Cteammanagercode = Table.Columns.Contains("Cteammanagercode") ? bllBase.String(dr["Cteammanagercode"], true) : "",
                    Cteammanagername = Table.Columns.Contains("Cteammanagername") ? bllBase.String(dr["Cteammanagername"], true) : "",
                    Crocode = Table.Columns.Contains("Crocode") ? bllBase.String(dr["Crocode"], true) : "",
                    Croname = Table.Columns.Contains("Croname") ? bllBase.String(dr["Croname"], true) : "",
                    Czocode = Table.Columns.Contains("Czocode") ? bllBase.String(dr["Czocode"], true) : "",
                    Czoname = Table.Columns.Contains("Czoname") ? bllBase.String(dr["Czoname"], true) : "",
                    Cbranchname = Table.Columns.Contains("Cbranchname") ? bllBase.String(dr["Cbranchname"], true) : "",

                    NNBFCSECAPPBENSTK = bllBase.Double(dr["NNBFCSECAPPBENSTK"]) == 0 ? NullAmount : bllBase.Double(dr["NNBFCSECAPPBENSTK"]),
                    NNBFCSECUNAPPBENSTK = bllBase.Double(dr["NNBFCSECUNAPPBENSTK"]) == 0 ? NullAmount : bllBase.Double(dr["NNBFCSECUNAPPBENSTK"]),
                    NNBFCAPPROVEDCOLLAT = bllBase.Double(dr["NNBFCAPPROVEDCOLLAT"]) == 0 ? NullAmount : bllBase.Double(dr["NNBFCAPPROVEDCOLLAT"]),
                    NNBFCUNAPPROVEDCOLLAT = bllBase.Double(dr["NNBFCUNAPPROVEDCOLLAT"]) == 0 ? NullAmount : bllBase.Double(dr["NNBFCUNAPPROVEDCOLLAT"])
                };
            }
        }

        /// <summary>
        /// Shared by the two worker calls. Parameters and both DAL objects must be set before
        /// Execute runs, and each tag writes only its own result field.
        /// </summary>
        private sealed class ContractData
        {
            /// <summary>
            /// Set by Execute with tag 1. Until that call returns, it keeps whatever value it had
            /// before.
            /// </summary>
            public DataTable PrimaryResult;
            /// <summary>
            /// Called only for tag 1; tag 2 goes through SecondaryDal, so the two calls do not
            /// share a data-access object.
            /// </summary>
            public dalContractRegister PrimaryDal;
            /// <summary>
            /// Gives both tags the same product code, product type, dates, market rate and transfer
            /// flag. If it is null, the property reads throw inside the try, so the failure is
            /// logged and rethrown.
            /// </summary>
            public ModContractParam Parameters;
            /// <summary>
            /// Set by Execute with tag 2 from SecondaryDal. It is never written by the tag 1 path.
            /// </summary>
            public DataTable SecondaryResult;
            public dalContractRegister SecondaryDal;
            public bllContractRegister Owner;
            public Action<object> Callback;

            /// <summary>
            /// The object parameter matches the single-state-object signature of
            /// Action&lt;object&gt;, thread starts and thread-pool callbacks. The state must be a
            /// boxed int holding 1 or 2.
            /// </summary>
            internal void Execute(object state)
            {
                // The unboxing cast sits outside the try. A state that is not a boxed int throws
                // InvalidCastException, and a null state throws NullReferenceException, in both
                // cases without writing an error file.
                int tag = (int)state;
                try
                {
                    // A tag other than 1 or 2 matches no case, so Execute returns without changing
                    // either result.
                    switch (tag)
                    {
                        case 1:
                            // The tag also goes to Sebimtfrealizedprofitloss as an argument. The
                            // two calls therefore differ in that argument as well as in the DAL
                            // object and the result field they use.
                            PrimaryResult = PrimaryDal.Sebimtfrealizedprofitloss(
                                Parameters.tnSebimtfProductcode, Parameters.tnSebimtfProductType,
                                Parameters.tdFinancedate, Parameters.tdVardate, tag, Parameters.tlMarketrate,
                                Parameters.tnTransfertomarginaccount);
                            break;
                        case 2:
                            SecondaryResult = SecondaryDal.Sebimtfrealizedprofitloss(
                                Parameters.tnSebimtfProductcode, Parameters.tnSebimtfProductType,
                                Parameters.tdFinancedate, Parameters.tdVardate, tag, Parameters.tlMarketrate,
                                Parameters.tnTransfertomarginaccount);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // The path is the download folder, then "Data-", the tag, getFileName() and
                    // "ERROR.txt", so tag 2 writes a file whose name starts "Data-2". WriteAllText
                    // replaces any earlier file of that name, and only ex.Message is kept. If
                    // writing the file itself throws, that exception leaves the method in place of
                    // the first one.
                    File.WriteAllText(
                        string.Format(@"{0}Data-{1}{2}ERROR.txt", bllBase.getDownloadPath("", false), tag, bllBase.getFileName()),
                        string.Format(@"[Data-{0} Thread] {1}", tag, ex.Message));
                    // After logging, the failure still leaves Execute, so the code that started
                    // the worker has to handle it. If Execute runs on a thread with no handler
                    // above it, the unhandled exception ends the process.
                    throw ex;
                }
            }
        }

        private sealed partial class ArchiveContext
        {
            /// <summary>
            /// Pairs a zip archive with a ContractData worker in one object. Both are plain public
            /// fields, set by whoever builds the context.
            /// </summary>
            public clsZipFile Archive;
            public ContractData Worker;
        }
    }
}
