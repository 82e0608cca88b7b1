/*
 * Turns DataTable rows from the data layer into typed Model lists for the master-data screens.
 * Each Fill or Get method reads named columns and converts text to numbers or flags through
 * Utility helpers. Each one builds the whole list at once with ToList. Several mappers compare a
 * row's date with a transaction date fetched through bllBase.GetErrorMsg, and two of them sort
 * their output. getcbjodetails rewrites a ledger description by swapping characters, using two
 * strings fetched through bllBase.GetDataParamSql. The file methods build names under the
 * directory from bllBase.getDownloadPath and check them with IsUnderDownloadPath before reading a
 * serialized ListContainer or a zip into memory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using Microsoft.VisualBasic;
using Model;
using System.IO;
using System.Xml.Serialization;
namespace BLL
{
	/// <summary>
	/// This class will contain methods that are common to the BLL
	/// </summary>
	public partial class bllCommon : BllDisposable
	{
        /// <summary>
        /// Maps every row to a PersonalBalGrid in table order. Every column except balcat goes
        /// through Utility.StringToInt, and balcat stays as text. Each listed column must exist,
        /// because DataRow's string indexer throws ArgumentException for an unknown name. A DBNull
        /// value reaches StringToInt as an empty string, since DBNull.ToString returns "".
        /// </summary>
        public static List<Model.PersonalBalGrid> FillFirmPersonalBalSC(DataTable vDataTable)
        {
            // Stays null only if the query throws, and then the exception leaves the method before
            // the return. Callers therefore get either a full list or an exception, and an empty
            // table gives an empty list rather than null.
            List<Model.PersonalBalGrid> ls = null;
            try
            {
                // A null table fails here on the Rows access. ToList runs the whole query at once,
                // so any conversion error is raised inside this try and passes to the caller.
                ls = (from DataRow dr in vDataTable.Rows
                      select new Model.PersonalBalGrid()
                      {
                          branchcode = Utility.StringToInt(dr["branchcode"].ToString()),
                          OpBalYear = Utility.StringToInt(dr["OpBalYear"].ToString()),
                          OpBalMonth = Utility.StringToInt(dr["OpBalMonth"].ToString()),
                          OpBaldate = Utility.StringToInt(dr["OpBaldate"].ToString()),
                          OpBalAccyear = Utility.StringToInt(dr["OpBalAccyear"].ToString()),
                          storetime = Utility.StringToInt(dr["storetime"].ToString()),
                          storehour = Utility.StringToInt(dr["storehour"].ToString()),

                          wrkflwstatcode = Utility.StringToInt(dr["wrkflwstatcode"].ToString()),
                          wrkflwstatcodeDiff = Utility.StringToInt(dr["wrkflwstatcodeDiff"].ToString()),
                          treasurycode = Utility.StringToInt(dr["treasurycode"].ToString()),
                          postdated = Utility.StringToInt(dr["postdated"].ToString()),
                          chequeclg = Utility.StringToInt(dr["chequeclg"].ToString()),
                          isnewcust = Utility.StringToInt(dr["isnewcust"].ToString()),
                          recovery = Utility.StringToInt(dr["recovery"].ToString()),
                          recovery1 = Utility.StringToInt(dr["recovery1"].ToString()),
                          recovery2 = Utility.StringToInt(dr["recovery2"].ToString()),
                          accclosyear = Utility.StringToInt(dr["accclosyear"].ToString()),
                          accstatus = Utility.StringToInt(dr["accstatus"].ToString()),
                          bhv = Utility.StringToInt(dr["bhv"].ToString()),

                          gl_accgroup = Utility.StringToInt(dr["gl_accgroup"].ToString()),
                          balduejul = Utility.StringToInt(dr["balduejul"].ToString()),
                          balduejun = Utility.StringToInt(dr["balduejun"].ToString()),
                          balduemay = Utility.StringToInt(dr["balduemay"].ToString()),
                          balduenov = Utility.StringToInt(dr["balduenov"].ToString()),
                          ssbtransseqno =Utility.StringToInt(dr["ssbtransseqno"].ToString()),


                          custcurrency = Utility.StringToInt(dr["custcurrency"].ToString()),
                          refno = Utility.StringToInt(dr["refno"].ToString()),
                          paymentreg = Utility.StringToInt(dr["paymentreg"].ToString()),

                          appcustcateg =Utility.StringToInt( dr["appcustcateg"].ToString()),
                          mggcategory = Utility.StringToInt(dr["mggcategory"].ToString()),
                          appkycrisk = Utility.StringToInt(dr["appkycrisk"].ToString()),
                          bhvsegment = Utility.StringToInt(dr["bhvsegment"].ToString()),

                          instno = Utility.StringToInt(dr["instno"].ToString()),
                          selfcategory = Utility.StringToInt(dr["selfcategory"].ToString()),
                          bankjointgroup = Utility.StringToInt(dr["bankjointgroup"].ToString()),

                          db1 = Utility.StringToInt(dr["db1"].ToString()),
                          db2 = Utility.StringToInt(dr["db2"].ToString()),
                          db3 = Utility.StringToInt(dr["db3"].ToString()),
                          db4 = Utility.StringToInt(dr["db4"].ToString()),
                          issuingbranch = Utility.StringToInt(dr["issuingbranch"].ToString()),

                          acccreateyear = Utility.StringToInt(dr["acccreateyear"].ToString()),
                          acccreatemon = Utility.StringToInt(dr["acccreatemon"].ToString()),
                          monthlyloantyp = Utility.StringToInt(dr["monthlyloantyp"].ToString()),
                          highdebit = Utility.StringToInt(dr["highdebit"].ToString()),
                          highcredit = Utility.StringToInt(dr["highcredit"].ToString()),
                          debitcount = Utility.StringToInt(dr["debitcount"].ToString()),
                          creditcount = Utility.StringToInt(dr["creditcount"].ToString()),
                          dl_acccode = Utility.StringToInt(dr["dl_acccode"].ToString()),
                          reagionno = Utility.StringToInt(dr["reagionno"].ToString()),
                          balcat = dr["balcat"].ToString(),                          



                      }).ToList();


            }
            finally
            {
            }
            return ls;
        }

        /// <summary>
        /// Rewrites a ledger description using two strings loaded as data parameters. The first
        /// character of the description picks a rotation of the first string. Each later character
        /// is looked up in the second string and replaced by the character at the same position in
        /// the rotated first string. The first character itself is never copied to the result, and
        /// the final text is put in proper case.
        /// </summary>
        public static string getcbjodetails(string tcLedgerdescription, int tnDatasessionid)
        
		{
            string functionReturnValue = null;
            string lcfirstalphabet = null;
            string lcsecondalphabet = null;
            int lni = 0;
            int lnlen = 0;
            int lni2 = 0;
            int testInt = 0;
            string tempStr1;


            // Both strings come from bllBase.GetDataParamSql, and the whole character mapping
            // below depends on their content and lengths.
            lcfirstalphabet = bllBase.GetDataParamSql((short)28013, CLDataParamSQL.dtpsgetcbjodetails);
            lcsecondalphabet = bllBase.GetDataParamSql((short)28132, CLDataParamSQL.dtpsgetcbjodetails);
           
            // InStr is 1-based and returns 0 when the character is absent. Substring(0, 1) needs a
            // description of at least one character, so an empty one throws
            // ArgumentOutOfRangeException here. This lookup uses the character as it stands, while
            // the later lookups uppercase it first.
            lni = (Strings.InStr(lcfirstalphabet, (tcLedgerdescription.Substring(0, 1)).ToString(), Microsoft.VisualBasic.CompareMethod.Binary));
            // Doubling the string lets the 59-character window below run past the end of the
            // original without wrap arithmetic. For example, if the first character sits at
            // position 3, the window covers characters 3 to 61 of the doubled string, so its tail
            // carries on from the start of the original.
            lcfirstalphabet = lcfirstalphabet + lcfirstalphabet;

            // When the first character is not found, no rotation is applied and the lookups use
            // the doubled, unrotated string.
            if (lni > 0)
            {
                // Takes 59 characters starting at the match, turning 1-based lni into the 0-based
                // index lni - 1. If the doubled string is shorter than lni + 58 characters,
                // Substring throws ArgumentOutOfRangeException.
                lcfirstalphabet = lcfirstalphabet.Substring(lni - 1, 59);
            }
       
            // The result is built one character at a time, starting empty.
            functionReturnValue = "";
            // Len minus one counts the characters after the first. A one-character description
            // therefore skips the loop and returns an empty string.
            lnlen = ((Strings.Len(tcLedgerdescription) - 1));
            // lni is reused here as a 0-based index running from 1 to Len - 1. Its old value, the
            // match position, is no longer needed once the rotation is done.
            for(lni = 1; lni <= lnlen; lni++)
            {
                // Each character is uppercased before the lookup, so letters of either case match
                // the same entry of the second string.
                tempStr1 = Strings.UCase(tcLedgerdescription.Substring(lni, 1));
                // A 1-based position p found here selects character p of the rotated first string.
                // For instance, p = 5 appends the fifth character of the window, which is
                // character lni + 4 of the doubled string when the first character matched at lni.
                testInt = Strings.InStr(lcsecondalphabet, tempStr1, Microsoft.VisualBasic.CompareMethod.Binary);
                if ((int)testInt != 0)
                {
                    lni2 = (int)testInt;
                    // p must not exceed the length of the rotated string (59 after a rotation), or
                    // Substring throws.
                    functionReturnValue = functionReturnValue + lcfirstalphabet.Substring(lni2 - 1, 1);
                }
                else
                {
                    // A character not found in the second string is copied through, changed only
                    // by the uppercasing above.
                    functionReturnValue = functionReturnValue + tempStr1;
                }

            }

            // ProperCase capitalizes the first letter of each word and lowercases the rest, so the
            // final casing is set here regardless of the casing in either string.
            functionReturnValue = Strings.StrConv(functionReturnValue, Microsoft.VisualBasic.VbStrConv.ProperCase, 0);

            return functionReturnValue;

        }

        /// <summary>
        /// Maps rows to GetFamilyMaster in table order. Four numeric columns go through
        /// StringToInt, selected goes through Utility.StringToBoolean, and the rest stay as text,
        /// with DBNull becoming an empty string. A missing column throws ArgumentException from the
        /// row indexer, which passes to the caller.
        /// </summary>
        public static List<Model.GetFamilyMaster> FillGetFamilyMasterSC(DataTable vDataTable)
        {
            List<Model.GetFamilyMaster> ls = null;
            try
            {
                ls = (from DataRow dr in vDataTable.Rows
                      select new Model.GetFamilyMaster()
                      {
                          thlineno = Utility.StringToInt(dr["thlineno"].ToString()),
                          thbranchcode = Utility.StringToInt(dr["thbranchcode"].ToString()),
                          Relationship = Utility.StringToInt(dr["Relationship"].ToString()),
                          multitransbrcodeallow = Utility.StringToInt(dr["multitransbrcodeallow"].ToString()),
                          FamilyName = dr["FamilyName"].ToString(),
                          Description = dr["Description"].ToString(),
                          Namemode = dr["Namemode"].ToString(),
                          Address = dr["Address"].ToString(),
                          Phoneno = dr["Phoneno"].ToString(),
                          Faxno = dr["Faxno"].ToString(),
                          Email = dr["Email"].ToString(),
                          Web = dr["Web"].ToString(),
                          Acctopend = dr["Acctopend"].ToString(),
                          Pgm_code = dr["Pgm_code"].ToString(),
                          thbrcode = dr["thbrcode"].ToString(),
                          priority = dr["priority"].ToString(),
                          Locker_priority = dr["Locker_priority"].ToString(),
                          code = dr["code"].ToString(),
                          selected = Utility.StringToBoolean(dr["selected"].ToString()),
                      }).ToList();


            }
            finally
            {
            }
            return ls;
        }



        /// <summary>
        /// Same row-by-row pattern for GetSubfamily. Five columns go through StringToInt;
        /// setting_ownbranch, Staff and selected go through StringToBoolean; the remaining columns
        /// stay as text.
        /// </summary>
        public static List<Model.GetSubfamily> FillGetSubfamilySC(DataTable vDataTable)
        {
            List<Model.GetSubfamily> ls = null;
            try
            {
                ls = (from DataRow dr in vDataTable.Rows
                      select new Model.GetSubfamily()
                      {
                          branchcode = Utility.StringToInt(dr["branchcode"].ToString()),
                          CoLevelambit = Utility.StringToInt(dr["CoLevelambit"].ToString()),
                          problino = Utility.StringToInt(dr["problino"].ToString()),
                          superTag = Utility.StringToInt(dr["superTag"].ToString()),
                          Relationship = Utility.StringToInt(dr["Relationship"].ToString()),


                          SubFamilyName = dr["SubFamilyName"].ToString(),
                          CoLevel = dr["CoLevel"].ToString(),
                          Problyname = dr["Problyname"].ToString(),
                          Description = dr["Description"].ToString(),
                          SIcode = dr["SIcode"].ToString(),
                          TransSubFamilyName = dr["TransSubFamilyName"].ToString(),
                          TransDescription = dr["TransDescription"].ToString(),
                          setting_ownbranch = Utility.StringToBoolean(dr["setting_ownbranch"].ToString()),
                          Staff = Utility.StringToBoolean(dr["Staff"].ToString()),
                          selected = Utility.StringToBoolean(dr["selected"].ToString()),
                          code = dr["code"].ToString()
                      }).ToList();


            }
            finally
            {
            }
            return ls;
        }

        /// <summary>
        /// Only Instcode, Class and Firmno become numbers. Date-like columns such as regdate and
        /// AppDate keep the text from the column's ToString, so a DateTime column is rendered under
        /// the current culture.
        /// </summary>
        public static List<Model.GetIntroducerMaster> FillGetIntroducerMasterSC(DataTable vDataTable)
        {
            List<Model.GetIntroducerMaster> ls = null;
            try
            {
                ls = (from DataRow dr in vDataTable.Rows
                      select new Model.GetIntroducerMaster()
                      {
                          Instcode = Utility.StringToInt(dr["Instcode"].ToString()),
                          Class = Utility.StringToInt(dr["Class"].ToString()),
                          Firmno = Utility.StringToInt(dr["Firmno"].ToString()),
                          acccode = dr["acccode"].ToString(),
                          Instname = dr["Instname"].ToString(),
                          Address = dr["Address"].ToString(),
                          Address2 = dr["Address2"].ToString(),
                          regdate = dr["regdate"].ToString(),
                          Bankname = dr["Bankname"].ToString(),
                          Category = dr["Category"].ToString(),
                          Des = dr["Des"].ToString(),
                          Accno = dr["Accno"].ToString(),
                          Priority = dr["Priority"].ToString(),
                          RstFDINT = dr["RstFDINT"].ToString(),
                          AppDate = dr["AppDate"].ToString(),
                          Exgroup = dr["Exgroup"].ToString(),
                          Transtype = dr["Transtype"].ToString(),
                          Ifsccode = dr["Ifsccode"].ToString(),
                          Micrcode = dr["Micrcode"].ToString(),
                          Branchname = dr["Branchname"].ToString(),
                          Remarks = dr["Remarks"].ToString(),
                          Bbranchcode = dr["Bbranchcode"].ToString(),
                          Blocker_txt = dr["Blocker_txt"].ToString(),
                          Mktbrcode = dr["Mktbrcode"].ToString(),
                          Mktbrname = dr["Mktbrname"].ToString(),
                          Mktname = dr["Mktname"].ToString(),
                          code = dr["code"].ToString(),
                          selected = Utility.StringToBoolean(dr["selected"].ToString()),
                      }).ToList();


            }
            finally
            {
            }
            return ls;
        }


        /// <summary>
        /// thlineno and Selfcategory go through StringToInt and selected through StringToBoolean;
        /// the other four columns stay as text.
        /// </summary>
        public static List<Model.GetTeamLeaderMaster> FillGetTeamLeaderMasterSC(DataTable vDataTable)
        {
            List<Model.GetTeamLeaderMaster> ls = null;
            try
            {
                ls = (from DataRow dr in vDataTable.Rows
                      select new Model.GetTeamLeaderMaster()
                      {
                          thlineno = Utility.StringToInt(dr["thlineno"].ToString()),
                          Selfcategory = Utility.StringToInt(dr["Selfcategory"].ToString()),
                          Category = dr["Category"].ToString(),
                          Description = dr["Description"].ToString(),
                          Selfdetails = dr["Selfdetails"].ToString(),

                          code = dr["code"].ToString(),
                          selected = Utility.StringToBoolean(dr["selected"].ToString()),
                      }).ToList();


            }
            finally
            {
            }
            return ls;
        }


        /// <summary>
        /// No selected column is read here, so the table needs only these five columns.
        /// sameaddressid and Extrascount are converted with StringToInt.
        /// </summary>
        public static List<Model.GetRelationshipMaster> FillGetRelationshipMasterSC(DataTable vDataTable)
        {
            List<Model.GetRelationshipMaster> ls = null;
            try
            {

                ls = (from DataRow dr in vDataTable.Rows
                      select new Model.GetRelationshipMaster()
                      {
                          sameaddressid = Utility.StringToInt(dr["sameaddressid"].ToString()),
                          Description = dr["Description"].ToString(),
                          Extrasikey = dr["Extrasikey"].ToString(),
                          Extrascount = Utility.StringToInt(dr["Extrascount"].ToString()),
                          code = dr["code"].ToString(),

                      }).ToList();


            }
            finally
            {
            }
            return ls;
        }


        /// <summary>
        /// branchcode and remarks are converted with StringToInt, while the other six columns,
        /// including Comment_Block, stay as text.
        /// </summary>
        public static List<Model.GetDealerMaster> FillGetDealerMasterSC(DataTable vDataTable)
        {
            List<Model.GetDealerMaster> ls = null;
            try
            {

                ls = (from DataRow dr in vDataTable.Rows
                      select new Model.GetDealerMaster()
                      {
                          branchcode = Utility.StringToInt(dr["branchcode"].ToString()),
                          remarks = Utility.StringToInt(dr["remarks"].ToString()),
                          code = dr["code"].ToString(),

                          dlrcode = dr["dlrcode"].ToString(),
                          Description = dr["Description"].ToString(),

                          Licence = dr["Licence"].ToString(),
                          Blocker = dr["Blocker"].ToString(),
                          Comment_Block = dr["Comment_Block"].ToString(),

                      }).ToList();


            }
            finally
            {
            }
            return ls;
        }






        /// <summary>
        /// An instance method, unlike most mappers here, so it is called on a bllCommon object.
        /// Sorting by code descending uses the default culture-aware string comparer, not numeric
        /// order: codes "9" and "10" come back as "9" then "10".
        /// </summary>
        public  List<Model.LayoutSC> FillLayout(DataTable vDataTable)
        {
            List<Model.LayoutSC> ls = null;
            try
            {

                ls = (from DataRow dr in vDataTable.Rows
                      select new Model.LayoutSC()
                      {
                          code = dr["code"].ToString(),
                          description = dr["description"].ToString(),
                          Column1 = dr["Column1"].ToString(),
                          Extrakey = dr["Extrakey"].ToString(),
                          secexpiry = dr["secexpiry"].ToString(),
                          Data = dr["Data"].ToString(),
                          lenattribute = Utility.StringToInt(dr["lenattribute"].ToString()),
                      }).OrderByDescending(o => o.code).ToList();


            }
            finally
            {
            }
            return ls;
        }


        /// <summary>
        /// Reads only code and description. Any exception is caught and thrown again, so callers
        /// see the same outcome as with the other mappers: a list or an exception.
        /// </summary>
        public static List<Model.GetClientMaster> GetClientMaster(DataTable vDataTable)
        {
            List<Model.GetClientMaster> ls = null;
            try 
            {

                ls = (from DataRow dr in vDataTable.Rows
                      select new Model.GetClientMaster()
                      {
                          code = dr["code"].ToString(),
                          description = dr["description"].ToString(),
                      }).ToList();


            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ls;
        }



        /// <summary>
        /// Only licenceon is converted with StringToInt; the other five columns stay as text.
        /// </summary>
        public static List<Model.getCountryMaster> FillCountryMasterSC(DataTable vDataTable)
        {
            List<Model.getCountryMaster> ls = null;
            try
            {

                ls = (from DataRow dr in vDataTable.Rows
                      select new Model.getCountryMaster()
                      {
                          code = dr["code"].ToString(),
                          Description = dr["Description"].ToString(),
                          Bankcategory = dr["Bankcategory"].ToString(),
                          licenceon = Utility.StringToInt(dr["licenceon"].ToString()),
                          Fortisno = dr["Fortisno"].ToString(),

                          Block = dr["Block"].ToString()
                      }).ToList();


            }
            finally
            {
            }
            return ls;
        }


        /// <summary>
        /// Builds FullFamilyMaster from a smaller column set than FillGetFamilyMasterSC. It reads
        /// no selected, code or priority column, but it does read temp_thbranchcode, so the two
        /// mappers need differently shaped tables.
        /// </summary>
        public static List<Model.FullFamilyMaster> FillFamilyMasterSC(DataTable vDataTable)
        {
            List<Model.FullFamilyMaster> ls = null;
            try
            {

                ls = (from DataRow dr in vDataTable.Rows
                      select new Model.FullFamilyMaster()
                      {
                          thbranchcode = Utility.StringToInt(dr["thbranchcode"].ToString()),
                          temp_thbranchcode = Utility.StringToInt(dr["temp_thbranchcode"].ToString()),
                          Relationship = Utility.StringToInt(dr["Relationship"].ToString()),
                          FamilyName = dr["FamilyName"].ToString(),
                          Description = dr["Description"].ToString(),
                          Namemode = dr["Namemode"].ToString(),
                          Address = dr["Address"].ToString(),
                          Phoneno = dr["Phoneno"].ToString(),
                          Faxno = dr["Faxno"].ToString(),
                          Email = dr["Email"].ToString(),
                          Web = dr["Web"].ToString(),
                          Acctopend = dr["Acctopend"].ToString(),
                          Pgm_code = dr["Pgm_code"].ToString()
                      }).ToList();


            }
            finally
            {
            }
            return ls;
        }




        /// <summary>
        /// Besides copying six columns, computes seqno for each row. seqno is 1 when the row's
        /// todate is at least one whole day before the transaction date, and 0 otherwise.
        /// </summary>
        public static List<Model.getSegmentActivation> FillSegmentActivationSC(DataTable vDataTable)
        {
            List<Model.getSegmentActivation> ls = null;
            try
            {

                // The transaction date text from bllBase.GetErrorMsg must match dd/MM/yyyy exactly
                // under the en-IN culture. Any other shape throws FormatException before any row
                // is mapped.
                DateTime tdTransDate =DateTime.ParseExact(bllBase.GetErrorMsg((short)28045), "dd/MM/yyyy", new System.Globalization.CultureInfo("en-IN"));

                ls = (from DataRow dr in vDataTable.Rows
                      select new Model.getSegmentActivation()
                      {
                          // TimeSpan.Days truncates toward zero. A todate three days earlier gives
                          // 3 and seqno 1; the same day, any later date, or a todate only 20 hours
                          // earlier gives 0 or less and seqno 0. Convert.ToDateTime parses todate
                          // under the current culture, and an empty value from DBNull throws
                          // FormatException.
                          bhvsegment = Utility.StringToInt(dr["bhvsegment"].ToString()),
                          code = dr["code"].ToString(),
                          fromdate = dr["fromdate"].ToString(),
                          todate = dr["todate"].ToString(),
                          seqno =(tdTransDate- Convert.ToDateTime(dr["todate"].ToString())).Days > 0 ? 1 :0,
                          segmentdesccbj = dr["segmentdesccbj"].ToString(),
                          active = dr["active"].ToString(),

                      }).ToList();


            }
            finally
            {
            }
            return ls;
        }



        /// <summary>
        /// Applies exactly the same mapping and seqno rule as FillSegmentActivationSC, under a
        /// separate method name.
        /// </summary>
        public static List<Model.getSegmentActivation> FillSegmentActivationSCFamilyMaster(DataTable vDataTable)
        {
            List<Model.getSegmentActivation> ls = null;
            try
            {

                // The same exact-format rule for the transaction date applies here.
                DateTime tdTransDate =DateTime.ParseExact(bllBase.GetErrorMsg((short)28045), "dd/MM/yyyy", new System.Globalization.CultureInfo("en-IN"));

                ls = (from DataRow dr in vDataTable.Rows
                      select new Model.getSegmentActivation()
                      {
                          bhvsegment = Utility.StringToInt(dr["bhvsegment"].ToString()),
                          code = dr["code"].ToString(),
                          fromdate = dr["fromdate"].ToString(),
                          todate = dr["todate"].ToString(),
                          seqno =(tdTransDate- Convert.ToDateTime(dr["todate"].ToString())).Days > 0 ? 1 :0,
                          segmentdesccbj = dr["segmentdesccbj"].ToString(),
                          active = dr["active"].ToString(),

                      }).ToList();


            }
            finally
            {
            }
            return ls;
        }

        /// <summary>
        /// An instance method. lookupid goes through StringToInt, and lookupcode and
        /// lookupdescription stay as text.
        /// </summary>
        public List<Model.GetEpayLookup> FillGetEpayLookupSC(DataTable vDataTable)
        {
            List<Model.GetEpayLookup> ls = null;
            try
            {
                ls = (from DataRow dr in vDataTable.Rows
                      select new Model.GetEpayLookup()
                      { lookupid = Utility.StringToInt(dr["lookupid"].ToString()),
                          lookupcode = dr["lookupcode"].ToString(),
                          lookupdescription = dr["lookupdescription"].ToString()
                      }).ToList();
            }
            finally
            {
            }
            return ls;
        }







      /// <summary>
      /// ipgrpcode and remarks go through StringToInt. The range bounds startipad and endipad are
      /// copied as raw text, with no parsing here.
      /// </summary>
      public static  List<Model.GetCtclipgroup> FillGetCtclipgroupSC(DataTable vDataTable)
        {
            List<Model.GetCtclipgroup> ls = null;
            try
            {

                ls = (from DataRow dr in vDataTable.Rows
                      select new Model.GetCtclipgroup()
                      {
                          ipgrpcode = Utility.StringToInt(dr["ipgrpcode"].ToString()),
                          remarks = Utility.StringToInt(dr["remarks"].ToString()),
                          Reason = dr["Reason"].ToString(),
                          ipgrpname = dr["ipgrpname"].ToString(),
                          Closingdate = dr["Closingdate"].ToString(),
                          startipad = dr["startipad"].ToString(),
                          endipad = dr["endipad"].ToString(),
                          code = dr["code"].ToString(),
                          selected = Utility.StringToBoolean(dr["selected"].ToString()),
                      }).ToList();


            }
            finally
            {
            }
            return ls;
        }




      /// <summary>
      /// ctclregcode and branchcode go through StringToInt and selected through StringToBoolean;
      /// the names and code stay as text.
      /// </summary>
      public static  List<Model.GetELTALIOBranchMaster> FillGetELTALIOBranchSC(DataTable vDataTable)
        {
            List<Model.GetELTALIOBranchMaster> ls = null;
            try
            {
                ls = (from DataRow dr in vDataTable.Rows
                      select new Model.GetELTALIOBranchMaster()
                      {
                          ctclregcode = Utility.StringToInt(dr["ctclregcode"].ToString()),
                          branchcode = Utility.StringToInt(dr["branchcode"].ToString()),
                          Branchname = dr["Branchname"].ToString(),
                          regionname = dr["regionname"].ToString(),
                          code = dr["code"].ToString(),
                          selected = Utility.StringToBoolean(dr["selected"].ToString()),
                      }).ToList();


            }
            finally
            {
            }
            return ls;
        }


        /// <summary>
        /// Maps each row and adds fields that compare it with the row before it in table order. The
        /// table must therefore arrive already in the order the rows are meant to be compared.
        /// </summary>
        public static List<Model.getSettlementMaster> FillSettlementMasterSC(DataTable vDataTable)
        {
            List<Model.getSettlementMaster> ls = null;
            try
            {

                // The three fields below that depend on this counter take their non-empty branch
                // only when it is above 0. The counter starts at 0 and advances once per row, so
                // prevdiscntcode, OldRate and GraceDays are empty strings for the first row only.
                var tnEffectiveDatesCount = 0;
                // Parsed once, before the query. A wrong format throws FormatException and no list
                // is built.
                DateTime tdTransDate = DateTime.ParseExact(bllBase.GetErrorMsg((short)28045), "dd/MM/yyyy", new System.Globalization.CultureInfo("en-IN"));
                // The counter is captured by the query and changed inside it. This relies on
                // ToList walking the rows once, in order, and on object initializer assignments
                // running in the order written. Because of that order, the tests for
                // prevdiscntcode and OldRate see the same counter value as GraceDays does before
                // its post-increment.
                ls = (from DataRow dr in vDataTable.Rows
                      select new Model.getSettlementMaster()
                      {
                          // OldRate takes discntcode from the previous row by index, so the third
                          // row (counter 2) reads Rows[1]. NewRate repeats the current row's
                          // discntcode. GraceDays is the absolute whole-day gap between the
                          // transaction date and effectivedate, so dates five days ahead or five
                          // days behind both give "5 Days". Moving the GraceDays assignment above
                          // the others would shift every comparison by one row.
                          orgcode = Utility.StringToInt(dr["orgcode"].ToString()),
                          sborgcode = Utility.StringToInt(dr["sborgcode"].ToString()),
                          MONTH = Utility.StringToInt(dr["MONTH"].ToString()),
                          YEAR = Utility.StringToInt(dr["YEAR"].ToString()),
                          Nameabbrv = dr["Nameabbrv"].ToString(),
                          Description = dr["Description"].ToString(),
                          acgroup = dr["acgroup"].ToString(),
                          doclevel = dr["doclevel"].ToString(),
                          ceiling = dr["ceiling"].ToString(),
                          qold = dr["qold"].ToString(),
                          code = dr["code"].ToString(),
                          effectivedate = dr["effectivedate"].ToString(),
                          discntcode = dr["discntcode"].ToString(),                          
                          prevdiscntcode = tnEffectiveDatesCount > 0? dr["discntcode"].ToString(): "",
                          OldRate = tnEffectiveDatesCount > 0 ? vDataTable.Rows[tnEffectiveDatesCount - 1]["discntcode"].ToString() : "",
                          NewRate = dr["discntcode"].ToString(),
                          GraceDays = tnEffectiveDatesCount++ > 0 ? Math.Abs((tdTransDate - Convert.ToDateTime(dr["effectivedate"].ToString())).Days).ToString() + " Days" : "",

                      }).ToList();

            }
            finally
            {
            }
            return ls;
        }


        /// <summary>
        /// lsref, mainaccno and aadhaarNumber go through StringToInt; the other four columns stay
        /// as text.
        /// </summary>
        public static List<Model.DpMasterSC> FillDpMasterSC(DataTable vDataTable)
        {
            List<Model.DpMasterSC> ls = null;
            try
            {
                ls = (from DataRow dr in vDataTable.Rows
                      select new Model.DpMasterSC()
                      {
                          lsref = Utility.StringToInt(dr["lsref"].ToString()),
                          mainaccno = Utility.StringToInt(dr["mainaccno"].ToString()),
                          aadhaarNumber = Utility.StringToInt(dr["aadhaarNumber"].ToString()),
                          aadhaarename = dr["aadhaarename"].ToString(),
                          depository = dr["depository"].ToString(),
                          dpcode = dr["dpcode"].ToString(),
                          desc1 = dr["desc1"].ToString()
                      }).ToList();


            }
            finally
            {
            }
            return ls;
        }
        /// <summary>
        /// Reads the same seven columns as FillLayout into getExchangeParameterCheckerMaker, but
        /// keeps table order instead of sorting.
        /// </summary>
        public static List<Model.getExchangeParameterCheckerMaker> FillExchangeParameterCheckerMakerSC(DataTable vDataTable)
        {
            List<Model.getExchangeParameterCheckerMaker> ls = null;
            try
            {

                ls = (from DataRow dr in vDataTable.Rows
                      select new Model.getExchangeParameterCheckerMaker()
                      {
                          
                         
                          code = dr["code"].ToString(),
                          description = dr["description"].ToString(),
                          Column1 = dr["Column1"].ToString(),
                          Extrakey = dr["Extrakey"].ToString(),
                          secexpiry = dr["secexpiry"].ToString(),
                          Data = dr["Data"].ToString(),
                          lenattribute =Utility.StringToInt( dr["lenattribute"].ToString()),
                         
                      }).ToList();


            }
            finally
            {
            }
            return ls;
        }

        /// <summary>
        /// Reads the same columns as the method above, plus exchange parameter fields, sno and a
        /// derived futureeffect value.
        /// </summary>
        public static List<Model.getExchangeParameterCheckerMaker> FillExchangeParameterCodeSC(DataTable vDataTable)
        {
            List<Model.getExchangeParameterCheckerMaker> ls = null;
            try
            {
                // The transaction date must match dd/MM/yyyy exactly, or FormatException is thrown
                // before mapping.
                DateTime tdTransDate = DateTime.ParseExact(bllBase.GetErrorMsg((short)28045), "dd/MM/yyyy", new System.Globalization.CultureInfo("en-IN"));

                ls = (from DataRow dr in vDataTable.Rows
                      select new Model.getExchangeParameterCheckerMaker()
                      {                         
                         
                          // futureeffect is "No" when effectivedate is at least one whole day
                          // before the transaction date, and "Yes" otherwise. For example, two
                          // days before gives Days 2 and "No", while the same day gives Days 0 and
                          // "Yes". An empty effectivedate throws FormatException from
                          // Convert.ToDateTime.
                          code = dr["code"].ToString(),
                          description = dr["description"].ToString(),
                          Column1 = dr["Column1"].ToString(),
                          Extrakey = dr["Extrakey"].ToString(),
                          secexpiry = dr["secexpiry"].ToString(),
                          Data = dr["Data"].ToString(),
                          lenattribute =Utility.StringToInt( dr["lenattribute"].ToString()),
                          onlinegsorclg = dr["onlinegsorclg"].ToString(),
                          spl= dr["spl"].ToString(),
                           futureeffect =(tdTransDate- Convert.ToDateTime(dr["effectivedate"].ToString())).Days > 0 ? "No" :"Yes",
                          respcode = dr["respcode"].ToString(),
                          hqdesc = dr["hqdesc"].ToString(),
                          effectivedate = dr["effectivedate"].ToString(),
                          sno = Utility.StringToInt(dr["sno"].ToString()),
                        
                      }).ToList();


            }
            finally
            {
            }
            return ls;
        }

        /// <summary>
        /// Reads a subset of the exchange parameter columns plus subsidiorvirtual. It derives no
        /// fields, so it needs no transaction date.
        /// </summary>
        public static List<Model.getExchangeParameterList> FillExchangeParameterListSC(DataTable vDataTable)
        {
            List<Model.getExchangeParameterList> ls = null;
            try
            {
                ls = (from DataRow dr in vDataTable.Rows
                      select new Model.getExchangeParameterList()
                      {
                         
                         
                          sno = Utility.StringToInt(dr["sno"].ToString()),
                          code = dr["code"].ToString(),
                          description = dr["description"].ToString(),
                          respcode = dr["respcode"].ToString(),
                          hqdesc = dr["hqdesc"].ToString(),
                          effectivedate = dr["effectivedate"].ToString(),
                          Extrakey = dr["Extrakey"].ToString(),
                          onlinegsorclg = dr["onlinegsorclg"].ToString(),
                          subsidiorvirtual = dr["subsidiorvirtual"].ToString(),
                          spl= dr["spl"].ToString()
                      }).ToList();


            }
            finally
            {
            }
            return ls;
        }





        /// <summary>
        /// Returns rows in descending sequenceno order, so sequence numbers 3, 1, 2 come back as 3,
        /// 2, 1. OrderByDescending is stable, so rows with equal numbers keep their table order.
        /// </summary>
        public List<Model.LetterLayout> FillLayoutLetter(DataTable vDataTable)
        {
            List<Model.LetterLayout> ls = null;
            try
            {
                ls = (from DataRow dr in vDataTable.Rows
                      select new Model.LetterLayout()
                      {
                          sequenceno = Utility.StringToInt(dr["sequenceno"].ToString()),
                          code = dr["code"].ToString(),
                          line1 = dr["line1"].ToString(),
                          line2 = dr["line2"].ToString(),
                          line3 = dr["line3"].ToString(),
                          line4 = dr["line4"].ToString(),
                          line5 = dr["line5"].ToString(),
                          line6 = dr["line6"].ToString(),
                          line7 = dr["line7"].ToString(),
                          line8 = dr["line8"].ToString(),
                          line9 = dr["line9"].ToString(),
                          line10 = dr["line10"].ToString(),
                          bank = dr["bank"].ToString(),
                          control = dr["control"].ToString(),
                      }).OrderByDescending(o => o.sequenceno).ToList();


            }
            finally
            {
            }
            return ls;
        }

        /// <summary>
        /// Loads a serialized ListContainer from the download directory and reports problems
        /// through gMessage instead of throwing. When a failure is caught, the result is null and
        /// gMessage holds the reason; otherwise gMessage stays empty.
        /// </summary>
        public static Model.ListContainer GetListContainerFromDownload(string vFileName, out string gMessage)
        {
            Model.ListContainer objContainer = null;
            gMessage = string.Empty;
            // Called outside the try, so an exception from bllBase.getDownloadPath reaches the
            // caller instead of gMessage.
            string lcDownloadPath = bllBase.getDownloadPath("", false);
            // Plain string concatenation, so the name is appended directly to the download path
            // with no separator added.
            vFileName = lcDownloadPath + vFileName;
            try
            {
                // Checks the resolved location before looking for the file, so a name containing
                // .. segments that leads out of the download directory is rejected. Such a name
                // gets the same message as a missing file.
                if (!IsUnderDownloadPath(lcDownloadPath, vFileName))
                {
                    gMessage = "File Does not exists.";
                }
                else if (File.Exists(vFileName))
                {
                    if (!string.IsNullOrEmpty(vFileName))
                    {
                        // The whole file is read into memory before
                        // Serialization.Server.Deserialize runs. A deserialization error, or an
                        // object of another type failing the cast, is caught below.
                        objContainer = (Model.ListContainer) Serialization.Server.Deserialize(File.ReadAllBytes(vFileName));
                    }
                }
                else
                {
                    gMessage = "File Does not exists.";
                }
            }
            catch (Exception ex)
            {
                // Only the exception's message is kept; the exception itself goes no further.
                gMessage = ex.Message;
            }
            return objContainer;
        }

        /// <summary>
        /// Reads lcFileName plus ".zip" from the download directory into a clsZipFile holding the
        /// whole file as bytes. Unlike GetListContainerFromDownload, failures throw: a path outside
        /// the directory raises UnauthorizedAccessException, and a missing file raises
        /// FileNotFoundException from FileStream.
        /// </summary>
        public static Model.clsZipFile SendFile(string lcFileName)
        {
            FileStream fileStream = null;
            BinaryReader binaryReader = null;
            byte[] bytes = null;
            string lcDownloadPath = bllBase.getDownloadPath("", false);
            // Built the same way as in GetListContainerFromDownload, with the extension appended
            // to the name the caller passed.
            string fileUnderProcessLocalCopy = lcDownloadPath + lcFileName + ".zip";
            if (!IsUnderDownloadPath(lcDownloadPath, fileUnderProcessLocalCopy))
            {
                throw new UnauthorizedAccessException("Access to the path is denied.");
            }
            
            fileStream = new FileStream(fileUnderProcessLocalCopy , FileMode.Open, FileAccess.Read);
            binaryReader = new BinaryReader(fileStream );
            // ReadBytes takes an int, so a file longer than int.MaxValue bytes makes
            // Convert.ToInt32 throw OverflowException.
            bytes = binaryReader.ReadBytes(Convert.ToInt32(fileStream.Length));
            // ZipName carries the same ".zip" suffix that was appended to the path above.
            Model.clsZipFile z = new Model.clsZipFile { ZipName = lcFileName + ".zip", ZipStream = bytes };
            // Both readers are closed only after the array is built. The array is referenced by z,
            // so setting bytes to null afterwards leaves the returned data intact.
            if ((fileStream != null))
            {
                fileStream.Close();
            }
            if ((binaryReader != null))
            {
                binaryReader.Close();
            }
            bytes = null;
            return z;
        }

        /// <summary>
        /// Returns a new GetDirPath whose DirPath is a fixed string.
        /// </summary>
        public static Model.GetDirPath filedirectory(modUser currUser)
        {
            Model.GetDirPath getDirPath = new Model.GetDirPath() { DirPath = "cbjoweb_DB_LD_BLL_ListAddon" };
            return getDirPath;
        }
        /// <summary>
        /// Returns true when filePath, after full-path resolution, starts with the resolved root,
        /// using an ordinal case-insensitive comparison.
        /// </summary>
        private static bool IsUnderDownloadPath(string downloadPath, string filePath)
        {
            // An empty download path makes the root the current directory with one trailing
            // separator. That is the directory relative names resolve against, since they were
            // concatenated onto "".
            string root = string.IsNullOrEmpty(downloadPath)
                ? Directory.GetCurrentDirectory().TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar
                : Path.GetFullPath(downloadPath);
            // Path.GetFullPath removes . and .. segments before the prefix test. So a name like
            // ..\x appended to a root that ends in a separator resolves to the root's parent and
            // returns false.
            return Path.GetFullPath(filePath).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Uses the value in the first column of the first row as the path. A table with no rows
        /// throws IndexOutOfRangeException, and a DBNull value gives an empty path.
        /// </summary>
        private static Model.GetDirPath GetDirPathFromTable(DataTable tblBranch)
        {
            Model.GetDirPath getDirPath = new Model.GetDirPath() { DirPath = tblBranch.Rows[0][0].ToString() };
            return getDirPath;
        }

    }
}
