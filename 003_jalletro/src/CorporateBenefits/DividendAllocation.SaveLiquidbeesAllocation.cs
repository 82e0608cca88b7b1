/*
 * Reads share rows from an XML file and groups them into TINWARD-shaped rows, then writes one
 * pipe-delimited line per group to a text file. It bulk-inserts the groups into NSETCLASSICDATA
 * and NSECLASSICSHARESTAKE and updates matching TINWARD rows. All three writes run in one Oracle
 * transaction, and the file is passed to CopyFiletoServer after the commit. Only NEW rows with a
 * zero award amount are used, and rows with the same certificate number are merged by summing
 * their carriage amounts. The parallel lists built from the grouped rows become array-bound
 * parameter values, so element i of every list describes the same group.
 */
namespace CorporateBenefits
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Data;
    using System.Reflection;
    using System.IO;
    using System.Text.RegularExpressions;
    using Oracle.ManagedDataAccess.Client;

    public partial class DividendAllocation
    {
        /// <summary>
        /// Returns "OK" on success and null on any failure, with the reason left in
        /// loldclasslibrary.gcErrormessage. tcBooktypecode appears only in the output file name,
        /// while tcTranBooktypecode is the book type used in every query and file line. loAlderia
        /// is used only to look up the settlement master.
        /// </summary>
        public string SaveLiquidbeesallocation(Ldcommon.ldclasslibrary loldclasslibrary, string tcExchcode, string tcBooktypecode, int tnSettlement, string tcScripcode, string tcXmlFile, string tcFilepath, string tcTranBooktypecode, DateTime tdTransactiondt,
                                               Ldcommon.ldclasslibrary loAlderia, string tcClearexchcode, string tcClearbooktypecode, int tnClearSettlement)
        {
            StreamWriter loStreamWriter = null;
            DataTable loSharedata = new DataTable();
            DataTable loDemandsharedetails = new DataTable();
            OracleCommand moOraclecommand = loldclasslibrary.gcConn.CreateCommand();
            OracleTransaction loTrans = null;
            string lcQuery = string.Empty;
            string lcSourcePath = string.Empty;
            bool lbFolder = false;
            string lcFile = string.Empty;

            #region "BulkUpdate variables"

            // Parallel lists filled in the same order, one element per grouped row; they are later
            // passed as arrays to array-bound statements.
            List<long> setmstuidList = new List<long>();
            List<double> sharequantity = new List<double>();
            List<string> opentdutype = new List<string>();
            List<string> scrip_cd = new List<string>();
            List<string> unitobal = new List<string>();
            List<int> folionumeric = new List<int>();
            List<int> inwardno = new List<int>();
            List<string> remarks = new List<string>();

            // Fixed values written into every file line.
            int batchserialno = 13;
            string lcNseclearingcenter = "444";
            #endregion

            try
            {
                // The connection isn't open here, so nothing is closed before returning.
                if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loldclasslibrary.gcErrormessage = "ERR003";
                    return null;
                }

                // Rejects a 32-bit process running on a 64-bit system.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loldclasslibrary.gcErrormessage = "ERR205";
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }

                if (string.IsNullOrEmpty(tcXmlFile))
                {
                    loldclasslibrary.gcErrormessage = "File name doesn't exists";
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }

                if (File.Exists(tcXmlFile) == false)
                {
                    loldclasslibrary.gcErrormessage = "File " + tcXmlFile.Trim() + " doesn't exists";
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }

                DataTable Settmaster = new DataTable();

                Settmaster = loAlderia.getSettlementmaster(1, 10, tcExchcode, tcTranBooktypecode, tnSettlement, tdTransactiondt, loldclasslibrary);
                // Relies on getSettlementmaster leaving a message that starts with "OK" on
                // success; any other message is kept for the caller. A message shorter than two
                // characters throws and goes to the catch block.
                if (loldclasslibrary.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
                // Only the row count of the settlement master is used; its columns are never read.
                if (Settmaster.Rows.Count == 0)
                {
                    loldclasslibrary.gcErrormessage = "Settlement master not found for exchangecode " + tcExchcode + " and booktype code " + tcTranBooktypecode + " and settlement number " + tnSettlement;
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;

                }
                // Every column read below (SHARECERTTYPE, SHAREWARDAMT, SHARECERTNO, CARRIGEAMT,
                // ISINNO, EVENTDATE and the rest) must exist in the XML, or the read throws into
                // the catch block.
                loSharedata.ReadXml(tcXmlFile);

                lcSourcePath = string.Empty;
                // Createdirectory is called even when the path is blank; a blank path then falls
                // back to the temp folder.
                lbFolder = loldclasslibrary.Createdirectory(tcFilepath);
                if (lbFolder == false)
                {
                    loldclasslibrary.gcErrormessage = "Utility failed to create folder to store file";
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
                if (tcFilepath.Trim() == "")
                {
                    lcSourcePath = Path.GetTempPath();
                }
                else
                {
                    lcSourcePath = tcFilepath.Trim();
                }

                // hh is a 12-hour clock. A run at 09:05:03 and one at 21:05:03 on the same day
                // both get the stamp 090503.
                lcFile = lcSourcePath + @"\Dividend_Allocation" + tcExchcode.Trim() + "_" + tcBooktypecode.Trim() + "_" + loldclasslibrary.gcUserid.Trim() + "_" + DateTime.Now.ToString("ddMMyyyy_hhmmss") + ".TXT";
                loStreamWriter = new StreamWriter(lcFile);


                #region "AllocateShare"
                setmstuidList = new List<long>();
                sharequantity = new List<double>();
                opentdutype = new List<string>();
                scrip_cd = new List<string>();
                unitobal = new List<string>();
                folionumeric = new List<int>();
                inwardno = new List<int>();
                remarks = new List<string>();

                batchserialno = 13;
                lcNseclearingcenter = "444";
                DataTable loInwarddetails = new DataTable();
                // The transaction starts only here, so failures before this point have nothing to
                // roll back.
                loTrans = loldclasslibrary.gcConn.BeginTransaction();
                moOraclecommand.Transaction = loTrans;

                lcQuery = string.Empty;
                lcQuery += "SELECT INWARDNUMERIC, SHARECERTRANGE, SHARECERTNO, SHTRFMSFLG, UIDNO, TOFOLIO, DISTINCTIVENO, ";
                lcQuery += "STT, FROMRANGE, FOLIONUMERIC, CARRIGEAMT, SERVICECOST ";
                lcQuery += "FROM TINWARD ";
                // A condition that is never true returns TINWARD's column layout with no rows; it
                // serves as the schema for the grouped rows.
                lcQuery += "WHERE 1 = 2 ";

                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcQuery, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.Fill(loDemandsharedetails);

                // A second group with the same SHARECERTRANGE and SHARECERTNO pair makes Rows.Add
                // throw, which rolls everything back in the catch block.
                loDemandsharedetails.PrimaryKey = new DataColumn[] { loDemandsharedetails.Columns["SHARECERTRANGE"], loDemandsharedetails.Columns["SHARECERTNO"] };

                string restex = string.Empty;
                double carrigeamount = 0.0000;
                DateTime Transactiondate = tdTransactiondt;

                // Threshold that a group's amount must reach before the inserts write a row for
                // it.
                double lnBalance = 0.0001;

                // ToTable replaces loSharedata with a sorted copy. Equal certificate numbers
                // become adjacent, and all later index reads use this order.
                loSharedata.DefaultView.Sort = ("SHARECERTNO ASC");
                loSharedata = loSharedata.DefaultView.ToTable();
                int lnLastrow = loSharedata.Rows.Count - 1;

                for (int lnrow = 0; lnrow <= loSharedata.Rows.Count - 1; lnrow++)
                {
                    // The case-insensitive type test and the zero-award test skip all other rows
                    // completely: they change neither the total, restex nor lnLastrow.
                    if ((Convert.ToString(loSharedata.Rows[lnrow]["SHARECERTTYPE"]).ToUpperInvariant()).Equals("NEW"))
                    {
                        // The award value must convert to a 16-bit integer. Text such as "0.5"
                        // throws and rolls the run back.
                        if (Convert.ToInt16(loSharedata.Rows[lnrow]["SHAREWARDAMT"]).Equals(0))
                        {
                            // While the certificate number matches the previous zero-award NEW row,
                            // amounts are summed into one group. When it changes, the group is closed
                            // using the last row that added to it (lnLastrow), and the total restarts
                            // with the current row's amount.
                            if (string.IsNullOrWhiteSpace(restex) || restex.Equals(Convert.ToString(loSharedata.Rows[lnrow]["SHARECERTNO"])))
                            {
                                // Example with sorted rows A(5), A(3), B(4). A starts the total at
                                // 5, the second A raises it to 8, and B closes group A with 8,
                                // taking its fields from the second A row. B then restarts the
                                // total at 4, and that group is closed after the loop.
                                carrigeamount = carrigeamount + Convert.ToDouble(loSharedata.Rows[lnrow]["CARRIGEAMT"]);
                            }
                            else
                            {
                                DataRow newRow = loDemandsharedetails.NewRow();

                                loInwarddetails.Clear();
                                lcQuery = string.Empty;

                                // Nothing is inserted into TINWARD in this loop, so every group
                                // reads the same next number and adds the number of groups
                                // already closed.
                                lcQuery = "SELECT MAX(INWARDNUMERIC) + 1 INWARDNUMERIC  FROM TINWARD";
                                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcQuery, loldclasslibrary.gcConn);
                                int rtn = loldclasslibrary.moDataadapter.Fill(loInwarddetails);


                                // If TINWARD's maximum is 100, the first group gets 101 and the
                                // second 102. On an empty TINWARD the maximum is null, and the
                                // conversion throws into the catch block.
                                newRow["INWARDNUMERIC"] = Convert.ToInt32(loInwarddetails.Rows[0]["INWARDNUMERIC"]) + loDemandsharedetails.Rows.Count;
                                // Each field comes from the last row that added to the closing
                                // group; TOFOLIO is filled from the ISINNO column.
                                newRow["SHTRFMSFLG"] = Convert.ToString(loSharedata.Rows[lnLastrow]["SHTRFMSFLG"]);
                                newRow["UIDNO"] = Convert.ToString(loSharedata.Rows[lnLastrow]["UIDNO"]);
                                newRow["SHARECERTNO"] = Convert.ToString(loSharedata.Rows[lnLastrow]["SHARECERTNO"]);
                                newRow["TOFOLIO"] = Convert.ToString(loSharedata.Rows[lnLastrow]["ISINNO"]);
                                newRow["SHARECERTRANGE"] = Convert.ToString(loSharedata.Rows[lnLastrow]["SHARECERTRANGE"]);
                                newRow["DISTINCTIVENO"] = Convert.ToString(loSharedata.Rows[lnLastrow]["DISTINCTIVENO"]);
                                newRow["STT"] = Convert.ToString(loSharedata.Rows[lnLastrow]["STT"]);
                                newRow["FROMRANGE"] = Convert.ToString(loSharedata.Rows[lnLastrow]["FROMRANGE"]);
                                newRow["FOLIONUMERIC"] = Convert.ToInt32(loSharedata.Rows[lnLastrow]["FOLIONUMERIC"]);
                                newRow["CARRIGEAMT"] = carrigeamount;
                                newRow["SERVICECOST"] = Convert.ToString(loSharedata.Rows[lnLastrow]["SERVICECOST"]);

                                loDemandsharedetails.Rows.Add(newRow);
                                // The current row starts the next group, so its amount becomes the
                                // new total.
                                carrigeamount = Convert.ToDouble(loSharedata.Rows[lnrow]["CARRIGEAMT"]);
                            }

                            // Set only for rows that add to a group, so a row with a non-zero award
                            // amount never joins amounts of two certificates.
                            restex = Convert.ToString(loSharedata.Rows[lnrow]["SHARECERTNO"]);
                            lnLastrow = lnrow;
                        }
                    }
                }

                // The last group is never closed inside the loop, so it is closed here from the
                // last row that added to it. The running total already holds that group's amounts.
                if (carrigeamount > 0 || !string.IsNullOrWhiteSpace(restex))
                {
                    // This block is reached whenever at least one row qualified. It is skipped
                    // only when every qualifying row had a blank certificate number and the total
                    // stayed at zero.
                    int x = lnLastrow;
                    DataRow newRow1 = loDemandsharedetails.NewRow();

                    loInwarddetails.Clear();
                    lcQuery = string.Empty;

                    lcQuery = "SELECT MAX(INWARDNUMERIC) + 1 INWARDNUMERIC  FROM TINWARD";
                    loldclasslibrary.moDataadapter = new OracleDataAdapter(lcQuery, loldclasslibrary.gcConn);
                    loldclasslibrary.moDataadapter.Fill(loInwarddetails);

                    newRow1["INWARDNUMERIC"] = Convert.ToInt32(loInwarddetails.Rows[0]["INWARDNUMERIC"]) + loDemandsharedetails.Rows.Count;
                    newRow1["SHTRFMSFLG"] = Convert.ToString(loSharedata.Rows[x]["SHTRFMSFLG"]);
                    newRow1["UIDNO"] = Convert.ToString(loSharedata.Rows[x]["UIDNO"]);
                    newRow1["SHARECERTNO"] = Convert.ToString(loSharedata.Rows[x]["SHARECERTNO"]);
                    newRow1["TOFOLIO"] = Convert.ToString(loSharedata.Rows[x]["ISINNO"]);
                    newRow1["SHARECERTRANGE"] = Convert.ToString(loSharedata.Rows[x]["SHARECERTRANGE"]);
                    newRow1["DISTINCTIVENO"] = Convert.ToString(loSharedata.Rows[x]["DISTINCTIVENO"]);
                    newRow1["STT"] = Convert.ToString(loSharedata.Rows[x]["STT"]);
                    newRow1["FROMRANGE"] = Convert.ToString(loSharedata.Rows[x]["FROMRANGE"]);
                    newRow1["FOLIONUMERIC"] = Convert.ToInt32(loSharedata.Rows[x]["FOLIONUMERIC"]);
                    newRow1["CARRIGEAMT"] = carrigeamount;
                    newRow1["SERVICECOST"] = Convert.ToString(loSharedata.Rows[x]["SERVICECOST"]);
                    loDemandsharedetails.Rows.Add(newRow1);
                    // Transactiondate now holds the EVENTDATE of the last group's last row. It
                    // feeds the first date column of the file and the first insert, while the
                    // second insert and the second file date use tdTransactiondt.
                    Transactiondate = Convert.ToDateTime(loSharedata.Rows[x]["EVENTDATE"]);
                }

                // One file line and one element in each parallel list per grouped row, in the
                // order the groups were closed.
                for (int i = 0; i <= loDemandsharedetails.Rows.Count - 1; i++)
                {
                    setmstuidList.Add(Convert.ToInt64(loDemandsharedetails.Rows[i]["INWARDNUMERIC"]));
                    sharequantity.Add(Convert.ToDouble(loDemandsharedetails.Rows[i]["CARRIGEAMT"]));
                    opentdutype.Add(Convert.ToString(loDemandsharedetails.Rows[i]["STT"]));
                    scrip_cd.Add(Convert.ToString(loDemandsharedetails.Rows[i]["SHARECERTNO"]));
                    remarks.Add(Convert.ToString(loDemandsharedetails.Rows[i]["SHARECERTRANGE"]));
                    unitobal.Add(Convert.ToString(loDemandsharedetails.Rows[i]["SERVICECOST"]));
                    folionumeric.Add(Convert.ToInt32(loDemandsharedetails.Rows[i]["FOLIONUMERIC"]));
                    // 1-based position of the group, later written to INWARDNO and INWDETAILEDNO.
                    inwardno.Add(i + 1);

                    loInwarddetails.Clear();
                    lcQuery = string.Empty;
                    // Both values are read fresh for each line, but the inserts run only after the
                    // loop, so every line reads the same UNITUID. The line takes its group's
                    // INWARDNUMERIC, the SETMSTUID that the inserts below store.
                    lcQuery = "SELECT (SELECT MAX(INWARDNUMERIC) + 1 FROM TINWARD) INWARDNUMERIC, MAX(UNITUID) + 1 UNITUID FROM NSECLASSICSHARESTAKE";
                    loldclasslibrary.moDataadapter = new OracleDataAdapter(lcQuery, loldclasslibrary.gcConn);
                    int cnt = loldclasslibrary.moDataadapter.Fill(loInwarddetails);

                    // Fields are joined with pipes and followed by a long run of empty fields. The
                    // four NA/IN fields test SHARECERTNO of the sorted source row at the same
                    // index i. When that is blank they write NA; otherwise the last two write NA
                    // if UIDNO starts with "IN" and IN if not. A UIDNO shorter than two characters
                    // throws. An empty NSECLASSICSHARESTAKE gives a null UNITUID, which also
                    // throws.
                    loStreamWriter.WriteLine(tcExchcode + "|" + tcTranBooktypecode + "|" + tnSettlement + "|" + Convert.ToString(Convert.ToInt32(loDemandsharedetails.Rows[i]["INWARDNUMERIC"])) + "|" + Convert.ToString(Convert.ToInt32(loInwarddetails.Rows[0]["UNITUID"])) + "|" + Transactiondate.ToString("dd-MMM-yyyy") + "|" + Convert.ToString(loDemandsharedetails.Rows[i]["SHARECERTRANGE"]) + "|" + Convert.ToString(loDemandsharedetails.Rows[i]["SHARECERTNO"]) + "|" + Convert.ToString(loDemandsharedetails.Rows[i]["FROMRANGE"]) + "|" + Convert.ToString(Convert.ToDouble(loDemandsharedetails.Rows[i]["CARRIGEAMT"])) + "|" + (Convert.ToString(loSharedata.Rows[i]["SHARECERTNO"]).Trim() == "" ? "NA" : Convert.ToString(loDemandsharedetails.Rows[i]["SHTRFMSFLG"])) + "|" + (Convert.ToString(loSharedata.Rows[i]["SHARECERTNO"]).Trim() == "" ? "NA" : Convert.ToString(loDemandsharedetails.Rows[i]["UIDNO"])) + "|" + lcNseclearingcenter + "|" + tdTransactiondt.ToString("dd-MMM-yyyy") + "|" + (Convert.ToString(loSharedata.Rows[i]["SHARECERTNO"]).Trim() == "" ? "NA" : (Convert.ToString(loDemandsharedetails.Rows[i]["UIDNO"]).Substring(0, 2) == "IN" ? "NA" : "IN")) + "|" + (Convert.ToString(loSharedata.Rows[i]["SHARECERTNO"]).Trim() == "" ? "NA" : (Convert.ToString(loDemandsharedetails.Rows[i]["UIDNO"]).Substring(0, 2) == "IN" ? "NA" : "IN")) + "|" + Convert.ToString(loDemandsharedetails.Rows[i]["SHARECERTNO"]) + "|ALLOCATE|" + Convert.ToString(batchserialno) + "|ALLOCATE|" + Convert.ToString(loDemandsharedetails.Rows[i]["FOLIONUMERIC"]) + "|" + Convert.ToString(loDemandsharedetails.Rows[i]["STT"]) + "||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||");
                }

                // Closing flushes the finished file before the database writes begin; the catch
                // block closes it again only through this same null check.
                if (loStreamWriter != null)
                {
                    loStreamWriter.Close();
                }

                // These parameter objects are reused by all three statements and re-added after
                // each Parameters.Clear.
                OracleParameter moQuantityparam = new OracleParameter("sharequantity", OracleDbType.Long, 17, ParameterDirection.Input);
                OracleParameter moInwnumericparam = new OracleParameter("setmstuidList", OracleDbType.NChar, 10, ParameterDirection.Input);
                OracleParameter moTypeparam = new OracleParameter("opentdutype", OracleDbType.Char, 4, ParameterDirection.Input);
                OracleParameter moFolioparam = new OracleParameter("folionumeric", OracleDbType.NChar, 2, ParameterDirection.Input);
                OracleParameter moRemarksparam = new OracleParameter("remarks", OracleDbType.Char, 10, ParameterDirection.Input);

                // With no groups, no statement runs, yet the commit and the file copy still
                // happen, so an empty file is copied and "OK" is returned.
                if (setmstuidList.Count > 0)
                {
                    OracleParameter moFirmparam = new OracleParameter("firmnumber", OracleDbType.Varchar2, ParameterDirection.Input);
                    OracleParameter moExchparam = new OracleParameter("exchcode", OracleDbType.Varchar2, ParameterDirection.Input);
                    OracleParameter moBookparam = new OracleParameter("booktype", OracleDbType.Varchar2, ParameterDirection.Input);
                    OracleParameter moClearexchparam = new OracleParameter("clearexchcode", OracleDbType.Varchar2, ParameterDirection.Input);
                    OracleParameter moClearbookparam = new OracleParameter("clearbooktype", OracleDbType.Varchar2, ParameterDirection.Input);

                    // Array binding needs every bound parameter to supply an array of
                    // ArrayBindCount elements, so each scalar filter value is repeated once per
                    // group.
                    string[] lcFirmnumbers = Enumerable.Repeat(Convert.ToString(loldclasslibrary.gcFirmnumber), setmstuidList.Count).ToArray();
                    string[] lcExchcodes = Enumerable.Repeat(tcExchcode, setmstuidList.Count).ToArray();
                    string[] lcBooktypecodes = Enumerable.Repeat(tcTranBooktypecode, setmstuidList.Count).ToArray();
                    string[] lcClearexchcodes = Enumerable.Repeat(tcClearexchcode, setmstuidList.Count).ToArray();
                    string[] lcClearbooktypecodes = Enumerable.Repeat(tcClearbooktypecode, setmstuidList.Count).ToArray();

                    // For each array element, the statement copies the firm, exchange, book, date
                    // and clearing fields from at most one matching settlement-master row (ROWNUM
                    // = 1). A group whose amount is below lnBalance matches nothing and inserts no
                    // row.
                    lcQuery = "INSERT INTO NSETCLASSICDATA ";
                    lcQuery += " ( FIRMNUMBER,EXCHCODE,BOOKTYPE,SETTNO,SETMSTUID,SHAREQTY,REMARKS,";
                    lcQuery += "UNITOBAL,FOLIONUMERIC,DOMINSTDATE,";
                    lcQuery += "CLEAREXCHCODE,CLEARBOOKTYPE,CLEARSETTNO ) ";
                    lcQuery += " SELECT FIRMNUMBER,EXCHCODE,BOOKTYPE,SETTNO,:setmstuidList,:sharequantity,:remarks,";
                    lcQuery += ":opentdutype,:folionumeric,DOMINSTDATE,CLEAREXCHCODE,CLEARBOOKTYPE,CLEARSETTNO ";
                    lcQuery += " FROM NSETTLEMENTMASTER ";
                    lcQuery += " WHERE FIRMNUMBER = :firmnumber AND EXCHCODE = :exchcode AND SETTNO = " + tnSettlement + " ";
                    lcQuery += " AND BOOKTYPE = :booktype AND DOMINSTDATE <= '" + Transactiondate.ToString("dd-MMM-yyyy") + "' ";
                    // Formatting with the invariant culture keeps a '.' decimal point in the SQL
                    // text whatever the machine's culture.
                    lcQuery += " AND :sharequantity >= " + lnBalance.ToString(System.Globalization.CultureInfo.InvariantCulture) + " AND ABS(:sharequantity) >= " + lnBalance.ToString(System.Globalization.CultureInfo.InvariantCulture) + " ";
                    lcQuery += " AND ROWNUM = 1 ";
                    lcQuery += " AND CLEAREXCHCODE = :clearexchcode ";
                    lcQuery += " AND CLEARBOOKTYPE = :clearbooktype AND CLEARSETTNO = " + tnClearSettlement + " ";

                    moOraclecommand.CommandType = CommandType.Text;
                    moOraclecommand.CommandText = lcQuery;
                    // Binding by name is needed because :sharequantity appears more than once and
                    // parameters are added in a different order than they appear in the SQL. The
                    // setting stays on for the later statements on this command.
                    moOraclecommand.BindByName = true;
                    moOraclecommand.ArrayBindCount = setmstuidList.Count();

                    moOraclecommand.Parameters.Clear();
                    moOraclecommand.Parameters.Add(moQuantityparam).Value = sharequantity.ToArray();
                    moOraclecommand.Parameters.Add(moInwnumericparam).Value = setmstuidList.ToArray();
                    moOraclecommand.Parameters.Add(moRemarksparam).Value = remarks.ToArray();
                    // In this statement :opentdutype carries the SERVICECOST values into UNITOBAL;
                    // in the next one the same name carries STT values.
                    moOraclecommand.Parameters.Add(moTypeparam).Value = unitobal.ToArray();
                    moOraclecommand.Parameters.Add(moFolioparam).Value = folionumeric.ToArray();
                    moOraclecommand.Parameters.Add(moFirmparam).Value = lcFirmnumbers;
                    moOraclecommand.Parameters.Add(moExchparam).Value = lcExchcodes;
                    moOraclecommand.Parameters.Add(moBookparam).Value = lcBooktypecodes;
                    moOraclecommand.Parameters.Add(moClearexchparam).Value = lcClearexchcodes;
                    moOraclecommand.Parameters.Add(moClearbookparam).Value = lcClearbooktypecodes;
                    // The affected-row count isn't checked, so elements filtered out by the WHERE
                    // clause insert nothing without raising an error.
                    int lnRowsAffected = moOraclecommand.ExecuteNonQuery();
                    moOraclecommand.Parameters.Clear();

                    // Same shape as the first insert, but it also fills SCRIP_CD and OPENTDUTYPE,
                    // compares against tdTransactiondt, and requires the amount to be strictly
                    // greater than lnBalance. An amount of exactly 0.0001 is therefore inserted
                    // above but not here.
                    lcQuery = "INSERT INTO NSECLASSICSHARESTAKE ";
                    lcQuery += " ( FIRMNUMBER,EXCHCODE,BOOKTYPE,SETTNO,SETMSTUID,SHAREQTY,REMARKS,";
                    lcQuery += "OPENTDUTYPE,SCRIP_CD,FOLIONUMERIC,DOMINSTDATE,";
                    lcQuery += "CLEAREXCHCODE,CLEARBOOKTYPE,CLEARSETTNO ) ";
                    lcQuery += " SELECT FIRMNUMBER,EXCHCODE,BOOKTYPE,SETTNO,:setmstuidList,:sharequantity,:remarks,";
                    lcQuery += ":opentdutype,:scrip_cd,:folionumeric,DOMINSTDATE,CLEAREXCHCODE,CLEARBOOKTYPE,CLEARSETTNO ";
                    lcQuery += " FROM NSETTLEMENTMASTER ";
                    lcQuery += " WHERE FIRMNUMBER = :firmnumber AND EXCHCODE = :exchcode AND SETTNO = " + tnSettlement + " ";
                    lcQuery += " AND BOOKTYPE = :booktype AND DOMINSTDATE <= '" + tdTransactiondt.ToString("dd-MMM-yyyy") + "' ";
                    lcQuery += " AND :sharequantity > " + lnBalance.ToString(System.Globalization.CultureInfo.InvariantCulture) + " AND ABS(:sharequantity) >= " + lnBalance.ToString(System.Globalization.CultureInfo.InvariantCulture) + " ";
                    lcQuery += " AND ROWNUM = 1 ";
                    lcQuery += " AND CLEAREXCHCODE = :clearexchcode ";
                    lcQuery += " AND CLEARBOOKTYPE = :clearbooktype AND CLEARSETTNO = " + tnClearSettlement + " ";

                    moOraclecommand.CommandType = CommandType.Text;
                    moOraclecommand.CommandText = lcQuery;
                    moOraclecommand.ArrayBindCount = setmstuidList.Count();

                    OracleParameter moScripparam = new OracleParameter("scrip_cd", OracleDbType.Char, 10, ParameterDirection.Input);
                    moOraclecommand.Parameters.Add(moScripparam).Value = scrip_cd.ToArray();
                    moOraclecommand.Parameters.Add(moQuantityparam).Value = sharequantity.ToArray();
                    moOraclecommand.Parameters.Add(moInwnumericparam).Value = setmstuidList.ToArray();
                    moOraclecommand.Parameters.Add(moRemarksparam).Value = remarks.ToArray();
                    moOraclecommand.Parameters.Add(moTypeparam).Value = opentdutype.ToArray();
                    moOraclecommand.Parameters.Add(moFolioparam).Value = folionumeric.ToArray();
                    moOraclecommand.Parameters.Add(moFirmparam).Value = lcFirmnumbers;
                    moOraclecommand.Parameters.Add(moExchparam).Value = lcExchcodes;
                    moOraclecommand.Parameters.Add(moBookparam).Value = lcBooktypecodes;
                    moOraclecommand.Parameters.Add(moClearexchparam).Value = lcClearexchcodes;
                    moOraclecommand.Parameters.Add(moClearbookparam).Value = lcClearbooktypecodes;
                    lnRowsAffected = moOraclecommand.ExecuteNonQuery();
                    moOraclecommand.Parameters.Clear();

                    // Updates only TINWARD rows that already carry each group's INWARDNUMERIC; the
                    // method inserts none itself. CLEARSETTNO and ALLOCSETTNO must be null or
                    // equal to the settlement.
                    lcQuery = "UPDATE TINWARD ";
                    lcQuery += " SET INWARDNO = :inwardno, ";
                    lcQuery += " INWDETAILEDNO = :serialno ";
                    lcQuery += " WHERE INWARDNUMERIC = :setmstuidList ";
                    lcQuery += " AND FIRMNUMBER = :firmnumber ";
                    lcQuery += " AND EXCHCODE = :exchcode ";
                    lcQuery += " AND BOOKTYPE = :booktype ";
                    lcQuery += " AND SETTNO = " + tnSettlement + " ";
                    lcQuery += " AND NVL(CLEARSETTNO, " + tnSettlement + ") = " + tnSettlement + " ";
                    lcQuery += " AND NVL(ALLOCSETTNO, " + tnSettlement + ") = " + tnSettlement + " ";

                    moOraclecommand.CommandType = CommandType.Text;
                    moOraclecommand.CommandText = lcQuery;
                    moOraclecommand.ArrayBindCount = setmstuidList.Count();

                    OracleParameter moInwnoparam = new OracleParameter("inwardno", OracleDbType.Char, ParameterDirection.Input);
                    OracleParameter moSerialparam = new OracleParameter("serialno", OracleDbType.Char, ParameterDirection.Input);
                    moOraclecommand.Parameters.Add(moInwnumericparam).Value = setmstuidList.ToArray();
                    moOraclecommand.Parameters.Add(moInwnoparam).Value = inwardno.ToArray();
                    // Both columns receive the same 1-based position array.
                    moOraclecommand.Parameters.Add(moSerialparam).Value = inwardno.ToArray();
                    moOraclecommand.Parameters.Add(moFirmparam).Value = lcFirmnumbers;
                    moOraclecommand.Parameters.Add(moExchparam).Value = lcExchcodes;
                    moOraclecommand.Parameters.Add(moBookparam).Value = lcBooktypecodes;
                    lnRowsAffected = moOraclecommand.ExecuteNonQuery();
                }
                #endregion

                // The commit comes only after all three statements succeed; an exception in any of
                // them rolls back every write.
                loTrans.Commit();

                // The copy runs after the commit, so a failed copy returns null while the database
                // writes stay committed.
                bool result = CopyFiletoServer(lcFile, loldclasslibrary);
                if (result == false)
                {
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }

                // The success path leaves the connection open, unlike the failure paths.
                return "OK";

            }


            catch (Exception ex)
            {
                int lnError = 0;

                // Rolls back only when a transaction was started and is still tied to a
                // connection.
                if (loTrans != null && loTrans.Connection != null)
                {
                    loTrans.Rollback();
                }

                // lnError stays 0 unless the marker text is found past the start of the stack
                // trace; otherwise the text after it is parsed as the reported line number.
                if (Regex.IsMatch(ex.StackTrace, "hud@RemoteDemat"))
                {
                    if (Regex.Match(ex.StackTrace, "hud@RemoteDemat").Index > 0)
                    {
                        lnError = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf("hud@RemoteDemat", 0) + 6));
                    }
                }

                // The stored message combines the exception text and the method name, and it is
                // also passed to the error log with the firm and user ids.
                loldclasslibrary.gcErrormessage = "Error: " + ex.Message + Environment.NewLine + "Method: " + MethodBase.GetCurrentMethod().Name + "(Line - " + lnError + ")";
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, "");

                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }

                if (loStreamWriter != null)
                {
                    loStreamWriter.Close();
                }

                return null;
            }
        }
    }
}
