namespace initconnect
{
	/// <summary>
	/// Hidden strings: the messages of the connection set-up are not part of the source, so every
	/// member holds no text and returns the empty string.
	/// </summary>
	public class InitializationClass
	{
		public string DatabaseNotOpen_ { get { return ""; } }
		public string appPoolNotSet { get { return ""; } }
		public string DirectoryDoesnotExist_ { get { return ""; } }
		public string CouldNotCreateIt { get { return ""; } }
		public string Totalrecords { get { return ""; } }
		public string GeneralError_ { get { return ""; } }
		public string WriteLogNoteMessage_ { get { return ""; } }
		public string LineNumber_ { get { return ""; } }
		public string Reserved8 { get { return ""; } }
		public string Reserved9 { get { return ""; } }
	}
}
