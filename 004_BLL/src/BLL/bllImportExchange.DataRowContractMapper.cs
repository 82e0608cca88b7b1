/*
 * Converts one row of an imported table into an MCXContract by reading each known column by its
 * header text, such as "Rec Type" or "Cont Code". MapFromRow tests each header against the
 * mapper's Table before reading that cell, so a row can lack any of these columns without failing.
 * A missing column gives a default instead: an empty string for text, 0 for integers and 0.0 for
 * the trade lot. The one exception is ExpDate, which falls back to the current time.
 */
using System;
using System.Web;
using System.Linq;
using DAL;

using System.Data;
using Microsoft.Win32;

namespace BLL
{
	public partial class bllImportExchange : BllDisposable
	{
		private sealed partial class DataRowContractMapper
		{
			/// <summary>
			/// Column presence is checked on Table, not on m.Table, so m must come from Table or
			/// from a table with the same columns. If a header is in Table but not in the row's own
			/// table, the DataRow indexer throws ArgumentException. The method reads only from the
			/// row and returns a new object each time; it changes nothing shared.
			/// </summary>
			internal Model.MCXContract MapFromRow(DataRow m)
			{

                // Every property is set below, so no property keeps the default value it has in
                // the Model class.
                Model.MCXContract dataobj = new Model.MCXContract();
                // Each text field has the same shape. If the column is missing, the conditional
                // gives null, and ?? turns that null into "". If the column is present and
                // bllBase.String returns null, ?? turns that into "" as well. A text field from
                // these lines is therefore never null.
                dataobj.cRectype = (Table.Columns.Contains("Rec Type") ? bllBase.String(m["Rec Type"], true) : null) ?? "";
                dataobj.cContcode = (Table.Columns.Contains("Cont Code") ? bllBase.String(m["Cont Code"], true) : null) ?? "";
                dataobj.cComAsset = (Table.Columns.Contains("Com Asset") ? bllBase.String(m["Com Asset"], true) : null) ?? "";
                dataobj.cSymbol = (Table.Columns.Contains("Symbol") ? bllBase.String(m["Symbol"], true) : null) ?? "";
                dataobj.cComgroup = (Table.Columns.Contains("Com Group") ? bllBase.String(m["Com Group"], true) : null) ?? "";
                dataobj.cOptiontype = (Table.Columns.Contains("Option type") ? bllBase.String(m["Option type"], true) : null) ?? "";
                dataobj.cContdesc = (Table.Columns.Contains("Cont Desc") ? bllBase.String(m["Cont Desc"], true) : null) ?? "";
                dataobj.cQuotmet = (Table.Columns.Contains("Quot Met") ? bllBase.String(m["Quot Met"], true) : null) ?? "";
                dataobj.cNearmonth = (Table.Columns.Contains("Near Month") ? bllBase.String(m["Near Month"], true) : null) ?? "";
                dataobj.cFarmonth = (Table.Columns.Contains("Far Month") ? bllBase.String(m["Far Month"], true) : null) ?? "";
                dataobj.cContstart = (Table.Columns.Contains("Cont Start") ? bllBase.String(m["Cont Start"], true) : null) ?? "";
                dataobj.cContend = (Table.Columns.Contains("Cont End") ? bllBase.String(m["Cont End"], true) : null) ?? "";
                dataobj.cTendstart = (Table.Columns.Contains("Tend Start") ? bllBase.String(m["Tend Start"], true) : null) ?? "";
                dataobj.cTendend = (Table.Columns.Contains("Tend End") ? bllBase.String(m["Tend End"], true) : null) ?? "";
                dataobj.cDelstart = (Table.Columns.Contains("Del Start") ? bllBase.String(m["Del Start"], true) : null) ?? "";
                dataobj.cDelend = (Table.Columns.Contains("Del End") ? bllBase.String(m["Del End"], true) : null) ?? "";
                dataobj.cExpprddt = (Table.Columns.Contains("Exp prd Dt") ? bllBase.String(m["Exp prd Dt"], true) : null) ?? "";
                dataobj.cMarind = (Table.Columns.Contains("Mar Ind") ? bllBase.String(m["Mar Ind"], true) : null) ?? "";
                dataobj.cSpreadben = (Table.Columns.Contains("Spread Ben") ? bllBase.String(m["Spread Ben"], true) : null) ?? "";
                dataobj.cRecdelete = (Table.Columns.Contains("Rec Delete") ? bllBase.String(m["Rec Delete"], true) : null) ?? "";
                dataobj.cRemarks = (Table.Columns.Contains("Remarks") ? bllBase.String(m["Remarks"], true) : null) ?? "";
                dataobj.cCurcode = (Table.Columns.Contains("Cur Code") ? bllBase.String(m["Cur Code"], true) : null) ?? "";
                dataobj.cReserved = (Table.Columns.Contains("Reserved") ? bllBase.String(m["Reserved"], true) : null) ?? "";
                dataobj.cDelunit = (Table.Columns.Contains("Del unit") ? bllBase.String(m["Del unit"], true) : null) ?? "";
                dataobj.cPromth = (Table.Columns.Contains("Prom th") ? bllBase.String(m["Prom th"], true) : null) ?? "";
                dataobj.cFiller2 = (Table.Columns.Contains("Filler2") ? bllBase.String(m["Filler2"], true) : null) ?? "";
                // Unlike the lines above, this one has no ?? "". A missing "ExpDate" column gives
                // DateTime.Now.ToString(), which uses the current culture's format and the time of
                // the call. If the column is present and bllBase.String returns null, cExpdate
                // stays null.
                dataobj.cExpdate = (Table.Columns.Contains("ExpDate") ? bllBase.String(m["ExpDate"], true) : DateTime.Now.ToString());
                // Each integer field falls back to 0 when its column is missing, so a missing
                // column and a cell that reads as 0 give the same value. What bllBase.Int32
                // returns for DBNull or for text that is not a number depends on that helper.
                dataobj.nInstid = (Table.Columns.Contains("Inst Id") ? bllBase.Int32(m["Inst Id"]) : 0);
                dataobj.nUnderid = (Table.Columns.Contains("Under ID") ? bllBase.Int32(m["Under ID"]) : 0);
                // nStrikeprice is read from a column whose header is exactly "x". A table with no
                // such column leaves the strike price at 0.
                dataobj.nStrikeprice = (Table.Columns.Contains("x") ? bllBase.Int32(m["x"]) : 0);
                dataobj.nBaseprice = (Table.Columns.Contains("Base Price") ? bllBase.Int32(m["Base Price"]) : 0);
                dataobj.nQuotunit = (Table.Columns.Contains("Quot Unit") ? bllBase.Int32(m["Quot Unit"]) : 0);
                dataobj.nAucbuy = (Table.Columns.Contains("Auc buy") ? bllBase.Int32(m["Auc buy"]) : 0);
                dataobj.nAucsell = (Table.Columns.Contains("Auc sell") ? bllBase.Int32(m["Auc sell"]) : 0);
                dataobj.nFiller2 = (Table.Columns.Contains("Filler") ? bllBase.Int32(m["Filler"]) : 0);
                dataobj.nPricetick = (Table.Columns.Contains("Price Tick") ? bllBase.Int32(m["Price Tick"]) : 0);
                dataobj.nRegbuymar = (Table.Columns.Contains("Reg Buy mar") ? bllBase.Int32(m["Reg Buy mar"]) : 0);
                dataobj.nRegselmar = (Table.Columns.Contains("Reg sel mar") ? bllBase.Int32(m["Reg sel mar"]) : 0);
                dataobj.nSpbuymar = (Table.Columns.Contains("SP buy mar") ? bllBase.Int32(m["SP buy mar"]) : 0);
                dataobj.nSpsellmar = (Table.Columns.Contains("SP sell mar") ? bllBase.Int32(m["SP sell mar"]) : 0);
                dataobj.nTenbuymar = (Table.Columns.Contains("Tend buy mar") ? bllBase.Int32(m["Tend buy mar"]) : 0);
                dataobj.nTensellmar = (Table.Columns.Contains("Tend sell mar") ? bllBase.Int32(m["Tend sell mar"]) : 0);
                dataobj.nDelbuymar = (Table.Columns.Contains("Del Buy mar") ? bllBase.Int32(m["Del Buy mar"]) : 0);
                dataobj.nDelsellmar = (Table.Columns.Contains("Del sell mar") ? bllBase.Int32(m["Del sell mar"]) : 0);
                dataobj.nLimitall = (Table.Columns.Contains("Limit all") ? bllBase.Int32(m["Limit all"]) : 0);
                dataobj.nLimitforall = (Table.Columns.Contains("Limit for all") ? bllBase.Int32(m["Limit for all"]) : 0);
                dataobj.nLimitforown = (Table.Columns.Contains("Limit for own") ? bllBase.Int32(m["Limit for own"]) : 0);
                dataobj.nLimpercli = (Table.Columns.Contains("Lim per cli") ? bllBase.Int32(m["Lim per cli"]) : 0);
                dataobj.nLimperown = (Table.Columns.Contains("Lim per own") ? bllBase.Int32(m["Lim per own"]) : 0);
                dataobj.nPricenumerator = (Table.Columns.Contains("Price numerator") ? bllBase.Int32(m["Price numerator"]) : 0);
                // The header tested and read here is spelled "Price denomiator". A column named
                // "Price denominator" does not match it, so nPricedenominator stays 0.
                dataobj.nPricedenominator = (Table.Columns.Contains("Price denomiator") ? bllBase.Int32(m["Price denomiator"]) : 0);
                // nGeneralnumerator and nGeneraldenominator come from the headers "Cen gen num"
                // and "Cen gen den", whose names differ from the field names.
                dataobj.nGeneralnumerator = (Table.Columns.Contains("Cen gen num") ? bllBase.Int32(m["Cen gen num"]) : 0);
                dataobj.nGeneraldenominator = (Table.Columns.Contains("Cen gen den") ? bllBase.Int32(m["Cen gen den"]) : 0);
                dataobj.nLotnum = (Table.Columns.Contains("Lot num") ? bllBase.Int32(m["Lot num"]) : 0);
                dataobj.nLotdenom = (Table.Columns.Contains("Lot denom") ? bllBase.Int32(m["Lot denom"]) : 0);
                dataobj.nDeclot = (Table.Columns.Contains("Dec lot") ? bllBase.Int32(m["Dec lot"]) : 0);
                dataobj.nBlockdeal = (Table.Columns.Contains("block deal") ? bllBase.Int32(m["block deal"]) : 0);
                dataobj.nDelwgt = (Table.Columns.Contains("Del wg") ? bllBase.Int32(m["Del wg"]) : 0);
                dataobj.nTgpid = (Table.Columns.Contains("Tgp ID") ? bllBase.Int32(m["Tgp ID"]) : 0);
                dataobj.nMatno = (Table.Columns.Contains("Mat no") ? bllBase.Int32(m["Mat no"]) : 0);
                dataobj.nProp = (Table.Columns.Contains("Prop") ? bllBase.Int32(m["Prop"]) : 0);
                dataobj.nnSptype = (Table.Columns.Contains("Sptype") ? bllBase.Int32(m["Sptype"]) : 0);
                dataobj.nRecordfound = (Table.Columns.Contains("Record found") ? bllBase.Int32(m["Record found"]) : 0);
                // The trade lot is the only field read as a double, through bllBase.Double, so
                // fractional lots are kept. A missing "Trade lot" column gives 0.0.
                dataobj.nTradelot = (Table.Columns.Contains("Trade lot") ? bllBase.Double(m["Trade lot"]) : 0.0);
                // The caller receives a fully filled object; this method does not validate it or
                // store it anywhere.
                return dataobj;

            }
		}
	}
}
