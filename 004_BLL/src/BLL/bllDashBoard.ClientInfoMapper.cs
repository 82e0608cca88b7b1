/*
 * Turns database result rows into dashboard model objects. One mapper copies named columns of a
 * row into a flat grid record of string fields. The other builds a client-information record from
 * account-opening and branch columns. Both read each cell through BLLConverter or bllBase helpers
 * rather than casting it directly, and dates go through GetDateString. The client-information
 * mapper depends on three fields that a caller must set before use: the owning dashboard object
 * supplies masking and flag helpers, the table supplies column metadata, and a flag chooses how
 * e-mail addresses are rendered.
 */
using System;
using System.Data;
using Model;

namespace BLL;

public partial class bllDashBoard : BllDisposable
{
    private sealed partial class ClientCodeScope
    {
        /// <summary>
        /// Builds one grid record from a row by looking up each column name through
        /// Reports.StringTable by number, so the row must carry those columns under the names the
        /// table returns. Every field is read as a string, and two are read as date strings.
        /// CSTRING_18 joins two columns with a separator string that is also taken from the table.
        /// CSTRING_34 is not read from the row at all; it is copied from this scope's ClientCode.
        /// </summary>
        internal modGridDataSource MapGridRow(DataRow row) => new modGridDataSource
        {
            CSTRING_0 = BLLConverter.GetString(row, Reports.StringTable.Get(31255)),
            CSTRING_1 = BLLConverter.GetString(row, Reports.StringTable.Get(1449726)),
            CSTRING_2 = BLLConverter.GetString(row, Reports.StringTable.Get(1449753)),
            CSTRING_3 = BLLConverter.GetString(row, Reports.StringTable.Get(1447144)),
            CSTRING_4 = BLLConverter.GetString(row, Reports.StringTable.Get(278026)),
            CSTRING_5 = BLLConverter.GetString(row, Reports.StringTable.Get(278076)),
            CSTRING_6 = BLLConverter.GetString(row, Reports.StringTable.Get(278107)),
            CSTRING_7 = BLLConverter.GetString(row, Reports.StringTable.Get(1041078)),
            CSTRING_8 = BLLConverter.GetString(row, Reports.StringTable.Get(876549)),
            CSTRING_9 = BLLConverter.GetString(row, Reports.StringTable.Get(1041170)),
            CSTRING_10 = BLLConverter.GetString(row, Reports.StringTable.Get(1041195)),
            CSTRING_11 = BLLConverter.GetString(row, Reports.StringTable.Get(1449778)),
            CSTRING_12 = BLLConverter.GetString(row, Reports.StringTable.Get(876852)),
            CSTRING_13 = BLLConverter.GetString(row, Reports.StringTable.Get(876578)),
            CSTRING_14 = BLLConverter.GetString(row, Reports.StringTable.Get(876825)),
            CSTRING_15 = BLLConverter.GetString(row, Reports.StringTable.Get(776129)),
            CSTRING_16 = BLLConverter.GetString(row, Reports.StringTable.Get(876681)),
            CSTRING_17 = BLLConverter.GetString(row, Reports.StringTable.Get(1449795)),
            CSTRING_18 = BLLConverter.GetString(row, Reports.StringTable.Get(876615)) + Reports.StringTable.Get(932663) + BLLConverter.GetString(row, Reports.StringTable.Get(877433)),
            CSTRING_20 = BLLConverter.GetString(row, Reports.StringTable.Get(876790)),
            CSTRING_21 = BLLConverter.GetString(row, Reports.StringTable.Get(107871)),
            CSTRING_22 = BLLConverter.GetString(row, Reports.StringTable.Get(306172)),
            CSTRING_23 = BLLConverter.GetString(row, Reports.StringTable.Get(193469)),
            CSTRING_24 = BLLConverter.GetString(row, Reports.StringTable.Get(719050)),
            CSTRING_25 = BLLConverter.GetDateString(row, Reports.StringTable.Get(1447217)),
            CSTRING_26 = BLLConverter.GetDateString(row, Reports.StringTable.Get(1449822)),
            CSTRING_32 = BLLConverter.GetString(row, Reports.StringTable.Get(1449861)),
            CSTRING_33 = BLLConverter.GetString(row, Reports.StringTable.Get(1447377)),
            CSTRING_34 = ClientCode
        };
    }

