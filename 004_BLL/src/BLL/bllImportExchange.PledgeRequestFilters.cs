/*
 * Turns pledge-request data rows into PoaMarginPledgeRequestSC objects and holds a set of yes/no
 * tests over ExchSpanMarginSC records. Every column name and every comparison value is fetched at
 * call time through StringTable.Get, so the mapping and the tests depend on that table's entries
 * rather than on literals. The two row mappers read the same columns and fill the same fields. The
 * tests are instance methods on the nested DelegateCache, and their signatures match several of
 * its static delegate fields. Outside the row itself, the only state read is CurrUserObj and the
 * string table.
 */
using System;
using System.Text;
using System.Data;
using DAL;
using System.Data.SqlClient;
using Microsoft.VisualBasic;
using System.Web.UI;
using System.Security.Cryptography;
using System.Web;
using Model;
using System.Security.Cryptography.X509Certificates;
using System.Net.Mail;
using System.Net.Security;
using System.DirectoryServices.ActiveDirectory;
using System.Reflection.Emit;
using System.Windows.Forms;
using Reports;
using TimeSpan = System.TimeSpan;

namespace BLL
{
    public partial class bllImportExchange : BllDisposable
    {
            /// <summary>
            /// Each field is read from the row column whose name StringTable.Get returns for the
            /// given id, and dates, strings and doubles go through the matching bllBase converter.
            /// The DataRow string indexer throws ArgumentException when the column is absent, so
            /// one missing column aborts the whole object. The last four lookups pass the row and
            /// column name to BLLConverter instead of indexing the row directly. CFIRMNAME comes
            /// from the current user rather than the row, and NSRNO is fixed at 0 for every object
            /// built here.
            /// </summary>
            private Model.PoaMarginPledgeRequestSC BuildPledgeRequest(
                DataRow dataRow) => new Model.PoaMarginPledgeRequestSC()
                {
                    DREQUESTDATE = bllBase.DateTime(dataRow[StringTable.Get(257101)]),
                    CCLIENTCODE = bllBase.String(dataRow[StringTable.Get(31232)], true),
                    CCLIENTNAME = bllBase.String(dataRow[StringTable.Get(31255)], true),
                    CSCRIPCODE = bllBase.String(dataRow[StringTable.Get(204161)], true),
                    CSCRIPNAME = bllBase.String(dataRow[StringTable.Get(204140)], true),
                    DTRANSACTIONDATE = bllBase.DateTime(dataRow[StringTable.Get(317026)]),
                    NREQUESTEDQTY = bllBase.Double(dataRow[StringTable.Get(291556)]),
                    NACCEPETEDQTY = bllBase.Double(dataRow[StringTable.Get(291583)]),
                    CPRFNUMBER = bllBase.String(dataRow[StringTable.Get(291504)], true),
                    DENTRYDONEDATE = bllBase.DateTime(dataRow[StringTable.Get(291475)]),
                    DCLOSUREDATE = bllBase.DateTime(dataRow[StringTable.Get(804891)]),
                    CSEGMENTTYPE = bllBase.String(dataRow[StringTable.Get(806836)], true),
                    NERRORCODE = bllBase.Double(dataRow[StringTable.Get(806861)]),
                    CERRORMESSAGE = bllBase.String(dataRow[StringTable.Get(806882)], true),
                    CSTATUS = bllBase.String(dataRow[StringTable.Get(227842)], true),
                    CENTRYDONEAT = bllBase.String(dataRow[StringTable.Get(806909)], true),
                    CUSERNAME = bllBase.String(dataRow[StringTable.Get(414720)], true),
                    CMACHINEIP = bllBase.String(dataRow[StringTable.Get(806934)], true),
                    cDpid = bllBase.String(dataRow[StringTable.Get(229123)], true),
                    cDpcode = bllBase.String(dataRow[StringTable.Get(229134)], true),
                    cPledgeedpid = bllBase.String(dataRow[StringTable.Get(810020)], true),
                    cPledgordpcode = bllBase.String(dataRow[StringTable.Get(810045)], true),
                    NTRANSACTIONNO = bllBase.Double(dataRow[StringTable.Get(149230)]),
                    NSUBTRANSACTIONNO = bllBase.Double(dataRow[StringTable.Get(806801)]),
                    NMAINDPTRANSACTIONNO = bllBase.Double(dataRow[StringTable.Get(804709)]),
                    CEXCHANGEID = bllBase.String(dataRow[StringTable.Get(259526)], true),
                    CCLEARINGCODE = bllBase.String(dataRow[StringTable.Get(259549)], true),
                    CDPMARKETTYPE = bllBase.String(dataRow[StringTable.Get(259576)], true),
                    CCDSLBOOKTYPECODE = bllBase.String(dataRow[StringTable.Get(806986)], true),
                    CNSDLBOOKTYPECODE = bllBase.String(dataRow[StringTable.Get(807021)], true),
                    CNSDLCLEARINGID = bllBase.String(dataRow[StringTable.Get(807056)], true),
                    CNSDLTRFBOOKTYPECODE = bllBase.String(dataRow[StringTable.Get(807087)], true),
                    CFIRMNAME = CurrUserObj.CompanyName,
                    CISINCODE = BLLConverter.GetString(dataRow, StringTable.Get(204532)),
                    CTERMINALCODE = BLLConverter.GetString(dataRow, StringTable.Get(193189)),
                    NPLEDGEREPLEDGE = BLLConverter.GetDouble(dataRow, StringTable.Get(806955)),
                    NSRNO = 0,
                    CCDSLSEGMENTTYPE = BLLConverter.GetString(dataRow, StringTable.Get(806419))
                };
            /// <summary>
            /// Reads the same columns through the same converters and fills the same fields as
            /// BuildPledgeRequest, including the current user's company name and an NSRNO of 0.
            /// Nothing links the two mappings, so a column change made in one method has to be
            /// repeated in the other to keep their results equal.
            /// </summary>
            private Model.PoaMarginPledgeRequestSC BuildPledgeRequestFromRow(
                DataRow dataRow) => new Model.PoaMarginPledgeRequestSC()
                {
                    DREQUESTDATE = bllBase.DateTime(dataRow[StringTable.Get(257101)]),
                    CCLIENTCODE = bllBase.String(dataRow[StringTable.Get(31232)], true),
                    CCLIENTNAME = bllBase.String(dataRow[StringTable.Get(31255)], true),
                    CSCRIPCODE = bllBase.String(dataRow[StringTable.Get(204161)], true),
                    CSCRIPNAME = bllBase.String(dataRow[StringTable.Get(204140)], true),
                    DTRANSACTIONDATE = bllBase.DateTime(dataRow[StringTable.Get(317026)]),
                    NREQUESTEDQTY = bllBase.Double(dataRow[StringTable.Get(291556)]),
                    NACCEPETEDQTY = bllBase.Double(dataRow[StringTable.Get(291583)]),
                    CPRFNUMBER = bllBase.String(dataRow[StringTable.Get(291504)], true),
                    DENTRYDONEDATE = bllBase.DateTime(dataRow[StringTable.Get(291475)]),
                    DCLOSUREDATE = bllBase.DateTime(dataRow[StringTable.Get(804891)]),
                    CSEGMENTTYPE = bllBase.String(dataRow[StringTable.Get(806836)], true),
                    NERRORCODE = bllBase.Double(dataRow[StringTable.Get(806861)]),
                    CERRORMESSAGE = bllBase.String(dataRow[StringTable.Get(806882)], true),
                    CSTATUS = bllBase.String(dataRow[StringTable.Get(227842)], true),
                    CENTRYDONEAT = bllBase.String(dataRow[StringTable.Get(806909)], true),
                    CUSERNAME = bllBase.String(dataRow[StringTable.Get(414720)], true),
                    CMACHINEIP = bllBase.String(dataRow[StringTable.Get(806934)], true),
                    cDpid = bllBase.String(dataRow[StringTable.Get(229123)], true),
                    cDpcode = bllBase.String(dataRow[StringTable.Get(229134)], true),
                    cPledgeedpid = bllBase.String(dataRow[StringTable.Get(810020)], true),
                    cPledgordpcode = bllBase.String(dataRow[StringTable.Get(810045)], true),
                    NTRANSACTIONNO = bllBase.Double(dataRow[StringTable.Get(149230)]),
                    NSUBTRANSACTIONNO = bllBase.Double(dataRow[StringTable.Get(806801)]),
                    NMAINDPTRANSACTIONNO = bllBase.Double(dataRow[StringTable.Get(804709)]),
                    CEXCHANGEID = bllBase.String(dataRow[StringTable.Get(259526)], true),
                    CCLEARINGCODE = bllBase.String(dataRow[StringTable.Get(259549)], true),
                    CDPMARKETTYPE = bllBase.String(dataRow[StringTable.Get(259576)], true),
                    CCDSLBOOKTYPECODE = bllBase.String(dataRow[StringTable.Get(806986)], true),
                    CNSDLBOOKTYPECODE = bllBase.String(dataRow[StringTable.Get(807021)], true),
                    CNSDLCLEARINGID = bllBase.String(dataRow[StringTable.Get(807056)], true),
                    CNSDLTRFBOOKTYPECODE = bllBase.String(dataRow[StringTable.Get(807087)], true),
                    CFIRMNAME = CurrUserObj.CompanyName,
                    CISINCODE = BLLConverter.GetString(dataRow, StringTable.Get(204532)),
                    CTERMINALCODE = BLLConverter.GetString(dataRow, StringTable.Get(193189)),
                    NPLEDGEREPLEDGE = BLLConverter.GetDouble(dataRow, StringTable.Get(806955)),
                    NSRNO = 0,
                    CCDSLSEGMENTTYPE = BLLConverter.GetString(dataRow, StringTable.Get(806419))
                };

