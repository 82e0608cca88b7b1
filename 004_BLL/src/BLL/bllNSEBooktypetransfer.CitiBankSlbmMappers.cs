/*
 * Turns single ADO.NET DataRow records into model objects for the CDSL pledge, direct pay-in, Citi
 * Bank holding and transaction, and SLBM auction shapes. Each method of the nested RowMapper reads
 * one row by column name through the typed BLLConverter getters and returns a new object built
 * with an object initializer. The methods keep no state and read nothing but their row argument,
 * so they can be called in any order and per row.
 */
using System.Data;
using Model;
using Reports;

namespace BLL
{
    public partial class bllNSEBooktypetransfer : BllDisposable
    {
        private sealed partial class RowMapper
        {
            /// <summary>
            /// Copies one pledge row into a new CDSLFields. The getter used for each column fixes
            /// the value's type: identifiers, sequence numbers and codes go through GetInt64,
            /// quantities and values through GetDouble, and every date column through GetDateTime.
            /// To add a column, the row must carry that column name and the getter must match the
            /// property's type.
            /// </summary>
            internal CDSLFields MapCdslFields(DataRow dr)
            {
                // Pledgor and pledgee details come as matched groups (BO id, three name parts, DP
                // internal reference). Keep both groups in step when a column is added to one
                // side.
                return new CDSLFields(){
NLINEIDENTIFIER = BLLConverter.GetInt64(dr, "NLINEIDENTIFIER")
, CPLEDGORBOID = BLLConverter.GetString(dr, "CPLEDGORBOID")
, CPLEDGORFHNAME = BLLConverter.GetString(dr, "CPLEDGORFHNAME")
, CPLEDGORSHNAME = BLLConverter.GetString(dr, "CPLEDGORSHNAME")
, CPLEDGORTHNAME = BLLConverter.GetString(dr, "CPLEDGORTHNAME")
, CPLEDGORDPINTREFNO = BLLConverter.GetString(dr, "CPLEDGORDPINTREFNO")
, NPSN = BLLConverter.GetInt64(dr, "NPSN")
, CPLEDGEEBOID = BLLConverter.GetString(dr, "CPLEDGEEBOID")
, CPLEDGEEFHNAME = BLLConverter.GetString(dr, "CPLEDGEEFHNAME")
, CPLEDGEESHNAME = BLLConverter.GetString(dr, "CPLEDGEESHNAME")
, CPLEDGEETHNAME = BLLConverter.GetString(dr, "CPLEDGEETHNAME")
, CPLEDGEEDPINTREFNO = BLLConverter.GetString(dr, "CPLEDGEEDPINTREFNO")
, CPLEDGESTATUS = BLLConverter.GetString(dr, "CPLEDGESTATUS")
, CVERIFYFLAG = BLLConverter.GetString(dr, "CVERIFYFLAG")
, CISINCODE = BLLConverter.GetString(dr, "CISINCODE")
, CISINSHORTNAME = BLLConverter.GetString(dr, "CISINSHORTNAME")
, NPLEDGEQUANTITY = BLLConverter.GetDouble(dr, "NPLEDGEQUANTITY")
, NPLEDGEVALUE = BLLConverter.GetDouble(dr, "NPLEDGEVALUE")
, DPLEDGESETUPDATE = BLLConverter.GetDateTime(dr, "DPLEDGESETUPDATE")
, DPLEDGORVERIFICATIONDATE = BLLConverter.GetDateTime(dr, "DPLEDGORVERIFICATIONDATE")
, DPLEDGEACCEPTANCEDATE = BLLConverter.GetDateTime(dr, "DPLEDGEACCEPTANCEDATE")
, DPLEDGEEVERIFICATIONDATE = BLLConverter.GetDateTime(dr, "DPLEDGEEVERIFICATIONDATE")
, DREVERSALDATE = BLLConverter.GetDateTime(dr, "DREVERSALDATE")
, DPLEDGECLOSEDATE = BLLConverter.GetDateTime(dr, "DPLEDGECLOSEDATE")
, DPLEDGEEXPIRYDATE = BLLConverter.GetDateTime(dr, "DPLEDGEEXPIRYDATE")
, NTOTALUNPLEDGEQUANTITY = BLLConverter.GetDouble(dr, "NTOTALUNPLEDGEQUANTITY")
, NTOTALCONFISCATEQTY = BLLConverter.GetDouble(dr, "NTOTALCONFISCATEQTY")
, CPLEDGEREMARKS = BLLConverter.GetString(dr, "CPLEDGEREMARKS")
, CFREELOCKINFLAG = BLLConverter.GetString(dr, "CFREELOCKINFLAG")
, CLOCKINID = BLLConverter.GetString(dr, "CLOCKINID")
, DLOCKINEXPIRYDATE = BLLConverter.GetDateTime(dr, "DLOCKINEXPIRYDATE")
, NLOCKINREASONCODE = BLLConverter.GetInt64(dr, "NLOCKINREASONCODE")
, CLOCKINREASON = BLLConverter.GetString(dr, "CLOCKINREASON")
, CAGREEMENTNO = BLLConverter.GetString(dr, "CAGREEMENTNO")
, NPLPARENTSEQUENCENUMBER = BLLConverter.GetInt64(dr, "NPLPARENTSEQUENCENUMBER")
, CMARGINPLEDGEIDENTIFIER = BLLConverter.GetString(dr, "CMARGINPLEDGEIDENTIFIER")
, NMPPARENTPLSEQNO = BLLConverter.GetInt64(dr, "NMPPARENTPLSEQNO")
, NEXCHID = BLLConverter.GetInt64(dr, "NEXCHID")
, CTERMINALCODE = BLLConverter.GetString(dr, "CTERMINALCODE")
, CSEGMENTID = BLLConverter.GetString(dr, "CSEGMENTID")
, NCCID = BLLConverter.GetInt64(dr, "NCCID")
, CCMID = BLLConverter.GetString(dr, "CCMID")
, CTMCPID = BLLConverter.GetString(dr, "CTMCPID")
, CENTITYIDENTIFIER = BLLConverter.GetString(dr, "CENTITYIDENTIFIER")
, NREASONCODE = BLLConverter.GetInt64(dr, "NREASONCODE")
, CCLIENTTERMINALCODE = BLLConverter.GetString(dr, "CCLIENTTERMINALCODE")
, CCLIENTNAME = BLLConverter.GetString(dr, "CCLIENTNAME")
, CBRANCHCODE = BLLConverter.GetString(dr, "CBRANCHCODE")
};
            }

