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

		public string GetAllMessage(int tnNumber) { return ""; }

		public string GetBusinessClassErrorMessage(int tnLinenumber, int tnNumber) { return ""; }

		public string cdssqloradbconnectivity(int tnNumber, int tnOption) { return ""; }

		// The names of the demat instruction tables and the messages of their export, held in the
		// same table as the others.
		public static string gclddmailoutexportfile { get { return ""; } }
		public static string gclddseqctl { get { return ""; } }
		public static string gclnotsufficientaccess { get { return ""; } }
		public static string gclnowarningmessages { get { return ""; } }
		public static string gclliabilityinstructiongen { get { return ""; } }

		/// <summary>The query that reads a whole table of the firm's schema.</summary>
		public static string ldcreatetable(string tcTablename) { return "select * from " + tcTablename; }

		/// <summary>The error messages looked up by their code, held in the same table as the others.</summary>
		public readonly Errormessages GetErrormessages = new Errormessages();

		public sealed class Errormessages
		{
			public string GetErrorMsg(string tcCode, Oracle.ManagedDataAccess.Client.OracleConnection toConnection) { return ""; }
		}

		/// <summary>The configuration messages of the set-up, looked up like the others.</summary>
		public readonly Inisetup Ldinisetup = new Inisetup();

		public sealed class Inisetup
		{
			public string gcConfighandling_11() { return ""; }

			public string RetrieveInitialconfig_(int tnNumber) { return ""; }
		}

		/// <summary>The functionality codes of the set-up, looked up like the others.</summary>
		public static class UseFunctionalityconstant
		{
			public static string SEBIMutualFundCreationRedumption { get { return ""; } }
		}
	}
}
