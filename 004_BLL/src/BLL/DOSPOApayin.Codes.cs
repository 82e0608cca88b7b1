namespace BLL
{
    // The values of this piece are not in the source and were written for this build.
    public partial class DosPOApayin
    {
        public string lcBackvalueBooktype = "1";
        public string lcDemtraBookType = "2";
        public string lcEmtracode = "3";
        public string lcCancelmode = "\x12\r\n";
        public string lcDateformat = "dd/MM/yyyy";
        public string lcPagebreak = "\r\n";
        public string lcPagebreak3 = "\r\n";
    }
}
