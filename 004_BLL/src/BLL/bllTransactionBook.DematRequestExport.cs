/*
 * Turns rows of a demat request table into DematRequestSC objects, and writes data tables to XML
 * from background work handlers. MapDematRequest reads a fixed set of columns directly from each
 * row. It fills the hierarchy code and name fields only when the table has those columns, so one
 * mapper serves tables with or without them. TableExportState and BackgroundResultHolder keep a
 * table and a target in fields, and their handlers, shaped for BackgroundWorker.DoWork, pass these
 * to XmlFileWriter.DataTableToXml, so the fields must be assigned before the handler runs.
 */
using Model;
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;

namespace BLL
{
    public partial class bllTransactionBook : BllDisposable
    {
        #region Conversion
        private sealed partial class DematRequestContext
        {
            /// <summary>
            /// Builds one DematRequestSC from dtRow. The optional columns are looked up on Table
            /// and not on dtRow.Table, so the row should come from Table or share its columns.
            /// </summary>
            internal DematRequestSC MapDematRequest(DataRow dtRow)
            {
                // Every column named in this initializer must exist, because the DataRow indexer
                // throws ArgumentException for an unknown column name. Code columns go through
                // bllBase.StringWithoutTrim; names, users, remarks and status go through
                // bllBase.String; dates, token, product and quantities use the typed converters.
                DematRequestSC request = new DematRequestSC
                {
                    CCLIENTCODE = bllBase.StringWithoutTrim(dtRow["CCLIENTCODE"], true),
                    CCLIENTNAME = bllBase.String(dtRow["CCLIENTNAME"], true),
                    CBRANCHCODE = bllBase.StringWithoutTrim(dtRow["CBRANCHCODE"], true),
                    CTERMCODE = bllBase.StringWithoutTrim(dtRow["CTERMCODE"], true),
                    CDEALERCODE = bllBase.StringWithoutTrim(dtRow["CDEALERCODE"], true),
                    CSUBFAMILY = bllBase.StringWithoutTrim(dtRow["CSUBFAMILY"], true),
                    CTEAMLEADER = bllBase.StringWithoutTrim(dtRow["CTEAMLEADER"], true),
                    CINTRODUCERCODE = bllBase.StringWithoutTrim(dtRow["CINTRODUCERCODE"], true),
                    CRELATIONSHIPCODE = bllBase.StringWithoutTrim(dtRow["CRELATIONSHIPCODE"], true),
                    DREQUESTDATE = bllBase.DateTime(dtRow["DREQUESTDATE"]),
                    NTOKENNUMBER = bllBase.Int32(dtRow["NTOKENNUMBER"]),
                    CSCRIPCODE = bllBase.StringWithoutTrim(dtRow["CSCRIPCODE"], true),
                    CSCRIPNAME = bllBase.String(dtRow["CSCRIPNAME"], true),
                    NPRODUCTCODE = bllBase.Int32(dtRow["NPRODUCTCODE"]),
                    NBENQTY = bllBase.Double(dtRow["NBENQTY"]),
                    NREQUESTEDQTY = bllBase.Double(dtRow["NREQUESTEDQTY"]),
                    NMARKETRATE = bllBase.Double(dtRow["NMARKETRATE"]),
                    CBENDPCODE = bllBase.String(dtRow["CBENDPCODE"], true),
                    CBENDPID = bllBase.String(dtRow["CBENDPID"], true),
                    CCLIENTDPCODE = bllBase.String(dtRow["CCLIENTDPCODE"], true),
                    CCLIENTDPID = bllBase.String(dtRow["CCLIENTDPID"], true),
                    CMAKERCHEQUER = bllBase.String(dtRow["CMAKERCHEQUER"], true),
                    CENTRYDONEBY = bllBase.String(dtRow["CENTRYDONEBY"], true),
                    DENTRYDONEON = bllBase.DateTime(dtRow["DENTRYDONEON"]),
                    CENTRYMACHINEIP = bllBase.String(dtRow["CENTRYMACHINEIP"], true),
                    CCHECKEDBY = bllBase.String(dtRow["CCHECKEDBY"], true),
                    DCHECKEDON = bllBase.DateTime(dtRow["DCHECKEDON"]),
                    CCHECKEDMACHINEIP = bllBase.String(dtRow["CCHECKEDMACHINEIP"], true),
                    CREMARK = bllBase.String(dtRow["CREMARK"], true),
                    CSTATUS = bllBase.String(dtRow["CSTATUS"], true),
                    NINACTIVE = bllBase.Int32(dtRow["NINACTIVE"]),
                    NQUANTITYTGIVEN = bllBase.Double(dtRow["NQUANTITYTGIVEN"])
                };

                // Optional region, zone and name columns. A missing column gives "", and the ??
                // also turns a null result from bllBase.String into "". For example, a table
                // without Czonalcode leaves Czonalcode as "" instead of throwing.
                request.Cregioncode = Table.Columns.Contains("Cregioncode") ? bllBase.String(dtRow["Cregioncode"], true) ?? "" : "";
                request.Czonalcode = Table.Columns.Contains("Czonalcode") ? bllBase.String(dtRow["Czonalcode"], true) ?? "" : "";
                request.Cregionname = Table.Columns.Contains("Cregionname") ? bllBase.String(dtRow["Cregionname"], true) ?? "" : "";
                request.Czonalname = Table.Columns.Contains("Czonalname") ? bllBase.String(dtRow["Czonalname"], true) ?? "" : "";
                request.Cbranchname = Table.Columns.Contains("CBRANCHNAME") ? bllBase.String(dtRow["CBRANCHNAME"], true) ?? "" : "";
                request.Cfamilyname = Table.Columns.Contains("CFAMILYNAME") ? bllBase.String(dtRow["CFAMILYNAME"], true) ?? "" : "";
                request.Csubfamilyname = Table.Columns.Contains("CSUBFAMILYNAME") ? bllBase.String(dtRow["CSUBFAMILYNAME"], true) ?? "" : "";
                request.Cteamleadername = Table.Columns.Contains("CTEAMLEADERNAME") ? bllBase.String(dtRow["CTEAMLEADERNAME"], true) ?? "" : "";
                request.Cintroducername = Table.Columns.Contains("CINTRODUCERNAME") ? bllBase.String(dtRow["CINTRODUCERNAME"], true) ?? "" : "";
                request.Crelationshipname = Table.Columns.Contains("CRELATIONSHIPNAME") ? bllBase.String(dtRow["CRELATIONSHIPNAME"], true) ?? "" : "";
                request.Cdealername = Table.Columns.Contains("CDEALERNAME") ? bllBase.String(dtRow["CDEALERNAME"], true) ?? "" : "";

                // Optional head and manager columns. A missing column gives "", but there is no ??
                // here, so a present column keeps whatever bllBase.String returns for the cell,
                // including null.
                request.Cnationalheadcode = Table.Columns.Contains("CNATIONALHEADCODE") ? bllBase.String(dtRow["CNATIONALHEADCODE"], true) : "";
                request.Cnationalheadname = Table.Columns.Contains("CNATIONALHEADNAME") ? bllBase.String(dtRow["CNATIONALHEADNAME"], true) : "";
                request.Cregionalheadcode = Table.Columns.Contains("CREGIONALHEADCODE") ? bllBase.String(dtRow["CREGIONALHEADCODE"], true) : "";
                request.Cregionalheadname = Table.Columns.Contains("CREGIONALHEADNAME") ? bllBase.String(dtRow["CREGIONALHEADNAME"], true) : "";
                request.Cregionalmanagercode = Table.Columns.Contains("CREGIONALMANAGERCODE") ? bllBase.String(dtRow["CREGIONALMANAGERCODE"], true) : "";
                request.Cregionalmanagername = Table.Columns.Contains("CREGIONALMANAGERNAME") ? bllBase.String(dtRow["CREGIONALMANAGERNAME"], true) : "";
                request.Careamanagercode = Table.Columns.Contains("CAREAMANAGERCODE") ? bllBase.String(dtRow["CAREAMANAGERCODE"], true) : "";
                request.Careamanagername = Table.Columns.Contains("CAREAMANAGERNAME") ? bllBase.String(dtRow["CAREAMANAGERNAME"], true) : "";
                request.Cbranchmanagercode = Table.Columns.Contains("CBRANCHMANAGERCODE") ? bllBase.String(dtRow["CBRANCHMANAGERCODE"], true) : "";
                request.Cbranchmanagername = Table.Columns.Contains("CBRANCHMANAGERNAME") ? bllBase.String(dtRow["CBRANCHMANAGERNAME"], true) : "";
                request.Cclusterheadcode = Table.Columns.Contains("CCLUSTERHEADCODE") ? bllBase.String(dtRow["CCLUSTERHEADCODE"], true) : "";
                request.Cclusterheadname = Table.Columns.Contains("CCLUSTERHEADNAME") ? bllBase.String(dtRow["CCLUSTERHEADNAME"], true) : "";
                request.Cteammanagercode = Table.Columns.Contains("CTEAMMANAGERCODE") ? bllBase.String(dtRow["CTEAMMANAGERCODE"], true) : "";
                request.Cteammanagername = Table.Columns.Contains("CTEAMMANAGERNAME") ? bllBase.String(dtRow["CTEAMMANAGERNAME"], true) : "";
                return request;
            }
        }
        #endregion Conversion

