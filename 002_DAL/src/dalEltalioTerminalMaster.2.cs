using System;
using Microsoft.Practices.EnterpriseLibrary;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using Model;
using System.Data.SqlClient;



namespace DAL
{
    public partial class dalEltalioTerminalMaster : DalDispose
    {

        Database ldDatabase;
        Ldcommon.ldclasslibrary ldcomobj = null;

        private Model.modUser _CurrUserObj;
        public Model.modUser CurrUserObj
        {
            set { _CurrUserObj = value; }
            get { return _CurrUserObj; }
        }

        public dalEltalioTerminalMaster(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            ldcomobj = new Ldcommon.ldclasslibrary();
            ldDatabase = DBHelper.GetDatabase(CurrUserObj);
            string lcerrmsg = DBConnection.Initconnection(CurrUserObj, ldcomobj, "");
        }

        public DataSet GetdalELTALIOTerminalLoad(int? RecordNum, bool AllRecords, string tcOptionType, out int Count)
        {
            DataSet ds = new DataSet();
            System.Data.Common.DbCommand dbcmd = null;
            Count = 0;

            string Record = "TOP (" + Convert.ToString(RecordNum) + ")";
            {
                if (tcOptionType == "CommandOnDemand")
                {
                    Record = "";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("BrokerMaster", Record, 3038, "Fetch", "", "", 0, true, 1);
                }
                else if (tcOptionType == "CodeEdit")
                {
                    Record = "";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("BrokerMaster", Record, 3078, "Fetch", "", "", 0, true, 1);
                }
            }
            string sql = string.Empty;
            try
            {
                if (string.IsNullOrWhiteSpace(tcOptionType))
                {
                    sql = "SELECT   userdata as EXCHANGECODE, systemcode as TERMINALID, 1238 as TRADERCODE,  dealercode as DEALERCODE, SUBSTR (codedesc, INSTR (codedesc, '-',1,1) + 1, 16) as MAPPINGCODE ";
                    sql += "FROM cmnsysconfig a, eltalio_dealer b ";
                    sql += "WHERE a.status='S' AND b.status='S' ";
                    sql += "AND b.firmroworder=" + CurrUserObj.FirmNumber + " ";
                }
                else if (tcOptionType == "SearchBOXGrid")
                {
                    sql = "SELECT   userdata as EXCHANGECODE, systemcode as TERMINALID, 1238 as TRADERCODE,  dealercode as DEALERCODE ";
                    sql += "FROM cmnsysconfig a, eltalio_dealer b ";
                    sql += "WHERE a.status='S' AND b.status='S' ";
                    sql += "AND b.firmroworder= " + CurrUserObj.FirmNumber + " ";
                }
                else if (tcOptionType == "SearchTerminalID")
                {
                    sql = "SELECT   userdata as EXCHANGECODE, systemcode as TERMINALID, 1238 as TRADERCODE,  dealercode as DEALERCODE ";
                    sql += "FROM cmnsysconfig a, eltalio_dealer b ";
                    sql += "WHERE a.status='S' AND b.status='S' ";
                    sql += "AND b.firmroworder= " + CurrUserObj.FirmNumber + " ";
                }
                else if (tcOptionType == "SearchTraderCode")
                {
                    sql = "SELECT   userdata as EXCHANGECODE, systemcode as TERMINALID, 1238 as TRADERCODE,  dealercode as DEALERCODE ";
                    sql += "FROM cmnsysconfig a, eltalio_dealer b ";
                    sql += "WHERE a.status='S' AND b.status='S' ";
                    sql += "AND b.firmroworder= " + CurrUserObj.FirmNumber + " ";
                }
                else if (tcOptionType == "CommandOnDemand")
                {
                    sql = "SELECT   userdata as EXCHANGECODE, systemcode as TERMINALID, 'B3F57B97-33F5-4E7E-B8AF-09BAA88DD898' as CLIENTSTARTCODE, dealercode as REPLACECODE, sgl_flag as PRODUCTCODE   ";
                    sql += "FROM cmnsysconfig a, eltalio_terminalid b "; 
                    sql += "WHERE a.status ='S' AND b.status = 'M' ";
                    sql += "AND b.firmroworder =" + CurrUserObj.FirmNumber + " ";
                }
                else if (tcOptionType == "CodeEdit")
                {
                    sql = "Select  a.userdata as EXCHANGECODE, csnbrokertrmid as TERMINALID, clientstartcode as CLIENTSTARTCODE, dealercode as REPLACECODE, gencodeno as PRODUCTCODE, matknum as CTCLTERMINALID ";
                    sql += "from cmnsysconfig a, ctclbrokerid b ";
                    sql += "where a.status = 'S' and b.status = 'M' ";
                    sql += "AND b.firmroworder = " + CurrUserObj.FirmNumber + " ";

                }


                dbcmd = ldDatabase.GetSqlStringCommand(sql);
                DBHelper.AddCursor(ref dbcmd);
                ds = ldDatabase.ExecuteDataSet(dbcmd);
            }
            finally
            {
                if (dbcmd != null)
                    dbcmd.Dispose();
            }
            return ds;
        }

