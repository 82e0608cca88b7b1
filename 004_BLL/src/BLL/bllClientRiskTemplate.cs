/*
 * Serves client risk templates, the per-client risk settings built on them, and the lookup lists
 * around them, between the DAL classes and a caller that works with compressed payloads. Each
 * public read method creates a DAL object for the current user and checks any error code the DAL
 * returns. It then maps the rows of the first table into model objects with one of the private
 * set/get mappers and returns them through Compressor, either as a plain list or packed into a
 * ListContainer collection. The two save methods pass their input to the DAL and turn an
 * error-coded result string into an exception. SetClientRiskDetails also reads a compressed,
 * serialized client list from a file in the download folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using DAL;

namespace BLL
{
	public class bllClientRiskTemplate : BllDisposable
	{
		/// <summary>
		/// The user model given at construction; every DAL object created in this class gets it, so
		/// each query and save runs in that user's context.
		/// </summary>
		private Model.modUser CurrUserObj { get; set; }
		public bllClientRiskTemplate(Model.modUser vCurrUserObj)
		{
			CurrUserObj = vCurrUserObj;
		}
        /// <summary>
        /// Returns one page of risk templates, or all of them when AllRecords is set, along with
        /// the caller's role buttons and the total record count.
        /// </summary>
        public Model.clsZipFile GetClientRiskTemplate(int? RecordNum, bool AllRecords, out int count, out string[] RoleButton)
        {
            RoleButton = null;
            // The same screen key goes in all three RolesCheck arguments. The buttons are fetched
            // before the template query, so a role lookup failure stops the method before any data
            // is read.
            RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("MM_ClientRiskTemplateKey", "MM_ClientRiskTemplateKey", "MM_ClientRiskTemplateKey");

            string strerrCode = string.Empty;
            // The DAL fills count and strerrCode through out parameters. The count may be replaced
            // below if the DataSet carries a second table.
            DataSet ds = new dalClientRiskTemplate(CurrUserObj).GetClientRiskTemplatedal(RecordNum, AllRecords, out count, out strerrCode);

            string Errstr = string.Empty;
            List<Model.GetClientRiskTemplate> ClientTemplateLst = new List<Model.GetClientRiskTemplate>();
            // ErrorHelper.HasError turns the code into a message in Errstr. On an error a plain
            // Exception with that message is thrown before any table is touched, so ds is never
            // read in that case.
            if (ErrorHelper.HasError(strerrCode, out Errstr))
                throw new Exception(Errstr);
            // A second table overrides the DAL's count with its first cell. For example, if
            // Tables[1] holds a single row whose first column is 250, count becomes 250 even when
            // Tables[0] holds only the current page of rows.
            if (ds.Tables.Count > 1)
                count = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            // Only Tables[0] is mapped; any rows in tables after the second are ignored.
            ClientTemplateLst = setClientRiskTemplate(ds.Tables[0]);

            return Compressor.Execute(ClientTemplateLst);
        }

        /// <summary>
        /// Maps each row to a GetClientRiskTemplate for the template grid and sets NSelect to 0 on
        /// every item. Every named column must exist, because the DataRow indexer throws
        /// ArgumentException for an unknown column name. An empty table gives an empty list, not
        /// null. TopUpPerSpan, TopUpPerExposure, MarginPercent and DeliveryPercent are read as
        /// Int32 here, while the client mappers below read them as Double.
        /// </summary>
        List<Model.GetClientRiskTemplate> setClientRiskTemplate(DataTable dt)
        {
            List<Model.GetClientRiskTemplate> resultList = null;
            try
            {
                //Conversion code here
                resultList = (from DataRow drow in dt.Rows
                              select new Model.GetClientRiskTemplate()
                              {
                                  RiskTemplateID = bllBase.Int32(drow["RiskTemplateID"]),
                                  RiskTemplateCode = bllBase.String(drow["RiskTemplateCode"]),
                                  RiskID = bllBase.Int32(drow["RiskID"]),
                                  MarginType = bllBase.String(drow["MarginType"]),
                                  M2MProfitBenefit = bllBase.Int32(drow["M2MProfitBenefit"]),
                                  M2MLossBenefit = bllBase.Int32(drow["M2MLossBenefit"]),
                                  BookedProfitBenefit = bllBase.Int32(drow["BookedProfitBenefit"]),
                                  BookedLossBenefit = bllBase.Int32(drow["BookedLossBenefit"]),
                                  AdditionalMarginPercent = bllBase.Double(drow["AdditionalMarginPercent"]),
                                  IngoreSpanMargin = bllBase.Int32(drow["IngoreSpanMargin"]),
                                  IngoreDervExpoMargin = bllBase.Int32(drow["IngoreDervExpoMargin"]),
                                  TopUpPerSpan = bllBase.Int32(drow["TopUpPerSpan"]),
                                  TopUpPerExposure = bllBase.Int32(drow["TopUpPerExposure"]),
                                  NROWNUMBER = bllBase.Int32(drow["NROWNUMBER"]),
                                  MarginOrderAllowed = bllBase.Int32(drow["MarginOrderAllowed"]),
                                  DeliveryOrderAllowed = bllBase.Int32(drow["DeliveryOrderAllowed"]),
                                  MarginPercent = bllBase.Int32(drow["MarginPercent"]),
                                  DeliveryPercent = bllBase.Int32(drow["DeliveryPercent"]),
                                  nPOA = bllBase.Int32(drow["nPOA"]),
                                  nBEN = bllBase.Int32(drow["nBEN"]),
                                  nCollat = bllBase.Int32(drow["nCollat"]),
                                  NSelect = 0
                              }).ToList();
            }
            finally
            {
            }
            return resultList;
        }

        /// <summary>
        /// Detail mapper used by GetRiskTemplateDetails. Unlike setClientRiskTemplate it also reads
        /// RiskIDName and does not read MarginOrderAllowed, DeliveryOrderAllowed, MarginPercent or
        /// DeliveryPercent, so those properties keep their defaults. The table must contain every
        /// column named here.
        /// </summary>
        List<Model.GetClientRiskTemplate> setRisktemplateDtl(DataTable dt)
        {
            List<Model.GetClientRiskTemplate> resultList = null;
            try
            {
                //Conversion code here
                resultList = (from DataRow drow in dt.Rows
                              select new Model.GetClientRiskTemplate()
                              {
                                  RiskTemplateID = bllBase.Int32(drow["RiskTemplateID"]),
                                  RiskTemplateCode = bllBase.String(drow["RiskTemplateCode"]),
                                  RiskID = bllBase.Int32(drow["RiskID"]),
                                  RiskIDName = bllBase.String(drow["RiskIDName"]),
                                  MarginType = bllBase.String(drow["MarginType"]),
                                  M2MProfitBenefit = bllBase.Int32(drow["M2MProfitBenefit"]),
                                  M2MLossBenefit = bllBase.Int32(drow["M2MLossBenefit"]),
                                  BookedProfitBenefit = bllBase.Int32(drow["BookedProfitBenefit"]),
                                  BookedLossBenefit = bllBase.Int32(drow["BookedLossBenefit"]),
                                  AdditionalMarginPercent = bllBase.Double(drow["AdditionalMarginPercent"]),
                                  IngoreDervExpoMargin = bllBase.Int32(drow["IngoreDervExpoMargin"]),
                                  IngoreSpanMargin = bllBase.Int32(drow["IngoreSpanMargin"]),
                                  TopUpPerExposure = bllBase.Int32(drow["TopUpPerExposure"]),
                                  TopUpPerSpan = bllBase.Int32(drow["TopUpPerSpan"]),
                                  NROWNUMBER = bllBase.Int32(drow["NROWNUMBER"]),
                                  nPOA = bllBase.Int32(drow["nPOA"]),
                                  nBEN = bllBase.Int32(drow["nBEN"]),
                                  nCollat = bllBase.Int32(drow["nCollat"]),
                                  NSelect = 0
                              }).ToList();
            }
            finally
            {
            }
            return resultList;
        }

        /// <summary>
        /// Maps the client list table into getClientlisttable items, all string columns, with
        /// NSelect set to false. The column names must match what
        /// dalLDClassLibrary.getClientlisttable returns.
        /// </summary>
        List<Model.getClientlisttable> getClientlisttableFilter(DataTable dt)
        {
            List<Model.getClientlisttable> resultList = null;
            try
            {
                //Conversion code here
                resultList = (from DataRow drow in dt.Rows
                              select new Model.getClientlisttable()
                              {
                                  OOWNCODE = bllBase.String(drow["OOWNCODE"]),
                                  FIBSACCT = bllBase.String(drow["FIBSACCT"]),
                                  FIBSTYPE = bllBase.String(drow["FIBSTYPE"]),
                                  DEALERCODE = bllBase.String(drow["DEALERCODE"]),
                                  FAMILY = bllBase.String(drow["FAMILY"]),
                                  SUBFAMILY = bllBase.String(drow["SUBFAMILY"]),
                                  BRCODE = bllBase.String(drow["BRCODE"]),
                                  ZONE = bllBase.String(drow["ZONE"]),
                                  REGION = bllBase.String(drow["REGION"]),
                                  TEAMLEADER = bllBase.String(drow["TEAMLEADER"]),
                                  CINTRODUCERCODE = bllBase.String(drow["CINTRODUCERCODE"]),
                                  CRELATIONSHIPCODE = bllBase.String(drow["CRELATIONSHIPCODE"]),                                  
                                  NSelect = false

                              }).ToList();
            }
            finally
            {
            }
            return resultList;
        }

        /// <summary>
        /// Maps the margin type lookup, two string columns per row, into GetMarginType items.
        /// </summary>
        List<Model.GetMarginType> setMarginType(DataTable dt)
        {
            List<Model.GetMarginType> resultList = null;
            try
            {
                //Conversion code here
                resultList = (from DataRow drow in dt.Rows
                              select new Model.GetMarginType()
                              {
                                  MarginType = bllBase.String(drow["MarginType"]),
                                  MarginChar = bllBase.String(drow["MarginChar"]),
                              }).ToList();
            }
            finally
            {
            }
            return resultList;
        }

        /// <summary>
        /// Fills only RiskID and RiskIDName. Every other property of the GetClientRiskTemplate
        /// items stays at its default, so the result is usable only as a risk ID lookup list.
        /// </summary>
        List<Model.GetClientRiskTemplate> setRiskID(DataTable dt)
        {
            List<Model.GetClientRiskTemplate> resultList = null;
            try
            {
                //Conversion code here
                resultList = (from DataRow drow in dt.Rows
                              select new Model.GetClientRiskTemplate()
                              {                         
                    RiskID = bllBase.Int32(drow["RiskID"]),
                                  RiskIDName = bllBase.String(drow["RiskIDName"]),
                                  
                              }).ToList();
            }
            finally
            {
            }
            return resultList;
        }


        /// <summary>
        /// Returns the margin type lookup. This call yields no error code, so a failure shows up
        /// only as whatever the DAL throws or as a missing Tables[0].
        /// </summary>
        public Model.clsZipFile GetMarginType()
        {
            DataSet ds = new dalClientRiskTemplate(CurrUserObj).getMarginType();
            List<Model.GetMarginType> GetMarginType = setMarginType(ds.Tables[0]);
            return Compressor.Execute(GetMarginType);
        }

        /// <summary>
        /// Returns the risk ID lookup. Unlike GetMarginType, the list is serialized with ExeByte
        /// and packed as the only entry of a ListContainer collection, so the caller must unpack
        /// entry zero to get the list.
        /// </summary>
        public Model.clsZipFile GetRiskID()
        {
            string strerrCode = string.Empty;
            string Errstr = string.Empty;
            DataSet ds = new dalClientRiskTemplate(CurrUserObj).GetRiskID(out strerrCode);
            List<Model.GetClientRiskTemplate> RiskID = null;
            List<Model.ListContainer> collection = new List<Model.ListContainer>();
            // The error check runs before Tables[0] is read, so a reported error never reaches the
            // mapper.
            if (ErrorHelper.HasError(strerrCode, out Errstr))
                throw new Exception(Errstr);
            RiskID = new List<Model.GetClientRiskTemplate>();
            RiskID = setRiskID(ds.Tables[0]);
            collection = Compressor.AddCollection(new byte[][] {
                Compressor.ExeByte(RiskID)
            });
            return Compressor.Execute(collection);
        }

        /// <summary>
        /// Returns the client list used to fill filter choices. The flag only controls the service
        /// provider argument passed to the DAL.
        /// </summary>
        public Model.clsZipFile GetFilterData(int tnignoreswprov)
        {
            string errMsg = string.Empty;
            string strerrCode = string.Empty;
            string tcServProv = string.Empty;
            List<Model.getClientlisttable> lstBank = null;
            // When tnignoreswprov is 0, "CS" is passed as the service provider value; any other
            // value passes an empty string.
            if (tnignoreswprov == 0)
                tcServProv = "CS";
            else
                tcServProv = "";

            // Apart from tcServProv, every argument is fixed. This call returns a DataTable
            // directly and gives no error code to check.
            DataTable tblBank = new dalLDClassLibrary(CurrUserObj).getClientlisttable(99, 1, "", "", tcServProv, "", "Ord", "");

            lstBank = getClientlisttableFilter(tblBank);
            return Compressor.Execute(lstBank);
        }

        /// <summary>
        /// Saves a risk template through the DAL and returns the DAL's result string. A null result
        /// is returned as is. A non-null result that HasError recognizes as an error is thrown as
        /// an Exception carrying the message. Any other string goes back unchanged.
        /// </summary>
        public string SetClientRiskTemplate(int RiskTemplateID, string Risktemplatecode, string RiskTemplateDetails, string squareofftime, string UserAction)
        {
            string strerrCode = string.Empty;
            string result = new dalClientRiskTemplate(CurrUserObj).SetClientRiskTemplate(RiskTemplateID, Risktemplatecode, RiskTemplateDetails, UserAction); 
            if (result != null)
            {
                if (ErrorHelper.HasError(result, out strerrCode))
                {
                    throw new Exception(strerrCode);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the list of risk template codes together with role buttons for the edit-mode
        /// screen key. The role check runs before the code query.
        /// </summary>
        public Model.clsZipFile GetRiskTemplateCode(out string[] RoleButton)
        {
            RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("MM_ClientRiskTemplateEModeKey", "MM_ClientRiskTemplateEModeKey", "MM_ClientRiskTemplateEModeKey");
            string strerrCode = string.Empty;
            List<Model.GetClientRiskTemplate> GetRiskTemplateCd = null;
            string Errstr = string.Empty;
            DataSet ds = new dalClientRiskTemplate(CurrUserObj).GetRiskTemplateCd(out strerrCode);
            // The DAL error code is checked before Tables[0] is read.
            if (ErrorHelper.HasError(strerrCode, out Errstr))
                throw new Exception(Errstr);
            GetRiskTemplateCd = new List<Model.GetClientRiskTemplate>();
            GetRiskTemplateCd = setRiskTemplateCode(ds.Tables[0]);
            return Compressor.Execute(GetRiskTemplateCd);
        }

        /// <summary>
        /// Fills only RiskTemplateCode on each item; all other properties keep their defaults.
        /// </summary>
        List<Model.GetClientRiskTemplate> setRiskTemplateCode(DataTable dt)
        {
            List<Model.GetClientRiskTemplate> resultList = null;
            try
            {
                //Conversion code here
                resultList = (from DataRow drow in dt.Rows
                              select new Model.GetClientRiskTemplate()
                              {
                                  RiskTemplateCode = bllBase.String(drow["RiskTemplateCode"]),
                              }).ToList();
            }
            finally
            {
            }
            return resultList;
        }

        /// <summary>
        /// Returns full template detail rows, including the risk ID name, mapped by
        /// setRisktemplateDtl. The DAL error code is checked before any mapping.
        /// </summary>
        public Model.clsZipFile  GetRiskTemplateDetails()
        {
            string strerrCode = string.Empty;
            List<Model.GetClientRiskTemplate> GetRiskTemplateDetails = null;
            string Errstr = string.Empty;
            DataSet ds = new dalClientRiskTemplate(CurrUserObj).GetRiskTemplateDetail(out strerrCode);
            if (ErrorHelper.HasError(strerrCode, out Errstr))
                throw new Exception(Errstr);
            GetRiskTemplateDetails = new List<Model.GetClientRiskTemplate>();
            GetRiskTemplateDetails = setRisktemplateDtl(ds.Tables[0]);
            return Compressor.Execute(GetRiskTemplateDetails);
        }

        /// <summary>
        /// Saves risk settings for clients. The per-client list is not passed as an argument: it is
        /// read from fileName in the download folder, decompressed with Compressor, deserialized,
        /// and handed to the DAL along with the filter strings and flags. The result string is
        /// treated the same way as in SetClientRiskTemplate.
        /// </summary>
        public string SetClientRiskDetails(string ClientCode, string Risktemplatecode, string RiskTemplateDetails, string squareofftime, string UserAction, string tcBranchfilter, string tcFamilyfilter, string tcRegionfilter, string tcZonalfilter,
           string tcDealerfilter, string tcSubfamilyfilter, string tcIntroducerfilter, string tcRelatioshipfilter, string tcTeamleaderfilter, string SaveFlag, int tnIgnoreswprovider, string fileName)
        {
            string strerrCode = string.Empty;

            string dwnloadPath = bllBase.getDownloadPath("", false);
            // GetDownloadFilePath checks the name before the file is opened, so a fileName that
            // resolves outside the download folder throws UnauthorizedAccessException and nothing
            // is read or saved.
            var data = Compressor.ConvertFileToByteArr(GetDownloadFilePath(dwnloadPath, fileName));
            var realarr = Compressor.getUncompressByteArray(data);
            // Clearing data and realarr drops these locals' references to the byte arrays before
            // the DAL call.
            data = null;
            // The as cast gives null when the deserialized object is not a
            // List<GetClientRiskTemplate>, and that null is passed on to the DAL.
            var clientrisklist = Serialization.Server.Deserialize(realarr) as List<Model.GetClientRiskTemplate>;
            realarr = null;
            string result = new dalClientRiskTemplate(CurrUserObj).SetClientRiskDetails(ClientCode, Risktemplatecode, RiskTemplateDetails, UserAction, tcBranchfilter,
                tcFamilyfilter, tcRegionfilter, tcZonalfilter, tcDealerfilter, tcSubfamilyfilter, tcIntroducerfilter, tcRelatioshipfilter, tcTeamleaderfilter, SaveFlag, tnIgnoreswprovider, clientrisklist);

            // A null DAL result is returned without an error check.
            if (result != null)
            {
                if (ErrorHelper.HasError(result, out strerrCode))
                {
                    throw new Exception(strerrCode);
                }
            }
            return result;
        }
        /// <summary>
        /// Joins folder and fileName and throws UnauthorizedAccessException when the resulting full
        /// path does not start with the resolved folder, compared without case. With an empty
        /// folder, the base is the current directory with one trailing separator added.
        /// </summary>
        private static string GetDownloadFilePath(string folder, string fileName)
        {
            string basePath = string.IsNullOrEmpty(folder)
                ? Path.GetFullPath(".").TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar
                : Path.GetFullPath(folder);
            // Worked example with an empty folder and a current directory of C:\app: basePath is
            // C:\app\. The name a.dat resolves to C:\app\a.dat and passes. The name ..\b.dat
            // resolves to C:\b.dat and throws. If folder is an absolute path, Path.Combine ignores
            // the current directory and the folder string itself decides the result.
            string fullPath = Path.GetFullPath(Path.Combine(Path.GetFullPath("."), folder + fileName));
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException("Invalid file name.");
            // The checked full path is only used for the test. The caller gets the plain
            // concatenation folder + fileName, so the folder string must already end with a
            // separator for the two parts to form a valid path.
            return folder + fileName;
        }

        /// <summary>
        /// Returns a page of client risk settings, or all of them, with the total count. It uses
        /// the same second-table count override as GetClientRiskTemplate. The list is packed as the
        /// single entry of a ListContainer collection.
        /// </summary>
        public Model.clsZipFile GetClientRiskDetails(int? RecordNum, bool AllRecords, out int count, bool RecAddClient)
        {
            string strerrCode = string.Empty;
            string Errstr = string.Empty;
            List<Model.ListContainer> collection = null;
            DataSet ds = new dalClientRiskTemplate(CurrUserObj).GetClientDetails(RecordNum, AllRecords, out count, out strerrCode);
            if (ErrorHelper.HasError(strerrCode, out Errstr))
                throw new Exception(Errstr);
         // Example: if Tables[1] has a first cell of 42, count is 42 whatever the DAL set through
         // its out parameter.
         if (ds.Tables.Count > 1)
            {
                count = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            }
            // setClientRiskTemplateEm1 needs the client columns (ClientID, ClientCode) in
            // Tables[0], as well as the template columns.
            var getClientRisk = setClientRiskTemplateEm1(ds.Tables[0]);
            collection = new List<Model.ListContainer>();
            collection = Compressor.AddCollection(new byte[][] {
                Compressor.ExeByte(getClientRisk)
            });
            return Compressor.Execute(collection);
        }      
     /// <summary>
     /// Returns client code, template code and row number for the browse grid, packed as one
     /// ListContainer entry. This DAL call gives no error code, so no error check is made.
     /// </summary>
     public Model.clsZipFile GetClientRiskDetailsBrowse()
        {
            string strerrCode = string.Empty;
            string Errstr = string.Empty;
            List<Model.ListContainer> collection = null;
            DataSet ds = new dalClientRiskTemplate(CurrUserObj).GetClientRiskDetailsBrowse();          
            var getClientRisk = setClientRiskBrowse(ds.Tables[0]);
            collection = new List<Model.ListContainer>();
            collection = Compressor.AddCollection(new byte[][] {
                Compressor.ExeByte(getClientRisk)
            });
            return Compressor.Execute(collection);
        }      

        /// <summary>
        /// RiskTemplateCode is read with Convert.ToString, so a DBNull value becomes an empty
        /// string instead of going through bllBase.String like ClientCode.
        /// </summary>
        List<Model.GetClientRiskTemplate> setClientRiskBrowse(DataTable dt)
        {
            List<Model.GetClientRiskTemplate> resultList = null;
            try
            {
                resultList = (from DataRow drow in dt.Rows
                              select new Model.GetClientRiskTemplate()
                              {
                                  ClientCode = bllBase.String(drow["ClientCode"]),
                                  RiskTemplateCode = Convert.ToString(drow["RiskTemplateCode"]),
                                  NROWNUMBER = bllBase.Int32(drow["NROWNUMBER"]),
                              }).ToList();
            }
            finally
            {
            }
            return resultList;
        }

      /// <summary>
      /// Maps Tables[0] of a DataSet created in this method with setClientRiskTemplateEm1 and wraps
      /// the result as one ListContainer entry, the same shape GetClientRiskDetails returns. No DAL
      /// object is created here.
      /// </summary>
      public Model.clsZipFile GetClientCode()
        {
            string strerrCode = string.Empty;
            string Errstr = string.Empty;
            List<Model.ListContainer> collection = null;

            var ds = new DataSet();
            if (ErrorHelper.HasError(strerrCode, out Errstr))
                throw new Exception(Errstr);
            var getClientRisk = setClientRiskTemplateEm1(ds.Tables[0]);
            collection = new List<Model.ListContainer>();
            collection = Compressor.AddCollection(new byte[][] {
                Compressor.ExeByte(getClientRisk)
            });
            return Compressor.Execute(collection);
        }
 /// <summary>
 /// Queries two tables, the client risk rows and the navigation rows, using the same
 /// tnIgnoreswprovider value. It returns both lists packed into one ListContainer collection. The
 /// clientrisk list is entry zero and the navigation list is entry one, so the caller relies on
 /// that order.
 /// </summary>
 public Model.clsZipFile getClientriskData(bool RecAddClient, int tnIgnoreswprovider)
        {
            DataTable dt = new dalClientRiskTemplate(CurrUserObj).getClientriskData(RecAddClient, tnIgnoreswprovider);
            DataTable navigationdt = new dalClientRiskTemplate(CurrUserObj).getDataForNavigation(tnIgnoreswprovider);
            List <Model.ListContainer> collection = new List<Model.ListContainer>();
            List<Model.GetClientRiskTemplate> clientrisk = null;
            List<Model.GetClientRiskTemplate> nav = null;
            // When RecAddClient is set, only rows whose IsAddNewClient column converts to true are
            // kept, and they are renumbered. Otherwise every row is returned with the NROWNUMBER
            // from the table.
            if (RecAddClient)
            {
                clientrisk = setClientRiskTemplateEm(dt).Where(x => x.IsNewClient).ToList();
                // Renumbering starts at index 1 and sets each item's NROWNUMBER to its index.
                // Example: with four new clients, items at indexes 1, 2 and 3 get 1, 2 and 3, and
                // the item at index 0 keeps the NROWNUMBER read from its row. With zero or one
                // item the loop body does not run.
                for (int i = 1; i <= clientrisk.Count - 1; i++)
                {
                    clientrisk[i].NROWNUMBER = i;
                }
            }
            else
                clientrisk = setClientRiskTemplateEm(dt);

            // Navigation rows are never filtered by RecAddClient.
            nav = getnavigationrecords(navigationdt);
            
            collection = Compressor.AddCollection(new byte[][] {
                Compressor.ExeByte(clientrisk),Compressor.ExeByte(nav)
            });
            return Compressor.Execute(collection);
        }
        /// <summary>
        /// Maps the navigation table into items that carry only client code, client name, template
        /// code and row number; every other property stays at its default.
        /// </summary>
        List<Model.GetClientRiskTemplate> getnavigationrecords(DataTable dt)
        {
        List<Model.GetClientRiskTemplate> resultList = null;
            try
            {
                //Conversion code here
                resultList = (from DataRow drow in dt.Rows
                              select new Model.GetClientRiskTemplate()
                              {
                                 ClientCode = bllBase.String(drow["ClientCode"]),
                                  ClientName = bllBase.String(drow["ClientName"]),
                                  RiskTemplateCode = bllBase.String(drow["RiskTemplateCode"]),
                                  NROWNUMBER = bllBase.Int32(drow["NROWNUMBER"]),


                              }).ToList();
            }
            finally
            {
            }
            return resultList;
        }

        /// <summary>
        /// Client-level mapper. It adds ClientID and ClientCode to the template columns and reads
        /// TopUpPerSpan, TopUpPerExposure, MarginPercent and DeliveryPercent as Double rather than
        /// Int32. NSelect is not set here, so it keeps its default.
        /// </summary>
        List<Model.GetClientRiskTemplate> setClientRiskTemplateEm1(DataTable dt)
        {
         List<Model.GetClientRiskTemplate> resultList = null;
            try
            {
                //Conversion code here
                resultList = (from DataRow drow in dt.Rows
                              select new Model.GetClientRiskTemplate()
                              {
                                  ClientID = bllBase.Int32(drow["ClientID"]),
                                  ClientCode = bllBase.String(drow["ClientCode"]),
                                  RiskTemplateID = bllBase.Int32(drow["RiskTemplateID"]),
                                  RiskTemplateCode = Convert.ToString(drow["RiskTemplateCode"]),                                  
                                  RiskID = bllBase.Int32(drow["RiskID"]),                                
                                  MarginType = bllBase.String(drow["MarginType"]),
                                  M2MProfitBenefit = bllBase.Int32(drow["M2MProfitBenefit"]),
                                  M2MLossBenefit = bllBase.Int32(drow["M2MLossBenefit"]),
                                  BookedProfitBenefit = bllBase.Int32(drow["BookedProfitBenefit"]),
                                  BookedLossBenefit = bllBase.Int32(drow["BookedLossBenefit"]),
                                  AdditionalMarginPercent = bllBase.Double(drow["AdditionalMarginPercent"]),
                                  IngoreSpanMargin = bllBase.Int32(drow["IngoreSpanMargin"]),
                                  IngoreDervExpoMargin = bllBase.Int32(drow["IngoreDervExpoMargin"]),
                                  TopUpPerSpan = bllBase.Double(drow["TopUpPerSpan"]),
                                  TopUpPerExposure = bllBase.Double(drow["TopUpPerExposure"]),
                                  NROWNUMBER = bllBase.Int32(drow["NROWNUMBER"]),
                                  MarginOrderAllowed = bllBase.Int32(drow["MarginOrderAllowed"]),
                                  DeliveryOrderAllowed = bllBase.Int32(drow["DeliveryOrderAllowed"]),
                                  MarginPercent = bllBase.Double(drow["MarginPercent"]),
                                  DeliveryPercent = bllBase.Double(drow["DeliveryPercent"]),
                                  nPOA = bllBase.Int32(drow["nPOA"]),
                                  nBEN = bllBase.Int32(drow["nBEN"]),
                                  nCollat = bllBase.Int32(drow["nCollat"])
                              }).ToList();
            }
            finally
            {
            }
            return resultList;
        }

        /// <summary>
        /// Fullest client mapper, used by getClientriskData. On top of the Em1 columns it reads
        /// IsAddNewClient and the branch, family, dealer, team leader, subfamily, introducer and
        /// relationship columns. Convert.ToBoolean throws InvalidCastException on a DBNull in
        /// IsAddNewClient, so that column must never be null. The other Convert.ToString columns
        /// turn DBNull into an empty string. rowState holds the DataRowState name, "Added" for new
        /// clients and "Unchanged" otherwise, so the caller can tell rows to insert from existing
        /// ones.
        /// </summary>
        List<Model.GetClientRiskTemplate> setClientRiskTemplateEm(DataTable dt)
        {
            List<Model.GetClientRiskTemplate> resultList = null;
            try
            {
                //Conversion code here
                resultList = (from DataRow drow in dt.Rows
                              select new Model.GetClientRiskTemplate()                              
                              {
                                  ClientID = bllBase.Int32(drow["ClientID"]),
                                  ClientCode = bllBase.String(drow["ClientCode"]),
                                  RiskTemplateID = bllBase.Int32(drow["RiskTemplateID"]),
                                  RiskTemplateCode = Convert.ToString(drow["RiskTemplateCode"]),      
                                  RiskID = bllBase.Int32(drow["RiskID"]),
                                  MarginType = bllBase.String(drow["MarginType"]),
                                  M2MProfitBenefit = bllBase.Int32(drow["M2MProfitBenefit"]),
                                  M2MLossBenefit = bllBase.Int32(drow["M2MLossBenefit"]),
                                  BookedProfitBenefit = bllBase.Int32(drow["BookedProfitBenefit"]),
                                  BookedLossBenefit = bllBase.Int32(drow["BookedLossBenefit"]),
                                  AdditionalMarginPercent = bllBase.Double(drow["AdditionalMarginPercent"]),
                                  IngoreDervExpoMargin = bllBase.Int32(drow["IngoreDervExpoMargin"]),
                                  IngoreSpanMargin = bllBase.Int32(drow["IngoreSpanMargin"]),
                                  TopUpPerExposure = bllBase.Double(drow["TopUpPerExposure"]),
                                  TopUpPerSpan = bllBase.Double(drow["TopUpPerSpan"]),
                                  NROWNUMBER = bllBase.Int32(drow["NROWNUMBER"]),
                                  MarginOrderAllowed = bllBase.Int32(drow["MarginOrderAllowed"]),
                                  DeliveryOrderAllowed = bllBase.Int32(drow["DeliveryOrderAllowed"]),
                                  MarginPercent = bllBase.Double(drow["MarginPercent"]),
                                  DeliveryPercent = bllBase.Double(drow["DeliveryPercent"]),
                                  nPOA = bllBase.Int32(drow["nPOA"]),
                                  nBEN = bllBase.Int32(drow["nBEN"]),
                                  nCollat = bllBase.Int32(drow["nCollat"]),
                                  IsNewClient = Convert.ToBoolean(drow["IsAddNewClient"]),
                                  cBranchCode = Convert.ToString(drow["BRANCHNAME"]),
                                  cFamily = Convert.ToString(drow["FAMILY"]),
                                  cDealerCode = Convert.ToString(drow["CDEALERCODE"]),
                                  cTeamLeader = Convert.ToString(drow["TEAMLDR"]),
                                  cSubfamily = Convert.ToString(drow["SUBFAMILY"]),
                                  cIntroducerCode = Convert.ToString(drow["INTRODUCER"]),
                                  cRelationshipCode = Convert.ToString(drow["RELATION"]),


                                  rowState = System.Convert.ToBoolean(drow["IsAddNewClient"]) == true ? System.Data.DataRowState.Added.ToString() : System.Data.DataRowState.Unchanged.ToString()
                              }).ToList();
            }
            finally
            {

            }
            return resultList;
        }

    }
}
