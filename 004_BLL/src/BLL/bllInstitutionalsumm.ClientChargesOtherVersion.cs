/*
 * Reads institutional charge and client data through dsGetDataSet and maps each row of the first
 * result table to a Model.Institutionalsumm. The two date-range methods bind their dates with
 * AddParameter before calling dsGetDataSet, and CorpBizActiveclt binds none. Each method starts
 * from an empty list and replaces it only when the first table has rows, so callers get a non-null
 * list on success. Errors are rethrown unchanged rather than handled here.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using DAL;
using static BLL.bllBase;

namespace BLL
{
    public partial class bllInstitutionalsumm : BllDisposable
    {
        /// <summary>
        /// Returns charge rows for the date range passed in both strings, which are sent without
        /// parsing, so their format is up to the caller. It reads many more columns than
        /// GetClientWiseCharge, including brokerage and tax amounts, the include flags and settings
        /// such as round-off and increments.
        /// </summary>
        public List<Model.Institutionalsumm> ChargeToRegenarate(string dFRDDMMMYYYY, string dTODDMMMYYYY)
        {
            // Default result: it stays empty, not null, when the query returns a table with no
            // rows.
            List<Model.Institutionalsumm> objList = new List<Model.Institutionalsumm>();
            DataSet ds;
            try
            {
                // The two parameters are added before the dsGetDataSet call below, since that call
                // is the only one in this method that can use them; swapping the order would run
                // the query without the dates.
                AddParameter("@dFrDDMMMYYYY", dFRDDMMMYYYY);
                AddParameter("@dToDDMMMYYYY", dTODDMMMYYYY);

                // Tables[0] is read without a count check, so a result with no tables throws here
                // instead of yielding an empty list.
                ds = dsGetDataSet("APIChargeToRegenarate");

                // With zero rows the LINQ projection is skipped and the empty list from above is
                // returned; with any rows the list is replaced wholesale.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    objList = ds.Tables[0].AsEnumerable().Select(r => new Model.Institutionalsumm
                    {
                        icClientcode = String(r["icClientcode"], true),
                        icClientname = String(r["icClientname"], true),
                        icExchCode = String(r["icExchCode"], true),
                        icBooktype = String(r["icBooktype"], true),
                        icBooktypecode = Convert.ToString(BLLConverter.GetString(r, "icBooktypecode")),
                        inVallan = Double(r["inVallan"]),
                        icBuysell = String(r["icBuysell"], true),
                        inQuantity = Double(r["inQuantity"]),
                        inBlockdeal = Double(r["inBlockdeal"]),
                        icContract = String(r["icContract"], true),
                        icScripname = String(r["icScripname"], true),
                        icScripcode = String(r["icScripcode"], true),
                        inInstMark = Int32(r["inInstMark"]),
                        inMarketrat = Double(r["inMarketrat"]),
                        ininstlot = Double(r["ininstlot"]),
                        nTotalBrkg = Double(r["nTotalBrkg"]),
                        icBSE6a7aexpstatus = String(r["icBSE6a7aexpstatus"], true),
                        inInclStamp = Double(r["inInclStamp"]),
                        inInclServTax = Double(r["inInclServTax"]),
                        inInclTurnTax = Double(r["inInclTurnTax"]),
                        inInclSTT = Convert.ToDouble(BLLConverter.GetDouble(r, "inInclSTT")),
                        inInternalcode = Convert.ToString(BLLConverter.GetString(r, "inInternalcode")),
                        icFii = Convert.ToString(BLLConverter.GetString(r, "icFii")),
                        icWarehouse = Convert.ToString(BLLConverter.GetString(r, "icWarehouse")),
                        icInstitute = Convert.ToString(BLLConverter.GetString(r, "icInstitute")),
                        icRoundoff = Convert.ToString(BLLConverter.GetString(r, "icRoundoff")),
                        icDerbroktype = Convert.ToString(BLLConverter.GetString(r, "icDerbroktype")),
                        icDersbroktype = Convert.ToString(BLLConverter.GetString(r, "icDersbroktype")),
                        icActive = Convert.ToString(BLLConverter.GetString(r, "icActive")),
                        icContractbrokerage = Convert.ToString(BLLConverter.GetString(r, "icContractbrokerage")),
                        icChargestt = Convert.ToString(BLLConverter.GetString(r, "icChargestt")),
                        icTradebreakup = Convert.ToString(BLLConverter.GetString(r, "icTradebreakup")),
                        icTurnbrok = Convert.ToString(BLLConverter.GetString(r, "icTurnbrok")),
                        icScripcont = Convert.ToString(BLLConverter.GetString(r, "icScripcont")),
                        icOrdcont = Convert.ToString(BLLConverter.GetString(r, "icOrdcont")),
                        icTrdcont = Convert.ToString(BLLConverter.GetString(r, "icTrdcont")),
                        icMarket4 = Convert.ToString(BLLConverter.GetString(r, "icMarket4")),
                        icNet4 = Convert.ToString(BLLConverter.GetString(r, "icNet4")),
                        icInclSTT = Convert.ToString(BLLConverter.GetString(r, "icInclSTT")),
                        icBrincdec = Convert.ToString(BLLConverter.GetString(r, "icBrincdec")),
                        icMarketincrement = Convert.ToString(BLLConverter.GetString(r, "icMarketincrement")),
                        icNetincrement = Convert.ToString(BLLConverter.GetString(r, "icNetincrement")),
                        icInScrcode = Convert.ToString(BLLConverter.GetString(r, "icInScrcode")),
                        Ordertime = Convert.ToString(BLLConverter.GetString(r, "Ordertime")),
                        icOptiontype = Convert.ToString(BLLConverter.GetString(r, "icOptiontype")),
                        icProductseperatzalrifenage = Convert.ToString(BLLConverter.GetString(r, "icProductseperatzalrifenage")),
                        icCliexcode = Convert.ToString(BLLConverter.GetString(r, "icCliexcode")),
                        icCscsacct = Convert.ToString(BLLConverter.GetString(r, "icCscsacct")),
                        icSpecialind = Convert.ToString(BLLConverter.GetString(r, "icSpecialind")),
                        icTrantype = Convert.ToString(BLLConverter.GetString(r, "icTrantype")),
                        icSebno = Convert.ToString(BLLConverter.GetString(r, "icSebno")),
                        icPartcode = Convert.ToString(BLLConverter.GetString(r, "icPartcode")),
                        icIsincode = Convert.ToString(BLLConverter.GetString(r, "icIsincode")),
                        icProvider = Convert.ToString(BLLConverter.GetString(r, "icProvider")),
                        inMarketTotal = Convert.ToDouble(BLLConverter.GetDouble(r, "inMarketTotal")),
                        inNetamount = Convert.ToDouble(BLLConverter.GetDouble(r, "inNetamount")),
                        inBrokpercontract = Convert.ToDouble(BLLConverter.GetDouble(r, "inBrokpercontract")),
                        inInstitutionlot = Convert.ToDouble(BLLConverter.GetDouble(r, "inInstitutionlot")),
                        inBrokpshar = Convert.ToDouble(BLLConverter.GetDouble(r, "inBrokpshar")),
                        inTotalvalue = Convert.ToDouble(BLLConverter.GetDouble(r, "inTotalvalue")),
                        nBrokpshar = Convert.ToDouble(BLLConverter.GetDouble(r, "nBrokpshar")),
                        nMarketValue = Convert.ToDouble(BLLConverter.GetDouble(r, "nMarketValue")),
                        nSttAmount = Convert.ToDouble(BLLConverter.GetDouble(r, "nSttAmount")),
                        nServiceTax = Convert.ToDouble(BLLConverter.GetDouble(r, "nServiceTax")),
                        nTurnOverTax = Convert.ToDouble(BLLConverter.GetDouble(r, "nTurnOverTax")),
                        nStampCharge = Convert.ToDouble(BLLConverter.GetDouble(r, "nStampCharge")),
                    }).ToList<Model.Institutionalsumm>();
                }
            }
            catch (Exception ex)
            {
                // A bare throw rethrows the same exception object with its original stack trace,
                // so callers see the database or mapping error exactly as raised.
                throw;
            }
            // Reached only on success. A missing table, a missing column or a database error
            // surfaces as an exception to the caller.
            return objList;
        }

		/// <summary>
		/// Loads client-wise brokerage with tax percentages. Both dates are bound, and each
		/// parameter name carries the DDMMMYYYY form the procedure expects. As above, any failure
		/// surfaces as an exception to the caller.
		/// </summary>
		public List<Model.Institutionalsumm> GetClientWiseCharge(string dFRDDMMMYYYY, string dTODDMMMYYYY)
        {
            // Same empty-list default as ChargeToRegenarate; only a non-empty first table replaces
            // it.
            List<Model.Institutionalsumm> objList = new List<Model.Institutionalsumm>();
            DataSet ds;
            try
            {
                AddParameter("@dFrDDMMMYYYY", dFRDDMMMYYYY);
                AddParameter("@dToDDMMMYYYY", dTODDMMMYYYY);
                // The parameter names and their order of binding match ChargeToRegenarate, but the
                // procedure name differs, so the two methods return different column sets for the
                // same range.
                ds = dsGetDataSet("GetCorporatzalriFenage");
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Every column here goes through BLLConverter by name rather than through
                    // r["name"]. Unlike ChargeToRegenarate, it adds the trade date via
                    // GetDateTime, bill prefix, bank code, trade number, final rate, STP status,
                    // the four GST percentages and nBrokPlusChrg. Tax amounts such as nSttAmount
                    // are not mapped and stay at their defaults.
                    objList = ds.Tables[0].AsEnumerable().Select(r => new Model.Institutionalsumm
                    {
                        icClientcode = BLLConverter.GetString(r, "icClientcode"),
                        icClientname = BLLConverter.GetString(r, "icClientname"),
                        icExchCode = BLLConverter.GetString(r, "icExchCode"),
                        icBooktype = BLLConverter.GetString(r, "icBooktype"),
                        icBooktypecode = BLLConverter.GetString(r, "icBooktypecode"),                      
                        inVallan = BLLConverter.GetDouble(r, "inVallan"),
                        idtrandate = BLLConverter.GetDateTime(r, "idtrandate"),
                        icBillprefix = BLLConverter.GetString(r, "icBillprefix"),
                        icBankcode = BLLConverter.GetString(r, "icBankcode"),                       
                        icBuysell = BLLConverter.GetString(r, "icBuysell"),
                        inQuantity = BLLConverter.GetDouble(r, "inQuantity"),
                        icScripdownloadcode = BLLConverter.GetString(r, "icScripdownloadcode"),
                        inTotalvalue = BLLConverter.GetDouble(r, "inTotalvalue"),
                        icDelmethod = BLLConverter.GetString(r, "icDelmethod"),
                        icTradenumber = BLLConverter.GetString(r, "icTradenumber"),
                        inBlockdeal = BLLConverter.GetDouble(r, "inBlockdeal"),
                        icContract = BLLConverter.GetString(r, "icContract"),
                        icPartcode = BLLConverter.GetString(r, "icPartcode"),
                        icScripname = BLLConverter.GetString(r, "icScripname"),
                        icScripcode = BLLConverter.GetString(r, "icScripcode"),
                        inInstMark = BLLConverter.GetInt32(r, "inInstMark"),
                        inFinalrate = BLLConverter.GetDouble(r, "inFinalrate"),                       
                        ininstlot = BLLConverter.GetDouble(r, "ininstlot"),
                        icSTPstatus = Convert.ToString(BLLConverter.GetString(r, "icSTPstatus")),
                        icBSE6a7aexpstatus = Convert.ToString(BLLConverter.GetString(r, "icBSE6a7aexpstatus")),
                        nCGSTpercent = Convert.ToDouble(BLLConverter.GetDouble(r, "nCGSTpercent")),
                        nSGSTpercent = Convert.ToDouble(BLLConverter.GetDouble(r, "nSGSTpercent")),
                        nIGSTpercent = Convert.ToDouble(BLLConverter.GetDouble(r, "nIGSTpercent")),
                        nUGSTpercent = Convert.ToDouble(BLLConverter.GetDouble(r, "nUGSTpercent")),
                        nBrokPlusChrg = Convert.ToDouble(BLLConverter.GetDouble(r, "nBrokPlusChrg"))

                    }).ToList<Model.Institutionalsumm>();
                }
            }
            catch (Exception ex)
            {
                // Rethrown as is; no partial list is returned when mapping fails midway.
                throw;
            }
            return objList;
        }

		/// <summary>
		/// Takes no arguments and binds no parameters before its dsGetDataSet call, unlike the two
		/// date-range methods above.
		/// </summary>
		public List<Model.Institutionalsumm> CorpBizActiveclt()
        {
            // Set to null first, but it is assigned by dsGetDataSet before any read, so the null
            // is never used.
            DataSet ds = null;
            List<Model.Institutionalsumm> objList = new List<Model.Institutionalsumm>();
            try
            {
                // An exception here, or an absent Tables[0], is passed on to the caller.
                ds = dsGetDataSet("CorpBizActiveclt");
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Each row yields a model with only cAddress1 set, read from the column
                    // vcAddress1; the property and column names differ, and every other property
                    // keeps its default. A result without a vcAddress1 column throws from the
                    // indexer.
                    objList = ds.Tables[0].AsEnumerable().Select(r => new Model.Institutionalsumm
                    {
                        cAddress1 = (String(r["vcAddress1"], true)),                       
                    }).ToList<Model.Institutionalsumm>();
                }
            }
            catch (Exception ex)
            {
                // Rethrows with the original stack, like the other two methods.
                throw;
            }
            // A non-null list, empty when there are no rows.
            return objList;
        }
    }
}
