/*
 * Loads and saves a client's opening stock and extra holdings. getOpeningStockdetails either
 * queries CITATION_RECO_OPENING directly or asks portopening. SavePortfolio deletes today's
 * removed portopen rows, then passes the XML file to Updateportfolioopen. saveClextraholding
 * deletes removed clextraholding rows, then bulk-inserts the XML rows with Oracle array binding.
 * objcn is connected once in the constructor, and its gcConn carries every transaction here.
 * Literal values go through EscapeSql. saveClextraholding reports XML-step failures as a null
 * return with objcn.gcErrormessage set.
 */
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
namespace DAL
{
    public class dalOpeningStock : DalDispose
    {
        private Database mobjDatabase;
        //Declare variable

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private modUser mObjCurrUser;
        private string gcErrormessage;
        /// <summary>
        /// No method calls Initconnection on objcn again, so every use of objcn.gcConn depends on
        /// the constructor's call.
        /// </summary>
        private ldclasslibrary objcn = null;

        public dalOpeningStock(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            mobjDatabase = DBHelper.GetDatabase(CurrUserObj);
            objcn = new ldclasslibrary();
            string lcconn = DBConnection.Initconnection(CurrUserObj, objcn, "");
        }

        /// <summary>
        /// Property to set and return current user
        /// </summary>
        public modUser CurrUserObj
        {
            get { return mObjCurrUser; }
            set { mObjCurrUser = value; }
        }

        /// <summary>
        /// Doubles single quotes so the value can be placed inside a quoted literal. null stays
        /// null, and concatenating null adds nothing to the string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public DataTable getOpeningStockdetails(modOpeningStockparam param)
        {
            DataTable objds = new DataTable();
            try
            {
                // Option LEJOPENING takes the direct query path; any other option name uses
                // portopening.
                if (param.tcOptionname =="LEJOPENING")
                {
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("TXT_CONTENT", "EXE Loaded", 3052 , "TSUNIT_AV2",  "","",0, true,  1);
                    string str = string.Empty;
                    // This branch uses a separate ldclasslibrary that it connects and kills
                    // itself, yet objcn is still killed in finally.
                    ldclasslibrary cn = new ldclasslibrary();
                    string rString = DBConnection.Initconnection(CurrUserObj, cn, "");
                    str = " SELECT DISTINCT A.CINVOICENO ,A.CCLIENTCODE ";
                    // The CASE maps trimmed product codes to short category codes, for example
                    // 'FNO' to 'FO' and 'XPTE' to 'EQ'. The ELSE branch returns CPRODUCT
                    // untrimmed.
                    str += " ,(Case TRIM(A.CPRODUCT) WHEN 'PT' THEN 'PL' ";
                    str += " WHEN 'FNO' THEN 'FO' WHEN 'UCCFNO' THEN 'CFO' ";
                    str += " WHEN 'UNCFNO' THEN 'UFO' WHEN 'XPTE' THEN 'EQ' ";
                    str += " WHEN 'XPTY' THEN 'DB' WHEN 'BOND' THEN 'BD' ";
                    str += " WHEN 'NCXPTE' THEN 'NEQ' WHEN 'NCXPTY' THEN 'NDB' ";
                    str += " WHEN 'OTSXPTY' THEN 'ODB' WHEN 'BL' THEN 'BL' ";
                    str += " ELSE CPRODUCT END ) AS STOCK_CTGRY ";
                    str += " ,A.CCRCODE ,A.CSCRIPNAME ";
                    str += " ,A.CHIGHLIGHT ,A.CNARRATION ";
                    str += " ,A.CDORD ";
                    // NQTY is long minus short quantity with nulls counted as 0: 100 long and 30
                    // short gives 70.
                    str += " ,NVL(A.NLONGQTY,0)-NVL(A.NSHORTQTY,0) AS NQTY ";
                    str += " ,A.NLONGVALUE ,0 AS NBONUSQTY ";
                    str += " ,0 AS NRIGHTSQTY ,A.CBONUSDATE ";
                    str += " ,A.CRIGHTSDATE ";
                    str += " FROM CITATION_RECO_OPENING A ";
                    // Only rows with NOB above 0 that belong to the user's firm are returned.
                    str = str + " WHERE NVL(A.NOB,0) > 0 AND A.CFIRMNUMBER = '" + EscapeSql(CurrUserObj.FirmNumber) + "'";
                    // The client filter is added only when a client code is given and
                    // OptionClicked is not ALL. Otherwise every client of the firm is returned.
                    if (!string.IsNullOrWhiteSpace(param.ClientCode) && param.OptionClicked != "ALL") str = str + " AND A.CCLIENTCODE = '" + EscapeSql(param.ClientCode) + "' ";

                    objds = cn.Ld_Datatable(str);
                    gcErrormessage = cn.gcErrormessage;
                    // cn's error text is captured before cn is killed, then checked below together
                    // with the other branch's.
                    DBConnection.Kill(cn);
                }
                else
                {
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("TXT_CONTENT", "EXE Loaded", 80, "TSUNIT_AV2", "", "", 0, true, 1);
                    portopen.portopening objportopen = new portopen.portopening();
                    objds = objportopen.getportfolioopen(param.ClientCode, param.BranchCode, objcn, param.StockCtgry);
                    gcErrormessage = objcn.gcErrormessage;
                    objportopen.Dispose();
                    objportopen = null;
                }
                // Both branches report failure through gcErrormessage, which is raised here. The
                // finally block still runs Kill on objcn.
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
            }
            finally
            {
                DBConnection.Kill(objcn);
            }

            return objds;

        }

