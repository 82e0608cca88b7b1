/*
 * Holds one introducer code and its name as plain strings.
 */
namespace Model
{
    public class getIntroducerMasterSC
    {
        public string CIntroducercode { get; set; }
        public string CIntroducername { get; set; }
    }
}
