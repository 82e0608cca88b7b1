/*
 * Four strings: Paymode, FirmBank, and two untyped slots, Str1 and Str2.
 */
namespace Model
{
    public class tblld
    {
        public string Paymode { get; set; }
        public string FirmBank { get; set; }
        public string Str1 { get; set; }
        public string Str2 { get; set; }
    }
}
