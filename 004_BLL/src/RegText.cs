/// <summary>
/// Its values are not in the source and were written for this build: the stack-trace line marker
/// the error handlers look for, as src/clsClientInformation.ContractInstitution.cs of the data layer writes it
/// (the pattern, and the marker the offset 6 skips).
/// </summary>
public static class RegText
{
    public const string sTxtLine = @":line (\d+)$";
    public const string stxtLine = @":line";
}