        #region GetWholeELTALIODetailsdal
        public DataSet getWholeELTALIODetailsdal(string tcOptionName)
        {
            DataSet ds = new DataSet();
            System.Data.Common.DbCommand dbcmd = null;
            System.Text.StringBuilder sbob = new System.Text.StringBuilder();
            try
            {
                if (string.IsNullOrWhiteSpace(tcOptionName))
                {
                    sbob.Append("SELECT Trim (MAX(fyear)) as FYear,Trim (exchcd) AS Exchange,Trim (exchcode) AS terminalid, trim (Exchangetraderid) AS ExchangeTraderID FROM "); 
                    sbob.Append("(SELECT trim(userdata) as Exchcd,trim(systemcode) as Exchcode FROM cmnsysconfig,eltalio_dealer ");
                    sbob.Append("WHERE cmnsysconfig.status = 'S' ");
                    sbob.Append("AND eltalio_dealer.status NOT IN ('X','-')");
                    sbob.Append("AND eltalio_dealer.firmroworder = "+ CurrUserObj.FirmNumber + "");
                    sbob.Append( "group by Exchcode,Exchcd) , ");
                    sbob.Append("(select trim(replace(CODEDESC,'-','')) as Exchangetraderid,SYSTEMCODE from CMNSYSCONFIG ");
                    sbob.Append("where status='S' and main='CTCLDEALER') c WHERE exchcode=c.systemcode");

                }
                else if (tcOptionName == "SearchBOXGrid")
                {
                    sbob.Append("Select Max(fyear) as FYear,Trim (exchcd) AS Exchange,trim (exchcode) AS terminalid from ");
                    sbob.Append("(Select trim(userdata) as Exchcd,trim(systemcode) as Exchcode from cmnsysconfig,eltalio_dealer "); 
                    sbob.Append("Where cmnsysconfig.status in ('S','H') and eltalio_dealer.status not in ('X','-')");
                    sbob.Append("and eltalio_dealer.firmroworder = "+ CurrUserObj.FirmNumber + " ");
                    sbob.Append("group by Exchcode,Exchcd) Where exchcode not in ");

                }
                else if (tcOptionName == "SearchTraderCode")
                {
                    sbob.Append("Select Max(fyear) as FYear,Trim (exchcd) AS Exchange,trim (exchcode) AS terminalid from ");
                    sbob.Append("(Select trim(userdata) as Exchcd,trim(systemcode) as Exchcode from cmnsysconfig,eltalio_dealer ");
                    sbob.Append("Where cmnsysconfig.status in ('S','H') and eltalio_dealer.status not in ('X','-')");
                    sbob.Append("and eltalio_dealer.firmroworder = " + CurrUserObj.FirmNumber + " ");
                    sbob.Append("group by Exchcode,Exchcd) ");
                }
                else if (tcOptionName == "SearchTerminalID")
                {
                    sbob.Append("Select systemcode as ClientStartCode,Dealercode,clientname from ");
                    sbob.Append("(Select systemcode as ClientStartCode,trim (userdata) as Dealercode from cmnsysconfig ");
                    sbob.Append("Left outer join eltalio_dealer on status='S' and firmroworder = " + CurrUserObj.FirmNumber + " ");
                    sbob.Append("Left outer join clientdesc on cmnsysconfig.userdata = clientdesc.accno WHERE cmnsysconfig.Status = 'S' ");

                }
                else if (tcOptionName == "CommandOnDemand")
                {
                    sbob.Append("Select userdata as Exchange,systemcode as Terminal,");
                    sbob.Append("'B3F57B97-33F5-4E7E-B8AF-09BAA88DD898' as CLientStartCode ");
                    sbob.Append("from cmnsysconfig,eltalio_terminalid ");
                    sbob.Append("Where cmnsysconfig.Status = 'S' and eltalio_terminalid.Status='M' ");
                    sbob.Append("And eltalio_terminalid.firmroworder =" + CurrUserObj.FirmNumber + " ");
                }
                else if (tcOptionName == "CodeEdit")
                {
                    sbob.Append("Select userdata as Exchange,csnbrokertrmid as Terminal,");
                    sbob.Append("clientstartcode as ClientStartCode from cmnsysconfig,ctclbrokerid "); 
                    sbob.Append("Where cmnsysconfig.Status = 'S' and ctclbrokerid.Status='M' ");   
                    sbob.Append("And ctclbrokerid.firmroworder =" + CurrUserObj.FirmNumber + " ");
                }
                dbcmd = ldDatabase.GetSqlStringCommand(sbob.ToString());
                DBHelper.AddCursor(ref dbcmd);
                ds = ldDatabase.ExecuteDataSet(dbcmd);
                return ds;

            }
            finally
            {
                if (dbcmd != null)
                    dbcmd.Dispose();
            }
        }
        #endregion

