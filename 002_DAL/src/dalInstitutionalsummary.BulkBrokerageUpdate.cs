/*
 * Performs two database tasks for the institutional summary screens and keeps a small file logger.
 * UpdateBulkBrokerage hands a bulk brokerage update to an InstTradeTransfer.TradeTransfer, picking
 * the cash or the other segment's routine, then turns the outcome into a user message and releases
 * the dcLib connection. getInstmark walks a list of summary rows and, for each row whose
 * inInstMark is still zero, builds and runs a T-SQL batch and copies the refvalue it returns back
 * onto that row. The members share class state that is set up elsewhere: dcLib, gcErrormessage,
 * objDatabase and CurrUserObj.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using Ldcommon;
using System.IO;
using Model;

using System.Data.SqlClient;
using InstTradeTransfer;

namespace DAL
{
    public partial class dalInstitutionalsummary : DalDispose
    {
        /// <summary>
        /// Returns a message text on both success and failure, and throws when dcLib records an
        /// error. tlCashSegment picks which TradeTransfer routine runs. The remaining filter,
        /// product, client, terminal, time and clearing-method arguments are passed through
        /// unchanged and in the same order to whichever routine runs.
        /// </summary>
        public string UpdateBulkBrokerage(DateTime tdTransactiondate , string tcXmlFilename, string tcCashsettlementfilter,
               bool tlProductchange, int tnProductcode,bool tlCashSegment,
               bool tlClientcodechange, string tcClientcode, bool tlTerminal,
               string tcStarttime, string tcEndtime , int tnClearingmethod)
        {
            string lcMMSG = string.Empty;
            bool lbResult = false;
            try
            {
                // A new TradeTransfer is made on every call. It works through the dcLib connection
                // that this class owns and later releases.
                InstTradeTransfer.TradeTransfer oTrenf = new InstTradeTransfer.TradeTransfer();

                // When true, TradeTransfer.UpdateBulkBrokerage runs. Otherwise setDerBulkbrokerage
                // runs with the same argument list.
                if (tlCashSegment == true)
                {
                    lbResult = oTrenf.UpdateBulkBrokerage(dcLib, tcXmlFilename,
                        tcCashsettlementfilter, tlProductchange,
                        tnProductcode, tlClientcodechange,
                        tcClientcode, tlTerminal,
                        tcStarttime, tcEndtime, tnClearingmethod);
                }
                else
                {
                    lbResult = oTrenf.setDerBulkbrokerage(dcLib, tcXmlFilename,
                        tcCashsettlementfilter, tlProductchange,tnProductcode,
                        tlClientcodechange, tcClientcode, 
                        tlTerminal, tcStarttime, tcEndtime, tnClearingmethod);
                }

                // Errors can be reported through dcLib.gcErrormessage as well as through the
                // return value. A recorded error is rethrown and takes priority over the success
                // or failure message.
                gcErrormessage = dcLib.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    // The finally block still runs before the exception leaves, so the connection
                    // is released and no message is returned.
                    throw new Exception(gcErrormessage);
                }

                // The boolean result only selects between two fixed message ids. The details of a
                // failure come through the error message path above.
                if (lbResult == true)
                {
                    lcMMSG = MessagesEnum.getMessage(1763);
                }
                else
                {
                    lcMMSG = MessagesEnum.getMessage(335131); 
                }
            }
            finally
            {
                // The connection held by dcLib is always released, whether the call succeeds or
                // throws.
                DBConnection.Kill(dcLib);
            }
            return lcMMSG;
        }






        #region getInstmark
        
 /// <summary>
 /// Fills inInstMark in place on the given items and returns the same list instance. Items whose
 /// inInstMark is already nonzero are skipped, so a second call only queries the rows still at
 /// zero. A row stays at zero when the batch returns no rows. tcOptionname must not be null,
 /// because ToUpperInvariant is called on it.
 /// </summary>
 public List<Model.Institutionalsumm> getInstmark(List<Model.Institutionalsumm> mList, string tcOptionname
            , bool tlTerminalBreakup
            , int tnClearingmethod)
        {
            string lcSql = string.Empty;
            DbCommand updateCmd = null;

            DataSet ds = null;
            // objDatabase is reassigned on every call from the current user, so it always reflects
            // the caller's CurrUserObj.
            objDatabase = DBHelper.GetDatabase(CurrUserObj);
            
            // The comparison is case-insensitive because the input is upper-cased first. Any other
            // option name goes to the branch that passes the strike price and option type.
            if (tcOptionname.ToUpperInvariant().Equals("INSTITUTIONAL SUMMARY DATA"))
            {

                for (int i = 0; i <= mList.Count - 1; i++)
                {
                    if (mList[i].inInstMark == 0)
                    {

                        // The two clearing-method branches build identical batches. They differ
                        // only in the EXEC target: clearing method 0 uses @DataEntryTracking, and
                        // every other value uses @DataEntryTrackingNormal.
                        if (tnClearingmethod == 0)
                        {


                            // The batch declares its own locals. @instmark starts at 0 so the
                            // OUTPUT parameter has a defined input value.
                            lcSql = "set ansi_warnings off ";
                            lcSql = lcSql + " declare @firmnumber varchar(20), @termid char(6)";
                            lcSql = lcSql + "	,@instmark int, @Update int";
                            lcSql = lcSql + " ,@lcstatus varchar(255)";


                            lcSql = lcSql + "	SELECT  @instmark = 0, @Update = 1 ";

                            lcSql = lcSql + "DECLARE	@return_value int ";

                            lcSql = lcSql + "EXEC	@DataEntryTracking ";
                            // Appending "" turns a null FirmNumber into an empty string. Doubling
                            // each single quote keeps the value inside its T-SQL string literal,
                            // so O'Neil becomes O''Neil.
                            lcSql = lcSql + "		@firmnumber = '" + (CurrUserObj.FirmNumber + "").Replace("'", "''") + "'";
                            // The unsuffixed parameters take the clearing-side fields
                            // (cClearexchcode, cClearbooktypecode, nClearvallan). The parameters
                            // suffixed 1 take the row's own exchange, book type and vallan.
                            // PadRight only pads and never truncates, so "NS" becomes "NS  " while
                            // a five-character code stays five characters.
                            lcSql = lcSql + "		, @Exch = '" + mList[i].cClearexchcode.PadRight(4, ' ').Replace("'", "''") +
                                "'  , @btype = '" + mList[i].cClearbooktypecode.PadRight(2, ' ').Replace("'", "''") + "' ";
                            lcSql = lcSql + "  , @Vallen = " + mList[i].nClearvallan.ToString() + " ";
                            lcSql = lcSql + "  , @scripcode = '" + mList[i].icScripcode.PadRight(10, ' ').Replace("'", "''") + "' ";
                            lcSql = lcSql + "  , @expdate = " + mList[i].inProductcode.ToString() + " ";
                            lcSql = lcSql + " , @clientcode = '" + mList[i].icClientcode.PadRight(10, ' ').Replace("'", "''") + "'";
                            // @termid is sent only when a terminal breakup is requested. Otherwise
                            // the procedure sees its own default for that parameter.
                            if (tlTerminalBreakup == true)
                            {
                                lcSql = lcSql + " ,@termid = '" + mList[i].cTerminalid.PadRight(6, ' ').Replace("'", "''") + "'";

                            }
                            lcSql = lcSql + "		, @instmark = @instmark OUTPUT ";
                            lcSql = lcSql + " ,@status = @lcstatus OUTPUT ";

                            // In this branch @pnrefno is a real command parameter, bound below
                            // from icBuysell, instead of text built into the batch.
                            lcSql = lcSql + " , @pnrefno = @pnrefno";

                            lcSql = lcSql + "		, @Exch1 = '" + mList[i].icExchCode.PadRight(4, ' ').Replace("'", "''") +
                                "' , @btype1 = '" + mList[i].icBooktypecode.PadRight(2, ' ').Replace("'", "''") + "' ";
                            lcSql = lcSql + " , @Vallen1 = " + mList[i].inVallan.ToString() + " ";
                            lcSql = lcSql + " , @scripcode1 = '" + mList[i].icScripcode.PadRight(10, ' ').Replace("'", "''") + "' ";
                            lcSql = lcSql + " , @expdate1 = " + mList[i].inProductcode.ToString() + " ";
                            lcSql = lcSql + " , @clientcode1 = '" + mList[i].icClientcode.PadRight(10, ' ').Replace("'", "''") + "'";

                            ds = new DataSet();
                            updateCmd = objDatabase.GetSqlStringCommand(lcSql);
                            objDatabase.AddInParameter(updateCmd, "@pnrefno", DbType.String, mList[i].icBuysell);
                            DBHelper.AddCursor(ref updateCmd, "CrTempTable");

                            ds = objDatabase.ExecuteDataSet(updateCmd);

                            // Only the first result set's first row is read. Any further rows are
                            // ignored.
                            DataTable dt = ds.Tables[0];

                            if (dt.Rows.Count > 0)
                            {
                                // refvalue must be convertible to an int. A DBNull value makes
                                // Convert.ToInt32 throw, which ends the loop with earlier rows
                                // already updated.
                                mList[i].inInstMark = Convert.ToInt32(dt.Rows[0]["refvalue"]);

                            }


                        }
                        else
                        {
                            // This is the same batch as the clearing-method 0 branch, except for
                            // the procedure it runs.
                            lcSql = "set ansi_warnings off ";
                            lcSql = lcSql + " declare @firmnumber varchar(20), @termid char(6)";
                            lcSql = lcSql + "	,@instmark int, @Update int";
                            lcSql = lcSql + " ,@lcstatus varchar(255)";


                            lcSql = lcSql + "	SELECT  @instmark = 0, @Update = 1 ";

                            lcSql = lcSql + "DECLARE	@return_value int ";

                            lcSql = lcSql + "EXEC	@DataEntryTrackingNormal ";
                            lcSql = lcSql + "		@firmnumber = '" + (CurrUserObj.FirmNumber + "").Replace("'", "''") + "'";
                            lcSql = lcSql + "		, @Exch = '" + mList[i].cClearexchcode.PadRight(4, ' ').Replace("'", "''") +
                                "'  , @btype = '" + mList[i].cClearbooktypecode.PadRight(2, ' ').Replace("'", "''") + "' ";
                            lcSql = lcSql + "  , @Vallen = " + mList[i].nClearvallan.ToString() + " ";
                            lcSql = lcSql + "  , @scripcode = '" + mList[i].icScripcode.PadRight(10, ' ').Replace("'", "''") + "' ";
                            lcSql = lcSql + "  , @expdate = " + mList[i].inProductcode.ToString() + " ";
                            lcSql = lcSql + " , @clientcode = '" + mList[i].icClientcode.PadRight(10, ' ').Replace("'", "''") + "'";
                            if (tlTerminalBreakup == true)
                            {
                                lcSql = lcSql + " ,@termid = '" + mList[i].cTerminalid.PadRight(6, ' ').Replace("'", "''") + "'";

                            }
                            lcSql = lcSql + "		, @instmark = @instmark OUTPUT ";
                            lcSql = lcSql + " ,@status = @lcstatus OUTPUT ";

                            lcSql = lcSql + " , @pnrefno = @pnrefno";

                            lcSql = lcSql + "		, @Exch1 = '" + mList[i].icExchCode.PadRight(4, ' ').Replace("'", "''") +
                                "' , @btype1 = '" + mList[i].icBooktypecode.PadRight(2, ' ').Replace("'", "''") + "' ";
                            lcSql = lcSql + " , @Vallen1 = " + mList[i].inVallan.ToString() + " ";
                            lcSql = lcSql + " , @scripcode1 = '" + mList[i].icScripcode.PadRight(10, ' ').Replace("'", "''") + "' ";
                            lcSql = lcSql + " , @expdate1 = " + mList[i].inProductcode.ToString() + " ";
                            lcSql = lcSql + " , @clientcode1 = '" + mList[i].icClientcode.PadRight(10, ' ').Replace("'", "''") + "'";

                            ds = new DataSet();
                            updateCmd = objDatabase.GetSqlStringCommand(lcSql);
                            objDatabase.AddInParameter(updateCmd, "@pnrefno", DbType.String, mList[i].icBuysell);
                            DBHelper.AddCursor(ref updateCmd, "CrTempTable");

                            ds = objDatabase.ExecuteDataSet(updateCmd);

                            DataTable dt = ds.Tables[0];

                            if (dt.Rows.Count > 0)
                            {
                                mList[i].inInstMark = Convert.ToInt32(dt.Rows[0]["refvalue"]);

                            }
                        }

                    }
                }

            }
            else
            {
                // The clearing method and tlTerminalBreakup play no part here. The batch always
                // runs @DataEntryTracking and uses the row's own exchange, book type and vallan
                // instead of the clearing-side values.
                for (int i = 0; i <= mList.Count - 1; i++)
                {
                    if (mList[i].inInstMark == 0)
                    {
                        lcSql = "set ansi_warnings off ";
                        lcSql = lcSql + " declare @firmnumber varchar(20), @termid char(6)";
                        lcSql = lcSql + "	,@instmark int, @Update int";
                        lcSql = lcSql + " ,@lcstatus varchar(255)";

                        lcSql = lcSql + "	SELECT  @instmark = 0, @Update = 1 ";

                        lcSql = lcSql + "DECLARE	@return_value int ";

                        lcSql = lcSql + "EXEC	@DataEntryTracking ";
                        lcSql = lcSql + "		@firmnumber = '" + (CurrUserObj.FirmNumber + "").Replace("'", "''") + "'";
                        lcSql = lcSql + "		, @Exch = '" + mList[i].icExchCode.PadRight(4, ' ').Replace("'", "''") +
                            "'  , @btype = '" + mList[i].icBooktypecode.PadRight(2, ' ').Replace("'", "''") + "' ";
                        lcSql = lcSql + "  , @Vallen = " + mList[i].inVallan.ToString() + " ";
                        lcSql = lcSql + "  , @scripcode = '" + mList[i].icScripcode.PadRight(10, ' ').Replace("'", "''") + "' ";
                        lcSql = lcSql + "  , @expdate = " + mList[i].inProductcode.ToString() + " ";
                        lcSql = lcSql + " , @clientcode = '" + mList[i].icClientcode.PadRight(10, ' ').Replace("'", "''") + "'";

                        // The strike price is written as an unquoted number. The option type is
                        // padded to two characters and quote-escaped like the other text values.
                        lcSql = lcSql + "		, @strikeprice = " + mList[i].inStrikeprice.ToString() + "  , @optionname = '" +
                            mList[i].icOptiontype.PadRight(2, ' ').Replace("'", "''") + "' ";

                        lcSql = lcSql + "		, @instmark = @instmark OUTPUT ";
                        lcSql = lcSql + " ,@status = @lcstatus OUTPUT ";

                        // Here pnrefno is built into the SQL text, with null turned into an empty
                        // string and quotes doubled, instead of being bound as a parameter.
                        lcSql = lcSql + " , @pnrefno = '" + (mList[i].icBuysell + "").Replace("'", "''") + "'";

                        // @termid is declared in the batch but never assigned, so T-SQL passes
                        // NULL for it.
                        lcSql = lcSql + " ,@termid = @termid";

                        ds = new DataSet();
                        updateCmd = objDatabase.GetSqlStringCommand(lcSql);
                        DBHelper.AddCursor(ref updateCmd, "CrTempTable");

                        ds = objDatabase.ExecuteDataSet(updateCmd);

                        DataTable dt = ds.Tables[0];

                        if (dt.Rows.Count > 0)
                        {
                            mList[i].inInstMark = Convert.ToInt32(dt.Rows[0]["refvalue"]);

                        }
                    }
                }
            }

            // The caller's list is returned. The updates are already visible through any other
            // reference to it.
            return mList;
        }
        #endregion

        #region OtherFunction

        /// <summary>
        /// Appends one line per call to a file named InitialMarginlog under the download path. The
        /// path is plain string concatenation, so getDownloadPath must end with a directory
        /// separator for the file to land inside that folder.
        /// </summary>
        private void WriteDBErrorLog(string pcErrorMessage)
        {

            string lcFileName = "InitialMarginlog";

            string strPath = bllBase.getDownloadPath() + lcFileName.ToString().Trim();

            // Append mode creates the file when it is missing and otherwise adds to its end. The
            // using block flushes and closes the file after every message.
            using (StreamWriter log = new StreamWriter(strPath, true))
            {
               
                log.WriteLine(pcErrorMessage);
            }

        }

        #endregion OtherFunction


    }

}
