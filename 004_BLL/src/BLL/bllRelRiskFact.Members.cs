using System.Data;
using System.Linq;

namespace BLL
{
    /// <summary>
    /// What the risk-factor pieces (bllRelRiskFact.RowMappers.cs, bllRelRiskFact.DateTableHolder.cs) use of the class and no file holds, written from their
    /// callers: the net-stock mapper's source table, and the two stages its background worker
    /// runs. The first stage keeps the risk table and its breakup, the second the rows between the
    /// two indexes of the risk table, each as XML in the download folder under the name given.
    /// </summary>
    public partial class bllRelRiskFact
    {
        private sealed partial class NetstockMapper
        {
            public DataTable SourceTable;
        }

        private void ProcessFirstStage(DataTable FirstTable, DataTable SecondTable, string FirstName)
        {
            DataTable ldtFirst = FirstTable.Copy(), ldtSecond = SecondTable.Copy();
            ldtFirst.TableName = "FirstTable";
            ldtSecond.TableName = "SecondTable";
            using (DataSet lds = new DataSet(FirstName))
            {
                lds.Tables.Add(ldtFirst);
                lds.Tables.Add(ldtSecond);
                lds.WriteXml(bllBase.getDownloadPath() + FirstName + ".xml", XmlWriteMode.WriteSchema);
            }
        }

        private void ProcessSecondStage(DataTable FirstTable, string SecondName, int FirstIndex, int SecondIndex)
        {
            DataTable ldt = FirstTable.Clone();
            foreach (DataRow dr in FirstTable.Rows.Cast<DataRow>().Skip(FirstIndex).Take(SecondIndex - FirstIndex + 1))
                ldt.ImportRow(dr);
            XmlFileWriter.DataTableToXml(ldt, SecondName, false);
        }
    }
}