        #region getClientName

        public DataSet getClientName()
        {
            DataSet ds = new DataSet();
            System.Data.Common.DbCommand dbcmd = null;
            string sql = string.Empty;
            try
            {

                sql = "SELECT trim(cd_shortname) as ClientName FROM CLIENTMSTRVIEW WHERE MAIN = '1238' AND STATUS NOT IN ('D','X') AND firmroworder = " + CurrUserObj.FirmNumber + "";
                dbcmd = ldDatabase.GetSqlStringCommand(sql);
                DBHelper.AddCursor(ref dbcmd);
                ds = ldDatabase.ExecuteDataSet(dbcmd);

            }
            finally
            {
                if (dbcmd != null)
                    dbcmd.Dispose();
            }
            return ds;
        }
        #endregion


        #region GetEltalioTerminalMaster
        public string GetELTALIOTerminalOprdal(GetEltalioTerminalMaster vELTALIOParam, string UserAction)
        {
            string Msg = null;
            string gcOutMessage = string.Empty;
            System.Data.Common.DbCommand dbcmd = null;
            System.Data.DataSet ds = new System.Data.DataSet();
            try
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory("BrokerMaster", "Add :Exchange :" + vELTALIOParam.Exchange + " :Terminal: " + vELTALIOParam.Terminal + (UserAction == "AddRecord" ? " :Add" : " :Edit"), 49, "Fetch", "", "", 0, true, 1);

                if (UserAction == "AddRecord" || UserAction == "EditRecord")
                {
                    dbcmd = ldDatabase.GetStoredProcCommand("Verify.pkg_dalverify.sp_insctclterminalmaster");

                    ldDatabase.AddInParameter(dbcmd, "vfirm", DbType.String, CurrUserObj.FirmNumber);
                    ldDatabase.AddInParameter(dbcmd, "vfinyear", DbType.Int32, CurrUserObj.FinancialYear.Substring(0, 4));
                    ldDatabase.AddInParameter(dbcmd, "vexch", DbType.String, vELTALIOParam.Exchange.Trim());
                    ldDatabase.AddInParameter(dbcmd, "vterminalid", DbType.String, vELTALIOParam.Terminal.Trim());
                    ldDatabase.AddInParameter(dbcmd, "vclientstartcode", DbType.String, vELTALIOParam.ClientStartCode.Trim());
                    ldDatabase.AddInParameter(dbcmd, "vreplacecode", DbType.String, vELTALIOParam.ReplaceCode.Trim());
                    ldDatabase.AddInParameter(dbcmd, "vproductcode", DbType.Int32, vELTALIOParam.ProductCode); 
                    if (vELTALIOParam.ELTALIOTerminalID == null || vELTALIOParam.ELTALIOTerminalID == "")
                    {
                        vELTALIOParam.ELTALIOTerminalID = "0";
                        ldDatabase.AddInParameter(dbcmd, "vctclterminalID", DbType.String, vELTALIOParam.ELTALIOTerminalID);
                    }
                    else
                    {
                        ldDatabase.AddInParameter(dbcmd, "vctclterminalID", DbType.String, vELTALIOParam.ELTALIOTerminalID.Trim());
                    }

                }

                if (UserAction == "DeleteRecord")
                {
                    dbcmd = ldDatabase.GetStoredProcCommand("Broker.pkg_ctclbroker.sp_delctclterminalmaster");
                    ldDatabase.AddInParameter(dbcmd, "vfirm", DbType.String, CurrUserObj.FirmNumber);
                    ldDatabase.AddInParameter(dbcmd, "vfinyear", DbType.String, CurrUserObj.FinancialYear);
                    ldDatabase.AddInParameter(dbcmd, "vexch", DbType.String, vELTALIOParam.Exchange);
                    ldDatabase.AddInParameter(dbcmd, "vTerminal", DbType.String, vELTALIOParam.Terminal);
                    ldDatabase.AddInParameter(dbcmd, "vClientStartcode", DbType.String, vELTALIOParam.ClientStartCode);
                    ldDatabase.AddInParameter(dbcmd, "vctclterminalid", DbType.String, string.IsNullOrEmpty(vELTALIOParam.ELTALIOTerminalID) ? "0" : vELTALIOParam.ELTALIOTerminalID);

                }



                int iResult = ldDatabase.ExecuteNonQuery(dbcmd);



            }
            catch (Exception Ex)
            {
                Msg = Ex.Message;
            }
            finally
            {
                if (dbcmd != null)
                    dbcmd.Dispose();
            }
            return Msg;
        }
        #endregion

