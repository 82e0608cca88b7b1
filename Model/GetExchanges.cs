/*
 * Holds ten strings of exchange, segment, code type, operation, market, series, stock, symbol and
 * combination text. There is no numeric field and no logic.
 */
namespace Model
{
    public class GetExchanges
    {
        public string EXCHANGES { get; set; }
        public string CSEGMENTPERMITTED { get; set; }
        public string CODETYPE { get; set; }
        public string OPERATION { get; set; }
        public string MARKETTYPE { get; set; }
        public string SERIES { get; set; }
        public string STKCODE { get; set; }
        public string SYMBOL { get; set; }
        public string CODEEXC { get; set; }
        public string COMPCOMB { get; set; }
    }
}
