/*
 * Declares ten DataTable fields for the partial class brokqry; being reference-type fields, each
 * stays null until something assigns it.
 */
using System.Data;
using Oracle.ManagedDataAccess.Client;

namespace brokerage
{
    public partial class brokqry
    {
        DataTable table1;
        DataTable table2;
        DataTable table3;
        DataTable table4;
        DataTable table5;
        DataTable table6;
        DataTable table7;
        DataTable table8;
        DataTable table9;
        DataTable table10;
    }
}
