/*
 * Turns rows of System.Data.DataTable results into model objects for the transaction book:
 * PoaTransferLoader builds a ModPoaTrfSC from each row and BasketRowContext builds a ModBasketSC.
 * Every column name is looked up at run time through Reports.StringTable.Get with a numeric key,
 * so the mappers only work while those keys resolve to the names the query returns. Each helper
 * holds one piece of state that the caller sets before mapping rows: the loader's Table, used to
 * test which optional columns exist, and the basket context's EmptyDouble, put in place of zero
 * amounts. NbfcShareRowContext is declared partial and here carries only its Table field.
 */
namespace BLL {
    public partial class bllTransactionBook : BllDisposable {
        /// <summary>
        /// Maps one row at a time and keeps no per-row state, so one instance can map every row of
        /// a table once Table is set.
        /// </summary>
        private sealed class PoaTransferLoader {
            /// <summary>
            /// Must be assigned before MapPoaTransfer runs, because the optional-column checks read
            /// Table.Columns and would throw a NullReferenceException on null; it should be the
            /// table the mapped rows come from, since the checks use it and not row.Table.
            /// </summary>
            public System.Data.DataTable Table;

            /// <summary>
            /// The required fields are read without any check, so a row whose table lacks one of
            /// those columns depends on how BLLConverter handles a missing name; the five trailing
            /// fields are optional.
            /// </summary>
            internal Model.ModPoaTrfSC MapPoaTransfer(System.Data.DataRow row) {
                Model.ModPoaTrfSC poaTrfSC = new Model.ModPoaTrfSC {
                    CEXCHCODE = BLLConverter.GetString(row, Reports.StringTable.Get(204031)),
                    CBOOKTYPECODE = BLLConverter.GetString(row, Reports.StringTable.Get(204090)),
                    CBOOKTYPE = BLLConverter.GetString(row, Reports.StringTable.Get(204071)),
                    NSETTLEMENT = BLLConverter.GetInt32(row, Reports.StringTable.Get(286157)),
                    NTRANSACTION = BLLConverter.GetInt32(row, Reports.StringTable.Get(1095392)),
                    NSUBTRANS = BLLConverter.GetInt32(row, Reports.StringTable.Get(1101888)),
                    DTRANSACTIONDATE = BLLConverter.GetDateTime(row, Reports.StringTable.Get(317026)),
                    CSCRIPCODE = BLLConverter.GetString(row, Reports.StringTable.Get(204161)),
                    CSCRIPNAME = BLLConverter.GetString(row, Reports.StringTable.Get(204140)),
                    CCLIENTCODE = BLLConverter.GetString(row, Reports.StringTable.Get(31232)),
                    CCLIENTNAME = BLLConverter.GetString(row, Reports.StringTable.Get(31255)),
                    NGIVQTY = BLLConverter.GetInt32(row, Reports.StringTable.Get(287382)),
                    CDPCODE = BLLConverter.GetString(row, Reports.StringTable.Get(256925)),
                    CDPID = BLLConverter.GetString(row, Reports.StringTable.Get(256940)),
                    CGIVDEPOSITORY = BLLConverter.GetString(row, Reports.StringTable.Get(292897)),
                    NPRODUCTCODE = BLLConverter.GetInt32(row, Reports.StringTable.Get(483689)),
                    CPRODUCTDESCRIPTION = BLLConverter.GetString(row, Reports.StringTable.Get(317136)),
                    CPAYOUTSTATUSQUO = BLLConverter.GetString(row, Reports.StringTable.Get(1057767))
                };

                // The optional columns are tested by name on Table first, so a result set without
                // them still maps, and each absent column gives string.Empty rather than null.
                poaTrfSC.CNORMALDPCODE = Table.Columns.Contains(Reports.StringTable.Get(1197885))
                    ? BLLConverter.GetString(row, Reports.StringTable.Get(1197885))
                    : string.Empty;

                poaTrfSC.CNORMALDPID = Table.Columns.Contains(Reports.StringTable.Get(1197912))
                    ? BLLConverter.GetString(row, Reports.StringTable.Get(1197912))
                    : string.Empty;

                poaTrfSC.CPOADPCODE = Table.Columns.Contains(Reports.StringTable.Get(259734))
                    ? BLLConverter.GetString(row, Reports.StringTable.Get(259734))
                    : string.Empty;

                poaTrfSC.CPOADPID = Table.Columns.Contains(Reports.StringTable.Get(259717))
                    ? BLLConverter.GetString(row, Reports.StringTable.Get(259717))
                    : string.Empty;

                // Same pattern as the four fields above: with the column present the value comes
                // from BLLConverter.GetString, otherwise it is string.Empty.
                poaTrfSC.CCLIENTGIVDEPOSITORY = Table.Columns.Contains(Reports.StringTable.Get(859226))
                    ? BLLConverter.GetString(row, Reports.StringTable.Get(859226))
                    : string.Empty;

                return poaTrfSC;
            }
        }

        /// <summary>
        /// Builds basket rows through bllBase helpers, indexing the row directly by column name, so
        /// every column read here must exist in the row's table.
        /// </summary>
        private sealed class BasketRowContext {
            /// <summary>
            /// Value stored in place of any amount or quantity that reads as exactly zero; left
            /// unassigned it is null, so zero amounts become empty nullable values.
            /// </summary>
            public double? EmptyDouble;

