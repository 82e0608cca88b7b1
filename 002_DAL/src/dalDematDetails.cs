using System;
using System.Data;
using System.IO;
using Ldcommon;
using DematInsertion;
using Oracle.ManagedDataAccess.Client;
using Model;

namespace DAL
{
    public partial class dalDematDetails
    {
        private modUser CurrUser;
        private Ldcommon.ldclasslibrary gobjCommon = new Ldcommon.ldclasslibrary();
        private string gcErrormsg = string.Empty;

        public dalDematDetails(modUser User)
        {
            this.CurrUser = User;
            DBConnection.Initconnection(this.CurrUser, this.gobjCommon, "");
        }

        public DataTable getClientmasterdetails(string tcExchangecode, string tcClientcode, int tnProductcode, string tcDepository, DateTime tdLedgerupto, string tcInternalcode)
        {
            try
            {
                DematInsert objPrev = new DematInsert();
                DataTable gdtClientMaster = objPrev.getClientmasterdetails(tcExchangecode, tcClientcode, tnProductcode, gobjCommon, tcDepository, tdLedgerupto, tcInternalcode);
                gcErrormsg = gobjCommon.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormsg))
                {
                    throw new Exception(gcErrormsg);
                }
                else
                {
                    return gdtClientMaster;
                }
            }
            finally
            {
                DBConnection.Kill(gobjCommon);
            }
        }

        public DataTable DirectPayoutupload(int tnDatasessionid, string tcCashsettlementfilter, string tcPhysicalsettlementfilter,
            string tcDematsettlementfilter, string tcPayinpayoutsettlementfilter, string tcExCashsettlementfilter,
            string tcDematdetails, string tcFilename, string tcFileDirectory, string tcExchangecode, string tcBooktypecode,
            int tnSettlement, string tcDepository, DateTime tdLedgerupto, string tcNodeliverysettlementfilter,
            string tcExchangeOperation, int tnNextSettlement, int tnSettlementtype
            , string tcMainFilename,DateTime tdTransactiondate)
        {
            try
            {
                ftpservertransfer.WebRequestput.Serverfileupload(string.Empty, (bllBase.getDownloadPath() + tcFilename), tcFilename, this.gobjCommon);
                gcErrormsg = gobjCommon.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormsg))
                {
                    throw new Exception(gcErrormsg);
                }
                else
                {

                    DataTable gdtSource = new DataTable();


                    tcCashsettlementfilter = bllBase.ClearExchConvert(tcCashsettlementfilter, "SEGMENT");
                    tcExCashsettlementfilter = bllBase.ClearExchConvert(tcExCashsettlementfilter, "EXCH_SEGMENT");

                    DematInsert objPrev = new DematInsert();
                    gdtSource = objPrev.DirectPayoutupload(tnDatasessionid, tcCashsettlementfilter, tcPhysicalsettlementfilter,
                        tcDematsettlementfilter, tcPayinpayoutsettlementfilter, tcExCashsettlementfilter, gobjCommon, tcDematdetails,
                        tcFilename, tcFileDirectory, new AldeRia.ldclasslibrary(), tcExchangecode, tcBooktypecode, tnSettlement,
                        tcDepository, tdLedgerupto, tcNodeliverysettlementfilter, tcExchangeOperation, tnNextSettlement, tnSettlementtype,
                        tcMainFilename,tdTransactiondate, bllBase.getDownloadPath());



                    gcErrormsg = gobjCommon.gcErrormessage;

                    if (ErrorHelper.HasError(gcErrormsg))
                    {
                        throw new Exception(gcErrormsg);
                    }
                    else
                    {
                        return gdtSource;
                    }

                }
            }
            finally
            {
                DBConnection.Kill(gobjCommon);
            }

        }
		public DataTable SavePayoutupload(int tnDatasessionid, string tcSource, string tcFileDirectory, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcDepository,
            DateTime tdTransactiondate, string tcPayoutxmlfile, string tcFilepath, int tnHoldalwaysclear, DateTime tdPayoutdate, string tcDematdetails, DateTime tdDeliveryoutdate, bool tlDirectupload)
        {
            try
            {
                DataTable gdtSource = new DataTable();
                DematInsert objPrev = new DematInsert();

                if (tcDematdetails == "Payout")
                {
                    gdtSource = objPrev.SavePayoutupload(tnDatasessionid, tcSource, gobjCommon, tcFileDirectory, tcExchangecode, tcBooktypecode, tnSettlement, tcDepository, tdTransactiondate, tcPayoutxmlfile, tcFilepath, tnHoldalwaysclear, new AldeRia.ldclasslibrary(), tdPayoutdate,tlDirectupload);


                }
                else if (tcDematdetails == "Payin")
                {
                    string tcPayoutXmlfile = string.Format(@"<XG>ASP=WIN</XG><XG>ETR=LD_PAYIN_XML</XG><XG>SRV={0}</XG><XG>GRP={1}</XG><XG>CAT={2}</XG>", tcExchangecode, tcBooktypecode, tnSettlement);


                    gdtSource = objPrev.SavePayinupload(tnDatasessionid, tcSource, gobjCommon, tcFileDirectory, tcExchangecode,
                     tcBooktypecode, tnSettlement, tcDepository, tdTransactiondate, tcPayoutxmlfile, tcFilepath, tnHoldalwaysclear,
                     new AldeRia.ldclasslibrary(), tdPayoutdate, tdDeliveryoutdate, tcPayoutXmlfile);
                }                                

                if (tcBooktypecode == "99" && (gobjCommon.gcErrormessage ?? string.Empty).StartsWith("BL", StringComparison.Ordinal))
                {
                    int retVal = 0;
                    string gcSql = string.Empty;
                    DBConnection.Initconnection(CurrUser, gobjCommon, "");
                    OracleCommand cmd = gobjCommon.gcConn.CreateCommand();
                    cmd.BindByName = true;
                    gcSql = "BEGIN";
                    gcSql = gcSql + " DELETE FROM DPSAVEHOLDWITHSLIP WHERE TODATE = TO_DATE(:pc_todate,'dd/mm/yyyy')  AND FIRMCODE = :pc_firmcode AND EXCHANGE = :pc_exchange;";
                    gcSql = gcSql + "END;";
                    cmd.CommandText = gcSql;

                    cmd.Parameters.Clear();
                    cmd.Parameters.Add("pc_todate", OracleDbType.Varchar2).Value = tdTransactiondate.ToString("dd/MMM/yyyy");
                    cmd.Parameters.Add("pc_firmcode", OracleDbType.Varchar2).Value = gobjCommon.gcFirmnumber;
                    cmd.Parameters.Add("pc_exchange", OracleDbType.Varchar2).Value = tcExchangecode;

                    cmd.ExecuteNonQuery();
                    gcSql = "BEGIN";
                    gcSql = gcSql + " DELETE FROM DPSAVEHOLDWITHSLIPPAYOUT WHERE TODATE = TO_DATE(:pc_todate,'dd/mm/yyyy')  AND FIRMCODE = :pc_firmcode AND EXCHANGE = :pc_exchange;";
                    gcSql = gcSql + "END;";
                    cmd.CommandText = gcSql;
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add("pc_todate", OracleDbType.Varchar2).Value = tdTransactiondate.ToString("dd/MMM/yyyy");
                    cmd.Parameters.Add("pc_firmcode", OracleDbType.Varchar2).Value = gobjCommon.gcFirmnumber;
                    cmd.Parameters.Add("pc_exchange", OracleDbType.Varchar2).Value = tcExchangecode;

                    retVal = cmd.ExecuteNonQuery();

                }

                gcErrormsg = gobjCommon.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormsg))
                {
                    throw new Exception(gcErrormsg);
                }
                else
                {

                    return gdtSource;
                }
            }
            finally
            {
                DBConnection.Kill(gobjCommon);
            }

        }
        
        public DataTable getClientlisttable(string tcMainfilter)
        {
            try
            {
                DematInsert objprect = new DematInsert();
                DataTable dt = objprect.getClientlisttable(1, 0, "WEB", gobjCommon, tcMainfilter);
                gcErrormsg = gobjCommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormsg))
                {
                    throw new Exception(gcErrormsg);
                }
                else
                {
                    return dt;
                }
            }
            finally
            {
                DBConnection.Kill(gobjCommon);
            }
        }

        public DataSet Payoutupload(int tnDatasessionid, string tcCashsettlementfilter, string tcPhysicalsettlementfilter,
          string tcDematsettlementfilter, string tcPayinpayoutsettlementfilter, string tcExCashsettlementfilter, string tcSource, string tcDematdetails, string tcFilename,
          string tcFileDirectory, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcDepository, DateTime tdLedgerupto, DateTime tdTransactiondate,
          DateTime tdTransactionplus2date, DateTime tdBuyindate, string tcPayoutallocation, string tcNodeliverysettlementfilter, int tnNextsalesdeliveryfirst, int tnTilldateholding,
          DateTime tdHoldingupto, int tnGrossPayin, Boolean DeleteDP89, int tnSettlementtype, string tcIgnorePayinpayoutsettlementfilter, int tnDp57enabled
          , int tnMultidp, string tcOddlotBooktypecode, int tnOddlotSettlement, int tnAdjustPledgeqty, DateTime tdPledgedate
          , string tcMainFilename)
        {

            string Statusmessage = string.Empty;

            try
            {
                DematInsert objPrev = new DematInsert();
                DataTable gdtSource = new DataTable();
                ModSettleExchMast SettleExch = new ModSettleExchMast();
                SettleExch.CEXCHANGE = tcExchangecode;
                SettleExch.CBOOKTYPECODE = tcBooktypecode;
                SettleExch.NSETTLEMENTNO = tnSettlement;
                tcCashsettlementfilter = bllBase.ClearExchConvert(tcCashsettlementfilter, "SEGMENT");
                tcExCashsettlementfilter = bllBase.ClearExchConvert(tcExCashsettlementfilter, "EXCH_SEGMENT");
                DataSet ds = new DataSet();

                string lcParameterlog = string.Join(", ", new object[] { tnDatasessionid, tcCashsettlementfilter, tcPhysicalsettlementfilter,
                    tcDematsettlementfilter, tcPayinpayoutsettlementfilter, tcExCashsettlementfilter, tcSource, gobjCommon, tcDematdetails,
                    tcFilename, tcFileDirectory, new AldeRia.ldclasslibrary(), tcExchangecode, tcBooktypecode, tnSettlement, tcDepository,
                    tdLedgerupto, tdTransactiondate, tdTransactionplus2date, tdBuyindate, tcPayoutallocation, tcNodeliverysettlementfilter,
                    tnTilldateholding, tdHoldingupto, tnNextsalesdeliveryfirst, tnGrossPayin, tnSettlementtype, tcIgnorePayinpayoutsettlementfilter,
                    tnDp57enabled, tnMultidp, tcOddlotBooktypecode, tnOddlotSettlement });
                file_Put(lcParameterlog);

                gcErrormsg = CallDematDetails(tcFilename, SettleExch, tcSource, tcDematdetails, DeleteDP89, tcDematsettlementfilter, tcMainFilename, tcFileDirectory);
                if (ErrorHelper.HasError(gcErrormsg))
                {
                    throw new Exception(gcErrormsg);
                }


                if ((SettleExch.CBOOKTYPECODE == "44" || SettleExch.CBOOKTYPECODE == "49" || SettleExch.CBOOKTYPECODE == "51" || SettleExch.CBOOKTYPECODE == "41" ||
                    SettleExch.CBOOKTYPECODE == "02" || SettleExch.CBOOKTYPECODE == "03" || SettleExch.CBOOKTYPECODE == "04" || SettleExch.CBOOKTYPECODE == "05" ||
                    SettleExch.CBOOKTYPECODE == "06" || SettleExch.CBOOKTYPECODE == "07" || SettleExch.CBOOKTYPECODE == "08" || SettleExch.CBOOKTYPECODE == "46")
                    && tcSource != "HOLDING" && tcSource != "OTHRP" && tcSource != "PHYSICAL")
                {
                    throw new Exception("Details not saved properly. Please check Dp88 for exception already available in session.");
                }
                String tcConnstring = DBConnection.Initconnection(CurrUser, this.gobjCommon, "");
                ftpservertransfer.WebRequestput.Serverfileupload(string.Empty, (bllBase.getDownloadPath() + tcFilename), tcFilename, this.gobjCommon);
                
                gcErrormsg = gobjCommon.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormsg))
                {
                    throw new Exception(gcErrormsg);
                }
                ds = new DataSet();

                string tcPhysicalsettlementfilter2 = tcCashsettlementfilter.Replace("200", "500").Replace("204", "504").Replace("207", "507");


                if (tcDematdetails == "Payout")
                {

                    ds = objPrev.Payoutupload(tnDatasessionid, tcCashsettlementfilter,
                        tcPhysicalsettlementfilter, tcDematsettlementfilter, tcPayinpayoutsettlementfilter, tcExCashsettlementfilter, tcSource, gobjCommon, tcDematdetails,
                        tcFilename, tcFileDirectory, new AldeRia.ldclasslibrary(), tcExchangecode, tcBooktypecode, tnSettlement, tcDepository, tdLedgerupto, tdTransactiondate,
                        tdTransactionplus2date, tdBuyindate, tcPayoutallocation, tcNodeliverysettlementfilter, tnNextsalesdeliveryfirst, tnSettlementtype
                        , tcMainFilename
                        , bllBase.getDownloadPath());
                }
                else if (tcDematdetails == "Payin")
                {
                    ds = objPrev.Payinupload(tnDatasessionid, tcCashsettlementfilter,
                        tcPhysicalsettlementfilter, tcDematsettlementfilter, tcPayinpayoutsettlementfilter, tcExCashsettlementfilter, tcSource, gobjCommon, tcDematdetails,
                        tcFilename, tcFileDirectory, new AldeRia.ldclasslibrary(), tcExchangecode, tcBooktypecode, tnSettlement, tcDepository, tdLedgerupto, tdTransactiondate,
                        tdTransactionplus2date, tdBuyindate, tcPayoutallocation, tcNodeliverysettlementfilter, tnTilldateholding, tdHoldingupto, tnNextsalesdeliveryfirst, tnGrossPayin,
                        tnSettlementtype, tcIgnorePayinpayoutsettlementfilter, tnDp57enabled, tnMultidp, tcOddlotBooktypecode, tnOddlotSettlement, tnAdjustPledgeqty, tdPledgedate, tcMainFilename,
                        bllBase.getDownloadPath(), tcPhysicalsettlementfilter2);
                }


                gcErrormsg = gobjCommon.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormsg))
                {
                    throw new Exception(gcErrormsg);
                }
                else
                {
                    return ds;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(gobjCommon);
            }
        }



        public string CallDematDetails(string tcFilename, ModSettleExchMast Settle, string ccboSource, string ccboInstruction,
            bool DeleteDP89, string tcDematsettlementfilter, string tcmainfilename, string tcOutputlocation)
        {
            string Statusmessage = "Files Loaded Successfully";
            try
            {

                    OracleParameter Firmcode, Financialyear, Exchange, BookType, BookTypecode, Settlementno;
                    OracleParameter GeneratedFilename, Output;
                    OracleTransaction otransaction = null;


                    //Check if its an Inward or Outward Instrcution
                    int irun_mode;

                    if (ccboInstruction == "Payout") { irun_mode = 1; } else { irun_mode = 0; }

                    int Return1s = 0;
                    int Return1e = 0;
                    string gcSql, lcFilename = string.Empty;
                    string lcPath = AppDomain.CurrentDomain.BaseDirectory.ToString() + @"\DOWNLOAD\";
                    DataTable gdtSource = new DataTable();


                    otransaction = gobjCommon.gcConn.BeginTransaction();

                    OracleCommand objcmd = new OracleCommand();
                    objcmd.Parameters.Clear();
                    objcmd.CommandType = CommandType.StoredProcedure;
                    objcmd.Connection = gobjCommon.gcConn;
                    objcmd.Transaction = otransaction;

                    string lcCode = string.Empty;

                    if ((Settle.CBOOKTYPECODE == "44" || Settle.CBOOKTYPECODE == "49" || Settle.CBOOKTYPECODE == "51" || Settle.CBOOKTYPECODE == "41" ||
                        Settle.CBOOKTYPECODE == "02" || Settle.CBOOKTYPECODE == "03" || Settle.CBOOKTYPECODE == "04" || Settle.CBOOKTYPECODE == "05" ||
                        Settle.CBOOKTYPECODE == "06" || Settle.CBOOKTYPECODE == "07" || Settle.CBOOKTYPECODE == "08" || Settle.CBOOKTYPECODE == "46")
                        && ccboSource != "HOLDING" && ccboSource != "OTHRP" && ccboSource != "PHYSICAL")
                    {

                        ftpservertransfer.WebRequestput.Serverfileupload(string.Empty, (bllBase.getDownloadPath() + tcFilename), tcFilename, this.gobjCommon);
                        gcErrormsg = gobjCommon.gcErrormessage;
                        if (ErrorHelper.HasError(gcErrormsg))
                        {
                            throw new Exception(gcErrormsg);
                        }

                        DataTable gdtOperation = new DataTable();
                        using (OracleCommand opcmd = gobjCommon.gcConn.CreateCommand())
                        {
                            opcmd.BindByName = true;
                            opcmd.CommandText = "SELECT COPERATION,CBOOKTYPE FROM EXCSEGMENTMAST WHERE CEXCHANGE = :pc_exchange AND CBOOKTYPECODE = :pc_booktypecode ";
                            opcmd.Parameters.Add("pc_exchange", OracleDbType.Char).Value = Settle.CEXCHANGE;
                            opcmd.Parameters.Add("pc_booktypecode", OracleDbType.Char).Value = Settle.CBOOKTYPECODE;
                            using (OracleDataAdapter opadapter = new OracleDataAdapter(opcmd))
                            {
                                opadapter.Fill(gdtOperation);
                            }
                        }
                        if (gdtOperation != null && gdtOperation.Rows.Count > 0)
                        {
                            Settle.COPERATION = gdtOperation.Rows[0][0].ToString().Trim(); ;
                            Settle.CBOOKTYPE = gdtOperation.Rows[0][1].ToString().Trim();
                        }

                        if (Settle.COPERATION == "DEMAT")
                        {
                            lcCode = "jobs.nmq.dplink_payout_holding";

                        }
                        else
                        {
                            if (ccboInstruction == "Payout") { lcCode = "jobs.nmq.dplink_physicaldelivery"; } else { lcCode = "jobs.nmq.dplink_payout"; }

                        }


                        objcmd.CommandText = lcCode;
                        Firmcode = new OracleParameter("pc_firmcode", OracleDbType.Char, 10);
                        objcmd.Parameters.Add(Firmcode).Value = CurrUser.FirmNumber;

                        Financialyear = new OracleParameter("pc_financialyear", OracleDbType.Char, 10);
                        objcmd.Parameters.Add(Financialyear).Value = CurrUser.FinancialYear;

                        Exchange = new OracleParameter("pc_exchange", OracleDbType.Char, 4);
                        objcmd.Parameters.Add(Exchange).Value = Settle.CEXCHANGE;

                        BookType = new OracleParameter("pc_booktype", OracleDbType.Char, 30);
                        objcmd.Parameters.Add(BookType).Value = Settle.CBOOKTYPE;

                        BookTypecode = new OracleParameter("pc_booktypecode", OracleDbType.Char, 2);
                        objcmd.Parameters.Add(BookTypecode).Value = Settle.CBOOKTYPECODE;

                        Settlementno = new OracleParameter("pn_settlementno", OracleDbType.Int32);
                        objcmd.Parameters.Add(Settlementno).Value = Settle.NSETTLEMENTNO;

                        GeneratedFilename = new OracleParameter("pc_generatedfilename", OracleDbType.Char, 100);
                        objcmd.Parameters.Add(GeneratedFilename).Value = tcFilename;

                        OracleParameter OInformationsource = new OracleParameter("pc_informationsource", OracleDbType.Char, 500);
                        objcmd.Parameters.Add(OInformationsource).Value = tcmainfilename;




                        OracleParameter OOUTPUTLOCATION = new OracleParameter("pc_outputlocation", OracleDbType.Char, 100);
                        objcmd.Parameters.Add(OOUTPUTLOCATION).Value = tcOutputlocation;
                     
                        if (lcCode == "jobs.nmq.dplink_payout_holding")
                        {
                            Output = new OracleParameter("pc_runmode", OracleDbType.Int16);
                            objcmd.Parameters.Add(Output).Value = irun_mode;

                        }


                        objcmd.ExecuteNonQuery();

                        if (ccboInstruction == "Payout")
                        {
                            Statusmessage = "Instruction File Created";
                        }
                        else
                        {
                            Statusmessage = "Files Loaded Successfully";
                        }




                    }
                    else
                    {
                        if (ccboInstruction == "Payin" && ccboSource == "SLIP" && DeleteDP89)
                        {
                            Return1e = 5;
                            Return1s = -5;
                            gcSql = "DELETE FROM DPBAJAJSTATUS WHERE FIRMCODE = :pc_firmcode ";
                            gcSql += tcDematsettlementfilter;
                            gcSql += " AND INSTRUCTION >= " + Return1e + "  AND INSTRUCTION <= " + Return1s + " ";
                            gcSql += " AND COPERATION = 'NSDL'";


                            OracleDataAdapter dataAuda;
                            DataTable SourceTabl;
                            dataAuda = new OracleDataAdapter(gcSql, gobjCommon.gcConn);
                            dataAuda.SelectCommand.Parameters.Add("pc_firmcode", OracleDbType.Varchar2).Value = CurrUser.FirmNumber;
                            SourceTabl = new DataTable();
                            int Result = dataAuda.Fill(SourceTabl);
                            otransaction.Commit();
                        }

                        else if (ccboInstruction == "Payin" && (ccboSource == "PHYSICAL" || ccboSource == "OTHRD" || ccboSource == "HOLDING"))
                        {
                            Return1e = -11;
                            gcSql = "DELETE FROM DPBAJAJSTATUS WHERE FIRMCODE = :pc_firmcode ";
                            gcSql += tcDematsettlementfilter;
                            gcSql += " AND INSTRUCTION = " + Return1e + " ";
                            gcSql += " AND COPERATION = 'NSDL'";


                            OracleDataAdapter dataAuda;
                            DataTable SourceTabl;
                            dataAuda = new OracleDataAdapter(gcSql, gobjCommon.gcConn);
                            dataAuda.SelectCommand.Parameters.Add("pc_firmcode", OracleDbType.Varchar2).Value = CurrUser.FirmNumber;
                            SourceTabl = new DataTable();
                            int Result = dataAuda.Fill(SourceTabl);
                            otransaction.Commit();
                        }

                    }
            }
            finally
            {
                DBConnection.Kill(gobjCommon);
                
            }
            return Statusmessage;

        }


        private void file_Put(string gcLine)
        {
            string fileName = "Clearing485.txt";
            String gcOpFile = bllBase.getDownloadPath() + fileName.ToString().Trim();
            using (StreamWriter w = new StreamWriter(gcOpFile, true))
            {
                w.WriteLine(gcLine);
            }
        }

    }
}
