namespace Veldevio
{
	/// <summary>
	/// Hidden strings: the texts this class looks up are not part of the source, so every member
	/// holds no text and returns the empty string.
	/// </summary>
	public static class AddonsCodeCleanupExceptionHandle
	{
		public static string LD_APPLICATION_64BIT_ERROR { get { return ""; } }
		public static string LD_CLIENTCODE { get { return ""; } }
		public static string LD_EXCEPTION_GEN { get { return ""; } }
		public static string LD_QUERY { get { return ""; } }
		public static string LD_TAGLINENUMBER { get { return ""; } }
		public static string LD_TAGMETHODNAME { get { return ""; } }
	}
}
