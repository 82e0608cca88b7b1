/*
 * Turns `DataRow`s from query results into model objects for the terminal business layer: trades,
 * pledgees, terminals, file directories and registers of securities. Each mapper looks up its
 * column names at run time with `Reports.StringTable.Get` and numeric keys, then converts each
 * cell with the `bllBase` or `BLLConverter` helpers. The mappers that have a public `SourceTable`
 * field check it for optional columns, so the caller must set that field to the table the rows
 * come from before mapping. `RowMapperCache` reads only the row it is given and needs no table.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using Model;

namespace BLL
{
	public partial class bllTerminal : BllDisposable
	{
		private sealed partial class RowMapperCache
		{
			/// <summary>
			/// Builds a `TcsTradeTransmit` by reading every column through the row's string indexer
			/// with no existence check, so a result set lacking any one of these columns throws
			/// `ArgumentException` instead of leaving the property empty.
			/// </summary>
			internal Model.TcsTradeTransmit MapTradeTransmit(DataRow row)
			{
				// Column names are looked up inline for each property on every call; text fields
				// go through `bllBase.String` and the strike price, quantity and rates through
				// `bllBase.Double`.
				return new Model.TcsTradeTransmit
				{
					CEXCHCODE = bllBase.String(row[Reports.StringTable.Get(204031)], true),
					CORDERNUMBER = bllBase.String(row[Reports.StringTable.Get(206114)], true),
					CORDERTIME = bllBase.String(row[Reports.StringTable.Get(292473)], true),
					CTRADENUMBER = bllBase.String(row[Reports.StringTable.Get(213756)], true),
					CTRADETIME = bllBase.String(row[Reports.StringTable.Get(292494)], true),
					CSCRIPCODE = bllBase.String(row[Reports.StringTable.Get(204161)], true),
					NSTRIKEPRICE = bllBase.Double(row[Reports.StringTable.Get(207370)]),
					COPTIONTYPE = bllBase.String(row[Reports.StringTable.Get(207420)], true),
					CSCRIPNAME = bllBase.String(row[Reports.StringTable.Get(204140)], true),
					CCLIENTCODE = bllBase.String(row[Reports.StringTable.Get(31232)], true),
					CCLIENTNAME = bllBase.String(row[Reports.StringTable.Get(31255)], true),
					CTERMINALCODE = bllBase.String(row[Reports.StringTable.Get(205875)], true),
					CTERMINAL = bllBase.String(row[Reports.StringTable.Get(1226174)], true),
					CCTCLTERMINALID = bllBase.String(row[Reports.StringTable.Get(1105018)], true),
					CBUYSELL = bllBase.String(row[Reports.StringTable.Get(205829)], true),
					NQUANTITY = bllBase.Double(row[Reports.StringTable.Get(10432)]),
					NMARKETRATE = bllBase.Double(row[Reports.StringTable.Get(290186)]),
					NNETRATE = bllBase.Double(row[Reports.StringTable.Get(10554)]),
					COLDCLIENTID = bllBase.String(row[Reports.StringTable.Get(1100589)], true),
					CTRANSACTIONTYPE = bllBase.String(row[Reports.StringTable.Get(991011)], true),
					CTRADESTATUS = bllBase.String(row[Reports.StringTable.Get(1226193)], true),
					CREASONFORFAILURE = bllBase.String(row[Reports.StringTable.Get(1226218)], true)
				};
			}

			/// <summary>
			/// Maps the three pledgee fields through `BLLConverter.GetString(row, name)`, which
			/// takes the row and column name rather than an indexed cell value.
			/// </summary>
			internal Model.scPledgeeMst MapPledgeeMaster(DataRow row)
			{
				// The column names are looked up once into locals before the initializer uses
				// them.
				string cdpcode = Reports.StringTable.Get(1226253);
				string cdpid = Reports.StringTable.Get(1226268);
				string cpledgeename = Reports.StringTable.Get(1226279);
				return new Model.scPledgeeMst
				{
					Cdpcode = BLLConverter.GetString(row, cdpcode),
					Cdpid = BLLConverter.GetString(row, cdpid),
					Cpledgeename = BLLConverter.GetString(row, cpledgeename)
				};
			}
		}

		/// <summary>
		/// Maps terminal rows and also records where each row sits in `SourceTable`, so it needs
		/// that table assigned before use.
		/// </summary>
		private sealed class TerminalEntityMapper
		{
			/// <summary>
			/// Set by the caller to the table whose rows are passed to `MapTerminal`; if it is left
			/// null, the row-number lookup throws `NullReferenceException`.
			/// </summary>
			public DataTable SourceTable;

			public TerminalEntityMapper()
			{
			}

			/// <summary>
			/// Resolves all nineteen column names first, then reads each one directly from the row,
			/// so every one of them must exist in the result set.
			/// </summary>
			internal Model.TerminalEntity MapTerminal(DataRow row)
			{
				string firmNumber = Reports.StringTable.Get(615812);
				string exchange = Reports.StringTable.Get(193059);
				string terminalName = Reports.StringTable.Get(1225455);
				string clientCode = Reports.StringTable.Get(502110);
				string leftChar = Reports.StringTable.Get(1225468);
				string rightChar = Reports.StringTable.Get(1225487);
				string proClientCode = Reports.StringTable.Get(1225508);
				string includeExclude = Reports.StringTable.Get(1225529);
				string transactionBeginWith = Reports.StringTable.Get(1225546);
				string character = Reports.StringTable.Get(1225561);
				string appearanceString = Reports.StringTable.Get(1225582);
				string deliveryClientCode = Reports.StringTable.Get(1225601);
				string perticularProduct = Reports.StringTable.Get(1225618);
				string productDescription = Reports.StringTable.Get(483689);
				string intenalTerminal = Reports.StringTable.Get(1225655);
				string productName = Reports.StringTable.Get(317136);
				string clientName = Reports.StringTable.Get(257042);
				string proClientName = Reports.StringTable.Get(1226304);
				string deliveryClientName = Reports.StringTable.Get(1226331);
				// `NROWNUMBER` is the row's position in `SourceTable.Rows` (for example, the third
				// row gives 2), not a column value; a row from another table gives -1. `LeftChar`,
				// `RightChar` and `ProductDescription` are converted with `bllBase.Int32`, and the
				// rest with `bllBase.String`.
				return new Model.TerminalEntity
				{
					FirmNumber = bllBase.String(row[firmNumber], true),
					Exchange = bllBase.String(row[exchange], true),
					TerminalName = bllBase.String(row[terminalName], true),
					ClientCode = bllBase.String(row[clientCode], true),
					LeftChar = bllBase.Int32(row[leftChar]),
					RightChar = bllBase.Int32(row[rightChar]),
					ProClientCode = bllBase.String(row[proClientCode], true),
					IncludeExclude = bllBase.String(row[includeExclude], true),
					TransactionBeginWith = bllBase.String(row[transactionBeginWith], true),
					Character = bllBase.String(row[character], true),
					AppearanceString = bllBase.String(row[appearanceString], true),
					DeliveryClientCode = bllBase.String(row[deliveryClientCode], true),
					PerticularProduct = bllBase.String(row[perticularProduct], true),
					ProductDescription = bllBase.Int32(row[productDescription]),
					IntenalTerminal = bllBase.String(row[intenalTerminal], true),
					NROWNUMBER = SourceTable.Rows.IndexOf(row),
					ProductName = bllBase.String(row[productName], true),
					ClientName = bllBase.String(row[clientName], true),
					ProClientName = bllBase.String(row[proClientName], true),
					DeliveryClientName = bllBase.String(row[deliveryClientName], true)
				};
			}
		}

		/// <summary>
		/// Maps terminal-style rows whose shape varies between result sets, choosing columns
		/// according to which ones `SourceTable` actually has.
		/// </summary>
		private sealed class TerminalEntityColumnMapper
		{
			/// <summary>
			/// Must be the table that owns the rows passed in, because column presence is checked
			/// against this table while values are read from the row.
			/// </summary>
			public DataTable SourceTable;

			public TerminalEntityColumnMapper()
			{
			}

			/// <summary>
			/// Only four names are cached in locals; the others are looked up inline, sometimes
			/// twice in one expression (once for the check, once for the read).
			/// </summary>
			internal Model.TerminalEntity MapTerminalEntity(DataRow row)
			{
				string clientCode = Reports.StringTable.Get(492997);
				string firmNumber = Reports.StringTable.Get(1226368);
				string terminalCode = Reports.StringTable.Get(205875);
				string clientName = Reports.StringTable.Get(279643);
				// Terminal code, client code and client name fall back to a second column when the
				// first is absent. For example, if a table lacks the usual terminal code column,
				// `CTERMINALCODE` is read from the alternate column instead, and if neither exists
				// the indexer throws. The other checked fields become "" when absent.
				// `tdtransdate`, `nIgnoreCompletely`, `cExchcode` and `cTerminalid` are not
				// checked against the table at all.
				return new Model.TerminalEntity
				{
					CFIRMNUMBER = (SourceTable.Columns.Contains(firmNumber) ? bllBase.String(row[firmNumber], true) : ""),
					CTERMINALCODE = (SourceTable.Columns.Contains(terminalCode) ? bllBase.String(row[terminalCode], true) : bllBase.String(row[Reports.StringTable.Get(1226391)], true)),
					cbankurl = (SourceTable.Columns.Contains(Reports.StringTable.Get(1226400)) ? bllBase.String(row[Reports.StringTable.Get(1226400)], true) : ""),
					ClientCode = (SourceTable.Columns.Contains(clientCode) ? bllBase.String(row[clientCode], true) : bllBase.String(row[Reports.StringTable.Get(1226433)], true)),
					ClientName = (SourceTable.Columns.Contains(clientName) ? bllBase.String(row[clientName], true) : bllBase.String(row[Reports.StringTable.Get(1226452)], true)),
					brcode = (SourceTable.Columns.Contains(Reports.StringTable.Get(746586)) ? bllBase.String(row[Reports.StringTable.Get(746586)], true) : ""),
					tdtransdate = BLLConverter.GetDateTime(row, Reports.StringTable.Get(1226479)),
					cip = (SourceTable.Columns.Contains(Reports.StringTable.Get(1226500)) ? bllBase.String(row[Reports.StringTable.Get(1226500)], true) : ""),
					coperator = (SourceTable.Columns.Contains(Reports.StringTable.Get(1225763)) ? bllBase.String(row[Reports.StringTable.Get(1225763)], true) : ""),
					cdownloaddocresponceurl = (SourceTable.Columns.Contains(Reports.StringTable.Get(1226521)) ? bllBase.String(row[Reports.StringTable.Get(1226521)], true) : ""),
					ccancelesignresponceurl = (SourceTable.Columns.Contains(Reports.StringTable.Get(1226568)) ? bllBase.String(row[Reports.StringTable.Get(1226568)], true) : ""),
					nIgnoreCompletely = BLLConverter.GetInt32(row, Reports.StringTable.Get(1226615)),
					cExchcode = BLLConverter.GetString(row, Reports.StringTable.Get(852596)),
					cTerminalid = BLLConverter.GetString(row, Reports.StringTable.Get(206166))
				};
			}
		}

		/// <summary>
		/// Maps file-directory configuration rows; it needs `SourceTable` only to test for its two
		/// optional columns.
		/// </summary>
		private sealed class FileDirectoryMapper
		{
			public DataTable SourceTable;

			public FileDirectoryMapper()
			{
			}

			/// <summary>
			/// Seven columns are required and read directly, while `cBooktype` and
			/// `coutputfilename` come out as "" when the table lacks them.
			/// </summary>
			internal Model.filedirectory MapFileDirectory(DataRow row)
			{
				string cFiletype = Reports.StringTable.Get(1226650);
				string cExchcode = Reports.StringTable.Get(852596);
				string cBooktypecode = Reports.StringTable.Get(202624);
				string cBooktype = Reports.StringTable.Get(1226669);
				string cfiledirectory = Reports.StringTable.Get(1226686);
				string cfileName = Reports.StringTable.Get(1226715);
				string cbankCode = Reports.StringTable.Get(192163);
				string cfileFormat = Reports.StringTable.Get(795736);
				string coutputfilename = Reports.StringTable.Get(14111);
				return new Model.filedirectory
				{
					cFiletype = bllBase.String(row[cFiletype], true),
					cExchcode = bllBase.String(row[cExchcode], true),
					cBooktypecode = bllBase.String(row[cBooktypecode], true),
					cBooktype = (SourceTable.Columns.Contains(cBooktype) ? bllBase.String(row[cBooktype], true) : ""),
					cfiledirectory = bllBase.String(row[cfiledirectory], true),
					cfileName = bllBase.String(row[cfileName], true),
					cbankcode = bllBase.String(row[cbankCode], true),
					cfileformat = bllBase.String(row[cfileFormat], true),
					coutputfilename = (SourceTable.Columns.Contains(coutputfilename) ? bllBase.String(row[coutputfilename], true) : "")
				};
			}
		}

		/// <summary>
		/// Maps register-of-securities rows from result sets where most columns may be absent.
		/// </summary>
		private sealed class RegOfSecMapper
		{
			public DataTable SourceTable;

			public RegOfSecMapper()
			{
			}

			/// <summary>
			/// Column names are cached first because each optional column's name is used twice:
			/// once in `SourceTable.Columns.Contains` and once in the row read.
			/// </summary>
			internal Model.regofsec MapRegOfSec(DataRow row)
			{
				string cCLIENTCODE = Reports.StringTable.Get(152269);
				string cCLIENTNAME = Reports.StringTable.Get(529137);
				string pANGIR = Reports.StringTable.Get(1226734);
				string nORIGINATEDFROM = Reports.StringTable.Get(1226743);
				string cSCRIPNAME = Reports.StringTable.Get(1226768);
				string nProxycode = Reports.StringTable.Get(1226797);
				string tnPROXYUSERPHONENO1 = Reports.StringTable.Get(1226818);
				string tnPROXYUSERPHONENO2 = Reports.StringTable.Get(1226855);
				string cFAMILY = Reports.StringTable.Get(1226892);
				string cSUBFAMILY = Reports.StringTable.Get(1226929);
				string eXCHCODE = Reports.StringTable.Get(1226966);
				string cSEGMENT = Reports.StringTable.Get(1227005);
				string eGROUP = Reports.StringTable.Get(1227036);
				string dTRADEDATE = Reports.StringTable.Get(1227071);
				string tRANSFERDATE = Reports.StringTable.Get(1227124);
				string dEXPDATE = Reports.StringTable.Get(1227177);
				string cSUBCODE = Reports.StringTable.Get(1227238);
				// Missing text columns default to `Reports.StringTable.Get(8730)` rather than "",
				// and missing numeric columns default to 0. The three date columns (trade,
				// transfer and expiry) are read unconditionally, so they must always be present.
				return new Model.regofsec
				{
					CCLIENTCODE = (SourceTable.Columns.Contains(cCLIENTCODE) ? bllBase.String(row[cCLIENTCODE], true) : Reports.StringTable.Get(8730)),
					CCLIENTNAME = (SourceTable.Columns.Contains(cCLIENTNAME) ? bllBase.String(row[cCLIENTNAME], true) : Reports.StringTable.Get(8730)),
					PANGIR = (SourceTable.Columns.Contains(pANGIR) ? bllBase.String(row[pANGIR], true) : Reports.StringTable.Get(8730)),
					NORIGINATEDFROM = (SourceTable.Columns.Contains(nORIGINATEDFROM) ? bllBase.Int32(row[nORIGINATEDFROM]) : 0),
					CSCRIPNAME = (SourceTable.Columns.Contains(cSCRIPNAME) ? bllBase.String(row[cSCRIPNAME], true) : Reports.StringTable.Get(8730)),
					nProxycode = (SourceTable.Columns.Contains(nProxycode) ? bllBase.Int32(row[nProxycode]) : 0),
					tnPROXYUSERPHONENO1 = (SourceTable.Columns.Contains(tnPROXYUSERPHONENO1) ? bllBase.Int32(row[tnPROXYUSERPHONENO1]) : 0),
					tnPROXYUSERPHONENO2 = (SourceTable.Columns.Contains(tnPROXYUSERPHONENO2) ? bllBase.Int32(row[tnPROXYUSERPHONENO2]) : 0),
					CFAMILY = (SourceTable.Columns.Contains(cFAMILY) ? bllBase.String(row[cFAMILY], true) : Reports.StringTable.Get(8730)),
					CSUBFAMILY = (SourceTable.Columns.Contains(cSUBFAMILY) ? bllBase.String(row[cSUBFAMILY], true) : Reports.StringTable.Get(8730)),
					EXCHCODE = (SourceTable.Columns.Contains(eXCHCODE) ? bllBase.String(row[eXCHCODE], true) : Reports.StringTable.Get(8730)),
					CSEGMENT = (SourceTable.Columns.Contains(cSEGMENT) ? bllBase.String(row[cSEGMENT], true) : Reports.StringTable.Get(8730)),
					EGROUP = (SourceTable.Columns.Contains(eGROUP) ? bllBase.String(row[eGROUP], true) : Reports.StringTable.Get(8730)),
					DTRADEDATE = bllBase.DateTime(row[dTRADEDATE]),
					TRANSFERDATE = bllBase.DateTime(row[tRANSFERDATE]),
					DEXPDATE = bllBase.DateTime(row[dEXPDATE]),
					CSUBCODE = (SourceTable.Columns.Contains(cSUBCODE) ? bllBase.String(row[cSUBCODE], true) : Reports.StringTable.Get(8730))
				};
			}
		}

		private sealed partial class PoaFlagMapper
		{
			/// <summary>
			/// Follows the same pattern as the other mappers: the caller assigns the source table
			/// here before mapping.
			/// </summary>
			public DataTable SourceTable;

			public PoaFlagMapper()
			{
			}
		}
	}
}
