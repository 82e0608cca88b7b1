/*
 * Describes one filter row: a bool NSelect that defaults to false, display, field, table and type
 * names, two condition and filter-value pairs, and an int npropercase.
 */
namespace Model
{
    public class GetClientQuery
    {
        public bool NSelect { get; set; }
        public string cDispName { get; set; }
        public string Ccondition { get; set; }
        public string CFilterValue { get; set; }
        public string CfieldName { get; set; }
        public string CTableName { get; set; }
        public string CDataType { get; set; }
        public string CEndcondition { get; set; }
        public string CEndFilterValue { get; set; }
        public int npropercase { get; set; }
    }
}
