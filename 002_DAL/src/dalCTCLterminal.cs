/*
 * Provides data access for terminal records of the current user's firm. It builds a select query
 * for the firm's terminal rows, and it saves one terminal record through a stored procedure,
 * logging each action with OptionHistory. The constructor keeps the user object, gets a Database
 * from DBHelper and initialises a connection. Both methods read the firm and other context from
 * that user object. ExProcCTCLterminal fetches the database again on each call and passes every
 * field of its parameter object to the procedure. It returns a status string instead of throwing.
 */
namespace DAL
{
    using Ldcommon;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Model;
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Runtime.CompilerServices;

    public partial class dalCTCLterminal
    {
        /// <summary>
        /// Database handle, first set in the constructor and replaced at the start of each
        /// ExProcCTCLterminal call.
        /// </summary>
        private Database db;
        private string logfilename;
        private modUser _CurrUserObj;
        /// <summary>
        /// Created in the constructor and passed to DBConnection.Initconnection.
        /// </summary>
        private ldclasslibrary Ldclspl = null;

        /// <summary>
        /// The user object is stored first because GetDatabase and Initconnection both read it
        /// through CurrUserObj.
        /// </summary>
        public dalCTCLterminal(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            this.Ldclspl = new ldclasslibrary();
            this.db = DBHelper.GetDatabase(this.CurrUserObj);
            string str = DBConnection.Initconnection(this.CurrUserObj, this.Ldclspl, "");
        }

        /// <summary>
        /// Returns the SQL text without running it, and logs the same text through OptionHistory.
        /// The firm number is concatenated into the WHERE clause, so FirmNumber 7 gives "... where
        /// Firmnumber = 7 and DeleteFlag = 1 ". Only rows with DeleteFlag = 1 match.
        /// </summary>
        public string ELTALIOTermQuiry()
        {
            string str;
            str = "";
            str = str + "Select IcMarketSegment,EltalioAddress1,EltalioAddress2,EltalioAddress3,City,PinCode,State,Designation,ApprovedPersonUsingELTALIO,FatherName,DateOfBirth,ResidentialAddress1,ResidentialAddress2,ResidentialAddress3,ResidentialAddress4,";
            str = str + "ResidentialPincode,PermanentAddress1,PermanentAddress2,PermanentAddress3,PermanentAddress4,PermanentPincode from dbo.ldmCTCLterminal " + "where Firmnumber = " + this.CurrUserObj.FirmNumber.ToString() + " and DeleteFlag = 1 ";
            new dalLDClassLibrary(this.CurrUserObj).OptionHistory("ELTALIO Terminal", str, 0x4bc, "", "", "", 0, true);
            return str;
        }

