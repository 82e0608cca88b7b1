/*
 * Turns rows of a client-details result set into Model.OdinMarginClientDetails objects, one new
 * object per DataRow, for the Odin margin upload. A nested helper class holds two mapping methods
 * with different column sets. One reads the base client columns plus branch type, limit-inclusion
 * and option columns. The other reads the same base columns plus a buy exposure multiplier,
 * eighteen alert percentages and a multiplier flag. Neither method keeps state between calls, so
 * rows can be mapped in any order, and the caller must pick the method that matches the columns
 * its query returned.
 */
using System;
using System.Data;

namespace BLL
{
    #region BLLFTOdinMarginUpload

    public partial class BLLFTOdinMarginUpload : BllDisposable
    {
        /// <summary>
        /// Declares no fields, so an instance only carries the two mapping methods. The
        /// Serializable attribute lets formatter-based serialization accept an object graph that
        /// references this type without adding data of its own. Being private and sealed, it can
        /// only be created and used inside BLLFTOdinMarginUpload.
        /// </summary>
        [Serializable]
        private sealed class DelegateCache
        {
            /// <summary>
            /// Text columns go through bllBase.String with true, and numbers through bllBase.Double
            /// or bllBase.Int32. Fifteen columns, from NPRODUCTCODE to NRECORDEXIST, are read
            /// through BLLConverter by column name instead. A name lookup through the r[...]
            /// indexer throws ArgumentException when the row's table lacks that column. So the
            /// query feeding this method must return every indexer-read column with exactly these
            /// spellings, including NMOQUNATITY.
            /// </summary>
            internal Model.OdinMarginClientDetails ReadClientDetails(DataRow r)
            {
                // Some properties read columns with other names: periodicity reads NPERIODICITY,
                // IncludeMTMP reads NINTMTMP, MOQuantity reads NMOQUNATITY and NMAXOPTIONCFS reads
                // NMAXOPTIONCASH. Renaming a column therefore means editing the string, not the
                // property. NEWCLIENT is "Y" for any non-zero CNEWCLIENT, so 1 or -1 gives "Y" and
                // 0 gives "N". derivativeActClient is "Y" only when the helper returns exactly
                // "Y". Because == compares strings ordinally and case-sensitively, a returned "y"
                // or empty string gives "N".
                return new Model.OdinMarginClientDetails()
                {
                    CBRANCHCODE = bllBase.String(r["CBRANCHCODE"], true),
                    CCLIENTCODE = bllBase.String(r["CCLIENTCODE"], true),
                    CCLIENTNAME = bllBase.String(r["CCLIENTNAME"], true),
                    CCTCLBRANCHCODE = bllBase.String(r["CCTCLBRANCHCODE"], true),
                    CCTCLIPADDRESS = bllBase.String(r["CCTCLIPADDRESS"], true),
                    CFII = bllBase.String(r["CFII"], true),
                    CFOFRONTCODE = bllBase.String(r["CFOFRONTCODE"], true),
                    CFRONTCODE = bllBase.String(r["CFRONTCODE"], true),
                    CINSTITUTE = bllBase.String(r["CINSTITUTE"], true),
                    CINTERNETTRADINGCLIENT = bllBase.String(r["CINTERNETTRADINGCLIENT"], true),
                    CLASCLIENT = bllBase.String(r["CLASCLIENT"], true),
                    CPANGIR = bllBase.String(r["CPANGIR"], true),
                    CTERMCODE = bllBase.String(r["CTERMCODE"], true),
                    CWAREHOUSING = bllBase.String(r["CWAREHOUSING"], true),
                    CACTIVE = bllBase.String(r["CACTIVE"], true),
                    NCHQBOUNCE = bllBase.Double(r["NCHQBOUNCE"]),
                    NCLEANLIMIT = bllBase.Double(r["NCLEANLIMIT"]),
                    NCREDITUPTO = bllBase.Double(r["NCREDITUPTO"]),
                    NCRNETAVAILABLEMARGIN = bllBase.Double(r["NCRNETAVAILABLEMARGIN"]),
                    NDEBITUPTO = bllBase.Double(r["NDEBITUPTO"]),
                    NDRNETAVAILABLEMARGIN = bllBase.Double(r["NDRNETAVAILABLEMARGIN"]),
                    NINTERNETSOFTWARE = bllBase.Double(r["NINTERNETSOFTWARE"]),
                    NPRODUCTCODE = BLLConverter.GetDouble(r, "NPRODUCTCODE"),
                    OOWNCODE = BLLConverter.GetString(r, "OOWNCODE"),
                    periodicity = bllBase.Int32(r["NPERIODICITY"]),
                    TurnOverMultiplier = bllBase.Double(r["NTURNOVERMULTIPLIER"]),
                    POrderMultiplier = bllBase.Double(r["NPORDERMULTIPLIER"]),
                    MTMOrderMultiplier = bllBase.Double(r["NMTMORDERMULTIPLIER"]),
                    NPMultiplier = bllBase.Double(r["NNPMULTIPLIER"]),
                    NQLimit = bllBase.Double(r["NQLIMIT"]),
                    SingleTrnLimit = bllBase.Double(r["NSINGLETRNLIMIT"]),
                    SingleTrnQty = bllBase.Double(r["NSINGLETRNQTY"]),
                    RetainMultiplier = bllBase.Int32(r["NRETAINMULTIPLIER"]),
                    IncludeMTMP = bllBase.Double(r["NINTMTMP"]),
                    IMMultiplier = bllBase.Double(r["NIMMULTIPLIER"]),
                    INPremium = bllBase.Double(r["NINPREMIUM"]),
                    IEMargin = bllBase.Double(r["NIEMARGIN"]),
                    MOQuantity = bllBase.Double(r["NMOQUNATITY"]),
                    MOValue = bllBase.Double(r["NMOVALUE"]),
                    NEWCLIENT = bllBase.Int32(r["CNEWCLIENT"]) != 0 ? "Y" : "N",
                    GrossCheck = bllBase.Int32(r["NGROSSCHECK"]),
                    GEMultiplier = bllBase.Double(r["NGEMULTIPLIER"]),
                    NEMultiplier = bllBase.Double(r["NNEMULTIPLIER"]),
                    NSMultiplier = bllBase.Double(r["NNSMULTIPLIER"]),
                    ClientLimit = bllBase.Double(r["NCLIENTLIMIT"]),
                    derivativeActClient = bllBase.String(r["CDERIVATIVEACTCLIENT"], true) == "Y" ? "Y" : "N",
                    CBRANCHTYPE = BLLConverter.GetString(r, "CBRANCHTYPE"),
                    NINTERNALCLICODE = BLLConverter.GetDouble(r, "NINTERNALCLICODE"),
                    NMAREXPLIMITINCLUSION = BLLConverter.GetDouble(r, "NMAREXPLIMITINCLUSION"),
                    NMAXCFS = BLLConverter.GetDouble(r, "NMAXCFS"),
                    NMAXCOLLATERAL = BLLConverter.GetDouble(r, "NMAXCOLLATERAL"),
                    NMAXOPTIONCFS = BLLConverter.GetDouble(r, "NMAXOPTIONCASH"),
                    NMTMLIMITINCLUSION = BLLConverter.GetDouble(r, "NMTMLIMITINCLUSION"),
                    NNRICLIENT = BLLConverter.GetDouble(r, "NNRICLIENT"),
                    NOPTIONLIMITINCLUSION = BLLConverter.GetDouble(r, "NOPTIONLIMITINCLUSION"),
                    NOPTIONPREMULTIPLIER = BLLConverter.GetDouble(r, "NOPTIONPREMULTIPLIER"),
                    NOPTIONWRITERMULTIPLIER = BLLConverter.GetDouble(r, "NOPTIONWRITERMULTIPLIER"),
                    NPENDINGORDERLIMIT = BLLConverter.GetDouble(r, "NPENDINGORDERLIMIT"),
                    NRECORDEXIST = BLLConverter.GetDouble(r, "NRECORDEXIST")
                };
            }

