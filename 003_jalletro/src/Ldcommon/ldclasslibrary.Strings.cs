namespace Ldcommon
{
	/// <summary>
	/// The session's hidden strings: messages and SQL pieces looked up by number. Their table is
	/// not part of the source, so each lookup holds no text and returns the empty string.
	/// </summary>
	public partial class ldclasslibrary
	{
		public string GetResfValue(int tnNumber) { return ""; }

		public string Getstring(int tnNumber) { return ""; }

		public string getsyserrmsg(int tnNumber) { return ""; }

		public string GetControlValue(int tnNumber) { return ""; }

		public string returnMessage(int tnNumber) { return ""; }

		public string GetBusinessClassErrorMessage(int tnLinenumber, int tnNumber) { return ""; }

		public string cdssqloradbconnectivity(int tnNumber, int tnOption) { return ""; }
	}
}
