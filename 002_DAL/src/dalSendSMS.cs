/*
 * Handles SMS provider lookup, file upload and upload logging, and turns bounced e-mail found in a
 * POP mailbox into status updates on nbdm_file_email. The constructor initialises the user's
 * connection on gobjLD and keeps the Database returned by DBHelper; the query and logging methods
 * read gobjLD.gcErrormessage after each step and throw when ErrorHelper finds an error.
 * GetBounceRec logs in with the mail row from dalLDClassLibrary, classifies each bounced message
 * and gathers one DigitalStat per bounced address. SaveUnNormalTrans then writes these in one
 * array-bound update on gobjLD's connection inside a transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using Model;
using ftpservertransfer;

namespace DAL
{
public class dalSendSMS : DalDispose
{
    #region Variable Declaration

    /// <summary>
    /// Database for the current user, set once in the constructor.
    /// </summary>
    private Database mDatabase;
    private string mErrormsg;
    /// <summary>
    /// Holds the connection state from Initconnection; SaveUnNormalTrans uses its gcConn and
    /// gcFirmnumber directly, and its gcErrormessage is the error channel for the other methods.
    /// </summary>
    private ldclasslibrary gobjLD = null;
    private modUser objUser = null;
    private string gStrLocation = string.Empty;
    /// <summary>
    /// One command field serves SMSProvider and SMSLogWrite; SMSLogWrite disposes it in finally,
    /// SMSProvider leaves it as is.
    /// </summary>
    private DbCommand lcmd = null;

    #endregion

    #region Constructor
    /// <summary>
    /// Initconnection must run before DBHelper.GetDatabase and before any method that reads
    /// gobjLD's connection or error text.
    /// </summary>
    public dalSendSMS(modUser currUser)
    {
        gobjLD = new ldclasslibrary();
        objUser = currUser;
        string str = DBConnection.Initconnection(currUser, gobjLD, "");
        mDatabase = DBHelper.GetDatabase(objUser);
    }
    #endregion
    /// <summary>
    /// Returns the login settings of one SMS provider from NISE_MAST_OTP_LOGIN. The method has no
    /// catch, so errors reach the caller as they are thrown.
    /// </summary>
    public DataSet SMSProvider(int ProviderID)
    {

        DataSet dt = new DataSet();
        StringBuilder sb = new StringBuilder();
        string lcQuery = String.Empty;

        // The FROM and WHERE clauses both live in this string and are appended after the column
        // list; ProviderID is an int, so for 7 the tail reads NOM_SMSPROVIDER_ID=7.
        string lcWhere = String.Format(@" FROM 	    NISE_MAST_OTP_LOGIN COL WHERE NOM_SMSPROVIDER_ID={0}", ProviderID);



        sb.Append(@" SELECT COL.NOM_USERID,");
        sb.Append(@" 	    COL.NOM_URL, ");
        sb.Append(@" 	    COL.NOM_PWD,");
        sb.Append(@" 	    COL.NOM_PROVIDER_PWD,");
        sb.Append(@" 	    COL.NOM_IPADDR,");
        sb.Append(@" 	    COL.NOM_MASTERCODE,");
        sb.Append(@" 	    COL.NOM_SMSPROVIDER_NAME,");
        sb.Append(@" 	    COL.NOM_SMSPROVIDER_ID,");
        sb.Append(@" 	    COL.NOM_API_URL");
        sb.Append(lcWhere);

        lcQuery = sb.ToString();
        // The text built above goes to QueryCreator together with "information_schema.columns",
        // and the returned text replaces lcQuery.
        lcQuery = DBHelper.QueryCreator(sb.ToString(), "information_schema.columns");
        lcmd = mDatabase.GetSqlStringCommand(lcQuery);
        // Two cursor parameters are added to the command before ExecuteDataSet runs.
        DBHelper.AddCursor(ref lcmd, "ORACURSOR");
        DBHelper.AddCursor(ref lcmd, "ORACURSOR1");
        dt = mDatabase.ExecuteDataSet(lcmd);
        mErrormsg = gobjLD.gcErrormessage;
        // A failure recorded by the library during the query is raised here as a plain Exception.
        if (ErrorHelper.HasError(mErrormsg)) throw new Exception(mErrormsg);

        string lcModuleName = "Sendsms";
        string lcOption = String.Format(@"You have logged in  from  SMS Uploading window  For   Client Sending.");
        short lnOption = 5555;
        // History is written only when the user has a non-blank FirmNumber.
        if (!string.IsNullOrWhiteSpace(objUser.FirmNumber))
        {
            new dalLDClassLibrary(objUser).OptionHistory(lcModuleName, lcOption, lnOption);
        }

        return dt;

    }

    /// <summary>
    /// Writes history first, then uploads through WebRequestput, whose error is read back from
    /// gobjLD.gcErrormessage. Any exception, including one raised from that error text, is rethrown
    /// as a new Exception carrying only the message.
    /// </summary>
    public void 	dalUploadDataServer(string tcOutputlocation, string tcSourcefile, string tcFilename)
	{
			try
			{
				string lcModuleName = "WebRequestput.dalUploadDataServer";
         		short lnOption = 5555;
				if (!string.IsNullOrWhiteSpace(objUser.FirmNumber))
				{                 
					new dalLDClassLibrary(objUser).OptionHistory("Sendsms", lcModuleName, lnOption);    
				}
				ftpservertransfer.WebRequestput.Serverfileupload(tcOutputlocation, tcSourcefile, tcFilename, gobjLD);
				mErrormsg = gobjLD.gcErrormessage;

				if (ErrorHelper.HasError(mErrormsg)) throw new Exception(mErrormsg);
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
  }

    /// <summary>
    /// Inserts a row for the uploaded SMS file through PKG_ISO_SMS.PROC_INSERT_SMSFILEUPLOAD and
    /// returns the fixed text "Saved" once the library reports no error. The firm number is trimmed
    /// before binding, so a null FirmNumber throws and the caller gets a FaultException.
    /// </summary>
    public string SMSLogWrite(int SMSProvider, string FileName, int lnMessageType, string DirPaths)
    {
        ASCIIEncoding encoding = new ASCIIEncoding();
        string lcResult = null;

        try
        {
            lcmd = mDatabase.GetStoredProcCommand("PKG_ISO_SMS.PROC_INSERT_SMSFILEUPLOAD");

            mDatabase.AddInParameter(lcmd, "PI_NFT_FIRM_ID", DbType.String, objUser.FirmNumber.Trim());
            mDatabase.AddInParameter(lcmd, "PI_VCH_FINYEAR", DbType.String, objUser.FinancialYear);
            mDatabase.AddInParameter(lcmd, "PI_NSM_PROVIDER", DbType.Int32, SMSProvider);
            mDatabase.AddInParameter(lcmd, "PI_NSM_ACTIVITY", DbType.Int32, lnMessageType);
            mDatabase.AddInParameter(lcmd, "PI_NSM_FILENM", DbType.String, FileName);
            mDatabase.AddInParameter(lcmd, "PI_NSM_FILEPATH", DbType.String, DirPaths);


            int rows = mDatabase.ExecuteNonQuery(lcmd);
            // Set before the error check, but only returned when the check below passes.
            lcResult = "Saved";
            mErrormsg = gobjLD.gcErrormessage;
            if (ErrorHelper.HasError(mErrormsg)) throw new Exception(mErrormsg);
            string lcOption = String.Format(@"You have logged in  from  SMS Uploading window  For   Client Sending.");
            string lcModuleName = "Sendsms";
            short lnOption =5555;
            // History is written on every save that gets past the error check, with no FirmNumber
            // check.
            new dalLDClassLibrary(objUser).OptionHistory(lcModuleName, lcOption, lnOption);    

            return lcResult;


        }
        catch (Exception ex)
        {
            throw new FaultException(ex.Message.ToString());


        }
        finally
        {
            if (lcmd != null) lcmd.Dispose();
        }
    }

    /// <summary>
    /// Reads the POP mailbox, picks out bounce notifications, and for each one that holds an
    /// 18-character transaction id after the word Reason, records one DigitalStat per bounced
    /// address. lcOption is passed on to SaveUnNormalTrans, where it selects which file rows are
    /// updated.
    /// </summary>
    public void GetBounceRec(string EmailDate,string lcOption)
    {

        Chilkat.StringArray UidList = new Chilkat.StringArray();
        Chilkat.Bounce bounce = new Chilkat.Bounce();
        Chilkat.MailMan mailman = new Chilkat.MailMan();
        // Both Chilkat components are unlocked before any mail call.
        bool success = bounce.UnlockComponent("YOUR_CHILKAT_BOUNCE_UNLOCK_CODE");
        success = mailman.UnlockComponent("YOUR_CHILKAT_MAILMAN_UNLOCK_CODE");

        // Only the first mail row is used; with no rows the MailMan keeps its default settings and
        // the login check below decides whether anything runs.
        DataTable dt = new dalLDClassLibrary(objUser).GetSMTPDetails();
        List<DigitalStat> lst = new List<DigitalStat>();

        if(dt !=null && dt.Rows.Count>0)
        {
            mailman.MailHost = bllBase.String(dt.Rows[0]["NMH_HOST"]);
            mailman.PopUsername = bllBase.String(dt.Rows[0]["NMH_USERNAME"]);
            mailman.PopPassword = bllBase.String(dt.Rows[0]["NMH_PWD"]);
            mailman.MailPort = bllBase.Int32(dt.Rows[0]["NMH_PORT"]);
        }


        // Nothing is read or saved unless the POP login succeeds.
        if (mailman.VerifyPopLogin())
        {
            UidList = mailman.GetUidls();

            // Messages are fetched in batches of at most 1000 UIDs: for 2500 UIDs the inner loop
            // runs with l = 1000, 1000 and 500, each time fetching the first l UIDs and then
            // removing them, so the list shrinks until both loops end.
            while (UidList.Count > 0)
            {
                int l;

                // Reassigned from each bounce's address list before it is read.
                string[] emailIds_FILTERED_UNIQUE_INDEX = { "" };

                while (UidList.Count > 0)
                {
                    // A fresh bundle per batch, so the scan below only sees the messages fetched
                    // in this round.
                    var objemail = new Chilkat.EmailBundle();
                    if (UidList.Count > 1000)
                    {
                        l = 1000;
                    }
                    else
                        l = UidList.Count;

                    if (UidList.Count > 0)
                    {
                        for (int n = 0; n < l; n++)
                        {
                            // Fetches by position 0 to l-1, which are the UIDs removed once the
                            // batch is done.
                            bool lcResult = objemail.AddEmail(mailman.FetchEmail(UidList.GetString(n)));
                        }
                    }



                    int k = 0;
                    while (k < objemail.MessageCount)
                    {
                        Chilkat.Email email = objemail.GetEmail(k);
                        string msgID = email.Header;
                        if (bounce.ExamineEmail(email) == true)
                        {
                            string strGetEmailIDs = "";
                            string strTransactionid = "";
                            string lcMessage = "";
                            // The position is found in the MIME text with line breaks removed, and
                            // the substring below is cut from the same stripped text, so the two
                            // positions agree.
                            int StrIndex = email.GetMime().Replace(Environment.NewLine, "").IndexOf("Reason");

                            if (StrIndex != -1)
                            {
                                // BounceAddress may list several addresses separated by commas;
                                // they are trimmed and duplicates removed, so "a@x, a@x" yields
                                // one entry.
                                string lcNAME_UNFILTERED = bounce.BounceAddress;
                                string[] emailIds_GETNAME_UNFILTERED = null;
                                long ln_FILTERED_TRANSACTION_ID = 0;
                                try
                                {
                                    emailIds_GETNAME_UNFILTERED = Array.ConvertAll(lcNAME_UNFILTERED.Split(','), p => p.Trim());
                                    emailIds_GETNAME_UNFILTERED = emailIds_GETNAME_UNFILTERED.Distinct().ToArray();

                                    // Takes 18 characters starting 16 after the start of "Reason":
                                    // if Reason is at index 100, the id is characters 116 to 133.
                                    // Text too short for that throws and is caught, leaving the id
                                    // empty so the message is skipped. If the 18 characters are
                                    // not a number, TryParse leaves the id at 0 and the record
                                    // still goes ahead.
                                    strTransactionid = email.GetMime().Replace(Environment.NewLine, "").Substring(StrIndex+16, 18);
                                    Int64.TryParse(strTransactionid, out ln_FILTERED_TRANSACTION_ID);
                                }
                                catch (Exception)
                                {
                                    strTransactionid = string.Empty;
                                }
                                // Only an id of exactly 18 characters lets the message be
                                // classified.
                                if (strTransactionid.Length == 18)
                                {
                                    strGetEmailIDs = bounce.BounceAddress;
                                    // Bounce types 1 to 14 each give a message; any other type
                                    // leaves lcMessage empty, so no record is added. Types 3, 11
                                    // and 14 give fixed text without the addresses.
                                    switch (bounce.BounceType)
                                    {
                                        case 1:
                                            lcMessage = "Rejected: " + String.Join(",", emailIds_GETNAME_UNFILTERED) + " Reason Of Failure:- Host Not found";
                                            break;
                                        case 2:
                                            lcMessage = "Rejected: " + String.Join(",", emailIds_GETNAME_UNFILTERED) + " Reason Of Failure:- Mailbox FULL";
                                            break;
                                        case 3:
                                            lcMessage = "Delayed: Delivered after extra delay";
                                            break;
                                        case 4:
                                            lcMessage = "Reason Of Failure:- Mail returned from: " + String.Join(",", emailIds_GETNAME_UNFILTERED) + " Policy Related Failures";
                                            break;
                                        case 5:
                                            lcMessage = "Reason Of Failure:- Domain Doesn't Exist: " + String.Join(",", emailIds_GETNAME_UNFILTERED);
                                            break;
                                        case 6:
                                            lcMessage = "Message is too big " + String.Join(",", emailIds_GETNAME_UNFILTERED);
                                            break;
                                        case 7:
                                            lcMessage = "Required mail address not found " + String.Join(",", emailIds_GETNAME_UNFILTERED);
                                            break;
                                        case 8:
                                            lcMessage = "Message content forbidden " + String.Join(",", emailIds_GETNAME_UNFILTERED);
                                            break;
                                        case 9:
                                            lcMessage = "Unable to retrieve message headers " + String.Join(",", emailIds_GETNAME_UNFILTERED);
                                            break;
                                        case 10:
                                            lcMessage = "DSN returning a Date in the Past : " + String.Join(",", emailIds_GETNAME_UNFILTERED);
                                            break;
                                        case 11:
                                            lcMessage = "Message could not be Checked by Anti Virus";
                                            break;
                                        case 12:
                                            lcMessage = "Delivery Timeout " + String.Join(",", emailIds_GETNAME_UNFILTERED);
                                            break;
                                        case 13:
                                            lcMessage = "Unknown type of DSN Message for: " + String.Join(",", emailIds_GETNAME_UNFILTERED);
                                            break;
                                        case 14:
                                            lcMessage = "AutoReply";
                                            break;
                                        default:
                                            break;
                                    }
                                    if (lcMessage != "")
                                    {
                                        // Empty addresses, for example from a trailing comma, are
                                        // dropped; each remaining address gets its own record.
                                        emailIds_FILTERED_UNIQUE_INDEX = emailIds_GETNAME_UNFILTERED.Where(x => !string.IsNullOrEmpty(x)).ToArray();

                                        foreach (var emailidfinal in emailIds_FILTERED_UNIQUE_INDEX)
                                        {
                                            // Each record has Status 1, the bounce type as
                                            // ErrorCode, the body without the undelivered-mail
                                            // banner as CSubject, and the parsed transaction id.
                                            lst.Add(new DigitalStat()
                                            {
                                                Status = 1,
                                                ErrorDescription = lcMessage,
                                                ErrorCode = Convert.ToInt16(bounce.BounceType),
                                                CSubject = email.Body.Replace(Environment.NewLine + "*** Undelivered Mail returned to Sender ***", ""),
                                                TransactionID = ln_FILTERED_TRANSACTION_ID,
                                                Email = emailidfinal
                                            });
                                        }
                                    }
                                }
                            }
                        }
                        k = k + 1;
                    }
                    // Removing index 0 l times drops exactly the UIDs fetched above, since they
                    // were read from positions 0 to l-1.
                    for (int j = 0; j < l; j++)
                    {
                        bool lcRemove = UidList.RemoveAt(0);
                    }
                    objemail = null;
                }

            }

            // The database is touched only when at least one bounce was recorded.
            if (lst != null && lst.Count > 0)
            {
                SaveUnNormalTrans(lst, lcOption);
            }
           
        }
    }

    /// <summary>
    /// Marks the nbdm_file_email rows of each bounced address as processed (flag 3) with the error
    /// code and the current time, matching firm, record number, status, e-mail and a file-name
    /// filter. On any error inside the try it stores the error in gobjLD and the error log, rolls
    /// back and closes the connection, and returns without rethrowing.
    /// </summary>
    private void SaveUnNormalTrans(List<DigitalStat> lst,string lcStrfilter)
    {

        string mstrSql = String.Empty;
        OracleTransaction lcOtrans = null;
        OracleCommand cmd1 = gobjLD.gcConn.CreateCommand();
        cmd1.CommandType = CommandType.Text;
        // The transaction is begun on gobjLD's connection before the try, so the connection must
        // already be open; a failure here is outside the catch.
        lcOtrans = gobjLD.gcConn.BeginTransaction();



        try
        {
            // Four filter names map to CTRLFLAG values, for example DOT_SMS_BILLING becomes
            // CTRLFLAG=31; any other value is used unchanged. The result is matched anywhere in
            // nfe_linefile_name through LIKE '%' || filter || '%'.
            if (lcStrfilter == "DOT_SMS_G010RETURN")
            { lcStrfilter = "CTRLFLAG=21"; }
            else if (lcStrfilter == "DOT_SMS_BILLING")
                lcStrfilter = "CTRLFLAG=31";
            else if (lcStrfilter == "dot_eBILLING_G010RETURN")
            { lcStrfilter = "CTRLFLAG=23"; }
            else if (lcStrfilter == "DOT_eBILLING")
            { lcStrfilter = "CTRLFLAG=24"; }

            List<string> deStatus = new List<string>();
            List<long> trnsacID = new List<long>();
            List<int> lnNFE_STATUS = new List<int>();
            List<int> emailID = new List<int>();
            List<string> ipErrCode = new List<string>();

            // Builds one list per bind variable in the same order, so index i of every list
            // describes the same bounced address. Go by the contents: emailID holds the error
            // codes and ipErrCode holds the addresses.
            foreach (var data in lst)
            {
                lnNFE_STATUS.Add(data.Status);
                deStatus.Add(data.ErrorDescription);
                trnsacID.Add(data.TransactionID);
                emailID.Add(data.ErrorCode);
		ipErrCode.Add(data.Email);
            }

            mstrSql = @"BEGIN";
            mstrSql = mstrSql + @" FORALL J IN 1.. :COUNT ";
            mstrSql = mstrSql + @" UPDATE nbdm_file_email SET nfe_err_code =:ErrCode, nfe_pro_flag =3,";
            mstrSql = mstrSql + @" nfe_pro_time = SYSDATE WHERE nfe_firm_id =:FirmId and nfe_rec_no =:rec_id and nfe_status =:nfe_status and nfe_Email =:NEF_EE and nfe_linefile_name like '%' || :FileFilter || '%';";
            mstrSql = mstrSql + @" END;";

            cmd1.CommandText = mstrSql;
            cmd1.CommandType = CommandType.Text;
            // Binding by name matches each parameter to its :name in the SQL, so the order in
            // which they are added does not matter.
            cmd1.BindByName = true;
            // ArrayBindCount makes each parameter an array of that many values; all six arrays
            // must have exactly this length, which is why the firm id and the filter are repeated
            // once per row.
            cmd1.ArrayBindCount = trnsacID.Count();

            cmd1.Parameters.Clear();
            OracleParameter p1 = new OracleParameter("nfe_status", OracleDbType.NChar, ParameterDirection.Input);
            OracleParameter p2 = new OracleParameter("rec_id", OracleDbType.NChar, ParameterDirection.Input);
            OracleParameter p4 = new OracleParameter("ErrCode", OracleDbType.NChar, ParameterDirection.Input);
	    OracleParameter p3 = new OracleParameter("NEF_EE", OracleDbType.Char, ParameterDirection.Input);
            OracleParameter p5 = new OracleParameter("FirmId", OracleDbType.Varchar2, ParameterDirection.Input);
            OracleParameter p6 = new OracleParameter("FileFilter", OracleDbType.Varchar2, ParameterDirection.Input);
		
            p1.Value = lnNFE_STATUS.ToArray();
            p2.Value = trnsacID.ToArray();
            p4.Value = emailID.ToArray();
	     p3.Value = ipErrCode.ToArray();
            // The same firm number and filter go with every row, for example three bounces give
            // three copies of each.
            p5.Value = Enumerable.Repeat(Convert.ToString(gobjLD.gcFirmnumber), trnsacID.Count).ToArray();
            p6.Value = Enumerable.Repeat(lcStrfilter, trnsacID.Count).ToArray();
	  
            cmd1.Parameters.Add(p1);
            cmd1.Parameters.Add(p2);
            cmd1.Parameters.Add(p4);
            cmd1.Parameters.Add(p3);
            cmd1.Parameters.Add(p5);
            cmd1.Parameters.Add(p6);
             
            int rowdeliver = cmd1.ExecuteNonQuery();

            // Commits only after the whole array-bound update ran; any exception skips this and
            // reaches the rollback below.
            lcOtrans.Commit();
        }


        catch (Exception e)
        {
            string fileName = string.Empty;


            // Looks in the stack trace for a word ending in a digit just before ".cs"; when it is
            // found past position 0, the trace from the position of "In File" plus 6 onward
            // becomes fileName for the message.
            if (Regex.IsMatch(e.StackTrace, @"\w*\d(?=\.cs)"))
            {
                if (Regex.Match(e.StackTrace, @"\w*\d(?=\.cs)").Index > 0)
                {
                    fileName = Convert.ToString(e.StackTrace.Substring(e.StackTrace.IndexOf("In File", 0) + 6));
                }
            }


            // The message is stored on gobjLD, so later readers of gcErrormessage see this
            // failure.
            gobjLD.gcErrormessage = "Error:" + e.Message + Environment.NewLine + "Server:" + MethodBase.GetCurrentMethod().Name + "In File:" + fileName;
            gobjLD.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, e.StackTrace, gobjLD.gcErrormessage, gobjLD.gcFirmnumber, "", mstrSql);
            if (lcOtrans != null)
            {
                // Undoes any row changes the update made before failing.
                lcOtrans.Rollback();
            }
            // The shared connection is closed after a failure, so later work on gobjLD finds it
            // closed.
            if (gobjLD.gcConn.State == ConnectionState.Open)
            {
                gobjLD.gcConn.Close();
            }
        }

    }

}
}
