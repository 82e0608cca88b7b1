/*
 * Reads and writes per-client charge settings for the user passed to the constructor, using an
 * Enterprise Library Database that DBHelper resolves once for that user. Each read method builds
 * one SQL text command by joining strings, registers cursor names with DBHelper.AddCursor, runs
 * the command with ExecuteDataSet and returns the DataSet. Exceptions from the read methods reach
 * the caller after the command is disposed. GetGlobalChargeDetails instead calls the stored
 * procedure ProcGlobal_Charges_ALL_Firm_Phase1 and returns any exception's message as a string.
 * GetGlobalCharges and GetGlobalChargeDetails first record the action through
 * dalLDClassLibrary.OptionHistory, so a failure there stops the database work. Every method relies
 * on the database and user captured by the constructor.
 */
using System;
using System.Data.Common;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;


using System.Linq;
using Model;
using Ldcommon;
using DAL;
namespace DAL
{
	/// <summary>
	/// Data access for the global charges screens; an instance stays bound to the user given to its
	/// constructor, since only the constructor assigns CurrUserObj and database.
	/// </summary>
	public class dalGlobalCharges : DalDispose
	{

		/// <summary>
		///intialisation for database object
		/// </summary>
		/// <param name="vCurrUserObj"></param>
		Database database;
		/// <summary>
		/// The client-charge selects compare the CFINYEAR column with this user's FirmNumber. The
		/// stored procedure call sends FirmNumber as FIRM_NO and the first four characters of
		/// FinancialYear as CFINYEAR.
		/// </summary>
		Model.modUser CurrUserObj { get; set; }
		string Currfolderpath;

		ldclasslibrary objldclasslibrary = null;
		/// <summary>
		/// The Database is looked up here from the user, so every later call on this instance runs
		/// against that user's database. The query methods read FirmNumber and FinancialYear from
		/// the stored user, so the object passed in must carry those values.
		/// </summary>
		public dalGlobalCharges(Model.modUser vCurrUserObj)
		{
			objldclasslibrary = new ldclasslibrary();
			CurrUserObj = vCurrUserObj;
			database = DBHelper.GetDatabase(CurrUserObj);
		}

		#region GetGlobalCharges

