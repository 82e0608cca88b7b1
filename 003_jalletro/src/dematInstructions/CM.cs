namespace dematInstructions
{
	/// <summary>
	/// Hidden strings: the separator this class looks up is not part of the source, so it holds no
	/// text and returns the empty string.
	/// </summary>
	public static class CM
	{
		public static string PrimaryKeySeperator() { return ""; }
	}
}
