/// <summary>
/// Its values are not in the source and were written for this build: the Epson ESC/P
/// justification code, as DosPrinting holds it (lcAlignPNums, ESC a 0: left).
/// </summary>
public static class Align
{
    public const string Left = "\x1B" + "a0";
}
