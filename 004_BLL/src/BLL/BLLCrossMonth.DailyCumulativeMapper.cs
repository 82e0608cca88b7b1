/*
 * Turns one DataRow into a new ModDailyCumulativeCompSC by copying named columns into same-named
 * properties. The work runs inside the nested CrossMonthContext and uses two of its members. Table
 * decides which columns exist. bllBase does every value conversion. Six code and name properties
 * are read as strings, and all the others are read as doubles. Any column that Table lacks leaves
 * its property at an empty string or zero, so a result set with fewer columns still maps without
 * error. Because of this, Table and bllBase must both be set on the context before any row is
 * mapped.
 */
using System.Data;
using Model;

namespace BLL
{
	public partial class BLLCrossMonth : BllDisposable
	{
		private sealed partial class CrossMonthContext
		{
			/// <summary>
			/// Reads a single row and returns a fully populated model, so callers mapping a whole
			/// table invoke it once per row. The column check is made against the context's Table,
			/// not against the row's own table. The row therefore has to come from a table that has
			/// every column Table has. If it does not, the DataRow name indexer throws
			/// ArgumentException for the first column that is missing from the row's table. Every
			/// property is assigned in one object initializer, so a conversion exception from
			/// bllBase for any column aborts the whole row and no partial model is returned.
			/// </summary>
			internal ModDailyCumulativeCompSC MapDailyCumulativeRow(DataRow row)
			{
				// Each property follows the same pattern: test Table.Columns.Contains for its
				// column name, then convert the cell, or fall back to a default. String cells pass
				// through bllBase.String with true, and a null result is turned into "" by the ??
				// operator. Numeric cells take whatever bllBase.Double returns. For example, with
				// a table holding only CBRANCHCODE and NCASHTRADES, CBRANCHCODE gets the converted
				// branch code and NCASHTRADES gets the converted trade count. The other five
				// string properties become "" and every remaining number becomes 0. A missing
				// column and a real zero look the same in the result.
				ModDailyCumulativeCompSC dr = new ModDailyCumulativeCompSC()
				{
					CBRANCHCODE = Table.Columns.Contains("CBRANCHCODE") ? bllBase.String(row["CBRANCHCODE"], true) ?? "" : "",
					CBRANCHNAME = Table.Columns.Contains("CBRANCHNAME") ? bllBase.String(row["CBRANCHNAME"], true) ?? "" : "",
					CROCODE = Table.Columns.Contains("CROCODE") ? bllBase.String(row["CROCODE"], true) ?? "" : "",
					CZOCODE = Table.Columns.Contains("CZOCODE") ? bllBase.String(row["CZOCODE"], true) ?? "" : "",
					CRONAME = Table.Columns.Contains("CRONAME") ? bllBase.String(row["CRONAME"], true) ?? "" : "",
					CZONAME = Table.Columns.Contains("CZONAME") ? bllBase.String(row["CZONAME"], true) ?? "" : "",
					NCASHCLIENTS = Table.Columns.Contains("NCASHCLIENTS") ? bllBase.Double(row["NCASHCLIENTS"]) : 0,
					NFOCLIENTS = Table.Columns.Contains("NFOCLIENTS") ? bllBase.Double(row["NFOCLIENTS"]) : 0,
					NDERCLIENTS = Table.Columns.Contains("NDERCLIENTS") ? bllBase.Double(row["NDERCLIENTS"]) : 0,
					NCURFOCLIENTS = Table.Columns.Contains("NCURFOCLIENTS") ? bllBase.Double(row["NCURFOCLIENTS"]) : 0,
					NCASHTRADES = Table.Columns.Contains("NCASHTRADES") ? bllBase.Double(row["NCASHTRADES"]) : 0,
					NFOTRADES = Table.Columns.Contains("NFOTRADES") ? bllBase.Double(row["NFOTRADES"]) : 0,
					NTOTALTRADES = Table.Columns.Contains("NTOTALTRADES") ? bllBase.Double(row["NTOTALTRADES"]) : 0,
					NDERTOTALTRADES = Table.Columns.Contains("NDERTOTALTRADES") ? bllBase.Double(row["NDERTOTALTRADES"]) : 0,
					NCURTOTALTRADES = Table.Columns.Contains("NCURTOTALTRADES") ? bllBase.Double(row["NCURTOTALTRADES"]) : 0,
					NCASHDAILYVOL = Table.Columns.Contains("NCASHDAILYVOL") ? bllBase.Double(row["NCASHDAILYVOL"]) : 0,
					NDAILYCASHPIEPER = Table.Columns.Contains("NDAILYCASHPIEPER") ? bllBase.Double(row["NDAILYCASHPIEPER"]) : 0,
					NDAILYCASHBROKERAGE = Table.Columns.Contains("NDAILYCASHBROKERAGE") ? bllBase.Double(row["NDAILYCASHBROKERAGE"]) : 0,
					NDAILYCASHPIEBROKPER = Table.Columns.Contains("NDAILYCASHPIEBROKPER") ? bllBase.Double(row["NDAILYCASHPIEBROKPER"]) : 0,
					NDAILYCASHBROKPER = Table.Columns.Contains("NDAILYCASHBROKPER") ? bllBase.Double(row["NDAILYCASHBROKPER"]) : 0,
					NCASHTOTALVOL = Table.Columns.Contains("NCASHTOTALVOL") ? bllBase.Double(row["NCASHTOTALVOL"]) : 0,
					NCASHPIEPER = Table.Columns.Contains("NCASHPIEPER") ? bllBase.Double(row["NCASHPIEPER"]) : 0,
					NCASHBROKERAGE = Table.Columns.Contains("NCASHBROKERAGE") ? bllBase.Double(row["NCASHBROKERAGE"]) : 0,
					NCASHPIEBROKPER = Table.Columns.Contains("NCASHPIEBROKPER") ? bllBase.Double(row["NCASHPIEBROKPER"]) : 0,
					NCASHBROKPER = Table.Columns.Contains("NCASHBROKPER") ? bllBase.Double(row["NCASHBROKPER"]) : 0,
					NDERDAILYVOL = Table.Columns.Contains("NDERDAILYVOL") ? bllBase.Double(row["NDERDAILYVOL"]) : 0,
					NDERVOLPIEPER = Table.Columns.Contains("NDERVOLPIEPER") ? bllBase.Double(row["NDERVOLPIEPER"]) : 0,
					NDERDAILYBROKERAGE = Table.Columns.Contains("NDERDAILYBROKERAGE") ? bllBase.Double(row["NDERDAILYBROKERAGE"]) : 0,
					NDERDAILYBROKPIEPER = Table.Columns.Contains("NDERDAILYBROKPIEPER") ? bllBase.Double(row["NDERDAILYBROKPIEPER"]) : 0,
					NDERDAILYPER = Table.Columns.Contains("NDERDAILYPER") ? bllBase.Double(row["NDERDAILYPER"]) : 0,
					NDERTOTALVOL = Table.Columns.Contains("NDERTOTALVOL") ? bllBase.Double(row["NDERTOTALVOL"]) : 0,
					NDERTOTALPIEPER = Table.Columns.Contains("NDERTOTALPIEPER") ? bllBase.Double(row["NDERTOTALPIEPER"]) : 0,
					NDERBROKERAGE = Table.Columns.Contains("NDERBROKERAGE") ? bllBase.Double(row["NDERBROKERAGE"]) : 0,
					NDERPIEPER = Table.Columns.Contains("NDERPIEPER") ? bllBase.Double(row["NDERPIEPER"]) : 0,
					NDERPER = Table.Columns.Contains("NDERPER") ? bllBase.Double(row["NDERPER"]) : 0,
					NTOTDAILYVOL = Table.Columns.Contains("NTOTDAILYVOL") ? bllBase.Double(row["NTOTDAILYVOL"]) : 0,
					NTOTDAILYBROK = Table.Columns.Contains("NTOTDAILYBROK") ? bllBase.Double(row["NTOTDAILYBROK"]) : 0,
					NPIEPER = Table.Columns.Contains("NPIEPER") ? bllBase.Double(row["NPIEPER"]) : 0,
					NPER = Table.Columns.Contains("NPER") ? bllBase.Double(row["NPER"]) : 0,
					NTOTALVOL = Table.Columns.Contains("NTOTALVOL") ? bllBase.Double(row["NTOTALVOL"]) : 0,
					NTOTALBROKERAGE = Table.Columns.Contains("NTOTALBROKERAGE") ? bllBase.Double(row["NTOTALBROKERAGE"]) : 0,
					NTOTALPIEPER = Table.Columns.Contains("NTOTALPIEPER") ? bllBase.Double(row["NTOTALPIEPER"]) : 0,
					NTOTBROKPIEPER = Table.Columns.Contains("NTOTBROKPIEPER") ? bllBase.Double(row["NTOTBROKPIEPER"]) : 0,
					NTOTBROKPER = Table.Columns.Contains("NTOTBROKPER") ? bllBase.Double(row["NTOTBROKPER"]) : 0,
					NDAILYFUTVOL = Table.Columns.Contains("NDAILYFUTVOL") ? bllBase.Double(row["NDAILYFUTVOL"]) : 0,
					NDAILYFUTBROK = Table.Columns.Contains("NDAILYFUTBROK") ? bllBase.Double(row["NDAILYFUTBROK"]) : 0,
					NDAILYFUTBROKPIEPER = Table.Columns.Contains("NDAILYFUTBROKPIEPER") ? bllBase.Double(row["NDAILYFUTBROKPIEPER"]) : 0,
					NDAILFUTPIEPER = Table.Columns.Contains("NDAILFUTPIEPER") ? bllBase.Double(row["NDAILFUTPIEPER"]) : 0,
					NDAILYFUTBROKPER = Table.Columns.Contains("NDAILYFUTBROKPER") ? bllBase.Double(row["NDAILYFUTBROKPER"]) : 0,
					NFUTVOL = Table.Columns.Contains("NFUTVOL") ? bllBase.Double(row["NFUTVOL"]) : 0,
					NFUTBROKERAGE = Table.Columns.Contains("NFUTBROKERAGE") ? bllBase.Double(row["NFUTBROKERAGE"]) : 0,
					NFUTBROKPIEPER = Table.Columns.Contains("NFUTBROKPIEPER") ? bllBase.Double(row["NFUTBROKPIEPER"]) : 0,
					NFUTPIEPER = Table.Columns.Contains("NFUTPIEPER") ? bllBase.Double(row["NFUTPIEPER"]) : 0,
					NFUTBROKPER = Table.Columns.Contains("NFUTBROKPER") ? bllBase.Double(row["NFUTBROKPER"]) : 0,
					NDAYOPTVOL = Table.Columns.Contains("NDAYOPTVOL") ? bllBase.Double(row["NDAYOPTVOL"]) : 0,
					NDAYOPTBROK = Table.Columns.Contains("NDAYOPTBROK") ? bllBase.Double(row["NDAYOPTBROK"]) : 0,
					NDAILOPTBROKPIEPER = Table.Columns.Contains("NDAILOPTBROKPIEPER") ? bllBase.Double(row["NDAILOPTBROKPIEPER"]) : 0,
					NDAILOPTPER = Table.Columns.Contains("NDAILOPTPER") ? bllBase.Double(row["NDAILOPTPER"]) : 0,
					NDAYOPTPIERPER = Table.Columns.Contains("NDAYOPTPIERPER") ? bllBase.Double(row["NDAYOPTPIERPER"]) : 0,
					NTILLDAYOPTVOL = Table.Columns.Contains("NTILLDAYOPTVOL") ? bllBase.Double(row["NTILLDAYOPTVOL"]) : 0,
					NTILLDAYOPTBROK = Table.Columns.Contains("NTILLDAYOPTBROK") ? bllBase.Double(row["NTILLDAYOPTBROK"]) : 0,
					NOPTPIERPER = Table.Columns.Contains("NOPTPIERPER") ? bllBase.Double(row["NOPTPIERPER"]) : 0,
					NOPTBROKPIEPER = Table.Columns.Contains("NOPTBROKPIEPER") ? bllBase.Double(row["NOPTBROKPIEPER"]) : 0,
					NOPTPER = Table.Columns.Contains("NOPTPER") ? bllBase.Double(row["NOPTPER"]) : 0,
					NDAILYCURFUTVOL = Table.Columns.Contains("NDAILYCURFUTVOL") ? bllBase.Double(row["NDAILYCURFUTVOL"]) : 0,
					NDAILYCURFUTBROK = Table.Columns.Contains("NDAILYCURFUTBROK") ? bllBase.Double(row["NDAILYCURFUTBROK"]) : 0,
					NDAILYCURFUTBROKPIEPER = Table.Columns.Contains("NDAILYCURFUTBROKPIEPER") ? bllBase.Double(row["NDAILYCURFUTBROKPIEPER"]) : 0,
					NDAILYCURFUTPIEPER = Table.Columns.Contains("NDAILYCURFUTPIEPER") ? bllBase.Double(row["NDAILYCURFUTPIEPER"]) : 0,
					NDAILYCURFUTBROKPER = Table.Columns.Contains("NDAILYCURFUTBROKPER") ? bllBase.Double(row["NDAILYCURFUTBROKPER"]) : 0,
					NCURFUTVOL = Table.Columns.Contains("NCURFUTVOL") ? bllBase.Double(row["NCURFUTVOL"]) : 0,
					NCURFUTBROK = Table.Columns.Contains("NCURFUTBROK") ? bllBase.Double(row["NCURFUTBROK"]) : 0,
					NCURFUTBROKPIEPER = Table.Columns.Contains("NCURFUTBROKPIEPER") ? bllBase.Double(row["NCURFUTBROKPIEPER"]) : 0,
					NCURFUTPIEPER = Table.Columns.Contains("NCURFUTPIEPER") ? bllBase.Double(row["NCURFUTPIEPER"]) : 0,
					NCURFUTBROKPER = Table.Columns.Contains("NCURFUTBROKPER") ? bllBase.Double(row["NCURFUTBROKPER"]) : 0,
					NDAILYCUROPTVOL = Table.Columns.Contains("NDAILYCUROPTVOL") ? bllBase.Double(row["NDAILYCUROPTVOL"]) : 0,
					NDAILYCUROPTBROK = Table.Columns.Contains("NDAILYCUROPTBROK") ? bllBase.Double(row["NDAILYCUROPTBROK"]) : 0,
					NDAILYCUROPTBROKPIEPER = Table.Columns.Contains("NDAILYCUROPTBROKPIEPER") ? bllBase.Double(row["NDAILYCUROPTBROKPIEPER"]) : 0,
					NDAILYCUROPTPIEPER = Table.Columns.Contains("NDAILYCUROPTPIEPER") ? bllBase.Double(row["NDAILYCUROPTPIEPER"]) : 0,
					NDAILYCUROPTBROKPER = Table.Columns.Contains("NDAILYCUROPTBROKPER") ? bllBase.Double(row["NDAILYCUROPTBROKPER"]) : 0,
					NCUROPTVOL = Table.Columns.Contains("NCUROPTVOL") ? bllBase.Double(row["NCUROPTVOL"]) : 0,
					NCUROPTBROK = Table.Columns.Contains("NCUROPTBROK") ? bllBase.Double(row["NCUROPTBROK"]) : 0,
					NCUROPTBROKPIEPER = Table.Columns.Contains("NCUROPTBROKPIEPER") ? bllBase.Double(row["NCUROPTBROKPIEPER"]) : 0,
					NCUROPTPIEPER = Table.Columns.Contains("NCUROPTPIEPER") ? bllBase.Double(row["NCUROPTPIEPER"]) : 0,
					NCUROPTBROKPER = Table.Columns.Contains("NCUROPTBROKPER") ? bllBase.Double(row["NCUROPTBROKPER"]) : 0,
					NCASHNETBROKERAGE = Table.Columns.Contains("NCASHNETBROKERAGE") ? bllBase.Double(row["NCASHNETBROKERAGE"]) : 0,
					NCASHSUBBROKERAGE = Table.Columns.Contains("NCASHSUBBROKERAGE") ? bllBase.Double(row["NCASHSUBBROKERAGE"]) : 0,
					NDAILYCASHNETBROK = Table.Columns.Contains("NDAILYCASHNETBROK") ? bllBase.Double(row["NDAILYCASHNETBROK"]) : 0,
					NDAILYCASHSUBBROK = Table.Columns.Contains("NDAILYCASHSUBBROK") ? bllBase.Double(row["NDAILYCASHSUBBROK"]) : 0,
					NDAILYFUTNETBROK = Table.Columns.Contains("NDAILYFUTNETBROK") ? bllBase.Double(row["NDAILYFUTNETBROK"]) : 0,
					NDAILYFUTSUBROKERAGE = Table.Columns.Contains("NDAILYFUTSUBROKERAGE") ? bllBase.Double(row["NDAILYFUTSUBROKERAGE"]) : 0,
					NDAILYOPTNETBROK = Table.Columns.Contains("NDAILYOPTNETBROK") ? bllBase.Double(row["NDAILYOPTNETBROK"]) : 0,
					NDAILYOPTSUBROKERAGE = Table.Columns.Contains("NDAILYOPTSUBROKERAGE") ? bllBase.Double(row["NDAILYOPTSUBROKERAGE"]) : 0,
					NDERDAILYNET = Table.Columns.Contains("NDERDAILYNET") ? bllBase.Double(row["NDERDAILYNET"]) : 0,
					NDERDAILYSUBBROK = Table.Columns.Contains("NDERDAILYSUBBROK") ? bllBase.Double(row["NDERDAILYSUBBROK"]) : 0,
					NDERNETBROKERAGE = Table.Columns.Contains("NDERNETBROKERAGE") ? bllBase.Double(row["NDERNETBROKERAGE"]) : 0,
					NDERSUBBROKERAGE = Table.Columns.Contains("NDERSUBBROKERAGE") ? bllBase.Double(row["NDERSUBBROKERAGE"]) : 0,
					NFUTNETBROK = Table.Columns.Contains("NFUTNETBROK") ? bllBase.Double(row["NFUTNETBROK"]) : 0,
					NFUTSUBROKERAGE = Table.Columns.Contains("NFUTSUBROKERAGE") ? bllBase.Double(row["NFUTSUBROKERAGE"]) : 0,
					NNETBROKERAGE = Table.Columns.Contains("NNETBROKERAGE") ? bllBase.Double(row["NNETBROKERAGE"]) : 0,
					NOPTNETBROK = Table.Columns.Contains("NOPTNETBROK") ? bllBase.Double(row["NOPTNETBROK"]) : 0,
					NOPTSUBROKERAGE = Table.Columns.Contains("NOPTSUBROKERAGE") ? bllBase.Double(row["NOPTSUBROKERAGE"]) : 0,
					NSUBBROKERAGE = Table.Columns.Contains("NSUBBROKERAGE") ? bllBase.Double(row["NSUBBROKERAGE"]) : 0,
					NTOTDAILYNETBROK = Table.Columns.Contains("NTOTDAILYNETBROK") ? bllBase.Double(row["NTOTDAILYNETBROK"]) : 0,
					NTOTDAILYSUBBROK = Table.Columns.Contains("NTOTDAILYSUBBROK") ? bllBase.Double(row["NTOTDAILYSUBBROK"]) : 0
				};
				// A fresh instance is built on every call and nothing is kept on the context, so
				// each returned model is independent of the others. Changing one mapped row never
				// affects another. New columns need a matching property and a matching line in the
				// initializer above, or they are silently ignored.
				return dr;
			}
		}
	}
}