        /// <summary>
        /// Saves one terminal record and returns "Data Save Successfully." or the message of any
        /// exception. The caller has to tell success from failure by comparing this string.
        /// UserAction is used only to build the log text. The procedure receives icuseraction from
        /// the parameter object, and the two are not checked against each other.
        /// </summary>
        public string ExProcCTCLterminal(CTCLterminalParam vGetProcCTCLtermParam, string UserAction)
        {
            string str;
            string info;
            DbCommand storedProcCommand;
            str = null;
            // The database is fetched again so the call uses the current user's settings, not only
            // those from construction time.
            this.db = DBHelper.GetDatabase(this.CurrUserObj);
            // Starts as null so the finally block can tell whether a command was created before a
            // failure.
            storedProcCommand = null;

            try
            {
                // Any UserAction other than "A" or "E" is labelled "Delete". The label and
                // "ProcELTALIOErminal" are joined with no separator, giving text like
                // "...,UserId..U1,AddProcELTALIOErminal".
                info = String.Concat(new string[9] { "MarketSegment..", vGetProcCTCLtermParam.icmarketsegment, ",VSATLeasedLineID..", vGetProcCTCLtermParam.icvsatleasedlineid, ",UserId..", vGetProcCTCLtermParam.icuserid, ",",

                         UserAction == "A" ? "Add" : UserAction == "E" ? "Edit" : "Delete"
                         ,"ProcELTALIOErminal" });
                // This first log entry is written before the save runs, with an empty action
                // argument. It is written even if the save then fails.
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory("ELTALIO", info, 0x4bc, "", "", "", 0, true);
                // Each input name below has to match a parameter of the ProcCTCLterminal
                // procedure. A property of the parameter object that is not listed is not sent.
                storedProcCommand = this.db.GetStoredProcCommand("ProcCTCLterminal");
                this.db.AddInParameter(storedProcCommand, "icfirmnumber", DbType.String, vGetProcCTCLtermParam.icfirmnumber);
                this.db.AddInParameter(storedProcCommand, "icuseraction", DbType.String, vGetProcCTCLtermParam.icuseraction);
                this.db.AddInParameter(storedProcCommand, "icexchcode", DbType.String, vGetProcCTCLtermParam.icexchcode);
                this.db.AddInParameter(storedProcCommand, "icmarketsegment", DbType.String, vGetProcCTCLtermParam.icmarketsegment);
                this.db.AddInParameter(storedProcCommand, "icvsatleasedlineid", DbType.String, vGetProcCTCLtermParam.icvsatleasedlineid);
                this.db.AddInParameter(storedProcCommand, "icuserid", DbType.String, vGetProcCTCLtermParam.icuserid);
                this.db.AddInParameter(storedProcCommand, "icctcladdress1", DbType.String, vGetProcCTCLtermParam.icctcladdress1);
                this.db.AddInParameter(storedProcCommand, "icctcladdress2", DbType.String, vGetProcCTCLtermParam.icctcladdress2);
                this.db.AddInParameter(storedProcCommand, "icctcladdress3", DbType.String, vGetProcCTCLtermParam.icctcladdress3);
                this.db.AddInParameter(storedProcCommand, "icctclcity", DbType.String, vGetProcCTCLtermParam.icctclcity);
                // Pincodes are sent as Int64. The other fields, including the date fields such as
                // iddateofbirth, are sent as strings, so their format depends on what the
                // parameter object holds.
                this.db.AddInParameter(storedProcCommand, "inctclpincode", DbType.Int64, vGetProcCTCLtermParam.inctclpincode);
                this.db.AddInParameter(storedProcCommand, "icstate", DbType.String, vGetProcCTCLtermParam.icstate);
                this.db.AddInParameter(storedProcCommand, "ictelephoneno1", DbType.String, vGetProcCTCLtermParam.ictelephoneno1);
                this.db.AddInParameter(storedProcCommand, "icfaxnumber", DbType.String, vGetProcCTCLtermParam.icfaxnumber);
                this.db.AddInParameter(storedProcCommand, "icemailid", DbType.String, vGetProcCTCLtermParam.icemailid);
                this.db.AddInParameter(storedProcCommand, "iccontactperson", DbType.String, vGetProcCTCLtermParam.iccontactperson);
                this.db.AddInParameter(storedProcCommand, "icdesignation", DbType.String, vGetProcCTCLtermParam.icdesignation);
                this.db.AddInParameter(storedProcCommand, "icconnectivitymode", DbType.String, vGetProcCTCLtermParam.icconnectivitymode);
                this.db.AddInParameter(storedProcCommand, "icapprovedpersonusingctcl", DbType.String, vGetProcCTCLtermParam.icapprovedpersonusingctcl);
                this.db.AddInParameter(storedProcCommand, "icfathername", DbType.String, vGetProcCTCLtermParam.icfathername);
                this.db.AddInParameter(storedProcCommand, "iddateofbirth", DbType.String, vGetProcCTCLtermParam.iddateofbirth);
                this.db.AddInParameter(storedProcCommand, "icresidentialaddress1", DbType.String, vGetProcCTCLtermParam.icresidentialaddress1);
                this.db.AddInParameter(storedProcCommand, "icresidentialaddress2", DbType.String, vGetProcCTCLtermParam.icresidentialaddress2);
                this.db.AddInParameter(storedProcCommand, "icresidentialaddress3", DbType.String, vGetProcCTCLtermParam.icresidentialaddress3);
                this.db.AddInParameter(storedProcCommand, "icresidentialaddress4", DbType.String, vGetProcCTCLtermParam.icresidentialaddress4);
                this.db.AddInParameter(storedProcCommand, "inresidentialpincode", DbType.Int64, vGetProcCTCLtermParam.inresidentialpincode);
                this.db.AddInParameter(storedProcCommand, "icpermanentaddress1", DbType.String, vGetProcCTCLtermParam.icpermanentaddress1);
                this.db.AddInParameter(storedProcCommand, "icpermanentaddress2", DbType.String, vGetProcCTCLtermParam.icpermanentaddress2);
                this.db.AddInParameter(storedProcCommand, "icpermanentaddress3", DbType.String, vGetProcCTCLtermParam.icpermanentaddress3);
                this.db.AddInParameter(storedProcCommand, "icpermanentaddress4", DbType.String, vGetProcCTCLtermParam.icpermanentaddress4);
                this.db.AddInParameter(storedProcCommand, "inpermanentpincode", DbType.Int64, vGetProcCTCLtermParam.inpermanentpincode);
                this.db.AddInParameter(storedProcCommand, "ictradingmemberrelation", DbType.String, vGetProcCTCLtermParam.ictradingmemberrelation);
                this.db.AddInParameter(storedProcCommand, "icctclidnoalloted", DbType.String, vGetProcCTCLtermParam.icctclidnoalloted);
                this.db.AddInParameter(storedProcCommand, "idctclidallotementdate", DbType.String, vGetProcCTCLtermParam.idctclidallotementdate);
                this.db.AddInParameter(storedProcCommand, "idctcliddisabledate", DbType.String, vGetProcCTCLtermParam.idctcliddisabledate);
                this.db.AddInParameter(storedProcCommand, "icnatureofpayment", DbType.String, vGetProcCTCLtermParam.icnatureofpayment);
                this.db.AddInParameter(storedProcCommand, "icctclidstatus", DbType.String, vGetProcCTCLtermParam.icctclidstatus);
                this.db.AddInParameter(storedProcCommand, "icncfmregistration", DbType.String, vGetProcCTCLtermParam.icncfmregistration);
                this.db.AddInParameter(storedProcCommand, "idncfmvalidupto", DbType.String, vGetProcCTCLtermParam.idncfmvalidupto);
                this.db.AddInParameter(storedProcCommand, "icctclidpurpose", DbType.String, vGetProcCTCLtermParam.icctclidpurpose);
                this.db.AddInParameter(storedProcCommand, "icnameofsubbroker", DbType.String, vGetProcCTCLtermParam.icnameofsubbroker);
                this.db.AddInParameter(storedProcCommand, "icsubbrokersebiregno", DbType.String, vGetProcCTCLtermParam.icsubbrokersebiregno);
                this.db.AddInParameter(storedProcCommand, "icauthorisedpersonname", DbType.String, vGetProcCTCLtermParam.icauthorisedpersonname);
                this.db.AddInParameter(storedProcCommand, "icmapindetails", DbType.String, vGetProcCTCLtermParam.icmapindetails);
                // If the procedure throws, control jumps to the catch block. The success message
                // and the second log entry are then skipped.
                this.db.ExecuteNonQuery(storedProcCommand);
                str = "Data Save Successfully.";
                // This second log entry records the first letter of UserAction as the action. If
                // UserAction is empty or null, this line throws after the save has already run, so
                // the caller gets that exception's message instead of the success text.
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory("ELTALIO Terminal", info, 0x4bc, UserAction.Substring(0, 1), "", "", 0, true);
            }
            catch (Exception exception)
            {
                // The exception is not rethrown. Its message becomes the return value.
                str = exception.Message;
            }
            finally
            {
                // The command is disposed whether or not the save succeeded. The null check covers
                // a failure that happens before GetStoredProcCommand returns.
                if (storedProcCommand != null)
                {
                    storedProcCommand.Dispose();
                }
            }
            return str;
        }

        /// <summary>
        /// Private wrapper over _CurrUserObj, which the constructor sets and both methods read.
        /// </summary>
        private modUser CurrUserObj
        {
            get
            {
                return this._CurrUserObj;
            }
            set
            {
                this._CurrUserObj = value;
            }
        }
    }
}
