/*
 * Converts rows of a DataTable into AuditDematDelSC objects, one object per row. A caller first
 * assigns AuditRowMapper.SourceTable, then calls MapRow for each row. Each call builds a fresh
 * object and keeps no state beyond that table reference. Column names are not written inline but
 * fetched from Reports.StringTable by numeric id, so a column rename is made in the string table,
 * not here. Most fields fall back to an empty string or 0.0 when their column is absent, while the
 * three date fields are read without a presence check. Both mapper classes are private and nested,
 * so only code inside bllAuditAcGeneralDtls can create them.
 */
using Model;
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace BLL
{
	public partial class bllAuditAcGeneralDtls : BllDisposable
	{
		private sealed partial class AuditRowMapper
		{
			/// <summary>
			/// Must be assigned before MapRow runs. Every optional field checks this table's
			/// Columns, not dr.Table, so each row passed in should come from this table or at least
			/// share its columns. If it is null, the first Contains call throws
			/// NullReferenceException. The field is public and mutable, so reassigning it between
			/// calls changes which columns later rows are checked against.
			/// </summary>
			public System.Data.DataTable SourceTable;
			/// <summary>
			/// Builds one object per call with an object initializer, so the assignments run in the
			/// listed order and the first column that throws stops the whole row. Each optional
			/// field resolves its column name twice through Reports.StringTable.Get with the same
			/// id: once for Contains and once for the indexer. DDIODATE, DTRANSFERDATE and DMODDATE
			/// skip the Contains check, so the table must have those three columns, because
			/// DataRow's string indexer throws ArgumentException for an unknown name. Defaults blur
			/// absence: a table without the given-quantity column yields NGIVENQUANTITY 0.0, so 0.0
			/// alone does not show whether the column existed.
			/// </summary>
			internal AuditDematDelSC MapRow(DataRow dr)
			{
				// Text fields are mostly trimmed through bllBase.String, but CSCRIPCODE and
				// CCLIENTCODE go through bllBase.StringWithoutTrim, so padding in those codes is
				// kept as stored and a lookup on them must match it exactly. NVALLAN is read with
				// bllBase.Double like the other numeric columns, so a fractional value in that
				// column keeps its fraction. Both ternary styles appear, with and without a
				// leading negation, and they behave the same: the present branch reads the row,
				// the absent branch gives the default. Fields the table has no column for are
				// never left unset, which keeps the report layer from meeting null text.
				return new AuditDematDelSC
				{
					CEXCHCODE = ((!SourceTable.Columns.Contains(Reports.StringTable.Get(204031))) ? "" : bllBase.String(dr[Reports.StringTable.Get(204031)], true)),
					CBOOKTYPE = (SourceTable.Columns.Contains(Reports.StringTable.Get(204071)) ? bllBase.String(dr[Reports.StringTable.Get(204071)], true) : string.Empty),
					NVALLAN = (SourceTable.Columns.Contains(Reports.StringTable.Get(205014)) ? bllBase.Double(dr[Reports.StringTable.Get(205014)]) : 0.0),
					CSCRIPCODE = (SourceTable.Columns.Contains(Reports.StringTable.Get(204161)) ? bllBase.StringWithoutTrim(dr[Reports.StringTable.Get(204161)], true) : string.Empty),
					CSCRIPNAME = (SourceTable.Columns.Contains(Reports.StringTable.Get(204140)) ? bllBase.String(dr[Reports.StringTable.Get(204140)], true) : string.Empty),
					CCLIENTCODE = (SourceTable.Columns.Contains(Reports.StringTable.Get(31232)) ? bllBase.StringWithoutTrim(dr[Reports.StringTable.Get(31232)], true) : string.Empty),
					CCLIENTNAME = (SourceTable.Columns.Contains(Reports.StringTable.Get(31255)) ? bllBase.String(dr[Reports.StringTable.Get(31255)], true) : string.Empty),
					DDIODATE = bllBase.DateTime(dr[Reports.StringTable.Get(1333008)]),
					NRECEIVEDQUANTITY = ((!SourceTable.Columns.Contains(Reports.StringTable.Get(1333025))) ? 0.0 : bllBase.Double(dr[Reports.StringTable.Get(1333025)])),
					NGIVENQUANTITY = ((!SourceTable.Columns.Contains(Reports.StringTable.Get(1333060))) ? 0.0 : bllBase.Double(dr[Reports.StringTable.Get(1333060)])),
					NCHEQUENUMBER = ((!SourceTable.Columns.Contains(Reports.StringTable.Get(1333089))) ? 0.0 : bllBase.Double(dr[Reports.StringTable.Get(1333089)])),
					CISINCODE = (SourceTable.Columns.Contains(Reports.StringTable.Get(204532)) ? bllBase.String(dr[Reports.StringTable.Get(204532)], true) : string.Empty),
					CDIRECTCLIENTCODE = (SourceTable.Columns.Contains(Reports.StringTable.Get(1333116)) ? bllBase.String(dr[Reports.StringTable.Get(1333116)], true) : string.Empty),
					CDIRECTNAME = (SourceTable.Columns.Contains(Reports.StringTable.Get(1333151)) ? bllBase.String(dr[Reports.StringTable.Get(1333151)], true) : string.Empty),
					CCLIENTDPCODE = (SourceTable.Columns.Contains(Reports.StringTable.Get(256198)) ? bllBase.String(dr[Reports.StringTable.Get(256198)], true) : string.Empty),
					CCLIENTDPID = (SourceTable.Columns.Contains(Reports.StringTable.Get(256225)) ? bllBase.String(dr[Reports.StringTable.Get(256225)], true) : string.Empty),
					CDPNAME = (SourceTable.Columns.Contains(Reports.StringTable.Get(1045578)) ? bllBase.String(dr[Reports.StringTable.Get(1045578)], true) : string.Empty),
					NTRANSACTION = ((!SourceTable.Columns.Contains(Reports.StringTable.Get(1095392))) ? 0.0 : bllBase.Double(dr[Reports.StringTable.Get(1095392)])),
					NSUBTRANS = ((!SourceTable.Columns.Contains(Reports.StringTable.Get(1101888))) ? 0.0 : bllBase.Double(dr[Reports.StringTable.Get(1101888)])),
					CDEMATSTATUS = (SourceTable.Columns.Contains(Reports.StringTable.Get(1333174)) ? bllBase.String(dr[Reports.StringTable.Get(1333174)], true) : string.Empty),
					CDESCRIPTION = (SourceTable.Columns.Contains(Reports.StringTable.Get(109181)) ? bllBase.String(dr[Reports.StringTable.Get(109181)], true) : string.Empty),
					NDEMATTRANSACTION = ((!SourceTable.Columns.Contains(Reports.StringTable.Get(1333199))) ? 0.0 : bllBase.Double(dr[Reports.StringTable.Get(1333199)])),
					CTRANSFERFLAG = (SourceTable.Columns.Contains(Reports.StringTable.Get(292984)) ? bllBase.String(dr[Reports.StringTable.Get(292984)], true) : string.Empty),
					DTRANSFERDATE = bllBase.DateTime(dr[Reports.StringTable.Get(287454)]),
					CRECDEPOSITORY = (SourceTable.Columns.Contains(Reports.StringTable.Get(292673)) ? bllBase.String(dr[Reports.StringTable.Get(292673)], true) : string.Empty),
					CGIVDEPOSITORY = (SourceTable.Columns.Contains(Reports.StringTable.Get(292897)) ? bllBase.String(dr[Reports.StringTable.Get(292897)], true) : string.Empty),
					CALLOCATIONCODE = (SourceTable.Columns.Contains(Reports.StringTable.Get(1333234)) ? bllBase.String(dr[Reports.StringTable.Get(1333234)], true) : string.Empty),
					CTRANSFEREXCHANGECODE = (SourceTable.Columns.Contains(Reports.StringTable.Get(1333265)) ? bllBase.String(dr[Reports.StringTable.Get(1333265)], true) : string.Empty),
					CTRANSFERBOOKTYPECODE = (SourceTable.Columns.Contains(Reports.StringTable.Get(1333308)) ? bllBase.String(dr[Reports.StringTable.Get(1333308)], true) : string.Empty),
					NTRANSFERSETTLEMENT = (SourceTable.Columns.Contains(Reports.StringTable.Get(1333351)) ? bllBase.Double(dr[Reports.StringTable.Get(1333351)]) : 0.0),
					NNEWTRANSACTION = ((!SourceTable.Columns.Contains(Reports.StringTable.Get(1101928))) ? 0.0 : bllBase.Double(dr[Reports.StringTable.Get(1101928)])),
					NNEWSUBTRANS = ((!SourceTable.Columns.Contains(Reports.StringTable.Get(1101959))) ? 0.0 : bllBase.Double(dr[Reports.StringTable.Get(1101959)])),
					CPOOLTOPOOL = (SourceTable.Columns.Contains(Reports.StringTable.Get(1104057)) ? bllBase.String(dr[Reports.StringTable.Get(1104057)], true) : string.Empty),
					NORIGINATEDFROM = ((!SourceTable.Columns.Contains(Reports.StringTable.Get(1102124))) ? 0.0 : bllBase.Double(dr[Reports.StringTable.Get(1102124)])),
					CLOCKRECORD = (SourceTable.Columns.Contains(Reports.StringTable.Get(1102155)) ? bllBase.String(dr[Reports.StringTable.Get(1102155)], true) : string.Empty),
					CPRINCIPAL = (SourceTable.Columns.Contains(Reports.StringTable.Get(1333390)) ? bllBase.String(dr[Reports.StringTable.Get(1333390)], true) : string.Empty),
					CPREVIOUSYEAR = (SourceTable.Columns.Contains(Reports.StringTable.Get(948837)) ? bllBase.String(dr[Reports.StringTable.Get(948837)], true) : string.Empty),
					NPRODUCTCODE = (SourceTable.Columns.Contains(Reports.StringTable.Get(483689)) ? bllBase.Double(dr[Reports.StringTable.Get(483689)]) : 0.0),
					NSENDAUTOSMS = (SourceTable.Columns.Contains(Reports.StringTable.Get(1333411)) ? bllBase.Double(dr[Reports.StringTable.Get(1333411)]) : 0.0),
					BRCODE = (SourceTable.Columns.Contains(Reports.StringTable.Get(198031)) ? bllBase.String(dr[Reports.StringTable.Get(198031)], true) : string.Empty),
					NAUTORELEASE = (SourceTable.Columns.Contains(Reports.StringTable.Get(1333436)) ? bllBase.Double(dr[Reports.StringTable.Get(1333436)]) : 0.0),
					CPREFIX = (SourceTable.Columns.Contains(Reports.StringTable.Get(480574)) ? bllBase.String(dr[Reports.StringTable.Get(480574)], true) : string.Empty),
					N7INCLUDE = (SourceTable.Columns.Contains(Reports.StringTable.Get(1333461)) ? bllBase.Double(dr[Reports.StringTable.Get(1333461)]) : 0.0),
					NEARLYPAYIN = (SourceTable.Columns.Contains(Reports.StringTable.Get(875667)) ? bllBase.Double(dr[Reports.StringTable.Get(875667)]) : 0.0),
					CMODULE = (SourceTable.Columns.Contains(Reports.StringTable.Get(1030572)) ? bllBase.String(dr[Reports.StringTable.Get(1030572)], true) : string.Empty),
					CINTERNALACTION = (SourceTable.Columns.Contains(Reports.StringTable.Get(1030587)) ? bllBase.String(dr[Reports.StringTable.Get(1030587)], true) : string.Empty),
					DMODDATE = bllBase.DateTime(dr[Reports.StringTable.Get(1028597)]),
					CUSERNAME = (SourceTable.Columns.Contains(Reports.StringTable.Get(414720)) ? bllBase.String(dr[Reports.StringTable.Get(414720)], true) : string.Empty),
					CMACHINEIP = (SourceTable.Columns.Contains(Reports.StringTable.Get(806934)) ? bllBase.String(dr[Reports.StringTable.Get(806934)], true) : string.Empty)
				};
			}
		}

		private sealed partial class RowMapper7
		{
			/// <summary>
			/// Public and with no initializer, so it holds null until a caller assigns a table.
			/// This part of RowMapper7 declares nothing else. The class is private and nested
			/// inside bllAuditAcGeneralDtls, so only that class can set or read the field.
			/// </summary>
			public DataTable Table;
		}
	}
}
