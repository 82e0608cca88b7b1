/*
 * Runs three stored procedures for span margin and POA stock reports through the shared objDAL
 * object and returns the first result table of each. Static mappers turn single result rows into
 * SEBIMTFSpanMargin and SEBIMTFPOAStocks objects. Each fetch method follows the same sequence:
 * create an empty DataTable, call ExecuteDataSet, then read objDAL.ParaValue to choose between
 * returning data and reporting a message. Failures are not rethrown; a non-success ParaValue or a
 * caught exception comes back through the ref Message argument, and the caller still gets a table.
 * The mappers read each column by a name from StringTable.Get, so those keys must match the
 * columns the procedures return.
 */
using Model;
using Reports;
using System;
using System.Data;

namespace BLL
{
    public partial class bllBillSummary : BLL.BllDisposable
    {
        /// <summary>
        /// SpanMargin
        /// </summary>
        public DataTable GetSpanMargin(SEBI_MTFBillSummary objsummary, ref string Message)
        {
            // Starts as null, but it is replaced with an empty table before the try, so every
            // return path yields a non-null DataTable; callers should check Rows.Count, not null.
            DataTable functionReturnValue = default;
            DataSet dsSEBIMTFBill = default;
            DataTable dtSEBIMTFBill = default;

            functionReturnValue = new DataTable();
            dsSEBIMTFBill = new DataSet();
            try
            {
                // Arguments alternate between a parameter name and its value from objsummary, so
                // each name must stay directly before its value; moving one item shifts every
                // later pairing.
                dsSEBIMTFBill = objDAL.ExecuteDataSet("spr_Get_SpanMargin", "@ClientCode",   objsummary.cClientCode,
                                                                           "@Branchcode", objsummary.CBranchCode,
                                                                           "@FromDate", objsummary.DFromDate,
                                                                           "@Security", objsummary.nSecurity,
                                                                           "@SpanMtf", objsummary.nSpanMtf,
                                                                           "@Collateral", objsummary.nCollateral,
                                                                           "@CTradeTypes", objsummary.cTradeTypes,
                                                                           "@branchname", objsummary.cBranchName,
                                                                           "@CFamilyCode", objsummary.cFamilyCode,
                                                                           "@CRegionCode", objsummary.cRegionCode,
                                                                           "@CopySelectedClient", objsummary.CopySelectedClient);

                // ParaValue is read only after ExecuteDataSet returns, so it describes this call.
                // Only the exact string Success, compared with ordinal ==, counts as success; any
                // other value is copied into Message.
                if (this.objDAL.ParaValue == "Success")
                {
                    // Tables[0] is taken only after a successful ParaValue, so a failed call never
                    // reaches the row checks.
                    if (ReferenceEquals((dsSEBIMTFBill.Tables[0]), null) == false)
                    {
                        // A first table with zero rows is not returned. The method falls through
                        // to the empty table built earlier and leaves Message untouched, so the
                        // caller sees no rows and no message.
                        if (dsSEBIMTFBill.Tables[0].Rows.Count > 0)
                        {
                            dtSEBIMTFBill = dsSEBIMTFBill.Tables[0];
                            // The returned object is the same DataTable reference held in the
                            // DataSet, not a new table built from its rows.
                            functionReturnValue = dtSEBIMTFBill;
                        }
                    }
                }
                else
                {
                    // On a non-success result the table stays empty with no columns, and Message
                    // carries whatever ParaValue held, so the caller must read Message to tell
                    // failure from an empty result.
                    Message = this.objDAL.ParaValue;
                }
            }
            catch (Exception ex)
            {
                // Any exception inside the try is reduced to its Message text, including one from
                // the DAL call or from indexing Tables[0]. The exception object and its stack
                // trace are dropped, and the empty table is still returned.
                Message = ex.Message;
            }

            // Message is only assigned on failure, so on success it keeps the value the caller
            // passed in.
            return functionReturnValue;
        }