		/// <summary>
		/// Returns client rows joined to their sglobalcharges rows for the user's firm value. One
		/// filter is chosen, in this order: AllRecords selects every client; otherwise a non-empty
		/// tcClientcode selects that client; otherwise a null vRecordnumber appends the literal 1
		/// as the client code; otherwise vRecordnumber itself is used. Exceptions are not caught
		/// here.
		/// </summary>
		public System.Data.DataSet GetGlobalCharges(int? vRecordnumber, bool AllRecords, string tcClientcode, out int Count)
		{

			// The empty DataSet is replaced by the result of ExecuteDataSet; if execution throws,
			// nothing is returned.
			DataSet ds = new DataSet();
			DbCommand dataCommand = null;
			string lcQuery = string.Empty;


			string OptionDescription = string.Empty;
			string ControlDescription = string.Empty;

			try
			{


				// Count is assigned first so the out parameter is set on every path that returns.
				// Nothing later in the method changes it, so callers always receive 0.
				Count = 0;

				// Converting the enum to int before ToString yields its numeric value as text.
				// GetGlobalChargeDetails converts the same member directly and so logs its name
				// instead.
				string activityTag = Convert.ToInt32(Activity.AA_GlobalCharges_Phase1).ToString();
				short Type = (short)MenuType.user;

				// The activity is logged before any query is built. If OptionHistory throws, the
				// exception leaves this method and the select never runs.
				new dalLDClassLibrary(CurrUserObj).OptionHistory("M", activityTag, Type, Environment.MachineName, "", "", 0, true);


				#region "Querye"

				// When AllRecords is true, tcClientcode and vRecordnumber are not read at all.
				if (AllRecords)
				{
					// nr numbers rows from 1 in the same client-code, charge-code order as the
					// ORDER BY clause. ocheck and every following cast(0 AS BIT) column are
					// constant false bits, the same on every row; the stored flag values are not
					// read here. The inner join drops clients that have no sglobalcharges row with
					// matching cclientcode, cltdpid and CFINYEAR. Client rows need dpmid '0' to
					// appear.
					lcQuery = " SELECT nr = row_number() OVER (ORDER BY scd.CLIENT_CODE,sgc.CCHARGECODE), " +
					" scd.CLIENT_CODE as CLIENT_CODE, sgc.CCHARGECODE,   " +
					" sgc.CCHARGEDESC,sgc.CDEFAULT, scd.APP_NAME as APP_NAME, " +
					" cast(0 AS BIT) as ocheck, " +

					" cast(0 AS BIT) AsCLIENT_CODE, cast(0 AS BIT) as ALastTradeDate, " +
					" cast(0 AS BIT) as ALOWFLAG, cast(0 AS BIT) as B_Apr_Mar, " +
					" cast(0 AS BIT) as BEMAILCCBILL, cast(0 AS BIT) as BSTT_FREE_CC, " +
					" cast(0 AS BIT) as BSTT_FULAEX, cast(0 AS BIT) as BSTT_INTM_TAIL, " +
					" cast(0 AS BIT) as BSTT_NATIONUNION, cast(0 AS BIT) as BSTT_NOT_APPL_C, " +
					" cast(0 AS BIT) as BSTT_NOT_APPL_D, cast(0 AS BIT) as BSTT_SAI_CONFCALL, " +
					" cast(0 AS BIT) as BSTT_STATE_CC, cast(0 AS BIT) as FFL_Promoter_Name, " +
					" cast(0 AS BIT) as Tickmargin, cast(0 AS BIT) as Y_ALLOW_CLG, " +
					" cast(0 AS BIT) as Y_ALLOW_CLG_ADD, cast(0 AS BIT) as Y_ALLOW_CLG_LESS, " +
					" cast(0 AS BIT) as Y_ALLOW_COMM_CHG_STT, cast(0 AS BIT) as Y_ALLOW_FANDOSREBATE, " +
					" cast(0 AS BIT) as Y_ALLOW_PAYMENTDTL, cast(0 AS BIT) as Y_ALLOW_RMSSHORTAGE,  " +
					" cast(0 AS BIT) as Y_ALLOW_TOTALCR_CHG, cast(0 AS BIT) as Y_ALLOW_TSTT_CC, " +
					" cast(0 AS BIT) as Y_ALLOW_TURNOVERMON, cast(0 AS BIT) as Y_ALLOW_TURNOVERMON_ADD, " +
					" cast(0 AS BIT) as Y_ALLOW_TURNOVERMON_LESS, cast(0 AS BIT) as Y_BSTT_SIXTYP_A, " +
					" cast(0 AS BIT) as Y_BSTT_SIXTYP_CC, cast(0 AS BIT) as Y_BSTT_SIXTYP_UNION, " +
					" cast(0 AS BIT) as Y_CALL_CC, cast(0 AS BIT) as Y_CASH_CHQ_CC, cast(0 AS BIT) as Y_CASH_CHQ_STT, " +
					" cast(0 AS BIT) as Y_CF_CC, " +

					" cast(0 AS BIT) as Y_CLG_CC, cast(0 AS BIT) as Y_COLLVALUE_UNION, " +
					" cast(0 AS BIT) as Y_COMP_CC, cast(0 AS BIT) as Y_COMP_STT, " +
					" cast(0 AS BIT) as Y_COMP_STT_UNION, cast(0 AS BIT) as Y_DEBIT_CC, cast(0 AS BIT) as Y_DELIVERY_CHG, " +
					" cast(0 AS BIT) as Y_DOSREB, cast(0 AS BIT) as Y_DOSREB_UNION, " +
					" cast(0 AS BIT) as Y_DPCHG_UNION, cast(0 AS BIT) as Y_MILIONCC_UNION, " +
					" cast(0 AS BIT) as Y_MILIONNOT_UNION, cast(0 AS BIT) as Y_MILIONSTT_UNION," +
					" cast(0 AS BIT) as Y_NOTGIVEN_ST_UNION, cast(0 AS BIT) as Y_NOTRE_ST_UNION, " +
					" cast(0 AS BIT) as Y_NOT_ON_DEBTOR_C, cast(0 AS BIT) as Y_NOT_ON_DEBTOR_D, " +
					" cast(0 AS BIT) as Y_NOT_ON_REMITAA, cast(0 AS BIT) as Y_NSDL_PLEDGECHARGE, " +
					" cast(0 AS BIT) as Y_RMS_RATECHG, cast(0 AS BIT) as Y_RMS_SHORTAGE_DCHG, " +
					" cast(0 AS BIT) as Y_RMS_SHORTAGE_P1, cast(0 AS BIT) as Y_RMS_SHORTAGE_P2, " +
					" cast(0 AS BIT) as Y_RS1, cast(0 AS BIT) as Y_RS2, cast(0 AS BIT) as Y_RS3, cast(0 AS BIT) as Y_RS4, " +
					" cast(0 AS BIT) as Y_RS5, cast(0 AS BIT) as Y_SC, cast(0 AS BIT) as Y_SP_CODE, " +
					" cast(0 AS BIT) as Y_SP_COMP_CHG, cast(0 AS BIT) as Y_SP_EDU_CHG, " +
					" cast(0 AS BIT) as Y_SP_INS_CHG, cast(0 AS BIT) as Y_SP_PAYIN_CHG, cast(0 AS BIT) as Y_SP_RECO_CHG, " +
					" cast(0 AS BIT) as Y_SP_STT, cast(0 AS BIT) as Y_SP_STTDEL, cast(0 AS BIT) as Y_SP_TRANS_CHG, " +
					" cast(0 AS BIT) as Y_SP_TSTT, cast(0 AS BIT) as Y_STA_CC, cast(0 AS BIT) as Y_STAMPARTY_CC, " +
					" cast(0 AS BIT) as Y_STAMPPARTY_ST, cast(0 AS BIT) as Y_STAMP_CC, " +
					" cast(0 AS BIT) as Y_STANDARD_ETF, cast(0 AS BIT) as Y_STANDARD_IPO_CC, " +

					" cast(0 AS BIT) as Y_STANDARD_IPO_ST, cast(0 AS BIT) as Y_STANDARD_IPO_UNION, " +
					" cast(0 AS BIT) as Y_STANDARD_TSTT_CC, cast(0 AS BIT) as Y_STANDARD_TSTT_UNION, " +
					" cast(0 AS BIT) as Y_STANDARD_TSTT_UNION_OUTRT, cast(0 AS BIT) as Y_STANDARD_TSTT_UNION_RECEIPT, " +
					" cast(0 AS BIT) as Y_STANDARD_TSTT_UNION_TSTT5, cast(0 AS BIT) as Y_STANDED_IPO_STT_CASH_CC, " +
					" cast(0 AS BIT) as Y_STANDED_IPO_STT_CASH_ST, cast(0 AS BIT) as Y_STANED_IPO_STT_CASH_UNION, " +
					" cast(0 AS BIT) as Y_STANED_IPO_STT_DER_UNION, cast(0 AS BIT) as Y_STANED_IPO_STT_NEW_CC, " +
					" cast(0 AS BIT) as Y_STANED_IPO_STT_NEW_ST, cast(0 AS BIT) as Y_STT_BSE_EQ, cast(0 AS BIT) as Y_STT_BSE_SX, " +
					" cast(0 AS BIT) as Y_STT_FUT_OPT_EQ, cast(0 AS BIT) as Y_STT_NSE_EQ, cast(0 AS BIT) as Y_STT_NSE_SX, " +
					" cast(0 AS BIT) as Y_STT_OPT, cast(0 AS BIT) as Y_TS1, cast(0 AS BIT) as Y_TS2, cast(0 AS BIT) as Y_TS3, cast(0 AS BIT) as Y_TS4, cast(0 AS BIT) as Y_TS5, " +
					" cast(0 AS BIT) as Y_WAVE_OFF_CHG from saddal_CLIENT_details scd inner join sglobalcharges sgc on scd.cclientcode=sgc.cclientcode and scd.dpmid ='0' and scd.cltdpid = sgc.cltdpid " +

					" and sgc.CFINYEAR='" + CurrUserObj.FirmNumber + "' ORDER BY scd.CLIENT_CODE,sgc.CCHARGECODE ";

					// The built query and an ordering string containing FirmNumber are handed to
					// DBHelper.QueryCreator, and its return value becomes the command text.
					lcQuery = DBHelper.QueryCreator(lcQuery, "ORDER BY saddal_CLIENT_DETAILS.APP_NAME,sglobalcharges." + CurrUserObj.FirmNumber + "CCHARGECODE  DESC");
				}
				else
				{
					// Same column list and join as the all-records query but with no ORDER BY, so
					// the branches below can append a client filter before ordering.
					lcQuery = " SELECT nr = row_number() OVER (ORDER BY scd.CLIENT_CODE,sgc.CCHARGECODE), " +
					          " scd.CLIENT_CODE as CLIENT_CODE, sgc.CCHARGECODE,   " +
					          " sgc.CCHARGEDESC,sgc.CDEFAULT, scd.APP_NAME as APP_NAME, " +
					          " cast(0 AS BIT) as ocheck, " +

					          " cast(0 AS BIT) AsCLIENT_CODE, cast(0 AS BIT) as ALastTradeDate, " +
					          " cast(0 AS BIT) as ALOWFLAG, cast(0 AS BIT) as B_Apr_Mar, " +
					          " cast(0 AS BIT) as BEMAILCCBILL, cast(0 AS BIT) as BSTT_FREE_CC, " +
					          " cast(0 AS BIT) as BSTT_FULAEX, cast(0 AS BIT) as BSTT_INTM_TAIL, " +
					          " cast(0 AS BIT) as BSTT_NATIONUNION, cast(0 AS BIT) as BSTT_NOT_APPL_C, " +
					          " cast(0 AS BIT) as BSTT_NOT_APPL_D, cast(0 AS BIT) as BSTT_SAI_CONFCALL, " +
					          " cast(0 AS BIT) as BSTT_STATE_CC, cast(0 AS BIT) as FFL_Promoter_Name, " +
					          " cast(0 AS BIT) as Tickmargin, cast(0 AS BIT) as Y_ALLOW_CLG, " +
					          " cast(0 AS BIT) as Y_ALLOW_CLG_ADD, cast(0 AS BIT) as Y_ALLOW_CLG_LESS, " +
					          " cast(0 AS BIT) as Y_ALLOW_COMM_CHG_STT, cast(0 AS BIT) as Y_ALLOW_FANDOSREBATE, " +
					          " cast(0 AS BIT) as Y_ALLOW_PAYMENTDTL, cast(0 AS BIT) as Y_ALLOW_RMSSHORTAGE,  " +
					          " cast(0 AS BIT) as Y_ALLOW_TOTALCR_CHG, cast(0 AS BIT) as Y_ALLOW_TSTT_CC, " +
					          " cast(0 AS BIT) as Y_ALLOW_TURNOVERMON, cast(0 AS BIT) as Y_ALLOW_TURNOVERMON_ADD, " +
					          " cast(0 AS BIT) as Y_ALLOW_TURNOVERMON_LESS, cast(0 AS BIT) as Y_BSTT_SIXTYP_A, " +
					          " cast(0 AS BIT) as Y_BSTT_SIXTYP_CC, cast(0 AS BIT) as Y_BSTT_SIXTYP_UNION, " +
					          " cast(0 AS BIT) as Y_CALL_CC, cast(0 AS BIT) as Y_CASH_CHQ_CC, cast(0 AS BIT) as Y_CASH_CHQ_STT, " +
					          " cast(0 AS BIT) as Y_CF_CC, " +

					          " cast(0 AS BIT) as Y_CLG_CC, cast(0 AS BIT) as Y_COLLVALUE_UNION, " +
					          " cast(0 AS BIT) as Y_COMP_CC, cast(0 AS BIT) as Y_COMP_STT, " +
					          " cast(0 AS BIT) as Y_COMP_STT_UNION, cast(0 AS BIT) as Y_DEBIT_CC, cast(0 AS BIT) as Y_DELIVERY_CHG, " +
					          " cast(0 AS BIT) as Y_DOSREB, cast(0 AS BIT) as Y_DOSREB_UNION, " +
					          " cast(0 AS BIT) as Y_DPCHG_UNION, cast(0 AS BIT) as Y_MILIONCC_UNION, " +
					          " cast(0 AS BIT) as Y_MILIONNOT_UNION, cast(0 AS BIT) as Y_MILIONSTT_UNION," +
					          " cast(0 AS BIT) as Y_NOTGIVEN_ST_UNION, cast(0 AS BIT) as Y_NOTRE_ST_UNION, " +
					          " cast(0 AS BIT) as Y_NOT_ON_DEBTOR_C, cast(0 AS BIT) as Y_NOT_ON_DEBTOR_D, " +
					          " cast(0 AS BIT) as Y_NOT_ON_REMITAA, cast(0 AS BIT) as Y_NSDL_PLEDGECHARGE, " +
					          " cast(0 AS BIT) as Y_RMS_RATECHG, cast(0 AS BIT) as Y_RMS_SHORTAGE_DCHG, " +
					          " cast(0 AS BIT) as Y_RMS_SHORTAGE_P1, cast(0 AS BIT) as Y_RMS_SHORTAGE_P2, " +
					          " cast(0 AS BIT) as Y_RS1, cast(0 AS BIT) as Y_RS2, cast(0 AS BIT) as Y_RS3, cast(0 AS BIT) as Y_RS4, " +
					          " cast(0 AS BIT) as Y_RS5, cast(0 AS BIT) as Y_SC, cast(0 AS BIT) as Y_SP_CODE, " +
					          " cast(0 AS BIT) as Y_SP_COMP_CHG, cast(0 AS BIT) as Y_SP_EDU_CHG, " +
					          " cast(0 AS BIT) as Y_SP_INS_CHG, cast(0 AS BIT) as Y_SP_PAYIN_CHG, cast(0 AS BIT) as Y_SP_RECO_CHG, " +
					          " cast(0 AS BIT) as Y_SP_STT, cast(0 AS BIT) as Y_SP_STTDEL, cast(0 AS BIT) as Y_SP_TRANS_CHG, " +
					          " cast(0 AS BIT) as Y_SP_TSTT, cast(0 AS BIT) as Y_STA_CC, cast(0 AS BIT) as Y_STAMPARTY_CC, " +
					          " cast(0 AS BIT) as Y_STAMPPARTY_ST, cast(0 AS BIT) as Y_STAMP_CC, " +
					          " cast(0 AS BIT) as Y_STANDARD_ETF, cast(0 AS BIT) as Y_STANDARD_IPO_CC, " +

					          " cast(0 AS BIT) as Y_STANDARD_IPO_ST, cast(0 AS BIT) as Y_STANDARD_IPO_UNION, " +
					          " cast(0 AS BIT) as Y_STANDARD_TSTT_CC, cast(0 AS BIT) as Y_STANDARD_TSTT_UNION, " +
					          " cast(0 AS BIT) as Y_STANDARD_TSTT_UNION_OUTRT, cast(0 AS BIT) as Y_STANDARD_TSTT_UNION_RECEIPT, " +
					          " cast(0 AS BIT) as Y_STANDARD_TSTT_UNION_TSTT5, cast(0 AS BIT) as Y_STANDED_IPO_STT_CASH_CC, " +
					          " cast(0 AS BIT) as Y_STANDED_IPO_STT_CASH_ST, cast(0 AS BIT) as Y_STANED_IPO_STT_CASH_UNION, " +
					          " cast(0 AS BIT) as Y_STANED_IPO_STT_DER_UNION, cast(0 AS BIT) as Y_STANED_IPO_STT_NEW_CC, " +
					          " cast(0 AS BIT) as Y_STANED_IPO_STT_NEW_ST, cast(0 AS BIT) as Y_STT_BSE_EQ, cast(0 AS BIT) as Y_STT_BSE_SX, " +
					          " cast(0 AS BIT) as Y_STT_FUT_OPT_EQ, cast(0 AS BIT) as Y_STT_NSE_EQ, cast(0 AS BIT) as Y_STT_NSE_SX, " +
					          " cast(0 AS BIT) as Y_STT_OPT, cast(0 AS BIT) as Y_TS1, cast(0 AS BIT) as Y_TS2, cast(0 AS BIT) as Y_TS3, cast(0 AS BIT) as Y_TS4, cast(0 AS BIT) as Y_TS5, " +
					          " cast(0 AS BIT) as Y_WAVE_OFF_CHG from saddal_CLIENT_details scd inner join sglobalcharges sgc on scd.cclientcode=sgc.cclientcode " +
					          " and scd.dpmid ='0' and scd.cltdpid = sgc.cltdpid and sgc.CFINYEAR='" + CurrUserObj.FirmNumber + "' ";

					// A client code takes precedence over vRecordnumber when both are supplied.
					if (!string.IsNullOrEmpty(tcClientcode))
					{
						lcQuery = lcQuery + " and scd.CLIENT_CODE=";
						// Doubling each single quote keeps the value inside the SQL string
						// literal; a code A'B becomes 'A''B'. This branch also adds the
						// client-code, charge-code ordering.
						lcQuery = lcQuery + " '" + tcClientcode.Replace("'", "''") + "' ORDER BY scd.CLIENT_CODE,sgc.CCHARGECODE ";
					}
					else if (vRecordnumber == null)
					{
						// Reached when neither a client code nor a record number was given; the
						// comparison is left open for the value appended next.
						lcQuery = lcQuery + " and scd.CLIENT_CODE=";
						if (!AllRecords)
						{
							// This branch sits under the else of AllRecords, so the test holds and
							// the text becomes "scd.CLIENT_CODE= 1" with an unquoted numeric
							// literal.
							lcQuery = lcQuery + " 1";
						}
						// As in the all-records branch, the final text comes back from
						// DBHelper.QueryCreator with the same ordering argument.
						lcQuery = DBHelper.QueryCreator(lcQuery, "ORDER BY saddal_CLIENT_DETAILS.APP_NAME,sglobalcharges." + CurrUserObj.FirmNumber + "CCHARGECODE  DESC");
					}
					else
					{
						// The number goes in unquoted, so 42 yields " and scd.CLIENT_CODE=42". No
						// ORDER BY is appended in this branch, so the row order is whatever the
						// server returns, though nr is still numbered by the OVER clause.
						lcQuery = lcQuery + " and scd.CLIENT_CODE=" + vRecordnumber.ToString();
					}

				}

				#endregion


				// GetSqlStringCommand wraps the finished SQL text in a DbCommand for the user's
				// database.
				dataCommand = database.GetSqlStringCommand(lcQuery);

				// Two cursor names are registered here, whereas every other read method in this
				// class registers only "Cursor".
				DBHelper.AddCursor(ref dataCommand, "Cursor");
				DBHelper.AddCursor(ref dataCommand, "Cursor1");

				// ExecuteDataSet runs the command and fills a new DataSet, which replaces the
				// empty one created at the start.
				ds = database.ExecuteDataSet(dataCommand);




			}

			finally
			{
				// dataCommand is still null if building the query or logging threw before the
				// command existed, hence the check before Dispose.
				if (dataCommand != null)
					dataCommand.Dispose();
			}
			// Reached only when execution succeeded; any exception has already left the method
			// through the finally block.
			return ds;
		}

