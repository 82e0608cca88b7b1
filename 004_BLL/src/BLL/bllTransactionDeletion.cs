/*
 * Builds the data for a transaction deletion screen and carries out the deletion itself.
 * getClientlisttable returns one of four lookup lists (clients, scrips from SCRIPMASTER,
 * companies, or a scrip list from the deletion DAL), chosen by the caller's tag.
 * getTransactionData first checks a lock status for every record packed into one string and stops
 * at the first failure; only then does it load the matching trades. setDelteFileName reads a
 * compressed list of trades from a file in the download folder, writes it out as XML and passes
 * the file name to the DAL to delete them. Every DAL object is created with the user given to the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DAL;
using System.Linq;
using Model;
using System.Web;
using System.Text;
using System.IO;

namespace BLL
{
    public class bllTransactionDeletion : BllDisposable
    {
        /// <summary>
        /// Stores the user; every DAL call in this class is built from it, so a null user reaches
        /// each of those constructors.
        /// </summary>
        public bllTransactionDeletion(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Set only in the constructor and read by each method when it creates a DAL object.
        /// </summary>
        private modUser CurrUserObj;

        /// <summary>
        /// Each branch fills a single ListContainer holding its own compressed list, and the outer
        /// list is then compressed again. The caller therefore always unpacks one container whose
        /// ListItem holds the rows. A CalledFrom value that matches none of the three tags falls
        /// through to the last branch.
        /// </summary>
        public clsZipFile getClientlisttable(string tcCashstring, string tcFostring, string CalledFrom, string lcFilter = "")
        {
            // Type 1 asks the deletion DAL for clients and type 2 asks it for scrips; the third
            // type is always 0 here.
            short lnType = 1;
            short lnType2 = 2;
            int lnType3 = 0;
            string CSTRING = Reports.StringTable.Get(196064);
            string FOSTRING = Reports.StringTable.Get(107743);
            string CLEDGERCODE = Reports.StringTable.Get(10962);
            string lcLedgertype = string.Empty;
            List<ListContainer> oModResultSTR = new List<ListContainer>();

            DataSet dsTemp = new DataSet();
            DataTable dt = new DataTable();
            if (CalledFrom == Reports.StringTable.Get(196553))
            {
                // Both checks run in order, so if lcFilter contains both markers, the second
                // assignment replaces the first. If it contains neither, lcLedgertype stays empty.
                if (!string.IsNullOrWhiteSpace(lcFilter) && lcFilter.Contains(Reports.StringTable.Get(196574)))
                    lcLedgertype = Reports.StringTable.Get(196577) + lcFilter + Reports.StringTable.Get(34207);
                if (!string.IsNullOrWhiteSpace(lcFilter) && lcFilter.Contains(Reports.StringTable.Get(196632)))
                    lcLedgertype = Reports.StringTable.Get(196639);
                dt = new dalTransactionDeletion(CurrUserObj).getClientlisttable(lnType, lnType3, CSTRING, FOSTRING, tcCashstring, tcFostring, CLEDGERCODE, lcLedgertype);
                List<Clientlist> oItems = ConvertDataTableTolist(dt);
                oModResultSTR.Add(new ListContainer
                {
                    ListItem = Compressor.ExeByte(oItems, "")
                });
            }
            else if (CalledFrom == "CASHANDFO")
            {
                // lcLedgertype is never assigned on this path, so it adds nothing to the query
                // text. The firm number from the current user is placed straight into the SQL
                // string.
                dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable("SELECT  A.CSCRIPCODE , A.CSCRIPNAME  FROM  SCRIPMASTER A INNER JOIN  SECMASTER B ON A.CSCRIPCODE = B.CSCRIPCODE WHERE FIRMNO = '" + this.CurrUserObj.FirmNumber + Reports.StringTable.Get(34207) + lcLedgertype + Reports.StringTable.Get(198610), true);
                List<Scriplistcheck> oSecitems = ConvertDataTablescriptolist(dt);
                oModResultSTR.Add(new ListContainer
                {
                    ListItem = Compressor.ExeByte(oSecitems, "")
                });
            }
            else if (CalledFrom == "getCompanyList")
            {
                dt = new dalBonusallocation(CurrUserObj).getCompanylisttable(1);
                List<GetCompanyList> oComItems = ConvertDataTabletoComplist(dt);
                oModResultSTR.Add(new ListContainer
                {
                    ListItem = Compressor.ExeByte(oComItems, "")
                });
            }
            else
            {
                // The filter is passed through unchanged here, unlike the client branch, which
                // derives lcLedgertype from it.
                dt = new DataTable();
                dt = new dalTransactionDeletion(CurrUserObj).getClientlisttable(lnType2, lnType3, CSTRING, FOSTRING, tcCashstring, tcFostring, CLEDGERCODE, lcFilter);
                List<Scriplistcheck> oItems = ConvertDataTablescriptolist(dt);
                oModResultSTR.Add(new ListContainer
                {
                    ListItem = Compressor.ExeByte(oItems, "")
                });
            }
            // Returns the compressed container list and not a plain list.
            return Compressor.Execute(oModResultSTR, true, false, "");
        }

        /// <summary>
        /// Maps each row to a GetCompanyList by column name. If a column is missing, the DataRow
        /// indexer throws, so the DAL query must return all eight columns. An empty table gives an
        /// empty list.
        /// </summary>
        private List<GetCompanyList> ConvertDataTabletoComplist(DataTable dt)
        {
            List<GetCompanyList> oItems = new List<GetCompanyList>();
            oItems = (from DataRow dr in dt.Rows
                      select new GetCompanyList
                      {
                          OOWNCODE = bllBase.String(dr["OOWNCODE"], true),
                          FIBSACCT = bllBase.String(dr[Reports.StringTable.Get(107743)], true),
                          CBONDSCRIP = bllBase.String(dr["CBONDSCRIP"], true),
                          DEMAT = bllBase.String(dr["DEMAT"], true),
                          NHAIRCUT = bllBase.Double(dr["NHAIRCUT"]),
                          NVALFACTOR = bllBase.Double(dr["NVALFACTOR"]),
                          BOOK_DATE = bllBase.DateTime(dr["BOOK_DATE"]),
                          CNBFCELIGIBLE = bllBase.String(dr["CNBFCELIGIBLE"], true)
                      }
                     ).ToList();
            return oItems;
        }

        /// <summary>
        /// Reads the code and name from the columns named by the string table and the other nine
        /// fields from fixed column names. Each property takes one column, and a missing column
        /// throws.
        /// </summary>
        private List<Clientlist> ConvertDataTableTolist(DataTable dt)
        {
            List<Clientlist> oItems = new List<Clientlist>();

            oItems = (from DataRow dr in dt.Rows
                      select new Clientlist
                      {
                          CLIENTCODE = bllBase.String(dr[Reports.StringTable.Get(132611)], true),
                          CLIENTNAME = bllBase.String(dr[Reports.StringTable.Get(107743)], true),
                          BRCODE = bllBase.String(dr["CBRANCHCODE"], true),
                          FAMILY = bllBase.String(dr["CFAMILYCODE"], true),
                          SUBFAMILY = bllBase.String(dr["CSUBFAMILYCODE"], true),
                          SUBCODE = bllBase.String(dr["CLEDGERSUBCODE"], true),
                          CTERMCODE = bllBase.String(dr["CTERMCODE"], true),
                          DEALERCODE = bllBase.String(dr["CDEALERCODE"], true),
                          CINTRODUCERCODE = bllBase.String(dr["CINTRODUCERCODE"], true),
                          CTEAMLEADER = bllBase.String(dr["CTEAMLEADER"], true),
                          CRELATIONSHIPCODE = bllBase.String(dr["CRELATIONSHIPCODE"], true)
                      }
                     ).ToList();
            return oItems;
        }

        /// <summary>
        /// Used by both scrip branches of getClientlisttable, so the DAL query and the SCRIPMASTER
        /// query must name their columns the same way. The code goes through StringWithoutTrim,
        /// while the name goes through String.
        /// </summary>
        private List<Scriplistcheck> ConvertDataTablescriptolist(DataTable dt)
        {
            List<Scriplistcheck> oItems = new List<Scriplistcheck>();
            oItems = (from DataRow dr in dt.Rows
                      select new Scriplistcheck
                      {
                          CSCRIPCODE = bllBase.StringWithoutTrim(dr[Reports.StringTable.Get(132611)], true),
                          CSCRIPNAME = bllBase.String(dr[Reports.StringTable.Get(107743)], true)
                      }
                     ).ToList();

            return oItems;
        }
        /// <summary>
        /// Every lock check must pass before any trade data is read. A single failing record
        /// throws, and nothing is returned.
        /// </summary>
        public clsZipFile getTransactionData(string tcCashsettlementfilter, string tcFosettlementfilter, DateTime tdStartdate
                                            , string tcClientfilter, string tcScripfilter, int tnInstitutionalmarker
                                            , string tcTransactiontype, string tcExcashsettlementfilter ,string tcExFosettlementfilter
                                            ,string tchecklockstatus,string tcTradesource)
        {
            int lnResult = 0;
            string[] lcclientrecs = null;
          
            // These replacements run in a fixed order on the raw status text. Some markers are
            // removed, one becomes the field separator used at the per-record split, and one
            // becomes the record separator used just below. Changing the order can change which
            // separator a marker turns into.
            tchecklockstatus = tchecklockstatus.Replace(Reports.StringTable.Get(197630), "");
            tchecklockstatus = tchecklockstatus.Replace(Reports.StringTable.Get(197643), Reports.StringTable.Get(11675));
            tchecklockstatus = tchecklockstatus.Replace(Reports.StringTable.Get(197650), Reports.StringTable.Get(34794));
            tchecklockstatus = tchecklockstatus.Replace(Reports.StringTable.Get(197663), "");
            tchecklockstatus = tchecklockstatus.Replace(Reports.StringTable.Get(197670), "");
            tchecklockstatus = tchecklockstatus.Replace(Reports.StringTable.Get(197707), "");
            tchecklockstatus = tchecklockstatus.Replace(Reports.StringTable.Get(197740), "");
            tchecklockstatus = tchecklockstatus.Replace(Reports.StringTable.Get(197771), "");
            tchecklockstatus = tchecklockstatus.Replace(Reports.StringTable.Get(197804), "");
            tchecklockstatus = tchecklockstatus.Replace(Reports.StringTable.Get(197833), "");
            tchecklockstatus = tchecklockstatus.Replace(Reports.StringTable.Get(10841), "");
            // Empty entries are dropped, so an input made only of separators runs no checks at all
            // and goes straight to the trade query.
            lcclientrecs = tchecklockstatus.Split(new string[] { Reports.StringTable.Get(34794) }, StringSplitOptions.RemoveEmptyEntries);


            foreach (string lcclientrec in lcclientrecs)
            {
                // Each record needs at least three fields, and the third must convert to an
                // integer. Fewer fields make the indexer throw, and a non-numeric third field
                // makes Convert.ToInt32 throw.
                string[] larow = lcclientrec.Split(new string[] { Reports.StringTable.Get(11675) }, StringSplitOptions.None);
                lnResult = new dalLDClassLibrary(CurrUserObj).checklockstatus(Reports.StringTable.Get(197860), larow[0].Trim(), larow[1].Trim(), System.Convert.ToInt32(larow[2]), Reports.StringTable.Get(197881), DateTime.MinValue, false);
                // A result of 0 is the only failure case. The exception message joins the first
                // two fields and the integer with the record separator, then adds a fixed suffix.
                if (lnResult == 0)
                {
                    throw new Exception(larow[0].Trim() + Reports.StringTable.Get(34794) + larow[1].Trim() + Reports.StringTable.Get(34794) + System.Convert.ToInt32(larow[2]).ToString() + Reports.StringTable.Get(197902));
                }
            }
            DataTable dt = new DataTable();
            string lcUSERTYPE = Reports.StringTable.Get(10962);
            int lnCashorfo = 1;
            string lcFilter = string.Empty;

            #region
           
            // tdStartdate is passed as both the start and the end date, so only trades from that
            // one day are requested. The cash/FO selector is fixed at 1, and the extra filter is
            // empty.
            dt = new dalTransactionDeletion(this.CurrUserObj).getClienttradesfordelete(lnCashorfo, tcCashsettlementfilter, tcFosettlementfilter, lcUSERTYPE, tdStartdate, tdStartdate, tcClientfilter, tcScripfilter, lcFilter, tnInstitutionalmarker, "", tcTransactiontype,tcExcashsettlementfilter,tcExFosettlementfilter,tcTradesource);
            List<ModTransactionDeletion> oItems = ConvertDataTablelistToBusObjItem(dt);
            return Compressor.Execute(oItems, true, false, "");
            #endregion
        }


        /// <summary>
        /// Every trade row becomes a ModTransactionDeletion, and every item gets the same _RowState
        /// from the string table. Convert.ToString turns DBNull into an empty string, but
        /// Convert.ToInt32 on a DBNull NSETTLEMENT throws. The last three columns are read through
        /// BLLConverter with the row and column name.
        /// </summary>
        private List<ModTransactionDeletion> ConvertDataTablelistToBusObjItem(DataTable dt)
        {
            List<ModTransactionDeletion> oItems = new List<ModTransactionDeletion>();
            oItems = (from DataRow dr in dt.Rows
                      select new ModTransactionDeletion
                      {
                          DSAUDADATE = bllBase.DateTime(dr["DSAUDADATE"]),
                          CEXCHCODE = Convert.ToString(dr["CEXCHCODE"]),
                          CBOOKTYPECODE = Convert.ToString(dr["CBOOKTYPECODE"]),
                          CBOOKTYPE = Convert.ToString(dr["CBOOKTYPE"]),
                          NSETTLEMENT = Convert.ToInt32(dr["NSETTLEMENT"]),
                          COPERATION = bllBase.String(dr["COPERATION"], true),
                          CORDERNUMBER = bllBase.String(dr["CORDERNUMBER"], true),
                          CORDERTIME = bllBase.String(dr["CORDERTIME"], true),
                          CTRADENUMBER = bllBase.String(dr["CTRADENUMBER"], true),
                          CTRADETIME = bllBase.String(dr["CTRADETIME"], true),
                          CORIGNALTERMINAL = bllBase.String(dr["CORIGNALTERMINAL"], true),
                          CSCRIPCODE = bllBase.String(dr["CSCRIPCODE"], true),
                          CSCRIPNAME = bllBase.String(dr["CSCRIPNAME"], true),
                          CINSTRUTYP = bllBase.String(dr["CINSTRUTYP"], true),
                          NBASEUNIT = bllBase.Int32(dr["NBASEUNIT"]),
                          CUNITOFTRADING = bllBase.String(dr["CUNITOFTRADING"], true),
                          CUNITOFMEASUREMENT = bllBase.String(dr["CUNITOFMEASUREMENT"], true),
                          NGENERALNUMERATOR = bllBase.Double(dr["NGENERALNUMERATOR"]),
                          NGENERALDENOMINATOR = bllBase.Double(dr["NGENERALDENOMINATOR"]),
                          NPRICENUMERATOR = bllBase.Double(dr["NPRICENUMERATOR"]),
                          NPRICEDENOMINATOR = bllBase.Double(dr["NPRICEDENOMINATOR"]),
                          NTRADEABLELOT = bllBase.Double(dr["NTRADEABLELOT"]),
                          NMULTIPLIER = bllBase.Int32(dr["NMULTIPLIER"]),
                          NQUANTITY = bllBase.Double(dr["NQUANTITY"]),
                          NMARKETRATE = bllBase.Double(dr["NMARKETRATE"]),
                          NFINAL_RAT1 = bllBase.Double(dr["NFINAL_RAT1"]),
                          NTRANSACTION = bllBase.Double(dr["NTRANSACTION"]),
                          CBUYSELL = bllBase.String(dr["CBUYSELL"], true),
                          CDELETEFLAG = bllBase.String(dr["CDELETEFLAG"], true),
                          CCLIENTCODE = Convert.ToString(dr["CCLIENTCODE"]),
                          CCLIENTNAME = bllBase.String(dr["CCLIENTNAME"], true),
                          CFAMILYCODE = bllBase.String(dr["CFAMILYCODE"], true),
                          CBRANCHCODE = bllBase.String(dr["CBRANCHCODE"], true),
                          CTERMCODE = bllBase.String(dr["CTERMCODE"], true),
                          CDEALERCODE = bllBase.String(dr["CDEALERCODE"], true),
                          CTEAMLEADER = bllBase.String(dr["CTEAMLEADER"], true),
                          CINTRODUCERCODE = bllBase.String(dr["CINTRODUCERCODE"], true),
                          CRELATIONSHIPCODE = bllBase.String(dr["CRELATIONSHIPCODE"], true),
                          CSUBFAMILY = bllBase.String(dr["CSUBFAMILY"], true),
                          NSTRIKEPRICE = bllBase.Double(dr["NSTRIKEPRICE"]),
                          COPTIONTYPE = bllBase.String(dr["COPTIONTYPE"], true),
                          NBROKPERCONTRACT = bllBase.Double(dr["NBROKPERCONTRACT"]),
                          NPRODUCTCODE = bllBase.Int32(dr["NPRODUCTCODE"]),
                          CPRODUCTDESCRIPTION = bllBase.String(dr["CPRODUCTDESCRIPTION"], true),
                          cSourcetype = bllBase.String(dr["cSourcetype"], true),
                          CREVERSALBOOKTYPECODE = BLLConverter.GetString(dr, "CREVERSALBOOKTYPECODE"),
                          NREVERSALVALLAN = BLLConverter.GetDouble(dr, "NREVERSALVALLAN"),
                          NREVERSALTRANSACTION = BLLConverter.GetDouble(dr, "NREVERSALTRANSACTION"),
                          _RowState = Reports.StringTable.Get(109942)
                      }).ToList();

            return oItems;
        }

        /// <summary>
        /// Rejects names that are null or empty, rooted paths, and any segment equal to ".." after
        /// splitting on either slash. For example, "sub/del1.txt" passes, while "a/../b.txt" and
        /// "C:\x.txt" throw.
        /// </summary>
        private static void checkRelativeFileName(string tcFileName)
        {
            if (string.IsNullOrEmpty(tcFileName) || Path.IsPathRooted(tcFileName)
                || tcFileName.Split('/', '\\').Any(s => s.Trim() == ".."))
            {
                throw new Exception("Invalid file name.");
            }
        }

        /// <summary>
        /// The name is checked before it is joined to the download path. For "del1.txt", the file
        /// read is download path + "del1.tng", the XML path is "del1", and the DAL receives
        /// "del1.txt". Replace affects every ".txt" in the name, not only the extension.
        /// </summary>
        public string setDelteFileName(string DelFileName)
        {
            checkRelativeFileName(DelFileName);
            byte[] bytesToCompress = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath("") + DelFileName.Replace(".txt", ".tng"));
            byte[] uncompressedBytes = Compressor.getUncompressByteArray(bytesToCompress);
            // The compressed and uncompressed buffers are released as soon as each has been used,
            // since they can be large.
            bytesToCompress = null;
            string lcerror = string.Empty;
            // The as cast yields null if the file holds some other type, and that null is passed
            // on to the XML writer.
            List<ModTransactionDeletion> oItem = Serialization.Server.Deserialize(uncompressedBytes) as List<ModTransactionDeletion>;
            uncompressedBytes = null;
            // A name with no dot gives LastIndexOf -1, and Remove then throws. This path has no
            // download folder prefix, unlike the file read above.
            string xmlPath = DelFileName.Remove(DelFileName.LastIndexOf('.'));
            XmlFileWriter.ListToXml(oItem, xmlPath);

            string result = new dalTransactionDeletion(CurrUserObj).setClienttradesfordelete(DelFileName.Replace(".xml", ".txt"));
            // "0start" is mapped to "SUCCESS" before the error check, so that value never counts
            // as an error. The method still returns the raw DAL result, so a successful call
            // returns "0start".
            string lcresult = result.Equals("0start") ? "SUCCESS" : result;

            if (DAL.ErrorHelper.HasError(lcresult, out lcerror))
            {
                throw new Exception(lcerror);
            }
            return result;

        }
    }
}
