/*
 * Turns rows of bank and DP data tables into Model.BankDetailsSC and Model.DPDetailsSC objects.
 * Each context object holds the source DataTable, the owning bllClientInformation and any per-call
 * options, so its map method can be used as a one-argument row projection. Most fields are read
 * only after checking Table.Columns, so a missing column yields "" or 0 rather than an exception.
 * Callers must fill the context fields before mapping a row.
 */
using Model;
using System;
using System.Data;
using static BLL.bllBase;

namespace BLL

{
    /// <summary>
    /// ClientInformation BLL class.
    /// </summary>	
    public partial class bllClientInformation : BllDisposable
    {
        /// <summary>
        /// Per-call state for bank rows: the table being read, the masking switch and the owner
        /// that evaluates the default flag.
        /// </summary>
        private sealed class BankDetailsContext
        {
            /// <summary>
            /// Must be the table the mapped rows belong to, because every column-existence check
            /// runs against it; if it is null, the first such check throws.
            /// </summary>
            public System.Data.DataTable Table;
            /// <summary>
            /// Left at false, the masked account number goes through MaskAccountNo(value, 2, 3);
            /// set to true, the stored value is copied unchanged.
            /// </summary>
            public bool SkipMasking;
            /// <summary>
            /// Used only for HasAcceptableColumnValue on "Cdefault"; if it is null, mapping a row
            /// throws.
            /// </summary>
            public bllClientInformation Owner;

            /// <summary>
            /// Builds one bank record per row. Guarded string columns fall back to "" through ?? ""
            /// and guarded integer columns to 0. cOptforupi alone goes through
            /// BLLConverter.GetString without a Contains check. CActive maps a stored 0 to
            /// "Active", any other number to "Closed", and a missing column to "".
            /// </summary>
            internal Model.BankDetailsSC MapBankDetails(System.Data.DataRow datarow)
            {
                // For cMaskedbankactno, a missing MaskedBankAccno column gives "", an empty value
                // gives "", and otherwise the value is masked or copied as SkipMasking decides,
                // with a final ?? "" guarding a null result.
                return new Model.BankDetailsSC
                {
                    BankName = Table.Columns.Contains("BankName") ? String(datarow["BankName"], true) ?? "" : "",
                    Cbankactno = Table.Columns.Contains("MaskedBankAccno") ? String(datarow["MaskedBankAccno"], true) ?? "" : "",

                    cMaskedbankactno = Table.Columns.Contains("MaskedBankAccno") ?
                        (!string.IsNullOrEmpty(String(datarow["MaskedBankAccno"], true)) ?
                            ((SkipMasking == false) ?
                                  MaskAccountNo(String(datarow["MaskedBankAccno"], true), 2, 3)
                                    : String(datarow["MaskedBankAccno"], true)) ?? ""
                            : "")
                        : "",
                    Nbankacttype = Table.Columns.Contains(Reports.StringTable.Get(1045207)) ? String(datarow[Reports.StringTable.Get(1045207)], true) ?? "" : "",
                    Cbranchcode = Table.Columns.Contains("CBRANCHCODE") ? String(datarow["CBRANCHCODE"], true) ?? "" : "",
                    Cbankmicrcode = Table.Columns.Contains("CBANKMICRCODE") ? String(datarow["CBANKMICRCODE"], true) ?? "" : "",
                    Cpoagiven = Table.Columns.Contains("cpoagiven") ? String(datarow["cpoagiven"], true) ?? "" : "",
                    Crtgsname = Table.Columns.Contains(Reports.StringTable.Get(1045278)) ? String(datarow[Reports.StringTable.Get(1045278)], true) ?? "" : "",
                    Cifsccode = Table.Columns.Contains("CIFSCCODE") ? String(datarow["CIFSCCODE"], true) ?? "" : "",
                    Productname = Table.Columns.Contains("productname") ? String(datarow["productname"], true) ?? "" : "",
                    Cdefaultmode = Table.Columns.Contains("Cdefaultmode") ? String(datarow["Cdefaultmode"], true) ?? "" : "",
                    Ntrannumber = Table.Columns.Contains("Ntrannumber") ? Int32(datarow["Ntrannumber"]) : 0,
                    Cwmsflag = Table.Columns.Contains("cwmsflag") ? String(datarow["cwmsflag"], true) ?? "" : "",
                    BankCode = Table.Columns.Contains("BankName") ? String(datarow["BankName"], true) ?? "" : "",
                    Nproductcode = Table.Columns.Contains("ProductCode") ? Int32(datarow["ProductCode"]) : 0,
                    Cdefault = Owner.HasAcceptableColumnValue("Cdefault", Table, datarow),
                    cNACHUMRN = Table.Columns.Contains("cumrn") ? String(datarow["cumrn"], true) ?? "" : "",
                    cupiid = Table.Columns.Contains("cupiid") ? String(datarow["cupiid"], true) ?? "" : "",
                    CActive = Table.Columns.Contains("CACTIVE") ?

                                (Int32(datarow["CACTIVE"]) == 0) ? "Active" : "Closed" : "",

                    cOptforupi = BLLConverter.GetString(datarow, "cOptforupi"),
                };
            }
        }

