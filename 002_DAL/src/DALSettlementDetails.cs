/*
 * Builds and runs settlement data checks that compare exchange segment trades with the system's
 * preview and posted trades, and lists the data categories a caller may pick. The constructor
 * connects through DBConnection and keeps both an ldclasslibrary engine and an Enterprise Library
 * Database for the user. getSettlementDetails logs the request, connects again, appends a
 * category-specific WHERE and ORDER BY to SettlementSelectQuery, runs the result on the engine and
 * then kills that connection. GetDataCategory reads category descriptions through the Database
 * with a cursor command, and it also kills the engine connection. Since getSettlementDetails
 * connects at its start, it can follow either method.
 */
using System;
using System.Data;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace DAL
{
    /// <summary>
    /// Builds settlement data-check queries from one shared select plus a WHERE clause per
    /// category, and lists the categories offered to the user.
    /// </summary>
    public class DALSettlementDetails : DalDispose
    {
        #region Variable Declaration
        string lcerrormsg;
        Database DB;
        /// <summary>
        /// oDBEngine is what Initconnection and Kill receive and what runs the settlement query.
        /// DB, resolved by DBHelper, runs only the category list.
        /// </summary>
        Ldcommon.ldclasslibrary oDBEngine = null;
        modUser currentuser = null;
        #endregion

        /// <summary>
        /// Exchange rows drive the left outer join. An exchange trade with no system match still
        /// appears, with its OUR_ columns null. One with several matches appears once per match.
        /// Preview and posted trades are combined with UNION ALL, so a trade held in both tables
        /// yields two rows. System trade numbers carry a leading colon: exchange trade number 1234
        /// matches UD_TRADE_NO ':1234'. Style 103 renders expiry dates as dd/mm/yyyy. The text ends
        /// at the closing parenthesis, and every WHERE appended below starts with spaces.
        /// </summary>
        private const string SettlementSelectQuery =
            "SELECT	SEG_EXCHG_CODE	=	SEG_UD.SEG_EXCHG_CODE ," +
            "                            EXCH_BILLNO    =	SEG_UD.SEG_BILL_NO ," +
            "                            EXCH_SCRIP_CODE	=	SEG_UD.SEG_UND_EXCH_CODE ," +
            "                            EXCH_SCRIP_SYMBOL	=	SEG_UD.SEG_UND_ACT_SYMBOL ," +
            "                            EXCH_AUCTIONFLG = SEG_UD.SEG_AUCTION_INDICATOR ," +
            "                            EXCH_EXPIRYDATE = CONVERT (VARCHAR,UND_EXPIRYDATE,103) ," +
            "                            EXCH_STRIKEPRICE = UND_STRIKEPRICE," +
            "                            EXCH_BUYSELLFLAG = SEG_UD.SEG_BS_FLAG," +
            "                            EXCH_QTY         = SEG_UD.SEG_ACT_VOLUME," +
            "                            EXCH_RATE        = SEG_UD.SEG_UND_ACT_PRICE," +
            "                            OUR_SCRIP_CODE	=	UD_UND_EXCH_CODE," +
            "                            OUR_SCRIP_SYMBOL = UD.UD_UND_ACT_SYMBOL," +
            "                            OUR_EXPIRYDATE	=	CONVERT(VARCHAR,UD_EXPIRYDATE,103)," +
            "                            OUR_STRIKEPRICE	=	UD_STRIKEPRICE," +
            "                            OUR_BUYSELLFLAG =  UD_BUYSELLFLAG," +
            "                            OUR_MARKETTYPE  = UD.UD_MARKETTYPE," +
            "                            OUR_QTY		=	UD_VOLUME," +
            "                            OUR_RATE		=	UD_UND_ACT_PRICE," +
            "                            OUR_PARTY		=	F_BRANCHCD," +
            "                            EXCH_PARTY		= 	SEG_CLI_SCRIP_CODE" +
            "  FROM EXCHANGE_SEGMENT SEG_UD" +
            "                               LEFT OUTER JOIN (select * from preview_underlyingdet" +
            "                                               union all" +
            "                                               select * from underlyingdet" +
            "                                               ) UD" +
            "                               ON ( SEG_UD.SEG_DATASESSIONNUM    	=   UD_DATASESSIONNUM   " +
            "                               AND SEG_UD.SEG_EXCHG_TRD_NO 		= 	UD_EXCH_TRD_NO  " +
            "                               AND UD_TRADE_NO 	=	':'	||	TO_CHAR(SEG_UD.SEG_TRADE_NO)			 " +
            "                                               AND SEG_UD.SEG_ORDERTIME 		= 	UD.UD_ORDERTIME				" +
            "                                               AND SEG_UD.SEG_UND_BS_FLAG 	= 	UD_BUYSELLFLAG" +
            "                                               AND SEG_UD.SEG_ACT_VOLUME 		= 	UD_VOLUME			" +
            "                                               AND SEG_UD.SEG_UND_ACT_PRICE = 	UD_UND_ACT_PRICE)";

        /// <summary>
        /// The engine is created first because Initconnection takes it. DB is resolved afterwards
        /// for the same user.
        /// </summary>
        public DALSettlementDetails(modUser currUser)
        {
            oDBEngine = new Ldcommon.ldclasslibrary();
            currentuser = currUser;
            DBConnection.Initconnection(currUser, oDBEngine, "");
            DB = DBHelper.GetDatabase(currentuser);
        }
        /// <summary>
        /// tcDataCategory must equal a case label exactly. Any other value reaches Ld_Datatable
        /// with the query text still empty.
        /// </summary>
        public DataTable getSettlementDetails(string tcDataCategory, DateTime tdTransactionDate, string tcSegment ="")
        {
            string lcmaintstring = string.Empty;
            DataTable dt = new DataTable();
            // The connection is opened again on every call, because the finally block below kills
            // it.
            string initializeStatus = DBConnection.Initconnection(currentuser, oDBEngine, "");
            // Quotes are doubled because the segment is placed inside a quoted SQL literal.
            string lcSegment = (tcSegment ?? string.Empty).Replace("'", "''");
            // Logging and the query both sit inside try, so the finally block kills the connection
            // even if either throws. With no catch, the exception still reaches the caller.
            try
            {
                // Convert.ToString on the DateTime follows the current culture, so the logged date
                // text varies with culture. The result reads like tcDataCategory=Data Date Wise
                // Check,tdTransactionDate=...,.
                string tcHisTrig = "tcDataCategory=" + tcDataCategory + ",tdTransactionDate=" + Convert.ToString(tdTransactionDate) + ",";

                // Logging happens before the category is matched, so an unmatched category is
                // logged too.
                new dalLDClassLibrary(currentuser).OptionHistory("Data Check", tcHisTrig, 597, "1", "", "", 0, true, 1);

                // Categories differ only in their date filter. The first tests both SEG_BILL_DATE
                // and SEG_OP_BILLDATE. The next two test only SEG_BILL_DATE, and the two after
                // only SEG_OP_BILLDATE. Date Wise combines both columns.
                switch (tcDataCategory)
                {
                    // Both dates must equal the given day. A trade billed on the day but op-billed
                    // on another day is left out.
                    case "Data Difference between the System and Exchange Files":
                        // Every case starts from the shared select and limits SEG_GROUPCODE to the
                        // user's FirmNumber, so rows of other firms never appear.
                        lcmaintstring = SettlementSelectQuery;
                        // The date is formatted with "/" in the custom pattern, which .NET
                        // replaces with the current culture's date separator. TO_DATE has no
                        // format mask, so the text must match the database session's default date
                        // format.
                        lcmaintstring = lcmaintstring + "                               WHERE  SEG_UD.SEG_GROUPCODE='" + currentuser.FirmNumber + "'                               AND	SEG_BILL_DATE = TO_DATE('" + tdTransactionDate.ToString("dd/MM/yyyy") + "')     ";
                        // The segment literal is opened here and closed by the quote at the start
                        // of the ORDER BY line.
                        lcmaintstring = lcmaintstring + "                               AND	SEG_OP_BILLDATE = TO_DATE('" + tdTransactionDate.ToString("dd/MM/yyyy") + "')     and SEG_EXCHG_CODE = '" + lcSegment;
                        // Every case ends with this same ordering: exchange code, then bill
                        // number, then scrip code.
                        lcmaintstring = lcmaintstring + "'                               ORDER BY SEG_UD.SEG_EXCHG_CODE,SEG_UD.SEG_BILL_NO,SEG_UD.SEG_UND_EXCH_CODE";
                        break;
                    // This case and the next build identical text, so for the same date and
                    // segment they return the same rows.
                    case "Data in the System but Not in Exchange Files":
                        lcmaintstring = SettlementSelectQuery;
                        lcmaintstring = lcmaintstring + "                               WHERE  SEG_UD.SEG_GROUPCODE='" + currentuser.FirmNumber + "'   AND	SEG_BILL_DATE		= 	TO_DATE('" + tdTransactionDate.ToString("dd/MM/yyyy") + "')     and SEG_EXCHG_CODE = '" + lcSegment;
                        lcmaintstring = lcmaintstring + "'                               ORDER BY SEG_UD.SEG_EXCHG_CODE,SEG_UD.SEG_BILL_NO,SEG_UD.SEG_UND_EXCH_CODE";
                        break;
                    case "Data in the Exchange File but Not in Our System":
                        lcmaintstring = SettlementSelectQuery;
                        lcmaintstring = lcmaintstring + "                               WHERE  SEG_UD.SEG_GROUPCODE='" + currentuser.FirmNumber + "'       AND	SEG_BILL_DATE		= 	TO_DATE('" + tdTransactionDate.ToString("dd/MM/yyyy") + "')     and SEG_EXCHG_CODE = '" + lcSegment;
                        lcmaintstring = lcmaintstring + "'                               ORDER BY SEG_UD.SEG_EXCHG_CODE,SEG_UD.SEG_BILL_NO,SEG_UD.SEG_UND_EXCH_CODE";
                        break;
                    // Filtering on SEG_OP_BILLDATE alone returns trades op-billed on the day,
                    // whatever their bill date. The next case builds the same text.
                    case "Data in the System Never Appear in Exchange File":
                        lcmaintstring = SettlementSelectQuery;
                        lcmaintstring = lcmaintstring + "                               WHERE  SEG_UD.SEG_GROUPCODE='" + currentuser.FirmNumber + "' 				AND	SEG_OP_BILLDATE		= 	TO_DATE('" + tdTransactionDate.ToString("dd/MM/yyyy") + "')     and SEG_EXCHG_CODE = '" + lcSegment;
                        lcmaintstring = lcmaintstring + "'                               ORDER BY SEG_UD.SEG_EXCHG_CODE,SEG_UD.SEG_BILL_NO,SEG_UD.SEG_UND_EXCH_CODE";
                        break;
                    case "Data has Appeared in Exchange File Later":
                        lcmaintstring = SettlementSelectQuery;
                        lcmaintstring = lcmaintstring + "                               WHERE  SEG_UD.SEG_GROUPCODE='" + currentuser.FirmNumber + "'  		AND	SEG_OP_BILLDATE		= 	TO_DATE('" + tdTransactionDate.ToString("dd/MM/yyyy") + "')     and SEG_EXCHG_CODE = '" + lcSegment;
                        lcmaintstring = lcmaintstring + "'                               ORDER BY SEG_UD.SEG_EXCHG_CODE,SEG_UD.SEG_BILL_NO,SEG_UD.SEG_UND_EXCH_CODE";
                        break;
                    // Keeps trades billed or op-billed on the day, neither after it, and not yet
                    // expired.
                    case "Data Date Wise Check":
                        lcmaintstring = SettlementSelectQuery;
                        lcmaintstring = lcmaintstring + "                               WHERE  SEG_UD.SEG_GROUPCODE='" + currentuser.FirmNumber + "'";
                        lcmaintstring = lcmaintstring + "   AND	(SEG_BILL_DATE		= 	TO_DATE('" + tdTransactionDate.ToString("dd/MM/yyyy") + "')";
                        lcmaintstring = lcmaintstring + "   OR	SEG_OP_BILLDATE		= 	TO_DATE('" + tdTransactionDate.ToString("dd/MM/yyyy") + "'))";
                        // Example: a trade billed on the day and op-billed the day before passes
                        // both <= tests. One op-billed the day after passes the OR above but fails
                        // here.
                        lcmaintstring = lcmaintstring + "   AND	SEG_BILL_DATE		<= 	TO_DATE('" + tdTransactionDate.ToString("dd/MM/yyyy") + "')";
                        lcmaintstring = lcmaintstring + "   AND	SEG_OP_BILLDATE		<= 	TO_DATE('" + tdTransactionDate.ToString("dd/MM/yyyy") + "')";
                        // An expiry on the day itself still passes, because the test is >=.
                        lcmaintstring = lcmaintstring + "   AND	UND_EXPIRYDATE		>= 	TO_DATE('" + tdTransactionDate.ToString("dd/MM/yyyy") + "')";
                        // A row with no system match has a null UD_ORDERTIME, and this comparison
                        // removes it. Against a date with no time part, order times later on the
                        // same day are also excluded.
                        lcmaintstring = lcmaintstring + "   AND	UD.UD_ORDERTIME		<= 	TO_DATE('" + tdTransactionDate.ToString("dd/MM/yyyy") + "')   and SEG_EXCHG_CODE = '";
                        // Closes the quote opened on the previous line around the segment code.
                        lcmaintstring = lcmaintstring + lcSegment + "'                               ORDER BY SEG_UD.SEG_EXCHG_CODE,SEG_UD.SEG_BILL_NO,SEG_UD.SEG_UND_EXCH_CODE";
                        break;
                }
                // Runs the assembled text on the engine connection opened at the start of this
                // call.
                dt = oDBEngine.Ld_Datatable(lcmaintstring);
            }
            finally
            {
                DBConnection.Kill(this.oDBEngine);
            }
            return dt;
        }
        
	/// <summary>
	/// Goes through the Enterprise Library Database and a command with a cursor named "Cursor", not
	/// through oDBEngine. The finally block still kills oDBEngine and disposes the command.
	/// </summary>
	public DataSet GetDataCategory()
    {
        DataSet dst = new DataSet();
        DbCommand dcm = null;
        string strsql=string.Empty;
            try
            {
                // Hidden categories are excluded by their exact description text. A description
                // changed in CodeExtension makes that category reappear.
                strsql = "SELECT CodeId AS Code,Description FROM CodeExtension WHERE Param = 'DataCategory' and Description <> 'Data Missing Exchange'";
                strsql = strsql + " and Description <> 'Data difference between System and Exchange'";
                strsql = strsql + " and Description <> 'Data missing system'";
                strsql = strsql + " and Description <> 'Data missing equity'";
                strsql = strsql + " and Description <> 'Data missing Interest'";
                strsql = strsql + " and Description <> 'Data missing Currency'";
                // The raw text is wrapped by QueryCreator before it becomes a command, and the
                // cursor is then attached to that command by ref.
                string strSqlQuery = DBHelper.QueryCreator(new string[]{strsql});
                dcm = DB.GetSqlStringCommand(strSqlQuery);
                DBHelper.AddCursor(ref dcm, "Cursor");
                // The returned table has the columns Code and Description, named by the aliases in
                // the select.
                dst = DB.ExecuteDataSet(dcm);
            }
            finally
            {
                // Kills the engine connection even though this method queried through DB. A later
                // getSettlementDetails call connects again at its start.
                DBConnection.Kill(this.oDBEngine);
                // Runs even when dcm is still null because an earlier step failed. The command is
                // passed by ref.
                DBCmdDispose(ref dcm);
            }
            return dst;
      }

    }
}