    /// <summary>
    /// Holds the context that MapClientInfo needs. It has no constructor, so Owner, DashTable and
    /// MaskEmails must be assigned before the first call.
    /// </summary>
    private sealed class ClientInfoMapper
    {
        /// <summary>
        /// Supplies MaskLeading and HasFlagValue; if it is left null, MapClientInfo fails with a
        /// NullReferenceException at the first field that calls it.
        /// </summary>
        public bllDashBoard Owner;
        /// <summary>
        /// Used only for its column metadata: the two e-mail columns are checked with
        /// Columns.Contains, and the table is passed to every HasFlagValue call.
        /// </summary>
        public DataTable DashTable;
        /// <summary>
        /// Chooses the e-mail branch. When false, both addresses pass through bllBase.MaskEmailId,
        /// and a null result becomes an empty string. When true, the raw column text is returned
        /// unchanged.
        /// </summary>
        public bool MaskEmails;

        /// <summary>
        /// Produces a client-information record from one row. Most columns are read with the
        /// DataRow indexer, so a row that lacks any of those names makes DataRow throw
        /// ArgumentException. Only the two e-mail columns are checked for presence first, and a
        /// missing one yields an empty string.
        /// </summary>
        internal modDashClInfo MapClientInfo(DataRow row) {
            // The mobile number and the identification value are passed to Owner.MaskLeading with
            // counts 2 and 3. For NSEBI10000RETAIN the column text is parsed twice with
            // Convert.ToInt32: 0 gives "Yes", 1 gives "No", any other integer such as 5 gives an
            // empty string, and text that is not an integer throws FormatException.
            // CINTERNETTRADINGCLIENT keeps the raw text of its column, while
            // CINTERNETTRADINGCLIENT1 and the N-prefixed platform fields come from HasFlagValue on
            // the named column.
            return new modDashClInfo {
                CBRANCHCODE = bllBase.String(row["BRN_CODE"], true), CBRANCHNAME = bllBase.String(row["BRN_NAME"], true), CBRANCHADDRESS1 = bllBase.String(row["BRN_ADDRESS1"], true), CBRANCHADDRESS2 = bllBase.String(row["BRN_ADDRESS2"], true), CBRANCHADDRESS3 = bllBase.String(row["BRN_ADDRESS3"], true), CBRANCHTELEPHONE1 = bllBase.String(row["BRN_TELEPHONE1"], true), CCLIENTCODE = bllBase.String(row["ACCOPN_POACC"], true), CCLIENTNAME = bllBase.String(row["ACCOPN_NAME"], true), CADDRESS1 = bllBase.String(row["ACCOPN_ADDRESS1"], true), CADDRESS2 = bllBase.String(row["ACCOPN_ADDRESS2"], true), CADDRESS3 = bllBase.String(row["ACCOPN_ADDRESS3"], true), CCITY = bllBase.String(row["ACCOPN_CITY"], true), CSTATE = bllBase.String(row["ACCOPN_STATE"], true), CCOUNTRY = bllBase.String(row["ACCOPN_COUNTRY"], true), NPINCODE = bllBase.Int32(row["ACCOPN_PIN"]), CCORRADDRESS1 = bllBase.String(row["ACCOPN_CORADDRESS1"], true), CCORRADDRESS2 = bllBase.String(row["ACCOPN_CORADDRESS2"], true), CCORRADDRESS3 = bllBase.String(row["ACCOPN_CORADDRESS3"], true), CCORRCITY = bllBase.String(row["ACCOPN_CORCITY"], true), CCORRSTATE = bllBase.String(row["ACCOPN_T_STATE"], true), CCORRCOUNTRY = bllBase.String(row["ACCOPN_CORCOUNTRY"], true), NCORRPINCODE = bllBase.Int32(row["ACCOPN_CORPIN"]), CSTDNO = bllBase.String(row["ACCOPN_STDNO"], true), CTELEPHONE1 = bllBase.String(row["ACCOPN_TEL1"], true), CTELEPHONE2 = bllBase.String(row["ACCOPN_TEL2"], true), CTELEPHONE3 = bllBase.String(row["ACCOPN_TEL3"], true), CFAXNO = bllBase.String(row["ACCOPN_FAX"], true), CMOBILENO = Owner.MaskLeading(bllBase.String(row["ACCOPN_MOBILENO"], true), 2), CPANGIR = bllBase.String(row["ACCOPN_PANGIR_NO"], true), CGENDER = bllBase.String(row["ACCOPN_SEX"], true)

                , CEMAILID = 

                #region modMaskMailID == #
                !DashTable.Columns.Contains("ACCOPN_EMAIL") ? "" : !MaskEmails ? bllBase.MaskEmailId(bllBase.String(row["ACCOPN_EMAIL"], true)) ?? "" : bllBase.String(row["ACCOPN_EMAIL"], true)
                #endregion modMaskMailID


                , CEMAILCC = 
                #region modMaskMailID == #

                !DashTable.Columns.Contains("ACCOPN_EMAILCC") ? "" : !MaskEmails ? bllBase.MaskEmailId(bllBase.String(row["ACCOPN_EMAILCC"], true)) ?? "" : bllBase.String(row["ACCOPN_EMAILCC"], true)
                #endregion modMaskMailID

                , DOPENINGDATE = BLLConverter.GetDateString(row, "ACCOPN_OPEN"), DDATEOFBIRTH = BLLConverter.GetDateString(row, "ACCOPN_BIRTH_DT"), NNORMALDPCRATE = bllBase.Int32(row["ACCOPN_DP_CHQ_CHRGS"]), CCLIENTSTATUS = bllBase.String(row["ACCOPN_CLIENTSTATUS"], true), CRUNNINGACCTAUTHORIZE = bllBase.String(row["ACCOPN_AUTHORIZE"], true), DAUTHORIZATIONDATE = BLLConverter.GetDateString(row, "ACCOPN_AUTHORIZEDT"), CINTERNETTRADINGCLIENT = bllBase.String(row["ACCOPN_INTERNET_CLT"], true), CDEALERCODE = bllBase.String(row["ACCOPN_A_G_CODE"], true), CDEALERNAME = bllBase.String(row["ACCOPN_A_G_NAME"], true), CDEALERMOBILENO = bllBase.String(row["ACCOPN_A_G_MOB"], true), CEMAIL = bllBase.String(row["ACCOPN_A_G_EMAILID"], true), CRELATIONSHIPCODE = bllBase.String(row["ACCOPN_A_G_RELATION"], true), CRELATIONSHIPNAME = bllBase.String(row["ACCOPN_A_G_RELATION_NAME"], true), CRELATIONSHIPMOBILENO = bllBase.String(row["ACCOPN_A_G_RELATION_MOB"], true), CECONFIRMATION = bllBase.String(row["ACCOPN_E_STATEMENT"], true), CUNIQUEIDENTIFICATION = Owner.MaskLeading(bllBase.String(row["ACCOPN_UID"], true), 3), CNAMEASPERPAN = bllBase.String(row["ACCOPN_PAN_NAME"], true), NSEBI10000RETAIN = Convert.ToInt32(bllBase.String(row["ACCOPN_SEBI10000_DIS"], true)) == 0 ? "Yes" : Convert.ToInt32(bllBase.String(row["ACCOPN_SEBI10000_DIS"], true)) == 1 ? "No" : ""


                 , CINTERNETTRADINGCLIENT1 = Owner.HasFlagValue("ACCOPN_INTERNET_CLT", DashTable, row),

                NINTERNETSOFTWARE = bllBase.Int32(row["ACCOPN_INTERNETSOFTWARE"]),
                NIBTDIET = Owner.HasFlagValue("ACCOPN_IBTDIET", DashTable, row),
                NIBTMOBILE = Owner.HasFlagValue("ACCOPN_IBTMOBILE", DashTable, row),
                NIBTWEBPORTAL = Owner.HasFlagValue("ACCOPN_IBTWEBPORTAL", DashTable, row),
                NIBTABLET = Owner.HasFlagValue("ACCOPN_IBTABLET", DashTable, row),
                NIBTDOTNET = Owner.HasFlagValue("ACCOPN_IBTDOTNET", DashTable, row),
                NIBTDOTNETLITE = Owner.HasFlagValue("ACCOPN_IBTDOTNETLITE", DashTable, row),
                NIBTDOTPLUS = Owner.HasFlagValue("ACCOPN_IBTDOTNETPLUS", DashTable, row),
                NIBTLBS = Owner.HasFlagValue("ACCOPN_IBTLBS", DashTable, row),
                NIBTDOTNETAPP = Owner.HasFlagValue("ACCOPN_IBTDOTNETAPP", DashTable, row),
                NIBTMOBILEEX = Owner.HasFlagValue("ACCOPN_IBTMOBILEEX", DashTable, row),
                NIBTDOTNETHT = Owner.HasFlagValue("ACCOPN_IBTDOTNETHT", DashTable, row),
                NIBTDOTNETHTTAB = Owner.HasFlagValue("ACCOPN_IBTDOTNETHTTAB", DashTable, row),
                NIBTDOTNETHTMOB = Owner.HasFlagValue("ACCOPN_IBTDOTNETHTMOB", DashTable, row),
                NWAVEMOBILE = Owner.HasFlagValue("ACCOPN_WAVEMOBILEAPP", DashTable, row),
                NWAVETABLET = Owner.HasFlagValue("ACCOPN_WAVETABLETAPP", DashTable, row),

            };
        }
    }
}
