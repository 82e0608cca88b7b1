/*
 * Turns one DataRow of client data into ExtraDetailsSC, ClientAccessPasswordSC and
 * WapServiceDetailsSC models. Each builder looks up column names in Reports.StringTable by numeric
 * id and reads a column only when its table contains it. When it doesn't, the builder substitutes
 * a fallback: the text for id 8730, DefaultDate, or zero. Yes/no flags are handed to
 * Owner.HasAcceptableColumnValue with the same table and row. The builders keep their table and
 * owner in public fields, so those must be set before a Build method runs, and each call allocates
 * a fresh model.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using Model;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        private sealed partial class ClientLoadContext
        {
            /// <summary>
            /// Nearly every field is read through the local helpers below, so a column missing from
            /// SourceTable yields a fallback value instead of a failing row[column] lookup.
            /// </summary>
            internal ExtraDetailsSC BuildExtraDetails(DataRow row)
            {
                // Column names are not literals; each id is resolved through Reports.StringTable
                // at call time, and id 8730 supplies the text used when a value is unavailable.
                string Key(int id) => Reports.StringTable.Get(id);
                bool Has(string column) => SourceTable.Columns.Contains(column);

                // Falls back to the id 8730 text both when the column is missing and when
                // bllBase.String returns null for the cell.
                string Text(int id)
                {
                    string column = Key(id);
                    if (!Has(column))
                        return Key(8730);
                    return bllBase.String(row[column], true) ?? Key(8730);
                }

                // Unlike Text, a present column's value is returned as bllBase.String gives it,
                // even null; only a missing column gets the fallback text.
                string RawText(int id)
                {
                    string column = Key(id);
                    return Has(column) ? bllBase.String(row[column], true) : Key(8730);
                }

                // DateTime.MinValue from bllBase.DateTime is treated as no date, so a missing
                // column and a cell read as MinValue both give DefaultDate rather than null.
                DateTime? Date(int id)
                {
                    string column = Key(id);
                    if (!Has(column))
                        return DefaultDate;
                    DateTime value = bllBase.DateTime(row[column]);
                    return value != DateTime.MinValue ? new DateTime?(value) : DefaultDate;
                }

                // A missing column gives 0; Whole below follows the same rule with bllBase.Int32.
                double Number(int id)
                {
                    string column = Key(id);
                    return Has(column) ? bllBase.Double(row[column]) : 0d;
                }

                int Whole(int id)
                {
                    string column = Key(id);
                    return Has(column) ? bllBase.Int32(row[column]) : 0;
                }

                ExtraDetailsSC details = new ExtraDetailsSC();

                // Span interest goes through bllBase.Double2Dig rather than Number, with the same
                // 0 when the column is absent.
                string spanInterestColumn = Key(1057846);
                details.Nspaninterest = Has(spanInterestColumn) ? bllBase.Double2Dig(row[spanInterestColumn]) : 0d;
                details.Nifyspanbenifit = Number(1057873);
                details.Oracleefinancialcode = Text(1057904);
                details.Clientmapping = Text(1057945);
                details.Cdomicile = Text(1047485);
                details.Atlasid = Text(1057972);
                details.Stateoforigin = Text(1057987);
                details.Spanintereston = Text(1058014);
                details.Nsebi10000 = Whole(1058043);
                details.Externalinvac = Whole(1058064);
                details.Positionheld = Text(1058091);
                // Flag fields are decided by the owner's HasAcceptableColumnValue, which is handed
                // the column name, table and row rather than a value read here.
                details.ActiveClient = Owner.HasAcceptableColumnValue(Key(1058118), SourceTable, row);
                details.Nameofnonindclient = Text(1058143);
                details.Nameofcontactperson = Text(1058180);
                details.Agreementdate = Date(1058219);
                details.closuredate = Date(1058246);
                details.reactivationdate = Date(1058269);
                details.dateofbirth = Date(1058302);
                details.NIbtdiet = Owner.HasAcceptableColumnValue(Key(1058325), SourceTable, row);
                details.NIbtWebportal = Owner.HasAcceptableColumnValue(Key(1058342), SourceTable, row);
                details.NIbtmobile = Owner.HasAcceptableColumnValue(Key(1058369), SourceTable, row);
                details.NIbtablet = Owner.HasAcceptableColumnValue(Key(1058390), SourceTable, row);
                details.NAgeingclient = Owner.HasAcceptableColumnValue(Key(1058409), SourceTable, row);
                details.NMargin = Owner.HasAcceptableColumnValue(Key(829409), SourceTable, row);
                details.NMarginplus = Owner.HasAcceptableColumnValue(Key(1058436), SourceTable, row);
                details.NPtst = Owner.HasAcceptableColumnValue(Key(1058459), SourceTable, row);
                details.NOmegoAuto = Owner.HasAcceptableColumnValue(Key(1058470), SourceTable, row);
                details.Dpoadatefunds = Date(1058491);
                details.Dpoadatesecs = Date(1058518);
                details.Nstockholddr = Number(1058543);
                details.nSpanShortFallPer = Number(1042183);
                // These two use RawText, so a present cell is not replaced by the fallback text
                // even when bllBase.String returns null.
                details.cChargeCode = RawText(1040287);
                details.cFinityFisdomflag = RawText(1058568);
                details.dPanvalidationdt = Date(1058603);
                // Read by BLLConverter.GetString directly, without the Has check the local helpers
                // apply.
                details.cVartemplatecode = BLLConverter.GetString(row, Key(1058636));
                return details;
            }
        }

        /// <summary>
        /// Table and Owner are public fields not set by the constructor, so both must be assigned
        /// before BuildClientAccessPassword, since Text dereferences Table and the flag step
        /// dereferences Owner.
        /// </summary>
        private sealed class ClientAccessPasswordBuilder
        {
            public DataTable Table;
            public bllClientInformation Owner;

            public ClientAccessPasswordBuilder()
            {
            }

            internal ClientAccessPasswordSC BuildClientAccessPassword(DataRow row)
            {
                string Key(int id) => Reports.StringTable.Get(id);

                string Text(int id)
                {
                    string column = Key(id);
                    if (!Table.Columns.Contains(column))
                        return Key(8730);
                    return bllBase.String(row[column], true) ?? Key(8730);
                }

                ClientAccessPasswordSC access = new ClientAccessPasswordSC();
                access.Clientlevelpassword = Text(1058669);
                access.Confirmclientpassword = Text(1058708);
                access.Enableclientaccess = Owner.HasAcceptableColumnValue(Key(1058751), Table, row);
                return access;
            }
        }

        /// <summary>
        /// Used the same way as ClientAccessPasswordBuilder: assign Table and Owner, then call
        /// BuildWapServiceDetails once per row.
        /// </summary>
        private sealed class WapServiceDetailsBuilder
        {
            public DataTable Table;
            public bllClientInformation Owner;

            public WapServiceDetailsBuilder()
            {
            }

            internal WapServiceDetailsSC BuildWapServiceDetails(DataRow row)
            {
                string Key(int id) => Reports.StringTable.Get(id);

                // Same fallback rule as the other Text helpers: a missing column or a null string
                // gives the id 8730 text.
                string Text(int id)
                {
                    string column = Key(id);
                    if (!Table.Columns.Contains(column))
                        return Key(8730);
                    return bllBase.String(row[column], true) ?? Key(8730);
                }

                WapServiceDetailsSC service = new WapServiceDetailsSC();
                service.Incomingno1 = Text(1058790);
                service.Incomingno2 = Text(1058813);
                service.Incomingno3 = Text(1058836);
                service.Wappassword = Text(1058859);
                service.Wapconfirmpassword = Text(1058882);
                service.Csendstockprice = Owner.HasAcceptableColumnValue(Key(1058919), Table, row);
                service.Cenablereports = Owner.HasAcceptableColumnValue(Key(1058950), Table, row);
                service.EnableWapService = Owner.HasAcceptableColumnValue(Key(1058979), Table, row);
                return service;
            }
        }

        private sealed partial class KraPanExemptMapper
        {
            /// <summary>
            /// Public field assigned by the caller after construction; the parameterless
            /// constructor leaves it null.
            /// </summary>
            public DataTable SourceTable;

            public KraPanExemptMapper()
            {
            }
        }
    }
}
