using System.Data;

namespace BLL
{
    public partial class bllTerminal : BllDisposable
    {
        /// <summary>
        /// A value that a row mapper reads as text, as the one-column, one-row table in which
        /// Model.rmscatlookup holds it for DAL's getrmscatlookup.
        /// </summary>
        private static DataTable AsTable(string value)
        {
            DataTable table = new DataTable();
            table.Columns.Add("VALUE", typeof(string));
            table.Rows.Add(value);
            return table;
        }
    }
}
