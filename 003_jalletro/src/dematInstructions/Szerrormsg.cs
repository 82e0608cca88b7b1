namespace dematInstructions
{
	/// <summary>
	/// Hidden strings: the texts this class looks up are not part of the source, so every member
	/// holds no text and returns the empty string.
	/// </summary>
	public static class Szerrormsg
	{
		public static string ERR001 { get { return ""; } }
		public static string ERR205 { get { return ""; } }
	}
}
