using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;



namespace DAL
{
	public partial class dalBeneficiarydivallocation
	{
		private Database dbObj;
		private string gcErrorMessage;
		private modUser _CurrUserObj;
		private Ldcommon.ldclasslibrary objLdclasslibrary = null;

		public dalBeneficiarydivallocation(Model.modUser vCurrUserObj)
		{
			objLdclasslibrary = new Ldcommon.ldclasslibrary();
			CurrUserObj = vCurrUserObj;
			DBConnection.Initconnection(CurrUserObj, objLdclasslibrary, "");
			dbObj = DBHelper.GetDatabase(CurrUserObj);
		}

		private Model.modUser CurrUserObj
		{
			get { return _CurrUserObj; }
			set { _CurrUserObj = value; }
		}

		public DataTable getBooktype()
		{
			AldeRia.ldclasslibrary loAlderialibrary = new AldeRia.ldclasslibrary();
			DataTable dt = loAlderialibrary.getbooktypelookup(0,0, "", "", "", "", 0,objLdclasslibrary);
			return dt;
		}

		public System.Data.DataTable getcompanylisttable()
		{
            try
            {
                System.Data.DataTable loDataTable = new System.Data.DataTable();

                AldeRia.ldclasslibrary loAlderialibrary = new AldeRia.ldclasslibrary();
                loDataTable = loAlderialibrary.getcompanylisttable(12, 0, "", "N", "Y", "", objLdclasslibrary);
                gcErrorMessage = objLdclasslibrary.gcErrormessage;

                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }


                return loDataTable;
            }
            finally
            {
                DBConnection.Kill(objLdclasslibrary);
            }
		}

        public System.Data.DataTable GetSearchclientlist(string tcFirmnumber, string tcFiltercond, string tcBranchFilter, string lcSubfilerstring)
        {
            string lcSql = string.Empty;
            string lcFirmnumber = string.Empty;
            string lcFirmnumberShort = string.Empty;
            string lcFiltredcond = string.Empty;
            string lcBranchfilter = string.Empty;

            DbCommand cmd = null;
            DataSet ds = new DataSet();

            if (!string.IsNullOrWhiteSpace(tcFirmnumber))
            {
                lcFirmnumber = " and acctmast.slcode+acctmast.sltype in (" + tcFirmnumber.Replace(@"~", @"','") + ") ";
                lcFirmnumberShort = " and acctshort.slcode+acctshort.sltype in (" + tcFirmnumber.Replace(@"~", @"','") + ")";
            }

            if (!string.IsNullOrWhiteSpace(tcFiltercond))
            {
                if (tcFiltercond.Contains("SB"))
                    lcFiltredcond = " and isnull(acctmast.subbroker,'X') = '" + tcFiltercond.Replace("'", "''") + "' ";
                else if (tcFiltercond.Contains("AG"))
                {
                    lcFiltredcond = " and isnull(acctmast.Upper_Sett_No,'X') = ''";
                }
                else
                    lcFiltredcond = string.Empty;
            }
            else
                lcFiltredcond = string.Empty;

            if (!string.IsNullOrWhiteSpace(tcBranchFilter))
                lcBranchfilter = "and acctmast.branchcode in ( " + tcBranchFilter.Replace(@"~", @"','") + " ) ";

            try
            {
                lcSql = "select acctmast.firmname ,acctmast.slcode,acctmast.sltype,acctmast.address1,";
                lcSql = lcSql + "acctmast.address2,acctmast.address3,acctmast.country,acctmast.pincode, acctmast.categcode,";
                lcSql = lcSql + "acctmast.tds_exempt,acctmast.tds_rate,acctmast.panno,acctmast.tel_no,acctmast.smscode,";
                lcSql = lcSql + "acctmast.branchcode,acctmast.email,acctmast.voucfromdate,acctmast.vouctodate,";
                lcSql = lcSql + "acctshort.shortdesc, acctshort.taxofficecode, ''as 'optdefaultvalue',items as 'Value' from acctmast ";
                lcSql = lcSql + "left outer join branchmas on acctmast.branchcode = branchmas.branchcode ";
                lcSql = lcSql + "left outer join acctshort on (acctmast.slcode = acctshort.slcode and acctmast.sltype = acctshort.sltype ";
                lcSql = lcSql + "and acctshort.financialyear = {^fy}) ";
                if (!CurrUserObj.UserName.Equals("sqladmin"))
                {
                    lcSql = lcSql + "left outer join lduseraccess on (lduseraccess.gcslcode = acctmast.slcode and lduseraccess.gcsltype = acctmast.sltype) ";
                }
                lcSql = lcSql + "where trim(acctmast.sltype) in ('0','1') ";
                lcSql = lcSql + "and isnull(acctmast.tds_exempt,'') <> '4' " + lcFirmnumber + lcFiltredcond + lcSubfilerstring + lcFirmnumberShort + lcBranchfilter;
                if (!CurrUserObj.UserName.Equals("sqladmin"))
                {
                    lcSql = lcSql + "and lduseraccess.gcslcode is not null ";
                    lcSql = lcSql + "and lduseraccess.username = '" + CurrUserObj.UserName.Replace("'", "''") + "' ";
                    lcSql = lcSql + "and lduseraccess.year = '" + CurrUserObj.FinancialYear + "' ";
                }
                lcSql = lcSql + "and acctmast.categcode in ('S','I','N','C','O') ";
                lcSql = lcSql + "order by acctmast.slcode;";

                cmd = dbObj.GetSqlStringCommand(lcSql);
                DBHelper.AddCursor(ref cmd, "curTotalBalance");
                ds = dbObj.ExecuteDataSet(cmd);

                if (ds.Tables[0].Rows.Count == 0)
                {
                    gcErrorMessage = "No Data Found";
                }


            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);

            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return ds.Tables[0];
        }


