/*
 * Loads the normal delivery brokerage screen data for the current user's firm. The result is one
 * DataSet built from two record queries that share the same filter modes: the next record, all
 * records, a search on own code, or browsing back from a record number. Each query is followed by
 * a lookup of account flags. The first query's rows and flags lead the DataSet, and the second
 * query's results are copied in after them. On first open it also returns a control count and a
 * maximum brokerage through out parameters.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Linq;

namespace DAL
{
    public partial class dalNormalBrokerage : DalDispose
    {


        /// <summary>
        /// Returns the first query's rows and flags, then the second query's "v_active" and
        /// "v_multilingual" tables. When vRecordnumber has a value, SearchRecord chooses between a
        /// like-match on lcOownCode and browsing at or below that number.
        /// </summary>
        public DataSet GetNormalDeliveryBrokerageView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, out int Count, out double MaxBrok)
        {
            DataSet ds = new DataSet();
            DataSet ds1 = new DataSet();
            DataTable dt;
            DataTable dt1=new DataTable();
            DbCommand dbCmd = null;
            string lcStr = string.Empty;
            // Single quotes are doubled so the code and firm number can sit inside quoted SQL
            // literals.
            string lcCode = lcOownCode == null ? null : lcOownCode.Replace("'", "''");
            string lcFirmNo = (Convert.ToString(CurrUserObj.FirmNumber) ?? string.Empty).Replace("'", "''");
            // Out values stay 0 unless the first-open branch below fills them.
            Count = 0;
            MaxBrok = 0;
            try
            {
                // Runs only when no record number is given and AllRecords is false, so browsing,
                // searching and all-records calls leave Count and MaxBrok at 0.
                if (!vRecordnumber.HasValue && AllRecords == false)
                {
                    lcStr = "Select count(1) from M_cntrlHead Where Instrtype = 'C' and firmNo='" + lcFirmNo + "' and menuid = 'FRM_NORMALBRKG'";

                    dt1 = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcStr, true);
                    if (dt1.Rows.Count > 0)
                        Count = Convert.ToInt32(dt1.Rows[0][0]);

                    // MaxBrok is the first cell of the first table from the other-details call,
                    // and is read only when that table has rows.
                    ds1 = new dalNormalBrokerage(CurrUserObj).GetNormalBrokerageOtherDetails();
                    if (ds1.Tables[0].Rows.Count > 0)
                        MaxBrok = Convert.ToDouble(ds1.Tables[0].Rows[0][0]);
                }

                lcStr = "select  Top 100 EContractNo,TrxNo,Settno,Tmark,OwnCode, OwnName ,PartyCode ,PartyName , OwnTrfOfFund ,PartyTrfOfFund ,";
                lcStr = lcStr + "Region ,Branch ,OwnBrokerage ,PartyBrokerage ,Remark ,InvNo ,Settdate ,CreatedDate ,Scheme ,SchemeRemark ,";
                // Unverified rows come back with VerifyBy set to the text 'UNVERIFIED' instead of
                // null.
                lcStr = lcStr + "Updatedby ,UpdatedDatetime ,nID ,IsSchemeUpdateAllowed,ownccode,partyccode,OwnCname,PartyCName ,isNull(VerifyBy,'UNVERIFIED') as VerifyBy,MultiBrokerage ";

                if (!vRecordnumber.HasValue)
                {
                    lcStr = lcStr + " From Cntrl_normalbrkg Where  firmNo='" + lcFirmNo + "' ";
                    lcStr = lcStr + "  Order by nID ";

                    // With Top 100, descending order returns the newest 100 rows, while AllRecords
                    // keeps ascending order and returns the oldest 100.
                    if (!AllRecords)
                    {
                        lcStr = lcStr + " Desc ";
                    }
                }
                else
                {
                    if (SearchRecord)
                    {
                        lcStr = lcStr + " From Cntrl_normalbrkg Where  firmNo='" + lcFirmNo + "' ";
                        // lcCode goes into LIKE as given, so any wildcards in the caller's code
                        // take effect. Matches are ordered by TrxNo.
                        lcStr = lcStr + " And OwnCode Like '" + lcCode + "' Order By TrxNo";
                    }
                    else
                    {
                        lcStr = lcStr + " From Cntrl_normalbrkg Where firmNo='" + lcFirmNo + "' ";
                        // For example, a record number of 250 returns up to 100 rows with nId from
                        // 250 downward, newest first.
                        lcStr = lcStr + " And nId <= " + vRecordnumber.ToString() + " Order By nID Desc";
                    }
                }

                dbCmd = objLDDB.GetSqlStringCommand(lcStr);
                string lcOptionText = "Normal Delivery Brokerage View";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("FRM_NORMALBRKG", lcOptionText, 15, "V", "", "", 0, true, 1);
                // Cursor names are registered on the command before it runs. The same two names
                // are later given to the second query's tables.
                DBHelper.AddCursor(ref dbCmd, "v_active");
                DBHelper.AddCursor(ref dbCmd, "v_multilingual");
                ds = objLDDB.ExecuteDataSet(dbCmd);

                // The flags table is added only when the first query found rows, so it can be
                // missing from the result.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    lcStr = "";
                    lcStr += "SELECT account,allowzeroordisabled,allowPOAOption,allowDeletes,isbrokerage";
                    lcStr += " From AcMaster_view";
                    lcStr = lcStr + " Where firmNo='" + lcFirmNo + "' ";
                    // With no own code, the flags are looked up for the first row's OwnCode.
                    if (string.IsNullOrEmpty(lcOownCode))
                        lcStr = lcStr + " And account = '" + (ds.Tables[0].Rows[0]["OwnCode"]?.ToString() ?? string.Empty).Replace("'", "''") + "'";
                    else
                        lcStr = lcStr + " And account = '" + lcCode + "'";
                    dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcStr, true);
                    ds.Tables.Add(dt);
                }

                // Same columns as the first query, without VerifyBy and with gstalreadypaid added.
                string lcSqlString = "select  Top 100 EContractNo,TrxNo,Settno,Tmark,OwnCode, OwnName ,PartyCode ,PartyName , OwnTrfOfFund ,PartyTrfOfFund ,";
                lcSqlString = lcSqlString + "Region ,Branch ,OwnBrokerage ,PartyBrokerage ,Remark ,InvNo ,Settdate ,CreatedDate ,Scheme ,SchemeRemark ,";
                lcSqlString = lcSqlString + "Updatedby ,UpdatedDatetime ,nID ,IsSchemeUpdateAllowed,ownccode,partyccode,OwnCname,PartyCName,MultiBrokerage";
                lcSqlString = lcSqlString + ",gstalreadypaid  ";
                if (!vRecordnumber.HasValue)
                {
                    lcSqlString = lcSqlString + " From Cntrl_normalbrkg Where firmNo='" + lcFirmNo + "' ";
                    // Without a record number this narrows to the nid of the first query's first
                    // row. That row is the newest when ordered descending and the oldest under
                    // AllRecords. With no rows the text becomes "nid=NULL", which matches nothing
                    // in SQL.
                    lcSqlString = lcSqlString + "  and nid=" + (ds.Tables[0].Rows.Count > 0 ? System.Convert.ToString(ds.Tables[0].Rows[0]["nid"]).Trim() : "NULL") + "";
                    lcSqlString = lcSqlString + " Order by nID ";
                }
                else
                {
                    if (SearchRecord)
                    {
                        lcSqlString = lcSqlString + " From Cntrl_normalbrkg Where firmNo='" + lcFirmNo + "' ";
                        lcSqlString = lcSqlString + " And OwnCode Like '" + lcCode + "' Order By TrxNo";
                    }
                    else
                    {
                        lcSqlString = lcSqlString + " From Cntrl_normalbrkg Where firmNo='" + lcFirmNo + "' ";
                        lcSqlString = lcSqlString + " And nId <= " + vRecordnumber.ToString() + " Order By nID Desc";
                    }
                }
                dbCmd = objLDDB.GetSqlStringCommand(lcSqlString);

                DBHelper.AddCursor(ref dbCmd, "v_active");
                DBHelper.AddCursor(ref dbCmd, "v_multilingual");
                ds1 = objLDDB.ExecuteDataSet(dbCmd);

                // Flags are read for every own and party account on rows whose normalbrkg_nid
                // equals the loaded record's nid. The UNION merges the two account columns before
                // the IN test.
                if (ds1.Tables[0].Rows.Count > 0)
                {
                    lcStr = "";
                    // actualbankname is a fixed text column, the same on every row.
                    lcStr += "SELECT account,allowzeroordisabled,allowPOAOption,allowDeletes,isbrokerage,'Actual Bank Name' as actualbankname";
                    lcStr += " From AcMaster_view where account in(Select ownccode  as account From cntrl_normalbrkg Where firmNo='" + lcFirmNo + "' and normalbrkg_nid=" + System.Convert.ToString(ds1.Tables[0].Rows[0]["nid"]).Trim();
                    lcStr = lcStr + " Union Select partyccode as account From cntrl_normalbrkg Where firmNo='" + lcFirmNo + "'";
                    lcStr = lcStr + " and normalbrkg_nid=" + System.Convert.ToString(ds1.Tables[0].Rows[0]["nid"]).Trim() + "";
                    lcStr += ")";
                    dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcStr, true);
                    ds1.Tables.Add(dt);
                }
                else
                {
                    lcStr = "";
                    lcStr += "SELECT account,allowzeroordisabled,allowPOAOption,allowDeletes,isbrokerage,'Actual Bank Name' as actualbankname";
                    lcStr += " From AcMaster_view where account in(Select ownccode  as account From cntrl_normalbrkg Where firmNo='" + lcFirmNo + "' and normalbrkg_nid=" + (ds.Tables[0].Rows.Count > 0 ? System.Convert.ToString(ds.Tables[0].Rows[0]["nid"]).Trim() : "NULL");
                    lcStr = lcStr + " Union Select partyccode as account From cntrl_normalbrkg Where firmNo='" + lcFirmNo + "'";
                    // When the second query returned nothing, this falls back to the nid of the
                    // first query's first row, or to none when that is empty too.
                    lcStr = lcStr + " and normalbrkg_nid=" + (ds.Tables[0].Rows.Count > 0 ? System.Convert.ToString(ds.Tables[0].Rows[0]["nid"]).Trim() : "NULL") + "";
                    lcStr += ")";
                    dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcStr, true);
                    ds1.Tables.Add(dt);
                }
            }

            finally
            {
                // The command is disposed even when a query throws. Both queries reuse this
                // variable, so only the last command created is disposed here.
                if (dbCmd != null)
                    dbCmd.Dispose();
            }

            // Copy keeps the rows and Clone keeps only the columns. Either way new tables are
            // made, because a DataTable can belong to only one DataSet.
            if (ds1 != null && ds1.Tables.Count >= 2)
            {
                ds1.Tables[0].TableName = "v_active";
                ds1.Tables[1].TableName = "v_multilingual";
                ds.Tables.Add(ds1.Tables[0].Copy());
                ds.Tables.Add(ds1.Tables[1].Copy());
            }
            else if (ds1 != null)
            {
                ds1.Tables[0].TableName = "v_active";
                ds1.Tables[1].TableName = "v_multilingual";
                ds.Tables.Add(ds1.Tables[0].Clone());
                ds.Tables.Add(ds1.Tables[1].Clone());
            }



            // A search counts rows across every table in the result, flag tables included. If the
            // total is zero it throws, unless the code is "00000000000000".
            if (SearchRecord && lcOownCode != "00000000000000")
            {
                var totalRecords = ds.Tables.Cast<DataTable>().Sum(dataTable => dataTable.Rows.Count);

                if (Convert.ToInt32(totalRecords) == 0)
                    throw new Exception("Records not found. Please check Code");
            }

            // Tables are in the order they were added: first query rows, its flags when present,
            // then "v_active" and "v_multilingual".
            return ds;
        }
    }
}