		#endregion

        #region GetGlobalChargesGrid

        /// <summary>
        /// Returns one client's rows, keyed by the given client code. The client row appears even
        /// when it has no charge rows, with the charge columns null. A null lcClientCode is treated
        /// as an empty string, matching a blank CLIENT_CODE.
        /// </summary>
        public System.Data.DataSet GetGlobalChargesGrid(string lcClientCode)
        {

            // Starts empty and is replaced by the ExecuteDataSet result.
            DataSet ds = new DataSet();
            DbCommand dataCommand = null;
            string lcQuery = string.Empty;


            string OptionDescription = string.Empty;
            string ControlDescription = string.Empty;

            try
            {

                // Unlike GetGlobalCharges, the join key here is CLIENT_CODE, not cclientcode, and
                // the join is a left join. cltdpid and CFINYEAR sit in the ON clause, so a missing
                // charge row for the firm value yields nulls rather than dropping the client.
                // dpmid '0' is in WHERE and does filter client rows. The flag columns are constant
                // false bits as in GetGlobalCharges.
                lcQuery = " SELECT nr = row_number() OVER (ORDER BY scd.CLIENT_CODE,sgc.CCHARGECODE), " +
                          " scd.CLIENT_CODE as CLIENT_CODE, sgc.CCHARGECODE,   " +
                          " sgc.CCHARGEDESC,sgc.CDEFAULT, scd.APP_NAME as APP_NAME, " +
                          " cast(0 AS BIT) as ocheck, " +

                          " cast(0 AS BIT) AsCLIENT_CODE, cast(0 AS BIT) as ALastTradeDate, " +
                          " cast(0 AS BIT) as ALOWFLAG, cast(0 AS BIT) as B_Apr_Mar, " +
                          " cast(0 AS BIT) as BEMAILCCBILL, cast(0 AS BIT) as BSTT_FREE_CC, " +
                          " cast(0 AS BIT) as BSTT_FULAEX, cast(0 AS BIT) as BSTT_INTM_TAIL, " +
                          " cast(0 AS BIT) as BSTT_NATIONUNION, cast(0 AS BIT) as BSTT_NOT_APPL_C, " +
                          " cast(0 AS BIT) as BSTT_NOT_APPL_D, cast(0 AS BIT) as BSTT_SAI_CONFCALL, " +
                          " cast(0 AS BIT) as BSTT_STATE_CC, cast(0 AS BIT) as FFL_Promoter_Name, " +
                          " cast(0 AS BIT) as Tickmargin, cast(0 AS BIT) as Y_ALLOW_CLG, " +
                          " cast(0 AS BIT) as Y_ALLOW_CLG_ADD, cast(0 AS BIT) as Y_ALLOW_CLG_LESS, " +
                          " cast(0 AS BIT) as Y_ALLOW_COMM_CHG_STT, cast(0 AS BIT) as Y_ALLOW_FANDOSREBATE, " +
                          " cast(0 AS BIT) as Y_ALLOW_PAYMENTDTL, cast(0 AS BIT) as Y_ALLOW_RMSSHORTAGE,  " +
                          " cast(0 AS BIT) as Y_ALLOW_TOTALCR_CHG, cast(0 AS BIT) as Y_ALLOW_TSTT_CC, " +
                          " cast(0 AS BIT) as Y_ALLOW_TURNOVERMON, cast(0 AS BIT) as Y_ALLOW_TURNOVERMON_ADD, " +
                          " cast(0 AS BIT) as Y_ALLOW_TURNOVERMON_LESS, cast(0 AS BIT) as Y_BSTT_SIXTYP_A, " +
                          " cast(0 AS BIT) as Y_BSTT_SIXTYP_CC, cast(0 AS BIT) as Y_BSTT_SIXTYP_UNION, " +
                          " cast(0 AS BIT) as Y_CALL_CC, cast(0 AS BIT) as Y_CASH_CHQ_CC, cast(0 AS BIT) as Y_CASH_CHQ_STT, " +
                          " cast(0 AS BIT) as Y_CF_CC, " +

                          " cast(0 AS BIT) as Y_CLG_CC, cast(0 AS BIT) as Y_COLLVALUE_UNION, " +
                          " cast(0 AS BIT) as Y_COMP_CC, cast(0 AS BIT) as Y_COMP_STT, " +
                          " cast(0 AS BIT) as Y_COMP_STT_UNION, cast(0 AS BIT) as Y_DEBIT_CC, cast(0 AS BIT) as Y_DELIVERY_CHG, " +
                          " cast(0 AS BIT) as Y_DOSREB, cast(0 AS BIT) as Y_DOSREB_UNION, " +
                          " cast(0 AS BIT) as Y_DPCHG_UNION, cast(0 AS BIT) as Y_MILIONCC_UNION, " +
                          " cast(0 AS BIT) as Y_MILIONNOT_UNION, cast(0 AS BIT) as Y_MILIONSTT_UNION," +
                          " cast(0 AS BIT) as Y_NOTGIVEN_ST_UNION, cast(0 AS BIT) as Y_NOTRE_ST_UNION, " +
                          " cast(0 AS BIT) as Y_NOT_ON_DEBTOR_C, cast(0 AS BIT) as Y_NOT_ON_DEBTOR_D, " +
                          " cast(0 AS BIT) as Y_NOT_ON_REMITAA, cast(0 AS BIT) as Y_NSDL_PLEDGECHARGE, " +
                          " cast(0 AS BIT) as Y_RMS_RATECHG, cast(0 AS BIT) as Y_RMS_SHORTAGE_DCHG, " +
                          " cast(0 AS BIT) as Y_RMS_SHORTAGE_P1, cast(0 AS BIT) as Y_RMS_SHORTAGE_P2, " +
                          " cast(0 AS BIT) as Y_RS1, cast(0 AS BIT) as Y_RS2, cast(0 AS BIT) as Y_RS3, cast(0 AS BIT) as Y_RS4, " +
                          " cast(0 AS BIT) as Y_RS5, cast(0 AS BIT) as Y_SC, cast(0 AS BIT) as Y_SP_CODE, " +
                          " cast(0 AS BIT) as Y_SP_COMP_CHG, cast(0 AS BIT) as Y_SP_EDU_CHG, " +
                          " cast(0 AS BIT) as Y_SP_INS_CHG, cast(0 AS BIT) as Y_SP_PAYIN_CHG, cast(0 AS BIT) as Y_SP_RECO_CHG, " +
                          " cast(0 AS BIT) as Y_SP_STT, cast(0 AS BIT) as Y_SP_STTDEL, cast(0 AS BIT) as Y_SP_TRANS_CHG, " +
                          " cast(0 AS BIT) as Y_SP_TSTT, cast(0 AS BIT) as Y_STA_CC, cast(0 AS BIT) as Y_STAMPARTY_CC, " +
                          " cast(0 AS BIT) as Y_STAMPPARTY_ST, cast(0 AS BIT) as Y_STAMP_CC, " +
                          " cast(0 AS BIT) as Y_STANDARD_ETF, cast(0 AS BIT) as Y_STANDARD_IPO_CC, " +

                          " cast(0 AS BIT) as Y_STANDARD_IPO_ST, cast(0 AS BIT) as Y_STANDARD_IPO_UNION, " +
                          " cast(0 AS BIT) as Y_STANDARD_TSTT_CC, cast(0 AS BIT) as Y_STANDARD_TSTT_UNION, " +
                          " cast(0 AS BIT) as Y_STANDARD_TSTT_UNION_OUTRT, cast(0 AS BIT) as Y_STANDARD_TSTT_UNION_RECEIPT, " +
                          " cast(0 AS BIT) as Y_STANDARD_TSTT_UNION_TSTT5, cast(0 AS BIT) as Y_STANDED_IPO_STT_CASH_CC, " +
                          " cast(0 AS BIT) as Y_STANDED_IPO_STT_CASH_ST, cast(0 AS BIT) as Y_STANED_IPO_STT_CASH_UNION, " +
                          " cast(0 AS BIT) as Y_STANED_IPO_STT_DER_UNION, cast(0 AS BIT) as Y_STANED_IPO_STT_NEW_CC, " +
                          " cast(0 AS BIT) as Y_STANED_IPO_STT_NEW_ST, cast(0 AS BIT) as Y_STT_BSE_EQ, cast(0 AS BIT) as Y_STT_BSE_SX, " +
                          " cast(0 AS BIT) as Y_STT_FUT_OPT_EQ, cast(0 AS BIT) as Y_STT_NSE_EQ, cast(0 AS BIT) as Y_STT_NSE_SX, " +
                          " cast(0 AS BIT) as Y_STT_OPT, cast(0 AS BIT) as Y_TS1, cast(0 AS BIT) as Y_TS2, cast(0 AS BIT) as Y_TS3, cast(0 AS BIT) as Y_TS4, cast(0 AS BIT) as Y_TS5, " +
                          " cast(0 AS BIT) as Y_WAVE_OFF_CHG from saddal_CLIENT_details scd left join sglobalcharges sgc on scd.CLIENT_CODE=sgc.CLIENT_CODE " +
                          " and scd.cltdpid = sgc.cltdpid and sgc.CFINYEAR='" + CurrUserObj.FirmNumber + "' " +
                          " WHERE scd.dpmid ='0' AND scd.CLIENT_CODE='" + (lcClientCode ?? string.Empty).Replace("'", "''") +
                          "' ORDER BY scd.CLIENT_CODE,sgc.CCHARGECODE ";



                // The SQL text becomes a DbCommand on the user's database.
                dataCommand = database.GetSqlStringCommand(lcQuery);

                // Only the single "Cursor" name is registered for this query.
                DBHelper.AddCursor(ref dataCommand, "Cursor");

                // The query runs and its result replaces the empty DataSet.
                ds = database.ExecuteDataSet(dataCommand);




            }

            finally
            {
                // The command is disposed whether execution succeeded or threw; it is null only if
                // nothing got as far as creating it.
                if (dataCommand != null)
                    dataCommand.Dispose();
            }
            return ds;
        }

