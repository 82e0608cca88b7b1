/*
 * Loads book-type transfer, scrip, long-term capital gains (LTCG), pooled-account, branch-order
 * and NSDL pledge data from the database and turns each result row into a model object. Every
 * method creates its own data-access object from mConstr, asks it for a DataSet or DataTable, and
 * maps the rows of the first table with LINQ. Several methods also return the raw DataSet through
 * a ref parameter, so the caller gets both a typed list and every column. The three LTCG queries
 * build their SQL text here, pass it to GetDatasetWithWhereClause, and reset the shared
 * listPooledAccount property as a side effect.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class bllNSEBooktypetransfer : BllDisposable
    {

        public bool bBackgroundRunning = false;
        /// <summary>
        /// The three LTCG query methods in this class replace this property with a new empty list
        /// each time they run, so any list a caller stored here is lost after one of those calls.
        /// GetOldPooledAccount returns its list and does not write to this property.
        /// </summary>
        public List<Model.modCitiBankSC> listPooledAccount { get; set; }



        /// <summary>
        /// Returns two views of the same result. The ref DataSet keeps every column the DAL
        /// returned, while the list holds only PAN and remark per row. The code reads Tables[0]
        /// without checking it exists, and a table with no rows gives an empty list.
        /// </summary>
        public List<Model.BookTypeTransfer> GetBookTypeTransfer(bool IsDMAT, DateTime dtMkt, string cSettlType, ref DataSet objBooktypenDs)
        {
            BookTypeTransferDAL objDal = new BookTypeTransferDAL(mConstr);

            objBooktypenDs = objDal.GetBookTypeTransferListDS(IsDMAT, dtMkt, cSettlType);

            // Each row keeps only these two fields, so callers that need any other column must
            // read it from the ref DataSet. List order matches row order.
            List<Model.BookTypeTransfer> list = objBooktypenDs.Tables[0].Rows.Cast<DataRow>().Select(row => new Model.BookTypeTransfer
            {
                cPanno = bllBase.String(row[BookTypeTransferDAL.Fields.PANNO], true),
                cRemark = bllBase.String(row[BookTypeTransferDAL.Fields.REMARK], true)


            }).ToList();

            return list;
        }
        /// <summary>
        /// Maps rows the same way as GetBookTypeTransfer, but calls the DAL's branch-list query
        /// with the same three filters.
        /// </summary>
        public List<Model.BookTypeTransfer> GetBookTypeTransferBranch(bool IsDMAT, DateTime dtMkt, string cSettlType, ref DataSet objBooktypenDs)
        {
            BookTypeTransferDAL objDal = new BookTypeTransferDAL(mConstr);

            objBooktypenDs = objDal.GetBookTypeTransferBranchListDS(IsDMAT, dtMkt, cSettlType);

            List<Model.BookTypeTransfer> list = objBooktypenDs.Tables[0].Rows.Cast<DataRow>().Select(row => new Model.BookTypeTransfer
            {
                cPanno = bllBase.String(row[BookTypeTransferDAL.Fields.PANNO], true),
                cRemark = bllBase.String(row[BookTypeTransferDAL.Fields.REMARK], true)


            }).ToList();

            return list;
        }

        /// <summary>
        /// Maps rows the same way as the other list methods, but calls the terminal-list query. The
        /// caller's DataSet reference is replaced, not merged.
        /// </summary>
        public List<Model.BookTypeTransfer> GetBookTypeTransferTerminal(bool IsDMAT, DateTime dtMkt, string cSettlType, ref DataSet objBooktypenDs)
        {
            BookTypeTransferDAL objDal = new BookTypeTransferDAL(mConstr);

            objBooktypenDs = objDal.GetBookTypeTransferTerminalListDS(IsDMAT, dtMkt, cSettlType);

            List<Model.BookTypeTransfer> list = objBooktypenDs.Tables[0].Rows.Cast<DataRow>().Select(row => new Model.BookTypeTransfer
            {
                cPanno = bllBase.String(row[BookTypeTransferDAL.Fields.PANNO], true),
                cRemark = bllBase.String(row[BookTypeTransferDAL.Fields.REMARK], true)


            }).ToList();

            return list;
        }

        /// <summary>
        /// This overload passes no DMAT flag, market date or settlement type, so whatever rows
        /// GetBookTypeTransferListDS() returns are mapped unfiltered.
        /// </summary>
        public List<Model.BookTypeTransfer> GetBookTypeTransfer(ref DataSet objBooktypenDs)
        {
            BookTypeTransferDAL objDal = new BookTypeTransferDAL(mConstr);

            objBooktypenDs = objDal.GetBookTypeTransferListDS();

            List<Model.BookTypeTransfer> list = objBooktypenDs.Tables[0].Rows.Cast<DataRow>().Select(row => new Model.BookTypeTransfer
            {
                cPanno = bllBase.String(row[BookTypeTransferDAL.Fields.PANNO], true),
                cRemark = bllBase.String(row[BookTypeTransferDAL.Fields.REMARK], true)


            }).ToList();

            return list;
        }

        /// <summary>
        /// Maps the log query's rows into the same two-field model, PAN and remark, used by the
        /// transfer lists.
        /// </summary>
        public List<Model.BookTypeTransfer> GetbooktypeLog(ref DataSet objBooktypenDs)
        {
            BookTypeTransferDAL objDal = new BookTypeTransferDAL(mConstr);

            objBooktypenDs = objDal.GetbooktypeLogDS();

            List<Model.BookTypeTransfer> list = objBooktypenDs.Tables[0].Rows.Cast<DataRow>().Select(row => new Model.BookTypeTransfer
            {
                cPanno = bllBase.String(row[BookTypeTransferDAL.Fields.PANNO], true),
                cRemark = bllBase.String(row[BookTypeTransferDAL.Fields.REMARK], true)


            }).ToList();

            return list;
        }

        /// <summary>
        /// Unlike the other ref-returning methods, this one filters the typed list after mapping.
        /// The ref DataSet still holds every row. Example: if the table has 10 rows and 3 have
        /// CEXCHANGE "N", the list has 3 items and the DataSet still has 10.
        /// </summary>
        public List<Model.BookTypeTransfer> GetBookName(ref DataSet objBooktypenDs)
        {
            BookTypeTransferDAL objDal = new BookTypeTransferDAL(mConstr);

            objBooktypenDs = objDal.GetBookNameDs();

            // All rows are converted before FindAll runs, and the filter is an exact == string
            // comparison on the converted CEXCHANGE value. Integer columns go through
            // bllBase.Int32, while the text columns use bllBase.String with the same flag as the
            // other methods.
            List<Model.BookTypeTransfer> list = objBooktypenDs.Tables[0].Rows.Cast<DataRow>().Select(row => new Model.BookTypeTransfer
            {
                CINTERNALCODE = bllBase.String(row[BookTypeTransferDAL.Fields.CINTERNALCODE], true),
                CSCRIPCODE = bllBase.String(row[BookTypeTransferDAL.Fields.CSCRIPCODE], true),
                CSCRIPNAME = bllBase.String(row[BookTypeTransferDAL.Fields.CSCRIPNAME], true),
                NFACEVALUE = bllBase.Int32(row[BookTypeTransferDAL.Fields.NFACEVALUE]),
                NMARKLOT = bllBase.Int32(row[BookTypeTransferDAL.Fields.NMARKLOT]),
                CMARKETTYPE = bllBase.String(row[BookTypeTransferDAL.Fields.CMARKETTYPE], true),

                CSTKCODE = bllBase.String(row[BookTypeTransferDAL.Fields.CSTKCODE], true),
                CSYMBOL = bllBase.String(row[BookTypeTransferDAL.Fields.CSYMBOL], true),
                CSERIES = bllBase.String(row[BookTypeTransferDAL.Fields.CSERIES], true),
                CEXCHANGE = bllBase.String(row[BookTypeTransferDAL.Fields.CEXCHANGE], true),

                CBOOKTYPE = bllBase.String(row[BookTypeTransferDAL.Fields.CBOOKTYPE], true),
                CBOOKSHORT = bllBase.String(row[BookTypeTransferDAL.Fields.CBOOKSHORT], true),

                CACTIVE = bllBase.String(row[BookTypeTransferDAL.Fields.CACTIVE], true),
                NBOOKEXIST = bllBase.Int32(row[BookTypeTransferDAL.Fields.NBOOKEXIST]),
                NBREAKUP = bllBase.Int32(row[BookTypeTransferDAL.Fields.NBREAKUP]),
                CBROKSHORT = bllBase.String(row[BookTypeTransferDAL.Fields.CBROKSHORT], true)
            }).ToList().FindAll(ss => ss.CEXCHANGE == "N");

            return list;
        }

        /// <summary>
        /// Returns a plain list with no ref DataSet, because the DAL hands back a single DataTable.
        /// Values are read through BLLConverter by column name rather than through bllBase.
        /// </summary>
        public List<Model.BOOKDUALLTP> GetBOOKDUALLTP()
        {
            BookTypeTransferDAL objDal = new BookTypeTransferDAL(mConstr);
            DataTable dt = objDal.GetBookDualLTP();
            List<Model.BOOKDUALLTP> list = dt.Rows.Cast<DataRow>().Select(row => new Model.BOOKDUALLTP
            {
                CSYMBOL = BLLConverter.GetString(row, BookTypeTransferDAL.Fields.CSYMBOL),
                CSERIES =BLLConverter.GetString(row, BookTypeTransferDAL.Fields.CSERIES),
                CLTP = BLLConverter.GetDouble(row, BookTypeTransferDAL.Fields.CLTP),

            }).ToList();
            return list;
        }



        /// <summary>
        /// Builds the SQL text here: LTCG rows for one client and one scrip code, excluding
        /// category 'S', sorted by transaction date and then transaction number. The result is
        /// returned as a new list, and it is never null.
        /// </summary>
        public List<Model.modLTCG> GetLTCGValue(DateTime ddt, string cClientCode, string cScripcode = "")
        {
            BookTypeTransferDAL objDal = new BookTypeTransferDAL(mConstr);

            List<Model.modLTCG> lDatarow = new List<Model.modLTCG>();

            // A null argument becomes an empty string, and each single quote is doubled so the
            // value stays inside the SQL string literal. Example: AB'C becomes AB''C.
            string cSafeClientCode = (cClientCode ?? "").Replace("'", "''");
            // With the default empty scrip code, the query still keeps the cscripcode condition
            // and compares against an empty literal, so it matches only rows whose scrip code
            // equals ''.
            string cSafeScripcode = (cScripcode ?? "").Replace("'", "''");

            string cWhereClause = $"SELECT dDtoftran,ctmcode,CCLIENTCODE,CISINCODE,CSCRIPCODE,nquantity, " +
                                    $"CDRCR,CDESCRIPTION FROM LTCG where cclientcode = '{cSafeClientCode}' " +
                                    $"and ccategorycode<>'S' and cscripcode ='{cSafeScripcode}'" +
                                    $"Order By DDTOFTRAN,NTRANSACTIONNO";

            // Clears the class-level pooled-account list before querying, even though this method
            // never fills it.
            listPooledAccount = new List<Model.modCitiBankSC>();
            DataSet ds = objDal.GetDatasetWithWhereClause(cWhereClause);
            // When the first table has no rows, the empty list created above is returned.
            if (ds.Tables[0].Rows.Count > 0)
            {

                // Each row's transaction date, client, ISIN, scrip, quantity, debit/credit flag
                // and description are copied. Quantity is read as a double.
                lDatarow = ds.Tables[0].Rows.Cast<DataRow>().Select(row => new Model.modLTCG
                {
                    DDTOFTRAN = BLLConverter.GetDateTime(row, BookTypeTransferDAL.Fields.DODTOFTRAN),
                    CCLIENTCODE = BLLConverter.GetString(row, BookTypeTransferDAL.Fields.CCLIENTCODE),
                    CISINCODE = BLLConverter.GetString(row, BookTypeTransferDAL.Fields.CISINCODE),
                    CSCRIPCODE = BLLConverter.GetString(row, BookTypeTransferDAL.Fields.CSCRIPCODE),
                    NQUANTITY = BLLConverter.GetDouble(row, BookTypeTransferDAL.Fields.NQUANTITY),
                    CDRCR = BLLConverter.GetString(row, BookTypeTransferDAL.Fields.CDRCR),

                    CDESCRIPTION = BLLConverter.GetString(row, BookTypeTransferDAL.Fields.CDESCRIPTION)

                }).ToList();

            };
            return lDatarow;
        }

        /// <summary>
        /// Same query shape and mapping as GetLTCGValue, except that it keeps only categories 'L'
        /// and 'M' instead of excluding 'S'.
        /// </summary>
        public List<Model.modLTCG> GetLTCGSecValue(DateTime ddt, string cClientCode, string cScripcode = "")
        {
            BookTypeTransferDAL objDal = new BookTypeTransferDAL(mConstr);

            List<Model.modLTCG> lDatarow = new List<Model.modLTCG>();

            // Escapes both values the same way as GetLTCGValue, with null treated as empty and
            // single quotes doubled.
            string cSafeClientCode = (cClientCode ?? "").Replace("'", "''");
            string cSafeScripcode = (cScripcode ?? "").Replace("'", "''");

            string cWhereClause = $"SELECT dDtoftran,ctmcode,CCLIENTCODE,CISINCODE,CSCRIPCODE,nquantity, " +
                        $"CDRCR,CDESCRIPTION FROM LTCG where cclientcode = '{cSafeClientCode}' " +
                        $"and ccategorycode in ('L','M') and cscripcode ='{cSafeScripcode}'" +
                        $"Order By DDTOFTRAN,NTRANSACTIONNO";

            // Like the other LTCG queries, this resets the shared pooled-account list as a side
            // effect.
            listPooledAccount = new List<Model.modCitiBankSC>();
            DataSet ds = objDal.GetDatasetWithWhereClause(cWhereClause);
            if (ds.Tables[0].Rows.Count > 0)
            {

                lDatarow = ds.Tables[0].Rows.Cast<DataRow>().Select(row => new Model.modLTCG
                {
                    DDTOFTRAN = BLLConverter.GetDateTime(row, BookTypeTransferDAL.Fields.DODTOFTRAN),
                    CCLIENTCODE = BLLConverter.GetString(row, BookTypeTransferDAL.Fields.CCLIENTCODE),
                    CISINCODE = BLLConverter.GetString(row, BookTypeTransferDAL.Fields.CISINCODE),
                    CSCRIPCODE = BLLConverter.GetString(row, BookTypeTransferDAL.Fields.CSCRIPCODE),
                    NQUANTITY = BLLConverter.GetDouble(row, BookTypeTransferDAL.Fields.NQUANTITY),
                    CDRCR = BLLConverter.GetString(row, BookTypeTransferDAL.Fields.CDRCR),

                    CDESCRIPTION = BLLConverter.GetString(row, BookTypeTransferDAL.Fields.CDESCRIPTION)

                }).ToList();

            };
            return lDatarow;
        }
        /// <summary>
        /// Asks the DAL for pooled-account rows for one market date and settlement type, then maps
        /// them column by column into modCitiBankSC. This method returns its list directly and does
        /// not update listPooledAccount.
        /// </summary>
        public List<Model.modCitiBankSC> GetOldPooledAccount(DateTime dtmkt, string cSettlType)
        {
            BookTypeTransferDAL objDal = new BookTypeTransferDAL(mConstr);

            List<Model.modCitiBankSC> lDatarow = new List<Model.modCitiBankSC>();
            DataTable ds = objDal.GetDatasetPooledAccounttransferDateSetDs(dtmkt, cSettlType);
            // The empty-table case returns the empty list created above rather than null.
            if (ds.Rows.Count > 0)
            {
                // Settlement number is read as Int32, transaction number as Int64, and quantity,
                // square-off amount and penalty amount as doubles. NINSTRUID, NSQOFFQTY and
                // NMARKETRATE are read as strings.
                lDatarow = ds.Rows.Cast<DataRow>().Select(row => new Model.modCitiBankSC { CTRANSACTIONDATE = bllBase.String(row[BookTypeTransferDAL.Fields.CTRANSACTIONDATE], true), CSOURCE = bllBase.String(row[BookTypeTransferDAL.Fields.CSOURCE], true), CCLEARINGID = bllBase.String(row[BookTypeTransferDAL.Fields.CCLEARINGID], true), CTMID = bllBase.String(row[BookTypeTransferDAL.Fields.CTMID], true), CSEGMENTINDICATOR = bllBase.String(row[BookTypeTransferDAL.Fields.CSEGMENTINDICATOR], true), CSETTLMENTTYPE = bllBase.String(row[BookTypeTransferDAL.Fields.CSETTLMENTTYPE], true), NSETTLEMENTNO = bllBase.Int32(row[BookTypeTransferDAL.Fields.NSETTLEMENTNO]), CISINCODE = bllBase.String(row[BookTypeTransferDAL.Fields.CISINCODE], true), CSYMBOL = bllBase.String(row[BookTypeTransferDAL.Fields.CSYMBOL], true), CSERIES = bllBase.String(row[BookTypeTransferDAL.Fields.CSERIES], true), NINSTRUID = bllBase.String(row[BookTypeTransferDAL.Fields.NINSTRUID], true), CTERMINALCODE = bllBase.String(row[BookTypeTransferDAL.Fields.CTERMINALCODE], true), CDEMATACCOUNT = bllBase.String(row[BookTypeTransferDAL.Fields.CDEMATACCOUNT], true), CTARGETDPACCOUNT = bllBase.String(row[BookTypeTransferDAL.Fields.CTARGETDPACCOUNT], true), CTXNFLAG = bllBase.String(row[BookTypeTransferDAL.Fields.CTXNFLAG], true), CTXNTYPE = bllBase.String(row[BookTypeTransferDAL.Fields.CTXNTYPE], true), NQUANTITY = bllBase.Double(row[BookTypeTransferDAL.Fields.NQUANTITY]), NSQOFFQTY = bllBase.String(row[BookTypeTransferDAL.Fields.NSQOFFQTY], true), NSQOFFAMOUNT = bllBase.Double(row[BookTypeTransferDAL.Fields.NSQOFFAMOUNT]), NPENALTYAMOUNT = bllBase.Double(row[BookTypeTransferDAL.Fields.NPENALTYAMOUNT]), NTRANSACTIONNO = bllBase.Int64(row[BookTypeTransferDAL.Fields.NTRANSACTIONNO]), CEXECUTIONDATE = bllBase.String(row[BookTypeTransferDAL.Fields.CEXECUTIONDATE], true), CRSVD01 = bllBase.String(row[BookTypeTransferDAL.Fields.CRSVD01], true), CRSVD02 = bllBase.String(row[BookTypeTransferDAL.Fields.CRSVD02], true), CRSVD03 = bllBase.String(row[BookTypeTransferDAL.Fields.CRSVD03], true), CRSVD04 = bllBase.String(row[BookTypeTransferDAL.Fields.CRSVD04], true), CRSVD05 = bllBase.String(row[BookTypeTransferDAL.Fields.CRSVD05], true), CSTATUS = bllBase.String(row[BookTypeTransferDAL.Fields.CSTATUS], true), CCLIENTCODE = bllBase.String(row[BookTypeTransferDAL.Fields.CCLIENTCODE], true), CSCRIPCODE = bllBase.String(row[BookTypeTransferDAL.Fields.CSCRIPCODE], true), NMARKETRATE = bllBase.String(row[BookTypeTransferDAL.Fields.NMARKETRATE], true) }).ToList();
            };
            return lDatarow;
        }


        /// <summary>
        /// Get LTCG Sec Values for UTT and NON UTT Cases
        /// </summary>
        public List<Model.modLTCG> GetLTCGSecValues(DateTime ddt, string cs, string lDBType)
        {
            // Returns rows for every client, because no client filter is added. The rows are
            // limited to categories 'L' and 'M', scrip codes starting with 'MF', and scrip codes
            // not listed in companyscript with NTRANSFERTONORMAL = 1.
            BookTypeTransferDAL objDal = new BookTypeTransferDAL(mConstr);

            List<Model.modLTCG> lDatarow = new List<Model.modLTCG>();

            // Only the DB-type text is escaped. The date contributes just its Year integer, which
            // cannot contain a quote.
            string cSafeDBType = (lDBType ?? "").Replace("'", "''");

            // The lower date bound is ufn_LTCG_fpe(dbType) when the year is at or below that
            // function's value, and otherwise NBALBOOKFROM for that year from Companyparameters.
            // The upper bound is ufn_LTCG_lpe() when the year is below it, and otherwise one day
            // before nbalbookto. Example: a ddt in 2024 is inserted as NYEAR='2024'.
            string cWhereClause = $"SELECT dDtoftran,ddelivered deliv,ctmcode,CCLIENTCODE,CISINCODE,CSCRIPCODE,nquantity, [no] no" +
              ",CDRCR,CDESCRIPTION FROM LTCG where 1=1 and ccategorycode in ('L','M') and cscripcode Not IN (SELECT Cscripcode FROM  companyscript WHERE NTRANSFERTONORMAL=1) and cscripcode like 'MF%'" +
              $" and " +
                             $" ddtoftran>=case when '{ddt.Year}' <=dbo.ufn_LTCG_fpe('{cSafeDBType}')  then dbo.ufn_LTCG_fpe('{cSafeDBType}') " +
                                        $" else (select NBALBOOKFROM from Companyparameters where NYEAR='{ddt.Year}') end" +
                           $" and ddtoftran<=case when '{ddt.Year}'< dbo.ufn_LTCG_lpe() then dbo.ufn_LTCG_lpe() else dateadd(d,-1,(select nbalbookto from BSEDB.citrus_usr.Companyparameters where NYEAR='{ddt.Year}')) end" +
            $" Order By DDTOFTRAN,NTRANSACTIONNO";

            // Resets the shared pooled-account list, just as the other two LTCG queries do.
            listPooledAccount = new List<Model.modCitiBankSC>();
            DataSet ds = objDal.GetDatasetWithWhereClause(cWhereClause);
            // An empty result returns the empty list. The mapping copies the same seven fields as
            // the other LTCG methods, and the deliv and no columns are not copied.
            if (ds.Tables[0].Rows.Count > 0)
            {

                lDatarow = ds.Tables[0].Rows.Cast<DataRow>().Select(row => new Model.modLTCG
                {
                    DDTOFTRAN = BLLConverter.GetDateTime(row, BookTypeTransferDAL.Fields.DODTOFTRAN),
                    CCLIENTCODE = BLLConverter.GetString(row, BookTypeTransferDAL.Fields.CCLIENTCODE),
                    CISINCODE = BLLConverter.GetString(row, BookTypeTransferDAL.Fields.CISINCODE),
                    CSCRIPCODE = BLLConverter.GetString(row, BookTypeTransferDAL.Fields.CSCRIPCODE),
                    NQUANTITY = BLLConverter.GetDouble(row, BookTypeTransferDAL.Fields.NQUANTITY),
                    CDRCR = BLLConverter.GetString(row, BookTypeTransferDAL.Fields.CDRCR),

                    CDESCRIPTION = BLLConverter.GetString(row, BookTypeTransferDAL.Fields.CDESCRIPTION)

                }).ToList();

            }
            return lDatarow;
        }
        /// <summary>
        /// Get Branch Order
        /// </summary>
        public List<Model.modreversalfile> GetBranchOrder(DateTime dfromDate, DateTime dtoDate, string cSegment, string cClientCode, string cSettlType, int nSett, string cSymbol, string cSeries, bool bDownload, bool bChallan, string cWhereCondition = null)
        {
            // Sends every filter argument unchanged to GetBranchOrderDs and maps the first
            // returned table into reversal-file rows. Unlike the LTCG methods, there is no
            // row-count check, but an empty table still gives an empty list.
            BookTypeTransferDAL objDal = new BookTypeTransferDAL(mConstr);

            Model.ReversalReport odetails = new Model.ReversalReport();


            List<Model.modreversalfile> lDatarow = new List<Model.modreversalfile>();

            string cwhere = "";
            DataSet objDs = new DataSet();

            // cwhere is always the empty string set above, and cWhereCondition stays null unless
            // the caller supplies one. Any filtering based on these arguments happens inside the
            // DAL.
            objDs = objDal.GetBranchOrderDs(dfromDate, dtoDate, cSegment, cClientCode, cSettlType, nSett, cSymbol, cSeries, bDownload, bChallan, cWhereCondition, cwhere);

            // Settlement number is read here as Int64 through BLLConverter, while
            // GetOldPooledAccount reads it as Int32. Quantity, reverse quantity and balance
            // quantity are read as doubles.
            return objDs.Tables[0].Rows.Cast<DataRow>().Select(row => new Model.modreversalfile
            {
                CCLIENTCODE = BLLConverter.GetString(row, BookTypeTransferDAL.Fields.CCLIENTCODE),
                CSCRIPCODE = BLLConverter.GetString(row, BookTypeTransferDAL.Fields.CSCRIPCODE),
                CTMCODE = BLLConverter.GetString(row, BookTypeTransferDAL.Fields.CTMCODE),
                CSETTLEMENTTYPE = BLLConverter.GetString(row, BookTypeTransferDAL.Fields.CSETTLEMENTTYPE),
                NSETTLEMENTNO = BLLConverter.GetInt64(row, BookTypeTransferDAL.Fields.NSETTLEMENTNO),
                CSYMBOL = BLLConverter.GetString(row, BookTypeTransferDAL.Fields.CSYMBOL),
                CSERIES = BLLConverter.GetString(row, BookTypeTransferDAL.Fields.CSERIES),
                CISINCODE = BLLConverter.GetString(row, BookTypeTransferDAL.Fields.CISINCODE),
                CTERMINALCODE = BLLConverter.GetString(row, BookTypeTransferDAL.Fields.CTERMINALCODE),
                NQUANTITY = BLLConverter.GetDouble(row, BookTypeTransferDAL.Fields.NQUANTITY),
                NREVERSEQTY = BLLConverter.GetDouble(row, BookTypeTransferDAL.Fields.NREVERSEQTY),
                NBALQTY = BLLConverter.GetDouble(row, BookTypeTransferDAL.Fields.NBALQTY),
                NTARGETACNO = BLLConverter.GetString(row, BookTypeTransferDAL.Fields.NTARGETACNO),
                NDEPOSITORY = BLLConverter.GetString(row, BookTypeTransferDAL.Fields.NDEPOSITORY),
            }).ToList();

        }

        /// <summary>
        /// Uses OrderListDAL instead of BookTypeTransferDAL and looks up rows by one serial number.
        /// The full DataSet goes back to the caller through the ref parameter alongside the typed
        /// list.
        /// </summary>
        public List<Model.NSDLFields> GetNsdlFields(Int64 lSerialNo, ref DataSet objNSDLDS)
        {
            OrderListDAL objDal = new OrderListDAL(mConstr);
            objNSDLDS = objDal.GetSGBQuotedRateDatRow(lSerialNo);
            // Each row becomes one NSDLFields object. Instruction and parent-instruction IDs are
            // read as Int64, all quantity columns as doubles, and the remaining pledgor, pledgee,
            // ISIN, client and branch values as strings.
            List<Model.NSDLFields> list = objNSDLDS.Tables[0].Rows
                                                .Cast<DataRow>()
                                                .Select(r => new Model.NSDLFields
                                                {
                                                    NINSTRUCTIONID = BLLConverter.GetInt64(r, OrderListDAL.Fields.NINSTRUCTIONID),
                                                    CTERMINALCODE = BLLConverter.GetString(r, OrderListDAL.Fields.CTERMINALCODE),
                                                    CPLEDGORDPID = BLLConverter.GetString(r, OrderListDAL.Fields.CPLEDGORDPID),
                                                    CPLEDGORDPCODE = BLLConverter.GetString(r, OrderListDAL.Fields.CPLEDGORDPCODE),
                                                    CPLEDGEEDPID = BLLConverter.GetString(r, OrderListDAL.Fields.CPLEDGEEDPID),
                                                    CPLEDGEEDPCODE = BLLConverter.GetString(r, OrderListDAL.Fields.CPLEDGEEDPCODE),
                                                    CISINCODE = BLLConverter.GetString(r, OrderListDAL.Fields.CISINCODE),
                                                    CISINDESCRIPTION = BLLConverter.GetString(r, OrderListDAL.Fields.CISINDESCRIPTION),
                                                    NPARENTINSTRUCTION = BLLConverter.GetInt64(r, OrderListDAL.Fields.NPARENTINSTRUCTION),
                                                    NQUANTITY = BLLConverter.GetDouble(r, OrderListDAL.Fields.NQUANTITY),
                                                    NREPLEDGEQUANTITY = BLLConverter.GetDouble(r, OrderListDAL.Fields.NREPLEDGEQUANTITY),
                                                    NCLOSEQUANTITY = BLLConverter.GetDouble(r, OrderListDAL.Fields.NCLOSEQUANTITY),
                                                    NINVOKEQUANTITY = BLLConverter.GetDouble(r, OrderListDAL.Fields.NINVOKEQUANTITY),
                                                    NREPLEDGEINVOKEQTY = BLLConverter.GetDouble(r, OrderListDAL.Fields.NREPLEDGEINVOKEQTY),
                                                    NREQQUANTITY = BLLConverter.GetDouble(r, OrderListDAL.Fields.NREQQUANTITY),
                                                    CTMID = BLLConverter.GetString(r, OrderListDAL.Fields.CTMID),
                                                    CFILLER2 = BLLConverter.GetString(r, OrderListDAL.Fields.CFILLER2),
                                                    CFILLER3 = BLLConverter.GetString(r, OrderListDAL.Fields.CFILLER3),
                                                    CCLIENTNAME = BLLConverter.GetString(r, OrderListDAL.Fields.CCLIENTNAME),
                                                    CBRANCHCODE = BLLConverter.GetString(r, OrderListDAL.Fields.CBRANCHCODE),
                                                })
                                                .ToList();



            return list;
        }
    }
}
