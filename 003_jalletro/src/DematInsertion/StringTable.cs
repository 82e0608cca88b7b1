namespace DematInsertion
{
	/// <summary>
	/// Hidden strings: the texts this class looks up are not part of the source, so every member
	/// holds no text and returns the empty string.
	/// </summary>
	public static class StringTable
	{
		public static string Get(long tnNumber) { return ""; }
	}
}
