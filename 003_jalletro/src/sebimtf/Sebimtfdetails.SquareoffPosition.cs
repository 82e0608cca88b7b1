/*
 * Builds an Oracle query for one futures product's square-off position by concatenating text from
 * the arguments and from the session's firm, branch and filter settings. It then fills a DataTable
 * through an OracleDataAdapter on the session's connection. Quoted text values pass through
 * EscapeSql, while ints and yyyy-MM-dd dates are written in bare. tnFullcredit picks one of two
 * query shapes, each a UNION ALL whose parts are matched by column position. The session object
 * holds all shared state: it must arrive with gcConn already open, and it receives the adapter and
 * the status text.
 */
using System;
using System.Data;
using System.Diagnostics;
using Oracle.ManagedDataAccess.Client;
using System.Text.RegularExpressions;
using System.Reflection;

namespace sebimtf
{
    public partial class Sebimtfdetails
    {
        /// <summary>
        /// Doubles every single quote so a value can sit between single quotes in the SQL text,
        /// e.g. O'Neil becomes O''Neil. Use it only for values placed inside quotes; numeric
        /// arguments are concatenated as plain ints. A null input comes back as null, and
        /// concatenating null yields nothing, so the literal becomes ''.
        /// </summary>
        private static string EscapeSql(string tcValue)
        {
            // The null test comes first because calling Replace on a null reference would throw. A
            // string that has no quotes comes back with the same text.
            return tcValue == null ? tcValue : tcValue.Replace("'", "''");
        }

