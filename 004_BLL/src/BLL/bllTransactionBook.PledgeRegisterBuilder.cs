/*
 * Converts pledge-register rows from an ADO.NET DataTable into Model.getPledgeRegisterSC objects,
 * using a nested builder inside bllTransactionBook. The caller sets SourceTable first and then
 * calls ToPledgeRegister once per row. Most fields are read only if SourceTable has a column of
 * that name, so a query that leaves some columns out still maps. Date fields, export fields, batch
 * fields and the stock-code fields go through BLLConverter by column name instead. The nested
 * ColumnLookup class carries a second table reference of its own.
 */
using DAL;
using System;
using System.Data;
using System.Data.Common;

namespace BLL
{
	public partial class bllTransactionBook : BllDisposable
	{
		/// <summary>
		/// Stateless apart from SourceTable, so one instance can map every row of the same table;
		/// it is private to bllTransactionBook.
		/// </summary>
		private sealed class PledgeRegisterBuilder
		{
			/// <summary>
			/// Must be assigned before ToPledgeRegister is called, since every Columns.Contains
			/// check dereferences it. It should be the table the rows belong to: the checks test
			/// this table, while the indexers read the row.
			/// </summary>
			public DataTable SourceTable;

			/// <summary>
			/// Builds one object from one row. A column that SourceTable lacks gives 0.0 for
			/// numeric fields and "" for text fields, so an absent NREQUESTEDQTY column maps to
			/// 0.0, not an error. If a column is in SourceTable but not in the row's own table, the
			/// row indexer throws ArgumentException.
			/// </summary>
			internal Model.getPledgeRegisterSC ToPledgeRegister(DataRow row)
			{
				// CAGREEMENTNUMBER is filled from the GETSCHEMENAME column, not a column named
				// after the property. NRETBATCHNUMBER goes through GetInt64, while the other
				// numeric fields here become doubles. The fields mapped through BLLConverter skip
				// the SourceTable column check and depend on that helper alone.
				Model.getPledgeRegisterSC getPledgeRegisterSC = new Model.getPledgeRegisterSC
				{
					NTRANSACTION = (SourceTable.Columns.Contains("NTRANSACTION") ? bllBase.Double(row["NTRANSACTION"]) : 0.0),
					DREQUESTDATE = BLLConverter.GetDateTime(row, "DREQUESTDATE"),
					CSCRIPCODE = (SourceTable.Columns.Contains("CSCRIPCODE") ? bllBase.String(row["CSCRIPCODE"], true) : ""),
					CSCRIPNAME = (SourceTable.Columns.Contains("CSCRIPNAME") ? bllBase.String(row["CSCRIPNAME"], true) : ""),
					CISINCODE = (SourceTable.Columns.Contains("CISINCODE") ? bllBase.String(row["CISINCODE"], true) : ""),
					CCLIENTCODE = (SourceTable.Columns.Contains("CCLIENTCODE") ? bllBase.String(row["CCLIENTCODE"], true) : ""),
					CRECCLIENTNAME = (SourceTable.Columns.Contains("CRECCLIENTNAME") ? bllBase.String(row["CRECCLIENTNAME"], true) : ""),
					CPLEDEEDPCODE = (SourceTable.Columns.Contains("CPLEDEEDPCODE") ? bllBase.String(row["CPLEDEEDPCODE"], true) : ""),
					CPLEDGEEDPID = (SourceTable.Columns.Contains("CPLEDGEEDPID") ? bllBase.String(row["CPLEDGEEDPID"], true) : ""),
					CPLEDGORDPCODE = (SourceTable.Columns.Contains("CPLEDGORDPCODE") ? bllBase.String(row["CPLEDGORDPCODE"], true) : ""),
					CPLEDGORDPID = (SourceTable.Columns.Contains("CPLEDGORDPID") ? bllBase.String(row["CPLEDGORDPID"], true) : ""),
					DREQUESTDATE1 = BLLConverter.GetDateTime(row, "DREQUESTDATE1"),
					CAGREEMENTNUMBER = BLLConverter.GetString(row, "GETSCHEMENAME"),
					NREQUESTEDQTY = (SourceTable.Columns.Contains("NREQUESTEDQTY") ? bllBase.Double(row["NREQUESTEDQTY"]) : 0.0),
					NACCEPTEDQTY = (SourceTable.Columns.Contains("NACCEPTEDQTY") ? bllBase.Double(row["NACCEPTEDQTY"]) : 0.0),
					NINTERNALREQUESTNO = (SourceTable.Columns.Contains("NINTERNALREQUESTNO") ? bllBase.Double(row["NINTERNALREQUESTNO"]) : 0.0),
					NDPTRANSACTIONNO = (SourceTable.Columns.Contains("NDPTRANSACTIONNO") ? bllBase.Double(row["NDPTRANSACTIONNO"]) : 0.0),
					NMAINDPTRANSACTIONNO = (SourceTable.Columns.Contains("NMAINDPTRANSACTIONNO") ? bllBase.Double(row["NMAINDPTRANSACTIONNO"]) : 0.0),
					DENTRYDONEDATE = BLLConverter.GetDateTime(row, "DENTRYDONEDATE"),
					CSEGMENTTYPE = (SourceTable.Columns.Contains("CSEGMENTTYPE") ? bllBase.String(row["CSEGMENTTYPE"], true) : ""),
					NERRORCODE = (SourceTable.Columns.Contains("NERRORCODE") ? bllBase.Double(row["NERRORCODE"]) : 0.0),
					CERRORMESSAGE = (SourceTable.Columns.Contains("CERRORMESSAGE") ? bllBase.String(row["CERRORMESSAGE"], true) : ""),
					CRECEIPTSTATUS = (SourceTable.Columns.Contains("CRECEIPTSTATUS") ? bllBase.String(row["CRECEIPTSTATUS"], true) : ""),
					CENTRYDONEAT = (SourceTable.Columns.Contains("CENTRYDONEAT") ? bllBase.String(row["CENTRYDONEAT"], true) : ""),
					CRECEIPTUSERNAME = (SourceTable.Columns.Contains("CRECEIPTUSERNAME") ? bllBase.String(row["CRECEIPTUSERNAME"], true) : ""),
					CRECEIPTMACHINEIP = (SourceTable.Columns.Contains("CRECEIPTMACHINEIP") ? bllBase.String(row["CRECEIPTMACHINEIP"], true) : ""),
					CRETURNEDCLIENTCODE = (SourceTable.Columns.Contains("CRETURNEDCLIENTCODE") ? bllBase.String(row["CRETURNEDCLIENTCODE"], true) : ""),
					CRECCLIENTNAME1 = (SourceTable.Columns.Contains("CRECCLIENTNAME1") ? bllBase.String(row["CRECCLIENTNAME1"], true) : ""),
					CRETURNEDDPCODE = (SourceTable.Columns.Contains("CRETURNEDDPCODE") ? bllBase.String(row["CRETURNEDDPCODE"], true) : ""),
					CRETURNEDDPID = (SourceTable.Columns.Contains("CRETURNEDDPID") ? bllBase.String(row["CRETURNEDDPID"], true) : ""),
					DRETURNEDENTRYDATE = BLLConverter.GetDateTime(row, "DRETURNEDENTRYDATE"),
					NRETURNREQUESTQTY = (SourceTable.Columns.Contains("NRETURNREQUESTQTY") ? bllBase.Double(row["NRETURNREQUESTQTY"]) : 0.0),
					NRETURNACCEPTEDQTY = (SourceTable.Columns.Contains("NRETURNACCEPTEDQTY") ? bllBase.Double(row["NRETURNACCEPTEDQTY"]) : 0.0),
					NRETURNEDDPREFNO = (SourceTable.Columns.Contains("NRETURNEDDPREFNO") ? bllBase.Double(row["NRETURNEDDPREFNO"]) : 0.0),
					CRETURNEDNAME = (SourceTable.Columns.Contains("CRETURNEDNAME") ? bllBase.String(row["CRETURNEDNAME"], true) : ""),
					CRETURNEDMACHINEIP = (SourceTable.Columns.Contains("CRETURNEDMACHINEIP") ? bllBase.String(row["CRETURNEDMACHINEIP"], true) : ""),
					CRECEXPORTEDUSERNAME = BLLConverter.GetString(row, "CRECEXPORTEDUSERNAME"),
					DRECEXPORTEDDATE = BLLConverter.GetDateTime(row, "DRECEXPORTEDDATE"),
					CRECBATCHNUMBER = BLLConverter.GetString(row, "CRECBATCHNUMBER"),
					CRETEXPORTEDUSERNAME = BLLConverter.GetString(row, "CRETEXPORTEDUSERNAME"),
					DRETEXPORTEDDATE = BLLConverter.GetDateTime(row, "DRETEXPORTEDDATE"),
					NRETBATCHNUMBER = BLLConverter.GetInt64(row, "NRETBATCHNUMBER"),
					CRETURNSTATUS = BLLConverter.GetString(row, "CRETURNSTATUS"),
					cStkcode = BLLConverter.GetString(row, "cStkcode"),
					cSymbol = BLLConverter.GetString(row, "cSymbol"),
					cSeries = BLLConverter.GetString(row, "cSeries")
				};
				// Each call returns a new instance, and the builder keeps no reference to it.
				return getPledgeRegisterSC;
			}
		}

		private sealed partial class ColumnLookup
		{
			/// <summary>
			/// Holds a table reference that this class owns separately from
			/// PledgeRegisterBuilder.SourceTable. Setting one does not set the other.
			/// </summary>
			public DataTable LookupTable;
		}
	}
}
