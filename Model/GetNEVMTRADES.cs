/*
 * Holds a single string, CBRANCHCODE.
 */
namespace Model
{
    public class GetNEVMTRADES
    {
        public string CBRANCHCODE { get; set; }
    }
}
