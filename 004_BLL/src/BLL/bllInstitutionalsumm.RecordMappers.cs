/*
 * Turns DataRow objects from institutional trade queries into Model.Institutionalsumm objects. It
 * does this with three private static mappers, one for each row shape: a full contract row, a
 * scrip-wise trade row and a summary row, each filling fewer fields than the one before. Each
 * mapper reads named columns through the DataRow indexer and converts each value with a bllBase
 * String, Int32, Double or DateTime helper, building the model in one object initializer. The
 * mappers keep no state and use only the row passed in, so their call order does not matter. Being
 * private, they are reachable only from other parts of this partial class.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using Model;

namespace BLL
{
    /// <summary>
    /// Business Logic Class for tblInstitutionalsumm
    /// </summary>
    public partial class bllInstitutionalsumm : BllDisposable
    {
        #region Methods

        #region Others

        /// <summary>
        /// Maps a full institutional contract row
        /// </summary>
        /// <param name="dr">dr</param>
        /// <returns></returns>
        private static Model.Institutionalsumm MapFullRecord(DataRow dr)
        {
            // Builds the widest object from a full contract row. Every indexed column must exist
            // in the row's table, because the DataRow indexer throws ArgumentException for an
            // unknown column name. Each value goes through the bllBase helper that matches the
            // property type, so INVALLAN becomes an int and INMARKETRAT a double. The last eight
            // GST turnover and other-tax values are read through BLLConverter.GetDouble, which
            // takes the row and the column name instead of an indexed value. Their handling of
            // absent or null values therefore follows that helper, not bllBase.Double. icBuysell
            // and inBrokpercontract are not set here.
            return new Model.Institutionalsumm()
            {
                icExcode             = bllBase.String(dr["ICEXCCODE"], true),
                icClientcode         = bllBase.String(dr["ICCLIENTCODE"], true),
                icClientname         = bllBase.String(dr["ICCLIENTNAME"], true),
                icExchCode           = bllBase.String(dr["ICEXCH"], true),
                icBooktypecode       = bllBase.String(dr["ICBOOKTYPECODE"], true),
                icBooktype           = bllBase.String(dr["ICBOOKTYPE"], true),
                inVallan             = bllBase.Int32(dr["INVALLAN"]),
                Ordernumber          = bllBase.String(dr["ORDERNUBER"], true),
                Ordertime            = bllBase.String(dr["ORDERTIME"], true),
                idtrandate           = bllBase.DateTime(dr["DTTRANDATE"]),
                icTradenumber        = bllBase.String(dr["ICTRADENO"], true),
                Tradedatetime        = bllBase.String(dr["TRADEDATETIME"], true),
                icProvider           = bllBase.String(dr["ICPRVD"], true),
                icSebno              = bllBase.String(dr["ICSEBINO"], true),
                cCustodiansebiregno  = bllBase.String(dr["CCUSTODIANSEBIREGNO"], true),
                ExchSebiregnnumber   = bllBase.String(dr["ICEXSEBILICNO"], true),
                icStpcustodian       = bllBase.String(dr["ICSTPCUSTODIAN"], true),
                cAddress1            = bllBase.String(dr["CADD1"], true),
                cAddress2            = bllBase.String(dr["CADD2"], true),
                cAddress3            = bllBase.String(dr["CADD3"], true),
                inInstMark           = bllBase.Int32(dr["INSTMARK"]),
                icPartcode           = bllBase.String(dr["ICPARTCODE"], true),
                PayoutDate           = bllBase.DateTime(dr["DTPAYOUTDATE"]),
                icContract           = bllBase.String(dr["ICCONTRACT"], true),
                nTotalcontract       = bllBase.Int32(dr["NTOTALCONTRACT"]),
                inMarketrat          = bllBase.Double(dr["INMARKETRAT"]),
                nBrokpshar           = bllBase.Double(dr["NBROKPSHAR"]),
                icTrantype           = bllBase.String(dr["ICTRANTPYE"], true),
                inQuantity           = bllBase.Double(dr["INQUANTITY"]),
                nMarketValue         = bllBase.Double(dr["NMARKETVALUE"]),
                nSttAmount           = bllBase.Double(dr["NSTTAMOUNT"]),
                nServiceTax          = bllBase.Double(dr["NSERVICETAX"]),
                nTurnOverTax         = bllBase.Double(dr["NTURNOVERTAX"]),
                nStampCharge         = bllBase.Double(dr["NSTAMPCHARGE"]),
                nNetValue            = bllBase.Double(dr["NNETVALUE"]),
                icIsincode           = bllBase.String(dr["ICISINCODE"], true),
                icScripcode          = bllBase.String(dr["ICSCRIPCODE"], true),
                icScripname          = bllBase.String(dr["ICSCRIPNAME"], true),
                ininstlot            = bllBase.Int32(dr["ININSTLOT"]),
                nCGSTpercent         = bllBase.Double(dr["NCGSTPERCENT"]),
                nSGSTpercent         = bllBase.Double(dr["NSGSTPERCENT"]),
                nIGSTpercent         = bllBase.Double(dr["NIGSTPERCENT"]),
                nUGSTpercent         = bllBase.Double(dr["NUGSTPERCENT"]),
                nOthercharges        = bllBase.Double(dr["NOTHERCHARGES"]),
                NCGSTTURNOVERTAX     = BLLConverter.GetDouble(dr, "NCGSTTURNOVERTAX"),
                NSGSTTURNOVERTAX     = BLLConverter.GetDouble(dr, "NSGSTTURNOVERTAX"),
                NIGSTTURNOVERTAX     = BLLConverter.GetDouble(dr, "NIGSTTURNOVERTAX"),
                NUGSTTURNOVERTAX     = BLLConverter.GetDouble(dr, "NUGSTTURNOVERTAX"),
                NCGSTOTHERTAX        = BLLConverter.GetDouble(dr, "NCGSTOTHERTAX"),
                NSGSTOTHERTAX        = BLLConverter.GetDouble(dr, "NSGSTOTHERTAX"),
                NIGSTOTHERTAX        = BLLConverter.GetDouble(dr, "NIGSTOTHERTAX"),
                NUGSTOTHERTAX        = BLLConverter.GetDouble(dr, "NUGSTOTHERTAX"),
            };
        }

        /// <summary>
        /// Maps a scrip-wise trade row
        /// </summary>
        /// <param name="dr">dr</param>
        /// <returns></returns>
        private static Model.Institutionalsumm MapScripRecord(DataRow dr)
        {
            // Fills only the fields a scrip-wise trade row carries. Other properties, such as
            // client name, addresses, tax amounts and dates, keep whatever the
            // Model.Institutionalsumm constructor gives them. Unlike MapFullRecord, it sets
            // icBuysell and inBrokpercontract. It also takes Ordernumber from INORDERNO and
            // icTrantype from ICTRANTYPE, which are not the column names MapFullRecord uses for
            // those properties, so a row must carry the column names of the mapper it is given to.
            return new Model.Institutionalsumm()
            {
                icClientcode         = bllBase.String(dr["ICCLIENTCODE"], true),
                icScripcode          = bllBase.String(dr["ICSCRIPCODE"], true),
                icExchCode           = bllBase.String(dr["ICEXCH"], true),
                icBooktypecode       = bllBase.String(dr["ICBOOKTYPECODE"], true),
                icBooktype           = bllBase.String(dr["ICBOOKTYPE"], true),
                inVallan             = bllBase.Int32(dr["INVALLAN"]),
                icBuysell            = bllBase.String(dr["ICBUYSELL"], true),
                inQuantity           = bllBase.Double(dr["INQUANTITY"]),
                inMarketrat          = bllBase.Double(dr["INMARKETRAT"]),
                inBrokpercontract    = bllBase.Double(dr["INBROKPERCONTRACT"]),
                Tradedatetime        = bllBase.String(dr["TRADEDATETIME"], true),
                icTradenumber        = bllBase.String(dr["ICTRADENO"], true),
                icTrantype           = bllBase.String(dr["ICTRANTYPE"], true),
                Ordernumber          = bllBase.String(dr["INORDERNO"], true),
                inInstMark           = bllBase.Int32(dr["INSTMARK"]),
            };
        }

        /// <summary>
        /// Maps a trade summary row
        /// </summary>
        /// <param name="dr">dr</param>
        /// <returns></returns>
        private static Model.Institutionalsumm MapSummaryRecord(DataRow dr)
        {
            // Sets just the scrip code, exchange, book type code and name, INVALLAN, market rate,
            // trade number and order number. Client code, quantity and every amount keep the
            // constructor's values. As in MapScripRecord, the order number comes from INORDERNO. A
            // row needs only these eight columns, and any extra columns are ignored.
            return new Model.Institutionalsumm()
            {
                icScripcode          = bllBase.String(dr["ICSCRIPCODE"], true),
                icExchCode           = bllBase.String(dr["ICEXCH"], true),
                icBooktypecode       = bllBase.String(dr["ICBOOKTYPECODE"], true),
                icBooktype           = bllBase.String(dr["ICBOOKTYPE"], true),
                inVallan             = bllBase.Int32(dr["INVALLAN"]),
                inMarketrat          = bllBase.Double(dr["INMARKETRAT"]),
                icTradenumber        = bllBase.String(dr["ICTRADENO"], true),
                Ordernumber          = bllBase.String(dr["INORDERNO"], true),
            };
        }

        #endregion

        #endregion

    }
}
