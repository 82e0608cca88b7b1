/*
 * Helper classes nested in bllImportExchange for imports, exports and demat rows.
 * ImportContext.ProcessRecord takes one selected record by index and routes it on FileName to the
 * owner's import, export or insert routines. It fills the context's shared fields: SourceTable,
 * ContractTable, OrderDetails, the Containers list of compressed contract rows, and DownloadPaths.
 * ClientCodeFilter wraps a client code in an instance predicate for request lists. The NSDL and
 * CDSL mappers copy fixed exchange, group, allotment and flag values into every model they build
 * from a DataRow, and read the remaining fields from columns named through Reports.StringTable.
 */
using System;
using System.Data;
using Model;
using BLL.Common;

namespace BLL
{
    public partial class bllImportExchange : BllDisposable
    {
        #region ExchangeFacadeRel
        private sealed partial class ImportContext
        {
            /// <summary>
            /// The state argument must be a boxed int that indexes Records; any other type makes
            /// the cast throw, and an out-of-range index throws when Records is read.
            /// </summary>
            internal void ProcessRecord(object state)
            {
                int index = (int)state;
                ExchSpanMarginSC item = Records[index];
                // For span upload, a row with NEWFILENAME is imported and its contract rows queued
                // here regardless of Nselect; the selected-row step below does not import it
                // again.
                if (FileName == ClsAccessRights.ConstExchangeOperSpanUpload)
                {
                    // Only records with a non-empty NEWFILENAME are imported at this step,
                    // whatever their Nselect flag.
                    if (!string.IsNullOrEmpty(item.NEWFILENAME))
                    {
                        Owner.ExchangeImport(item, FileName, Owner.dirPathInfo.DirPath, out SourceTable, out ContractTable);
                        // OrderDetails changes only when the import returns a table with at least
                        // one row; otherwise it keeps its earlier value.
                        if (SourceTable != null && SourceTable.Rows.Count > 0)
                        {
                            OrderDetails = Owner.ConvertRowsToOrderDetails(SourceTable);
                        }
                        // Each import adds one compressed block to Containers, so a record may add
                        // up to two blocks over the two steps.
                        Containers.Add(new ListContainer
                        {
                            ListItem = Compressor.ExeByte(Owner.BuildCusaRows(ContractTable, item), "")
                        });
                    }
                }
                if (item.Nselect)
                {
                    // These are the three span upload kinds, and all of them share the import and
                    // download-path handling below.
                    if (FileName == ClsAccessRights.ConstExchangeOperSpanUpload || FileName == ClsAccessRights.ConstExchangeOperProSpanUpload || FileName == ClsAccessRights.ConstExchangeOperExplSpanuplaod)
                    {
                        // Worked case: a span upload row with NEWFILENAME "a" and Nselect true was
                        // already imported above, so it is skipped here. A Pro span upload row is
                        // imported here whatever its NEWFILENAME.
                        if (FileName != ClsAccessRights.ConstExchangeOperSpanUpload || string.IsNullOrEmpty(item.NEWFILENAME))
                        {
                            Owner.ExchangeImport(item, FileName, Owner.dirPathInfo.DirPath, out SourceTable, out ContractTable);
                            Containers.Add(new ListContainer
                            {
                                ListItem = Compressor.ExeByte(Owner.BuildCusaRows(ContractTable, item), "")
                            });
                        }
                        // A download path is added for the POA id and another for the POA code.
                        // Both depend only on the id being non-blank, so a blank code still adds
                        // the bare download directory.
                        if (!string.IsNullOrWhiteSpace(item.tcDdpiPoaid))
                        {
                            DownloadPaths.Add(bllBase.getDownloadPath("", false) + item.tcDdpiPoaid);
                            DownloadPaths.Add(bllBase.getDownloadPath("", false) + item.tcDdpiPoacode);
                        }
                    }
                    else if (FileName == ClsAccessRights.ConstExchangeOperDisclosure)
                    {
                        // For disclosure files the selected record goes straight to
                        // InsertEquateSpanFiles, with no container or download path.
                        Owner.InsertEquateSpanFiles(item);
                    }
                    else if (FileName == ClsAccessRights.ConstExchangeOperProControlFiles)
                    {
                        // Control files are exported, not imported, and use the same directory as
                        // the imports.
                        Owner.ExportMutualTrade(item, FileName, Owner.dirPathInfo.DirPath);
                    }
                    else if (FileName == ClsAccessRights.ConstExchangeOperVarMD || FileName == ClsAccessRights.ConstExchangeOperMarginFiles)
                    {
                        // VarMD and margin files both reach OrderFileImport, with FileName passed
                        // on unchanged.
                        if (FileName == ClsAccessRights.ConstExchangeOperMarginFiles)
                        {
                            Owner.OrderFileImport(item, FileName, Owner.dirPathInfo.DirPath);
                        }
                        else Owner.OrderFileImport(item, FileName, Owner.dirPathInfo.DirPath);
                    }
                }
            }
        }
        #endregion

        #region PoaMarginPledgeExport
        /// <summary>
        /// Set ClientCode first, then pass MatchesClient as the predicate. The comparison is exact
        /// string equality, so a null ClientCode matches only requests whose code is also null.
        /// </summary>
        private sealed class ClientCodeFilter
        {
            public string ClientCode;

            internal bool MatchesClient(PoaMarginPledgeRequestSC request) => request.CCLIENTCODE == ClientCode;
        }
        #endregion

        #region DematHoldings
        /// <summary>
        /// Create one instance per table, with the fixed fields set before MapRow is called,
        /// because every mapped row copies them. Column names come from Reports.StringTable by
        /// numeric key.
        /// </summary>
        private sealed class NsdlDematRowMapper
        {
            public int Flag;
            public string ExchangeCode;
            public string GroupCode;
            public double Allotment;

