/*
 * Holds two int settings, each 0 until assigned, and no checks limit their values.
 */
namespace Model
{
    public class tblFirmBehaviour
    {
        public int NCHECKDUPLICATERECEIPTCHEQUE { get; set; }
        public int NTHIRDPARTYCHEQUE { get; set; }
    }
}