            [Serializable]
            private sealed partial class DelegateCache
            {
                /// <summary>
                /// These static fields are shared by every instance and start as null until
                /// assigned, and invoking one while it is still null throws NullReferenceException.
                /// The ExchSpanMarginSC filters take the same parameter and return bool like the
                /// instance predicates below, so those predicates can be bound to them through
                /// Shared.
                /// </summary>
                public static Func<Model.ExchSpanMarginSC, bool> OperationNotExcludedFilter;
                public static Func<Model.ExchSpanMarginSC, bool> GroupCodeFilter;
                public static Func<Model.ExchSpanMarginSC, bool> OperationCodeFilter;
                public static Func<Model.ExchSpanMarginSC, bool> SegmentOperationFilter;
                public static Func<Model.ExchSpanMarginSC, bool> GroupCodeOrSegmentFilter;
                public static Func<Model.ExchSpanMarginSC, bool> SegmentPermittedFilter;
                public static Func<Model.ExchSpanMarginSC, bool> SegmentPermittedOperationFilter;
                public static Func<Model.ExchSpanMarginSC, bool> GroupCodeSegmentFilter;
                public static Func<Model.ExchSpanMarginSC, bool> SegmentAndOperationFilter;
                /// <summary>
                /// The DataRow-to-model fields here have the shape of a one-row-to-one-object
                /// projection, the same shape as the pledge-request mappers above.
                /// </summary>
                public static Func<DataRow, Model.GetSetupParameters> SetupParametersMapper;
                public static Func<Model.ExchSpanMarginSC, bool> ExchangeRecordFilter;
                public static Func<Model.ExchSpanMarginSC, bool> SpanMarginRecordFilter;
                public static Func<DataRow, Model.ModdpreasonSC> ReasonRowMapper;
                public static Func<string, string> StringTransform;
                public static Func<DataRow, Model.ModOrderDetailSC> OrderDetailRowMapper;
                public static Func<DataRow, string> RowStringSelector;
                public static Func<DataRow, string> RowStringProjector;
                public static Func<DataRow, bool> RowPredicate;
                /// <summary>
                /// These three delegates work on PoaMarginPledgeRequestSC, the type produced by the
                /// two row mappers in this class.
                /// </summary>
                public static Func<Model.PoaMarginPledgeRequestSC, bool> PledgeRequestFilter;
                public static Func<Model.PoaMarginPledgeRequestSC, Model.PoaMarginPledgeRequestSC> PledgeRequestTransform;
                public static Func<Model.PoaMarginPledgeRequestSC, Model.PoaMarginPledgeRequestSC> PledgeRequestNormalizer;
                public static Func<DataRow, string> RowKeySelector;
                public static Func<DataRow, Model.ModCusaCDSL> CusaCdslRowMapper;
                public static Func<DataRow, Model.ModCusaCDSL> CusaCdslMapper;
                public static Func<DataRow, Model.ModCursor> CursorRowMapper;
                public static Func<DataRow, bool> RowFilter;
                public static Func<DataRow, Model.Fileimpexpstat> FileStatusRowMapper;
                /// <summary>
                /// The one instance is created when the type is first initialised, and its instance
                /// methods are the bodies that can be assigned to the static filter fields.
                /// </summary>
                public static readonly DelegateCache Shared = new DelegateCache();