        #endregion

        #region GetGlobalChargesUpdateView
        /// <summary>
        /// Returns one client's stored charge rows with the actual flag column values rather than
        /// constant zeros, ordered by APP_NAME and then charge code. A null lcClientCode is treated
        /// as an empty string.
        /// </summary>
        public System.Data.DataSet getGlobalChargesUpdateView(string lcClientCode)
        {
            DataSet ds = new DataSet();
            DbCommand dataCommand = null;
            string lcQuery = string.Empty;


            string OptionDescription = string.Empty;
            string ControlDescription = string.Empty;

            try
            {
                // The comma join with its conditions in WHERE behaves as an inner join, so only
                // clients with a sglobalcharges row matching CLIENT_CODE, CLTDPID and the firm
                // value, and having DPMID '0', are returned. The flag columns are unqualified, so
                // each name must exist in only one of the two tables.
                lcQuery = " Select saddal_CLIENT_DETAILS.CLIENT_CODE,saddal_" +
                          "CLIENT_DETAILS.APP_NAME,sglobalcharges.CCHARGECODE,sglobalcharges.CCHARGEDESC,sglobalcharges.CDEFAULT, " +
                          " ALastTradeDate,ALOWFLAG,B_Apr_Mar,BEMAILCCBILL,BSTT_FREE_CC,BSTT_FULAEX,BSTT_INTM_TAIL,BSTT_NATIONUNION, " +
                          " BSTT_NOT_APPL_C, BSTT_NOT_APPL_D, BSTT_SAI_CONFCALL, BSTT_STATE_CC, FFL_Promoter_Name, " +
                          " Tickmargin, Y_ALLOW_CLG, Y_ALLOW_CLG_ADD, Y_ALLOW_CLG_LESS, " +
                          " Y_ALLOW_COMM_CHG_STT, Y_ALLOW_FANDOSREBATE, Y_ALLOW_PAYMENTDTL, Y_ALLOW_RMSSHORTAGE, " +
                          " Y_ALLOW_TOTALCR_CHG, Y_ALLOW_TSTT_CC, Y_ALLOW_TURNOVERMON, Y_ALLOW_TURNOVERMON_ADD, " +
                          " Y_ALLOW_TURNOVERMON_LESS, Y_BSTT_SIXTYP_A, Y_BSTT_SIXTYP_CC, Y_BSTT_SIXTYP_UNION, " +
                          " Y_CALL_CC, Y_CASH_CHQ_CC, Y_CASH_CHQ_STT, Y_CF_CC, " +
                          " Y_CLG_CC, Y_COLLVALUE_UNION, Y_COMP_CC, Y_COMP_STT, " +
                          " Y_COMP_STT_UNION, Y_DEBIT_CC, Y_DELIVERY_CHG, Y_DOSREB, " +
                          " Y_DOSREB_UNION, Y_DPCHG_UNION, Y_MILIONCC_UNION, Y_MILIONNOT_UNION, " +
                          " Y_MILIONSTT_UNION, Y_NOTGIVEN_ST_UNION, Y_NOTRE_ST_UNION, Y_NOT_ON_DEBTOR_C, " +
                          " Y_NOT_ON_DEBTOR_D, Y_NOT_ON_REMITAA, Y_NSDL_PLEDGECHARGE, Y_RMS_RATECHG, " +
                          " Y_RMS_SHORTAGE_DCHG, Y_RMS_SHORTAGE_P1, Y_RMS_SHORTAGE_P2, Y_RS1, " +
                          " Y_RS2, Y_RS3, Y_RS4, Y_RS5, Y_SC, Y_SP_CODE, Y_SP_COMP_CHG, Y_SP_EDU_CHG, " +
                          " Y_SP_INS_CHG, Y_SP_PAYIN_CHG, Y_SP_RECO_CHG, Y_SP_STT, Y_SP_STTDEL, Y_SP_TRANS_CHG, " +
                          " Y_SP_TSTT, Y_STA_CC, Y_STAMPARTY_CC, Y_STAMPPARTY_ST, " +
                          " Y_STAMP_CC, Y_STANDARD_ETF, Y_STANDARD_IPO_CC, Y_STANDARD_IPO_ST, " +
                          " Y_STANDARD_IPO_UNION, Y_STANDARD_TSTT_CC, Y_STANDARD_TSTT_UNION, Y_STANDARD_TSTT_UNION_OUTRT, " +
                          " Y_STANDARD_TSTT_UNION_RECEIPT, Y_STANDARD_TSTT_UNION_TSTT5, Y_STANDED_IPO_STT_CASH_CC, Y_STANDED_IPO_STT_CASH_ST, " +
                          " Y_STANED_IPO_STT_CASH_UNION,[Y_STANED_IPO_STT_DER_UNION], Y_STANED_IPO_STT_NEW_CC, Y_STANED_IPO_STT_NEW_ST, " +
                          " Y_STT_BSE_EQ, Y_STT_BSE_SX, Y_STT_FUT_OPT_EQ, Y_STT_NSE_EQ, Y_STT_NSE_SX, " +
                          " Y_STT_OPT, Y_TS1, Y_TS2, Y_TS3, Y_TS4, Y_TS5, " +
                          " Y_WAVE_OFF_CHG FROM sglobalcharges, saddal_CLIENT_DETAILS " +
                          " WHERE sglobalcharges.CLIENT_CODE=saddal_CLIENT_DETAILS.CLIENT_CODE " +
                          " AND saddal_CLIENT_DETAILS.CLIENT_CODE='" + (lcClientCode ?? string.Empty).Replace("'", "''") + "' and sglobalcharges.CFINYEAR='" + CurrUserObj.FirmNumber + "'" +
                          " and saddal_CLIENT_DETAILS.DPMID='0' and saddal_CLIENT_DETAILS.CLTDPID=sglobalcharges.CLTDPID " +
                          " ORDER BY saddal_CLIENT_DETAILS.APP_NAME,sglobalcharges.CCHARGECODE ";

                // The SQL text becomes a DbCommand on the user's database.
                dataCommand = database.GetSqlStringCommand(lcQuery);

                // Only "Cursor" is registered, as in the other single-result reads.
                DBHelper.AddCursor(ref dataCommand, "Cursor");

                // The result replaces the empty DataSet; exceptions pass to the caller after the
                // finally block.
                ds = database.ExecuteDataSet(dataCommand);




            }

            finally
            {
                // Disposal runs on both success and failure paths.
                if (dataCommand != null)
                    dataCommand.Dispose();
            }
            return ds;
        }
        #endregion

