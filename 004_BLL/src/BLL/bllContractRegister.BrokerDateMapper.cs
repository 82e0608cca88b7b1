/*
 * Turns one row of a broker comparison result into a ModbrokdatecompareSC object for the contract
 * register. BrokerDateState holds a single setting, NullAmount, which MapBrokerCompare substitutes
 * wherever a numeric column reads as zero, so callers control how empty amounts appear in the
 * mapped object. Column names are looked up through StringTable.Get by numeric key, and text
 * columns are copied through bllBase helpers. ContractRegSource carries a ResultTable field, which
 * is a DataTable like the one whose rows the mapper reads.
 */
using Model;
using Reports;
using System;
using System.Data;

namespace BLL
{
    public partial class bllContractRegister : BllDisposable
    {
        /// <summary>
        /// Holds the value used in place of zero amounts, so every field mapped by one instance
        /// treats zeros the same way.
        /// </summary>
        private sealed class BrokerDateState
        {
            /// <summary>
            /// Written into each numeric property whose source cell converts to exactly 0.0. Unless
            /// a caller assigns it, a double? field starts as null, so zero amounts then become
            /// empty rather than 0.
            /// </summary>
            public double? NullAmount;

            /// <summary>
            /// Reads the row's columns by name into a new object and returns it; the row itself is
            /// not changed. Each column lookup goes through the row indexer, so a row lacking any
            /// of the named columns makes the call fail partway instead of returning a partial
            /// object.
            /// </summary>
            internal ModbrokdatecompareSC MapBrokerCompare(DataRow __p1)
            {
                // The zone code is set in the initializer and the remaining codes and names are
                // assigned one by one; all go through StringWithoutTrim with the same true flag.
                ModbrokdatecompareSC T2 = new ModbrokdatecompareSC()
                {
                    CZOCODE = bllBase.StringWithoutTrim(__p1[StringTable.Get(683835)], true)
                };
                T2.CZONAME = bllBase.StringWithoutTrim(__p1[StringTable.Get(683850)], true);
                T2.CROCODE = bllBase.StringWithoutTrim(__p1[StringTable.Get(333257)], true);
                T2.CRONAME = bllBase.StringWithoutTrim(__p1[StringTable.Get(333225)], true);
                T2.CBRCODE = bllBase.StringWithoutTrim(__p1[StringTable.Get(131578)], true);
                T2.CBRANCHNAME = bllBase.StringWithoutTrim(__p1[StringTable.Get(306172)], true);
                // Each numeric column follows this pattern: convert the cell with bllBase.Double,
                // and if the result equals 0.0 use NullAmount, otherwise wrap the converted value.
                // For example, a cell giving 12.5 yields 12.5, while a cell giving 0 yields
                // NullAmount. The cell is read and converted twice, once for the test and once for
                // the value.
                T2.NBSEEXCHANGE = (bllBase.Double(__p1[StringTable.Get(1210878)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1210878)])));
                T2.NNSEEXCHANGE = (bllBase.Double(__p1[StringTable.Get(1210903)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1210903)])));
                T2.NNSEFEXCHANGE = (bllBase.Double(__p1[StringTable.Get(1210928)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1210928)])));
                T2.NBSEFEXCHANGE = (bllBase.Double(__p1[StringTable.Get(1210955)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1210955)])));
                T2.NMCXEXCHANGE = (bllBase.Double(__p1[StringTable.Get(1210982)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1210982)])));
                T2.NNCDEXEXCHANGE = (bllBase.Double(__p1[StringTable.Get(1211007)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1211007)])));
                T2.NMCXCUREXCHANGE = (bllBase.Double(__p1[StringTable.Get(1211036)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1211036)])));
                T2.NNSECUREXCHANGE = (bllBase.Double(__p1[StringTable.Get(1211067)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1211067)])));
                T2.NUSECUREXCHANGE = (bllBase.Double(__p1[StringTable.Get(1211098)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1211098)])));
                T2.NACEEXCHANGE = (bllBase.Double(__p1[StringTable.Get(1211129)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1211129)])));
                T2.NOTHEREXCHANGE = (bllBase.Double(__p1[StringTable.Get(1211154)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1211154)])));
                // The total is mapped from its own column like the per-exchange amounts; it is not
                // summed from them here.
                T2.NTOTALBROK = (bllBase.Double(__p1[StringTable.Get(1211183)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1211183)])));
                // Unlike the other text columns, this one is read with bllBase.String instead of
                // StringWithoutTrim.
                T2.CINCDEC = bllBase.String(__p1[StringTable.Get(1211204)], true);
                // The amounts from here to the totals repeat the same zero-to-NullAmount rule, so
                // a genuine zero and an empty value both end up as NullAmount.
                T2.NCASHEXCHANGE = (bllBase.Double(__p1[StringTable.Get(1211219)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1211219)])));
                T2.NCOMMEXCHANGE = (bllBase.Double(__p1[StringTable.Get(1211246)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1211246)])));
                T2.NCURREXCHANGE = (bllBase.Double(__p1[StringTable.Get(1211273)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1211273)])));
                T2.NDEREXCHANGE = (bllBase.Double(__p1[StringTable.Get(1211300)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1211300)])));
                T2.NBSEPEXCHANGE = (bllBase.Double(__p1[StringTable.Get(1211325)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1211325)])));
                T2.NNSEPEXCHANGE = (bllBase.Double(__p1[StringTable.Get(1211352)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1211352)])));
                T2.NNSEFPEXCHANGE = (bllBase.Double(__p1[StringTable.Get(1211379)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1211379)])));
                T2.NBSEFPEXCHANGE = (bllBase.Double(__p1[StringTable.Get(1211408)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1211408)])));
                T2.NMCXPEXCHANGE = (bllBase.Double(__p1[StringTable.Get(1211437)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1211437)])));
                T2.NNCDEXPEXCHANGE = (bllBase.Double(__p1[StringTable.Get(1211464)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1211464)])));
                T2.NMCXCURPEXCHANGE = (bllBase.Double(__p1[StringTable.Get(1211495)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1211495)])));
                T2.NNSECURPEXCHANGE = (bllBase.Double(__p1[StringTable.Get(1211528)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1211528)])));
                T2.NUSECURPEXCHANGE = (bllBase.Double(__p1[StringTable.Get(1211561)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1211561)])));
                T2.NACEPEXCHANGE = (bllBase.Double(__p1[StringTable.Get(1211594)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1211594)])));
                T2.NOTHERPEXCHANGE = (bllBase.Double(__p1[StringTable.Get(1211621)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1211621)])));
                // Like the other total, this one is read from its column as is and not derived
                // from the amounts above it.
                T2.NTOTALPBROK = (bllBase.Double(__p1[StringTable.Get(1211652)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1211652)])));
                T2.NCASHPEXCHANGE = (bllBase.Double(__p1[StringTable.Get(1211675)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1211675)])));
                T2.NCOMMPEXCHANGE = (bllBase.Double(__p1[StringTable.Get(1211704)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1211704)])));
                T2.NCURRPEXCHANGE = (bllBase.Double(__p1[StringTable.Get(1211733)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1211733)])));
                T2.NDERPEXCHANGE = (bllBase.Double(__p1[StringTable.Get(1211762)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1211762)])));
                // The day count also goes through the zero test, so a count of 0 days is stored as
                // NullAmount too.
                T2.NTOTALDAYS = (bllBase.Double(__p1[StringTable.Get(1037213)]).Equals(0.0) ? NullAmount : new double?(bllBase.Double(__p1[StringTable.Get(1037213)])));
                return T2;
            }
        }

        private sealed partial class ContractRegSource
        {
            /// <summary>
            /// A DataTable kept on ContractRegSource; it is the same kind of table whose rows
            /// MapBrokerCompare reads.
            /// </summary>
            public DataTable ResultTable;
        }
    }
}