        public string SavePortfolio(List<modOpeningStock> listdeleteditems, string tcXmlFile, modOpeningStockparam param)
        {
            //oracletransaction   starts
            if (listdeleteditems != null && listdeleteditems.Count > 0)
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory("TXT_CONTENT", "EXE Loaded", 80, "TSUNIT_AV2", "", "", 0, true, 1);
                OracleTransaction insertTrans = null;
                // The delete step runs in a transaction on objcn.gcConn as prepared by the
                // constructor.
                insertTrans = objcn.gcConn.BeginTransaction();
                OracleCommand cmd = objcn.gcConn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.Transaction = insertTrans;
                cmd.BindByName = true;
                int lnresult = 0;
                try
                {
                    foreach (modOpeningStock listitem in listdeleteditems)
                    {
                        string lcstr = string.Empty;
                        // Matches only rows created today by transaction number, comparing firm
                        // number joined with client code: firm F1 and client C9 compare against
                        // F1C9.
                        lcstr += "SELECT COUNT(*) FROM portopen WHERE dcreation=TRUNC(SYSDATE)  AND  nded=" + listitem.NTRANSACTION.ToString() + "  AND cf_firm_no||ccl_cd = '" + EscapeSql(CurrUserObj.FirmNumber) + "'|| '" + EscapeSql(listitem.CCLIENTCODE) + "'";
                        cmd.CommandText = lcstr;
                        lnresult = 0;
                        lnresult = Convert.ToInt32(cmd.ExecuteScalar());
                        // Only an exact single match is deleted. Zero or several matches are
                        // skipped without error.
                        if (lnresult == 1)
                        {
                            lcstr = string.Empty;
                            lcstr += "DELETE from portopen WHERE dcreation=TRUNC(SYSDATE) and ";
                            lcstr += "nded =" + listitem.NTRANSACTION.ToString();
                            lcstr += " AND cf_firm_no||ccl_cd = '" + EscapeSql(CurrUserObj.FirmNumber) + "'|| '" + EscapeSql(listitem.CCLIENTCODE) + "'";
                            cmd.CommandText = lcstr;
                            int r3 = cmd.ExecuteNonQuery();
                        }
                    }
                    // The deletes are committed before the XML step, so they stay even if the XML
                    // update later fails.
                    insertTrans.Commit();
                    cmd.Dispose();
                    cmd = null;
                }
                catch (Exception err)
                {
                    insertTrans.Rollback();

                    // A message starting with "Check constraint" is replaced by a fixed
                    // explanation. Other errors are rethrown with their message alone, after the
                    // rollback.
                    if (err.Message.StartsWith("Check constraint"))
                    {
                        throw new Exception("Some transactions not allowed as there is no records available");
                    }
                    else
                    {
                        throw new Exception(err.Message);
                    }
                }
            }
            string pcErmsg = string.Empty;
            // A blank path skips the update and returns the "Invalid XML File" text instead of
            // throwing.
            if (string.IsNullOrWhiteSpace(tcXmlFile)) pcErmsg = "Invalid XML File";
            if (!string.IsNullOrWhiteSpace(tcXmlFile))
            {
                try
                {
                    portopen.portopening objportopen = new portopen.portopening();
                    pcErmsg = objportopen.Updateportfolioopen(tcXmlFile, param.ClientCode, param.BranchCode, param.StockCtgry, objcn);
                    gcErrormessage = objcn.gcErrormessage;
                    if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);

                }
                finally
                {
                    // objcn is killed only when an XML update was attempted.
                    DBConnection.Kill(objcn);
                }
            }
            return pcErmsg;
        }



        public string saveClextraholding(List<modClextraholdings> listdeleteditems, string tcXmlFile, modOpeningStockparam param)
        {

            OracleTransaction insertTransacn = null;
            // The transaction is begun before the list is checked, so it exists even when there is
            // nothing to delete.
            insertTransacn = objcn.gcConn.BeginTransaction();
            OracleCommand cmd1 = objcn.gcConn.CreateCommand();
            cmd1.CommandType = CommandType.Text;
            cmd1.Transaction = insertTransacn;
            cmd1.BindByName = true;
            int lnresult = 0;

            // A null list throws here, after the transaction has already been begun.
            if (listdeleteditems.Count > 0)
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory("TXT_CONTENT", "EXE Loaded", 3052, "TSUNIT_AV2", "", "", 0, true, 1);
                try
                {
                    foreach (modClextraholdings listitem in listdeleteditems)
                    {
                        string lcstr = string.Empty;
                        // Rows match on client, firm and scrip name. Only an exact single match is
                        // deleted; other counts are skipped.
                        lcstr += "SELECT COUNT(*) FROM clextraholding WHERE  cclientcode='" + EscapeSql(listitem.CCLIENTCODE) + "' AND cfirmnumber = '" + EscapeSql(CurrUserObj.FirmNumber) + "' AND  cscripname= '" + EscapeSql(listitem.CSCRIPNAME) + "'";
                        cmd1.CommandText = lcstr;
                        lnresult = 0;
                        lnresult = Convert.ToInt32(cmd1.ExecuteScalar());
                        if (lnresult == 1)
                        {
                            lcstr = string.Empty;
                            lcstr += "DELETE FROM  clextraholding ";
                            lcstr += " WHERE   cclientcode='" + EscapeSql(listitem.CCLIENTCODE);
                            lcstr += "' AND  cfirmnumber= '" + EscapeSql(CurrUserObj.FirmNumber) + "' AND  cscripname= '" + EscapeSql(listitem.CSCRIPNAME) + "'";
                            cmd1.CommandText = lcstr;
                            int J = cmd1.ExecuteNonQuery();
                        }
                    }

                    insertTransacn.Commit();
                    // Set to null after the commit, so the Commit and Rollback calls in the insert
                    // section below do not apply to it.
                    insertTransacn = null;
                    cmd1.Dispose();
                    cmd1 = null;
                }

                catch (Exception err)
                {
                    insertTransacn.Rollback();
                    if (err.Message.StartsWith("Check constraint"))
                    {
                        throw new Exception("Some transactions not allowed as there is no records available");
                    }
                    else
                    {
                        throw new Exception(err.Message);
                    }
                }
            }
            string pcErmsg = string.Empty;

            if (string.IsNullOrWhiteSpace(tcXmlFile)) pcErmsg = "Invalid XML File";
            if (!string.IsNullOrWhiteSpace(tcXmlFile))
            {
                // The new command has no Transaction assigned. insertTransacn, if still held, is
                // committed or rolled back at the end.
                cmd1 = objcn.gcConn.CreateCommand();
                cmd1.CommandType = CommandType.Text;
                cmd1.BindByName = true;
                try
                {

                    // A missing file is reported through objcn.gcErrormessage with a null return,
                    // after gcConn is closed if it is open.
                    if (!System.IO.File.Exists(tcXmlFile))
                    {
                        objcn.gcErrormessage = "XML File " + tcXmlFile + " Not Found!!";
                        if (objcn.gcConn.State == ConnectionState.Open)
                        {
                            objcn.gcConn.Close();
                        }

                        return null;
                    }
                    System.Data.DataTable csvData = new System.Data.DataTable();
                    // The XML must provide every column read below. A missing column, or a value
                    // Convert cannot turn into a number or date, throws into the catch.
                    System.Data.XmlReadMode lcResult = csvData.ReadXml(tcXmlFile);
                    if (csvData.Rows.Count == 0)
                    {
                        objcn.gcErrormessage = "Empty XML File!!";
                        if (objcn.gcConn.State == ConnectionState.Open)
                        {
                            objcn.gcConn.Close();
                        }

                        return null;
                    }
                    List<string> lstCCLIENTCODE = new List<string>();
                    List<string> lstCSCRIPNAME = new List<string>();
                    List<string> lstCCRCODE = new List<string>();
                    List<string> lstCISIN = new List<string>();
                    List<string> lstCSERIES = new List<string>();
                    List<string> CHOLDINGTYPE = new List<string>();
                    List<string> CFIRMNO = new List<string>();
                    List<double> AVGRATE = new List<double>();
                    List<double> QTY = new List<double>();
                    List<DateTime> lstCDORD = new List<DateTime>();
                    List<DateTime> lstDINVOICEDATE = new List<DateTime>();

                    // Each XML row is split into one list per column so that each column can be
                    // bound as an array.
                    for (int i = 0; i <= csvData.Rows.Count - 1; i++)
                    {
                        lstCSCRIPNAME.Add(Convert.ToString(csvData.Rows[i]["CSCRIPNAME"]));
                        lstCCRCODE.Add(Convert.ToString(csvData.Rows[i]["CCRCODE"]));
                        lstCISIN.Add(Convert.ToString(csvData.Rows[i]["CISIN"]));
                        lstCSERIES.Add(Convert.ToString(csvData.Rows[i]["CSERIES"]));
                        CHOLDINGTYPE.Add(Convert.ToString(csvData.Rows[i]["CHOLDINGTYPE"]));
                        CFIRMNO.Add(Convert.ToString(csvData.Rows[i]["CFIRMNO"]));
                        AVGRATE.Add(Convert.ToDouble(csvData.Rows[i]["AVGRATE"]));
                        QTY.Add(Convert.ToDouble(csvData.Rows[i]["QTY"]));
                        lstCDORD.Add(Convert.ToDateTime(csvData.Rows[i]["CDORD"]));
                        lstDINVOICEDATE.Add(Convert.ToDateTime(csvData.Rows[i]["DINVOICEDATE"]));
                    }

                    #region "Bulk Insert CSV Data Using OracleTable Type"
                    cmd1.CommandText = "INSERT INTO clextraholding(cuserid,cclientcode,cscripname,ccrcode,cisin,cseries,choldingtype,cfirmnumber,cavgrate,nqty,dcreation,dinvoicedate,dcdate) ";
                    // cuserid and cclientcode take objcn.gcFirmnumber and param.ClientCode as
                    // escaped literals, the same for every row. The other columns come from the
                    // array-bound parameters.
                    cmd1.CommandText = cmd1.CommandText + "SELECT '" + EscapeSql(objcn.gcFirmnumber) + "','" + EscapeSql(param.ClientCode) + "',:ptCSCRIPNAME,:ptCCRCODE,:ptCISIN,:ptCSERIES,:ptCHOLDINGTYPE,";
                    cmd1.CommandText += ":ptCFIRMNO,:ptAVGRATE,:ptQTY,";
                    // Following the INSERT column order, dcreation gets the row's CDORD value,
                    // dinvoicedate gets DINVOICEDATE and dcdate gets SYSDATE.
                    cmd1.CommandText += ":ptDCDATE,:ptDINVOICEDATE,SYSDATE FROM DUAL ";
                    // A row is inserted only if its quantity is positive and no stored row matches
                    // it on code, ISIN, series, holding type, firm, quantity, invoice date, user
                    // and client, with average rates equal to four decimals. For example, 12.34561
                    // and 12.34559 both round to 12.3456 and count as the same.
                    cmd1.CommandText += "WHERE NVL (:ptQTY, 0) > 0 AND NOT EXISTS (";
                    cmd1.CommandText += "SELECT x.cscripname FROM clextraholding x ";
                    cmd1.CommandText += "WHERE x.ccrcode = :ptCCRCODE ";
                    cmd1.CommandText += "AND x.cisin = :ptCISIN ";
                    cmd1.CommandText += "AND x.cseries = :ptCSERIES ";
                    cmd1.CommandText += "AND x.choldingtype = :ptCHOLDINGTYPE ";
                    cmd1.CommandText += "AND x.cfirmnumber = :ptCFIRMNO ";
                    cmd1.CommandText += "AND ROUND (x.cavgrate, 4) = ROUND (:ptAVGRATE, 4) ";
                    cmd1.CommandText += "AND x.nqty = :ptQTY ";
                    cmd1.CommandText += "AND x.dinvoicedate = :ptDINVOICEDATE ";
                    cmd1.CommandText += "AND x.dcreation IS NOT NULL ";
                    cmd1.CommandText = cmd1.CommandText + "AND x.cuserid = '" + EscapeSql(objcn.gcFirmnumber) + "' AND x.cclientcode = '" + EscapeSql(param.ClientCode) + "'";
                    cmd1.CommandText += ")";
                    // Several names, such as ptQTY and ptCCRCODE, appear twice in the text.
                    // BindByName lets one array parameter supply both places.
                    cmd1.BindByName = true;
                    // One execution runs the statement once per XML row, taking element i of every
                    // array parameter, so all arrays have this same length.
                    cmd1.ArrayBindCount = lstCSCRIPNAME.Count();
                    cmd1.Parameters.Clear();
                    OracleParameter ptCSCRIPNAME = new OracleParameter("ptCSCRIPNAME", OracleDbType.Varchar2, ParameterDirection.Input);
                    OracleParameter ptityCCRCODE = new OracleParameter("ptCCRCODE", OracleDbType.Char, ParameterDirection.Input);
                    OracleParameter ptCISIN = new OracleParameter("ptCISIN", OracleDbType.Char, ParameterDirection.Input);
                    OracleParameter ptCSERIES = new OracleParameter("ptCSERIES", OracleDbType.Char, ParameterDirection.Input);
                    OracleParameter ptCHOLDINGTYPE = new OracleParameter("ptCHOLDINGTYPE", OracleDbType.Char, ParameterDirection.Input);
                    OracleParameter ptCFIRMNO = new OracleParameter("ptCFIRMNO", OracleDbType.Char, ParameterDirection.Input);
                    OracleParameter ptAVGRATE = new OracleParameter("ptAVGRATE", OracleDbType.Double, ParameterDirection.Input);
                    OracleParameter ptQTY = new OracleParameter("ptQTY", OracleDbType.Double, ParameterDirection.Input);
                    OracleParameter ptDCDATE = new OracleParameter("ptDCDATE", OracleDbType.Date, ParameterDirection.Input);
                    OracleParameter ptDINVOICEDATE = new OracleParameter("ptDINVOICEDATE", OracleDbType.Date, ParameterDirection.Input);
                    cmd1.Parameters.Add(ptCSCRIPNAME).Value = lstCSCRIPNAME.ToArray();
                    cmd1.Parameters.Add(ptityCCRCODE).Value = lstCCRCODE.ToArray();//an array representing a column in the insert statement
                    cmd1.Parameters.Add(ptCISIN).Value = lstCISIN.ToArray();
                    cmd1.Parameters.Add(ptCSERIES).Value = lstCSERIES.ToArray();
                    cmd1.Parameters.Add(ptCHOLDINGTYPE).Value = CHOLDINGTYPE.ToArray();
                    cmd1.Parameters.Add(ptCFIRMNO).Value = CFIRMNO.ToArray();
                    cmd1.Parameters.Add(ptAVGRATE).Value = AVGRATE.ToArray();
                    cmd1.Parameters.Add(ptQTY).Value = QTY.ToArray();//an array representing a column in the insert statement
                    cmd1.Parameters.Add(ptDCDATE).Value = lstCDORD.ToArray();//an array representing a column in the insert statement
                    cmd1.Parameters.Add(ptDINVOICEDATE).Value = lstDINVOICEDATE.ToArray();//an array representing a column in the insert statement
                    //Execute Bulk Insert
                    int lnRecords = cmd1.ExecuteNonQuery();
                    // Commits only when the transaction begun at the top is still held, which is
                    // the case when the delete list was empty.
                    if (insertTransacn != null) insertTransacn.Commit();
                    return "Inserted Successfully";
                    #endregion 

                }
                catch (Exception err)
                {

                    string ErrorLine = string.Empty;
                    // Text cut from the stack trace becomes ErrorLine and is appended to the
                    // logged message.
                    if (Regex.IsMatch(err.StackTrace, @"\d"))
                    {
                        if (Regex.Match(err.StackTrace, @"\d").Index > 0)
                        {
                            ErrorLine = Convert.ToString(err.StackTrace.Substring(err.StackTrace.IndexOf(@"\d", 0) + 6));
                        }
                    }

                    // The error is kept in objcn.gcErrormessage and written to the error log. The
                    // caller sees only a null return.
                    objcn.gcErrormessage = "Exception:" + err.Message + Environment.NewLine + "MethodName:" + MethodBase.GetCurrentMethod().Name + "Line No. :" + ErrorLine;

                    objcn.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, err.StackTrace, objcn.gcErrormessage, "",
                                             "", "");

                    if (objcn.gcConn.State == ConnectionState.Open)
                    {
                        objcn.gcConn.Close();
                    }

                    // Rolls back only a transaction still held, that is, one the delete step did
                    // not commit.
                    if (insertTransacn != null) insertTransacn.Rollback(); //Rollback Transaction
                    return null;
                }
            }
            return pcErmsg;
        }
    }

}