            /// <summary>
            /// Builds one modDirPaySC from a direct pay-in row, carrying the success flag and error
            /// code and description next to the exchange, book type, scrip and client values.
            /// </summary>
            internal modDirPaySC MapDirPaySc(DataRow dr)
            {
                // NSETTLEMENT is read with GetInt32 here, while the SLBM mappers below read their
                // settlement number with GetInt64. Match the property's declared type when
                // changing either one.
                return new modDirPaySC(){
CEXCHCODE = BLLConverter.GetString(dr,  "CEXCHCODE")
, CBOOKTYPE = BLLConverter.GetString(dr,  "CBOOKTYPE")
, NSETTLEMENT = BLLConverter.GetInt32(dr,  "NSETTLEMENT")
, CSCRIPCODE = BLLConverter.GetString(dr,  "CSCRIPCODE")
, CSCRIPNAME = BLLConverter.GetString(dr,  "CSCRIPNAME")
, CCLIENTCODE = BLLConverter.GetString(dr,  "CCLIENTCODE")
, CCLIENTNAME = BLLConverter.GetString(dr,  "CCLIENTNAME")
, CTRANSACTIONTYPE = BLLConverter.GetString(dr,  "CTRANSACTIONTYPE")
, NQUANTITY = BLLConverter.GetDouble(dr,  "NQUANTITY")
, CSUCCESSFLAG = BLLConverter.GetString(dr,  "CSUCCESSFLAG")
, CERRORCODE = BLLConverter.GetString(dr,  "CERRORCODE")
, CERRORDESC = BLLConverter.GetString(dr,  "CERRORDESC")
};
            }

