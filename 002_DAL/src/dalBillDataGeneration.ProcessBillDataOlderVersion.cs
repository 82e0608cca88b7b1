/*
 * Generates bill details for one exchange, book, group and settlement by choosing one of three
 * stored procedures from the entity's ExchangeOperation and GroupCode, and running it through
 * m_objDb with the current user's firm and financial year. Every path that runs a procedure also
 * writes a ProcessBillDataLog line and a SQL log entry, then sets the result to "2". After the
 * branching, Execute_UnderProcessBillData runs with the same entity and its result is appended. At
 * most one command is created per call, and the finally block disposes it. Nothing is caught, so a
 * failing procedure skips the follow-up call and the exception reaches the caller.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.IO;
using Oracle.ManagedDataAccess.Client;
using Microsoft.VisualBasic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Web;

namespace DAL
{
	public partial class dalBillDataGeneration : DalDispose
	{

		#region all methods

        /// <summary>
        /// The result is "2" followed by Execute_UnderProcessBillData's result, or only that result
        /// when no branch runs a procedure. For example, if that call returns "5", a branch that
        /// ran gives "25".
        /// </summary>
        public string Execute_ProcessBillData(Model.BillDataGenerationEntity objBillDataGenerationEntity)
        {
            // Starting at null matters: the Field5/Field48d path assigns nothing, so the result
            // there comes only from the append at the end.
            string strGeneratedBillNo = null;
            // Declared outside the try so the finally block can dispose whichever command a branch
            // created.
            DbCommand objStorProc = null;
            int iOutParameter = 0;

            try
            {
                // && binds tighter than ||, so the group test limits only Field2. Field3, VARCODE,
                // Field1, Field4 and Field6 enter with any group. Field2 enters only with group
                // VATCODE, VENCODE or VARCODE, or when IsExcelAutoBilling is true.
                // IsExcelAutoBilling is evaluated here only for Field2 with a group outside those
                // three.
                if (objBillDataGenerationEntity.ExchangeOperation == GlobalCode.Field3 || objBillDataGenerationEntity.ExchangeOperation == CommonCodes.VARCODE || objBillDataGenerationEntity.ExchangeOperation == GlobalCode.Field1 || objBillDataGenerationEntity.ExchangeOperation == GlobalCode.Field4 || objBillDataGenerationEntity.ExchangeOperation == GlobalCode.Field6 || objBillDataGenerationEntity.ExchangeOperation == GlobalCode.Field2 && (objBillDataGenerationEntity.GroupCode == CommonCodes.VATCODE || objBillDataGenerationEntity.GroupCode == CommonCodes.VENCODE || objBillDataGenerationEntity.GroupCode == CommonCodes.VARCODE || IsExcelAutoBilling(objBillDataGenerationEntity)))
                {
                    // The four special group codes are matched exactly, without Trim. They are
                    // checked before the Excel auto-billing test, so a special group never reaches
                    // SP_Special_Billdetails_C.
                    if (objBillDataGenerationEntity.GroupCode == CommonCodes.SGGROUPCODE || objBillDataGenerationEntity.GroupCode == CommonCodes.SGRGROUPCODE || objBillDataGenerationEntity.GroupCode == CommonCodes.SGSGROUPCODE || objBillDataGenerationEntity.GroupCode == CommonCodes.SLGROUPCODE)
                    {
                        objStorProc = m_objDb.GetStoredProcCommand("SP_Special_Billdetails");
                        m_objDb.AddInParameter(objStorProc, "PFirmId", DbType.String, _CurrentUser.FirmNumber);
                        m_objDb.AddInParameter(objStorProc, "PFyrCode", DbType.String, _CurrentUser.FinancialYear);
                        m_objDb.AddInParameter(objStorProc, "PExchange", DbType.String, objBillDataGenerationEntity.ExchangeName);
                        m_objDb.AddInParameter(objStorProc, "PBook", DbType.String, objBillDataGenerationEntity.BookType);
                        m_objDb.AddInParameter(objStorProc, "PGroup", DbType.String, objBillDataGenerationEntity.GroupCode);
                        m_objDb.AddInParameter(objStorProc, "PSettlNo", DbType.Int32, objBillDataGenerationEntity.Settlement);
                        // POutValue is added as an input, and iOutParameter is still 0 here, so
                        // the procedure receives 0.
                        m_objDb.AddInParameter(objStorProc, "POutValue", DbType.Int32, iOutParameter);
                        m_objDb.AddInParameter(objStorProc, "IPassVisibility", DbType.Int32, 0);
                        // ExecuteNonQuery returns an affected-row count, which replaces
                        // iOutParameter. The string result is set to "2" regardless of that count.
                        iOutParameter = m_objDb.ExecuteNonQuery(objStorProc);
                        strGeneratedBillNo = "2";

                        // The entry joins exchange, group and settlement with '|' and ends with
                        // the local time.
                        bllBase.FileWrite("ProcessBillDataLog", "Origincal Path GroupCode: " + objBillDataGenerationEntity.ExchangeName + "|" + objBillDataGenerationEntity.GroupCode + "|" + objBillDataGenerationEntity.Settlement.ToString() + "|" + DateTime.Now.ToString());
                        bllCommon.WriteToSqlLog("Special_BillDetails", objBillDataGenerationEntity.ExchangeName + "|" + objBillDataGenerationEntity.GroupCode + "|" + objBillDataGenerationEntity.Settlement.ToString(), "SP_Special_Billdetails", "SP_Special_Billdetails", "SP_Special_Billdetails", "SP_Special_Billdetails");
                    }
                    else if (IsExcelAutoBilling(objBillDataGenerationEntity))
                    {
                        // Takes the same parameters as SP_Special_Billdetails except
                        // IPassVisibility, which is not sent on this path.
                        objStorProc = m_objDb.GetStoredProcCommand("SP_Special_Billdetails_C");
                        m_objDb.AddInParameter(objStorProc, "PFirmId", DbType.String, _CurrentUser.FirmNumber);
                        m_objDb.AddInParameter(objStorProc, "PFyrCode", DbType.String, _CurrentUser.FinancialYear);
                        m_objDb.AddInParameter(objStorProc, "PExchange", DbType.String, objBillDataGenerationEntity.ExchangeName);
                        m_objDb.AddInParameter(objStorProc, "PBook", DbType.String, objBillDataGenerationEntity.BookType);
                        m_objDb.AddInParameter(objStorProc, "PGroup", DbType.String, objBillDataGenerationEntity.GroupCode);
                        m_objDb.AddInParameter(objStorProc, "PSettlNo", DbType.Int32, objBillDataGenerationEntity.Settlement);
                        m_objDb.AddInParameter(objStorProc, "POutValue", DbType.Int32, iOutParameter);
                        iOutParameter = m_objDb.ExecuteNonQuery(objStorProc);
                        // This is the same fixed "2" as the other branches, so the result does not
                        // show which procedure ran.
                        strGeneratedBillNo = "2";

                        bllBase.FileWrite("ProcessBillDataLog", "Orignal Path GroupCode: " + objBillDataGenerationEntity.ExchangeName + "|" + objBillDataGenerationEntity.GroupCode + "|" + objBillDataGenerationEntity.Settlement.ToString() + "|" + DateTime.Now.ToString());
                        // The same pipe-joined exchange|group|settlement string is passed in three
                        // argument positions.
                        bllCommon.WriteToSqlLog("go_generate_bill_details", "SP_Special_Billdetails_C", objBillDataGenerationEntity.ExchangeName + "|" + objBillDataGenerationEntity.GroupCode + "|" + objBillDataGenerationEntity.Settlement.ToString(), objBillDataGenerationEntity.ExchangeName + "|" + objBillDataGenerationEntity.GroupCode + "|" + objBillDataGenerationEntity.Settlement.ToString(), objBillDataGenerationEntity.ExchangeName + "|" + objBillDataGenerationEntity.GroupCode + "|" + objBillDataGenerationEntity.Settlement.ToString(), "SP_Special_Billdetails_C");

                    }
                    else
                    {
                        // Parenthesised, this reads as (op != Field2 || (trimmed group is neither
                        // VENCODE nor VARCODE)) && op != Field3. Op Field3 gives false, Field1
                        // gives true, and Field2 with group VENCODE gives false.
                        bool IsSpecialProsessApply = (objBillDataGenerationEntity.ExchangeOperation != GlobalCode.Field2 || objBillDataGenerationEntity.GroupCode.Trim() != CommonCodes.VENCODE && objBillDataGenerationEntity.GroupCode.Trim() != CommonCodes.VARCODE) && objBillDataGenerationEntity.ExchangeOperation != GlobalCode.Field3;
                        // The flag is converted to 1 or 0 because IGuidelines is sent as Int32.
                        int iGuidLine = IsSpecialProsessApply == true ? 1 : 0;
                        // For VATCODE, the entity's NewGuidLines replaces the computed flag. The
                        // comparison is untrimmed, unlike the Trim calls on the line that computes
                        // IsSpecialProsessApply.
                        if (objBillDataGenerationEntity.GroupCode == CommonCodes.VATCODE)
                            iGuidLine = objBillDataGenerationEntity.NewGuidLines == true ? 1 : 0;

                        // On this path the file log is written before the procedure runs, so an
                        // entry appears even if execution then throws.
                        bllBase.FileWrite("ProcessBillDataLog", "Scope Path GroupCode: " + objBillDataGenerationEntity.ExchangeName + "|" + objBillDataGenerationEntity.GroupCode + "|" + objBillDataGenerationEntity.Settlement.ToString() + "|" + DateTime.Now.ToString());
                        objStorProc = m_objDb.GetStoredProcCommand("dbo.go_generate_bill_details");
                        m_objDb.AddInParameter(objStorProc, "PFirmId", DbType.String, _CurrentUser.FirmNumber);
                        m_objDb.AddInParameter(objStorProc, "PFyrCode", DbType.String, _CurrentUser.FinancialYear);
                        m_objDb.AddInParameter(objStorProc, "PExchange", DbType.String, objBillDataGenerationEntity.ExchangeName);
                        m_objDb.AddInParameter(objStorProc, "PBook", DbType.String, objBillDataGenerationEntity.BookType);
                        // PadRight(2) pads short codes to two characters, so "V" is sent as "V ".
                        // Longer codes are sent unchanged, and a null GroupCode would already have
                        // thrown at Trim.
                        m_objDb.AddInParameter(objStorProc, "PGroup", DbType.String, objBillDataGenerationEntity.GroupCode.PadRight(2));
                        m_objDb.AddInParameter(objStorProc, "PSettlNo", DbType.Int32, objBillDataGenerationEntity.Settlement);
                        m_objDb.AddInParameter(objStorProc, "IGuidelines", DbType.Int32, iGuidLine);
                        m_objDb.AddInParameter(objStorProc, "POutValue", DbType.Int32, iOutParameter);
                        m_objDb.AddInParameter(objStorProc, "IPassVisibility", DbType.Int32, 0);
                        // The affected-row count is not kept on this path.
                        m_objDb.ExecuteNonQuery(objStorProc);
                        strGeneratedBillNo = "2";

                        // WriteToSqlLog receives the procedure name in five argument positions and
                        // no entity values.
                        bllCommon.WriteToSqlLog("go_generate_bill_details", "dbo.go_generate_bill_details", "dbo.go_generate_bill_details", "dbo.go_generate_bill_details", "dbo.go_generate_bill_details", "dbo.go_generate_bill_details");
                    }
                }
                else
                {
                    // For Field5 or Field48d nothing is executed or logged here, and control goes
                    // straight to the Execute_UnderProcessBillData append.
                    if (objBillDataGenerationEntity.ExchangeOperation != GlobalCode.Field5 && objBillDataGenerationEntity.ExchangeOperation != GlobalCode.Field48d)
                    {
                        // VENCODE and VARCODE are compared trimmed, while the other listed codes
                        // are compared exactly. A group in this list goes to the padded,
                        // computed-guideline call further down.
                        if (objBillDataGenerationEntity.GroupCode.Trim() != CommonCodes.VENCODE && objBillDataGenerationEntity.GroupCode.Trim() != CommonCodes.VARCODE && objBillDataGenerationEntity.GroupCode != CommonCodes.OFSNVBSGROUP && objBillDataGenerationEntity.GroupCode != CommonCodes.VBSFUTOPT && objBillDataGenerationEntity.GroupCode != CommonCodes.VBSFUTOPTSPECIAL && objBillDataGenerationEntity.GroupCode != CommonCodes.VBSFUTFUT && objBillDataGenerationEntity.GroupCode != CommonCodes.SIX_MIN_SYNC_VBS && objBillDataGenerationEntity.GroupCode != CommonCodes.SYMPHONY_WI_FORMAT && objBillDataGenerationEntity.GroupCode != CommonCodes.VATCODE && objBillDataGenerationEntity.GroupCode != CommonCodes.BSEWEEKLYISECODE)
                        {

                            // These are the same four special groups as in the first branch. They
                            // get SP_Special_Billdetails here too, with IPassVisibility 0.
                            if (objBillDataGenerationEntity.GroupCode == CommonCodes.SGGROUPCODE || objBillDataGenerationEntity.GroupCode == CommonCodes.SGRGROUPCODE || objBillDataGenerationEntity.GroupCode == CommonCodes.SGSGROUPCODE || objBillDataGenerationEntity.GroupCode == CommonCodes.SLGROUPCODE)
                            {
                                objStorProc = m_objDb.GetStoredProcCommand("SP_Special_Billdetails");
                                m_objDb.AddInParameter(objStorProc, "PFirmId", DbType.String, _CurrentUser.FirmNumber);
                                m_objDb.AddInParameter(objStorProc, "PFyrCode", DbType.String, _CurrentUser.FinancialYear);
                                m_objDb.AddInParameter(objStorProc, "PExchange", DbType.String, objBillDataGenerationEntity.ExchangeName);
                                m_objDb.AddInParameter(objStorProc, "PBook", DbType.String, objBillDataGenerationEntity.BookType);
                                m_objDb.AddInParameter(objStorProc, "PGroup", DbType.String, objBillDataGenerationEntity.GroupCode);
                                m_objDb.AddInParameter(objStorProc, "PSettlNo", DbType.Int32, objBillDataGenerationEntity.Settlement);
                                m_objDb.AddInParameter(objStorProc, "POutValue", DbType.Int32, iOutParameter);
                                m_objDb.AddInParameter(objStorProc, "IPassVisibility", DbType.Int32, 0);

                                // Unlike the first branch's special-group call, the row count is
                                // not stored.
                                m_objDb.ExecuteNonQuery(objStorProc);
                                strGeneratedBillNo = "2";

                                bllBase.FileWrite("ProcessBillDataLog", "Origincal Path GroupCode: " + objBillDataGenerationEntity.ExchangeName + "|" + objBillDataGenerationEntity.GroupCode + "|" + objBillDataGenerationEntity.Settlement.ToString() + "|" + DateTime.Now.ToString());
                                // The first argument here is "go_generate_bill_details", whereas
                                // the first branch's SP_Special_Billdetails call logs under
                                // "Special_BillDetails".
                                bllCommon.WriteToSqlLog("go_generate_bill_details", "SP_Special_Billdetails", "SP_Special_Billdetails", "SP_Special_Billdetails", "SP_Special_Billdetails", "SP_Special_Billdetails");
                            }
                            else
                            {
                                // Groups outside the listed set always send IGuidelines as 0, with
                                // no computation and no NewGuidLines override.
                                int IGuidline = 0;

                                objStorProc = m_objDb.GetStoredProcCommand("dbo.go_generate_bill_details");
                                m_objDb.AddInParameter(objStorProc, "PFirmId", DbType.String, _CurrentUser.FirmNumber);
                                m_objDb.AddInParameter(objStorProc, "PFyrCode", DbType.String, _CurrentUser.FinancialYear);
                                m_objDb.AddInParameter(objStorProc, "PExchange", DbType.String, objBillDataGenerationEntity.ExchangeName);
                                m_objDb.AddInParameter(objStorProc, "PBook", DbType.String, objBillDataGenerationEntity.BookType);
                                // The group code is sent unpadded here, whereas the other
                                // go_generate_bill_details calls pad it with PadRight(2).
                                m_objDb.AddInParameter(objStorProc, "PGroup", DbType.String, objBillDataGenerationEntity.GroupCode);
                                m_objDb.AddInParameter(objStorProc, "PSettlNo", DbType.Int32, objBillDataGenerationEntity.Settlement);
                                m_objDb.AddInParameter(objStorProc, "IGuidelines", DbType.Int32, IGuidline);
                                m_objDb.AddInParameter(objStorProc, "POutValue", DbType.Int32, iOutParameter);
                                m_objDb.AddInParameter(objStorProc, "IPassVisibility", DbType.Int32, 0);
                                // OParam receives the affected-row count; the result string does
                                // not depend on it.
                                int OParam = m_objDb.ExecuteNonQuery(objStorProc);
                                strGeneratedBillNo = "2";

                                // Here the file log comes after execution, so it is written only
                                // if the procedure succeeded.
                                bllBase.FileWrite("ProcessBillDataLog", "Scope Path GroupCode: " + objBillDataGenerationEntity.ExchangeName + "|" + objBillDataGenerationEntity.GroupCode + "|" + objBillDataGenerationEntity.Settlement.ToString() + "|" + DateTime.Now.ToString());
                                bllCommon.WriteToSqlLog("go_generate_bill_details", "dbo.go_generate_bill_details", "dbo.go_generate_bill_details", "dbo.go_generate_bill_details", "dbo.go_generate_bill_details", "dbo.go_generate_bill_details");

                            }
                        }

                        else
                        {
                            // Field3 always enters the first branch, so on this path op != Field3
                            // is true. The flag then depends only on op != Field2 or the trimmed
                            // group being neither VENCODE nor VARCODE. For example, Field2 whose
                            // trimmed group equals VARCODE gives 0, and any other operation gives
                            // 1.
                            bool IsSpecialProsessApply = (objBillDataGenerationEntity.ExchangeOperation != GlobalCode.Field2 || objBillDataGenerationEntity.GroupCode.Trim() != CommonCodes.VENCODE && objBillDataGenerationEntity.GroupCode.Trim() != CommonCodes.VARCODE) && objBillDataGenerationEntity.ExchangeOperation != GlobalCode.Field3;
                            // There is no NewGuidLines override on this path; VATCODE groups here
                            // use the computed flag.
                            int iGuidLine1 = IsSpecialProsessApply == true ? 1 : 0;

                            // This entry is written before execution, and the same text is written
                            // again afterwards, so one entry alone means the procedure threw.
                            bllBase.FileWrite("ProcessBillDataLog", "Scope Path GroupCode: " + objBillDataGenerationEntity.ExchangeName + "|" + objBillDataGenerationEntity.GroupCode + "|" + objBillDataGenerationEntity.Settlement.ToString() + "|" + DateTime.Now.ToString());
                            objStorProc = m_objDb.GetStoredProcCommand("dbo.go_generate_bill_details");
                            m_objDb.AddInParameter(objStorProc, "PFirmId", DbType.String, _CurrentUser.FirmNumber);
                            m_objDb.AddInParameter(objStorProc, "PFyrCode", DbType.String, _CurrentUser.FinancialYear);
                            m_objDb.AddInParameter(objStorProc, "PExchange", DbType.String, objBillDataGenerationEntity.ExchangeName);
                            m_objDb.AddInParameter(objStorProc, "PBook", DbType.String, objBillDataGenerationEntity.BookType);
                            // The padded group code is used, as in the first branch's default
                            // call.
                            m_objDb.AddInParameter(objStorProc, "PGroup", DbType.String, objBillDataGenerationEntity.GroupCode.PadRight(2));
                            m_objDb.AddInParameter(objStorProc, "PSettlNo", DbType.Int32, objBillDataGenerationEntity.Settlement);
                            m_objDb.AddInParameter(objStorProc, "IGuidelines", DbType.Int32, iGuidLine1);
                            m_objDb.AddInParameter(objStorProc, "POutValue", DbType.Int32, iOutParameter);
                            m_objDb.AddInParameter(objStorProc, "IPassVisibility", DbType.Int32, 0);
                            // The row count is discarded, and the result is set to the fixed "2".
                            m_objDb.ExecuteNonQuery(objStorProc);
                            strGeneratedBillNo = "2";

                            bllBase.FileWrite("ProcessBillDataLog", "Scope Path GroupCode: " + objBillDataGenerationEntity.ExchangeName + "|" + objBillDataGenerationEntity.GroupCode + "|" + objBillDataGenerationEntity.Settlement.ToString() + "|" + DateTime.Now.ToString());
                            // The SQL log for this path is tagged "VBS_go_generate_bill_details",
                            // which separates it from the other go_generate_bill_details entries.
                            bllCommon.WriteToSqlLog("VBS_go_generate_bill_details", "dbo.go_generate_bill_details", "dbo.go_generate_bill_details", "dbo.go_generate_bill_details", "dbo.go_generate_bill_details", "dbo.go_generate_bill_details");
                        }
                    }
                }
                // This runs after every branch, including the one that executed nothing. With
                // strGeneratedBillNo still null, string concatenation treats null as empty, so the
                // result is only the follow-up result.
                strGeneratedBillNo += Execute_UnderProcessBillData(objBillDataGenerationEntity);
            }

            finally
            {
                // Each path creates at most one command, so this single check disposes it. The
                // check is skipped when no branch ran or when the exception was thrown before a
                // command was obtained.
                if ((objStorProc != null)) objStorProc.Dispose();
            }

            // The result is never null when Execute_UnderProcessBillData returns a non-null value,
            // because concatenation replaces null with that value.
            return strGeneratedBillNo;
        }

		#endregion
    }
}
