/*
 * Reads and maintains debarred-entity records for the current user's firm. Each instance is bound
 * to one user, and that user picks the database and supplies the firm number used to filter every
 * query. The two read methods build a SELECT that joins client master rows in GLOBALSEGMENT to
 * DEBARRED_ENTITY and looks up four code descriptions, then return a DataSet. The update method
 * sends a record to a single stored procedure, where a FunctionType value selects add, modify or
 * delete. Every public method first writes a "Started" history entry through dalLDClassLibrary and
 * only then touches the database.
 */
using System;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using Model.Paramaters;

namespace DAL
{
    public partial class dalDebarredEntity
    {
        #region [Variables]
        /// <summary>
        /// Database chosen for the current user in the constructor. Every command in this class is
        /// built and run through it.
        /// </summary>
        private Database _objDb;
        /// <summary>
        /// User passed to the constructor. Its FirmNumber scopes every query, and it is also handed
        /// to DBHelper and dalLDClassLibrary.
        /// </summary>
        private Model.modUser _CurrUserObj;
        #endregion

        #region [Constructor]
        /// <summary>
        /// The user is stored before the database is looked up, because GetDatabase reads it
        /// through the CurrUserObj property.
        /// </summary>
        public dalDebarredEntity(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            _objDb = DBHelper.GetDatabase(CurrUserObj);
        }
        #endregion

        #region [Properties]
        private Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        #endregion

