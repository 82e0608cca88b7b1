using System.Collections.Generic;
using System.Data;
using System.IO;

namespace BLL
{
    /// <summary>
    /// Writes a screen's default settings (a list of its rows) to an XML file in the settings folder
    /// (bllBase.getDefSettingPath), in a table named "List" and the row type's name, as its readers
    /// (bllBillDataGeneration.getDtFromXml) read it back. Written from its callers: no file holds it.
    /// </summary>
    public static class XmlFileWriterDefSetting
    {
        public static void ListToXml<T>(List<T> data, string FileName)
        {
            DataTable lDataTable = XmlFileWriter.ListToDataTable<T>(data);
            lDataTable.TableName = "List" + typeof(T).Name;
            Directory.CreateDirectory(bllBase.getDefSettingPath());
            lDataTable.WriteXml(string.Format(@"{0}{1}", bllBase.getDefSettingPath(), FileName), XmlWriteMode.WriteSchema);
        }
    }
}