            internal Model.ModBasketSC MapBasket(System.Data.DataRow row) {
                Model.ModBasketSC modBasketSC = new Model.ModBasketSC();

                // The cell is first normalised by bllBase.DateTime and compared with a fixed date
                // parsed from the string table; a match leaves DDTOFTRAN null, otherwise the raw
                // cell is converted again with Convert.ToDateTime.
                modBasketSC.DDTOFTRAN = bllBase.DateTime(row[Reports.StringTable.Get(287338)]) == System.Convert.ToDateTime(Reports.StringTable.Get(110395))
                    ? default(System.DateTime?)
                    : System.Convert.ToDateTime(row[Reports.StringTable.Get(287338)]);

                modBasketSC.CEXCHCODE = bllBase.String(row[Reports.StringTable.Get(204031)], true);
                modBasketSC.CBOOKTYPECODE = bllBase.String(row[Reports.StringTable.Get(204090)], true);
                modBasketSC.CBOOKTYPE = bllBase.String(row[Reports.StringTable.Get(204071)], true);
                modBasketSC.NSETTLEMENT = bllBase.Double(row[Reports.StringTable.Get(205014)]);
                modBasketSC.CSCRIPCODE = bllBase.String(row[Reports.StringTable.Get(204161)], true);
                modBasketSC.CSCRIPNAME = bllBase.String(row[Reports.StringTable.Get(204140)], true);
                // Client code uses StringWithoutTrim while its neighbours use String, so switching
                // helpers here could change the stored value.
                modBasketSC.CCLIENTCODE = bllBase.StringWithoutTrim(row[Reports.StringTable.Get(31232)], true);
                modBasketSC.CCLIENTNAME = bllBase.String(row[Reports.StringTable.Get(31255)], true);
                modBasketSC.COREDERNUMBER = bllBase.String(row[Reports.StringTable.Get(206114)], true);
                modBasketSC.CTRADENUMBER = bllBase.String(row[Reports.StringTable.Get(213756)], true);
                modBasketSC.CSTKCODE = bllBase.String(row[Reports.StringTable.Get(293129)], true);
                modBasketSC.CSYMBOL = bllBase.String(row[Reports.StringTable.Get(1033432)], true);

                // Each numeric field follows this rule: the cell is read through bllBase.Double,
                // compared with 0.0, and read a second time when nonzero; for example a buy
                // quantity of 150 is stored as 150, while 0 becomes EmptyDouble.
                modBasketSC.NBUYQTY = bllBase.Double(row[Reports.StringTable.Get(10451)]).Equals(0.0)
                    ? EmptyDouble
                    : bllBase.Double(row[Reports.StringTable.Get(10451)]);

                modBasketSC.NSELLQTY = bllBase.Double(row[Reports.StringTable.Get(10516)]).Equals(0.0)
                    ? EmptyDouble
                    : bllBase.Double(row[Reports.StringTable.Get(10516)]);

                modBasketSC.NMINMARKET = bllBase.Double(row[Reports.StringTable.Get(293146)]).Equals(0.0)
                    ? EmptyDouble
                    : bllBase.Double(row[Reports.StringTable.Get(293146)]);

                modBasketSC.NMAXMARKET = bllBase.Double(row[Reports.StringTable.Get(293167)]).Equals(0.0)
                    ? EmptyDouble
                    : bllBase.Double(row[Reports.StringTable.Get(293167)]);

                modBasketSC.NFINALMARKETRATE = bllBase.Double(row[Reports.StringTable.Get(204274)]).Equals(0.0)
                    ? EmptyDouble
                    : bllBase.Double(row[Reports.StringTable.Get(204274)]);

                modBasketSC.NFINALNETRATE = bllBase.Double(row[Reports.StringTable.Get(204615)]).Equals(0.0)
                    ? EmptyDouble
                    : bllBase.Double(row[Reports.StringTable.Get(204615)]);

                modBasketSC.NBROKERAGE = bllBase.Double(row[Reports.StringTable.Get(10319)]).Equals(0.0)
                    ? EmptyDouble
                    : bllBase.Double(row[Reports.StringTable.Get(10319)]);

                // Exact equality is used, so a tiny nonzero amount such as 0.0001 is kept rather
                // than treated as empty.
                modBasketSC.STTAMT = bllBase.Double(row[Reports.StringTable.Get(293188)]).Equals(0.0)
                    ? EmptyDouble
                    : bllBase.Double(row[Reports.StringTable.Get(293188)]);

                modBasketSC.FINALMARKETAMOUNT = bllBase.Double(row[Reports.StringTable.Get(293065)]).Equals(0.0)
                    ? EmptyDouble
                    : bllBase.Double(row[Reports.StringTable.Get(293065)]);

                modBasketSC.FINALNETAMOUNT = bllBase.Double(row[Reports.StringTable.Get(293100)]).Equals(0.0)
                    ? EmptyDouble
                    : bllBase.Double(row[Reports.StringTable.Get(293100)]);

                // All fields are set from the same row; the object shares no state with other rows
                // except the EmptyDouble value.
                return modBasketSC;
            }
        }

        private sealed partial class NbfcShareRowContext {
            /// <summary>
            /// Only the field is declared here; nothing in this part reads it.
            /// </summary>
            public System.Data.DataTable Table;
        }
    }
}
