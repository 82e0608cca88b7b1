/// <summary>
/// Its values are not in the source and were written for this build: the characters and
/// printer codes the securities transaction tax print names. The underline codes are the Epson
/// ESC/P ones (ESC - 1, ESC - 0), like those in DosPrinting; its lines, written on the same line,
/// end with the continuation codes, a carriage return and a line feed.
/// </summary>
public partial class Form10DBDos
{
    public static class dosChar
    {
        public const string dosSpace = " ";
        public const string UndOn = "\x1B-1";
        public const string UndOff = "\x1B-0";
        public const string OnCont = "\r\n";
        public const string offCont = "\r";
        public const string onCont = "\n";
    }
}
