/*
 * Business layer for account groups. Each public method creates a DAL object with the stored user
 * and maps the returned DataTable rows to getAccountGroup lists through the private Fill helpers.
 * Read methods pack those lists with Compressor into a clsZipFile. Write methods return the DAL
 * string unchanged, but throw when ErrorHelper.HasError finds an error in it. The user passed to
 * the constructor is kept in currUserobj and handed to every DAL object. GetAccountGroupDetail
 * records the request with OptionHistory before it reads any data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using static BLL.bllBase;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Microsoft.CSharp;
using System.CodeDom.Compiler;
using System.Runtime.Serialization.Json;
using System.Web.Hosting;
using System.Data.SqlClient;
using DAL;
using Model;
namespace BLL
{
    public class bllAccountGroup : BllDisposable
    {
        public Model.modUser currUserobj { get; set; }
        public bllAccountGroup(modUser vCurrUserObj)
        {
            this.currUserobj = vCurrUserObj;
        }
        /// <summary>
        /// Returns the search list packed for transport and hands back the compressed detail rows
        /// through AccountGrp. vcount comes from the DAL out parameter unless the DataSet carries a
        /// count table.
        /// </summary>
        public clsZipFile GetAccountGroupDetail(int? RecordNum, Boolean AllRecords,
                                                 string OptionType,
                                                 out int vcount, out string[] RoleButton, out clsZipFile AccountGrp)
        {
            // The log text gets a fixed "load" phrase when OptionType is null or whitespace;
            // otherwise it gets the option type followed by an "Add/Select" phrase.
            string strOptionDetails = "Start:would you like to Refresh the page?" + (string.IsNullOrWhiteSpace(OptionType) ? "load the Account Group Details" : OptionType + " click to Add/Select Account Group Details");
            string UserIP = @"Create/AccountGroup.aspx"; int nLogOptionID = 26;
            new DAL.dalLDClassLibrary(currUserobj).OptionHistory(UserIP, strOptionDetails, nLogOptionID, "", "", "", 0);
            AccountGrp = new clsZipFile();
            RoleButton = null;
            // Role buttons are fetched only when RecordNum is null. For any given record number,
            // RoleButton stays null.
            if ((RecordNum == null))
                RoleButton = new DAL.dalLDClassLibrary(currUserobj).RolesCheck("PNCACTGRP001", "PNCACTGRP002", "PNCACTGRP003");
            DataSet ds = new DAL.dalAccountGroup(currUserobj).GetAccountGroupDetail(RecordNum, AllRecords,out vcount);
            // A second table overrides the out count with its first cell. For example, if
            // Tables[1].Rows[0][0] is 120, vcount becomes 120 whatever the DAL set.
            if (ds.Tables.Count > 1)
            {
                vcount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            }
            // FillAccountGroup returns null for an empty table, so objAccountGroup can be null
            // when it is compressed below.
            List<getAccountGroup> objAccountGroup = FillAccountGroup(ds.Tables[0]);
            DataSet dsPaging = new DataSet();
            List<getAccountGroup> lstPaging = new List<getAccountGroup>();
            // Only these three option types load the search list. For any other value, lstPaging
            // stays an empty list and the empty list is what gets returned.
            if (OptionType == "Search List" || OptionType == "IMPORT/EXPORT" || OptionType == "OPTION_TYPE_3")
            {
                dsPaging = (new DAL.dalAccountGroup(currUserobj)).GetActGrpSearch();
                lstPaging = FillPaging(dsPaging.Tables[0]);
            }
            // AccountGrp is filled on every path, so callers get the detail rows whichever branch
            // builds the return value.
            AccountGrp = Compressor.Execute(objAccountGroup, true, false, "");
            List<clsZipFile> lstPage = null;
            // For IMPORT/EXPORT, the search list is handed to Compressor.SplitIntoChunks with a
            // chunk size of 50000. The serialized chunks are compressed together as the return
            // value.
            if (OptionType == "IMPORT/EXPORT")
            {
                List<List<getAccountGroup>> chunkedData = Compressor.SplitIntoChunks(lstPaging, 50000);
                lstPage = Compressor.SerializeLargeData(ref chunkedData, "", true);
                return Compressor.Execute(lstPage, true, false, "");
            }
            else
            {
                // All other option types wrap the search list as the single entry of a
                // ListContainer collection.
                List<ListContainer> oList = new List<ListContainer>();
                oList = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(lstPaging, "") });
                return Compressor.Execute(oList, true, false, "");
            }
        }
        /// <summary>
        /// Looks up the rows for one group code and returns them as a single-entry collection. The
        /// entry holds a null list when no row matches.
        /// </summary>
        public clsZipFile CheckGroupCodeDetails(string _ActGroupCode)
        {
            DataSet dsReturn = new DAL.dalAccountGroup(currUserobj).CheckGroupCode(_ActGroupCode);
            List<getAccountGroup> lstCheckGroupCode = FillAccountGroup(dsReturn.Tables[0]);
            List<ListContainer> oList = new List<ListContainer>();
            oList = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(lstCheckGroupCode, "") });
            return Compressor.Execute(oList, true, false, "");
        }
        /// <summary>
        /// Expects two tables: the first gives main-level types from VALUE, the second gives
        /// second-level types from DISPLAY. Their order in the byte array is the order of the
        /// entries in the result.
        /// </summary>
        public clsZipFile GetGroupComboDetails()
        {
            DataSet ds = new DAL.dalAccountGroup(currUserobj).GetAccountTypeLookup();
            List<getAccountGroup> lstFillMain = FillMainAccountGroup(ds.Tables[0]);
            List<getAccountGroup> lstFillSecond = FillSecondAccountGroup(ds.Tables[1]);            
            List<ListContainer> oList = new List<ListContainer>();
            oList = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(lstFillMain, ""),
                                                    Compressor.ExeByte(lstFillSecond, "") });
            return Compressor.Execute(oList, true, false, "");
        }
        /// <summary>
        /// Passes the group and user action to the DAL. A non-null result containing an error
        /// becomes an exception carrying the extracted message; any other result is returned as it
        /// is.
        /// </summary>
        public string GetActGroupUpdate(getAccountGroup vActParam, string UserAction)
        {
            string strError = string.Empty;
            string strReturn = new DAL.dalAccountGroup(currUserobj).GetGroupCodeUpdate(vActParam, UserAction);
            if (strReturn != null) { if (ErrorHelper.HasError(strReturn, out strError)) { throw new System.Exception(strError); } }
            return strReturn;
        }
        /// <summary>
        /// Maps only the VALUE column. An empty table yields null rather than an empty list.
        /// </summary>
        private List<getAccountGroup> FillMainAccountGroup(DataTable dt)
        {
            List<getAccountGroup> stResponse = null;
            if (dt.Rows.Count == 0)
            {
                stResponse = null;
                return null;
            }
            try
            {
                stResponse = (from x in dt.AsEnumerable()
                              select new getAccountGroup
                              {
                                  MainLevelGroupType = String(x["VALUE"]),
                              }).ToList<getAccountGroup>();
            }
            finally { }
            return stResponse;
        }
        private List<getAccountGroup> FillSecondAccountGroup(DataTable dt)
        {
            List<getAccountGroup> stResponse = null;
            if (dt.Rows.Count == 0)
            {
                stResponse = null;
                return null;
            }
            try
            {
                stResponse = (from x in dt.AsEnumerable()
                              select new getAccountGroup
                              {
                                  SecondLevelGroupType = String(x["DISPLAY"]),
                              }).ToList<getAccountGroup>();
            }
            finally { }
            return stResponse;
        }
        /// <summary>
        /// Rows are sorted by ActGroupName before mapping. lnLevelno is read through IntShort. An
        /// empty table yields null.
        /// </summary>
        private List<getAccountGroup> FillAccountGroup(DataTable dt)
        {
            List<getAccountGroup> stResponse = null;
            if (dt.Rows.Count == 0) { stResponse = null; return null; }
            try
            {
                stResponse = (from x in dt.AsEnumerable()
                              orderby String(x["ActGroupName"])
                              select new getAccountGroup
                              {
                                  ActGroupCode = String(x["ActGroupCode"]),
                                  ActGroupName = String(x["ActGroupName"]),
                                  MainLevelGroupType = String(x["MainLevelGroupType"]),
                                  lnLevelno = IntShort(x["lnLevelno"]),
                              }).ToList<getAccountGroup>();
            }
            finally { }
            return stResponse;
        }
        /// <summary>
        /// Has no empty-table check, so zero rows give an empty list. Rows are ordered by
        /// ClientName, and code repeats ActGroupName.
        /// </summary>
        private List<getAccountGroup> FillPaging(DataTable dt)
        {
            List<getAccountGroup> stResponse = null;
            try
            {
                stResponse = (from x in dt.AsEnumerable()
                              orderby String(x["ClientName"]) ascending
                              select new getAccountGroup
                              {
                                  code = String(x["ActGroupName"]),
                                  ActGroupCode = String(x["ActGroupCode"]),
                                  ActGroupName = String(x["ActGroupName"]),
                                  ClientName = String(x["ClientName"]),
                                  NROWNUMBER = (dt.Columns.Contains("NROWNUMBER") == false ? 0 :
                                 Int32(x["NROWNUMBER"])),
                              }).ToList<getAccountGroup>();
            }
            finally { }
            return stResponse;
        }
        /// <summary>
        /// Uses the same error handling as GetActGroupUpdate, but calls the DAL
        /// GetAccountGroupMaster with the given action.
        /// </summary>
        public string GetAccountGroupMaster(getAccountGroup vExchParam, string UserAction)
        {
            string strError = string.Empty;
            string strReturn = new DAL.dalAccountGroup(currUserobj).GetAccountGroupMaster(vExchParam, UserAction);
            if (strReturn != null) { if (ErrorHelper.HasError(strReturn, out strError)) { throw new System.Exception(strError); } }
            return strReturn;
        }
    }
}
