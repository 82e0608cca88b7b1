/*
 * Turns one brokerage DataRow into a GetSourceNormalBrokerage model. The caller first sets
 * SourceTable, then calls MapRow once per row. Each source column is read and written to a base
 * property and to six numbered copies, so the seven properties for a column always hold the same
 * converted value. The only column read conditionally is CDEVICE, whose presence is checked
 * against SourceTable rather than against the row. The other columns are read either through the
 * DataRow name indexer with a bllBase converter, or by name through BLLConverter.GetDouble.
 */
using System.Data;
using Model;

namespace BLL {
    public partial class bllNormalBrokerage : BllDisposable {
        /// <summary>
        /// Nested in bllNormalBrokerage and private, so only that class can create or use it. It
        /// keeps no state besides SourceTable, so one instance can map any number of rows from the
        /// same table, one after another.
        /// </summary>
        private sealed class NormalBrokerageMapper {
            /// <summary>
            /// Must be assigned before MapRow runs, because every CDEVICE initializer calls
            /// SourceTable.Columns.Contains, and a null field throws NullReferenceException there.
            /// It should be the table the mapped rows belong to. If a different table is assigned
            /// and it has CDEVICE while the row's table does not, the row indexer throws. In the
            /// opposite case, CDEVICE is silently mapped to empty strings.
            /// </summary>
            public DataTable SourceTable;

