using System.Collections.Generic;
using System.Data;
using System.Web.Script.Serialization;

namespace Bradelin
{
    public partial class Ab
    {
        /// <summary>
        /// The rows of a table as a JSON array of objects, one member a column, by column name.
        /// </summary>
        public string DataTableToJsonObj(DataTable tblExportable)
        {
            List<Dictionary<string, object>> laRows = new List<Dictionary<string, object>>();
            foreach (DataRow loRow in tblExportable.Rows)
            {
                Dictionary<string, object> loValues = new Dictionary<string, object>();
                foreach (DataColumn loColumn in tblExportable.Columns)
                    loValues[loColumn.ColumnName] = loRow[loColumn] is System.DBNull ? null : loRow[loColumn];
                laRows.Add(loValues);
            }
            return new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Serialize(laRows);
        }
    }
}
