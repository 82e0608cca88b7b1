/*
 * Turns one DataRow of brokerage settings into a new Model.GetNormalBrokerage object, column by
 * column. The nested BrokerageRowMapper holds the DataTable whose schema it checks, and
 * ToBrokerage reads each column through names from Reports.StringTable. Most columns fill a base
 * property and six numbered copies with the same value. One column is optional and yields empty
 * strings when the table lacks it. The caller must set Table before mapping any row, because the
 * optional-column check reads Table.Columns.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using Model;

namespace BLL
{
	public partial class bllNormalBrokerage : BllDisposable
	{
		/// <summary>
		/// Converts rows one at a time and keeps no state between calls other than the Table
		/// reference. One mapper can serve every row of a table once Table points at that table.
		/// </summary>
		private sealed class BrokerageRowMapper
		{
			public BrokerageRowMapper()
			{
			}

			/// <summary>
			/// The table whose schema decides whether the optional device column is read. It should
			/// be the table the mapped rows belong to, because the check looks at Table.Columns and
			/// not at row.Table. If it is left null, ToBrokerage throws a NullReferenceException at
			/// the first column check.
			/// </summary>
			public DataTable Table;

			/// <summary>
			/// Builds and returns a fresh object for each row, setting its properties one after
			/// another. Only one column is tested before reading; every other column name is read
			/// directly with the string indexer of DataRow. That indexer throws ArgumentException
			/// when the row's table lacks the column, so each of those columns must be present.
			/// </summary>
			internal Model.GetNormalBrokerage ToBrokerage(DataRow row)
			{
				Model.GetNormalBrokerage getNormalBrokerage = new Model.GetNormalBrokerage();
				// Each column name comes from Reports.StringTable by numeric id. The lookup
				// happens again on every read rather than being cached, so each property costs one
				// table lookup plus one row read.
				getNormalBrokerage.BROKCODE = bllBase.String(row[Reports.StringTable.GetString(986792)], true);
				getNormalBrokerage.BROKNAME = bllBase.String(row[Reports.StringTable.GetString(986811)], true);
				// BROKNAME1 through BROKNAME6 read the same column as BROKNAME, so all seven name
				// properties hold the same string for a given row.
				getNormalBrokerage.BROKNAME1 = bllBase.String(row[Reports.StringTable.GetString(986811)], true);
				getNormalBrokerage.BROKNAME2 = bllBase.String(row[Reports.StringTable.GetString(986811)], true);
				getNormalBrokerage.BROKNAME3 = bllBase.String(row[Reports.StringTable.GetString(986811)], true);
				getNormalBrokerage.BROKNAME4 = bllBase.String(row[Reports.StringTable.GetString(986811)], true);
				getNormalBrokerage.BROKNAME5 = bllBase.String(row[Reports.StringTable.GetString(986811)], true);
				getNormalBrokerage.BROKNAME6 = bllBase.String(row[Reports.StringTable.GetString(986811)], true);
				// The device value is optional. When the table has no such column, the property
				// gets string.Empty instead of a read that would throw.
				string device;
				if (!this.Table.Columns.Contains(Reports.StringTable.GetString(989291)))
				{
					device = string.Empty;
				}
				else
				{
					device = bllBase.String(row[Reports.StringTable.GetString(989291)], true);
				}
				getNormalBrokerage.CDEVICE = device;
				// CDEVICE1 through CDEVICE6 repeat the same column test and read inline. They
				// therefore always match CDEVICE: all empty when the column is absent, all the
				// row's value when it is present.
				getNormalBrokerage.CDEVICE1 = (this.Table.Columns.Contains(Reports.StringTable.GetString(989291))
					? bllBase.String(row[Reports.StringTable.GetString(989291)], true)
					: string.Empty);
				getNormalBrokerage.CDEVICE2 = (this.Table.Columns.Contains(Reports.StringTable.GetString(989291))
					? bllBase.String(row[Reports.StringTable.GetString(989291)], true)
					: string.Empty);
				getNormalBrokerage.CDEVICE3 = (this.Table.Columns.Contains(Reports.StringTable.GetString(989291))
					? bllBase.String(row[Reports.StringTable.GetString(989291)], true)
					: string.Empty);
				getNormalBrokerage.CDEVICE4 = (this.Table.Columns.Contains(Reports.StringTable.GetString(989291))
					? bllBase.String(row[Reports.StringTable.GetString(989291)], true)
					: string.Empty);
				getNormalBrokerage.CDEVICE5 = (this.Table.Columns.Contains(Reports.StringTable.GetString(989291))
					? bllBase.String(row[Reports.StringTable.GetString(989291)], true)
					: string.Empty);
				getNormalBrokerage.CDEVICE6 = (this.Table.Columns.Contains(Reports.StringTable.GetString(989291))
					? bllBase.String(row[Reports.StringTable.GetString(989291)], true)
					: string.Empty);
				// Numeric columns go through bllBase.Double, which takes the raw cell object.
				// Whatever that helper returns for a DBNull or non-numeric cell is what lands in
				// all seven MINTOTALBROK properties.
				getNormalBrokerage.MINTOTALBROK = bllBase.Double(row[Reports.StringTable.GetString(991127)]);
				getNormalBrokerage.MINTOTALBROK1 = bllBase.Double(row[Reports.StringTable.GetString(991127)]);
				getNormalBrokerage.MINTOTALBROK2 = bllBase.Double(row[Reports.StringTable.GetString(991127)]);
				getNormalBrokerage.MINTOTALBROK3 = bllBase.Double(row[Reports.StringTable.GetString(991127)]);
				getNormalBrokerage.MINTOTALBROK4 = bllBase.Double(row[Reports.StringTable.GetString(991127)]);
				getNormalBrokerage.MINTOTALBROK5 = bllBase.Double(row[Reports.StringTable.GetString(991127)]);
				getNormalBrokerage.MINTOTALBROK6 = bllBase.Double(row[Reports.StringTable.GetString(991127)]);
				// APPLICABILITY and its six numbered copies come from one text column, read with
				// the same bllBase.String call and flag used for the name and device columns.
				getNormalBrokerage.APPLICABILITY = bllBase.String(row[Reports.StringTable.GetString(1230442)], true);
				getNormalBrokerage.APPLICABILITY1 = bllBase.String(row[Reports.StringTable.GetString(1230442)], true);
				getNormalBrokerage.APPLICABILITY2 = bllBase.String(row[Reports.StringTable.GetString(1230442)], true);
				getNormalBrokerage.APPLICABILITY3 = bllBase.String(row[Reports.StringTable.GetString(1230442)], true);
				getNormalBrokerage.APPLICABILITY4 = bllBase.String(row[Reports.StringTable.GetString(1230442)], true);
				getNormalBrokerage.APPLICABILITY5 = bllBase.String(row[Reports.StringTable.GetString(1230442)], true);
				getNormalBrokerage.APPLICABILITY6 = bllBase.String(row[Reports.StringTable.GetString(1230442)], true);
				// The seven BROKDEFAULT properties keep the raw text of the default column. The
				// NBROKDEFAULT properties below turn that same text into a numeric flag.
				getNormalBrokerage.BROKDEFAULT = bllBase.String(row[Reports.StringTable.GetString(988057)], true);
				getNormalBrokerage.BROKDEFAULT1 = bllBase.String(row[Reports.StringTable.GetString(988057)], true);
				getNormalBrokerage.BROKDEFAULT2 = bllBase.String(row[Reports.StringTable.GetString(988057)], true);
				getNormalBrokerage.BROKDEFAULT3 = bllBase.String(row[Reports.StringTable.GetString(988057)], true);
				getNormalBrokerage.BROKDEFAULT4 = bllBase.String(row[Reports.StringTable.GetString(988057)], true);
				getNormalBrokerage.BROKDEFAULT5 = bllBase.String(row[Reports.StringTable.GetString(988057)], true);
				getNormalBrokerage.BROKDEFAULT6 = bllBase.String(row[Reports.StringTable.GetString(988057)], true);
				// The flag is 1.0 only when the converted default text equals string table entry
				// 14870 exactly, using ordinal string equality. Any other text gives 0.0. For
				// example, a row whose default cell converts to that entry's text sets
				// NBROKDEFAULT through NBROKDEFAULT6 all to 1.0, and a row with any other value
				// sets all seven to 0.0.
				double nBrokDefault;
				if (bllBase.String(row[Reports.StringTable.GetString(988057)], true) == Reports.StringTable.GetString(14870))
				{
					nBrokDefault = 1.0;
				}
				else
				{
					nBrokDefault = 0.0;
				}
				getNormalBrokerage.NBROKDEFAULT = nBrokDefault;
				// Each numbered flag repeats the same comparison on a fresh read of the same
				// column. All seven flags for one row therefore always agree.
				double nBrokDefault1;
				if (bllBase.String(row[Reports.StringTable.GetString(988057)], true) == Reports.StringTable.GetString(14870))
				{
					nBrokDefault1 = 1.0;
				}
				else
				{
					nBrokDefault1 = 0.0;
				}
				getNormalBrokerage.NBROKDEFAULT1 = nBrokDefault1;
				double nBrokDefault2;
				if (bllBase.String(row[Reports.StringTable.GetString(988057)], true) == Reports.StringTable.GetString(14870))
				{
					nBrokDefault2 = 1.0;
				}
				else
				{
					nBrokDefault2 = 0.0;
				}
				getNormalBrokerage.NBROKDEFAULT2 = nBrokDefault2;
				double nBrokDefault3;
				if (bllBase.String(row[Reports.StringTable.GetString(988057)], true) == Reports.StringTable.GetString(14870))
				{
					nBrokDefault3 = 1.0;
				}
				else
				{
					nBrokDefault3 = 0.0;
				}
				getNormalBrokerage.NBROKDEFAULT3 = nBrokDefault3;
				double nBrokDefault4;
				if (bllBase.String(row[Reports.StringTable.GetString(988057)], true) == Reports.StringTable.GetString(14870))
				{
					nBrokDefault4 = 1.0;
				}
				else
				{
					nBrokDefault4 = 0.0;
				}
				getNormalBrokerage.NBROKDEFAULT4 = nBrokDefault4;
				double nBrokDefault5;
				if (bllBase.String(row[Reports.StringTable.GetString(988057)], true) == Reports.StringTable.GetString(14870))
				{
					nBrokDefault5 = 1.0;
				}
				else
				{
					nBrokDefault5 = 0.0;
				}
				getNormalBrokerage.NBROKDEFAULT5 = nBrokDefault5;
				double nBrokDefault6;
				if (bllBase.String(row[Reports.StringTable.GetString(988057)], true) == Reports.StringTable.GetString(14870))
				{
					nBrokDefault6 = 1.0;
				}
				else
				{
					nBrokDefault6 = 0.0;
				}
				getNormalBrokerage.NBROKDEFAULT6 = nBrokDefault6;
				// MINBROK, MAXORDERBROK and FARCONTRACTBROK each read one numeric column and copy
				// it into the base property and six numbered properties. Like the earlier numeric
				// reads, these throw if the column is absent.
				getNormalBrokerage.MINBROK = bllBase.Double(row[Reports.StringTable.GetString(987985)]);
				getNormalBrokerage.MINBROK1 = bllBase.Double(row[Reports.StringTable.GetString(987985)]);
				getNormalBrokerage.MINBROK2 = bllBase.Double(row[Reports.StringTable.GetString(987985)]);
				getNormalBrokerage.MINBROK3 = bllBase.Double(row[Reports.StringTable.GetString(987985)]);
				getNormalBrokerage.MINBROK4 = bllBase.Double(row[Reports.StringTable.GetString(987985)]);
				getNormalBrokerage.MINBROK5 = bllBase.Double(row[Reports.StringTable.GetString(987985)]);
				getNormalBrokerage.MINBROK6 = bllBase.Double(row[Reports.StringTable.GetString(987985)]);
				getNormalBrokerage.MAXORDERBROK = bllBase.Double(row[Reports.StringTable.GetString(989461)]);
				getNormalBrokerage.MAXORDERBROK1 = bllBase.Double(row[Reports.StringTable.GetString(989461)]);
				getNormalBrokerage.MAXORDERBROK2 = bllBase.Double(row[Reports.StringTable.GetString(989461)]);
				getNormalBrokerage.MAXORDERBROK3 = bllBase.Double(row[Reports.StringTable.GetString(989461)]);
				getNormalBrokerage.MAXORDERBROK4 = bllBase.Double(row[Reports.StringTable.GetString(989461)]);
				getNormalBrokerage.MAXORDERBROK5 = bllBase.Double(row[Reports.StringTable.GetString(989461)]);
				getNormalBrokerage.MAXORDERBROK6 = bllBase.Double(row[Reports.StringTable.GetString(989461)]);
				getNormalBrokerage.FARCONTRACTBROK = bllBase.Double(row[Reports.StringTable.GetString(992775)]);
				getNormalBrokerage.FARCONTRACTBROK1 = bllBase.Double(row[Reports.StringTable.GetString(992775)]);
				getNormalBrokerage.FARCONTRACTBROK2 = bllBase.Double(row[Reports.StringTable.GetString(992775)]);
				getNormalBrokerage.FARCONTRACTBROK3 = bllBase.Double(row[Reports.StringTable.GetString(992775)]);
				getNormalBrokerage.FARCONTRACTBROK4 = bllBase.Double(row[Reports.StringTable.GetString(992775)]);
				getNormalBrokerage.FARCONTRACTBROK5 = bllBase.Double(row[Reports.StringTable.GetString(992775)]);
				getNormalBrokerage.FARCONTRACTBROK6 = bllBase.Double(row[Reports.StringTable.GetString(992775)]);
				// The minimum-order percentage is stored as it comes from the row. No scaling or
				// range check is applied here, so a cell holding 5 gives 5.0 in all seven
				// properties, not 0.05.
				getNormalBrokerage.NMINIMUMORDERPERCENTAGE = bllBase.Double(row[Reports.StringTable.GetString(1229578)]);
				getNormalBrokerage.NMINIMUMORDERPERCENTAGE1 = bllBase.Double(row[Reports.StringTable.GetString(1229578)]);
				getNormalBrokerage.NMINIMUMORDERPERCENTAGE2 = bllBase.Double(row[Reports.StringTable.GetString(1229578)]);
				getNormalBrokerage.NMINIMUMORDERPERCENTAGE3 = bllBase.Double(row[Reports.StringTable.GetString(1229578)]);
				getNormalBrokerage.NMINIMUMORDERPERCENTAGE4 = bllBase.Double(row[Reports.StringTable.GetString(1229578)]);
				getNormalBrokerage.NMINIMUMORDERPERCENTAGE5 = bllBase.Double(row[Reports.StringTable.GetString(1229578)]);
				getNormalBrokerage.NMINIMUMORDERPERCENTAGE6 = bllBase.Double(row[Reports.StringTable.GetString(1229578)]);
				getNormalBrokerage.NFOMAXBROK = bllBase.Double(row[Reports.StringTable.GetString(1229625)]);
				getNormalBrokerage.NFOMAXBROK1 = bllBase.Double(row[Reports.StringTable.GetString(1229625)]);
				getNormalBrokerage.NFOMAXBROK2 = bllBase.Double(row[Reports.StringTable.GetString(1229625)]);
				getNormalBrokerage.NFOMAXBROK3 = bllBase.Double(row[Reports.StringTable.GetString(1229625)]);
				getNormalBrokerage.NFOMAXBROK4 = bllBase.Double(row[Reports.StringTable.GetString(1229625)]);
				getNormalBrokerage.NFOMAXBROK5 = bllBase.Double(row[Reports.StringTable.GetString(1229625)]);
				getNormalBrokerage.NFOMAXBROK6 = bllBase.Double(row[Reports.StringTable.GetString(1229625)]);
				// nTotalContractbrok uses mixed-case names, unlike its neighbours, but is filled
				// the same way: one column copied into seven properties.
				getNormalBrokerage.nTotalContractbrok = bllBase.Double(row[Reports.StringTable.GetString(1230405)]);
				getNormalBrokerage.nTotalContractbrok1 = bllBase.Double(row[Reports.StringTable.GetString(1230405)]);
				getNormalBrokerage.nTotalContractbrok2 = bllBase.Double(row[Reports.StringTable.GetString(1230405)]);
				getNormalBrokerage.nTotalContractbrok3 = bllBase.Double(row[Reports.StringTable.GetString(1230405)]);
				getNormalBrokerage.nTotalContractbrok4 = bllBase.Double(row[Reports.StringTable.GetString(1230405)]);
				getNormalBrokerage.nTotalContractbrok5 = bllBase.Double(row[Reports.StringTable.GetString(1230405)]);
				getNormalBrokerage.nTotalContractbrok6 = bllBase.Double(row[Reports.StringTable.GetString(1230405)]);
				// The next four column groups use BLLConverter.GetDouble, which takes the row and
				// the column name instead of a cell value. The column lookup therefore happens
				// inside that helper, and its handling of a missing column or null cell governs
				// these properties rather than the DataRow indexer.
				getNormalBrokerage.NMAXORDSECLEGBROK = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1229683));
				getNormalBrokerage.NMAXORDSECLEGBROK1 = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1229683));
				getNormalBrokerage.NMAXORDSECLEGBROK2 = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1229683));
				getNormalBrokerage.NMAXORDSECLEGBROK3 = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1229683));
				getNormalBrokerage.NMAXORDSECLEGBROK4 = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1229683));
				getNormalBrokerage.NMAXORDSECLEGBROK5 = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1229683));
				getNormalBrokerage.NMAXORDSECLEGBROK6 = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1229683));
				// NLOTWISESECONDLEG and its copies follow the same BLLConverter path as the group
				// above. All seven hold one value per row.
				getNormalBrokerage.NLOTWISESECONDLEG = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1229718));
				getNormalBrokerage.NLOTWISESECONDLEG1 = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1229718));
				getNormalBrokerage.NLOTWISESECONDLEG2 = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1229718));
				getNormalBrokerage.NLOTWISESECONDLEG3 = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1229718));
				getNormalBrokerage.NLOTWISESECONDLEG4 = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1229718));
				getNormalBrokerage.NLOTWISESECONDLEG5 = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1229718));
				getNormalBrokerage.NLOTWISESECONDLEG6 = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1229718));
				// The two open-position groups below are filled through BLLConverter too. Each
				// writes one column's value into seven properties.
				getNormalBrokerage.NOPENPOSMAXORDBROK = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1229753));
				getNormalBrokerage.NOPENPOSMAXORDBROK1 = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1229753));
				getNormalBrokerage.NOPENPOSMAXORDBROK2 = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1229753));
				getNormalBrokerage.NOPENPOSMAXORDBROK3 = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1229753));
				getNormalBrokerage.NOPENPOSMAXORDBROK4 = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1229753));
				getNormalBrokerage.NOPENPOSMAXORDBROK5 = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1229753));
				getNormalBrokerage.NOPENPOSMAXORDBROK6 = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1229753));
				getNormalBrokerage.NOPENPOSLOTWISE = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1229790));
				getNormalBrokerage.NOPENPOSLOTWISE1 = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1229790));
				getNormalBrokerage.NOPENPOSLOTWISE2 = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1229790));
				getNormalBrokerage.NOPENPOSLOTWISE3 = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1229790));
				getNormalBrokerage.NOPENPOSLOTWISE4 = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1229790));
				getNormalBrokerage.NOPENPOSLOTWISE5 = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1229790));
				getNormalBrokerage.NOPENPOSLOTWISE6 = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1229790));
				// NROWNUMBER has no numbered copies and is the only integer property. It is
				// converted with bllBase.Int32 from a column that must exist in the row.
				getNormalBrokerage.NROWNUMBER = bllBase.Int32(row[Reports.StringTable.GetString(1073215)]);
				// Returns a newly created object. The caller owns it, and the mapper keeps no
				// reference to it.
				return getNormalBrokerage;
			}
		}

		private sealed partial class DeliveryBrokerageMapper
		{
			/// <summary>
			/// This part declares only the table field of DeliveryBrokerageMapper. It mirrors
			/// BrokerageRowMapper.Table, so whatever code maps rows with that class needs this
			/// field pointed at the rows' table first.
			/// </summary>
			public DataTable Table;
		}
	}
}