        public System.Data.DataTable GetSearchtdsclientlist(string tcFirmnumber, string tcFiltercond, string tcBranchFilter, string lcSubfilerstring)
        {
            string lcSql = string.Empty;
            string lcFirmnumber = string.Empty;
            string lcFirmnumberShort = string.Empty;
            string lcFiltredcond = string.Empty;
            string lcBranchfilter = string.Empty;
            string lcRights;

            DbCommand cmd = null;
            DataSet ds = new DataSet();

            if (!string.IsNullOrWhiteSpace(tcFirmnumber))
            {
                lcFirmnumber = " and acctmast.slcode+acctmast.sltype in (" + tcFirmnumber.Replace(@"~", @"','") + ") ";
                lcFirmnumberShort = " and acctshort.slcode+acctshort.sltype in (" + tcFirmnumber.Replace(@"~", @"','") + ")";
            }

            if (!string.IsNullOrWhiteSpace(tcFiltercond))
            {
                if (tcFiltercond.Contains("SB"))
                    lcFiltredcond = " and isnull(acctmast.subbroker,'X') = '" + tcFiltercond.Replace("'", "''") + "' ";
                else if (tcFiltercond.Contains("AG"))
                {
                    lcFiltredcond = " and isnull(acctmast.Upper_Sett_No,'X') = ''";
                }
                else
                    lcFiltredcond = string.Empty;
            }
            else
                lcFiltredcond = string.Empty;

            if (!string.IsNullOrWhiteSpace(tcBranchFilter))
                lcBranchfilter = "and acctmast.branchcode in ( " + tcBranchFilter.Replace(@"~", @"','") + " ) ";

            lcRights = "sqladmin";

            try
            {
                lcSql = "select acctmast.firmname ,acctmast.slcode,acctmast.sltype,acctmast.address1,";
                lcSql = lcSql + "acctmast.address2,acctmast.address3,acctmast.country,acctmast.pincode, acctmast.categcode,";
                lcSql = lcSql + "acctmast.tds_exempt,acctmast.tds_rate,acctmast.panno,acctmast.tel_no,acctmast.smscode,";
                lcSql = lcSql + "acctmast.branchcode,acctmast.email,acctmast.voucfromdate,acctmast.vouctodate,";
                lcSql = lcSql + "acctshort.shortdesc, acctshort.taxofficecode, ''as 'optdefaultvalue',items as 'Value' from acctmast ";
                lcSql = lcSql + "left outer join branchmas on acctmast.branchcode = branchmas.branchcode ";
                lcSql = lcSql + "left outer join acctshort on (acctmast.slcode = acctshort.slcode and acctmast.sltype = acctshort.sltype ";
                lcSql = lcSql + "and acctshort.financialyear = {^fy}) ";
                lcSql = lcSql + "where trim(acctmast.sltype) in ('0','1') ";
                lcSql = lcSql + "and isnull(acctmast.tds_exempt,'') <> '" + lcRights + "' ";
                lcSql = lcSql + "and isnull(acctmast.tds_exempt,'') <> '4' " + lcFirmnumber + lcFiltredcond + lcSubfilerstring + lcFirmnumberShort + lcBranchfilter;
                lcSql = lcSql + "and acctmast.categcode in ('S','I','N','C','O') ";
                lcSql = lcSql + "order by acctmast.slcode;";

                cmd = dbObj.GetSqlStringCommand(lcSql);
                DBHelper.AddCursor(ref cmd, "curTotalBalance");
                ds = dbObj.ExecuteDataSet(cmd);

                if (ds.Tables[0].Rows.Count == 0)
                {
                    gcErrorMessage = "No Data Found";
                }


            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);

            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return ds.Tables[0];
        }



