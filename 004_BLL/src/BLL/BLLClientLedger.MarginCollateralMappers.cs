/*
 * Converts single ADO.NET DataRow objects from margin, collateral, ledger-balance and exchange
 * result sets into the ledger's Model objects, with one method per model type. Each method reads
 * fixed column names from the row and passes every raw value through the bllBase conversion
 * helpers before assigning it to the matching property. The row's columns must therefore include
 * every name the method expects. The methods share no state beyond bllBase and can be called in
 * any order; each call builds a fresh object and only reads the row. The collateral-detail mapper
 * stores its two dates as formatted text instead of DateTime values.
 */
using BLL;
using System;
using System.Data;
using static BLL.BLLClientLedger;

namespace BLL
{
    public partial class BLLClientLedger : BllDisposable
    {
        private sealed partial class RowMapper
        {
            /// <summary>
            /// Reads a transaction date and an amount. The DataRow string indexer throws
            /// ArgumentException when a named column is absent from the row's table, and this holds
            /// for every mapper here.
            /// </summary>
            internal Model.Reldate MapReldate(DataRow row)
            {
                return new Model.Reldate
                {
                    DTRANSACTIONDATE = bllBase.DateTime(row["DTRANSACTIONDATE"]),
                    NAMOUNT = bllBase.Double(row["NAMOUNT"])
                };
            }

            /// <summary>
            /// Column names match property names one for one: CEXCHCODE is read as text, and the
            /// span, MVM and amount columns are read as doubles.
            /// </summary>
            internal Model.Spanbreak MapSpanbreak(DataRow row)
            {
                return new Model.Spanbreak
                {
                    CEXCHCODE = bllBase.String(row["CEXCHCODE"], true),
                    NSPANMARGIN = bllBase.Double(row["NSPANMARGIN"]),
                    NMVMMARGIN = bllBase.Double(row["NMVMMARGIN"]),
                    NAMOUNT = bllBase.Double(row["NAMOUNT"])
                };
            }

            /// <summary>
            /// NSETTLEMENT is the only value in this file converted through Int32; the other values
            /// are text or doubles.
            /// </summary>
            internal Model.Chargemargin MapChargemargin(DataRow row)
            {
                return new Model.Chargemargin
                {
                    CCLIENTCODE = bllBase.String(row["CCLIENTCODE"], true),
                    CEXCHCODE = bllBase.String(row["CEXCHCODE"], true),
                    CBOOKTYPE = bllBase.String(row["CBOOKTYPE"], true),
                    NSETTLEMENT = bllBase.Int32(row["NSETTLEMENT"]),
                    NAMOUNT = bllBase.Double(row["NAMOUNT"])
                };
            }

            /// <summary>
            /// Both dates stay DateTime values here, unlike the formatted strings built in
            /// MapTblCollateralDet.
            /// </summary>
            internal Model.OtherthanShares MapOtherthanShares(DataRow row)
            {
                return new Model.OtherthanShares
                {
                    CCLIENTCODE = bllBase.String(row["CCLIENTCODE"], true),
                    DRECDATE = bllBase.DateTime(row["DRECDATE"]),
                    CINSTRUMENTTYPE = bllBase.String(row["CINSTRUMENTTYPE"], true),
                    CINSTNUMBER = bllBase.String(row["CINSTNUMBER"], true),
                    NCOLLATERALBEFORE = bllBase.Double(row["NCOLLATERALBEFORE"]),
                    CCOLLATERALREMARKS = bllBase.String(row["CCOLLATERALREMARKS"], true),
                    NCOLLATERAL = bllBase.Double(row["NCOLLATERAL"]),
                    EXPIRYDATE = bllBase.DateTime(row["EXPIRYDATE"])
                };
            }

            /// <summary>
            /// Quantity, market rate, haircut and both collateral values are copied as read. No
            /// valuation is computed here, so NESTCOLLVAL comes straight from the row.
            /// </summary>
            internal Model.Collshares MapCollshares(DataRow row)
            {
                return new Model.Collshares
                {
                    CCLIENTCODE = bllBase.String(row["CCLIENTCODE"], true),
                    CSCRIPCODE = bllBase.String(row["CSCRIPCODE"], true),
                    CSCRIPNAME = bllBase.String(row["CSCRIPNAME"], true),
                    NQUANTITY = bllBase.Double(row["NQUANTITY"]),
                    NMARKETRATE = bllBase.Double(row["NMARKETRATE"]),
                    NHAIRCUT = bllBase.Double(row["NHAIRCUT"]),
                    NCOLLATERALBEFORE = bllBase.Double(row["NCOLLATERALBEFORE"]),
                    NESTCOLLVAL = bllBase.Double(row["NESTCOLLVAL"])
                };
            }