        #region [Methods]
        public DataSet getDebarredEntity(int? vRecordnumber, Boolean AllRecords, string tcOptionType, out int Count)
        {
            #region [LDCL]
            // The history text includes tcOptionType only when AllRecords is true. With AllRecords
            // false it reads "Function : getDebarredEntity()  AllRecords=False".
            string vUserQueryString = "Function : getDebarredEntity() " +
                                                ((AllRecords == false) ? " AllRecords=False" : " tcOptionType=" + tcOptionType + " AllRecords=True");

            dalLDClassLibrary vobjCL = new dalLDClassLibrary(CurrUserObj);
            // This logging call sits outside the try block, so if it throws, no command has been
            // created yet.
            vobjCL.OptionHistory("FUNCTION", vUserQueryString, 1358, "Started", "", "", 0, true);
            #endregion
            DataSet ds = new DataSet();
            DbCommand cmd = null;
            StringBuilder sbQuery = new StringBuilder();
            String QString = String.Empty;
            try
            {
                // Count is set to zero here and never changed later, so callers always get 0 back.
                Count = 0;
                sbQuery.Append("SELECT GLOBALSEGMENT.FIRM_NUMBER,GLOBALSEGMENT.ENTITY_CLIENT_CODE, ");
                sbQuery.Append("GLOBALSEGMENT.CLIENT_LAST_NAME, ");
                sbQuery.Append("GLOBALSEGMENT.CLIENT_MIDDLE_NAME, GLOBALSEGMENT.CLIENT_FIRST_NAME ");
                sbQuery.Append(",DEBARRED_ENTITY.DEBARRED_CD, DEBARRED_ENTITY.DEBARRED_TYPE, DEBARRED_ENTITY.FROM_DT ");
                sbQuery.Append(",DEBARRED_ENTITY.TO_DT, DEBARRED_ENTITY.REASON ");
                // A CASE with no ELSE: the ACTION_BY column shows OTH_ACTION_BY when ACTION_BY is
                // 'O' and NULL for any other code. The raw OTH_ACTION_BY is also selected
                // separately.
                sbQuery.Append(",CASE ACTION_BY ");
                sbQuery.Append(" WHEN 'O' THEN OTH_ACTION_BY ");
                sbQuery.Append(" END	ACTION_BY ");
                sbQuery.Append(",DEBARRED_ENTITY.OTH_ACTION_BY, DEBARRED_ENTITY.ENTRY_BASIS, DEBARRED_ENTITY.ENTRY_BASIS_DESC ");
                sbQuery.Append(",DEBARRED_ENTITY.ORDER_SRC, DEBARRED_ENTITY.ORDER_NO, DEBARRED_ENTITY.ORDER_DT ");
                sbQuery.Append(",DEBARRED_ENTITY.PENALTY, DEBARRED_ENTITY.DEBAR_ADDRESS1 ");
                sbQuery.Append(",DEBARRED_ENTITY.DEBAR_ADDRESS2, DEBARRED_ENTITY.DEBAR_ADDRESS3 ");
                sbQuery.Append(",DEBARRED_ENTITY.DEBAR_CITY, DEBARRED_ENTITY.DEBAR_PINCODE, DEBARRED_ENTITY.DEBAR_PHONE1 ");
                sbQuery.Append(",DEBARRED_ENTITY.DEBAR_PHONE2 ");
                sbQuery.Append(",DEBARRED_ENTITY.CLIENT_CODE, DEBARRED_ENTITY.CLIENT_NAME, DEBARRED_ENTITY.BRANCH_CD ");
                sbQuery.Append(",DEBARRED_ENTITY.EXCHG_CD, DEBARRED_ENTITY.SEGMENT_CD, DEBARRED_ENTITY.BNKACC_NO ");
                sbQuery.Append(",DEBARRED_ENTITY.MEM_REG_NO ");
                sbQuery.Append(",DEBARRED_ENTITY.DATE_OF_BIRTH, DEBARRED_ENTITY.PAN_NO, DEBARRED_ENTITY.RAISED_BY ");
                sbQuery.Append(",DEBARRED_ENTITY.APPROVED_BY, DEBARRED_ENTITY.REMARKS, DEBARRED_ENTITY.D_CD ");
                sbQuery.Append(",DEBARRED_ENTITY.IC_ORD_NO, DEBARRED_ENTITY.IC_ORD_EFF_DATE ");
                sbQuery.Append(",c1.Comm_Desc as DEBARRED_TYPE_DESC, c2.Comm_Desc as ACTION_BY_DESC ");
                sbQuery.Append(",c3.Comm_Desc as BANK_AC_TYPE_DESC, c4.Comm_Desc as IC_ORI_DOCUMENT_TYPE_DESC ");

                sbQuery.Append(" FROM GLOBALSEGMENT ");
                sbQuery.Append("INNER JOIN DEBARRED_ENTITY ON GLOBALSEGMENT.ENTITY_CLIENT_CODE = DEBARRED_ENTITY.CLIENT_CODE AND GLOBALSEGMENT.FIRM_NUMBER = DEBARRED_ENTITY.FIRM_NUMBER  ");
                // All four lookups are outer joins against the same view, so a debarred row with
                // an unmatched code is still returned, with a NULL description.
                sbQuery.Append(" LEFT OUTER JOIN VW_LD_COMM_CD_P C1 ON DEBARRED_ENTITY.DEBARRED_TYPE = C1.COMM_CD  ");
                sbQuery.Append(" LEFT OUTER JOIN VW_LD_COMM_CD_P C2 ON DEBARRED_ENTITY.ACTION_BY = C2.COMM_CD  ");
                sbQuery.Append(" LEFT OUTER JOIN VW_LD_COMM_CD_P C3 ON DEBARRED_ENTITY.BNKACC_NO = C3.COMM_CD  ");
                sbQuery.Append(" LEFT OUTER JOIN VW_LD_COMM_CD_P C4 ON DEBARRED_ENTITY.SEGMENT_CD = C4.COMM_CD ");
                // "WHERE 1=1" lets every later filter start with AND, whichever branch appends it.
                sbQuery.Append("WHERE 1=1 AND GLOBALSEGMENT.ENTITY_CLIENT_CODE IS NOT NULL AND GLOBALSEGMENT.MAIN_ENTITY='Y' ");

                // With no record number this is a list query. With a number it fetches a single
                // DEBARRED_CD and skips the date filter and the ordering, so AllRecords has no
                // effect in that case.
                if (!vRecordnumber.HasValue)
                {
                    sbQuery.Append("AND GLOBALSEGMENT.FIRM_NUMBER = '" + CurrUserObj.FirmNumber + "' ");
                    if (AllRecords == false)
                        sbQuery.Append("AND DEBARRED_ENTITY.TO_DT >= TRUNC(SYSDATE) ");
                    // The base query and a trailing firm filter plus ORDER BY on DEBARRED_CD are
                    // passed to DBHelper.QueryCreator as two separate pieces, and its result is
                    // the SQL that gets run.
                    string[] sSortingStrings = { sbQuery.ToString(), " AND DEBARRED_ENTITY.FIRM_NUMBER = '" + CurrUserObj.FirmNumber + "'  order by DEBARRED_ENTITY.DEBARRED_CD" };
                    QString = DBHelper.QueryCreator(sSortingStrings);

                }
                    else
                    {
                        // The number is appended unquoted, so vRecordnumber 42 gives "AND
                        // DEBARRED_ENTITY.DEBARRED_CD =42". This branch filters the firm on
                        // DEBARRED_ENTITY only, while the join keeps GLOBALSEGMENT on the same
                        // firm.
                        sbQuery.Append("AND DEBARRED_ENTITY.FIRM_NUMBER = '" + CurrUserObj.FirmNumber + "' AND DEBARRED_ENTITY.DEBARRED_CD =" + vRecordnumber);
                        QString = sbQuery.ToString();
                    }

                cmd = _objDb.GetSqlStringCommand(QString);
                // Both named cursors are added before execution. The criteria search below adds
                // only CUR_REF.
                DBHelper.AddCursor(ref cmd, "CUR_REF");
                DBHelper.AddCursor(ref cmd, "CUR_REF2");
                // There is no catch block, so database errors reach the caller. The finally block
                // still disposes the command.
                ds = _objDb.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }

            return ds;
        }

