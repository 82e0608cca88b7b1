/*
 * Reads and writes common-segregation and bank summary data for the bank reconciliation class,
 * always through named stored procedures. The write path runs GetCommonSegSummary(bool, SC), which
 * gets its 29 parameters from CreateParameters and executes them as a non-query on a new bllBase.
 * The read methods share the _cmdText command helper field: each adds its parameters, calls
 * ExecuteDataTable with a procedure name and maps the rows into model objects with BLLConverter or
 * bllBase helpers. Four of the readers wrap any failure in a plain Exception that carries only the
 * message, while CommonNSR returns null instead. getAllownCommonSeg stands apart and builds a
 * SHA-256 based string from five allocation fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using Model;
using System.ServiceModel;
using System.Security.Cryptography;

namespace BLL
{
    public partial class bllBankRecoSummary : BllDisposable
    {
        #region "Common Segregation"

        /// <summary>
        /// Combines LedgerBal, StockAllocated, StockAvailable, ExchSegment and TradeDate with the +
        /// operator and UTF-16 encodes the result. It hashes those bytes with SHA-256 and returns
        /// the digest bytes decoded as UTF-16 text. Equal inputs give the same string, so it can be
        /// compared against a stored value. The result is not hex: the 32-byte digest decodes to 16
        /// UTF-16 characters.
        /// </summary>
        public string getAllownCommonSeg(Model.CommonSegregationallocation SC)
        {
            Byte[] g_HashString, g_Hash;

            UnicodeEncoding encoding = new UnicodeEncoding();
            // The order of the five operands matters, because reordering them changes the bytes
            // that are hashed and therefore the returned string.
            g_HashString = encoding.GetBytes(SC.LedgerBal + SC.StockAllocated + SC.StockAvailable + SC.ExchSegment + SC.TradeDate);
            SHA256Managed sha512 = new SHA256Managed();
            g_Hash = sha512.ComputeHash(g_HashString);
            // UnicodeEncoding reads the digest two bytes at a time, so the 32 bytes become 16
            // characters; byte pairs that are not valid UTF-16 are still replaced by characters,
            // so the length stays 16.
            string HashString = encoding.GetString(g_Hash);

            return HashString;
        }
        #region "Get Common Summary"

        /// <summary>
        /// Nothing is returned. The stored procedure GetCommonSegSummary receives every field of
        /// SC, and bInsert only decides whether the real MsgId is sent.
        /// </summary>
        public void GetCommonSegSummary(bool bInsert, Model.BankrecoSummarySC SC)
        {
            bllBase dlLBase = new bllBase();
            // A new bllBase is created per call, so this write does not touch the shared _cmdText
            // parameters used by the readers.
            dlLBase.ExecuteNonQuery("GetCommonSegSummary", CreateParameters(bInsert, SC));
        }

        /// <summary>
        /// Builds the fixed set of 29 parameters, indexes 0 to 28, for the GetCommonSegSummary
        /// procedure. Names must match the procedure's parameter names exactly. If a parameter is
        /// added here, the array size on the next line must grow with it, or the new assignment
        /// throws IndexOutOfRangeException.
        /// </summary>
        private SqlParameter[] CreateParameters(bool bInsert, Model.BankrecoSummarySC SC)
        {
            SqlParameter[] objParam = new SqlParameter[29];
            objParam[0] = new SqlParameter("@TRADEDATE", ConvertShortDate(SC.TradeDate));
            objParam[1] = new SqlParameter("@EXCHSEGMENT", SC.ExchSegment);
            // Appending "" turns a null string field into an empty string, so the procedure
            // receives "" rather than a null parameter value. Fields without it, such as Action
            // and NSRNO, are passed as they are.
            objParam[2] = new SqlParameter("@CLIENTCODE", (SC.ClientCode + ""));
            objParam[3] = new SqlParameter("@ISINCODE", (SC.IsinCode + ""));
            objParam[4] = new SqlParameter("@SCRIP", (SC.Scrip + ""));
            objParam[5] = new SqlParameter("@ACTION", (SC.Action));
            objParam[6] = new SqlParameter("@USERID", (SC.UserID + ""));

            objParam[7] = new SqlParameter("@NSRNO", (SC.NSRNO));
            objParam[8] = new SqlParameter("@CMCCCODE", (SC.CMCCCODE + ""));
            objParam[9] = new SqlParameter("@CCMPANNO", (SC.CCMPANNO + ""));
            objParam[10] = new SqlParameter("@CTMPANNO", (SC.CTMPANNO + ""));
            objParam[11] = new SqlParameter("@MEMBERCODE", (SC.MemberCode + ""));
            objParam[12] = new SqlParameter("@FUTURECLEARCODE", (SC.FutCode + ""));

            objParam[13] = new SqlParameter("@PCODE", (SC.Pcode + ""));
            objParam[14] = new SqlParameter("@TERMINALCODE", (SC.Termcode + ""));
            objParam[15] = new SqlParameter("@CLIENTYPE", (SC.ClientType + ""));
            // The numeric balances and allocations from index 16 to 27 are passed unchanged, so
            // their SQL types are inferred by SqlParameter from the field types.
            objParam[16] = new SqlParameter("@LEDGERBAL", (SC.LedgerBal));
            objParam[17] = new SqlParameter("@CASHCMCC", (SC.CashCmcc));
            objParam[18] = new SqlParameter("@FDRBGCMCC", (SC.FDCmcc));

            objParam[19] = new SqlParameter("@STOCKWITHTM", (SC.StockTM));
            objParam[20] = new SqlParameter("@UPDOWNFLAG", (SC.UpDownFlag + ""));
            objParam[21] = new SqlParameter("@PROALLOCAMOUNT", (SC.ProAllocAmount));
            objParam[22] = new SqlParameter("@PREVALLOCATION", (SC.PrevAllocation));
            objParam[23] = new SqlParameter("@UPDOWNSORTFLAG", (SC.UpDownSortFlag + ""));
            objParam[24] = new SqlParameter("@EODMARGIN", (SC.EOD_Margin));

            objParam[25] = new SqlParameter("@REPLEDGECASHSTK", (SC.Repledge_cashstk));
            objParam[26] = new SqlParameter("@REPLEDGENONCASHSTK", (SC.Repledge_NONcashstk));
            objParam[27] = new SqlParameter("@SHORTALLOCATION", (SC.ShortAllocation));

            // On insert the message id from SC is sent. Otherwise @MSGID is still supplied, as an
            // empty string, so the array never holds a null slot at index 28.
            if (bInsert)
            {
                objParam[28] = new SqlParameter("@MSGID", SC.MsgId);
            }
            else
            {
                objParam[28] = new SqlParameter("@MSGID", "");
            }

            return objParam;
        }

        //SP_GetBankSummaryDetail
        public Model.BankrecoSummarySC GetCommonSegSummary(Model.ModBankSumParamSC SC)
        {
            // Fetches one bank summary row for a trade date, exchange segment and common CMCC code
            // from SP_GetBankSummaryDetail. If the table has no rows, an empty BankrecoSummarySC
            // is returned rather than null.
            try
            {
                var _with2 = _cmdText;
                // Initialize runs on the shared helper before any parameter is added for this
                // call.
                _with2.Initialize();
                _with2.AddParam("@TRADEDATE", ConvertShortDate(SC.TradeDate));
                _with2.AddParam("@EXCHSEGMENT", SC.ExchProvider);
                _with2.AddParam("@CCMCCCODE", (SC.CommonCMCC + ""));

                System.Data.DataTable result = _cmdText.ExecuteDataTable("SP_GetBankSummaryDetail");
                // Each optional column is checked with Columns.Contains, so a missing column
                // yields 0 or "" instead of an error. STATUS is read without such a check.
                if (BLLConverter.TableHasRows(result))
                {
                    // Select is lazy and FirstOrDefault stops after the first element, so only the
                    // first row is mapped. Any further rows are ignored.
                    Model.BankrecoSummarySC oSC = result.AsEnumerable().Select(r => new Model.BankrecoSummarySC
                    {
                        NSRNO = result.Columns.Contains("NSRNO") == true ? bllBase.Int32(r["NSRNO"]) : 0,
                        CACNUMBER = result.Columns.Contains("CACNUMBER") == true ? bllBase.String(r["CACNUMBER"]) : "",
                        CBANKCODE = result.Columns.Contains("CBANKCODE") == true ? bllBase.String(r["CBANKCODE"]) : "",
                        CBANKNAME = result.Columns.Contains("CBANKNAME") == true ? bllBase.String(r["CBANKNAME"]) : "",
                        CIFSCCODE = result.Columns.Contains("CIFSCCODE") == true ? bllBase.String(r["CIFSCCODE"]) : "",
                        CBANKACCOUNTTYPE = result.Columns.Contains("CBANKACCOUNTTYPE") == true ? bllBase.String(r["CBANKACCOUNTTYPE"]) : "",
                        NMONTOTALBALANCE = result.Columns.Contains("NMONTOTALBALANCE") == true ? BLLConverter.GetDouble(r, "NMONTOTALBALANCE") : 0,
                        NTUETOTALBALANCE = result.Columns.Contains("NTUETOTALBALANCE") == true ? BLLConverter.GetDouble(r, "NTUETOTALBALANCE") : 0,
                        NWEDTOTALBALANCE = result.Columns.Contains("NWEDTOTALBALANCE") == true ? BLLConverter.GetDouble(r, "NWEDTOTALBALANCE") : 0,
                        NTHUTOTALBALANCE = result.Columns.Contains("NTHUTOTALBALANCE") == true ? BLLConverter.GetDouble(r, "NTHUTOTALBALANCE") : 0,
                        NFRITOTALBALANCE = result.Columns.Contains("NFRITOTALBALANCE") == true ? BLLConverter.GetDouble(r, "NFRITOTALBALANCE") : 0,
                        NSATTOTALBALANCE = result.Columns.Contains("NSATTOTALBALANCE") == true ? BLLConverter.GetDouble(r, "NSATTOTALBALANCE") : 0,
                        NTOTALBALANCE = result.Columns.Contains("NTOTALBALANCE") == true ? BLLConverter.GetDouble(r, "NTOTALBALANCE") : 0,
                        Status = BLLConverter.GetString(r, "STATUS"),

                    }).FirstOrDefault();

                    return oSC;
                }
                else
                    return new Model.BankrecoSummarySC();
            }
            catch (SqlException ex)
            {
                // Each catch wraps the error in a new Exception holding only the message, so
                // callers see the base Exception type with no inner exception or original stack
                // trace.
                throw new Exception(ex.Message);
            }
            catch (InvalidOperationException ex)
            {
                throw new Exception(ex.Message);
            }
            catch (TimeoutException ex)
            {
                throw new Exception(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Looks up a single bank master record by account number through SP_GETBANKMASTERSINGLE.
        /// Only the identity columns and NTOTALBALANCE are mapped, so the per-weekday balances keep
        /// their default values. An empty result gives an empty object, as in the overload above.
        /// </summary>
        public Model.BankrecoSummarySC GetCommonSegSummary(string strACNUMBER)
        {
            try
            {
                var _with3 = _cmdText;
                // The parameter is added to the shared _cmdText without calling Initialize here.
                _with3.AddParam("@ACNUMBER", strACNUMBER);

                System.Data.DataTable result = _cmdText.ExecuteDataTable("SP_GETBANKMASTERSINGLE");
                if (BLLConverter.TableHasRows(result))
                {
                    Model.BankrecoSummarySC oSC = result.AsEnumerable().Select(r => new Model.BankrecoSummarySC
                    {
                        NSRNO = result.Columns.Contains("NSRNO") == true ? bllBase.Int32(r["NSRNO"]) : 0,
                        CACNUMBER = result.Columns.Contains("CACNUMBER") == true ? bllBase.String(r["CACNUMBER"]) : "",
                        CBANKCODE = result.Columns.Contains("CBANKCODE") == true ? bllBase.String(r["CBANKCODE"]) : "",
                        CBANKNAME = result.Columns.Contains("CBANKNAME") == true ? bllBase.String(r["CBANKNAME"]) : "",
                        CIFSCCODE = result.Columns.Contains("CIFSCCODE") == true ? bllBase.String(r["CIFSCCODE"]) : "",
                        CBANKACCOUNTTYPE = result.Columns.Contains("CBANKACCOUNTTYPE") == true ? bllBase.String(r["CBANKACCOUNTTYPE"]) : "",
                        NTOTALBALANCE = result.Columns.Contains("NTOTALBALANCE") == true ? BLLConverter.GetDouble(r, "NTOTALBALANCE") : 0
                    }).FirstOrDefault();

                    return oSC;
                }
                else
                    return new Model.BankrecoSummarySC();
            }
            catch (SqlException ex)
            {
                throw new Exception(ex.Message);
            }
            catch (InvalidOperationException ex)
            {
                throw new Exception(ex.Message);
            }
            catch (TimeoutException ex)
            {
                throw new Exception(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion "Get Bank Summary"

        #region "Common Segregation"

        /// <summary>
        /// Returns the common-segregation allocation rows for a CMCC code, exchange segment and
        /// trade date from GETCOMMONSEGREGATION. When there are no rows it returns null, not an
        /// empty list, so callers must check for null before iterating.
        /// </summary>
        public List<Model.CommonSegregationallocation> GetCommonSeg(string strCommonCmcc, string strExchProvider, DateTime CurrentDate)
        {
            try
            {
                var _with4 = _cmdText;
                _with4.AddParam("@CCMCCCODE", strCommonCmcc);
                _with4.AddParam("@EXCHSEGMENT", strExchProvider);
                // CurrentDate passes through DBNullConverter before binding, and the procedure
                // receives whatever that helper produces.
                _with4.AddParam("@TRADEDATE", BLLConverter.DBNullConverter(CurrentDate));

                System.Data.DataTable result = _cmdText.ExecuteDataTable("GETCOMMONSEGREGATION");

                if (result != null & result.Rows.Count > 0)
                {
                    // The lambda captures this counter and increments it, so rows get RowId 0, 1,
                    // 2 and so on in table order. For three rows the ids are 0, 1 and 2, and
                    // ToList forces every row to be numbered before returning.
                    int @RowId = 0;

                    // Unlike the summary readers, each column is read through
                    // BLLConverter.GetString or GetDouble without a Columns.Contains guard. How a
                    // missing column or DBNull is handled is left to those helpers.
                    List<Model.CommonSegregationallocation> SCcommonList = result.AsEnumerable().Select(r => new Model.CommonSegregationallocation
                    {
                        RowId = RowId++,
                        CDATE = BLLConverter.GetString(r, "CDATE"),
                        CCLIENTCODE = BLLConverter.GetString(r, "CCLIENTCODE"),
                        CCMCCCODE = BLLConverter.GetString(r, "CCMCCCODE"),
                        CSEGMENT = BLLConverter.GetString(r, "CSEGMENT"),
                        CCMPANNO = BLLConverter.GetString(r, "CCMPANNO"),
                        CTMPANNO = BLLConverter.GetString(r, "CTMPANNO"),
                        CMEMBERSHIPCODE = BLLConverter.GetString(r, "CMEMBERSHIPCODE"),
                        CFUTURESCLEARINGCODE = BLLConverter.GetString(r, "CFUTURESCLEARINGCODE"),
                        CPCODE = BLLConverter.GetString(r, "CPCODE"),
                        CTERMCODE = BLLConverter.GetString(r, "CTERMCODE"),
                        CLIENTTYPE = BLLConverter.GetString(r, "CLIENTTYPE"),
                        NALLOCATIONAMOUNT = BLLConverter.GetDouble(r, "NALLOCATIONAMOUNT"),
                        NLEDCLEARBAL = BLLConverter.GetDouble(r, "NLEDCLEARBAL"),
                        NCASHCMCC = BLLConverter.GetDouble(r, "NCASHCMCC"),
                        NFDRBGCMCC = BLLConverter.GetDouble(r, "NFDRBGCMCC"),
                        NSTOCKWITHTM = BLLConverter.GetDouble(r, "NSTOCKWITHTM"),
                        NUPDOWNFLAG = BLLConverter.GetString(r, "NUPDOWNFLAG"),
                        NPROALLOCAMOUNT = BLLConverter.GetDouble(r, "NPROALLOCAMOUNT"),
                        nPrevAllocation = BLLConverter.GetDouble(r, "NPREVALLOCATION"),
                        NUPDOWNSORTFLAG = BLLConverter.GetString(r, "NUPDOWNSORTFLAG"),
                        nEodMargin = BLLConverter.GetDouble(r, "NEODMARGIN"),
                        NRepledgecashstk = BLLConverter.GetDouble(r, "NREPLEDGECASHSTK"),
                        NRepledgeNONcashstk = BLLConverter.GetDouble(r, "NREPLEDGENONCASHSTK"),
                        nShortAllocation = BLLConverter.GetDouble(r, "NSHORTALLOCATION"),
                        NTODAYSRECEIPT = BLLConverter.GetDouble(r, "NTODAYSRECEIPT"),
                        NTODAYSPAYMENT = BLLConverter.GetDouble(r, "NTODAYSPAYMENT"),
                        NTODAYEPI = BLLConverter.GetDouble(r, "NTODAYEPI"),
                        Status = BLLConverter.GetString(r, "STATUS"),
                        MsgId = BLLConverter.GetString(r, "MSGID"),
                    }).ToList();

                    return SCcommonList;
                }

                // A null return here is how callers learn that nothing matched the filter.
                return null;
            }
            catch (SqlException ex)
            {
                throw new Exception(ex.Message);
            }
            catch (InvalidOperationException ex)
            {
                throw new Exception(ex.Message);
            }
            catch (TimeoutException ex)
            {
                throw new Exception(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        public List<Model.CommonSegregationallocation> GetCommonSegRecords(string strCommonCmcc, DateTime CurrentDate, bool bGetAll)
        {
            try
            {
                var _with4 = _cmdText;
                _with4.AddParam("@CCMCCCODE", strCommonCmcc);
                _with4.AddParam("@TRADEDATE", BLLConverter.DBNullConverter(CurrentDate));
                // The bool is bound directly, so SqlParameter infers a bit value from it.
                _with4.AddParam("@GETALL", bGetAll);

                System.Data.DataTable result = _cmdText.ExecuteDataTable("GETCOMMONSEGREGATIONRECORDS");

                if (result != null & result.Rows.Count > 0)
                {
                    int @RowId = 0;

                    List<Model.CommonSegregationallocation> SCcommonList = result.AsEnumerable().Select(r => new Model.CommonSegregationallocation
                    {
                        RowId = RowId++,
                        CDATE = BLLConverter.GetString(r, "CDATE"),
                        CCLIENTCODE = BLLConverter.GetString(r, "CCLIENTCODE"),
                        CCMCCCODE = BLLConverter.GetString(r, "CCMCCCODE"),
                        CSEGMENT = BLLConverter.GetString(r, "CSEGMENT"),
                        CCMPANNO = BLLConverter.GetString(r, "CCMPANNO"),
                        CTMPANNO = BLLConverter.GetString(r, "CTMPANNO"),
                        CMEMBERSHIPCODE = BLLConverter.GetString(r, "CMEMBERSHIPCODE"),
                        CFUTURESCLEARINGCODE = BLLConverter.GetString(r, "CFUTURESCLEARINGCODE"),
                        CPCODE = BLLConverter.GetString(r, "CPCODE"),
                        CTERMCODE = BLLConverter.GetString(r, "CTERMCODE"),
                        CLIENTTYPE = BLLConverter.GetString(r, "CLIENTTYPE"),
                        NALLOCATIONAMOUNT = BLLConverter.GetDouble(r, "NALLOCATIONAMOUNT"),
                        NLEDCLEARBAL = BLLConverter.GetDouble(r, "NLEDCLEARBAL"),
                        NCASHCMCC = BLLConverter.GetDouble(r, "NCASHCMCC"),
                        NFDRBGCMCC = BLLConverter.GetDouble(r, "NFDRBGCMCC"),
                        NSTOCKWITHTM = BLLConverter.GetDouble(r, "NSTOCKWITHTM"),
                        NUPDOWNFLAG = BLLConverter.GetString(r, "NUPDOWNFLAG"),
                        NPROALLOCAMOUNT = BLLConverter.GetDouble(r, "NPROALLOCAMOUNT"),
                        nPrevAllocation = BLLConverter.GetDouble(r, "NPREVALLOCATION"),
                        NUPDOWNSORTFLAG = BLLConverter.GetString(r, "NUPDOWNSORTFLAG"),
                        nEodMargin = BLLConverter.GetDouble(r, "NEODMARGIN"),
                        NRepledgecashstk = BLLConverter.GetDouble(r, "NREPLEDGECASHSTK"),
                        NRepledgeNONcashstk = BLLConverter.GetDouble(r, "NREPLEDGENONCASHSTK"),
                        nShortAllocation = BLLConverter.GetDouble(r, "NSHORTALLOCATION"),
                        NTODAYSRECEIPT = BLLConverter.GetDouble(r, "NTODAYSRECEIPT"),
                        NTODAYSPAYMENT = BLLConverter.GetDouble(r, "NTODAYSPAYMENT"),
                        NTODAYEPI = BLLConverter.GetDouble(r, "NTODAYEPI"),
                        Status = BLLConverter.GetString(r, "STATUS"),
                        MsgId = BLLConverter.GetString(r, "MSGID"),
                    }).ToList();

                    return SCcommonList;
                }

                // Callers can enumerate the result without a null check, which differs from
                // GetCommonSeg.
                return new List<CommonSegregationallocation>();
            }
            catch (SqlException ex)
            {
                throw new Exception(ex.Message);
            }
            catch (InvalidOperationException ex)
            {
                throw new Exception(ex.Message);
            }
            catch (TimeoutException ex)
            {
                throw new Exception(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns the raw table from SP_GetCommonSummaryDetail for a trade date, with no mapping
        /// into model objects. It leaves column access to the caller.
        /// </summary>
        public System.Data.DataTable CommonNSR(DateTime CurrentDate)
        {
            try
            {
                var _with5 = _cmdText;
                _with5.AddParam("@TRADEDATE", BLLConverter.DBNullConverter(CurrentDate));

                return _cmdText.ExecuteDataTable("SP_GetCommonSummaryDetail");
            }

            catch (Exception ex)
            {
                // Every exception is swallowed and turned into null, so a null return can mean
                // either a failed call or no table. Callers cannot tell these apart.
                return null;
            }
        }
        #endregion
    }
}
