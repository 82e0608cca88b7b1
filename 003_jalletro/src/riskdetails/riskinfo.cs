/*
 * Each riskinfo instance starts with two separate, empty DataTable fields.
 */
using System.Data;

namespace riskdetails
{
    public partial class riskinfo
    {
        private DataTable firstTable = new DataTable();
        private DataTable secondTable = new DataTable();
    }
}
