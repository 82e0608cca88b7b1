/*
 * Holds one record's seven string codes and name as public auto-properties, each null until set,
 * with no checks or logic.
 */
namespace Model
{
    public class ClientExchangeMappingSC
    {
        public string CCLIENTCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CDEALERCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CEXCHANGE { get; set; }
    }
}
