/*
 * Turns one DataRow of a client turnover result set into a Model.ClientBiFurcationSC. The four
 * security identifiers are read through BLLConverter.GetString, with column names taken from
 * Reports.StringTable. Every other property is read only if the mapper's Table has a column of
 * that exact name. Absent text columns become empty strings and absent numeric columns become 0,
 * so one mapper serves result sets that carry any subset of these columns.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;

namespace BLL
{
    public partial class BLLGetTurnOver : BllDisposable
    {
		private sealed partial class RowMapper2
		{
			/// <summary>
			/// Every column test below checks Table rather than row.Table, so Table must have the
			/// same columns as the row's table. Each call builds and returns a new object and
			/// leaves the row unchanged.
			/// </summary>
			internal Model.ClientBiFurcationSC MapClientBiFurcation(DataRow row)
			{
				// These identifier columns are set with no presence check, so what happens when
				// one is missing depends on BLLConverter.GetString.
				Model.ClientBiFurcationSC objClient = new Model.ClientBiFurcationSC()
				{
					cIsincode = BLLConverter.GetString(row, Reports.StringTable.Get(256556)),
					cBsecode = BLLConverter.GetString(row, Reports.StringTable.Get(216059)),
					NseSymbol = BLLConverter.GetString(row, Reports.StringTable.Get(1370350)),
					cNseseries = BLLConverter.GetString(row, Reports.StringTable.Get(216097))
				};

				// The owner code column name comes from the string table and is looked up twice,
				// once for the test and once for the indexer. The test is needed because the
				// DataRow indexer throws for an unknown column name.
				objClient.OOWNCODE = Table.Columns.Contains(Reports.StringTable.Get(204161)) ? (bllBase.StringWithoutTrim(row[Reports.StringTable.Get(204161)], true) ?? "") : "";
				// Owner code and client name use StringWithoutTrim, while the other text columns
				// use String. The null-coalescing fallback gives a non-null value either way.
				objClient.CLIENTNAME = Table.Columns.Contains("CLIENTNAME") ? (bllBase.StringWithoutTrim(row["CLIENTNAME"], true) ?? "") : "";
				// Each text field from here on follows one pattern: a present column gives the
				// helper's result, or "" when that is null, and an absent column gives "".
				objClient.CEXCHLEVEL = Table.Columns.Contains("EXCHLEVEL") ? (bllBase.String(row["EXCHLEVEL"], true) ?? "") : "";
				objClient.CBRANCHCODE = Table.Columns.Contains("BRANCHCODE") ? (bllBase.String(row["BRANCHCODE"], true) ?? "") : "";
				objClient.CFAMILYCODE = Table.Columns.Contains("FAMILYCODE") ? (bllBase.String(row["FAMILYCODE"], true) ?? "") : "";
				objClient.CSUBGROUPCODE = Table.Columns.Contains("SUBGROUPCODE") ? (bllBase.String(row["SUBGROUPCODE"], true) ?? "") : "";
				objClient.CTERMINALCODE = Table.Columns.Contains("TERMINALCODE") ? (bllBase.String(row["TERMINALCODE"], true) ?? "") : "";
				objClient.CSUBFAMILY = Table.Columns.Contains("SUBFAMILY") ? (bllBase.String(row["SUBFAMILY"], true) ?? "") : "";
				objClient.CDEALERCODE = Table.Columns.Contains("DEALERCODE") ? (bllBase.String(row["DEALERCODE"], true) ?? "") : "";
				objClient.CTEAMLEADERCODE = Table.Columns.Contains("TEAMLEADERCODE") ? (bllBase.String(row["TEAMLEADERCODE"], true) ?? "") : "";
				objClient.CINTRODUCERCODE = Table.Columns.Contains("INTRODUCERCODE") ? (bllBase.String(row["INTRODUCERCODE"], true) ?? "") : "";
				objClient.CRELATIONSHIPCODE = Table.Columns.Contains("RELATIONSHIPCODE") ? (bllBase.String(row["RELATIONSHIPCODE"], true) ?? "") : "";

				// A numeric field defaults to 0 when its column is absent. A result set without
				// DELVOL therefore shows NDELVOL as 0, the same as a row whose stored volume is
				// zero.
				objClient.NDELVOL = Table.Columns.Contains("DELVOL") ? bllBase.Double(row["DELVOL"]) : 0;
				objClient.NTOTALVOL = Table.Columns.Contains("TOTALVOL") ? bllBase.Double(row["TOTALVOL"]) : 0;

				objClient.NBROKERAGE = Table.Columns.Contains("BROKERAGE") ? bllBase.Double(row["BROKERAGE"]) : 0;
				objClient.NDELBROK = Table.Columns.Contains("DELBROK") ? bllBase.Double(row["DELBROK"]) : 0;
				objClient.NJOBVOL = Table.Columns.Contains("JOBVOL") ? bllBase.Double(row["JOBVOL"]) : 0;
				objClient.NFUTVOL = Table.Columns.Contains("FUTVOL") ? bllBase.Double(row["FUTVOL"]) : 0;
				objClient.NOPTVOL = Table.Columns.Contains("OPTVOL") ? bllBase.Double(row["OPTVOL"]) : 0;

				// The CUR-prefixed volumes, brokerage and refunds have their own fields, separate
				// from the FUT and OPT ones, and each is read from its own column.
				objClient.NCURFUTVOL = Table.Columns.Contains("CURFUTVOL") ? bllBase.Double(row["CURFUTVOL"]) : 0;
				objClient.NCUROPTVOL = Table.Columns.Contains("CUROPTVOL") ? bllBase.Double(row["CUROPTVOL"]) : 0;
				objClient.NCURFUTBROK = Table.Columns.Contains("CURFUTBROK") ? bllBase.Double(row["CURFUTBROK"]) : 0;
				objClient.NCUROPTBROK = Table.Columns.Contains("CUROPTBROK") ? bllBase.Double(row["CUROPTBROK"]) : 0;

				objClient.NFUTBROK = Table.Columns.Contains("FUTBROK") ? bllBase.Double(row["FUTBROK"]) : 0;
				objClient.NOPTBROK = Table.Columns.Contains("OPTBROK") ? bllBase.Double(row["OPTBROK"]) : 0;
				objClient.NJOBBROK = Table.Columns.Contains("JOBBROK") ? bllBase.Double(row["JOBBROK"]) : 0;
				objClient.NCURFUTNETBROK = Table.Columns.Contains("CURFUTNETBROK") ? bllBase.Double(row["CURFUTNETBROK"]) : 0;
				objClient.NCUROPTNETBROK = Table.Columns.Contains("CUROPTNETBROK") ? bllBase.Double(row["CUROPTNETBROK"]) : 0;

				objClient.NFUTNETBROK = Table.Columns.Contains("FUTNETBROK") ? bllBase.Double(row["FUTNETBROK"]) : 0;
				objClient.NOPTNETBROK = Table.Columns.Contains("OPTNETBROK") ? bllBase.Double(row["OPTNETBROK"]) : 0;
				objClient.NJOBNETBROK = Table.Columns.Contains("JOBNETBROK") ? bllBase.Double(row["JOBNETBROK"]) : 0;
				objClient.NDELNETBROK = Table.Columns.Contains("DELNETBROK") ? bllBase.Double(row["DELNETBROK"]) : 0;

				// Percentage fields are copied as the result set supplies them. None is computed
				// here from the volume or brokerage fields above.
				objClient.NJOBPER = Table.Columns.Contains("JOBPER") ? bllBase.Double(row["JOBPER"]) : 0;
				objClient.NDELPER = Table.Columns.Contains("DELPER") ? bllBase.Double(row["DELPER"]) : 0;
				objClient.NFUTPER = Table.Columns.Contains("FUTPER") ? bllBase.Double(row["FUTPER"]) : 0;
				objClient.NOPTPER = Table.Columns.Contains("OPTPER") ? bllBase.Double(row["OPTPER"]) : 0;
				objClient.NTOTPER = Table.Columns.Contains("TOTPER") ? bllBase.Double(row["TOTPER"]) : 0;
				objClient.NCURFUTPER = Table.Columns.Contains("CURFUTPER") ? bllBase.Double(row["CURFUTPER"]) : 0;
				objClient.NCUROPTPER = Table.Columns.Contains("CUROPTPER") ? bllBase.Double(row["CUROPTPER"]) : 0;

				objClient.NINCLBROK = Table.Columns.Contains("INCLBROK") ? bllBase.Double(row["INCLBROK"]) : 0;
				objClient.NREFUND = Table.Columns.Contains("REFUND") ? bllBase.Double(row["REFUND"]) : 0;
				objClient.NJOBREFUND = Table.Columns.Contains("JOBREFUND") ? bllBase.Double(row["JOBREFUND"]) : 0;
				objClient.NDELREFUND = Table.Columns.Contains("DELREFUND") ? bllBase.Double(row["DELREFUND"]) : 0;

				objClient.NFUTREFUND = Table.Columns.Contains("FUTREFUND") ? bllBase.Double(row["FUTREFUND"]) : 0;
				objClient.NOPTREFUND = Table.Columns.Contains("OPTREFUND") ? bllBase.Double(row["OPTREFUND"]) : 0;
				objClient.NCURFUTREFUND = Table.Columns.Contains("CURFUTREFUND") ? bllBase.Double(row["CURFUTREFUND"]) : 0;
				objClient.NCUROPTREFUND = Table.Columns.Contains("CUROPTREFUND") ? bllBase.Double(row["CUROPTREFUND"]) : 0;
				// NETBROKERAGE is read directly and is not summed here from the per-segment net
				// brokerage fields read above.
				objClient.NNETBROKERAGE = Table.Columns.Contains("NETBROKERAGE") ? bllBase.Double(row["NETBROKERAGE"]) : 0;
				// Region and zone codes and names, and the branch name, are optional text columns
				// with the same empty-string fallback.
				objClient.CROCODE = Table.Columns.Contains("ROCODE") ? (bllBase.String(row["ROCODE"], true) ?? "") : "";
				objClient.CZOCODE = Table.Columns.Contains("ZOCODE") ? (bllBase.String(row["ZOCODE"], true) ?? "") : "";
				objClient.CRONAME = Table.Columns.Contains("RONAME") ? (bllBase.String(row["RONAME"], true) ?? "") : "";
				objClient.CZONAME = Table.Columns.Contains("ZONAME") ? (bllBase.String(row["ZONAME"], true) ?? "") : "";
				objClient.CBRANCHNAME = Table.Columns.Contains("BRANCHNAME") ? (bllBase.String(row["BRANCHNAME"], true) ?? "") : "";
				// These column names keep their N prefix in the result set, unlike the earlier
				// percentage columns. So JOBPER and NNETJOBPER are distinct columns feeding
				// distinct fields.
				objClient.NNETJOBPER = Table.Columns.Contains("NNETJOBPER") ? bllBase.Double(row["NNETJOBPER"]) : 0;
				objClient.NNETDELPER = Table.Columns.Contains("NNETDELPER") ? bllBase.Double(row["NNETDELPER"]) : 0;
				objClient.NNETFUTPER = Table.Columns.Contains("NNETFUTPER") ? bllBase.Double(row["NNETFUTPER"]) : 0;
				objClient.NNETOPTPER = Table.Columns.Contains("NNETOPTPER") ? bllBase.Double(row["NNETOPTPER"]) : 0;
				objClient.NNETTOTPER = Table.Columns.Contains("NNETTOTPER") ? bllBase.Double(row["NNETTOTPER"]) : 0;
				objClient.NNETCURFUTPER = Table.Columns.Contains("NNETCURFUTPER") ? bllBase.Double(row["NNETCURFUTPER"]) : 0;
				objClient.NNETCUROPTPER = Table.Columns.Contains("NNETCUROPTPER") ? bllBase.Double(row["NNETCUROPTPER"]) : 0;

				// Every string set after the initializer is non-null. Every numeric field holds
				// either the column's converted value or 0.
				return objClient;
			}
		}
	}
}
