namespace dematInstructions
{
	/// <summary>
	/// Hidden strings: the texts this class looks up are not part of the source, so every member
	/// holds no text and returns the empty string.
	/// </summary>
	public static class ld_dbAccess
	{
		public static string AND { get { return ""; } }
		public static string ERROR_IN_LINE { get { return ""; } }
		public static string ERROR_ONLINE { get { return ""; } }
		public static string LINE { get { return ""; } }
		public static string SUCCESS { get { return ""; } }
	}
}
