/*
 * Constants for the data layer: output size, marker strings, out-parameter name and date format.
 */
namespace DAL
{
	public sealed class DALResources
	{
		public const int ResultSize = 5000;

		public const string SessionExpired = "#SESS_EXP#";

		public const string DBError = "ORACLE DATABASE ERROR > ";

		public const string DBResult = "ocresult";

		public const string DateFormat = "dd/MM/yyyy";
	}
}