        /// <summary>
        /// Per-call state for DP rows: the table being read, the owner that evaluates the default
        /// flag, and the fallback recovery date.
        /// </summary>
        private sealed class DpDetailsContext
        {
            /// <summary>
            /// Drives the column checks in MapDpDetails, so it must be the table the mapped rows
            /// come from.
            /// </summary>
            public System.Data.DataTable Table;
            /// <summary>
            /// Evaluates "Cdefault" for Ndefault on each row.
            /// </summary>
            public bllClientInformation Owner;
            /// <summary>
            /// Replaces a recovery date that converts to DateTime.MinValue; if it is left null,
            /// such a row gets a null ddtofDprecovery.
            /// </summary>
            public System.DateTime? DefaultDate;

            /// <summary>
            /// Builds one DP record per row. ddtofDprecovery is read without a Contains check, so
            /// the table must have that column or the indexer throws. ntransno is read as a 64-bit
            /// value, while the product and spice counts are read as 32-bit values.
            /// </summary>
            internal Model.DPDetailsSC MapDpDetails(System.Data.DataRow datarow)
            {
                // The six DDPI, standing-instruction and freeze fields come from
                // BLLConverter.GetString rather than from the guarded String pattern used
                // elsewhere.
                return new Model.DPDetailsSC
                {
                    Cdpcode = Table.Columns.Contains("cdpcode") ? String(datarow["cdpcode"], true) ?? "" : "",
                    Cdpid = Table.Columns.Contains("cdpid") ? String(datarow["cdpid"], true) ?? "" : "",
                    Cbenificiaryaccount = Table.Columns.Contains("cbenificiaryaccount") ? String(datarow["cbenificiaryaccount"], true) ?? "" : "",
                    Cexchangecode = Table.Columns.Contains("cexchangecode") ? String(datarow["cexchangecode"], true) ?? "" : "",
                    Cbenaccount = Table.Columns.Contains("cbenaccount") ? String(datarow["cbenaccount"], true) ?? "" : "",
                    Cpoagiven = Table.Columns.Contains("cpoagiven") ? String(datarow["cpoagiven"], true) ?? "" : "",
                    Crestrict = Table.Columns.Contains("crestrict") ? String(datarow["crestrict"], true) ?? "" : "",
                    Productname = Table.Columns.Contains("productname") ? String(datarow["productname"], true) ?? "" : "",
                    Cmarginbenifit = Table.Columns.Contains("cmarginbenifit") ? String(datarow["cmarginbenifit"], true) ?? "" : "",
                    Cdefault = Table.Columns.Contains("cwmsflag") ? String(datarow["cwmsflag"], true) ?? "" : "",
                    Ndefault = Owner.HasAcceptableColumnValue("Cdefault", Table, datarow),
                    Ndptransno = Table.Columns.Contains("ntransno") ? Int64(datarow["ntransno"]) : 0,
                    Productcode = Table.Columns.Contains("ProductCode") ? Int32(datarow["ProductCode"]) : 0,

                    CDpName = Table.Columns.Contains("cdpname") ? String(datarow["cdpname"], true) ?? "" : "",
                    CDprecoveryflag = Table.Columns.Contains("cdprecoveryflag") ? String(datarow["cdprecoveryflag"], true) ?? "" : "",
                    ddtofDprecovery = DateTime(datarow["ddtofDprecovery"]) == System.DateTime.MinValue ? DefaultDate : DateTime(datarow["ddtofDprecovery"]),

                    nSpicepoa = Table.Columns.Contains("nspicepoa") ? Int32(datarow["nspicepoa"]) : 0,
                    nSpicenonpoa = Table.Columns.Contains("nspicenonpoa") ? Int32(datarow["nspicenonpoa"]) : 0,
                    CDdpiflag = Table.Columns.Contains("cddpiflag") ? String(datarow["cddpiflag"], true) ?? "" : "",
                    nDdpipayintrf = BLLConverter.GetString(datarow, "nddpipayintrf"),
                    nDdpipledgetrf = BLLConverter.GetString(datarow, "nddpipledgetrf"),
                    nDdpimftrf = BLLConverter.GetString(datarow, "nddpimftrf"),
                    nDdpiofstrf = BLLConverter.GetString(datarow, "nddpiofstrf"),
                    nStandinginstruction = BLLConverter.GetString(datarow, "NSTANDINGINSTRUCTION"),
                    nFreezeaccount = BLLConverter.GetString(datarow, "NFREEZEACCOUNTS"),
                };
            }
        }

        private sealed partial class BankAndDpOtherDetailsContext
        {
            /// <summary>
            /// Source table for the members of this partial class that are declared elsewhere; set
            /// it before they run.
            /// </summary>
            public System.Data.DataTable Table;
            /// <summary>
            /// Owning instance that the members declared elsewhere call back into.
            /// </summary>
            public bllClientInformation Owner;
        }
    }
}
