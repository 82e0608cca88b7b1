namespace contract
{
	/// <summary>
	/// Hidden strings: the messages this class looks up are not part of the source, so every member
	/// holds no text and returns the empty string.
	/// </summary>
	public static class LookupData
	{
		public static string DBNOTOPEN { get { return ""; } }

		public static string WEBAPP64BIT { get { return ""; } }
	}
}
