/*
 * Narration and cheque bounce reason data access for one user, built on DalDispose. The
 * constructor stores the user and passes a new ldclasslibrary to DBConnection.Initconnection,
 * ignoring its result. ChqbouncemasterQuiry logs a history entry and returns SQL text over
 * getReasonmaster for the caller to run. ExProcNarrtionMast takes an action code and an OptionName
 * of NarrationMaster or ReasonMaster. It logs the change, binds the matching parameters to
 * ExProcNarratmast or ExProcReasnMast, and returns true or the exception message.
 */
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data.Common;
using System.Data;

namespace DAL
{
    public class dalNarrationMaster : DalDispose
    {

        /// <summary>
        /// Assigned from DBHelper inside ExProcNarrtionMast, not in the constructor.
        /// </summary>
        private Database DatabaseOne;

        private modUser _CurrUserObj;

        private String MyErrorMsg;

        /// <summary>
        /// The constructor hands this to Initconnection; no method below reads it again.
        /// </summary>
        Ldcommon.ldclasslibrary objldclasslibrary = null;


        public dalNarrationMaster(modUser vCurrUserObj)
        {
            objldclasslibrary = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
        }

        private modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }





        public String ChqbouncemasterQuiry()
        {
            new dalLDClassLibrary(CurrUserObj).OptionHistory("ISIN Master", "get cheque bounce master", 2288, "", "", "", 0, true, 1);

            String SqlString = String.Empty;

            // The If expression maps a defaulter marking of 1 to 'Yes' and any other value to
            // 'No', keeping the column name indefaultermarking.
            SqlString = " Select  If(indefaultermarking=1,'Yes','No') as indefaultermarking";
            SqlString += ",icreasonshortname,inchargeamount,icreasonname,icpostingaccount,icfinancialyear,icpost ";
            // Rows whose icpost is 'D' are excluded; the firm number is quoted, and results sort
            // by reason name.
            SqlString += " From getReasonmaster Where icpost<>'D' ";
            SqlString += " and icfirmnumber='" + CurrUserObj.FirmNumber + "' order by icreasonname ";

            return SqlString;
        }


        public String ExProcNarrtionMast(NarrationParam vGetProcsNarrationMastParam, string UserAction, string OptionName)
        {
            String retStatus = null;
            DatabaseOne = DBHelper.GetDatabase(CurrUserObj);
            DbCommand dbCommand = null;

            try
            {
                // Short-circuit || stops at the first matching Actions value.
                if ((UserAction == Actions.Edit || UserAction == Actions.Add  || UserAction == Actions.Delete))
                {

                    // These OptionName labels have no spaces: NarrationMaster or ReasonMaster.
                    if (OptionName == "NarrationMaster")
                    {
                        string hist = "Narration Code " + vGetProcsNarrationMastParam.icnarratcode + "(" + UserAction;
                        // The history action code is the first letter of icuact; a null or empty
                        // icuact throws inside the try and comes back as the message.
                        new dalLDClassLibrary(CurrUserObj).OptionHistory("ISIN Master", hist, 58,  vGetProcsNarrationMastParam.icuact.Substring(0,1), "", "", 0, true, 1);
                        
                        dbCommand = this.DatabaseOne.GetStoredProcCommand("ExProcNarratmast");
                        DatabaseOne.AddInParameter(dbCommand, "icfirmnumber", DbType.String, vGetProcsNarrationMastParam.icfirmnumber);
                        DatabaseOne.AddInParameter(dbCommand, "icnarratcode", DbType.String, vGetProcsNarrationMastParam.icnarratcode);
                        DatabaseOne.AddInParameter(dbCommand, "icnarration1", DbType.String, vGetProcsNarrationMastParam.icnarration1);
                        DatabaseOne.AddInParameter(dbCommand, "icnarration2", DbType.String, vGetProcsNarrationMastParam.icnarration2);
                        DatabaseOne.AddInParameter(dbCommand, "icnarration3", DbType.String, vGetProcsNarrationMastParam.icnarration3);
                        DatabaseOne.AddInParameter(dbCommand, "icnarration4", DbType.String, vGetProcsNarrationMastParam.icnarration4);
                        DatabaseOne.AddInParameter(dbCommand, "icuact", DbType.String, vGetProcsNarrationMastParam.icuact);
                        DatabaseOne.AddInParameter(dbCommand, "icpurpose", DbType.String, vGetProcsNarrationMastParam.icpurpose);
                    }

                    else if (OptionName == "ReasonMaster")
                    {
                        // For example, reason name R1 with an action value X gives the history
                        // text Reason Name R1(X) DLL, logged under option 2288.
                        string hist = "Reason Name " + vGetProcsNarrationMastParam.icreasonname + "(" + UserAction + ") DLL";
                        new dalLDClassLibrary(CurrUserObj).OptionHistory("ISIN Master", hist, 2288, vGetProcsNarrationMastParam.icuact.Substring(0,1), "", "", 0, true, 1);

                        dbCommand = this.DatabaseOne.GetStoredProcCommand("ExProcReasnMast");
                        DatabaseOne.AddInParameter(dbCommand, "icfirmnumber", DbType.String, vGetProcsNarrationMastParam.icfirmnumber);
                        DatabaseOne.AddInParameter(dbCommand, "icfinancialyear", DbType.String, vGetProcsNarrationMastParam.icfinancialyear);
                        DatabaseOne.AddInParameter(dbCommand, "icreasonname", DbType.String, vGetProcsNarrationMastParam.icreasonname);
                        DatabaseOne.AddInParameter(dbCommand, "icreasonshortname", DbType.String, vGetProcsNarrationMastParam.icreasonshortname);
                        DatabaseOne.AddInParameter(dbCommand, "icnarratcode", DbType.String, vGetProcsNarrationMastParam.icnarratcode);
                        DatabaseOne.AddInParameter(dbCommand, "icnarration1", DbType.String, vGetProcsNarrationMastParam.icnarration1);
                        DatabaseOne.AddInParameter(dbCommand, "icnarration2", DbType.String, vGetProcsNarrationMastParam.icnarration2);
                        DatabaseOne.AddInParameter(dbCommand, "icnarration3", DbType.String, vGetProcsNarrationMastParam.icnarration3);
                        DatabaseOne.AddInParameter(dbCommand, "icnarration4", DbType.String, vGetProcsNarrationMastParam.icnarration4);
                        // Defaulter marking goes as Int16 and charge amount as Double; the other
                        // reason fields go as strings.
                        DatabaseOne.AddInParameter(dbCommand, "indefaultermarking", DbType.Int16, vGetProcsNarrationMastParam.indefaultermarking);
                        DatabaseOne.AddInParameter(dbCommand, "inchargeamount", DbType.Double, vGetProcsNarrationMastParam.inchargeamount);
                        DatabaseOne.AddInParameter(dbCommand, "icpostingaccount", DbType.String, vGetProcsNarrationMastParam.icpostingaccount);
                        DatabaseOne.AddInParameter(dbCommand, "icuact", DbType.String, vGetProcsNarrationMastParam.icuact);

                    }
                }

                // The row count is stored but not checked; any run that does not throw returns
                // true.
                int RowsAffected = DatabaseOne.ExecuteNonQuery(dbCommand);

                retStatus = "true";
            }
            catch (Exception e)
            {
                retStatus = e.Message;
            }
            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }
            return retStatus;
        }

    }
}
