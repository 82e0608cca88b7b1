/*
 * Reads, deletes and updates rows of the SPECIALTERMSCONDITIONBROK table for the current user's
 * firm. The constructor picks the Database for the user and prepares the shared helper, and every
 * method then works through that one Database, using CurrUserObj.FirmNumber to limit the rows it
 * touches. The detail read builds one long nested SQL statement from concatenated text, runs it,
 * and then adds a second table holding the error rows that the update procedure left in
 * TEMP_ERROR. The update path runs in order: it writes an option-history entry, uploads the import
 * file, calls SPECIALTERMSCONDBROKUPDATEPROC, reads the cursor and output parameters, and
 * downloads any error files named in those outputs.
 */
using System;
using System.Data;
using System.Data.Common;
using Model;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using System.IO;

namespace DAL
{
    #region dalSpecialTermsConditionBrokerage Class
    /// <summary>
    /// 
    /// Class Name      :   dalSpecialTermsConditionBrokerage
    /// Purpose         :   This class is used for update, delete and getting full and individual detail
    ///                     Table supported by this class is SpecialTermsConditionBrok
    /// 
    /// </summary>
    public class dalSpecialTermsConditionBrokerage : DalDispose    
    {
        /// <summary>
        /// Enterprise Library Database chosen for the current user by DBHelper; every text and
        /// stored-procedure command in this class is created and executed through it, so all of
        /// them use the same connection settings.
        /// </summary>
        Database loLDDatabase;
        /// <summary>
        /// User context set once in the constructor; its FirmNumber is written into the WHERE
        /// clauses, and the object itself is passed to every dalLDClassLibrary helper call.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// Helper shared across methods; the update method passes it to the file-transfer calls and
        /// then reads its gcErrormessage to learn the outcome of each download.
        /// </summary>
        Ldcommon.ldclasslibrary ldorasql = null;


