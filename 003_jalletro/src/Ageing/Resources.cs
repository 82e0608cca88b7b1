namespace Ageing
{
	/// <summary>
	/// Hidden strings: the texts this class looks up are not part of the source, so every member
	/// holds no text and returns the empty string.
	/// </summary>
	public static class Resources
	{
		public static class LangResources
		{
			public static string D2k_Locate_02 { get { return ""; } }
			public static string Exe_Err { get { return ""; } }
			public static string File_Dow_04 { get { return ""; } }
			public static string File_Gen { get { return ""; } }
			public static string File_Gen_04 { get { return ""; } }
			public static string File_No_08 { get { return ""; } }
			public static string File_No_08_01 { get { return ""; } }
			public static string File_Save_03 { get { return ""; } }
			public static string File_Save_05 { get { return ""; } }
			public static string Function_01 { get { return ""; } }
			public static string Line_No { get { return ""; } }
			public static string Msg_No_07 { get { return ""; } }
			public static string No_connect { get { return ""; } }
			public static string data_Cnt_05 { get { return ""; } }
		}
	}
}