        /// <summary>
        /// PoaStocks
        /// </summary>
        public DataTable GetPoaStocks(SEBI_MTFBillSummary objsummary, ref string Message)
        {
            // Starts as null and, as in GetSpanMargin, is replaced by an empty table before the
            // try, so null is never returned.
            DataTable functionReturnValue = default(DataTable);
            DataSet dsSEBIMTFBill = default;
            DataTable dtSEBIMTFBill = default;

            functionReturnValue = new DataTable();
            dsSEBIMTFBill = new DataSet();
            try
            {
                // Sends the same names, values and order as GetSpanMargin and differs only in the
                // procedure name, so a change to the shared parameter list has to be made in both
                // calls.
                dsSEBIMTFBill = objDAL.ExecuteDataSet("spr_Get_PoaStocks", "@ClientCode", objsummary.cClientCode,
                                                                           "@Branchcode", objsummary.CBranchCode,
                                                                           "@FromDate", objsummary.DFromDate,
                                                                           "@Security", objsummary.nSecurity,
                                                                           "@SpanMtf", objsummary.nSpanMtf,
                                                                           "@Collateral", objsummary.nCollateral,
                                                                           "@CTradeTypes", objsummary.cTradeTypes,
                                                                           "@branchname", objsummary.cBranchName,
                                                                           "@CFamilyCode", objsummary.cFamilyCode,
                                                                           "@CRegionCode", objsummary.cRegionCode,
                                                                           "@CopySelectedClient", objsummary.CopySelectedClient);

                // The same success rule applies: only the exact text Success lets the rows
                // through, and anything else becomes the message.
                if (this.objDAL.ParaValue == "Success")
                {
                    if (ReferenceEquals((dsSEBIMTFBill.Tables[0]), null) == false)
                    {
                        // Zero rows return the empty table with Message unchanged, so that case
                        // looks the same as a successful call with no data.
                        if (dsSEBIMTFBill.Tables[0].Rows.Count > 0)
                        {
                            dtSEBIMTFBill = dsSEBIMTFBill.Tables[0];
                            // The caller receives the DataSet's own first table.
                            functionReturnValue = dtSEBIMTFBill;
                        }
                    }
                }
                else
                {
                    // The DAL's status text is passed back unchanged, and the returned table has
                    // no rows or columns.
                    Message = this.objDAL.ParaValue;
                }
            }
            catch (Exception ex)
            {
                // Only the exception text survives, and the empty table is returned as if no data
                // had been found.
                Message = ex.Message;
            }

            return functionReturnValue;
        }
         