        //fetch grid data
        public System.Data.DataTable getBenDivAllocation(string tcScripcode, DateTime tdTransactiondt, double tnRatepershare, int tnDebitqtyforDiv, string tcxmlfilename, bool tlAllocationbyqty ,int tnAngleselction)
		{
			try
			{
				System.Data.DataTable loDatatable = new System.Data.DataTable();
				CorporateBenefits.DividendAllocation loDivAllocation = new CorporateBenefits.DividendAllocation();

                DateTime ldtDate = DateTime.ParseExact(tdTransactiondt.ToString("dd-MMM-yyyy"), "dd-MMM-yyyy", new CultureInfo("en-gb"));
				loDatatable = loDivAllocation.getBeneficiaryDivAllocation(objLdclasslibrary, tcScripcode, ldtDate, tnRatepershare, tnDebitqtyforDiv, tcxmlfilename, tlAllocationbyqty, tnAngleselction);

				gcErrorMessage = objLdclasslibrary.gcErrormessage;
				if (ErrorHelper.HasError(gcErrorMessage))
				{
					throw new Exception(gcErrorMessage);
				}
				return loDatatable;
			}

			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
			finally
			{
				DBConnection.Kill(objLdclasslibrary);
			}
		}

        // add for JV Export (master table)
        public System.Data.DataTable CorBenDivjvexport(string tcScripcode, string tcScripname, string tcJvnumber, int tnUseseries, string tcDebitaccode, string tcExchCode, string tcNarration1, string tcNarration2, string tcNarration3, string tcNarration4, string tcSeriscode, string tcSeriestag, DateTime tdUpdatedt, DateTime tdJvDate, int tnMarkDebitqty, double tnRatepershare, string tcxmlFileName, string tcFilePath, Boolean tbBeneficiarydiv, Boolean tblScripwisealloc, string tcTdsaccount, double tnTdsrate)
		{
			try
			{
				CorporateBenefits.DividendAllocation loObject = new CorporateBenefits.DividendAllocation();
				DataTable loDatatable = new DataTable();
				loDatatable = loObject.SaveCorpobendivjvexport(objLdclasslibrary, tcScripcode, tcScripname, tcJvnumber, tnUseseries, tcDebitaccode, tcxmlFileName, tcFilePath, tcExchCode, tcNarration1, tcNarration2, tcNarration3, tcNarration4, tcSeriscode, tcSeriestag, tdUpdatedt, tdJvDate, tnMarkDebitqty, tnRatepershare, tbBeneficiarydiv, tblScripwisealloc, tcTdsaccount, tnTdsrate);
				gcErrorMessage = objLdclasslibrary.gcErrormessage;
				if (ErrorHelper.HasError(gcErrorMessage))
				{
					throw new Exception(gcErrorMessage);
				}
				return loDatatable;
			}
			finally
			{
				DBConnection.Kill(objLdclasslibrary);
			}

		}



        public DataTable GetLastseries(string tcSeriescode)
        {
            DataSet ds = new DataSet();
            string lcSql = string.Empty;

            DbCommand cmd = null;

            try
            {
                lcSql = "select top 1 jvnumber from jvexport where TRIM(Scripcode) + TRIM(Recordtype) like ";
                lcSql = lcSql + "'" + objLdclasslibrary.gcFirmnumber + "'" + "+" + "'" + objLdclasslibrary.gcFinancialyear + "'+";
                lcSql = lcSql + "'" + tcSeriescode.PadRight(5, ' ').Replace("'", "''") +  "%" + "'";
                lcSql = lcSql + " order by jvnumber desc;";


                cmd = dbObj.GetSqlStringCommand(lcSql);
                DBHelper.AddCursor(ref cmd, "curTotalBalance");
                ds = dbObj.ExecuteDataSet(cmd);
            }
            catch(Exception ex)
            {
                if (ErrorHelper.HasError(ex.Message, out gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }

            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();

            }


            return ds.Tables[0];
        }

        // For Pool A/c details (Master)
        public System.Data.DataTable getPoolacdetails(string tcScripcode, DateTime tdRecorddate, double tnRatepershare, DateTime tdEnddate)
        {
            try
            {
                System.Data.DataTable loDatatable = new System.Data.DataTable();
                CorporateBenefits.DividendAllocation loDivAllocation = new CorporateBenefits.DividendAllocation();
                loDatatable = loDivAllocation.getPoolDivAllocation(objLdclasslibrary, tcScripcode, tdRecorddate, tnRatepershare, tdEnddate);
                gcErrorMessage = objLdclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }
                return loDatatable;
            }
            finally
            {
                DBConnection.Kill(objLdclasslibrary);
            }
        }




