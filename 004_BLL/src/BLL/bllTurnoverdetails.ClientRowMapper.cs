/*
 * Turns ADO.NET DataTable rows into model lists, one new object per row and in row order.
 * fnEmailStatusSC maps each row through a delegate that is bound once to the shared
 * ClientRowMapper.Instance and then stored in a static field. FillTurnSc maps each row through a
 * TotalsHolder created for that call. The ClientRowMapper methods look up every column name with
 * Reports.StringTable.Get, using integer keys. They read text columns with BLLConverter.GetString
 * and numeric columns with BLLConverter.GetDouble.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using Model;

namespace BLL
{
	public partial class bllTurnoverdetails : BllDisposable
	{
		/// <summary>
		/// Builds one EmailLogGrid per row of dataTable. Nothing catches exceptions here, so a null
		/// table throws a NullReferenceException at dataTable.Rows to the caller.
		/// </summary>
		public List<EmailLogGrid> fnEmailStatusSC(DataTable dataTable)
		{
			// This empty list is replaced by the mapped result, so a table with zero rows still
			// returns an empty list rather than null.
			List<EmailLogGrid> list = new List<EmailLogGrid>();
			try
			{
				// On the first call EmailLogGridMapper is null, so the ?? assignment binds
				// ToEmailLogGrid on the shared Instance and stores it; later calls reuse the
				// stored delegate. A table of 3 rows yields a list of 3 items in row order.
				list = dataTable.Rows.Cast<DataRow>().Select(ClientRowMapper.EmailLogGridMapper ?? (ClientRowMapper.EmailLogGridMapper = ClientRowMapper.Instance.ToEmailLogGrid)).ToList<EmailLogGrid>();
			}
			finally
			{
			}
			return list;
		}

		/// <summary>
		/// Unlike fnEmailStatusSC, this returns null rather than an empty list when vDataTable is
		/// null, so callers must check for null.
		/// </summary>
		public List<ModTurnoverGridDeSC> FillTurnSc(DataTable vDataTable)
		{
			// A new holder is created for every call. Its table and its totalValue, cleared to
			// null below, therefore start fresh for each table instead of being shared between
			// calls.
			TotalsHolder totals = new TotalsHolder();
			totals.totalsTable = vDataTable;
			List<ModTurnoverGridDeSC> list = null;
			totals.totalValue = null;
			try
			{
				// A null table skips mapping and leaves list as null. A table with no rows gives
				// an empty list.
				if (totals.totalsTable != null)
				{
					// Each row goes through the holder's MapRow, which has access to the holder's
					// table and totalValue fields. ToList runs the mapping for every row before
					// the method returns.
					list = totals.totalsTable.Rows.Cast<DataRow>().Select<DataRow, ModTurnoverGridDeSC>(totals.MapRow).ToList<ModTurnoverGridDeSC>();
				}
			}
			finally
			{
			}
			// Either null (no table) or a list with one entry per row.
			return list;
		}

		[Serializable]
		private sealed partial class ClientRowMapper
		{
			/// <summary>
			/// Static, so each delegate is shared by every bllTurnoverdetails instance. In this
			/// file, only EmailLogGridMapper is filled, lazily on first use in fnEmailStatusSC.
			/// </summary>
			public static Func<DataRow, ModSebiMtfBrow> SebiMtfBrowMapper;
			public static Func<DataRow, ModSebimtf> SebimtfMapper;
			public static Func<DataRow, ModCollateral> CollateralMapper;
			public static Func<DataRow, ModFundMTM> FundMtmMapper;
			/// <summary>
			/// These two filters and the two string selectors have element types that differ from
			/// the DataRow mappers around them.
			/// </summary>
			public static Func<getClientlisttable, bool> ClientListFilter;
			public static Func<DataRow, string> RowStringSelectorA;
			public static Func<DataRow, string> RowStringSelectorB;
			public static Func<GetProductMaster, bool> ProductMasterFilter;
			public static Func<DataRow, EmailLogGrid> EmailLogGridMapper;
			/// <summary>
			/// Single shared instance that cached delegates such as EmailLogGridMapper are bound
			/// to. The mapping methods shown here use only their row argument.
			/// </summary>
			public static readonly ClientRowMapper Instance = new ClientRowMapper();

			/// <summary>
			/// Maps one row to a ModSebiMtfBrow that carries the client's code and name, the
			/// hierarchy codes and names, and the balance and exposure figures. Each column name
			/// comes from Reports.StringTable.Get. Text fields use GetString and numeric fields use
			/// GetDouble.
			/// </summary>
			internal ModSebiMtfBrow MapSebiMtfBrow(DataRow dr)
			{
				return new ModSebiMtfBrow
				{
					CCLIENTCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(31232)),
					CCLIENTNAME = BLLConverter.GetString(dr, Reports.StringTable.Get(31255)),
					CBRANCHCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(107871)),
					CFAMILY = BLLConverter.GetString(dr, Reports.StringTable.Get(257063)),
					CTERMCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(193189)),
					CSUBFAMILY = BLLConverter.GetString(dr, Reports.StringTable.Get(193492)),
					CDEALERCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(193145)),
					CTEAMLEADER = BLLConverter.GetString(dr, Reports.StringTable.Get(193513)),
					CINTRODUCERCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(193536)),
					CRELATIONSHIPCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(193567)),
					CREGIONCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(716597)),
					CREGIONNAME = BLLConverter.GetString(dr, Reports.StringTable.Get(716620)),
					CZONALCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(717161)),
					CZONALNAME = BLLConverter.GetString(dr, Reports.StringTable.Get(717213)),
					CBRANCHNAME = BLLConverter.GetString(dr, Reports.StringTable.Get(306172)),
					CFAMILYNAME = BLLConverter.GetString(dr, Reports.StringTable.Get(719050)),
					CSUBFAMILYNAME = BLLConverter.GetString(dr, Reports.StringTable.Get(718982)),
					CDEALERNAME = BLLConverter.GetString(dr, Reports.StringTable.Get(608399)),
					CTEAMLEADERNAME = BLLConverter.GetString(dr, Reports.StringTable.Get(716674)),
					CINTRODUCERNAME = BLLConverter.GetString(dr, Reports.StringTable.Get(716705)),
					CRELATIONSHIPNAME = BLLConverter.GetString(dr, Reports.StringTable.Get(1034386)),
					CNATIONALHEADCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(1034421)),
					CNATIONALHEADNAME = BLLConverter.GetString(dr, Reports.StringTable.Get(1034456)),
					CREGIONALHEADCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(1034491)),
					CREGIONALHEADNAME = BLLConverter.GetString(dr, Reports.StringTable.Get(1034526)),
					CREGIONALMANAGERCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(1034561)),
					CREGIONALMANAGERNAME = BLLConverter.GetString(dr, Reports.StringTable.Get(1034602)),
					CAREAMANAGERCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(1034643)),
					CAREAMANAGERNAME = BLLConverter.GetString(dr, Reports.StringTable.Get(1034676)),
					CBRANCHMANAGERCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(1034709)),
					CBRANCHMANAGERNAME = BLLConverter.GetString(dr, Reports.StringTable.Get(1034746)),
					CCLUSTERHEADCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(1034783)),
					CCLUSTERHEADNAME = BLLConverter.GetString(dr, Reports.StringTable.Get(1034816)),
					CTEAMMANAGERCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(1034849)),
					CTEAMMANAGERNAME = BLLConverter.GetString(dr, Reports.StringTable.Get(1034882)),
					NFINALBALANCE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(290877)),
					NSEBIMTFCOLLATERAL = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1208151)),
					NTLESS1POSITION = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1397774)),
					NFOMARGIN = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1096790)),
					NFUNDEDSTOCKS = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1111519)),
					NSEBIMTFMTM = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1397805)),
					NSELLVAL = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1397828)),
					NT1POSITION = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1397845)),
					NACTGROSSEXPOSURE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1397868)),
					NCOMFORTPER = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1397903)),
					NCOMFORTVALUE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1397926)),
					NNETEXPOSURE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1054488)),
					NMTFBALANCE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1397953)),
					NOTHERBALANCE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1397986)),
					NSHORTFALLAMT = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1208835)),
					NVARMARGIN = BLLConverter.GetDouble(dr, Reports.StringTable.Get(965726)),
					NSEBIMTFCOLLATBVAL = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1208188)),
					NTDAYMTFBALANCE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1398023))
				};
			}

			/// <summary>
			/// Uses the same column keys as MapSebiMtfBrow for client code, client name and branch
			/// code, and for the shared numeric fields. It skips the hierarchy columns. It also
			/// reads two balance columns that MapSebiMtfBrow does not read: NMTFMARGINBALANCE and
			/// NMTFLEDBALANCE.
			/// </summary>
			internal ModSebimtf MapSebimtfRow(DataRow dr)
			{
				return new ModSebimtf
				{
					CCLIENTCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(31232)),
					CCLIENTNAME = BLLConverter.GetString(dr, Reports.StringTable.Get(31255)),
					CBRANCHCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(107871)),
					NFINALBALANCE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(290877)),
					NSEBIMTFCOLLATERAL = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1208151)),
					NTLESS1POSITION = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1397774)),
					NFOMARGIN = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1096790)),
					NFUNDEDSTOCKS = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1111519)),
					NSEBIMTFMTM = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1397805)),
					NSELLVAL = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1397828)),
					NT1POSITION = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1397845)),
					NACTGROSSEXPOSURE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1397868)),
					NCOMFORTPER = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1397903)),
					NCOMFORTVALUE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1397926)),
					NNETEXPOSURE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1054488)),
					NMTFBALANCE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1397953)),
					NMTFMARGINBALANCE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1398054)),
					NMTFLEDBALANCE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(829380)),
					NOTHERBALANCE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1397986)),
					NSHORTFALLAMT = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1208835)),
					NVARMARGIN = BLLConverter.GetDouble(dr, Reports.StringTable.Get(965726)),
					NSEBIMTFCOLLATBVAL = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1208188)),
					NTDAYMTFBALANCE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1398023))
				};
			}

			/// <summary>
			/// Maps one row to a per-scrip ModCollateral. NSEBIMTFCOLLATERAL and NSEBIMTFCOLLATBVAL
			/// use the same keys as the client-level mappers, so these fields read the same column
			/// names. The code fields and exchange fields are read as strings.
			/// </summary>
			internal ModCollateral MapCollateral(DataRow dr)
			{
				return new ModCollateral
				{
					CCLIENTCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(31232)),
					CSCRIPCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(204161)),
					CSCRIPNAME = BLLConverter.GetString(dr, Reports.StringTable.Get(204140)),
					NMARKETRATE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(290186)),
					NVALFACTOR = BLLConverter.GetDouble(dr, Reports.StringTable.Get(290209)),
					NELMRATE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1155774)),
					NPERSONALVALFACTOR = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1398089)),
					NSEBIMTFCOLLATQTY = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1398126)),
					NSEBIMTFCOLLATERAL = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1208151)),
					NSEBIMTFCOLLATBVAL = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1208188)),
					CISINCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(204532)),
					cNseseries = BLLConverter.GetString(dr, Reports.StringTable.Get(216097)),
					cNseSymbol = BLLConverter.GetString(dr, Reports.StringTable.Get(1203215)),
					cBsecode = BLLConverter.GetString(dr, Reports.StringTable.Get(216059))
				};
			}

			/// <summary>
			/// Maps one row to a per-scrip ModFundMTM. The client, scrip, rate, ISIN and exchange
			/// fields use the same keys as MapCollateral. NSEBIMTFMTM and NVARMARGIN use the same
			/// keys as the client-level mappers, so each of these fields reads one column name
			/// across all the mappers that include it.
			/// </summary>
			internal ModFundMTM MapFundMtm(DataRow dr)
			{
				return new ModFundMTM
				{
					CCLIENTCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(31232)),
					CSCRIPCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(204161)),
					CSCRIPNAME = BLLConverter.GetString(dr, Reports.StringTable.Get(204140)),
					NMARKETRATE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(290186)),
					NSEBIMTFTODEL = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1208808)),
					NSEBIMTFDEMATCOST = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1398161)),
					NSEBIMTFMARKETVALUE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1398196)),
					NSEBIMTFMTM = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1397805)),
					NELMRATE = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1155774)),
					NTTIMES = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1383110)),
					NVALFACTOR = BLLConverter.GetDouble(dr, Reports.StringTable.Get(290209)),
					NVARMARGIN = BLLConverter.GetDouble(dr, Reports.StringTable.Get(965726)),
					NOSSTOCK = BLLConverter.GetDouble(dr, Reports.StringTable.Get(1383214)),
					CISINCODE = BLLConverter.GetString(dr, Reports.StringTable.Get(204532)),
					cNseseries = BLLConverter.GetString(dr, Reports.StringTable.Get(216097)),
					cNseSymbol = BLLConverter.GetString(dr, Reports.StringTable.Get(1203215)),
					cBsecode = BLLConverter.GetString(dr, Reports.StringTable.Get(216059))
				};
			}
		}
	}
}
