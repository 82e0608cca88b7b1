namespace sebimtf
{
	/// <summary>The configuration markers the library strips from the filters it is given.</summary>
	public static class INIT
	{
		public static class config_mci
		{
			/// <summary>The dollar sign that marks a filter value; its name says which character.</summary>
			public const string vsDollar = "$";
		}
	}
}
