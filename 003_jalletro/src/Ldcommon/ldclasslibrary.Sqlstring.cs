using System;

namespace Ldcommon
{
	public partial class ldclasslibrary
	{
		/// <summary>The session's SQL text helpers: values written as the backend reads them in SQL text.</summary>
		public readonly Sqlstrings goConn = new Sqlstrings();

		public sealed class Sqlstrings
		{
			/// <summary>A date as an Oracle date in SQL text: to_date('dd/mm/yyyy', 'dd/mm/yyyy').</summary>
			public string GetSqlString(DateTime tdDate)
			{
				return "to_date('" + tdDate.ToString("dd/MM/yyyy") + "', 'dd/mm/yyyy')";
			}
		}
	}
}