        public String UpdateDebarredEntity(DebarredEntityParam vDebarredParam, String UserAction)
        {
            String Result = null;
            DbCommand objCmd = null;

            try
            {
                #region [LDCL]
                // Any UserAction other than "Save" or "Delete" is logged as "Modified".
                string vUserQueryString = "Function : UpdateDebarredEntity() DebarredCode=" + vDebarredParam.DebarredCode +
                                                    (UserAction == "Save" ? " Added" : (UserAction == "Delete" ? " Deleted" : " Modified"));

                dalLDClassLibrary vobjCL = new dalLDClassLibrary(CurrUserObj);
                // Unlike the read methods, the logging call here is inside the try, so a logging
                // failure also comes back as the returned message.
                vobjCL.OptionHistory("FUNCTION", vUserQueryString, 1358, "Started", "", "", 0, true);
                #endregion

                // All three actions call this one procedure. Only the FunctionType value differs:
                // DEBENTRY for Save, DEBENTRYMODIFY for Edit, DEBENTRYDEL for Delete.
                string StrSql = "Billions..Sp_LDIncentiveFunctions";
                if (UserAction == "Save") { objCmd = _objDb.GetStoredProcCommand(StrSql); _objDb.AddInParameter(objCmd, "FunctionType", DbType.String, "DEBENTRY"); }
                else
                {
                    if (UserAction == "Edit")
                    {
                        objCmd = _objDb.GetStoredProcCommand(StrSql);
                        _objDb.AddInParameter(objCmd, "FunctionType", DbType.String, "DEBENTRYMODIFY");
                        // Only on Edit, a blank or whitespace PAN is replaced with a fixed value
                        // before it is bound. Save and Delete send panNumber as given.
                        if (string.IsNullOrWhiteSpace(vDebarredParam.panNumber))
                            vDebarredParam.panNumber = "AAAAA0000A";
                    }
                    else if (UserAction == "Delete") { objCmd = _objDb.GetStoredProcCommand(StrSql); _objDb.AddInParameter(objCmd, "FunctionType", DbType.String, "DEBENTRYDEL"); }
                }

                // The same full parameter list is bound for every action, Delete included, so the
                // procedure always receives every field.
                _objDb.AddInParameter(objCmd, "FirmNumber_IN", DbType.String, vDebarredParam.FirmNumber);
                _objDb.AddInParameter(objCmd, "DebarredCode_IN", DbType.String, vDebarredParam.DebarredCode);
                _objDb.AddInParameter(objCmd, "AccountName_IN", DbType.String, vDebarredParam.AccountName);
                _objDb.AddInParameter(objCmd, "address1_IN", DbType.String, vDebarredParam.address1);
                _objDb.AddInParameter(objCmd, "address2_IN", DbType.String, vDebarredParam.address2);
                _objDb.AddInParameter(objCmd, "address3_IN", DbType.String, vDebarredParam.address3);
                _objDb.AddInParameter(objCmd, "city_IN", DbType.String, vDebarredParam.city);
                // An empty or null pincode is sent as 0. "560001" becomes 560001. Non-numeric text
                // makes Convert.ToInt32 throw, and the catch returns that message.
                _objDb.AddInParameter(objCmd, "pincode_IN", DbType.Int32, (String.IsNullOrEmpty(vDebarredParam.pincode) ? 0 : Convert.ToInt32(vDebarredParam.pincode)));
                _objDb.AddInParameter(objCmd, "phone1_IN", DbType.String, vDebarredParam.phone1);
                _objDb.AddInParameter(objCmd, "phone2_IN", DbType.String, vDebarredParam.phone2);
                _objDb.AddInParameter(objCmd, "startDate_IN", DbType.Date, vDebarredParam.startDate);
                _objDb.AddInParameter(objCmd, "endDate_IN", DbType.Date, vDebarredParam.endDate);
                _objDb.AddInParameter(objCmd, "panNumber_IN", DbType.String, vDebarredParam.panNumber);
                _objDb.AddInParameter(objCmd, "firstName_IN", DbType.String, vDebarredParam.firstName);
                _objDb.AddInParameter(objCmd, "middleName_IN", DbType.String, vDebarredParam.middleName);
                _objDb.AddInParameter(objCmd, "lastName_IN", DbType.String, vDebarredParam.lastName);
                _objDb.AddInParameter(objCmd, "reason_IN", DbType.String, vDebarredParam.reason);
                _objDb.AddInParameter(objCmd, "debarmentactionby_IN", DbType.String, vDebarredParam.debarmentactionby);
                _objDb.AddInParameter(objCmd, "otherdebarmentactionby_IN", DbType.String, vDebarredParam.otherdebarmentactionby);
                _objDb.AddInParameter(objCmd, "debarredentrybasis_IN", DbType.String, vDebarredParam.debarredentrybasis);
                _objDb.AddInParameter(objCmd, "ordersource_IN", DbType.String, vDebarredParam.ordersource);
                _objDb.AddInParameter(objCmd, "orderno_IN", DbType.String, vDebarredParam.orderno);
                _objDb.AddInParameter(objCmd, "orderdate_IN", DbType.Date, vDebarredParam.orderdate);
                _objDb.AddInParameter(objCmd, "penalty_IN", DbType.String, vDebarredParam.penalty);
                _objDb.AddInParameter(objCmd, "clientcode_IN", DbType.String, vDebarredParam.clientcode);
                _objDb.AddInParameter(objCmd, "bankaccountnumber_IN", DbType.String, vDebarredParam.bankaccountnumber);
                _objDb.AddInParameter(objCmd, "registrationnumber_IN", DbType.String, vDebarredParam.registrationnumber);
                _objDb.AddInParameter(objCmd, "dateofbirth_IN", DbType.Date, vDebarredParam.dateofbirth);
                _objDb.AddInParameter(objCmd, "raisedby_IN", DbType.String, vDebarredParam.raisedby);
                _objDb.AddInParameter(objCmd, "approvedby_IN", DbType.String, vDebarredParam.approvedby);
                _objDb.AddInParameter(objCmd, "remarks_IN", DbType.String, vDebarredParam.remarks);

                int IntCnt = _objDb.ExecuteNonQuery(objCmd);
                // Success is reported as this exact string, whatever the affected-row count is.
                // Callers compare against it to tell success from an error message.
                Result = "Properly executed.";
            }
            catch (Exception e)
            {
                // Every exception is turned into its message text instead of being thrown, so the
                // caller must inspect the returned string.
                Result = e.Message;
            }
            finally
            {
                // The command is disposed on both the success and failure paths, and only if it
                // was created.
                if (objCmd != null) objCmd.Dispose();
            }

            return Result;
        }

