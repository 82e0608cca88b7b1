/*
 * Turns DataRow records into model objects for the transaction book. One mapper fills a CMS bank
 * record, and two fill basket summary records: one per terminal and one per option contract. Every
 * column name is fetched at run time from ReadOnlyRun.pubRes.N_GetDropDown with a numeric key, so
 * those keys, not literal names, tie each model field to its data. The CMS bank mapper tests each
 * column against its Table before reading it and falls back to a default. Both basket mappers read
 * their columns with no such test. The basket mappers each have a public Selection field that the
 * caller sets before mapping, and its current value is stamped on every result.
 */
using System;
using System.Data;

namespace BLL
{
    #region[Transaction Book]
    public partial class bllTransactionBook : BllDisposable
    {
        private sealed partial class CmsBankRowMapper
        {
            /// <summary>
            /// Builds one modCMSBank from dr. Each field reads its column only when Table.Columns
            /// contains that name. The test uses the mapper's Table, not dr.Table, so rows passed
            /// in should carry the same columns as Table; otherwise a field may be read from a
            /// column the row lacks, or skipped for one it has. A missing text column gives
            /// string.Empty, a missing numeric one gives 0, and a missing date one gives
            /// DateTime.Now.
            /// </summary>
            internal Model.modCMSBank Map(DataRow dr)
            {
                // The stored integer for ncmstype is not copied. A value of 0 becomes the resource
                // text for key 32440 and any other value the text for key 14870, while a missing
                // column yields string.Empty; for example, a stored 2 gives the text for 14870.
                // isReadOnly is set to true and IsImage to false whatever the row holds. Each
                // DateTime.Now default is evaluated on its own, so DDOCUMENTDT,
                // DIDEARECOMMENDDATE, DIDEAVALIDUPTODATE, DLASTUP and DEXPDATE can differ by a few
                // ticks when several columns are absent. Only OOWNCODE goes through
                // bllBase.StringWithoutTrim, with true.
                return new Model.modCMSBank()
                {
                    OOWNCODE = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(132611)) ? bllBase.StringWithoutTrim(dr[ReadOnlyRun.pubRes.N_GetDropDown(132611)], true) : string.Empty,
                    FIBSACCT = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(107743)) ? BLLConverter.TryGetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(107743)) : string.Empty,
                    cbanktype = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(1194500)) ? BLLConverter.TryGetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(1194500)) : string.Empty,
                    ccmsbankcode = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(1194519)) ? BLLConverter.TryGetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(1194519)) : string.Empty,
                    ncmstype = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(1194544)) ? BLLConverter.TryGetInt32(dr, ReadOnlyRun.pubRes.N_GetDropDown(1194544)) == 0 ? ReadOnlyRun.pubRes.N_GetDropDown(32440) : ReadOnlyRun.pubRes.N_GetDropDown(14870) : string.Empty,
                    nfinancialyear = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(1065355)) ? BLLConverter.TryGetInt32(dr, ReadOnlyRun.pubRes.N_GetDropDown(1065355)) : 0,
                    cfirmnumber = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(1065332)) ? BLLConverter.TryGetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(1065332)) : string.Empty,

                    isReadOnly = true,
                    nRownumber = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(1194561)) ? BLLConverter.GetInt16(dr, ReadOnlyRun.pubRes.N_GetDropDown(1194561)) : 0,
                    IsImage = false,
                    DDOCUMENTDT = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(504875)) ? BLLConverter.GetDateTime(dr, ReadOnlyRun.pubRes.N_GetDropDown(504875)) : DateTime.Now,
                    CDOCUMENTDESCRIPTION = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(1194582)) ? BLLConverter.GetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(1194582)) : string.Empty,
                    CDOCUMENTPATH = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(1194623)) ? BLLConverter.GetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(1194623)) : string.Empty,
                    CCIRCULARID = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(1194650)) ? BLLConverter.GetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(1194650)) : string.Empty,
                    CIDEATYPE = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(1194673)) ? BLLConverter.GetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(1194673)) : string.Empty,
                    DIDEARECOMMENDDATE = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(1194692)) ? BLLConverter.GetDateTime(dr, ReadOnlyRun.pubRes.N_GetDropDown(1194692)) : DateTime.Now,
                    DIDEAVALIDUPTODATE = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(1194719)) ? BLLConverter.GetDateTime(dr, ReadOnlyRun.pubRes.N_GetDropDown(1194719)) : DateTime.Now,
                    CSCRIPCODE = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(202699)) ? BLLConverter.GetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(202699)) : string.Empty,
                    CBUYSELL = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(1194748)) ? BLLConverter.GetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(1194748)) : string.Empty,
                    NSTARTENTRYPRICE = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(1194769)) ? BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(1194769)) : 0,
                    NENDENTRYPRICE = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(1194802)) ? BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(1194802)) : 0,
                    NTARGETPRICE = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(1194831)) ? BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(1194831)) : 0,
                    NRETURNPER = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(1194856)) ? BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(1194856)) : 0,

                    CREMARK = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(1136098)) ? BLLConverter.GetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(1136098)) : string.Empty,
                    CRESEARCHID = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(1194893)) ? BLLConverter.GetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(1194893)) : string.Empty,
                    COPTIONTYPE = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(211061)) ? BLLConverter.GetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(211061)) : string.Empty,
                    NSTRIKEPRICE = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(211036)) ? BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(211036)) : 0,

                    DLASTUP = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(1194916)) ? BLLConverter.GetDateTime(dr, ReadOnlyRun.pubRes.N_GetDropDown(1194916)) : DateTime.Now,
                    CUSER = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(1194947)) ? BLLConverter.GetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(1194947)) : string.Empty,
                    CFILETYPE = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(1194958)) ? BLLConverter.GetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(1194958)) : string.Empty,

                    CSCRIPNAME = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(204140)) ? BLLConverter.GetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(204140)) : string.Empty,
                    DEXPDATE = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(292538)) ? BLLConverter.GetDateTime(dr, ReadOnlyRun.pubRes.N_GetDropDown(292538)) : DateTime.Now,
                    CBSECODE = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(1035709)) ? BLLConverter.GetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(1035709)) : string.Empty,
                    CNSESYMBOL = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(215885)) ? BLLConverter.GetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(215885)) : string.Empty,
                    NMARKETRATE = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(290186)) ? BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(290186)) : 0,
                    CCALLTYPE = Table.Columns.Contains(ReadOnlyRun.pubRes.N_GetDropDown(1194993)) ? BLLConverter.GetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(1194993)) : string.Empty,
                };
            }
        }

        /// <summary>
        /// Maps one row per terminal and book into ModBasketSC. Each result carries the terminal
        /// number, exchange and book identifiers, transaction date, operation, the brought-forward,
        /// purchase, sales and net quantity, value and average, and a trade count. Unlike
        /// CmsBankRowMapper it makes no Columns.Contains test, so the source table must supply
        /// every column named below.
        /// </summary>
        private sealed class TerminalBasketRowMapper
        {
            /// <summary>
            /// Set by the caller before MapTerminalBasket runs. The value present at each call is
            /// copied into Angalselection, so changing it between calls affects only later results.
            /// </summary>
            public int Selection;

            /// <summary>
            /// Reads each field straight from dr through BLLConverter, with no fallback in this
            /// method. NVALLAN is read as Int32, while the quantity, value, average and trade-count
            /// columns are read as double.
            /// </summary>
            internal Model.ModBasketSC MapTerminalBasket(DataRow dr)
            {
                // The brought-forward, purchase, sales and net figures use the same keys as in
                // OptionBasketRowMapper, so both basket kinds fill those model fields from
                // identically named columns.
                return new Model.ModBasketSC()
                {
                    Angalselection = Selection,
                    CTERMINALNUMBER = BLLConverter.GetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(1035790)),
                    CEXCHCODE = BLLConverter.GetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(204031)),
                    CBOOKTYPE = BLLConverter.GetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(204071)),
                    CBOOKTYPECODE = BLLConverter.GetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(204090)),
                    NVALLAN = BLLConverter.GetInt32(dr, ReadOnlyRun.pubRes.N_GetDropDown(205014)),
                    DDTOFTRAN = BLLConverter.GetDateTime(dr, ReadOnlyRun.pubRes.N_GetDropDown(287338)),
                    COPERATION = BLLConverter.GetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(205958)),
                    NBFQTY = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(1110739)),
                    NPURCHQTY = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(286398)),
                    NPURCHVALUE = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(286417)),
                    NPURCHAVG = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(1110790)),
                    NSALESQTY = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(286440)),
                    NSALESVALUE = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(286459)),
                    NSALESAVG = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(1110809)),
                    NNETQTY = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(1110828)),
                    NNETVALUE = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(10277)),
                    NNETAVG = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(1106221)),
                    NTRADECOUNT = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(916047)),
                };
            }
        }

        /// <summary>
        /// Maps option or contract rows into the same ModBasketSC type. It adds scrip, multiplier,
        /// strike, option type, instrument and unit fields, price and general numerator and
        /// denominator, expiry, market rate and value, profit or loss, and lot counts. Like the
        /// terminal mapper it reads every column unconditionally, and it does not set
        /// CTERMINALNUMBER.
        /// </summary>
        private sealed class OptionBasketRowMapper
        {
            /// <summary>
            /// Plays the same role as the terminal mapper's Selection but belongs to this mapper
            /// instance alone. Its value at call time is copied into Angalselection.
            /// </summary>
            public int Selection;

            /// <summary>
            /// NSTRIKEPRICE here comes from key 207370 and CSCRIPCODE from key 204161, not the keys
            /// CmsBankRowMapper uses for those fields, so the two mappers expect differently named
            /// source columns for the same model field. DEXPIRYDATE reads key 292538, the same
            /// column CmsBankRowMapper puts in DEXPDATE.
            /// </summary>
            internal Model.ModBasketSC MapOptionBasket(DataRow dr)
            {
                // NPURCHLOT, NSALESLOT and NNETLOT are read as stored columns, not derived here
                // from the quantities and NTRADEABLELOT. Likewise NMARKETVALUE and NPROLOSS are
                // taken from the row rather than computed from NNETQTY and NMARKETRATE.
                return new Model.ModBasketSC()
                {
                    Angalselection = Selection,
                    CEXCHCODE = BLLConverter.GetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(204031)),
                    CSCRIPCODE = BLLConverter.GetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(204161)),
                    NMULTIPLIER = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(525618)),
                    CBOOKTYPE = BLLConverter.GetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(204071)),
                    CBOOKTYPECODE = BLLConverter.GetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(204090)),
                    NVALLAN = BLLConverter.GetInt32(dr, ReadOnlyRun.pubRes.N_GetDropDown(205014)),
                    DDTOFTRAN = BLLConverter.GetDateTime(dr, ReadOnlyRun.pubRes.N_GetDropDown(287338)),
                    NSTRIKEPRICE = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(207370)),
                    COPTIONTYPE = BLLConverter.GetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(207420)),
                    CSCRIPNAME = BLLConverter.GetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(204140)),
                    CINSTRUTYP = BLLConverter.GetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(1100647)),
                    NBASEUNIT = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(935070)),
                    CUNITOFMEASUREMENT = BLLConverter.GetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(935089)),
                    CUNITOFTRADING = BLLConverter.GetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(1100668)),
                    NTRADEABLELOT = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(1100192)),
                    NPRICENUMERATOR = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(1100771)),
                    NPRICEDENOMINATOR = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(1100802)),
                    NGENERALNUMERATOR = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(1100697)),
                    NGENERALDENOMINATOR = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(1100732)),
                    DEXPIRYDATE = BLLConverter.GetDateTime(dr, ReadOnlyRun.pubRes.N_GetDropDown(292538)),
                    COPERATION = BLLConverter.GetString(dr, ReadOnlyRun.pubRes.N_GetDropDown(205958)),
                    NBFQTY = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(1110739)),
                    NPURCHQTY = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(286398)),
                    NPURCHVALUE = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(286417)),
                    NPURCHAVG = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(1110790)),
                    NSALESQTY = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(286440)),
                    NSALESVALUE = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(286459)),
                    NSALESAVG = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(1110809)),
                    NNETQTY = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(1110828)),
                    NNETVALUE = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(10277)),
                    NNETAVG = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(1106221)),
                    NMARKETRATE = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(290186)),
                    NMARKETVALUE = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(10252)),
                    NPROLOSS = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(306776)),
                    NPURCHLOT = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(1195012)),
                    NSALESLOT = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(1195031)),
                    NNETLOT = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(1195050)),
                    NTRADECOUNT = BLLConverter.GetDouble(dr, ReadOnlyRun.pubRes.N_GetDropDown(916047)),
                };
            }
        }
    }
    #endregion

}
