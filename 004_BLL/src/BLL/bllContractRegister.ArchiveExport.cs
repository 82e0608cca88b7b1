/*
 * Tags every row of the worker's secondary result with a fixed-value column, trims the table to
 * the listed columns, writes it as XML beside the archive, then releases the table.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Data;
using Model;

namespace BLL
{
    public partial class bllContractRegister : BllDisposable
    {
        private sealed partial class ArchiveContext
        {
            //Export the contract detail table to xml so that it can be zipped
            internal void ExportContractTable(object state)
            {
                DataColumn oColumn = new DataColumn(Reports.StringTable.GetString(306251), typeof(string));
                // Existing rows take this default when the column is added, so every row gets the
                // same value.
                oColumn.DefaultValue = Reports.StringTable.GetString(384387);
                Worker.SecondaryResult.Columns.Add(oColumn);

                //Consider only columns that are present in the column list
                string strColumns = Reports.StringTable.GetString(1212429);
                // Iterating backwards keeps the indexes of unchecked columns stable while columns
                // are removed.
                for (int i = Worker.SecondaryResult.Columns.Count - 1; i >= 0; i--)
                {
                    if (!strColumns.Contains(Worker.SecondaryResult.Columns[i].ColumnName.Trim().ToUpper() + Reports.StringTable.GetString(11675)))
                    {
                        Worker.SecondaryResult.Columns.Remove(Worker.SecondaryResult.Columns[i].ColumnName);
                    }
                }

                Worker.SecondaryResult.AcceptChanges();

                // The XML path is the zip name with one string-table fragment removed.
                XmlFileWriter.DataTableToXml(Worker.SecondaryResult, Archive.ZipName.Replace(Reports.StringTable.GetString(8733), ""), true);

                // The table is released by reference, so it must not be used after this call.
                Worker.Owner.DisposeDataTable(ref Worker.SecondaryResult);
            }
        }
    }

}
