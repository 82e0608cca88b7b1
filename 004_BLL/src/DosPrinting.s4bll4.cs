/// <summary>
/// Hidden strings of the DOS-print reports: Chr(n) is an obfuscated look-up of the report texts
/// (its numbers run far past any character code). The table it reads is not part of the source:
/// it holds no text, decodes nothing, and every look-up returns the empty string.
/// </summary>
public partial class DosPrinting
{
    protected static string Chr(int id) => "";
}
