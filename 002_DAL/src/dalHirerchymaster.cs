/*
 * Reads and writes seven levels of a hierarchy (nation head, main head, secondary head, branch,
 * distributor, sub distributor and agent) and the state GST account mappings for the current
 * user's firm in an Oracle database. The constructor ties each instance to one user. It opens the
 * shared Ldcommon library connection and gets an Enterprise Library Database, and every later
 * method reads the firm number, login or financial year from that user. Writes go through stored
 * procedures chosen by level, or through an Oracle transaction on the library connection. Reads
 * build SQL text whose table and column names come from per-level lookup values, often pair it
 * with a count query, and read it back as a DataSet through named cursors. Failures surface in
 * three ways: AddHirerchyMaster returns the exception text as its message, the library-based
 * readers raise FaultException when the library reports an error, and the rest let exceptions
 * propagate after disposing their commands.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.ServiceModel;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class dalHirerchymaster
    {
        #region Declarations

        /// <summary>
        /// Enterprise Library database obtained from DBHelper for the current user. The
        /// stored-procedure and SQL-text calls in this class run on commands built from it, and
        /// those commands are not enlisted in the library connection's transaction.
        /// </summary>
        Database db;
        /// <summary>
        /// Library object handed to DBConnection.Initconnection in the constructor. SaveStateGstAcc
        /// opens its transaction on its gcConn, the library-based readers read its gcErrormessage
        /// after each call, and HierarchyExcelDet passes it to DBConnection.Kill when it finishes.
        /// </summary>
        Ldcommon.ldclasslibrary pobjlibrary = null;
        /// <summary>
        /// Holds the error text last copied from pobjlibrary.gcErrormessage, so it only reflects
        /// the most recent library-based call made on this instance.
        /// </summary>
        private string cErrorMsg;
        /// <summary>
        /// Backing field for CurrUserObj. The user's FirmNumber, FinancialYear and LoginName feed
        /// every query filter, procedure parameter and history entry in this class.
        /// </summary>
        private modUser mCurrUserObj;

        #endregion


        #region Constructor

        /// <summary>
        /// to initialize global variables
        /// </summary>
        public dalHirerchymaster(modUser vCurrUserObj)
        {
            // The user is stored first because DBHelper.GetDatabase below reads it through
            // CurrUserObj. Assigning it after that call would hand a null user to GetDatabase.
            CurrUserObj = vCurrUserObj;
            // The library object has to exist before Initconnection, which receives it together
            // with the user and an empty third argument.
            pobjlibrary = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(vCurrUserObj, pobjlibrary, "");
            // Every command built from db later in this class runs against this database for the
            // same user, so one instance serves one user only.
            db = DBHelper.GetDatabase(CurrUserObj);
        }
        #endregion

        #region Private Properties

        /// <summary>
        /// User defined property to set current user object
        /// </summary>
        private modUser CurrUserObj
        {
            get { return mCurrUserObj; }
            set { mCurrUserObj = value; }
        }
        #endregion

        /// <summary>
        /// Runs the insert procedure for one hierarchy level once per firm number in
        /// param.cFirmnumber and returns a status text instead of throwing. cOption picks the
        /// procedure and the level-specific parameter names. cUserAction is cut to its first letter
        /// for the procedure and echoed whole in the message. Example: cFirmnumber "01,02", cOption
        /// "BRANCH" and cUserAction "ADD" run SP_BRANCHINSERT twice, with nFirmno "01" then "02"
        /// and cUseraction "A", and return "Record ADDd Successfully".
        /// </summary>
        public string AddHirerchyMaster(ModHirerchyMaster param)
        {
            string cMessage = string.Empty;
            // Holds the command for the firm being processed. It is replaced on each pass of the
            // loop and disposed in the finally block.
            DbCommand dbCommand = null;

            string[] pcParams = null;
            // The split below sits outside the try block, so a null cFirmnumber throws to the
            // caller instead of coming back as a returned message.
            string pcParameters = param.cFirmnumber;

            // Each comma-separated entry is used exactly as given, so spaces around the commas
            // stay part of the firm number. An empty string yields one empty entry and therefore
            // one procedure call.
            pcParams = pcParameters.Split(',');

            try
            {

                #region History Variables Declaration

                string lcQueryForHistory = "";
                // The login name is read once and reused for every history entry written inside
                // the loop.
                string cUserName = CurrUserObj.LoginName;
                int p_nProgramId = 564;
                // The history name starts as Resources.DISPLAY and is replaced only when
                // cUserAction is exactly ADD, MODIFY or DELETE. The comparisons are
                // case-sensitive, so "Add" keeps the display name.
                string cHistoryName = Resources.DISPLAY;
                if (param.cUserAction == "ADD")
                {

                    cHistoryName = Resources.ADD;
                }
                else if (param.cUserAction == "MODIFY")
                {
                    cHistoryName = Resources.MODIFY;
                }
                else if (param.cUserAction == "DELETE")
                {
                    cHistoryName = Resources.DELETE;
                }
                #endregion
                // Each firm gets its own complete procedure call. The command is rebuilt by
                // GetStoredProcCommand on every pass, so parameters never carry over from one firm
                // to the next.
                for (int i = 0; i <= pcParams.Count() - 1; i++)
                {

                    // The procedure is chosen by exact match on cOption. A value outside the seven
                    // names creates no command on the first pass, so the parameter calls that
                    // follow fail inside the try and the exception text becomes the returned
                    // message.
                    if (param.cOption == "NATIONHEAD")
                        dbCommand = db.GetStoredProcCommand("SP_NATIONHEADINSERT");
                    else if (param.cOption == "MAINHEAD")
                        dbCommand = db.GetStoredProcCommand("SP_MAINHEADINSERT");
                    else if (param.cOption == "SECONDARYHEAD")
                        dbCommand = db.GetStoredProcCommand("SP_SECONDARYHEADINSERT");
                    else if (param.cOption == "BRANCH")
                        dbCommand = db.GetStoredProcCommand("SP_BRANCHINSERT");
                    else if (param.cOption == "DISTRIBUTOR")
                        dbCommand = db.GetStoredProcCommand("SP_DISTRIBUTORINSERT");
                    else if (param.cOption == "SUBDISTRIBUTOR")
                        dbCommand = db.GetStoredProcCommand("SP_SUBDISTRIBUTORINSERT");
                    else if (param.cOption == "AGENT")
                        dbCommand = db.GetStoredProcCommand("SP_AGENTINSERT");


                    // nFirmno carries this pass's firm number. The financial year and action
                    // parameters below repeat unchanged for every firm.
                    db.AddInParameter(dbCommand, "nFirmno", DbType.String, pcParams[i]);
                    // Only the first four characters of FinancialYear are sent, bound as Int32. A
                    // financial year shorter than four characters makes Substring throw, and the
                    // method returns that exception's message.
                    db.AddInParameter(dbCommand, "nFinyear", DbType.Int32, CurrUserObj.FinancialYear.Substring(0, 4));
                    // Only the first letter of cUserAction reaches the procedure, so "MODIFY" is
                    // sent as "M". An empty action throws here.
                    db.AddInParameter(dbCommand, "cUseraction", DbType.String, param.cUserAction.Substring(0, 1));


                    // Every level reads its code and name from the same two model fields,
                    // cNationalheadcode and cNationalheadname. Only the procedure parameter names
                    // and the history labels change with cOption.
                    if (param.cOption == "NATIONHEAD")
                    {
                        db.AddInParameter(dbCommand, "cNationheadcode", DbType.String, param.cNationalheadcode);
                        db.AddInParameter(dbCommand, "cNationheadname", DbType.String, param.cNationalheadname);

                        // The history text joins label, code, label, name, then " ~ " and the full
                        // action. For example, code N1 and name North give "Nation Head Code :
                        // N1Nation Head Name : North ~ ADD".
                        lcQueryForHistory = lcQueryForHistory + "Nation Head Code : " + param.cNationalheadcode + "Nation Head Name : " + param.cNationalheadname + " ~ " + param.cUserAction;
                    }
                    else if (param.cOption == "MAINHEAD")
                    {
                        db.AddInParameter(dbCommand, "cMainheadcode", DbType.String, param.cNationalheadcode);
                        db.AddInParameter(dbCommand, "cMainheadname", DbType.String, param.cNationalheadname);
                        lcQueryForHistory = lcQueryForHistory + "Main Head Code : " + param.cNationalheadcode + "Main Head Name : " + param.cNationalheadname + " ~ " + param.cUserAction;

                    }
                    else if (param.cOption == "SECONDARYHEAD")
                    {
                        db.AddInParameter(dbCommand, "cSecondaryheadcode", DbType.String, param.cNationalheadcode);
                        db.AddInParameter(dbCommand, "cSecondaryheadname", DbType.String, param.cNationalheadname);
                        lcQueryForHistory = lcQueryForHistory + "Secondary Head Code : " + param.cNationalheadcode + "Secondary Head Name : " + param.cNationalheadname + " ~ " + param.cUserAction;

                    }
                    else if (param.cOption == "BRANCH")
                    {
                        db.AddInParameter(dbCommand, "cBranchcode", DbType.String, param.cNationalheadcode);
                        db.AddInParameter(dbCommand, "cBranchname", DbType.String, param.cNationalheadname);
                        lcQueryForHistory = lcQueryForHistory + "Branch Code : " + param.cNationalheadcode + "Branch Name : " + param.cNationalheadname + " ~ " + param.cUserAction;

                    }
                    else if (param.cOption == "DISTRIBUTOR")
                    {
                        db.AddInParameter(dbCommand, "cDistributorcode", DbType.String, param.cNationalheadcode);
                        db.AddInParameter(dbCommand, "cDistributorname", DbType.String, param.cNationalheadname);
                        lcQueryForHistory = lcQueryForHistory + "Distributor Code : " + param.cNationalheadcode + "Distributor Name : " + param.cNationalheadname + " ~ " + param.cUserAction;

                    }
                    else if (param.cOption == "SUBDISTRIBUTOR")
                    {
                        db.AddInParameter(dbCommand, "cSubdistcode", DbType.String, param.cNationalheadcode);
                        db.AddInParameter(dbCommand, "cSubdistname", DbType.String, param.cNationalheadname);
                        lcQueryForHistory = lcQueryForHistory + "Sub Distributor Code : " + param.cNationalheadcode + "Sub Distributor Name : " + param.cNationalheadname + " ~ " + param.cUserAction;

                    }
                    else if (param.cOption == "AGENT")
                    {
                        db.AddInParameter(dbCommand, "cAgentcode", DbType.String, param.cNationalheadcode);
                        db.AddInParameter(dbCommand, "cAgentname", DbType.String, param.cNationalheadname);
                        lcQueryForHistory = lcQueryForHistory + "Agent Code : " + param.cNationalheadcode + "Agent Name : " + param.cNationalheadname + " ~ " + param.cUserAction;

                    }


                    //HISTORY

                    new dalLDClassLibrary(mCurrUserObj).OptionHistory(cUserName, lcQueryForHistory, p_nProgramId, cHistoryName, "", "", 0, true);

                    // The address and contact parameters are bound after the history call and are
                    // identical for all seven levels, so every insert procedure receives these
                    // same names and values.
                    db.AddInParameter(dbCommand, "cAddress1", DbType.String, param.cAddress1);
                    db.AddInParameter(dbCommand, "cAddress2", DbType.String, param.cAddress2);
                    db.AddInParameter(dbCommand, "cAddress3", DbType.String, param.cAddress3);
                    db.AddInParameter(dbCommand, "cCity", DbType.String, param.cCity);
                    db.AddInParameter(dbCommand, "nPincode", DbType.Int32, param.nPincode);
                    db.AddInParameter(dbCommand, "cCountry", DbType.String, param.cCountry);

                    db.AddInParameter(dbCommand, "cState", DbType.String, param.cState);
                    db.AddInParameter(dbCommand, "cEmail", DbType.String, param.cEmail);
                    db.AddInParameter(dbCommand, "cEmailbc", DbType.String, param.cEmailbc);
                    db.AddInParameter(dbCommand, "cEmailcc", DbType.String, param.cEmailcc);
                    db.AddInParameter(dbCommand, "cMobile", DbType.String, param.cMobile);

                    // Each level below the top also receives its parent's code from cOptionalCode,
                    // padded with spaces to ten characters; for example, "SH1" becomes "SH1"
                    // followed by seven spaces, and longer codes are left whole. MAINHEAD sends it
                    // as cNationheadcode and AGENT as cSubdistcode. NATIONHEAD gets no parent
                    // parameter, and a null cOptionalCode throws here for the other levels.
                    if (param.cOption == "MAINHEAD")
                        db.AddInParameter(dbCommand, "cNationheadcode", DbType.String, param.cOptionalCode.PadRight(10, ' '));
                    else if (param.cOption == "SECONDARYHEAD")
                        db.AddInParameter(dbCommand, "cMainheadcode", DbType.String, param.cOptionalCode.PadRight(10, ' '));
                    else if (param.cOption == "BRANCH")
                        db.AddInParameter(dbCommand, "cSecondaryheadcode", DbType.String, param.cOptionalCode.PadRight(10, ' '));
                    else if (param.cOption == "DISTRIBUTOR")
                        db.AddInParameter(dbCommand, "cBranchcode", DbType.String, param.cOptionalCode.PadRight(10, ' '));
                    else if (param.cOption == "SUBDISTRIBUTOR")
                        db.AddInParameter(dbCommand, "cDistributorcode", DbType.String, param.cOptionalCode.PadRight(10, ' '));
                    else if (param.cOption == "AGENT")
                        db.AddInParameter(dbCommand, "cSubdistcode", DbType.String, param.cOptionalCode.PadRight(10, ' '));


                    // Runs this firm's procedure. An exception here ends the loop, so firms after
                    // the failing one are not processed, while procedures already run for earlier
                    // firms remain executed.
                    db.ExecuteNonQuery(dbCommand);

                    // The message is rewritten on every pass, so after a full run it describes the
                    // last firm. The action is echoed whole with a trailing d, giving "Record
                    // DELETEd Successfully" for DELETE.
                    cMessage = "Record " + param.cUserAction + "d Successfully";
                }
            }
            catch (Exception ex)
            {
                // Any exception, whether from parameter building, the history write or the
                // procedure, ends the loop, and its message is returned as the method's result.
                cMessage = ex.Message;
            }
            finally
            {
                // The command held at exit is disposed whether the loop finished or stopped on an
                // exception.
                if (dbCommand != null) dbCommand.Dispose();
            }
            return cMessage;
        }

        /// <summary>
        /// Reads rows of one hierarchy level for the current firm into a DataSet filled through two
        /// cursors. OptionType names the level and may carry a relation code after a tilde.
        /// AllRecords returns the level's table on its own; the other path also returns the parent
        /// level's code and name as CPARENTCODE and CPARENTNAME. vRecordnumber chooses between a
        /// listing of up to 1000 rows with a total count and a row-limited or code-filtered lookup
        /// without a count.
        /// </summary>
        public DataSet GetHierarchyDetails(int? vRecordnumber, bool AllRecords, string OptionType, string OptionalCode)
        {
            DataSet dsResult = new DataSet();
            DbCommand dbCommand = null;
            string query = string.Empty;

            // The next seven names are filled per level. cFirmnoName1 is the level's table, also
            // used as its alias. cFirmnoName2 is the parent table. cFirmnoName3 is the level's
            // code column and cOptionName2 its name column. cOptionName5 is the level's column
            // that points to the parent; it is matched against the parent's code column
            // cOptionName3. cOptionName4 is the parent's name column.
            string cFirmnoName1 = string.Empty;
            string cFirmnoName2 = string.Empty;
            string cFirmnoName3 = string.Empty;
            string cOptionName2 = string.Empty;
            string cOptionName5 = string.Empty;
            string cOptionName3 = string.Empty;
            string cOptionName4 = string.Empty;

            string cRelationCode = string.Empty;
            string[] lcQueryList;

            try
            {
                // A tilde after the first character splits OptionType into the level and a
                // relation code; for example, "BRANCH~B01" gives "BRANCH" and "B01". Text after a
                // second tilde is dropped. A value that starts with a tilde is not split, so it
                // matches no level. A null OptionType throws here.
                if (OptionType.IndexOf('~') > 0)
                {
                    string[] cArrRec = OptionType.Split('~');
                    OptionType = cArrRec[0];
                    cRelationCode = cArrRec[1];
                }

                // NATIONHEAD is the top level and has no parent table, so cFirmnoName2 is blank
                // and the three parent column names stay empty.
                if (OptionType == "NATIONHEAD")
                {
                    cFirmnoName1 = "N";
                    cFirmnoName2 = "";
                    cFirmnoName3 = "NATIONHEADOPTIONALCODE";
                    cOptionName2 = "NATIONNAME";
                }
                // Each following block steps one level down and names the level just above it as
                // parent. For example, MAINHEAD table M links its NATIONCODE to
                // N.NATIONHEADOPTIONALCODE. The blocks are separate ifs, so an OptionType that
                // matches none of them leaves every name empty.
                if (OptionType == "MAINHEAD")
                {
                    cFirmnoName1 = "M";
                    cFirmnoName2 = "N";
                    cFirmnoName3 = "MAINHEADOPTIONALCODE";
                    cOptionName2 = "MAINNAME";
                    cOptionName5 = "NATIONCODE";
                    cOptionName3 = "NATIONHEADOPTIONALCODE";
                    cOptionName4 = "NATIONNAME";
                }
                if (OptionType == "SECONDARYHEAD")
                {
                    cFirmnoName1 = "SH";
                    cFirmnoName2 = "M";
                    cFirmnoName3 = "SECONDARYHEADOPTIONALCODE";
                    cOptionName2 = "SECONDNAME";
                    cOptionName5 = "MAINCODE";
                    cOptionName3 = "MAINHEADOPTIONALCODE";
                    cOptionName4 = "MAINNAME";
                }
                if (OptionType == "BRANCH")
                {
                    // BRANCH, SUBDISTRIBUTOR and AGENT join on a column of the same name on both
                    // sides, such as B.SECONDARYHEADOPTIONALCODE = SH.SECONDARYHEADOPTIONALCODE.
                    // MAINHEAD, SECONDARYHEAD and DISTRIBUTOR use a differently named column on
                    // the child side, such as BRANCHCODE against BRANCHOPTIONALCODE.
                    cFirmnoName1 = "B";
                    cFirmnoName2 = "SH";
                    cFirmnoName3 = "BRANCHOPTIONALCODE";
                    cOptionName2 = "BRANCHNAME";
                    cOptionName5 = "SECONDARYHEADOPTIONALCODE";
                    cOptionName3 = "SECONDARYHEADOPTIONALCODE";
                    cOptionName4 = "SECONDNAME";
                }
                if (OptionType == "DISTRIBUTOR")
                {
                    cFirmnoName1 = "D";
                    cFirmnoName2 = "B";
                    cFirmnoName3 = "DISTRIBUTOROPTIONALCODE";
                    cOptionName2 = "DISTRIBUTORNAME";
                    cOptionName5 = "BRANCHCODE";
                    cOptionName3 = "BRANCHOPTIONALCODE";
                    cOptionName4 = "BRANCHNAME";
                }
                if (OptionType == "SUBDISTRIBUTOR")
                {
                    cFirmnoName1 = "SD";
                    cFirmnoName2 = "D";
                    cFirmnoName3 = "SUBDISTOPTIONALCODE";
                    cOptionName2 = "SUBDISTNAME";
                    cOptionName5 = "DISTRIBUTOROPTIONALCODE";
                    cOptionName3 = "DISTRIBUTOROPTIONALCODE";
                    cOptionName4 = "DISTRIBUTORNAME";
                }
                if (OptionType == "AGENT")
                {
                    cFirmnoName1 = "A";
                    cFirmnoName2 = "SD";
                    cFirmnoName3 = "AGENTOPTIONALCODE";
                    cOptionName2 = "AGENTNAME";
                    cOptionName5 = "SUBDISTOPTIONALCODE";
                    cOptionName3 = "SUBDISTOPTIONALCODE";
                    cOptionName4 = "SUBDISTNAME";
                }
                OptionalCode = OptionalCode.Replace("[*]", cOptionName3);

                // AllRecords reads only the level's own table, with no parent join and no row cap.
                // It pairs the rows with a count of the firm's rows, so the caller gets the data
                // and its total together.
                if (AllRecords)
                {
                    if (OptionType == "NATIONHEAD")
                    {
                        // NATIONHEAD returns its name column under its own name and again as
                        // CHEADNAME. It lacks the CNAME and COPTIONALCODE aliases that the other
                        // levels add, so CNAME is absent for this level.
                        query = "SELECT " + cFirmnoName1 + ".FIRMNO," + cFirmnoName1 + "." + cFirmnoName3 + " AS CCODE," + cFirmnoName1 + "." + cOptionName2 + "," + cFirmnoName1 + ".ADDRESS1," + cFirmnoName1 + ".ADDRESS2,";
                        query = query + cFirmnoName1 + ".ADDRESS3," + cFirmnoName1 + ".CITY," + cFirmnoName1 + ".PINCODE," + cFirmnoName1 + ".STATE," + cFirmnoName1 + ".COUNTRY," + cFirmnoName1 + ".MOBILE," + cFirmnoName1 + ".EMAIL,";
                        query = query + cFirmnoName1 + ".EMAILBC," + cFirmnoName1 + ".EMAILCC," + cFirmnoName1 + "." + cOptionName2 + " AS CHEADNAME,'ADD' AS CUSERACTION";
                        query = query + " FROM " + cFirmnoName1 + " " + cFirmnoName1 + " WHERE " + cFirmnoName1 + ".FIRMNO IN('" + CurrUserObj.FirmNumber + "') ";
                        // The data statement and the count statement are passed to
                        // DBHelper.QueryCreator as a two-element list. It returns one command
                        // text, which is read below through the rs and rs1 cursors.
                        lcQueryList = new string[2];
                        lcQueryList[0] = query;
                        lcQueryList[1] = "SELECT COUNT(*) AS NCOUNT FROM " + cFirmnoName1 + " " + cFirmnoName1 + " WHERE " + cFirmnoName1 + ".FIRMNO IN('" + CurrUserObj.FirmNumber.Trim() + "')";
                        query = DBHelper.QueryCreator(lcQueryList);
                    }
                    else
                    {
                        // The other levels return the code column as both CCODE and COPTIONALCODE
                        // and the name as both CNAME and CHEADNAME. Every row is tagged 'ADD' in
                        // CUSERACTION.
                        query = "SELECT " + cFirmnoName1 + ".FIRMNO," + cFirmnoName1 + "." + cFirmnoName3 + " AS CCODE," + cFirmnoName1 + "." + cOptionName2 + " AS CNAME," + cFirmnoName1 + ".ADDRESS1," + cFirmnoName1 + ".ADDRESS2,";
                        query = query + cFirmnoName1 + ".ADDRESS3," + cFirmnoName1 + ".CITY," + cFirmnoName1 + ".PINCODE," + cFirmnoName1 + ".STATE," + cFirmnoName1 + ".COUNTRY," + cFirmnoName1 + ".MOBILE," + cFirmnoName1 + ".EMAIL,";
                        query = query + cFirmnoName1 + ".EMAILBC," + cFirmnoName1 + ".EMAILCC," + cFirmnoName1 + "." + cFirmnoName3 + " AS COPTIONALCODE," + cFirmnoName1 + "." + cOptionName2 + " AS CHEADNAME,'ADD' AS CUSERACTION";
                        query = query + " FROM " + cFirmnoName1 + " " + cFirmnoName1 + " WHERE " + cFirmnoName1 + ".FIRMNO IN('" + CurrUserObj.FirmNumber + "') ";
                        lcQueryList = new string[2];
                        lcQueryList[0] = query;
                        lcQueryList[1] = "SELECT COUNT(*) AS NCOUNT FROM " + cFirmnoName1 + " " + cFirmnoName1 + " WHERE " + cFirmnoName1 + ".FIRMNO IN('" + CurrUserObj.FirmNumber + "')";
                        query = DBHelper.QueryCreator(lcQueryList);
                    }
                }
                else
                {
                    // This path numbers rows with ROWNUM as NRECORDNO. The ORDER BY 1 added below
                    // sorts on that column.
                    if (OptionType == "NATIONHEAD")
                    {
                        // NATIONHEAD returns its code column under its real name rather than as
                        // CCODE, and reads from its own table only.
                        query = "SELECT ROWNUM AS NRECORDNO," + cFirmnoName1 + ".FIRMNO," + cFirmnoName1 + "." + cFirmnoName3 + "," + cFirmnoName1 + "." + cOptionName2 + "," + cFirmnoName1 + ".ADDRESS1," + cFirmnoName1 + ".ADDRESS2,";
                        query = query + cFirmnoName1 + ".ADDRESS3," + cFirmnoName1 + ".CITY," + cFirmnoName1 + ".PINCODE," + cFirmnoName1 + ".STATE," + cFirmnoName1 + ".COUNTRY," + cFirmnoName1 + ".MOBILE," + cFirmnoName1 + ".EMAIL,";
                        query = query + cFirmnoName1 + ".EMAILBC," + cFirmnoName1 + ".EMAILCC," + cFirmnoName1 + "." + cOptionName2 + " AS CHEADNAME,'ADD' AS CUSERACTION";
                        query = query + " FROM " + cFirmnoName1 + " " + cFirmnoName1;
                    }
                    else
                    {
                        // Lower levels add the parent's code and name columns. The FROM list below
                        // names both tables side by side, so only the join conditions appended
                        // later pair each row with its parent.
                        query = "SELECT ROWNUM AS NRECORDNO," + cFirmnoName1 + ".FIRMNO," + cFirmnoName1 + "." + cFirmnoName3 + " AS CCODE," + cFirmnoName1 + "." + cOptionName2 + " AS CNAME," + cFirmnoName1 + ".ADDRESS1," + cFirmnoName1 + ".ADDRESS2,";
                        query = query + cFirmnoName1 + ".ADDRESS3," + cFirmnoName1 + ".CITY," + cFirmnoName1 + ".PINCODE," + cFirmnoName1 + ".STATE," + cFirmnoName1 + ".COUNTRY," + cFirmnoName1 + ".MOBILE," + cFirmnoName1 + ".EMAIL,";
                        query = query + cFirmnoName1 + ".EMAILBC," + cFirmnoName1 + ".EMAILCC," + cFirmnoName2 + "." + cOptionName3 + " AS CPARENTCODE," + cFirmnoName2 + "." + cOptionName4 + " AS CPARENTNAME," + cFirmnoName1 + "." + cOptionName2 + " AS CHEADNAME,'ADD' AS CUSERACTION";
                        query = query + " FROM " + cFirmnoName1 + " " + cFirmnoName1 + "," + cFirmnoName2 + " " + cFirmnoName2 + " ";
                    }

                    // Without a record number, the query lists the firm's rows, up to 1000,
                    // together with a count that has no cap. For example, a firm with 1500
                    // branches returns 1000 rows and an NCOUNT of 1500.
                    if (!vRecordnumber.HasValue)
                    {
                        query = query + " WHERE " + cFirmnoName1 + ".FIRMNO IN('" + CurrUserObj.FirmNumber + "')";
                        if (OptionType != "NATIONHEAD")
                        {
                            // The parent table is limited only through these join conditions. Rows
                            // whose parent link finds no match are therefore left out of the
                            // listing but still counted in NCOUNT, because the count reads the
                            // child table alone.
                            query = query + " AND " + cFirmnoName1 + ".FIRMNO = " + cFirmnoName2 + ".FIRMNO";
                            query = query + " AND " + cFirmnoName1 + "." + cOptionName5 + " = " + cFirmnoName2 + "." + cOptionName3 + " ";
                        }
                        // In Oracle the ROWNUM cap is applied before ORDER BY, so the sort orders
                        // the first 1000 rows fetched, not the whole table.
                        query += " AND ROWNUM <= 1000";
                        // AllRecords is always false inside this branch, so ORDER BY 1 is always
                        // added.
                        if (!AllRecords)
                        {
                            query += " ORDER BY 1";
                        }
                        lcQueryList = new string[2];
                        lcQueryList[0] = query;
                        lcQueryList[1] = "SELECT COUNT(*) AS NCOUNT FROM " + cFirmnoName1 + " " + cFirmnoName1 + " WHERE " + cFirmnoName1 + ".FIRMNO IN('" + CurrUserObj.FirmNumber + "')";
                        query = DBHelper.QueryCreator(lcQueryList);
                    }
                    else
                    {
                        // With a record number and no relation code, the first vRecordnumber rows
                        // are returned; 25 gives rows with ROWNUM 1 to 25. With a relation code,
                        // the record number plays no part, and rows are matched on the level's
                        // code column with single quotes doubled, so O'B is sent as 'O''B'.
                        if (string.IsNullOrEmpty(cRelationCode))
                            query = query + " WHERE " + cFirmnoName1 + ".FIRMNO IN('" + CurrUserObj.FirmNumber + "') AND ROWNUM <= " + vRecordnumber;
                        else
                            query = query + " WHERE " + cFirmnoName1 + ".FIRMNO IN('" + CurrUserObj.FirmNumber + "') AND " + cFirmnoName3 + " = '" + cRelationCode.Replace("'", "''") + "'";
                        // Lower levels get the same firm and parent join here as in the listing
                        // path. This path adds no count query and skips QueryCreator, so only the
                        // plain SELECT text runs.
                        if (OptionType != "NATIONHEAD")
                            query = query + " AND " + cFirmnoName1 + ".FIRMNO = " + cFirmnoName2 + ".FIRMNO AND " + cFirmnoName1 + "." + cOptionName5 + " = " + cFirmnoName2 + "." + cOptionName3;
                    }
                }
                // The finished text becomes a SQL command with two cursor parameters, rs and rs1,
                // attached, and ExecuteDataSet fills the result from it.
                dbCommand = db.GetSqlStringCommand(query);
                DBHelper.AddCursor(ref dbCommand, "rs");
                DBHelper.AddCursor(ref dbCommand, "rs1");
                dsResult = db.ExecuteDataSet(dbCommand);
            }
            finally
            {
                // There is no catch here, so SQL and conversion errors reach the caller. Only the
                // command is disposed on the way out.
                if (dbCommand != null) dbCommand.Dispose();
            }
            return dsResult;
        }


        /// <summary>
        /// Builds one UNION of every level's rows for the current firm, mapped onto the nation-head
        /// column names. The result can be narrowed to a list of firm numbers and is returned as a
        /// DataTable, or null when nothing matches. tcsubstring only picks which copy of the UNION
        /// text is used. All seven copies list the same seven tables in the same order and differ
        /// in small details, such as whether the branch row supplies its own NCESS or 0.
        /// </summary>
        public DataTable HierarchyExcelDet(string tcSearchKey, string tcsubstring)
        {
            DataTable dt = null;
            string lcSql = string.Empty;
            int Count = 0;

            try
            {

                // Nation, main and secondary head rows have no packing, forwarding, insurance, GST
                // or account columns. They supply 0 and empty-string literals in those positions,
                // which keeps all seven SELECTs at the same width and column order that UNION
                // requires.
                if (tcsubstring == "NATIONHEAD")
                {
                    // Every later SELECT in this UNION keeps this column count and order, because
                    // UNION matches columns by position, and the result takes its column names
                    // from this first SELECT.
                    lcSql = "SELECT nationhead.nationname,nationhead.nationcode, nationhead.nationheadcode,nationhead.nationheadoptionalcode,";
                    lcSql = lcSql + "nationhead.address1,nationhead.address2,nationhead.address3,nationhead.city,nationhead.pincode,";
                    lcSql = lcSql + "nationhead.state,nationhead.country,nationhead.mobile,nationhead.email,nationhead.emailbc,";
                    lcSql = lcSql + "nationhead.emailcc,'ADD' AS CUSERACTION,0 AS NPACKING,0 AS NFORWARDING,0 AS NINSUR,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS NIGST,0 AS NGSTPER,'' AS CGSTACC,'' AS SGSTACC,'' AS IGSTACC,'' AS CEXSGST,'' AS CEXCGST,";
                    lcSql = lcSql + "'' AS CEXIGST,'' AS CGSTACCHD,'' AS SGSTACCHD,'' AS IGSTACCHD,'' AS CEXSGSTHD,'' AS CEXCGSTHD, '' AS CEXIGSTHD,0 AS NCESS FROM nationhead";
                    // Each SELECT limits its own table to the current firm number written into the
                    // text, so the combined result holds only that firm's rows before any
                    // search-key narrowing.
                    lcSql = lcSql + " WHERE nationhead.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    // UNION, unlike UNION ALL, drops rows that are identical in every column. Two
                    // levels with the same code, name, address and zeroed charges therefore appear
                    // once.
                    lcSql = lcSql + " UNION   SELECT mainhead.mainname AS nationname,mainhead.maincode AS nationcode, mainhead.mainheadcode AS nationheadcode,mainhead.mainheadoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "mainhead.address1,mainhead.address2,mainhead.address3,mainhead.city,mainhead.pincode,";
                    lcSql = lcSql + "mainhead.state,mainhead.country,mainhead.mobile,mainhead.email,mainhead.emailbc,";
                    lcSql = lcSql + "mainhead.emailcc,'ADD' AS CUSERACTION,0 AS NPACKING,0 AS NFORWARDING,0 AS NINSUR,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS NIGST,0 AS NGSTPER,'' AS CGSTACC,'' AS SGSTACC,'' AS IGSTACC,'' AS CEXSGST,'' AS CEXCGST,";
                    lcSql = lcSql + "'' AS CEXIGST,'' AS CGSTACCHD,'' AS SGSTACCHD,'' AS IGSTACCHD,'' AS CEXSGSTHD,'' AS CEXCGSTHD, '' AS CEXIGSTHD,0 AS NCESS FROM mainhead";
                    lcSql = lcSql + " WHERE mainhead.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + " UNION  SELECT secondaryhead.secondname AS nationname,secondaryhead.secondcode AS nationcode, secondaryhead.secondaryheadcode AS nationheadcode,secondaryhead.secondaryheadoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "secondaryhead.address1,secondaryhead.address2,secondaryhead.address3,secondaryhead.city,secondaryhead.pincode,";
                    lcSql = lcSql + "secondaryhead.state,secondaryhead.country,secondaryhead.mobile,secondaryhead.email,secondaryhead.emailbc,";
                    lcSql = lcSql + "secondaryhead.emailcc,'ADD' AS CUSERACTION,0 AS NPACKING,0 AS NFORWARDING,0 AS NINSUR,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS NIGST,0 AS NGSTPER,'' AS CGSTACC,'' AS SGSTACC,'' AS IGSTACC,'' AS CEXSGST,'' AS CEXCGST,";
                    lcSql = lcSql + "'' AS CEXIGST,'' AS CGSTACCHD,'' AS SGSTACCHD,'' AS IGSTACCHD,'' AS CEXSGSTHD,'' AS CEXCGSTHD, '' AS CEXIGSTHD,0 AS NCESS FROM secondaryhead";
                    lcSql = lcSql + " WHERE secondaryhead.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    // Branch and lower levels fill both nationcode and nationheadcode from the
                    // same code column. They return 0 for NSGST, NCGST and NIGST while passing
                    // through their own GST percentage and account columns.
                    lcSql = lcSql + " UNION  SELECT branch.branchname AS nationname,branch.branchcode AS nationcode, branch.branchcode AS nationheadcode,branch.branchoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "branch.address1,branch.address2,branch.address3,branch.city,branch.pincode,";
                    lcSql = lcSql + "branch.state,branch.country,branch.mobile,branch.email,branch.emailbc,";
                    lcSql = lcSql + "branch.emailcc,'ADD' AS CUSERACTION,branch.npacking,branch.nforwarding,branch.ninsur,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS nigst,branch.ngstper,branch.cgstacc,branch.sgstacc,branch.igstacc,branch.cexsgst,branch.cexcgst,";
                    lcSql = lcSql + "branch.cexigst,branch.cgstacchd,branch.sgstacchd,branch.igstacchd,branch.cexsgsthd,branch.cexcgsthd,branch.cexigsthd,0 AS NCESS";
                    lcSql = lcSql + " FROM branch ";
                    lcSql = lcSql + " WHERE branch.firmno IN('" + CurrUserObj.FirmNumber + "') ";
                    lcSql = lcSql + " UNION SELECT distributor.distributorname AS nationname,distributor.distributorcode AS nationcode, distributor.distributorcode AS nationheadcode,distributor.distributoroptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "distributor.address1,distributor.address2,distributor.address3,distributor.city,distributor.pincode,";
                    lcSql = lcSql + "distributor.state,distributor.country,distributor.mobile,distributor.email,distributor.emailbc,";
                    lcSql = lcSql + "distributor.emailcc,'ADD' AS CUSERACTION,distributor.npacking,distributor.nforwarding,distributor.ninsur,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS nigst,distributor.ngstper,distributor.cgstacc,distributor.sgstacc,distributor.igstacc,distributor.cexsgst,distributor.cexcgst,";
                    lcSql = lcSql + "distributor.cexigst,distributor.cgstacchd,distributor.sgstacchd,distributor.igstacchd,distributor.cexsgsthd,distributor.cexcgsthd,distributor.cexigsthd,0 AS NCESS";
                    lcSql = lcSql + " FROM distributor";
                    lcSql = lcSql + " WHERE distributor.firmno IN('" + CurrUserObj.FirmNumber + "') ";
                    lcSql = lcSql + " UNION SELECT subdist.subdistname AS nationname,subdist.subdistcode AS nationcode, subdist.subdistcode AS nationheadcode,subdist.subdistoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "subdist.address1,subdist.address2,subdist.address3,subdist.city,subdist.pincode,";
                    lcSql = lcSql + "subdist.state,subdist.country,subdist.mobile,subdist.email,subdist.emailbc,";
                    lcSql = lcSql + "subdist.emailcc,'ADD' AS CUSERACTION,subdist.npacking,subdist.nforwarding,subdist.ninsur,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS nigst,subdist.ngstper,subdist.cgstacc,subdist.sgstacc,subdist.igstacc,subdist.cexsgst,subdist.cexcgst,";
                    lcSql = lcSql + "subdist.cexigst,subdist.cgstacchd,subdist.sgstacchd,subdist.igstacchd,subdist.cexsgsthd,subdist.cexcgsthd,subdist.cexigsthd,0 AS NCESS";
                    lcSql = lcSql + " FROM subdist ";
                    lcSql = lcSql + " WHERE subdist.firmno IN('" + CurrUserObj.FirmNumber + "') ";
                    // In this copy, agent rows are the only ones that return their own NCESS
                    // column; every other level contributes 0 there.
                    lcSql = lcSql + " UNION SELECT agent.agentname AS nationname,agent.agentcode AS nationcode, agent.agentcode AS nationheadcode,agent.agentoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "agent.address1,agent.address2,agent.address3,agent.city,agent.pincode,";
                    lcSql = lcSql + "agent.state,agent.country,agent.mobile,agent.email,agent.emailbc,";
                    lcSql = lcSql + "agent.emailcc,'ADD' AS CUSERACTION,agent.npacking,agent.nforwarding,agent.ninsur,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS nigst,agent.ngstper,agent.cgstacc,agent.sgstacc,agent.igstacc,agent.cexsgst,agent.cexcgst,";
                    lcSql = lcSql + "agent.cexigst,agent.cgstacchd,agent.sgstacchd,agent.igstacchd,agent.cexsgsthd,agent.cexcgsthd,agent.cexigsthd,agent.NCESS  ";
                    lcSql = lcSql + " FROM agent";
                    lcSql = lcSql + " WHERE agent.firmno IN('" + CurrUserObj.FirmNumber + "') ";
                }
                // The MAINHEAD copy differs from the NATIONHEAD one only in taking NCESS from the
                // branch table instead of returning 0 for branch rows.
                if (tcsubstring == "MAINHEAD")
                {
                    lcSql = "SELECT nationhead.nationname,nationhead.nationcode, nationhead.nationheadcode,nationhead.nationheadoptionalcode,";
                    lcSql = lcSql + "nationhead.address1,nationhead.address2,nationhead.address3,nationhead.city,nationhead.pincode,";
                    lcSql = lcSql + "nationhead.state,nationhead.country,nationhead.mobile,nationhead.email,nationhead.emailbc,";
                    lcSql = lcSql + "nationhead.emailcc,'ADD' AS CUSERACTION,0 AS NPACKING,0 AS NFORWARDING,0 AS NINSUR,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS NIGST,0 AS NGSTPER,'' AS CGSTACC,'' AS SGSTACC,'' AS IGSTACC,'' AS CEXSGST,'' AS CEXCGST,";
                    lcSql = lcSql + "'' AS CEXIGST,'' AS CGSTACCHD,'' AS SGSTACCHD,'' AS IGSTACCHD,'' AS CEXSGSTHD,'' AS CEXCGSTHD, '' AS CEXIGSTHD,0 AS NCESS FROM nationhead";
                    lcSql = lcSql + " WHERE nationhead.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + "UNION SELECT mainhead.mainname AS nationname,mainhead.maincode AS nationcode, mainhead.mainheadcode AS nationheadcode,mainhead.mainheadoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "mainhead.address1,mainhead.address2,mainhead.address3,mainhead.city,mainhead.pincode,";
                    lcSql = lcSql + "mainhead.state,mainhead.country,mainhead.mobile,mainhead.email,mainhead.emailbc,";
                    lcSql = lcSql + "mainhead.emailcc,'ADD' AS CUSERACTION,0 AS NPACKING,0 AS NFORWARDING,0 AS NINSUR,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS NIGST,0 AS NGSTPER,'' AS CGSTACC,'' AS SGSTACC,'' AS IGSTACC,'' AS CEXSGST,'' AS CEXCGST,";
                    lcSql = lcSql + "'' AS CEXIGST,'' AS CGSTACCHD,'' AS SGSTACCHD,'' AS IGSTACCHD,'' AS CEXSGSTHD,'' AS CEXCGSTHD, '' AS CEXIGSTHD,0 AS NCESS FROM mainhead";
                    lcSql = lcSql + " WHERE mainhead.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + " UNION   SELECT secondaryhead.secondname AS nationname,secondaryhead.secondcode AS nationcode, secondaryhead.secondaryheadcode AS nationheadcode,secondaryhead.secondaryheadoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "secondaryhead.address1,secondaryhead.address2,secondaryhead.address3,secondaryhead.city,secondaryhead.pincode,";
                    lcSql = lcSql + "secondaryhead.state,secondaryhead.country,secondaryhead.mobile,secondaryhead.email,secondaryhead.emailbc,";
                    lcSql = lcSql + "secondaryhead.emailcc,'ADD' AS CUSERACTION,0 AS NPACKING,0 AS NFORWARDING,0 AS NINSUR,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS NIGST,0 AS NGSTPER,'' AS CGSTACC,'' AS SGSTACC,'' AS IGSTACC,'' AS CEXSGST,'' AS CEXCGST,";
                    lcSql = lcSql + "'' AS CEXIGST,'' AS CGSTACCHD,'' AS SGSTACCHD,'' AS IGSTACCHD,'' AS CEXSGSTHD,'' AS CEXCGSTHD, '' AS CEXIGSTHD,0 AS NCESS FROM secondaryhead";
                    lcSql = lcSql + " WHERE secondaryhead.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + " UNION SELECT branch.branchname AS nationname,branch.branchcode AS nationcode, branch.branchcode AS nationheadcode,branch.branchoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "branch.address1,branch.address2,branch.address3,branch.city,branch.pincode,";
                    lcSql = lcSql + "branch.state,branch.country,branch.mobile,branch.email,branch.emailbc,";
                    lcSql = lcSql + "branch.emailcc,'ADD' AS CUSERACTION,branch.npacking,branch.nforwarding,branch.ninsur,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS nigst,branch.ngstper,branch.cgstacc,branch.sgstacc,branch.igstacc,branch.cexsgst,branch.cexcgst,";
                    lcSql = lcSql + "branch.cexigst,branch.cgstacchd,branch.sgstacchd,branch.igstacchd,branch.cexsgsthd,branch.cexcgsthd,branch.cexigsthd,branch.NCESS";
                    lcSql = lcSql + " FROM branch ";
                    lcSql = lcSql + " WHERE branch.firmno IN('" + CurrUserObj.FirmNumber + "') ";
                    lcSql = lcSql + " UNION SELECT distributor.distributorname AS nationname,distributor.distributorcode AS nationcode, distributor.distributorcode AS nationheadcode,distributor.distributoroptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "distributor.address1,distributor.address2,distributor.address3,distributor.city,distributor.pincode,";
                    lcSql = lcSql + "distributor.state,distributor.country,distributor.mobile,distributor.email,distributor.emailbc,";
                    lcSql = lcSql + "distributor.emailcc,'ADD' AS CUSERACTION,distributor.npacking,distributor.nforwarding,distributor.ninsur,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS nigst,distributor.ngstper,distributor.cgstacc,distributor.sgstacc,distributor.igstacc,distributor.cexsgst,distributor.cexcgst,";
                    lcSql = lcSql + "distributor.cexigst,distributor.cgstacchd,distributor.sgstacchd,distributor.igstacchd,distributor.cexsgsthd,distributor.cexcgsthd,distributor.cexigsthd,0 AS NCESS";
                    lcSql = lcSql + " FROM distributor ";
                    lcSql = lcSql + " WHERE distributor.firmno IN('" + CurrUserObj.FirmNumber + "') ";
                    lcSql = lcSql + " UNION SELECT subdist.subdistname AS nationname,subdist.subdistcode AS nationcode, subdist.subdistcode AS nationheadcode,subdist.subdistoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "subdist.address1,subdist.address2,subdist.address3,subdist.city,subdist.pincode,";
                    lcSql = lcSql + "subdist.state,subdist.country,subdist.mobile,subdist.email,subdist.emailbc,";
                    lcSql = lcSql + "subdist.emailcc,'ADD' AS CUSERACTION,subdist.npacking,subdist.nforwarding,subdist.ninsur,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS nigst,subdist.ngstper,subdist.cgstacc,subdist.sgstacc,subdist.igstacc,subdist.cexsgst,subdist.cexcgst,";
                    lcSql = lcSql + "subdist.cexigst,subdist.cgstacchd,subdist.sgstacchd,subdist.igstacchd,subdist.cexsgsthd,subdist.cexcgsthd,subdist.cexigsthd,0 AS NCESS";
                    lcSql = lcSql + " FROM subdist";
                    lcSql = lcSql + " WHERE subdist.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + " UNION SELECT agent.agentname AS nationname,agent.agentcode AS nationcode, agent.agentcode AS nationheadcode,agent.agentoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "agent.address1,agent.address2,agent.address3,agent.city,agent.pincode,";
                    lcSql = lcSql + "agent.state,agent.country,agent.mobile,agent.email,agent.emailbc,";
                    lcSql = lcSql + "agent.emailcc,'ADD' AS CUSERACTION,agent.npacking,agent.nforwarding,agent.ninsur,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS nigst,agent.ngstper,agent.cgstacc,agent.sgstacc,agent.igstacc,agent.cexsgst,agent.cexcgst,";
                    lcSql = lcSql + "agent.cexigst,agent.cgstacchd,agent.sgstacchd,agent.igstacchd,agent.cexsgsthd,agent.cexcgsthd,agent.cexigsthd,agent.NCESS  ";
                    lcSql = lcSql + " FROM agent ";
                    lcSql = lcSql + " WHERE agent.firmno IN('" + CurrUserObj.FirmNumber + "') ";
                }
                // SECONDARYHEAD builds the same seven-table UNION as MAINHEAD. The option value
                // changes which copy of the text runs, not which tables or firms appear.
                if (tcsubstring == "SECONDARYHEAD")
                {
                    lcSql = "SELECT nationhead.nationname,nationhead.nationcode, nationhead.nationheadcode,nationhead.nationheadoptionalcode,";
                    lcSql = lcSql + "nationhead.address1,nationhead.address2,nationhead.address3,nationhead.city,nationhead.pincode,";
                    lcSql = lcSql + "nationhead.state,nationhead.country,nationhead.mobile,nationhead.email,nationhead.emailbc,";
                    lcSql = lcSql + "nationhead.emailcc,'ADD' AS CUSERACTION,0 AS NPACKING,0 AS NFORWARDING,0 AS NINSUR,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS NIGST,0 AS NGSTPER,'' AS CGSTACC,'' AS SGSTACC,'' AS IGSTACC,'' AS CEXSGST,'' AS CEXCGST,";
                    lcSql = lcSql + "'' AS CEXIGST,'' AS CGSTACCHD,'' AS SGSTACCHD,'' AS IGSTACCHD,'' AS CEXSGSTHD,'' AS CEXCGSTHD, '' AS CEXIGSTHD,0 AS NCESS FROM nationhead";
                    lcSql = lcSql + " WHERE nationhead.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + "UNION SELECT mainhead.mainname AS nationname,mainhead.maincode AS nationcode, mainhead.mainheadcode AS nationheadcode,mainhead.mainheadoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "mainhead.address1,mainhead.address2,mainhead.address3,mainhead.city,mainhead.pincode,";
                    lcSql = lcSql + "mainhead.state,mainhead.country,mainhead.mobile,mainhead.email,mainhead.emailbc,";
                    lcSql = lcSql + "mainhead.emailcc,'ADD' AS CUSERACTION,0 AS NPACKING,0 AS NFORWARDING,0 AS NINSUR,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS NIGST,0 AS NGSTPER,'' AS CGSTACC,'' AS SGSTACC,'' AS IGSTACC,'' AS CEXSGST,'' AS CEXCGST,";
                    lcSql = lcSql + "'' AS CEXIGST,'' AS CGSTACCHD,'' AS SGSTACCHD,'' AS IGSTACCHD,'' AS CEXSGSTHD,'' AS CEXCGSTHD, '' AS CEXIGSTHD,0 AS NCESS FROM mainhead";
                    lcSql = lcSql + " WHERE mainhead.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + "UNION SELECT secondaryhead.secondname AS nationname,secondaryhead.secondcode AS nationcode, secondaryhead.secondaryheadcode AS nationheadcode,secondaryhead.secondaryheadoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "secondaryhead.address1,secondaryhead.address2,secondaryhead.address3,secondaryhead.city,secondaryhead.pincode,";
                    lcSql = lcSql + "secondaryhead.state,secondaryhead.country,secondaryhead.mobile,secondaryhead.email,secondaryhead.emailbc,";
                    lcSql = lcSql + "secondaryhead.emailcc,'ADD' AS CUSERACTION,0 AS NPACKING,0 AS NFORWARDING,0 AS NINSUR,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS NIGST,0 AS NGSTPER,'' AS CGSTACC,'' AS SGSTACC,'' AS IGSTACC,'' AS CEXSGST,'' AS CEXCGST,";
                    lcSql = lcSql + "'' AS CEXIGST,'' AS CGSTACCHD,'' AS SGSTACCHD,'' AS IGSTACCHD,'' AS CEXSGSTHD,'' AS CEXCGSTHD, '' AS CEXIGSTHD,0 AS NCESS FROM secondaryhead";
                    lcSql = lcSql + " WHERE secondaryhead.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + " UNION  SELECT branch.branchname AS nationname,branch.branchcode AS nationcode, branch.branchcode AS nationheadcode,branch.branchoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "branch.address1,branch.address2,branch.address3,branch.city,branch.pincode,";
                    lcSql = lcSql + "branch.state,branch.country,branch.mobile,branch.email,branch.emailbc,";
                    lcSql = lcSql + "branch.emailcc,'ADD' AS CUSERACTION,branch.npacking,branch.nforwarding,branch.ninsur,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS nigst,branch.ngstper,branch.cgstacc,branch.sgstacc,branch.igstacc,branch.cexsgst,branch.cexcgst,";
                    lcSql = lcSql + "branch.cexigst,branch.cgstacchd,branch.sgstacchd,branch.igstacchd,branch.cexsgsthd,branch.cexcgsthd,branch.cexigsthd,branch.NCESS";
                    lcSql = lcSql + " FROM branch";
                    lcSql = lcSql + " WHERE branch.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + " UNION SELECT distributor.distributorname AS nationname,distributor.distributorcode AS nationcode, distributor.distributorcode AS nationheadcode,distributor.distributoroptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "distributor.address1,distributor.address2,distributor.address3,distributor.city,distributor.pincode,";
                    lcSql = lcSql + "distributor.state,distributor.country,distributor.mobile,distributor.email,distributor.emailbc,";
                    lcSql = lcSql + "distributor.emailcc,'ADD' AS CUSERACTION,distributor.npacking,distributor.nforwarding,distributor.ninsur,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS nigst,distributor.ngstper,distributor.cgstacc,distributor.sgstacc,distributor.igstacc,distributor.cexsgst,distributor.cexcgst,";
                    lcSql = lcSql + "distributor.cexigst,distributor.cgstacchd,distributor.sgstacchd,distributor.igstacchd,distributor.cexsgsthd,distributor.cexcgsthd,distributor.cexigsthd,0 AS NCESS";
                    lcSql = lcSql + " FROM distributor";
                    lcSql = lcSql + " WHERE distributor.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + "UNION SELECT subdist.subdistname AS nationname,subdist.subdistcode AS nationcode, subdist.subdistcode AS nationheadcode,subdist.subdistoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "subdist.address1,subdist.address2,subdist.address3,subdist.city,subdist.pincode,";
                    lcSql = lcSql + "subdist.state,subdist.country,subdist.mobile,subdist.email,subdist.emailbc,";
                    lcSql = lcSql + "subdist.emailcc,'ADD' AS CUSERACTION,subdist.npacking,subdist.nforwarding,subdist.ninsur,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS nigst,subdist.ngstper,subdist.cgstacc,subdist.sgstacc,subdist.igstacc,subdist.cexsgst,subdist.cexcgst,";
                    lcSql = lcSql + "subdist.cexigst,subdist.cgstacchd,subdist.sgstacchd,subdist.igstacchd,subdist.cexsgsthd,subdist.cexcgsthd,subdist.cexigsthd,0 AS NCESS  ";
                    lcSql = lcSql + " FROM subdist";
                    lcSql = lcSql + " WHERE subdist.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + " UNION  SELECT agent.agentname AS nationname,agent.agentcode AS nationcode, agent.agentcode AS nationheadcode,agent.agentoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "agent.address1,agent.address2,agent.address3,agent.city,agent.pincode,";
                    lcSql = lcSql + "agent.state,agent.country,agent.mobile,agent.email,agent.emailbc,";
                    lcSql = lcSql + "agent.emailcc,'ADD' AS CUSERACTION,agent.npacking,agent.nforwarding,agent.ninsur,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS nigst,agent.ngstper,agent.cgstacc,agent.sgstacc,agent.igstacc,agent.cexsgst,agent.cexcgst,";
                    lcSql = lcSql + "agent.cexigst,agent.cgstacchd,agent.sgstacchd,agent.igstacchd,agent.cexsgsthd,agent.cexcgsthd,agent.cexigsthd, agent.NCESS  ";
                    lcSql = lcSql + " FROM agent";
                    lcSql = lcSql + " WHERE agent.firmno IN('" + CurrUserObj.FirmNumber + "') ";
                }
                // BRANCH, like MAINHEAD and SECONDARYHEAD, takes NCESS from the branch and agent
                // tables, while distributor and sub distributor rows supply 0.
                if (tcsubstring == "BRANCH")
                {
                    lcSql = "SELECT nationhead.nationname,nationhead.nationcode, nationhead.nationheadcode,nationhead.nationheadoptionalcode,";
                    lcSql = lcSql + "nationhead.address1,nationhead.address2,nationhead.address3,nationhead.city,nationhead.pincode,";
                    lcSql = lcSql + "nationhead.state,nationhead.country,nationhead.mobile,nationhead.email,nationhead.emailbc,";
                    lcSql = lcSql + "nationhead.emailcc,'ADD' AS CUSERACTION,0 AS NPACKING,0 AS NFORWARDING,0 AS NINSUR,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS NIGST,0 AS NGSTPER,'' AS CGSTACC,'' AS SGSTACC,'' AS IGSTACC,'' AS CEXSGST,'' AS CEXCGST,";
                    lcSql = lcSql + "'' AS CEXIGST,'' AS CGSTACCHD,'' AS SGSTACCHD,'' AS IGSTACCHD,'' AS CEXSGSTHD,'' AS CEXCGSTHD, '' AS CEXIGSTHD,0 AS NCESS FROM nationhead";
                    lcSql = lcSql + " WHERE nationhead.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + "UNION SELECT mainhead.mainname AS nationname,mainhead.maincode AS nationcode, mainhead.mainheadcode AS nationheadcode,mainhead.mainheadoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "mainhead.address1,mainhead.address2,mainhead.address3,mainhead.city,mainhead.pincode,";
                    lcSql = lcSql + "mainhead.state,mainhead.country,mainhead.mobile,mainhead.email,mainhead.emailbc,";
                    lcSql = lcSql + "mainhead.emailcc,'ADD' AS CUSERACTION,0 AS NPACKING,0 AS NFORWARDING,0 AS NINSUR,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS NIGST,0 AS NGSTPER,'' AS CGSTACC,'' AS SGSTACC,'' AS IGSTACC,'' AS CEXSGST,'' AS CEXCGST,";
                    lcSql = lcSql + "'' AS CEXIGST,'' AS CGSTACCHD,'' AS SGSTACCHD,'' AS IGSTACCHD,'' AS CEXSGSTHD,'' AS CEXCGSTHD, '' AS CEXIGSTHD,0 AS NCESS FROM mainhead";
                    lcSql = lcSql + " WHERE mainhead.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + " UNION   SELECT secondaryhead.secondname AS nationname,secondaryhead.secondcode AS nationcode, secondaryhead.secondaryheadcode AS nationheadcode,secondaryhead.secondaryheadoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "secondaryhead.address1,secondaryhead.address2,secondaryhead.address3,secondaryhead.city,secondaryhead.pincode,";
                    lcSql = lcSql + "secondaryhead.state,secondaryhead.country,secondaryhead.mobile,secondaryhead.email,secondaryhead.emailbc,";
                    lcSql = lcSql + "secondaryhead.emailcc,'ADD' AS CUSERACTION,0 AS NPACKING,0 AS NFORWARDING,0 AS NINSUR,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS NIGST,0 AS NGSTPER,'' AS CGSTACC,'' AS SGSTACC,'' AS IGSTACC,'' AS CEXSGST,'' AS CEXCGST,";
                    lcSql = lcSql + "'' AS CEXIGST,'' AS CGSTACCHD,'' AS SGSTACCHD,'' AS IGSTACCHD,'' AS CEXSGSTHD,'' AS CEXCGSTHD, '' AS CEXIGSTHD,0 AS NCESS FROM secondaryhead";
                    lcSql = lcSql + " WHERE secondaryhead.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + " UNION SELECT branch.branchname AS nationname,branch.branchcode AS nationcode, branch.branchcode AS nationheadcode,branch.branchoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "branch.address1,branch.address2,branch.address3,branch.city,branch.pincode,";
                    lcSql = lcSql + "branch.state,branch.country,branch.mobile,branch.email,branch.emailbc,";
                    lcSql = lcSql + "branch.emailcc,'ADD' AS CUSERACTION,branch.npacking,branch.nforwarding,branch.ninsur,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS nigst,branch.ngstper,branch.cgstacc,branch.sgstacc,branch.igstacc,branch.cexsgst,branch.cexcgst,";
                    lcSql = lcSql + "branch.cexigst,branch.cgstacchd,branch.sgstacchd,branch.igstacchd,branch.cexsgsthd,branch.cexcgsthd,branch.cexigsthd,branch.NCESS";
                    lcSql = lcSql + " FROM branch";
                    lcSql = lcSql + " WHERE branch.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + " UNION SELECT distributor.distributorname AS nationname,distributor.distributorcode AS nationcode, distributor.distributorcode AS nationheadcode,distributor.distributoroptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "distributor.address1,distributor.address2,distributor.address3,distributor.city,distributor.pincode,";
                    lcSql = lcSql + "distributor.state,distributor.country,distributor.mobile,distributor.email,distributor.emailbc,";
                    lcSql = lcSql + "distributor.emailcc,'ADD' AS CUSERACTION,distributor.npacking,distributor.nforwarding,distributor.ninsur,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS nigst,distributor.ngstper,distributor.cgstacc,distributor.sgstacc,distributor.igstacc,distributor.cexsgst,distributor.cexcgst,";
                    lcSql = lcSql + "distributor.cexigst,distributor.cgstacchd,distributor.sgstacchd,distributor.igstacchd,distributor.cexsgsthd,distributor.cexcgsthd,distributor.cexigsthd,0 AS NCESS";
                    lcSql = lcSql + " FROM distributor";
                    lcSql = lcSql + " WHERE distributor.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + " UNION SELECT subdist.subdistname AS nationname,subdist.subdistcode AS nationcode, subdist.subdistcode AS nationheadcode,subdist.subdistoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "subdist.address1,subdist.address2,subdist.address3,subdist.city,subdist.pincode,";
                    lcSql = lcSql + "subdist.state,subdist.country,subdist.mobile,subdist.email,subdist.emailbc,";
                    lcSql = lcSql + "subdist.emailcc,'ADD' AS CUSERACTION,subdist.npacking,subdist.nforwarding,subdist.ninsur,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS nigst,subdist.ngstper,subdist.cgstacc,subdist.sgstacc,subdist.igstacc,subdist.cexsgst,subdist.cexcgst,";
                    lcSql = lcSql + "subdist.cexigst,subdist.cgstacchd,subdist.sgstacchd,subdist.igstacchd,subdist.cexsgsthd,subdist.cexcgsthd,subdist.cexigsthd,0 AS NCESS";
                    lcSql = lcSql + " FROM subdist";
                    lcSql = lcSql + " WHERE subdist.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + " UNION SELECT agent.agentname AS nationname,agent.agentcode AS nationcode, agent.agentcode AS nationheadcode,agent.agentoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "agent.address1,agent.address2,agent.address3,agent.city,agent.pincode,";
                    lcSql = lcSql + "agent.state,agent.country,agent.mobile,agent.email,agent.emailbc,";
                    lcSql = lcSql + "agent.emailcc,'ADD' AS CUSERACTION,agent.npacking,agent.nforwarding,agent.ninsur,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS nigst,agent.ngstper,agent.cgstacc,agent.sgstacc,agent.igstacc,agent.cexsgst,agent.cexcgst,";
                    lcSql = lcSql + "agent.cexigst,agent.cgstacchd,agent.sgstacchd,agent.igstacchd,agent.cexsgsthd,agent.cexcgsthd,agent.cexigsthd,agent.NCESS";
                    lcSql = lcSql + " FROM agent";
                    lcSql = lcSql + " WHERE agent.firmno IN('" + CurrUserObj.FirmNumber + "')";
                }
                // DISTRIBUTOR returns the same rows as BRANCH, with the same per-table NCESS
                // sources.
                if (tcsubstring == "DISTRIBUTOR")
                {
                    lcSql = "SELECT nationhead.nationname,nationhead.nationcode, nationhead.nationheadcode,nationhead.nationheadoptionalcode,";
                    lcSql = lcSql + "nationhead.address1,nationhead.address2,nationhead.address3,nationhead.city,nationhead.pincode,";
                    lcSql = lcSql + "nationhead.state,nationhead.country,nationhead.mobile,nationhead.email,nationhead.emailbc,";
                    lcSql = lcSql + "nationhead.emailcc,'ADD' AS CUSERACTION,0 AS NPACKING,0 AS NFORWARDING,0 AS NINSUR,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS NIGST,0 AS NGSTPER,'' AS CGSTACC,'' AS SGSTACC,'' AS IGSTACC,'' AS CEXSGST,'' AS CEXCGST,";
                    lcSql = lcSql + "'' AS CEXIGST,'' AS CGSTACCHD,'' AS SGSTACCHD,'' AS IGSTACCHD,'' AS CEXSGSTHD,'' AS CEXCGSTHD, '' AS CEXIGSTHD,0 AS NCESS FROM nationhead";
                    lcSql = lcSql + " WHERE nationhead.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + "UNION SELECT mainhead.mainname AS nationname,mainhead.maincode AS nationcode, mainhead.mainheadcode AS nationheadcode,mainhead.mainheadoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "mainhead.address1,mainhead.address2,mainhead.address3,mainhead.city,mainhead.pincode,";
                    lcSql = lcSql + "mainhead.state,mainhead.country,mainhead.mobile,mainhead.email,mainhead.emailbc,";
                    lcSql = lcSql + "mainhead.emailcc,'ADD' AS CUSERACTION,0 AS NPACKING,0 AS NFORWARDING,0 AS NINSUR,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS NIGST,0 AS NGSTPER,'' AS CGSTACC,'' AS SGSTACC,'' AS IGSTACC,'' AS CEXSGST,'' AS CEXCGST,";
                    lcSql = lcSql + "'' AS CEXIGST,'' AS CGSTACCHD,'' AS SGSTACCHD,'' AS IGSTACCHD,'' AS CEXSGSTHD,'' AS CEXCGSTHD, '' AS CEXIGSTHD,0 AS NCESS FROM mainhead";
                    lcSql = lcSql + " WHERE mainhead.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + "UNION SELECT secondaryhead.secondname AS nationname,secondaryhead.secondcode AS nationcode, secondaryhead.secondaryheadcode AS nationheadcode,secondaryhead.secondaryheadoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "secondaryhead.address1,secondaryhead.address2,secondaryhead.address3,secondaryhead.city,secondaryhead.pincode,";
                    lcSql = lcSql + "secondaryhead.state,secondaryhead.country,secondaryhead.mobile,secondaryhead.email,secondaryhead.emailbc,";
                    lcSql = lcSql + "secondaryhead.emailcc,'ADD' AS CUSERACTION,0 AS NPACKING,0 AS NFORWARDING,0 AS NINSUR,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS NIGST,0 AS NGSTPER,'' AS CGSTACC,'' AS SGSTACC,'' AS IGSTACC,'' AS CEXSGST,'' AS CEXCGST,";
                    lcSql = lcSql + "'' AS CEXIGST,'' AS CGSTACCHD,'' AS SGSTACCHD,'' AS IGSTACCHD,'' AS CEXSGSTHD,'' AS CEXCGSTHD, '' AS CEXIGSTHD,0 AS NCESS FROM secondaryhead";
                    lcSql = lcSql + " WHERE secondaryhead.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + " UNION  SELECT branch.branchname AS nationname,branch.branchcode AS nationcode, branch.branchcode AS nationheadcode,branch.branchoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "branch.address1,branch.address2,branch.address3,branch.city,branch.pincode,";
                    lcSql = lcSql + "branch.state,branch.country,branch.mobile,branch.email,branch.emailbc,";
                    // In Oracle SQL the AS keyword before a column alias is optional, so 0 NSGST
                    // names the column just as 0 AS NSGST does.
                    lcSql = lcSql + "branch.emailcc,'ADD' AS CUSERACTION,branch.npacking,branch.nforwarding,branch.ninsur,0 NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS nigst,branch.ngstper,branch.cgstacc,branch.sgstacc,branch.igstacc,branch.cexsgst,branch.cexcgst,";
                    lcSql = lcSql + "branch.cexigst,branch.cgstacchd,branch.sgstacchd,branch.igstacchd,branch.cexsgsthd,branch.cexcgsthd,branch.cexigsthd,branch.NCESS";
                    lcSql = lcSql + " FROM branch";
                    lcSql = lcSql + " WHERE branch.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + " UNION SELECT distributor.distributorname AS nationname,distributor.distributorcode AS nationcode, distributor.distributorcode AS nationheadcode,distributor.distributoroptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "distributor.address1,distributor.address2,distributor.address3,distributor.city,distributor.pincode,";
                    lcSql = lcSql + "distributor.state,distributor.country,distributor.mobile,distributor.email,distributor.emailbc,";
                    lcSql = lcSql + "distributor.emailcc,'ADD' AS CUSERACTION,distributor.npacking,distributor.nforwarding,distributor.ninsur,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS nigst,distributor.ngstper,distributor.cgstacc,distributor.sgstacc,distributor.igstacc,distributor.cexsgst,distributor.cexcgst,";
                    lcSql = lcSql + "distributor.cexigst,distributor.cgstacchd,distributor.sgstacchd,distributor.igstacchd,distributor.cexsgsthd,distributor.cexcgsthd,distributor.cexigsthd,0 AS NCESS";
                    lcSql = lcSql + " FROM distributor";
                    lcSql = lcSql + " WHERE distributor.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + " UNION  SELECT subdist.subdistname AS nationname,subdist.subdistcode AS nationcode, subdist.subdistcode AS nationheadcode,subdist.subdistoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "subdist.address1,subdist.address2,subdist.address3,subdist.city,subdist.pincode,";
                    lcSql = lcSql + "subdist.state,subdist.country,subdist.mobile,subdist.email,subdist.emailbc,";
                    lcSql = lcSql + "subdist.emailcc,'ADD' AS CUSERACTION,subdist.npacking,subdist.nforwarding,subdist.ninsur,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS nigst,subdist.ngstper,subdist.cgstacc,subdist.sgstacc,subdist.igstacc,subdist.cexsgst,subdist.cexcgst,";
                    lcSql = lcSql + "subdist.cexigst,subdist.cgstacchd,subdist.sgstacchd,subdist.igstacchd,subdist.cexsgsthd,subdist.cexcgsthd,subdist.cexigsthd,0 AS NCESS";
                    lcSql = lcSql + " FROM subdist";
                    lcSql = lcSql + " WHERE subdist.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + "UNION SELECT agent.agentname AS nationname,agent.agentcode AS nationcode, agent.agentcode AS nationheadcode,agent.agentoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "agent.address1,agent.address2,agent.address3,agent.city,agent.pincode,";
                    lcSql = lcSql + "agent.state,agent.country,agent.mobile,agent.email,agent.emailbc,";
                    lcSql = lcSql + "agent.emailcc,'ADD' AS CUSERACTION,agent.npacking,agent.nforwarding,agent.ninsur,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS nigst,agent.ngstper,agent.cgstacc,agent.sgstacc,agent.igstacc,agent.cexsgst,agent.cexcgst,";
                    lcSql = lcSql + "agent.cexigst,agent.cgstacchd,agent.sgstacchd,agent.igstacchd,agent.cexsgsthd,agent.cexcgsthd,agent.cexigsthd,agent.NCESS";
                    lcSql = lcSql + " FROM agent";
                    lcSql = lcSql + " WHERE agent.firmno IN('" + CurrUserObj.FirmNumber + "') ";
                }
                // SUBDISTRIBUTOR again returns the same seven tables and column sources as BRANCH.
                if (tcsubstring == "SUBDISTRIBUTOR")
                {
                    lcSql = "SELECT nationhead.nationname,nationhead.nationcode, nationhead.nationheadcode,nationhead.nationheadoptionalcode,";
                    lcSql = lcSql + "nationhead.address1,nationhead.address2,nationhead.address3,nationhead.city,nationhead.pincode,";
                    lcSql = lcSql + "nationhead.state,nationhead.country,nationhead.mobile,nationhead.email,nationhead.emailbc,";
                    lcSql = lcSql + "nationhead.emailcc,'ADD' AS CUSERACTION,0 AS NPACKING,0 AS NFORWARDING,0 AS NINSUR,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS NIGST,0 AS NGSTPER,'' AS CGSTACC,'' AS SGSTACC,'' AS IGSTACC,'' AS CEXSGST,'' AS CEXCGST,";
                    lcSql = lcSql + "'' AS CEXIGST,'' AS CGSTACCHD,'' AS SGSTACCHD,'' AS IGSTACCHD,'' AS CEXSGSTHD,'' AS CEXCGSTHD, '' AS CEXIGSTHD,0 AS NCESS FROM nationhead";
                    lcSql = lcSql + " WHERE nationhead.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + "UNION SELECT mainhead.mainname AS nationname,mainhead.maincode AS nationcode, mainhead.mainheadcode AS nationheadcode,mainhead.mainheadoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "mainhead.address1,mainhead.address2,mainhead.address3,mainhead.city,mainhead.pincode,";
                    lcSql = lcSql + "mainhead.state,mainhead.country,mainhead.mobile,mainhead.email,mainhead.emailbc,";
                    lcSql = lcSql + "mainhead.emailcc,'ADD' AS CUSERACTION,0 AS NPACKING,0 AS NFORWARDING,0 AS NINSUR,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS NIGST,0 AS NGSTPER,'' AS CGSTACC,'' AS SGSTACC,'' AS IGSTACC,'' AS CEXSGST,'' AS CEXCGST,";
                    lcSql = lcSql + "'' AS CEXIGST,'' AS CGSTACCHD,'' AS SGSTACCHD,'' AS IGSTACCHD,'' AS CEXSGSTHD,'' AS CEXCGSTHD, '' AS CEXIGSTHD,0 AS NCESS FROM mainhead";
                    lcSql = lcSql + " WHERE mainhead.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + "UNION SELECT secondaryhead.secondname AS nationname,secondaryhead.secondcode AS nationcode, secondaryhead.secondaryheadcode AS nationheadcode,secondaryhead.secondaryheadoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "secondaryhead.address1,secondaryhead.address2,secondaryhead.address3,secondaryhead.city,secondaryhead.pincode,";
                    lcSql = lcSql + "secondaryhead.state,secondaryhead.country,secondaryhead.mobile,secondaryhead.email,secondaryhead.emailbc,";
                    lcSql = lcSql + "secondaryhead.emailcc,'ADD' AS CUSERACTION,0 AS NPACKING,0 AS NFORWARDING,0 AS NINSUR,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS NIGST,0 AS NGSTPER,'' AS CGSTACC,'' AS SGSTACC,'' AS IGSTACC,'' AS CEXSGST,'' AS CEXCGST,";
                    lcSql = lcSql + "'' AS CEXIGST,'' AS CGSTACCHD,'' AS SGSTACCHD,'' AS IGSTACCHD,'' AS CEXSGSTHD,'' AS CEXCGSTHD, '' AS CEXIGSTHD,0 AS NCESS FROM secondaryhead";
                    lcSql = lcSql + " WHERE secondaryhead.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + "UNION SELECT branch.branchname AS nationname,branch.branchcode AS nationcode, branch.branchcode AS nationheadcode,branch.branchoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "branch.address1,branch.address2,branch.address3,branch.city,branch.pincode,";
                    lcSql = lcSql + "branch.state,branch.country,branch.mobile,branch.email,branch.emailbc,";
                    lcSql = lcSql + "branch.emailcc,'ADD' AS CUSERACTION,branch.npacking,branch.nforwarding,branch.ninsur,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS nigst,branch.ngstper,branch.cgstacc,branch.sgstacc,branch.igstacc,branch.cexsgst,branch.cexcgst,";
                    lcSql = lcSql + "branch.cexigst,branch.cgstacchd,branch.sgstacchd,branch.igstacchd,branch.cexsgsthd,branch.cexcgsthd,branch.cexigsthd,branch.NCESS";
                    lcSql = lcSql + " FROM branch";

                    lcSql = lcSql + " WHERE branch.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + " UNION SELECT distributor.distributorname AS nationname,distributor.distributorcode AS nationcode, distributor.distributorcode AS nationheadcode,distributor.distributoroptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "distributor.address1,distributor.address2,distributor.address3,distributor.city,distributor.pincode,";
                    lcSql = lcSql + "distributor.state,distributor.country,distributor.mobile,distributor.email,distributor.emailbc,";
                    lcSql = lcSql + "distributor.emailcc,'ADD' AS CUSERACTION,distributor.npacking,distributor.nforwarding,distributor.ninsur,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS nigst,distributor.ngstper,distributor.cgstacc,distributor.sgstacc,distributor.igstacc,distributor.cexsgst,distributor.cexcgst,";
                    lcSql = lcSql + "distributor.cexigst,distributor.cgstacchd,distributor.sgstacchd,distributor.igstacchd,distributor.cexsgsthd,distributor.cexcgsthd,distributor.cexigsthd,0 AS NCESS";
                    lcSql = lcSql + " FROM distributor";
                    lcSql = lcSql + " WHERE distributor.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + " UNION SELECT subdist.subdistname AS nationname,subdist.subdistcode AS nationcode, subdist.subdistcode AS nationheadcode,subdist.subdistoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "subdist.address1,subdist.address2,subdist.address3,subdist.city,subdist.pincode,";
                    lcSql = lcSql + "subdist.state,subdist.country,subdist.mobile,subdist.email,subdist.emailbc,";
                    lcSql = lcSql + "subdist.emailcc,'ADD' AS CUSERACTION,subdist.npacking,subdist.nforwarding,subdist.ninsur,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS nigst,subdist.ngstper,subdist.cgstacc,subdist.sgstacc,subdist.igstacc,subdist.cexsgst,subdist.cexcgst,";
                    lcSql = lcSql + "subdist.cexigst,subdist.cgstacchd,subdist.sgstacchd,subdist.igstacchd,subdist.cexsgsthd,subdist.cexcgsthd,subdist.cexigsthd,0 AS NCESS";
                    lcSql = lcSql + " FROM subdist";
                    lcSql = lcSql + " WHERE subdist.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + "UNION SELECT agent.agentname AS nationname,agent.agentcode AS nationcode, agent.agentcode AS nationheadcode,agent.agentoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "agent.address1,agent.address2,agent.address3,agent.city,agent.pincode,";
                    lcSql = lcSql + "agent.state,agent.country,agent.mobile,agent.email,agent.emailbc,";
                    lcSql = lcSql + "agent.emailcc,'ADD' AS CUSERACTION,agent.npacking,agent.nforwarding,agent.ninsur,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS nigst,agent.ngstper,agent.cgstacc,agent.sgstacc,agent.igstacc,agent.cexsgst,agent.cexcgst,";
                    lcSql = lcSql + "agent.cexigst,agent.cgstacchd,agent.sgstacchd,agent.igstacchd,agent.cexsgsthd,agent.cexcgsthd,agent.cexigsthd, agent.NCESS";
                    lcSql = lcSql + " FROM agent";
                    lcSql = lcSql + " WHERE agent.firmno IN('" + CurrUserObj.FirmNumber + "') ";
                }
                // AGENT returns the same seven tables and column sources as BRANCH.
                if (tcsubstring == "AGENT")
                {
                    lcSql = "SELECT nationhead.nationname,nationhead.nationcode, nationhead.nationheadcode,nationhead.nationheadoptionalcode,";
                    lcSql = lcSql + "nationhead.address1,nationhead.address2,nationhead.address3,nationhead.city,nationhead.pincode,";
                    lcSql = lcSql + "nationhead.state,nationhead.country,nationhead.mobile,nationhead.email,nationhead.emailbc,";
                    lcSql = lcSql + "nationhead.emailcc,'ADD' AS CUSERACTION,0 AS NPACKING,0 AS NFORWARDING,0 AS NINSUR,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS NIGST,0 AS NGSTPER,'' AS CGSTACC,'' AS SGSTACC,'' AS IGSTACC,'' AS CEXSGST,'' AS CEXCGST,";
                    lcSql = lcSql + "'' AS CEXIGST,'' AS CGSTACCHD,'' AS SGSTACCHD,'' AS IGSTACCHD,'' AS CEXSGSTHD,'' AS CEXCGSTHD, '' AS CEXIGSTHD,0 AS NCESS FROM nationhead";
                    lcSql = lcSql + " WHERE nationhead.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + "UNION SELECT mainhead.mainname AS nationname,mainhead.maincode AS nationcode, mainhead.mainheadcode AS nationheadcode,mainhead.mainheadoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "mainhead.address1,mainhead.address2,mainhead.address3,mainhead.city,mainhead.pincode,";
                    lcSql = lcSql + "mainhead.state,mainhead.country,mainhead.mobile,mainhead.email,mainhead.emailbc,";
                    lcSql = lcSql + "mainhead.emailcc,'ADD' AS CUSERACTION,0 AS NPACKING,0 AS NFORWARDING,0 AS NINSUR,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS NIGST,0 AS NGSTPER,'' AS CGSTACC,'' AS SGSTACC,'' AS IGSTACC,'' AS CEXSGST,'' AS CEXCGST,";
                    lcSql = lcSql + "'' AS CEXIGST,'' AS CGSTACCHD,'' AS SGSTACCHD,'' AS IGSTACCHD,'' AS CEXSGSTHD,'' AS CEXCGSTHD, '' AS CEXIGSTHD,0 AS NCESS FROM mainhead";
                    lcSql = lcSql + " WHERE mainhead.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + "UNION SELECT secondaryhead.secondname AS nationname,secondaryhead.secondcode AS nationcode, secondaryhead.secondaryheadcode AS nationheadcode,secondaryhead.secondaryheadoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "secondaryhead.address1,secondaryhead.address2,secondaryhead.address3,secondaryhead.city,secondaryhead.pincode,";
                    lcSql = lcSql + "secondaryhead.state,secondaryhead.country,secondaryhead.mobile,secondaryhead.email,secondaryhead.emailbc,";
                    lcSql = lcSql + "secondaryhead.emailcc,'ADD' AS CUSERACTION,0 AS NPACKING,0 AS NFORWARDING,0 AS NINSUR,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS NIGST,0 AS NGSTPER,'' AS CGSTACC,'' AS SGSTACC,'' AS IGSTACC,'' AS CEXSGST,'' AS CEXCGST,";
                    lcSql = lcSql + "'' AS CEXIGST,'' AS CGSTACCHD,'' AS SGSTACCHD,'' AS IGSTACCHD,'' AS CEXSGSTHD,'' AS CEXCGSTHD, '' AS CEXIGSTHD,0 AS NCESS FROM secondaryhead";
                    lcSql = lcSql + " WHERE secondaryhead.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + " UNION SELECT branch.branchname AS nationname,branch.branchcode AS nationcode, branch.branchcode AS nationheadcode,branch.branchoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "branch.address1,branch.address2,branch.address3,branch.city,branch.pincode,";
                    lcSql = lcSql + "branch.state,branch.country,branch.mobile,branch.email,branch.emailbc,";
                    // Because a UNION takes its column names from the first SELECT, the alias
                    // written at this position in the branch row does not rename the result's
                    // NCGST column. Only position and type have to line up.
                    lcSql = lcSql + "branch.emailcc,'ADD' AS CUSERACTION,branch.npacking,branch.nforwarding,branch.ninsur,0 AS NSGST,0 AS nigst,";
                    lcSql = lcSql + "0 AS nigst,branch.ngstper,branch.cgstacc,branch.sgstacc,branch.igstacc,branch.cexsgst,branch.cexcgst,";
                    lcSql = lcSql + "branch.cexigst,branch.cgstacchd,branch.sgstacchd,branch.igstacchd,branch.cexsgsthd,branch.cexcgsthd,branch.cexigsthd,branch.NCESS";
                    lcSql = lcSql + " FROM branch";
                    lcSql = lcSql + " WHERE branch.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + "UNION SELECT distributor.distributorname AS nationname,distributor.distributorcode AS nationcode, distributor.distributorcode AS nationheadcode,distributor.distributoroptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "distributor.address1,distributor.address2,distributor.address3,distributor.city,distributor.pincode,";
                    lcSql = lcSql + "distributor.state,distributor.country,distributor.mobile,distributor.email,distributor.emailbc,";
                    lcSql = lcSql + "distributor.emailcc,'ADD' AS CUSERACTION,distributor.npacking,distributor.nforwarding,distributor.ninsur,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS nigst,distributor.ngstper,distributor.cgstacc,distributor.sgstacc,distributor.igstacc,distributor.cexsgst,distributor.cexcgst,";
                    lcSql = lcSql + "distributor.cexigst,distributor.cgstacchd,distributor.sgstacchd,distributor.igstacchd,distributor.cexsgsthd,distributor.cexcgsthd,distributor.cexigsthd,0 AS NCESS";
                    lcSql = lcSql + " FROM distributor";
                    lcSql = lcSql + " WHERE distributor.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + "UNION SELECT subdist.subdistname AS nationname,subdist.subdistcode AS nationcode, subdist.subdistcode AS nationheadcode,subdist.subdistoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "subdist.address1,subdist.address2,subdist.address3,subdist.city,subdist.pincode,";
                    lcSql = lcSql + "subdist.state,subdist.country,subdist.mobile,subdist.email,subdist.emailbc,";
                    lcSql = lcSql + "subdist.emailcc,'ADD' AS CUSERACTION,subdist.npacking,subdist.nforwarding,subdist.ninsur,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS nigst,subdist.ngstper,subdist.cgstacc,subdist.sgstacc,subdist.igstacc,subdist.cexsgst,subdist.cexcgst,";
                    lcSql = lcSql + "subdist.cexigst,subdist.cgstacchd,subdist.sgstacchd,subdist.igstacchd,subdist.cexsgsthd,subdist.cexcgsthd,subdist.cexigsthd,0 AS NCESS";
                    lcSql = lcSql + " FROM subdist";
                    lcSql = lcSql + " WHERE subdist.firmno IN('" + CurrUserObj.FirmNumber + "')";
                    lcSql = lcSql + "UNION SELECT agent.agentname AS nationname,agent.agentcode AS nationcode, agent.agentcode AS nationheadcode,agent.agentoptionalcode AS nationheadoptionalcode,";
                    lcSql = lcSql + "agent.address1,agent.address2,agent.address3,agent.city,agent.pincode,";
                    lcSql = lcSql + "agent.state,agent.country,agent.mobile,agent.email,agent.emailbc,";
                    lcSql = lcSql + "agent.emailcc,'ADD' AS CUSERACTION,agent.npacking,agent.nforwarding,agent.ninsur,0 AS NSGST,0 AS NCGST,";
                    lcSql = lcSql + "0 AS nigst,agent.ngstper,agent.cgstacc,agent.sgstacc,agent.igstacc,agent.cexsgst,agent.cexcgst,";
                    lcSql = lcSql + "agent.cexigst,agent.cgstacchd,agent.sgstacchd,agent.igstacchd,agent.cexsgsthd,agent.cexcgsthd,agent.cexigsthd,agent.NCESS";
                    lcSql = lcSql + " FROM agent";
                    lcSql = lcSql + " WHERE agent.firmno IN('" + CurrUserObj.FirmNumber + "') ";
                }
                // A blank search key, or the literal placeholder [SEARCHKEY], keeps the full
                // firm-filtered UNION. Any other value narrows it further by firm number.
                if (!string.IsNullOrWhiteSpace(tcSearchKey))
                    if (tcSearchKey != "[SEARCHKEY]")
                    {
                        // Replacing every " FROM " with ",firmno FROM " appends firmno as the last
                        // column of each of the seven SELECTs, so the outer query can filter on
                        // it. This relies on every copy above having FROM surrounded by spaces.
                        // For example, tcSearchKey "(01,02)" becomes WHERE firmno IN ('01','02'),
                        // which can only narrow the rows already limited to
                        // CurrUserObj.FirmNumber.
                        lcSql = "SELECT * FROM ( " + lcSql.Replace(" FROM ", ",firmno FROM ") + ") WHERE firmno IN " + QuoteInList(tcSearchKey);

                    }

                // The text runs through dalLDClassLibrary.LD_DataTable for the current user.
                // Afterwards the error text is read from this instance's pobjlibrary, and one that
                // ErrorHelper.HasError accepts is raised as a FaultException.
                dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSql, true);
                cErrorMsg = pobjlibrary.gcErrormessage;
                if (ErrorHelper.HasError(cErrorMsg)) { throw new FaultException(cErrorMsg); }

                // An empty table and a null table both come back as null, so callers test for null
                // rather than for zero rows.
                if (dt != null && dt.Rows.Count > 0)
                {

                    return dt;
                }
                else
                {
                    return null;
                }


            }
            finally
            {
                // pobjlibrary is passed to DBConnection.Kill on every exit, including the
                // FaultException path. Because it is the instance's shared library object, later
                // calls on the same instance that use it, such as SaveStateGstAcc through gcConn,
                // run after that Kill.
                DBConnection.Kill(pobjlibrary);
            }
        }

        /// <summary>
        /// Turns a comma-separated list, with or without surrounding parentheses and quotes, into a
        /// parenthesized list of single-quoted SQL literals with embedded quotes doubled. Items
        /// that are already quoted are unquoted and un-doubled first, so they are not escaped
        /// twice: " ( 'A''B', C ) " gives ('A''B','C').
        /// </summary>
        private static string QuoteInList(string tcList)
        {
            string lcInner = tcList.Trim();
            if (lcInner.StartsWith("(") && lcInner.EndsWith(")"))
                lcInner = lcInner.Substring(1, lcInner.Length - 2);
            // Splitting is on every comma, so a comma inside a quoted item still separates. 'A,B'
            // becomes the two items 'A and B', which are quoted on their own as '''A' and 'B'''.
            string[] laValues = lcInner.Split(',');
            for (int i = 0; i < laValues.Length; i++)
            {
                string lcValue = laValues[i].Trim();
                // The length check keeps a lone quote from being read as an opening and closing
                // pair, so a single ' is escaped to '''' instead.
                if (lcValue.Length >= 2 && lcValue.StartsWith("'") && lcValue.EndsWith("'"))
                    lcValue = lcValue.Substring(1, lcValue.Length - 2).Replace("''", "'");
                laValues[i] = "'" + lcValue.Replace("'", "''") + "'";
            }
            // An empty list, or just (), yields ('') because Split returns one empty item.
            return "(" + string.Join(",", laValues) + ")";
        }

        //--State GST Acc

        public DataTable GetStateGstAccDet(string tcSubstring)
        {
            // Looks up state rows through the library's getClientlisttable, asking for
            // STATE.CSTATE and STATE.CSTATECODE with tcSubstring passed through as given. The call
            // runs on a new library object but also receives this instance's pobjlibrary, and the
            // error text is read from pobjlibrary, not from objLibrary.
            Ldcommon.ldclasslibrary objLibrary = new Ldcommon.ldclasslibrary();
            DataTable dt = new DataTable();
            dt = objLibrary.getClientlisttable(3, 0, "STATE", "STATE.CSTATE,STATE.CSTATECODE", "", tcSubstring, "Select", this.pobjlibrary);

            cErrorMsg = pobjlibrary.gcErrormessage;
            // A reported error becomes a FaultException, so callers see rows, null when none come
            // back, or that fault.
            if (ErrorHelper.HasError(cErrorMsg)) { throw new FaultException(cErrorMsg); }

            if (dt != null && dt.Rows.Count > 0)
            { return dt; }
            else
            { return null; }

        }


        /// <summary>
        /// Saves or deletes GST account mappings. For tcOptionName STATE it works on GSTACC and
        /// STATEGSTACC by commodity item and exchange code inside an Oracle transaction on the
        /// library connection. For any other option it calls SP_NSTATEGSTACCINSERTUPDATE through db
        /// and, on delete, also removes the matching StateGstAcc rows for the firm. The return
        /// value is a "Record ...d Successfully" message built from cUserAction.
        /// </summary>
        public string SaveStateGstAcc(modStateGstAcc param)
        {
            string cMessage = string.Empty;
            string lcQuery = string.Empty;
            DbCommand dbCommand = null;
            string lcQueryForHistory = string.Empty;

            DataTable dt = new DataTable();

            OracleTransaction lcOtran = null;
            // The transaction is opened before the try, so it begins for every option, including
            // the procedure path that never uses it. A failure to begin it escapes without the
            // finally cleanup.
            lcOtran = this.pobjlibrary.gcConn.BeginTransaction();

            // The command is tied to the transaction, so the statements on the STATE path commit
            // or roll back together.
            OracleCommand lcOcmd = this.pobjlibrary.gcConn.CreateCommand();
            lcOcmd.CommandType = CommandType.Text;

            string lcSql = string.Empty;
            lcOcmd.Transaction = lcOtran;
            string lccqry = string.Empty;
            string cUserName = string.Empty;

            try
            {
                if (param.tcOptionName == "STATE")
                {
                    // BindByName makes Oracle match :cCommodityItem and :cExchangeCode by name.
                    // The same two parameters therefore serve the insert and both deletes wherever
                    // they appear in the text.
                    lcOcmd.BindByName = true;
                    lcOcmd.Parameters.Add(new OracleParameter("cCommodityItem", param.CCOMMODITYITEM));
                    lcOcmd.Parameters.Add(new OracleParameter("cExchangeCode", param.CEXCHANGECODE));

                    // Only the first letter of cUserAction decides the action. An action that is
                    // neither A nor Resources.DELETE runs no statement but still commits and
                    // returns the success message, and an empty action throws here.
                    if (param.cUserAction.Substring(0, 1) == "A")
                    {
                        // The insert copies STATE, ACCCODE and NACCTYPE from ACCMAST for accounts
                        // whose CEXCOMM is N or null, whose type appears in FCTABLES under
                        // NSERIALNO 162 with CUSEROPT GST ACCOUNT, and which match the given
                        // commodity item and exchange code. It inserts nothing when no account
                        // qualifies.
                        lccqry = "INSERT INTO GSTACC (STATE,ACCCODE,NACCTYPE) SELECT STATE,ACCCODE, NACCTYPE FROM ";
                        lccqry += "ACCMAST WHERE NVL(CEXCOMM,'N') ='N' ";
                        lccqry += " AND NACCTYPE IN (SELECT NVALUES FROM FCTABLES WHERE NSERIALNO=162 AND CUSEROPT = 'GST ACCOUNT')";
                        lccqry = lccqry + " AND CCOMMODITYITEM = :cCommodityItem" + " AND CEXCHANGECODE = :cExchangeCode";

                        lcOcmd.CommandText = lccqry;
                        int nAffected = lcOcmd.ExecuteNonQuery();

                    }
                    else if (param.cUserAction.Substring(0, 1) == Resources.DELETE)
                    {
                        // GSTACC is cleared before STATEGSTACC for the same commodity item and
                        // exchange code. Both deletes share the transaction, so a failure in the
                        // second one undoes the first.
                        lccqry = "Delete from GSTACC WHERE CCOMMODITYITEM = :cCommodityItem";
                        lccqry = lccqry + " AND CEXCHANGECODE = :cExchangeCode";
                        lcOcmd.CommandText = lccqry;
                        lcOcmd.ExecuteNonQuery();

                        lccqry = "Delete from STATEGSTACC WHERE CCOMMODITYITEM = :cCommodityItem";
                        lccqry = lccqry + " AND CEXCHANGECODE = :cExchangeCode";
                        lcOcmd.CommandText = lccqry;
                        int nAffected = lcOcmd.ExecuteNonQuery();
                    }

                    // After Commit, the transaction and command are disposed and set to null,
                    // which keeps the finally block from rolling them back or disposing them
                    // again.
                    lcOtran.Commit();
                    lcOcmd.Dispose();
                    lcOcmd = null;
                    lcOtran.Dispose();
                    lcOtran = null;
                    cMessage = "Record " + param.cUserAction + "d Successfully";
                }
                else
                {
                    // Commands from db are not enlisted in lcOtran. On this path the open
                    // transaction has nothing on it, and the finally block's rollback leaves the
                    // procedure's work in place.
                    dbCommand = db.GetStoredProcCommand("SP_NSTATEGSTACCINSERTUPDATE");

                    db.AddInParameter(dbCommand, "nFirmno", DbType.String, Convert.ToString(this.CurrUserObj.FirmNumber));
                    db.AddInParameter(dbCommand, "nFinyear", DbType.Int32, CurrUserObj.FinancialYear.Substring(0, 4));
                    db.AddInParameter(dbCommand, "cUseraction", DbType.String, param.cUserAction.Substring(0, 1));

                    db.AddInParameter(dbCommand, "cState", DbType.String, param.cState);
                    db.AddInParameter(dbCommand, "cAcccode", DbType.String, param.cAccCode);
                    // nAccType is bound as Int32 here and is also written into the follow-up
                    // delete below.
                    db.AddInParameter(dbCommand, "nAccType", DbType.Int32, param.nAccType);

                    int nAffected = db.ExecuteNonQuery(dbCommand);

                    cMessage = "Record " + param.cUserAction + "d Successfully";
                    // After a delete through the procedure, a second statement removes the firm's
                    // StateGstAcc rows with the same account type and account code. The message
                    // always contains Success at this point, so only the action letter decides.
                    if (param.cUserAction.Substring(0, 1) == "D" && cMessage.Contains("Success"))
                    {
                        // The account type and firm number are written into the SQL text, while
                        // the account code is bound twice, as :cAccCode and :cAccCode2, one value
                        // for each placeholder.
                        lcQuery = "Delete FROM StateGstAcc where nacctype = " + param.nAccType;
                        lcQuery = lcQuery + " and firmno = '" + CurrUserObj.FirmNumber + "' and acccode = :cAccCode";
                        lcQuery = lcQuery + " and nvl(acccode,' ') = :cAccCode2";
                        dbCommand = db.GetSqlStringCommand(lcQuery);
                        db.AddInParameter(dbCommand, "cAccCode", DbType.String, param.cAccCode);
                        db.AddInParameter(dbCommand, "cAccCode2", DbType.String, param.cAccCode);
                        nAffected = db.ExecuteNonQuery(dbCommand);
                    }

                }

                // The message is returned from inside the try, so the finally block still runs its
                // cleanup before the caller receives it.
                return cMessage;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.StackTrace);

            }
            finally
            {
                // If the STATE path fails before Commit, lcOtran is still set, and its insert or
                // deletes are rolled back here. On the procedure path it is also still set and is
                // rolled back with nothing on it.
                if (lcOtran != null) { lcOtran.Rollback(); lcOtran.Dispose(); }
                if (lcOcmd != null) lcOcmd.Dispose();
                if (dbCommand != null) dbCommand.Dispose();
            }
        }

        /// <summary>
        /// Reads state GST account rows for the current firm into a DataSet after logging a display
        /// entry in history. For tcOptionName STATE it returns state rows with nfirstslno 0, laid
        /// out in the account-row columns, through one cursor. Otherwise it joins StateGstAcc with
        /// FCTABLES and STATE and returns rows through two cursors, with a count except on the
        /// record-number path.
        /// </summary>
        public DataSet GetStateAccDetails(int? RecordNum, bool AllRecords, string tcOptionName, out int Count)
        {
            DataSet dsResult = new DataSet();
            DbCommand dbCommand = null;

            // An out parameter must be assigned before the method returns, so Count starts at 0.
            Count = 0;

            #region Variables

            string query = string.Empty;
            string lcSql = string.Empty;
            string[] lcQueryList;

            #endregion

            try
            {
                #region HistoryLog

                // The history entry uses an empty user name and a name built from
                // Resources.STATE_GST_ACC. It is written before any query runs, so a display is
                // logged even if the query then fails.
                string cHistoryName = Resources.STATE_GST_ACC + "'s Display";
                short p_nProgramId = 2720;

                new dalLDClassLibrary(CurrUserObj).OptionHistory("", cHistoryName, p_nProgramId, Resources.DISPLAY, "", "", 0, true);

                #endregion

                if (tcOptionName == "STATE")
                {

                    #region OptionDisplayedTypes

                    // CSTATE is returned as ACCCODE and Nfirstslno as NACCTYPE, with blank type
                    // and state names and the ADD tag, so these state rows fit the same columns as
                    // StateGstAcc rows.
                    query = "Select State.CSTATE AS ACCCODE,State.Nfirstslno AS NACCTYPE,'' AS CACCTYPENAME,'' AS CSTATENAME,'ADD' AS CUSERACTION from state where nfirstslno=0";
                    lcQueryList = new string[1];
                    lcQueryList[0] = query;
                    // This single statement still goes through QueryCreator and is read back
                    // through the rs cursor only.
                    lcSql = DBHelper.QueryCreator(lcQueryList);
                    dbCommand = db.GetSqlStringCommand(lcSql);
                    DBHelper.AddCursor(ref dbCommand, "rs");
                    dsResult = db.ExecuteDataSet(dbCommand);

                    #endregion
                }
                else
                {
                    if (AllRecords)
                    {
                        // CFINYEAR is the first four characters of the user's financial year,
                        // returned as a text literal on every row.
                        query = "SELECT STATEGSTACC.*,'" + CurrUserObj.FinancialYear.Substring(0, 4) + "' AS CFINYEAR,'ADD' AS CUSERACTION,";
                        query += "FCTABLES.CUSEROPT AS CACCTYPENAME,CSTATE AS CSTATENAME FROM StateGstAcc,FCTABLES,STATE ";
                        // The NVL defaults differ. A null STATE matches a null CSTATE because both
                        // become ' ', but a null NACCTYPE becomes 2 and a null NVALUES becomes 1,
                        // so null account types never match.
                        query += "WHERE NVL(STATEGSTACC.STATE,' ') = NVL(STATE.CSTATE,' ') AND NVL(FCTABLES.NVALUES ,1)= NVL(StateGstAcc.NACCTYPE,2) AND NSERIALNO = 162 AND CUSEROPT = 'GST ACCOUNT' ";
                        query = query + "AND STATEGSTACC.FIRMNO IN('" + CurrUserObj.FirmNumber + "') ";
                        lcQueryList = new string[2];
                        lcQueryList[0] = query;
                        // The count covers every StateGstAcc row of the firm without the FCTABLES
                        // and STATE join. It can therefore exceed the rows returned when some row
                        // has no matching type or state.
                        lcQueryList[1] = "SELECT COUNT(*) AS NCOUNT FROM STATEGSTACC WHERE FIRMNO IN('" + CurrUserObj.FirmNumber + "')";
                        query = DBHelper.QueryCreator(lcQueryList);
                    }
                    else
                    {
                        query = "SELECT STATEGSTACC.*,'" + CurrUserObj.FinancialYear.Substring(0, 4) + "' AS CFINYEAR,'ADD' AS CUSERACTION,";
                        query += "FCTABLES.CUSEROPT AS CACCTYPENAME,CSTATE AS CSTATENAME FROM StateGstAcc,FCTABLES,STATE ";
                        query += "WHERE NVL(STATEGSTACC.STATE,' ') = NVL(STATE.CSTATE,' ') AND NVL(FCTABLES.NVALUES ,1)= NVL(StateGstAcc.NACCTYPE,2) AND NSERIALNO = 162 AND CUSEROPT = 'GST ACCOUNT' ";
                        // Without a record number, only the first joined row is returned, through
                        // ROWNUM = 1, together with the full count. With one, the first RecordNum
                        // joined rows are returned without a count; 10 yields at most ten rows.
                        if (!RecordNum.HasValue)
                        {
                            query = query + "AND STATEGSTACC.FIRMNO IN ('" + CurrUserObj.FirmNumber + "') ";
                            // AllRecords is always false inside this branch, so the ROWNUM = 1
                            // filter is always added.
                            if (!AllRecords)
                            {
                                query = query + " AND ROWNUM = " + 1;
                            }
                            lcQueryList = new string[2];
                            lcQueryList[0] = query;
                            lcQueryList[1] = "SELECT COUNT(*) AS NCOUNT FROM STATEGSTACC WHERE FIRMNO IN('" + CurrUserObj.FirmNumber + "')";
                            query = DBHelper.QueryCreator(lcQueryList);
                        }
                        else
                        { query = query + "AND STATEGSTACC.FIRMNO IN('" + CurrUserObj.FirmNumber + "') AND ROWNUM <= " + RecordNum; }
                    }
                    // Both paths attach the two cursors rs and rs1, including the record-number
                    // path that built a single statement.
                    dbCommand = db.GetSqlStringCommand(query);
                    DBHelper.AddCursor(ref dbCommand, "rs");
                    DBHelper.AddCursor(ref dbCommand, "rs1");
                    dsResult = db.ExecuteDataSet(dbCommand);
                }
            }
            finally
            {
                // There is no catch here, so failures reach the caller after the command is
                // disposed.
                if (dbCommand != null) dbCommand.Dispose();
            }
            return dsResult;
        }
    }
}