        #region getCTCLDOSDetails

        public DataSet getCTCLDOSDetails()
        {
            DataSet ds = new DataSet();
            System.Data.Common.DbCommand dbcmd = null;
            string sql = string.Empty;
            try
            {
                sql = "select userdata as Exchange,systemcode as Terminal,"
                     + "'B3F57B97-33F5-4E7E-B8AF-09BAA88DD898' "
                     + "as ClientStartCode,dealercode as ReplaceCode, "
                     + "sgl_flag as ProductCode "
                     + "from cmnsysconfig,eltalio_terminalid "
                     + "where cmnsysconfig.status = 'S' and "
                     + "eltalio_terminalid.status = 'M' and "
                     + "eltalio_terminalid.firmroworder = " + CurrUserObj.FirmNumber + " ";
                dbcmd = ldDatabase.GetSqlStringCommand(sql);
                DBHelper.AddCursor(ref dbcmd);
                ds = ldDatabase.ExecuteDataSet(dbcmd);

            }
            finally
            {
                if (dbcmd != null)
                    dbcmd.Dispose();
            }
            return ds;
        }
        #endregion

        #region EltalioTermMappingUpdate
        public string EltalioTermMappingUpdate(
           string tcOptionType,
           string tcExchange,
           string tcTerminal,
           string tcTerminalID,
           string tcDealercode,
           string lcOptionType)
        {
            string tcValue = PrefixTables.None;
            string sql = string.Empty;
            Oracle.ManagedDataAccess.Client.OracleTransaction oTran = null;
            tcExchange = EscapeSql(tcExchange);
            tcTerminal = EscapeSql(tcTerminal);
            tcTerminalID = EscapeSql(tcTerminalID);
            tcDealercode = EscapeSql(tcDealercode);
            try
            {
                oTran = ldcomobj.gcConn.BeginTransaction();
                Oracle.ManagedDataAccess.Client.OracleCommand oCmd = ldcomobj.gcConn.CreateCommand();
                oCmd.Transaction = oTran;
                oCmd.BindByName = true;
                oCmd.CommandType = System.Data.CommandType.Text;
                
                if (tcOptionType == "Add" || tcOptionType == "Edit")
                {
                    if (lcOptionType == "SearchTraderCode" || lcOptionType == "SearchTerminalID" || lcOptionType == "CommandOnDemand"
                    || lcOptionType == "CodeEdit")
                    {
                        if (tcOptionType == "Add")
                        {
                            sql = "SELECT COUNT(*) FROM CMN.CTCLBROKERCODE "
                            + "WHERE FIRMROWORDER=" + CurrUserObj.FirmNumber + " "
                            + "AND EXCHCD='" + tcExchange + "' "
                            + "AND EXCHCODE='" + tcTerminalID + "'";
                            if (lcOptionType == "CommandOnDemand")
                                sql = "SELECT COUNT(*) FROM CMN.CTCLBROKERCODE "
                                + "WHERE FIRMROWORDER=" + CurrUserObj.FirmNumber + " "
                                + "AND EXCHCD='" + tcExchange + "' "
                                + "AND EXCHANGETRADERID='" + tcTerminalID + "'";
                            else if (lcOptionType == "SearchTerminalID")
                                sql = "SELECT COUNT(*) FROM CMN.CTCLBROKERCODE "
                                + "WHERE FIRMROWORDER=" + CurrUserObj.FirmNumber + " "
                                + "AND EXCHCD='" + tcExchange + "' "
                                + "AND EXCHANGETRADERID='" + tcTerminalID + "'";
                            else if (lcOptionType == "CodeEdit")
                                sql = "SELECT COUNT(*) FROM CMN.CTCLBROKERCODE "
                                + "WHERE FIRMROWORDER=" + CurrUserObj.FirmNumber + " "
                                + "AND EXCHCD='" + tcExchange + "' "
                                + "AND EXCHCODE='" + tcTerminal + "'";
                            oCmd.CommandText = sql;
                            int lnval = 0;
                            lnval = Convert.ToInt32(oCmd.ExecuteScalar());
                            if (lnval > 0)
                            {
                                tcValue = PrefixTables.DuplicateCode;
                                return tcValue;
                            }
                        }
                        if (lcOptionType == "CodeEdit")
                        {
                            sql = string.Empty;
                            sql += "INSERT INTO CMN.CTCLBROKERCODE( ";
                            sql = sql + "							FIRMNUMBER, ";
                            sql = sql + "							FIRMROWORDER, ";
                            sql = sql + "							FIRMYEAR, ";
                            sql = sql + "							FINYEAR, "; 
                            sql = sql + "							EXCHCD, "; 
                            sql = sql + "							EXCHANGETRADERID, "; 
                            sql = sql + "							EXCHCODE, "; 
                            sql = sql + "							FLAG, ";  
                            sql = sql + "							CLIENTSTARTCODE,  ";
                            sql = sql + "							DEALERCODE, "; 
                            sql = sql + "							GENCODENO, ";
                            sql = sql + "							GENCODENODESC, ";
                            sql = sql + "							DONE, ";
                            sql = sql + "							DONEDATE, ";
                            sql = sql + "							FILLER, ";
                            sql = sql + "							MAIN, ";
                            sql = sql + "							STATUS ";
                            sql = sql + " ) ";

                            sql = sql + "   SELECT " + CurrUserObj.FirmNumber + ", ";
                            sql = sql + "   NVL(MAX(FIRMROWORDER),0) + 1, ";
                            sql = sql + "   '123', ";
                            sql = sql + "   '123', "; 
                            sql = sql + "   '" + tcExchange + "', "; 
                            sql = sql + "   '" + tcTerminal + "', "; 
                            sql = sql + "   '" + tcTerminal + "', "; 
                            sql = sql + "   MAX(FLAG)+1, ";  
                            sql = sql + "   'B3F57B97-33F5-4E7E-B8AF-09BAA88DD898',  ";
                            sql = sql + "   NULL, ";
                            sql = sql + "   '1', ";
                            sql = sql + "   '1', ";
                            sql = sql + "   '1', ";
                            sql = sql + "   '0', ";
                            sql = sql + "   sysdate, ";
                            sql = sql + "   '1', ";
                            sql = sql + "   'CTCLDEALER', ";
                            sql = sql + "   'S'";

                            sql = sql + "    FROM CMN.CTCLBROKERCODE ";
                            sql = sql + "    WHERE FIRMNUMBER = " + CurrUserObj.FirmNumber + " ";
                            sql = sql + "    AND EXCHCD  = '" + tcExchange + "' ";
                            sql = sql + "    AND EXCHCODE  = '" + tcTerminal + "' ";
                            sql = sql + "    AND MAIN  = 'CTCLDEALER' ";

                        }

                        else if (lcOptionType == "CommandOnDemand")
                        {
                            sql = string.Empty;
                            sql += "INSERT INTO CMN.CTCLBROKERCODE( ";
                            sql = sql + "							FIRMNUMBER, ";
                            sql = sql + "							FIRMROWORDER, ";
                            sql = sql + "							FIRMYEAR, ";
                            sql = sql + "							FINYEAR, "; 
                            sql = sql + "							EXCHCD, "; 
                            sql = sql + "							EXCHANGETRADERID, "; 
                            sql = sql + "							EXCHCODE, "; 
                            sql = sql + "							FLAG, ";  
                            sql = sql + "							CLIENTSTARTCODE,  ";
                            sql = sql + "							DEALERCODE, "; 
                            sql = sql + "							GENCODENO, ";
                            sql = sql + "							GENCODENODESC, ";
                            sql = sql + "							DONE, ";
                            sql = sql + "							DONEDATE, ";
                            sql = sql + "							FILLER, ";
                            sql = sql + "							MAIN, ";
                            sql = sql + "							STATUS ";
                            sql = sql + " ) ";

                            sql = sql + "   SELECT " + CurrUserObj.FirmNumber + ", ";
                            sql = sql + "   NVL(MAX(FIRMROWORDER),0) + 1, ";
                            sql = sql + "   '123', ";
                            sql = sql + "   '123', "; 
                            sql = sql + "   '" + tcExchange + "', "; 
                            sql = sql + "   '" + tcTerminalID + "', "; 
                            sql = sql + "   '" + tcTerminalID + "', "; 
                            sql = sql + "   MAX(FLAG)+1, ";  
                            sql = sql + "   'B3F57B97-33F5-4E7E-B8AF-09BAA88DD898',  ";
                            sql = sql + "   " + Convert.ToInt16(tcDealercode).ToString() + ", ";
                            sql = sql + "   '1', ";
                            sql = sql + "   '1', ";
                            sql = sql + "   '1', ";
                            sql = sql + "   '0', ";
                            sql = sql + "   sysdate, ";
                            sql = sql + "   '1', ";
                            sql = sql + "   'CTCLDEALER', ";
                            sql = sql + "   'S'";

                            sql = sql + "    FROM CMN.CTCLBROKERCODE ";
                            sql = sql + "    WHERE FIRMNUMBER = " + CurrUserObj.FirmNumber + " ";
                            sql = sql + "    AND EXCHCD  = '" + tcExchange + "' ";
                            sql = sql + "    AND EXCHCODE  = '" + tcTerminalID + "' ";
                            sql = sql + "    AND DEALERCODE  = '" + tcDealercode + "' ";
                            sql = sql + "    AND MAIN  = 'CTCLDEALER' ";

                        }
                        else if (lcOptionType == "SearchTerminalID")
                        {
                            sql = string.Empty;
                            sql += "INSERT INTO CMN.CTCLBROKERCODE( ";
                            sql = sql + "							FIRMNUMBER, ";
                            sql = sql + "							FIRMROWORDER, ";
                            sql = sql + "							FIRMYEAR, ";
                            sql = sql + "							FINYEAR, "; 
                            sql = sql + "							EXCHCD, "; 
                            sql = sql + "							EXCHANGETRADERID, "; 
                            sql = sql + "							EXCHCODE, "; 
                            sql = sql + "							FLAG, ";  
                            sql = sql + "							CLIENTSTARTCODE,  ";
                            sql = sql + "							DEALERCODE, "; 
                            sql = sql + "							GENCODENO, ";
                            sql = sql + "							GENCODENODESC, ";
                            sql = sql + "							DONE, ";
                            sql = sql + "							DONEDATE, ";
                            sql = sql + "							FILLER, ";
                            sql = sql + "							MAIN, ";
                            sql = sql + "							STATUS ";
                            sql = sql + " ) ";

                            sql = sql + "   SELECT " + CurrUserObj.FirmNumber + ", ";
                            sql = sql + "   NVL(MAX(FIRMROWORDER),0) + 1, ";
                            sql = sql + "   '123', ";
                            sql = sql + "   '123', "; 
                            sql = sql + "   '" + tcExchange + "', "; 
                            sql = sql + "   '" + tcTerminalID + "', "; 
                            sql = sql + "   '" + tcTerminalID + "', "; 
                            sql = sql + "   MAX(FLAG)+1, ";  
                            sql = sql + "   'B3F57B97-33F5-4E7E-B8AF-09BAA88DD898',  ";
                            sql = sql + "   NULL, ";
                            sql = sql + "   '1', ";
                            sql = sql + "   '1', ";
                            sql = sql + "   '1', ";
                            sql = sql + "   '0', ";
                            sql = sql + "   sysdate, ";
                            sql = sql + "   '1', ";
                            sql = sql + "   'CTCLDEALER', ";
                            sql = sql + "   'S'";

                            sql = sql + "    FROM CMN.CTCLBROKERCODE ";
                            sql = sql + "    WHERE FIRMNUMBER = " + CurrUserObj.FirmNumber + " ";
                            sql = sql + "    AND EXCHCD  = '" + tcExchange + "' ";
                            sql = sql + "    AND EXCHCODE  = '" + tcTerminalID + "' ";
                            sql = sql + "    AND MAIN  = 'CTCLDEALER' ";

                        }
                        else
                        {
                            sql = string.Empty;
                            sql += "INSERT INTO CMN.CTCLBROKERCODE( ";
                            sql = sql + "							FIRMNUMBER, ";
                            sql = sql + "							FIRMROWORDER, ";
                            sql = sql + "							FIRMYEAR, ";
                            sql = sql + "							FINYEAR, "; 
                            sql = sql + "							EXCHCD, "; 
                            sql = sql + "							EXCHANGETRADERID, "; 
                            sql = sql + "							EXCHCODE, "; 
                            sql = sql + "							FLAG, ";  
                            sql = sql + "							CLIENTSTARTCODE,  ";
                            sql = sql + "							DEALERCODE, "; 
                            sql = sql + "							GENCODENO, ";
                            sql = sql + "							GENCODENODESC, ";
                            sql = sql + "							DONE, ";
                            sql = sql + "							DONEDATE, ";
                            sql = sql + "							FILLER, ";
                            sql = sql + "							MAIN, ";
                            sql = sql + "							STATUS ";
                            sql = sql + " ) ";

                            sql = sql + "   SELECT " + CurrUserObj.FirmNumber + ", ";
                            sql = sql + "   NVL(MAX(FIRMROWORDER),0) + 1, ";
                            sql = sql + "   '123', ";
                            sql = sql + "   '123', "; 
                            sql = sql + "   '" + tcExchange + "', "; 
                            sql = sql + "   '" + tcTerminalID + "', "; 
                            sql = sql + "   '" + tcTerminalID + "', "; 
                            sql = sql + "   MAX(FLAG)+1, ";  
                            sql = sql + "   'B3F57B97-33F5-4E7E-B8AF-09BAA88DD898',  ";
                            sql = sql + "   NULL, ";
                            sql = sql + "   '1', ";
                            sql = sql + "   '1', ";
                            sql = sql + "   '1', ";
                            sql = sql + "   '0', ";
                            sql = sql + "   sysdate, ";
                            sql = sql + "   '1', ";
                            sql = sql + "   'CTCLDEALER', ";
                            sql = sql + "   'S'";

                            sql = sql + "    FROM CMN.CTCLBROKERCODE ";
                            sql = sql + "    WHERE FIRMNUMBER = " + CurrUserObj.FirmNumber + " ";
                            sql = sql + "    AND EXCHCD  = '" + tcExchange + "' ";
                            sql = sql + "    AND EXCHCODE  = '" + tcTerminalID + "' ";
                            sql = sql + "    AND MAIN  = 'CTCLDEALER' ";
                        }
                        oCmd.CommandText = sql;
                        int lnret = oCmd.ExecuteNonQuery();
                        tcValue = PrefixTables.Success;
                    }
                    else
                    {
                        if (tcOptionType == "Add")
                        {
                            sql = string.Empty;
                            sql = sql + "SELECT COUNT(*) FROM CMN.CTCLBROKERCODE ";
                            sql = sql + "WHERE FIRMROWORDER = " + CurrUserObj.FirmNumber + " ";
                            sql = sql + "AND EXCHCD = '" + tcExchange + "' ";
                            sql = sql + "AND EXCHCODE = '" + tcTerminalID + "'  ";
                            sql = sql + "AND DEALERCODE = '" + tcDealercode + "' ";
                            oCmd.CommandText = sql;
                            int lnvalue = 0;
                            lnvalue = Convert.ToInt32(oCmd.ExecuteScalar());
                            if (lnvalue > 0)
                            {
                                tcValue = PrefixTables.DuplicateCode;
                                return tcValue;
                            }
                        }

                        sql = string.Empty;
                        sql += "INSERT INTO CMN.CTCLBROKERCODE( ";
                        sql = sql + "							FIRMNUMBER, ";
                        sql = sql + "							FIRMROWORDER, ";
                        sql = sql + "							FIRMYEAR, ";
                        sql = sql + "							FINYEAR, "; 
                        sql = sql + "							EXCHCD, "; 
                        sql = sql + "							EXCHANGETRADERID, "; 
                        sql = sql + "							EXCHCODE, "; 
                        sql = sql + "							FLAG, ";  
                        sql = sql + "							CLIENTSTARTCODE,  ";
                        sql = sql + "							DEALERCODE, "; 
                        sql = sql + "							GENCODENO, ";
                        sql = sql + "							GENCODENODESC, ";
                        sql = sql + "							DONE, ";
                        sql = sql + "							DONEDATE, ";
                        sql = sql + "							FILLER, ";
                        sql = sql + "							MAIN, ";
                        sql = sql + "							STATUS ";
                        sql = sql + " ) ";

                        sql = sql + "   SELECT " + CurrUserObj.FirmNumber + ", ";
                        sql = sql + "   NVL(MAX(FIRMROWORDER),0) + 1, ";
                        sql = sql + "   '123', ";
                        sql = sql + "   '123', "; 
                        sql = sql + "   '" + tcExchange + "', "; 
                        sql = sql + "   '" + tcTerminal + "', "; 
                        sql = sql + "   '" + tcTerminalID + "', "; 
                        sql = sql + "   MAX(FLAG)+1, ";  
                        sql = sql + "   'B3F57B97-33F5-4E7E-B8AF-09BAA88DD898',  ";
                        sql = sql + "   '" + tcDealercode + "', ";
                        sql = sql + "   '1', ";
                        sql = sql + "   '1', ";
                        sql = sql + "   '1', ";
                        sql = sql + "   '0', ";
                        sql = sql + "   sysdate, ";
                        sql = sql + "   '1', ";
                        sql = sql + "   'CTCLDEALER', ";
                        sql = sql + "   'S'";

                        sql = sql + "    FROM CMN.CTCLBROKERCODE ";
                        sql = sql + "    WHERE FIRMNUMBER = " + CurrUserObj.FirmNumber + " ";
                        sql = sql + "    AND EXCHCD  = '" + tcExchange + "' ";
                        sql = sql + "    AND EXCHCODE  = '" + tcTerminal + "' ";
                        sql = sql + "    AND MAIN  = 'CTCLDEALER' ";
                        oCmd.CommandText = sql;
                        int lnret = oCmd.ExecuteNonQuery();
                        tcValue = PrefixTables.Success;
                    }
                }
                else if (tcOptionType == "Delete")
                {
                    sql = string.Empty;

                    if (lcOptionType == "CodeEdit")
                        sql = sql + "UPDATE CMN.CTCLBROKERCODE SET STATUS = '-' "
                        + "WHERE FIRMROWORDER = '" + CurrUserObj.FirmNumber + "' "
                        + "AND EXCHCD = '" + tcExchange.Trim() + "' "
                        + "AND EXCHCODE = '" + tcTerminal + "' ";
                    else if (lcOptionType == "SearchTraderCode")
                        sql = sql + "UPDATE CMN.CTCLBROKERCODE SET STATUS = 'X' "
                        + "WHERE FIRMROWORDER = '" + CurrUserObj.FirmNumber + "' "
                        + "AND EXCHCD = '" + tcExchange.Trim() + "' "
                        + "AND EXCHCODE = '" + tcTerminalID + "' ";
                    else if (lcOptionType == "SearchTerminalID")
                        sql = sql + "UPDATE CMN.CTCLBROKERCODE SET STATUS = 'X' "
                        + "WHERE FIRMROWORDER = '" + CurrUserObj.FirmNumber + "' "
                        + "AND EXCHCD = '" + tcExchange.Trim() + "' "
                        + "AND EXCHCODE = '" + tcTerminalID + "' ";
                    else if (lcOptionType == "CommandOnDemand")
                        sql = sql + "UPDATE CMN.CTCLBROKERCODE SET STATUS = 'X' "
                        + "WHERE FIRMROWORDER = '" + CurrUserObj.FirmNumber + "' "
                        + "AND EXCHCD = '" + tcExchange.Trim() + "' "
                        + "AND EXCHANGETRADERID = '" + tcTerminalID + "' ";
                    else
                        sql = sql + "UPDATE CMN.CTCLBROKERCODE SET STATUS = 'X' "
                        + "WHERE FIRMROWORDER = '" + CurrUserObj.FirmNumber + "' "
                        + "AND EXCHCD = '" + tcExchange.Trim() + "' "
                        + "AND EXCHANGETRADERID = '" + tcTerminal + "' "
                        + "AND EXCHCODE = '" + tcTerminalID + "' "
                        + "AND DEALERCODE = '" + tcDealercode + "' ";

                    oCmd.CommandText = sql;
                    oCmd.ArrayBindCount = 1;
                    int lnret = oCmd.ExecuteNonQuery();
                    tcValue = PrefixTables.Success;
                }
                oTran.Commit();
                oCmd.Dispose();
                oCmd = null;
                oTran = null;
            }


            catch (Exception ex)
            {
                oTran.Rollback();
                tcValue = PrefixTables.ErrorMessage + ex.Message;
                if (ErrorHelper.HasError(ex.Message))
                    throw new Exception(ODBCError.ErrorList(ex.Message));
            }
            finally
            {
                DBConnection.Kill(ldcomobj);

            }

            return tcValue;
        }
        #endregion

        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
