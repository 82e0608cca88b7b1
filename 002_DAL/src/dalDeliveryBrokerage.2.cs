namespace DAL
{
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Model;
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics;

    public partial class dalDeliveryBrokerage : DalDispose
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database dbVW;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser m_CurrUserObj;
        private Ldcommon.ldclasslibrary oLDClassLibrary = null;

        public dalDeliveryBrokerage(Model.modUser vCurrUserObj)
        {
            this.oLDClassLibrary = new Ldcommon.ldclasslibrary();
            this.CurrUserObj = vCurrUserObj;
            this.dbVW = DBHelper.GetDatabase(this.CurrUserObj);
            string vErrorMess = DBConnection.Initconnection(this.CurrUserObj, this.oLDClassLibrary, "");
        }

        private Model.modUser CurrUserObj
        {
            get { return m_CurrUserObj; }
            set { m_CurrUserObj = value; }
        }

        /// <summary>
        /// Retreives all Deliveryview for DEFAULT or ALL Record or for SEARCH RECORD
        /// </summary>
        /// <param name="vRecordnumber">If you want to get only one record(for Passing to Entity Layer) else pass null</param>
        /// <param name="AllRecords">If you want to get All Records then true else false</param>
        /// <param name="SearchRecord">If you want to search Record then you pass vRecordnumber</param>
        /// <param name="lcOownCode">Option number</param>
        /// <returns></returns>
        public DataSet GetDeliveryBrokerageView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, out int Count, out double MaxBrok)
        {
            DataSet dsDeliveryBrokerageView = new DataSet();
            DataTable dtcount = new DataTable();
            DbCommand cmd = null;
            DataTable dt = new DataTable();
            string strQuery = string.Empty;
            Count = 0;
            MaxBrok = 0.0;
            try
            {
                if ((vRecordnumber == null) && (!AllRecords))
                {
                    strQuery = "select count(LLBROKCODE) from " + CurrUserObj.FirmNumber + "_logdeliverybrok";
                    dt = new dalLDClassLibrary(this.CurrUserObj).LD_DataTable(strQuery, true);
                    if (dt.Rows.Count > 0)
                        Count = Convert.ToInt32(dt.Rows[0][0]);

                    DataSet ds = new dalDeliveryBrokerage(this.CurrUserObj).GetDeliveryBrokerageOtherDetails();
                    if (ds.Tables[0].Rows.Count > 0)
                        MaxBrok = Convert.ToDouble(ds.Tables[0].Rows[0][0]);  
                }
                strQuery = "select LLBROKCODE,JVBROKDESC,LLFIRMNUMBER,LLFINANCIALYEAR,LLBROKDEFAULT,";
                strQuery += "LDIS_ORDER_BROK,LDIS_TRADE_BROK ";
                strQuery += "from logdeliverybrok,jv_accmaster where llbrokcode=jvaccno(+) ";
                if (vRecordnumber == null)
                {
                    strQuery += " and llfirmnumber='" + CurrUserObj.FirmNumber + "' ";
                    strQuery += "  order by llbrokcode";
                    if (!AllRecords)
                    {
                        strQuery += " fetch first 100 rows only";
                    }
                }
                else
                {
                    if (SearchRecord)
                    {
                        strQuery += " and llfirmnumber='" + CurrUserObj.FirmNumber + "' ";
                        strQuery += " and llbrokcode LIKE '" + (lcOownCode ?? string.Empty).Replace("'", "''") + "%'";
                    }
                    else
                    {
                        strQuery += " and llfirmnumber='" + CurrUserObj.FirmNumber + "' ";
                        strQuery += "  and llbrokcode='" + vRecordnumber + "'";
                    }
                }
                cmd = dbVW.GetSqlStringCommand(strQuery);
                DBHelper.AddCursor(ref cmd, "c1");
                DBHelper.AddCursor(ref cmd, "c2");
                dsDeliveryBrokerageView = this.dbVW.ExecuteDataSet(cmd);
                if (dsDeliveryBrokerageView.Tables[0].Rows.Count > 0)
                {
                    strQuery = "";
                    strQuery += " select LDGCG_ACCCODE,LDINST_ACCCODE,LDCSH_ACCCODE from ";
                    strQuery += " SETUPDEFAULT ";
                    strQuery += " where LDFIRM_NUMBER LIKE '" + CurrUserObj.FirmNumber + "%' ";
                    strQuery += "and LDSLIP_CODE=" + dsDeliveryBrokerageView.Tables[0].Rows[0][0]?.ToString() + "";
                    strQuery += "";
                    dtcount = new dalLDClassLibrary(this.CurrUserObj).LD_DataTable(strQuery, true);
                    dsDeliveryBrokerageView.Tables.Add(dtcount);
                }
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return dsDeliveryBrokerageView;
        }

        /// <summary>
        /// Retreives all Deliveryview for DEFAULT or ALL Record or for SEARCH RECORD
        /// </summary>
        /// <param name="vRecordnumber">If you want to get only one record(for Passing to Entity Layer) else pass null</param>
        /// <param name="AllRecords">If you want to get All Records then true else false</param>
        /// <param name="SearchRecord">If you want to search Record then you pass vRecordnumber</param>
        /// <param name="lcOownCode">Option number</param>
        /// <param name="lcDevice">Device</param>
        /// <param name="Count">count</param>
        /// <param name="MaxBrok">MaxBrok</param>
        /// <returns></returns>
        public DataSet GetDeliveryDeviczalriFenageView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, out int Count, out double MaxBrok)
        {
            DataSet dsDeliveryBrokerageView = new DataSet();
            DataTable dtcount = new DataTable();
            DbCommand cmd = null;
            DataTable dt = new DataTable();
            string strQuery = string.Empty;
            Count = 0;
            MaxBrok = 0.0;
            try
            {
                if ((vRecordnumber == null) && (!AllRecords))
                {
                    strQuery = "select count(*) from " + CurrUserObj.FirmNumber + "_logdeliverydevbrok";
                    dt = new dalLDClassLibrary(this.CurrUserObj).LD_DataTable(strQuery, true);
                    if (dt.Rows.Count > 0)
                        Count = Convert.ToInt32(dt.Rows[0][0]);

                    DataSet ds = new dalNormalBrokerage(this.CurrUserObj).GetNormalBrokerageOtherDetails();
                    if (ds.Tables[0].Rows.Count > 0)
                        MaxBrok = Convert.ToDouble(ds.Tables[0].Rows[0][0]);
                }
                strQuery = "select LLBROKCODE,JVBROKDESC,LLFIRMNUMBER,LLFINANCIALYEAR,LDDEVICE,LLBROKDEFAULT,";
                strQuery += "LDIS_ORDER_BROK,LDIS_TRADE_BROK ";
                strQuery += "from logdeliverydevbrok,jv_accmaster where llbrokcode=jvaccno(+) ";
                if (vRecordnumber == null)
                {
                    strQuery += "  and llfirmnumber='" + CurrUserObj.FirmNumber + "' ";
                    strQuery += " order by llbrokcode";
                    if (!AllRecords)
                    {
                        strQuery += " fetch first 100 rows only";
                    }
                }
                else
                {
                    if (SearchRecord)
                    {
                        strQuery += "  and llfirmnumber='" + CurrUserObj.FirmNumber + "' ";
                        strQuery += "and llbrokcode LIKE  '" + (lcOownCode ?? string.Empty).Replace("'", "''") + "%' and LDDEVICE = '" + (lcDevice ?? string.Empty).Replace("'", "''") + "' ";
                    }
                    else
                    {
                        strQuery += "  and llfirmnumber='" + CurrUserObj.FirmNumber + "' ";
                        strQuery += "  and llbrokcode='" + vRecordnumber + "'";
                    }
                }
                cmd = dbVW.GetSqlStringCommand(strQuery);
                var lcCbo = "select LDGCG_ACCCODE from ldapp_setupdefault";
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory("D00A003f", lcCbo, 21, "W", "", "", 0, true, 1);

                DBHelper.AddCursor(ref cmd, "c1");
                DBHelper.AddCursor(ref cmd, "c2");
                dsDeliveryBrokerageView = this.dbVW.ExecuteDataSet(cmd);
                if (dsDeliveryBrokerageView.Tables[0].Rows.Count > 0)
                {
                    strQuery = "";
                    strQuery += " select LDGCG_ACCCODE,LDINST_ACCCODE,LDCSH_ACCCODE from ";
                    strQuery += " SETUPDEFAULT ";
                    strQuery += " where LDFIRM_NUMBER LIKE '" + CurrUserObj.FirmNumber + "%' ";
                    strQuery += "and LDSLIP_CODE=" + dsDeliveryBrokerageView.Tables[0].Rows[0][0]?.ToString() + "";
                    strQuery += "and LDEXCHANGE_TYPE=" + dsDeliveryBrokerageView.Tables[0].Rows[0][1]?.ToString() + "";
                    strQuery += "";
                    dtcount = new dalLDClassLibrary(this.CurrUserObj).LD_DataTable(strQuery, true);
                    dsDeliveryBrokerageView.Tables.Add(dtcount);
                }
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return dsDeliveryBrokerageView;
        }

        /// <summary>
        /// Retreives  getDeliveryBrokerageOtherDetails View
        /// </summary>
        /// <returns></returns>
        public DataSet GetDeliveryBrokerageOtherDetails()
        {
            DataSet dsDeliveryBrokerageView = new DataSet();
            DbCommand cmd = null;
            string strSQLQuery = string.Empty;
            string[] strcmd = new string[1];
            try
            {
                strcmd[0] = "select max(LDIS_TRADE_BROK) from " + CurrUserObj.FirmNumber + "_logdeliverybrok";
                // concatenate the string within CmdText.
                strSQLQuery += DBHelper.QueryCreator(strcmd);
                cmd = dbVW.GetSqlStringCommand(strSQLQuery);
                DBHelper.AddCursor(ref cmd, "c1");
                dsDeliveryBrokerageView = dbVW.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return dsDeliveryBrokerageView;
        }

        /// <summary>
        /// Retreives all getDeliveryBrokerage Browse
        /// <param name="tcMainstring">Table name</param>
        /// <param name="tcSubString">subtable name</param>
        /// </summary>
        /// <returns></returns>
        public DataTable GetDeliveryBrokerageBrowse(string tcMainstring, string tcSubString, ref string p_Error)
        {
            DataTable dtDeliveryBrokerage = null;
            string strQuery = string.Empty;
            try
            {
                if (tcMainstring.Trim() != string.Empty)
                {
                    string[] strString;
                    strString = tcMainstring.Split(new string[] { "/" }, StringSplitOptions.None);
                    if ((strString[0].Trim() != string.Empty) & (strString[1].Trim() != string.Empty))
                    {
                        tcMainstring = "" + strString[0] + " AS " + strString[1] + "";
                    }
                }
                if (tcSubString.Trim() != string.Empty)
                {
                    if (tcSubString.Trim() == "ACGROUP")
                    {
                        tcSubString = "LLBROKCODE";
                    }
                    else if (tcSubString.Trim() == "GROUPCODE")
                    {
                        tcSubString = "JVBROKDESC";
                    }
                }

                strQuery = "SELECT TO_CHAR(a3.LLBROKCODE) as BROKCODE,TO_CHAR(a1.JVBROKDESC) as BROKDESC, ";
                strQuery += "a1.JVFINYEAR as FYEAR,a1.JVFIRM_NUMBER as ENTITYNO,";
                strQuery += "a3.LLBROKDEFAULT as DEFBROKER,a3.LDIS_ORDER_BROK as INTRAORDER ,";
                strQuery += "a3.LDIS_TRADE_BROK as INTRATRADE  FROM delbrok a3,jv_accmaster a1";
                strQuery += " where a3.LLBROKCODE=a1.JVACCNO(+)";
                strQuery += " and llfirmnumber='" + CurrUserObj.FirmNumber + "' ";
                strQuery = strQuery + " " + tcMainstring + "";
                strQuery = strQuery + " " + tcSubString + "";

                dtDeliveryBrokerage = oLDClassLibrary.Ld_Datatable(strQuery);
                p_Error = oLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(p_Error))
                    throw new Exception(p_Error);
                return dtDeliveryBrokerage;
            }
            finally
            {
                DBConnection.Kill(oLDClassLibrary);
            }
        }

        /// <summary>
        /// Retreives all getDeliveryBrokerage Browse
        /// <param name="tcMainstring">Table name</param>
        /// <param name="tcSubString">subtable name</param>
        /// </summary>
        /// <returns></returns>
        public DataTable GetDeliveryDeviczalriFenageBrowse(string tcMainstring, string tcSubString, ref string p_Error)
        {
            DataTable dtDeliveryBrokerage = null;
            string strQuery = string.Empty;
            try
            {
                if (tcMainstring.Trim() != string.Empty)
                {
                    string[] strString;
                    strString = tcMainstring.Split(new string[] { "/" }, StringSplitOptions.None);
                    if ((strString[0].Trim() != string.Empty) & (strString[1].Trim() != string.Empty))
                    {
                        tcMainstring = "" + strString[0] + " AS " + strString[1] + "";
                    }
                }
                if (tcSubString.Trim() != string.Empty)
                {
                    if (tcSubString.Trim() == "ACGROUP")
                    {
                        tcSubString = "LLBROKCODE";
                    }
                    else if (tcSubString.Trim() == "GROUPCODE")
                    {
                        tcSubString = "JVBROKDESC";
                    }
                }

                strQuery = "SELECT TO_CHAR(a3.LLBROKCODE) as BROKCODE,TO_CHAR(a1.JVBROKDESC) as BROKDESC, ";
                strQuery += "a1.JVFINYEAR AS FYEAR ,a1.JVFIRM_NUMBER AS ENTITYNO , ";
                strQuery += "a3.LDDEVICE as DEVICE,a3.LLBROKDEFAULT as DEFBROKER,a3.LDIS_ORDER_BROK as INTRAORDER, ";
                strQuery += "a3.LDIS_TRADE_BROK as INTRATRADE  FROM delbrokdev a3,jv_accmaster a1 ";
                strQuery += " where a3.LLBROKCODE=a1.JVACCNO(+)";
                strQuery += "  and llfirmnumber='" + CurrUserObj.FirmNumber + "' ";
                strQuery = strQuery + " " + tcMainstring + "";
                strQuery = strQuery + " " + tcSubString + "";

                dtDeliveryBrokerage = oLDClassLibrary.Ld_Datatable(strQuery);
                p_Error = oLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(p_Error))
                    throw new Exception(p_Error);
                return dtDeliveryBrokerage;
            }
            finally
            {
                DBConnection.Kill(oLDClassLibrary);
            }
        }

        /// <summary>
        /// Create/Update/Delete a getDeliveryBrokerage
        /// </summary>
        /// <param name="vDeliveryBrokerageParam">Delivery brokerage values</param>
        /// <param name="UserAction">E-Edit An Existing Record  A-Add A New Record, D-To Delete Existing</param>
        /// <param name="tcOptionType">W-Delivery brokerage, else Device delivery brokerage</param>
        /// <returns></returns>
        public string GetDeliveryBrokerageUpdate(DeliveryBrokerageParam vDeliveryBrokerageParam, string UserAction, string tcOptionType)
        {
            string functionReturnValue = null;
            DbCommand cmd = null;
            try
            {
                if ((UserAction == "A") || (UserAction == "E") || (UserAction == "D"))
                {
                    if (tcOptionType == "W")
                    {
                        string strlog = "FIRMNO:" + vDeliveryBrokerageParam.icbrokcode + " USERACTION:" + (UserAction == "A" ? "Added" : (UserAction == "E" ? "Edited" : "Deleted")) + "";
                        string strContextID = "D00A003f";
                        int intResAmt = 21;
                        new dalLDClassLibrary(this.CurrUserObj).OptionHistory(strContextID, strlog, intResAmt, "W", "", "", 0, true, 1);
                        cmd = dbVW.GetStoredProcCommand("ldProc_deliverybrok");
                        this.dbVW.AddInParameter(cmd, "icfirmnumber", DbType.String, vDeliveryBrokerageParam.icfirmnumber);
                        this.dbVW.AddInParameter(cmd, "icfinancialyear", DbType.String, vDeliveryBrokerageParam.icfinancialyear);
                        this.dbVW.AddInParameter(cmd, "icuseraction", DbType.String, vDeliveryBrokerageParam.icuseraction);
                        this.dbVW.AddInParameter(cmd, "icbrokcode", DbType.String, vDeliveryBrokerageParam.icbrokcode.Trim());
                        this.dbVW.AddInParameter(cmd, "icbrokname", DbType.String, vDeliveryBrokerageParam.icbrokname);
                        this.dbVW.AddInParameter(cmd, "icbrokdefault", DbType.String, vDeliveryBrokerageParam.icbrokdefault);
                        this.dbVW.AddInParameter(cmd, "incontractbrok", DbType.Double, vDeliveryBrokerageParam.incontractbrok);
                        this.dbVW.AddInParameter(cmd, "icbrokdetail", DbType.String, vDeliveryBrokerageParam.icbrokdetail);
                        this.dbVW.AddInParameter(cmd, "inMaxOrderbrok", DbType.String, vDeliveryBrokerageParam.inMaxOrderbrok);
                    }
                    else
                    {
                        string strlog = "FIRMNO:" + vDeliveryBrokerageParam.icbrokcode + " USERACTION:" + (UserAction == "A" ? "Added" : (UserAction == "E" ? "Edited" : "Deleted")) + "";
                        string strContextID = "D00A003f";
                        int intResAmt = 2416;
                        new dalLDClassLibrary(this.CurrUserObj).OptionHistory(strContextID, strlog, intResAmt, "W", "", "", 0, true, 1);
                        cmd = dbVW.GetStoredProcCommand("ldProc_deliverydevbrok");
                        this.dbVW.AddInParameter(cmd, "icfirmnumber", DbType.String, vDeliveryBrokerageParam.icfirmnumber);
                        this.dbVW.AddInParameter(cmd, "icfinancialyear", DbType.String, vDeliveryBrokerageParam.icfinancialyear);
                        this.dbVW.AddInParameter(cmd, "icuseraction", DbType.String, vDeliveryBrokerageParam.icuseraction);
                        this.dbVW.AddInParameter(cmd, "icbrokcode", DbType.String, vDeliveryBrokerageParam.icbrokcode.Trim());
                        this.dbVW.AddInParameter(cmd, "icdevice", DbType.String, vDeliveryBrokerageParam.icdevice);
                        this.dbVW.AddInParameter(cmd, "icbrokname", DbType.String, vDeliveryBrokerageParam.icbrokname);
                        this.dbVW.AddInParameter(cmd, "icbrokdefault", DbType.String, vDeliveryBrokerageParam.icbrokdefault);
                        this.dbVW.AddInParameter(cmd, "incontractbrok", DbType.String, vDeliveryBrokerageParam.incontractbrok);
                        this.dbVW.AddInParameter(cmd, "icbrokdetail", DbType.String, vDeliveryBrokerageParam.icbrokdetail);
                        this.dbVW.AddInParameter(cmd, "inMaxOrderbrok", DbType.String, vDeliveryBrokerageParam.inMaxOrderbrok);
                    }
                }
                // Execute the Stored Procedure
                this.dbVW.ExecuteNonQuery(cmd);
                functionReturnValue = "Y";
            }

            catch (Exception ex)
            {
                functionReturnValue = ex.Message;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return functionReturnValue;
        }
    }
}
