/*
 * Gives a private nested context class one public DataTable field and an empty constructor.
 */
using System.Data;
using DAL;
using AldeRia.BLL;

namespace BLL
{
    public partial class BLLCrossMonth : BllDisposable
    {
        private sealed partial class CrossMonthContext
        {
            public DataTable Table;

            /// <summary>
            /// Table stays null until a caller assigns it.
            /// </summary>
            public CrossMonthContext()
            {
            }
        }
    }
}
