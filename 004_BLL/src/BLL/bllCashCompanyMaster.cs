/*
 * Backs the cash company (scrip) master screen. Each method gets rows through a DAL object built
 * with the current user and maps DataTable rows into Model lists. It turns each list into bytes
 * with Compressor.ExeByte, bundles them in a fixed order with Compressor.AddCollection, and
 * returns the clsZipFile from Compressor.Execute. The view and export paths first record an
 * OptionHistory entry, then query. The update path reads a compressed book-type file from the
 * download folder, deserializes it and hands it to the DAL, turning a reported error into an
 * exception. The user object given to the constructor is the only shared state.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.ServiceModel;
using System.Diagnostics;
using System.Text;

using Model;
using DAL;



#endregion

namespace BLL
{
	/// <summary>
	/// Holds no data between calls apart from the user object, so each public method can be called
	/// on its own in any order.
	/// </summary>
	public class bllCashCompanyMaster : BllDisposable
	{
	
		#region Constructors

		/// <summary>
		/// Hides the backing field from debugger variable windows; the value is still reachable
		/// through CurrUserObj.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Model.modUser m_CurrUserObj;
		/// <summary>
		/// Stores the user without checking it for null. Every DAL object below is built from it,
		/// and FinancialYear and FirmNumber are read from it, so a null user makes those members
		/// throw NullReferenceException.
		/// </summary>
		public bllCashCompanyMaster (Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

		#endregion Constructors

		/// <summary>
		/// Private accessor that every method uses to pass the current user to DAL constructors.
		/// </summary>
		private Model.modUser CurrUserObj
		{
			get { return m_CurrUserObj; }
			set { m_CurrUserObj = value; }
		}
		
		/// <summary>
		/// Returns one packed list of ChargeLabelPair values, one per row of a query built by
		/// DalSQL.GetNewInternalCodeSql, with each row's ccode in Str1.
		/// </summary>
		public clsZipFile GetCashCompanyNewInternalCode() 
		{
			System.Data.DataTable l_dttblCashCompany = new System.Data.DataTable();
			
			// A fixed option code handed to the SQL builder; changing it changes which statement
			// DalSQL builds.
			System.Int32 tcOptionCode = 628848;
			string l_lcSqlStatement = "";
			l_lcSqlStatement += DalSQL.GetNewInternalCodeSql(tcOptionCode);

			l_dttblCashCompany = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(l_lcSqlStatement, true);
			
			List<Model.ChargeLabelPair> ltblldList= new List<Model.ChargeLabelPair>();
			// An empty result table gives an empty list, so the caller always receives one packed
			// collection.
			ltblldList = Select2luMainCodeDTATableSC(l_dttblCashCompany);

			List<ListContainer> listContainerParams = new List<ListContainer>();
					
			listContainerParams = Compressor.AddCollection(new byte[][]{
				                         Compressor.ExeByte(ltblldList)}); 

			// The single-element container is compressed into the clsZipFile returned to the
			// caller.
			return Compressor.Execute(listContainerParams);
		}
		
		/// <summary>
		/// Returns the master rows for a record number or search. The plain view packs master and
		/// detail lists. The PLUS_BOOKTYPE view packs master, details, company book types and all
		/// book types, in that order. vCount and SearchRecNo are filled by whichever DAL view runs.
		/// </summary>
		public clsZipFile GetCashCompanyMasterView(int? vRecordnumber,bool AllRecords,out int vCount,bool SearchRecord,string lcOownCode,string tcOptionType,out int SearchRecNo) 
		{
			System.Data.DataSet i_DTSOut = new System.Data.DataSet();
			
			string lcBookTypeFileName = string.Empty;
			// tcOptionType may carry a second value after the "~~~###~~~" separator. For
			// "ABC~~~###~~~PLUS_BOOKTYPE" the option type becomes "ABC" and the book-type marker
			// "PLUS_BOOKTYPE". Without the separator the array has one element and both values
			// stay as they were. A null tcOptionType throws NullReferenceException here.
			string[] lcOptionParts = tcOptionType.Split(new string[] { "~~~###~~~" }, StringSplitOptions.None);
			// Only the first two parts are used; anything after a second separator is ignored.
			if (lcOptionParts != null && lcOptionParts.Length > 1)
			{
				tcOptionType = lcOptionParts[0];
				lcBookTypeFileName = lcOptionParts[1];
			}
			
			// Builds the statement text that is stored as the option code of the history entry,
			// with tcOptionType spliced into it.
			System.String tcOptionCode = "UPDATE Companies.CASHCOMPANYMASTER SET LUSED = 1 WHERE INTERNALCODE LIKE '%' + " + tcOptionType + "" + " + N'%' ";
			System.String tccbseWhereClause =  "" ;
			System.Int16 tnEntryMode =  29 ;
			// The history entry is written before the view is queried, so it is recorded even if
			// the query later fails.
			new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(tccbseWhereClause, tcOptionCode, tnEntryMode,"", "", "", 0, true, 1);
			
			// The marker from tcOptionType picks which DAL view runs; any value other than
			// "PLUS_BOOKTYPE" falls to the standard master view.
			if(lcBookTypeFileName == "PLUS_BOOKTYPE")
				i_DTSOut = new DAL.dalCashCompanyMaster(CurrUserObj).GetCashCompanyPlusBookTypeView(vRecordnumber,AllRecords, out vCount, SearchRecord,lcOownCode, out SearchRecNo);
			else
				i_DTSOut = new DAL.dalCashCompanyMaster(CurrUserObj).GetCashCompanyMasterView(vRecordnumber,AllRecords, out vCount, SearchRecord,lcOownCode, out SearchRecNo);
			
			List<Model.GetCashCompanyMaster> ltblCashCompanyMaster= new List<Model.GetCashCompanyMaster>();
			// The first table is always mapped. If the DAL returns a DataSet with no tables,
			// Tables[0] throws IndexOutOfRangeException.
			ltblCashCompanyMaster = FillCashCompanyMasterTableSC(i_DTSOut.Tables[0]);
			
			// Both lists stay null unless the expected extra tables are present, and are still
			// packed in their slots so the positions of later lists do not shift.
			List<Model.GetCashCompanyDetails> ltblCashCompanyDetails = null;
			List<Model.CompanyBookTypSC> lCompanyBookTypSC = null;
			List<ListContainer> listContainerParams = new List<ListContainer>();
			
			if(lcBookTypeFileName == "PLUS_BOOKTYPE")
			{
				// Details and company book types are read only when exactly three tables come
				// back. Any other count leaves both null.
				if(i_DTSOut.Tables.Count == 3)
				{
					ltblCashCompanyDetails = FillCashCompanyDetailsTableSC(i_DTSOut.Tables[1]);
					lCompanyBookTypSC = FillCompanyBooktypeSCTableSC(i_DTSOut.Tables[2]);
				}
				
				// Direction 2 makes GetExchangeDetails return a DataSet whose second table holds
				// the book-type list used below.
				int tnDirection = 2;
				System.Data.DataSet SchemeDataSet= new DAL.dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0, tnDirection);
				
				List<Booktype> lBooktype = BLL.bllCommon.FillBooktypeSC(SchemeDataSet.Tables[1]);
				
				// Order is master, details, company book types, all book types; the receiver sees
				// the lists in this order.
				listContainerParams = Compressor.AddCollection(new byte[][]{
				                         Compressor.ExeByte(ltblCashCompanyMaster),Compressor.ExeByte(ltblCashCompanyDetails), Compressor.ExeByte(lCompanyBookTypSC),Compressor.ExeByte(lBooktype) });
			}
			else
			{
				// In the standard view, details are mapped only when exactly two tables are
				// returned.
				if(i_DTSOut.Tables.Count == 2)
					ltblCashCompanyDetails = FillCashCompanyDetailsTableSC(i_DTSOut.Tables[1]);
				
				listContainerParams = Compressor.AddCollection(new byte[][]{
				                         Compressor.ExeByte(ltblCashCompanyMaster),Compressor.ExeByte(ltblCashCompanyDetails)});
			}
			return Compressor.Execute(listContainerParams);
		}
		
		/// <summary>
		/// Maps book-type rows into CompanyBookTypSC values. Every column read through the row
		/// indexer must exist, or DataRow throws ArgumentException. cwapoperation and
		/// cMutualfundcode go through BLLConverter.GetString. cbookequalbrokerage is optional and
		/// defaults to an empty string when the column is absent.
		/// </summary>
		private List<Model.CompanyBookTypSC> FillCompanyBooktypeSCTableSC(DataTable StkarbeDataTable)
		{
			
			List<Model.CompanyBookTypSC> ltblCompanyBooktypeSC = null; 
			// After mapping, rows are sorted by the exchange code joined to the book type with the
			// default string comparer. An exchange "X1" with book type "B" sorts under the key
			// "X1B".
			ltblCompanyBooktypeSC = (from x in StkarbeDataTable.Rows.Cast<DataRow>()
			                         select new Model.CompanyBookTypSC()
			                         {
			                         	// nbooksexist is the only column converted to an integer
			                         	// here; every other field is read as a string.
			                         	cScripcode = bllBase.String(x["cscripcode"],true),
			                         	cInternalcode = bllBase.String(x["CINTERNALCODE"],true),
			                         	cExchcode = bllBase.String(x["cexchcode"],true),
			                         	cOperation = bllBase.String(x["cOperation"],true),
			                         	cBooktypecode = bllBase.String(x["cbooktypecode"],true),
			                         	cBooktype = bllBase.String(x["cbooktype"],true),
			                         	
			                         	nBookexist = bllBase.Int32(x["nbooksexist"]),
			                         	cBrokshortbooktypecode = bllBase.String(x["cbrokshortbooktypecode"],true),
			                         	cBrokbooktype = bllBase.String(x["cbrokbooktype"],true),
			                         	cCategory = bllBase.String(x["ccategory"],true),
			                         	
			                         	cMarkettype = bllBase.String(x["cMarkettype"],true),
			                         	cStkcode = bllBase.String(x["cstkcode"],true),
			                         	cSymbol  = bllBase.String(x["CSYMBOL"],true),
			                         	cSeries  = bllBase.String(x["CSERIES"],true),
			                         	
			                         	cWapoperation = BLLConverter.GetString(x, "cwapoperation"),
										cMutualfundcode = BLLConverter.GetString(x, "cMutualfundcode"),                         	
			                         	cbookequalbrokerage = StkarbeDataTable.Columns.Contains("cbookequalbrokerage") ? bllBase.String(x["cbookequalbrokerage"],true) : string.Empty,
			                         }).OrderBy(x => x.cExchcode + x.cBooktype).ToList();

			// An empty table yields an empty list, never null.
			return ltblCompanyBooktypeSC;
		}
		

		
		/// <summary>
		/// Turns each row's ccode into a ChargeLabelPair with only Str1 set. A missing ccode column
		/// throws ArgumentException from the row indexer.
		/// </summary>
		private List<Model.ChargeLabelPair> Select2luMainCodeDTATableSC(DataTable StkarbeDataTable)
		{

			List<Model.ChargeLabelPair> ltblId = null; 
			
			try
			{
				ltblId = (from x in StkarbeDataTable.Rows.Cast<DataRow>()
		                      select new Model.ChargeLabelPair()
		                      {
		                         Str1=bllBase.String(x["ccode"],true),
		                      }).ToList();
			}
			catch(Exception ex)
			{
				// The catch only rethrows, so a column or conversion error reaches the caller as
				// the same exception object.
				throw ex;
			}
			
			return ltblId;
		}
		
		/// <summary>
		/// Maps master rows into GetCashCompanyMaster values. Columns guarded by Columns.Contains
		/// are optional and default to "" or 0. All others must exist in the table or the row
		/// indexer throws ArgumentException, which the catch passes on. ccompanycode and cshortname
		/// are read with StringWithoutTrim instead of bllBase.String.
		/// </summary>
		private List<Model.GetCashCompanyMaster> FillCashCompanyMasterTableSC(DataTable StkarbeDataTable)
		{
			
			List<Model.GetCashCompanyMaster> ltblCashCompanyMaster = null; 
			try
			{
				ltblCashCompanyMaster = (from x in StkarbeDataTable.Rows.Cast<DataRow>()
		                      select new Model.GetCashCompanyMaster()
		                      {
		                         // DIVIDEND, RIGHTSRATE and PREMIUM are rounded to two places with
		                         // Math.Round, so 12.3456 becomes 12.35. HAIRCUT goes through
		                         // Format2Number. INACTIVE and DPINACTIVE are YES only when the
		                         // flag equals 1. CEQUITYORIENTED and CNIFITYSCRIP invert their
		                         // source: a value equal to LDProcedures.YES_REPORT gives NO, and
		                         // anything else gives YES. EQUITYORIENTED and NIFITYSCRIP keep
		                         // the raw text.
		                         COMPANYNAME = bllBase.String(x["ccompanyname"],true),
  								COMPANYCODE = bllBase.StringWithoutTrim(x["ccompanycode"],true),
		                         CSHORTNAME = StkarbeDataTable.Columns.Contains("cshortname") ? bllBase.StringWithoutTrim(x["cshortname"],true): "",
		                         INTERNALCODE = bllBase.String(x["CINTERNALCODE"],true),
		                     	 CBSECODE = StkarbeDataTable.Columns.Contains("CSCODE") ? bllBase.String(x["CSCODE"],true) : "",
		                        CNSECODE = StkarbeDataTable.Columns.Contains("CNSECODE") ? bllBase.String(x["CNSECODE"],true) : "",
		                        CNSESERIES = StkarbeDataTable.Columns.Contains("CNSESERIES") ? bllBase.String(x["CNSESERIES"],true):"",
		                        CISINCODE = BLLConverter.GetString(x,"CISINCODE"),
		                        ISSUESIZE =bllBase.Double(x["nissuesize"]),
		                        FACEVALUE =bllBase.Double(x["FACEVALUE"]),
		                        MARKETLOT =bllBase.Double(x["nmarketlot"]) ,
		                        BOOKDATE = bllBase.DateTime(x["BOOKDATE"]),
		                        RECORDDATE = bllBase.DateTime(x["DRECORDDATE"]),
		                        CUTDATE = bllBase.DateTime(x["DCUTDATE"]),
		                        DIVIDEND = Math.Round(bllBase.Double(x["NDIVIDEND"]),2),
		                        RIGHTS1 = bllBase.Double(x["NRIGHTS1"]) ,
		                        RIGHTS2 = bllBase.Double(x["NRIGHTS2"]),
		                        RIGHTSRATE =Math.Round( bllBase.Double(x["NRIGHTSRATE"]),2),
		                        BONUSRATIO1 = bllBase.Double(x["NBONUSRATIO1"]),
		                        BONUSRATIO2 =bllBase.Double(x["NBONUSRATIO2"]),
		                        PREMIUM =Math.Round(bllBase.Double(x["NPREMIUM"]),2),
		                        NSECTOR = bllBase.String(x["nsector"],true),
		                        CSECTOR =bllBase.String(x["CSECTOR"],true),
		                        COMPULSORYDEMAT =bllBase.String(x["ccompulsorydemat"],true),
		                        HAIRCUT =Format2Number(bllBase.Double(x["NHAIRCUT"]),4),
		                        VALFACTOR = bllBase.Double(x["nvalfactor"]),
		                        BLOOMBERGCODE =bllBase.String(x["cbloombergcode"],true),
		                        CUSIPCODE =bllBase.String(x["CUSIPCODE"],true),
		                        SEEDOLCODE =bllBase.String(x["SEEDOLCODE"],true),
		                        REUTERSCODE =bllBase.String(x["REUTERSCODE"],true),
		                        INACTIVE= bllBase.Double(x["LINACTIVE"])==1 ?  LDProcedures.YES : LDProcedures.NO,
		                        DPINACTIVE = bllBase.Double(x["LDPINACTIVE"])==1 ? LDProcedures.YES: LDProcedures.NO,
		                        ANALYSTCODE= bllBase.String(x["CANALYSTCODE"],true),
		                        ANALYSTNAME = bllBase.String(x["cAnalystname"],true),
		                        NBFCELIGIBLE= bllBase.String(x["NSLCLNBFC"],true),
		                        
		                        EXCLUDESTT =bllBase.String(x["lexcludestt"],true),
		                        NBFCRATIO = bllBase.Double(x["nNbfcratio"]),
		                        MAXLIMIT = bllBase.Double(x["nmaxlimit"]),
		                        EQUITYORIENTED = bllBase.String(x["cequityoriented"],true),
		                        CEQUITYORIENTED = bllBase.String(x["cequityoriented"],true) ==LDProcedures.YES_REPORT ? LDProcedures.NO : LDProcedures.YES,
		                        NIFITYSCRIP = bllBase.String(x["ciftyscrip"],true),
		                        CNIFITYSCRIP = bllBase.String(x["ciftyscrip"],true) == LDProcedures.YES_REPORT ? LDProcedures.NO : LDProcedures.YES,
		                        NIFITYSVALFACTOR = bllBase.String(x["nIFTYSValfact"],true),
                                NRECORDNO = bllBase.Int32(x["RECORDNO"]),   
								BONDCOMPANYSTAMP = StkarbeDataTable.Columns.Contains("cBondCompanyStamp") ? (bllBase.String(x["cBondCompanyStamp"],true) ?? "") :""
		                    ,LNEXCHANGESCRIP = bllBase.Int32(x["lnexchangescrip"]),   
                            LNDPSCRIP =  bllBase.Int32(x["lndpscrip"]),
                            CSCRIPTYPE = bllBase.String(x["cscriptype"],true),
                            CCLEARINGCODE = StkarbeDataTable.Columns.Contains("cclearingcode") ? bllBase.String(x["cclearingcode"],true) : "", 
                            LNGILTSCRIP = StkarbeDataTable.Columns.Contains("lngiltscrip") ? bllBase.Int32(x["lngiltscrip"]) : 0, 
                            LNRIGHTSSCRIP = StkarbeDataTable.Columns.Contains("lnrightsscrip") ? bllBase.Int32(x["lnrightsscrip"]) : 0, 
                            nexcludestamp = StkarbeDataTable.Columns.Contains("nExcludeStamp") ? bllBase.Int32(x["nExcludeStamp"]) : 0,
                            nMtfValFact = bllBase.Double(x["nMtfVal_Fact"]), 
                            NCASHAPPROVEDSCRIP = StkarbeDataTable.Columns.Contains("ncashapprovedscrip") ? bllBase.Int32(x["ncashapprovedscrip"]) : 0, 
                            NT1SCRIP = StkarbeDataTable.Columns.Contains("nt1scrip") ? bllBase.Int32(x["nt1scrip"]) : 0,                        
                            NWARRANTSCRIP = StkarbeDataTable.Columns.Contains("nwarrantscrip") ? bllBase.Int32(x["nwarrantscrip"]) : 0, 
	                        NNONTRDMFSCRIP = StkarbeDataTable.Columns.Contains("nnontrdmfscrip") ? bllBase.Int32(x["nnontrdmfscrip"]) : 0,
		                    CCASHBLOOMBERGCODE = BLLConverter.GetString(x, "ccashbloombergcode"),
		                    NGOVTSECTBILLS =  StkarbeDataTable.Columns.Contains("NGOVTSECTBILLS") ? bllBase.Int32(x["NGOVTSECTBILLS"]) : 0,            
                            NSPLMTFVALFACTOR = bllBase.Double(x["NSPLMTFVALFACTOR"]),       
                            
                           NETFSCRIP = StkarbeDataTable.Columns.Contains("NETFSCRIP") ? bllBase.Int32(x["NETFSCRIP"]) : 0,
                           NLIQUIDETFSCRIP = StkarbeDataTable.Columns.Contains("NLIQUIDETFSCRIP") ? bllBase.Int32(x["NLIQUIDETFSCRIP"]) : 0,

		                     }).ToList();
			}
			catch(Exception ex)
			{
				// Rethrows unchanged; no partial list is returned when any row fails to map.
				throw ex;
			}
			return ltblCashCompanyMaster;
		}
		
		/// <summary>
		/// Maps search rows into GetCashCompanySearch values. Every text column is optional, so
		/// each search query can return a different column set, and missing fields become "".
		/// BLLConverter reads code, name, internal code, demat flag and symbol without trimming, so
		/// the space padding added in the BSECCode query stays in the values.
		/// </summary>
		private List<Model.GetCashCompanySearch> FillCashCompanyMasterSearchTableSC(DataTable StkarbeDataTable)
		{
			
			List<Model.GetCashCompanySearch> ltblCashCompanyMaster = null; 
			try
			{
				ltblCashCompanyMaster = (from x in StkarbeDataTable.Rows.Cast<DataRow>()
		                      select new Model.GetCashCompanySearch()
		                      {
		                      	// CINSTRUMENT comes from csciptype, INSTRUTYPE from nsciptype and
		                      	// CEXPIRYDAY from NEXPIRYDAY, all through BLLConverter.GetString.
		                      	// EXPIRYDATE comes from DEXPIRYDATE through
		                      	// BLLConverter.GetDateTime.
		                      	COMPANYCODE =  StkarbeDataTable.Columns.Contains("ccompanycode")? BLLConverter.GetStringWithoutTrim(x,"ccompanycode"): "",
				    			COMPANYNAME = StkarbeDataTable.Columns.Contains("ccompanyname")? BLLConverter.GetStringWithoutTrim(x,"ccompanyname"): "",
				    			INTERNALCODE =StkarbeDataTable.Columns.Contains("CINTERNALCODE")? BLLConverter.GetStringWithoutTrim(x,"CINTERNALCODE"): "",
		                		COMPULSORYDEMAT = StkarbeDataTable.Columns.Contains("ccompulsorydemat")? BLLConverter.GetStringWithoutTrim(x,"ccompulsorydemat"): "",
		                        EXPIRYDATE = BLLConverter.GetDateTime(x,"DEXPIRYDATE"),
		                        SYMBOL = StkarbeDataTable.Columns.Contains("csymbol")?BLLConverter.GetStringWithoutTrim(x,"csymbol"): "",
		                        CBSECODE = StkarbeDataTable.Columns.Contains("CSCODE") ? bllBase.String(x["CSCODE"],true) : "",
		                        CNSECODE = StkarbeDataTable.Columns.Contains("CNSECODE") ? bllBase.String(x["CNSECODE"],true) : "",
		                        CNSESERIES = StkarbeDataTable.Columns.Contains("CNSESERIES") ? bllBase.String(x["CNSESERIES"],true):"",
		                        CINSTRUMENT =BLLConverter.GetString(x,"csciptype"),
		                        INSTRUTYPE =BLLConverter.GetString(x,"nsciptype"),
		                        CEXPIRYDAY =BLLConverter.GetString(x,"NEXPIRYDAY"),
								CISINCODE = BLLConverter.GetString(x,"CISINCODE")
		                        
		                         }).ToList();
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return ltblCashCompanyMaster;
		}
		
		
		/// <summary>
		/// Formats the value with the "0.00" pattern and parses it back with bllBase.Double, so
		/// 0.12345 becomes "0.12" and then 0.12. The pattern uses the current culture's decimal
		/// separator.
		/// </summary>
		public static double Format2Number(double value, int Digit)
		{
			return bllBase.Double((value.ToString("0.00")));
		}
		
		/// <summary>
		/// Maps detail rows, one per exchange listing of a company. Both SEGMENTPERMITTED and
		/// MARKETTYPE take the csegmentpermitted column. DOLDRECORD is read as text, not as a date.
		/// Apart from the two BLLConverter fields, every column must exist.
		/// </summary>
		private List<Model.GetCashCompanyDetails> FillCashCompanyDetailsTableSC(DataTable StkarbeDataTable)
		{
			
			List<Model.GetCashCompanyDetails> ltblCashCompanyDetail = null; 
			try
			{
				ltblCashCompanyDetail = (from x in StkarbeDataTable.Rows.Cast<DataRow>()
		                      select new Model.GetCashCompanyDetails()
		                      {
		                    	 INTERNALCODE=bllBase.String(x["CINTERNALCODE"],true),
		                         EXCHANGE=bllBase.String(x["cexchcode"],true),
		                         STKCODE=bllBase.String(x["cstkcode"],true),
		                         SYMBOL=bllBase.String(x["CSYMBOL"],true),
		                         SERIES=bllBase.String(x["CSERIES"],true),
		                         
		                         cMutualfundcode = BLLConverter.GetString(x,"cMutualfundcode"),
		                         cWapoperation = BLLConverter.GetString(x,"cwapoperation"),
		                         
		                         OLDSTKCODE=bllBase.String(x["COLDSTKCODE"],true),
		                         OLDSYMBOL=bllBase.String(x["COLDSYMBOL"],true),
		                         OLDSERIES=bllBase.String(x["COLDSERIES"],true),
		                         OLDRECORD=bllBase.String(x["DOLDRECORD"],true),
		                         CODETYPE=bllBase.String(x["CCODETYPE"],true),
		                         SEGMENTPERMITTED=bllBase.String(x["csegmentpermitted"],true),
		                         MARKETTYPE=bllBase.String(x["csegmentpermitted"],true),
		                         }).ToList();
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return ltblCashCompanyDetail;
		}
		
		/// <summary>
		/// Builds detail entries that carry only exchange, code type, segment and wap operation
		/// from the row. Every company-specific field is set to an empty string.
		/// </summary>
		private List<Model.GetCashCompanyDetails> FillExchangeDetailsTableSC(DataTable StkarbeDataTable)
		{
			
			List<Model.GetCashCompanyDetails> ltblExchangeDetail = null; 
			try
			{
				ltblExchangeDetail = (from x in StkarbeDataTable.Rows.Cast<DataRow>()
		                      select new Model.GetCashCompanyDetails()
		                      {
		                         // The ?? "" turns a null from bllBase.String into an empty
		                         // string, so these fields are never null in the result.
		                         EXCHANGE=bllBase.String(x["cexchcode"],true) ?? "",
		                         INTERNALCODE="",
		                         SERIES="",
		                         STKCODE="",
		                         SYMBOL="",
		                         OLDSERIES="",
		                         OLDSTKCODE="",
		                         OLDSYMBOL="",
		                         OLDRECORD="",
		                         cMutualfundcode = "",
		                         cWapoperation = BLLConverter.GetString(x,"cwapoperation"),
		                         CODETYPE=bllBase.String(x["CCODETYPE"],true) ?? "",
		                         SEGMENTPERMITTED=bllBase.String(x["csegmentpermitted"],true) ?? "",
		                         MARKETTYPE=bllBase.String(x["csegmentpermitted"],true) ?? "",
		                         }).ToList();
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return ltblExchangeDetail;
		}
		
		/// <summary>
		/// Loads the lookups the master screen needs and packs sector lookup, analyst master,
		/// exchange details and scrip book types, in that order. RoleButton returns the role check
		/// result for the "Scrip Parameters" form.
		/// </summary>
		public clsZipFile GetCashCompanyMasterDetails(out string[]  RoleButton)
		{

			System.Data.DataSet i_DTSOut = null;
			System.Data.DataTable i_dttblCash= null;
			bllCommon fromxmlpartycode = new bllCommon();
			int tnDirection = 1;
			int p_IntOutput = 0;
			string p_OutputType = string.Empty;
            string lcstrFilter = string.Empty;
			string tcCategory = string.Empty;
			// An out parameter must be assigned before return; it is set to null first and then
			// replaced by the role check.
			RoleButton = null;
 
			// The role check runs before any lookup, so its result is returned whatever the
			// lookups yield.
			RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("Scrip Parameters",DALProcedures.NEWFORMNAME,null);

			// Direction 1 with empty filters asks for the full sector list; the same arguments are
			// reused for the analyst master below.
			i_dttblCash = new DAL.dalLDClassLibrary(CurrUserObj).getSectorlookup(tnDirection, p_IntOutput, 
						                                              "",string.Empty,p_OutputType,lcstrFilter);
				       List<Model.GetSectorLookup> Getsector = BLL.bllCommon.FillGetSectorLookupTableSC(i_dttblCash);
				       
					
			i_dttblCash= new DAL.dalLDClassLibrary(CurrUserObj).getAnalystmaster(tnDirection, p_IntOutput,
						                                              string.Empty,tcCategory,p_OutputType,lcstrFilter);
				      	 List<Model.GetAnalystmaster> Getanalyst = BLL.bllCommon.FillGetAnalystmasterTableSC(i_dttblCash);
				     
			// The direction variable is switched to 2 only after both lookups, so
			// GetExchangeDetails gets 2 while the earlier calls got 1.
			tnDirection = 2;	      	 
			i_DTSOut= new DAL.dalLDClassLibrary(CurrUserObj).GetExchangeDetails(p_IntOutput, tnDirection);
			
			// The first table of the exchange DataSet is mapped into exchange-only detail entries.
			List<Model.GetCashCompanyDetails> fromschemecode = FillExchangeDetailsTableSC(i_DTSOut.Tables[0]);
			List<Model.Booktype> fromfirmId = BLL.bllCommon.FillBooktypeSC(i_DTSOut.Tables[1]);
			// An empty code with option 1 fetches scrip book types, mapped and sorted by
			// FillCompanyBooktypeSCTableSC.
			i_dttblCash= new DAL.dalCompBookTyp(CurrUserObj).getScripexbooktype(string.Empty, 1);
			List<Model.CompanyBookTypSC> lSecuritytypeSC = FillCompanyBooktypeSCTableSC(i_dttblCash);
			
			List<ListContainer> listContainerParams = new List<ListContainer>();
					
			listContainerParams = Compressor.AddCollection(new byte[][]{
				                         Compressor.ExeByte(Getsector),Compressor.ExeByte(Getanalyst),
				                         Compressor.ExeByte(fromschemecode),
				                         Compressor.ExeByte(lSecuritytypeSC)});
			return Compressor.Execute(listContainerParams);

		}

		/// <summary>
		/// lcSearchstring picks the source. "Instrument" calls GetInstrument. "MARKETTYPE" and
		/// "Analystname" query a firm-filtered table. "BSECCode" runs a long UNION. Any other
		/// value, null or empty included, runs the CR union. lcSubString is appended as SQL text,
		/// so it must start with its own whitespace.
		/// </summary>
		public clsZipFile SearchCashCompanyMaster(string lcSearchstring,string lcSubString)
		{
			System.Data.DataTable i_dttblcash = null;
			
			// Substring(0, 4) throws ArgumentOutOfRangeException when FinancialYear is shorter
			// than four characters, and Int32.Parse throws FormatException when those characters
			// are not digits.
			int llyear = Int32.Parse(CurrUserObj.FinancialYear.Substring(0, 4));
			string lcCommandText = "";
			
			// Matching is exact and case-sensitive, so "instrument" falls through to the final
			// branch.
			if (!string.IsNullOrEmpty(lcSearchstring) && lcSearchstring == "Instrument")
			{
				i_dttblcash = new DAL.dalLDClassLibrary(CurrUserObj).GetInstrument(97,0,"","",lcSubString, "CashCompany");
			}
			else if (!string.IsNullOrEmpty(lcSearchstring) && lcSearchstring == "MARKETTYPE")
			{
				lcCommandText = "";
				// Without a GROUP BY from lcSubString, the MAX aggregates collapse the result to a
				// single row.
				lcCommandText += "Select MAX(CCode)CCode,MAX(CMarketType)CMarketType,MAX(CMarketDescription)CMarketDescription from Length";
				lcCommandText += " where FirmCode=" + CurrUserObj.FirmNumber + "";
				// Appending a null lcSubString adds nothing in C#, so a null filter leaves the
				// statement unchanged.
				lcCommandText += lcSubString;
				i_dttblcash = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcCommandText, true);
			}
			else if (lcSearchstring == "Analystname")
			{
				// The filter is inserted before GROUP BY, so it must continue the WHERE clause,
				// for example " AND CCODE LIKE 'A%'". The GROUP BY then returns one row per code.
				lcCommandText = "SELECT MAX(CCODE)AS CCODE,MAX(CANALYSTNAME)AS CANALYSTNAME FROM Length where FirmCode=" + CurrUserObj.FirmNumber + "";
				if (!string.IsNullOrWhiteSpace(lcSubString))
					lcCommandText +=  lcSubString;
				lcCommandText +=  " GROUP BY CCODE";
				i_dttblcash = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcCommandText, true);
			}
			else
			{
				// Reached for any value other than the three names above; every value except
				// "BSECCode", including null and empty, takes the first query.
				if (string.IsNullOrEmpty(lcSearchstring) ||  lcSearchstring != "BSECCode")
				{
					lcCommandText = "";
					lcCommandText += "select ";
					lcCommandText += "CR.ccompanycode ";
					lcCommandText += "CR.ccompanyname ";
					lcCommandText += "CR.CINTERNALCODE ";
					lcCommandText += "CR.ccompulsorydemat ";
					lcCommandText += "CR.DCUTDATE ";	
					lcCommandText += "CR.csymbol ";
					lcCommandText += "CR.CSCODE ";
					lcCommandText += "CR.cCommonfield ";
					lcCommandText += "CR.csciptype ";
					lcCommandText += "CR.nsciptype ";
					lcCommandText += "CR.NEXPIRYDAY ";
					lcCommandText += "CR.CISINCODE ";
					
					// The SELECT branches are wrapped in a derived table aliased CR so that one
					// filter and one ORDER BY apply to all of them. Each branch must keep the same
					// column count and order.
					lcCommandText +=  " from ( ";
					lcCommandText += " Select ";
					lcCommandText += "''ccompanycode ";
					lcCommandText += "''ccompanyname ";
					lcCommandText += "CINTERNALCODE ";
					lcCommandText += "ccompulsorydemat ";
					lcCommandText += "DCUTDATE ";
					lcCommandText += "csymbol ";
					lcCommandText += "CSCODE ";
					lcCommandText += "CSCODE as cCommonfield ";
					lcCommandText += "csciptype ";
					lcCommandText += "nsciptype ";
					lcCommandText += "NEXPIRYDAY ";
					lcCommandText += "CISINCODE ";
					lcCommandText += " Union all ";
					lcCommandText += " Select ";
					lcCommandText += "''ccompanycode ";
					lcCommandText += "''ccompanyname ";
					lcCommandText += "CINTERNALCODE ";
					lcCommandText += "ccompulsorydemat ";
					lcCommandText += "DCUTDATE ";
					lcCommandText += "csymbol ";
					lcCommandText += "'' ";
					lcCommandText += "CNSECODE as cCommonfield ";
					lcCommandText += "csciptype ";
					lcCommandText += "nsciptype ";
					lcCommandText += "NEXPIRYDAY ";
					lcCommandText += "CISINCODE ";
					lcCommandText += " Union all ";
					lcCommandText += " Select ";
					lcCommandText += "ccompanycode ";
					lcCommandText += "ccompanyname ";
					lcCommandText += "C.CINTERNALCODE ";
					lcCommandText += "ccompulsorydemat ";
					lcCommandText += "DCUTDATE ";
					lcCommandText += "csymbol ";
					lcCommandText += "''CSCODE ";
					lcCommandText += "''CNSECODE as cCommonfield ";
					lcCommandText += "csciptype ";
					lcCommandText += "nsciptype ";
					lcCommandText += "NEXPIRYDAY ";
					lcCommandText += "CISINCODE ";
					// Company rows are limited to internal codes that also appear in the joined
					// table.
					lcCommandText += " from Companies.CASHCOMPANYMASTER C inner join Scristkarbe$FirmName S On C.CINTERNALCODE=S.CINTERNALCODE";
					lcCommandText += " Union all ";
					lcCommandText += " Select ";
					lcCommandText += "ccompanycode ";
					lcCommandText += "ccompanyname ";
					lcCommandText += "C.CINTERNALCODE ";
					lcCommandText += "ccompulsorydemat ";
					lcCommandText += "DCUTDATE ";
					lcCommandText += "csymbol ";
					lcCommandText += "''CSCODE ";
					lcCommandText += "''CNSECODE as cCommonfield ";
					lcCommandText += "csciptype ";
					lcCommandText += "nsciptype ";
					lcCommandText += "NEXPIRYDAY ";
					lcCommandText += "CISINCODE ";
					lcCommandText += " from XL_Registry.dbo.LogCASHCOMPANYMASTER C inner join Scristkarbe$FirmName S On C.CINTERNALCODE=S.CINTERNALCODE";
					lcCommandText +=  " Union all";
					lcCommandText +=  " Select";
					lcCommandText +=  "''ccompanycode";
					lcCommandText +=  "''ccompanyname";
					lcCommandText +=  "CINTERNALCODE";
					lcCommandText +=  "ccompulsorydemat";
					lcCommandText +=  "DCUTDATE";
					lcCommandText +=  "csymbol";
					lcCommandText +=  "CM.CSCODE";
					lcCommandText +=  "CM.CSCODE as cCommonfield";
					lcCommandText +=  "CM.csciptype";
					lcCommandText +=  "CM.nsciptype";
					lcCommandText +=  "CM.NEXPIRYDAY,";
					lcCommandText +=  "CM.CISINCODE";
					// The firm number becomes part of the table name, so FirmNumber 3 gives
					// ScripMaster$3 and scripmap$3.
					lcCommandText +=  " from ScripMaster$"+CurrUserObj.FirmNumber+" CM Inner Join scripmap$"+CurrUserObj.FirmNumber+" CS On CM.cscode=Cs.cscode where CM.nsciptype=2";
					lcCommandText +=  " Union ALL";
					lcCommandText +=  " Select";
					lcCommandText +=  "''ccompanycode";
					lcCommandText +=  "''ccompanyname";
					lcCommandText +=  "CINTERNALCODE";
					lcCommandText +=  "ccompulsorydemat";
					lcCommandText +=  "DCUTDATE";
					lcCommandText +=  "csymbol";
					lcCommandText +=  "CM.CSCODE";
					lcCommandText +=  "CM.CSCODE as cCommonfield";
					lcCommandText +=  "CM.csciptype";
					lcCommandText +=  "CM.nsciptype";
					lcCommandText +=  "CM.NEXPIRYDAY";
					lcCommandText +=  "CM.CISINCODE";
					// The closing parenthesis and alias end the derived table; the filter and
					// ordering appended next refer to CR.
					lcCommandText +=  " from XL_Registry.dbo.LogscripMaster$"+CurrUserObj.FirmNumber+" CM Inner Join scripmap$"+CurrUserObj.FirmNumber+" CS On CM.cscode=Cs.cscode where CM.nsciptype=2)CR";
					
					// Filters written against the alias "cif." are rewritten to "CR.", so " where
					// cif.csymbol like 'A%'" becomes " where CR.csymbol like 'A%'". Every
					// occurrence is replaced.
					if (!string.IsNullOrWhiteSpace(lcSubString))
						lcCommandText +=  lcSubString.Replace("cif.","CR.");
						
					// ORDER BY comes after the filter, so lcSubString must not contain its own
					// ORDER BY.
					lcCommandText +=  " order by CR.ccompanycode";
					i_dttblcash = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcCommandText, true);
				}
				else
				{
					// The BSECCode query joins its branches with plain UNION, which drops
					// duplicate rows across branches.
					lcCommandText = "";
					
					lcCommandText += "Select ";
						lcCommandText += "ccompanycode ";
						lcCommandText += ",ccompanyname ";
						lcCommandText += ",CINTERNALCODE ";
						lcCommandText += ",ccompulsorydemat ";
						lcCommandText += ",DCUTDATE ";
						lcCommandText += ",csymbol ";
						lcCommandText += ",CSCODE ";
						
						lcCommandText += ",CSCODE as cCommonfield ";
						lcCommandText += ",csciptype ";
						lcCommandText += ",nsciptype ";
						lcCommandText += ",NEXPIRYDAY ";
						lcCommandText += ",CISINCODE ";
					lcCommandText += " Union ";
					lcCommandText += "Select ";
					// SPACE(50-DATALENGTH(ccode)) pads the code to 50 bytes. A varchar 'ABC' has
					// length 3 and gets 47 spaces. For nvarchar, DATALENGTH counts two bytes per
					// character. SQL Server's SPACE returns NULL for a negative count, so a code
					// longer than 50 bytes gives a NULL result.
					lcCommandText += "ccode+SPACE(50-DATALENGTH(ccode))ccompanycode ";
						lcCommandText += ",cName+SPACE(50-DATALENGTH(ccode))ccompanyname ";
						lcCommandText += ",''CINTERNALCODE ";
						lcCommandText += ",''ccompulsorydemat ";
						lcCommandText += ",Getdate() DCUTDATE ";
						lcCommandText += ",''csymbol ";
						lcCommandText += ",''CSCODE ";
						
						lcCommandText += ",''CSCODE as cCommonfield ";
						lcCommandText += ",0 csciptype ";
						lcCommandText += ",0 nsciptype ";
						lcCommandText += ",Getdate() NEXPIRYDAY ";
						lcCommandText += ",'9999999999999' CISINCODE ";
					lcCommandText += "from DLX_Exchdata.dbo.EXCHANGE ";

					lcCommandText += " union ";
					
					lcCommandText += "Select ";
					lcCommandText += "ccode+SPACE(50-DATALENGTH(ccode))cexchcode ";
						lcCommandText += ",cName+SPACE(50-DATALENGTH(ccode))ccompanyname ";
						lcCommandText += ",''CINTERNALCODE ";
						lcCommandText += ",''ccompulsorydemat ";
						lcCommandText += ",Getdate() DCUTDATE ";
						lcCommandText += ",''csymbol ";
						lcCommandText += ",''CSCODE ";
						
						lcCommandText += ",''CSCODE as cCommonfield ";
						lcCommandText += ",0 csciptype ";
						lcCommandText += ",0 nsciptype ";
						lcCommandText += ",Getdate() NEXPIRYDAY ";
						lcCommandText += ",'9999999999999' CISINCODE ";
					lcCommandText += "from MasterHelp.dbo.MultiExchangeFalg ";
					lcCommandText += "where cexchcode not in (select ccode from version.dbo.exchange where __encrypt(ccode)in (select ccode from dlx_exchdata.dbo.exchange)) ";

					lcCommandText += " union ";
					
					lcCommandText += "Select ";
					lcCommandText += "'' ccompanycode ";
						lcCommandText += ",'' ccompanyname ";
						lcCommandText += ",'' CINTERNALCODE ";
						lcCommandText += ",'' ccompulsorydemat ";
						lcCommandText += ",'' DCUTDATE ";
						lcCommandText += ",\'+p.ssymbol+SPACE(50-DATALENGTH(p.ssymbol))csymbol ";
						lcCommandText += ",'' CSCODE ";
						
						lcCommandText += ",'' CSCODE as cCommonfield ";
						lcCommandText += ",'' csciptype ";
						lcCommandText += ",'' nsciptype ";
						lcCommandText += ",'' NEXPIRYDAY ";
						lcCommandText += ",'9999999999999' CISINCODE ";
					lcCommandText += " from dbo.ScripMaster p where dbo.fnCheckIsDemo(p.nSCipcode)=1 ";
                    lcCommandText += " Union";
                    lcCommandText +=  " Select";
						lcCommandText +=  "'' ccompanycode";
						lcCommandText +=  ",'' ccompanyname ";
						lcCommandText +=  ",'' CINTERNALCODE ";
						lcCommandText +=  ",'' ccompulsorydemat ";
						lcCommandText +=  ",'' DCUTDATE ";
						lcCommandText +=  ",\'+p.ssymbol+SPACE(50-DATALENGTH(p.ssymbol))csymbol ";
						lcCommandText +=  ",'' CSCODE ";
						
						lcCommandText +=  ",'' CSCODE as cCommonfield ";
						lcCommandText +=  ",'' csciptype ";
						lcCommandText +=  ",'' nsciptype ";
						lcCommandText +=  ",'' NEXPIRYDAY ";
						lcCommandText +=  ",'9999999999999' CISINCODE ";
					lcCommandText +=  " from XL_Registry.dbo.LogScripMaster p where dbo.fnCheckIsDemo(p.nSCipcode)=1 ";

					lcCommandText += " union ";
					
					lcCommandText += "Select ";
									lcCommandText += "'' ccompanycode ";
									lcCommandText += ",'' ccompanyname ";
									lcCommandText += ",'' CINTERNALCODE ";
									lcCommandText += ",'' ccompulsorydemat ";
									lcCommandText += ",'' DCUTDATE ";
									lcCommandText += ",\'+p.ssymbol+SPACE(50-DATALENGTH(p.ssymbol))csymbol ";
									lcCommandText += ",'' CSCODE ";
									
									lcCommandText += ",'' CSCODE as cCommonfield ";
									lcCommandText += ",'' csciptype ";
									lcCommandText += ",'' nsciptype ";
									lcCommandText += ",'' NEXPIRYDAY ";
									lcCommandText += ",'9999999999999' CISINCODE ";

					lcCommandText += "from ScripMaster$" + CurrUserObj.FirmNumber + " s inner join scripmaster p on s.cscode = p.cscode ";

					lcCommandText += " union ";
					lcCommandText += "Select ";
					lcCommandText += "'' ccompanycode ";
						lcCommandText += ",'' ccompanyname ";
						lcCommandText += ",'' CINTERNALCODE ";
						lcCommandText += ",'' ccompulsorydemat ";
						lcCommandText += ",'' DCUTDATE ";
						lcCommandText += ",\'+p.ssymbol+SPACE(50-DATALENGTH(p.ssymbol))csymbol ";
						lcCommandText += ",'' CSCODE ";
						
						lcCommandText += ",'' CSCODE as cCommonfield ";
						lcCommandText += ",0 csciptype ";
						lcCommandText += ",0 nsciptype ";
						lcCommandText += ",Getdate() NEXPIRYDAY ";
						lcCommandText += ",'9999999999999' CISINCODE ";

					lcCommandText += "from version.dbo.scripmaster p where cscode not in(select cscode from dlx_exchdata.dbo.scripmaster where cscode<>'' and cscode is not null)";
					lcCommandText += " union ";
					
					lcCommandText += "Select ";
					lcCommandText += "''ccompanycode ";
									lcCommandText += ",''ccompanyname ";
									lcCommandText += ",''CINTERNALCODE ";
									lcCommandText += ",''ccompulsorydemat ";
									lcCommandText += ",''DCUTDATE ";
									
									// This branch pads the name to 5 bytes with the same SPACE and
									// DATALENGTH pattern.
									lcCommandText += ",\'+p.cname+SPACE(5-DATALENGTH(p.cname))cBSEGroup ";
								
									lcCommandText += ",''CSCODE ";
								
									lcCommandText += ",''CSCODE as cCommonfield ";
									lcCommandText += ",0 csciptype ";
									lcCommandText += ",0 nsciptype ";
									lcCommandText += ",Getdate() NEXPIRYDAY ";
									lcCommandText += ",'9999999999999' CISINCODE ";
					
					lcCommandText += " from MasterHelp.dbo.BSEGROUP p ";
					lcCommandText += " union ";
					
					lcCommandText += "Select ";
					lcCommandText += "'' ccompanycode ";
									lcCommandText += ",'' ccompanyname ";
									lcCommandText += ",'' CINTERNALCODE ";
									lcCommandText += ",'' ccompulsorydemat ";
									lcCommandText += ",'' DCUTDATE ";
									lcCommandText += ",\'+p.ssymbol+SPACE(50-DATALENGTH(p.ssymbol))csymbol ";
									lcCommandText += ",'' CSCODE ";
									
									lcCommandText += ",'' CSCODE as cCommonfield ";
									lcCommandText += ",'' csciptype ";
									lcCommandText += ",'' nsciptype ";
									lcCommandText += ",'' NEXPIRYDAY ";
									lcCommandText += ",'9999999999999' CISINCODE ";
									
					lcCommandText += "from ScripMaster$" + CurrUserObj.FirmNumber + " s inner join scripmaster p on s.cscode = p.cscode ";
					
                    lcCommandText += " union ";
                    lcCommandText +=  "Select";
									
									lcCommandText +=  "'' ccompanycode";
									lcCommandText +=  ",'' ccompanyname ";
									lcCommandText +=  ",'' CINTERNALCODE ";
									lcCommandText +=  ",'' ccompulsorydemat ";
									lcCommandText +=  ",'' DCUTDATE ";
									lcCommandText +=  ",\'+p.ssymbol+SPACE(50-DATALENGTH(p.ssymbol))csymbol ";
									lcCommandText +=  ",'' CSCODE ";
									
									lcCommandText +=  ",'' CSCODE as cCommonfield ";
									lcCommandText +=  ",'' csciptype ";
									lcCommandText +=  ",'' nsciptype ";
									lcCommandText +=  ",'' NEXPIRYDAY ";
									lcCommandText +=  ",'9999999999999' CISINCODE ";
					lcCommandText +=  "from XL_Registry.dbo.LogScripMaster$" + CurrUserObj.FirmNumber +" s inner join scripmaster p on s.cscode = p.cscode ";
					
					// The filter is appended after the last SELECT. A WHERE clause here filters
					// only that last branch, while an ORDER BY would sort the whole union.
					lcCommandText +=  lcSubString;
					
					i_dttblcash = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcCommandText, true);
				}
			}
			
		  // All branches use the search mapper, whose guarded columns absorb differences in the
		  // column sets returned.
		  List<Model.GetCashCompanySearch> ltblCashCompanyMaster = FillCashCompanyMasterSearchTableSC(i_dttblcash);

			List<ListContainer> listContainerParams = new List<ListContainer>();
					
			listContainerParams = Compressor.AddCollection(new byte[][]{
				                         Compressor.ExeByte(ltblCashCompanyMaster)});
			return Compressor.Execute(listContainerParams);

		}
		

		
		/// <summary>
		/// Saves a master record through the DAL. When lcBookTypeFileName is set, the book-type
		/// list is first read from that file in the download folder, decompressed and deserialized.
		/// Returns the message text, which is empty on success.
		/// </summary>
		public string GetCashCompanyMasterUpdate(Model.CashCompanyMasterParam vCashCompanyMasterParam, string UserAction)
		{
			System.String l_lcBookTypeFileName = string.Empty;
			System.String lcInternalcode = string.Empty;
			List<Model.CompanyBookTypSC> lCompanyBookTypSC = null;
			// With no file name the DAL receives a null book-type list.
			if(!string.IsNullOrWhiteSpace(vCashCompanyMasterParam.lcBookTypeFileName))
			{
				l_lcBookTypeFileName = vCashCompanyMasterParam.lcBookTypeFileName;
				lcInternalcode = vCashCompanyMasterParam.icscripcode;
				
				string tcDownPath = bllBase.getDownloadPath()+l_lcBookTypeFileName;
				var byteArr = Compressor.ConvertFileToByteArr(tcDownPath);
				var Uncompbyte = Compressor.getUncompressByteArray(byteArr);
				// The as cast yields null when the file holds a different type, so a mismatched
				// file reaches the DAL as a null list instead of raising an exception.
				lCompanyBookTypSC = Serialization.Server.Deserialize(Uncompbyte) as List<Model.CompanyBookTypSC>;
			}
			
			DAL.dalCashCompanyMaster l_dalCashCompanyMaster = new DAL.dalCashCompanyMaster(CurrUserObj);
			string lcErrors = l_dalCashCompanyMaster.GetCashCompanyMasterUpdate(vCashCompanyMasterParam,UserAction,lCompanyBookTypSC);
			string lcErrorMessage=string.Empty;

			// A result of "0" short-circuits the check, so HasError is not called and the returned
			// message stays empty. Any other result that HasError reports as an error is logged
			// and thrown.
			if (lcErrors != "0" && DAL.ErrorHelper.HasError(lcErrors, out lcErrorMessage))
			{
				
				// The raw error text is written under "CashCompany" before the exception, so the
				// full DAL result is kept even though only the parsed message is thrown.
				XmlFileWriter.FileWrite("CashCompany", lcErrors);

				throw new System.Exception(lcErrorMessage);
			}
			
			return lcErrorMessage;
			
		}
		
		
		/// <summary>
		/// Exports the master list. File type 2 writes an XML file named by a new GUID, returns it
		/// zipped and reports that name in p_OutputType. Type 0 prints a PDF report, type 1 a CSV
		/// report, and any other type CONVERTDBF through the Ledger printer. An empty result
		/// returns null with an empty p_OutputType.
		/// </summary>
		public clsZipFile GetDosCashCompanyMaster(string lcMainString, String tcfilename,int tncopies,int tnFileType, string tcFirmname, string tcOrderBy, string lcStartCode, string lcEndCode,
			string lcStartName, string lcEndName, out string p_OutputType)
		{
			CashCompanyDosPrinting.Ledger l_Ledger;
			try
			{
				System.String tnSelect="";
				// The label recorded in history follows the file type: 2 gives EXCEL, 1 gives CSV,
				// and anything else gives TXT.
				if (tnFileType == 2)
				{
					tnSelect = "EXCEL";
				}
				else if (tnFileType == 1)
	 			{
	 				tnSelect = "CSV";
	 			}
	 			else
	 				tnSelect = "TXT";
				
				// The history option code is the export prefix followed by the label, for example
				// LDProcedures.EXPORT followed by "CSV".
				System.String tcOptionCode = LDProcedures.EXPORT + tnSelect;
					
				System.String tccbseWhereClause = "";
				System.Int16 tnEntryMode= 29;
				
				new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(tccbseWhereClause, tcOptionCode, tnEntryMode,"","","",0,true,1);

				string lcWhereCond = string.Empty;
				System.Data.DataTable l_DataTable  = new System.Data.DataTable();
				int llyear = Int32.Parse(CurrUserObj.FinancialYear.Substring(0, 4));
				if (!string.IsNullOrEmpty(lcMainString))
				{
					// Single quotes in user values are doubled before being placed between SQL
					// quotes, so O'Neil becomes O''Neil.
					lcWhereCond = lcWhereCond +  (" where (t2.cCompanyCode = '"+lcMainString.Replace("'", "''")+"')");
				}
				// The non-short-circuit & evaluates both checks; the range is added only when both
				// ends are given.
				if(!string.IsNullOrEmpty(lcStartCode) & !string.IsNullOrEmpty(lcEndCode))
				{
					lcWhereCond = lcWhereCond + (" and (t2.cCompanyCode BETWEEN '"+lcStartCode.Replace("'", "''")+"' AND '"+lcEndCode.Replace("'", "''")+"')"+""+"");
				}
				if(!string.IsNullOrEmpty(lcStartName) & !string.IsNullOrEmpty(lcEndName))
				{
					// Names are padded to 20 characters before quote doubling, so "ABC" is
					// compared as "ABC" plus 17 spaces.
					lcWhereCond = lcWhereCond +(" and (t2.cCompanyName BETWEEN '"+lcStartName.PadRight(20, ' ').Replace("'", "''")+"' AND '"+lcEndName.PadRight(20, ' ').Replace("'", "''")+"')"+""+""+""+"");
				}
				// "Name" adds no ORDER BY at all; every other value orders by company code.
				if(tcOrderBy == "Name")
				{
					lcWhereCond = lcWhereCond + ("");
				}
				else
				{
					lcWhereCond = lcWhereCond + (" order by t2.cCompanyCode");
				}
				
				// The whole built string, with its ORDER BY, is handed to the DAL as one filter.
				System.Data.DataSet i_DtsGeneral = new DAL.dalCashCompanyMaster(CurrUserObj).getCashCompanyMasterPrinting(lcWhereCond);

				// Each output branch checks the first table's row count; an empty table falls
				// through to the null return.
				if (tnFileType == 2)
				{
					if (i_DtsGeneral.Tables[0].Rows.Count > 0)
					{
						string lcXmlFileName = "";
						// A new GUID per request keeps concurrent exports from overwriting each
						// other's XML files.
						lcXmlFileName = System.Guid.NewGuid().ToString();
						XmlFileWriter.DataTableToXml(i_DtsGeneral.Tables[0], lcXmlFileName, true);
						// The caller receives the generated file name, which only the Excel path
						// sets to a non-empty value.
						p_OutputType = lcXmlFileName;
						return ServerZip.fnZipData(lcXmlFileName);
					}
				}
				else
				{
					if (i_DtsGeneral.Tables[0].Rows.Count > 0)
					{
							bool IsPrintRunDate = true, IsPrintruntime = true;
							
							l_Ledger = new CashCompanyDosPrinting.Ledger();
							// Type 0 selects the PDF report and type 1 the CSV report. Any other
							// non-2 type selects CONVERTDBF.
							l_Ledger.tcReportselect =tnFileType == 0 ? CashCompanyDosPrinting.Ledger.Report.CashCompanyMasterPdf : tnFileType == 1 ? CashCompanyDosPrinting.Ledger.Report.CashCompanyMasterCSV : CashCompanyDosPrinting.Ledger.Report.CONVERTDBF;
							// The output file name always ends in ".MDB", whatever report was
							// selected, and the same name is zipped below.
							l_Ledger.tcOutputfile = tcfilename + ".MDB";
							l_Ledger.gcSetUpRunDate = IsPrintRunDate;
							l_Ledger.gcSetUpRunTime = IsPrintruntime;
							l_Ledger.tnTotcopies = tncopies;
							l_Ledger.tcFirmCode = tcFirmname;
							l_Ledger.gcFinancialyear = CurrUserObj.FinancialYear;
							
							l_Ledger.PrintBody(i_DtsGeneral.Tables[0]);
							// p_OutputType must be set on every return path; the printed reports
							// report an empty value.
							p_OutputType = "";

							return ServerZip.fnZipData(l_Ledger.tcOutputfile);
						
					}
				}
				// Reached when the first table has no rows, for any file type.
				p_OutputType = "";
				return null;
			}
			catch (System.Exception ex)
			{
				throw ex;
			}
		

		}
		
		/// <summary>
		/// Runs the same printing query as the export with the caller's filter and returns the
		/// first table directly, with no history entry and no packing.
		/// </summary>
		public System.Data.DataTable  getCashCompanyMasterForPrinting(string tcFilterString)
		{
			System.Data.DataSet i_DtsGeneral =new DAL.dalCashCompanyMaster(CurrUserObj).getCashCompanyMasterPrinting(tcFilterString);
			// A DataSet with no tables makes Tables[0] throw IndexOutOfRangeException.
			return i_DtsGeneral.Tables[0];
		}
			
	}
}
