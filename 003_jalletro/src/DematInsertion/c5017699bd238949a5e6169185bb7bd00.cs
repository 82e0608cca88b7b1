namespace DematInsertion
{
	/// <summary>
	/// Hidden strings: the texts this class looks up are not part of the source, so every member
	/// holds no text and returns the empty string.
	/// </summary>
	public static class c5017699bd238949a5e6169185bb7bd00
	{
		public static string cefacc22d6b4f97f3e9b910add22e9b3f(long tnNumber) { return ""; }
	}
}
