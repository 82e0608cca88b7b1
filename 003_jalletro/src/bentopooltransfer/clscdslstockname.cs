namespace bentopooltransfer
{
	/// <summary>
	/// Hidden strings: the texts this class looks up are not part of the source, so every member
	/// holds no text and returns the empty string.
	/// </summary>
	public static class clscdslstockname
	{
		public static string cnBENEPOOLINSTTRANSFERFILE { get { return ""; } }
		public static string cnDELIVERBOID { get { return ""; } }
		public static string cnDELIVERCLIENTID { get { return ""; } }
		public static string cnDELIVERDPCLId { get { return ""; } }
		public static string cnEXPORT { get { return ""; } }
		public static string cnFILENAME { get { return ""; } }
		public static string cnISIN { get { return ""; } }
		public static string cnKPTYPE { get { return ""; } }
		public static string cnLOCKINREASONCODE { get { return ""; } }
		public static string cnONEKEPAY { get { return ""; } }
		public static string cnPLEDGEESOID { get { return ""; } }
		public static string cnQUANTITY { get { return ""; } }
		public static string cnTRANSACCOUNTNUMBER { get { return ""; } }
		public static string cnTRANSSERIALNUMBER { get { return ""; } }
	}
}