        public DataSet getDebarredAccCriteria(string strSearchCriteria)
        {
            #region [LDCL]
            // Search criteria are not logged, only the function name.
            string vUserQueryString = "Function : getDebarredAccCriteria() ";

            dalLDClassLibrary vobjCL = new dalLDClassLibrary(CurrUserObj);
            vobjCL.OptionHistory("FUNCTION", vUserQueryString, 1358, "Started", "", "", 0, true);
            #endregion
            DataSet ds = new DataSet();
            DbCommand cmd = null;
            StringBuilder sbQuery = new StringBuilder();
            try
            {
                // The select list, joins and base filters match getDebarredEntity, so both methods
                // return the same columns.
                sbQuery.Append("SELECT GLOBALSEGMENT.FIRM_NUMBER,GLOBALSEGMENT.ENTITY_CLIENT_CODE, ");
                sbQuery.Append("GLOBALSEGMENT.CLIENT_LAST_NAME, ");
                sbQuery.Append("GLOBALSEGMENT.CLIENT_MIDDLE_NAME, GLOBALSEGMENT.CLIENT_FIRST_NAME ");
                sbQuery.Append(",DEBARRED_ENTITY.DEBARRED_CD, DEBARRED_ENTITY.DEBARRED_TYPE, DEBARRED_ENTITY.FROM_DT ");
                sbQuery.Append(",DEBARRED_ENTITY.TO_DT, DEBARRED_ENTITY.REASON ");
                sbQuery.Append(",CASE ACTION_BY ");
                sbQuery.Append(" WHEN 'O' THEN OTH_ACTION_BY ");
                sbQuery.Append(" END	ACTION_BY ");
                sbQuery.Append(",DEBARRED_ENTITY.OTH_ACTION_BY, DEBARRED_ENTITY.ENTRY_BASIS, DEBARRED_ENTITY.ENTRY_BASIS_DESC ");
                sbQuery.Append(",DEBARRED_ENTITY.ORDER_SRC, DEBARRED_ENTITY.ORDER_NO, DEBARRED_ENTITY.ORDER_DT ");
                sbQuery.Append(",DEBARRED_ENTITY.PENALTY, DEBARRED_ENTITY.DEBAR_ADDRESS1 ");
                sbQuery.Append(",DEBARRED_ENTITY.DEBAR_ADDRESS2, DEBARRED_ENTITY.DEBAR_ADDRESS3 ");
                sbQuery.Append(",DEBARRED_ENTITY.DEBAR_CITY, DEBARRED_ENTITY.DEBAR_PINCODE, DEBARRED_ENTITY.DEBAR_PHONE1 ");
                sbQuery.Append(",DEBARRED_ENTITY.DEBAR_PHONE2 ");
                sbQuery.Append(",DEBARRED_ENTITY.CLIENT_CODE, DEBARRED_ENTITY.CLIENT_NAME, DEBARRED_ENTITY.BRANCH_CD ");
                sbQuery.Append(",DEBARRED_ENTITY.EXCHG_CD, DEBARRED_ENTITY.SEGMENT_CD, DEBARRED_ENTITY.BNKACC_NO ");
                sbQuery.Append(",DEBARRED_ENTITY.MEM_REG_NO ");
                sbQuery.Append(",DEBARRED_ENTITY.DATE_OF_BIRTH, DEBARRED_ENTITY.PAN_NO, DEBARRED_ENTITY.RAISED_BY ");
                sbQuery.Append(",DEBARRED_ENTITY.APPROVED_BY, DEBARRED_ENTITY.REMARKS, DEBARRED_ENTITY.D_CD ");
                sbQuery.Append(",DEBARRED_ENTITY.IC_ORD_NO, DEBARRED_ENTITY.IC_ORD_EFF_DATE ");
                sbQuery.Append(",c1.Comm_Desc as DEBARRED_TYPE_DESC, c2.Comm_Desc as ACTION_BY_DESC ");
                sbQuery.Append(",c3.Comm_Desc as BANK_AC_TYPE_DESC, c4.Comm_Desc as IC_ORI_DOCUMENT_TYPE_DESC ");

                sbQuery.Append(" FROM GLOBALSEGMENT ");
                sbQuery.Append("INNER JOIN DEBARRED_ENTITY ON GLOBALSEGMENT.ENTITY_CLIENT_CODE = DEBARRED_ENTITY.CLIENT_CODE AND GLOBALSEGMENT.FIRM_NUMBER = DEBARRED_ENTITY.FIRM_NUMBER  ");
                sbQuery.Append(" LEFT OUTER JOIN VW_LD_COMM_CD_P C1 ON DEBARRED_ENTITY.DEBARRED_TYPE = C1.COMM_CD  ");
                sbQuery.Append(" LEFT OUTER JOIN VW_LD_COMM_CD_P C2 ON DEBARRED_ENTITY.ACTION_BY = C2.COMM_CD  ");
                sbQuery.Append(" LEFT OUTER JOIN VW_LD_COMM_CD_P C3 ON DEBARRED_ENTITY.BNKACC_NO = C3.COMM_CD  ");
                sbQuery.Append(" LEFT OUTER JOIN VW_LD_COMM_CD_P C4 ON DEBARRED_ENTITY.SEGMENT_CD = C4.COMM_CD ");
                sbQuery.Append("WHERE 1=1 AND GLOBALSEGMENT.ENTITY_CLIENT_CODE IS NOT NULL AND GLOBALSEGMENT.MAIN_ENTITY='Y' ");
                // The firm filter ends with a space and is the last fixed clause, so
                // strSearchCriteria is appended straight after it.
                sbQuery.Append("AND GLOBALSEGMENT.FIRM_NUMBER = '" + CurrUserObj.FirmNumber + "' ");
                // The criteria text is added verbatim. It must begin with AND (or another clause
                // that may follow a WHERE condition), and an empty string returns every debarred
                // entry for the firm with no date filter.
                sbQuery.Append(strSearchCriteria);
                cmd = _objDb.GetSqlStringCommand(sbQuery.ToString());
                DBHelper.AddCursor(ref cmd, "CUR_REF");
                // Errors propagate to the caller. The finally block only disposes the command.
                ds = _objDb.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null) cmd.Dispose(); 
            }
            return ds;
        }

        #endregion
    }
}
