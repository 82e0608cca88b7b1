/*
 * Reads and writes the firm's client-scrip brokerage table, named Ldbrcl followed by the firm
 * number, for a brokerage screen. It serves paged grid views, browse lists, code lookups and an
 * insert, edit or delete through stored procedures. Most read methods open their own library
 * connection with DBConnection.Initconnection, build Oracle SQL by joining strings, run it, and
 * kill the connection in finally. Rows with a null DEVICE are served by the plain view and browse;
 * the Device browse and device update handle rows with a device. Paging goes by record number: a
 * first call takes at most 25 rows, and a later call passes a record number and gets rows whose
 * record number is below it.
 */
using MicrosoftPracticesLDData = Microsoft.Practices.EnterpriseLibrary.Data;
using ldclasslibrary = Ldcommon.ldclasslibrary;
using global::System.Data;
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Model;
using System.Diagnostics;

namespace DAL
{
    public partial class dalClientScripBrokerage : DalDispose
    {
        #region  Object Private Variables  

        /// <summary>
        /// Enterprise Library database for the current user; the view, other-details and update
        /// methods build and run their DbCommand objects on it.
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Data.Database db;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser currUserObj;
        /// <summary>
        /// Opened in the constructor. The browse and lookup methods run their query on this field
        /// and read its gcErrormessage, while a local variable of the same name builds the filter
        /// text; each of those methods kills both in finally.
        /// </summary>
        Ldcommon.ldclasslibrary ldcommonclass = null;
        #endregion
        #region  Public Methods
        /// <summary>
        /// The user is stored first because DBHelper.GetDatabase and Initconnection both read it
        /// through CurrUserObj.
        /// </summary>
        public dalClientScripBrokerage(modUser vCurrUserObj)
        {
            ldcommonclass = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            db = DBHelper.GetDatabase(CurrUserObj);
            string p_Error = DBConnection.Initconnection(CurrUserObj, ldcommonclass);
        }
        #endregion

