/*
 * Turns DataRow results from the data layer into model objects and runs per-batch holding fetches,
 * all through private helpers nested in the partial bllBeneficiaryHolding class. The mappers read
 * columns by names looked up from StringTable, and many check a table's column set first, so an
 * absent column gives an empty string or zero instead of an exception. HoldingFetchState holds the
 * query parameters shared by every batch, plus result lists indexed by batch number, so those
 * lists and Dates must be sized before any batch runs. AccountRowMapper and AccountErrorBuilder
 * both yield benaccount objects, one from a holdings row and one carrying only a status message
 * and code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Model;

namespace BLL
{
    using StringTable = global::Reports.StringTable;

    public partial class bllBeneficiaryHolding : BllDisposable
    {
        private sealed partial class BeneficiaryRowMapper
        {
            /// <summary>
            /// Column presence is checked on SourceTable, not on dr, so SourceTable must be the
            /// table dr belongs to; with another table the checks can pass while the row indexer
            /// fails.
            /// </summary>
            internal Model.getPOAtoNBFCBeneficiary MapBeneficiary(DataRow dr)
            {
                Model.getPOAtoNBFCBeneficiary ret = new Model.getPOAtoNBFCBeneficiary();
                // Optional columns follow one pattern: string fields fall back to string.Empty and
                // integer fields to 0 when the column is absent.
                ret.CISINCODE = SourceTable.Columns.Contains(StringTable.Get(204532)) ? bllBase.String(dr[StringTable.Get(204532)], true) : string.Empty;
                ret.CCOMPANYNAME = SourceTable.Columns.Contains(StringTable.Get(287357)) ? bllBase.String(dr[StringTable.Get(287357)], true) : string.Empty;
                ret.CSCRIPCODE = SourceTable.Columns.Contains(StringTable.Get(204161)) ? bllBase.String(dr[StringTable.Get(204161)], true) : string.Empty;
                ret.NGIVQTY = SourceTable.Columns.Contains(StringTable.Get(287382)) ? bllBase.Int32(dr[StringTable.Get(287382)]) : 0;
                ret.NTRANSACTION = SourceTable.Columns.Contains(StringTable.Get(1095392)) ? bllBase.Int32(dr[StringTable.Get(1095392)]) : 0;
                ret.NSERIAL = SourceTable.Columns.Contains(StringTable.Get(775732)) ? bllBase.Int32(dr[StringTable.Get(775732)]) : 0;
                ret.NCDSLUSN = SourceTable.Columns.Contains(StringTable.Get(1120781)) ? bllBase.Int32(dr[StringTable.Get(1120781)]) : 0;
                ret.CGIVDEPOSITORY = SourceTable.Columns.Contains(StringTable.Get(292897)) ? bllBase.String(dr[StringTable.Get(292897)], true) : string.Empty;
                ret.CRECDEPOSITORY = SourceTable.Columns.Contains(StringTable.Get(292673)) ? bllBase.String(dr[StringTable.Get(292673)], true) : string.Empty;
                ret.CTODPCODE = SourceTable.Columns.Contains(StringTable.Get(1197935)) ? bllBase.String(dr[StringTable.Get(1197935)], true) : string.Empty;
                ret.CTODPID = SourceTable.Columns.Contains(StringTable.Get(287439)) ? bllBase.String(dr[StringTable.Get(287439)], true) : string.Empty;
                ret.CCLIENTCODE = SourceTable.Columns.Contains(StringTable.Get(31232)) ? bllBase.String(dr[StringTable.Get(31232)], true) : string.Empty;
                ret.CCLIENTNAME = SourceTable.Columns.Contains(StringTable.Get(31255)) ? bllBase.String(dr[StringTable.Get(31255)], true) : string.Empty;
                // CFROMDPCODE, CFROMDPID and CDESCRIPTION fall back to a second column instead of
                // a default, so a table with neither column throws from the DataRow indexer.
                ret.CFROMDPCODE = SourceTable.Columns.Contains(StringTable.Get(287416)) ? bllBase.String(dr[StringTable.Get(287416)], true) : bllBase.String(dr[StringTable.Get(256925)], true);
                ret.CFROMDPID = SourceTable.Columns.Contains(StringTable.Get(287397)) ? bllBase.String(dr[StringTable.Get(287397)], true) : bllBase.String(dr[StringTable.Get(256940)], true);
                ret.NSUBTRANS = SourceTable.Columns.Contains(StringTable.Get(1101888)) ? bllBase.Int32(dr[StringTable.Get(1101888)]) : 0;
                ret.NVALLAN = SourceTable.Columns.Contains(StringTable.Get(205014)) ? bllBase.Int32(dr[StringTable.Get(205014)]) : 0;
                ret.CBOOKTYPECODE = SourceTable.Columns.Contains(StringTable.Get(204090)) ? bllBase.String(dr[StringTable.Get(204090)], true) : string.Empty;
                ret.CEXCHCODE = SourceTable.Columns.Contains(StringTable.Get(204031)) ? bllBase.String(dr[StringTable.Get(204031)], true) : string.Empty;
                ret.COPERATION = SourceTable.Columns.Contains(StringTable.Get(205958)) ? bllBase.String(dr[StringTable.Get(205958)], true) : string.Empty;
                ret.CBOOKTYPE = SourceTable.Columns.Contains(StringTable.Get(204071)) ? bllBase.String(dr[StringTable.Get(204071)], true) : string.Empty;
                ret.CDESCRIPTION = SourceTable.Columns.Contains(StringTable.Get(109181)) ? bllBase.String(dr[StringTable.Get(109181)], true) : bllBase.String(dr[StringTable.Get(733197)], true);
                ret.CPREFIX = SourceTable.Columns.Contains(StringTable.Get(480574)) ? bllBase.String(dr[StringTable.Get(480574)], true) : string.Empty;
                // These two doubles skip the SourceTable check and go straight through
                // BLLConverter.GetDouble with the row and the column name.
                ret.NUSNNO = BLLConverter.GetDouble(dr, StringTable.Get(807155));
                ret.NREQUESTVALUE = BLLConverter.GetDouble(dr, StringTable.Get(804951));
                return ret;
            }
        }

        /// <summary>
        /// Maps a slip book row; only the owner code is optional, falling back to another column,
        /// and every other column must exist in the row.
        /// </summary>
        private sealed class SlipBookRowMapper
        {
            /// <summary>
            /// Must be set before MapSlipBook is called; it is used only for the owner-code column
            /// check.
            /// </summary>
            public DataTable SourceTable;

            internal Model.getPOASlipBook MapSlipBook(DataRow dr)
            {
                Model.getPOASlipBook ret = new Model.getPOASlipBook();
                ret.OOWNCODE = SourceTable.Columns.Contains(StringTable.Get(132611)) ? bllBase.String(dr[StringTable.Get(132611)], true) : bllBase.String(dr[StringTable.Get(31232)], true);
                ret.DEPOSITORY = bllBase.String(dr[StringTable.Get(1151746)], true);
                ret.BOOKNUMBER = bllBase.String(dr[StringTable.Get(1262153)], true);
                ret.STARTCHEQUENO = bllBase.Int32(dr[StringTable.Get(1264818)]);
                ret.ENDCHEQUENO = bllBase.Int32(dr[StringTable.Get(1264845)]);
                ret.NENTRIESALLOWED = bllBase.Int32(dr[StringTable.Get(999186)]);
                ret.USED = bllBase.Int32(dr[StringTable.Get(875601)]);
                ret.TOTPAGES = bllBase.Int32(dr[StringTable.Get(1264868)]);
                return ret;
            }
        }

        /// <summary>
        /// Maps zone code and name, each defaulting to "" when its column is absent.
        /// </summary>
        private sealed class ZonalMasterRowMapper2
        {
            public DataTable SourceTable;

            internal Model.modZonalMaster MapZonalMaster(DataRow dr)
            {
                Model.modZonalMaster ret = new Model.modZonalMaster();
                ret.CZOCODE = SourceTable.Columns.Contains(StringTable.Get(683835)) ? bllBase.String(dr[StringTable.Get(683835)], true) : "";
                ret.CZONAME = SourceTable.Columns.Contains(StringTable.Get(683850)) ? bllBase.String(dr[StringTable.Get(683850)], true) : "";
                return ret;
            }
        }

        /// <summary>
        /// One instance is shared by all batches: the scalar fields are the same for every call,
        /// and only the batch index picks the date and the result slot.
        /// </summary>
        private sealed class HoldingFetchState
        {
            public List<DataTable> HoldingResults;
            public bllBeneficiaryHolding Owner;
            public List<DateTime> Dates;
            public int FirstCode;
            public string FirstName;
            public int SecondCode;
            public string SecondName;
            public int ThirdCode;
            public string ThirdName;
            public DateTime EffectiveDate;
            public int FirstFlag;
            public int SecondFlag;
            public int ThirdFlag;
            public int FourthFlag;
            public List<DataTable> ZeroResults;
            public Action<object> FetchAction;

            /// <summary>
            /// The object parameter fits an Action&lt;object&gt; callback; state must be a boxed
            /// int, or the cast throws InvalidCastException. Each batch writes only its own index,
            /// but List indexer assignment never grows a list, so HoldingResults, ZeroResults and
            /// Dates need at least batchNumber + 1 elements beforehand, e.g. batch 3 needs Count of
            /// 4 or more.
            /// </summary>
            internal void FetchHoldingData(object state)
            {
                int batchNumber = (int)state;
                try
                {
                    // Invoke your DAL function for each batch
                    HoldingResults[batchNumber] = new DAL.dalBeneficiaryHolding(Owner.CurrentUser).benholding(
                        Dates[batchNumber], FirstCode, FirstName, SecondCode, SecondName,
                        ThirdCode, ThirdName, EffectiveDate, FirstFlag, SecondFlag,
                        ThirdFlag, FourthFlag
                    );
                    // The zero-holding query reuses the batch date and parameters but passes only
                    // the first two flags, and runs only after the main query has succeeded, on a
                    // fresh DAL instance.
                    ZeroResults[batchNumber] = new DAL.dalBeneficiaryHolding(Owner.CurrentUser).benholdingzero(
                            Dates[batchNumber], FirstCode, FirstName, SecondCode, SecondName,
                            ThirdCode, ThirdName, EffectiveDate, FirstFlag, SecondFlag
                        );
                }
                catch (Exception ex)
                {
                    // Exception handling: Write error details to a file
                    File.WriteAllText(
                        string.Format(StringTable.Get(1408329),
                            bllBase.getDownloadPath(string.Empty, false), batchNumber, bllBase.getFileName()), // Define unique file name for each batch
                        string.Format(StringTable.Get(456194), batchNumber, ex.Message)
                    );
                    // Rethrows after writing the per-batch error file, so the caller still sees
                    // the failure; if only the zero query failed, the HoldingResults slot for this
                    // batch is already filled.
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Maps one account holding row, reading the transaction date from the shared AccountTable
        /// rather than from the row.
        /// </summary>
        private sealed class AccountRowMapper
        {
            /// <summary>
            /// Must hold at least one row when MapBenAccount runs, since the date is read from
            /// Rows[0].
            /// </summary>
            public DataTable AccountTable;

            internal Model.benaccount MapBenAccount(DataRow dr)
            {
                // dTransactiondate comes from the table's first row, so every mapped account
                // shares it, while DateCol comes from dr itself. The N-prefixed quantities pass
                // through Math.Abs, so -250 becomes 250, but the depository-specific balances and
                // nDifference keep their sign. CDIFF picks the first string for any nonzero
                // difference, negatives included, and the second only for exactly 0.
                return new Model.benaccount
                {
                    recId = bllBase.String(dr[StringTable.Get(763828)], true),
                    action = bllBase.String(dr[StringTable.Get(468430)], true),
                    dTransactiondate = bllBase.String(AccountTable.Rows[0][StringTable.Get(763852)], true),
                    CBENDPID = bllBase.String(dr[StringTable.Get(217080)], true),
                    CACCOUNTTYPE = bllBase.String(dr[StringTable.Get(769976)], true),
                    CTERMINALCODE = bllBase.String(dr[StringTable.Get(205875)], true),
                    CCLIENTNAME = bllBase.String(dr[StringTable.Get(31255)], true),
                    CPANNUMBER = bllBase.String(dr[StringTable.Get(316588)], true),
                    CISINCODE = bllBase.String(dr[StringTable.Get(204532)], true),
                    CSCRIPNAME = bllBase.String(dr[StringTable.Get(204140)], true),
                    CSECURITYTYPE = bllBase.String(dr[StringTable.Get(770068)], true),
                    NPLEDGEQUANTITY = Math.Abs(bllBase.Double(dr[StringTable.Get(770151)])),
                    NFREEQTY = Math.Abs(bllBase.Double(dr[StringTable.Get(770207)])),
                    NTOTALQTY = Math.Abs(bllBase.Double(dr[StringTable.Get(770245)])),
                    NTOTALPLEDGEQUANTITY = Math.Abs(bllBase.Double(dr[StringTable.Get(769830)])),
                    NTOTALFREEQTY = Math.Abs(bllBase.Double(dr[StringTable.Get(769871)])),
                    NDPFREEQTY = Math.Abs(bllBase.Double(dr[StringTable.Get(769898)])),
                    NDPPLEDGEQUANTITY = Math.Abs(bllBase.Double(dr[StringTable.Get(769919)])),
                    cMaincode = bllBase.String(dr[StringTable.Get(1408372)], true),
                    DateCol = bllBase.String(dr[StringTable.Get(763852)], true),
                    CDIFF = BLLConverter.GetDouble(dr, StringTable.Get(1098196)) != 0 ? StringTable.Get(14870) : StringTable.Get(32440),
                    nCdslfreeqty = BLLConverter.GetDouble(dr, StringTable.Get(1408391)),
                    nCdslPledgeqty = BLLConverter.GetDouble(dr, StringTable.Get(1408416)),
                    nNsdlFreeqty = BLLConverter.GetDouble(dr, StringTable.Get(1408445)),
                    NsdlPledgeqty = BLLConverter.GetDouble(dr, StringTable.Get(1408470)),
                    nNsdlSafekeepbal = BLLConverter.GetDouble(dr, StringTable.Get(1408497)),
                    nCdslSafekeepbal = BLLConverter.GetDouble(dr, StringTable.Get(1408530)),
                    nDifference = BLLConverter.GetDouble(dr, StringTable.Get(1098196)),
                    nCdslEarMarkbal = BLLConverter.GetDouble(dr, StringTable.Get(1408563)),
                    nNsdlEarMarkbal = BLLConverter.GetDouble(dr, StringTable.Get(1408594))
                };
            }
        }

        /// <summary>
        /// Builds a benaccount describing a failed or mismatched row, filling only the date, record
        /// id, message and error code.
        /// </summary>
        private sealed class AccountErrorBuilder
        {
            /// <summary>
            /// Copied into both date fields of every account this builder produces.
            /// </summary>
            public string TransactionDate;
            public bllBeneficiaryHolding Owner;
            public DataTable AccountTable;
            /// <summary>
            /// Passed unchanged to ReasonODORMismacthNSDL with the table and row.
            /// </summary>
            public string StatusField;

            /// <summary>
            /// ReasonODORMismacthNSDL is called twice with the same arguments: once for ERRORCODE,
            /// and once to feed ResponseStatus for MESSAGE, so the pair stays consistent only if
            /// that method returns the same result for the same input.
            /// </summary>
            internal Model.benaccount BuildErrorAccount(DataRow dr)
            {
                return new Model.benaccount
                {
                    dTransactiondate = TransactionDate,
                    DateCol = TransactionDate,
                    recId = BLLConverter.GetString(dr, StringTable.Get(763828)),
                    MESSAGE = Owner.ResponseStatus(Owner.ReasonODORMismacthNSDL(AccountTable, dr, StatusField)),
                    ERRORCODE = Owner.ReasonODORMismacthNSDL(AccountTable, dr, StatusField)
                };
            }
        }
    }
}