        public System.Data.DataTable getipoallocation(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcDp29file, DateTime tdTransactiondate, string tcFilepath, string tcBackend, string tcBooktype, string tcExchangeOperation,bool IsNsdl)
        {
            System.Data.DataTable dtallocation = new System.Data.DataTable();
            try
            {
                tnDatasessionid = 0;
                AldeRia.ldclasslibrary loAlderialibrary = new AldeRia.ldclasslibrary();
                Ldmasters.ldclasslibrary loLdmasterslibrary = new Ldmasters.ldclasslibrary();
                CorporateBenefits.DividendAllocation loDivAllocation = new CorporateBenefits.DividendAllocation();
                if (IsNsdl)
                    dtallocation = loDivAllocation.IpoNsdlbenfileconversion(tnDatasessionid, tcExchangecode, tcBooktypecode, tnSettlement, objLdclasslibrary, tcDp29file, tdTransactiondate, tcFilepath, "N", tcBooktype, tcExchangeOperation, loAlderialibrary, loLdmasterslibrary); 
                else 
                    dtallocation = loDivAllocation.IpoCdsldp29fileconversion(tnDatasessionid, tcExchangecode, tcBooktypecode, tnSettlement, objLdclasslibrary, tcDp29file, tdTransactiondate, tcFilepath, "N", tcBooktype, tcExchangeOperation, loAlderialibrary, loLdmasterslibrary);
                gcErrorMessage = objLdclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }


                return dtallocation;
            }
            catch (Exception ex)
            {

                if (ErrorHelper.HasError(ex.Message, out gcErrorMessage))
                    throw new Exception(gcErrorMessage);

            }
            finally
            {
                DBConnection.Kill(objLdclasslibrary);
            }

            return dtallocation;

        }


        public string saveiopalloc(string tcExchcode, string tcBooktypecode, int tnSettlement, string tcScripcode, string tcXmlFile, DateTime tdTransactiondt, double tnMarketrate)
        {
            string lcXmlFile = String.Empty;
            try
            {
                string tcCalledFrom = "N";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Dividend Allocation", tcCalledFrom, 2678, "SaveAllocation", "", "",0,true);
                CorporateBenefits.DividendAllocation objLoscaddon = new CorporateBenefits.DividendAllocation();
                lcXmlFile = objLoscaddon.SaveIpoallocation(objLdclasslibrary, tcExchcode, tcBooktypecode, tnSettlement, tcScripcode, tcXmlFile, tdTransactiondt, new AldeRia.ldclasslibrary(),tnMarketrate);
                gcErrorMessage = objLdclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }
                return lcXmlFile;

            }
            catch (Exception ex)
            {

                if (ErrorHelper.HasError(ex.Message, out gcErrorMessage))
                    throw new Exception(gcErrorMessage);

            }
            finally
            {
                DBConnection.Kill(objLdclasslibrary);
            }
            return lcXmlFile;


        }





        //fetch grid data
        public System.Data.DataTable getPoaDivAllocation(string tcScripcode, DateTime tdRecorddate, double tnRatepershare, DateTime tdEnddate, Boolean lbCalledfromBendiv = false)
        {
            try
            {
                System.Data.DataTable loDatatable = new System.Data.DataTable();
                CorporateBenefits.DividendAllocation loDivAllocation = new CorporateBenefits.DividendAllocation();
                loDatatable = loDivAllocation.getPoaDivAllocation(objLdclasslibrary, tcScripcode, tdRecorddate, tnRatepershare, tdEnddate);

                gcErrorMessage = objLdclasslibrary.gcErrormessage;

                if (gcErrorMessage.Trim().IndexOf("No POA accts") > 0 && lbCalledfromBendiv)
                {
                    gcErrorMessage = string.Empty;
                }
                else
                {
                    if (ErrorHelper.HasError(gcErrorMessage))
                    {
                        throw new Exception(gcErrorMessage);
                    }
                }

                return loDatatable;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(objLdclasslibrary);

            }
        }

        public string SavePOAAllocation(string tcXmlfile, DateTime tdRecorddate)
        {
            string lcXmlFile = string.Empty;

            try
            {
                CorporateBenefits.DividendAllocation loPoaDividendAllocation = new CorporateBenefits.DividendAllocation();
                lcXmlFile = loPoaDividendAllocation.SavePoaDivAllocation(objLdclasslibrary, tdRecorddate, tcXmlfile);
                gcErrorMessage = objLdclasslibrary.gcErrormessage;

                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }

                return lcXmlFile;


            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(objLdclasslibrary);
            }

        }

    }
}