            /// <summary>
            /// Fills the holding side of modCitiBankSC: the holding date, depository, DP and
            /// pledgee DP codes, and the pledge quantity columns. Properties that only
            /// MapCitiBankTransaction sets are left unassigned by this method.
            /// </summary>
            internal modCitiBankSC MapCitiBankHolding(DataRow dr)
            {
                // The six quantity columns are copied as separate doubles. No total or balance is
                // worked out from them here.
                return new modCitiBankSC(){
DHOLDINGDATE = BLLConverter.GetDateTime(dr,  "DHOLDINGDATE")
, CNSDLCDSL = BLLConverter.GetString(dr,  "CNSDLCDSL")
, NUNIQUEDPNUMBER = BLLConverter.GetInt64(dr,  "NUNIQUEDPNUMBER")
, CTERMINALCODE = BLLConverter.GetString(dr,  "CTERMINALCODE")
, CCMCODE = BLLConverter.GetString(dr,  "CCMCODE")
, CISINCODE = BLLConverter.GetString(dr,  "CISINCODE")
, CDPCODE = BLLConverter.GetString(dr,  "CDPCODE")
, CDPID = BLLConverter.GetString(dr,  "CDPID")
, CPLEDGEEDPCODE = BLLConverter.GetString(dr,  "CPLEDGEEDPCODE")
, CPLEDGEEDPID = BLLConverter.GetString(dr,  "CPLEDGEEDPID")
, NPLEDGEQTY = BLLConverter.GetDouble(dr,  "NPLEDGEQTY")
, NREPLEDGEQTY = BLLConverter.GetDouble(dr,  "NREPLEDGEQTY")
, NRETURNQTY = BLLConverter.GetDouble(dr,  "NRETURNQTY")
, NINVOKEDQTY = BLLConverter.GetDouble(dr,  "NINVOKEDQTY")
, NREINVOKEDQTY = BLLConverter.GetDouble(dr,  "NREINVOKEDQTY")
, NCURPLEDGEQTY = BLLConverter.GetDouble(dr,  "NCURPLEDGEQTY")
};
            }

            /// <summary>
            /// Fills the transaction side of the same modCitiBankSC type. It shares CISINCODE,
            /// CDPID and CDPCODE with the holding mapper but reads the client, scrip, branch and
            /// transaction-date columns instead.
            /// </summary>
            internal modCitiBankSC MapCitiBankTransaction(DataRow dr)
            {
                // Five column names (depository, transaction date, DP id, DP code, terminal code)
                // are taken from StringTable at run time, not written as literals. The row must
                // contain whatever names those lookups return, and changing the table entries
                // changes which columns are read.
                return new modCitiBankSC(){
CDEPOSITORY = BLLConverter.GetString(dr,  StringTable.GetString(908524))
, CSCRIPCODE = BLLConverter.GetString(dr,  "CSCRIPCODE")
, CISINCODE = BLLConverter.GetString(dr,  "CISINCODE")
, ClientCode = BLLConverter.GetString(dr,  "CCLIENTCODE")
, DDTOFTRAN = BLLConverter.GetDateTime(dr,  StringTable.GetString(287338))
, NPLEDGEQUANTITY = BLLConverter.GetDouble(dr,  "NPLEDGEQUANTITY")
, CDPID = BLLConverter.GetString(dr,  StringTable.GetString(810020))
, CDPCODE = BLLConverter.GetString(dr,  StringTable.GetString(810045))
, ClientName = BLLConverter.GetString(dr,  "cClientname")
, CTERMCODE = BLLConverter.GetString(dr,  StringTable.GetString(466646))
, CBRANCHCODE = BLLConverter.GetString(dr,  "cBranchcode")
, CSCRIPNAME = BLLConverter.GetString(dr,  "cScripname")
};
            }

