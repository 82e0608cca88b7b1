namespace Model
{
    /// <summary>ProductwiseledgbalSc: the values the BLL sets and reads on it.</summary>
    public class ProductwiseledgbalSc
    {
        public string cClientcode { get; set; }
        public string nProductcode { get; set; }
        public string nOpStockvalue { get; set; }
        public string nOpLedgBalance { get; set; }
        public string nOpTotalvalue { get; set; }
        public string nOpRealisedPL { get; set; }
        public string nOpUnRealPl { get; set; }
        public string nClStockvalue { get; set; }
        public string nClLedgBalance { get; set; }
        public string nClTotalValue { get; set; }
    }
}
