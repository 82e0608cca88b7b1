/*
 * Runs stored procedures and turns their results into a DataSet, a DataTable or typed model lists.
 * Most methods share one path: a criteria object supplies or names the procedure, ConvertDataTable
 * takes that criteria plus the procedure and yields rows, and ConvertAll with an anonymous
 * delegate maps each DataRow onto a new model object, field by field, through the bllBase or
 * BLLConverter helpers. GetBooktypeList and GetCashequivalentsebimtfzoom skip that path and call
 * the shared _doTrns and _dal members instead. No method keeps state between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Model.Login;
using Model;
using DAL;

namespace BLL
{
    public partial class bllTransactionBook : BllDisposable
    {
        /// <summary>
        /// The second, third and fourth arguments are comma-joined strings that fillDataSet matches
        /// by position. PR_FUNCTION pairs with CommonBase.gFUNCTION_SELECT and PR_EXCHCODE pairs
        /// with the class member EXCHCODE. Adding a parameter means extending every string at the
        /// same position.
        /// </summary>
        public DataSet GetBooktypeList()
        {
             return _doTrns.fillDataSet("BOOK_TYPE_SP", "PR_FUNCTION,PR_EXCHCODE", "BOOKTYPE," + UtilityDAL.VTDelimiter + "," + UtilityDAL.VTVarchar, CommonBase.gFUNCTION_SELECT + "," + EXCHCODE);
        }

        /// <summary>
        /// Hands the arguments to _dal.CashequivalentsebimtFzoom with the procedure name, in the
        /// order that method expects. The date values stay strings, so the caller controls their
        /// format.
        /// </summary>
        public DataTable GetCashequivalentsebimtfzoom(string Compname, string Exchcode, string Licid, string Clientcode, string Family, string Groupcde, string Selgrpcode, string Subcd, string Lockindays, string Tillcondate, string inctodate, string ExecDate)
        {
            return _dal.CashequivalentsebimtFzoom("CASHEQUIVALENTSEBIMTF_ZOOM_SP", Exchcode, Licid, Clientcode, Family, Groupcde, Selgrpcode, Subcd, Lockindays, Tillcondate, inctodate, ExecDate);
        }

        /// <summary>
        /// The procedure comes from objArg.SP_POAToNBFCORAJ_SC(), and column names come from the
        /// *_FLD constants on POAToNBFCSC. A renamed result column is therefore fixed in the model,
        /// not here. CSCRIPCODE is read with StringWithoutTrim while the other text fields use
        /// String, so check how scrip codes are matched downstream before changing either helper.
        /// </summary>
        public List<POAToNBFCSC> POAToNBFCSCList(POAToNBFCCT objArg)
        {
            return ConvertDataTable(objArg, objArg.SP_POAToNBFCORAJ_SC()).ConvertAll<POAToNBFCSC>(new Converter<DataRow, POAToNBFCSC>(delegate (DataRow row) {
                return new POAToNBFCSC() {
                    CEXCHCODE = bllBase.String(row[POAToNBFCSC.CEXCHCODE_FLD], true),
                    CBOOKTYPE = bllBase.String(row[POAToNBFCSC.CBOOKTYPE_FLD], true),
                    NSETTLEMENT = bllBase.Double(row[POAToNBFCSC.NSETTLEMENT_FLD]),
                    DDTOFTRAN = bllBase.DateTime(row[POAToNBFCSC.DDTOFTRAN_FLD]),
                    CSCRIPCODE = bllBase.StringWithoutTrim(row[POAToNBFCSC.CSCRIPCODE_FLD], true),
                    CSCRIPNAME = bllBase.String(row[POAToNBFCSC.CSCRIPNAME_FLD], true),
                    CISINCODE = bllBase.String(row[POAToNBFCSC.CISINCODE_FLD], true),
                    NGIVQTY = bllBase.Double(row[POAToNBFCSC.NGIVQTY_FLD]),
                    NSERIAL = bllBase.Double(row[POAToNBFCSC.NSERIAL_FLD])
                };
            }));
        }

        /// <summary>
        /// Passes the procedure name with objArg to base.GetSP. SELECTOPDATE and SELECTCLDATE have
        /// no columns of their own. They are read from OP_DATE and PAYIN_DATE_S, so each new object
        /// starts with the selection dates equal to the operation and pay-in dates.
        /// </summary>
        public List<getSettlementMaster> getSettlementMasterlist(getSettlementMasterCT objArg)
        {
             
            return ConvertDataTable(objArg, base.GetSP(objArg, "getSettlementMaster_SP")).ConvertAll<getSettlementMaster>(delegate (DataRow row) {
                 
                return new getSettlementMaster() {
                    EXCHCODE = bllBase.String(row["EXCHCODE"], true),
                    GROUPCODE = bllBase.String(row["GROUPCODE"], true),
                    VALLAN = bllBase.Int32(row["VALLAN"]),
                    OPERATION = bllBase.String(row["OPERATION"], true),
                    GROUPNAME = bllBase.String(row["GROUPNAME"], true),
                    SEGMENTPERMITTED = bllBase.String(row["SEGMENTPERMITTED"], true),
                    OP_DATE = bllBase.DateTime(row["OP_DATE"]),
                    PAYIN_DATE_S = bllBase.DateTime(row["PAYIN_DATE_S"]),
                    PAYOUT_DATE_S = bllBase.DateTime(row["PAYOUT_DATE_S"]),
                    SELECTOPDATE = bllBase.DateTime(row["OP_DATE"]),
                    SELECTCLDATE = bllBase.DateTime(row["PAYIN_DATE_S"])
                };
            });
        }

        /// <summary>
        /// Builds two getSettlementMasterCT objects with the same PC_EXCHCODE and PC_LIST, one for
        /// GetSP and one for ConvertDataTable, and both must carry identical values. The row
        /// mapping copies getSettlementMasterlist exactly, including the reuse of OP_DATE and
        /// PAYIN_DATE_S for the selection dates, so a column change has to be made in both methods.
        /// </summary>
        public List<getSettlementMaster> getBackOfficeSettlementMasterlist(string pcExchcode, string List)
        {
            return base.ConvertDataTable(new getSettlementMasterCT { PC_EXCHCODE = pcExchcode, PC_LIST = List }, base.GetSP(new getSettlementMasterCT { PC_EXCHCODE = pcExchcode, PC_LIST = List }, "getbackofficeSettlementMaster_SP")).ConvertAll<Model.getSettlementMaster>(new Converter<DataRow, Model.getSettlementMaster>(delegate (DataRow row) {
                return new Model.getSettlementMaster { 
                    EXCHCODE = bllBase.String(row["EXCHCODE"], true), 
                    GROUPCODE = bllBase.String(row["GROUPCODE"], true), 
                    VALLAN = bllBase.Int32(row["VALLAN"]), 
                    OPERATION = bllBase.String(row["OPERATION"], true), 
                    GROUPNAME = bllBase.String(row["GROUPNAME"], true), 
                    SEGMENTPERMITTED = bllBase.String(row["SEGMENTPERMITTED"], true), 
                    OP_DATE = bllBase.DateTime(row["OP_DATE"]), 
                    PAYIN_DATE_S = bllBase.DateTime(row["PAYIN_DATE_S"]), 
                    PAYOUT_DATE_S = bllBase.DateTime(row["PAYOUT_DATE_S"]), 
                    SELECTOPDATE = bllBase.DateTime(row["OP_DATE"]), 
                    SELECTCLDATE = bllBase.DateTime(row["PAYIN_DATE_S"]) 
                };
            }));
        }

        /// <summary>
        /// Unlike the bllBase calls above, BLLConverter takes the row and the column name together.
        /// Each string is a text column for one level of the client hierarchy, and each margin
        /// amount is read as a double. The property and column CINTRODUCERNAM keep that spelling,
        /// so the result set must return a column by exactly that name.
        /// </summary>
        public List<DaywisemarginSC> getDayWiseMarginSCList(MfileCT objArg)
        {
            // The procedure description comes from objArg.DaywiseMargin_SP_Named(), so the filters
            // are whatever objArg holds when this is called.
            return ConvertDataTable(objArg, objArg.DaywiseMargin_SP_Named()).ConvertAll<DaywisemarginSC>(delegate (DataRow row) {
               
                return new DaywisemarginSC()
                {
                    DTRANSACTIONDATE = BLLConverter.GetDateTime(row,"DTRANSACTIONDATE"),
                    CEXCHANGECODE = BLLConverter.GetString(row, "CEXCHANGECODE"),
                    CCLIENTCODE = BLLConverter.GetString(row, "CCLIENTCODE"),
                    CCLIENTNAME = BLLConverter.GetString(row, "CCLIENTNAME"),
                    CFAMILY = BLLConverter.GetString(row, "CFAMILY"),
                    CBRANCHCODE = BLLConverter.GetString(row, "CBRANCHCODE"),
                    CSUBFAMILY = BLLConverter.GetString(row, "CSUBFAMILY"),
                    CDEALERCODE = BLLConverter.GetString(row, "CDEALERCODE"),
                    CTEAMLEADER = BLLConverter.GetString(row, "CTEAMLEADER"),
                    CINTRODUCERCODE = BLLConverter.GetString(row, "CINTRODUCERCODE"),
                    CRELATIONSHIPCODE = BLLConverter.GetString(row, "CRELATIONSHIPCODE"),
                    CREGIONCODE = BLLConverter.GetString(row, "CREGIONCODE"),
                    CREGIONNAME = BLLConverter.GetString(row, "CREGIONNAME"),
                    CZONALCODE = BLLConverter.GetString(row, "CZONALCODE"),
                    CZONALNAME = BLLConverter.GetString(row, "CZONALNAME"),
                    CBRANCHNAME = BLLConverter.GetString(row, "CBRANCHNAME"),
                    CFAMILYNAME = BLLConverter.GetString(row, "CFAMILYNAME"),
                    CSUBFAMILYNAME = BLLConverter.GetString(row, "CSUBFAMILYNAME"),
                    CDEALERNAME = BLLConverter.GetString(row, "CDEALERNAME"),
                    CTEAMLEADERNAME = BLLConverter.GetString(row, "CTEAMLEADERNAME"),
                    CINTRODUCERNAM = BLLConverter.GetString(row, "CINTRODUCERNAM"),
                    CRELATIONSHIPNAME = BLLConverter.GetString(row, "CRELATIONSHIPNAME"),
                    CNATIONALHEADCODE = BLLConverter.GetString(row, "CNATIONALHEADCODE"),
                    CNATIONALHEADNAME = BLLConverter.GetString(row, "CNATIONALHEADNAME"),
                    CREGIONALHEADCODE = BLLConverter.GetString(row, "CREGIONALHEADCODE"),
                    CREGIONALHEADNAME = BLLConverter.GetString(row, "CREGIONALHEADNAME"),
                    CREGIONALMANAGERCODE = BLLConverter.GetString(row, "CREGIONALMANAGERCODE"),
                    CREGIONALMANAGERNAME = BLLConverter.GetString(row, "CREGIONALMANAGERNAME"),
                    CAREAMANAGERCODE = BLLConverter.GetString(row, "CAREAMANAGERCODE"),
                    CAREAMANAGERNAME = BLLConverter.GetString(row, "CAREAMANAGERNAME"),
                    CBRANCHMANAGERCODE = BLLConverter.GetString(row, "CBRANCHMANAGERCODE"),
                    CBRANCHMANAGERNAME = BLLConverter.GetString(row, "CBRANCHMANAGERNAME"),
                    CCLUSTERHEADCODE = BLLConverter.GetString(row, "CCLUSTERHEADCODE"),
                    CCLUSTERHEADNAME = BLLConverter.GetString(row, "CCLUSTERHEADNAME"),
                    CTEAMMANAGERCODE = BLLConverter.GetString(row, "CTEAMMANAGERCODE"),
                    CTEAMMANAGERNAME = BLLConverter.GetString(row, "CTEAMMANAGERNAME"),
                    INITIALMARGIN = BLLConverter.GetDouble(row, "INITIALMARGIN"),
                    VARMARGIN = BLLConverter.GetDouble(row, "VARMARGIN"),
                    OTHERMARGIN = BLLConverter.GetDouble(row, "OTHERMARGIN"),
                    NPREMIUMMARGIN = BLLConverter.GetDouble(row, "NPREMIUMMARGIN"),
                    MTMVALUE = BLLConverter.GetDouble(row, "MTMVALUE"),
                    ADDITIONALMARGIN = BLLConverter.GetDouble(row, "ADDITIONALMARGIN"),
                    MINIMUMMARGIN = BLLConverter.GetDouble(row, "MINIMUMMARGIN"),
                    DELIVERYMARGIN = BLLConverter.GetDouble(row, "DELIVERYMARGIN"),
                    PEAKMARGIN = BLLConverter.GetDouble(row, "PEAKMARGIN"),                     
                }; 
            });
        }

        /// <summary>
        /// Reads back the rows returned by InsertPOAStock_SP. Each row gives a POA DP id, a
        /// transaction date and a record count. The count is read with Int64, so large import
        /// counts do not overflow an int.
        /// </summary>
        public List<ImportedPOAStk> getPOAStockImportedList(ImportedPOAStkCT objArg)
        {
            return ConvertDataTable(objArg, base.GetSP(objArg, "InsertPOAStock_SP")).ConvertAll<ImportedPOAStk>(delegate (DataRow row) {
                return new ImportedPOAStk { CPOADPID = bllBase.String(row[ImportedPOAStk.CPOADPID_FLD], true), DTRANSACTIONDATE = bllBase.DateTime(row[ImportedPOAStk.DTRANSACTIONDATE_FLD]), NRECORDS = bllBase.Int64(row[ImportedPOAStk.NRECORDS_FLD]) };
            });
        }

        public List<ModBasketSC> getBasketMasterList(ModBasketCT objArg)
        {
            // Many properties come from columns with other names: CEXCHCODE from warehouse,
            // CBOOKTYPECODE from booktype, NSETTLEMENT from settmonth, and CEXECUTIONDATE from
            // execution_dt. CEXECUTIONDATE is kept as a string, not a date.
            return ConvertDataTable(objArg, objArg.SP_ALTBasket_selectValues()).ConvertAll<ModBasketSC>(delegate (DataRow row) {
                // SCRIPNAME fills CSCRIPNAME, CSYMBOL and CNAME, so all three always hold the same
                // text. CUNDERLYINGSYMBOL comes from SCRIPCODE and CSCRIPCODE from CSCRIPCODE.
                // Both are read untrimmed.
                return new ModBasketSC
                {
                    CEXCHCODE = bllBase.String(row["warehouse"], true),
                    CBOOKTYPECODE = bllBase.String(row["booktype"], true),
                    NSETTLEMENT = bllBase.Double(row["settmonth"]),
                    NBNOD = bllBase.Int64(row["NBNOD"]),
                    CEXECUTIONDATE = bllBase.String(row["execution_dt"], true),
                    CUNDERLYINGSYMBOL = bllBase.StringWithoutTrim(row["SCRIPCODE"], true),
                    CSCRIPCODE = bllBase.StringWithoutTrim(row["CSCRIPCODE"], true),
                    CSCRIPNAME = bllBase.String(row["SCRIPNAME"], true),
                    CISINCODE = bllBase.String(row["CISINCODE"], true),
                    CSYMBOL = bllBase.String(row["SCRIPNAME"], true),
                    CNAME = bllBase.String(row["SCRIPNAME"], true)
                };
            });
        }

        public List<ModSebiFlushOut> GetSebiFlushOut()
        {
            // Takes no input. A new ModSebiFlushOutCT with default values supplies the procedure
            // through SP_SebiFlushOut_select, so every call asks for the same result set.
            ModSebiFlushOutCT mct = new ModSebiFlushOutCT();
            return ConvertDataTable(mct, mct.SP_SebiFlushOut_select()).ConvertAll<ModSebiFlushOut>(delegate (DataRow row) {
                // Several property names differ from their columns. For example, nClientssettled
                // reads CLIENTS_SEGREGATED, nTotalfundsreleased reads TOTALNETLEDGBALANCE and
                // nDrconsiderassettled reads CLIENTSWITHDRDIFFER. Client and segregation counts
                // are Int32, and the two released totals are doubles.
                return new ModSebiFlushOut { 
                    dTransactiondate = BLLConverter.GetDateTime(row, "TRANDATE"), nBatchnumber = BLLConverter.GetInt32(row, "BATCHNUMBER"), cModeofsettlement = BLLConverter.GetString(row, "MODOFSETT"), 
                    dPayindate = BLLConverter.GetDateTime(row, "PAYINDATE"), nTotalclients = BLLConverter.GetInt32(row, "TOTALCLIENTS"), ntotalactiveclients = BLLConverter.GetInt32(row, "TOTALACTIVECLIENTS"), 
                    nClientssettled = BLLConverter.GetInt32(row, "CLIENTS_SEGREGATED"), nFundssettled = BLLConverter.GetInt32(row, "FUND_SEGREGATED"), nSecuritiessettled = BLLConverter.GetInt32(row, "SECURITIES_SEGREGATED"), 
                    nTotalfundsreleased = BLLConverter.GetDouble(row, "TOTALNETLEDGBALANCE"), nTotalsecreleased = BLLConverter.GetDouble(row, "TOTALMTFPLEDGSEC"), 
                    nDrconsiderassettled = BLLConverter.GetInt32(row, "CLIENTSWITHDRDIFFER"), dVoucherDate = BLLConverter.GetDateTime(row, "Voucher_dt") };
            });
        }
    }
}
