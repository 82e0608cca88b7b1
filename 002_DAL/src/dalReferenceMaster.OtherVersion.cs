/*
 * Reads and saves reference master client records and loads the lookup lists that go with them,
 * all for the user given at construction. The constructor prepares the shared library object and
 * resolves the Enterprise Library Database. GetReferenceMaster and SetReferenceMaster run their
 * work through that Database: one builds an Oracle SELECT and the other calls stored procedures.
 * GenerateRefState and the Get lookup methods send plain SQL strings through the library object,
 * raise its error text as an exception and pass the object to DBConnection.Kill in their finally
 * blocks. GetReferenceMaster, GenerateRefState and SetReferenceMaster also write an option-history
 * entry through a new dalLDClassLibrary.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    /// <summary>
    /// Data-access class for the reference master screen. It inherits from DalDispose and keeps
    /// per-user state in its fields, so one instance serves one user.
    /// </summary>
    public class dalReferenceMaster : DalDispose
    {


        /// <summary>
        /// Enterprise Library database resolved once in the constructor from the current user.
        /// GetReferenceMaster and SetReferenceMaster build and run their commands on it; the lookup
        /// methods do not use it.
        /// </summary>
        private Database db;
        /// <summary>
        /// User context set in the constructor. FinancialYear and FirmNumber are spliced into the
        /// GetReferenceMaster SQL, and the whole object is handed to each dalLDClassLibrary created
        /// for option history.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Holds the library error text read by GetOccupation, GetAddProof, GetDesignation,
        /// GetUBOMaster and GetCountryMaster. GenerateRefState keeps its error text in a local
        /// instead.
        /// </summary>
        private string ErrorMsg;
        /// <summary>
        /// Library object created in the constructor and shared by every lookup method. Each of
        /// those methods queries through it with Ld_Datatable, reads gcErrormessage from it and
        /// passes it to DBConnection.Kill when done.
        /// </summary>
        Ldcommon.ldclasslibrary Object_Ldclasslibrary = null;

        /// <summary>
        /// Sets up the user context, the shared library object and the Database in a fixed order.
        /// Connection setup gets the new library object before DBHelper.GetDatabase runs.
        /// </summary>
        public dalReferenceMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            Object_Ldclasslibrary = new Ldcommon.ldclasslibrary();
            // Passes the user and the new library object to DBConnection.Initconnection with an
            // empty third argument. The lookup methods later query through this same object.
            string vErrMsg = DBConnection.Initconnection(vCurrUserObj, Object_Ldclasslibrary, "");
            // Resolves the Database from the stored user. The main query and the save procedures
            // execute against it.
            db = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>
        /// Returns client rows as a DataSet, following one of three paths. AllRecords true reads
        /// the CLIENT4 table set through database links, filtered to the user's firm. AllRecords
        /// false with no record number reads CLIENT3 for the firm, limited to 10 rows. AllRecords
        /// false with a record number reads the single CCODE matching it. There is no catch block,
        /// so database errors reach the caller after the command is disposed. Count is set to 0 and
        /// not assigned again, so callers always receive 0.
        /// </summary>
        public DataSet GetReferenceMaster(int? vRecordnumber,bool AllRecords, out int Count)
        {
            DataSet ds = new DataSet();
            DbCommand MyCommand=null;
            string vSQL = string.Empty;
            // An out parameter must be assigned before the method returns, even if an exception
            // leaves the try block.
            Count = 0;
            try
            {
                if (AllRecords)
                {

                    
                    // CLIENTNAME joins the prefix, first, middle and last name, removing dots and
                    // trimming. The middle and last parts are added with a leading space only when
                    // they are not null. Example: prefix "Mr.", first "A", middle null, last "B."
                    // gives "Mr A B".
                    vSQL = "Select Stamp.BSE_CLIENTCODE CODE,Stamp.BSE_STATUS STATUS,Stamp.CCODE  CLIENTCODE ,FirmCO.CCODE BO";
                    vSQL = vSQL +",(REPLACE(Trim(Stamp.CFATHERSPOUSEPREFIX),'.')||' '||STAMP.CFIRSTNAME||  (Case WHEN  REPLACE(Trim(Stamp.CMIDDLENAME),'.') is Not NULL  THEN ' '||REPLACE(Trim(Stamp.CMIDDLENAME),'.') else'' End) "; 
                    // CADDRESS concatenates the three address lines and the city with no
                    // separator, so the address and city text run together in that column.
                    vSQL = vSQL + "||(Case WHEN  REPLACE(Trim(Stamp.CLASTNAME),'.') is Not NULL  THEN ' '||REPLACE(Trim(Stamp.CLASTNAME),'.') else'' End)) CLIENTNAME, Stamp.CUNIQUEID AS UNIQUEREFCODE,(STAMP.CADDRESS1|| STAMP.CADDRESS2||STAMP.CADDRESS3|| STAMP.CCITY) CADDRESS";
                    vSQL = vSQL + ",Stamp.CPAN  PANNO,Stamp.CTELEPHONE1 CCONTACT1,Stamp.CSTATE STATE,Stamp.NPINCODE PINCODE,Stamp.C_PARENTSTMPCODE  PARENT";
                    vSQL = vSQL + "  ,Stamp.CCLASSIFICATION   GROUPCODE,Stamp.Chomebranch   REGIONCODE,Stamp.CBRANCH HUBCODE,STAMP.CLLTYPE   LOCATIONCODE,STAMP.CMICRCODE  MICRNO";
                    vSQL = vSQL + ",STAMP.CSEBINUMBER   BANKERID,Stamp.CCONTROLLINGBRANCH  STDCTLBRANCH ,Stamp.CCLGTELNO1  STDCTELNO,Stamp.CACCHOLDERFAX STDFAXNO";
                    // Several output names are reused for other columns, for example DOB and
                    // FATHERORSPOUSE both read DDTOFBIRTH. Callers must rely on these aliases and
                    // not on the underlying column names.
                    vSQL = vSQL + ",Stamp.CCLIENTTYPE CLIENTTYPE,    Stamp.CDIRECTORID DIRECTORID, Stamp.CGENDER GENDER,Stamp.DDTOFBIRTH DOB";
                    vSQL = vSQL + "  ,Stamp.DDTOFBIRTH    FATHERORSPOUSE,Stamp.CCOUNTRY   NATIONALITY, Stamp.CRESIDENTIALSTATUS RESIDENTIALSTATUS";
                    vSQL = vSQL + "  ,Stamp.CAGEPROOF AGEPROOF,Stamp.CMAINADDPROOFID MAINADDPROF,Stamp.CINCOMECODE INCOMERANGE ,Stamp.CSTDCODE  AADHAARNO";
                    vSQL = vSQL + "  ,Stamp.CACCHOLDERNAME BANKNAME,Stamp.CBANKACCTYPE BANKCODE,Stamp.CBANKINSTCODE BANKID,Stamp.CBANKACCNO BANKACCNO";
                    vSQL = vSQL + "  ,Stamp.CBANKADDRESS1 BANKADDRESS,Stamp.CCHQCHARGEDBY CHEQUECHARGED,Stamp.CCHQCHARGEDBY BANKCHARGED";
                    vSQL = vSQL + "  ,Stamp.CBANKMICR BANKMICRNO,Stamp.CCUSTODIANCODE FIRMNUMBER,Group1.CDESCRIP GROUPNAME";
                    vSQL = vSQL + " ,INVESTOR.BLOCKED FROZEN";
                    vSQL = vSQL + " ,STAMP.CNAMEASPERPAN,Stamp.CDIRADDRESS1 DADD1,Stamp.CDIRADDRESS2 DADD2,Stamp.CDIRADDRESS3 DADD3,Stamp.CDIRTELEPHONE DTEL";
                    vSQL = vSQL + " ,Stamp.CDIRMOBILE DMOBILE,STAMP.CDIREMAIL DEMAIL,Stamp.CDIRCITY DCITY,Stamp.NDIRPINCODE DPINCODE,Stamp.CDIRCOUNTRY DCOUNTRY";
                    vSQL = vSQL + " ,Stamp.CMARITIALSTATUS MARSTATUS,STAMP.CUIN UIN,Stamp.CROFFADDRESS1 REGOFFADD1,Stamp.CROFFADDRESS2 REGOFFADD2,Stamp.CROFFADDRESS3 REGOFFADD3";
                    vSQL = vSQL + " ,Stamp.CROCITY REGOFFCITY,Stamp.NROPINCODE REGOFFPIN,Stamp.CROCOUNTRY REGOFFCOUN,Stamp.CROTELEPHONE REGOFFTEL";
                    vSQL = vSQL + " ,Stamp.CROFAX REGOFFFAX,Stamp.CROSTATE REGOFFSTATE, Stamp.CTRADENAME OFFSALIAS,Firmco.CMasterGR FIRMCMPGRPNAME";
                    vSQL = vSQL + " ,Group1.CGRPCODE GRPCODE,INVESTOR.CBRANCHCODE SEBIBRACH,'' IDBICLEARACC,Stamp.CSTATE CSTATE,Stamp.CCITY CCITY";
                    vSQL = vSQL + " ,STAMP.CRESIDENCE2  RESIDENCE2,CSPP.CAGERAGENUMBER AGENTCODE, Stamp.DADDEDON ADDEDON,Stamp.DMODIFIEDON MODIFIEDON";
                    vSQL = vSQL + " ,Stamp.CCITASDAO INCOMETAX,Stamp.COCCUPATIONCODE OTHEROCCUPATION,Stamp.CFATCAPLACEOFBIRTH CFATCAPLACEOFBIRTH,Stamp.CFATCABIRTHCOUNTRY  CFATCABIRTHCOUNTRY";
                    vSQL = vSQL + " ,Stamp.CFATCAADD1,Stamp.CFATCAADD2,Stamp.CFATCAADD3,State.CDESCRIP, STAMP.CDEPOSITORYID DEMATDP,STAMP.CBENEFICIARY DEMATBENEF";
                    vSQL = vSQL + " ,'' TAKEOVERNAME,Inve_2.Cbranchcode TAKEOVERCODE,Inves.Cuserid MODIFIEDBY,State.NSTATECODE FIRMSTATECODE";
                    vSQL = vSQL + " ,Stamp.CFATCAADD1 OCONTACTADD1, Stamp.CFATCAADD2 OCONTACTADD2,Stamp.CFATCAADD3 OCONTACTADD3";
                    vSQL = vSQL + " ,Stamp.CKYCDOCUMENTS CKYCDOCUMENTS,Stamp.CFATCAPERADD1 FATCAPERADD1,Stamp.CFATCAPERADD2 FATCAPERADD2";
                    vSQL = vSQL + " ,Stamp.CFATCAPERADD3 FATCAPERADD3,Stamp.NFATCAPERPIN FATCAPERPIN";
                    vSQL = vSQL + " ,Stamp.CIDTYPE CIDTYPE,Stamp.CIDNUMBER CIDNUMBER,Stamp.CTAXRESICOUNTRY RESIDENCE1";
                    vSQL = vSQL + " ,Stamp.CTAXPAYID1 TAXID1,Stamp.CTAXPAYIDREASON TAXIDREASON1,Stamp.CTAXPAYIDREMARK TAXIDREMARK1";
                    vSQL = vSQL + " ,Stamp.CTAXRESICOUNTRY2 RESIDENCE2,Stamp.CTAXPAYID2 TAXID2,Stamp.CTAXPAYIDREASON2 TAXIDREASON2";
                    vSQL = vSQL + " ,Stamp.CTAXPAYIDREMARK2 TAXIDREMARK2,Stamp.CTAXRESICOUNTRY3 RESIDENCE3,Stamp.CTAXPAYID3 TAXID3";
                    vSQL = vSQL + " ,Stamp.CTAXPAYIDREASON3 TAXIDREASON3,Stamp.CTAXPAYIDREMARK3 TAXIDREMARK3,Stamp.CTAXRESICOUNTRY4 RESIDENCE4";
                    vSQL = vSQL + " ,Stamp.CTAXPAYID4 TAXID4,Stamp.CTAXPAYIDREASON4 TAXIDREASON4,Stamp.CTAXPAYIDREMARK4 TAXIDREMARK4";
                    vSQL = vSQL + " ,Stamp.CTAXRESICOUNTRY5 RESIDENCE5,Stamp.CTAXPAYID5 TAXID5,Stamp.CTAXPAYIDREASON5 TAXIDREASON5";
                    vSQL = vSQL + " ,Stamp.CTAXPAYIDREMARK5 TAXIDREMARK5,Stamp.CPERADD1 CPERADD1,Stamp.CPERADD2 CPERADD2";
                    vSQL = vSQL + " ,Stamp.CPERADD3 CPERADD3,Stamp.NPERPIN NPERPIN,Stamp.CPERCOUN CPERCOUN,Stamp.CPERSTATE CPERSTATE";
                    vSQL = vSQL + " ,Stamp.CBIRTHCITY CCITYOFBIRTH,Stamp.CFATCAPLACEOFBIRTH CFATCAPLACEOFBIRTH,Stamp.CSTDCODE CSTDSDCODE,Stamp.COTHERKYCDOCUMENT COTHERKYCDOCUMENT";
                    vSQL = vSQL + ",Stamp.CRESIDENCE1 CCOUNTRYOFBIRTH, STAMP.CUBOCODE as cUBOCode, STAMP.DDTOFBIRTH as dDateofBirth,STAMP.CFATHERSPOUSEFLAG,STAMP.CFATHERSPOUSEPREFIX ";
                    // NVL supplies 'MR' as the prefix and 'India' as the citizenship when the
                    // stored value is null, so these two columns are never null in the result.
                    vSQL = vSQL + ",Stamp.NUBOPERCENTAGE nUBOpercentage ,STAMP.CAUTHORIZESIGN AS cAuthorizesign, nvl(STAMP.CPREFIX, 'MR') AS cPrefix, nvl(STAMP.CCITIZENSHIP, 'India') AS cCitizenship ";
                    vSQL = vSQL + "  ,Stamp.CISUBO  cIsUBO ";
                    // Each table is reached through an Oracle database link whose name is "@" plus
                    // the first four characters of FinancialYear plus ".Ldc". For example, a
                    // FinancialYear starting "1234" gives "@1234.Ldc". A FinancialYear shorter
                    // than four characters makes Substring throw before any SQL runs.
                    vSQL = vSQL + " FROM  MSAJAG.CLIENT4@" + CurrUserObj.FinancialYear.Substring(0, 4) + ".Ldc Stamp,";
                    vSQL = vSQL + " Msajag.Client2@" + CurrUserObj.FinancialYear.Substring(0, 4) + ".Ldc FirmCO,";
                    vSQL = vSQL + " Msajag.State@" + CurrUserObj.FinancialYear.Substring(0, 4) + ".Ldc State,";
                    vSQL = vSQL + " Msajag.Multicitie@" + CurrUserObj.FinancialYear.Substring(0, 4) + ".Ldc,";
                    vSQL = vSQL + " Msajag.Investor@" + CurrUserObj.FinancialYear.Substring(0, 4) + ".Ldc Investor,";
                    vSQL = vSQL + " Msajag.Investor1@" + CurrUserObj.FinancialYear.Substring(0, 4) + ".Ldc Inve_1,";
                    vSQL = vSQL + " Msajag.Investor2@" + CurrUserObj.FinancialYear.Substring(0, 4) + ".Ldc Inve_2,";
                    vSQL = vSQL + " Msajag.Csp_Cagentinv@" + CurrUserObj.FinancialYear.Substring(0, 4) + ".Ldc Cspp,";
                    vSQL = vSQL + " Msajag.Indmast@" + CurrUserObj.FinancialYear.Substring(0, 4) + ".Ldc Indmast,";
                    vSQL = vSQL + " Group1@" + CurrUserObj.FinancialYear.Substring(0, 4) + ".Ldc,";
                    vSQL = vSQL + " Multicitie@" + CurrUserObj.FinancialYear.Substring(0, 4) + ".Ldc Multicitie,";
                    // INCOMERANGE is listed without a database link, so it is read from the schema
                    // this Database connects to. The other tables here go through the link.
                    vSQL = vSQL + " Inves@" + CurrUserObj.FinancialYear.Substring(0, 4) + ".Ldc Inves , MSAJAG.INCOMERANGE INCOME ";                  
                    // Conditions marked (+) are Oracle outer joins, so a missing row on that side
                    // gives nulls. The CUBOCODE, CSECONDHOLDECODE, STATE.CSTATECODE and
                    // Cspp.CORAGENTCODE conditions have no (+), so a client with no matching row
                    // there is left out of the result.
                    vSQL = vSQL + " Where Stamp.Ccustodiancode=Firmco.Ccode(+) And Stamp.Cgrpcode=Group1.Cgrpcode(+)";
                    vSQL = vSQL + " And ltrim(rtrim(Stamp.CACCHOLDERNAME))=Investor.CACCHOLDERNAME(+)  and STAMP.CUBOCODE=INVESTOR.CUBOCODE";
                    vSQL = vSQL + " AND ltrim(rtrim(Stamp.CACCHOLDERNAME))=Inve_1.CACCHOLDERNAME(+)  and STAMP.CUBOCODE=Inve_1.CUBOCODE";
                    vSQL = vSQL + " AND ltrim(rtrim(Stamp.CACCHOLDERNAME))=Inve_2.CACCHOLDERNAME(+)  and STAMP.CSECONDHOLDECODE=Inve_2.CUBOCODE ";
                    vSQL = vSQL + " AND Stamp.Cholidaybranch=Multicitie.Citycode(+)  AND STAMP.CHOMEBRANCH=WORKBRANCH(+) AND STAMP.CSTATE=STATE.CSTATECODE ";
                    vSQL = vSQL + " AND INCOMERANGE=cincomecode(+)  ";
                    // Limits rows to the current user's firm by quoting FirmNumber directly into
                    // the SQL text.
                    vSQL = vSQL + " AND Stamp.CAGENTID=Cspp.CORAGENTCODE AND STAMP.CAGENTID=CDAGENTCODE(+) and Stamp.Ccustodiancode='" + CurrUserObj.FirmNumber + "'";
                    vSQL = vSQL + "  and Stamp.CHOMEBRANCH= Group1.Cdescrip(+)";
                    vSQL = vSQL + " and Stamp.MODUSER=Inves.Cuserid(+)";
                    // vSQL is replaced by the string DBHelper.QueryCreator returns when given the
                    // built query and the same firm condition as a second element.
                    vSQL = DBHelper.QueryCreator(new string[] { vSQL, " and Stamp.Ccustodiancode='" + CurrUserObj.FirmNumber + "'" });
                }
                else
                {
                    // DISTINCT on the full select list removes rows that are identical in every
                    // column, which the outer joins can produce. This branch also returns
                    // cUniEnrolId, cRelId, CREFERENCEID and CSTDISDCODE, which the all-records
                    // query does not.
                    vSQL = "SElect Distinct(Stamp.CCODE) CODE,Stamp.BSE_STATUS STATUS,Stamp.CCODE CLIENTCODE,FirmCO.CCODE BO";
                    vSQL = vSQL + " ,(REPLACE(Trim(Stamp.CFATHERSPOUSEPREFIX),'.')||' '||STAMP.CFIRSTNAME||  (Case WHEN  REPLACE(Trim(Stamp.CMIDDLENAME),'.') is Not NULL  THEN ' '||REPLACE(Trim(Stamp.CMIDDLENAME),'.') else'' End) "; 
                    vSQL = vSQL + "||(Case WHEN  REPLACE(Trim(Stamp.CLASTNAME),'.') is Not NULL  THEN ' '||REPLACE(Trim(Stamp.CLASTNAME),'.') else'' End)) CLIENTNAME, Stamp.CUNIQUEID as UNIQUEREFCODE";
                    vSQL = vSQL + " ,(STAMP.CADDRESS1|| STAMP.CADDRESS2||STAMP.CADDRESS3|| STAMP.CCITY) CADDRESS";
                    vSQL = vSQL + " ,Stamp.CPAN PANNO,Stamp.CTELEPHONE1 CCONTACT1,Stamp.CSTATE STATE,Stamp.NPINCODE PINCODE,Stamp.C_PARENTSTMPCODE PARENT";
                    vSQL = vSQL + " ,Stamp.CCLASSIFICATION GROUPCODE,Stamp.Chomebranch REGIONCODE,Stamp.CBRANCH HUBCODE,STAMP.CLLTYPE LOCATIONCODE,STAMP.CMICRCODE MICRNO";
                    vSQL = vSQL + " ,STAMP.CSEBINUMBER BANKERID,Stamp.CCONTROLLINGBRANCH STDCTLBRANCH,Stamp.CCLGTELNO1 STDCTELNO,Stamp.CACCHOLDERFAX STDFAXNO";
                    vSQL = vSQL + " ,Stamp.CCLIENTTYPE CLIENTTYPE, Stamp.CDIRECTORID DIRECTORID,Stamp.CGENDER GENDER,Stamp.DDTOFBIRTH DOB";
                    vSQL = vSQL + " ,Stamp.DDTOFBIRTH FATHERORSPOUSE,Stamp.CCOUNTRY NATIONALITY, Stamp.CRESIDENTIALSTATUS RESIDENTIALSTATUS,Stamp.CAGEPROOF AGEPROOF";
                    vSQL = vSQL + " ,Stamp.CMAINADDPROOFID MAINADDPROF ,Stamp.CINCOMECODE  INCOMERANGE ,Stamp.CSTDCODE  AADHAARNO,Stamp.CACCHOLDERNAME BANKNAME";
                    vSQL = vSQL + " ,Stamp.CBANKACCTYPE BANKCODE,Stamp.CBANKINSTCODE BANKID,Stamp.CBANKACCNO BANKACCNO,Stamp.CBANKADDRESS1 BANKADDRESS,Stamp.CCHQCHARGEDBY CHEQUECHARGED";
                    vSQL = vSQL + " ,Stamp.CCHQCHARGEDBY BANKCHARGED,Stamp.CBANKMICR as BANKMICRNO, Stamp.CCUSTODIANCODE FIRMNUMBER,Group1.CDESCRIP GROUPNAME,INVESTOR.BLOCKED FROZEN ";
                    vSQL = vSQL + " ,STAMP.CNAMEASPERPAN,Stamp.CDIRADDRESS1 DADD1 ,Stamp.CDIRADDRESS2 DADD2,Stamp.CDIRADDRESS3 DADD3, Stamp.CDIRTELEPHONE as DTEL";
                    vSQL = vSQL + " , Stamp.CDIRMOBILE DMOBILE,Stamp.CDIREMAIL DEMAIL,Stamp.CDIRCITY DCITY,Stamp.NDIRPINCODE DPINCODE,Stamp.CDIRCOUNTRY DCOUNTRY";
                    vSQL = vSQL + " ,Stamp.CMARITIALSTATUS MARSTATUS, STAMP.CUIN UIN,Stamp.CROFFADDRESS1 REGOFFADD1,Stamp.CROFFADDRESS2 REGOFFADD2, Stamp.CROFFADDRESS3 REGOFFADD3";
                    vSQL = vSQL + " ,Stamp.CROCITY REGOFFCITY, Stamp.NROPINCODE REGOFFPIN,Stamp.CROCOUNTRY REGOFFCOUN,Stamp.CROTELEPHONE REGOFFTEL,Stamp.CROFAX REGOFFFAX";
                    vSQL = vSQL + " ,Stamp.CROSTATE as REGOFFSTATE, Stamp.CTRADENAME OFFSALIAS,Firmco.CMasterGR FIRMCMPGRPNAME,Group1.CGRPCODE GRPCODE,INVESTOR.CBRANCHCODE SEBIBRACH";
                    vSQL = vSQL + " ,'' IDBICLEARACC,Stamp.CSTATE CSTATE, Stamp.CCITY CCITY,STAMP.CRESIDENCE2 RESIDENCE2,CSPP.CAGERAGENUMBER AGENTCODE";
                    vSQL = vSQL + " ,Stamp.DADDEDON ADDEDON,Stamp.DMODIFIEDON MODIFIEDON,Stamp.CCITASDAO INCOMETAX,Stamp.COCCUPATIONCODE OTHEROCCUPATION,Stamp.CFATCAPLACEOFBIRTH CFATCAPLACEOFBIRTH";
                    vSQL = vSQL + " ,Stamp.CFATCABIRTHCOUNTRY CFATCABIRTHCOUNTRY,Stamp.CFATCAADD1,Stamp.CFATCAADD2,Stamp.CFATCAADD3,State.CDESCRIP,STAMP.CDEPOSITORYID DEMATDP";
                    vSQL = vSQL + " ,STAMP.CBENEFICIARY DEMATBENEF ,'' TAKEOVERNAME,Inve_2.Cbranchcode TAKEOVERCODE,Inves.Cuserid MODIFIEDBY,State.NSTATECODE FIRMSTATECODE";
                    vSQL = vSQL + " ,Stamp.CFATCAADD1 OCONTACTADD1, Stamp.CFATCAADD2 OCONTACTADD2,Stamp.CFATCAADD3 OCONTACTADD3";
                    vSQL = vSQL + " ,Stamp.CKYCDOCUMENTS CKYCDOCUMENTS,Stamp.CFATCAPERADD1 FATCAPERADD1,Stamp.CFATCAPERADD2 FATCAPERADD2";
                    vSQL = vSQL + " ,Stamp.CFATCAPERADD3 FATCAPERADD3,Stamp.NFATCAPERPIN FATCAPERPIN,Stamp.CIDTYPE CIDTYPE,Stamp.CIDNUMBER CIDNUMBER";
                    vSQL = vSQL + " ,Stamp.CTAXRESICOUNTRY RESIDENCE1,Stamp.CTAXPAYID1 TAXID1,Stamp.CTAXPAYIDREASON TAXIDREASON1,Stamp.CTAXPAYIDREMARK TAXIDREMARK1";
                    vSQL = vSQL + " ,Stamp.CTAXRESICOUNTRY2 RESIDENCE2,Stamp.CTAXPAYID2 TAXID2,Stamp.CTAXPAYIDREASON2 TAXIDREASON2,Stamp.CTAXPAYIDREMARK2 TAXIDREMARK2";
                    vSQL = vSQL + " ,Stamp.CTAXRESICOUNTRY3 RESIDENCE3,Stamp.CTAXPAYID3 TAXID3,Stamp.CTAXPAYIDREASON3 TAXIDREASON3,Stamp.CTAXPAYIDREMARK3 TAXIDREMARK3";
                    vSQL = vSQL + " ,Stamp.CTAXRESICOUNTRY4 RESIDENCE4,Stamp.CTAXPAYID4 TAXID4,Stamp.CTAXPAYIDREASON4 TAXIDREASON4,Stamp.CTAXPAYIDREMARK4 TAXIDREMARK4";
                    vSQL = vSQL + " ,Stamp.CTAXRESICOUNTRY5 RESIDENCE5,Stamp.CTAXPAYID5 TAXID5,Stamp.CTAXPAYIDREASON5 TAXIDREASON5,Stamp.CTAXPAYIDREMARK5 TAXIDREMARK5";
                    vSQL = vSQL + " ,Stamp.CPERADD1 CPERADD1,Stamp.CPERADD2 CPERADD2,Stamp.CPERADD3 CPERADD3,Stamp.NPERPIN NPERPIN";
                    vSQL = vSQL + " ,Stamp.CPERCOUN CPERCOUN,Stamp.CPERSTATE CPERSTATE,Stamp.CBIRTHCITY CCITYOFBIRTH,Stamp.CFATCAPLACEOFBIRTH CFATCAPLACEOFBIRTH";
                    vSQL = vSQL + " ,Stamp.CSTDCODE CSTDSDCODE,Stamp.COTHERKYCDOCUMENT COTHERKYCDOCUMENT,Stamp.CRESIDENCE1 CCOUNTRYOFBIRTH";
                    vSQL = vSQL + ",STAMP.CUBOCODE as cUBOCode, STAMP.DDTOFBIRTH as dDateofBirth";
                    vSQL = vSQL + ",Stamp.NUBOPERCENTAGE nUBOpercentage ,STAMP.CAUTHORIZESIGN AS cAuthorizesign, nvl(STAMP.CPREFIX, 'MR') AS cPrefix ,";
                    vSQL = vSQL + " nvl(STAMP.CCITIZENSHIP, 'India') AS cCitizenship";
                    vSQL = vSQL + "  ,Stamp.CISUBO  cIsUBO";
                    // cRelId is always returned as an empty literal; no table column feeds it.
                    vSQL = vSQL + "  ,Stamp.CUNIENROLID cUniEnrolId, '' as cRelId ";
                    vSQL = vSQL + " ,NVL(Stamp.CREFERENCEID,'') AS CREFERENCEID, NVL(Stamp.CSTDISDCODE,'') AS CSTDISDCODE";
                    // CLIENT3, Client2 and the first Multicitie are read without a database link.
                    // The remaining tables still go through the year-based link, so FinancialYear
                    // still needs at least four characters here.
                    vSQL = vSQL + " FROM MSAJAG.CLIENT3 Stamp,";
                    vSQL = vSQL + " Msajag.Client2 FirmCO,";
                    vSQL = vSQL + " Msajag.State@" + CurrUserObj.FinancialYear.Substring(0, 4) + ".Ldc State,";
                    vSQL = vSQL + " Msajag.Multicitie MULTICITIE,";
                    vSQL = vSQL + " Msajag.Investor@" + CurrUserObj.FinancialYear.Substring(0, 4) + ".Ldc Investor,";
                    vSQL = vSQL + " Msajag.Investor1@" + CurrUserObj.FinancialYear.Substring(0, 4) + ".Ldc Inve_1,";
                    vSQL = vSQL + " Msajag.Investor2@" + CurrUserObj.FinancialYear.Substring(0, 4) + ".Ldc Inve_2,";
                    vSQL = vSQL + " Msajag.Csp_Cagentinv@" + CurrUserObj.FinancialYear.Substring(0, 4) + ".Ldc Cspp,";
                    vSQL = vSQL + " Msajag.Group1@" + CurrUserObj.FinancialYear.Substring(0, 4) + ".Ldc Group1,";
                    vSQL = vSQL + " Msajag.Multicitie@" + CurrUserObj.FinancialYear.Substring(0, 4) + ".Ldc Multicitie,";
                    vSQL = vSQL + " Msajag.INVESTOR@" + CurrUserObj.FinancialYear.Substring(0, 4) + ".Ldc Inves , MSAJAG.INCOMERANGE INCOME ";
                    vSQL = vSQL + " where Stamp.Ccustodiancode=Firmco.Ccode(+) And Stamp.Cgrpcode=Group1.Cgrpcode(+)";
                    vSQL = vSQL + " And ltrim(rtrim(Stamp.CACCHOLDERNAME))=Investor.CACCHOLDERNAME(+)  and STAMP.CUBOCODE=INVESTOR.CUBOCODE";
                    vSQL = vSQL + " and ltrim(rtrim(Stamp.CACCHOLDERNAME))=Inve_1.CACCHOLDERNAME(+) and STAMP.CUBOCODE=Inve_1.CUBOCODE";
                    vSQL = vSQL + " and ltrim(rtrim(Stamp.CACCHOLDERNAME))=Inve_2.CACCHOLDERNAME(+) and STAMP.CSECONDHOLDECODE=Inve_2.CUBOCODE";
                    vSQL = vSQL + " AND Stamp.Cholidaybranch=Multicitie.Citycode(+)  AND STAMP.CHOMEBRANCH=WORKBRANCH(+) AND STAMP.CSTATE=STATE.CSTATECODE";
                    vSQL = vSQL + "  AND INCOMERANGE=cincomecode(+)";
                    vSQL = vSQL + " AND Stamp.CAGENTID=Cspp.CORAGENTCODE AND STAMP.CAGENTID=CDAGENTCODE(+)";
                    vSQL = vSQL + "  and Stamp.CHOMEBRANCH= Group1.Cdescrip(+)";
                    vSQL = vSQL + " and Stamp.MODUSER=Inves.Cuserid(+)";
                    // With no record number, the query is firm-filtered and capped. With a record
                    // number, it is narrowed to that one client code.
                    if (!vRecordnumber.HasValue)
                    {
                        vSQL = vSQL + " and Stamp.Ccustodiancode='" + CurrUserObj.FirmNumber + "'";
                        // AllRecords is false inside this branch, so the ROWNUM cap is always
                        // appended and at most 10 rows come back.
                        if (!AllRecords)
                        {
                            // ROWNUM is applied as rows are found and before any ordering. The
                            // query has no ORDER BY, so which 10 clients are returned is not
                            // fixed.
                            vSQL = vSQL + " and ROWNUM<=10 ";
                        }
                        vSQL = DBHelper.QueryCreator(new string[] { vSQL, " and Stamp.Ccustodiancode='" + CurrUserObj.FirmNumber + "'" });
                    }
                    else
                    {
                        vSQL = vSQL + " and Stamp.Ccustodiancode='" + CurrUserObj.FirmNumber + "'";
                        // The nullable int is written into the SQL as its digits inside quotes.
                        // For example, 42 gives "and Stamp.CCODE='42'". This path does not pass
                        // through DBHelper.QueryCreator.
                        vSQL = vSQL + " and Stamp.CCODE='" + vRecordnumber + "'";
                    }
                }

                // The assembled text becomes a plain SQL command on the Database resolved in the
                // constructor.
                MyCommand = db.GetSqlStringCommand(vSQL);
                // Two cursor parameters, CUR_ADDPROOF and ResultCursor, are attached through
                // DBHelper.AddCursor before execution, in that order.
                DBHelper.AddCursor(ref MyCommand, "CUR_ADDPROOF");
                DBHelper.AddCursor(ref MyCommand, "ResultCursor");
                // The log text holds only the method label and not the SQL itself.
                string strLog = "GetReferenceMaster() Query : " + " " + ";";
                dalLDClassLibrary dalldclasslibrary = new dalLDClassLibrary(CurrUserObj);
                // The option-history entry is written before the query runs. If writing it throws,
                // the query is never executed.
                dalldclasslibrary.OptionHistory(EnumHelper.GetDescription(EnumOptionHistory.MTrans), strLog, (int)EnumOptionHistoryNo.MTrans, "Relorder", "", "", 0, true, 1);
                // ExecuteDataSet replaces the empty DataSet created at the top with the result of
                // the command.
                ds = db.ExecuteDataSet(MyCommand);
            }
            finally
            {
                if (MyCommand != null)
                    MyCommand.Dispose();
            }
            return ds;
        }

        /// <summary>
        /// Returns the state lookup (Ccode, cdescrip, Nstatecode) sorted by description, leaving
        /// out the row whose ccode is 0. The query goes through the shared library object, and a
        /// non-empty library error becomes an exception.
        /// </summary>
        public DataTable GenerateRefState()
        {
            DataTable dtRefer = new DataTable();
            string ls_sql = string.Empty;
            string vErrMsg = string.Empty;

            try
            {
                ls_sql = "Select     Ccode, cdescrip, Nstatecode  From Msajag.STATE "; 
                ls_sql = ls_sql + " WHERE ccode <> 0"; 
                ls_sql = ls_sql + " Order By Cdescrip";

                // Ld_Datatable reports failure through gcErrormessage and not by throwing, so the
                // message is read right after the call.
                dtRefer = Object_Ldclasslibrary.Ld_Datatable(ls_sql);
                vErrMsg = Object_Ldclasslibrary.gcErrormessage;
                // ErrorHelper.HasError decides whether the text counts as an error. If it does,
                // the text is raised as an Exception and the history entry below is not written.
                if (ErrorHelper.HasError(vErrMsg))
                {
                    throw new Exception(vErrMsg);
                }
                string strLog = "GenerateRefState() Query : " + " " + ";";
                dalLDClassLibrary dalldclasslibrary = new dalLDClassLibrary(CurrUserObj);
                // The history entry uses the BSECancel description together with the MTrans
                // number.
                dalldclasslibrary.OptionHistory(EnumHelper.GetDescription(EnumOptionHistory.BSECancel), strLog, (int)EnumOptionHistoryNo.MTrans, "Relorder", "", "", 0, true, 1);
                return dtRefer;
            }
            finally
            {
                // Runs whether the query succeeded or threw, passing the shared library object to
                // DBConnection.Kill.
                DBConnection.Kill(Object_Ldclasslibrary);
            }
        }

        /// <summary>
        /// Saves or deletes one reference record through a stored procedure and returns a status
        /// message instead of throwing. The returned text is "Record &lt;action&gt; Successfully"
        /// on success or the exception message on failure. The log call before the try block is not
        /// covered by the catch, so an exception there, or a null vReferenceParam, still reaches
        /// the caller.
        /// </summary>
        public string SetReferenceMaster(getReferenceMaster vReferenceParam, string UserAction)
        {
            string ErrMsg = null;
            DbCommand dbCommand = null;

            // Reads vReferenceParam.CCODE outside the try block.
            string strLog = "SetReferenceMaster() Query : " + vReferenceParam.CCODE + "-" + UserAction;
            dalLDClassLibrary dalldclasslibrary = new dalLDClassLibrary(CurrUserObj);
            dalldclasslibrary.OptionHistory(EnumHelper.GetDescription(EnumOptionHistory.MTrans), strLog, (int)EnumOptionHistoryNo.MTrans, "Relorder", "", "", 0, true, 1);
            try
            {
                // The action match is exact and case-sensitive, so "insert" or "Insert " fall
                // through to the Delete check and then to neither branch.
                if (UserAction == "Insert" || UserAction == "Modify")
                {

                    // Insert and Modify share one procedure. The procedure tells them apart by the
                    // CUSERACTION letter.
                    dbCommand = db.GetStoredProcCommand("USP_SETREFERENCEMASTER");
                    db.AddInParameter(dbCommand, "CFIRMNUMBER", DbType.String, vReferenceParam.CFIRMNUMBER);
                    db.AddInParameter(dbCommand, "CFINANCIALYEAR", DbType.String, vReferenceParam.CFINANCIALYEAR);
                    // Sends only the first letter of the action: "I" for Insert and "M" for
                    // Modify.
                    db.AddInParameter(dbCommand, "CUSERACTION", DbType.String, UserAction.Substring(0, 1));
                    db.AddInParameter(dbCommand, "CCODE", DbType.String, vReferenceParam.CCODE);
                    db.AddInParameter(dbCommand, "CNAME", DbType.String, vReferenceParam.CNAME);
                    db.AddInParameter(dbCommand, "CADDRESS1", DbType.String, vReferenceParam.CADDRESS1);
                    db.AddInParameter(dbCommand, "CADDRESS2", DbType.String, vReferenceParam.CADDRESS2);
                    db.AddInParameter(dbCommand, "CADDRESS3", DbType.String, vReferenceParam.CADDRESS3);
                    db.AddInParameter(dbCommand, "CCITY", DbType.String, vReferenceParam.CCITY);
                    // Pin codes are sent as Double, not as strings.
                    db.AddInParameter(dbCommand, "NPINCODE", DbType.Double, vReferenceParam.NPINCODE);
                    db.AddInParameter(dbCommand, "CCOUNTRY", DbType.String, vReferenceParam.CCOUNTRY);
                    db.AddInParameter(dbCommand, "CDESIGNATION", DbType.String, vReferenceParam.CDESIGNATION);
                    db.AddInParameter(dbCommand, "CEMAILID", DbType.String, vReferenceParam.CEMAILID);
                    db.AddInParameter(dbCommand, "CTELEPHONE1", DbType.String, vReferenceParam.CTELEPHONE1);
                    db.AddInParameter(dbCommand, "CTELEPHONE2", DbType.String, vReferenceParam.CTELEPHONE2);
                    db.AddInParameter(dbCommand, "CPANNO", DbType.String, vReferenceParam.CPANNO);
                    db.AddInParameter(dbCommand, "CUNIQUEID", DbType.String, vReferenceParam.CUNIQUEID);
                    db.AddInParameter(dbCommand, "CDIRECTORID", DbType.String, vReferenceParam.CDIRECTORID);
                    db.AddInParameter(dbCommand, "CGENDER", DbType.String, vReferenceParam.CGENDER);
                    db.AddInParameter(dbCommand, "CMARITIALSTATUS", DbType.String, vReferenceParam.CMARITIALSTATUS);
                    db.AddInParameter(dbCommand, "CNATIONALITY", DbType.String, vReferenceParam.CNATIONALITY);
                    db.AddInParameter(dbCommand, "COTHERNATIONALITY", DbType.String, vReferenceParam.COTHERNATIONALITY);
                    db.AddInParameter(dbCommand, "CRESIDENTIALSTATUS", DbType.String, vReferenceParam.CRESIDENTIALSTATUS);
                    db.AddInParameter(dbCommand, "CNAMEASPERPAN", DbType.String, vReferenceParam.CNAMEASPERPAN);
                    db.AddInParameter(dbCommand, "CSTATE", DbType.String, vReferenceParam.CSTATE);
                    db.AddInParameter(dbCommand, "COCCUPATIONCODE", DbType.String, vReferenceParam.COCCUPATIONCODE);
                    db.AddInParameter(dbCommand, "COTHEROCCUPATION", DbType.String, vReferenceParam.COTHEROCCUPATION);
                    db.AddInParameter(dbCommand, "CAGEPROOF", DbType.String, vReferenceParam.CAGEPROOF);
                    db.AddInParameter(dbCommand, "CMAINADDPROOFID", DbType.String, vReferenceParam.CMAINADDPROOFID);
                    // For this and the following optional text fields, a null, empty or
                    // whitespace-only value is replaced with "" before it is bound. Untrimmed
                    // non-blank values are sent as they are.
                    db.AddInParameter(dbCommand, "cUBOCode", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cUBOCode) ? "" : vReferenceParam.cUBOCode);
                    db.AddInParameter(dbCommand, "cFatherName", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cFatherName) ? "" : vReferenceParam.cFatherName);
                    // Dates are bound without a blank check, so whatever dDateofBirth holds,
                    // including a default or null value, reaches the procedure as given.
                    db.AddInParameter(dbCommand, "dDateofBirth", DbType.DateTime, vReferenceParam.dDateofBirth);
                    db.AddInParameter(dbCommand, "cCountryOfBirth", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cCountryOfBirth) ? "" : vReferenceParam.cCountryOfBirth);
                    db.AddInParameter(dbCommand, "cTaxPayIdNumber", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayIdNumber) ? "" : vReferenceParam.cTaxPayIdNumber);
                    db.AddInParameter(dbCommand, "cAddressType", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cAddressType) ? "" : vReferenceParam.cAddressType);
                    db.AddInParameter(dbCommand, "cCountryOfTax", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cCountryOfTax) ? "" : vReferenceParam.cCountryOfTax);
                    db.AddInParameter(dbCommand, "cPlaceofissue", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cPlaceofissue) ? "" : vReferenceParam.cPlaceofissue);
                    db.AddInParameter(dbCommand, "ddtofissue", DbType.DateTime, vReferenceParam.ddtofissue);
                    db.AddInParameter(dbCommand, "cKycDocuments", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cKycDocuments) ? "" : vReferenceParam.cKycDocuments);
                    db.AddInParameter(dbCommand, "cIDType", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cIDType) ? "" : vReferenceParam.cIDType);
                    db.AddInParameter(dbCommand, "cIDNumber", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cIDNumber) ? "" : vReferenceParam.cIDNumber);
                    db.AddInParameter(dbCommand, "cTaxResi1", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cTaxResi1) ? "" : vReferenceParam.cTaxResi1);
                    db.AddInParameter(dbCommand, "cTaxPayID1", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayID1) ? "" : vReferenceParam.cTaxPayID1);
                    db.AddInParameter(dbCommand, "cTaxPayReason1", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayReason1) ? "" : vReferenceParam.cTaxPayReason1);
                    db.AddInParameter(dbCommand, "cTaxPayRemark1", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayRemark1) ? "" : vReferenceParam.cTaxPayRemark1);
                    db.AddInParameter(dbCommand, "cTaxResi2", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cTaxResi2) ? "" : vReferenceParam.cTaxResi2);
                    db.AddInParameter(dbCommand, "cTaxPayID2", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayID2) ? "" : vReferenceParam.cTaxPayID2);
                    db.AddInParameter(dbCommand, "cTaxPayReason2", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayReason2) ? "" : vReferenceParam.cTaxPayReason2);
                    db.AddInParameter(dbCommand, "cTaxPayRemark2", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayRemark2) ? "" : vReferenceParam.cTaxPayRemark2);
                    db.AddInParameter(dbCommand, "cTaxResi3", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cTaxResi3) ? "" : vReferenceParam.cTaxResi3);
                    db.AddInParameter(dbCommand, "cTaxPayID3", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayID3) ? "" : vReferenceParam.cTaxPayID3);
                    db.AddInParameter(dbCommand, "cTaxPayReason3", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayReason3) ? "" : vReferenceParam.cTaxPayReason3);
                    db.AddInParameter(dbCommand, "cTaxPayRemark3", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayRemark3) ? "" : vReferenceParam.cTaxPayRemark3);
                    db.AddInParameter(dbCommand, "cTaxResi4", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cTaxResi4) ? "" : vReferenceParam.cTaxResi4);
                    db.AddInParameter(dbCommand, "cTaxPayID4", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayID4) ? "" : vReferenceParam.cTaxPayID4);
                    db.AddInParameter(dbCommand, "cTaxPayReason4", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayReason4) ? "" : vReferenceParam.cTaxPayReason4);
                    db.AddInParameter(dbCommand, "cTaxPayRemark4", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayRemark4) ? "" : vReferenceParam.cTaxPayRemark4);
                    db.AddInParameter(dbCommand, "cTaxResi5", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cTaxResi5) ? "" : vReferenceParam.cTaxResi5);
                    db.AddInParameter(dbCommand, "cTaxPayID5", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayID5) ? "" : vReferenceParam.cTaxPayID5);
                    db.AddInParameter(dbCommand, "cTaxPayReason5", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayReason5) ? "" : vReferenceParam.cTaxPayReason5);
                    db.AddInParameter(dbCommand, "cTaxPayRemark5", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayRemark5) ? "" : vReferenceParam.cTaxPayRemark5);
                    db.AddInParameter(dbCommand, "CPERADDRESS1", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.CPERADDRESS1) ? "" : vReferenceParam.CPERADDRESS1);
                    db.AddInParameter(dbCommand, "CPERADDRESS2", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.CPERADDRESS2) ? "" : vReferenceParam.CPERADDRESS2);
                    db.AddInParameter(dbCommand, "CPERADDRESS3", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.CPERADDRESS3) ? "" : vReferenceParam.CPERADDRESS3);
                    db.AddInParameter(dbCommand, "CPERCITY", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.CPERCITY) ? "" : vReferenceParam.CPERCITY);
                    db.AddInParameter(dbCommand, "NPERPINCODE", DbType.Double, vReferenceParam.NPERPINCODE);
                    db.AddInParameter(dbCommand, "CPERCOUNTRY", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.CPERCOUNTRY) ? "" : vReferenceParam.CPERCOUNTRY);
                    db.AddInParameter(dbCommand, "CPERSTATE", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.CPERSTATE) ? "" : vReferenceParam.CPERSTATE);
                    db.AddInParameter(dbCommand, "cCityOfBirth", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cCityOfBirth) ? "" : vReferenceParam.cCityOfBirth);
                    db.AddInParameter(dbCommand, "CFATCAPLACEOFBIRTH", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.CFATCAPLACEOFBIRTH) ? "" : vReferenceParam.CFATCAPLACEOFBIRTH);
                    db.AddInParameter(dbCommand, "COTHERKYCDOCUMENT", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.COTHERKYCDOCUMENT) ? "" : vReferenceParam.COTHERKYCDOCUMENT);
                    // Maps the father/spouse flag: blank gives "", "Y" gives "S", and any other
                    // non-blank value gives "F". For example, "N" gives "F".
                    db.AddInParameter(dbCommand, "CFATHERSPOUSEFLAG", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.CFATHERSPOUSEFLAG) ? "" : vReferenceParam.CFATHERSPOUSEFLAG == "Y" ? "S" : "F");
                    db.AddInParameter(dbCommand, "CFATHERSPOUSEPREFIX", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.CFATHERSPOUSEPREFIX) ? "" : vReferenceParam.CFATHERSPOUSEPREFIX);
                    // Falls back to 0.00 only when the text form of nUBOpercentage is empty or
                    // whitespace. Otherwise the value itself is bound as Double.
                    db.AddInParameter(dbCommand, "nUBOpercentage", DbType.Double, string.IsNullOrWhiteSpace(vReferenceParam.nUBOpercentage.ToString()) ? 0.00 : vReferenceParam.nUBOpercentage);
                    // cDirector, cAuthorizesign and cIsUBO default to "-" when blank, unlike the
                    // other optional fields, which default to "".
                    db.AddInParameter(dbCommand, "cDirector", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cDirector) ? "-" : vReferenceParam.cDirector);
                    db.AddInParameter(dbCommand, "cAuthorizesign", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cAuthorizesign) ? "-" : vReferenceParam.cAuthorizesign);
                    db.AddInParameter(dbCommand, "cPrefix", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cPrefix) ? "" : vReferenceParam.cPrefix);
                    db.AddInParameter(dbCommand, "cCitizenship", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cCitizenship) ? "" : vReferenceParam.cCitizenship);
                    db.AddInParameter(dbCommand, "cIsUBO", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.cIsUBO) ? "-" : vReferenceParam.cIsUBO);
                    db.AddInParameter(dbCommand, "CUNIENROLID", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.CUNIENROLID) ? "" : vReferenceParam.CUNIENROLID);
                    // crelid is bound without the blank-to-empty check that the neighbouring
                    // fields get.
                    db.AddInParameter(dbCommand, "crelid", DbType.String, vReferenceParam.crelid);
                    db.AddInParameter(dbCommand, "CREFERENCEID", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.CREFERENCEID) ? "" : vReferenceParam.CREFERENCEID);
                    db.AddInParameter(dbCommand, "CSTDISDCODE", DbType.String, string.IsNullOrWhiteSpace(vReferenceParam.CSTDISDCODE) ? "" : vReferenceParam.CSTDISDCODE);
                    

                }
                else if (UserAction == "Delete")
                {
                    dbCommand = db.GetStoredProcCommand("USP_DELETEREFERENCEMASTER");
                    db.AddInParameter(dbCommand, "CFIRMNUMBER", DbType.String, vReferenceParam.CFIRMNUMBER);
                    db.AddInParameter(dbCommand, "CFINANCIALYEAR", DbType.String, vReferenceParam.CFINANCIALYEAR);
                    db.AddInParameter(dbCommand, "CCODE", DbType.String, vReferenceParam.CCODE);
                }

                // For an action other than Insert, Modify or Delete, no command is built and
                // dbCommand is still null when it reaches ExecuteNonQuery.
                int rowsAffected = db.ExecuteNonQuery(dbCommand);
                // The success text repeats the action word. For example, "Modify" gives "Record
                // Modify Successfully".
                ErrMsg = "Record " + UserAction + " Successfully";
            }
            catch (Exception ex)
            {
                // Any failure is returned as plain message text, so callers must compare the
                // string to tell success from failure.
                ErrMsg = ex.Message;
            }
            finally
            {
                // The command is disposed only when one was created.
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return ErrMsg;
        }

        /// <summary>
        /// Returns occupation codes with a leading '-' placeholder row for "no selection", leaving
        /// out code 0. The library error check and the Kill in finally follow the same pattern as
        /// the other lookups.
        /// </summary>
        public DataTable GetOccupation()
        {
            DataTable dtOccupation = new DataTable();
            string ls_sql = string.Empty;
            try
            {
                // ORDER BY at the end sorts the whole UNION ALL result, so the placeholder takes
                // its place from the CCODE ordering and is not fixed in first position.
                ls_sql = "SELECT '-' CCODE,'-' CDESCRIP FROM DUAL UNION ALL ";
                ls_sql = ls_sql + "SELECT CCODE,CDESCRIP FROM Msajag.OCCUPATION";
                ls_sql = ls_sql + " WHERE CCODE<>0 ORDER BY CCODE";

                dtOccupation = Object_Ldclasslibrary.Ld_Datatable(ls_sql);
                ErrorMsg = Object_Ldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(ErrorMsg))
                {
                    throw new Exception(ErrorMsg);
                }
              
                return dtOccupation;
            }
            finally
            {
                DBConnection.Kill( Object_Ldclasslibrary);
            }
        }
        /// <summary>
        /// Returns address-proof entries (NCODE, CDESCRIP, CSHORTCODE) plus a '-' placeholder,
        /// leaving out code 0. The result is put in a variable named dtOccupation.
        /// </summary>
        public DataTable GetAddProof()
        {
            DataTable dtOccupation = new DataTable();
            string ls_sql = string.Empty;
            try
            {
                // UNION, unlike UNION ALL in the sibling lookups, removes duplicate rows across
                // the placeholder and table rows before the final ORDER BY NCODE.
                ls_sql = "SELECT '-' NCODE,'-' CDESCRIP,'-' CSHORTCODE FROM DUAL UNION ";
                ls_sql = ls_sql + "  SELECT NCODE,CDESCRIP,CSHORTCODE FROM  Msajag.ADDPROOF";
                ls_sql = ls_sql + " WHERE NCODE<>0 ORDER BY NCODE";
                              
                dtOccupation = Object_Ldclasslibrary.Ld_Datatable(ls_sql);
                ErrorMsg = Object_Ldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(ErrorMsg))
                {
                    throw new Exception(ErrorMsg);
                }
               
                return dtOccupation;
            }
            finally
            {
                DBConnection.Kill( Object_Ldclasslibrary);
            }
        }
        /// <summary>
        /// Returns relationship codes for the designation list: a '-' placeholder, the trimmed
        /// Directorsrelationship rows except code 0, and six fixed code/description pairs.
        /// </summary>
        public DataTable GetDesignation()
        {
            DataTable dtOccupation = new DataTable();
            string ls_sql = string.Empty;

            try
            {
                // Oracle evaluates these set operators left to right. The later UNION steps
                // therefore remove duplicates across everything before them, so a table row equal
                // to a fixed pair such as '1','Mother' appears once. With no ORDER BY, row order
                // is not fixed.
                ls_sql = "SELECT '-' CCODE,'-' CDESCRIP FROM DUAL UNION ALL SELECT Rtrim(Ltrim(CCODE)) CCODE,CDESCRIP CDESCRIP  FROM Msajag.Directorsrelationship";
                ls_sql = ls_sql + " WHERE Ccode <> 0 UNION  ";
                ls_sql = ls_sql + " SELECT '0' CCODE,'Father' CDESCRIP  From Dual UNION";
                ls_sql = ls_sql + " SELECT '9' CCODE,'Friend' CDESCRIP  From Dual UNION";
                ls_sql = ls_sql + " SELECT '21' CCODE,'Guardian' CDESCRIP  From Dual UNION";
                ls_sql = ls_sql + " SELECT '14' CCODE,'Manager' CDESCRIP  From Dual UNION";
                ls_sql = ls_sql + " SELECT '1' CCODE,'Mother' CDESCRIP  From Dual UNION";
                ls_sql = ls_sql + " SELECT '6' CCODE,'Owner' CDESCRIP  From Dual";
                dtOccupation = Object_Ldclasslibrary.Ld_Datatable(ls_sql);
                ErrorMsg = Object_Ldclasslibrary.gcErrormessage;
                // A library error is raised as an exception. The finally block still passes the
                // shared object to DBConnection.Kill.
                if (ErrorHelper.HasError(ErrorMsg))
                    throw new Exception(ErrorMsg);
                return dtOccupation;
            }
            finally
            {
                DBConnection.Kill( Object_Ldclasslibrary);
            }
        }

        /// <summary>
        /// Returns the UBO code list with a '-' placeholder. Every Ubocodemaster row is included,
        /// with no filter and no ordering, and Cuboid is exposed as CCODE.
        /// </summary>
        public DataTable GetUBOMaster()
        {
            DataTable dtUBOMaster = new DataTable();
            string ls_sql = string.Empty;

            try
            {
                ls_sql = "SELECT '-' CCODE, '-' CDESCRIP FROM DUAL UNION ALL SELECT Cuboid CCODE,CDESCRIP CDESCRIP FROM Msajag.Ubocodemaster";
                dtUBOMaster = Object_Ldclasslibrary.Ld_Datatable(ls_sql);
                ErrorMsg = Object_Ldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(ErrorMsg))
                {
                    throw new Exception(ErrorMsg);
                }
              
                return dtUBOMaster;
            }
            finally
            {
                DBConnection.Kill( Object_Ldclasslibrary);
            }
        }

        /// <summary>
        /// Returns the country list with a '- ALL -' placeholder. The codes come from trimmed
        /// NCOUNTRYCODE, while the exclusion tests a different column, CCODE &lt;&gt; 0.
        /// </summary>
        public DataTable GetCountryMaster()
        {
            DataTable dtCountryMaster = new DataTable();
            string ls_sql = string.Empty;

            try
            {
                // UNION ALL keeps the placeholder even if a country has the same values. With no
                // ORDER BY, row order is left to the database.
                ls_sql = "SELECT '-' CCODE, '- ALL -' CDESCRIP FROM DUAL UNION ALL SELECT Ltrim(Rtrim(NCOUNTRYCODE)) CCODE, CDESCRIP FROM Msajag.COUNTRYMASTER WHERE CCODE <> 0";
                dtCountryMaster = Object_Ldclasslibrary.Ld_Datatable(ls_sql);
                ErrorMsg = Object_Ldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(ErrorMsg))
                {
                    throw new Exception(ErrorMsg);
                }
               
                return dtCountryMaster;
            }
            finally
            {
                // As in the other lookups, the shared library object goes to DBConnection.Kill
                // after success or failure.
                DBConnection.Kill( Object_Ldclasslibrary);
            }
        }

    }
}
