using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace BLL
{
    /// <summary>
    /// The table-to-list reader bllImportExchange.NavAndSettlementImport calls and no file holds, written from its
    /// caller: one T a row, each public writable property set from the column of its name.
    /// </summary>
    public static class CommonMethods
    {
        public static List<T> ColToList<T>(DataTable dt) where T : new()
        {
            List<T> list = new List<T>();
            if (dt == null)
                return list;
            PropertyInfo[] props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (DataRow row in dt.Rows)
            {
                T item = new T();
                foreach (PropertyInfo prop in props)
                {
                    if (!prop.CanWrite || !dt.Columns.Contains(prop.Name) || row[prop.Name] == DBNull.Value)
                        continue;
                    Type type = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                    prop.SetValue(item, Convert.ChangeType(row[prop.Name], type));
                }
                list.Add(item);
            }
            return list;
        }
    }
}
