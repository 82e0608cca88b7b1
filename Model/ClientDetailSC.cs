/*
 * Holds three text identifiers and one CXmlData string, all null until set.
 */
namespace Model
{
    public class ClientDetailSC
    {
        public string Clientcode { get; set; }
        public string Clientname { get; set; }
        public string Branchcode { get; set; }
        public string CXmlData { get; set; }
    }
}
