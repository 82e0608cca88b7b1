/*
 * Holds three strings and the int NNROWNO, which reads 0 until assigned.
 */
namespace Model
{
    public class getClientCodeDetails
    {
        public string CCLIENTCODE { get; set; }
        public string CFIBSACCTNAME { get; set; }
        public string CTERMCODE { get; set; }
        public int NNROWNO { get; set; }
    }
}
