/*
 * Nests a private holder class in BLLCrossMonth that carries one DataTable.
 */
using Model;
using DAL;
using System.Data;

namespace BLL
{
    public partial class BLLCrossMonth : BllDisposable
    {
        private sealed class CrossMonthState2
        {
            /// <summary>
            /// Public and unassigned, so it stays null until other code sets it.
            /// </summary>
            public DataTable CrossMonthTable;
        }
    }
}
