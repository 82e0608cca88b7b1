/*
 * Validates bill data generation requests against settlement, bill prefix, lock, ledger mapping,
 * prior billing and subscription data, then runs the generation and the postings that follow it.
 * GlobalBillDataGeneration walks a list twice. The first pass validates and executes each entry
 * through ValidateBillDataGeneration and throws on the first non-blank message. The second pass
 * runs financial and sub-broker postings for entries whose flags request them.
 * ValidateBillDataGeneration stores the current entity in a field that the private helpers read to
 * build SQL filter fragments, quoted code lists and the bill number clause. Every data access
 * object receives the user object given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace BLL
{        
    public class bllValidateBillDataGeneration : BllDisposable
    {

        #region "Private Variables"

        /// <summary>
        /// User context handed to every DAL and BLL object this class creates.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Entity currently being validated; getWhereCondition, GetLevelCode_Where, the ledger
        /// helpers and getBillNo all read it, so it must be assigned before any of them runs.
        /// </summary>
        private Model.BillDataGenerationEntity _objBillDataGenerationEntity;

        #endregion

        public bllValidateBillDataGeneration(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }
   
        /// <summary>
        /// Returns "End" for an empty list. Otherwise it returns the message from the last posting
        /// call, or the last validation result when no entry has posting enabled. Any failure
        /// surfaces as an exception, not as a return value.
        /// </summary>
        public string GlobalBillDataGeneration(List<Model.BillDataGenerationEntity> _objBillDataGenerationEntity)
        {
            bllBase.WriteLog("L4_APP_TRACE", "Start Time : " + System.DateTime.Now, "", true, true);
            string _errMessage = "End";
            //validation 
            for (var i = 0; i < _objBillDataGenerationEntity.Count; i++)
            {
                var objeBDG = _objBillDataGenerationEntity[i];
                // Only the last entry in the list gets ProcessGlobalBillDone set; for three
                // entries, indexes 0 and 1 get false and index 2 gets true.
                objeBDG.ProcessGlobalBillDone = false;
                if (i == _objBillDataGenerationEntity.Count - 1)
                    objeBDG.ProcessGlobalBillDone = true;

                // Passing false makes the validation call run ExecuteProcedures without financial
                // posting. Any non-blank result, including whatever ExecuteProcedures returns,
                // stops the whole batch before any posting starts.
                _errMessage = ValidateBillDataGeneration(objeBDG, false);
                if (!string.IsNullOrWhiteSpace(_errMessage))
                    throw new Exception((_errMessage));
            }

            //Processing
            for (var i = 0; i < _objBillDataGenerationEntity.Count; i++)
            {
                // Postings run only after every entry has passed validation. A message counts as
                // failure only when it differs from the success text and ErrorHelper also reports
                // an error.
                if (_objBillDataGenerationEntity[i].FinPostingEnable == true)
                {
                    _errMessage = new DAL.dalBillDataGeneration(CurrUserObj).Execute_FinancialPosting(_objBillDataGenerationEntity[i]);
                    if (_errMessage != DAL.bllBase.strSuccessMessage && DAL.ErrorHelper.HasError(_errMessage)) throw new Exception((_errMessage));
                }

                if (_objBillDataGenerationEntity[i].PostingEnable == true)
                {
                    _errMessage = new DAL.dalBillDataGeneration(CurrUserObj).Execute_SubBrokPosting(_objBillDataGenerationEntity[i]);
                    if (_errMessage != DAL.bllBase.strSuccessMessage && DAL.ErrorHelper.HasError(_errMessage)) throw new Exception((_errMessage));
                }
            }

            bllBase.WriteLog("L4_APP_TRACE", "End Time : " + System.DateTime.Now, "", true, true);
            return _errMessage;
        }

        /// <summary>
        /// Each check returns its message at the first failure, so later checks and
        /// ExecuteProcedures run only when every earlier check passes. FinPosting is only forwarded
        /// to ExecuteProcedures.
        /// </summary>
        public string ValidateBillDataGeneration(Model.BillDataGenerationEntity _objBillDataGenerationEntity, bool FinPosting = true)
        {
            int nOption = 0;
            int nFlag = 5;
            string strError = string.Empty;
            string strBillType = string.Empty;

            // Must come first, because the helper methods below build their SQL from this field,
            // not from the parameter.
            this._objBillDataGenerationEntity = _objBillDataGenerationEntity;

            try
            {
                // Get the Dates from SettlementMaster
                DataTable dtSettlementMaster = new DAL.dalLDClassLibrary(CurrUserObj).getSettlementmaster(nOption, nFlag, _objBillDataGenerationEntity.ExchangeName, _objBillDataGenerationEntity.GroupCode, _objBillDataGenerationEntity.ToSettlementIn, System.DateTime.Now, true);
            }
            catch (Exception _Exception)
            {
                // Only the missing-settlement-period error is rethrown, rebuilt from 14 characters
                // of the message starting at index 3. Any other exception from the lookup is
                // ignored and validation continues.
                if (_Exception.Message.Contains("There is no Settlement period defined "))
                {
                    throw new Exception(_Exception.Message.Substring(3, 14) + " for the selected exchange and segment");
                }
            }

            nFlag = 2;

            // With GroupColumnName set, the filter becomes exchange, group and settlement on alias
            // BP.
            Model.QueryParam objQueryParam = new Model.QueryParam()
            {
                TableAlias = "BP",
                ExchangeColumnName = "CEXCHCODE",
                GroupColumnName = "CGROUPCODE",
                SettleColumnName = "NSETTLEMENT"
            };

            DataTable dtBillPrefix = new DAL.dalLDClassLibrary(CurrUserObj).getBillprefix(nFlag, 0, strBillType, getWhereCondition(objQueryParam), "");
            // Fails when no prefix row exists, or when the first row's prefix is present but blank
            // after trimming.
            if (dtBillPrefix.Rows.Count == 0)
            {
                strError += "Bill Prefix is not defined for the selected Exchange and Segment" + System.Environment.NewLine;
                return strError;
            }
            else
            {
                if (dtBillPrefix.Rows[0]["CPREFIX"] != DBNull.Value)
                    if (Convert.ToString(dtBillPrefix.Rows[0]["CPREFIX"]).Trim() == string.Empty)
                    {
                        strError += "Bill Prefix is not defined for the selected Exchange and Segment" + System.Environment.NewLine;
                        return strError;
                    }
            }

            int nLockStatus = new DAL.dalLDClassLibrary(CurrUserObj).checklockstatus("0", _objBillDataGenerationEntity.ExchangeName, _objBillDataGenerationEntity.GroupCode,
                    _objBillDataGenerationEntity.Settlement, "BILLDATAGENERATION", DateTime.MinValue, false);
            // A lock status of 0 means the process is locked for this exchange, group and
            // settlement.
            if (nLockStatus == 0)
            {
                strError = "The Bill Data Generation process is locked for the selected settlement.";
                return strError;
            }

            if (this._objBillDataGenerationEntity.PostingEnable == true)
            {
                bllBase.WriteLog("L4_APP_TRACE", "Start Time : " + System.DateTime.Now, "", true, true);
                nFlag = 58;

                // Builds a quoted, comma-separated list of the four level codes for the client
                // lookup.
                strBillType = GetLevelCode_Where();
                DataTable dtClientInfo = new BLL.bllBillDataGeneration(CurrUserObj).getClientInfoDataTable(strBillType, nFlag);
                if (dtClientInfo.Rows.Count > 0)
                {
                    string strLedgerAccountNames = "";
                    // Codes with no matching row are reported first. For missing codes "X" and "Y"
                    // the helper returns "X, Y, ", and dropping the last two characters leaves "X,
                    // Y" after a leading newline.
                    strLedgerAccountNames = fnGetLedgerAccountNames(dtClientInfo);
                    if (strLedgerAccountNames.Length > 0)
                    {
                        strLedgerAccountNames = Environment.NewLine + strLedgerAccountNames.Substring(0, strLedgerAccountNames.Length - 2);
                        strError = "Ledger Account Code Name not found for your posting, Code Name =>" + strLedgerAccountNames;
                        return strError;
                    }

                    // Runs only after every level code was found, which is what lets the active
                    // check read the first matching row without a length test.
                    strLedgerAccountNames = fnGetLedgerAccountNames_Active(dtClientInfo);
                    if (strLedgerAccountNames.Length > 0)
                    {
                        strLedgerAccountNames = Environment.NewLine + strLedgerAccountNames.Substring(0, strLedgerAccountNames.Length - 2);
                        strError = "Ledger Account is not active for your posting, Name =>" + strLedgerAccountNames;
                        return strError;
                    }
                }
                else
                {
                    strError = "Bill Data Generation Posting is not Completed. Since GL A/C is not mapped for Selected Level!";
                    return strError;
                }
                bllBase.WriteLog("L4_APP_TRACE", "End Time : " + System.DateTime.Now, "", true, true);

                Model.QueryParam objQueryParam_ = new Model.QueryParam()
                {
                    TableAlias = "BD",
                    ExchangeColumnName = "CEXCHCODE",
                    GroupColumnName = "CSEGCODE",
                    SettleColumnName = "NSETTLNO"
                };

                string strWhereExchGroupSettle = getWhereCondition(objQueryParam_);

                // GroupColumnName is left null here, so getWhereCondition filters on book type
                // instead of group.
                objQueryParam = new Model.QueryParam()
                {
                    TableAlias = "BD",
                    ExchangeColumnName = "CEXCHCODE",
                    BookTypeColumnName = "BKTYPE",
                    SettleColumnName = "NSETTLNO"
                };

                string strWhereExchBookTypeSettle = getWhereCondition(objQueryParam);

                // Either result table having a positive first cell means billing already exists
                // for this settlement, whether by exchange and segment or by exchange, book type
                // and bill number.
                DataSet dsJVDetailsCount = new DAL.dalBillDataGeneration(CurrUserObj).getJVDetailsCount(strWhereExchGroupSettle, strWhereExchBookTypeSettle, getBillNo());
                if (dsJVDetailsCount.Tables[0].Rows.Count > 0)
                {
                    if (Convert.ToInt32(dsJVDetailsCount.Tables[0].Rows[0][0]) > 0)
                    {
                        strError = "Bill Generation has been completed for the selected settlement";
                        return strError;
                    }
                }
                if (dsJVDetailsCount.Tables[1].Rows.Count > 0)
                {
                    if (Convert.ToInt32(dsJVDetailsCount.Tables[1].Rows[0][0]) > 0)
                    {
                        strError = "Bill Generation has been completed for the selected settlement";
                        return strError;
                    }
                }

                string errorMessage = string.Empty;
                // Copies the entity into a book detail record, using FromDate for the voucher,
                // transaction and end dates and the entity's Number as the voucher number text.
                Model.tblExchBookDtl objeEBD = new Model.tblExchBookDtl();
                objeEBD.CEXCHCODE = _objBillDataGenerationEntity.ExchangeName;
                objeEBD.CGROUPCODE = _objBillDataGenerationEntity.GroupCode;
                objeEBD.NSETTLEMENT = _objBillDataGenerationEntity.Settlement;
                objeEBD.CGROUPNAME = _objBillDataGenerationEntity.BookType;
                objeEBD.SERIESCODE = _objBillDataGenerationEntity.SeriesCode;
                objeEBD.JVNUMBER = _objBillDataGenerationEntity.Number.ToString();
                objeEBD.DJVDATE = _objBillDataGenerationEntity.FromDate;
                objeEBD.DTRANDATE = _objBillDataGenerationEntity.FromDate;
                objeEBD.DENDDATE = _objBillDataGenerationEntity.FromDate;
                objeEBD.AccountCode = _objBillDataGenerationEntity.LevelCode1;
                objeEBD.CSUBBROKCODE2 = _objBillDataGenerationEntity.LevelCode2;
                objeEBD.CSUBBROKCODE3 = _objBillDataGenerationEntity.LevelCode3;
                objeEBD.CSUBBROKCODE4 = _objBillDataGenerationEntity.LevelCode4;
                objeEBD.Narration1 = _objBillDataGenerationEntity.Narration1;
                objeEBD.Narration2 = _objBillDataGenerationEntity.Narration2;
                objeEBD.Narration3 = _objBillDataGenerationEntity.Narration3;
                objeEBD.Narration4 = _objBillDataGenerationEntity.Narration4;
                objeEBD.NCOUNTER = 0;

                DataTable dtSubBrokerage = new DataTable();
                new DAL.dalSubBrokPosting(CurrUserObj).getSubBrokerage(objeEBD, 1, "", 1, 0, 0, System.DateTime.Today, System.DateTime.Today, ref errorMessage, out dtSubBrokerage);
            }

            if (this._objBillDataGenerationEntity.SubscriptionEnable == true)
            {
                nFlag = 58;
                // The subscription code is quote-escaped before it is embedded in the SQL text.
                string strSubscription = string.Format("Select CLTCODE,SUBMENU FROM CMBILLPARTY WHERE CLTCODE='{0}' AND (SUBMENU='SUAMC' OR CONVERT(VARCHAR,nSUBSCRIPTIONAMT)>0)", SqlQuote(_objBillDataGenerationEntity.SubscriptionCode));

                DataTable dtSubscription = new BLL.bllBillDataGeneration(CurrUserObj).getClientInfoDataTable(strSubscription, nFlag);
                if (dtSubscription.Rows.Count > 0)
                {
                    // A row with a null Status passes. A non-null Status passes only when it trims
                    // to "A" or "S", and no row at all is a failure.
                    if (dtSubscription.Rows[0]["Status"] != DBNull.Value)
                        if (Convert.ToString(dtSubscription.Rows[0]["Status"]).Trim() != "A" & Convert.ToString(dtSubscription.Rows[0]["Status"]).Trim() != "S")
                        {
                            strError = "Selected Code does not have Subscription.";
                            return strError;
                        }
                }
                else
                {
                    strError = "Selected Code does not have Subscription.";
                    return strError;
                }
            }

            if (strError == string.Empty)
            {
                // Reached only when every enabled check above passed, so the generation procedures
                // run for this entity.
                strError = new BLL.bllBillDataGeneration(CurrUserObj).ExecuteProcedures(_objBillDataGenerationEntity, FinPosting);
            }
            return strError;
        }

        /// <summary>
        /// Emits three " AND alias.column='value'" clauses: exchange, then group or book type, then
        /// settlement. For alias BP, exchange E1, group G1 and settlement 5, it yields " AND
        /// BP.CEXCHCODE='E1' AND BP.CGROUPCODE='G1' AND BP.NSETTLEMENT='5'".
        /// </summary>
        private string getWhereCondition(Model.QueryParam _objQueryParam)
        {
            string strWhere = "";
            strWhere = string.Format(" AND {0}.{1}='{2}'", _objQueryParam.TableAlias, _objQueryParam.ExchangeColumnName, SqlQuote(_objBillDataGenerationEntity.ExchangeName));
            if (_objQueryParam.GroupColumnName != null)
                strWhere += string.Format(" AND {0}.{1}='{2}'", _objQueryParam.TableAlias, _objQueryParam.GroupColumnName, SqlQuote(_objBillDataGenerationEntity.GroupCode));
            else
                strWhere += string.Format(" AND {0}.{1}='{2}'", _objQueryParam.TableAlias, _objQueryParam.BookTypeColumnName, SqlQuote(_objBillDataGenerationEntity.BookType));

            strWhere += string.Format(" AND {0}.{1}='{2}'", _objQueryParam.TableAlias, _objQueryParam.SettleColumnName, SqlQuote(Convert.ToString(_objBillDataGenerationEntity.Settlement)));
            return strWhere;
        }

        /// <summary>
        /// For codes A, B, C and D the result is "'A','B','C','D'". A null code becomes '', because
        /// string.Format writes null as empty text.
        /// </summary>
        private string GetLevelCode_Where()
        {
            string strBillType = string.Empty;
            strBillType = string.Format("'{0}'", SqlQuote(_objBillDataGenerationEntity.LevelCode1));
            strBillType += string.Format(",'{0}'", SqlQuote(_objBillDataGenerationEntity.LevelCode2));
            strBillType += string.Format(",'{0}'", SqlQuote(_objBillDataGenerationEntity.LevelCode3));
            strBillType += string.Format(",'{0}'", SqlQuote(_objBillDataGenerationEntity.LevelCode4));

            return strBillType;
        }

        /// <summary>
        /// Doubles each single quote so a value stays inside its SQL string literal, e.g. A'B
        /// becomes A''B. A null input stays null.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns each level code that has no CLTCODE row, each followed by ", ", or an empty
        /// string when all four are found. A code repeated across levels is listed once per level.
        /// </summary>
        private string fnGetLedgerAccountNames(DataTable _dtClientInfo)
        {
            string errorMessage = string.Empty;
            DataRow[] dRows = null;
            dRows = _dtClientInfo.Select(string.Format("CLTCODE='{0}'", _objBillDataGenerationEntity.LevelCode1));
            if (dRows.Length == 0) errorMessage = _objBillDataGenerationEntity.LevelCode1 + ", ";

            dRows = _dtClientInfo.Select(string.Format("CLTCODE='{0}'", _objBillDataGenerationEntity.LevelCode2));
            if (dRows.Length == 0) errorMessage += _objBillDataGenerationEntity.LevelCode2 + ", ";

            dRows = _dtClientInfo.Select(string.Format("CLTCODE='{0}'", _objBillDataGenerationEntity.LevelCode3));
            if (dRows.Length == 0) errorMessage += _objBillDataGenerationEntity.LevelCode3 + ", ";

            dRows = _dtClientInfo.Select(string.Format("CLTCODE='{0}'", _objBillDataGenerationEntity.LevelCode4));
            if (dRows.Length == 0) errorMessage += _objBillDataGenerationEntity.LevelCode4 + ", ";

            return errorMessage;
        }

        /// <summary>
        /// Requires each level code to have at least one row, since it reads the first match
        /// directly. Status values "A" and "S" count as active, while a null Status converts to
        /// empty text and is reported as inactive.
        /// </summary>
        private string fnGetLedgerAccountNames_Active(DataTable _dtClientInfo)
        {
            string errorMessage = string.Empty;
            DataRow[] dRows = null;
            dRows = _dtClientInfo.Select(string.Format("CLTCODE='{0}'", _objBillDataGenerationEntity.LevelCode1));
            if (Convert.ToString(dRows[0]["Status"]).Trim() != "A" & Convert.ToString(dRows[0]["Status"]).Trim() != "S") errorMessage = _objBillDataGenerationEntity.LevelCode1 + ", ";

            dRows = _dtClientInfo.Select(string.Format("CLTCODE='{0}'", _objBillDataGenerationEntity.LevelCode2));
            if (Convert.ToString(dRows[0]["Status"]).Trim() != "A" & Convert.ToString(dRows[0]["Status"]).Trim() != "S") errorMessage += _objBillDataGenerationEntity.LevelCode2 + ", ";

            dRows = _dtClientInfo.Select(string.Format("CLTCODE='{0}'", _objBillDataGenerationEntity.LevelCode3));
            if (Convert.ToString(dRows[0]["Status"]).Trim() != "A" & Convert.ToString(dRows[0]["Status"]).Trim() != "S") errorMessage += _objBillDataGenerationEntity.LevelCode3 + ", ";

            dRows = _dtClientInfo.Select(string.Format("CLTCODE='{0}'", _objBillDataGenerationEntity.LevelCode4));
            if (Convert.ToString(dRows[0]["Status"]).Trim() != "A" & Convert.ToString(dRows[0]["Status"]).Trim() != "S") errorMessage += _objBillDataGenerationEntity.LevelCode4 + ", ";

            return errorMessage;
        }

        /// <summary>
        /// Pads the series code with spaces to five characters and the number with zeros to seven.
        /// Series "AB" with number 42 gives " AND BD.BILLNO='AB   0000042'". A series longer than
        /// five characters is kept whole, since PadRight never truncates.
        /// </summary>
        private string getBillNo()
        {
            string strWhereExchBookTypeSettleBill = " AND BD.BILLNO=";
            string strBillNo = _objBillDataGenerationEntity.SeriesCode.PadRight(5, ' ');
            strBillNo += Convert.ToString(_objBillDataGenerationEntity.Number).PadLeft(7, '0');
            strWhereExchBookTypeSettleBill += string.Format("'{0}'", SqlQuote(strBillNo));
            return strWhereExchBookTypeSettleBill;
        }
    }

    
}