        #region Save
        /// <summary>
        /// Carries the table and destination path for one XML export, so WriteTable can run as an
        /// event handler with no other arguments.
        /// </summary>
        private sealed class TableExportState
        {
            public DataTable Table;
            public string FilePath;

            /// <summary>
            /// DoWork-shaped handler that ignores sender and e and writes Table to FilePath,
            /// passing true as the third argument. It sets no e.Result, so a completed handler gets
            /// no result from it. When it runs under a BackgroundWorker, an exception from
            /// DataTableToXml shows up as the Error of RunWorkerCompletedEventArgs.
            /// </summary>
            internal void WriteTable(object sender, DoWorkEventArgs e)
            {
                XmlFileWriter.DataTableToXml(Table, FilePath, true);
            }
        }

        /// <summary>
        /// Pairs a clsZipFile with a TableExportState so the table can be written under a name
        /// taken from the zip's ZipName.
        /// </summary>
        private sealed class BackgroundResultHolder
        {
            public clsZipFile ZipFile;
            public TableExportState TableState;

            internal void WriteZipTable(object sender, DoWorkEventArgs e)
            {
                // The target is only the file name of ZipName, with no directory or extension. For
                // example, "D:\exports\dem.zip" gives "dem", a bare name with no folder.
                // TableState.FilePath is not used here, and both ZipFile and TableState must be
                // non-null or this line throws NullReferenceException.
                XmlFileWriter.DataTableToXml(TableState.Table, Path.GetFileNameWithoutExtension(ZipFile.ZipName), true);
            }
        }
        #endregion Save

        private sealed partial class TableHolder
        {
            /// <summary>
            /// Container for a single DataTable, with no behaviour of its own.
            /// </summary>
            public DataTable Table;
        }
    }
}
