namespace jalletro
{
	/// <summary>
	/// Hidden strings: the texts this class looks up are not part of the source, so every member
	/// holds no text and returns the empty string.
	/// </summary>
	public static class messageconstants
	{
		public static string lccommonerrormessage { get { return ""; } }
		public static string lccommonerrormessage_failed64bitclientconnection { get { return ""; } }
		public static string lccommonerrormessage_failedconnectionstate { get { return ""; } }
		public static string lccommonerrormessage_missingalertxml { get { return ""; } }
		public static string lcsebienreportfiledetails { get { return ""; } }
	}
}
