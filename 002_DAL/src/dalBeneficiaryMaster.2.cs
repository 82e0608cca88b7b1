namespace DAL
{
    using System;
    using System.Data;
    using System.Data.Common;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Model;

    public partial class dalBeneficiaryMaster : DalDispose
    {
        private Database db;
        private Model.modUser currUserObj;

        /// <summary>
        /// The database is chosen from the user, so each instance works against that user's
        /// connection.
        /// </summary>
        public dalBeneficiaryMaster(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            this.db = DBHelper.GetDatabase(this.CurrUserObj);
        }

        private Model.modUser CurrUserObj
        {
            set { this.currUserObj = value; }
            get { return this.currUserObj; }
        }


        /// <summary>
        /// Returns every non-'0' account for the firm with a count query when vRecordnumber is
        /// null, one account by id and code when SearchRecord is set, or else at most vRecordnumber
        /// accounts. Count is always 0.
        /// </summary>
        public DataSet GetBeneficiaryMaster(int? vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, String lcBendpid, String lcBendpcode)
        {
            DataSet ds = new DataSet();
            DbCommand cmd = null;
            string sql = string.Empty;
            try
            {
                Count = 0; //since how this function is used we are not taking care of it
                sql = sp.ModuleSPs.agPledgeOut_GetBeneficiaryMaster;

                sql += "FIRMNUMBER, FINANCIALYEAR, ,";

                sql += "SEGMENTNAME, ICBENDPCODE, ICBENDPID, ICDESCRIPTION, ICMARGINEXCHANGECODE,   NPLEDGEACCOUNT, NCMACCOUNT, NBFCAPPROVEDSCRIPS, NPRODUCTCODE, ";

                sql += "";
                if (vRecordnumber == null)
                {
                    sql = sql + " from TBL_BENDP where FIRMNUMBER=:FirmNumber";
                    sql += " and FINANCIALYEAR like '%'";
                    sql += " and ICBENDPCODE not in ('0')";
                    if (AllRecords == false)
                    {
                        sql += " and SEGMENTNAME like '%'";
                    }

                    // The LIKE '%' filters match any value but not NULL, so rows with a NULL
                    // FINANCIALYEAR, or a NULL SEGMENTNAME when AllRecords is false, are left out.
                    sql = DBHelper.QueryCreator(sql
                        , " select count(*) from TBL_BENDP where FIRMNUMBER=:CountFirmNumber");
                }
                else
                {
                    // SearchRecord only counts when vRecordnumber has a value; the search has no
                    // row cap and keeps accounts with code '0'.
                    if (SearchRecord)
                    {
                        sql = sql + " from TBL_BENDP where FIRMNUMBER=:FirmNumber";
                        sql += " and FINANCIALYEAR like '%'";

                        sql = sql + " and ICBENDPID  =:Bendpid  and  ICBENDPCODE  =:Bendpcode";

                    }
                    else
                    {
                        sql = sql + " from TBL_BENDP where FIRMNUMBER=:FirmNumber";
                        sql += " and FINANCIALYEAR like '%'";

                        // ROWNUM caps the rows returned, e.g. 50 gives at most 50; with no ORDER
                        // BY, which rows come back is not fixed.
                        sql = sql + " AND ICBENDPCODE Not in ('0') and ROWNUM <= " + vRecordnumber.ToString();
                    }
                }
                cmd = db.GetSqlStringCommand(sql);
                // Both cursors are added on every path, even when the query has no count part.
                DBHelper.AddCursor(ref cmd, "DATANEW");
                DBHelper.AddCursor(ref cmd, "DATACOUNT");
                db.AddInParameter(cmd, "FirmNumber", System.Data.DbType.String, this.CurrUserObj.FirmNumber);
                // Only the placeholders in the chosen query get parameters; adding Bendpid or
                // Bendpcode to the other queries would not match their text.
                if (vRecordnumber == null)
                {
                    // The count query has its own placeholder, so it gets its own parameter, added
                    // after FirmNumber in placeholder order.
                    db.AddInParameter(cmd, "CountFirmNumber", System.Data.DbType.String, this.CurrUserObj.FirmNumber);
                }
                else if (SearchRecord)
                {
                    db.AddInParameter(cmd, "Bendpid", System.Data.DbType.String, lcBendpid);
                    db.AddInParameter(cmd, "Bendpcode", System.Data.DbType.String, lcBendpcode);
                }

                ds = db.ExecuteDataSet(cmd);

                return ds;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Adds, updates or deletes one account by UserAction and returns "Success" or the
        /// exception message.
        /// </summary>
        public String GetBeneficiaryDetails(Model.BeneficiaryMasterParam vBeneficiaryMasterParam, string UserAction)
        {
            String returnValue = null;
            DbCommand cmd = null;

            try
            {
                string LogString = " Segment_ID := " + vBeneficiaryMasterParam.icbendpcode + ", Client_ID:= " + vBeneficiaryMasterParam.icbendpid + "  Useraction=" + UserAction;
                dalLDClassLibrary dalinitObj = new dalLDClassLibrary(this.CurrUserObj);
                // The history entry is written before the command runs, so an action that later
                // fails is still logged; if logging throws, no command runs.
                dalinitObj.OptionHistory("Add Beneficiary ", LogString, 1191, "", "", "", 0, true, 1);

                // The action names are matched case-sensitively; any other value leaves cmd null,
                // so the call below fails and its message is returned.
                if (UserAction == "ADD")
                {
                    cmd = db.GetStoredProcCommand(sp.ModuleSPs.addmodifyBeneficiaryMaster);


                    db.AddInParameter(cmd, "cFirmNumber", System.Data.DbType.String, vBeneficiaryMasterParam.icfirmnumber);
                    db.AddInParameter(cmd, "cFinancialyear", System.Data.DbType.String, vBeneficiaryMasterParam.icfinancialyear);
                    db.AddInParameter(cmd, "cBendpcode", System.Data.DbType.String, vBeneficiaryMasterParam.icbendpcode);
                    db.AddInParameter(cmd, "cBendpid", System.Data.DbType.String, vBeneficiaryMasterParam.icbendpid);
                    db.AddInParameter(cmd, "cDescription", System.Data.DbType.String, vBeneficiaryMasterParam.icdescription);
                    db.AddInParameter(cmd, "cMarginAccount", System.Data.DbType.String, vBeneficiaryMasterParam.icmarginaccount);
                    db.AddInParameter(cmd, "cSegment", System.Data.DbType.String, vBeneficiaryMasterParam.icsegment);
                    // Only ADD passes nProductCode; UPDATE leaves the product code out.
                    db.AddInParameter(cmd, "nProductCode", System.Data.DbType.Double, vBeneficiaryMasterParam.inproductcode);
                    db.AddInParameter(cmd, "nNbfcApprovedScrips", System.Data.DbType.Double, vBeneficiaryMasterParam.innbfcapprovedscrips);
                    db.AddInParameter(cmd, "cMarginExchangeCode", System.Data.DbType.String, vBeneficiaryMasterParam.icmarginexchangecode);
                    db.AddInParameter(cmd, "nPledgeAccount", System.Data.DbType.Double, vBeneficiaryMasterParam.inpledgeaccount);
                    db.AddInParameter(cmd, "nCmAccount", System.Data.DbType.Double, vBeneficiaryMasterParam.incmaccount);
                }
                else if (UserAction == "UPDATE")
                {
                    cmd = db.GetStoredProcCommand(sp.ModuleSPs.updateBeneficiaryMaster);
                    db.AddInParameter(cmd, "cFirmNumber", System.Data.DbType.String, vBeneficiaryMasterParam.icfirmnumber);
                    db.AddInParameter(cmd, "cFinancialyear", System.Data.DbType.String, vBeneficiaryMasterParam.icfinancialyear);
                    db.AddInParameter(cmd, "cBendpcode", System.Data.DbType.String, vBeneficiaryMasterParam.icbendpcode);
                    db.AddInParameter(cmd, "cBendpid", System.Data.DbType.String, vBeneficiaryMasterParam.icbendpid);
                    db.AddInParameter(cmd, "cDescription", System.Data.DbType.String, vBeneficiaryMasterParam.icdescription);
                    db.AddInParameter(cmd, "cMarginAccount", System.Data.DbType.String, vBeneficiaryMasterParam.icmarginaccount);
                    db.AddInParameter(cmd, "cSegment", System.Data.DbType.String, vBeneficiaryMasterParam.icsegment);
                    db.AddInParameter(cmd, "nNbfcApprovedScrips", System.Data.DbType.Double, vBeneficiaryMasterParam.innbfcapprovedscrips);
                    db.AddInParameter(cmd, "cMarginExchangeCode", System.Data.DbType.String, vBeneficiaryMasterParam.icmarginexchangecode);
                    db.AddInParameter(cmd, "nPledgeAccount", System.Data.DbType.Double, vBeneficiaryMasterParam.inpledgeaccount);
                    db.AddInParameter(cmd, "nCmAccount", System.Data.DbType.Double, vBeneficiaryMasterParam.incmaccount);
                }
                else if (UserAction == "DELETE")
                {
                    cmd = db.GetStoredProcCommand(sp.ModuleSPs.deleteBeneficiaryMaster);
                    db.AddInParameter(cmd, "cFirmNumber", System.Data.DbType.String, vBeneficiaryMasterParam.icfirmnumber);
                    db.AddInParameter(cmd, "cFinancialyear", System.Data.DbType.String, vBeneficiaryMasterParam.icfinancialyear);
                    db.AddInParameter(cmd, "cBendpcode", System.Data.DbType.String, vBeneficiaryMasterParam.icbendpcode);
                    db.AddInParameter(cmd, "cBendpid", System.Data.DbType.String, vBeneficiaryMasterParam.icbendpid);
                }
                db.ExecuteNonQuery(cmd);
                returnValue = "Success";
                return returnValue;
            }
            catch (Exception e)
            {
                // Errors are not rethrown; callers must check for "Success" instead.
                returnValue = e.Message;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            return returnValue;
        }
    }
}
