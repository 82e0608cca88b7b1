/*
 * Business-layer wrapper over the instrument-charge data access classes for a given user. Lookup
 * loading reads an exchange and instrument dataset plus posting-account rows, maps each DataTable
 * row into model objects, and packs the lists into one compressed clsZipFile. Saving passes the
 * model straight to the data layer and turns a reported error into an exception. Viewing first
 * records an option-history entry, then fetches a page of charges, takes the total count from a
 * second result table when one is present, and returns the rows ordered by row number.
 */
using System;
using System.Data;
using DAL;
using Model;
using System.Collections.Generic;
using System.Linq;

namespace BLL
{
    /// <summary>
    /// BusinessLayer for InstrumentCharges
    /// </summary>
    public class bllInstrumentCharges : BllDisposable
    {
        /// <summary>
        /// Contructor
        /// </summary>
        public bllInstrumentCharges(modUser vCurrUserObj)
        {
            // Each data-layer object this class creates receives this user.
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Current User Object
        /// </summary>
        private modUser CurrUserObj { get; set; }

        public clsZipFile LoadExchInstru()
        {
            List<ListContainer> lstContainer = new List<ListContainer>();
            // Table 0 feeds the header list of exchange and instrument type, and table 1 feeds the
            // detail list, so the dataset must return at least two tables.
            DataSet loRtnDs = new dalInstrumentCharges(CurrUserObj).LoadExchInstr();
            DataTable dt = new dalPostingAccountDetail(CurrUserObj).GetPostingAccountDetail();
            List<GetExtraCodeMaster> lstpostingcode = FillExtraCodeMstSC(dt);
            List<ChargeLabelPair> lsCbmodeHDR = new List<ChargeLabelPair>(), lsCbmodeDTL = new List<ChargeLabelPair>();
            lsCbmodeHDR = FillExchInstrTypeSC(loRtnDs.Tables[0]);
            lsCbmodeDTL = FillUniqueListQuery(loRtnDs.Tables[1]);
            // Three serialized lists are packed in a fixed order: header pairs, detail pairs, then
            // posting codes; whatever reads the result must unpack by the same positions.
            lstContainer = Compressor.AddCollection(new byte[][]
                {Compressor.ExeByte<List<ChargeLabelPair>>(lsCbmodeHDR), Compressor.ExeByte<List<ChargeLabelPair>>(lsCbmodeDTL), Compressor.ExeByte<List<GetExtraCodeMaster>>(lstpostingcode)});
            return Compressor.Execute(lstContainer);
        }

        List<ChargeLabelPair> FillUniqueListQuery(DataTable vDataTable)
        {
            List<ChargeLabelPair> voModel = null;
            System.Collections.IEnumerable enumerable;
            try
            {
                // Only the "@Reserv1" column is read, into Str1; Str2 keeps its default and no
                // duplicates are removed, so one pair comes out per row.
                enumerable = (from DataRow dr in vDataTable.Rows
                              select new ChargeLabelPair()
                              {
                                  Str1 = BLLConverter.GetString(dr, "@Reserv1"),
                              });
                voModel = enumerable.Cast<ChargeLabelPair>().ToList();
            }
            finally
            {
            }
            return voModel;
        }
        List<GetExtraCodeMaster> FillExtraCodeMstSC(DataTable vDataTable)
        {
            List<GetExtraCodeMaster> voModel = null;
            System.Collections.IEnumerable enumerable;
            try
            {
                enumerable = (from DataRow dr in vDataTable.Rows
                              select new GetExtraCodeMaster()
                              {
                                  // Each row yields one entry with charge code, internal
                                  // description and posting account, each read as a string through
                                  // bllBase.String.
                                  CHARGECODE = bllBase.String(dr["CHARGECODE"], true),
                                  INTERNALDESCRIPTION = bllBase.String(dr["INTERNALDESCRIPTION"], true),
                                  POSTINGACCOUNT = bllBase.String(dr["POSTINGACCOUNT"], true),
                              });
                voModel = enumerable.Cast<GetExtraCodeMaster>().ToList();
            }
            finally
            {
            }
            return voModel;
        }

        List<ChargeLabelPair> FillExchInstrTypeSC(DataTable vDataTable)
        {
            List<ChargeLabelPair> voModel = null;
            System.Collections.IEnumerable enumerable;
            try
            {
                enumerable = (from DataRow dr in vDataTable.Rows
                              select new ChargeLabelPair()
                              {
                                  // Pairs the exchange code (Str1) with the instrument type
                                  // (Str2), one pair per row in table order.
                                  Str1 = BLLConverter.GetString(dr, "cExchCode"),
                                  Str2 = BLLConverter.GetString(dr, "cInstrumentType"),
                              });
                voModel = enumerable.Cast<ChargeLabelPair>().ToList();
            }
            finally
            {
            }
            return voModel;
        }

        public string SaveInstrumentDetails(modInstruChargesParam modInstruCharge, string UserAction)
        {
            string lnSaveResult = new dalInstrumentCharges(CurrUserObj).SaveIntrumentCharges(modInstruCharge, UserAction);

            string Error = string.Empty;
            // A result of "S" is returned as is; any other result goes to ErrorHelper, and when it
            // reports an error the message is raised as a plain Exception, otherwise the raw
            // result is still returned.
            if (lnSaveResult != "S" && ErrorHelper.HasError(lnSaveResult, out Error)) throw new Exception(Error);

            return lnSaveResult;
        }
        public clsZipFile GetIntruCharge(int? vRecordnumber, bool AllRecords, string tcOptionType, out int vCount)
        {
            // The history entry is written before the charges are read, so a view is logged even
            // if the fetch that follows fails.
            string lcOpnDesc = "View of Instrument Charges (" + tcOptionType + ") File Viewed";
            string optionName = "Instrument Charges";
            int optionId = 2417;
            new dalLDClassLibrary(CurrUserObj).OptionHistory(optionName, lcOpnDesc, optionId, "View", "", "", 0, true, 1);

            DataSet loRtnDs = new dalInstrumentCharges(CurrUserObj).GetInstrumentCharges(vRecordnumber, AllRecords, out vCount);
            // The data layer's out count is kept unless a second table comes back; then the first
            // cell of its first row replaces it, so that table must hold at least one row.
            if (loRtnDs.Tables.Count > 1)
                vCount = Convert.ToInt32(loRtnDs.Tables[1].Rows[0][0]);
            return Compressor.Execute(FillGetInstrumentChargeModelSC(loRtnDs.Tables[0]));
        }
        List<modInstruCharges> FillGetInstrumentChargeModelSC(DataTable vDataTable)
        {
            List<modInstruCharges> voModel = null;
            System.Collections.IEnumerable enumerable;
            try
            {
                enumerable = (from DataRow dr in vDataTable.Rows
                              select new modInstruCharges()
                              {
                                  cExchcode = BLLConverter.GetString(dr, "cExchCode"),
                                  cIntstrumentType = BLLConverter.GetString(dr, "cInstrumentType"),
                                  CHARGECODE = BLLConverter.GetString(dr, "@ChargeCode"),
                                  dStartDate = BLLConverter.GetDateTime(dr, "dStartDate"),
                                  dEndDate = BLLConverter.GetDateTime(dr, "dEndDate"),
                                  nPercentage = BLLConverter.GetDouble(dr, "nPercentage"),
                                  nrownumber = BLLConverter.GetInt32(dr, "RowNumber"),
                                  IsReadOnly = true,
                                  IsICReadOnly = true
                              } into charge
                              orderby charge.nrownumber
                              select charge);
                voModel = enumerable.Cast<modInstruCharges>().ToList();
            }
            finally
            {
            }
            return voModel;
        }
    }
}
