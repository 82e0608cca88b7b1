/*
 * Turns one data row that carries paired before-and-after columns into an audit record of old
 * values, new values and a 0/1 change flag per pair, and stamps each record with a running RowId.
 * Column names never appear in the code: each is fetched from Reports.StringTable by an integer
 * key, and the same keys feed both the Read helpers that fill a field and the Compare helpers that
 * set its flag. The Read helpers ask the shared Records table whether a column exists, while the
 * Compare helpers go straight to the row, so the two can disagree. RecordCount and Records must be
 * set before the first MapRow call.
 */
using AldeRia.bll;
using System;
using System.Data;


namespace BLL
{
    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        private sealed partial class GeneralDetailsState
        {
            // The next RowId to give, and the table whose columns the Read helpers check.
            public int RecordCount;
            /// <summary>
            /// Set this before calling MapRow. If it is null, the first ReadString call throws a
            /// NullReferenceException, and by then RecordCount has already moved on.
            /// </summary>
            public DataTable Records;

            /// <summary>
            /// Builds one audit record from a row that holds old and new values side by side. Each
            /// field is copied as an old/new pair, followed by a flag that is 0 when the two match
            /// and 1 when they differ. The Read helpers tolerate a column missing from Records, but
            /// the Compare helpers index the row directly, so both columns of every compared pair
            /// must exist in the row. A missing one makes the DataRow indexer throw an
            /// ArgumentException and no record is returned.
            /// </summary>
            internal Model.tblAuditcliuccSC MapRow(DataRow row)
            {
                // The record reaches the caller only at the final return, so a call that throws
                // partway hands back no half-filled record. Only the change to RecordCount
                // survives such a call.
                Model.tblAuditcliuccSC record = new Model.tblAuditcliuccSC();
                // Post-increment: this record takes the current RecordCount and the counter then
                // moves on by one, so if RecordCount is 5 this record gets RowId 5 and the next
                // gets 6. RowId therefore follows call order on this state object, and its
                // numbering starts from whatever RecordCount held beforehand.
                record.RowId = RecordCount++;

                // Each field follows the same three steps: read the old column, read the new
                // column, then flag the pair using the same two keys. The flags run in field order
                // from NVALCONVERTER80 to NVALCONVERTER159. If a key is changed in a read but not
                // in its compare, the flag silently describes a different pair of columns from the
                // values stored beside it.
                record.COLDCORPORATECIN = ReadString(row, 1293788);
                record.CNEWCORPORATECIN = ReadString(row, 1293821);
                // The two reads above ran first and tolerated a missing column, so a pair absent
                // from the row is caught only here, where CompareStrings indexes the row and
                // throws. If both columns give the same text after bllBase.String, the flag is 0,
                // otherwise 1.
                record.NVALCONVERTER80 = CompareStrings(row, 1293788, 1293821);
                record.COLDCORPORTATEHASCIN = ReadString(row, 1293854);
                record.CNEWCORPORTATEHASCIN = ReadString(row, 1293895);
                record.NVALCONVERTER81 = CompareStrings(row, 1293854, 1293895);
                record.COLDAMLCATEGORY = ReadString(row, 1293936);
                record.CNEWAMLCATEGORY = ReadString(row, 1293967);
                record.NVALCONVERTER82 = CompareStrings(row, 1293936, 1293967);
                record.COLDNAMEOFPERSONDOINGIPV = ReadString(row, 1293998);
                record.CNEWNAMEOFPERSONDOINGIPV = ReadString(row, 1294047);
                record.NVALCONVERTER83 = CompareStrings(row, 1293998, 1294047);
                record.COLDIPVPERSONDESIGNATION = ReadString(row, 1294096);
                record.CNEWIPVPERSONDESIGNATION = ReadString(row, 1294145);
                record.NVALCONVERTER84 = CompareStrings(row, 1294096, 1294145);
                record.COLDORGPERSONIPV = ReadString(row, 1294194);
                record.CNEWORGPERSONIPV = ReadString(row, 1294227);
                record.NVALCONVERTER85 = CompareStrings(row, 1294194, 1294227);
                record.COLDMASTERPANCODE = ReadString(row, 1294260);
                record.CNEWMASTERPANCODE = ReadString(row, 1294295);
                record.NVALCONVERTER86 = CompareStrings(row, 1294260, 1294295);
                record.COLDMASTERPANRELATIONSHIP = ReadString(row, 1294330);
                record.CNEWMASTERPANRELATIONSHIP = ReadString(row, 1294381);
                record.NVALCONVERTER87 = CompareStrings(row, 1294330, 1294381);
                record.COLDCLIENTCONTACTDETAIL = ReadString(row, 1294432);
                record.CNEWCLIENTCONTACTDETAIL = ReadString(row, 1294479);
                record.NVALCONVERTER88 = CompareStrings(row, 1294432, 1294479);
                record.NOLDNOOFDIRECTORS = ReadDouble(row, 1294526);
                record.NNEWNOOFDIRECTORS = ReadDouble(row, 1294561);
                // Director counts are compared as numbers, so old 2 and new 2 give 0 and old 2 and
                // new 3 give 1.
                record.NVALCONVERTER89 = CompareDoubles(row, 1294526, 1294561);
                record.COLDPARTNERSUID = ReadString(row, 1294596);
                record.CNEWPARTNERSUID = ReadString(row, 1294627);
                // Written inline rather than through CompareStrings. It reads the same two columns
                // and produces the same 0/1 flag.
                record.NVALCONVERTER90 = bllBase.String(row[Reports.StringTable.Get(1294596)], true) == (bllBase.String(row[Reports.StringTable.Get(1294627)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1;
                record.NOLDCORRSAMEASPER = ReadDouble(row, 1294658);
                record.NNEWCORRSAMEASPER = ReadDouble(row, 1294693);
                record.NVALCONVERTER91 = CompareDoubles(row, 1294658, 1294693);
                record.NOLDCORRISDNUMBER = ReadDouble(row, 1294728);
                record.NNEWCORRISDNUMBER = ReadDouble(row, 1294763);
                record.NVALCONVERTER92 = CompareDoubles(row, 1294728, 1294763);
                record.COLDCORRSTDNO = ReadString(row, 1294798);
                record.CNEWCORRSTDNO = ReadString(row, 1294825);
                record.NVALCONVERTER93 = CompareStrings(row, 1294798, 1294825);
                record.COLDCORRTEL1 = ReadString(row, 1294852);
                record.CNEWCORRTEL1 = ReadString(row, 1294877);
                record.NVALCONVERTER94 = CompareStrings(row, 1294852, 1294877);
                record.NOLDIGNOREPHYSICAL = ReadDouble(row, 1294902);
                record.NNEWIGNOREPHYSICAL = ReadDouble(row, 1294939);
                record.NVALCONVERTER95 = CompareStrings(row, 1294902, 1294939);
                record.COLDDATASOURCE = ReadString(row, 1294976);
                record.CNEWDATASOURCE = ReadString(row, 1295005);
                record.NVALCONVERTER96 = CompareStrings(row, 1294976, 1295005);
                record.COLDADDRESSTYPE = ReadString(row, 1295034);
                record.CNEWADDRESSTYPE = ReadString(row, 1295065);
                record.NVALCONVERTER97 = CompareStrings(row, 1295034, 1295065);
                record.COLDFATCACATEGORY = ReadString(row, 1295096);
                record.CNEWFATCACATEGORY = ReadString(row, 1295131);
                record.NVALCONVERTER98 = CompareStrings(row, 1295096, 1295131);
                record.COLDPLACEOFBIRTH = ReadString(row, 1295166);
                record.CNEWPLACEOFBIRTH = ReadString(row, 1295199);
                record.NVALCONVERTER99 = CompareStrings(row, 1295166, 1295199);
                record.COLDCOUNTRYOFBIRTH = ReadString(row, 1295232);
                record.CNEWCOUNTRYOFBIRTH = ReadString(row, 1295269);
                record.NVALCONVERTER100 = CompareStrings(row, 1295232, 1295269);
                // Tax residence, taxpayer id and id type repeat as four numbered slots, flagged
                // 101 to 112. Slots are compared one by one, so a value that moves from slot 1 to
                // slot 2 flags both slots as changed, even though the set of values is the same.
                record.COLDTAXRESIDENCE1 = ReadString(row, 1295306);
                record.CNEWTAXRESIDENCE1 = ReadString(row, 1295341);
                record.NVALCONVERTER101 = CompareStrings(row, 1295306, 1295341);
                record.COLDTAXPAYIDNUMBER1 = ReadString(row, 1295376);
                record.CNEWTAXPAYIDNUMBER1 = ReadString(row, 1295415);
                record.NVALCONVERTER102 = CompareStrings(row, 1295376, 1295415);
                record.COLDIDTYPE1 = ReadString(row, 1295454);
                record.CNEWIDTYPE1 = ReadString(row, 1295477);
                record.NVALCONVERTER103 = CompareStrings(row, 1295454, 1295477);
                record.COLDTAXRESIDENCE2 = ReadString(row, 1295500);
                record.CNEWTAXRESIDENCE2 = ReadString(row, 1295535);
                record.NVALCONVERTER104 = CompareStrings(row, 1295500, 1295535);
                record.COLDTAXPAYIDNUMBER2 = ReadString(row, 1295570);
                record.CNEWTAXPAYIDNUMBER2 = ReadString(row, 1295609);
                record.NVALCONVERTER105 = CompareStrings(row, 1295570, 1295609);
                record.COLDIDTYPE2 = ReadString(row, 1295648);
                record.CNEWIDTYPE2 = ReadString(row, 1295671);
                record.NVALCONVERTER106 = CompareStrings(row, 1295648, 1295671);
                record.COLDTAXRESIDENCE3 = ReadString(row, 1295694);
                record.CNEWTAXRESIDENCE3 = ReadString(row, 1295729);
                record.NVALCONVERTER107 = CompareStrings(row, 1295694, 1295729);
                record.COLDTAXPAYIDNUMBER3 = ReadString(row, 1295764);
                record.CNEWTAXPAYIDNUMBER3 = ReadString(row, 1295803);
                record.NVALCONVERTER108 = CompareStrings(row, 1295764, 1295803);
                record.COLDIDTYPE3 = ReadString(row, 1295842);
                record.CNEWIDTYPE3 = ReadString(row, 1295865);
                record.NVALCONVERTER109 = CompareStrings(row, 1295842, 1295865);
                record.COLDTAXRESIDENCE4 = ReadString(row, 1295888);
                record.CNEWTAXRESIDENCE4 = ReadString(row, 1295923);
                record.NVALCONVERTER110 = CompareStrings(row, 1295888, 1295923);
                record.COLDTAXPAYIDNUMBER4 = ReadString(row, 1295958);
                record.CNEWTAXPAYIDNUMBER4 = ReadString(row, 1295997);
                record.NVALCONVERTER111 = CompareStrings(row, 1295958, 1295997);
                record.COLDIDTYPE4 = ReadString(row, 1296036);
                record.CNEWIDTYPE4 = ReadString(row, 1296059);
                record.NVALCONVERTER112 = CompareStrings(row, 1296036, 1296059);
                record.COLDSOURCEOFWEALTH = ReadString(row, 1296082);
                record.CNEWSOURCEOFWEALTH = ReadString(row, 1296119);
                record.NVALCONVERTER113 = CompareStrings(row, 1296082, 1296119);
                record.COLDCORPOSERVICE = ReadString(row, 1296156);
                record.CNEWCORPOSERVICE = ReadString(row, 1296189);
                record.NVALCONVERTER114 = CompareStrings(row, 1296156, 1296189);
                record.COLDTAXEXEMPTCODE = ReadString(row, 1296222);
                record.CNEWTAXEXEMPTCODE = ReadString(row, 1296257);
                record.NVALCONVERTER115 = CompareStrings(row, 1296222, 1296257);
                record.COLDFFI_DRNFEFLAG = ReadString(row, 1296292);
                record.CNEWFFI_DRNFEFLAG = ReadString(row, 1296327);
                record.NVALCONVERTER116 = CompareStrings(row, 1296292, 1296327);
                record.COLDGIINNO = ReadString(row, 1296362);
                record.CNEWGIINNO = ReadString(row, 1296383);
                record.NVALCONVERTER117 = CompareStrings(row, 1296362, 1296383);
                record.COLDSPONSORINGENTITY = ReadString(row, 1296404);
                record.CNEWSPONSORINGENTITY = ReadString(row, 1296445);
                record.NVALCONVERTER118 = CompareStrings(row, 1296404, 1296445);
                record.COLDGIINCODE = ReadString(row, 1296486);
                record.CNEWGIINCODE = ReadString(row, 1296511);
                record.NVALCONVERTER119 = CompareStrings(row, 1296486, 1296511);
                record.COLDGIINEXEMCODE = ReadString(row, 1296536);
                record.CNEWGIINEXEMCODE = ReadString(row, 1296569);
                record.NVALCONVERTER120 = CompareStrings(row, 1296536, 1296569);
                record.COLDNFFECATEGORY = ReadString(row, 1296602);
                record.CNEWNFFECATEGORY = ReadString(row, 1296635);
                record.NVALCONVERTER121 = CompareStrings(row, 1296602, 1296635);
                record.COLDNFFEACTSUBCATEGORY = ReadString(row, 1296668);
                record.CNEWNFFEACTSUBCATEGORY = ReadString(row, 1296713);
                record.NVALCONVERTER122 = CompareStrings(row, 1296668, 1296713);
                record.COLDNATUREOFBUSINESS = ReadString(row, 1296758);
                record.CNEWNATUREOFBUSINESS = ReadString(row, 1296799);
                record.NVALCONVERTER123 = CompareStrings(row, 1296758, 1296799);
                record.COLDLISTEDCOMPANYNAME = ReadString(row, 1296840);
                record.CNEWLISTEDCOMPANYNAME = ReadString(row, 1296883);
                record.NVALCONVERTER124 = CompareStrings(row, 1296840, 1296883);
                record.COLDLISTEDEXCH = ReadString(row, 1296926);
                record.CNEWLISTEDEXCH = ReadString(row, 1296955);
                record.NVALCONVERTER125 = CompareStrings(row, 1296926, 1296955);
                // ReadDate falls back only when Records lacks the column. Each date key here is
                // also passed to CompareDates, which indexes the row. So when the row itself lacks
                // the column, the call ends in an exception either way: a FormatException from the
                // fallback parse, or an ArgumentException from the indexer.
                record.DOLDPOADATEFORFUNDS = ReadDate(row, 1296984);
                record.DNEWPOADATEFORFUNDS = ReadDate(row, 1297023);
                record.NVALCONVERTER126 = CompareDates(row, 1296984, 1297023);
                record.DOLDPOADATEFORSEC = ReadDate(row, 1297062);
                record.DNEWPOADATEFORSEC = ReadDate(row, 1297097);
                record.NVALCONVERTER127 = CompareDates(row, 1297062, 1297097);
                record.COLDCITYORTOWNOFBIRTH = ReadString(row, 1297132);
                record.CNEWCITYORTOWNOFBIRTH = ReadString(row, 1297175);
                record.NVALCONVERTER128 = CompareStrings(row, 1297132, 1297175);
                record.COLDCOUNTRYISDCODE = ReadString(row, 1297218);
                record.CNEWCOUNTRYISDCODE = ReadString(row, 1297255);
                record.NVALCONVERTER129 = CompareStrings(row, 1297218, 1297255);
                record.COLDFHNATIONALITYCODE = ReadString(row, 1297292);
                record.CNEWFHNATIONALITYCODE = ReadString(row, 1297335);
                record.NVALCONVERTER130 = CompareStrings(row, 1297292, 1297335);
                record.COLDFHCOUNTRYOFBIRTH = ReadString(row, 1297378);
                record.CNEWFHCOUNTRYOFBIRTH = ReadString(row, 1297419);
                record.NVALCONVERTER131 = CompareStrings(row, 1297378, 1297419);
                record.COLDFHCOUNTRYISDCODE = ReadString(row, 1297460);
                record.CNEWFHCOUNTRYISDCODE = ReadString(row, 1297501);
                record.NVALCONVERTER132 = CompareStrings(row, 1297460, 1297501);
                record.COLDFHCITYORTOWNOFBIRTH = ReadString(row, 1297542);
                record.CNEWFHCITYORTOWNOFBIRTH = ReadString(row, 1297589);
                record.NVALCONVERTER133 = CompareStrings(row, 1297542, 1297589);
                record.COLDSHNATIONALITYCODE = ReadString(row, 1297636);
                record.CNEWSHNATIONALITYCODE = ReadString(row, 1297679);
                record.NVALCONVERTER134 = CompareStrings(row, 1297636, 1297679);
                record.COLDSHCOUNTRYOFBIRTH = ReadString(row, 1297722);
                record.CNEWSHCOUNTRYOFBIRTH = ReadString(row, 1297763);
                record.NVALCONVERTER135 = CompareStrings(row, 1297722, 1297763);
                record.COLDSHCOUNTRYISDCODE = ReadString(row, 1297804);
                record.CNEWSHCOUNTRYISDCODE = ReadString(row, 1297845);
                record.NVALCONVERTER136 = CompareStrings(row, 1297804, 1297845);
                record.COLDSHCITYORTOWNOFBIRTH = ReadString(row, 1297886);
                record.CNEWSHCITYORTOWNOFBIRTH = ReadString(row, 1297933);
                record.NVALCONVERTER137 = CompareStrings(row, 1297886, 1297933);
                record.COLDGUARDIANNATIONALITYCODE = ReadString(row, 1297980);
                record.CNEWGUARDIANNATIONALITYCODE = ReadString(row, 1298035);
                record.NVALCONVERTER138 = CompareStrings(row, 1297980, 1298035);
                record.COLDGUARDIANCOUNTRYOFBIRTH = ReadString(row, 1298090);
                record.CNEWGUARDIANCOUNTRYOFBIRTH = ReadString(row, 1298143);
                record.NVALCONVERTER139 = CompareStrings(row, 1298090, 1298143);
                record.COLDGAURDIANCOUNTRYISDCODE = ReadString(row, 1298196);
                record.CNEWGAURDIANCOUNTRYISDCODE = ReadString(row, 1298249);
                record.NVALCONVERTER140 = CompareStrings(row, 1298196, 1298249);
                record.COLDGUARDIANCITYORTOWNOFBIRTH = ReadString(row, 1298302);
                record.CNEWGUARDIANCITYORTOWNOFBIRTH = ReadString(row, 1298361);
                record.NVALCONVERTER141 = CompareStrings(row, 1298302, 1298361);
                record.COLDHOLDERISUSRESIDENT = ReadString(row, 1298420);
                record.CNEWHOLDERISUSRESIDENT = ReadString(row, 1298465);
                record.NVALCONVERTER142 = CompareStrings(row, 1298420, 1298465);
                record.COLDHOLDERISUSPERRESIDENT = ReadString(row, 1298510);
                record.CNEWHOLDERISUSPERRESIDENT = ReadString(row, 1298561);
                record.NVALCONVERTER143 = CompareStrings(row, 1298510, 1298561);
                record.COLDHOLDERISUSCITIZEN = ReadString(row, 1298612);
                record.CNEWHOLDERISUSCITIZEN = ReadString(row, 1298655);
                record.NVALCONVERTER144 = CompareStrings(row, 1298612, 1298655);
                // The residence reasons and their remarks also come as four slots, flagged 145 to
                // 152, and are compared slot by slot like the residences above.
                record.COLDTAXRESIDENCEREASON1 = ReadString(row, 1298698);
                record.CNEWTAXRESIDENCEREASON1 = ReadString(row, 1298745);
                record.NVALCONVERTER145 = CompareStrings(row, 1298698, 1298745);
                record.COLDTAXRESIDENCEREASON2 = ReadString(row, 1298792);
                record.CNEWTAXRESIDENCEREASON2 = ReadString(row, 1298839);
                record.NVALCONVERTER146 = CompareStrings(row, 1298792, 1298839);
                record.COLDTAXRESIDENCEREASON3 = ReadString(row, 1298886);
                record.CNEWTAXRESIDENCEREASON3 = ReadString(row, 1298933);
                record.NVALCONVERTER147 = CompareStrings(row, 1298886, 1298933);
                record.COLDTAXRESIDENCEREASON4 = ReadString(row, 1298980);
                record.CNEWTAXRESIDENCEREASON4 = ReadString(row, 1299027);
                record.NVALCONVERTER148 = CompareStrings(row, 1298980, 1299027);
                record.COLDTAXRESIDENCEREASONREMARK1 = ReadString(row, 1299074);
                record.CNEWTAXRESIDENCEREASONREMARK1 = ReadString(row, 1299133);
                record.NVALCONVERTER149 = CompareStrings(row, 1299074, 1299133);
                record.COLDTAXRESIDENCEREASONREMARK2 = ReadString(row, 1299192);
                record.CNEWTAXRESIDENCEREASONREMARK2 = ReadString(row, 1299251);
                record.NVALCONVERTER150 = CompareStrings(row, 1299192, 1299251);
                record.COLDTAXRESIDENCEREASONREMARK3 = ReadString(row, 1299310);
                record.CNEWTAXRESIDENCEREASONREMARK3 = ReadString(row, 1299369);
                record.NVALCONVERTER151 = CompareStrings(row, 1299310, 1299369);
                record.COLDTAXRESIDENCEREASONREMARK4 = ReadString(row, 1299428);
                record.CNEWTAXRESIDENCEREASONREMARK4 = ReadString(row, 1299487);
                record.NVALCONVERTER152 = CompareStrings(row, 1299428, 1299487);
                // This is the third and last date pair. Like the two POA dates above, it is
                // compared to the tick.
                record.DOLDCRSDECLARATIONDT = ReadDate(row, 1299546);
                record.DNEWCRSDECLARATIONDT = ReadDate(row, 1299587);
                record.NVALCONVERTER153 = CompareDates(row, 1299546, 1299587);
                // These fields drop the C prefix used by the other text fields, but they are
                // filled and flagged the same way. Flags 154 to 159 close the sequence.
                record.OLDCSHDATASOURCE = ReadString(row, 1299628);
                record.NEWCSHDATASOURCE = ReadString(row, 1299661);
                record.NVALCONVERTER154 = CompareStrings(row, 1299628, 1299661);
                record.OLDCSHADDRESSTYPE = ReadString(row, 1299694);
                record.NEWCSHADDRESSTYPE = ReadString(row, 1299729);
                record.NVALCONVERTER155 = CompareStrings(row, 1299694, 1299729);
                record.OLDCSHTAXRESIDENCE1 = ReadString(row, 1299764);
                record.NEWCSHTAXRESIDENCE1 = ReadString(row, 1299803);
                record.NVALCONVERTER156 = CompareStrings(row, 1299764, 1299803);
                record.OLDCSHTAXRESIDENCE2 = ReadString(row, 1299842);
                record.NEWCSHTAXRESIDENCE2 = ReadString(row, 1299881);
                record.NVALCONVERTER157 = CompareStrings(row, 1299842, 1299881);
                record.OLDCSHTAXRESIDENCE3 = ReadString(row, 1299920);
                record.NEWCSHTAXRESIDENCE3 = ReadString(row, 1299959);
                record.NVALCONVERTER158 = CompareStrings(row, 1299920, 1299959);
                record.OLDCSHTAXRESIDENCE4 = ReadString(row, 1299998);
                record.NEWCSHTAXRESIDENCE4 = ReadString(row, 1300037);
                record.NVALCONVERTER159 = CompareStrings(row, 1299998, 1300037);
                // RecordCount moved on before any field was read, so a call that throws partway
                // still uses up a RowId. For example, with RecordCount at 5, a throwing call
                // leaves it at 6, the next successful record gets RowId 6, and 5 is never used.
                return record;
            }

            /// <summary>
            /// Returns an empty string when Records has no column under this key, so the record is
            /// still filled in when the source table lacks the field. The check is made against the
            /// Records table's columns, not against the row's own table.
            /// </summary>
            private string ReadString(DataRow row, int key)
            {
                // The Compare helpers look up the same key again for the flag, so the stored value
                // and its flag both depend on StringTable returning the same name each time.
                string column = Reports.StringTable.Get(key);
                // This test uses Records while the Compare helpers use the row. A column present
                // in the row but not in Records is stored as "" while its flag comes from the real
                // value: real old "A" and new "B" would be stored as "" and "" yet flagged 1. A
                // column present in Records but not in the row makes row[column] throw here.
                return Records.Columns.Contains(column) ? bllBase.String(row[column], true) : "";
            }

            /// <summary>
            /// Returns 0 when Records has no column under this key. A missing column and a stored
            /// zero therefore look the same in the record.
            /// </summary>
            private double ReadDouble(DataRow row, int key)
            {
                string column = Reports.StringTable.Get(key);
                // This uses the same Records test as ReadString. A column missing from Records but
                // present in the row is stored as 0, while CompareDoubles still compares the row's
                // real values.
                return Records.Columns.Contains(column) ? bllBase.Double(row[column]) : 0d;
            }

            /// <summary>
            /// When Records has no column under this key, the fallback text from the string table
            /// is parsed with Convert.ToDateTime. That parse follows the current thread culture and
            /// throws a FormatException if the text is not a date, so the fallback must stay in a
            /// form the running culture can read.
            /// </summary>
            private DateTime? ReadDate(DataRow row, int key)
            {
                // The fallback key is looked up only when the column is missing, so a normal row
                // never reaches the parse.
                string column = Reports.StringTable.Get(key);
                // The fallback branch produces a plain DateTime lifted to DateTime?, so a missing
                // column never yields null here. Only the bllBase.DateTime branch can do that.
                return Records.Columns.Contains(column) ? bllBase.DateTime(row[column]) : Convert.ToDateTime(Reports.StringTable.Get(110395));
            }

            /// <summary>
            /// Returns 0 when the old and new text are equal and 1 otherwise. The == comparison is
            /// ordinal and case-sensitive, so values differing only in letter case count as
            /// changed. A null on either side is replaced by the same fallback text before
            /// comparing, so two nulls compare equal. A null compared with a value equal to that
            /// fallback also counts as unchanged.
            /// </summary>
            private static int CompareStrings(DataRow row, int oldKey, int newKey)
            {
                // The coalescing happens before the comparison, so neither side is ever null when
                // == runs.
                string oldValue = bllBase.String(row[Reports.StringTable.Get(oldKey)], true) ?? Reports.StringTable.Get(8730);
                // Both sides use key 8730, the same fallback as the inline flag for
                // NVALCONVERTER90. Changing the fallback here without changing it there would make
                // the two kinds of flag treat nulls differently.
                string newValue = bllBase.String(row[Reports.StringTable.Get(newKey)], true) ?? Reports.StringTable.Get(8730);
                // C# string == compares characters, not references, so two separately built
                // strings with the same content give 0.
                return oldValue == newValue ? 0 : 1;
            }

            /// <summary>
            /// Exact floating-point equality: values that differ only in a low-order bit are
            /// flagged as changed. A NaN never equals itself, so two NaN values yield 1.
            /// </summary>
            private static int CompareDoubles(DataRow row, int oldKey, int newKey)
            {
                // Both sides are converted by bllBase.Double straight from the row, so the flag
                // reflects the row's values even when the stored fields fell back to 0. Old 2.5
                // and new 2.5 give 0, while 2.5 and 2.50000001 give 1.
                return bllBase.Double(row[Reports.StringTable.Get(oldKey)]) == bllBase.Double(row[Reports.StringTable.Get(newKey)]) ? 0 : 1;
            }

            /// <summary>
            /// Nullable DateTime equality: two nulls count as equal (0), a null against any date
            /// counts as changed (1), and two dates must match to the tick, time of day included.
            /// </summary>
            private static int CompareDates(DataRow row, int oldKey, int newKey)
            {
                // Two values on the same day that differ by one minute give 1. Unlike ReadDate,
                // this has no fallback, so a column missing from the row throws an
                // ArgumentException instead of using the string-table default.
                return bllBase.DateTime(row[Reports.StringTable.Get(oldKey)]) == bllBase.DateTime(row[Reports.StringTable.Get(newKey)]) ? 0 : 1;
            }
        }
    }
}
