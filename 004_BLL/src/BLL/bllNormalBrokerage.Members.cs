// Values not in the source, written for this build: LdLoginId, the name the screen's option history and role check go under, holds its own name.
using System;
using System.Data;
using System.Reflection;
using Model;

namespace BLL
{
    public partial class bllNormalBrokerage : BllDisposable
    {
        private string LdLoginId
        {
            get { return "LdLoginId"; }
        }

        /// <summary>
        /// One row into a T: each of the row's columns into the property of the same name (letter
        /// case aside), converted to the property's type; empty values are left at the default.
        /// </summary>
        private static T MapByName<T>(DataTable table, DataRow row) where T : new()
        {
            T item = new T();
            foreach (PropertyInfo prop in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!prop.CanWrite || !table.Columns.Contains(prop.Name) || row[prop.Name] == DBNull.Value)
                    continue;
                Type type = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                prop.SetValue(item, Convert.ChangeType(row[prop.Name], type));
            }
            return item;
        }

        // The row mappers of the view and browse: each row's columns into the properties of the same name.

        private sealed class DeliveryBrokerageMapper2
        {
            public DataTable SourceTable;

            internal GetSourceDeliveryBrokerage CreateDeliveryBrokerage(DataRow row) => MapByName<GetSourceDeliveryBrokerage>(SourceTable, row);
        }

        private sealed class DeliveryBrokerageDetailsMapper
        {
            public DataTable SourceTable;

            internal GetSourceDeliveryBrokerageDetails CreateDeliveryBrokerageDetails(DataRow row) => MapByName<GetSourceDeliveryBrokerageDetails>(SourceTable, row);
        }

        private sealed class NormalBrokerageDetailsMapper
        {
            public DataTable SourceTable;

            internal GetSourceNormalBrokerageDetails CreateNormalBrokerageDetails(DataRow row) => MapByName<GetSourceNormalBrokerageDetails>(SourceTable, row);
        }

        private sealed class DeliveryBrokerageBrowseMapper
        {
            public DataTable Table;

            internal GetSourceDeliveryBrokerageBrowse MapSourceDeliveryBrokerageBrowse(DataRow row) => MapByName<GetSourceDeliveryBrokerageBrowse>(Table, row);
        }

        private sealed class NormalBrokerageBrowseMapper2
        {
            public DataTable Table;

            internal GetSourceNormalBrokerageBrowse MapSourceNormalBrokerageBrowse(DataRow row) => MapByName<GetSourceNormalBrokerageBrowse>(Table, row);
        }
    }
}