        /// <summary>
        /// Returns the square-off rows for one futures product, or null with gcErrormessage set on
        /// every failure, including an empty result. Every exit after the first check closes
        /// loLdcommon.gcConn, even on success, so a caller that reuses the connection has to open
        /// it again. A null tcProducttype or gcBranchid throws inside the try and ends on the catch
        /// path, as does an empty gcBranchid.
        /// </summary>
        public DataTable SebimtfSquareoffposition(Ldcommon.ldclasslibrary loLdcommon, int tnProductcode, string tcProducttype, DateTime tdTransactiondate, string tcSqExchangecode, string tcSqBooktypecode, int tnSqSettlement, string tcExchangeOperation, string tcFilepath, DateTime tdLedgerdate, int tnOnlyproductcr, int tnFullcredit, int tnIgnorePrevioustrades, string tcExchangecode, DateTime tdPreviousdate, string tcBooktypecode, int tnSettlement)
        {
            // Declared outside the try so the catch can log the query text. It stays empty when
            // the failure comes before the query is built.
            string lcSqlstring = string.Empty;
            // The table starts with no columns. Fill creates them from the query's result, and
            // this same instance is what a successful call returns.
            DataTable loDs = new DataTable();
            // Both restriction strings are assigned inside the try before anything reads them, so
            // they need no value here.
            string lcWhpLdwclimitsStr, lcFilterCondStr;
            int i = 0;
            int j = 0;
            // y holds the line number reported in the error message; it stays 0 when the stack
            // trace carries no line information.
            int y = 0;

            // Everything from validation to Fill runs inside this try. An exception anywhere,
            // including an Oracle error raised while the query runs, therefore ends in the catch
            // with null and a logged message, not in the caller.
            try
            {
                // When the connection is not open, there is nothing to close, so this path returns
                // without touching it.
                if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
                {
                    // The message is the only way to learn why null came back, so each failure
                    // path below writes its own distinct text before returning.
                    loLdcommon.gcErrormessage = "Operation failed. Connection is closed";
                    return null;
                }
                // The 64-bit requirement applies only on a 64-bit operating system; a 32-bit
                // process on a 32-bit system passes.
                if (System.Environment.Is64BitOperatingSystem == true)
                {
                    if (System.Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = "Please run as 64 bit application";
                        // Each early exit below repeats this check-then-close step before
                        // returning null. A new exit added to this method needs the same step, or
                        // it would leave the connection open while every other path closes it.
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }
                // A product code of 0 is rejected before any SQL is built. The code is later
                // concatenated as a bare number.
                if (tnProductcode == 0)
                {
                    // Only 0, the int default, is stopped here. A negative code passes and reaches
                    // the query as written, for example -7 becomes productcode = -7.
                    loLdcommon.gcErrormessage = "Invalid product code!.";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // Trim applies to this check only; the untrimmed tcProducttype is what goes into
                // the query text, so " F" passes here.
                if (tcProducttype.Trim() != "F")
                {
                    // The comparison is case-sensitive, so "f" is rejected. An empty or all-space
                    // product type trims to empty and is rejected as well.
                    loLdcommon.gcErrormessage = "Invalid product type!.";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                lcWhpLdwclimitsStr = string.Empty;
                lcFilterCondStr = string.Empty;

                // Only branch ids that start with "H" and are not exactly "HO" build branch
                // restriction strings. "HO" and every other id leave both strings empty.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "H")
                {
                    // The comparison is exact and case-sensitive. An id such as "HO1", or "HO"
                    // followed by a trailing space, is not excluded and goes on to the restriction
                    // logic.
                    if (loLdcommon.gcBranchid != "HO")
                    {
                        // Only gnSubho equal to 1 takes the list path. A value of 0, or any other
                        // value, falls to the else branch, which uses the single gcBranchcode.
                        if (loLdcommon.gnSubho == 1)
                        {
                            // A sub-head-office user gets a list built from gaSubbranchho. The
                            // loop stops at the first blank element after the current one. A null
                            // element after the current one throws on Trim and ends on the catch
                            // path.
                            lcWhpLdwclimitsStr = "TRIM(BranchCode) In (";

                            // A null gaSubbranchho throws on Length and ends on the catch path. An
                            // empty array runs no iterations, so the string keeps only its opening
                            // text.
                            for (i = 0; i <= loLdcommon.gaSubbranchho.Length - 1; i++)
                            {
                                // The current element has no blank check of its own, so a blank
                                // first element still becomes a quoted term. Only the element
                                // after the current one is tested.
                                lcWhpLdwclimitsStr = lcWhpLdwclimitsStr + "'" + EscapeSql(loLdcommon.gaSubbranchho[i]) + "'" + ",";
                                // For the last element there is no look-ahead, so the loop ends by
                                // its bound instead of by break.
                                if (i + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchho[i + 1].Trim() != "")
                                    {
                                        lcWhpLdwclimitsStr = lcWhpLdwclimitsStr + ")" + " AND ";
                                    }
                                    else
                                    {
                                        lcWhpLdwclimitsStr = lcWhpLdwclimitsStr + ")";
                                        // The break leaves the loop at the first blank that
                                        // follows a written element. Elements after that blank are
                                        // never read, even ones that are not blank.
                                        break;
                                    }
                                }
                            }

                            // One column kind is chosen for every element, by the first flag set
                            // in this order: family, subfamily, dealer, current dealer, team
                            // leader, introducer. The relationship manager column is reached only
                            // when none of those six flags is 1.
                            if ((loLdcommon.gnFamilyfilter == 1) || (loLdcommon.gnSubFamilyfilter == 1) || (loLdcommon.gnDealerfilter == 1) || (loLdcommon.gnTeamleaderfilter == 1) || (loLdcommon.gnIntroducerfilter == 1) || (loLdcommon.gnRelationshipfilter == 1) || (loLdcommon.gnCurDealerfilter == 1))
                            {
                                j = 0;
                                // This string begins with AND, unlike lcWhpLdwclimitsStr, which
                                // begins directly with the column test.
                                lcFilterCondStr = lcFilterCondStr + "  AND  Branchcode IN(";

                                // Each element of gaSubbranchcode becomes a "column = 'value',"
                                // term. The loop stops at the first blank element that follows the
                                // current one.
                                for (j = 0; j <= loLdcommon.gaSubbranchcode.Length - 1; j++)
                                {

                                    if (loLdcommon.gnFamilyfilter == 1)
                                    {
                                        // Every arm of this chain appends the same escaped, quoted
                                        // element. The arms differ only in the column name written
                                        // before it.
                                        lcFilterCondStr = lcFilterCondStr + " Familycode = " + "'" + EscapeSql(loLdcommon.gaSubbranchcode[j]) + "'" + ",";
                                    }
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                    {
                                        lcFilterCondStr = lcFilterCondStr + " Subfamilycode = " + "'" + EscapeSql(loLdcommon.gaSubbranchcode[j]) + "'" + ",";
                                    }
                                    else if (loLdcommon.gnDealerfilter == 1)
                                    {
                                        lcFilterCondStr = lcFilterCondStr + " Dealercode = " + "'" + EscapeSql(loLdcommon.gaSubbranchcode[j]) + "'" + ",";
                                    }
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        lcFilterCondStr = lcFilterCondStr + " Curdealercode = " + "'" + EscapeSql(loLdcommon.gaSubbranchcode[j]) + "'" + ",";
                                    }
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                    {
                                        lcFilterCondStr = lcFilterCondStr + " Teamleadercode = " + "'" + EscapeSql(loLdcommon.gaSubbranchcode[j]) + "'" + ",";
                                    }
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                    {
                                        // The extra leading spaces before Introducercode and
                                        // Relationshipmgrcode change only the spacing of the text.
                                        lcFilterCondStr = lcFilterCondStr + "    Introducercode = " + "'" + EscapeSql(loLdcommon.gaSubbranchcode[j]) + "'" + ",";
                                    }
                                    else
                                    {
                                        lcFilterCondStr = lcFilterCondStr + "    Relationshipmgrcode = " + "'" + EscapeSql(loLdcommon.gaSubbranchcode[j]) + "'" + ",";
                                    }

                                    // This is the same look-ahead as in the gaSubbranchho loop. A
                                    // following non-blank element adds ") AND " and the loop goes
                                    // on; a following blank one closes the text and stops the
                                    // loop.
                                    if (j + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchcode[j + 1].Trim() != "")
                                        {
                                            lcFilterCondStr = lcFilterCondStr + ")" + " AND ";
                                        }
                                        else
                                        {
                                            lcFilterCondStr = lcFilterCondStr + ")";
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Outside a sub head office, the restriction is the user's own
                            // gcBranchcode only.
                            lcWhpLdwclimitsStr = "TRIM(BranchCode) IN (" + "'" + EscapeSql(loLdcommon.gcBranchcode) + "'" + ") ";
                        }
                    }
                }

                // The branch restriction strings are held in separate variables. lcSqlstring
                // starts empty here, so the catch logs only query text built from this point on.
                lcSqlstring = string.Empty;

                // A tnFullcredit of 1 builds the CTE query over the order book and three trade
                // tables. Any other value builds the grouped query over qrypflpostion1 and
                // qrypflpostion2.
                if (tnFullcredit == 1)
                {
                    // The products CTE joins two masters with UNION ALL, so both halves must keep
                    // the same column count and order. The second half fills columns it lacks with
                    // fixed literals to keep that alignment. Its ExchangeCode column is the
                    // tcExchangecode text rather than a stored value, and it is limited to this
                    // product code.
                    lcSqlstring = lcSqlstring + " WITH products AS ";
                    // The first half takes product rows from ISDXBSE_COMMON_MASTER as stored. nvl
                    // turns a missing tax name, STT name or ISIN into a single space.
                    lcSqlstring = lcSqlstring + "(SELECT  btrim(EXCHANGECODE) ExchangeCode,btrim(SECURITYCODE) SecurityCode,nvl(SEBI_TAXS_EQUITY_DERIVATI,  ' ')SEBI_TAXS_EQUITY_DERIVATI, ";
                    // Trimmed INSTRUMENTNAME and SYMBOL become Instname and SecuritySymbol. This
                    // half uses EXPIRYDATE as stored, while the second half parses it from text.
                    lcSqlstring = lcSqlstring + "nvl(STT_NAME,' ')STT_NAME,nvl(Security_ISIN,' ')Security_ISIN,EXPIRYDATE,TRIM(INSTRUMENTNAME) Instname,TRIM(SYMBOL) SecuritySymbol,UNDERLYINGSYMBOL, ";
                    // Oracle treats an empty string as NULL, and TRIM of an all-space value is
                    // NULL too. A blank RESULTCODE and a missing one therefore both come out as
                    // '0'.
                    lcSqlstring = lcSqlstring + "CASE WHEN TRIM(RESULTCODE) IS NULL THEN '0'ELSE  RESULTCODE   END   AS RESULTCODE,";
                    // In this half a missing option type reads 'PD' and a missing strike price
                    // reads '0'. PriceFactor is always 0.
                    lcSqlstring = lcSqlstring + "COALESCE(OPTIONTYPE,'PD') OPTIONTYPE,COALESCE(STRIKEPRICE,'0')STRIKEPRICE,FIRSTDELIVERYDATE,LASTDELIVERYDATE,0 As PriceFactor,";
                    // From MarketLot onward both halves end with the same list of literals. A
                    // change to one of these literals has to be made in both halves to keep the
                    // columns matching.
                    lcSqlstring = lcSqlstring + "MarketLot,0 AssetReferencePrice,'3' NSENewTotAmtCd,'Npt' Extrule,'' Settkind1,'0' Settconv1,COALESCE(SETTLEMENTTYPE,'N') SETTLEMENTTYPE ";
                    lcSqlstring = lcSqlstring + " FROM ISDXBSE_COMMON_MASTER ";
                    // The first half is filtered on tcExchangecode and the second half, below, on
                    // tcSqExchangecode. The two halves can therefore draw on different exchange
                    // codes in one call.
                    lcSqlstring = lcSqlstring + " WHERE exchangecode = " + "'" + EscapeSql(tcExchangecode) + "'" + " UNION ALL ";
                    // The second half reads EXPIRYDATE as text in day/month/year form. A stored
                    // value in any other form makes to_date raise an Oracle error, which ends on
                    // the catch path.
                    lcSqlstring = lcSqlstring + " SELECT '" + EscapeSql(tcExchangecode) + "'" + " ExchangeCode, trim(productcode) SecurityCode,'0'SEBI_TAXS_EQUITY_DERIVATI,'0' STT_NAME,'- ' Security_ISIN,to_date(EXPIRYDATE,'dd/mm/yyyy') EXPIRYDATE, ";
                    // PRODUCTSHORTNAME fills three columns here: trimmed as the instrument name
                    // and as the symbol, and untrimmed as the underlying symbol.
                    lcSqlstring = lcSqlstring + "TRIM(PRODUCTSHORTNAME) INSTNAME,TRIM(PRODUCTSHORTNAME) SECURITYSYMBOL,PRODUCTSHORTNAME UNDERLYINGSYMBOL,'-' RESULTCODE,";
                    // FIRSTDELIVERYDATE is parsed from startingdate, and LASTDELIVERYDATE from the
                    // same EXPIRYDATE text as the expiry column, both with the day/month/year
                    // mask.
                    lcSqlstring = lcSqlstring + "'PD' OPTIONTYPE,'-' STRIKEPRICE,to_date(startingdate,'dd/mm/yyyy')FIRSTDELIVERYDATE,to_date(EXPIRYDATE,'dd/mm/yyyy') LASTDELIVERYDATE,0 As PriceFactor,";
                    lcSqlstring = lcSqlstring + "MarketLot,0 AssetReferencePrice,'3' NSENewTotAmtCd,'Npt' Extrule,'' Settkind1,'0' Settconv1,COALESCE(SETTLEMENTTYPE,'N') SETTLEMENTTYPE ";
                    lcSqlstring = lcSqlstring + " FROM ISEIL_COMMON_MASTER ";
                    // tnProductcode is an int, so it goes in unquoted and needs no escaping.
                    lcSqlstring = lcSqlstring + " WHERE exchangecode = " + "'" + EscapeSql(tcSqExchangecode) + "'" + " AND trim(productcode)=" + tnProductcode + ")";
                    // Company is kept only for INR rows; other currencies get a single space.
                    lcSqlstring = lcSqlstring + " SELECT decode(ctrcy, 'INR', trim(company), ' ') company,ctrcy,trim(instname) instname,nvl(trim(optiontype),'PD') OptionType,";
                    // nvl and trim turn a blank or missing strategy name into a single space,
                    // because in Oracle trim of an all-space value yields NULL.
                    lcSqlstring = lcSqlstring + " nvl(trim(strategyname),' ') strategyname,trim(trcode) trcode,trim(createby) createby,trim(branchcode) branchcode,";
                    lcSqlstring = lcSqlstring + " contractno,";
                    lcSqlstring = lcSqlstring + " to_date(contractdate,'DD/MM/YYYY') contractdate,";
                    lcSqlstring = lcSqlstring + " calenderdate,";
                    // buyorsell is trimmed here, so a padded value loses its surrounding spaces in
                    // the output.
                    lcSqlstring = lcSqlstring + " TRIM(buyorsell)  buyorsell,";
                    // qty and rate pass through unchanged at this level. Only the other query
                    // shape sums quantities.
                    lcSqlstring = lcSqlstring + "  trim(settlementno)settlementno, mapid,qty, rate,";
                    // The square-off quantity and the three delivery quantities read 0 when
                    // missing, so these four columns hold a number in every returned row.
                    lcSqlstring = lcSqlstring + " nvl(squareoffqty, 0)squareoffqty, nvl(cmdelqty, 0) cmdelqty, nvl(fnodelqty, 0)fnodelqty,nvl(cdsdelqty, 0)cdsdelqty,";
                    lcSqlstring = lcSqlstring + " trim(EXCHANGECODE)EXCHANGECODE,Firmnumber,trim(PRODUCTCODE)PRODUCTCODE,trim(SecurityCode) SecurityCode,";
                    lcSqlstring = lcSqlstring + " trim(PRODUCTTYPE)PRODUCTTYPE, expirydate ,nvl(contractstime,'00:00:00')contractstime,";
                    // A missing strike price becomes 0 and a missing strategy code becomes a
                    // single space.
                    lcSqlstring = lcSqlstring + " trim(SecuritySymbol)SecuritySymbol,nvl(strikeprice,0) strikeprice,nvl(strategycode,' ') strategycode,";
                    // resultcode falls back to '-' here, while the first half of the product
                    // master already maps a blank code to '0'.
                    lcSqlstring = lcSqlstring + " trim(geckono)geckono,remarks,instid,instgroupid,nvl(trim(resultcode),'-')resultcode,to_date(firstdeliverydate,'DD/MM/YYYY') firstdeliverydate,";
                    lcSqlstring = lcSqlstring + " to_date(lastdeliverydate,'DD/MM/YYYY') lastdeliverydate,premiumintflag,contractreferenceno,trim(settlementcode) settlementcode,";
                    lcSqlstring = lcSqlstring + " Bank,marketlot,underlyingsymbol,trim(Security_ISIN)Security_ISIN,modstat,source_cdcfdcfisin,tradeorigination,limitsaction,merchantbanker,";
                    lcSqlstring = lcSqlstring + " complexinstrumentid,settlementtype,calculatedmtm,ratemultiplier,tradeorigination,nvl(premiumamount,0) premiumamount,instrumenttypecde,priceordelta,strategyind,";
                    lcSqlstring = lcSqlstring + " liqindicator,stopflag,premiumsignvalidity,hedgegroupid,sebi_taxs_equity_derivati,stt_name,sessionno,pris_ter_time_stamp,";

                    // Instrument names outside the four listed map to a single space.
                    lcSqlstring = lcSqlstring + " '" + EscapeSql(loLdcommon.gcFirmnumber) + "' Firmnumber1 ,decode(instname,'FUTIDX','01','FUTSTK','02', 'OPTIDX', '05','OPTSTK','06',' ') instrumentcode,";
                    // ExchangeCode1, BookTypeCode1 and Settlement1 copy the square-off arguments
                    // into every row. tnSqSettlement appears as a bare number, for example 3 is
                    // written as 3 Settlement1.
                    lcSqlstring = lcSqlstring + " '" + EscapeSql(tcSqExchangecode) + "'  ExchangeCode1,'" + EscapeSql(tcSqBooktypecode) + "'  BookTypeCode1," + tnSqSettlement + "  Settlement1,symbol,";
                    // Firmnumber2 repeats the session firm already given as Firmnumber1, and
                    // SqExchangeCode2 repeats the text of ExchangeCode1.
                    lcSqlstring = lcSqlstring + " settype,asid,'" + EscapeSql(tcExchangecode) + "'  ExchangeCode2,'" + EscapeSql(tcSqExchangecode) + "'  SqExchangeCode2,'" + EscapeSql(loLdcommon.gcFirmnumber) + "' Firmnumber2,";
                    // The three clear codes are filled only when branchcode equals tcExchangecode,
                    // and are null otherwise. When cmcompensationflag is 1 the stored clear code
                    // is used. Otherwise the current code is used, falling back to the plain code
                    // when the current code is a single space; the inner query maps nulls to ' ',
                    // so a null current code also falls back.
                    lcSqlstring = lcSqlstring + " decode(branchcode,'" + EscapeSql(tcExchangecode) + "',decode(nvl(cmcompensationflag,0),1,cleardealercode,decode(curdealercode,' ',dealercode,curdealercode)),null) cleardealercode, ";
                    lcSqlstring = lcSqlstring + " decode(branchcode,'" + EscapeSql(tcExchangecode) + "',decode(nvl(cmcompensationflag,0),1,clearteamleadercode,decode(curteamleadercode,' ',teamleadercode,curteamleadercode)),null) clearteamleadercode, ";
                    lcSqlstring = lcSqlstring + " decode(branchcode,'" + EscapeSql(tcExchangecode) + "',decode(nvl(cmcompensationflag,0),1,clearbranchcode,decode(curbranchcode,' ',branchcode,curbranchcode)),null) clearbranchcode,";
                    // settlementintrade is the last outer column. Each inner branch fills it from
                    // components, with '0' when components is null.
                    lcSqlstring = lcSqlstring + " settlementintrade FROM ";
                    lcSqlstring = lcSqlstring + " (";

                    // The four UNION ALL branches below must list the same number of columns in
                    // the same order. UNION ALL matches columns by position and takes names from
                    // the first branch, so a column added to one branch has to go into all four at
                    // the same place. The order book branch keeps its own settlementno, while the
                    // three trade tables force 'U'.
                    lcSqlstring = lcSqlstring + " SELECT   coalesce(cmspotrate,0) Rate,trim(settlementno) settlementno, contractno,mapid,seitl_nest_order_book.settlementtype SettType,strikeprice,'FUTIDX' Instrumentname,";

                    // Three index symbols map to fixed TRCODE values, matched on either
                    // SecuritySymbol or underlyingsymbol; every other row takes SourceSecurityCode
                    // from the product master. The same CASE appears in all four branches and has
                    // to be changed in all of them together.
                    lcSqlstring = lcSqlstring + " CASE WHEN SEITL_NEST_ORDER_BOOK.SecuritySymbol = 'NIFTY' OR SEITL_NEST_ORDER_BOOK.underlyingsymbol = 'NIFTY' THEN '50'";
                    // The WHEN tests run in order. A row whose SecuritySymbol is 'BANKNIFTY' but
                    // whose underlyingsymbol is 'NIFTY' meets the first test and gets '50'.
                    lcSqlstring = lcSqlstring + " WHEN SEITL_NEST_ORDER_BOOK.SecuritySymbol = 'BANKNIFTY' OR SEITL_NEST_ORDER_BOOK.underlyingsymbol = 'BANKNIFTY' THEN '34'";
                    lcSqlstring = lcSqlstring + " WHEN SEITL_NEST_ORDER_BOOK.SecuritySymbol = 'FINNIFTY' OR SEITL_NEST_ORDER_BOOK.underlyingsymbol = 'FINNIFTY' THEN '46'";
                    lcSqlstring = lcSqlstring + " ELSE nvl(COMMON1.SourceSecurityCode,'') END AS TRCODE, ";

                    // acid fills both createby here and account further down. companyccy is
                    // exposed as CTRCY, which the outer currency decode reads.
                    lcSqlstring = lcSqlstring + " acid createby,clientcode,dealercode,branchcode,companyccy CTRCY, contractdate, tradereferenceno,calendardate ,buyorsell , ";
                    // A missing quantity or spot value reads 0. cmspotrate, exposed above as Rate,
                    // likewise becomes 0 when null.
                    lcSqlstring = lcSqlstring + " COALESCE(cmqty, 0)QTY,coalesce(Totalspotvalue,0)TotalCashValue,";
                    // The order book supplies qrytradeqty as squareoffqty along with the three
                    // position delivery quantities, all defaulting to 0.
                    lcSqlstring = lcSqlstring + " COALESCE(qrytradeqty,0)squareoffqty,COALESCE(cmposdelqty,0) cmdelqty,COALESCE(fnoposdelqty,0) fnodelqty,coalesce(cdsposdelqty,0) cdsdelqty,PRODUCTTYPE,'' SYMBOL,seitl_nest_order_book.expirydate, ";
                    // Each source stamps its own fixed contractstime text. Because these are
                    // strings, ordering by contractstime compares them as text, not as times.
                    lcSqlstring = lcSqlstring + " '24:00:00' CONTRACTSTIME,COALESCE(common1.OptionType,'NA') OPTIONTYPE,COALESCE(COMMON1.PRODUCTSHORTNAME,NVL(COMMON1.SecuritySymbol,'0')) SECURITYSYMBOL,";
                    // securitycode is repeated as both STRATEGYCODE and GECKONO in this branch.
                    // The tradecutprice and tradedatecutpri branches leave GECKONO empty instead.
                    lcSqlstring = lcSqlstring + " STRATEGYNAME,seitl_nest_order_book.securitycode STRATEGYCODE,seitl_nest_order_book.securitycode GECKONO,remarks,'0' INSTID,'0' INSTGROUPID,";
                    lcSqlstring = lcSqlstring + " common1.Resultcode Resultcode,COMMON1.FIRSTDELIVERYDATE FIRSTDELIVERYDATE,COMMON1.LASTDELIVERYDATE LASTDELIVERYDATE,'N' PREMIUMINTFLAG,";
                    // cmexchsettlementid is returned as SETTLEMENTCODE. CONTRACTREFERENCENO and
                    // BANK are empty literals in all four branches.
                    lcSqlstring = lcSqlstring + " '' CONTRACTREFERENCENO,cmexchsettlementid SETTLEMENTCODE,'' BANK,'N' MARKETLOT,common1.underlyingsymbol underlyingsymbol,";
                    // This branch marks its rows with MODSTAT '998', TRADEORIGINATION 'P' and
                    // LIMITSACTION 'LA'. The three trade-table branches use '', 'U' and 'CO', so
                    // these columns show which source a row came from.
                    lcSqlstring = lcSqlstring + " COMMON1.Security_ISIN,'998' MODSTAT,'' SOURCE_CDCFDCFISIN,'P' TRADEORIGINATION,'LA' LIMITSACTION,'N' MERCHANTBANKER,'0'COMPLEXINSTRUMENTID,";
                    // tradeorigination appears a second time with the same 'P', and SETTLEMENTTYPE
                    // repeats the settlementtype already given as SettType.
                    lcSqlstring = lcSqlstring + " settlementtype SETTLEMENTTYPE, '0' calculatedmtm,'0'RATEMULTIPLIER,'P' tradeorigination,'0' premiumamount,'INFUTIDX' instrumenttypecde,'P' priceordelta,'O' strategyind,";
                    // Terminal is carried out under the name pris_ter_time_stamp. sessionno is the
                    // text '1' in all four branches.
                    lcSqlstring = lcSqlstring + " 'R' liqindicator,'N' stopflag,0  premiumsignvalidity,'C' hedgegroupid,COMMON1.SEBI_TAXS_EQUITY_DERIVATI sebi_taxs_equity_derivati,COMMON1.STT_NAME stt_name,'1' sessionno,Terminal pris_ter_time_stamp,";

                    lcSqlstring = lcSqlstring + " common1.InstrumentName Instname,";
                    // Two sets of instrument codes are produced. This inner instrumentcode1 maps
                    // FUTIDX to '200' and FUTSTK to '220', while the outer instrumentcode maps the
                    // same names to '01' and '02'.
                    lcSqlstring = lcSqlstring + " decode(instname,'OPTIDX','300','OPTSTK','320','FUTIDX','200','FUTSTK','220',' ') instrumentcode1,";
                    // The order book branch takes CONTRACTDATE1 from calendardate; the other three
                    // branches take it from contractdate.
                    lcSqlstring = lcSqlstring + " calendardate CONTRACTDATE1,seitl_nest_order_book.expirydate CONTRACTDATE2, expirydate CONTRACTDATE3, ";
                    lcSqlstring = lcSqlstring + " seitl_nest_order_book.expirydate CONTRACTDATE4,seitl_nest_order_book.expirydate CONTRACTDATE5, ";
                    // ExchangeCode2 is the escaped tcExchangecode text in every branch, not a
                    // stored column.
                    lcSqlstring = lcSqlstring + " '1' MtmBase,acid account,'" + EscapeSql(tcExchangecode) + "' ExchangeCode2,addedon1 ";
                    lcSqlstring = lcSqlstring + " ,nvl(seitl_nest_order_book.cleardealercode,' ') cleardealercode, ";
                    lcSqlstring = lcSqlstring + " nvl(seitl_nest_order_book.clearteamleadercode,' ') clearteamleadercode, ";
                    lcSqlstring = lcSqlstring + " nvl(seitl_nest_order_book.clearbranchcode,' ') clearbranchcode,";
                    lcSqlstring = lcSqlstring + " nvl(components,'0')settlementintrade, nvl(seitl_nest_order_book.curbranchcode,' ')curbranchcode,nvl(seitl_nest_order_book.curdealercode,' ') curdealercode, ";
                    lcSqlstring = lcSqlstring + " nvl(seitl_nest_order_book.curteamleadercode,' ')curteamleadercode,";
                    // Family, subfamily, introducer and relationship manager codes come through as
                    // a single space when missing, the same in all four branches.
                    lcSqlstring = lcSqlstring + " nvl(seitl_nest_order_book.FAMILYCODE,' ')FAMILYCODE,nvl(seitl_nest_order_book.SUBFAMILYCODE,' ')SUBFAMILYCODE,nvl(seitl_nest_order_book.INTRODUCERCODE,' ')INTRODUCERCODE,nvl(seitl_nest_order_book.RELATIONSHIPMGRCODE,' ')RELATIONSHIPMGRCODE";
                    // The join to the products CTE is written as a comma join, so the join keys
                    // sit in the WHERE conditions that follow.
                    lcSqlstring = lcSqlstring + " FROM seitl_nest_order_book,products  COMMON1 ";
                    // The join compares the product master's exchange code case-insensitively with
                    // this fixed code. Product rows therefore match only when their exchange code
                    // equals it, whichever CTE half they come from.
                    lcSqlstring = lcSqlstring + " WHERE seitl_nest_order_book.exchangecode = 'ISDXBSE'";
                    // Every branch restricts its rows to the session firm gcFirmnumber, escaped
                    // and quoted.
                    lcSqlstring = lcSqlstring + " AND seitl_nest_order_book.firmnumber = ";
                    lcSqlstring = lcSqlstring + " " + "'" + EscapeSql(loLdcommon.gcFirmnumber) + "'";
                    lcSqlstring = lcSqlstring + " AND UPPER(seitl_nest_order_book.exchangecode) = UPPER(Common1.ExchangeCode)";
                    // Security codes are matched after both sides are trimmed, so stored padding
                    // on either side does not block a match.
                    lcSqlstring = lcSqlstring + " AND  trim(seitl_nest_order_book.securitycode) = trim(COMMON1.SecurityCode)";
                    // PRODUCTTYPE is compared with the escaped but untrimmed tcProducttype, so a
                    // value that passed the earlier check with spaces must match a stored value
                    // with the same spaces.
                    lcSqlstring = lcSqlstring + " AND  PRODUCTTYPE=" + "'" + EscapeSql(tcProducttype) + "'";
                    // productcode is compared as a number with the bare tnProductcode.
                    lcSqlstring = lcSqlstring + " AND  seitl_nest_order_book.productcode  = " + tnProductcode + "";
                    // In this branch the order book's settlementno is compared with
                    // tcSqBooktypecode, and the square-off exchange code is compared with the
                    // trimmed bursegroupcode.
                    lcSqlstring = lcSqlstring + " AND  seitl_nest_order_book.settlementno  = " + "'" + EscapeSql(tcSqBooktypecode) + "'";
                    lcSqlstring = lcSqlstring + " AND  trim(seitl_nest_order_book.bursegroupcode)  = " + "'" + EscapeSql(tcSqExchangecode) + "'";
                    // The date is written as yyyy-MM-dd and read back with the matching to_date
                    // mask, so the literal does not depend on the session date format. Only the
                    // date part of tdTransactiondate is used.
                    lcSqlstring = lcSqlstring + " AND trim(Seitl_nest_order_book.expirydate) = to_date('" + tdTransactiondate.ToString("yyyy-MM-dd") + "','yyyy-mm-dd')";
                    lcSqlstring = lcSqlstring + " UNION ALL";
                    lcSqlstring = lcSqlstring + " SELECT";
                    // mapid passes through as stored here and in the order book branch. The last
                    // two branches turn a missing mapid into a single space.
                    lcSqlstring = lcSqlstring + " coalesce(cmspotrate,0) Rate,'U' settlementno , contractno,mapid,seitl_trx_closetradecutpri_tbl.settlementtype SettType, strikeprice, 'FUTIDX' Instrumentname,";

                    lcSqlstring = lcSqlstring + " CASE WHEN seitl_trx_closetradecutpri_tbl.SecuritySymbol = 'NIFTY' OR seitl_trx_closetradecutpri_tbl.underlyingsymbol = 'NIFTY' THEN '50'";
                    lcSqlstring = lcSqlstring + " WHEN seitl_trx_closetradecutpri_tbl.SecuritySymbol = 'BANKNIFTY' OR seitl_trx_closetradecutpri_tbl.underlyingsymbol = 'BANKNIFTY' THEN '34'";
                    lcSqlstring = lcSqlstring + " WHEN seitl_trx_closetradecutpri_tbl.SecuritySymbol = 'FINNIFTY' OR seitl_trx_closetradecutpri_tbl.underlyingsymbol = 'FINNIFTY' THEN '46'";
                    lcSqlstring = lcSqlstring + " ELSE nvl(COMMON1.SourceSecurityCode,'') END  AS TRCODE,";

                    lcSqlstring = lcSqlstring + " acid createby,clientcode,dealercode,branchcode,companyccy CTRCY, contractdate, tradereferenceno,calendardate ,buyorsell ,";
                    lcSqlstring = lcSqlstring + " COALESCE(cmqty, 0) QTY,coalesce(Totalspotvalue,0) TotalCashValue,";
                    lcSqlstring = lcSqlstring + " COALESCE(qrytradeqty,0) squareoffqty,COALESCE(cmposdelqty,0) cmdelqty,COALESCE(fnoposdelqty,0) fnodelqty,coalesce(cdsposdelqty,0)cdsdelqty,PRODUCTTYPE,' ' symbol, ";
                    // '10:00 AM' marks rows from this table. In a byte-wise comparison the four
                    // time texts sort as '10:00 AM', '1:00', '1:00:03', '24:00:00', because '0'
                    // sorts before ':'.
                    lcSqlstring = lcSqlstring + " seitl_trx_closetradecutpri_tbl.expirydate,'10:00 AM' CONTRACTSTIME,COALESCE(common1.OptionType,'NA') OPTIONTYPE,COALESCE(COMMON1.PRODUCTSHORTNAME,NVL(COMMON1.SecuritySymbol,'0')) SECURITYSYMBOL,";
                    // This branch blanks REMARKS, while the order book branch passes its own
                    // remarks.
                    lcSqlstring = lcSqlstring + " STRATEGYNAME,seitl_trx_closetradecutpri_tbl.securitycode STRATEGYCODE,seitl_trx_closetradecutpri_tbl.securitycode GECKONO,'' REMARKS,'0' INSTID,'0' INSTGROUPID, ";
                    lcSqlstring = lcSqlstring + " common1.Resultcode Resultcode,common1.FIRSTDELIVERYDATE FIRSTDELIVERYDATE,COMMON1.LASTDELIVERYDATE LASTDELIVERYDATE,'N' PREMIUMINTFLAG, ";
                    lcSqlstring = lcSqlstring + " '' CONTRACTREFERENCENO,cmexchsettlementid SETTLEMENTCODE,'' BANK,'N' MARKETLOT,common1.underlyingsymbol underlyingsymbol, ";
                    lcSqlstring = lcSqlstring + "  COMMON1.Security_ISIN,'' MODSTAT,'' SOURCE_CDCFDCFISIN,'U' TRADEORIGINATION,'CO' LIMITSACTION,'N' MERCHANTBANKER,'0'COMPLEXINSTRUMENTID, ";
                    lcSqlstring = lcSqlstring + "  seitl_trx_closetradecutpri_tbl.settlementtype SETTLEMENTTYPE,'0' calculatedmtm,'0'RATEMULTIPLIER,'U' tradeorigination,'0' premiumamount,'INFUTIDX' instrumenttypecde,'P' priceordelta,'O' strategyind,";
                    lcSqlstring = lcSqlstring + " 'R' liqindicator,'N' stopflag,0  premiumsignvalidity,'C' hedgegroupid,COMMON1.SEBI_TAXS_EQUITY_DERIVATI sebi_taxs_equity_derivati,COMMON1.STT_NAME stt_name,'1' sessionno,Terminal pris_ter_time_stamp,";

                    // This branch takes Instname from the trade table itself, while the order book
                    // branch takes InstrumentName from the product row.
                    lcSqlstring = lcSqlstring + " Instname Instname,";
                    // Names other than the four listed give a single space in instrumentcode1.
                    lcSqlstring = lcSqlstring + " decode(Instname,'OPTIDX','300','OPTSTK','320','FUTIDX','200','FUTSTK','220',' ') instrumentcode1,";
                    lcSqlstring = lcSqlstring + " contractdate CONTRACTDATE1, seitl_trx_closetradecutpri_tbl.expirydate CONTRACTDATE2, expirydate CONTRACTDATE3,seitl_trx_closetradecutpri_tbl.expirydate CONTRACTDATE4, ";
                    lcSqlstring = lcSqlstring + " seitl_trx_closetradecutpri_tbl.expirydate CONTRACTDATE5,'1' MtmBase, acid account,";
                    lcSqlstring = lcSqlstring + " '" + EscapeSql(tcExchangecode) + "'  ExchangeCode2,addedon1 ";
                    lcSqlstring = lcSqlstring + " ,nvl(seitl_trx_closetradecutpri_tbl.cleardealercode,' ') cleardealercode, ";
                    lcSqlstring = lcSqlstring + " nvl(seitl_trx_closetradecutpri_tbl.clearteamleadercode,' ') clearteamleadercode, ";
                    lcSqlstring = lcSqlstring + " nvl(seitl_trx_closetradecutpri_tbl.clearbranchcode,' ') clearbranchcode,";
                    lcSqlstring = lcSqlstring + " nvl(components,'0')settlementintrade, nvl(seitl_trx_closetradecutpri_tbl.curbranchcode,' ')curbranchcode,nvl(seitl_trx_closetradecutpri_tbl.curdealercode,' ') curdealercode, ";
                    lcSqlstring = lcSqlstring + " nvl(seitl_trx_closetradecutpri_tbl.curteamleadercode,' ')curteamleadercode,";
                    lcSqlstring = lcSqlstring + " nvl(seitl_trx_closetradecutpri_tbl.FAMILYCODE,' ')FAMILYCODE,nvl(seitl_trx_closetradecutpri_tbl.SUBFAMILYCODE,' ')SUBFAMILYCODE,nvl(seitl_trx_closetradecutpri_tbl.INTRODUCERCODE,' ')INTRODUCERCODE,nvl(seitl_trx_closetradecutpri_tbl.RELATIONSHIPMGRCODE,' ')RELATIONSHIPMGRCODE";
                    lcSqlstring = lcSqlstring + " FROM seitl_trx_closetradecutpri_tbl,products COMMON1 ";
                    lcSqlstring = lcSqlstring + " WHERE seitl_trx_closetradecutpri_tbl.exchangecode = 'ISDXBSE'";
                    lcSqlstring = lcSqlstring + " AND seitl_trx_closetradecutpri_tbl.firmnumber = ";
                    lcSqlstring = lcSqlstring + " " + "'" + EscapeSql(loLdcommon.gcFirmnumber) + "'";
                    // Here the product side of the comparison is written first. Because UPPER is
                    // applied to both sides, the test is case-insensitive either way.
                    lcSqlstring = lcSqlstring + " AND UPPER(COMMON1.EXCHANGECODE) = UPPER(seitl_trx_closetradecutpri_tbl.exchangecode)";
                    lcSqlstring = lcSqlstring + " And  trim(seitl_trx_closetradecutpri_tbl.securitycode) = trim(COMMON1.SecurityCode)";
                    lcSqlstring = lcSqlstring + " AND PRODUCTTYPE=" + "'" + EscapeSql(tcProducttype) + "'";
                    lcSqlstring = lcSqlstring + " AND seitl_trx_closetradecutpri_tbl.productcode  = " + tnProductcode + "";
                    // This branch and the next two test bursegroupcode before settlementno, and
                    // the order book branch tests them the other way round. The order of AND terms
                    // does not change which rows are kept.
                    lcSqlstring = lcSqlstring + " AND  trim(seitl_trx_closetradecutpri_tbl.bursegroupcode)  = " + "'" + EscapeSql(tcSqExchangecode) + "'";
                    lcSqlstring = lcSqlstring + " AND  Seitl_trx_closetradecutpri_tbl.settlementno  = " + "'" + EscapeSql(tcSqBooktypecode) + "'";
                    // The two closing-trade tables and the trade-date table also filter on
                    // settlementtype; the order book branch does not.
                    lcSqlstring = lcSqlstring + " AND Seitl_trx_closetradecutpri_tbl.settlementtype  = " + tnSqSettlement + "";
                    lcSqlstring = lcSqlstring + " AND trim(Seitl_trx_closetradecutpri_tbl.expirydate) = to_date('" + tdTransactiondate.ToString("yyyy-MM-dd") + "','yyyy-mm-dd')";
                    lcSqlstring = lcSqlstring + " UNION ALL";
                    lcSqlstring = lcSqlstring + " SELECT";
                    // In the last two branches Instrumentname carries the product type passed in,
                    // while the first two use the fixed text 'FUTIDX'.
                    lcSqlstring = lcSqlstring + " coalesce(cmspotrate,0) rate,'U' settlementno, contractno,coalesce(mapid,' ')mapid, seitl_trx_tradecutprice_tbl.settlementtype, strikeprice, '" + EscapeSql(tcProducttype) + "'  Instrumentname,";

                    lcSqlstring = lcSqlstring + " CASE WHEN seitl_trx_tradecutprice_tbl.SecuritySymbol = 'NIFTY' OR seitl_trx_tradecutprice_tbl.underlyingsymbol = 'NIFTY' THEN '50'";
                    lcSqlstring = lcSqlstring + " WHEN seitl_trx_tradecutprice_tbl.SecuritySymbol = 'BANKNIFTY' OR seitl_trx_tradecutprice_tbl.underlyingsymbol = 'BANKNIFTY' THEN '34'";
                    lcSqlstring = lcSqlstring + " WHEN seitl_trx_tradecutprice_tbl.SecuritySymbol = 'FINNIFTY' OR seitl_trx_tradecutprice_tbl.underlyingsymbol = 'FINNIFTY' THEN '46'";
                    lcSqlstring = lcSqlstring + " ELSE nvl(COMMON1.SourceSecurityCode,'') END  AS TRCODE,";

                    lcSqlstring = lcSqlstring + " acid createby,clientcode,dealercode,branchcode,companyccy CTRCY, contractdate, tradereferenceno,calendardate ,buyorsell , ";
                    lcSqlstring = lcSqlstring + " COALESCE(cmqty, 0) qty,coalesce(Totalspotvalue,0)TotalCashValue,";
                    // PRODUCTSHORTNAME feeds SYMBOL in this branch and the next, while the first
                    // two branches give SYMBOL a blank literal.
                    lcSqlstring = lcSqlstring + " COALESCE(qrytradeqty,0) squareoffqty,COALESCE(cmposdelqty,0) cmdelqty,COALESCE(fnoposdelqty,0) fnodelqty,coalesce(cdsposdelqty,0)cdsdelqty,coalesce(PRODUCTTYPE,'') PRODUCTTYPE, COALESCE(PRODUCTSHORTNAME,0) SYMBOL,seitl_trx_tradecutprice_tbl.expirydate, ";
                    // '1:00:03' marks rows from this table. SECURITYSYMBOL has no '0' fallback
                    // here, so it is NULL when both the short name and the symbol are missing,
                    // unlike in the first two branches.
                    lcSqlstring = lcSqlstring + " '1:00:03' CONTRACTSTIME,COALESCE(common1.OptionType,'NA') OPTIONTYPE,COALESCE(COMMON1.PRODUCTSHORTNAME,COMMON1.SecuritySymbol) SECURITYSYMBOL,STRATEGYNAME,seitl_trx_tradecutprice_tbl.securitycode STRATEGYCODE,'' GECKONO,'' REMARKS,'0' INSTID,'0' INSTGROUPID, ";
                    lcSqlstring = lcSqlstring + " common1.Resultcode Resultcode,common1.FIRSTDELIVERYDATE FIRSTDELIVERYDATE,COMMON1.LASTDELIVERYDATE LASTDELIVERYDATE,'N' PREMIUMINTFLAG, ";
                    lcSqlstring = lcSqlstring + " '' CONTRACTREFERENCENO,cmexchsettlementid SETTLEMENTCODE,'' BANK,'N' MARKETLOT,common1.underlyingsymbol underlyingsymbol, ";
                    lcSqlstring = lcSqlstring + "  COMMON1.Security_ISIN,'' MODSTAT,'' SOURCE_CDCFDCFISIN,'U' TRADEORIGINATION,'CO' LIMITSACTION,'N' MERCHANTBANKER,'0'COMPLEXINSTRUMENTID, ";
                    lcSqlstring = lcSqlstring + "  seitl_trx_tradecutprice_tbl.settlementtype SETTLEMENTTYPE,'0' calculatedmtm,'0'RATEMULTIPLIER,'U' tradeorigination,'0' premiumamount,'INFUTIDX' instrumenttypecde,'P' priceordelta,'O' strategyind,";
                    lcSqlstring = lcSqlstring + " 'R' liqindicator,'N' stopflag,0  premiumsignvalidity,'C' hedgegroupid,COMMON1.SEBI_TAXS_EQUITY_DERIVATI sebi_taxs_equity_derivati,COMMON1.STT_NAME stt_name,'1' sessionno,Terminal pris_ter_time_stamp,";

                    // instrumentcode1 is the fixed '0' in this branch and the next, so only order
                    // book and closing-trade rows carry codes from the 200 to 320 set.
                    lcSqlstring = lcSqlstring + " Instname,'0' instrumentcode1,contractdate CONTRACTDATE1,seitl_trx_tradecutprice_tbl.expirydate CONTRACTDATE2,expirydate CONTRACTDATE3,seitl_trx_tradecutprice_tbl.expirydate CONTRACTDATE4, ";
                    // CONTRACTDATE5 comes from the product's FIRSTDELIVERYDATE here and in the
                    // last branch, but from the expiry date in the first two branches.
                    lcSqlstring = lcSqlstring + " common1.FIRSTDELIVERYDATE CONTRACTDATE5,'1' MtmBase, acid account,";
                    lcSqlstring = lcSqlstring + " '" + EscapeSql(tcExchangecode) + "'  ExchangeCode2,addedon1 ";
                    lcSqlstring = lcSqlstring + " ,nvl(seitl_trx_tradecutprice_tbl.cleardealercode,' ') cleardealercode, ";
                    lcSqlstring = lcSqlstring + " nvl(seitl_trx_tradecutprice_tbl.clearteamleadercode,' ') clearteamleadercode, ";
                    lcSqlstring = lcSqlstring + " nvl(seitl_trx_tradecutprice_tbl.clearbranchcode,' ') clearbranchcode,";
                    lcSqlstring = lcSqlstring + " nvl(components,'0')settlementintrade, nvl(seitl_trx_tradecutprice_tbl.curbranchcode,' ')curbranchcode,nvl(seitl_trx_tradecutprice_tbl.curdealercode,' ') curdealercode, ";
                    lcSqlstring = lcSqlstring + " nvl(seitl_trx_tradecutprice_tbl.curteamleadercode,' ')curteamleadercode,";
                    lcSqlstring = lcSqlstring + " nvl(seitl_trx_tradecutprice_tbl.FAMILYCODE,' ')FAMILYCODE,nvl(seitl_trx_tradecutprice_tbl.SUBFAMILYCODE,' ')SUBFAMILYCODE,nvl(seitl_trx_tradecutprice_tbl.INTRODUCERCODE,' ')INTRODUCERCODE,nvl(seitl_trx_tradecutprice_tbl.RELATIONSHIPMGRCODE,' ')RELATIONSHIPMGRCODE";
                    lcSqlstring = lcSqlstring + " FROM seitl_trx_tradecutprice_tbl,products COMMON1 ";
                    lcSqlstring = lcSqlstring + " WHERE seitl_trx_tradecutprice_tbl.exchangecode = 'ISDXBSE'";
                    lcSqlstring = lcSqlstring + " AND seitl_trx_tradecutprice_tbl.firmnumber = ";
                    lcSqlstring = lcSqlstring + " " + "'" + EscapeSql(loLdcommon.gcFirmnumber) + "'";
                    lcSqlstring = lcSqlstring + " AND UPPER(COMMON1.EXCHANGECODE) = UPPER(seitl_trx_tradecutprice_tbl.exchangecode)";
                    lcSqlstring = lcSqlstring + " And  trim(seitl_trx_tradecutprice_tbl.securitycode) = trim(COMMON1.SecurityCode)";
                    lcSqlstring = lcSqlstring + " AND PRODUCTTYPE=" + "'" + EscapeSql(tcProducttype) + "'";
                    lcSqlstring = lcSqlstring + " AND seitl_trx_tradecutprice_tbl.productcode  = " + tnProductcode + "";
                    lcSqlstring = lcSqlstring + " AND  trim(seitl_trx_tradecutprice_tbl.bursegroupcode)  = " + "'" + EscapeSql(tcSqExchangecode) + "'";
                    lcSqlstring = lcSqlstring + " AND  Seitl_trx_tradecutprice_tbl.settlementno  = " + "'" + EscapeSql(tcSqBooktypecode) + "'";
                    lcSqlstring = lcSqlstring + " AND Seitl_trx_tradecutprice_tbl.settlementtype  = " + tnSqSettlement + "";
                    lcSqlstring = lcSqlstring + " AND trim(Seitl_trx_tradecutprice_tbl.expirydate) = to_date('" + tdTransactiondate.ToString("yyyy-MM-dd") + "','yyyy-mm-dd')";
                    lcSqlstring = lcSqlstring + " UNION ALL";
                    lcSqlstring = lcSqlstring + " SELECT";
                    // The trade-date branch repeats the tradecutprice branch column for column. It
                    // differs only in its source table, its '1:00' time text and its single-space
                    // PRODUCTTYPE default.
                    lcSqlstring = lcSqlstring + " coalesce(cmspotrate,0) rate,'U' settlementno, contractno,coalesce(mapid,' ')mapid, seitl_trx_tradedatecutpri_tbl.settlementtype, strikeprice, '" + EscapeSql(tcProducttype) + "'  Instrumentname,";

                    lcSqlstring = lcSqlstring + " CASE WHEN seitl_trx_tradedatecutpri_tbl.SecuritySymbol = 'NIFTY' OR seitl_trx_tradedatecutpri_tbl.underlyingsymbol = 'NIFTY' THEN '50'";
                    lcSqlstring = lcSqlstring + " WHEN seitl_trx_tradedatecutpri_tbl.SecuritySymbol = 'BANKNIFTY' OR seitl_trx_tradedatecutpri_tbl.underlyingsymbol = 'BANKNIFTY' THEN '34'";
                    lcSqlstring = lcSqlstring + " WHEN seitl_trx_tradedatecutpri_tbl.SecuritySymbol = 'FINNIFTY' OR seitl_trx_tradedatecutpri_tbl.underlyingsymbol = 'FINNIFTY' THEN '46'";
                    lcSqlstring = lcSqlstring + " ELSE nvl(COMMON1.SourceSecurityCode,'') END AS TRCODE,";

                    lcSqlstring = lcSqlstring + " acid createby,clientcode,dealercode,branchcode,companyccy CTRCY, contractdate, tradereferenceno,calendardate ,buyorsell ,";
                    lcSqlstring = lcSqlstring + " COALESCE(cmqty, 0) qty,coalesce(Totalspotvalue,0)TotalCashValue,";
                    lcSqlstring = lcSqlstring + " COALESCE(qrytradeqty,0) squareoffqty,COALESCE(cmposdelqty,0) cmdelqty,COALESCE(fnoposdelqty,0) fnodelqty,coalesce(cdsposdelqty,0)cdsdelqty,coalesce(PRODUCTTYPE,' ') PRODUCTTYPE, COALESCE(PRODUCTSHORTNAME,0) SYMBOL,seitl_trx_tradedatecutpri_tbl.expirydate, ";
                    lcSqlstring = lcSqlstring + " '1:00' CONTRACTSTIME,COALESCE(common1.OptionType,'NA') OPTIONTYPE,COALESCE(COMMON1.PRODUCTSHORTNAME,COMMON1.SecuritySymbol) SECURITYSYMBOL,STRATEGYNAME,seitl_trx_tradedatecutpri_tbl.securitycode STRATEGYCODE,'' GECKONO,'' REMARKS,'0' INSTID,'0' INSTGROUPID, ";
                    lcSqlstring = lcSqlstring + " common1.Resultcode Resultcode,common1.FIRSTDELIVERYDATE FIRSTDELIVERYDATE,COMMON1.LASTDELIVERYDATE LASTDELIVERYDATE,'N' PREMIUMINTFLAG, ";
                    lcSqlstring = lcSqlstring + " '' CONTRACTREFERENCENO,cmexchsettlementid SETTLEMENTCODE,'' BANK,'N' MARKETLOT,common1.underlyingsymbol underlyingsymbol, ";
                    lcSqlstring = lcSqlstring + "  COMMON1.Security_ISIN,'' MODSTAT,'' SOURCE_CDCFDCFISIN,'U' TRADEORIGINATION,'CO' LIMITSACTION,'N' MERCHANTBANKER,'0'COMPLEXINSTRUMENTID, ";
                    lcSqlstring = lcSqlstring + "  seitl_trx_tradedatecutpri_tbl.settlementtype SETTLEMENTTYPE, '0' calculatedmtm,'0'RATEMULTIPLIER,'U' tradeorigination,'0' premiumamount,'INFUTIDX' instrumenttypecde,'P' priceordelta,'O' strategyind,";
                    lcSqlstring = lcSqlstring + " 'R' liqindicator,'N' stopflag,0  premiumsignvalidity,'C' hedgegroupid,COMMON1.SEBI_TAXS_EQUITY_DERIVATI sebi_taxs_equity_derivati,COMMON1.STT_NAME stt_name,'1' sessionno,Terminal pris_ter_time_stamp ,";

                    lcSqlstring = lcSqlstring + " Instname,'0' instrumentcode1,contractdate CONTRACTDATE1,seitl_trx_tradedatecutpri_tbl.expirydate CONTRACTDATE2,expirydate CONTRACTDATE3,seitl_trx_tradedatecutpri_tbl.expirydate CONTRACTDATE4, ";
                    lcSqlstring = lcSqlstring + " common1.FIRSTDELIVERYDATE CONTRACTDATE5,'1' MtmBase, acid account,";
                    lcSqlstring = lcSqlstring + " '" + EscapeSql(tcExchangecode) + "'  ExchangeCode2,addedon1 ";
                    lcSqlstring = lcSqlstring + " ,nvl(seitl_trx_tradedatecutpri_tbl.cleardealercode,' ') cleardealercode, ";
                    lcSqlstring = lcSqlstring + " nvl(seitl_trx_tradedatecutpri_tbl.clearteamleadercode,' ') clearteamleadercode, ";
                    lcSqlstring = lcSqlstring + " nvl(seitl_trx_tradedatecutpri_tbl.clearbranchcode,' ') clearbranchcode,";
                    lcSqlstring = lcSqlstring + " nvl(components,'0')settlementintrade, nvl(seitl_trx_tradedatecutpri_tbl.curbranchcode,' ')curbranchcode,nvl(seitl_trx_tradedatecutpri_tbl.curdealercode,' ') curdealercode, ";
                    lcSqlstring = lcSqlstring + " nvl(seitl_trx_tradedatecutpri_tbl.curteamleadercode,' ')curteamleadercode,";
                    lcSqlstring = lcSqlstring + " nvl(seitl_trx_tradedatecutpri_tbl.FAMILYCODE,' ')FAMILYCODE,nvl(seitl_trx_tradedatecutpri_tbl.SUBFAMILYCODE,' ')SUBFAMILYCODE,nvl(seitl_trx_tradedatecutpri_tbl.INTRODUCERCODE,' ')INTRODUCERCODE,nvl(seitl_trx_tradedatecutpri_tbl.RELATIONSHIPMGRCODE,' ')RELATIONSHIPMGRCODE";
                    lcSqlstring = lcSqlstring + " FROM seitl_trx_tradedatecutpri_tbl,products COMMON1";
                    lcSqlstring = lcSqlstring + " WHERE seitl_trx_tradedatecutpri_tbl.exchangecode = 'ISDXBSE'";
                    lcSqlstring = lcSqlstring + " AND seitl_trx_tradedatecutpri_tbl.firmnumber = ";
                    lcSqlstring = lcSqlstring + " " + "'" + EscapeSql(loLdcommon.gcFirmnumber) + "'";
                    lcSqlstring = lcSqlstring + " AND UPPER(COMMON1.EXCHANGECODE) = UPPER(seitl_trx_tradedatecutpri_tbl.exchangecode)";
                    lcSqlstring = lcSqlstring + " And  trim(seitl_trx_tradedatecutpri_tbl.securitycode) = trim(COMMON1.SecurityCode)";
                    lcSqlstring = lcSqlstring + " AND PRODUCTTYPE=" + "'" + EscapeSql(tcProducttype) + "'";
                    lcSqlstring = lcSqlstring + " AND seitl_trx_tradedatecutpri_tbl.productcode   = " + tnProductcode + "";
                    lcSqlstring = lcSqlstring + " AND  trim(seitl_trx_tradedatecutpri_tbl.bursegroupcode)  = " + "'" + EscapeSql(tcSqExchangecode) + "'";
                    lcSqlstring = lcSqlstring + " AND  Seitl_trx_tradedatecutpri_tbl.settlementno   = " + "'" + EscapeSql(tcSqBooktypecode) + "'";
                    lcSqlstring = lcSqlstring + " AND Seitl_trx_tradedatecutpri_tbl.settlementtype   = " + tnSqSettlement + "";
                    lcSqlstring = lcSqlstring + " AND trim(Seitl_trx_tradedatecutpri_tbl.expirydate) = to_date('" + tdTransactiondate.ToString("yyyy-MM-dd") + "','yyyy-mm-dd')";
                    // This closes the inner union. The outer WHERE then filters the combined rows
                    // again on firm, exchange, settlement, product and ledger date.
                    lcSqlstring = lcSqlstring + " )";
                    lcSqlstring = lcSqlstring + " WHERE firmnumber = " + "'" + EscapeSql(loLdcommon.gcFirmnumber) + "'";
                    lcSqlstring = lcSqlstring + " AND  exchangecode =" + "'" + EscapeSql(tcSqExchangecode) + "'";
                    lcSqlstring = lcSqlstring + " AND  settlementno = " + "'" + EscapeSql(tcSqBooktypecode) + "'";
                    lcSqlstring = lcSqlstring + " AND  settlement = " + tnSqSettlement + "";
                    lcSqlstring = lcSqlstring + " AND bursegroupcode =" + "'" + EscapeSql(tcExchangecode) + "'";
                    lcSqlstring = lcSqlstring + " AND productcode = " + tnProductcode + "";
                    // The ledger date bound is inclusive: a contract dated on tdLedgerdate itself
                    // is kept.
                    lcSqlstring = lcSqlstring + " AND trim(contractdate) <= to_date('" + tdLedgerdate.ToString("yyyy-MM-dd") + "','yyyy-mm-dd')";
                    // The productCR restriction is added only when tnOnlyproductcr is 1; any other
                    // value leaves it out.
                    if (tnOnlyproductcr == 1)
                    {
                        // The inner branches already limit productcode to tnProductcode, so this
                        // term further keeps only rows whose productCR equals that same code.
                        lcSqlstring = lcSqlstring + " AND productCR  = " + tnProductcode + "";
                    }
                    // The user's own branch sorts first: DECODE gives 0 when BranchCode equals
                    // gcBranchcode and 1 otherwise. With gcBranchcode 'B1', rows of 'B1' come
                    // before 'B2' and 'B3', and the remaining keys order within each group.
                    lcSqlstring = lcSqlstring + " ORDER BY DECODE(BranchCode,'" + EscapeSql(loLdcommon.gcBranchcode) + "',0,1),  SecuritySymbol,";
                    lcSqlstring = lcSqlstring + " OptionType,StrikePrice,";
                    lcSqlstring = lcSqlstring + " RateMultiplier CrplMtmRate,";
                    lcSqlstring = lcSqlstring + " Rate,contractstime,";
                    lcSqlstring = lcSqlstring + " origtradeno TradeReferenceNo,";
                    lcSqlstring = lcSqlstring + " TradeReferenceNo referanceno,";
                    lcSqlstring = lcSqlstring + " ContractDate TrxnDate,";
                    lcSqlstring = lcSqlstring + " tcs tcs,tfr tfr,expirydate,purposecode,sebidormant,interestrate,targetprice,actualsquareoffprice,stoplossprice,printdescription,hedgeroundlot,hedgeratio,decode(contractdate ,trunc(to_date('31/12/2099','dd/mm/yyyy')),'Open',decode(settlementno,'U','Close','Open')) OpCl, abs(actualsquareoffprice) SquareOffPrice ";
                }
                else
                {
                    // The first output column, named Instname, holds the strategy name. The stored
                    // Instname follows later under the same name.
                    lcSqlstring = lcSqlstring + " SELECT    STRATEGYNAME Instname,";
                    // Instrument names map to the three-digit codes '200', '220', '300' and '320',
                    // the same set as the full-credit instrumentcode1. Any other name gives a
                    // single space.
                    lcSqlstring = lcSqlstring + " decode(instname,'OPTIDX','300','OPTSTK','320','FUTIDX','200','FUTSTK','220', ' ') instrumentcode,";
                    // In this shape Company carries DealerCode for INR rows, where the full-credit
                    // shape uses the stored company column.
                    lcSqlstring = lcSqlstring + " DECODE(CTRCY, 'INR', DealerCode, ' ') Company,ctrcy,";
                    lcSqlstring = lcSqlstring + " Instname,";
                    lcSqlstring = lcSqlstring + " OPTIONTYPE,";
                    lcSqlstring = lcSqlstring + " STRATEGYNAME,";
                    lcSqlstring = lcSqlstring + " MapID TrCode,";
                    lcSqlstring = lcSqlstring + " acid createby,";
                    // In this part branchcode is bursebranchcode. The qrypflpostion2 part reports
                    // NonbursebranchCode under the same name.
                    lcSqlstring = lcSqlstring + " bursebranchcode branchcode," + "'" + EscapeSql(loLdcommon.gcFirmnumber) + "' Firmnumber,";
                    lcSqlstring = lcSqlstring + " ContractNo,";
                    // CalendarDate is output twice, once renamed ContractDate and once under its
                    // own name.
                    lcSqlstring = lcSqlstring + " CalendarDate ContractDate,";
                    lcSqlstring = lcSqlstring + " CalendarDate,";
                    // The trim applies only to the output; grouping uses the stored BuyorSell
                    // value.
                    lcSqlstring = lcSqlstring + " TRIM(BUYORSELL) BUYORSELL,";
                    // The sum is taken first, then made positive. Quantities -10 and -5 in one
                    // group give 15, and 10 and -4 give 6.
                    lcSqlstring = lcSqlstring + " ABS(SUM(QTY)) Qty,";
                    // Rate is also a grouping key. Trades in one contract at rates 100 and 101
                    // therefore come out as two rows, each with its own summed quantity.
                    lcSqlstring = lcSqlstring + " Rate,";
                    // Only rows whose settlementno equals tcBooktypecode add their qrytradeqty.
                    // For example, qrytradeqty 5 under that book and 3 under 'U' in one group
                    // gives squareoffqty 5.
                    lcSqlstring = lcSqlstring + " SUM (DECODE (settlementno,'" + EscapeSql(tcBooktypecode) + "',qrytradeqty,0)) squareoffqty,";
                    // Delivery quantities are fixed at 0 in this shape, where the full-credit
                    // shape reads them from the trades.
                    lcSqlstring = lcSqlstring + "0 cmdelqty, 0  fnodelqty,0 cdsdelqty, ";
                    // SqExchangeCode copies tcSqExchangecode into every row, next to the stored
                    // exchangecode.
                    lcSqlstring = lcSqlstring + " bursebranchcode ,firmnumber, exchangecode,'" + EscapeSql(tcSqExchangecode) + "'  SqExchangeCode,";
                    // Here the product code is quoted and returned as text, unlike the numeric
                    // comparisons elsewhere.
                    lcSqlstring = lcSqlstring + " '" + tnProductcode + "'  Productcode ,";
                    // GeckoNo is output twice: as Securitycode here and under its own name further
                    // down.
                    lcSqlstring = lcSqlstring + " GeckoNo Securitycode,";
                    lcSqlstring = lcSqlstring + " ProductType,";
                    lcSqlstring = lcSqlstring + " expirydate ,";
                    lcSqlstring = lcSqlstring + " '24:00:00' contractstime,";
                    // ProductShortName is output as SecuritySymbol and also appears among the
                    // grouping keys.
                    lcSqlstring = lcSqlstring + " ProductShortName SecuritySymbol,";
                    lcSqlstring = lcSqlstring + " SUM (DECODE (settlementno,'" + EscapeSql(tcBooktypecode) + "',qrytradeqty,0)) squareoffqty,";
                    lcSqlstring = lcSqlstring + " STRIKEPRICE,";
                    lcSqlstring = lcSqlstring + " Strategycode,";
                    lcSqlstring = lcSqlstring + " Symbol,";
                    lcSqlstring = lcSqlstring + " GeckoNo,";
                    lcSqlstring = lcSqlstring + " Remarks,";
                    lcSqlstring = lcSqlstring + " InstID,";
                    lcSqlstring = lcSqlstring + " InstGroupID,";
                    lcSqlstring = lcSqlstring + " ResultCode,";
                    lcSqlstring = lcSqlstring + " FIRSTDELIVERYDATE,";
                    lcSqlstring = lcSqlstring + " LASTDELIVERYDATE,";
                    lcSqlstring = lcSqlstring + " PREMIUMINTFLAG,";
                    lcSqlstring = lcSqlstring + " ContractReferenceNo,";
                    lcSqlstring = lcSqlstring + " SettlementCode,";
                    lcSqlstring = lcSqlstring + " Bank,";
                    lcSqlstring = lcSqlstring + " MarketLot,";
                    lcSqlstring = lcSqlstring + " UnderLyingSymbol,";
                    lcSqlstring = lcSqlstring + "  ClientCode,DealerCode,";
                    lcSqlstring = lcSqlstring + " Security_ISIN,";
                    // From modstat onward the literals match the order book values of the
                    // full-credit shape: '998', 'P' and 'LA'.
                    lcSqlstring = lcSqlstring + "'998' modstat,";
                    lcSqlstring = lcSqlstring + "' ' SOURCE_CDCFDCFISIN,";
                    lcSqlstring = lcSqlstring + "'P' tradeorigination,";
                    lcSqlstring = lcSqlstring + "'LA' limitsaction,";
                    lcSqlstring = lcSqlstring + "'N' merchantbanker,";
                    lcSqlstring = lcSqlstring + "'0' complexinstrumentid,";
                    lcSqlstring = lcSqlstring + " '0' AS CalculatedMTM,";
                    lcSqlstring = lcSqlstring + " '0' AS RateMultiplier,";
                    lcSqlstring = lcSqlstring + " '0' PremiumAmount,";
                    lcSqlstring = lcSqlstring + " 'INFUTIDX' instrumenttypecde,";
                    lcSqlstring = lcSqlstring + " 'P' priceordelta,";
                    lcSqlstring = lcSqlstring + " 'O' strategyind,";
                    lcSqlstring = lcSqlstring + " 'R' liqindicator,";
                    lcSqlstring = lcSqlstring + " 'N' stopflag,";
                    // SESSIONNO is the number 1 here, where the full-credit shape returns the text
                    // '1'.
                    lcSqlstring = lcSqlstring + " 1 SESSIONNO,";
                    lcSqlstring = lcSqlstring + " '0'   premiumsignvalidity,";
                    lcSqlstring = lcSqlstring + " 'C' hedgegroupid,";
                    // Both parts report a fixed settlementtype of 100 and settkind1 'SPOT',
                    // whatever the source rows hold.
                    lcSqlstring = lcSqlstring + " 100 settlementtype,";
                    lcSqlstring = lcSqlstring + " 'SPOT' settkind1,";
                    // Inst_Group is reported as SettConv1.
                    lcSqlstring = lcSqlstring + " Inst_Group SettConv1,";
                    lcSqlstring = lcSqlstring + " 'Npt' extrule,";
                    lcSqlstring = lcSqlstring + " 0 AssetReferencePrice,";
                    lcSqlstring = lcSqlstring + " NSENewTotAmtCd ,";
                    lcSqlstring = lcSqlstring + " TraderID ,";
                    lcSqlstring = lcSqlstring + " Security_isin ,Pris_branch_pos,sebidormant,interestrate,targetprice,actualsquareoffprice,stoplossprice ,printdescription, hedgeroundlot,hedgeratio";
                    // The first part is limited only by the user's branch code. The firm,
                    // exchange, settlement, product and ledger-date filters below apply to the
                    // qrypflpostion2 part alone.
                    lcSqlstring = lcSqlstring + " FROM qrypflpostion1 ";
                    lcSqlstring = lcSqlstring + " where branchcode=" + "'" + EscapeSql(loLdcommon.gcBranchcode) + "'";
                    // Oracle requires every selected column outside SUM, or another aggregate, to
                    // appear in this list or be built from one that does. A column added to the
                    // SELECT has to be added here too, or the query fails.
                    lcSqlstring = lcSqlstring + " GROUP BY BranchCode,";
                    lcSqlstring = lcSqlstring + " TrCode,";
                    lcSqlstring = lcSqlstring + " acid,";
                    lcSqlstring = lcSqlstring + " BuyorSell,";
                    lcSqlstring = lcSqlstring + " CalendarDate,";
                    lcSqlstring = lcSqlstring + " ContractDate,";
                    lcSqlstring = lcSqlstring + " ContractNo,";
                    lcSqlstring = lcSqlstring + " Rate,";
                    lcSqlstring = lcSqlstring + " PRODUCTTYPE,";
                    lcSqlstring = lcSqlstring + " expirydate,";
                    lcSqlstring = lcSqlstring + " ctrcy,";
                    lcSqlstring = lcSqlstring + "GeckoNo,";
                    lcSqlstring = lcSqlstring + "strategycode,";
                    lcSqlstring = lcSqlstring + " Strikeprice,Productshortname,";
                    lcSqlstring = lcSqlstring + "StrategyName,";
                    lcSqlstring = lcSqlstring + "Instname,";
                    lcSqlstring = lcSqlstring + "optiontype,symbol,";
                    lcSqlstring = lcSqlstring + "dealercode,remarks,instid,instgroupid,resultcode,FIRSTDELIVERYDATE,LASTDELIVERYDATE,PREMIUMINTFLAG,ContractReferenceNo,SettlementCode,Bank,MarketLot,UNDERLYINGSYMBOL,Security_ISIN,ClientCode,contractstime ,exchangecode,Security_isin,Pris_branch_pos,sebidormant,interestrate,targetprice,actualsquareoffprice,stoplossprice ,printdescription, hedgeroundlot,hedgeratio";
                    // In the second part, unnamed literals such as 'SPOT' and 'Npt' get their
                    // column names from the first SELECT, so their position must match settkind1
                    // and extrule there.
                    lcSqlstring = lcSqlstring + " UNION ALL ";
                    // The second part reads qrypflpostion2 and follows the first part's column
                    // order, with its own branch column and its own filters.
                    lcSqlstring = lcSqlstring + " SELECT STRATEGYNAME Instname  ";
                    lcSqlstring = lcSqlstring + " ,decode(instname,'OPTIDX','300','OPTSTK','320','FUTIDX','200','FUTSTK','220',' ') instrumentcode,";
                    lcSqlstring = lcSqlstring + " DECODE(ctrcy , 'INR', DealerCode,' ')     Company,";
                    lcSqlstring = lcSqlstring + "           ctrcy,";
                    lcSqlstring = lcSqlstring + " Instname, ";
                    lcSqlstring = lcSqlstring + " OPTIONTYPE, ";
                    lcSqlstring = lcSqlstring + " StrategyName, ";
                    lcSqlstring = lcSqlstring + " MapID TrCode, ";
                    lcSqlstring = lcSqlstring + " acid createby,";
                    // Here BRANCHCODE is the NonbursebranchCode column. The subquery below
                    // separately looks up a bursebranchcode value for the same row.
                    lcSqlstring = lcSqlstring + " NonbursebranchCode  BRANCHCODE ," + "'" + EscapeSql(loLdcommon.gcFirmnumber) + "' Firmnumber,";
                    lcSqlstring = lcSqlstring + " ContractNo, ";
                    lcSqlstring = lcSqlstring + " CalendarDate ContractDate, ";
                    lcSqlstring = lcSqlstring + " CalendarDate, ";
                    lcSqlstring = lcSqlstring + " TRIM(BuyorSell)  BuyorSell , ";
                    // Both parts must keep the same number of selected columns; an extra or
                    // dropped entry here breaks the UNION ALL.
                    lcSqlstring = lcSqlstring + " ABS(SUM(qty))  qty , ";
                    lcSqlstring = lcSqlstring + " Rate,  ";

                    // Only rows of tcBooktypecode add to this sum, yet the WHERE below keeps only
                    // rows whose settlementno equals tcSqBooktypecode. If tcSqBooktypecode is 'X'
                    // and tcBooktypecode is 'Y', every surviving row has settlementno 'X', so
                    // squareoffqty sums to 0.
                    lcSqlstring = lcSqlstring + " sum(decode(settlementno,'" + EscapeSql(tcBooktypecode) + "',qrytradeqty,0)) squareoffqty, ";
                    lcSqlstring = lcSqlstring + "0 cmdelqty,0  fnodelqty,0  cdsdelqty,";
                    // Scalar subquery: for each grouped row it looks up the smallest trimmed
                    // Nonbursebranchcode with the same ibtrxid in this firm. Min yields NULL when
                    // no row matches, so bursebranchcode can be null here but never in the first
                    // part.
                    lcSqlstring = lcSqlstring + " (Select Min(Trim(Nonbursebranchcode)) Nonbursebranchcode FROM  nse_Trx_nonits_tbl   ";
                    lcSqlstring = lcSqlstring + " WHERE ibtrxid = qrypflpostion2.ibtrxid   ";
                    lcSqlstring = lcSqlstring + " AND Firmnumber = " + "'" + EscapeSql(loLdcommon.gcFirmnumber) + "'";
                    lcSqlstring = lcSqlstring + " ) bursebranchcode  ,firmnumber,exchangecode,'" + EscapeSql(tcSqExchangecode) + "'  SqExchangeCode, ";
                    // tnProductcode is quoted here as well, so both parts return Productcode as
                    // text.
                    lcSqlstring = lcSqlstring + " '" + tnProductcode + "'  Productcode,";
                    lcSqlstring = lcSqlstring + " GeckoNo Securitycode, ";
                    lcSqlstring = lcSqlstring + " ProductType,expirydate, ";
                    lcSqlstring = lcSqlstring + " '24:00:00' contractstime, ";
                    lcSqlstring = lcSqlstring + " ProductShortName SecuritySymbol, ";
                    lcSqlstring = lcSqlstring + " sum(decode(settlementno,'" + EscapeSql(tcBooktypecode) + "',qrytradeqty,0)) squareoffqty, ";

                    lcSqlstring = lcSqlstring + " STRIKEPRICE, ";
                    lcSqlstring = lcSqlstring + " Strategycode,";
                    lcSqlstring = lcSqlstring + " Symbol, ";
                    lcSqlstring = lcSqlstring + " GeckoNo, ";
                    lcSqlstring = lcSqlstring + " Remarks, ";
                    lcSqlstring = lcSqlstring + " InstID, ";
                    lcSqlstring = lcSqlstring + " InstGroupID, ";
                    lcSqlstring = lcSqlstring + " ResultCode,FIRSTDELIVERYDATE,LASTDELIVERYDATE,PREMIUMINTFLAG,ContractReferenceNo,SettlementCode,Bank,MarketLot,UNDERLYINGSYMBOL,";
                    lcSqlstring = lcSqlstring + " ClientCode,DealerCode, Security_ISIN,'998' modstat,' ' SOURCE_CDCFDCFISIN,'P' tradeorigination,'LA' limitsaction,'N' merchantbanker,'0' complexinstrumentid,  ";
                    lcSqlstring = lcSqlstring + " 100 settlementtype, ";
                    lcSqlstring = lcSqlstring + " 'SPOT', ";
                    lcSqlstring = lcSqlstring + " Inst_Group, ";
                    lcSqlstring = lcSqlstring + " 'Npt', ";
                    lcSqlstring = lcSqlstring + " '0' AssetReferencePrice,";
                    lcSqlstring = lcSqlstring + " NSENewTotAmtCd ,";
                    lcSqlstring = lcSqlstring + " TraderID,";
                    lcSqlstring = lcSqlstring + " Security_isin,Pris_branch_pos,sebidormant,interestrate,targetprice,actualsquareoffprice,stoplossprice ,printdescription, hedgeroundlot,hedgeratio";
                    lcSqlstring = lcSqlstring + " FROM qrypflpostion2 ";
                    // This part repeats the session firm filter with an escaped gcFirmnumber. The
                    // square-off exchange code is compared with exchangecode, and tcExchangecode
                    // with bursegroupcode.
                    lcSqlstring = lcSqlstring + " Where firmnumber ='" + EscapeSql(loLdcommon.gcFirmnumber) + "'";
                    lcSqlstring = lcSqlstring + " AND exchangecode = " + "'" + EscapeSql(tcSqExchangecode) + "'";
                    lcSqlstring = lcSqlstring + " AND settlementno = " + "'" + EscapeSql(tcSqBooktypecode) + "'";
                    lcSqlstring = lcSqlstring + " AND settlementtype = " + tnSqSettlement + "";
                    lcSqlstring = lcSqlstring + " AND bursegroupcode = " + "'" + EscapeSql(tcExchangecode) + "'";
                    lcSqlstring = lcSqlstring + " AND Productcode = " + tnProductcode + "";
                    // Contracts dated on or before tdLedgerdate are kept, the same bound as in the
                    // full-credit shape. Rows are filtered before grouping, so later contracts add
                    // nothing to any sum.
                    lcSqlstring = lcSqlstring + " and  trim(contractdate) <= to_date('" + tdLedgerdate.ToString("yyyy-MM-dd") + "','yyyy-mm-dd')";
                    // This is the same optional productCR term as in the full-credit shape; here
                    // it also applies before the sums are formed.
                    if (tnOnlyproductcr == 1)
                    {
                        lcSqlstring = lcSqlstring + " AND productCR  = " + tnProductcode + "";
                    }

                    // This part groups by its own list, which includes Inst_Group, NSENewTotAmtCd
                    // and TraderID, columns that are selected here outside SUM.
                    lcSqlstring = lcSqlstring + " GROUP BY BranchCode,";

                    lcSqlstring = lcSqlstring + "  TrCode,";
                    lcSqlstring = lcSqlstring + " acid,";
                    lcSqlstring = lcSqlstring + " BuyorSell,";
                    lcSqlstring = lcSqlstring + " CalendarDate,";
                    lcSqlstring = lcSqlstring + " ContractDate,";
                    lcSqlstring = lcSqlstring + " ContractNo,";
                    lcSqlstring = lcSqlstring + " Rate,";
                    lcSqlstring = lcSqlstring + " PRODUCTTYPE,";
                    lcSqlstring = lcSqlstring + " expirydate,";
                    lcSqlstring = lcSqlstring + " ctrcy,";
                    lcSqlstring = lcSqlstring + " GeckoNo,";
                    lcSqlstring = lcSqlstring + " strategycode,";
                    lcSqlstring = lcSqlstring + " Strikeprice,Productshortname,";
                    lcSqlstring = lcSqlstring + " StrategyName,";
                    lcSqlstring = lcSqlstring + " Instname,";
                    lcSqlstring = lcSqlstring + " optiontype,symbol,";
                    lcSqlstring = lcSqlstring + " ExchInstrumentName,dealercode,Remarks,InstID,InstGroupID,ResultCode,FIRSTDELIVERYDATE,LASTDELIVERYDATE,PREMIUMINTFLAG,ContractReferenceNo,SettlementCode,Bank,MarketLot,UNDERLYINGSYMBOL,Security_ISIN,ClientCode,contractstime, Inst_Group ,NSENewTotAmtCd ,TraderID ,bursecode,exchangecode,";
                    lcSqlstring = lcSqlstring + " Security_isin,Pris_branch_pos,";
                    lcSqlstring = lcSqlstring + " sebidormant,interestrate,targetprice,actualsquareoffprice,stoplossprice ,printdescription, hedgeroundlot,hedgeratio";
                    lcSqlstring = lcSqlstring + " ORDER BY DECODE(BranchCode,'" + EscapeSql(loLdcommon.gcBranchcode) + "',0,1), SecuritySymbol,";
                    lcSqlstring = lcSqlstring + " OptionType,StrikePrice,";
                    lcSqlstring = lcSqlstring + " RateMultiplier CrplMtmRate,";
                    lcSqlstring = lcSqlstring + " Rate,contractstime,";
                    lcSqlstring = lcSqlstring + " origtradeno TradeReferenceNo,";
                    lcSqlstring = lcSqlstring + " TradeReferenceNo referanceno,";
                    lcSqlstring = lcSqlstring + " ContractDate TrxnDate,";
                    lcSqlstring = lcSqlstring + " tcs tcs,tfr tfr,expirydate,purposecode,sebidormant,interestrate,targetprice,actualsquareoffprice,stoplossprice,printdescription,hedgeroundlot,hedgeratio";
                }

                // The adapter is stored on loLdcommon. Because the connection is already open,
                // Fill leaves it open, and this method closes it below.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstring, loLdcommon.gcConn);
                // Fill runs the whole text as one statement. An Oracle syntax or data error raises
                // an exception here, and the catch turns it into null and a log entry.
                loLdcommon.moDataadapter.Fill(loDs);

                // An empty result is treated as a failure. Callers can tell it apart from an error
                // only through the "No data found" message.
                if (loDs.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "No data found";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // The success path closes the shared connection too, before returning the filled
                // table.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // Only this return hands back data. It is the DataTable created at the top, now
                // holding the columns and rows that Fill produced.
                return loDs;
            }
            catch (Exception loe)
            {
                y = 0;

                // Looks for "line N" in the stack trace; traces without line information leave y
                // at 0.
                if (Regex.IsMatch(loe.StackTrace, @"line \d+"))
                {
                    // A match that starts at the very first character of the trace is ignored and
                    // leaves y at 0.
                    if (int.Parse(Regex.Match(loe.StackTrace, @"line \d+").Index.ToString()) > 0)
                    {
                        // Takes the text after the first "line " in the trace and parses it as the
                        // line number.
                        y = int.Parse(loe.StackTrace.Substring(loe.StackTrace.IndexOf("line ", 0) + 5));
                    }
                }
                loLdcommon.gcErrormessage = "Sebimtfdetails.cs==> " + loe.Message + Environment.NewLine + "Method==> " + MethodBase.GetCurrentMethod().Name + "==> at line " + y;
                // The connection is closed before the log call, so WriteToErrorLog runs with
                // gcConn closed.
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The log entry carries the query text as built so far. The user id and IP address
                // are joined with no separator.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, loe.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSqlstring);
                // The exception is not rethrown here. A caller learns of the failure only through
                // the null result and gcErrormessage.
                return null;
            }
        }
    }
}