            /// <summary>
            /// Maps a full SLBM auction row, including trade, rollover, market price and auction
            /// quantities, the client and exchange ids and DP codes, and the status flags.
            /// </summary>
            internal modSLBMAuction MapSlbmAuction(DataRow dr)
            {
                // Column names here are written in mixed case, unlike the upper-case names in the
                // other mappers. They are passed to BLLConverter exactly as written.
                return new modSLBMAuction(){
cClientcode = BLLConverter.GetString(dr,  "cClientcode")
, cClientname = BLLConverter.GetString(dr,  "cClientname")
, cScripcode = BLLConverter.GetString(dr,  "cScripcode")
, cScripname = BLLConverter.GetString(dr,  "cScripname")
, cBranchcode = BLLConverter.GetString(dr,  "cBranchcode")
, cTerminalcode = BLLConverter.GetString(dr,  "cTerminalcode")
, cExchcode = BLLConverter.GetString(dr,  "cExchcode")
, cBooktypecode = BLLConverter.GetString(dr,  "cBooktypecode")
, nVallan = BLLConverter.GetInt64(dr,  "nVallan")
, Mktsellshort = BLLConverter.GetInt64(dr,  "Mktsellshort")
, nRunningtotal = BLLConverter.GetDouble(dr,  "nRunningtotal")
, cBooktype = BLLConverter.GetString(dr,  "cBooktype")
, cSeries = BLLConverter.GetString(dr,  "cSeries")
, nTradeQuantity = BLLConverter.GetDouble(dr,  "nTradeQuantity")
, nRollover = BLLConverter.GetDouble(dr,  "nRollover")
, dExpirydate = BLLConverter.GetDateTime(dr,  "dExpirydate")
, nSettlementnumber = BLLConverter.GetInt64(dr,  "nSettlementnumber")
, nMarketprice = BLLConverter.GetDouble(dr,  "nMarketprice")
, nAuctionquantity = BLLConverter.GetDouble(dr,  "nAuctionquantity")
, cOurclientid = BLLConverter.GetString(dr,  "cOurclientid")
, cOurclientdpcode = BLLConverter.GetString(dr,  "cOurclientdpcode")
, cExchclientid = BLLConverter.GetString(dr,  "cExchclientid")
, cExchclientdpcode = BLLConverter.GetString(dr,  "cExchclientdpcode")
, cRemark = BLLConverter.GetString(dr,  "cRemark")
, CACTIVE = BLLConverter.GetString(dr,  "CACTIVE")
, CSTATUS = BLLConverter.GetString(dr,  "CSTATUS")
, cSegmentindicator = BLLConverter.GetString(dr,  "cSegmentindicator")
, CTRADED = BLLConverter.GetString(dr,  "CTRADED")
, CEXCHANGESTATUS = BLLConverter.GetString(dr,  "CEXCHANGESTATUS")
};
            }

            /// <summary>
            /// Builds the same modSLBMAuction type from a summary row, which carries only client,
            /// scrip, branch, expiry, settlement and the two Int64 quantity columns.
            /// </summary>
            internal modSLBMAuction MapSlbmAuctionSummary(DataRow dr)
            {
                // This sets nine of the properties that MapSlbmAuction fills, and the column names
                // and getters match that method for those nine. Every other property of the
                // returned object is left unassigned, so code that uses summary results should not
                // read the trade, price or status fields.
                return new modSLBMAuction(){
cClientcode = BLLConverter.GetString(dr,  "cClientcode")
, cClientname = BLLConverter.GetString(dr,  "cClientname")
, cScripcode = BLLConverter.GetString(dr,  "cScripcode")
, cScripname = BLLConverter.GetString(dr,  "cScripname")
, dExpirydate = BLLConverter.GetDateTime(dr,  "dExpirydate")
, cBranchcode = BLLConverter.GetString(dr,  "cBranchcode")
, Mktsellshort = BLLConverter.GetInt64(dr,  "Mktsellshort")
, nVallan = BLLConverter.GetInt64(dr,  "nVallan")
, nSettlementnumber = BLLConverter.GetInt64(dr,  "nSettlementnumber")
};
            }
        }
    }
}