            /// <summary>
            /// Unlike the CDSL mapper, this one does not check for missing columns. It reads every
            /// key through BLLConverter.
            /// </summary>
            private static string Column(int key) => Reports.StringTable.Get(key);

            internal ModDematNSDLTab1 MapRow(DataRow row)
            {
                // ExchangeCode and GroupCode must be non-null, because ToString is called on them
                // for every row and a null throws NullReferenceException.
                return new ModDematNSDLTab1
                {
                    Flag = Flag,
                    EXCHCODE = ExchangeCode.ToString(),
                    GROUPCODE = GroupCode.ToString(),
                    NALLAN = Allotment,
                    RECTYPE = BLLConverter.GetDouble(row, Column(1428681)),
                    CHEQUENO = BLLConverter.GetDouble(row, Column(733100)),
                    CHEQ_SRL_N = BLLConverter.GetDouble(row, Column(1428696)),
                    SETT_NO = BLLConverter.GetString(row, Column(1428717)),
                    MKT_TYPE = BLLConverter.GetDouble(row, Column(1428732)),
                    REC_SETTL = BLLConverter.GetString(row, Column(1428749)),
                    REC_MKT_TP = BLLConverter.GetDouble(row, Column(1428768)),
                    RECCLIID = BLLConverter.GetDouble(row, Column(1428789)),
                    OTHDPID = BLLConverter.GetString(row, Column(1428806)),
                    ISIN = BLLConverter.GetString(row, Column(876939)),
                    DELQTY = BLLConverter.GetDouble(row, Column(1104303)),
                    IEXECDATE = BLLConverter.GetString(row, Column(1428821)),
                    DELTYPE = BLLConverter.GetString(row, Column(1055017)),
                    CLIENTNAME = BLLConverter.GetString(row, Column(257042)),
                    BATCHNUM = BLLConverter.GetString(row, Column(1428840)),
                    TRANSACTION = BLLConverter.GetDouble(row, Column(1103801)),
                    SUBTRANS = BLLConverter.GetDouble(row, Column(1103824)),
                    SHORTSCRIP = BLLConverter.GetString(row, Column(775684)),
                    NFLAG = BLLConverter.GetDouble(row, Column(1428857)),
                    CPREFIX = BLLConverter.GetString(row, Column(480574)),
                    NTOTENTRIES = BLLConverter.GetDouble(row, Column(1410630))
                };
            }
        }

        /// <summary>
        /// This mapper tolerates absent columns: any field whose column is missing from Table gets
        /// a default value instead of a read.
        /// </summary>
        private sealed class CdslDematRowMapper
        {
            public int Flag;
            public string ExchangeCode;
            public string GroupCode;
            public double Allotment;
            /// <summary>
            /// Table is used only to test which columns exist. It should be the table that supplies
            /// the rows, or at least have the same columns.
            /// </summary>
            public DataTable Table;

            private string ReadString(DataRow row, int key)
            {
                string column = Reports.StringTable.Get(key);
                // A missing column gives an empty string, so a missing column and a present column
                // holding an empty value look the same once mapped.
                return Table.Columns.Contains(column) ? BLLConverter.GetString(row, column) : string.Empty;
            }

            private double ReadDouble(DataRow row, int key)
            {
                string column = Reports.StringTable.Get(key);
                // A missing numeric column gives 0. For example, if the serial column is absent,
                // SERIAL becomes 0 for every row.
                return Table.Columns.Contains(column) ? BLLConverter.GetDouble(row, column) : 0d;
            }

            internal ModDematCDSLTab1 MapRow(DataRow row)
            {
                return new ModDematCDSLTab1
                {
                    Flag = Flag,
                    EXCHCODE = ExchangeCode.ToString(),
                    GROUPCODE = GroupCode.ToString(),
                    NALLAN = Allotment,
                    CLIENTOCODE = ReadString(row, 502110),
                    CLIENTNAME = ReadString(row, 257042),
                    COMPCODE = ReadString(row, 256575),
                    SHORTSCRIP = ReadString(row, 775684),
                    SERIAL = ReadDouble(row, 775747),
                    TRFEGROUP = ReadString(row, 1397502),
                    TRFVALLAN = ReadDouble(row, 1397521),
                    DPCODE = ReadString(row, 290696),
                    DPID = ReadString(row, 290709),
                    ISINCODE = ReadString(row, 256539),
                    GIVQTY = ReadDouble(row, 775798),
                    NCDSLUSN = ReadDouble(row, 1120781),
                    TRANSFERFLAG = ReadString(row, 775760),
                    RECDEPOSITORY = ReadString(row, 775705),
                    GIVDEPOSITORY = ReadString(row, 1348449),
                    TRANSACTION = ReadDouble(row, 1103801),
                    SUBTRANS = ReadDouble(row, 1103824),
                    POOLTOPOOL = ReadString(row, 1397540),
                    CPREFIX = ReadString(row, 480574),
                    NORIGINATEDFROM = ReadDouble(row, 1102124),
                    FROMDPCODE = ReadString(row, 1427868),
                    FROMDPID = ReadString(row, 1427889),
                    CBENACCOUNT = ReadString(row, 1045486),
                    NSERIALCOUNT = ReadDouble(row, 1428868)
                };
            }
        }

        private sealed partial class DematTableContext
        {
            /// <summary>
            /// This pairs one exchange code with the table of rows read for that exchange.
            /// </summary>
            public string ExchangeCode;
            public DataTable Table;
        }
        #endregion
    }
}
