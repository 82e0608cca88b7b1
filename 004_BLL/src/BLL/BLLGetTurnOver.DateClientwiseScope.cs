/*
 * Turns rows of a turnover DataTable into Model.getTurnOver objects, one MapTurnOver call per row.
 * The nested scope holds the table being read and a running counter, and each call stamps the
 * counter's current value as the row's serial number, so numbers follow the order in which rows
 * are mapped. Every column name is fetched from Reports.StringTable by number rather than written
 * inline. Descriptive text, date and hierarchy columns are optional: each is checked against the
 * table's schema and gets a fallback when absent. The numeric turnover, brokerage and refund
 * columns and the branch code are read without any check, so the table must carry them.
 */
using Model;
using System;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class BLLGetTurnOver : BllDisposable
    {
        private sealed partial class DateClientwiseTurnOverScope
        {
            /// <summary>
            /// Schema source for every Columns.Contains check in MapTurnOver. The row values
            /// themselves are read through the DataRow's own indexer, so rows passed in should come
            /// from this table or one with the same columns; otherwise a check here can pass or
            /// fail independently of what the row really holds.
            /// </summary>
            public DataTable Table;
            /// <summary>
            /// Next serial number to hand out. MapTurnOver post-increments it, so the caller sets
            /// the starting value before the first row and must reuse one scope across all rows for
            /// numbering to continue. For example, starting at 1, three calls yield SRNO 1, 2 and 3
            /// and leave this field at 4.
            /// </summary>
            public long RowIndex;

            /// <summary>
            /// Builds one fresh Model.getTurnOver from a single row, setting the serial number
            /// first and then filling fields column by column. Optional columns are probed with
            /// Table.Columns.Contains before the row is indexed, while the amount columns are
            /// indexed directly. No rows are skipped and no field is computed from another; each
            /// value comes straight from one column or a fallback.
            /// </summary>
            internal Model.getTurnOver MapTurnOver(DataRow row)
            {
                Model.getTurnOver getTurnOver = new Model.getTurnOver();
                // Post-increment: the current RowIndex goes to SRNO and the field moves on by one,
                // so two calls on the same scope never share a number.
                long srno = this.RowIndex++;
                getTurnOver.SRNO = srno;
                Model.getTurnOver getTurnOver2 = getTurnOver;
                string CLIENTCODE;
                // Text columns from here follow a two-level fallback. If the table lacks the
                // column the field gets StringTable entry 8730 without touching the row. If the
                // column exists but the converter yields null, the same entry is used through the
                // null-coalescing operator. Either way the field is never left null on these
                // paths.
                if (!this.Table.Columns.Contains(Reports.StringTable.Get(132611)))
                {
                    CLIENTCODE = Reports.StringTable.Get(8730);
                }
                else
                {
                    // Unlike the other text columns, the client code goes through
                    // bllBase.StringWithoutTrim with false rather than bllBase.String with true.
                    // Switching it to the common converter could change the stored value.
                    CLIENTCODE = (bllBase.StringWithoutTrim(row[Reports.StringTable.Get(132611)], false) ?? Reports.StringTable.Get(8730));
                }
                getTurnOver2.CLIENTCODE = CLIENTCODE;
                Model.getTurnOver getTurnOver3 = getTurnOver;
                string CLIENTNAME;
                // Same pattern as the client code but through bllBase.String(..., true). The name,
                // RO, ZO and branch-name columns that follow repeat it with the 8730 fallback.
                if (!this.Table.Columns.Contains(Reports.StringTable.Get(257042)))
                {
                    CLIENTNAME = Reports.StringTable.Get(8730);
                }
                else
                {
                    CLIENTNAME = (bllBase.String(row[Reports.StringTable.Get(257042)], true) ?? Reports.StringTable.Get(8730));
                }
                getTurnOver3.CLIENTNAME = CLIENTNAME;
                // A missing date column leaves DateTime.MinValue, so callers can tell "no date
                // column" apart from any real transaction date. When present, the value is
                // converted by bllBase.DateTime with no further fallback.
                getTurnOver.DDATEOFTRAN = (this.Table.Columns.Contains(Reports.StringTable.Get(717265)) ? bllBase.DateTime(row[Reports.StringTable.Get(717265)]) : DateTime.MinValue);
                Model.getTurnOver getTurnOver4 = getTurnOver;
                string CROCODE;
                if (!this.Table.Columns.Contains(Reports.StringTable.Get(716597)))
                {
                    CROCODE = Reports.StringTable.Get(8730);
                }
                else
                {
                    CROCODE = (bllBase.String(row[Reports.StringTable.Get(716597)], true) ?? Reports.StringTable.Get(8730));
                }
                getTurnOver4.CROCODE = CROCODE;
                Model.getTurnOver getTurnOver5 = getTurnOver;
                string CZOCODE;
                if (!this.Table.Columns.Contains(Reports.StringTable.Get(717161)))
                {
                    CZOCODE = Reports.StringTable.Get(8730);
                }
                else
                {
                    CZOCODE = (bllBase.String(row[Reports.StringTable.Get(717161)], true) ?? Reports.StringTable.Get(8730));
                }
                getTurnOver5.CZOCODE = CZOCODE;
                Model.getTurnOver getTurnOver6 = getTurnOver;
                string CRONAME;
                if (!this.Table.Columns.Contains(Reports.StringTable.Get(716620)))
                {
                    CRONAME = Reports.StringTable.Get(8730);
                }
                else
                {
                    CRONAME = (bllBase.String(row[Reports.StringTable.Get(716620)], true) ?? Reports.StringTable.Get(8730));
                }
                getTurnOver6.CRONAME = CRONAME;
                Model.getTurnOver getTurnOver7 = getTurnOver;
                string CZONAME;
                if (!this.Table.Columns.Contains(Reports.StringTable.Get(717213)))
                {
                    CZONAME = Reports.StringTable.Get(8730);
                }
                else
                {
                    CZONAME = (bllBase.String(row[Reports.StringTable.Get(717213)], true) ?? Reports.StringTable.Get(8730));
                }
                getTurnOver7.CZONAME = CZONAME;
                Model.getTurnOver getTurnOver8 = getTurnOver;
                string CBRANCHNAME;
                if (!this.Table.Columns.Contains(Reports.StringTable.Get(306172)))
                {
                    CBRANCHNAME = Reports.StringTable.Get(8730);
                }
                else
                {
                    CBRANCHNAME = (bllBase.String(row[Reports.StringTable.Get(306172)], true) ?? Reports.StringTable.Get(8730));
                }
                getTurnOver8.CBRANCHNAME = CBRANCHNAME;
                Model.getTurnOver getTurnOver9 = getTurnOver;
                string CSUBGROUPCODE;
                // From the sub-group code through the exchange level, the fallback is an empty
                // string rather than StringTable entry 8730. It applies both when the column is
                // missing and when the converter returns null.
                if (!this.Table.Columns.Contains(Reports.StringTable.Get(1164133)))
                {
                    CSUBGROUPCODE = "";
                }
                else
                {
                    CSUBGROUPCODE = (bllBase.String(row[Reports.StringTable.Get(1164133)], true) ?? "");
                }
                getTurnOver9.CSUBGROUPCODE = CSUBGROUPCODE;
                Model.getTurnOver getTurnOver10 = getTurnOver;
                string CTERMINALCODE;
                // Terminal code follows the empty-string fallback of this group, so an absent
                // column and a null value both end up as "".
                if (!this.Table.Columns.Contains(Reports.StringTable.Get(205875)))
                {
                    CTERMINALCODE = "";
                }
                else
                {
                    CTERMINALCODE = (bllBase.String(row[Reports.StringTable.Get(205875)], true) ?? "");
                }
                getTurnOver10.CTERMINALCODE = CTERMINALCODE;
                Model.getTurnOver getTurnOver11 = getTurnOver;
                string CSUBFAMILY;
                if (!this.Table.Columns.Contains(Reports.StringTable.Get(193492)))
                {
                    CSUBFAMILY = "";
                }
                else
                {
                    CSUBFAMILY = (bllBase.String(row[Reports.StringTable.Get(193492)], true) ?? "");
                }
                getTurnOver11.CSUBFAMILY = CSUBFAMILY;
                Model.getTurnOver getTurnOver12 = getTurnOver;
                string CDEALERCODE;
                if (!this.Table.Columns.Contains(Reports.StringTable.Get(193145)))
                {
                    CDEALERCODE = "";
                }
                else
                {
                    CDEALERCODE = (bllBase.String(row[Reports.StringTable.Get(193145)], true) ?? "");
                }
                getTurnOver12.CDEALERCODE = CDEALERCODE;
                Model.getTurnOver getTurnOver13 = getTurnOver;
                string CTEAMLEADERCODE;
                if (!this.Table.Columns.Contains(Reports.StringTable.Get(716643)))
                {
                    CTEAMLEADERCODE = "";
                }
                else
                {
                    CTEAMLEADERCODE = (bllBase.String(row[Reports.StringTable.Get(716643)], true) ?? "");
                }
                getTurnOver13.CTEAMLEADERCODE = CTEAMLEADERCODE;
                Model.getTurnOver getTurnOver14 = getTurnOver;
                string CINTRODUCERCODE;
                if (!this.Table.Columns.Contains(Reports.StringTable.Get(193536)))
                {
                    CINTRODUCERCODE = "";
                }
                else
                {
                    CINTRODUCERCODE = (bllBase.String(row[Reports.StringTable.Get(193536)], true) ?? "");
                }
                getTurnOver14.CINTRODUCERCODE = CINTRODUCERCODE;
                Model.getTurnOver getTurnOver15 = getTurnOver;
                string CRELATIONSHIPCODE;
                if (!this.Table.Columns.Contains(Reports.StringTable.Get(193567)))
                {
                    CRELATIONSHIPCODE = "";
                }
                else
                {
                    CRELATIONSHIPCODE = (bllBase.String(row[Reports.StringTable.Get(193567)], true) ?? "");
                }
                getTurnOver15.CRELATIONSHIPCODE = CRELATIONSHIPCODE;
                Model.getTurnOver getTurnOver16 = getTurnOver;
                string CEXCHLEVEL;
                if (!this.Table.Columns.Contains(Reports.StringTable.Get(204031)))
                {
                    CEXCHLEVEL = "";
                }
                else
                {
                    CEXCHLEVEL = (bllBase.String(row[Reports.StringTable.Get(204031)], true) ?? "");
                }
                getTurnOver16.CEXCHLEVEL = CEXCHLEVEL;
                Model.getTurnOver getTurnOver17 = getTurnOver;
                string CUCCCLIENTCATEGORY;
                // Both client-category columns return to the 8730 fallback used for the earlier
                // code and name fields.
                if (!this.Table.Columns.Contains(Reports.StringTable.Get(228206)))
                {
                    CUCCCLIENTCATEGORY = Reports.StringTable.Get(8730);
                }
                else
                {
                    CUCCCLIENTCATEGORY = (bllBase.String(row[Reports.StringTable.Get(228206)], true) ?? Reports.StringTable.Get(8730));
                }
                getTurnOver17.CUCCCLIENTCATEGORY = CUCCCLIENTCATEGORY;
                Model.getTurnOver getTurnOver18 = getTurnOver;
                string CCLIENTCATEGORY;
                if (!this.Table.Columns.Contains(Reports.StringTable.Get(1147392)))
                {
                    CCLIENTCATEGORY = Reports.StringTable.Get(8730);
                }
                else
                {
                    CCLIENTCATEGORY = (bllBase.String(row[Reports.StringTable.Get(1147392)], true) ?? Reports.StringTable.Get(8730));
                }
                getTurnOver18.CCLIENTCATEGORY = CCLIENTCATEGORY;
                // The amount columns from here to the refund fields are read with no Contains
                // check. DataRow's string indexer throws ArgumentException when the name is not a
                // column, so a table missing any one of them makes the whole mapping fail rather
                // than default. A new optional amount column would need the Contains guard used
                // elsewhere. All of these go through bllBase.Double.
                getTurnOver.CASHGROSSPURCH = bllBase.Double(row[Reports.StringTable.Get(1370993)]);
                getTurnOver.NFOGROSSPURCH = bllBase.Double(row[Reports.StringTable.Get(1371024)]);
                getTurnOver.GROSSSALES = bllBase.Double(row[Reports.StringTable.Get(716247)]);
                getTurnOver.GROSSPURCH = bllBase.Double(row[Reports.StringTable.Get(716166)]);
                getTurnOver.CASHGROSSSALES = bllBase.Double(row[Reports.StringTable.Get(1371051)]);
                getTurnOver.NFOGROSSSALES = bllBase.Double(row[Reports.StringTable.Get(1371082)]);
                getTurnOver.CASHTOTALVOL = bllBase.Double(row[Reports.StringTable.Get(1170745)]);
                getTurnOver.TOTALVOL = bllBase.Double(row[Reports.StringTable.Get(716422)]);
                getTurnOver.NFOTOTALVOL = bllBase.Double(row[Reports.StringTable.Get(1371109)]);
                getTurnOver.NETPSVALUE = bllBase.Double(row[Reports.StringTable.Get(716345)]);
                getTurnOver.NCASHNETPSVALUE = bllBase.Double(row[Reports.StringTable.Get(1371132)]);
                getTurnOver.NFONETPSVALUE = bllBase.Double(row[Reports.StringTable.Get(1371163)]);
                getTurnOver.CASHBROKERAGE = bllBase.Double(row[Reports.StringTable.Get(291227)]);
                getTurnOver.BROKERAGE = bllBase.Double(row[Reports.StringTable.Get(716491)]);
                getTurnOver.NFOBROKERAGE = bllBase.Double(row[Reports.StringTable.Get(1161881)]);
                // The percentage-style fields VOLPER and NETVOLPER are read as stored values, not
                // derived here from volume or brokerage. The mapping does no arithmetic on any
                // amount.
                getTurnOver.VOLPER = bllBase.Double(row[Reports.StringTable.Get(916011)]);
                getTurnOver.NETBROKERAGE = bllBase.Double(row[Reports.StringTable.Get(716510)]);
                getTurnOver.NETVOLPER = bllBase.Double(row[Reports.StringTable.Get(717363)]);
                getTurnOver.NREFUND = bllBase.Double(row[Reports.StringTable.Get(291256)]);
                getTurnOver.NINCLBROK = bllBase.Double(row[Reports.StringTable.Get(1153839)]);
                getTurnOver.NTURNPIE = bllBase.Double(row[Reports.StringTable.Get(1370369)]);
                getTurnOver.NGROSSBRKPIE = bllBase.Double(row[Reports.StringTable.Get(1370386)]);
                getTurnOver.NNETBRKPIE = bllBase.Double(row[Reports.StringTable.Get(1370411)]);
                getTurnOver.NCURGROSSPURCH = bllBase.Double(row[Reports.StringTable.Get(1370432)]);
                getTurnOver.NDERGROSSPURCH = bllBase.Double(row[Reports.StringTable.Get(1370461)]);
                getTurnOver.NCURGROSSSALES = bllBase.Double(row[Reports.StringTable.Get(1370490)]);
                getTurnOver.NDERGROSSSALES = bllBase.Double(row[Reports.StringTable.Get(1370519)]);
                getTurnOver.NCURTOTALVOL = bllBase.Double(row[Reports.StringTable.Get(1361479)]);
                getTurnOver.NDERTOTALVOL = bllBase.Double(row[Reports.StringTable.Get(1361454)]);
                getTurnOver.NCURNETPSVALUE = bllBase.Double(row[Reports.StringTable.Get(1370548)]);
                getTurnOver.NDERNETPSVALUE = bllBase.Double(row[Reports.StringTable.Get(1370577)]);
                getTurnOver.NCURRBROKERAGE = bllBase.Double(row[Reports.StringTable.Get(1370606)]);
                getTurnOver.NDERBROKERAGE = bllBase.Double(row[Reports.StringTable.Get(1368540)]);
                // Branch code sits among the unchecked reads: the column must exist, and the
                // result of bllBase.String is stored as is, with no null fallback, unlike the
                // branch name above.
                getTurnOver.CBRANCHCODE = bllBase.String(row[Reports.StringTable.Get(107871)], true);
                getTurnOver.NCASHREFUND = bllBase.Double(row[Reports.StringTable.Get(1370924)]);
                getTurnOver.NDERREFUND = bllBase.Double(row[Reports.StringTable.Get(1370947)]);
                Model.getTurnOver getTurnOver19 = getTurnOver;
                string CFAMILYNAME;
                // The family, sub-family, team-leader, introducer, relationship and dealer name
                // columns go back to the Contains check plus the 8730 fallback on both a missing
                // column and a null value.
                if (!this.Table.Columns.Contains(Reports.StringTable.Get(719050)))
                {
                    CFAMILYNAME = Reports.StringTable.Get(8730);
                }
                else
                {
                    CFAMILYNAME = (bllBase.String(row[Reports.StringTable.Get(719050)], true) ?? Reports.StringTable.Get(8730));
                }
                getTurnOver19.CFAMILYNAME = CFAMILYNAME;
                Model.getTurnOver getTurnOver20 = getTurnOver;
                string CSUBFAMILYNAME;
                if (!this.Table.Columns.Contains(Reports.StringTable.Get(718982)))
                {
                    CSUBFAMILYNAME = Reports.StringTable.Get(8730);
                }
                else
                {
                    CSUBFAMILYNAME = (bllBase.String(row[Reports.StringTable.Get(718982)], true) ?? Reports.StringTable.Get(8730));
                }
                getTurnOver20.CSUBFAMILYNAME = CSUBFAMILYNAME;
                Model.getTurnOver getTurnOver21 = getTurnOver;
                string CTEAMLEADERNAME;
                if (!this.Table.Columns.Contains(Reports.StringTable.Get(716674)))
                {
                    CTEAMLEADERNAME = Reports.StringTable.Get(8730);
                }
                else
                {
                    CTEAMLEADERNAME = (bllBase.String(row[Reports.StringTable.Get(716674)], true) ?? Reports.StringTable.Get(8730));
                }
                getTurnOver21.CTEAMLEADERNAME = CTEAMLEADERNAME;
                Model.getTurnOver getTurnOver22 = getTurnOver;
                string CINTRODUCERNAME;
                if (!this.Table.Columns.Contains(Reports.StringTable.Get(716705)))
                {
                    CINTRODUCERNAME = Reports.StringTable.Get(8730);
                }
                else
                {
                    CINTRODUCERNAME = (bllBase.String(row[Reports.StringTable.Get(716705)], true) ?? Reports.StringTable.Get(8730));
                }
                getTurnOver22.CINTRODUCERNAME = CINTRODUCERNAME;
                Model.getTurnOver getTurnOver23 = getTurnOver;
                string CRELATIONSHIPNAME;
                if (!this.Table.Columns.Contains(Reports.StringTable.Get(1034386)))
                {
                    CRELATIONSHIPNAME = Reports.StringTable.Get(8730);
                }
                else
                {
                    CRELATIONSHIPNAME = (bllBase.String(row[Reports.StringTable.Get(1034386)], true) ?? Reports.StringTable.Get(8730));
                }
                getTurnOver23.CRELATIONSHIPNAME = CRELATIONSHIPNAME;
                Model.getTurnOver getTurnOver24 = getTurnOver;
                string CDEALERNAME;
                if (!this.Table.Columns.Contains(Reports.StringTable.Get(608399)))
                {
                    CDEALERNAME = Reports.StringTable.Get(8730);
                }
                else
                {
                    CDEALERNAME = (bllBase.String(row[Reports.StringTable.Get(608399)], true) ?? Reports.StringTable.Get(8730));
                }
                getTurnOver24.CDEALERNAME = CDEALERNAME;
                // The sales-hierarchy code and name columns are optional but handled differently.
                // A missing column gives "". A present column stores bllBase.String's result
                // directly, with no null-coalescing, so any null it returns reaches the model
                // unchanged.
                getTurnOver.Cnationalheadcode = (this.Table.Columns.Contains(Reports.StringTable.Get(1034421)) ? bllBase.String(row[Reports.StringTable.Get(1034421)], true) : "");
                getTurnOver.Cnationalheadname = (this.Table.Columns.Contains(Reports.StringTable.Get(1034456)) ? bllBase.String(row[Reports.StringTable.Get(1034456)], true) : "");
                // Regional head code and name follow the same rule: "" only when the column is
                // absent. A present column is passed through without a fallback.
                getTurnOver.Cregionalheadcode = (this.Table.Columns.Contains(Reports.StringTable.Get(1034491)) ? bllBase.String(row[Reports.StringTable.Get(1034491)], true) : "");
                getTurnOver.Cregionalheadname = (this.Table.Columns.Contains(Reports.StringTable.Get(1034526)) ? bllBase.String(row[Reports.StringTable.Get(1034526)], true) : "");
                getTurnOver.Cregionalmanagercode = (this.Table.Columns.Contains(Reports.StringTable.Get(1034561)) ? bllBase.String(row[Reports.StringTable.Get(1034561)], true) : "");
                getTurnOver.Cregionalmanagername = (this.Table.Columns.Contains(Reports.StringTable.Get(1034602)) ? bllBase.String(row[Reports.StringTable.Get(1034602)], true) : "");
                getTurnOver.Careamanagercode = (this.Table.Columns.Contains(Reports.StringTable.Get(1034643)) ? bllBase.String(row[Reports.StringTable.Get(1034643)], true) : "");
                getTurnOver.Careamanagername = (this.Table.Columns.Contains(Reports.StringTable.Get(1034676)) ? bllBase.String(row[Reports.StringTable.Get(1034676)], true) : "");
                // Branch-manager, cluster-head and team-manager fields follow the same
                // optional-column rule as the national and regional entries above.
                getTurnOver.Cbranchmanagercode = (this.Table.Columns.Contains(Reports.StringTable.Get(1034709)) ? bllBase.String(row[Reports.StringTable.Get(1034709)], true) : "");
                getTurnOver.Cbranchmanagername = (this.Table.Columns.Contains(Reports.StringTable.Get(1034746)) ? bllBase.String(row[Reports.StringTable.Get(1034746)], true) : "");
                getTurnOver.Cclusterheadcode = (this.Table.Columns.Contains(Reports.StringTable.Get(1034783)) ? bllBase.String(row[Reports.StringTable.Get(1034783)], true) : "");
                getTurnOver.Cclusterheadname = (this.Table.Columns.Contains(Reports.StringTable.Get(1034816)) ? bllBase.String(row[Reports.StringTable.Get(1034816)], true) : "");
                getTurnOver.Cteammanagercode = (this.Table.Columns.Contains(Reports.StringTable.Get(1034849)) ? bllBase.String(row[Reports.StringTable.Get(1034849)], true) : "");
                getTurnOver.Cteammanagername = (this.Table.Columns.Contains(Reports.StringTable.Get(1034882)) ? bllBase.String(row[Reports.StringTable.Get(1034882)], true) : "");
                // Buy and sell brokerage splits are converted with bllBase.Int64, not Double like
                // the brokerage totals above. Each defaults to 0L only when its column is absent.
                // A present column is passed through the converter with no further fallback.
                getTurnOver.nCashbuybrokerage = (this.Table.Columns.Contains(Reports.StringTable.Get(1370635)) ? bllBase.Int64(row[Reports.StringTable.Get(1370635)]) : 0L);
                getTurnOver.nCashSellbrokerage = (this.Table.Columns.Contains(Reports.StringTable.Get(1370670)) ? bllBase.Int64(row[Reports.StringTable.Get(1370670)]) : 0L);
                getTurnOver.nFobuybrokerage = (this.Table.Columns.Contains(Reports.StringTable.Get(1370707)) ? bllBase.Int64(row[Reports.StringTable.Get(1370707)]) : 0L);
                getTurnOver.nFoSellbrokerage = (this.Table.Columns.Contains(Reports.StringTable.Get(1370738)) ? bllBase.Int64(row[Reports.StringTable.Get(1370738)]) : 0L);
                // The total buy and sell brokerage values follow the same Int64 conversion and the
                // same 0L default for a missing column.
                getTurnOver.nTotalbuybrokerage = (this.Table.Columns.Contains(Reports.StringTable.Get(1370771)) ? bllBase.Int64(row[Reports.StringTable.Get(1370771)]) : 0L);
                getTurnOver.nTotalsellbrokerage = (this.Table.Columns.Contains(Reports.StringTable.Get(1370808)) ? bllBase.Int64(row[Reports.StringTable.Get(1370808)]) : 0L);
                // A new instance is returned on each call. The only state the scope itself carries
                // across calls is the advanced RowIndex.
                return getTurnOver;
            }
        }
    }
}
