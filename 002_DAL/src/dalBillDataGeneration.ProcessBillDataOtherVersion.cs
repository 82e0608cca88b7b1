/*
 * Sends one billing-data request to the database by choosing one of four stored procedures from
 * the entity's exchange operation and group code, then appends the result of a follow-up call.
 * Every branch builds the command from the current user's firm number and financial year plus the
 * entity's exchange name, book type, group code and settlement. It then runs the command, sets the
 * result to "1" and writes an SQL log entry. Only one branch runs per call, so the single command
 * variable is disposed once in the finally block. No exception is caught here, so any database
 * failure reaches the caller.
 */
using System;
using System.Data;
using System.Data.Common;
using Model;
namespace DAL
{
	public partial class dalBillDataGeneration
	{
		/// <summary>
		/// Returns "1" followed by whatever Execute_UnderProcessBillData returns, once the selected
		/// procedure has run without throwing. The entity must not be null, since its properties
		/// are read on the first branch test.
		/// </summary>
		public string Execute_ProcessBillData(BillDataGenerationEntity objBillDataGenerationEntity)
		{
			// Stays null until a branch finishes its procedure call, then becomes "1" before the
			// follow-up result is appended.
			string strResult = null;
			// Declared outside the try block so the finally block can dispose whichever command
			// was built, or skip disposal if building it threw first.
			DbCommand objCommand = null;
			// Never changes in this method, so every procedure receives a regeneration mode of 0.
			int isRegenerationMode = 0;
			// Only sent to the procedures that take a process-mode parameter; its value is worked
			// out inside those branches.
			int intProcessMode = 0;
			try
			{
				// The first branch covers the process-data, view, view-all, sub-ledger and print
				// operations for any group. It also covers the update operation, but only for the
				// OM, POA and PA_ESO groups. An update for any other group skips this branch and
				// is routed by group code in the branches below.
				if (objBillDataGenerationEntity.ExchangeOperation == BillingConstants.ExchUpdateProcessData
					|| objBillDataGenerationEntity.ExchangeOperation == BillingConstants.ExchViewBill
					|| objBillDataGenerationEntity.ExchangeOperation == BillingConstants.ExchViewAllBill
					|| objBillDataGenerationEntity.ExchangeOperation == BillingConstants.ExchSubLedgerReport
					|| objBillDataGenerationEntity.ExchangeOperation == BillingConstants.ExchPrintBill
					|| (objBillDataGenerationEntity.ExchangeOperation == BillingConstants.ExchUpdate
						&& (objBillDataGenerationEntity.GroupCode == BillingConstants.Group_OM
							|| objBillDataGenerationEntity.GroupCode == BillingConstants.GroupPOA
							|| objBillDataGenerationEntity.GroupCode == BillingConstants.GroupPA_ESO)))
				{
					// The "CT" group, an empty group code, ONST and the all-groups code use the
					// general procedure, which takes no process-mode parameter.
					if (objBillDataGenerationEntity.GroupCode == "CT"
						 || objBillDataGenerationEntity.GroupCode == "" || objBillDataGenerationEntity.GroupCode == BillingConstants.GroupONST
						 || objBillDataGenerationEntity.GroupCode == BillingConstants.AllGroupsCode)
					{
						// Parameters are added in the same order in every branch, starting with
						// the firm and financial year of the current user rather than values from
						// the entity.
						objCommand = mvarDB.GetStoredProcCommand(BillingDBConstants.spBillData_ProcessBillData);
						mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityFirmNumber, DbType.String, this._CurrentUser.FirmNumber);
						mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityFinYear, DbType.String, this._CurrentUser.FinancialYear);
						mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityExchangeName, DbType.String, objBillDataGenerationEntity.ExchangeName);
						mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityBookType, DbType.String, objBillDataGenerationEntity.BookType);
						mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityGroupCode, DbType.String, objBillDataGenerationEntity.GroupCode);
						mvarDB.AddInParameter(objCommand, BillingDBConstants.EntitySettlement, DbType.Int32, objBillDataGenerationEntity.Settlement);
						mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityRegenerationMode, DbType.Int32, isRegenerationMode);
						// The new-guidelines flag is sent as a constant 0 here, whatever the
						// entity's NewGuidLines value.
						mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityNewGuidelinesMode, DbType.Int32, 0);
						// The affected-row count is not checked, so the result is "1" whenever the
						// call returns without an exception.
						int intRes = mvarDB.ExecuteNonQuery(objCommand);
						strResult = "1";
						// The log entry passes the procedure name in every text position.
						objLDUtility.WriteToSqlLog(BillingConstants.DebugportFirmDeactivation, BillingDBConstants.spBillData_ProcessBillData, BillingDBConstants.spBillData_ProcessBillData,
							BillingDBConstants.spBillData_ProcessBillData, BillingDBConstants.spBillData_ProcessBillData, BillingDBConstants.spBillData_ProcessBillData);
					}
					else if (objBillDataGenerationEntity.GroupCode == BillingConstants.GroupCode_ES
						|| objBillDataGenerationEntity.GroupCode == BillingConstants.GroupCode_MC
						|| objBillDataGenerationEntity.GroupCode == BillingConstants.GroupCode_CS)
					{
						// ES, MC and CS share one procedure that takes neither a process mode nor
						// a new-guidelines parameter.
						objCommand = mvarDB.GetStoredProcCommand(BillingDBConstants.StoreProcProcessBillData_ES_MC_CS);
						mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityFirmNumber, DbType.String, this._CurrentUser.FirmNumber);
						mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityFinYear, DbType.String, this._CurrentUser.FinancialYear);
						mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityExchangeName, DbType.String, objBillDataGenerationEntity.ExchangeName);
						mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityBookType, DbType.String, objBillDataGenerationEntity.BookType);
						mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityGroupCode, DbType.String, objBillDataGenerationEntity.GroupCode);
						mvarDB.AddInParameter(objCommand, BillingDBConstants.EntitySettlement, DbType.Int32, objBillDataGenerationEntity.Settlement);
						mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityRegenerationMode, DbType.Int32, isRegenerationMode);
						int intRes = mvarDB.ExecuteNonQuery(objCommand);
						strResult = "1";
						objLDUtility.WriteToSqlLog(BillingConstants.DebugportFirmDeactivation, BillingDBConstants.StoreProcProcessBillData_ES_MC_CS, BillingDBConstants.StoreProcProcessBillData_ES_MC_CS,
							BillingDBConstants.StoreProcProcessBillData_ES_MC_CS, BillingDBConstants.StoreProcProcessBillData_ES_MC_CS, BillingDBConstants.StoreProcProcessBillData_ES_MC_CS);
					}
					else
					{
						// Process mode is 0 for an update of the PA group or for the
						// update-process-data operation, and 1 otherwise. For example, a view-bill
						// request for group "TG" gives 1. Trim is called on the group code, so a
						// null group code throws here.
						intProcessMode = ((objBillDataGenerationEntity.ExchangeOperation == BillingConstants.ExchUpdate && objBillDataGenerationEntity.GroupCode.Trim() == BillingConstants.GroupCode_PA)
							|| objBillDataGenerationEntity.ExchangeOperation == BillingConstants.ExchUpdateProcessData) ? 0 : 1;
						// For the OM group the rule above is replaced. The entity's NewGuidLines
						// flag sets the mode, 1 when true and 0 otherwise, whichever operation
						// arrived.
						if (objBillDataGenerationEntity.GroupCode == BillingConstants.Group_OM)
						{
							intProcessMode = (objBillDataGenerationEntity.NewGuidLines == true) ? 1 : 0;
						}
						// Every group code not handled by the two earlier cases in this branch
						// goes to this shared procedure.
						objCommand = mvarDB.GetStoredProcCommand(BillingDBConstants.StoreProcProcessBillData_OT_TG_PA_OM);
						mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityFirmNumber, DbType.String, this._CurrentUser.FirmNumber);
						mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityFinYear, DbType.String, this._CurrentUser.FinancialYear);
						mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityExchangeName, DbType.String, objBillDataGenerationEntity.ExchangeName);
						mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityBookType, DbType.String, objBillDataGenerationEntity.BookType);
						// The group code is padded on the right with spaces to at least two
						// characters. For example, "A" is sent as "A " and "PA" is sent unchanged,
						// so single-letter codes arrive at the fixed width.
						mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityGroupCode, DbType.String, objBillDataGenerationEntity.GroupCode.PadRight(2, ' '));
						mvarDB.AddInParameter(objCommand, BillingDBConstants.EntitySettlement, DbType.Int32, objBillDataGenerationEntity.Settlement);
						mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityProcessMode, DbType.Int32, intProcessMode);
						mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityRegenerationMode, DbType.Int32, isRegenerationMode);
						mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityNewGuidelinesMode, DbType.Int32, 0);
						int intRes = mvarDB.ExecuteNonQuery(objCommand);
						strResult = "1";
						objLDUtility.WriteToSqlLog(BillingConstants.DebugportFirmDeactivation, BillingDBConstants.StoreProcProcessBillData_OT_TG_PA_OM, BillingDBConstants.StoreProcProcessBillData_OT_TG_PA_OM,
							BillingDBConstants.StoreProcProcessBillData_OT_TG_PA_OM, BillingDBConstants.StoreProcProcessBillData_OT_TG_PA_OM, BillingDBConstants.StoreProcProcessBillData_OT_TG_PA_OM);


					}
				}
				else if (objBillDataGenerationEntity.ExchangeOperation == BillingConstants.ExchDelete
					|| objBillDataGenerationEntity.ExchangeOperation == BillingConstants.ExchDeleteProcessData)
				{
					//Delete Process Data
					objCommand = mvarDB.GetStoredProcCommand(BillingDBConstants.spBillData_Delete_Process_Data);
					// Both delete operations use the same procedure for every group code, because
					// this test comes before any group-code test in the outer chain.
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityFirmNumber, DbType.String, this._CurrentUser.FirmNumber);
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityFinYear, DbType.String, this._CurrentUser.FinancialYear);
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityExchangeName, DbType.String, objBillDataGenerationEntity.ExchangeName);
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityBookType, DbType.String, objBillDataGenerationEntity.BookType);
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityGroupCode, DbType.String, objBillDataGenerationEntity.GroupCode);
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntitySettlement, DbType.Int32, objBillDataGenerationEntity.Settlement);
					// Unlike most other branches, no process mode or new-guidelines value is
					// passed to the delete procedure.
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityRegenerationMode, DbType.Int32, isRegenerationMode);
					int intRes = mvarDB.ExecuteNonQuery(objCommand);
					strResult = "1";
					objLDUtility.WriteToSqlLog(BillingConstants.DebugportFirmDeactivation, BillingDBConstants.spBillData_Delete_Process_Data, BillingDBConstants.spBillData_Delete_Process_Data,
						BillingDBConstants.spBillData_Delete_Process_Data, BillingDBConstants.spBillData_Delete_Process_Data, BillingDBConstants.spBillData_Delete_Process_Data);
				}
				else if (objBillDataGenerationEntity.GroupCode.Trim() == BillingConstants.GroupCode_PA || objBillDataGenerationEntity.GroupCode == BillingConstants.GroupCode_ODEPB ||
					objBillDataGenerationEntity.GroupCode == BillingConstants.GroupCode_ODEPT || objBillDataGenerationEntity.GroupCode == BillingConstants.GroupSC ||
					objBillDataGenerationEntity.GroupCode == BillingConstants.GroupSL || objBillDataGenerationEntity.GroupCode == BillingConstants.GroupPA_DPA ||
					objBillDataGenerationEntity.GroupCode == BillingConstants.GroupPSO || objBillDataGenerationEntity.GroupCode == BillingConstants.Group_OM || objBillDataGenerationEntity.GroupCode == BillingConstants.GroupAI)
				{
					// Same rule as the first branch, without the OM override. An update for PA
					// gives 0, as does update-process-data, and any other operation gives 1. OM
					// still reaches this branch for operations outside the first branch, since the
					// first branch takes OM only for the update and listed view/print/process
					// operations.
					intProcessMode = ((objBillDataGenerationEntity.ExchangeOperation == BillingConstants.ExchUpdate && objBillDataGenerationEntity.GroupCode.Trim() == BillingConstants.GroupCode_PA)
						|| objBillDataGenerationEntity.ExchangeOperation == BillingConstants.ExchUpdateProcessData) ? 0 : 1;

					// This reuses the procedure from the first branch's fallback case, so group
					// codes routed here are also right-padded to two characters.
					objCommand = mvarDB.GetStoredProcCommand(BillingDBConstants.StoreProcProcessBillData_OT_TG_PA_OM);
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityFirmNumber, DbType.String, this._CurrentUser.FirmNumber);
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityFinYear, DbType.String, this._CurrentUser.FinancialYear);
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityExchangeName, DbType.String, objBillDataGenerationEntity.ExchangeName);
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityBookType, DbType.String, objBillDataGenerationEntity.BookType);
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityGroupCode, DbType.String, objBillDataGenerationEntity.GroupCode.PadRight(2, ' '));
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntitySettlement, DbType.Int32, objBillDataGenerationEntity.Settlement);
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityProcessMode, DbType.Int32, intProcessMode);
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityRegenerationMode, DbType.Int32, isRegenerationMode);
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityNewGuidelinesMode, DbType.Int32, 0);
					int intRes = mvarDB.ExecuteNonQuery(objCommand);
					strResult = "1";
					// Here the log call uses the process-bill-data debug setting rather than the
					// one used by the other branches.
					objLDUtility.WriteToSqlLog(BillingConstants.DebugportProcessBillData, BillingDBConstants.StoreProcProcessBillData_OT_TG_PA_OM, BillingDBConstants.StoreProcProcessBillData_OT_TG_PA_OM,
						BillingDBConstants.StoreProcProcessBillData_OT_TG_PA_OM, BillingDBConstants.StoreProcProcessBillData_OT_TG_PA_OM, BillingDBConstants.StoreProcProcessBillData_OT_TG_PA_OM);
				}
				else if (objBillDataGenerationEntity.GroupCode == "CT"
					|| objBillDataGenerationEntity.GroupCode == "" || objBillDataGenerationEntity.GroupCode == BillingConstants.GroupONST
					|| objBillDataGenerationEntity.GroupCode == BillingConstants.AllGroupsCode)
				{
					// This branch is reached for the same group codes as the first inner case, but
					// with an operation outside the first branch, for example an update for the
					// "CT" group. It calls the same general procedure.
					objCommand = mvarDB.GetStoredProcCommand(BillingDBConstants.spBillData_ProcessBillData);
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityFirmNumber, DbType.String, this._CurrentUser.FirmNumber);
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityFinYear, DbType.String, this._CurrentUser.FinancialYear);
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityExchangeName, DbType.String, objBillDataGenerationEntity.ExchangeName);
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityBookType, DbType.String, objBillDataGenerationEntity.BookType);
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityGroupCode, DbType.String, objBillDataGenerationEntity.GroupCode);
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntitySettlement, DbType.Int32, objBillDataGenerationEntity.Settlement);
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityRegenerationMode, DbType.Int32, isRegenerationMode);
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityRegenerationMode, DbType.Int32, isRegenerationMode);
					int intRes = mvarDB.ExecuteNonQuery(objCommand);
					strResult = "1";
					objLDUtility.WriteToSqlLog(BillingConstants.DebugportFirmDeactivation, BillingDBConstants.spBillData_ProcessBillData, BillingDBConstants.spBillData_ProcessBillData,
						BillingDBConstants.spBillData_ProcessBillData, BillingDBConstants.spBillData_ProcessBillData, BillingDBConstants.spBillData_ProcessBillData);
				}
				else
				{

					// Every operation and group that no earlier test matched is processed with
					// mode 0.
					intProcessMode = 0;

					// This catch-all uses a separate update procedure and passes the group code
					// unpadded.
					objCommand = mvarDB.GetStoredProcCommand(BillingDBConstants.spUpdateProcessBillData);
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityFirmNumber, DbType.String, this._CurrentUser.FirmNumber);
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityFinYear, DbType.String, this._CurrentUser.FinancialYear);
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityExchangeName, DbType.String, objBillDataGenerationEntity.ExchangeName);
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityBookType, DbType.String, objBillDataGenerationEntity.BookType);
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityGroupCode, DbType.String, objBillDataGenerationEntity.GroupCode);
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntitySettlement, DbType.Int32, objBillDataGenerationEntity.Settlement);
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityProcessMode, DbType.Int32, intProcessMode);
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityRegenerationMode, DbType.Int32, isRegenerationMode);
					mvarDB.AddInParameter(objCommand, BillingDBConstants.EntityNewGuidelinesMode, DbType.Int32, 0);
					int intRes = mvarDB.ExecuteNonQuery(objCommand);
					strResult = "1";
					objLDUtility.WriteToSqlLog(BillingConstants.DebugportFirmDeactivation, BillingDBConstants.spUpdateProcessBillData, BillingDBConstants.spUpdateProcessBillData,
						BillingDBConstants.spUpdateProcessBillData, BillingDBConstants.spUpdateProcessBillData, BillingDBConstants.spUpdateProcessBillData);

				}
				// This call runs after every branch succeeds, so it always follows the main
				// procedure call. If it returns null, string concatenation treats that as empty
				// and the result stays "1".
				strResult = strResult + Execute_UnderProcessBillData(objBillDataGenerationEntity);
			}
			finally
			{
				// The command is null only when getting the stored procedure command threw before
				// assignment. Otherwise it is disposed even when execution or the follow-up call
				// failed.
				if (objCommand != null)
				{
					objCommand.Dispose();
				}
			}
			// This point is reached only on success, so the value always begins with "1". A
			// failure leaves the method through the exception instead.
			return strResult;
		}
	}
}
