/// <summary>
/// The standard printer control codes the DOS-print reports append to their lines, beside the
/// ones DosPrinting holds: compressed print off is DC2, the code that ends condensed mode.
/// </summary>
public static class StdCC
{
    public const string ccCompressoff = "\x12";
}
