namespace clitradestrf
{
	/// <summary>
	/// Hidden strings: the message texts this class looks up are not part of the source, so
	/// ConstMessageText holds no text and returns the empty string.
	/// </summary>
	public static class Constants
	{
		public enum MsgConstant
		{
			MC_OK,
			MC_NO_FILE,
			MC_EXPORT_DIR_NOTASSIGNED,
			MC_WRITE_CONNNOTOPEN,
			MC_CompileWarningx86
		}

		public static string ConstMessageText(MsgConstant tnMessage) { return ""; }
	}
}