                /// <summary>
                /// Returns true when OPERATION equals any of ten looked-up codes. string.Equals
                /// compares ordinally and is case-sensitive, and a null OPERATION throws
                /// NullReferenceException because Equals is called on it. The || chain stops at the
                /// first match, so an OPERATION equal to the entry for id 32440 returns true at the
                /// third test without looking up the other seven.
                /// </summary>
                internal bool IsOperationNotExcluded(Model.ExchSpanMarginSC margin) =>
                    margin.OPERATION.Equals(StringTable.Get(207291))
                    || margin.OPERATION.Equals(StringTable.Get(265425))
                    || margin.OPERATION.Equals(StringTable.Get(32440))
                    || margin.OPERATION.Equals(StringTable.Get(109948))
                    || margin.OPERATION.Equals(StringTable.Get(372739))
                    || margin.OPERATION.Equals(StringTable.Get(372742))
                    || margin.OPERATION.Equals(StringTable.Get(853230))
                    || margin.OPERATION.Equals(StringTable.Get(853235))
                    || margin.OPERATION.Equals(StringTable.Get(725446))
                    || margin.OPERATION.Equals(StringTable.Get(725570));

                /// <summary>
                /// Returns true for either of two group codes. GROUPCODE must not be null, since
                /// Equals is called on it.
                /// </summary>
                internal bool HasGroupCodeOfInterest(Model.ExchSpanMarginSC margin) =>
                    margin.GROUPCODE.Equals(StringTable.Get(221797))
                    || margin.GROUPCODE.Equals(StringTable.Get(774580));

