// The margin run's CSV loader, which no file of the source holds, written for this build from its
// caller (bllMarginMoney.globalposmargincalc); its file layout is not in the source.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace BLL
{
    public static class CSVLoader
    {
        /// <summary>
        /// Loads each FO.*.csv file of the folder into a table of the data set named after the file
        /// (FO.POABenefittoWeCost.csv gives the table FO.POABenefittoWeCost): the first line holds
        /// the column names, each further line a row. A quoted value is text; a bare value is a
        /// number, else a date, else text; an empty one is null. A column takes the type of its
        /// first value that is not empty. The names of the files loaded are joined, comma-separated,
        /// into tcCsvFiles; the market date stays as given.
        /// </summary>
        public static void CSVLoaderBuilder(string tcFilepath, ref DataSet toDataSet, ref string tcCsvFiles, ref DateTime tdMarketdate)
        {
            List<string> loaded = new List<string>();
            foreach (string file in Directory.GetFiles(tcFilepath, "FO.*.csv").OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
            {
                string[] lines = File.ReadAllLines(file).Where(l => l.Length > 0).ToArray();
                if (lines.Length == 0)
                    continue;
                List<KeyValuePair<string, bool>[]> rows = lines.Skip(1).Select(Split).ToList();
                DataTable table = new DataTable(Path.GetFileNameWithoutExtension(file));
                KeyValuePair<string, bool>[] header = Split(lines[0]);
                for (int c = 0; c < header.Length; c++)
                {
                    KeyValuePair<string, bool> first = rows.Where(r => c < r.Length && r[c].Key.Length > 0).Select(r => r[c]).FirstOrDefault();
                    table.Columns.Add(header[c].Key, first.Key == null ? typeof(string) : Value(first).GetType());
                }
                foreach (KeyValuePair<string, bool>[] row in rows)
                    table.Rows.Add(row.Take(header.Length).Select(v => v.Key.Length == 0 ? DBNull.Value : Value(v)).ToArray());
                if (toDataSet.Tables.Contains(table.TableName))
                    toDataSet.Tables.Remove(table.TableName);
                toDataSet.Tables.Add(table);
                loaded.Add(Path.GetFileName(file));
            }
            tcCsvFiles = string.Join(",", loaded);
        }

        private static object Value(KeyValuePair<string, bool> field)
        {
            decimal number;
            DateTime date;
            if (field.Value)
                return field.Key;
            if (decimal.TryParse(field.Key, NumberStyles.Number, CultureInfo.InvariantCulture, out number))
                return number;
            if (DateTime.TryParse(field.Key, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return date;
            return field.Key;
        }

        /// <summary>The fields of a line, each with whether it was quoted; "" inside quotes is one quote.</summary>
        private static KeyValuePair<string, bool>[] Split(string line)
        {
            List<KeyValuePair<string, bool>> fields = new List<KeyValuePair<string, bool>>();
            StringBuilder field = new StringBuilder();
            bool quoted = false, inQuotes = false;
            for (int i = 0; i < line.Length; i++)
            {
                char ch = line[i];
                if (inQuotes)
                {
                    if (ch == '"' && i + 1 < line.Length && line[i + 1] == '"') { field.Append('"'); i++; }
                    else if (ch == '"') inQuotes = false;
                    else field.Append(ch);
                }
                else if (ch == '"') { inQuotes = true; quoted = true; }
                else if (ch == ',') { fields.Add(new KeyValuePair<string, bool>(quoted ? field.ToString() : field.ToString().Trim(), quoted)); field.Clear(); quoted = false; }
                else field.Append(ch);
            }
            fields.Add(new KeyValuePair<string, bool>(quoted ? field.ToString() : field.ToString().Trim(), quoted));
            return fields.ToArray();
        }
    }
}
