/*
 * Turns single DataRow records from query results into model objects for the enclosing transfer
 * class: scrip details, bank balances, client credits and remarks, strike price changes, trade
 * file lines and two kinds of auction file lines. Each method reads named columns from one row and
 * returns a new object, with no shared state and no required call order. Columns are read in two
 * ways: by the row's name indexer, passed to bllBase converters, or by BLLConverter helpers that
 * take the row and a column name. The mapper is private and nested, so only the enclosing class
 * can call it.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
namespace BLL
{
    public partial class bllNSEBooktypetransfer : BllDisposable
    {
        private sealed partial class RowMapper
        {
            /// <summary>
            /// Reads all six columns through the DataRow name indexer, which throws
            /// ArgumentException when a column is absent, so the source query must return every one
            /// of these names.
            /// </summary>
            internal Model.modCitiBankSC MapScriptRow(DataRow row)
            {
                return new Model.modCitiBankSC()
                {
                    CSCRIPCODE = bllBase.String(row["S_Symbol"], true),
                    CSCRIPNAME = bllBase.String(row["S_Security_Name"], true),
                    CBSESCRIPCODE = bllBase.String(row["B_Order_Number"], true),
                    CNSESYMBOL = bllBase.String(row["N_Symbol"], true),
                    CSECTORNAME = bllBase.String(row["Sector"], true),
                    CBSESECTORNAME = bllBase.String(row["B_Segment"], true),
                };
            }

            /// <summary>
            /// Accepts two result-set layouts by choosing, field by field, between a primary column
            /// name and a fallback name.
            /// </summary>
            internal Model.modCitiBankSC MapBankBalance(DataRow row)
            {
                Model.modCitiBankSC obj = new Model.modCitiBankSC();
                obj.ClientCode = BLLConverter.GetString(row, "clientcode");
                // Each Contains check is separate, so a table holding SAVINGBANKBALANCE but not
                // PINSBANKBALANCE reads the first balance from SAVINGBANKBALANCE and the second
                // from SAHAREBANKBALANCE2.
                obj.NSAVINGBANKBALANCE = row.Table.Columns.Contains("SAVINGBANKBALANCE") ? BLLConverter.GetDouble(row, "SAVINGBANKBALANCE") : BLLConverter.GetDouble(row, "BANKBALANCE");
                obj.CSAVINGBANKACCOUNT = row.Table.Columns.Contains("SAVINGBANKACCOUNT") ? BLLConverter.GetString(row, "SAVINGBANKACCOUNT") : BLLConverter.GetString(row, "BANKACCOUNTNO");
                obj.NPINSBANKBALANCE = row.Table.Columns.Contains("PINSBANKBALANCE") ? BLLConverter.GetDouble(row, "PINSBANKBALANCE") : BLLConverter.GetDouble(row, "SAHAREBANKBALANCE2");
                obj.CPINSBANKACCOUNT = row.Table.Columns.Contains("PINSBANKACCOUNT") ? BLLConverter.GetString(row, "PINSBANKACCOUNT") : BLLConverter.GetString(row, "SAHAREBANKACCOUNTNO2");
                // When TOTAL_PURCHVALUE is absent, TODAYSINVESTMENT fills the same total purchase
                // field.
                obj.NTOTALPURCHVALUE = row.Table.Columns.Contains("TOTAL_PURCHVALUE") ? BLLConverter.GetDouble(row, "TOTAL_PURCHVALUE") : BLLConverter.GetDouble(row, "TODAYSINVESTMENT");
                // These last three columns have no fallback and are read by the same name in both
                // layouts.
                obj.CNARRATION = BLLConverter.GetString(row, "NARRATION");
                obj.NSQOFFAMOUNT = BLLConverter.GetDouble(row, "SQOFFAMT");
                obj.CREMARKS = BLLConverter.GetString(row, "REMARKS");
                return obj;
            }

            /// <summary>
            /// Pulls a credited client record from columns whose names carry T24, B24 and H24
            /// prefixes; the credited amount and trace number go through the Int32 converter rather
            /// than Double.
            /// </summary>
            internal Model.modCitiBankSC MapClientCredit(DataRow row)
            {

                return new Model.modCitiBankSC()
                {
                    ClientCode = bllBase.String(row["T24_ClientCode"], true),
                    ClientName = bllBase.String(row["T24_ClientName"], true),
                    NAmtCredited = bllBase.Int32(row["B24_Amt_Credited"]),
                    COrderNumber = bllBase.String(row["B24_OrderNumber"], true),
                    NTraceNumber = bllBase.Int32(row["H24_TraceNo"]),
                    CRemark = bllBase.String(row["H24_Remark"], true)
                };
            }



            /// <summary>
            /// Reads CLIENTCODE and CITY_REMARK into a modCitiBankSC; the three Pank mappers below
            /// read these same two columns into a modCitiBanPankSC.
            /// </summary>
            internal Model.modCitiBankSC MapClientRemark(DataRow row)
            {


                return new Model.modCitiBankSC()
                {
                    ClientCode = BLLConverter.GetString(row, "CLIENTCODE"),
                    CRemark = BLLConverter.GetString(row, "CITY_REMARK")

                };
            }

            /// <summary>
            /// Same two columns as MapClientRemark, but the result is the Pank model type.
            /// </summary>
            internal Model.modCitiBanPankSC MapPankRemark(DataRow row)
            {


                return new Model.modCitiBanPankSC()
                {
                    ClientCode = BLLConverter.GetString(row, "CLIENTCODE"),
                    CRemark = BLLConverter.GetString(row, "CITY_REMARK")

                };
            }


            /// <summary>
            /// Body matches MapPankRemark column for column, so both give equal objects for the
            /// same row.
            /// </summary>
            internal Model.modCitiBanPankSC MapPankClientNote(DataRow row)
            {

                return new Model.modCitiBanPankSC()
                {
                    ClientCode = BLLConverter.GetString(row, "CLIENTCODE"),
                    CRemark = BLLConverter.GetString(row, "CITY_REMARK")
                };
            }


            /// <summary>
            /// Also matches MapPankRemark; a change to the column names here has to be made in all
            /// three Pank mappers to keep them alike.
            /// </summary>
            internal Model.modCitiBanPankSC MapPankClientMemo(DataRow row)
            {


                return new Model.modCitiBanPankSC()
                {
                    ClientCode = BLLConverter.GetString(row, "CLIENTCODE"),
                    CRemark = BLLConverter.GetString(row, "CITY_REMARK")

                };
            }


            /// <summary>
            /// Sets only ClientCode, so every other property keeps the default from the
            /// modCitiBankSC constructor.
            /// </summary>
            internal Model.modCitiBankSC MapClientCode(DataRow row)
            {
                return new Model.modCitiBankSC()
                {
                    ClientCode = BLLConverter.GetString(row, "CLIENTCODE"),
                };
            }



            /// <summary>
            /// Writes the code to CCLIENTCODE rather than ClientCode, and stores TOTALPAYOUTAMT in
            /// NTOTALPURCHVALUE, so callers must read those two properties to get this row's
            /// values.
            /// </summary>
            internal Model.modCitiBankSC MapClientTotal(DataRow row)
            {
                return new Model.modCitiBankSC()
                {
                    CCLIENTCODE = BLLConverter.GetString(row, "CLIENTCODE"),
                    NTOTALPURCHVALUE = BLLConverter.GetDouble(row, "TOTALPAYOUTAMT"),
                };
            }

            /// <summary>
            /// Maps one strike price adjustment row; position and expiry dates stay strings and are
            /// not parsed, while prices, quantities, values, the adjustment factor and EXADTYPE go
            /// through the Double converter.
            /// </summary>
            internal Model.StrikePriceModiSC MapStrikePrice(DataRow row)
            {
                // Every column is read through the name indexer, so the source table must hold all
                // twenty-five names, the three FILLER columns included.
                return new Model.StrikePriceModiSC()
                {
                    CPOSITIONDATE = bllBase.String(row["POSITIONDATE"], true),
                    CFILLER1 = bllBase.String(row["FILLER_01"], true),
                    CFILLER2 = bllBase.String(row["FILLER_02"], true),
                    CCLEARING = bllBase.String(row["CLR"], true),
                    CFILLER3 = bllBase.String(row["FILLER_03"], true),
                    CCLEARINGCODE = bllBase.String(row["CLEARINGMEMBERCODE"], true),
                    CPROCLTRADE = bllBase.String(row["PROCLTRADE"], true),
                    CTERMINALCODE = bllBase.String(row["TERMINALCODE"], true),
                    CINSTRUTYPE = bllBase.String(row["INSTRUTYPE"], true),
                    CSYMBOL = bllBase.String(row["SYMBOL"], true),
                    CEXPIRYDATE = bllBase.String(row["EXPIRYDATE"], true),
                    NSTRIKEPRICE = bllBase.Double(row["STRIKEPRICE"]),
                    COPTIONTYPE = bllBase.String(row["OPTIONTYPE"], true),
                    NEXADTYPE = bllBase.Double(row["EXADTYPE"]),
                    NEXBUYQUANTITY = bllBase.Double(row["EXBUYQUANTITY"]),
                    NEXBUYVALUE = bllBase.Double(row["EXBUYVALUE"]),
                    NEXSELLQUANTITY = bllBase.Double(row["EXSELLQUANTITY"]),
                    NEXSELLVALUE = bllBase.Double(row["EXSELLVALUE"]),
                    NADJBUYQUANTITY = bllBase.Double(row["ADJBUYQUANTITY"]),
                    NADJBUYVALUE = bllBase.Double(row["ADJBUYVALUE"]),
                    NADJSELLQUANTITY = bllBase.Double(row["ADJSELLQUANTITY"]),
                    NADJSELLVALUE = bllBase.Double(row["ADJSELLVALUE"]),
                    NADJFACTOR = bllBase.Double(row["ADJFACTOR"]),
                    NNEWSTRIKEPRICE = bllBase.Double(row["NEWSTRIKEPRICE"]),
                    NNEWMARKETRATE = bllBase.Double(row["NEWMARKETRATE"])
                };
            }

            /// <summary>
            /// Maps one trade file line: the quantity, auction number and type, and the buy and
            /// sell CNC fields use Int32, only TRADEPRICE uses Double, and the rest, date and time
            /// included, stay strings.
            /// </summary>
            internal Model.TradeFileSC MapTradeFile(DataRow row)
            {
                // The name indexer throws for any absent column, so a trade table missing even one
                // of these thirty-three names fails the whole row.
                return new Model.TradeFileSC()
                {
                    CTRADENO = bllBase.String(row["TRADENO"], true),
                    CTRADEDATE = bllBase.String(row["TRADEDATE"], true),
                    CTRADETIME = bllBase.String(row["TRADETIME"], true),
                    CSYMBOL = bllBase.String(row["SYMBOL"], true),
                    CSERIES = bllBase.String(row["SERIES"], true),
                    CSECCODE = bllBase.String(row["SECCODE"], true),
                    CSECTP = bllBase.String(row["SECTP"], true),
                    CBUYTMCODE = bllBase.String(row["BUYTMCODE"], true),
                    CBUYDEALER = bllBase.String(row["BUYDEALER"], true),
                    CSELLTMCODE = bllBase.String(row["SELLTMCODE"], true),
                    CSELLDEALER = bllBase.String(row["SELLDEALER"], true),
                    NTRADEPRICE = bllBase.Double(row["TRADEPRICE"]),
                    NTRADEQUANTITY = bllBase.Int32(row["TRADEQUANTITY"]),
                    CBUYORDERNO = bllBase.String(row["BUYORDERNO"], true),
                    CSELLORDERNO = bllBase.String(row["SELLORDERNO"], true),
                    CBUYCUSTODIAN = bllBase.String(row["BUYCUSTODIAN"], true),
                    CSELLCUSTODIAN = bllBase.String(row["SELLCUSTODIAN"], true),
                    CBUYCUSCODE = bllBase.String(row["BUYCUSCODE"], true),
                    CSELLCUSCODE = bllBase.String(row["SELLCUSCODE"], true),
                    CBUYCLIENTACCOUNT = bllBase.String(row["BUYCLIENTACCOUNT"], true),
                    CSELLCLIENTACCOUNT = bllBase.String(row["SELLCLIENTACCOUNT"], true),
                    CISINCODE = bllBase.String(row["ISINCODE"], true),
                    CMARKETFLAG = bllBase.String(row["MARKETFLAG"], true),
                    CNDFLAG = bllBase.String(row["NDFLAG"], true),
                    CSELLCFFLAG = bllBase.String(row["SELLCFFLAG"], true),
                    NTRADEAUCTIONNO = bllBase.Int32(row["TRADEAUCTIONNO"]),
                    NTRADEAUCTIONTYPE = bllBase.Int32(row["TRADEAUCTIONTYPE"]),
                    NTRADEBUYCNC = bllBase.Int32(row["TRADEBUYCNC"]),
                    NTRADESELLCNC = bllBase.Int32(row["TRADESELLCNC"]),
                    CTRADEBOCP = bllBase.String(row["TRADEBOCP"], true),
                    CTRADESELLCP = bllBase.String(row["TRADESELLCP"], true),
                    CTRADEBOCS = bllBase.String(row["TRADEBOCS"], true),
                    CTRADESELLCS = bllBase.String(row["TRADESELLCS"], true),
                };
            }
            /// <summary>
            /// Maps one auction file line; the indexer matches column names without regard to case
            /// unless two names differ only by case, so "Symbol" is found in a SYMBOL column too.
            /// </summary>
            internal Model.NSCAuctionFileSC MapNscAuction(DataRow row)
            {
                return new Model.NSCAuctionFileSC()
                {
                    CSYMBOL = bllBase.String(row["Symbol"], true),
                    CSERIES = bllBase.String(row["SERIES"], true),
                    CSETTTYPE = bllBase.String(row["SETTTYPE"], true),
                    NVALLAN = bllBase.Double(row["VALLAN"]),
                    NQUANTITY = bllBase.Double(row["QUANTITY"]),
                    NVALUE = bllBase.Double(row["VALUE"]),
                    NAUCVALUE = bllBase.Double(row["AUC_VALUE"]),
                    NAUCDIFF = bllBase.Double(row["AUC_DIFF"]),
                    NFUNDSRATE = bllBase.Double(row["FUNDS_RATE"]),
                    NRATE = bllBase.Double(row["RATE"]),
                    CMESSAGE = bllBase.String(row["MESSAGE"], true),
                };
            }

            /// <summary>
            /// Maps one auction file line only through BLLConverter helpers; the auction time is
            /// the one value read as a DateTime, and the scrip code, though named with an N prefix,
            /// is read as a string.
            /// </summary>
            internal Model.BSCAuctionFileSC MapBscAuction(DataRow row)
            {
                // SCRIP_NAME goes to cScripname and SCRIPNAME to CSCRIPNAME; C# names are case
                // sensitive, so these are two different properties filled from two different
                // columns.
                return new Model.BSCAuctionFileSC()
                {
                    DAUCTIONDT = BLLConverter.GetDateTime(row, "AUCTIONDATETIME"),
                    CNOTICENO = BLLConverter.GetString(row, "NOTICENO"),
                    NSCRIPCODE = BLLConverter.GetString(row, "SCRIPCODE"),
                    cScripname = BLLConverter.GetString(row, "SCRIP_NAME"),
                    NAUCTIONNO = BLLConverter.GetDouble(row, "AUCTIONNO"),
                    NMEMBERCD = BLLConverter.GetDouble(row, "MEMBERCODE"),
                    NFILLER1 = BLLConverter.GetDouble(row, "FILLER1"),
                    CAUCTIONTP = BLLConverter.GetString(row, "AUCTIONTP"),
                    CSCRIPNAME = BLLConverter.GetString(row, "SCRIPNAME"),
                    NAUCQTY = BLLConverter.GetDouble(row, "AUCQTY"),
                    NCLOSEQTY = BLLConverter.GetDouble(row, "CLOSEQTY"),
                    NAUCTIONRT = BLLConverter.GetDouble(row, "AUCTIONRT"),
                    NFILLER2 = BLLConverter.GetDouble(row, "FILLER2"),
                };
            }
        }
    }
}
