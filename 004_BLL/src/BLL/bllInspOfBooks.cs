/*
 * Builds one compressed bundle of inspection datasets for a date range from a comma-separated list
 * of single-character option codes. For each code, getClientDetails asks a new data-layer object
 * for a DataSet. It then picks the private converter that maps the first table into a typed list;
 * for code Z it also maps the second table. Each list is kept in one of sixteen local slots. Once
 * every code is handled, all sixteen lists, filled or still empty, are serialized in a fixed order
 * and packed by Compressor into one clsZipFile. Every converter follows one pattern: a LINQ query
 * over DataTable.Rows that builds one model object per row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using DAL;
using Model;


namespace BLL
{
    /// <summary>
    /// Keeps only the current user, which it passes to each dalInspOfBooks it creates.
    /// </summary>
    public class bllInspOfBooks:BllDisposable
    {
        /// <summary>
        /// Set once by the constructor and reused for every query that getClientDetails runs.
        /// </summary>
        private modUser CurrUserObj { get; set; }

        /// <summary>
        /// Stores the user as given, with no null check; it is read only when getClientDetails
        /// builds its data-layer objects.
        /// </summary>
        public bllInspOfBooks(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Returns the packed bundle, or null as soon as any code in OptionName matches no case.
        /// Codes are split on commas with no trimming, so "1, 2" yields " 2", which falls to the
        /// default and returns null. A null OptionName throws on Split. FromDate and ToDate go to
        /// the data layer unchanged. Example: "1,Z" runs two queries. The first fills clDet; the
        /// second fills CashSegment and DeriavativeSeg. The other thirteen lists go to the
        /// compressor empty.
        /// </summary>
        public clsZipFile getClientDetails(DateTime FromDate, DateTime ToDate,string OptionName)
        {
            // Holds the current code and is reassigned on each pass of the loop.
            string Opt = string.Empty;
            // String.Split never returns an empty array for a non-null string: an empty OptionName
            // gives one empty element, which reaches the default case and returns null.
            string[] Opts = OptionName.Split(',');
			
			// Starts empty and is replaced by the compressor's collection once all codes are
			// handled.
			List<ListContainer> lstResp = new List<ListContainer>();
			// Each list here is one result slot. They start empty rather than null so every slot
			// can be serialized even when its code was not requested.
			List<modClientDetails> clDet = new List<modClientDetails>();
			List<modClDetwithDPnBk> clDetwithDPnBk = new List<modClDetwithDPnBk>();
			List<DVPTradeDetails> dvpTradeDet = new List<DVPTradeDetails>();   
			List<RegdofficeDetails> RegOfficeDet = new List<RegdofficeDetails>();
			List<RegdoffoceandbranchDetails> RegdoffoceandbranchDetails= new List<RegdoffoceandbranchDetails>();  
			
			// Slots filled by the letter codes; Z fills both CashSegment and DeriavativeSeg.
			List<CashSegment> CashSegment = new List<CashSegment>(); 
			List<DeriavativeSeg> DeriavativeSeg = new List<DeriavativeSeg>(); 
			List<Top25Clientsdet> Top25ClientsEq = new List<Top25Clientsdet>();
			List<Top25Commoditydet> Top25Com = new List<Top25Commoditydet>();
			List<Top25Clientsdet> Top25ClientsOG = new List<Top25Clientsdet>();
			List<turnoverofall> ClientSegment = new List<turnoverofall>();  
			List<turnoverofcommoditymembers> Turnoverofcommodity = new List<turnoverofcommoditymembers>();  
			List<UccCatgrywseClcountdel> clCoderasAtDel = new List<UccCatgrywseClcountdel>(); 
			List<unutilisedbalance> unutilisedbalance = new List<unutilisedbalance>(); 
			List<Top25Span> Top25Span = new List<Top25Span>(); 
			List<BrokDPC> BrokDPC = new List<BrokDPC>();
            
			// Always true here, since Split returns at least one element; this body is the only
			// path that fills lstResp.
			if (Opts.Count() > 0)
            {
				// Codes are handled in the order given. A repeated code reruns its query and
				// replaces that slot's earlier list, so only the last result for a code is kept.
				for (int i = 0; i <= Opts.Count() - 1; i++)
                {
                    Opt = Opts[i].ToString();
                    // A new data-layer object is created for each code, each built with the same
                    // current user.
                    dalInspOfBooks dalInsp = new dalInspOfBooks(CurrUserObj);
                    // The query runs before the code is checked against the switch, so an unknown
                    // code still reaches the data layer before null is returned.
                    DataSet dtsInsp = dalInsp.getClientDetails(FromDate, ToDate, Opt);
                    // Stays null for every code except Z, the only case that reads it.
                    DataTable dtInsp = null;
                    // Every code reads table 0, so the DataSet must hold at least one table;
                    // indexing an empty Tables collection throws.
                    DataTable dtAddlAtt = dtsInsp.Tables[0];

                    // Z is the only option whose result spans two tables, so table 1 is required
                    // only for it.
                    if (Opt == "Z")
                        dtInsp = dtsInsp.Tables[1];
                    // Each case assigns one slot (two for Z); this mapping from code to slot
                    // decides where the result lands in the bundle.
                    switch (Opt)
                    {
                        // Matching is exact and case-sensitive, so "z" or " Z" selects no case and
                        // ends in the default.
                        case "1":
                            clDet = ConvertDTToListClientObj(dtAddlAtt);
                            break;
                        case "2":
                            clDetwithDPnBk = ConvertDTToListClDetwithDPnBk(dtAddlAtt);
                            break;
                        case "3":
                            dvpTradeDet = ConvertDTToListDVPTradeDetailsObj(dtAddlAtt);
                            break;																			
                        case "4": 
                            RegOfficeDet = ConvertDTToListRegdofficeDetailsObj(dtAddlAtt);
                            break;																			
                        case "5": 
                            RegdoffoceandbranchDetails = ConvertDTToListRegdoffoceandbranchDetailsObj(dtAddlAtt);
                            break;																				
                        // Table 0 becomes the cash list and table 1 the derivative list. Both
                        // converters read the same client, bank and DP columns, and the derivative
                        // one also reads CEXCHOPERATION.
                        case "Z":
                        CashSegment = ConvertDTToListCashSegmentObj(dtAddlAtt);
                            DeriavativeSeg = ConvertDTToListDeriavativeSegObj(dtInsp);
							break;
							
						// V and X both produce Top25Clientsdet lists, but through different
						// converters and into different slots. V fills the code, name, branch and
						// turnover properties; X fills the category and count ones.
						case "V":
						Top25ClientsEq = ConvertDTToListTop25ClientsObjEq(dtAddlAtt);		
							break;

						case "W":
						Top25Com = ConvertDTToListTop25CommodityObj(dtAddlAtt);		
							break;

						case "X":
						 Top25ClientsOG = ConvertDTToListTop25ClientsObj(dtAddlAtt);		
							break;

						case "Y":											
                        ClientSegment = ConvertDTToListClientSegmentObj(dtAddlAtt); 
							break;
							
						case "T":											
						Turnoverofcommodity = ConvertDTToListTurnoverofcommoditymembersObj(dtAddlAtt); 			
							break; 

						case "G":											
						clCoderasAtDel = ConvertDTToListUccCatgrywseClcountdelObj(dtAddlAtt);					
							break;
							
						case "R":											
						unutilisedbalance = ConvertDTToListunutilisedbalanceObj(dtAddlAtt); 					
							break;
								
						case "P":											
						Top25Span = ConvertDTToListTop25SpanObj(dtAddlAtt); 					
							break;

						case "H":											
						BrokDPC = ConvertDTToListBrokDPCObj(dtAddlAtt); 					
							break;

                        // An unrecognised code abandons the whole request: lists already filled
                        // for earlier codes are dropped and the caller gets null instead of a
                        // bundle.
                        default:
                            return null;
                    }
                } 
				
				
				
				// Argument order fixes each list's position in the collection, and it differs from
				// the switch order. Top25ClientsOG comes fourteenth, after unutilisedbalance, not
				// beside the other top-25 lists. Inserting, removing or moving an entry shifts the
				// position of every entry after it.
				lstResp = Compressor.AddCollection
				(
				Compressor.ExeByte(clDet, ""),
				Compressor.ExeByte(clDetwithDPnBk, ""),
				Compressor.ExeByte(dvpTradeDet, ""),
				Compressor.ExeByte(RegOfficeDet, ""),
				Compressor.ExeByte(RegdoffoceandbranchDetails, ""),
				Compressor.ExeByte(CashSegment, ""),
				Compressor.ExeByte(DeriavativeSeg, ""),
				Compressor.ExeByte(Top25ClientsEq, ""),
				Compressor.ExeByte(Top25Com, ""),
				Compressor.ExeByte(ClientSegment, ""),
				Compressor.ExeByte(Turnoverofcommodity, ""),
				Compressor.ExeByte(clCoderasAtDel, ""),
				
				Compressor.ExeByte(unutilisedbalance, ""),
				Compressor.ExeByte(Top25ClientsOG, ""),
				Compressor.ExeByte(Top25Span, ""),
                Compressor.ExeByte(BrokDPC, "")

                    );

            }
			// Reached only when the loop finishes without hitting the default case; lstResp then
			// holds all sixteen serialized lists.
			return Compressor.Execute(lstResp, true);
		}

        #region To Convert DT TO TOP25ClientsEq
         /// <summary>
         /// Maps code V rows; having no access modifier, it is private like the other converters.
         /// It reads every column through BLLConverter by row and column name, never the row
         /// indexer. It leaves the category and count properties of Top25Clientsdet at their
         /// defaults.
         /// </summary>
         List<Top25Clientsdet> ConvertDTToListTop25ClientsObjEq(DataTable vDt)
        {
            List<Top25Clientsdet> vTop25ClientsOg = new List<Top25Clientsdet>();
            // The range variable is typed DataRow because DataRowCollection is non-generic. ToList
            // runs the query at once, so every row is converted before the method returns, in
            // table order.
            vTop25ClientsOg = (from DataRow val in vDt.Rows
                            select new Top25Clientsdet
                            {
                                CCLIENTCODE = BLLConverter.GetString(val, "CCLIENTCODE"),
                                CCLIENTNAME = BLLConverter.GetString(val, "CCLIENTNAME"),
                                CBRANCHCODE = BLLConverter.GetString(val, "CBRANCHCODE"),
                                NTURNOVER = BLLConverter.GetDouble(val, "NTURNOVER"),

                            }).ToList();
            return vTop25ClientsOg;
        }
        #endregion

        #region to convert DT to top25clients
        /// <summary>
        /// Maps code X rows into the category-level Top25Clientsdet properties. The three client
        /// counts are read through bllBase.Int64, while the three traded figures go through
        /// BLLConverter.GetDouble.
        /// </summary>
        private List<Top25Clientsdet> ConvertDTToListTop25ClientsObj(DataTable val)
        {
            List<Top25Clientsdet> Top25Clients = new List<Top25Clientsdet>();
            Top25Clients = (from DataRow vval in val.Rows
                            select new Top25Clientsdet
                            {
                                // Indexer reads such as vval["CUCCCATEGORY"] need the column to
                                // exist in the table, because DataRow's string indexer throws
                                // ArgumentException when it does not.
                                CUCCCATEGORY = bllBase.String(vval["CUCCCATEGORY"]),
                                NACTIVECLIENTS = bllBase.Int64(vval["NACTIVECLIENTS"]),
                                NNONACTIVECLIENTS = bllBase.Int64(vval["NNONACTIVECLIENTS"]),
                                NHIGHRISKCLIENTS = bllBase.Int64(vval["NHIGHRISKCLIENTS"]),
                                NTRADEDHIGHRISKCLIENTS = BLLConverter.GetDouble(vval, "NTRADEDHIGHRISKCLIENTS"),
                                NTRADEDNONACTIVECLIENTS = BLLConverter.GetDouble(vval, "NTRADEDNONACTIVECLIENTS"),
                                NTRADEDACTIVECLIENTS = BLLConverter.GetDouble(vval, "NTRADEDACTIVECLIENTS")
                            }).ToList();
            return Top25Clients;
        }
        #endregion


        #region to convert DT to cliDetails
        /// <summary>
        /// Maps code 1 rows, one modClientDetails per row. The first fifteen fields use indexer
        /// reads, so those columns must be present. Income, net worth, email, status and power of
        /// attorney go through BLLConverter by column name.
        /// </summary>
        private List<modClientDetails> ConvertDTToListClientObj(DataTable val)
        {
            List<modClientDetails> clDet = new List<modClientDetails>();
            clDet = (from DataRow vval in val.Rows
                     select new modClientDetails
                     {
                         CCLIENTCODE = bllBase.String(vval["CCLIENTCODE"]),
                         CCLIENTNAME = bllBase.String(vval["CCLIENTNAME"]),
                         CADDRESS = bllBase.String(vval["CADDRESS"]),
                         CPANNUMBER = bllBase.String(vval["CPANNUMBER"]),
                         CINSTITUTE = bllBase.String(vval["CINSTITUTE"]),
                         CUCCCATEGORY = bllBase.String(vval["CUCCCATEGORY"]),
                         CDPNAME = bllBase.String(vval["CDPNAME"]),
                         CDEMATACCOUNT = bllBase.String(vval["CDEMATACCOUNT"]),
                         CBANKNAME = bllBase.String(vval["CBANKNAME"]),
                         CBANKACNUMBER = bllBase.String(vval["CBANKACNUMBER"]),
                         DBUSINESSDATE = bllBase.DateTime(vval["DBUSINESSDATE"]),
                         NSAUDATURN = bllBase.Double(vval["NSAUDATURN"]),
                         NFOSAUDATURN = bllBase.Double(vval["NFOSAUDATURN"]),
                         NTOTALTURN = bllBase.Double(vval["NTOTALTURN"]),
                         CRISKPROFILE = bllBase.String(vval["CRISKPROFILE"]),
                         NINCOME = BLLConverter.GetDouble(vval, "NINCOME"),
                         NNETWORTH = BLLConverter.GetDouble(vval, "NNETWORTH"),
                         CEMAILADDRESS = BLLConverter.GetString(vval, "CEMAILADDRESS"),
                         CSTATUS = BLLConverter.GetString(vval, "CSTATUS"),
                         CPOWEROFATTORNEY = BLLConverter.GetString(vval, "CPOWEROFATTORNEY"),


                     }).ToList();
            return clDet;
        }
        #endregion

        #region to convert DT to ClDetwithDPnBk
        /// <summary>
        /// Maps code 2 rows. All thirteen fields are read through the row indexer, so the table
        /// must carry all thirteen columns.
        /// </summary>
        private List<modClDetwithDPnBk> ConvertDTToListClDetwithDPnBk(DataTable val)
        {
            List<modClDetwithDPnBk> clDetwithDPnBk = new List<modClDetwithDPnBk>();
            clDetwithDPnBk = (from DataRow vval in val.Rows
                              select new modClDetwithDPnBk
                              {
                                  CCLIENTCODE = bllBase.String(vval["CCLIENTCODE"]),
                                  CCLIENTNAME = bllBase.String(vval["CCLIENTNAME"]),
                                  CTERMINALCODE = bllBase.String(vval["CTERMINALCODE"]),
                                  CPANNUMBER = bllBase.String(vval["CPANNUMBER"]),
                                  CUCCCATEGORY = bllBase.String(vval["CUCCCATEGORY"]),
                                  CREGISTEREDBY = bllBase.String(vval["CREGISTEREDBY"]),
                                  CBANKNAME = bllBase.String(vval["CBANKNAME"]),
                                  CDPROW = bllBase.String(vval["CDPROW"]),
                                  CMAINROW = bllBase.String(vval["CMAINROW"]),
                                  CBANKACCOUNTNUMBER = bllBase.String(vval["CBANKACCOUNTNUMBER"]),
                                  CDPNAME = bllBase.String(vval["CDPNAME"]),
                                  CDEMATACCOUNT = bllBase.String(vval["CDEMATACCOUNT"]),
                                  CPOAGIVEN = bllBase.String(vval["CPOAGIVEN"])

                              }).ToList();
            return clDetwithDPnBk;
        }
        #endregion


        #region to convert DT to DVPTradeDetails
        /// <summary>
        /// Maps code 3 rows, one per transaction. Client name and scrip name go through
        /// BLLConverter. The date, codes, buy/sell flag, quantity, rate and NINSTITUTIONALMARKER
        /// use indexer reads, and the marker is held as a double.
        /// </summary>
        private List<DVPTradeDetails> ConvertDTToListDVPTradeDetailsObj(DataTable val)
        {
            List<DVPTradeDetails> dvpTradeDet = new List<DVPTradeDetails>();
            dvpTradeDet = (from DataRow vval in val.Rows
                           select new DVPTradeDetails
                           {
                               DTRANSACTIONDATE = bllBase.DateTime(vval["DTRANSACTIONDATE"]),
                               CCLIENTCODE = bllBase.String(vval["CCLIENTCODE"]),
                               CCLIENTNAME = BLLConverter.GetString(vval, "CCLIENTNAME"),
                               CSCRIPNAME = BLLConverter.GetString(vval, "CSCRIPNAME"),
                               CSCRIPCODE = bllBase.String(vval["CSCRIPCODE"]),
                               CBUYSELL = bllBase.String(vval["CBUYSELL"]),
                               NQUANTITY = bllBase.Double(vval["NQUANTITY"]),
                               NMARKETRATE = bllBase.Double(vval["NMARKETRATE"]),
                               NINSTITUTIONALMARKER = bllBase.Double(vval["NINSTITUTIONALMARKER"])

                           }).ToList();
            return dvpTradeDet;
        }
        #endregion


        #region to convert DT to RegdofficeDetails
        /// <summary>
        /// Maps code 4 rows with six indexer reads; the terminal count and turnover are converted
        /// to double.
        /// </summary>
        private List<RegdofficeDetails> ConvertDTToListRegdofficeDetailsObj(DataTable val)
        {
            List<RegdofficeDetails> RegOfficeDet = new List<RegdofficeDetails>();
            RegOfficeDet = (from DataRow vval in val.Rows
                            select new RegdofficeDetails
                            {
                                CADDRESS = bllBase.String(vval["CADDRESS"]),
                                CAUTHORIZEDPERSON = bllBase.String(vval["CAUTHORIZEDPERSON"]),
                                CDESIGNATION = bllBase.String(vval["CDESIGNATION"]),
                                CLEASEDRENTEDOROWNED = bllBase.String(vval["CLEASEDRENTEDOROWNED"]),
                                NNOOFTERMINALS = bllBase.Double(vval["NNOOFTERMINALS"]),
                                NBRTURNOVER = bllBase.Double(vval["NBRTURNOVER"])

                            }).ToList();
            return RegOfficeDet;
        }
        #endregion

        #region to convert DT to BrokDPC
        /// <summary>
        /// Maps code H rows. All seven fields go through BLLConverter by name, so this converter
        /// never uses the row indexer.
        /// </summary>
        private List<BrokDPC> ConvertDTToListBrokDPCObj(DataTable val)
        {
            List<BrokDPC> BrokDPC = new List<BrokDPC>();
            BrokDPC = (from DataRow vval in val.Rows
                       select new BrokDPC
                       {
                           CCLIENTCODE = BLLConverter.GetString(vval, "CCLIENTCODE"),
                           CCLIENTNAME = BLLConverter.GetString(vval, "CCLIENTNAME"),
                           CBRANCHCODE = BLLConverter.GetString(vval, "CBRANCHCODE"),
                           CUCCCLIENTCATEGORY = BLLConverter.GetString(vval, "CUCCCLIENTCATEGORY"),
                           CPANNUMBER = BLLConverter.GetString(vval, "CPANNUMBER"),
                           BROKERAGE = BLLConverter.GetDouble(vval, "BROKERAGE"),
                           NDPCINCOME = BLLConverter.GetDouble(vval, "NDPCINCOME")
                       }).ToList();
            return BrokDPC;
        }
        #endregion

        #region to convert DT to Top25Span
        /// <summary>
        /// Maps code P rows. NRANK is read as a double rather than an integer, and the list keeps
        /// the row order the query returned.
        /// </summary>
        private List<Top25Span> ConvertDTToListTop25SpanObj(DataTable val)
        {
            List<Top25Span> Top25Span = new List<Top25Span>();
            Top25Span = (from DataRow vval in val.Rows
                         select new Top25Span
                         {
                             CCLIENTCODE = BLLConverter.GetString(vval, "CCLIENTCODE"),
                             CCLIENTNAME = BLLConverter.GetString(vval, "CCLIENTNAME"),
                             NTOTALMARGIN = BLLConverter.GetDouble(vval, "NTOTALMARGIN"),
                             NRANK = BLLConverter.GetDouble(vval, "NRANK")
                         }).ToList();
            return Top25Span;
        }
        #endregion


        #region to convert DT to RegdoffoceandbranchDetails
        /// <summary>
        /// Maps code 5 rows. It reads the same six columns as the code 4 converter plus
        /// CBRANCHCODE, all through the row indexer.
        /// </summary>
        private List<RegdoffoceandbranchDetails> ConvertDTToListRegdoffoceandbranchDetailsObj(DataTable val)
        {
            List<RegdoffoceandbranchDetails> RegdoffoceandbranchDetails = new List<RegdoffoceandbranchDetails>();
            RegdoffoceandbranchDetails = (from DataRow vval in val.Rows
                                          select new RegdoffoceandbranchDetails
                                          {
                                              CBRANCHCODE = bllBase.String(vval["CBRANCHCODE"]),
                                              CADDRESS = bllBase.String(vval["CADDRESS"]),
                                              CAUTHORIZEDPERSON = bllBase.String(vval["CAUTHORIZEDPERSON"]),
                                              CDESIGNATION = bllBase.String(vval["CDESIGNATION"]),
                                              CLEASEDRENTEDOROWNED = bllBase.String(vval["CLEASEDRENTEDOROWNED"]),
                                              NNOOFTERMINALS = bllBase.Double(vval["NNOOFTERMINALS"]),
                                              NBRTURNOVER = bllBase.Double(vval["NBRTURNOVER"])

                                          }).ToList();
            return RegdoffoceandbranchDetails;
        }
        #endregion

        #region to convert DT to CashSegment
        /// <summary>
        /// Maps table 0 of code Z with thirteen indexer reads, so each of those columns must exist
        /// in that table.
        /// </summary>
        private List<CashSegment> ConvertDTToListCashSegmentObj(DataTable val)
        {
            List<CashSegment> CashSegment = new List<CashSegment>();
            CashSegment = (from DataRow vval in val.Rows
                           select new CashSegment
                           {
                               CCLIENTCODE = bllBase.String(vval["CCLIENTCODE"]),
                               CCLIENTNAME = bllBase.String(vval["CCLIENTNAME"]),
                               CTERMINALCODE = bllBase.String(vval["CTERMINALCODE"]),
                               CMOBILE = bllBase.String(vval["CMOBILE"]),
                               CEMAIL = bllBase.String(vval["CEMAIL"]),
                               CADDRESS = bllBase.String(vval["CADDRESS"]),
                               CBANKNAME = bllBase.String(vval["CBANKNAME"]),
                               CDPROW = bllBase.String(vval["CDPROW"]),
                               CMAINROW = bllBase.String(vval["CMAINROW"]),
                               CBANKACCOUNTNUMBER = bllBase.String(vval["CBANKACCOUNTNUMBER"]),
                               CBANKBRANCH = bllBase.String(vval["CBANKBRANCH"]),
                               CDPNAME = bllBase.String(vval["CDPNAME"]),
                               CDEMATACCOUNT = bllBase.String(vval["CDEMATACCOUNT"])

                           }).ToList();
            return CashSegment;
        }
        #endregion

        #region to convert DT to DeriavativeSeg
        /// <summary>
        /// Maps table 1 of code Z: the cash converter's columns plus CEXCHOPERATION, fourteen
        /// indexer reads in all. It receives dtInsp, which getClientDetails sets only for Z.
        /// </summary>
        private List<DeriavativeSeg> ConvertDTToListDeriavativeSegObj(DataTable val)
        {
            List<DeriavativeSeg> DeriavativeSeg = new List<DeriavativeSeg>();
            DeriavativeSeg = (from DataRow vval in val.Rows
                              select new DeriavativeSeg
                              {
                                  CCLIENTCODE = bllBase.String(vval["CCLIENTCODE"]),
                                  CEXCHOPERATION = bllBase.String(vval["CEXCHOPERATION"]),
                                  CCLIENTNAME = bllBase.String(vval["CCLIENTNAME"]),
                                  CTERMINALCODE = bllBase.String(vval["CTERMINALCODE"]),
                                  CMOBILE = bllBase.String(vval["CMOBILE"]),
                                  CEMAIL = bllBase.String(vval["CEMAIL"]),
                                  CADDRESS = bllBase.String(vval["CADDRESS"]),
                                  CBANKNAME = bllBase.String(vval["CBANKNAME"]),
                                  CDPROW = bllBase.String(vval["CDPROW"]),
                                  CMAINROW = bllBase.String(vval["CMAINROW"]),
                                  CBANKACCOUNTNUMBER = bllBase.String(vval["CBANKACCOUNTNUMBER"]),
                                  CBANKBRANCH = bllBase.String(vval["CBANKBRANCH"]),
                                  CDPNAME = bllBase.String(vval["CDPNAME"]),
                                  CDEMATACCOUNT = bllBase.String(vval["CDEMATACCOUNT"])

                              }).ToList();
            return DeriavativeSeg;
        }
        #endregion


        #region to convert DT to Top25Commodity
        /// <summary>
        /// Maps code W rows. It reads the scrip code, scrip name and a total, each through
        /// BLLConverter.
        /// </summary>
        private List<Top25Commoditydet> ConvertDTToListTop25CommodityObj(DataTable val)
        {
            List<Top25Commoditydet> Top25Com = new List<Top25Commoditydet>();
            Top25Com = (from DataRow vval in val.Rows
                        select new Top25Commoditydet
                        {
                            CSCRIPCODE = BLLConverter.GetString(vval, "CSCRIPCODE"),
                            CSCRIPNAME = BLLConverter.GetString(vval, "CSCRIPNAME"),
                            NTOTAL = BLLConverter.GetDouble(vval, "NTOTAL")

                        }).ToList();
            return Top25Com;
        }
        #endregion


        #region to convert DT to ClientSegment
        /// <summary>
        /// Maps code Y rows. The category is read through BLLConverter, while the four totals use
        /// indexer reads, so those four columns must exist.
        /// </summary>
        private List<turnoverofall> ConvertDTToListClientSegmentObj(DataTable val)
        {
            List<turnoverofall> ClientSegment = new List<turnoverofall>();
            ClientSegment = (from DataRow vval in val.Rows
                             select new turnoverofall
                             {
                                 UCCCLIENTCATEGORY = BLLConverter.GetString(vval, "UCCCLIENTCATEGORY"),
                                 NINSTTOTAL = bllBase.Double(vval["NINSTTOTAL"]),
                                 NFIITOTAL = bllBase.Double(vval["NFIITOTAL"]),
                                 NPROTOTAL = bllBase.Double(vval["NPROTOTAL"]),
                                 NRETAILTOTAL = bllBase.Double(vval["NRETAILTOTAL"])

                             }).ToList();
            return ClientSegment;
        }
        #endregion

        #region to convert DT to Turnoverofcommodity
        /// <summary>
        /// Maps code T rows into four volume figures, purchase and sell each split into client and
        /// own. No identifying column is read, so rows are told apart only by position.
        /// </summary>
        private List<turnoverofcommoditymembers> ConvertDTToListTurnoverofcommoditymembersObj(DataTable val)
        {
            List<turnoverofcommoditymembers> Turnoverofcommodity = new List<turnoverofcommoditymembers>();
            Turnoverofcommodity = (from DataRow vval in val.Rows
                                   select new turnoverofcommoditymembers
                                   {
                                       NPURCLIENTVOL = bllBase.Double(vval["NPURCLIENTVOL"]),
                                       NPUROWNVOL = bllBase.Double(vval["NPUROWNVOL"]),
                                       NSELLCLIENTVOL = bllBase.Double(vval["NSELLCLIENTVOL"]),
                                       NSELLOWNVOL = bllBase.Double(vval["NSELLOWNVOL"])

                                   }).ToList();
            return Turnoverofcommodity;
        }
        #endregion

        #region to convert DT to clCoderasAtDel
        /// <summary>
        /// Maps code G rows. Its twenty-four totals form three groups of eight, prefixed NFO, NCURR
        /// and NCASH, and the groups share the same suffixes. All are indexer reads converted to
        /// double.
        /// </summary>
        private List<UccCatgrywseClcountdel> ConvertDTToListUccCatgrywseClcountdelObj(DataTable val)
        {
            List<UccCatgrywseClcountdel> clCoderasAtDel = new List<UccCatgrywseClcountdel>();
            clCoderasAtDel = (from DataRow vval in val.Rows
                              select new UccCatgrywseClcountdel
                              {
                                  NFOCORPTOTAL = bllBase.Double(vval["NFOCORPTOTAL"]),
                                  NFOINDTOTAL = bllBase.Double(vval["NFOINDTOTAL"]),
                                  NFOHUFTOTAL = bllBase.Double(vval["NFOHUFTOTAL"]),
                                  NFONRITOTAL = bllBase.Double(vval["NFONRITOTAL"]),
                                  NFOTRUSTTOTAL = bllBase.Double(vval["NFOTRUSTTOTAL"]),
                                  NFOFIITOTAL = bllBase.Double(vval["NFOFIITOTAL"]),
                                  NFODOMEINSTTOTAL = bllBase.Double(vval["NFODOMEINSTTOTAL"]),
                                  NFOOTHERCLTOTAL = bllBase.Double(vval["NFOOTHERCLTOTAL"]),
                                  NCURRCORPTOTAL = bllBase.Double(vval["NCURRCORPTOTAL"]),
                                  NCURRINDTOTAL = bllBase.Double(vval["NCURRINDTOTAL"]),
                                  NCURRHUFTOTAL = bllBase.Double(vval["NCURRHUFTOTAL"]),
                                  NCURRNRITOTAL = bllBase.Double(vval["NCURRNRITOTAL"]),
                                  NCURRTRUSTTOTAL = bllBase.Double(vval["NCURRTRUSTTOTAL"]),
                                  NCURRFIITOTAL = bllBase.Double(vval["NCURRFIITOTAL"]),
                                  NCURRDOMEINSTTOTAL = bllBase.Double(vval["NCURRDOMEINSTTOTAL"]),
                                  NCURROTHERCLTOTAL = bllBase.Double(vval["NCURROTHERCLTOTAL"]),
                                  NCASHCORPTOTAL = bllBase.Double(vval["NCASHCORPTOTAL"]),
                                  NCASHINDTOTAL = bllBase.Double(vval["NCASHINDTOTAL"]),
                                  NCASHHUFTOTAL = bllBase.Double(vval["NCASHHUFTOTAL"]),
                                  NCASHNRITOTAL = bllBase.Double(vval["NCASHNRITOTAL"]),
                                  NCASHTRUSTTOTAL = bllBase.Double(vval["NCASHTRUSTTOTAL"]),
                                  NCASHFIITOTAL = bllBase.Double(vval["NCASHFIITOTAL"]),
                                  NCASHDOMEINSTTOTAL = bllBase.Double(vval["NCASHDOMEINSTTOTAL"]),
                                  NCASHOTHERCLTOTAL = bllBase.Double(vval["NCASHOTHERCLTOTAL"])

                              }).ToList();
            return clCoderasAtDel;
        }
        #endregion

        #region to convert DT to unutilisedbalance
        /// <summary>
        /// Maps code R rows. Every field goes through BLLConverter, including DOPENINGDATE via
        /// GetDateTime. The eight bucket amounts come in DR/CR pairs for 30, 60, 90 and ABOVE.
        /// </summary>
        private List<unutilisedbalance> ConvertDTToListunutilisedbalanceObj(DataTable val)
        {
            List<unutilisedbalance> unutilisedbalance = new List<unutilisedbalance>();
            unutilisedbalance = (from DataRow vval in val.Rows
                                 select new unutilisedbalance
                                 {
                                     CCLIENTCODE = BLLConverter.GetString(vval, "CCLIENTCODE"),
                                     CCLIENTNAME = BLLConverter.GetString(vval, "CCLIENTNAME"),
                                     CBRCODE = BLLConverter.GetString(vval, "CBRCODE"),
                                     CPANGIR = BLLConverter.GetString(vval, "CPANGIR"),
                                     CUCCCLIENTCATEGORY = BLLConverter.GetString(vval, "CUCCCLIENTCATEGORY"),
                                     DOPENINGDATE = BLLConverter.GetDateTime(vval, "DOPENINGDATE"),
                                     NCURRBALANCE = BLLConverter.GetDouble(vval, "NCURRBALANCE"),
                                     NDAY30DR = BLLConverter.GetDouble(vval, "NDAY30DR"),
                                     NDAY30CR = BLLConverter.GetDouble(vval, "NDAY30CR"),
                                     NDAY60DR = BLLConverter.GetDouble(vval, "NDAY60DR"),
                                     NDAY60CR = BLLConverter.GetDouble(vval, "NDAY60CR"),
                                     NDAY90DR = BLLConverter.GetDouble(vval, "NDAY90DR"),
                                     NDAY90CR = BLLConverter.GetDouble(vval, "NDAY90CR"),
                                     NABOVEDR = BLLConverter.GetDouble(vval, "NABOVEDR"),
                                     NABOVECR = BLLConverter.GetDouble(vval, "NABOVECR")


                                 }).ToList();
            return unutilisedbalance;
        }
        #endregion
    }
}