            /// <summary>
            /// Running and cleared running balances are taken from the row rather than summed here,
            /// so their values depend entirely on the query that filled the table.
            /// </summary>
            internal Model.Ledgerbal MapLedgerbal(DataRow row)
            {
                return new Model.Ledgerbal
                {
                    CCLIENTCODE = bllBase.String(row["CCLIENTCODE"], true),
                    DDTOFTRAN = bllBase.DateTime(row["DDTOFTRAN"]),
                    NDEBITAMOUNT = bllBase.Double(row["NDEBITAMOUNT"]),
                    NCREDITAMOUNT = bllBase.Double(row["NCREDITAMOUNT"]),
                    NCLEARCREDIT = bllBase.Double(row["NCLEARCREDIT"]),
                    NRUNNINGBALANCE = bllBase.Double(row["NRUNNINGBALANCE"]),
                    NCLEARRUNNINGBALANCE = bllBase.Double(row["NCLEARRUNNINGBALANCE"])
                };
            }

            internal Model.Adhoc MapAdhoc(DataRow row)
            {
                return new Model.Adhoc
                {
                    CCLIENTCODE = bllBase.String(row["CCLIENTCODE"], true),
                    NCHARGEAMOUNT = bllBase.Double(row["NCHARGEAMOUNT"])
                };
            }

            internal Model.BankGuarantee MapBankGuarantee(DataRow row)
            {
                return new Model.BankGuarantee
                {
                    CCLIENTCODE = bllBase.String(row["CCLIENTCODE"], true),
                    NBANKGUARANTEE = bllBase.Double(row["NBANKGUARANTEE"]),
                    NFDRVALUE = bllBase.Double(row["NFDRVALUE"])
                };
            }

            /// <summary>
            /// Only these two text columns are read; any other columns in the row are ignored, as
            /// in every mapper here.
            /// </summary>
            internal Model.ExchangeSetup MapExchangeSetup(DataRow row)
            {
                return new Model.ExchangeSetup
                {
                    CEXCHCODE = bllBase.String(row["CEXCHCODE"], true),
                    CSEBIREGISTRATIONNUMBER = bllBase.String(row["CSEBIREGISTRATIONNUMBER"], true)
                };
            }

            /// <summary>
            /// Column names differ from property names here: the CLIENTCODE column fills
            /// ClientCode.
            /// </summary>
            internal Model.tblCollateralDet MapTblCollateralDet(DataRow row)
            {
                Model.tblCollateralDet tblCollateralDet = new Model.tblCollateralDet
                {
                    ClientCode = bllBase.String(row["CLIENTCODE"], true)
                };
                tblCollateralDet.ISSUEBANK = bllBase.String(row["ISSUEBANK"], true);
                tblCollateralDet.INSTRUMENTTYPE = bllBase.String(row["INSTRUMENTTYPE"], true);
                tblCollateralDet.EXCHCODE = bllBase.String(row["EXCHCODE"], true);
                tblCollateralDet.INSTNUMBER = bllBase.String(row["INSTNUMBER"], true);
                // The value is converted to DateTime and then formatted as
                // day/month/four-digit-year text. In a .NET custom format, '/' becomes the current
                // culture's date separator, so the stored string follows the thread culture.
                tblCollateralDet.EXPIRYDATE = bllBase.DateTime(row["EXPIRYDATE"]).ToString("dd/MM/yyyy");
                tblCollateralDet.COLRECDATE = bllBase.DateTime(row["COLRECDATE"]).ToString("dd/MM/yyyy");
                tblCollateralDet.NESTVALUE = bllBase.Double(row["NESTVALUE"]);
                return tblCollateralDet;
            }
        }

        private sealed partial class LedgerRowMapper
        {
            /// <summary>
            /// Public field holding this mapper's DataTable; callers read and assign it directly.
            /// </summary>
            public DataTable Table;
        }
    }
}