        /// <summary>
        /// PoaStocks
        /// </summary>
        public DataTable GetPoaStocksMarketvalue(SEBI_MTFBillSummary objsummary, ref string Message)
        {
            DataTable functionReturnValue = default(DataTable);
            DataSet dsSEBIMTFBill = default;
            DataTable dtSEBIMTFBill = default;

            // The empty table created here is what the caller gets on every path except a
            // successful call that returns rows.
            functionReturnValue = new DataTable();
            dsSEBIMTFBill = new DataSet();
            try
            {
                // Only DFromDate is sent, as @DTDATE. Every other objsummary field is ignored, so
                // this result depends on the date alone, unlike the two filtered calls above.
                dsSEBIMTFBill = objDAL.ExecuteDataSet("spr_Get_PoaStocks_MarketValues", "@DTDATE", objsummary.DFromDate);

                // The same status check applies: only Success lets the result through.
                if (this.objDAL.ParaValue == "Success")
                {
                    if (ReferenceEquals((dsSEBIMTFBill.Tables[0]), null) == false)
                    {
                        // An empty first table returns the initial empty DataTable and sets no
                        // message.
                        if (dsSEBIMTFBill.Tables[0].Rows.Count > 0)
                        {
                            dtSEBIMTFBill = dsSEBIMTFBill.Tables[0];
                            functionReturnValue = dtSEBIMTFBill;
                        }
                    }
                }
                else
                {
                    // The status text becomes the message for this date-only call as well.
                    Message = this.objDAL.ParaValue;
                }
            }
            catch (Exception ex)
            {
                // The exception text replaces Message, and the empty table is returned.
                Message = ex.Message;
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Maps a span margin row
        /// </summary>
        private static SEBIMTFSpanMargin MapSpanMargin(DataRow row)
        {
            // Builds one SEBIMTFSpanMargin from a row. Client and hierarchy columns are read as
            // strings and the last column as a double through BLLConverter, each column named by a
            // StringTable key. MapPoaStocksFull uses the same key for every hierarchy property, so
            // a column-name change in one belongs in both.
            return new SEBIMTFSpanMargin()
            {
                CCLIENTCODE = BLLConverter.GetString(row, StringTable.Get(31232)),
                CCLIENTNAME = BLLConverter.GetString(row, StringTable.Get(31255)),
                CBRANCHCODE = BLLConverter.GetString(row, StringTable.Get(107871)),
                CFAMILY = BLLConverter.GetString(row, StringTable.Get(257063)),
                CTERMCODE = BLLConverter.GetString(row, StringTable.Get(193189)),
                CSUBFAMILY = BLLConverter.GetString(row, StringTable.Get(193492)),
                CDEALERCODE = BLLConverter.GetString(row, StringTable.Get(193145)),
                CTEAMLEADER = BLLConverter.GetString(row, StringTable.Get(193513)),
                CINTRODUCERCODE = BLLConverter.GetString(row, StringTable.Get(193536)),
                CRELATIONSHIPCODE = BLLConverter.GetString(row, StringTable.Get(193567)),
                CREGIONCODE = BLLConverter.GetString(row, StringTable.Get(716597)),
                CREGIONNAME = BLLConverter.GetString(row, StringTable.Get(716620)),
                CZONALCODE = BLLConverter.GetString(row, StringTable.Get(717161)),
                CZONALNAME = BLLConverter.GetString(row, StringTable.Get(717213)),
                CBRANCHNAME = BLLConverter.GetString(row, StringTable.Get(306172)),
                CFAMILYNAME = BLLConverter.GetString(row, StringTable.Get(719050)),
                CSUBFAMILYNAME = BLLConverter.GetString(row, StringTable.Get(718982)),
                CDEALERNAME = BLLConverter.GetString(row, StringTable.Get(608399)),
                CTEAMLEADERNAME = BLLConverter.GetString(row, StringTable.Get(716674)),
                CINTRODUCERNAME = BLLConverter.GetString(row, StringTable.Get(716705)),
                CRELATIONSHIPNAME = BLLConverter.GetString(row, StringTable.Get(1034386)),
                CNATIONALHEADCODE = BLLConverter.GetString(row, StringTable.Get(1034421)),
                CNATIONALHEADNAME = BLLConverter.GetString(row, StringTable.Get(1034456)),
                CREGIONALHEADCODE = BLLConverter.GetString(row, StringTable.Get(1034491)),
                CREGIONALHEADNAME = BLLConverter.GetString(row, StringTable.Get(1034526)),
                CREGIONALMANAGERCODE = BLLConverter.GetString(row, StringTable.Get(1034561)),
                CREGIONALMANAGERNAME = BLLConverter.GetString(row, StringTable.Get(1034602)),
                CAREAMANAGERCODE = BLLConverter.GetString(row, StringTable.Get(1034643)),
                CAREAMANAGERNAME = BLLConverter.GetString(row, StringTable.Get(1034676)),
                CBRANCHMANAGERCODE = BLLConverter.GetString(row, StringTable.Get(1034709)),
                CBRANCHMANAGERNAME = BLLConverter.GetString(row, StringTable.Get(1034746)),
                CCLUSTERHEADCODE = BLLConverter.GetString(row, StringTable.Get(1034783)),
                CCLUSTERHEADNAME = BLLConverter.GetString(row, StringTable.Get(1034816)),
                CTEAMMANAGERCODE = BLLConverter.GetString(row, StringTable.Get(1034849)),
                CTEAMMANAGERNAME = BLLConverter.GetString(row, StringTable.Get(1034882)),
                NSPANMARGIN = BLLConverter.GetDouble(row, StringTable.Get(956727))
            };
        }

        /// <summary>
        /// Maps a PoaStocks row
        /// </summary>
        private static SEBIMTFPOAStocks MapPoaStocks(DataRow row)
        {
            // Fills the short POA stock shape with client, scrip and numeric columns only. No
            // hierarchy properties are set, so they keep the values a new SEBIMTFPOAStocks starts
            // with. The keys for client code, scrip code and every numeric column differ from
            // MapPoaStocksFull's, so each mapper fits only its own column layout. Only this mapper
            // sets nFinalposition, nFundedstocks, X1, X2 and X3.
            return new SEBIMTFPOAStocks()
            {
                CCLIENTCODE = BLLConverter.GetString(row, StringTable.Get(132611)),
                CCLIENTNAME = BLLConverter.GetString(row, StringTable.Get(31255)),
                CSCRIPCODE = BLLConverter.GetString(row, StringTable.Get(256575)),
                CSCRIPNAME = BLLConverter.GetString(row, StringTable.Get(204140)),
                NMARKETRATE = BLLConverter.GetDouble(row, StringTable.Get(1383741)),
                NQUANTITY = BLLConverter.GetDouble(row, StringTable.Get(1383770)),
                NELMRATE = BLLConverter.GetDouble(row, StringTable.Get(1383801)),
                NVALFACTOR = BLLConverter.GetDouble(row, StringTable.Get(1383830)),
                NTTIMES = BLLConverter.GetDouble(row, StringTable.Get(1383851)),
                NCOLLATERAL = BLLConverter.GetDouble(row, StringTable.Get(1383874)),
                nFinalposition = BLLConverter.GetDouble(row, StringTable.Get(1383895)),
                nFundedstocks = BLLConverter.GetDouble(row, StringTable.Get(1111946)),
                X1 = BLLConverter.GetDouble(row, StringTable.Get(1383924)),
                X2 = BLLConverter.GetDouble(row, StringTable.Get(854559)),
                X3 = BLLConverter.GetDouble(row, StringTable.Get(1383929))
            };
        }

        /// <summary>
        /// Maps a PoaStocks row with client hierarchy
        /// </summary>
        private static SEBIMTFPOAStocks MapPoaStocksFull(DataRow row)
        {
            // Fills the full POA stock shape: the same hierarchy keys as MapSpanMargin, then scrip
            // and numeric columns. NNONCOLLATERAL is set here, while nFinalposition,
            // nFundedstocks, X1, X2 and X3 are not, which is the reverse of MapPoaStocks.
            // CCLIENTNAME and CSCRIPNAME use the same keys in both POA mappers.
            return new SEBIMTFPOAStocks()
            {
                CCLIENTCODE = BLLConverter.GetString(row, StringTable.Get(31232)),
                CCLIENTNAME = BLLConverter.GetString(row, StringTable.Get(31255)),
                CBRANCHCODE = BLLConverter.GetString(row, StringTable.Get(107871)),
                CFAMILY = BLLConverter.GetString(row, StringTable.Get(257063)),
                CTERMCODE = BLLConverter.GetString(row, StringTable.Get(193189)),
                CSUBFAMILY = BLLConverter.GetString(row, StringTable.Get(193492)),
                CDEALERCODE = BLLConverter.GetString(row, StringTable.Get(193145)),
                CTEAMLEADER = BLLConverter.GetString(row, StringTable.Get(193513)),
                CINTRODUCERCODE = BLLConverter.GetString(row, StringTable.Get(193536)),
                CRELATIONSHIPCODE = BLLConverter.GetString(row, StringTable.Get(193567)),
                CREGIONCODE = BLLConverter.GetString(row, StringTable.Get(716597)),
                CREGIONNAME = BLLConverter.GetString(row, StringTable.Get(716620)),
                CZONALCODE = BLLConverter.GetString(row, StringTable.Get(717161)),
                CZONALNAME = BLLConverter.GetString(row, StringTable.Get(717213)),
                CBRANCHNAME = BLLConverter.GetString(row, StringTable.Get(306172)),
                CFAMILYNAME = BLLConverter.GetString(row, StringTable.Get(719050)),
                CSUBFAMILYNAME = BLLConverter.GetString(row, StringTable.Get(718982)),
                CDEALERNAME = BLLConverter.GetString(row, StringTable.Get(608399)),
                CTEAMLEADERNAME = BLLConverter.GetString(row, StringTable.Get(716674)),
                CINTRODUCERNAME = BLLConverter.GetString(row, StringTable.Get(716705)),
                CRELATIONSHIPNAME = BLLConverter.GetString(row, StringTable.Get(1034386)),
                CNATIONALHEADCODE = BLLConverter.GetString(row, StringTable.Get(1034421)),
                CNATIONALHEADNAME = BLLConverter.GetString(row, StringTable.Get(1034456)),
                CREGIONALHEADCODE = BLLConverter.GetString(row, StringTable.Get(1034491)),
                CREGIONALHEADNAME = BLLConverter.GetString(row, StringTable.Get(1034526)),
                CREGIONALMANAGERCODE = BLLConverter.GetString(row, StringTable.Get(1034561)),
                CREGIONALMANAGERNAME = BLLConverter.GetString(row, StringTable.Get(1034602)),
                CAREAMANAGERCODE = BLLConverter.GetString(row, StringTable.Get(1034643)),
                CAREAMANAGERNAME = BLLConverter.GetString(row, StringTable.Get(1034676)),
                CBRANCHMANAGERCODE = BLLConverter.GetString(row, StringTable.Get(1034709)),
                CBRANCHMANAGERNAME = BLLConverter.GetString(row, StringTable.Get(1034746)),
                CCLUSTERHEADCODE = BLLConverter.GetString(row, StringTable.Get(1034783)),
                CCLUSTERHEADNAME = BLLConverter.GetString(row, StringTable.Get(1034816)),
                CTEAMMANAGERCODE = BLLConverter.GetString(row, StringTable.Get(1034849)),
                CTEAMMANAGERNAME = BLLConverter.GetString(row, StringTable.Get(1034882)),
                CSCRIPCODE = BLLConverter.GetString(row, StringTable.Get(204161)),
                CSCRIPNAME = BLLConverter.GetString(row, StringTable.Get(204140)),
                NMARKETRATE = BLLConverter.GetDouble(row, StringTable.Get(290186)),
                NQUANTITY = BLLConverter.GetDouble(row, StringTable.Get(10432)),
                NELMRATE = BLLConverter.GetDouble(row, StringTable.Get(1155774)),
                NVALFACTOR = BLLConverter.GetDouble(row, StringTable.Get(290209)),
                NTTIMES = BLLConverter.GetDouble(row, StringTable.Get(1383110)),
                NCOLLATERAL = BLLConverter.GetDouble(row, StringTable.Get(228328)),
                NNONCOLLATERAL = BLLConverter.GetDouble(row, StringTable.Get(1383125))
            };
        }

    }
}
