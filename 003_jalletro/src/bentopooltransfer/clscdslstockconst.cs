namespace bentopooltransfer
{
	/// <summary>
	/// Hidden strings: the texts this class looks up are not part of the source, so every member
	/// holds no text and returns the empty string.
	/// </summary>
	public static class clscdslstockconst
	{
		public static string cnBATCHHEADERTYPE { get { return ""; } }
		public static string cnBENEFICIARYQUERYPOOL { get { return ""; } }
		public static string cnBENEFICIARYQUERYPOOL1 { get { return ""; } }
		public static string cnBENEFICIARYQUERYPOOL2 { get { return ""; } }
		public static string cnBENEFICIARYQUERYPOOLCONDITION { get { return ""; } }
		public static string cnCANTDELETE { get { return ""; } }
		public static string cnCOLUMNNAMEBAL { get { return ""; } }
		public static string cnCOLUMNNAMEBALKD { get { return ""; } }
		public static string cnCOLUMNNAMEBALKDP { get { return ""; } }
		public static string cnCOLUMNNAMEBALKDPKN { get { return ""; } }
		public static class cnFREEBALANCE
		{
			public static string PadLeft(long tnNumber) { return ""; }
		}
		public static string cnINSTRUCTIONDATE { get { return ""; } }
		public static class cnINSTRUMENTSET
		{
			public static string PadLeft(long tnNumber) { return ""; }
		}
		public static string cnLOCKINREASONCODEDATE { get { return ""; } }
		public static string cnPOOLFILETRANSCRETERIAPARTFILE { get { return ""; } }
		public static string cnPOOLINSTRCHARFILENAME { get { return ""; } }
		public static string cnPOOLINSTRRECTYPE { get { return ""; } }
		public static string cnPRIMARYTOFREEZEDETAIL { get { return ""; } }
		public static string cnPRIMARYTOFREEZETYPE1 { get { return ""; } }
		public static string cnPRIMARYTOFREEZETYPE2 { get { return ""; } }
		public static string cnPRIMARYTOMARGIN { get { return ""; } }
		public static string cnPRIMARYTOMARGINDETAIL { get { return ""; } }
		public static string cnPRIMARYTOPLEDGE { get { return ""; } }
		public static string cnPRIMARYTOPLEDGEDETAIL { get { return ""; } }
		public static string cnRESTOFFILE { get { return ""; } }
	}
}