        #region  Properties
        private Model.modUser CurrUserObj
        {
            get { return currUserObj; }
            set { currUserObj = value; }
        }
        #endregion
        /// <summary>
        /// Returns a DataSet whose first table is the grid page, with columns OwnCode, OwnName,
        /// ScripCode, ScripName, Device and Recordnumber, and no filter on DEVICE. When that page
        /// has rows, a second table holding the full detail of its first row is added. The choice
        /// of page is traced in the branches below.
        /// </summary>
        public DataSet GetClientScripBrokerageDeviceView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcScripCode, string lcDevice, out int vCount, out double MaxBrok)
        {
            DataSet custRows = new DataSet();
            DataTable lcTable = new DataTable();
            DataTable lcTable1 = new DataTable();
            DbCommand dbcmd = null;
            // This local shadows the field; it supplies Loginoperatorfilter text and is the
            // connection killed in finally.
            ldclasslibrary ldcommonclass = new ldclasslibrary();
            string p_Error = DBConnection.Initconnection(CurrUserObj, ldcommonclass);
            string query = string.Empty;
            // The out values stay zero unless the first-page branch below fills them.
            vCount = 0;
            MaxBrok = 0;
            try
            {
                // Only on a first call that is not for all records, i.e. vRecordnumber is null and
                // AllRecords is false, are the total count and MaxBrok read. For example, a call
                // with vRecordnumber 120 skips this and returns vCount 0 and MaxBrok 0.
                if (!vRecordnumber.HasValue & !AllRecords)
                {
                    query = "Select Count(*) from Ldbrcl" + CurrUserObj.FirmNumber + "";
                    lcTable1 = new dalLDClassLibrary(CurrUserObj).LD_DataTable(query, true);
                    // vCount counts every row in the firm's table, not just the page returned.
                    if (lcTable1.Rows.Count > 0) vCount = Convert.ToInt32(lcTable1.Rows[0][0]);
                    DataSet ldstableNameLst = new dalBrokerageSharing(CurrUserObj).GetBrokerageSharingOtherDetails();
                    // MaxBrok is the first cell of the first row of the first table from the
                    // brokerage sharing details, or zero when that table is empty.
                    if (ldstableNameLst.Tables[0].Rows.Count > 0) MaxBrok = Convert.ToDouble(ldstableNameLst.Tables[0].Rows[0][0]);
                }
                query = "Select ";
                query += " LDBRCL.CLIENTCODE as OwnCode,";
                query += " GEN.NAME as OwnName,";
                query += " LDBRCL.SCRIP as ScripCode,";
                query += " SCRIP.LONGNAME as ScripName,";
                query += " LDBRCL.DEVICE as Device";
                // No record number: either the first page or, with AllRecords, every row.
                if (!vRecordnumber.HasValue)
                {
                    query = query + ",LDBRCL.Recordnumber From Ldbrcl" + CurrUserObj.FirmNumber + "";
                    query += " LDBRCL,Scrip,Client1,Client2,Gensetup GEN";
                    query += " Where LDBRCL.Scrip = SCRIP.Scrip";
                    query += " and Ldbrcl.Clientcode=Client1.Cl_Code (+)";
                    query += " and Ldbrcl.Clientcode=Client2.Party_Code (+)";
                    // The filter text from the library is joined straight into the WHERE clause,
                    // so it must follow the earlier conditions.
                    query += ldcommonclass.Loginoperatorfilter("Gen", "Ldbrcl", 1, true);
                    query += " and LDBRCL.CLIENTCODE = GEN.CODE";
                    if (!AllRecords)
                    {
                        // The query has no ORDER BY, so ROWNUM keeps whichever 25 joined rows the
                        // database returns first.
                        query += " and Rownum<=25";
                    }
                }
                else
                {
                    // With SearchRecord the record number is not used as a filter; the page is
                    // chosen by the name search below instead.
                    if (SearchRecord)
                    {
                        query = query + ",LDBRCL.Recordnumber From Ldbrcl" + CurrUserObj.FirmNumber + "";
                        query += " LDBRCL,Scrip,Client1,Client2,Gensetup GEN";
                        query += " Where LDBRCL.Scrip = SCRIP.Scrip";
                        query += " and Ldbrcl.Clientcode=Client1.Cl_Code (+)";
                        query += " and Ldbrcl.Clientcode=Client2.Party_Code (+)";
                        query += ldcommonclass.Loginoperatorfilter("Gen", "Ldbrcl", 1, true);
                        query += " and LDBRCL.CLIENTCODE = GEN.CODE";
                        // The search is added only when both texts are non-blank, and then a match
                        // on either name is enough. For example, owner text "RAM" with a blank
                        // scrip text adds no filter, so every row passing the other conditions is
                        // returned.
                        if (lcOownCode.Trim() != String.Empty & lcScripCode.Trim() != String.Empty)
                        {
                            query = query + " and (GEN.NAME LIKE '%" + EscapeQuote(lcOownCode) + "%' or SCRIP.LONGNAME LIKE '%" + EscapeQuote(lcScripCode) + "%') ";
                        }
                    }
                    else
                    {
                        query = query + ",LDBRCL.Recordnumber From Ldbrcl" + CurrUserObj.FirmNumber + "";
                        query += " LDBRCL,Scrip,Client1,Client2,Gensetup GEN";
                        query += " Where LDBRCL.Scrip = SCRIP.Scrip";
                        query += " and Ldbrcl.Clientcode=Client1.Cl_Code (+)";
                        query += " and Ldbrcl.Clientcode=Client2.Party_Code (+)";
                        query += " and LDBRCL.CLIENTCODE = GEN.CODE";
                        query += ldcommonclass.Loginoperatorfilter("Gen", "Ldbrcl", 1, true);
                        // Next page: only rows whose record number is below the one passed, e.g.
                        // 120 gives "Recordnumber < 120".
                        query = query + " and LDBRCL.Recordnumber < " + vRecordnumber + "";
                    }
                }
                // Two cursor parameters are added before ExecuteDataSet; custRows.Tables[0] is
                // then read as the page.
                dbcmd = db.GetSqlStringCommand(query);
                DBHelper.AddCursor(ref dbcmd, "cur_cur1");
                DBHelper.AddCursor(ref dbcmd, "cur_cur2");
                custRows = db.ExecuteDataSet(dbcmd);
                // The detail table is added only when the page has rows, so callers must check
                // Tables.Count before reading a second table.
                if (custRows.Tables[0].Rows.Count > 0)
                {
                    query = " Select ";
                    query += " LDBRCL.Recordnumber,";
                    query += " LDBRCL.CLIENTCODE as OwnCode,";
                    query += " GEN.NAME as OwnName,";
                    query += " LDBRCL.SCRIP as ScripCode,";
                    query += " SCRIP.LONGNAME as ScripName,";
                    query += " LDBRCL.DEVICE as Device";
                    query = query + " From Ldbrcl" + CurrUserObj.FirmNumber + "";
                    query = query + " LDBRCL,Scrip,Client1,Client2,Gensetup GEN";
                    query = query + " Where LDBRCL.Scrip = SCRIP.Scrip";
                    query = query + " and Ldbrcl.Clientcode=Client1.Cl_Code (+)";
                    query = query + " and Ldbrcl.Clientcode=Client2.Party_Code (+)";
                    query = query + " and LDBRCL.CLIENTCODE = GEN.CODE ";
                    // Indexes 0, 2 and 4 are OwnCode, ScripCode and Device in the page's column
                    // order, so the detail query matches the first row on all three.
                    query = query + " and LDBRCL.CLIENTCODE ='" + custRows.Tables[0].Rows[0][0] + "'";
                    query = query + " and LDBRCL.SCRIP ='" + custRows.Tables[0].Rows[0][2] + "'";
                    query = query + " and LDBRCL.DEVICE ='" + custRows.Tables[0].Rows[0][4] + "'";
                    lcTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(query, true);
                    custRows.Tables.Add(lcTable);
                }
            }
            finally
            {
                // Only the local library connection is killed here; the field connection stays as
                // the constructor left it.
                if (dbcmd != null) dbcmd.Dispose();
                DBConnection.Kill(ldcommonclass);
            }
            return custRows;
        }
        /// <summary>
        /// Same flow and out values as the device view, but every query keeps only rows with a null
        /// DEVICE and has no Device column. The detail table for the first row matches on client
        /// and scrip only.
        /// </summary>
        public DataSet GetClientScripBrokerageView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcScripCode, out int vCount, out double MaxBrok)
        {
            DataSet custRows = new DataSet();
            DataTable lcTable = new DataTable();
            DataTable lcTable1 = new DataTable();
            DbCommand dbcmd = null;
            ldclasslibrary ldcommonclass = new ldclasslibrary();
            string p_Error = DBConnection.Initconnection(CurrUserObj, ldcommonclass);
            string query = string.Empty;
            vCount = 0;
            MaxBrok = 0;
            try
            {
                // First page without AllRecords: vCount and MaxBrok are filled as in the device
                // view; otherwise both stay zero.
                if (!vRecordnumber.HasValue & !AllRecords)
                {
                    query = "Select Count(*) from Ldbrcl" + CurrUserObj.FirmNumber + "";
                    lcTable1 = new dalLDClassLibrary(CurrUserObj).LD_DataTable(query, true);
                    if (lcTable1.Rows.Count > 0) vCount = Convert.ToInt32(lcTable1.Rows[0][0]);
                    DataSet ldstableNameLst = new dalBrokerageSharing(CurrUserObj).GetBrokerageSharingOtherDetails();
                    if (ldstableNameLst.Tables[0].Rows.Count > 0) MaxBrok = Convert.ToDouble(ldstableNameLst.Tables[0].Rows[0][0]);
                }
                query = "Select ";
                query += " LDBRCL.CLIENTCODE as OwnCode,";
                query += " GEN.NAME as OwnName,";
                query += " LDBRCL.SCRIP as ScripCode,";
                query += " SCRIP.LONGNAME as ScripName";
                if (!vRecordnumber.HasValue)
                {
                    query = query + ",LDBRCL.Recordnumber From Ldbrcl" + CurrUserObj.FirmNumber + "";
                    query += " LDBRCL,Scrip,Client1,Client2,Gensetup GEN";
                    query += " Where LDBRCL.Scrip = SCRIP.Scrip";
                    query += " and Ldbrcl.Clientcode=Client1.Cl_Code (+)";
                    query += " and Ldbrcl.Clientcode=Client2.Party_Code (+)";
                    // Restricting to a null DEVICE keeps rows that carry a device out of this
                    // view.
                    query += " and LDBRCL.Device IS NULL";
                    query += ldcommonclass.Loginoperatorfilter("Gen", "Ldbrcl", 1, true);
                    query += " and LDBRCL.CLIENTCODE = GEN.CODE";
                    if (!AllRecords)
                    {
                        // No ORDER BY precedes this limit, so which 25 rows come back is up to the
                        // database.
                        query += " and Rownum<=25";
                    }
                }
                else
                {
                    if (SearchRecord)
                    {
                        query = query + ",LDBRCL.Recordnumber From Ldbrcl" + CurrUserObj.FirmNumber + "";
                        query += " LDBRCL,Scrip,Client1,Client2,Gensetup GEN";
                        query += " Where LDBRCL.Scrip = SCRIP.Scrip";
                        query += " and Ldbrcl.Clientcode=Client1.Cl_Code (+)";
                        query += " and Ldbrcl.Clientcode=Client2.Party_Code (+)";
                        query += " and LDBRCL.Device IS NULL";
                        query += ldcommonclass.Loginoperatorfilter("Gen", "Ldbrcl", 1, true);
                        query += " and LDBRCL.CLIENTCODE = GEN.CODE";
                        // Both search texts must be non-blank for the filter to be added; either
                        // LIKE match then suffices.
                        if (lcOownCode.Trim() != String.Empty & lcScripCode.Trim() != String.Empty)
                        {
                            query = query + " and (GEN.NAME LIKE '%" + EscapeQuote(lcOownCode) + "%' or SCRIP.LONGNAME LIKE '%" + EscapeQuote(lcScripCode) + "%') ";
                        }
                    }
                    else
                    {
                        query = query + ",LDBRCL.Recordnumber From Ldbrcl" + CurrUserObj.FirmNumber + "";
                        query += " LDBRCL,Scrip,Client1,Client2,Gensetup GEN";
                        query += " Where LDBRCL.Scrip = SCRIP.Scrip";
                        query += " and Ldbrcl.Clientcode=Client1.Cl_Code (+)";
                        query += " and Ldbrcl.Clientcode=Client2.Party_Code (+)";
                        query += " and LDBRCL.Device IS NULL";
                        query += " and LDBRCL.CLIENTCODE = GEN.CODE";
                        query += ldcommonclass.Loginoperatorfilter("Gen", "Ldbrcl", 1, true);
                        // Next page: rows with a record number below the one passed.
                        query = query + " and LDBRCL.Recordnumber < " + vRecordnumber + "";
                    }
                }
                dbcmd = db.GetSqlStringCommand(query);
                DBHelper.AddCursor(ref dbcmd, "cur_cur1");
                DBHelper.AddCursor(ref dbcmd, "cur_cur2");
                custRows = db.ExecuteDataSet(dbcmd);
                // The second table is only added when the page is non-empty.
                if (custRows.Tables[0].Rows.Count > 0)
                {
                    query = " Select ";
                    query += " LDBRCL.Recordnumber,";
                    query += " LDBRCL.CLIENTCODE as OwnCode,";
                    query += " GEN.NAME as OwnName,";
                    query += " LDBRCL.SCRIP as ScripCode,";
                    query += " SCRIP.LONGNAME as ScripName";
                    query = query + " From Ldbrcl" + CurrUserObj.FirmNumber + "";
                    query = query + " LDBRCL,Scrip,Client1,Client2,Gensetup GEN";
                    query = query + " Where LDBRCL.Scrip = SCRIP.Scrip";
                    query = query + " and Ldbrcl.Clientcode=Client1.Cl_Code (+)";
                    query = query + " and Ldbrcl.Clientcode=Client2.Party_Code (+)";
                    query = query + " and LDBRCL.Device IS NULL";
                    query = query + " and LDBRCL.CLIENTCODE = GEN.CODE ";
                    // Indexes 0 and 2 are OwnCode and ScripCode in this view's column order,
                    // OwnCode, OwnName, ScripCode, ScripName, Recordnumber.
                    query = query + " and LDBRCL.CLIENTCODE ='" + custRows.Tables[0].Rows[0][0] + "'";
                    query = query + " and LDBRCL.SCRIP ='" + custRows.Tables[0].Rows[0][2] + "'";
                    lcTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(query, true);
                    custRows.Tables.Add(lcTable);
                }
            }
            finally
            {
                if (dbcmd != null) dbcmd.Dispose();
                DBConnection.Kill(ldcommonclass);
            }
            return custRows;
        }
        /// <summary>
        /// Reads every column of the firm's brokerate table. It uses only the field database and
        /// opens no library connection, so there is nothing to kill in finally.
        /// </summary>
        public DataSet GetClientScripBrokerageOtherDetails()
        {
            DataSet custRows = new DataSet();
            DbCommand dbcmd = null;
            string query = string.Empty;
            string[] @params = new string[1];
            try
            {
                // The statement passes through DBHelper.QueryCreator before it is run with a
                // cursor parameter named cur_cur.
                @params[0] = "Select * from brokerate" + CurrUserObj.FirmNumber + "";
                query += DBHelper.QueryCreator(@params);
                dbcmd = db.GetSqlStringCommand(query);
                DBHelper.AddCursor(ref dbcmd, "cur_cur");
                custRows = db.ExecuteDataSet(dbcmd);
            }
            finally
            {
                if (dbcmd != null) dbcmd.Dispose();
            }
            return custRows;
        }
        /// <summary>
        /// Browse list of rows with a null DEVICE. A non-empty tcMainstring is read as a record
        /// number bound; otherwise tcSubString may add a name filter. The library error text is
        /// returned through p_Error.
        /// </summary>
        public DataTable GetClientScripBrokerageBrowse(string tcMainstring, string tcSubString, ref string p_Error)
        {
            DataTable lcTable = null;
            string query = string.Empty;
            ldclasslibrary ldcommonclass = new ldclasslibrary();
            string p_ErrorLocal = DBConnection.Initconnection(CurrUserObj, ldcommonclass);

            try
            {
                query = "Select ";
                query += " LDBRCL.CLIENTCODE as OwnCode,";
                query += " GEN.NAME as OwnName,";
                query += " LDBRCL.SCRIP as ScripCode,";
                query += " SCRIP.LONGNAME as ScripName,";
                query += "  LDBRCL.Recordnumber";
                query = query + " From Ldbrcl" + CurrUserObj.FirmNumber + "";
                query += " LDBRCL,Scrip,Client1,Client2,Gensetup GEN";
                query += " Where LDBRCL.Scrip = SCRIP.Scrip";
                query += " and Ldbrcl.Clientcode=Client1.Cl_Code (+)";
                query += " and Ldbrcl.Clientcode=Client2.Party_Code (+)";
                query += " and LDBRCL.Device IS NULL";
                query += " and LDBRCL.CLIENTCODE = GEN.CODE";
                query += ldcommonclass.Loginoperatorfilter("Gen", "Ldbrcl", 1, true);
                // tcMainstring must hold a whole number: long.Parse throws FormatException on
                // other text. For example, "150" adds "and Ldbrcl.Recordnumber<150".
                if (!string.IsNullOrEmpty(tcMainstring))
                {
                    query = query + " and Ldbrcl.Recordnumber<" + long.Parse(tcMainstring.Trim()) + "";
                }
                else
                {
                    // Without a record number, a name filter is added only when the trimmed
                    // tcSubString is exactly "And" or "Or"; any other text adds nothing.
                    if (tcSubString.Trim() != string.Empty)
                    {
                        if (tcSubString.Trim() == "And")
                        {
                            query += " and (GEN.NAME LIKE '%" + tcSubString.Trim() + "%' or SCRIP.LONGNAME LIKE '%" + tcSubString.Trim() + "%') ";
                        }
                        else if (tcSubString.Trim() == "Or")
                        {
                            query += " or (GEN.NAME LIKE '%" + tcSubString.Trim() + "%' or SCRIP.LONGNAME LIKE '%" + tcSubString.Trim() + "%') ";
                        }
                    }
                }
                // The query runs on the field connection, and its gcErrormessage is copied to
                // p_Error before the throw, so the caller sees the message through the ref
                // argument as well.
                lcTable = this.ldcommonclass.Ld_Datatable(query);
                p_Error = this.ldcommonclass.gcErrormessage;
                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);
                return lcTable;
            }
            finally
            {
                DBConnection.Kill(this.ldcommonclass);
                DBConnection.Kill(ldcommonclass);
            }
        }

        /// <summary>
        /// Browse list of rows with a device, built like the plain browse but with the DEVICE
        /// column. tcMainstring must not be null, because Replace is called on it before any empty
        /// check.
        /// </summary>
        public DataTable GetClientScripDeviczalriFenageBrowse(string tcMainstring, string tcSubString, ref string p_Error)
        {
            DataTable lcTable = null;
            string query = string.Empty;
            ldclasslibrary ldcommonclass = new ldclasslibrary();
            string p_ErrorLocal = DBConnection.Initconnection(CurrUserObj, ldcommonclass);

            try
            {
                // With "Open", both forms of the record-number text are replaced and tcSubString
                // is cleared, so no name filter follows. Otherwise only the "Where" form is
                // replaced.
                if (tcSubString == "Open")
                {
                    tcMainstring = tcMainstring.Replace("Where LDBRCL.Recordnumber<", "Where ");
                    tcMainstring = tcMainstring.Replace("and LDBRCL.Recordnumber<", "Where ");
                    tcSubString = "";
                }
                else
                    tcMainstring = tcMainstring.Replace("Where LDBRCL.Recordnumber<", "Where ");

                query = "Select ";
                query += " LDBRCL.CLIENTCODE as OwnCode,";
                query += " GEN.NAME as OwnName,";
                query += " LDBRCL.SCRIP as ScripCode,";
                query += " SCRIP.LONGNAME as ScripName,";
                query += " LDBRCL.DEVICE as Device,";
                query += "  LDBRCL.Recordnumber";
                query = query + " From Ldbrcl" + CurrUserObj.FirmNumber + "";
                query += " LDBRCL,Scrip,Client1,Client2,Gensetup GEN";
                query += " Where LDBRCL.Scrip = SCRIP.Scrip";
                query += " and Ldbrcl.Clientcode=Client1.Cl_Code (+)";
                query += " and Ldbrcl.Clientcode=Client2.Party_Code (+)";
                // Counterpart of the null-DEVICE condition in GetClientScripBrokerageBrowse.
                query += " and LDBRCL.DEVICE IS NOT NULL ";
                query += " and LDBRCL.CLIENTCODE = GEN.CODE";
                query += ldcommonclass.Loginoperatorfilter("Gen", "Ldbrcl", 1, true);
                if (!string.IsNullOrEmpty(tcMainstring))
                {
                    // A non-empty tcMainstring must parse as a whole number here, after the
                    // replacements above.
                    query = query + " and Ldbrcl.Recordnumber<" + long.Parse(tcMainstring.Trim()) + "";
                }
                else
                {
                    if (tcSubString.Trim() != string.Empty)
                    {
                        if (tcSubString.Trim() == "And")
                        {
                            query += " and (GEN.NAME LIKE '%" + tcSubString.Trim() + "%' or SCRIP.LONGNAME LIKE '%" + tcSubString.Trim() + "%') ";
                        }
                        else if (tcSubString.Trim() == "Or")
                        {
                            query += " or (GEN.NAME LIKE '%" + tcSubString.Trim() + "%' or SCRIP.LONGNAME LIKE '%" + tcSubString.Trim() + "%') ";
                        }
                    }
                }
                lcTable = this.ldcommonclass.Ld_Datatable(query);
                p_Error = this.ldcommonclass.gcErrormessage;
                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);
                return lcTable;
            }
            finally
            {
                DBConnection.Kill(this.ldcommonclass);
                DBConnection.Kill(ldcommonclass);
            }
        }

        /// <summary>
        /// Returns a lookup table for the screen's code pickers; tcSearchType picks the source
        /// table and tcSearchCode usually filters it. An unmatched type leaves query empty, and
        /// that empty text is still passed to Ld_Datatable.
        /// </summary>
        public DataTable GetClientScripName(string tcSearchType, string tcSearchCode)
        {
            DataTable lcTable = null;
            string query = string.Empty;
            string p_Error = string.Empty;
            ldclasslibrary ldcommonclass = new ldclasslibrary();
            string p_ErrorLocal = DBConnection.Initconnection(CurrUserObj, ldcommonclass);
            try
            {
                if (tcSearchType == "clientscrip")
                {
                    // Labels held in ldsheet for the firm, keyed by the code passed.
                    query = "Select Clabel,Cdetail From ldsheet where name='CLIENTSCRIP' AND TYPE='HIDE'";
                    query = query + " and firmnumber = " + CurrUserObj.FirmNumber + "";
                    query = query + " and Tabnmsetup='HIDE' and Genpage='GENSETUP1' and pges ='Master Code' and Code ='" + EscapeQuote(tcSearchCode) + "'";
                }
                else if (tcSearchType == "clientscrip_clscrip")
                {
                    query = "Select General_Code,LCT_Name From LCT_Mast Where LCT_Type = ";
                    query = query + "'Client Scrip'";
                    query = query + " and firmnumber = " + CurrUserObj.FirmNumber + " and Master_code ='" + EscapeQuote(tcSearchCode.Trim()) + "'";
                    query += ldcommonclass.Loginoperatorfilter("Gen", "Ldbrcl", 1, true);
                    query += "order by General_Code";
                }
                else if (tcSearchType == "clientscrip_clscrip_normal")
                {
                    query = "Select General_Code,LCT_Name From LCT_Mast Where LCT_Type = ";
                    query = query + "'Client Scrip'";
                    // When the library's access control flag is 1, only LCT_Mast rows whose
                    // MASTERUSERID belongs to a user with HISTORICAL_USERID equal to the library's
                    // gcUserid are kept.
                    if (ldcommonclass.gnAccessControl == 1)
                    {
                        query += " and recordnumber in (";
                        query += " Select A.recordnumber from LCT_Mast A WHERE ";
                        query += " A.MASTERUSERID IN (";
                        query = query + " SELECT USERID FROM USERS WHERE HISTORICAL_USERID=" + ldcommonclass.gcUserid + " ))";
                    }

                    query = query + " and firmnumber = " + CurrUserObj.FirmNumber + " and Master_code ='" + EscapeQuote(tcSearchCode.Trim()) + "'";
                    query += ldcommonclass.Loginoperatorfilter("Gen", "Ldbrcl", 1, true);
                }
                else if (tcSearchType == "clientscrip_scrips")
                {
                    query = "Select General_Code,Longname From Scrip Where ";
                    query = query + " firmnumber = " + CurrUserObj.FirmNumber + " and Master_code ='" + EscapeQuote(tcSearchCode.Trim()) + "'";
                }
                else if (tcSearchType == "clientscrip_users")
                {
                    query = "Select General_Code,Longname From Scrip Where  firmnumber = " + CurrUserObj.FirmNumber + "";
                    // Here tcSearchCode is not a code but SQL text appended after the firm
                    // condition, so the caller supplies a whole condition such as one starting
                    // with "and".
                    query += tcSearchCode.Trim();
                }
                else if (tcSearchType == "clientscrip_dp")
                {
                    query = "Select General_Code,Master_code,Name,Descrip,Category,Chg_Dep_Bank From DPMast Where FirmNumber = " + CurrUserObj.FirmNumber + "";
                    // A blank code returns every DP of the firm.
                    if (!string.IsNullOrWhiteSpace(tcSearchCode)) query = query + " and Master_code='" + EscapeQuote(tcSearchCode.Trim()) + "'";
                }
                else if (tcSearchType == "clientscrip_exchange")
                {
                    // The exchange list ignores both tcSearchCode and the firm number.
                    query = "Select CODE,EXCHANGE,NAME FROM EXCHANGE";
                    query += " WHERE";
                    query += " CLEARINGHOUSE IS NOT NULL";
                    query += " AND SEGMENT != 'COMMODITY'";
                    query += " AND DEFAULTS='NORMAL'";
                    query += " AND ACTIVE = 1 ";
                }
                else if (tcSearchType == "clientscrip_Device")
                {
                    query = "Select General_Code,Lct_code from vlct_mast where ";
                    query = query + "  lct_type IN ('TERMINALS','Closing','IP ADDRESS') and firmnumber = " + CurrUserObj.FirmNumber + "";
                    query = query + " and master_code='" + EscapeQuote(tcSearchCode.Trim()) + "'";
                }
                else if (tcSearchType == "clientscrip_BClient")
                {
                    query = "Select SB_Code,SB_Name,Party_Code,Cl_Name1";
                    query += " From Account.Sub_Brokers S ";
                    query += " INNER JOIN Account.Client_Sb_Detail on SB_Code=Client_SB_Detail.Sub_Broker";
                    query += " INNER JOIN Account.Client1 C1 on Client_Sb_Detail.Client_Code=C1.Cl_Code";
                    query += " INNER JOIN Account.Client2 C2 on C2.Party_Code=C1.Cl_Code";
                    query = query + " where S.firmnumber = " + CurrUserObj.FirmNumber + "";
                    // Only the column is upper-cased, not the code passed, so the caller must pass
                    // the sub-broker code in upper case to match.
                    query = query + " and upper(S.Sb_Code)='" + EscapeQuote(tcSearchCode.Trim()) + "'";
                    query += ldcommonclass.Loginoperatorfilter("Gen", "Ldbrcl", 1, true);
                    query += " Order by S.Sb_Code,C1.Cl_Code";
                }
                else if (tcSearchType == "clientscrip_AClient")
                {
                    query = "Select C2.Family,C1.Cl_Code,Sb_Code,Sb_Name,C1.Cl_Name1";
                    query += " From Account.Sub_Brokers S ";
                    query += " INNER JOIN Account.Client_Sb_Detail on SB_Code=Client_SB_Detail.Sub_Broker";
                    query += " INNER JOIN Account.Client1 C1 on Client_Sb_Detail.Client_Code=C1.Cl_Code";
                    query += " INNER JOIN Account.Client2 C2 on C2.Party_Code=C1.Cl_Code";
                    query = query + " where S.firmnumber = " + CurrUserObj.FirmNumber + "";
                    // As with the sub-broker code, the family code must already be upper case to
                    // match.
                    query = query + " and upper(C2.Family)='" + EscapeQuote(tcSearchCode.Trim()) + "'";
                    // Unlike the other branches, the filter is asked for with the aliases "S" and
                    // "Sub-Brokers".
                    query += ldcommonclass.Loginoperatorfilter("S", "Sub-Brokers", 1, true);
                }
                else if (tcSearchType == "clientscrip_custodianclient")
                {
                    query = "Select CM_CD,CM_NAME FROM COMMON.COMMONMASTERGTHEAD";
                    query += " Where COMMONVTYP='CUSTODIAN'";
                    query += " and Upper(CmId)='" + EscapeQuote(tcSearchCode.Trim()) + "'";
                }
                else if (tcSearchType == "clientscrip_compliances")
                {
                    query = "Select Code,ShortName,longName,Ln_prov1 FROM Common.CompMgmt1 Where Cdptype in ('B','C','S','V')";
                    // A blank code returns every row whose Cdptype is B, C, S or V.
                    if (!string.IsNullOrWhiteSpace(tcSearchCode)) query = query + " and Code='" + EscapeQuote(tcSearchCode.Trim()) + "'";
                }
                // The error check covers every branch, since the library reports failure through
                // gcErrormessage rather than by throwing.
                lcTable = this.ldcommonclass.Ld_Datatable(query);
                p_Error = this.ldcommonclass.gcErrormessage;
                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);
                return lcTable;
            }
            finally
            {
                DBConnection.Kill(this.ldcommonclass);
                DBConnection.Kill(ldcommonclass);
            }
        }

        /// <summary>
        /// Writes one client-scrip brokerage change and returns "T" on success or the exception
        /// message on failure, so callers compare the result with "T". Only Edit, Delete and New
        /// build a command. The option type "Rate Description" calls Spldclientscripbrokupdate
        /// under history key 17; any other type calls Spldclientscripdevbrokupd under key 3039 and
        /// also passes the device.
        /// </summary>
        public string GetClientScripBrokerageUpdate(ClientScripBrokerageParam vClientScripBrokerageParam, string UserAction, string tcOptionType)
        {
            string p_Error = null;
            DbCommand dbcmd = null;
            try
            {
                if ((UserAction == "Edit") | (UserAction == "Delete") | (UserAction == "New"))
                {
                    if (tcOptionType == "Rate Description")
                    {
                        // History is written before the procedure runs, so a change is logged even
                        // if the procedure then fails. The action letter is E, D or N; for
                        // example, "Delete" gives "UserAction : D".
                        string OldData = "Client : " + vClientScripBrokerageParam.icclientcode + ",Scrip : " + vClientScripBrokerageParam.icscripcode + ",UserAction : " + (UserAction == "Edit" ? "E" : (UserAction == "Delete" ? "D" : "N")) + ",";
                        string strdb = "CLIENTSCRIPBROKERAGE";
                        int frmnumber = 17;
                        new dalLDClassLibrary(CurrUserObj).OptionHistory(strdb, OldData, frmnumber, "TBLCLIENTSCRIPBROKERAGE", "", "", 0, true, 1);
                        dbcmd = db.GetStoredProcCommand("Spldclientscripbrokupdate");
                        db.AddInParameter(dbcmd, "Firmnumber", DbType.String, vClientScripBrokerageParam.icfirmnumber);
                        db.AddInParameter(dbcmd, "Financialyear", DbType.String, vClientScripBrokerageParam.icfinancialyear);
                        // The procedure receives the action from the parameter object, not the
                        // UserAction argument, which is used only for the checks and the history
                        // text.
                        db.AddInParameter(dbcmd, "Useraction", DbType.String, vClientScripBrokerageParam.icuseraction);
                        db.AddInParameter(dbcmd, "Clientcode", DbType.String, vClientScripBrokerageParam.icclientcode);
                        db.AddInParameter(dbcmd, "Scripcode", DbType.String, vClientScripBrokerageParam.icscripcode);
                        db.AddInParameter(dbcmd, "Description", DbType.String, vClientScripBrokerageParam.icdescription);
                        db.AddInParameter(dbcmd, "BrokDetail", DbType.String, vClientScripBrokerageParam.icbrokdetail);
                    }
                    else
                    {
                        string OldDataEx = "Client : " + vClientScripBrokerageParam.icclientcode + ",Scrip : " + vClientScripBrokerageParam.icscripcode + ",UserAction : " + (UserAction == "Edit" ? "E" : (UserAction == "Delete" ? "D" : "N")) + ",";
                        string strdbex = "CLIENTSCRIPBROKERAGE";
                        int frmnumberex = 3039;
                        new dalLDClassLibrary(CurrUserObj).OptionHistory(strdbex, OldDataEx, frmnumberex, "TBLCLIENTSCRIPBROKERAGE", "", "", 0, true, 1);
                        dbcmd = db.GetStoredProcCommand("Spldclientscripdevbrokupd");
                        db.AddInParameter(dbcmd, "Firmnumber", DbType.String, vClientScripBrokerageParam.icfirmnumber);
                        db.AddInParameter(dbcmd, "Financialyear", DbType.String, vClientScripBrokerageParam.icfinancialyear);
                        db.AddInParameter(dbcmd, "Useraction", DbType.String, vClientScripBrokerageParam.icuseraction);
                        db.AddInParameter(dbcmd, "Clientcode", DbType.String, vClientScripBrokerageParam.icclientcode);
                        db.AddInParameter(dbcmd, "Scripcode", DbType.String, vClientScripBrokerageParam.icscripcode);
                        db.AddInParameter(dbcmd, "Device", DbType.String, vClientScripBrokerageParam.icdevice);
                        db.AddInParameter(dbcmd, "Description", DbType.String, vClientScripBrokerageParam.icdescription);
                        db.AddInParameter(dbcmd, "BrokDetail", DbType.String, vClientScripBrokerageParam.icbrokdetail);
                    }
                }
                // The affected-row count is not checked; any run that does not throw returns "T".
                int lnrec = db.ExecuteNonQuery(dbcmd);
                p_Error = "T";

            }
            catch (Exception ex)
            {
                p_Error = ex.Message;
            }
            finally
            {
                if (dbcmd != null) dbcmd.Dispose();
            }
            return p_Error;
        }
        #region  Private Methods
        /// <summary>
        /// Doubles each single quote so the value stays inside a SQL string literal, e.g. O'NEIL
        /// becomes O''NEIL; null stays null.
        /// </summary>
        private static string EscapeQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
    }
}
