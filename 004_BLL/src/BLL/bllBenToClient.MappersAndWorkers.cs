/*
 * Turns DataRow records into model objects and holds small helper objects whose methods are meant
 * to be passed as callbacks. Every column name is looked up by number through
 * Reports.StringTable.GetString rather than written as a literal, so the same number always means
 * the same column across mappers. OwnerFilter acts as a predicate over MarginFunding items.
 * BackgroundSaveContext and XmlExportContext carry the arguments of an export, and their methods
 * match the DoWorkEventHandler signature so the export can run as DoWork. Each context's fields
 * must be filled before its handler runs, because the handlers read them directly and take nothing
 * from the event arguments.
 */
using DAL;
using Microsoft.VisualBasic;
using Model;
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Linq;
namespace BLL
{
	public partial class bllBenToClient : BllDisposable
	{
		private sealed partial class DataRowMapper
		{
			/// <summary>
			/// Fills a PledgeTocCli through BLLConverter getters, passing the row and the column
			/// name rather than indexing the row itself. Segment id is read with GetInt32. Every
			/// other numeric field is read with GetDouble, including transaction numbers and
			/// counters.
			/// </summary>
			internal Model.PledgeTocCli ToPledgeTocCli(System.Data.DataRow row)
			{
				Model.PledgeTocCli result = new Model.PledgeTocCli
				{
					CCLIENTCODE = BLLConverter.GetString(row, Reports.StringTable.GetString(31232)),
					CCLIENTNAME = BLLConverter.GetString(row, Reports.StringTable.GetString(31255)),
					CTERMCODE = BLLConverter.GetString(row, Reports.StringTable.GetString(193189)),
					CFAMILY = BLLConverter.GetString(row, Reports.StringTable.GetString(257063)),
					CBRANCHCODE = BLLConverter.GetString(row, Reports.StringTable.GetString(107871)),
					CSUBFAMILY = BLLConverter.GetString(row, Reports.StringTable.GetString(193492)),
					CDEALERCODE = BLLConverter.GetString(row, Reports.StringTable.GetString(193145)),
					CTEAMLEADER = BLLConverter.GetString(row, Reports.StringTable.GetString(193513)),
					CINTRODUCERCODE = BLLConverter.GetString(row, Reports.StringTable.GetString(193536)),
					CRELATIONSHIPCODE = BLLConverter.GetString(row, Reports.StringTable.GetString(193567)),
					CSCRIPCODE = BLLConverter.GetString(row, Reports.StringTable.GetString(204161)),
					CSCRIPNAME = BLLConverter.GetString(row, Reports.StringTable.GetString(204140)),
					CISINCODE = BLLConverter.GetString(row, Reports.StringTable.GetString(204532)),
					CDPCODE = BLLConverter.GetString(row, Reports.StringTable.GetString(256925)),
					CDPID = BLLConverter.GetString(row, Reports.StringTable.GetString(256940)),
					CPLEDGEEDPCODE = BLLConverter.GetString(row, Reports.StringTable.GetString(288881)),
					CPLEDGEEDPID = BLLConverter.GetString(row, Reports.StringTable.GetString(288856)),
					CPRFNUMBER = BLLConverter.GetString(row, Reports.StringTable.GetString(291504)),
					NSEGMENTID = BLLConverter.GetInt32(row, Reports.StringTable.GetString(1120284)),
					NPRODUCTCODE = BLLConverter.GetDouble(row, Reports.StringTable.GetString(483689)),
					NSTKPICKUP = BLLConverter.GetDouble(row, Reports.StringTable.GetString(260225)),
					NTRANSACTIONNO = BLLConverter.GetDouble(row, Reports.StringTable.GetString(149230)),
					NMAINDPTRANSACTIONNO = BLLConverter.GetDouble(row, Reports.StringTable.GetString(804709)),
					NMASTERTRANSACTIONNO = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1103410)),
					NMASTERSUBTRANSACTIONNO = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1103451)),
					NREPLEDGEMAINDPTRANSACTIONNO = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1120305)),
					nUnpledgecounter = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1103092)),
					nCuspaDmOrderno = BLLConverter.GetDouble(row, Reports.StringTable.GetString(1120362))
				};
				return result;
			}

			/// <summary>
			/// Reads mostly the same columns as ToPledgeTocCli, but transaction numbers, counters
			/// and product code come through GetInt32 here, and only NSTKPICKUP stays a double. The
			/// unpledge counter uses a different string table entry than nUnpledgecounter in
			/// ToPledgeTocCli. No PRF number or order number is mapped.
			/// </summary>
			internal Model.PledgeReleVirtual ToPledgeReleVirtual(System.Data.DataRow row)
			{
				Model.PledgeReleVirtual result = new Model.PledgeReleVirtual
				{
					CCLIENTCODE = BLLConverter.GetString(row, Reports.StringTable.GetString(31232)),
					CCLIENTNAME = BLLConverter.GetString(row, Reports.StringTable.GetString(31255)),
					CTERMCODE = BLLConverter.GetString(row, Reports.StringTable.GetString(193189)),
					CFAMILY = BLLConverter.GetString(row, Reports.StringTable.GetString(257063)),
					CBRANCHCODE = BLLConverter.GetString(row, Reports.StringTable.GetString(107871)),
					CSUBFAMILY = BLLConverter.GetString(row, Reports.StringTable.GetString(193492)),
					CDEALERCODE = BLLConverter.GetString(row, Reports.StringTable.GetString(193145)),
					CTEAMLEADER = BLLConverter.GetString(row, Reports.StringTable.GetString(193513)),
					CINTRODUCERCODE = BLLConverter.GetString(row, Reports.StringTable.GetString(193536)),
					CRELATIONSHIPCODE = BLLConverter.GetString(row, Reports.StringTable.GetString(193567)),
					CSCRIPCODE = BLLConverter.GetString(row, Reports.StringTable.GetString(204161)),
					CSCRIPNAME = BLLConverter.GetString(row, Reports.StringTable.GetString(204140)),
					CISINCODE = BLLConverter.GetString(row, Reports.StringTable.GetString(204532)),
					CDPCODE = BLLConverter.GetString(row, Reports.StringTable.GetString(256925)),
					CDPID = BLLConverter.GetString(row, Reports.StringTable.GetString(256940)),
					CPLEDGEEDPCODE = BLLConverter.GetString(row, Reports.StringTable.GetString(288881)),
					CPLEDGEEDPID = BLLConverter.GetString(row, Reports.StringTable.GetString(288856)),
					NSEGMENTID = BLLConverter.GetInt32(row, Reports.StringTable.GetString(1120284)),
					NTRANSACTIONNO = BLLConverter.GetInt32(row, Reports.StringTable.GetString(149230)),
					NUNPLEDGECOUNTER = BLLConverter.GetInt32(row, Reports.StringTable.GetString(1120393)),
					NMAINDPTRANSACTIONNO = BLLConverter.GetInt32(row, Reports.StringTable.GetString(804709)),
					NMASTERTRANSACTIONNO = BLLConverter.GetInt32(row, Reports.StringTable.GetString(1103410)),
					NMASTERSUBTRANSACTIONNO = BLLConverter.GetInt32(row, Reports.StringTable.GetString(1103451)),
					NREPLEDGEMAINDPTRANSACTIONNO = BLLConverter.GetInt32(row, Reports.StringTable.GetString(1120305)),
					NPRODUCTCODE = BLLConverter.GetInt32(row, Reports.StringTable.GetString(483689)),
					NSTKPICKUP = BLLConverter.GetDouble(row, Reports.StringTable.GetString(260225))
				};
				return result;
			}

			/// <summary>
			/// Mixes two reading styles. Most fields index the row by column name and convert with
			/// bllBase helpers. The DataRow indexer throws ArgumentException when the column is not
			/// in the row's table, so every column read this way must be present in the source
			/// query.
			/// </summary>
			internal Model.GrossNotionalDel ToGrossNotionalDel(System.Data.DataRow row)
			{
				Model.GrossNotionalDel grossNotionalDel = new Model.GrossNotionalDel();
				grossNotionalDel.CCLIENTCODE = bllBase.String(row[Reports.StringTable.GetString(31232)], true);
				grossNotionalDel.CLIENTNAME = bllBase.String(row[Reports.StringTable.GetString(257042)], true);
				grossNotionalDel.CSCRIPCODE = bllBase.String(row[Reports.StringTable.GetString(204161)], true);
				grossNotionalDel.COMPANYNAME = bllBase.String(row[Reports.StringTable.GetString(257078)], true);
				// Hold quantity is the one field read through BLLConverter.GetDouble(row, name).
				// The release quantity on the next line goes through the row indexer and
				// bllBase.Double.
				grossNotionalDel.NHOLDQUANTITY = BLLConverter.GetDouble(row, Reports.StringTable.GetString(257456));
				grossNotionalDel.NRELEASEQUANTITY = bllBase.Double(row[Reports.StringTable.GetString(256248)]);
				grossNotionalDel.CLOGINOPERATOR = bllBase.String(row[Reports.StringTable.GetString(257217)], true);
				grossNotionalDel.CBRANCHCODE = bllBase.String(row[Reports.StringTable.GetString(107871)], true);
				grossNotionalDel.CBENDPCODE = bllBase.String(row[Reports.StringTable.GetString(217059)], true);
				grossNotionalDel.CBENDPID = bllBase.String(row[Reports.StringTable.GetString(217080)], true);
				grossNotionalDel.CSELECTEDFLAG = bllBase.String(row[Reports.StringTable.GetString(257344)], true);
				grossNotionalDel.CCHECKEDBY = bllBase.String(row[Reports.StringTable.GetString(257302)], true);
				grossNotionalDel.DCHECKEDON = bllBase.DateTime(row[Reports.StringTable.GetString(257323)]);
				grossNotionalDel.CCHECKEDMACHINEIP = bllBase.String(row[Reports.StringTable.GetString(257007)], true);
				grossNotionalDel.DREQUESTDATE = bllBase.DateTime(row[Reports.StringTable.GetString(257101)]);
				return grossNotionalDel;
			}

			/// <summary>
			/// Uses only the row indexer with bllBase conversions, so every listed column must
			/// exist in the table or the indexer throws. Date fields go through bllBase.DateTime
			/// and quantities and the token number through bllBase.Double.
			/// </summary>
			internal Model.modDematdelReq ToModDematdelReq(System.Data.DataRow row)
			{
				Model.modDematdelReq modDematdelReq = new Model.modDematdelReq();
				modDematdelReq.CCLIENTCODE = bllBase.String(row[Reports.StringTable.GetString(31232)], true);
				modDematdelReq.CLIENTNAME = bllBase.String(row[Reports.StringTable.GetString(257042)], true);
				modDematdelReq.CBRANCHCODE = bllBase.String(row[Reports.StringTable.GetString(107871)], true);
				modDematdelReq.CTERMCODE = bllBase.String(row[Reports.StringTable.GetString(193189)], true);
				modDematdelReq.CFAMILY = bllBase.String(row[Reports.StringTable.GetString(257063)], true);
				modDematdelReq.CSUBFAMILY = bllBase.String(row[Reports.StringTable.GetString(193492)], true);
				modDematdelReq.CDEALERCODE = bllBase.String(row[Reports.StringTable.GetString(193145)], true);
				modDematdelReq.CTEAMLEADER = bllBase.String(row[Reports.StringTable.GetString(193513)], true);
				modDematdelReq.CINTRODUCERCODE = bllBase.String(row[Reports.StringTable.GetString(193536)], true);
				modDematdelReq.CRELATIONSHIPCODE = bllBase.String(row[Reports.StringTable.GetString(193567)], true);
				modDematdelReq.CSCRIPCODE = bllBase.String(row[Reports.StringTable.GetString(204161)], true);
				modDematdelReq.COMPANYNAME = bllBase.String(row[Reports.StringTable.GetString(257078)], true);
				modDematdelReq.DREQUESTDATE = bllBase.DateTime(row[Reports.StringTable.GetString(257101)]);
				modDematdelReq.NTOKENNUMBER = bllBase.Double(row[Reports.StringTable.GetString(257126)]);
				modDematdelReq.NRELEASEQUANTITY = bllBase.Double(row[Reports.StringTable.GetString(256248)]);
				modDematdelReq.NQUANTITYGIVEN = bllBase.Double(row[Reports.StringTable.GetString(256896)]);
				modDematdelReq.CBENDPCODE = bllBase.String(row[Reports.StringTable.GetString(217059)], true);
				modDematdelReq.CBENDPID = bllBase.String(row[Reports.StringTable.GetString(217080)], true);
				modDematdelReq.CTRANSFERTODPID = bllBase.String(row[Reports.StringTable.GetString(257151)], true);
				modDematdelReq.CTRANSFERTODPCODE = bllBase.String(row[Reports.StringTable.GetString(257182)], true);
				modDematdelReq.CLOGINOPERATOR = bllBase.String(row[Reports.StringTable.GetString(257217)], true);
				modDematdelReq.DENTRYDONEON = bllBase.DateTime(row[Reports.StringTable.GetString(257246)]);
				modDematdelReq.CENTRYMACHINEIP = bllBase.String(row[Reports.StringTable.GetString(257271)], true);
				modDematdelReq.CCHECKEDBY = bllBase.String(row[Reports.StringTable.GetString(257302)], true);
				modDematdelReq.DCHECKEDON = bllBase.DateTime(row[Reports.StringTable.GetString(257323)]);
				// Reads the same string table entry that ToGrossNotionalDel uses for its
				// checked-machine-IP property.
				modDematdelReq.CCHECKEDMACKINEIP = bllBase.String(row[Reports.StringTable.GetString(257007)], true);
				modDematdelReq.CSELECTEDFLAG = bllBase.String(row[Reports.StringTable.GetString(257344)], true);
				modDematdelReq.CREMARK = bllBase.String(row[Reports.StringTable.GetString(1079559)], true);
				return modDematdelReq;
			}
		}

		/// <summary>
		/// Holds the client that MarginFunding items are compared against, so IsSameClient can be
		/// passed as a one-argument predicate.
		/// </summary>
		private sealed class OwnerFilter
		{
			/// <summary>
			/// Must be set before IsSameClient is called, since that method dereferences it without
			/// a check.
			/// </summary>
			public Model.BenToClientSC sourceClient;

			/// <summary>
			/// Uses the string == operator, which is ordinal and case-sensitive, and two nulls
			/// count as equal. Example: a CCLIENTCODE of "A1" against an OOWNCODE of "A1" gives
			/// true, while "a1" against "A1" gives false.
			/// </summary>
			internal bool IsSameClient(Model.MarginFunding margin)
			{
				return margin.CCLIENTCODE == sourceClient.OOWNCODE;
			}
		}

		/// <summary>
		/// Captures everything ExportDataSet needs, so the export can run later from a DoWork
		/// handler without extra parameters.
		/// </summary>
		private sealed class BackgroundSaveContext
		{
			public bllBenToClient owner;

			public System.Data.DataSet dataSet;

			public string reportName;

			/// <summary>
			/// Passed unchanged as the third argument of ExportDataSet.
			/// </summary>
			public int mode;

			/// <summary>
			/// Ignores sender and e and reads only the captured fields. The last two ExportDataSet
			/// arguments are always 0 on this path.
			/// </summary>
			internal void OnSaveDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
			{
				owner.ExportDataSet(dataSet, reportName, mode, 0, 0);
			}
		}

		/// <summary>
		/// Chooses at run time between writing the DataSet as an XML file and handing it to the
		/// owner's ExportDataSet, based on exportKind.
		/// </summary>
		private sealed class XmlExportContext
		{
			public string exportKind;

			public System.Data.DataSet dataSet;

			/// <summary>
			/// Read only on the XML path, where it is appended to the file name.
			/// </summary>
			public string fileSuffix;

			/// <summary>
			/// Read only on the non-XML path, to call ExportDataSet.
			/// </summary>
			public bllBenToClient owner;

			/// <summary>
			/// Read only on the non-XML path. The XML path names its file from the string table
			/// entry and fileSuffix instead.
			/// </summary>
			public string reportName;

			internal void OnExportDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
			{
				// The string table entry that selects the XML path is also the prefix of the file
				// name. The written file is named that entry's text followed by fileSuffix, so the
				// kind and the file name stay tied together.
				if (exportKind == Reports.StringTable.GetString(256613))
				{
					XmlFileWriter.DataSetToXml(dataSet, string.Concat(Reports.StringTable.GetString(256613), fileSuffix));
				}
				else
				{
					// Every kind other than the XML one ends here, with the mode and the two
					// trailing arguments all fixed at 0. Unlike BackgroundSaveContext, no mode can
					// be chosen on this path.
					owner.ExportDataSet(dataSet, reportName, 0, 0, 0);
				}
			}
		}

		private sealed partial class RelformulaMapper
		{
			/// <summary>
			/// Public so the mapper's other code can set or read the table directly. Nothing shown
			/// here assigns it.
			/// </summary>
			public System.Data.DataTable Table;
		}
	}
}
