/*
 * Holds one pay mode entry: an int Paymodecode that defaults to 0, a Name, string client and bank
 * details, and a cErrormessage slot; the strings are null until set.
 */
namespace Model
{
    public class ClientPayMode
    {
        public int Paymodecode { get; set; }
        public string Name { get; set; }
        public string cClientcode { get; set; }
        public string cBankcode { get; set; }
        public string cClibankacctno { get; set; }
        public string cModeofTransfer { get; set; }
        public string cIfsccode { get; set; }
        public string cErrormessage { get; set; }
    }
}
