/*
 * Imports the broker book rows held in an XML file into three Oracle tables in one transaction:
 * NXCONT.BROKDETL, OMS.GLEGALDURATION and OMS.NRANAMES. Each row's raw fields are turned into
 * parallel string arrays, with padded book, client and group codes derived from its BROKERSUBS and
 * BROKERBOOKNUMBER values. Those arrays are bound as Oracle array parameters, so each PL/SQL block
 * runs once per row in a single call. The shared ldclasslibrary object supplies the open
 * connection, firm number and user id, and it receives the outcome text in gcErrormessage. On
 * success the rows are committed and the connection stays open; on failure the transaction is
 * rolled back, the connection is closed and the error is logged.
 */
using System;
using System.IO;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;

namespace scripbookactivation
{
    public partial class scripbookactive
    {
        /// <summary>
        /// Returns true only after both array-bound executions have run and the transaction has
        /// committed; every other path returns false with the reason left in
        /// loLdcommon.gcErrormessage. The caller must open loLdcommon.gcConn beforehand and should
        /// read gcErrormessage afterwards, because no exception leaves this method.
        /// </summary>
        public bool Scripexbooktypeadd(string tcScripcode, string tcScripxmlfile, ldclasslibrary loLdcommon)
        {
            bool lbScripexbooktypeadd = default;
            // The one command created here carries both PL/SQL blocks in turn, so its parameters
            // are cleared between them.
            OracleCommand loCommand = loLdcommon.gcConn.CreateCommand();
            // Stays null until the XML has been fully read into arrays; the catch block relies on
            // that null to skip Rollback when the failure came before any database work.
            OracleTransaction loTransaction = null;
            // Declared outside the try so that the catch block can write the SQL text built so far
            // to the error log.
            string lcSqlcmd = string.Empty;

            try
            {
                // This path returns without closing anything, since there is no open connection to
                // close.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Connection is not open";
                    lbScripexbooktypeadd = false;
                    return lbScripexbooktypeadd;
                }

                bool isThis64BitOperatingSystem = Environment.Is64BitOperatingSystem;

                // A 32-bit process on a 64-bit OS is refused before any work is done; the
                // connection is closed here, so a caller that retries must reopen it.
                if (isThis64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = "Please change your applicaton build options to x64";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    lbScripexbooktypeadd = false;
                    return lbScripexbooktypeadd;
                }

                // A missing file is reported with its trimmed path, and the connection is closed
                // just as on the architecture check.
                if (!File.Exists(tcScripxmlfile))
                {
                    loLdcommon.gcErrormessage = $"Import failed file {tcScripxmlfile.Trim()} does not exists";

                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    lbScripexbooktypeadd = false;
                    return lbScripexbooktypeadd;
                }

                DataTable loDatatable = new DataTable();

                // ReadXml builds the table's columns from the file itself, so each row must supply
                // COMPANY, BROKERSUBS, BROKERBOOKNUMBER, GROUPORINDIVIDUAL, the eight address
                // fields and NONZEROBALANCE. A column that is missing makes the row indexer throw,
                // and the catch block handles it.
                loDatatable.ReadXml(tcScripxmlfile);
                // Every array below has one slot per XML row, and index i in each array describes
                // row i. They become the array-bound parameter values, so all of them must keep
                // the same length as the row count.
                var newcompany = new string[loDatatable.Rows.Count];

                var firmnumber = new string[loDatatable.Rows.Count];
                var userids = new string[loDatatable.Rows.Count];
                var brokersubs = new string[loDatatable.Rows.Count];
                var brokerbooknumber = new string[loDatatable.Rows.Count];
                var securities = new string[loDatatable.Rows.Count];
                var clientnum = new string[loDatatable.Rows.Count];
                var descrip = new string[loDatatable.Rows.Count];
                var grouporindividual = new string[loDatatable.Rows.Count];
                var registrationaddr1 = new string[loDatatable.Rows.Count];
                var registrationaddr2 = new string[loDatatable.Rows.Count];
                var registrationaddr3 = new string[loDatatable.Rows.Count];
                var registrationaddr4 = new string[loDatatable.Rows.Count];
                var mailingaddr1 = new string[loDatatable.Rows.Count];
                var mailingaddr2 = new string[loDatatable.Rows.Count];
                var mailingaddr3 = new string[loDatatable.Rows.Count];
                var mailingaddr4 = new string[loDatatable.Rows.Count];
                var nonzerobal = new string[loDatatable.Rows.Count];

                int liCounter = 0;
                // Fills slot liCounter of every array from row liCounter; nothing touches the
                // database until this loop finishes.
                while (liCounter <= loDatatable.Rows.Count - 1)
                {
                    newcompany[liCounter] = Convert.ToString(loDatatable.Rows[liCounter]["COMPANY"]);
                    brokersubs[liCounter] = Convert.ToString(loDatatable.Rows[liCounter]["BROKERSUBS"]);
                    // Firm number and user id come from the session object and are repeated in
                    // every slot, because array binding needs a per-row value even when that value
                    // is constant.
                    firmnumber[liCounter] = loLdcommon.gcFirmnumber;
                    userids[liCounter] = loLdcommon.gcUserid;
                    string newbrokerbooknum;
                     
                    newbrokerbooknum = string.Empty;
                    
                    // For BROKERSUBS 1503 the book code is 1503 followed by the trimmed book
                    // number left-padded with zeros to five characters. A value of BOOK1, 0, M, 1,
                    // empty or longer than five characters takes the 15035 prefix instead.
                    if (Convert.ToString(loDatatable.Rows[liCounter]["BROKERSUBS"]) == "1503")
                    {
                        if (Convert.ToString(loDatatable.Rows[liCounter]["BROKERBOOKNUMBER"]).Trim() != "BOOK1"
                             && Convert.ToString(loDatatable.Rows[liCounter]["BROKERBOOKNUMBER"]).Trim().Length <= 5
                             && Convert.ToString(loDatatable.Rows[liCounter]["BROKERBOOKNUMBER"]).Trim() != string.Empty
                            && Convert.ToString(loDatatable.Rows[liCounter]["BROKERBOOKNUMBER"]).Trim() != "0"
                             && Convert.ToString(loDatatable.Rows[liCounter]["BROKERBOOKNUMBER"]).Trim() != "M"
                             && Convert.ToString(loDatatable.Rows[liCounter]["BROKERBOOKNUMBER"]).Trim() != "1")
                        {
                            // Example: BROKERBOOKNUMBER " 42 " trims to "42" and pads to "00042",
                            // giving "150300042".
                            newbrokerbooknum = "1503" + Convert.ToString(loDatatable.Rows[liCounter]["BROKERBOOKNUMBER"]).Trim().PadLeft(5, '0');
                        }
                        else
                        {
                            // Examples: "1" gives "15035" + "00001" = "1503500001", and "BOOK1"
                            // stays five characters, giving "15035BOOK1". "123456" is not padded
                            // because it is already longer than five, giving "15035123456".
                            newbrokerbooknum = "15035" + Convert.ToString(loDatatable.Rows[liCounter]["BROKERBOOKNUMBER"]).Trim().PadLeft(5, '0');
                        }
                    }
                    else
                    {
                        // For any other BROKERSUBS the book number is trimmed and space-padded on
                        // the right to 12 characters, so "AB12" becomes "AB12" plus eight spaces.
                        newbrokerbooknum = Convert.ToString(loDatatable.Rows[liCounter]["BROKERBOOKNUMBER"]).Trim().PadRight(12, ' ');
                    }

                    brokerbooknumber[liCounter] = newbrokerbooknum;
                    // Client number is the trimmed book number right-padded with spaces to 10
                    // characters, so "42" becomes "42" followed by eight spaces, whatever the
                    // BROKERSUBS value.
                    clientnum[liCounter] = Convert.ToString(loDatatable.Rows[liCounter]["BROKERBOOKNUMBER"]).Trim().PadRight(10, ' ');
                    // A single space is stored for every row and bound to the BROSBRDETMGFCODES
                    // column.
                    securities[liCounter] = " ";


                    // Rows whose BROKERSUBS is 1503 or 3332 skip the lookup table and keep their
                    // own GROUPORINDIVIDUAL value, handled in the else branch.
                    if (Convert.ToString(loDatatable.Rows[liCounter]["BROKERSUBS"]).Trim().ToUpper() != "1503".ToUpper()
                        && Convert.ToString(loDatatable.Rows[liCounter]["BROKERSUBS"]).Trim() != "3332")
                    {
                        // Maps BROKERSUBS to a fixed two-character group code. Example: "1502"
                        // gives "42", and "1504", "1505" and "1511" all give "38".
                        switch (Convert.ToString(loDatatable.Rows[liCounter]["BROKERSUBS"]).Trim())
                        {
                            case "1501":
                            case "0001":
                                // The single-digit code is space-padded so that, like every other
                                // code, it fills the two-character parameter.
                                grouporindividual[liCounter] = "3 ";
                                break;
                            case "1502":
                                grouporindividual[liCounter] = "42";
                                break;
                            case "1503":
                                grouporindividual[liCounter] = "26";
                                break;
                            case "1504":
                            case "1505":
                                grouporindividual[liCounter] = "38";
                                break;
                            case "1506":
                                grouporindividual[liCounter] = "40";
                                break;
                            case "1507":
                                grouporindividual[liCounter] = "43";
                                break;
                            case "1508":
                                grouporindividual[liCounter] = "25";
                                break;
                            case "1509":
                                grouporindividual[liCounter] = "43";
                                break;
                            case "1510":
                                grouporindividual[liCounter] = "54";
                                break;
                            case "1511":
                                grouporindividual[liCounter] = "38";
                                break;
                            case "3332":
                                if (Convert.ToString(loDatatable.Rows[liCounter]["GROUPORINDIVIDUAL"]).Trim() == "1")
                                {
                                    grouporindividual[liCounter] = "3 ";
                                    break;
                                }

                                grouporindividual[liCounter] = Convert.ToString(loDatatable.Rows[liCounter]["GROUPORINDIVIDUAL"]).Trim();

                                break;
                            default:
                                // Unlisted BROKERSUBS values fall back to the file's
                                // GROUPORINDIVIDUAL, trimmed and padded to two characters, so "7"
                                // becomes "7 ".
                                grouporindividual[liCounter] = Convert.ToString(loDatatable.Rows[liCounter]["GROUPORINDIVIDUAL"]).Trim().PadRight(2, ' ');
                                break;

                        }
                    }
                    else
                    {
                        // The file value is used here too, padded to two characters; a value
                        // longer than two is not cut by this code.
                        grouporindividual[liCounter] = Convert.ToString(loDatatable.Rows[liCounter]["GROUPORINDIVIDUAL"]).Trim().PadRight(2, ' ');
                    }

                    // Address lines are taken as they are, without trimming or padding;
                    // Convert.ToString turns a DBNull cell into an empty string.
                    registrationaddr1[liCounter] = Convert.ToString(loDatatable.Rows[liCounter]["REGISTRATIONADDR1"]);
                    registrationaddr2[liCounter] = Convert.ToString(loDatatable.Rows[liCounter]["REGISTRATIONADDR2"]);
                    registrationaddr3[liCounter] = Convert.ToString(loDatatable.Rows[liCounter]["REGISTRATIONADDR3"]);
                    registrationaddr4[liCounter] = Convert.ToString(loDatatable.Rows[liCounter]["REGISTRATIONADDR4"]);
                    mailingaddr1[liCounter] = Convert.ToString(loDatatable.Rows[liCounter]["MAILINGADDR1"]);
                    mailingaddr2[liCounter] = Convert.ToString(loDatatable.Rows[liCounter]["MAILINGADDR2"]);
                    mailingaddr3[liCounter] = Convert.ToString(loDatatable.Rows[liCounter]["MAILINGADDR3"]);
                    mailingaddr4[liCounter] = Convert.ToString(loDatatable.Rows[liCounter]["MAILINGADDR4"]);
                    // Only a numeric value equal to 1 gives "Y"; any other number gives "N". A
                    // blank or non-numeric cell makes Convert.ToInt16 throw, which sends the whole
                    // import to the catch block before any insert runs.
                    string lcNonzerobal = Convert.ToInt16(loDatatable.Rows[liCounter]["NONZEROBALANCE"]) == 1 ? "Y" : "N" ;
                    nonzerobal[liCounter] = lcNonzerobal;

                    liCounter = liCounter + 1;
                }
                //construct sql with parameters  
                loCommand.CommandType = CommandType.Text;
                // The transaction starts only after every row has parsed, and both ExecuteNonQuery
                // calls below run inside it, so rows from the first block are not kept unless the
                // second block also succeeds.
                loTransaction = loLdcommon.gcConn.BeginTransaction();
                loCommand.Transaction = loTransaction;


                // Each execution of the block first assigns that row's company to the package
                // variable oms.company_id, then runs the inserts for the same row.
                lcSqlcmd += "BEGIN\r oms.company_id := :newCompany;\r";

                // Values in the VALUES list match the column list by position, 82 of each. A
                // column added or removed here needs a value at the same position below.
                lcSqlcmd += "INSERT INTO NXCONT.BROKDETL ( ";
                lcSqlcmd += "BROSBRDETBANK, ";
                lcSqlcmd += "FILLER60, ";
                lcSqlcmd += "BROSBRDETACCT, ";
                lcSqlcmd += "FILLER61, ";
                lcSqlcmd += "FILLER64, ";
                lcSqlcmd += "BROSBRDETCUSID, ";
                lcSqlcmd += "BROSBRDETMGFCODES, ";
                lcSqlcmd += "BROSBRDETMGFOLDCD, ";
                lcSqlcmd += "GEN_ALIAS_CATG_CD, ";
                lcSqlcmd += "BOOKTYPE, ";
                lcSqlcmd += "ACT_DESIGN_CD, ";
                lcSqlcmd += "PAYAGENT, ";
                lcSqlcmd += "DIVPAYDIRECT, ";
                lcSqlcmd += "FILLER62, ";
                lcSqlcmd += "FILLER63, ";
                lcSqlcmd += "CUSTPRTFORM, ";
                lcSqlcmd += "BROSBRDETCONTR, ";
                lcSqlcmd += "EARN_WITHHOLD_DIS_CD, ";
                lcSqlcmd += "FILLER65, ";
                lcSqlcmd += "IRA_OPENDATE, ";
                lcSqlcmd += "FILLER66, ";
                lcSqlcmd += "FILLER67, ";
                lcSqlcmd += "FILLER68, ";
                lcSqlcmd += "FILLER69, ";
                lcSqlcmd += "FILLER70, ";
                lcSqlcmd += "FILLER71, ";
                lcSqlcmd += "FILLER72, ";
                lcSqlcmd += "OFFCODE, ";
                lcSqlcmd += "DIVCODE, ";
                lcSqlcmd += "REPCODE, ";
                lcSqlcmd += "custodesig, ";
                lcSqlcmd += "ACCT_ACTIV_CD, ";
                lcSqlcmd += "FILLER73, ";
                lcSqlcmd += "ACCRDATE, ";
                lcSqlcmd += "FILLER74, ";
                lcSqlcmd += "FILLER75, ";
                lcSqlcmd += "FILLER76, ";
                lcSqlcmd += "FILLER77, ";
                lcSqlcmd += "FILLER78, ";
                lcSqlcmd += "FILLER79, ";
                lcSqlcmd += "FILLER80, ";
                lcSqlcmd += "BROSBRDETRINVES, ";
                lcSqlcmd += "FILLER81, ";
                lcSqlcmd += "REGADDR1, ";
                lcSqlcmd += "REGADDR2, ";
                lcSqlcmd += "REGADDR3, ";
                lcSqlcmd += "REGADDR4, ";
                lcSqlcmd += "MAIADDR1, ";
                lcSqlcmd += "MAIADDR2, ";
                lcSqlcmd += "MAIADDR3, ";
                lcSqlcmd += "MAIADDR4, ";
                lcSqlcmd += "FILLER1, ";
                lcSqlcmd += "FILLER13, ";
                lcSqlcmd += "FILLER14, ";
                lcSqlcmd += "FILLER15, ";
                lcSqlcmd += "FILLER16, ";
                lcSqlcmd += "FILLER17, ";
                lcSqlcmd += "FILLER18, ";
                lcSqlcmd += "FILLER19, ";
                lcSqlcmd += "FILLER20, ";
                lcSqlcmd += "FILLER21, ";
                lcSqlcmd += "INSIDER, ";
                lcSqlcmd += "FILLER22, ";
                lcSqlcmd += "FILLER23, ";
                lcSqlcmd += "FORTYONETHOUSANDA, ";
                lcSqlcmd += "FILLER24, ";
                lcSqlcmd += "COMMISSION, ";
                lcSqlcmd += "FILLER25, ";
                lcSqlcmd += "FILLER26, ";
                lcSqlcmd += "FILLER27, ";
                lcSqlcmd += "FILLER28, ";
                lcSqlcmd += "FILLER29, ";
                lcSqlcmd += "FILLER30, ";
                lcSqlcmd += "FILLER31, ";
                lcSqlcmd += "FILLER32, ";
                lcSqlcmd += "FILLER33, ";
                lcSqlcmd += "FILLER34 ";
                lcSqlcmd += " ,NONZERO_BALANCE ";
                lcSqlcmd += " ,USER_ID ";
                lcSqlcmd += " ,GL_ACCOUNT_NAME ";
                lcSqlcmd += " ,GL_ACCOUNT_CATEGORY ";
                lcSqlcmd += " ,MAR_FIRM_ID ";
                lcSqlcmd += ") ";
                lcSqlcmd += "VALUES ";
                lcSqlcmd += "( ";
                // Slot 1 goes to BROSBRDETBANK, the derived book code in :newBankbooknum to
                // BROSBRDETACCT, and the padded client number to BROSBRDETCUSID.
                lcSqlcmd += ":newBrokerbooknum,";
                lcSqlcmd += "' ',";
                lcSqlcmd += ":newBankbooknum,";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += ":newClientnum,";
                lcSqlcmd += ":securities,";
                lcSqlcmd += "'D',";
                lcSqlcmd += "'CUSTOM',";
                lcSqlcmd += "'STANDARD',";
                lcSqlcmd += "'DESIGNATO',";
                lcSqlcmd += "'GRACEDAY',";
                lcSqlcmd += "'B',";
                lcSqlcmd += "' ', ";
                lcSqlcmd += "' ',";
                lcSqlcmd += "'D', ";
                lcSqlcmd += "'DESIGNATE',";
                lcSqlcmd += "' ', ";
                lcSqlcmd += "' ', ";
                lcSqlcmd += "' ', ";
                lcSqlcmd += "' ', ";
                lcSqlcmd += "' ', ";
                lcSqlcmd += "' ', ";
                lcSqlcmd += "' ', ";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "'MAIN',";
                lcSqlcmd += "'S',";
                lcSqlcmd += "'A',";
                lcSqlcmd += "' ', ";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                // The group code from the loop lands in BROSBRDETRINVES, the 42nd column.
                lcSqlcmd += ":grouporindividual,";
                lcSqlcmd += "' ',";
                // The four registration and four mailing lines fill REGADDR1–4 and MAIADDR1–4 in
                // order.
                lcSqlcmd += ":registrationaddr1,";
                lcSqlcmd += ":registrationaddr2,";
                lcSqlcmd += ":registrationaddr3,";
                lcSqlcmd += ":registrationaddr4,";
                lcSqlcmd += ":mailingaddr1,";
                lcSqlcmd += ":mailingaddr2,";
                lcSqlcmd += ":mailingaddr3,";
                lcSqlcmd += ":mailingaddr4,";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' '";
                // The closing values fill NONZERO_BALANCE, USER_ID, GL_ACCOUNT_NAME,
                // GL_ACCOUNT_CATEGORY (from :brokersubs) and MAR_FIRM_ID, which is set to NULL in
                // this table.
                lcSqlcmd += ",:nonzerobal";
                lcSqlcmd += ",:userid";
                lcSqlcmd += ",' '";
                lcSqlcmd += ",:brokersubs";
                lcSqlcmd += " ,NULL ";
                lcSqlcmd += ")\r";
                
                //legalduration insert
                lcSqlcmd += "INSERT INTO OMS.GLEGALDURATION ( ";
                // The legal duration row is keyed by type 'D', the derived book code and the
                // padded client number, the same pair written into BROKDETL. Its 44 columns match
                // the 44 values below by position.
                lcSqlcmd += "GLDURATIONBROKBOOKTYPE, ";
                lcSqlcmd += "GLDURATIONBROKBOOKBANK, ";
                lcSqlcmd += "GLDURATIONBROKBOOKACCT, ";
                lcSqlcmd += "GLDURATIONBROKBOOKG2, ";
                lcSqlcmd += "GLDURDURATION, ";
                lcSqlcmd += "GLEGALDURATIONSRATING, ";
                lcSqlcmd += "GLEGALDURATIONSRATCH, ";
                lcSqlcmd += "GLEGALDURATIONSRATCH1, ";
                lcSqlcmd += "GLEGALDURATIONMRATING, ";
                lcSqlcmd += "GLEGALDURATIONMRATCH, ";
                lcSqlcmd += "GLEGALDURATIONMRATCH1, ";
                lcSqlcmd += "GLDURATIONREGREP, ";
                lcSqlcmd += "GLDURATIONLGLOWN, ";
                lcSqlcmd += "GLDURATIONOWNCD, ";
                lcSqlcmd += "GLDURATIONATTORNEY, ";
                lcSqlcmd += "GLDURATIONPSTATYN, ";
                lcSqlcmd += "GLDURSTATEMNTACC, ";
                lcSqlcmd += "GLDURSUBACCT, ";
                lcSqlcmd += "GLDURACCTIRA, ";
                lcSqlcmd += "GLDURNBSC2, ";
                lcSqlcmd += "GL_SECURITY_CD ";
                lcSqlcmd += "  ,USER_ID ";
                lcSqlcmd += "  ,OFFICE_NUMBER ";
                lcSqlcmd += "  ,JOINT_ACCOUNT_TYPE ";
                lcSqlcmd += "  ,PREFERRED_MAILING_ADDRESS ";
                lcSqlcmd += "  ,PREFERRED_STMT_ELECTRONIC_ONLY ";
                lcSqlcmd += "  ,TRUST_STMT_TYPE ";
                lcSqlcmd += "  ,REG_CITY ";
                lcSqlcmd += "  ,REG_STATE ";
                lcSqlcmd += "  ,REG_ZIP_CODE ";
                lcSqlcmd += "  ,REG_COUNTRY ";
                lcSqlcmd += "  ,NRA_ACCOUNT ";
                lcSqlcmd += "  ,POSITION_TYPE ";
                lcSqlcmd += "  ,DEATH_DATE ";
                lcSqlcmd += "  ,CERTIFICATE_NUMBER ";
                lcSqlcmd += "  ,ACKNOWLEDGED ";
                lcSqlcmd += "  ,VOTING_RIGHTS ";
                lcSqlcmd += " ,MAR_FIRM_ID ";
                lcSqlcmd += " ,CUST_ACCT_TYPE ";
                lcSqlcmd += " ,CUST_ACCT_STATUS ";
                lcSqlcmd += " ,CUST_INCOME_RANGE ";
                lcSqlcmd += " ,CUST_RISK_PROFILE ";
                lcSqlcmd += " ,CUST_BILL_CODE ";
                lcSqlcmd += " ,CUST_NET_WORTH_RANGE ";
                lcSqlcmd += ") ";
                lcSqlcmd += "VALUES ";
                lcSqlcmd += "( ";
                lcSqlcmd += "'D', ";
                lcSqlcmd += ":newBankbooknum,";
                lcSqlcmd += ":newClientnum,";
                lcSqlcmd += "' ',";
                lcSqlcmd += "'00000000001', ";
                lcSqlcmd += "' ', ";
                lcSqlcmd += "' ', ";
                lcSqlcmd += "' ', ";
                lcSqlcmd += "' ', ";
                lcSqlcmd += "' ', ";
                lcSqlcmd += "' ', ";
                lcSqlcmd += "' ', ";
                lcSqlcmd += "' ', ";
                lcSqlcmd += "' ', ";
                lcSqlcmd += "' ', ";
                lcSqlcmd += "' ', ";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "' ',";
                lcSqlcmd += "'D' ";
                lcSqlcmd += "  ,:userid ";
                lcSqlcmd += "  ,' ' ";
                lcSqlcmd += "  ,' ' ";
                lcSqlcmd += "  ,' ' ";
                lcSqlcmd += "  ,' ' ";
                lcSqlcmd += "  ,' ' ";
                lcSqlcmd += "  ,' ' ";
                lcSqlcmd += "  ,' ' ";
                lcSqlcmd += "  ,' ' ";
                lcSqlcmd += "  ,' ' ";
                lcSqlcmd += "  ,' ' ";
                lcSqlcmd += "  ,' ' ";
                lcSqlcmd += "  ,' ' ";
                lcSqlcmd += "  ,' ' ";
                lcSqlcmd += "  ,' ' ";
                lcSqlcmd += "  ,' ' ";
                // Unlike BROKDETL, this table receives the session firm number in MAR_FIRM_ID.
                lcSqlcmd += " ,:firmnumber ";
                lcSqlcmd += " ,' ' ";
                lcSqlcmd += " ,' ' ";
                lcSqlcmd += " ,' ' ";
                lcSqlcmd += " ,' ' ";
                lcSqlcmd += " ,' ' ";
                lcSqlcmd += " ,' ' ";
                lcSqlcmd += ")\r";
                
                // On any error inside the block, the handler rolls back and re-raises, so
                // ExecuteNonQuery throws and control goes to the catch block instead of continuing
                // with the next statement.
                lcSqlcmd +=     " EXCEPTION ";
                lcSqlcmd +=        " WHEN OTHERS THEN ";
                lcSqlcmd +=        "   ROLLBACK; \r";
                lcSqlcmd +=        "   RAISE; ";
                lcSqlcmd += "end;";
                
                loCommand.CommandText = lcSqlcmd;
                
                loCommand.CommandType = CommandType.Text;
                // With BindByName set, each parameter is matched to the :name placeholder that has
                // the same name, so the order of Parameters.Add does not matter. A placeholder
                // used twice, such as :newBankbooknum, is fed from one parameter.
                loCommand.BindByName = true;

                // ArrayBindCount equals the row count, so the block runs once per XML row in a
                // single round trip. Each bound array must hold exactly that many elements.
                loCommand.ArrayBindCount = newcompany.Count();
                OracleParameter newCompany = new OracleParameter("newCompany", OracleDbType.Char, newcompany, ParameterDirection.Input);
                OracleParameter newBrokerbooknum = new OracleParameter("newBrokerbooknum", OracleDbType.Char, brokersubs, ParameterDirection.Input);
                OracleParameter brokersubs1 = new OracleParameter("brokersubs", OracleDbType.Char, brokersubs, ParameterDirection.Input);
                OracleParameter newBankbooknum = new OracleParameter("newBankbooknum", OracleDbType.Char, brokerbooknumber, ParameterDirection.Input);
                OracleParameter securitiees = new OracleParameter("securities", OracleDbType.Char, securities, ParameterDirection.Input);
                // The size arguments set the declared Char length for each bound value, for
                // example 12 for the client number, 2 for the group code and 1 for the Y or N
                // flag.
                OracleParameter newClientnum = new OracleParameter("newClientnum", OracleDbType.Char, 12, clientnum, ParameterDirection.Input);
                OracleParameter descip = new OracleParameter("descip", OracleDbType.Char, 10, descrip, ParameterDirection.Input);
                OracleParameter grouporindividual1 = new OracleParameter("grouporindividual", OracleDbType.Char, 2, grouporindividual, ParameterDirection.Input);
                OracleParameter registrationaddr11 = new OracleParameter("registrationaddr1", OracleDbType.Char, 15, registrationaddr1, ParameterDirection.Input);
                OracleParameter registrationaddr21 = new OracleParameter("registrationaddr2", OracleDbType.Char, 15, registrationaddr2, ParameterDirection.Input);
                OracleParameter registrationaddr31 = new OracleParameter("registrationaddr3", OracleDbType.Char, 2, registrationaddr3, ParameterDirection.Input);
                OracleParameter registrationaddr41 = new OracleParameter("registrationaddr4", OracleDbType.Char, 2, registrationaddr4, ParameterDirection.Input);
                OracleParameter mailingaddr11 = new OracleParameter("mailingaddr1", OracleDbType.Char, 15, mailingaddr1, ParameterDirection.Input);
                OracleParameter mailingaddr21 = new OracleParameter("mailingaddr2", OracleDbType.Char, 15, mailingaddr2, ParameterDirection.Input);
                OracleParameter mailingaddr31 = new OracleParameter("mailingaddr3", OracleDbType.Char, 2, mailingaddr3, ParameterDirection.Input);
                OracleParameter mailingaddr41 = new OracleParameter("mailingaddr4", OracleDbType.Char, 2, mailingaddr4, ParameterDirection.Input);
                OracleParameter nonzerobal1 = new OracleParameter("nonzerobal", OracleDbType.Char, 1, nonzerobal, ParameterDirection.Input);
                OracleParameter firmnumber1 = new OracleParameter("firmnumber", OracleDbType.Char, firmnumber, ParameterDirection.Input);

                loCommand.Parameters.Add(newCompany);
                loCommand.Parameters.Add(newBankbooknum);
                loCommand.Parameters.Add(newClientnum);
                loCommand.Parameters.Add(securitiees);
                loCommand.Parameters.Add(grouporindividual1);
                loCommand.Parameters.Add(nonzerobal1);
                loCommand.Parameters.Add(new OracleParameter("userid", OracleDbType.Char, userids, ParameterDirection.Input));

                loCommand.Parameters.Add(newBrokerbooknum);
                loCommand.Parameters.Add(brokersubs1);
                loCommand.Parameters.Add(firmnumber1);
                loCommand.Parameters.Add(registrationaddr11);
                loCommand.Parameters.Add(registrationaddr21);
                loCommand.Parameters.Add(registrationaddr31);
                loCommand.Parameters.Add(registrationaddr41);
                loCommand.Parameters.Add(mailingaddr11);
                loCommand.Parameters.Add(mailingaddr21);
                loCommand.Parameters.Add(mailingaddr31);
                loCommand.Parameters.Add(mailingaddr41);


                // The first row that fails makes this call throw, and the catch block then rolls
                // back the transaction.
                int lielements = loCommand.ExecuteNonQuery();

                // The parameters must be cleared before the command is reused. The same
                // OracleParameter objects, with their arrays, are added again for the second
                // block.
                loCommand.Parameters.Clear();

                // The second block inserts one OMS.NRANAMES row per XML row inside the same
                // transaction, with the same exception handler that rolls back and re-raises.
                lcSqlcmd = "BEGIN\r";
                

                lcSqlcmd += "insert into oms.nranames ";
                lcSqlcmd += "  ( ";
                lcSqlcmd += "  NRANAMESBRKBKTYPE, ";
                lcSqlcmd += "  NRANAMESBRKBKBANK, ";
                lcSqlcmd += "  NRANAMESBRKBKACCT, ";
                lcSqlcmd += "  NRANAMESBRKBKG2, ";
                lcSqlcmd += "  NRANAMESPSTATYN, ";
                lcSqlcmd += "  NRANAMESSTATEMNTACC, ";
                lcSqlcmd += "  NRANAMESSUBACCT, ";
                lcSqlcmd += "  USER_ID ";
                lcSqlcmd += "  ,OFFICE_NUMBER ";
                lcSqlcmd += "  ,JOINT_ACCOUNT_TYPE ";
                lcSqlcmd += "  ,PREFERRED_MAILING_ADDRESS ";
                lcSqlcmd += "  ,REG_CITY ";
                lcSqlcmd += "  ,REG_STATE ";
                lcSqlcmd += "  ,REG_ZIP_CODE ";
                lcSqlcmd += "  ,REG_COUNTRY ";
                lcSqlcmd += "  ,PREFERRED_STMT_ELECTRONIC_ONLY ";
                lcSqlcmd += "  ,TRUST_STMT_TYPE ";
                lcSqlcmd += "  ,POSITION_TYPE ";
                lcSqlcmd += "  ,DEATH_DATE ";
                lcSqlcmd += "  ,ADDRESS_IS_SECONDARY ";
                lcSqlcmd += "  ,ACCT_RESTRICTED ";
                lcSqlcmd += "  ,OLD_BROKERBOOKNO ";
                lcSqlcmd += "  ,BANK_BOOKNO ";
                lcSqlcmd += "  ,GEN_ALIAS_CATG_CD ";
                lcSqlcmd += "  ,BOOKTYPE ";
                lcSqlcmd += " ,MAR_FIRM_ID ";
                lcSqlcmd += " ,CUST_ACCT_TYPE ";
                lcSqlcmd += " ,CUST_ACCT_STATUS ";
                lcSqlcmd += " ,CUST_INCOME_RANGE ";
                lcSqlcmd += " ,CUST_RISK_PROFILE ";
                lcSqlcmd += " ,CUST_BILL_CODE ";
                lcSqlcmd += " ,CUST_NET_WORTH_RANGE ";
                lcSqlcmd += "  ) ";
                lcSqlcmd += "  values ";
                lcSqlcmd += "  ( ";
                // 32 columns match 32 values by position: type 'D', the derived book code as bank,
                // a fixed account '1', and the padded client number as sub-account, followed by
                // the user id.
                lcSqlcmd += "  'D', ";
                lcSqlcmd += "  :newBankbooknum,";
                lcSqlcmd += "  '1', ";
                lcSqlcmd += "  ' ',";
                lcSqlcmd += "  'D',";
                lcSqlcmd += "  ' ',";
                lcSqlcmd += "   :newClientnum,";
                lcSqlcmd += "  :userid";
                lcSqlcmd += "  ,' ' ";
                lcSqlcmd += "  ,' ' ";
                lcSqlcmd += "  ,' ' ";
                lcSqlcmd += "  ,' ' ";
                lcSqlcmd += "  ,' ' ";
                lcSqlcmd += "  ,' ' ";
                lcSqlcmd += "  ,' ' ";
                lcSqlcmd += "  ,' ' ";
                lcSqlcmd += "  ,' ' ";
                lcSqlcmd += "  ,' ' ";
                lcSqlcmd += "  ,' ' ";
                lcSqlcmd += "  ,' ' ";
                lcSqlcmd += "  ,' ' ";
                lcSqlcmd += "  ,' ' ";
                lcSqlcmd += "  ,:brokersubs ";
                lcSqlcmd += "  ,:newBankbooknum ";
                lcSqlcmd += "  ,:descip ";
                lcSqlcmd += " ,:firmnumber ";    //MAR_FIRM_ID TO INSERT
                lcSqlcmd += " ,' ' ";
                lcSqlcmd += " ,' ' ";
                lcSqlcmd += " ,' ' ";
                lcSqlcmd += " ,' ' ";
                lcSqlcmd += " ,' ' ";
                lcSqlcmd += " ,' ' ";
                lcSqlcmd += "  )\r";

                lcSqlcmd +=     " EXCEPTION ";
                lcSqlcmd +=     " WHEN OTHERS THEN ";
                lcSqlcmd +=        "   ROLLBACK; \r";
                lcSqlcmd +=        "   RAISE; ";
                lcSqlcmd +=        " END; ";


                loCommand.CommandText = lcSqlcmd;

                loCommand.CommandType = CommandType.Text;
                loCommand.BindByName = true;
                // Uses the same row count as the first execution, so both blocks cover the same
                // rows.
                loCommand.ArrayBindCount = newcompany.Count();
                loCommand.Parameters.Add(newCompany);
                loCommand.Parameters.Add(descip);
                loCommand.Parameters.Add(newBankbooknum);
                loCommand.Parameters.Add(grouporindividual1);
                loCommand.Parameters.Add(new OracleParameter("userid", OracleDbType.Char, userids, ParameterDirection.Input));

                loCommand.Parameters.Add(newClientnum);
                loCommand.Parameters.Add(newBrokerbooknum);
                loCommand.Parameters.Add(brokersubs1);
                loCommand.Parameters.Add(firmnumber1);
                loCommand.ExecuteNonQuery();
                // Committed only after both blocks have run for all rows. The connection is left
                // open for the caller on this path.
                loTransaction.Commit();

                // Reports the number of XML rows as the processed count, for example "COMPLETED
                // SUCCESSFULLY RECORD PROCESSED ARE 25" for a 25-row file.
                loLdcommon.gcErrormessage = $"{"COMPLETED SUCCESSFULLY RECORD PROCESSED ARE"} {loDatatable.Rows.Count}";

                lbScripexbooktypeadd = true;
            }
            catch (Exception e)
            {
                int liLinenumber = 0 ;
                if (Regex.IsMatch(e.StackTrace, "scripbook.cs:"))
                {
                    if (Regex.Match(e.StackTrace, "scripbook.cs:").Index > 0)
                    {
                        string lcLinenumber = e.StackTrace.Substring(e.StackTrace.IndexOf(":line") + 6);
                        liLinenumber = Convert.ToInt32(lcLinenumber);
                    }
                }

                // The message combines the exception text with this method's name from reflection
                // and the parsed line number.
                loLdcommon.gcErrormessage = "Import of Scripbook failed " + e.Message + Environment.NewLine + " on method " + System.Reflection.MethodBase.GetCurrentMethod().Name + " line " + liLinenumber;
                // Rollback runs only when BeginTransaction was reached; a failure while reading
                // the XML or building the arrays has no transaction to undo.
                if (loTransaction != null)
                {
                    loTransaction.Rollback();
                }
                // The connection is closed on every caught failure, so the caller must reopen it
                // before another import.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The log entry records the stack trace, the message, the firm number, the user id
                // joined with the login IP address, and the SQL text that was last built.
                loLdcommon.WriteToErrorLog("HT1500_oms_scripbook_P2", e.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber , loLdcommon.gcUserid+loLdcommon.gcLoginipaddress, lcSqlcmd);

                lbScripexbooktypeadd = false;

            }

            // The single exit for the normal and caught-exception paths; only the early guard
            // checks return before this point.
            return lbScripexbooktypeadd;

        }

    }
}
