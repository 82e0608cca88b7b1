/// <summary>
/// The contract print's resource captions. Their resource table is not part of the source (the
/// twin contract print reads the same captions as hidden strings), so this class holds no text:
/// every caption is empty.
/// </summary>
public static class MyResource
{
    public static string lcRegistered { get { return string.Empty; } }
    public static string lcGrandtotal { get { return string.Empty; } }
    public static string lcGrandtotalcommon { get { return string.Empty; } }
    public static string lcInwords { get { return string.Empty; } }
}