            /// <summary>
            /// Builds the model in a single object initializer, so the object is returned only if
            /// every column read and conversion succeeds. The DataRow string indexer throws
            /// ArgumentException for a column name the row's table lacks. That makes the columns
            /// read through row[...] required, apart from CDEVICE, which is guarded. The column is
            /// read and converted again for every property, not once per column, so a column mapped
            /// to seven properties is converted seven times.
            /// </summary>
            internal GetSourceNormalBrokerage MapRow(DataRow row) {
                // Column-to-property pairs to note when editing: nOrderSource is read as a double,
                // not an integer. BROKNAME, CDEVICE, MINTOTALBROK, APPLICABLEIN (stored as
                // APPLICABILITY), BROKDEFAULT, MINBROK, MAXORDERBROK, FARCONTRACTBROK,
                // NMINIMUMORDERPERCENTAGE, NFOMAXBROK and nTotalContractbrok are read through
                // bllBase helpers. NMAXORDSECLEGBROK, nLotWiseSecondLeg, nOpenPOSMaxOrdbrok and
                // NOPENPOSLOTWISE are read through BLLConverter.GetDouble with the row and the
                // column name. nRowNumber is the only value converted with bllBase.Int32.
                // NBROKDEFAULT and its copies are derived with a case-sensitive string equality
                // against "Y": if bllBase.String returns "Y", they are 1. Any other result, such
                // as "y", "N" or an empty string, gives 0. The matching BROKDEFAULT properties
                // keep the string itself. When CDEVICE is absent from SourceTable, all seven
                // CDEVICE properties are string.Empty and the row is not touched for that column.
                GetSourceNormalBrokerage brokerage = new GetSourceNormalBrokerage() {
                    NORDERSOURCE = bllBase.Double(row["nOrderSource"]),
                    BROKCODE = bllBase.String(row["BROKCODE"], true),
                    BROKNAME = bllBase.String(row["BROKNAME"], true),
                    BROKNAME1 = bllBase.String(row["BROKNAME"], true),
                    BROKNAME2 = bllBase.String(row["BROKNAME"], true),
                    BROKNAME3 = bllBase.String(row["BROKNAME"], true),
                    BROKNAME4 = bllBase.String(row["BROKNAME"], true),
                    BROKNAME5 = bllBase.String(row["BROKNAME"], true),
                    BROKNAME6 = bllBase.String(row["BROKNAME"], true),
                    CDEVICE = SourceTable.Columns.Contains("CDEVICE") ? bllBase.String(row["CDEVICE"], true) : string.Empty,
                    CDEVICE1 = SourceTable.Columns.Contains("CDEVICE") ? bllBase.String(row["CDEVICE"], true) : string.Empty,
                    CDEVICE2 = SourceTable.Columns.Contains("CDEVICE") ? bllBase.String(row["CDEVICE"], true) : string.Empty,
                    CDEVICE3 = SourceTable.Columns.Contains("CDEVICE") ? bllBase.String(row["CDEVICE"], true) : string.Empty,
                    CDEVICE4 = SourceTable.Columns.Contains("CDEVICE") ? bllBase.String(row["CDEVICE"], true) : string.Empty,
                    CDEVICE5 = SourceTable.Columns.Contains("CDEVICE") ? bllBase.String(row["CDEVICE"], true) : string.Empty,
                    CDEVICE6 = SourceTable.Columns.Contains("CDEVICE") ? bllBase.String(row["CDEVICE"], true) : string.Empty,
                    MINTOTALBROK = bllBase.Double(row["MINTOTALBROK"]),
                    MINTOTALBROK1 = bllBase.Double(row["MINTOTALBROK"]),
                    MINTOTALBROK2 = bllBase.Double(row["MINTOTALBROK"]),
                    MINTOTALBROK3 = bllBase.Double(row["MINTOTALBROK"]),
                    MINTOTALBROK4 = bllBase.Double(row["MINTOTALBROK"]),
                    MINTOTALBROK5 = bllBase.Double(row["MINTOTALBROK"]),
                    MINTOTALBROK6 = bllBase.Double(row["MINTOTALBROK"]),
                    APPLICABILITY = bllBase.String(row["APPLICABLEIN"], true),
                    APPLICABILITY1 = bllBase.String(row["APPLICABLEIN"], true),
                    APPLICABILITY2 = bllBase.String(row["APPLICABLEIN"], true),
                    APPLICABILITY3 = bllBase.String(row["APPLICABLEIN"], true),
                    APPLICABILITY4 = bllBase.String(row["APPLICABLEIN"], true),
                    APPLICABILITY5 = bllBase.String(row["APPLICABLEIN"], true),
                    APPLICABILITY6 = bllBase.String(row["APPLICABLEIN"], true),
                    BROKDEFAULT = bllBase.String(row["BROKDEFAULT"], true),
                    BROKDEFAULT1 = bllBase.String(row["BROKDEFAULT"], true),
                    BROKDEFAULT2 = bllBase.String(row["BROKDEFAULT"], true),
                    BROKDEFAULT3 = bllBase.String(row["BROKDEFAULT"], true),
                    BROKDEFAULT4 = bllBase.String(row["BROKDEFAULT"], true),
                    BROKDEFAULT5 = bllBase.String(row["BROKDEFAULT"], true),
                    BROKDEFAULT6 = bllBase.String(row["BROKDEFAULT"], true),
                    NBROKDEFAULT = bllBase.String(row["BROKDEFAULT"], true) == "Y" ? 1 : 0,
                    NBROKDEFAULT1 = bllBase.String(row["BROKDEFAULT"], true) == "Y" ? 1 : 0,
                    NBROKDEFAULT2 = bllBase.String(row["BROKDEFAULT"], true) == "Y" ? 1 : 0,
                    NBROKDEFAULT3 = bllBase.String(row["BROKDEFAULT"], true) == "Y" ? 1 : 0,
                    NBROKDEFAULT4 = bllBase.String(row["BROKDEFAULT"], true) == "Y" ? 1 : 0,
                    NBROKDEFAULT5 = bllBase.String(row["BROKDEFAULT"], true) == "Y" ? 1 : 0,
                    NBROKDEFAULT6 = bllBase.String(row["BROKDEFAULT"], true) == "Y" ? 1 : 0,
                    MINBROK = bllBase.Double(row["MINBROK"]),
                    MINBROK1 = bllBase.Double(row["MINBROK"]),
                    MINBROK2 = bllBase.Double(row["MINBROK"]),
                    MINBROK3 = bllBase.Double(row["MINBROK"]),
                    MINBROK4 = bllBase.Double(row["MINBROK"]),
                    MINBROK5 = bllBase.Double(row["MINBROK"]),
                    MINBROK6 = bllBase.Double(row["MINBROK"]),
                    MAXORDERBROK = bllBase.Double(row["MAXORDERBROK"]),
                    MAXORDERBROK1 = bllBase.Double(row["MAXORDERBROK"]),
                    MAXORDERBROK2 = bllBase.Double(row["MAXORDERBROK"]),
                    MAXORDERBROK3 = bllBase.Double(row["MAXORDERBROK"]),
                    MAXORDERBROK4 = bllBase.Double(row["MAXORDERBROK"]),
                    MAXORDERBROK5 = bllBase.Double(row["MAXORDERBROK"]),
                    MAXORDERBROK6 = bllBase.Double(row["MAXORDERBROK"]),
                    FARCONTRACTBROK = bllBase.Double(row["FARCONTRACTBROK"]),
                    FARCONTRACTBROK1 = bllBase.Double(row["FARCONTRACTBROK"]),
                    FARCONTRACTBROK2 = bllBase.Double(row["FARCONTRACTBROK"]),
                    FARCONTRACTBROK3 = bllBase.Double(row["FARCONTRACTBROK"]),
                    FARCONTRACTBROK4 = bllBase.Double(row["FARCONTRACTBROK"]),
                    FARCONTRACTBROK5 = bllBase.Double(row["FARCONTRACTBROK"]),
                    FARCONTRACTBROK6 = bllBase.Double(row["FARCONTRACTBROK"]),
                    NMINIMUMORDERPERCENTAGE = bllBase.Double(row["NMINIMUMORDERPERCENTAGE"]),
                    NMINIMUMORDERPERCENTAGE1 = bllBase.Double(row["NMINIMUMORDERPERCENTAGE"]),
                    NMINIMUMORDERPERCENTAGE2 = bllBase.Double(row["NMINIMUMORDERPERCENTAGE"]),
                    NMINIMUMORDERPERCENTAGE3 = bllBase.Double(row["NMINIMUMORDERPERCENTAGE"]),
                    NMINIMUMORDERPERCENTAGE4 = bllBase.Double(row["NMINIMUMORDERPERCENTAGE"]),
                    NMINIMUMORDERPERCENTAGE5 = bllBase.Double(row["NMINIMUMORDERPERCENTAGE"]),
                    NMINIMUMORDERPERCENTAGE6 = bllBase.Double(row["NMINIMUMORDERPERCENTAGE"]),
                    NFOMAXBROK = bllBase.Double(row["NFOMAXBROK"]),
                    NFOMAXBROK1 = bllBase.Double(row["NFOMAXBROK"]),
                    NFOMAXBROK2 = bllBase.Double(row["NFOMAXBROK"]),
                    NFOMAXBROK3 = bllBase.Double(row["NFOMAXBROK"]),
                    NFOMAXBROK4 = bllBase.Double(row["NFOMAXBROK"]),
                    NFOMAXBROK5 = bllBase.Double(row["NFOMAXBROK"]),
                    NFOMAXBROK6 = bllBase.Double(row["NFOMAXBROK"]),
                    nTotalContractbrok = bllBase.Double(row["nTotalContractbrok"]),
                    nTotalContractbrok1 = bllBase.Double(row["nTotalContractbrok"]),
                    nTotalContractbrok2 = bllBase.Double(row["nTotalContractbrok"]),
                    nTotalContractbrok3 = bllBase.Double(row["nTotalContractbrok"]),
                    nTotalContractbrok4 = bllBase.Double(row["nTotalContractbrok"]),
                    nTotalContractbrok5 = bllBase.Double(row["nTotalContractbrok"]),
                    nTotalContractbrok6 = bllBase.Double(row["nTotalContractbrok"]),
                    NMAXORDSECLEGBROK = BLLConverter.GetDouble(row, "NMAXORDSECLEGBROK"),
                    NMAXORDSECLEGBROK1 = BLLConverter.GetDouble(row, "NMAXORDSECLEGBROK"),
                    NMAXORDSECLEGBROK2 = BLLConverter.GetDouble(row, "NMAXORDSECLEGBROK"),
                    NMAXORDSECLEGBROK3 = BLLConverter.GetDouble(row, "NMAXORDSECLEGBROK"),
                    NMAXORDSECLEGBROK4 = BLLConverter.GetDouble(row, "NMAXORDSECLEGBROK"),
                    NMAXORDSECLEGBROK5 = BLLConverter.GetDouble(row, "NMAXORDSECLEGBROK"),
                    NMAXORDSECLEGBROK6 = BLLConverter.GetDouble(row, "NMAXORDSECLEGBROK"),
                    NLOTWISESECONDLEG = BLLConverter.GetDouble(row, "nLotWiseSecondLeg"),
                    NLOTWISESECONDLEG1 = BLLConverter.GetDouble(row, "nLotWiseSecondLeg"),
                    NLOTWISESECONDLEG2 = BLLConverter.GetDouble(row, "nLotWiseSecondLeg"),
                    NLOTWISESECONDLEG3 = BLLConverter.GetDouble(row, "nLotWiseSecondLeg"),
                    NLOTWISESECONDLEG4 = BLLConverter.GetDouble(row, "nLotWiseSecondLeg"),
                    NLOTWISESECONDLEG5 = BLLConverter.GetDouble(row, "nLotWiseSecondLeg"),
                    NLOTWISESECONDLEG6 = BLLConverter.GetDouble(row, "nLotWiseSecondLeg"),
                    NOPENPOSMAXORDBROK = BLLConverter.GetDouble(row, "nOpenPOSMaxOrdbrok"),
                    NOPENPOSMAXORDBROK1 = BLLConverter.GetDouble(row, "nOpenPOSMaxOrdbrok"),
                    NOPENPOSMAXORDBROK2 = BLLConverter.GetDouble(row, "nOpenPOSMaxOrdbrok"),
                    NOPENPOSMAXORDBROK3 = BLLConverter.GetDouble(row, "nOpenPOSMaxOrdbrok"),
                    NOPENPOSMAXORDBROK4 = BLLConverter.GetDouble(row, "nOpenPOSMaxOrdbrok"),
                    NOPENPOSMAXORDBROK5 = BLLConverter.GetDouble(row, "nOpenPOSMaxOrdbrok"),
                    NOPENPOSMAXORDBROK6 = BLLConverter.GetDouble(row, "nOpenPOSMaxOrdbrok"),
                    NOPENPOSLOTWISE = BLLConverter.GetDouble(row, "NOPENPOSLOTWISE"),
                    NOPENPOSLOTWISE1 = BLLConverter.GetDouble(row, "NOPENPOSLOTWISE"),
                    NOPENPOSLOTWISE2 = BLLConverter.GetDouble(row, "NOPENPOSLOTWISE"),
                    NOPENPOSLOTWISE3 = BLLConverter.GetDouble(row, "NOPENPOSLOTWISE"),
                    NOPENPOSLOTWISE4 = BLLConverter.GetDouble(row, "NOPENPOSLOTWISE"),
                    NOPENPOSLOTWISE5 = BLLConverter.GetDouble(row, "NOPENPOSLOTWISE"),
                    NOPENPOSLOTWISE6 = BLLConverter.GetDouble(row, "NOPENPOSLOTWISE"),
                    NROWNUMBER = bllBase.Int32(row["nRowNumber"])
                };
                // Each call returns a new instance built only from this row. Nothing is cached
                // between calls.
                return brokerage;
            }
        }
    }
}
