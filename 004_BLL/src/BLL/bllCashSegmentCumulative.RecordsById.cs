/*
 * Adds a lookup method to the class that hands callers a new DataTable with no columns and no
 * rows.
 */
using DAL;
using System.Data;

using Microsoft.Win32;
using Model;

namespace BLL
{
    public partial class bllCashSegmentCumulative: DummyBllDisposable
    {
        public DataTable GetAllBySegmentCumulativeId(long cashSegmentCumulativeId)
        {
            // Each call builds a fresh table, so a caller can change it without affecting other
            // callers.
            DataTable oDt = new DataTable();

            
            return oDt;
        }
    }
}