        /// <summary>
        /// The helper must be created before Initconnection runs, because Initconnection takes it
        /// as an argument; the Database is resolved from the same user object before that call.
        /// </summary>
        public dalSpecialTermsConditionBrokerage(modUser vCurrUserObj)
        {
            ldorasql = new Ldcommon.ldclasslibrary();
            this.CurrUserObj = vCurrUserObj;
            this.loLDDatabase = DBHelper.GetDatabase(CurrUserObj);

            string lcConnection = DBConnection.Initconnection(CurrUserObj, ldorasql, "");
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; a null input returns null, and concatenating null into a string adds
        /// nothing.
        /// </summary>
        private static string SqlText(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }

        /// <summary>
        /// Returns a DataSet whose first tables come from the main query and whose last table holds
        /// TEMP_ERROR messages for lcClientCode. tcMainString is appended exactly as given right
        /// after the operator filter, so the caller's text must be valid SQL at that point. No
        /// catch block is present, so database errors reach the caller after the command is
        /// disposed.
        /// </summary>
        public DataSet GetSpecialTermsBrokDetails(string lcClientCode, string tcMainString, string tcSubString, ref string p_Error)
        {
            DbCommand loCommand = null;
            DataSet dsResult = new DataSet();
            DataTable loTable = new DataTable();
            // This local helper hides the field of the same name; the Loginoperatorfilter call
            // further down uses this local instance.
            Ldcommon.ldclasslibrary ldorasql = new Ldcommon.ldclasslibrary();
            string lcConnection = DBConnection.Initconnection(CurrUserObj, ldorasql, "");
            
            string QryStr = string.Empty;
        
            try
            {
            
                 // The outer SELECT wraps a chain of derived tables joined with left outer joins,
                 // so a row can appear even when no default row matches it. Columns wrapped in
                 // NVL(...,0) come back as 0 instead of NULL when their joined row is absent.
                 QryStr = QryStr + " SELECT A.ICEXCHCODE,NVL(B.NCLOSURECOMMON,0) MCLOSURECOMMON,A.ICSCRIPCODE,NVL(B.NCLOSURE,0) NCLOSURE,A.ICBOOKTYPECODE,NVL(B.NCLOSURESUB,0) NCLOSURESUB, A.NSETTLEMENT,NVL(B.NROUNDSMALLCOMM,0) NROUNDSMALLCOMM, A.ICCLIENTCODE,NVL(B.NROUNDSMALLSUB,0) NROUNDSMALLSUB, A.ICSCRIPCODE1,NVL(B.NROUNDHIGHCOMM,0) NROUNDHIGHCOMM, A.NPRODUCTCODE,NVL(B.NROUNDHIGHSUB,0) NROUNDHIGHSUB, A.NBROKRATE,NVL(B.NFLATCOMM,0) NFLATCOMM, A.ICBROKRS,NVL(B.NFLATSUB,0) NFLATSUB, A.NDSQUARE,NVL(B.NFLATSUBCOMM,0) NFLATSUBCOMM, A.ICDSQRS,NVL(B.NFLATSUBSUBCOMM,0) NFLATSUBSUBCOMM, A.NVSQUARE,NVL(B.NDSCOMMONROUND,0) NDSCOMMONROUND, A.ICVSQAURERS,NVL(B.NDSSUBROUND,0) NDSSUBROUND, A.NOPENPOS,NVL(B.NDCOMMONROUND,0) NDCOMMONROUND, NVL(B.NDSFLATSUBCOMM,0) NDSFLATSUBCOMM, NCLOSURECOMMON1 , NDSFLATSUBSUBCOMM, NCLOSURE1 , NDSCOMMONROUNDSUB, NCLOSURESUB1 , NDSSUBROUNDSUB, NROUNDSMALLCOMM1 , NDCOMMONROUNDSUB, NROUNDSMALLSUB1 ,NCOMMONFLATSUB, NROUNDHIGHCOMM1 ,NSUBFLATSUB, NROUNDHIGHSUB1 , NSUBFLATSUBCOMM, NFLATCOMM1 , NSUBFLATSUBSUBCOMM, NFLATSUB1 , NCOMMONROUNDSUB, NFLATSUBCOMM1 ,NSUBROUNDSUB, NFLATSUBSUBCOMM1 , NCOMMONROUNDLOW, NCLOSURECOMMON2 , NSUBROUNDLOW, NCLOSURE2 , NCOMMONOTHERROUND, NCLOSURESUB2 , NSUBOTHERROUND, NROUNDSMALLCOMM2 , NCOMMONFLATSUBSUB, NROUNDSMALLSUB2 , NSUBFLATSUBSUB, NROUNDHIGHCOMM2 , NDSCOMMONROUNDHIGH, NROUNDHIGHSUB2 , NDSSUBROUNDHIGH, NFLATCOMM2 ,NCOMMONFLATCALCTYP, NFLATSUB2, NSUBFLATSUBCALCTYP, NFLATSUBCOMM2, NSUBFLATSUBSUBCALCTYP, NFLATSUBSUBCOMM2, NCOMMONROUNDSUBCALCTYP,NDSQUARERATE1, NSUBROUNDSUBCALCTYP,NVSQAURERS1, NCOMMONROUNDLOWCALCTYP, NOPENPOS1, NSUBROUNDLOWCALCTYP,NDBROKRATE1, NCOMMONOTHERROUNDCALCTYP,NDBROKRS1, NSUBOTHERROUNDCALCTYP,NCOMMONFLATSUBSUBCALCTYP, NDSQUARERATE2, NSUBFLATSUBSUBCALCTYP,NVSQAURERS2, NDSCOMMONROUNDHIGHCALCTYP, NOPENPOS2, NDSSUBROUNDHIGHCALCTYP,NDBROKRATE2, NBROKRATE1,NDBROKRS2, NDSQUARERATE,NBROKTYPE2, NVSQAURERS, NSUBBROKRATE2, NOPENPOS, NCOMMONCOMMONROUNDLOW,NDBROKRATE,NCOMMONCOMMONOTHERROUNDCALCTYP,NDBROKRS,NCOMMONCOMMONFLATSUBSUBCALCTYP,NSUBBROKRATE, NCOMMONDSCOMMONROUNDHIGHCALCTYP,NBROKTYPE, NASSIGNEDLOSSONLY, NBROKTYPE1, NASSIGNEDPROFITSHARING, NSUBBROKRATE1, NSUBBROKRATE2 FROM ( ";

                // Columns from the d copy of the table are listed alongside the AAA columns, so
                // each result row combines a stored row with its matched default values.
                QryStr = QryStr + "  SELECT D.ICEXCHCODE,AAA.NCLOSURECOMMON,D.ICSCRIPCODE,AAA.NCLOSURE,D.ICBOOKTYPECODE,AAA.NCLOSURESUB, ";
                QryStr = QryStr + " D.NSETTLEMENT,AAA.NROUNDSMALLCOMM, D.ICCLIENTCODE,AAA.NROUNDSMALLSUB,D.ICSCRIPCODE1,AAA.NROUNDHIGHCOMM, ";
                QryStr = QryStr + " D.NPRODUCTCODE,AAA.NROUNDHIGHSUB, D.NBROKRATE,AAA.NFLATCOMM, D.ICBROKRS,AAA.NFLATSUB, D.NDSQUARE,AAA.NFLATSUBCOMM, ";
                QryStr = QryStr + " D.ICDSQRS,AAA.NFLATSUBSUBCOMM, D.NVSQUARE,AAA.NDSCOMMONROUND, D.ICVSQAURERS,AAA.NDSSUBROUND, ";

                QryStr = QryStr + " D.NOPENPOS,AAA.NDCOMMONROUND,AAA.NDSFLATSUBCOMM,AAA.NDSFLATSUBSUBCOMM,AAA.NDSCOMMONROUNDSUB,AAA.NDSSUBROUNDSUB,AAA.NDCOMMONROUNDSUB,AAA.NCOMMONFLATSUB, ";
                QryStr = QryStr + " AAA.NSUBFLATSUB,AAA.NSUBFLATSUBCOMM,AAA.NSUBFLATSUBSUBCOMM,AAA.NCOMMONROUNDSUB,AAA.NSUBROUNDSUB,AAA.NCOMMONROUNDLOW,AAA.NSUBROUNDLOW, ";
                QryStr = QryStr + " AAA.NCOMMONOTHERROUND,AAA.NSUBOTHERROUND, AAA.NCOMMONFLATSUBSUB, ";
                QryStr = QryStr + " AAA.NSUBFLATSUBSUB,AAA.NDSCOMMONROUNDHIGH,AAA.NDSSUBROUNDHIGH,AAA.NCOMMONFLATCALCTYP,AAA.NSUBFLATSUBCALCTYP, ";
                QryStr = QryStr + " AAA.NSUBFLATSUBSUBCALCTYP,AAA.NCOMMONROUNDSUBCALCTYP,AAA.NSUBROUNDSUBCALCTYP,AAA.NCOMMONROUNDLOWCALCTYP,AAA.NSUBROUNDLOWCALCTYP, ";
                QryStr = QryStr + " AAA.NCOMMONOTHERROUNDCALCTYP,AAA.NSUBOTHERROUNDCALCTYP,AAA.NCOMMONFLATSUBSUBCALCTYP, ";
                QryStr = QryStr + " AAA.NSUBFLATSUBSUBCALCTYP,AAA.NDSCOMMONROUNDHIGHCALCTYP,AAA.NDSSUBROUNDHIGHCALCTYP  FROM SPECIALTERMSCONDITIONBROK d, ";
                
                QryStr = QryStr + " (SELECT B.ICEXCHCODE,B.NCLOSURECOMMON,B.ICSCRIPCODE,B.ICSCRIPCODE1,B.NCLOSURE,B.NPRODUCTCODE, ";
                QryStr = QryStr + " B.ICBOOKTYPECODE,B.NCLOSURESUB, B.NSETTLEMENT,B.NROUNDSMALLCOMM, B.ICCLIENTCODE,B.NROUNDSMALLSUB, ";
                QryStr = QryStr + " B.NPRODUCTCODE,B.NROUNDHIGHCOMM, B.NBROKRATE,B.NROUNDHIGHSUB, B.ICBROKRS,B.NFLATCOMM, B.NDSQUARE,B.NFLATSUB, ";
                QryStr = QryStr + " B.ICDSQRS,B.NFLATSUBCOMM, B.NVSQUARE,B.NFLATSUBSUBCOMM, B.ICVSQAURERS,B.NDSCOMMONROUND, B.NOPENPOS,B.NDSSUBROUND, B.NDCOMMONROUND,B.NDSFLATSUBCOMM,B.NDSFLATSUBSUBCOMM,B.NDSCOMMONROUNDSUB,B.NDSSUBROUNDSUB,B.NDCOMMONROUNDSUB,B.NCOMMONFLATSUB, ";
                QryStr = QryStr + " B.NSUBFLATSUB,B.NSUBFLATSUBCOMM,B.NSUBFLATSUBSUBCOMM,B.NCOMMONROUNDSUB,B.NSUBROUNDSUB,B.NCOMMONROUNDLOW,B.NSUBROUNDLOW, ";
                QryStr = QryStr + " B.NCOMMONOTHERROUND,B.NSUBOTHERROUND, B.NCOMMONFLATSUBSUB, ";
                QryStr = QryStr + " B.NSUBFLATSUBSUB,B.NDSCOMMONROUNDHIGH,B.NDSSUBROUNDHIGH,B.NCOMMONFLATCALCTYP,B.NSUBFLATSUBCALCTYP, ";
                QryStr = QryStr + " B.NSUBFLATSUBSUBCALCTYP,B.NCOMMONROUNDSUBCALCTYP,B.NSUBROUNDSUBCALCTYP,B.NCOMMONROUNDLOWCALCTYP,B.NSUBROUNDLOWCALCTYP, ";
                QryStr = QryStr + " B.NCOMMONOTHERROUNDCALCTYP,B.NSUBOTHERROUNDCALCTYP,B.NCOMMONFLATSUBSUBCALCTYP, ";
                QryStr = QryStr + " B.NSUBFLATSUBSUBCALCTYP,B.NDSCOMMONROUNDHIGHCALCTYP,B.NDSSUBROUNDHIGHCALCTYP FROM ";
                // Innermost set A: only rows whose ICFIRMNUMBER equals the current user's firm
                // number. Every other level is built from this set.
                QryStr = QryStr + " (SELECT * FROM SPECIALTERMSCONDITIONBROK A WHERE ";
                QryStr = QryStr + " A.ICFIRMNUMBER='" + CurrUserObj.FirmNumber + "')A LEFT OUTER JOIN ";

                // B holds rows with NPRODUCTCODE=0, matched to A on exchange, book type,
                // settlement and scrip. The B columns therefore carry the product-0 values for the
                // same key.
                QryStr = QryStr + "  (Select* from SPECIALTERMSCONDITIONBROK where NPRODUCTCODE=0)B ON ";
                QryStr = QryStr + "  A.ICEXCHCODE=B.ICEXCHCODE AND A.ICBOOKTYPECODE=B.ICBOOKTYPECODE AND ";
                QryStr = QryStr + "  A.NSETTLEMENT=B.NSETTLEMENT AND A.ICSCRIPCODE=B.ICSCRIPCODE)C ";
                QryStr = QryStr + "  LEFT OUTER JOIN ";
           
                // D holds rows whose exchange and book type are both 'ALL'. Because the join also
                // requires C.ICEXCHCODE=D.ICEXCHCODE, only C rows whose own exchange and book type
                // are 'ALL' can match one.
                QryStr = QryStr + "  (Select* from SPECIALTERMSCONDITIONBROK where ICEXCHCODE='ALL'  and ICBOOKTYPECODE='ALL')D ON ";

                QryStr = QryStr + "   C.ICCLIENTCODE=D.ICCLIENTCODE AND C.NPRODUCTCODE=D.NPRODUCTCODE AND C.ICSCRIPCODE=D.ICSCRIPCODE ";
                QryStr = QryStr + "   AND C.NSETTLEMENT=D.NSETTLEMENT AND C.ICEXCHCODE=D.ICEXCHCODE AND C.ICBOOKTYPECODE=D.ICBOOKTYPECODE)AAA  ";
                QryStr = QryStr + "   ON d.ICEXCHCODE=AAA.ICEXCHCODE AND d.ICBOOKTYPECODE=AAA.ICBOOKTYPECODE AND ";
                QryStr = QryStr + "   d.NSETTLEMENT=AAA.NSETTLEMENT AND d.ICCLIENTCODE=AAA.ICCLIENTCODE AND ";
                QryStr = QryStr + "   d.ICSCRIPCODE1=AAA.ICSCRIPCODE1 AND d.NPRODUCTCODE=AAA.NPRODUCTCODE AND ";
                QryStr = QryStr + "   d.ICSCRIPCODE=AAA.ICSCRIPCODE)F LEFT OUTER JOIN ";
                // G is the single global row where client, exchange and book type are 'ALL' and
                // product is 0. It is joined only on exchange, book type, settlement and scrip, so
                // the same values are attached to every client.
                QryStr = QryStr + "   (select ICCLIENTCODE,NPRODUCTCODE,ICEXCHCODE,ICSCRIPCODE,NCLOSURECOMMON1,NCLOSURE1,NCLOSURESUB1,NROUNDSMALLCOMM1, ";
                QryStr = QryStr + "   NROUNDSMALLSUB1, NROUNDHIGHCOMM1,  NROUNDHIGHSUB1, NFLATCOMM1, NFLATSUB1,NFLATSUBCOMM1,NFLATSUBSUBCOMM1, ";
                QryStr = QryStr + "   ICBOOKTYPECODE,NSETTLEMENT,NDSQUARERATE1,NVSQAURERS1,NOPENPOS1,NDBROKRATE1,NDBROKRS1,NBROKTYPE2,NSUBBROKRATE2 from SPECIALTERMSCONDITIONBROK a where a.ICCLIENTCODE='ALL' and ";
                QryStr = QryStr + "   a.NPRODUCTCODE=0 AND a.ICEXCHCODE='ALL' AND a.ICBOOKTYPECODE='ALL')G ON ";
                QryStr = QryStr + "   F.ICEXCHCODE=G.ICEXCHCODE AND F.ICBOOKTYPECODE=G.ICBOOKTYPECODE AND F.NSETTLEMENT=G.NSETTLEMENT AND ";
                QryStr = QryStr + "   F.ICSCRIPCODE=G.ICSCRIPCODE)H LEFT OUTER JOIN ";
              QryStr = QryStr + "   (select ICEXCHCODE,ICCLIENTCODE,ICSCRIPCODE,NCLOSURECOMMON2,NCLOSURE2,NCLOSURESUB2,NROUNDSMALLCOMM2, ";
                QryStr = QryStr + "   NROUNDSMALLSUB2, NROUNDHIGHCOMM2,  NROUNDHIGHSUB2, NFLATCOMM2, NFLATSUB2,NFLATSUBCOMM2,NFLATSUBSUBCOMM2,nproductcode, ";
                QryStr = QryStr + "   ICBOOKTYPECODE,NSETTLEMENT,NDSQUARERATE2,NVSQAURERS2,NOPENPOS2,NDBROKRATE2,NDBROKRS2,NBROKRATE1,NBROKTYPE from SPECIALTERMSCONDITIONBROK a where a.ICCLIENTCODE<>'ALL' AND a.ICEXCHCODE='ALL' AND a.ICBOOKTYPECODE='ALL')I ON ";
                QryStr = QryStr + "   H.ICEXCHCODE=I.ICEXCHCODE AND H.ICBOOKTYPECODE=I.ICBOOKTYPECODE AND H.NSETTLEMENT=I.NSETTLEMENT AND ";
                QryStr = QryStr + "   H.ICSCRIPCODE=I.ICSCRIPCODE AND H.NPRODUCTCODE=I.NPRODUCTCODE AND H.ICCLIENTCODE=I.ICCLIENTCODE)jj ";
                // The helper adds a client-code condition for the logged-in operator, using
                // ICCLIENTCODE qualified by the outer alias jj. Any caller text from tcMainString
                // follows it directly.
                QryStr = QryStr + ldorasql.Loginoperatorfilter("ICCLIENTCODE", "jj", 1, true);
                QryStr = QryStr + tcMainString;

                // A plain-text command; the SQL contains literal values rather than bind
                // parameters.
                loCommand = loLDDatabase.GetSqlStringCommand(QryStr);

                string  lcOptionSql = "RS002,GETSPLTERCONDBROK";

                // Writes the option-history entry before the query runs, so the entry is recorded
                // even if the query then fails.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Detail View", lcOptionSql, 1550, "RET", "", "", 0, true, 1);
                // Adds the two cursor parameters to the text command before it runs.
                DBHelper.AddCursor(ref loCommand, "PC_MAINCURSOR");
                DBHelper.AddCursor(ref loCommand, "PC_ERRORCURSOR");

                // Replaces the empty DataSet created at the start with the tables returned by the
                // query.
                dsResult = loLDDatabase.ExecuteDataSet(loCommand);

                // Second query: reads the rows that SPECIALTERMSCONDBROKPROC left in TEMP_ERROR
                // for this firm and client. Each row is turned into a message by
                // GETERRORMESSAGE_FUN and labelled with STATUS 'BROKERAGE'.
                QryStr = "";
                QryStr = QryStr + " SELECT 'BROKERAGE' STATUS ,GETERRORMESSAGE_FUN(PC_PRODCODE,'SPLTERCONDEQTY',PC_ERRORFIELD,PN_ERRORNUMBER,NVL(PC_ERRORDETAIL,''),PC_FIRMNUMBER) brokerage FROM (" ;
                QryStr = QryStr + "  SELECT PN_ERRORNUMBER,PC_ERRORFIELD,PC_ERRORTYPE,PC_ERRORMESSAGE,PC_ERRORDETAIL,PC_FIRMNUMBER,ICEXCHCODE, " ;
                QryStr = QryStr + "  ICBOOKTYPECODE,NSETTLEMENT, ";
                QryStr = QryStr + "  NVL(TRIM(ICCLIENTCODE),'') ICCLIENTCODE,NVL(TRIM(ICSCRIPCODE1),'') ICSCRIPCODE1,NVL(TRIM(ICSCRIPCODE),'') ICSCRIPCODE, " ;
                QryStr = QryStr + "  NVL(TRIM(NPRODUCTCODE),'') NPRODUCTCODE,PC_PRODCODE FROM TEMP_ERROR ";
                QryStr = QryStr + "  WHERE PC_PRODCODE='SPLTER' AND PC_PROCNAME='SPECIALTERMSCONDBROKPROC' ";
                QryStr = QryStr + "  AND PC_FIRMNUMBER='" + CurrUserObj.FirmNumber + "'";
                // A null or empty client code produces ICCLIENTCODE=''. Oracle treats '' as NULL,
                // so that comparison matches no rows and the error table comes back empty.
                QryStr = QryStr + "  AND ICCLIENTCODE='" + SqlText(lcClientCode) + "'";
                QryStr = QryStr + " ) ";

                // Runs through the dalLDClassLibrary helper rather than loLDDatabase. The
                // resulting table is appended last, so callers find the errors after the main
                // result tables.
                loTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(QryStr, true);

                // DataSet.Tables.Add throws if a table with the same name is already in dsResult.
                dsResult.Tables.Add(loTable);
            }
            finally
            {
                // Disposes the command whether or not the query succeeded; only loCommand is
                // disposed here.
                if (loCommand != null) loCommand.Dispose();
            }
            return dsResult;
        }


         /// <summary>
         /// Deletes rows matching the full key (firm, exchange, book type, settlement, client,
         /// scrip and product code), running the DELETE through the LD_DataTable helper. It returns
         /// "1" whatever the number of rows removed; with no try block, any exception from the
         /// helper reaches the caller.
         /// </summary>
         public string SpecialBrokDele(string tcExchcode, string tcBooktypecode, int tnSettlement, string tcClientcode, string tcScripcode, int tnProductcode)
        {
            string lcdel = string.Empty;
            lcdel = "DELETE FROM SPECIALTERMSCONDITIONBROK WHERE ICFIRMNUMBER='" + CurrUserObj.FirmNumber + "'";
            lcdel = lcdel + "  AND ICEXCHCODE='" + SqlText(tcExchcode) + "' AND ICBOOKTYPECODE='" + SqlText(tcBooktypecode) + "'";
            lcdel = lcdel + "  AND NSETTLEMENT=" + tnSettlement.ToString() + " AND ICCLIENTCODE='" + SqlText(tcClientcode) + "'";
            lcdel = lcdel + "  AND ICSCRIPCODE='" + SqlText(tcScripcode) + "' AND NPRODUCTCODE=" + tnProductcode.ToString() + " ";

            DataTable loDataTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcdel, true);

            return "1";
        }

