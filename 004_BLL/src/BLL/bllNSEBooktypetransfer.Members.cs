using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class bllNSEBooktypetransfer : BllDisposable
    {
        /// <summary>
        /// The company codes of a CODE, NAME table (GEN_MST_COMPANYCODES, as bllExchangeMaster
        /// reads it) as client lookups: one a row, its code and name.
        /// </summary>
        public static List<Model.CCLookUp> FillCCLookUp(DataTable dt)
        {
            return (from DataRow row in dt.Rows
                    select new Model.CCLookUp
                    {
                        ccl_code = bllBase.String(row["CODE"]),
                        ccl_name = bllBase.String(row["NAME"])
                    }).ToList();
        }
            /// <summary>
        /// The depository instruction rows of the DIS options, one record a row, each field from
        /// the column of its own name (as the other version's mapper names them).
        /// </summary>
        private List<Model.modCitiBankSC> ParseCitiBankRows(DataTable dt)
        {
            return (from DataRow row in dt.Rows select RowMapper.Instance.MapCitiBankTransaction2(row)).ToList();
        }

        /// <summary>
        /// The reversal rows of the DIS options, one record a row, each field from the column of
        /// its own name (as the other version's mapper names them).
        /// </summary>
        private List<Model.modreversalfile> ParseReversalRows(DataTable dt)
        {
            return (from DataRow row in dt.Rows
                    select new Model.modreversalfile
                    {
                        Broker = BLLConverter.GetString(row, "Broker"),
                        TradeDate = BLLConverter.GetString(row, "TradeDate"),
                        BeneID = BLLConverter.GetString(row, "BeneID"),
                        BeneficiaryName = BLLConverter.GetString(row, "BeneficiaryName"),
                        BeneficiaryStatus = BLLConverter.GetString(row, "BeneficiaryStatus"),
                        Symbol = BLLConverter.GetString(row, "Symbol"),
                        Series = BLLConverter.GetString(row, "Series"),
                        ISIN = BLLConverter.GetString(row, "ISIN"),
                        BookType = BLLConverter.GetString(row, "BookType"),
                        BookTypeDescription = BLLConverter.GetString(row, "BookTypeDescription"),
                        ExchangeCode = BLLConverter.GetString(row, "ExchangeCode"),
                        Settlement = BLLConverter.GetString(row, "Settlement"),
                        Memberidnumber = BLLConverter.GetString(row, "Memberidnumber"),
                        PayInDate = BLLConverter.GetString(row, "PayInDate"),
                        ClosingBalance = BLLConverter.GetString(row, "ClosingBalance"),
                        DRCRFlag = BLLConverter.GetString(row, "DRCRFlag"),
                        PurchasedPosition = BLLConverter.GetString(row, "PurchasedPosition"),
                        SoldPosition = BLLConverter.GetString(row, "SoldPosition"),
                        Remarks = BLLConverter.GetString(row, "Remarks"),
                        BeneExchangecode = BLLConverter.GetString(row, "BeneExchangecode"),
                        BeneficiaryID = BLLConverter.GetString(row, "BeneficiaryID"),
                        BankCode = BLLConverter.GetString(row, "BankCode"),
                        StatusCode = BLLConverter.GetString(row, "StatusCode"),
                        StatusDescription = BLLConverter.GetString(row, "StatusDescription"),
                        NSClosingBalance = BLLConverter.GetString(row, "NSClosingBalance"),
                        Closingbalanceflag = BLLConverter.GetString(row, "Closingbalanceflag"),
                        NSPCNSD = BLLConverter.GetString(row, "NSPCNSD"),
                        NSSCNPD = BLLConverter.GetString(row, "NSSCNPD"),
                        Client1 = BLLConverter.GetString(row, "Client1"),
                        Client2 = BLLConverter.GetString(row, "Client2"),
                        Pan = BLLConverter.GetString(row, "Pan"),
                        ActivationDate = BLLConverter.GetString(row, "ActivationDate"),
                        DeactivationDate = BLLConverter.GetString(row, "DeactivationDate"),
                        DPAccnotrading = BLLConverter.GetString(row, "DPAccnotrading"),
                        AccountType = BLLConverter.GetString(row, "AccountType"),
                        Ledgerbalance = BLLConverter.GetString(row, "Ledgerbalance"),
                        Curbalflag = BLLConverter.GetString(row, "Curbalflag"),
                        GrosspurchasedPosition = BLLConverter.GetString(row, "GrosspurchasedPosition"),
                        Grosssoldposition = BLLConverter.GetString(row, "Grosssoldposition"),
                        PosPendingTransactions = BLLConverter.GetString(row, "PosPendingTransactions"),
                        FORDER = BLLConverter.GetString(row, "FORDER"),
                    }).ToList();
        }

        /// <summary>
        /// The exchange's PAN status rows, one record a row: the depository instruction columns,
        /// each from the column of its own name (as the other version's mapper names them).
        /// </summary>
        private List<Model.modCitiBanPankSC> ParseCitiBanPankRows(DataTable dt)
        {
            return (from DataRow row in dt.Rows
                    select new Model.modCitiBanPankSC
                    {
                        DRCRFLAG = BLLConverter.GetString(row, "DRCRFlag"),
                        UNIQUEREFNO = BLLConverter.GetString(row, "UNIQUEREFNO"),
                        BENDOR = BLLConverter.GetString(row, "BENDOR"),
                        FROMBOID = BLLConverter.GetString(row, "FROMBOID"),
                        TOBOID = BLLConverter.GetString(row, "TOBOID"),
                        TRFQLTY = BLLConverter.GetString(row, "TRFQLTY"),
                        BROKERSETNO = BLLConverter.GetString(row, "BROKERSETNO"),
                        CLRGORG = BLLConverter.GetString(row, "CLRGORG"),
                        CLRGCODE = BLLConverter.GetString(row, "CLRGCODE"),
                        BENACCTNO = BLLConverter.GetString(row, "BENACCTNO"),
                        BRANCHCODE = BLLConverter.GetString(row, "BRANCHCODE"),
                        TRDDTIME = BLLConverter.GetString(row, "TRDDTIME"),
                        ISIN = BLLConverter.GetString(row, "ISIN"),
                        TRADETYPE = BLLConverter.GetString(row, "TRADETYPE"),
                        ORDERNO = BLLConverter.GetString(row, "ORDERNO"),
                        TRADENO = BLLConverter.GetString(row, "TRADENO"),
                        TRDQTY = BLLConverter.GetString(row, "TRDQTY"),
                        TRFSOURCE = BLLConverter.GetString(row, "TRFSOURCE"),
                        TRFREASON = BLLConverter.GetString(row, "TRFREASON"),
                        TRFTYPE = BLLConverter.GetString(row, "TRFTYPE"),
                        DELVRYTYPE = BLLConverter.GetString(row, "DELVRYTYPE"),
                        TRTYPE = BLLConverter.GetString(row, "TRTYPE"),
                        PAYBY = BLLConverter.GetString(row, "PAYBY"),
                        PAYOPT = BLLConverter.GetString(row, "PAYOPT"),
                        ACCTYPE = BLLConverter.GetString(row, "ACCTYPE"),
                        PAYBNK = BLLConverter.GetString(row, "PAYBNK"),
                        TOSTTBOID = BLLConverter.GetString(row, "TOSTTBOID"),
                        TOSTTBROKERID = BLLConverter.GetString(row, "TOSTTBROKERID"),
                        NSECLRMEMID = BLLConverter.GetString(row, "NSECLRMEMID"),
                        BOTOBOTRDTYPE = BLLConverter.GetString(row, "BOTOBOTRDTYPE"),
                        ALLOCID = BLLConverter.GetString(row, "ALLOCID"),
                        PERSONALISEDNAME = BLLConverter.GetString(row, "PERSONALISEDNAME"),
                        NOOFCERTIFICATE = BLLConverter.GetString(row, "NOOFCERTIFICATE"),
                        NOOFDELVRYDONE = BLLConverter.GetString(row, "NOOFDELVRYDONE"),
                        TYPOFTRANS = BLLConverter.GetString(row, "TYPOFTRANS"),
                        ISSUECOMMENT = BLLConverter.GetString(row, "ISSUECOMMENT"),
                        FREE1 = BLLConverter.GetString(row, "FREE1"),
                    }).ToList();
        }

        private sealed partial class RowMapper
        {
            internal static readonly RowMapper Instance = new RowMapper();

            internal Model.modCitiBankSC MapCitiBankTransaction2(DataRow row)
            {
                return new Model.modCitiBankSC
                {
                    DRCRFlag = BLLConverter.GetString(row, "DRCRFlag"),
                    UNIQUEREFNO = BLLConverter.GetString(row, "UNIQUEREFNO"),
                    BENDOR = BLLConverter.GetString(row, "BENDOR"),
                    FROMBOID = BLLConverter.GetString(row, "FROMBOID"),
                    TOBOID = BLLConverter.GetString(row, "TOBOID"),
                    TRFQLTY = BLLConverter.GetString(row, "TRFQLTY"),
                    BROKERSETNO = BLLConverter.GetString(row, "BROKERSETNO"),
                    CLRGORG = BLLConverter.GetString(row, "CLRGORG"),
                    CLRGCODE = BLLConverter.GetString(row, "CLRGCODE"),
                    BENACCTNO = BLLConverter.GetString(row, "BENACCTNO"),
                    BRANCHCODE = BLLConverter.GetString(row, "BRANCHCODE"),
                    TRDDTIME = BLLConverter.GetString(row, "TRDDTIME"),
                    ISIN = BLLConverter.GetString(row, "ISIN"),
                    TRADETYPE = BLLConverter.GetString(row, "TRADETYPE"),
                    ORDERNO = BLLConverter.GetString(row, "ORDERNO"),
                    TRADENO = BLLConverter.GetString(row, "TRADENO"),
                    TRDQTY = BLLConverter.GetString(row, "TRDQTY"),
                    TRFSOURCE = BLLConverter.GetString(row, "TRFSOURCE"),
                    TRFREASON = BLLConverter.GetString(row, "TRFREASON"),
                    TRFTYPE = BLLConverter.GetString(row, "TRFTYPE"),
                    DELVRYTYPE = BLLConverter.GetString(row, "DELVRYTYPE"),
                    TRTYPE = BLLConverter.GetString(row, "TRTYPE"),
                    PAYBY = BLLConverter.GetString(row, "PAYBY"),
                    PAYOPT = BLLConverter.GetString(row, "PAYOPT"),
                    ACCTYPE = BLLConverter.GetString(row, "ACCTYPE"),
                    PAYBNK = BLLConverter.GetString(row, "PAYBNK"),
                    TOSTTBOID = BLLConverter.GetString(row, "TOSTTBOID"),
                    TOSTTBROKERID = BLLConverter.GetString(row, "TOSTTBROKERID"),
                    NSECLRMEMID = BLLConverter.GetString(row, "NSECLRMEMID"),
                    BOTOBOTRDTYPE = BLLConverter.GetString(row, "BOTOBOTRDTYPE"),
                    ALLOCID = BLLConverter.GetString(row, "ALLOCID"),
                    PERSONALISEDNAME = BLLConverter.GetString(row, "PERSONALISEDNAME"),
                    NOOFCERTIFICATE = BLLConverter.GetString(row, "NOOFCERTIFICATE"),
                    NOOFDELVRYDONE = BLLConverter.GetString(row, "NOOFDELVRYDONE"),
                    TYPOFTRANS = BLLConverter.GetString(row, "TYPOFTRANS"),
                    ISSUECOMMENT = BLLConverter.GetString(row, "ISSUECOMMENT"),
                    FREE1 = BLLConverter.GetString(row, "FREE1"),
                };
            }

            /// <summary>
            /// A CKYC status row: the PAN and its remark, as the book type log maps them.
            /// </summary>
            internal Model.BookTypeTransfer MapBookTypeRemark(DataRow row)
            {
                return new Model.BookTypeTransfer
                {
                    cPanno = BLLConverter.GetString(row, "PANNO"),
                    cRemark = BLLConverter.GetString(row, "REMARK"),
                };
            }

            /// <summary>
            /// A scrip's book type row, as the book name list maps it; a column the table lacks
            /// gives an empty field.
            /// </summary>
            internal Model.BookTypeTransfer MapBookTypeDetail(DataRow row)
            {
                return new Model.BookTypeTransfer
                {
                    CINTERNALCODE = BLLConverter.GetString(row, "CINTERNALCODE"),
                    CSCRIPCODE = BLLConverter.GetString(row, "CSCRIPCODE"),
                    CSCRIPNAME = BLLConverter.GetString(row, "CSCRIPNAME"),
                    NFACEVALUE = BLLConverter.GetString(row, "NFACEVALUE"),
                    NMARKLOT = BLLConverter.GetString(row, "NMARKLOT"),
                    CMARKETTYPE = BLLConverter.GetString(row, "CMARKETTYPE"),
                    CSTKCODE = BLLConverter.GetString(row, "CSTKCODE"),
                    CSYMBOL = BLLConverter.GetString(row, "CSYMBOL"),
                    CSERIES = BLLConverter.GetString(row, "CSERIES"),
                    CEXCHANGE = BLLConverter.GetString(row, "CEXCHANGE"),
                    CBOOKTYPE = BLLConverter.GetString(row, "CBOOKTYPE"),
                    CBOOKSHORT = BLLConverter.GetString(row, "CBOOKSHORT"),
                    CACTIVE = BLLConverter.GetString(row, "CACTIVE"),
                    NBOOKEXIST = BLLConverter.GetString(row, "NBOOKEXIST"),
                    NBREAKUP = BLLConverter.GetString(row, "NBREAKUP"),
                    CBROKSHORT = BLLConverter.GetString(row, "CBROKSHORT"),
                };
            }
        }
    }
}