                /// <summary>
                /// Both codes tested here also appear in IsOperationNotExcluded, so every record
                /// this accepts is accepted there as well.
                /// </summary>
                internal bool HasOperationCodeOfInterest(Model.ExchSpanMarginSC margin) =>
                    margin.OPERATION.Equals(StringTable.Get(207291))
                    || margin.OPERATION.Equals(StringTable.Get(32440));

                /// <summary>
                /// Returns true when OPERATION is one of three codes: the two tested by
                /// HasOperationCodeOfInterest plus the entry for id 1427688. It therefore accepts a
                /// superset of that method's records.
                /// </summary>
                internal bool IsOperationOutsideSet(Model.ExchSpanMarginSC margin) =>
                    margin.OPERATION.Equals(StringTable.Get(207291))
                    || margin.OPERATION.Equals(StringTable.Get(32440))
                    || margin.OPERATION.Equals(StringTable.Get(1427688));

                /// <summary>
                /// GROUPCODE is tested first. When it matches, CSEGMENTPERMITTED is never read, so
                /// a null there throws only for records whose group code does not match.
                /// </summary>
                internal bool HasGroupOrSegmentCode(Model.ExchSpanMarginSC margin) =>
                    margin.GROUPCODE.Equals(StringTable.Get(198984))
                    || margin.CSEGMENTPERMITTED.Equals(StringTable.Get(109945));

