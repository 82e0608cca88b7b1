/*
 * Reads and writes dealer records in own_master for the current user's firm, limited by the branch
 * filter that ldclasslibrary.Loginoperatorfilter builds for the login operator.
 * GetDealerMasterView supports record-by-record browsing: it can return a total count, the full
 * list, or one dealer found by position or by code, together with that dealer's active staff and
 * owner-code mappings. GetDealerMasterTable returns a list filtered by extra SQL and a name
 * fragment. GetDealerMasterUpdate logs the action and then runs a stored procedure that saves or
 * deletes a dealer. Most reads are SQL text run through dalLDClassLibrary, while the parameterized
 * count and the stored procedures run on DBObj.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;

namespace DAL
{
   public partial class dalDealerMaster
    {
        /// <summary>
        /// Enterprise Library database built from the current user. It runs only the parameterized
        /// search count and the save and delete stored procedures.
        /// </summary>
        private Database DBObj;
        private modUser _CurrUserObj;

        /// <summary>
        /// CurrUserObj is assigned before DBHelper.GetDatabase is called, because the database is
        /// built from that user.
        /// </summary>
        public dalDealerMaster(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            DBObj = DBHelper.GetDatabase(this.CurrUserObj);
            lookinObj = new ldclasslibrary();
        }

        private modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        private ldclasslibrary lookinObj = null;
     
        /// <summary>
        /// Modes are chosen by the arguments. With no record number and AllRecords false, Count is
        /// filled. With AllRecords true, the full filtered list is returned as one table. Otherwise
        /// one dealer is located by offset or by code, and its detail, staff and mapping tables are
        /// added in that order. Count and SearchRecNo stay 0 unless their branch sets them.
        /// </summary>
        public DataSet GetDealerMasterView(int? vRecordnumber, bool AllRecords, out int Count,
         bool SearchRecord, string lcOownCode, out int SearchRecNo)
        {
            DataSet ldsTable = new DataSet();
            DataTable dtTable = new DataTable();
            DataTable vdataTable = new DataTable();           
            DbCommand cmdObj = null;

            ldclasslibrary lookinObj = new ldclasslibrary();
            string Output = DBConnection.Initconnection(CurrUserObj, lookinObj, "");
            string conditionstring = string.Empty;
            // Branch restriction for the login operator, appended to every own_master query here
            // so that all modes see the same set of dealers.
            string cmdstring = lookinObj.Loginoperatorfilter("own_master", "own_brcode", 1, true);
            try
            {
                Count = 0;
                SearchRecNo = 0;
                
                // The count is taken only in the initial call, which has no position and no full
                // list, so a browsing screen can learn the total before it asks for single
                // records.
                if (vRecordnumber == null && AllRecords == false)
                {
                    conditionstring = "select Count(*) from own_master where own_firmnumber = '" + CurrUserObj.FirmNumber
                                      + "'" + cmdstring;

                    vdataTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(conditionstring, true);
                    if (vdataTable.Rows.Count > 0)
                        Count = Convert.ToInt32(vdataTable.Rows[0][0]);
                }
                if (AllRecords == true)
                {
                    conditionstring = "";
                    conditionstring += "select own_ownercode,own_firmnumber,";
                    conditionstring += "own_finyear,own_brcode,own_ownname,own_maptowarehouseoption,";
                    conditionstring += "own_address1,own_address2,own_address3,own_city,own_state,own_country,";
                    conditionstring += "own_pincode,own_fstaffcode,own_fsharepercent,own_sstaffcode,own_ssharepercent,";
                    // own_curfost is selected twice, once under the alias occuronstartdate and
                    // once under its own name, so the result has both columns.
                    conditionstring += "own_fofstaffcode,own_curfost occuronstartdate,own_cfostaffcode,own_curfost,";
                    conditionstring += "own_pasoonclosedate,own_cfostartdate,own_cfoenddate,own_pasoc,";
                    conditionstring += "own_productstring,own_cctclstring,own_isdefault,own_email,own_cctclipaddress,";
                    conditionstring += "own_category,own_groupownercode,own_mapping,own_isactive,own_mobile1,own_pannumber";
                    conditionstring += " from own_master where own_firmnumber = '"
                                       + CurrUserObj.FirmNumber + "'" + cmdstring;
                    conditionstring += " order by own_ownercode";

                    dtTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(conditionstring, true);

                    ldsTable.Tables.Add(dtTable);
                }
                else
                {
                    conditionstring = "";
                    conditionstring += "SELECT own_ownercode, own_firmnumber, own_finyear, own_brcode,";
                    conditionstring += " own_ownname, own_category, own_isactive";
                    conditionstring += " from own_master where own_firmnumber = '" + CurrUserObj.FirmNumber + "'";
                    conditionstring += cmdstring + " ";
                    // ORDER is written here and completed by one of the three branches below,
                    // which all sort by own_ownercode with nulls first, so positions match across
                    // calls.
                    conditionstring += "ORDER";
                    if (vRecordnumber == null)
                    {
                        conditionstring += " BY own_ownercode NULLS FIRST";
                    }
                    else
                    {
                        // Search by code: the OFFSET comes from a subquery over codes smaller than
                        // lcOownCode, and nvl makes it 0 when that subquery gives no value. Single
                        // quotes in the code are doubled so that they stay inside the literal.
                        if (SearchRecord == true)
                        {
                            conditionstring += " BY own_ownercode NULLS FIRST OFFSET nvl((select to_number(max(k)) from (select rownum k,own_ownercode from own_master where own_firmnumber ='"
                                + CurrUserObj.FirmNumber + "' and own_ownercode < '" + (lcOownCode ?? string.Empty).Replace("'", "''") + "' order by own_ownercode DESC,own_category desc  ) where rownum = 1),0) ROWS FETCH NEXT 1 ROW ONLY";
                        }
                        else
                        {
                            // Positional browse: OFFSET skips vRecordnumber rows with no fetch
                            // limit, and only the first returned code is used. For example, 0
                            // selects the lowest code and 5 selects the sixth.
                            conditionstring += " BY own_ownercode NULLS FIRST OFFSET " + vRecordnumber + " ROWS";
                        }
                    }
                    vdataTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(conditionstring, true);
                    // After a search hit, SearchRecNo is set to how many filtered dealers have a
                    // smaller code. That is the zero-based position of the found dealer, which the
                    // caller can pass back as vRecordnumber.
                    if (vdataTable.Rows.Count > 0 & (SearchRecord == true))
                    {
                        cmdObj = DBObj.GetSqlStringCommand("select Count(*) from own_master where own_firmnumber = :firmnumber" + cmdstring + " and own_ownercode < :ownercode");
                        DBObj.AddInParameter(cmdObj, "firmnumber", DbType.String, CurrUserObj.FirmNumber);
                        DBObj.AddInParameter(cmdObj, "ownercode", DbType.String, Convert.ToString(vdataTable.Rows[0][0]));
                        SearchRecNo = Convert.ToInt32(DBObj.ExecuteScalar(cmdObj));
                    }
                    // The first query returns only the key columns. The full row, including a
                    // combined address column, is read again here by owner code.
                    if (vdataTable.Rows.Count > 0)
                    {
                        conditionstring = "";
                        conditionstring += "SELECT own_ownercode, own_firmnumber, own_finyear, own_brcode, ";
                        conditionstring += "own_ownname,(own_address1 || ' ' || own_address2 || ' '|| own_address3 || '-' ||";
                        conditionstring += "own_city || '-' || own_state || '-' || own_pincode) address, own_maptowarehouseoption,";
                        conditionstring += "own_address1, own_address2, own_address3, own_city, own_state, own_country, own_pincode,";
                        conditionstring += "own_fstaffcode, own_fsharepercent, own_sstaffcode, own_ssharepercent, own_fofstaffcode,";
                        conditionstring += "own_curfost occuronstartdate, own_cfostaffcode, own_curfost, own_pasoonclosedate, own_cfostartdate, own_cfoenddate, own_pasoc,";
                        conditionstring += "own_productstring, own_cctclstring, own_isdefault, own_email, own_cctclipaddress,";
                        conditionstring += "own_category, own_groupownercode, own_mapping, own_isactive, own_mobile1, own_pannumber";
                        conditionstring += " from own_master where own_firmnumber = '" + CurrUserObj.FirmNumber + "'";
                        conditionstring += cmdstring + " ";
                        conditionstring += "and own_ownercode = '" + vdataTable.Rows[0][0] + "'";

                        dtTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(conditionstring, true);
                        if (dtTable.Rows.Count > 0)
                        {
                            // Detail table sits at index 0. The staff and mapping tables follow
                            // only if the detail row exists.
                            ldsTable.Tables.Add(dtTable);
                            #region To Get Staff List
                            conditionstring = "";
                            conditionstring += "select staff_code,staff_name,staff_firmnumber,staff_brcode,staff_deptcode,staff_designation,";
                            conditionstring += "staff_email,staff_mobile,staff_isactive";
                            conditionstring += " from staffmaster where staff_firmnumber = '" + CurrUserObj.FirmNumber + "'";
                            conditionstring += " and staff_isactive = 1";
                            // Only active staff (staff_isactive = 1) that belong to the located
                            // dealer are listed.
                            conditionstring += " and staff_ownercode = '" + vdataTable.Rows[0][0] + "'";

                            dtTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(conditionstring, true);
                            if (dtTable != null)
                            {
                                ldsTable.Tables.Add(dtTable);
                            }
                            #endregion
                            #region To  Get OwnerCodeMapping List
                            conditionstring = "";
                            conditionstring += "select ownmapping_ownercode,ownmapping_groupownercode,";
                            conditionstring += "ownmapping_brcode,ownmapping_finyear,";
                            conditionstring += "ownmapping_firmnumber,ownmapping_groupisactive";
                            conditionstring += " from ownmapping_master where ownmapping_firmnumber = '" + CurrUserObj.FirmNumber + "' ";
                            // Mapping rows for the dealer, with no branch filter applied.
                            conditionstring += "and ownmapping_ownercode = '" + vdataTable.Rows[0][0] + "'";

                            dtTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(conditionstring, true);
                            if (dtTable != null)
                            {
                                ldsTable.Tables.Add(dtTable);
                            }
                            #endregion
                        }

                    }
                    // A search that ends without a detail table, because no code matched or the
                    // row was not found on re-read, is reported as "Data Changed" instead of
                    // returning an empty set.
                    if ((SearchRecord == true && ldsTable.Tables.Count == 0))
                        throw new Exception("Data Changed");
                }
            }
            finally
            {
                // Only the search-count branch creates cmdObj, so it can still be null here.
                if (cmdObj != null)
                {
                    cmdObj.Dispose();
                }
            }
            return ldsTable;
        }


        /// <summary>
        /// Builds a dealer list for the firm and operator branches. tcSubString is appended as raw
        /// SQL between spaces, and tcMainString becomes a contains match on own_ownname. Returns
        /// the table, or throws when it is empty.
        /// </summary>
        public DataTable GetDealerMasterTable(string tcMainString, string tcSubString)
        {
            DataTable ldgldtable = null;
            ldclasslibrary lookinObj = new ldclasslibrary();
            string Output = DBConnection.Initconnection(CurrUserObj, lookinObj, "");
            string conditionstring = string.Empty;
            string Errormessage = string.Empty;
            
            try
            {
                conditionstring += "select own_ownercode,own_firmnumber,";
                conditionstring += "own_ownname,";
                conditionstring += "own_brcode,own_finyear,own_address1,own_address2,own_address3,own_city,";
                conditionstring += "own_state,own_country,own_pincode,own_fstaffcode,own_fsharepercent,";
                conditionstring += "own_sstaffcode,own_ssharepercent,own_productstring,";
                conditionstring += "own_cctclstring,own_isdefault,own_email,own_cctclipaddress,";
                conditionstring += "own_category,own_groupownercode,own_mapping,own_isactive,own_mobile1";
                // Fixed base condition. The optional parts below are appended after the operator
                // filter, so tcSubString should start with its own AND or ORDER clause.
                conditionstring += " from own_master where own_firmnumber ='" + CurrUserObj.FirmNumber + "'";
                conditionstring += lookinObj.Loginoperatorfilter("own_master", "own_brcode", 1, true);
                if (!string.IsNullOrEmpty(tcSubString))
                {
                    conditionstring += " " + tcSubString + " ";
                }
                if (!string.IsNullOrEmpty(tcMainString))
                {
                    // Quotes are doubled for the LIKE literal, so "O'Neil" becomes '%O''Neil%'.
                    conditionstring += "    AND own_ownname LIKE '%" + tcMainString.Replace("'", "''") + "%'";
                }

                ldgldtable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(conditionstring, true);
                // Error text is read from the instance field made in the constructor, not from the
                // local lookinObj used to build the filter.
                Errormessage = this.lookinObj.gcErrormessage;
                // If an error message exists but ErrorHelper.HasError rejects it, nothing is
                // thrown and the table is returned even when it is empty. An empty result with no
                // message always throws.
                if (ldgldtable.Rows.Count <= 0 | !String.IsNullOrWhiteSpace(Errormessage))
                {
                    if (!string.IsNullOrWhiteSpace(Errormessage))
                    {
                        if (ErrorHelper.HasError(Errormessage))
                            throw new Exception(Errormessage);
                    }
                    else
                    {
                        Errormessage = "No. Records found for the selected option";
                        throw new Exception("No. Records found for the selected option");
                    }
                }
               
            }
            finally
            {
                
            }
            return ldgldtable;
        }
        /// <summary>
		/// To Create the search condition based on the user
		/// </summary>
		public string Loginoperatorfilter(string tcTableName, string tcBrCode, int tnSoftwareType, bool llAndCondition)
        {
            ldclasslibrary lookinObj = new ldclasslibrary();
            string Output = DBConnection.Initconnection(CurrUserObj, lookinObj, "");
            string Loginoperatorfilter = lookinObj.Loginoperatorfilter(tcTableName, tcBrCode, tnSoftwareType, llAndCondition);
            return Loginoperatorfilter;
        }

        /// <summary>
        /// Writes an option-history entry first, then runs own_spu for DEALER_ADD or DEALER_MODIFY,
        /// or own_spd for DEALER_REMOVE. It reports the outcome as a string and never throws.
        /// </summary>
        public string GetDealerMasterUpdate(DealerMasterParam vDealerMasterParam, string UserAction)
        {
            string functionReturnValue = null;
            DbCommand cmdObj = null;

            try
            {
                // Log text has the form "DealerMaster:<code>,<name> <action>".
                string lcModToLog = "DealerMaster:" + vDealerMasterParam.icdealercode + ","
                    + vDealerMasterParam.icdealername + " " + UserAction;
                string lcModulename = "dealermaster";
                int lnCode = 1362;
                // The history entry is written before the procedure runs, so it is recorded even
                // if the save later fails.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(lcModulename, lcModToLog, lnCode, "NA", "", "", 0, true);

                // Which procedure runs depends on the UserAction argument. The icuseraction
                // parameter sent to own_spu comes from vDealerMasterParam, so both must agree.
                if (UserAction == "DEALER_ADD" | UserAction == "DEALER_MODIFY")
                {
                    cmdObj = DBObj.GetStoredProcCommand("own_spu");
                    DBObj.AddInParameter(cmdObj, "icfirmnumber", DbType.String, vDealerMasterParam.icfirmnumber);
                    DBObj.AddInParameter(cmdObj, "icfinancialyear", DbType.String, vDealerMasterParam.icfinancialyear);
                    DBObj.AddInParameter(cmdObj, "icuseraction", DbType.String, vDealerMasterParam.icuseraction);
                    DBObj.AddInParameter(cmdObj, "icdealercode", DbType.String, vDealerMasterParam.icdealercode);
                    DBObj.AddInParameter(cmdObj, "icdealername", DbType.String, vDealerMasterParam.icdealername);
                    DBObj.AddInParameter(cmdObj, "icaddress1", DbType.String, vDealerMasterParam.icaddress1);
                    DBObj.AddInParameter(cmdObj, "icaddress2", DbType.String, vDealerMasterParam.icaddress2);
                    DBObj.AddInParameter(cmdObj, "icaddress3", DbType.String, vDealerMasterParam.icaddress3);
                    DBObj.AddInParameter(cmdObj, "iccity", DbType.String, vDealerMasterParam.iccity);
                    // Pincode, default flag, category and mapping go as Int32. The two share
                    // percentages go as Double.
                    DBObj.AddInParameter(cmdObj, "inpincode", DbType.Int32, vDealerMasterParam.inpincode);
                    DBObj.AddInParameter(cmdObj, "iccountry", DbType.String, vDealerMasterParam.iccountry);
                    DBObj.AddInParameter(cmdObj, "icbrcode", DbType.String, vDealerMasterParam.icbrcode);
                    DBObj.AddInParameter(cmdObj, "icstate", DbType.String, vDealerMasterParam.icstate);
                    DBObj.AddInParameter(cmdObj, "icfrontcode", DbType.String, vDealerMasterParam.icfrontcode);
                    DBObj.AddInParameter(cmdObj, "icfofrontcode", DbType.String, vDealerMasterParam.icfofrontcode);
                    DBObj.AddInParameter(cmdObj, "iccurfofrontcode", DbType.String, vDealerMasterParam.iccurfofrontcode);
                    DBObj.AddInParameter(cmdObj, "icproductstring", DbType.String, vDealerMasterParam.icproductstring);
                    DBObj.AddInParameter(cmdObj, "icctclstring", DbType.String, vDealerMasterParam.icctclstring);
                    DBObj.AddInParameter(cmdObj, "indefault", DbType.Int32, vDealerMasterParam.indefault);
                    DBObj.AddInParameter(cmdObj, "icemail", DbType.String, vDealerMasterParam.icemail);
                    DBObj.AddInParameter(cmdObj, "iccctclipaddress", DbType.String, vDealerMasterParam.iccctclipaddress);
                    DBObj.AddInParameter(cmdObj, "incategory", DbType.Int32, vDealerMasterParam.incategory);
                    DBObj.AddInParameter(cmdObj, "inmapping", DbType.Int32, vDealerMasterParam.inmapping);
                    DBObj.AddInParameter(cmdObj, "infsharepercent", DbType.Double, vDealerMasterParam.infsharepercent);
                    DBObj.AddInParameter(cmdObj, "inssharepercent", DbType.Double, vDealerMasterParam.inssharepercent);
                    DBObj.AddInParameter(cmdObj, "icemailcc", DbType.String, vDealerMasterParam.icemailcc);
                    DBObj.AddInParameter(cmdObj, "icemailbcc", DbType.String, vDealerMasterParam.icemailbcc);
                    DBObj.AddInParameter(cmdObj, "icmobile", DbType.String, vDealerMasterParam.icmobile);
                }
                else if (UserAction == "DEALER_REMOVE")
                {
                    // Deletion needs only firm, financial year and dealer code.
                    cmdObj = DBObj.GetStoredProcCommand("own_spd");
                    DBObj.AddInParameter(cmdObj, "icfirmnumber", DbType.String, vDealerMasterParam.icfirmnumber);
                    DBObj.AddInParameter(cmdObj, "icfinancialyear", DbType.String, vDealerMasterParam.icfinancialyear);
                    DBObj.AddInParameter(cmdObj, "icdealercode", DbType.String, vDealerMasterParam.icdealercode);
                }
                // For any other UserAction, cmdObj is still null when it reaches this call.
                DBObj.ExecuteNonQuery(cmdObj);
                return functionReturnValue = "Data saved successfully.";
            }
            catch (Exception err)
            {
                // Any exception from logging or execution is turned into a returned message that
                // starts with "Unknown Error:".
                functionReturnValue = "Unknown Error: " + err.Message;
            }
            finally
            {
                // cmdObj is disposed on both the success and the error path.
                if (cmdObj != null)
                {
                    cmdObj.Dispose();
                }
            }
            return functionReturnValue;
        }
       
    }
}