        #region GetGlobalSearchData

        /// <summary>
        /// Returns every client row left-joined to its charge rows for the firm value, with the
        /// stored flag values, ordered by client code and then charge code.
        /// </summary>
        public System.Data.DataSet GetGlobalSearchData(string lcClientCode)
        {
            // Starts empty and is replaced by the ExecuteDataSet result.
            DataSet ds = new DataSet();
            DbCommand dataCommand = null;
            string lcQuery = string.Empty;


            string OptionDescription = string.Empty;
            string ControlDescription = string.Empty;

            try
            {


                // dpmid '0' is part of the left join's ON clause here, not a WHERE filter, so it
                // only decides which charge rows attach. Client rows with any dpmid are still
                // returned, with null charge columns when nothing attaches.
                lcQuery = " Select scd.CLIENT_CODE, scd.APP_NAME,sgc.CCHARGECODE,sgc.CCHARGEDESC,sgc.CDEFAULT,  " +
                          " ALastTradeDate,ALOWFLAG,B_Apr_Mar,BEMAILCCBILL,BSTT_FREE_CC,BSTT_FULAEX,BSTT_INTM_TAIL, " +
                          " BSTT_NATIONUNION,BSTT_NOT_APPL_C,BSTT_NOT_APPL_D,BSTT_SAI_CONFCALL,BSTT_STATE_CC,FFL_Promoter_Name, " +
                          " Tickmargin,Y_ALLOW_CLG,Y_ALLOW_CLG_ADD,Y_ALLOW_CLG_LESS," +
                          " Y_ALLOW_COMM_CHG_STT,Y_ALLOW_FANDOSREBATE,Y_ALLOW_PAYMENTDTL,Y_ALLOW_RMSSHORTAGE, " +
                          " Y_ALLOW_TOTALCR_CHG, Y_ALLOW_TSTT_CC, Y_ALLOW_TURNOVERMON, Y_ALLOW_TURNOVERMON_ADD, " +
                          " Y_ALLOW_TURNOVERMON_LESS, Y_BSTT_SIXTYP_A, Y_BSTT_SIXTYP_CC, Y_BSTT_SIXTYP_UNION, " +
                          " Y_CALL_CC, Y_CASH_CHQ_CC, Y_CASH_CHQ_STT, Y_CF_CC, " +
                          " Y_CLG_CC, Y_COLLVALUE_UNION, Y_COMP_CC, Y_COMP_STT, " +
                          " Y_COMP_STT_UNION, Y_DEBIT_CC, Y_DELIVERY_CHG, Y_DOSREB, " +
                          " Y_DOSREB_UNION, Y_DPCHG_UNION, Y_MILIONCC_UNION, Y_MILIONNOT_UNION, " +
                          " Y_MILIONSTT_UNION, Y_NOTGIVEN_ST_UNION, Y_NOTRE_ST_UNION, Y_NOT_ON_DEBTOR_C, " +
                          " Y_NOT_ON_DEBTOR_D, Y_NOT_ON_REMITAA, Y_NSDL_PLEDGECHARGE, Y_RMS_RATECHG, " +
                          " Y_RMS_SHORTAGE_DCHG, Y_RMS_SHORTAGE_P1, Y_RMS_SHORTAGE_P2, Y_RS1, " +
                          " Y_RS2, Y_RS3, Y_RS4, Y_RS5, Y_SC, Y_SP_CODE, Y_SP_COMP_CHG, Y_SP_EDU_CHG, " +
                          " Y_SP_INS_CHG, Y_SP_PAYIN_CHG, Y_SP_RECO_CHG, Y_SP_STT, Y_SP_STTDEL, Y_SP_TRANS_CHG, " +
                          " Y_SP_TSTT, Y_STA_CC, Y_STAMPARTY_CC, Y_STAMPPARTY_ST, " +
                          " Y_STAMP_CC, Y_STANDARD_ETF, Y_STANDARD_IPO_CC, Y_STANDARD_IPO_ST, " +
                          " Y_STANDARD_IPO_UNION, Y_STANDARD_TSTT_CC, Y_STANDARD_TSTT_UNION, Y_STANDARD_TSTT_UNION_OUTRT, " +
                          " Y_STANDARD_TSTT_UNION_RECEIPT, Y_STANDARD_TSTT_UNION_TSTT5, Y_STANDED_IPO_STT_CASH_CC, Y_STANDED_IPO_STT_CASH_ST, " +
                          " Y_STANED_IPO_STT_CASH_UNION, Y_STANED_IPO_STT_DER_UNION, Y_STANED_IPO_STT_NEW_CC, Y_STANED_IPO_STT_NEW_ST, " +
                          " Y_STT_BSE_EQ, Y_STT_BSE_SX, Y_STT_FUT_OPT_EQ, Y_STT_NSE_EQ, Y_STT_NSE_SX, " +
                          " Y_STT_OPT, Y_TS1, Y_TS2, Y_TS3, Y_TS4, Y_TS5, " +
                          " Y_WAVE_OFF_CHG FROM saddal_CLIENT_details scd left join sglobalcharges sgc on scd.CLIENT_CODE=sgc.CLIENT_CODE  " +
                          " and scd.dpmid ='0' and scd.cltdpid = sgc.cltdpid and sgc.CFINYEAR='" + CurrUserObj.FirmNumber + "'  ORDER BY scd.CLIENT_CODE,sgc.CCHARGECODE ";



                // The SQL text becomes a DbCommand on the user's database.
                dataCommand = database.GetSqlStringCommand(lcQuery);

                // Only "Cursor" is registered for this query.
                DBHelper.AddCursor(ref dataCommand, "Cursor");

                // The query runs and its result replaces the empty DataSet.
                ds = database.ExecuteDataSet(dataCommand);




            }

            finally
            {
                // The command is disposed on every path once it has been created.
                if (dataCommand != null)
                    dataCommand.Dispose();
            }
            return ds;
        }

