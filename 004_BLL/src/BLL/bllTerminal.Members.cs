using System;
using System.Data;
using System.Reflection;

namespace BLL
{
    public partial class bllTerminal : BllDisposable
    {
        /// <summary>
        /// The data set the category and incentive lookups read when no table is handed to them.
        /// No file of the source fills it, so it holds one empty table and those lookups give an
        /// empty list.
        /// </summary>
        private readonly DataSet dSet = LookupSet();

        private static DataSet LookupSet()
        {
            DataSet loSet = new DataSet();
            loSet.Tables.Add(new DataTable());
            return loSet;
        }

        /// <summary>
        /// One lookup row into an rmscatlookup: each of the row's columns into the property of the
        /// same name (letter case aside), converted to the property's type; empty values are left
        /// at the property's default.
        /// </summary>
        private static Model.rmscatlookup MapByName(DataTable table, DataRow row)
        {
            Model.rmscatlookup item = new Model.rmscatlookup();
            foreach (PropertyInfo prop in typeof(Model.rmscatlookup).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!prop.CanWrite || !table.Columns.Contains(prop.Name) || row[prop.Name] == DBNull.Value)
                    continue;
                Type type = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                prop.SetValue(item, Convert.ChangeType(row[prop.Name], type));
            }
            return item;
        }

        /// <summary>The bank details and Gnupay lookups' rows (with the opening balance row).</summary>
        private sealed class CatLookupLimitMapper
        {
            public DataTable Table;

            internal Model.rmscatlookup MapCatLookupLimit(DataRow row) => MapByName(Table, row);
        }

        /// <summary>The mutual fund import's rows chosen by options.</summary>
        private sealed class RmsCatLookupRowMapperB
        {
            public DataTable Table;

            internal Model.rmscatlookup MapTradeCatLookup(DataRow row) => MapByName(Table, row);
        }

        /// <summary>The mutual fund import's rows.</summary>
        private sealed class LookupRowMapper
        {
            public DataTable Table;

            internal Model.rmscatlookup MapLookup(DataRow row) => MapByName(Table, row);
        }

        /// <summary>The DP year data set's rows.</summary>
        private sealed class RmsCatLookupRowMapperD
        {
            public DataTable Table;

            internal Model.rmscatlookup MapTradeRow(DataRow row) => MapByName(Table, row);
        }
    }
}
