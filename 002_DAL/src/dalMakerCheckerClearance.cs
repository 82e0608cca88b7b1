/*
 * Reads journal entries awaiting maker-checker clearance through the cashjournal component and
 * records a clearance decision through a stored procedure. The ldclasslibrary instance built in
 * the constructor is shared. Each public method calls DBConnection.Initconnection on it before
 * working and DBConnection.Kill in finally. The procedure name, the parameter names and the
 * success message are values returned by A.StringTable.Get. Reads throw on error, while the insert
 * returns either the success text or the exception message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    
   public class dalMakerCheckerClearance : DalDispose
        {
        /// <summary>
        /// InsertMakerChecker reassigns this from DBConnection.GetDatabase. getJVCheckerMakerData
        /// never reads it, so the constructor's DBHelper value is overwritten at the first insert.
        /// </summary>
        Microsoft.Practices.EnterpriseLibrary.Data.Database currDatabase;
       
        private modUser currUserObj;
      
        ldclasslibrary loldclasslibrary = null;
       
        directpayout.directpayout loldirectpayout = new directpayout.directpayout();



        string gcErrormessage = String.Empty;
       

      
            public dalMakerCheckerClearance(modUser vCurrUserObj)
        {
            currUserObj = vCurrUserObj;
            currDatabase = DBHelper.GetDatabase(currUserObj);
            loldclasslibrary = new ldclasslibrary();
            string lcErrormessage = DBConnection.Initconnection(currUserObj, loldclasslibrary, "");
        }

        public modUser CurrUserObj
        {
            get { return currUserObj; }
            set { currUserObj = value; }
        }

        public DataSet getJVCheckerMakerData(modMakerCheckerClearanceparam param)
        {
            DBConnection.Initconnection(currUserObj, loldclasslibrary, "");
            cashandjournal.cashjournal loldparameterload = new cashandjournal.cashjournal();
            DataSet ds = new DataSet();
            try
            {

                // The fixed arguments 1, 0 and the A.StringTable.Get(11384) value go to
                // getJournalcheckermaker, and the filters come from param. loldclasslibrary is
                // passed so that any failure can be read from its gcErrormessage.
                ds = loldparameterload.getJournalcheckermaker(param.tdStartdate, param.tdEnddate, 1, 0, A.StringTable.Get(11384), "", "", "", param.tnParticularexchange, param.tcExchangecode, param.tnEntirebranch, param.tcBranchcode, param.tnProductcode, Convert.ToString(param.tcProductfilter), loldclasslibrary, param.tnOnlySpecialjv, param.tnVoucherfilter, param.tcStartjvnumber, param.tcEndjvnumber, param.tcFiltercriteria);
                gcErrormessage = loldclasslibrary.gcErrormessage;
                // When HasErrorNoDet reports a failure, the message is raised as an exception, so
                // the caller never receives the DataSet from a failed read.
                if (ErrorHelper.HasErrorNoDet(gcErrormessage))
                {

                    throw new Exception(gcErrormessage);
                }
            }
            catch
            {
                // The bare rethrow keeps the original stack trace, and the finally block still
                // runs Kill before the exception leaves.
                throw;
            }
            finally
            {
                DBConnection.Kill(loldclasslibrary);
            }
            return ds;
        }


        public string InsertMakerChecker(int indeleteanswer, string icjvdetail)
        {
            string lcInsertMakerChecker;
            string lnRowreturn = null;
            string lcSpName = null;
            DBConnection.Initconnection(currUserObj, loldclasslibrary, "");
            DbCommand InsertCommand = null;
            try
            {
                currDatabase = DBConnection.GetDatabase(currUserObj);
                lcSpName = A.StringTable.Get(529109);
                InsertCommand = currDatabase.GetStoredProcCommand(lcSpName);


                currDatabase.AddInParameter(InsertCommand, A.StringTable.Get(10783), DbType.String, currUserObj.FirmNumber.Trim());


                // Remove(4) truncates FinancialYear to its first four characters and throws for
                // shorter values. The catch below turns that into the returned text.
                currDatabase.AddInParameter(InsertCommand, A.StringTable.Get(10808), DbType.String, currUserObj.FinancialYear.Remove(4));
                // The int indeleteanswer is bound with DbType.String.
                currDatabase.AddInParameter(InsertCommand, A.StringTable.Get(529144), DbType.String, indeleteanswer);
                currDatabase.AddInParameter(InsertCommand, A.StringTable.Get(529173), DbType.String, icjvdetail);

                // The row count in res is not inspected, so success is reported whenever
                // ExecuteNonQuery does not throw.
                int res = currDatabase.ExecuteNonQuery(InsertCommand);
                lnRowreturn = A.StringTable.Get(529194);
                lcInsertMakerChecker = lnRowreturn.ToString();
                return lcInsertMakerChecker;
            }
            catch (Exception ex)
            {
                // Failures are returned rather than thrown, so callers must compare the returned
                // text with the success text to detect an error.
                return (ex.Message.ToString());
            }
            finally
            {
                // Runs on both paths: Kill first, then disposal of the command if it was created.
                DBConnection.Kill(loldclasslibrary);
                if (InsertCommand != null)
                    InsertCommand.Dispose();
            }
        }

    }
}
