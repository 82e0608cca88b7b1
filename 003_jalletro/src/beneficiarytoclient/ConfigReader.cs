namespace beneficiarytoclient
{
	/// <summary>
	/// Hidden strings: the messages and SQL pieces read by key from the branch's configuration
	/// are not part of the source, so every value holds no text and is returned as the empty string.
	/// </summary>
	public class ConfigReader
	{
		public string GetValue(string tcKey, string tcBranchcode) { return ""; }
	}
}