            /// <summary>
            /// Maps one row from a query that carries alert settings. It reads the same base
            /// columns as ReadClientDetails, then NBUYEXPOSUREMULTIPLIER, three alert percentages
            /// each for the GE, MTM, NE, PEN, sale exposure and turnover groups, and
            /// CUSEMULTIPLIER. Here NPRODUCTCODE and OOWNCODE go through the indexer and bllBase
            /// rather than BLLConverter, so both columns must exist in this result set. Properties
            /// that only ReadClientDetails sets, such as CBRANCHTYPE, NMAXCFS and
            /// derivativeActClient, are not assigned and keep whatever value the model gives them
            /// on construction.
            /// </summary>
            internal Model.OdinMarginClientDetails ReadClientDetailsWithAlerts(DataRow r)
            {
                // Every alert percentage passes through bllBase.Double, so each arrives as a
                // double whatever the column's database type. The three levels of a group are read
                // independently, and nothing here requires level 1 to be below level 2 or level 3.
                // NEWCLIENT uses the same non-zero test as the other method, so a CNEWCLIENT of 0
                // gives "N" in both mappings.
                return new Model.OdinMarginClientDetails()
                {
                    CBRANCHCODE = bllBase.String(r["CBRANCHCODE"], true),
                    CCLIENTCODE = bllBase.String(r["CCLIENTCODE"], true),
                    CCLIENTNAME = bllBase.String(r["CCLIENTNAME"], true),
                    CCTCLBRANCHCODE = bllBase.String(r["CCTCLBRANCHCODE"], true),
                    CCTCLIPADDRESS = bllBase.String(r["CCTCLIPADDRESS"], true),
                    CFII = bllBase.String(r["CFII"], true),
                    CFOFRONTCODE = bllBase.String(r["CFOFRONTCODE"], true),
                    CFRONTCODE = bllBase.String(r["CFRONTCODE"], true),
                    CINSTITUTE = bllBase.String(r["CINSTITUTE"], true),
                    CINTERNETTRADINGCLIENT = bllBase.String(r["CINTERNETTRADINGCLIENT"], true),
                    CLASCLIENT = bllBase.String(r["CLASCLIENT"], true),
                    CPANGIR = bllBase.String(r["CPANGIR"], true),
                    CTERMCODE = bllBase.String(r["CTERMCODE"], true),
                    CWAREHOUSING = bllBase.String(r["CWAREHOUSING"], true),
                    CACTIVE = bllBase.String(r["CACTIVE"], true),
                    NCHQBOUNCE = bllBase.Double(r["NCHQBOUNCE"]),
                    NCLEANLIMIT = bllBase.Double(r["NCLEANLIMIT"]),
                    NCREDITUPTO = bllBase.Double(r["NCREDITUPTO"]),
                    NCRNETAVAILABLEMARGIN = bllBase.Double(r["NCRNETAVAILABLEMARGIN"]),
                    NDEBITUPTO = bllBase.Double(r["NDEBITUPTO"]),
                    NDRNETAVAILABLEMARGIN = bllBase.Double(r["NDRNETAVAILABLEMARGIN"]),
                    NINTERNETSOFTWARE = bllBase.Double(r["NINTERNETSOFTWARE"]),
                    NPRODUCTCODE = bllBase.Double(r["NPRODUCTCODE"]),
                    OOWNCODE = bllBase.String(r["OOWNCODE"], true),
                    periodicity = bllBase.Int32(r["NPERIODICITY"]),
                    TurnOverMultiplier = bllBase.Double(r["NTURNOVERMULTIPLIER"]),
                    POrderMultiplier = bllBase.Double(r["NPORDERMULTIPLIER"]),
                    MTMOrderMultiplier = bllBase.Double(r["NMTMORDERMULTIPLIER"]),
                    NPMultiplier = bllBase.Double(r["NNPMULTIPLIER"]),
                    NQLimit = bllBase.Double(r["NQLIMIT"]),
                    SingleTrnLimit = bllBase.Double(r["NSINGLETRNLIMIT"]),
                    SingleTrnQty = bllBase.Double(r["NSINGLETRNQTY"]),
                    RetainMultiplier = bllBase.Int32(r["NRETAINMULTIPLIER"]),
                    IncludeMTMP = bllBase.Double(r["NINTMTMP"]),
                    IMMultiplier = bllBase.Double(r["NIMMULTIPLIER"]),
                    INPremium = bllBase.Double(r["NINPREMIUM"]),
                    IEMargin = bllBase.Double(r["NIEMARGIN"]),
                    MOQuantity = bllBase.Double(r["NMOQUNATITY"]),
                    MOValue = bllBase.Double(r["NMOVALUE"]),
                    NEWCLIENT = bllBase.Int32(r["CNEWCLIENT"]) != 0 ? "Y" : "N",
                    GrossCheck = bllBase.Int32(r["NGROSSCHECK"]),
                    GEMultiplier = bllBase.Double(r["NGEMULTIPLIER"]),
                    NEMultiplier = bllBase.Double(r["NNEMULTIPLIER"]),
                    NSMultiplier = bllBase.Double(r["NNSMULTIPLIER"]),
                    ClientLimit = bllBase.Double(r["NCLIENTLIMIT"]),
                    NBUYEXPOSUREMULTIPLIER = bllBase.Double(r["NBUYEXPOSUREMULTIPLIER"]),
                    NGEALERT1PERCENT = bllBase.Double(r["NGEALERT1PERCENT"]),
                    NGEALERT2PERCENT = bllBase.Double(r["NGEALERT2PERCENT"]),
                    NGEALERT3PERCENT = bllBase.Double(r["NGEALERT3PERCENT"]),
                    NMTMALERT1PERCENT = bllBase.Double(r["NMTMALERT1PERCENT"]),
                    NMTMALERT2PERCENT = bllBase.Double(r["NMTMALERT2PERCENT"]),
                    NMTMALERT3PERCENT = bllBase.Double(r["NMTMALERT3PERCENT"]),
                    NNEALERT1PERCENT = bllBase.Double(r["NNEALERT1PERCENT"]),
                    NNEALERT2PERCENT = bllBase.Double(r["NNEALERT2PERCENT"]),
                    NNEALERT3PERCENT = bllBase.Double(r["NNEALERT3PERCENT"]),
                    NPENALERT1PERCENT = bllBase.Double(r["NPENALERT1PERCENT"]),
                    NPENALERT2PERCENT = bllBase.Double(r["NPENALERT2PERCENT"]),
                    NPENALERT3PERCENT = bllBase.Double(r["NPENALERT3PERCENT"]),
                    NSALEEXPOSUREALERT1PERCENT = bllBase.Double(r["NSALEEXPOSUREALERT1PERCENT"]),
                    NSALEEXPOSUREALERT2PERCENT = bllBase.Double(r["NSALEEXPOSUREALERT2PERCENT"]),
                    NSALEEXPOSUREALERT3PERCENT = bllBase.Double(r["NSALEEXPOSUREALERT3PERCENT"]),
                    NTURNALERT1PERCENT = bllBase.Double(r["NTURNALERT1PERCENT"]),
                    NTURNALERT2PERCENT = bllBase.Double(r["NTURNALERT2PERCENT"]),
                    NTURNALERT3PERCENT = bllBase.Double(r["NTURNALERT3PERCENT"]),
                    CUSEMULTIPLIER = bllBase.String(r["CUSEMULTIPLIER"], true),
                };
            }
        }
    }

    #endregion BLLFTOdinMarginUpload
}
