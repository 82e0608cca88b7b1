/*
 * Holds per-client debit, credit and interest amounts as decimals, plus a second group of
 * exchange, book type, settlement and amount fields.
 */
namespace Model
{
    public class Chargemargin
    {
        public string clientcode { get; set; }
        public decimal dramt { get; set; }
        public decimal cramt { get; set; }
        public decimal interestdramt { get; set; }
        public decimal interestcramt { get; set; }
        /// <summary>
        /// This is separate from clientcode above, and setting one leaves the other unchanged.
        /// </summary>
        public string CCLIENTCODE { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public int NSETTLEMENT { get; set; }
        public double NAMOUNT { get; set; }
    }
}
