namespace ftpservertransfer
{
	/// <summary>Puts a file that a library wrote on the database server.</summary>
	public static class WebRequestput
	{
		/// <summary>
		/// Uploads the local file to the database server's folder under tcServerfilename; false,
		/// with the reason in the session's gcErrormessage, when it can't. tcServer names no other
		/// server than the session's.
		/// </summary>
		public static bool Serverfileupload(string tcServer, string tcLocalfile, string tcServerfilename, Ldcommon.ldclasslibrary loLdcommon)
		{
			return loLdcommon.CopyFiletoServer(tcLocalfile, tcServerfilename);
		}
	}
}
