/*
 * Gives the contract build state a fallback row for lookups whose indexed rows come back empty.
 */
using Reports;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class bllContracts : BllDisposable
    {
        private sealed partial class ContractBuildState
        {
            public DataRow DefaultRow;
            /// <summary>
            /// Returns the pair's indexed rows unchanged, or a one-item sequence holding DefaultRow
            /// when there are none, even if DefaultRow is null.
            /// </summary>
            internal IEnumerable<DataRow> GetRowsOrDefault(DataRowsIndexPair<DataRow, IEnumerable<DataRow>> pair) => pair.Index.DefaultIfEmpty(DefaultRow);
        }
    }
}