                /// <summary>
                /// Only CSEGMENTPERMITTED is compared, so OPERATION and GROUPCODE play no part in
                /// the result.
                /// </summary>
                internal bool IsSegmentPermitted(Model.ExchSpanMarginSC margin) =>
                    margin.CSEGMENTPERMITTED.Equals(StringTable.Get(30429));

                /// <summary>
                /// Both conditions must hold, and the segment test runs first. A record with the
                /// two operation codes accepted by HasOperationCodeOfInterest still fails here
                /// unless CSEGMENTPERMITTED equals the entry for id 109945, and when the segment
                /// fails, OPERATION is not read at all.
                /// </summary>
                internal bool IsSegmentPermittedForOperation(Model.ExchSpanMarginSC margin) =>
                    margin.CSEGMENTPERMITTED.Equals(StringTable.Get(109945))
                    && (margin.OPERATION.Equals(StringTable.Get(32440))
                        || margin.OPERATION.Equals(StringTable.Get(207291)));

                /// <summary>
                /// Returns true when GROUPCODE is one of sixteen looked-up codes. A record whose
                /// code matches none of them costs all sixteen StringTable lookups before false is
                /// returned, while a match stops the chain at that entry.
                /// </summary>
                internal bool IsGroupCodeOutsideSet(Model.ExchSpanMarginSC margin) =>
                    margin.GROUPCODE.Equals(StringTable.Get(1427693))
                    || margin.GROUPCODE.Equals(StringTable.Get(1427698))
                    || margin.GROUPCODE.Equals(StringTable.Get(1427703))
                    || margin.GROUPCODE.Equals(StringTable.Get(1427708))
                    || margin.GROUPCODE.Equals(StringTable.Get(1427713))
                    || margin.GROUPCODE.Equals(StringTable.Get(1427718))
                    || margin.GROUPCODE.Equals(StringTable.Get(1427723))
                    || margin.GROUPCODE.Equals(StringTable.Get(1427728))
                    || margin.GROUPCODE.Equals(StringTable.Get(1427733))
                    || margin.GROUPCODE.Equals(StringTable.Get(1427738))
                    || margin.GROUPCODE.Equals(StringTable.Get(1427743))
                    || margin.GROUPCODE.Equals(StringTable.Get(1169323))
                    || margin.GROUPCODE.Equals(StringTable.Get(1427748))
                    || margin.GROUPCODE.Equals(StringTable.Get(1427753))
                    || margin.GROUPCODE.Equals(StringTable.Get(1427758))
                    || margin.GROUPCODE.Equals(StringTable.Get(1427763));

                /// <summary>
                /// Unlike the other predicates, this one uses the static string == operator, which
                /// does not throw on null: a null CSEGMENTPERMITTED or OPERATION simply yields
                /// false. For example, a record whose segment equals the entry for id 30429 but
                /// whose OPERATION is null returns false. Both values must match for a true result.
                /// </summary>
                internal bool IsSegmentPermittedAndOperation(Model.ExchSpanMarginSC margin) =>
                    margin.CSEGMENTPERMITTED == StringTable.Get(30429)
                    && margin.OPERATION == StringTable.Get(32440);
            }
    }
}
