using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace BLL
{
    public partial class BLLInterestCalc
    {
        /// <summary>
        /// Reads the journal-voucher file the OTP square-off run wrote (comma-separated, a header line first):
        /// one ScJvImport a line, each property from the column of its name.
        /// </summary>
        public List<Model.ScJvImport> getJVKotakFiletoList(string tcFileName)
        {
            DataTable loTable = new DataTable();
            string[] laLines = File.ReadAllLines(tcFileName).Where(l => l.Trim().Length > 0).ToArray();
            if (laLines.Length == 0)
                return new List<Model.ScJvImport>();
            foreach (string lcColumn in laLines[0].Split(','))
                loTable.Columns.Add(lcColumn.Trim());
            foreach (string lcLine in laLines.Skip(1))
                loTable.Rows.Add(lcLine.Split(',').Take(loTable.Columns.Count).Select(v => (object)v.Trim()).ToArray());
            return CommonMethods.ColToList<Model.ScJvImport>(loTable);
        }
    }
}
