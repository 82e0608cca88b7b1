/*
 * Loads a client's additional KYC details and a set of lookup lists through DAL.dalKRADetails,
 * maps each DataTable row into a model object, and hands the resulting lists to Compressor to
 * build a clsZipFile for the caller. Both public instance methods use the user object stored by
 * the constructor for their DAL calls. The static Fill methods each take one result table and copy
 * named columns into ChargeLabelPair fields. getKRAAdditionalGrid depends on the DAL returning its
 * tables in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Model;

namespace BLL
{
    public class bllAdditionalInform : BllDisposable
    {
        /// <summary>
        /// Set only by the constructor and passed to each DAL object created here, so a null user
        /// reaches the DAL unchanged.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }


        public bllAdditionalInform(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// A null table yields a null list and an empty table an empty list; otherwise one
        /// AdditionalinformSC is built per row, in row order. CHOLDER and CSRNO go through
        /// bllBase.Int32 and every other column through bllBase.String with the flag true.
        /// </summary>
        private List<AdditionalinformSC> FillListCollection(DataTable dtb)
        {
            List<AdditionalinformSC> _List = null;
            if (dtb != null)
                _List = dtb.Rows.Cast<DataRow>().Select(r => new AdditionalinformSC
                {

                    CHOLDER = bllBase.Int32(r[L.CHOLDER]),
                    CSRNO = bllBase.Int32(r[L.CSRNO]),
                    CUPDATECD = bllBase.String(r[L.CUPDATECD], true),
                    CUIDDIN = bllBase.String(r[L.CUIDDIN], true),
                    CPANNO = bllBase.String(r[L.CPANNO], true),
                    CNAME = bllBase.String(r[L.CNAME], true),
                    CRELATION = bllBase.String(r[L.CRELATION], true),
                    CPOLITICALCON = bllBase.String(r[L.CPOLITICALCON], true),
                    CIDPROOF = bllBase.String(r[L.CIDPROOF], true),
                    CADDRESS1 = bllBase.String(r[L.CADDRESS1], true),
                    CADDRESS2 = bllBase.String(r[L.CADDRESS2], true),
                    CADDRESS3 = bllBase.String(r[L.CADDRESS3], true),
                    CCOUNTRY = bllBase.String(r[L.CCOUNTRY], true),
                    CSTATE = bllBase.String(r[L.CSTATE], true),
                    CCITY = bllBase.String(r[L.CCITY], true),
                    CPINCODE = bllBase.String(r[L.CPINCODE], true),
                }).ToList();
            return _List;
        }
        /// <summary>
        /// Fetches the rows for one client code, maps them with FillListCollection, then compresses
        /// the list. If the DAL returns null, the null list is what reaches Compressor.Execute.
        /// </summary>
        public clsZipFile getAdditionalInformation(string tcClientCode)
        {
            DataTable ldttblKRA = new DataTable();
            ldttblKRA = new DAL.dalKRADetails(CurrUserObj).GetAdditionalInformation(tcClientCode);
            List<AdditionalinformSC> _List = FillListCollection(ldttblKRA);
            return Compressor.Execute(_List, true, false, "");

        }
        /// <summary>
        /// Expects at least eight tables in the DataSet; a missing index throws before anything is
        /// compressed. Each table index is tied to one mapper, so changing the query's table order
        /// shifts every list.
        /// </summary>
        public clsZipFile getKRAAdditionalGrid()
        {
            DataSet _Ds = new DAL.dalKRADetails(CurrUserObj).getAdditionalGrid();
            List<ChargeLabelPair> list_aut = FillKRAAddUpdateSC(_Ds.Tables[0]);
            List<ChargeLabelPair> LRelSHp = FillKRARelShipSC(_Ds.Tables[1]);
            List<ChargeLabelPair> LPep = FillPepStatusSC(_Ds.Tables[2]);
            List<ChargeLabelPair> LAddrType = FillAddressSC(_Ds.Tables[3]);
            List<ChargeLabelPair> LState = FillStateCodeSC(_Ds.Tables[4]);
            // Tables 5 and 6 share one mapper, which keeps only the first text column of each row.
            List<ChargeLabelPair> LCountry = FillDualNumberSC(_Ds.Tables[5]);
            List<ChargeLabelPair> LOccCode = FillDualNumberSC(_Ds.Tables[6]);
            List<ChargeLabelPair> LIdProof = FillAddGridDataSC(_Ds.Tables[7]);
            List<ListContainer> _ListA = new List<ListContainer>();
            // Each list is converted with ExeByte first, and the eight results are combined by
            // AddCollection in the same order as the tables were read, 0 through 7.
            _ListA = Compressor.AddCollection(Compressor.ExeByte(list_aut), Compressor.ExeByte(LRelSHp), Compressor.ExeByte(LPep),
                Compressor.ExeByte(LAddrType), Compressor.ExeByte(LState), Compressor.ExeByte(LCountry), Compressor.ExeByte(LOccCode), Compressor.ExeByte(LIdProof));
            return Compressor.Execute(_ListA, true, false);
        }
        /// <summary>
        /// Builds one pair per row from the nStr1 and nStr2 columns. The table must not be null,
        /// since Rows is read without a check; FillKRAAddUpdateSC, FillKRARelShipSC,
        /// FillStateCodeSC and FillPepStatusSC map rows the same way.
        /// </summary>
        public static List<ChargeLabelPair> FillAddressSC(DataTable vDataTable)
        {
            List<ChargeLabelPair> collection = null;

            collection = vDataTable.Rows.Cast<DataRow>().Select(r => new ChargeLabelPair
            {
                Str1 = bllBase.String(r[L.nStr1], true),
                Str2 = bllBase.String(r[L.nStr2], true)

            }).ToList();

            return collection;
        }
        public static List<ChargeLabelPair> FillKRAAddUpdateSC(DataTable vDataTable)
        {
            List<ChargeLabelPair> collection = null;

            collection = vDataTable.Rows.Cast<DataRow>().Select(r => new ChargeLabelPair
            {
                Str1 = bllBase.String(r[L.nStr1], true),
                Str2 = bllBase.String(r[L.nStr2], true)

            }).ToList();

            return collection;
        }

        public static List<ChargeLabelPair> FillKRARelShipSC(DataTable vDataTable)
        {
            List<ChargeLabelPair> collection = null;

            collection = vDataTable.Rows.Cast<DataRow>().Select(r => new ChargeLabelPair
            {
                Str1 = bllBase.String(r[L.nStr1], true),
                Str2 = bllBase.String(r[L.nStr2], true)

            }).ToList();

            return collection;
        }

        public static List<ChargeLabelPair> FillStateCodeSC(DataTable vDataTable)
        {
            List<ChargeLabelPair> collection = null;
            collection = vDataTable.Rows.Cast<DataRow>().Select(r => new ChargeLabelPair
            {
                Str1 = bllBase.String(r[L.nStr1], true),
                Str2 = bllBase.String(r[L.nStr2], true)

            }).ToList();

            return collection;
        }


        /// <summary>
        /// Only Str1 is filled, so Str2 stays at its default for every pair; a table with three
        /// rows gives three pairs.
        /// </summary>
        public static List<ChargeLabelPair> FillDualNumberSC(DataTable vDataTable)
        {
            List<ChargeLabelPair> collection = null;
            collection = vDataTable.Rows.Cast<DataRow>().Select(r => new ChargeLabelPair
            {
                Str1 = bllBase.String(r[L.nStr1], true)

            }).ToList();

            return collection;
        }
        /// <summary>
        /// Column names and property numbers don't line up: Str1 comes from cauthcode, Str5 from
        /// cdesc, and Str7 to Str11 from nStr5 to nStr9. The two code columns become NINT16 and
        /// NINT17 through bllBase.Int32.
        /// </summary>
        public static List<ChargeLabelPair> FillAddGridDataSC(DataTable vDataTable)
        {
            List<ChargeLabelPair> lstrtn = null;
            lstrtn = vDataTable.Rows.Cast<DataRow>().Select(r => new ChargeLabelPair
            {
                NINT16 = bllBase.Int32(r[L.ncaptcode]),
                NINT17 = bllBase.Int32(r[L.nreqpcode]),
                Str1 = bllBase.String(r[L.cauthcode], true),
                Str2 = bllBase.String(r[L.nStr2], true),
                Str3 = bllBase.String(r[L.nStr3], true),
                Str4 = bllBase.String(r[L.nStr4], true),
                Str5 = bllBase.String(r[L.cdesc], true),
                Str6 = bllBase.String(r[L.creqpdesc], true),
                Str7 = bllBase.String(r[L.nStr5], true),
                Str8 = bllBase.String(r[L.nStr6], true),
                Str9 = bllBase.String(r[L.nStr7], true),
                Str10 = bllBase.String(r[L.nStr8], true),
                Str11 = bllBase.String(r[L.nStr9], true),
                Str12 = bllBase.String(r[L.ncmisauthcode], true),
                Str13 = bllBase.String(r[L.cmisauthcode], true),
                Str14 = bllBase.String(r[L.ReqKYCUpDt], true),
            }).ToList();

            return lstrtn;
        }
        public static List<ChargeLabelPair> FillPepStatusSC(DataTable vDataTable)
        {
            List<ChargeLabelPair> collection = null;

            collection = vDataTable.Rows.Cast<DataRow>().Select(r => new ChargeLabelPair
            {
                Str1 = bllBase.String(r[L.nStr1], true),
                Str2 = bllBase.String(r[L.nStr2], true)

            }).ToList();

            return collection;
        }
    }
}
