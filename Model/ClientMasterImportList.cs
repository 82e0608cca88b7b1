/*
 * Pairs Result and Reason strings with ClientCode, ClientName and TableName, all null until set.
 */
namespace Model
{
    public class ClientMasterImportList
    {
        public string Result { get; set; }
        public string Reason { get; set; }
        public string ClientCode { get; set; }
        public string ClientName { get; set; }
        public string TableName { get; set; }
    }
}