        #endregion

        #region GetMasterChargesGrid

        /// <summary>
        /// Returns the whole smcharges table with a constant false ocheck column placed after the
        /// charge code. It takes no filter and does not use the user's firm or year values.
        /// </summary>
        public System.Data.DataSet GetMasterChargesGrid()
        {
            // Starts empty and is replaced by the ExecuteDataSet result.
            DataSet ds = new DataSet();
            DbCommand dataCommand = null;
            string lcQuery = string.Empty;


            string OptionDescription = string.Empty;
            string ControlDescription = string.Empty;

            try
            {



                // There is no ORDER BY, so the query itself does not fix the row order.
                lcQuery = "Select CCHARGECODE,Cast(0 AS BIT) as ocheck,CCHARGEDESC,CDEFAULT From smcharges";



                // The SQL text becomes a DbCommand on the user's database.
                dataCommand = database.GetSqlStringCommand(lcQuery);

                // Only "Cursor" is registered for this query.
                DBHelper.AddCursor(ref dataCommand, "Cursor");

                // The query runs and its result replaces the empty DataSet.
                ds = database.ExecuteDataSet(dataCommand);




            }

            finally
            {
                // The command is disposed whether the query succeeded or threw.
                if (dataCommand != null)
                    dataCommand.Dispose();
            }
            return ds;
        }

