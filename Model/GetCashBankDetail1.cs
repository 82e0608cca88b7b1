/*
 * Holds a string OOWNCODE and a double FINOPEN, which default to null and 0.
 */
namespace Model
{
    public class GetCashBankDetail1
    {
        public string OOWNCODE { get; set; }
        public double FINOPEN { get; set; }
    }
}