        /// <summary>
        /// Calls the update procedure with every rate and rate-type field from the parameter
        /// object. loResponse receives the first table returned by the output cursor, or stays an
        /// empty table. The returned string is either "ERROR_FILEPATH=&gt;path, number, detail" or
        /// the message of a caught exception.
        /// </summary>
        public string GetSpecialTermCondBrokerageUpdate(Model.SpecialTermsConditionBrokParam vSpecialTermsConditionBrokParam, string UserAction, out DataTable loResponse)
         {
            string lcErrorMessage = null;

            DbCommand loCommand = null;

            loResponse = new DataTable();

            try
            {

                  // The history text records the key values of the row being updated.
                  // Convert.ToString turns the numeric settlement and product code into text
                  // without throwing on null.
                  string  lcOptionSql = "RS002,SPLTERCONDBROKUPDATEPROC, EXCHANGE =>" + vSpecialTermsConditionBrokParam.icexchcode + " BOOKTYPE =>" + vSpecialTermsConditionBrokParam.icbooktypecode + " SETTLEMENT =>" + Convert.ToString(vSpecialTermsConditionBrokParam.insettlement) + " PRODUCTCODE =>" + Convert.ToString(vSpecialTermsConditionBrokParam.inproductcode).Trim() + " CLIENTCODE =>" + vSpecialTermsConditionBrokParam.icclientcode + " SCRIPCODE =>" + vSpecialTermsConditionBrokParam.icscripcode + " ";

                new dalLDClassLibrary(CurrUserObj).OptionHistory("Detail View", lcOptionSql, 1550, "RET", "", "", 0, true, 1);

                // Files go to File_Directory under the application base directory; the trailing
                // backslash lets the file name be appended directly.
                string lcServerpath = System.AppDomain.CurrentDomain.BaseDirectory.ToString() + "File_Directory\\";

                string lcfilename = Path.GetFileName((vSpecialTermsConditionBrokParam.icimportfile));

                // The upload takes place before the procedure call, so the file named in
                // pcImportFile is in place when the procedure runs; the outcome is left on the
                // shared helper.
                ftpservertransfer.WebRequestput.Serverfileupload("", lcServerpath + lcfilename, lcfilename, ldorasql);
                string lcimportfile = Path.GetFileName(vSpecialTermsConditionBrokParam.icimportfile);
                string tcOutCursor = "PC_CURS_OUTPUTPARM";
                // Stored-procedure command for SPECIALTERMSCONDBROKUPDATEPROC in the
                // SPECIALTERMSCONDITIONBROK package. All numeric rates are sent as DbType.Double,
                // and all type codes and codes are sent as strings.
                loCommand = loLDDatabase.GetStoredProcCommand("SPECIALTERMSCONDITIONBROK.SPECIALTERMSCONDBROKUPDATEPROC");
                loLDDatabase.AddInParameter(loCommand, "PC_FIRMNUMBER", DbType.String, vSpecialTermsConditionBrokParam.icfirmnumber);
                loLDDatabase.AddInParameter(loCommand, "pcExchCode", DbType.String, vSpecialTermsConditionBrokParam.icexchcode);
                loLDDatabase.AddInParameter(loCommand, "pcBookTypeCode", DbType.String, vSpecialTermsConditionBrokParam.icbooktypecode);
                loLDDatabase.AddInParameter(loCommand, "pnSettlement", DbType.Double, vSpecialTermsConditionBrokParam.insettlement);
                loLDDatabase.AddInParameter(loCommand, "pcClientCode", DbType.String, vSpecialTermsConditionBrokParam.icclientcode);
                loLDDatabase.AddInParameter(loCommand, "pcScripCode", DbType.String, vSpecialTermsConditionBrokParam.icscripcode);
                loLDDatabase.AddInParameter(loCommand, "pnProductCode", DbType.Double, vSpecialTermsConditionBrokParam.inproductcode);
                loLDDatabase.AddInParameter(loCommand, "pnBrokrate", DbType.Double, vSpecialTermsConditionBrokParam.inbrokrate);
                loLDDatabase.AddInParameter(loCommand, "pcBrokTypeRs", DbType.String, vSpecialTermsConditionBrokParam.icbrokrs);
                loLDDatabase.AddInParameter(loCommand, "pnDsquareRate", DbType.Double, vSpecialTermsConditionBrokParam.indsquare);
                loLDDatabase.AddInParameter(loCommand, "pcDsquareTypeRs", DbType.String, vSpecialTermsConditionBrokParam.icdsqrs);
                loLDDatabase.AddInParameter(loCommand, "pnVsquareRate", DbType.Double, vSpecialTermsConditionBrokParam.invsquare);
                loLDDatabase.AddInParameter(loCommand, "pcVsquareTypeRs", DbType.String, vSpecialTermsConditionBrokParam.icvsqaurers);
                loLDDatabase.AddInParameter(loCommand, "pnOpenPos", DbType.Double, vSpecialTermsConditionBrokParam.inopenpos);
                loLDDatabase.AddInParameter(loCommand, "pcOpenPosTypeRs", DbType.String, vSpecialTermsConditionBrokParam.icopposrs);
                loLDDatabase.AddInParameter(loCommand, "pnDelBrokRate", DbType.Double, vSpecialTermsConditionBrokParam.indbrokrate);
                loLDDatabase.AddInParameter(loCommand, "pcDelBrokTtpeRs", DbType.String, vSpecialTermsConditionBrokParam.icdbrokrs);
                loLDDatabase.AddInParameter(loCommand, "pnSubBrokRate", DbType.Double, vSpecialTermsConditionBrokParam.insubrate);
                loLDDatabase.AddInParameter(loCommand, "pcRateTypeRS", DbType.String, vSpecialTermsConditionBrokParam.icratetype);
                loLDDatabase.AddInParameter(loCommand, "pnDelSubBrokRate", DbType.Double, vSpecialTermsConditionBrokParam.indelrate);
                loLDDatabase.AddInParameter(loCommand, "pcDelSubBrokRateType", DbType.String, vSpecialTermsConditionBrokParam.icdeltype);
                loLDDatabase.AddInParameter(loCommand, "pnFutSubBrokRate", DbType.Double, vSpecialTermsConditionBrokParam.infuturesrate);
                loLDDatabase.AddInParameter(loCommand, "pcFutSubBrokRateType", DbType.String, vSpecialTermsConditionBrokParam.icfuturestype);
                loLDDatabase.AddInParameter(loCommand, "pnOptSubBrokRate", DbType.Double, vSpecialTermsConditionBrokParam.inoptionrate);
                loLDDatabase.AddInParameter(loCommand, "pcOptSubBrokRateType", DbType.String, vSpecialTermsConditionBrokParam.icoptiontype);
                loLDDatabase.AddInParameter(loCommand, "pnSubSubBrokRate", DbType.Double, vSpecialTermsConditionBrokParam.insubrate1);
                loLDDatabase.AddInParameter(loCommand, "pcRateTypeSubSub", DbType.String, vSpecialTermsConditionBrokParam.icratetype1);
                loLDDatabase.AddInParameter(loCommand, "pnDelSubSubrate", DbType.Double, vSpecialTermsConditionBrokParam.indelrate1);
                loLDDatabase.AddInParameter(loCommand, "pcDelSubSubRateType", DbType.String, vSpecialTermsConditionBrokParam.icdeltype1);
                loLDDatabase.AddInParameter(loCommand, "pnFutSubSubRate", DbType.Double, vSpecialTermsConditionBrokParam.infuturesrate1);
                loLDDatabase.AddInParameter(loCommand, "pcFutSubSubRateType", DbType.String, vSpecialTermsConditionBrokParam.icfuturestype1);
                loLDDatabase.AddInParameter(loCommand, "pnOptSubSubRate", DbType.Double, vSpecialTermsConditionBrokParam.inoptionrate1);
                loLDDatabase.AddInParameter(loCommand, "pcOptSubSubRateType", DbType.String, vSpecialTermsConditionBrokParam.icoptiontype1);
                loLDDatabase.AddInParameter(loCommand, "pnSubBrok2Rate", DbType.Double, vSpecialTermsConditionBrokParam.insubrate2);
                loLDDatabase.AddInParameter(loCommand, "pcRateTypeSubBrok2", DbType.String, vSpecialTermsConditionBrokParam.icratetype2);
                loLDDatabase.AddInParameter(loCommand, "pnDelSubBrok2Rate", DbType.Double, vSpecialTermsConditionBrokParam.indelrate2);
                loLDDatabase.AddInParameter(loCommand, "pcDelSubBrok2RateType", DbType.String, vSpecialTermsConditionBrokParam.icdeltype2);
                loLDDatabase.AddInParameter(loCommand, "pnFutSubBrok2Rate", DbType.Double, vSpecialTermsConditionBrokParam.infuturesrate2);
                loLDDatabase.AddInParameter(loCommand, "pcFutSubBrok2RateType", DbType.String, vSpecialTermsConditionBrokParam.icfuturestype2);
                loLDDatabase.AddInParameter(loCommand, "pnOptSubBrok2Rate", DbType.Double, vSpecialTermsConditionBrokParam.inoptionrate2);
                loLDDatabase.AddInParameter(loCommand, "pcOptSubBrok2RateType", DbType.String, vSpecialTermsConditionBrokParam.icoptiontype2);
                loLDDatabase.AddInParameter(loCommand, "pnSubBrok3Rate", DbType.Double, vSpecialTermsConditionBrokParam.insubrate3);
                loLDDatabase.AddInParameter(loCommand, "pcRateTypeSubBrok3", DbType.String, vSpecialTermsConditionBrokParam.icratetype3);
                loLDDatabase.AddInParameter(loCommand, "pnDelSubBrok3Rate", DbType.Double, vSpecialTermsConditionBrokParam.indelrate3);
                loLDDatabase.AddInParameter(loCommand, "pcDelSubBrok3RateType", DbType.String, vSpecialTermsConditionBrokParam.icdeltype3);
                loLDDatabase.AddInParameter(loCommand, "pnFutSubBrok3Rate", DbType.Double, vSpecialTermsConditionBrokParam.infuturesrate3);
                loLDDatabase.AddInParameter(loCommand, "pcFutSubBrok3RateType", DbType.String, vSpecialTermsConditionBrokParam.icfuturestype3);
                loLDDatabase.AddInParameter(loCommand, "pnOptSubBrok3Rate", DbType.Double, vSpecialTermsConditionBrokParam.inoptionrate3);
                loLDDatabase.AddInParameter(loCommand, "pcOptSubBrok3RateType", DbType.String, vSpecialTermsConditionBrokParam.icoptiontype3);
                loLDDatabase.AddInParameter(loCommand, "pnAllClientBrokRate", DbType.Double, vSpecialTermsConditionBrokParam.inentireclients);
                // Only the bare file name goes to the procedure; the directory is sent separately
                // from icFiledirectory.
                loLDDatabase.AddInParameter(loCommand, "pcImportFile", DbType.String, lcimportfile);
                loLDDatabase.AddInParameter(loCommand, "pcFileDirectory", DbType.String, vSpecialTermsConditionBrokParam.icFiledirectory);
                // Output parameters: pc_errormessage is later treated as the path of an error
                // file, and pc_errordetail as a second file to download.
                loLDDatabase.AddOutParameter(loCommand, "pc_errormessage", DbType.AnsiString, 2000);
                loLDDatabase.AddOutParameter(loCommand, "pn_errornumber", DbType.Int32, 500);
                loLDDatabase.AddOutParameter(loCommand, "pc_errordetail", DbType.AnsiString, 2000);

                // The ref-cursor parameter is added through the Oracle-specific collection because
                // DbType has no ref-cursor type. If loCommand is not an OracleCommand, the cast
                // throws and the catch returns that exception's message.
                if (!string.IsNullOrWhiteSpace(tcOutCursor))
                {
                    ((OracleCommand)loCommand).Parameters.Add(tcOutCursor, OracleDbType.RefCursor, System.Data.ParameterDirection.Output);
                    DataSet loDs = loLDDatabase.ExecuteDataSet(loCommand);
                    // loResponse keeps the empty table from the start unless the result has at
                    // least one table.
                    if (loDs != null && loDs.Tables.Count > 0 && loDs.Tables[0] != null) loResponse = loDs.Tables[0];

                    // The output value is read only after ExecuteDataSet, since output parameters
                    // are filled when the command runs.
                    string lcErrorFilePath = Convert.ToString(loLDDatabase.GetParameterValue(loCommand, "pc_errormessage"));
                    int lnErrorNumber = 0;
                    string lcErrorDetail = Convert.ToString(loLDDatabase.GetParameterValue(loCommand, "pc_errordetail"));

                    // Writes the output values to the log before any download, so they are kept
                    // even if a download later fails.
                    bllBase.WriteLog("SpecialBrok", "BEFORE DOWNLOAD  ... FROM PATH => " + lcErrorFilePath + ", " + lnErrorNumber.ToString() + ", " + lcErrorDetail + DateTime.Now.ToString(), "ERROR_LOG");
                    // If the procedure named an error file, it is downloaded to the local download
                    // path under the same name, and the helper's gcErrormessage reports the
                    // result.
                    if (!string.IsNullOrWhiteSpace(lcErrorFilePath))
                    {
                        ftpservertransfer.WebRequestput.Serverfiledownload("", lcErrorFilePath, "", bllBase.getDownloadPath() + lcErrorFilePath, ldorasql);
                        lcErrorMessage = ldorasql.gcErrormessage;

                        // Only when that message begins with "00000" is the detail file also
                        // downloaded. If HasError flags that second result, the exception goes to
                        // the catch below.
                        if (!string.IsNullOrWhiteSpace(lcErrorMessage) && lcErrorMessage.StartsWith("00000"))
                        {
                            ftpservertransfer.WebRequestput.Serverfiledownload("", lcErrorDetail, "", bllBase.getDownloadPath() + lcErrorDetail, ldorasql);
                            lcErrorMessage = ldorasql.gcErrormessage;
                            if (ErrorHelper.HasError(lcErrorMessage)) throw new Exception(lcErrorMessage);
                        }
                        else lcErrorFilePath = "";
                    }

                    // Example: path err.txt and detail det.txt give "ERROR_FILEPATH=>err.txt, 0,
                    // det.txt"; the number part comes from lnErrorNumber, which is 0.
                    lcErrorMessage = "ERROR_FILEPATH=>" + lcErrorFilePath + ", " + lnErrorNumber.ToString() + ", " + lcErrorDetail;

                    bllBase.WriteLog("SpecialBrok", "AFTER DOWNLOAD  ... => " + lcErrorMessage + " " + DateTime.Now.ToString(), "ERROR_LOG");
                }
                else
                {
                    // This branch runs the procedure without a cursor and reports "1" whatever the
                    // affected-row count.
                    int lnAffectedRows = loLDDatabase.ExecuteNonQuery(loCommand);
                    lcErrorMessage = "1";
                }

                return lcErrorMessage;
            }
            catch (Exception loE)
            {
                // Any failure, including upload, cast, execution or download, is returned to the
                // caller as the exception's message text instead of being rethrown.
                lcErrorMessage = loE.Message;
            }
            finally
            {
                // Disposes the command on every path, including the early return inside the try
                // block.
                if (loCommand != null) loCommand.Dispose();
            }
            return lcErrorMessage;
        }
        
    }

    #endregion
}