        #endregion

        #region ProcGlobal_Charges_ALL_Firm_Phase1

        /// <summary>
        /// Sends one charge change to ProcGlobal_Charges_ALL_Firm_Phase1. It returns null when
        /// everything succeeds and the exception's Message when anything inside the try throws, so
        /// callers must check the string rather than catch an exception.
        /// </summary>
        public string GetGlobalChargeDetails(getglobalcharges vGlobalChargeParam, string UserAction)
        {


            // Stays null unless the catch block assigns a message, which makes null the success
            // signal.
            string IcustomizedHelpMessage = null;
            string userType = string.Empty;

            DbCommand dataCommand = null;
            DataSet ds = new DataSet();

            try
            {


                // "A" maps to Insert and "U" to Update. Every other value, including null or an
                // unknown code, falls through to Delete. The enum member is converted by name
                // here.
                string OptionHistory = UserAction == "A" ? Convert.ToString(Activity.AA_GlobalCharges_Phase1) +
                                        "-Insert" : UserAction == "U" ? Convert.ToString(Activity.AA_GlobalCharges_Phase1) + "-Update" :
                                        Convert.ToString(Activity.AA_GlobalCharges_Phase1) + "-Delete";
                // The same description is logged for add, update and delete.
                string OptionDescription = "GlobalCharges_Add";

                // The menu type is logged as a short, matching the logging call in
                // GetGlobalCharges.
                short Type = (short)MenuType.user;

                // Logging happens inside the try, so a logging failure is caught and returned as
                // the message without the procedure being called.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(OptionDescription, OptionHistory, Type, Environment.MachineName, "", "", 0, true);


                // The single bar evaluates all three comparisons, but the result equals the
                // short-circuit form. Only these three codes build the procedure command.
                if (UserAction == "A" | UserAction == "U" | UserAction == "D")
                {
                    // The procedure command is created fresh for each call and disposed in the
                    // finally block.
                    dataCommand = database.GetStoredProcCommand("ProcGlobal_Charges_ALL_Firm_Phase1");

                    // FIRM_NO carries FirmNumber from the stored user.
                    database.AddInParameter(dataCommand, "FIRM_NO", DbType.String, CurrUserObj.FirmNumber);
                    // Substring(0, 4) throws when FinancialYear is shorter than four characters or
                    // null, and that exception is returned as the message. Longer values are cut
                    // to their first four characters.
                    database.AddInParameter(dataCommand, "CFINYEAR", DbType.String, CurrUserObj.FinancialYear.Substring(0, 4));
                    // iCuAct is taken from the parameter object, not from UserAction, so the two
                    // are passed separately and can differ.
                    database.AddInParameter(dataCommand, "iCuAct", DbType.String, vGlobalChargeParam.icuact);
					// Charge code, description and default are all sent as strings from the
					// parameter object.
					database.AddInParameter(dataCommand, "CCHARGECODE", DbType.String, vGlobalChargeParam.CCHARGECODE);
					database.AddInParameter(dataCommand, "CCHARGEDESC", DbType.String, vGlobalChargeParam.CCHARGEDESC);
					database.AddInParameter(dataCommand, "CDEFAULT", DbType.String, vGlobalChargeParam.CDEFAULT);
					// icgriddetails is sent as a single string parameter.
					database.AddInParameter(dataCommand, "iCGridDetails", DbType.String, vGlobalChargeParam.icgriddetails);



				}





                // The procedure runs here; the affected-row count is not passed back to the
                // caller.
                int rowsAffected = database.ExecuteNonQuery(dataCommand);
            }
            catch (Exception err)
            {

                // Only the message is kept; the exception type and stack trace are not returned.
                IcustomizedHelpMessage = err.Message;
            }
            finally
            {
                // The command is disposed even after a caught failure; it is null if the failure
                // happened before the command was created.
                if (dataCommand != null)
                    dataCommand.Dispose();
            }


            // null means success and any other value is the caught error text.
            return IcustomizedHelpMessage;


        }

        #endregion







    }
}
