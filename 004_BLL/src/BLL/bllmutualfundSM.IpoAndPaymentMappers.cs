/*
 * Turns single DataRow results into model objects for IPO application files, payment movements,
 * physical flags, client terminal details and client product permissions. Each RowMapper method
 * takes one row and builds its object in a single initializer. It resolves each column name at
 * call time through Reports.StringTable.Get with a numeric key, then converts the cell with a
 * bllBase or BLLConverter helper chosen by the target field's type. None of these methods touches
 * instance state or depends on another, so a caller can invoke any of them per row in any order.
 * Because most cells are read by name through the DataRow indexer, the row's table must carry each
 * of those columns or the indexer throws ArgumentException.
 */
using System;
using System.Data;
using DAL;
using Model;
using System.Text;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Web;
using System.Web.Script.Services;
using System.Data.SqlClient;
using System.Data.SqlTypes;


namespace BLL
{
    public partial class bllmutualfundSM : BllDisposable
    {
        private sealed partial class RowMapper
        {
            /// <summary>
            /// Builds an ipofileex by reading each column through a looked-up name and storing it
            /// as text, except for three date fields. Everything is set in one object initializer,
            /// so if a column is missing or a conversion throws, no partly filled object reaches
            /// the caller. The lookup keys are resolved again on every call, so mapping a large
            /// table repeats the same StringTable lookups for each row.
            /// </summary>
            internal ipofileex MapIpoFile(DataRow r)
            {
                // Only dob1, dob2 and dob3 go through bllBase.DateTime. guardiandob and nomineedob
                // are read with bllBase.String, so those two stay in whatever string form that
                // helper returns rather than becoming DateTime values. The suffixed fields (dob,
                // panno, minno with 1 to 3) each read their own column, one per name slot
                // alongside clientname, secondappname and thirdappname.
                return new ipofileex
                {
                    clientcode = bllBase.String(r[Reports.StringTable.Get(1081021)], true),
                    clientname = bllBase.String(r[Reports.StringTable.Get(1218596)], true),
                    address1 = bllBase.String(r[Reports.StringTable.Get(1218617)], true),
                    address2 = bllBase.String(r[Reports.StringTable.Get(1218634)], true),
                    address3 = bllBase.String(r[Reports.StringTable.Get(1218651)], true),
                    city = bllBase.String(r[Reports.StringTable.Get(1218668)], true),
                    othercity = bllBase.String(r[Reports.StringTable.Get(1218677)], true),
                    state = bllBase.String(r[Reports.StringTable.Get(1218696)], true),
                    otherstate = bllBase.String(r[Reports.StringTable.Get(1218707)], true),
                    country = bllBase.String(r[Reports.StringTable.Get(1218728)], true),
                    othercountry = bllBase.String(r[Reports.StringTable.Get(1218743)], true),
                    pincode = bllBase.String(r[Reports.StringTable.Get(1218768)], true),
                    email = bllBase.String(r[Reports.StringTable.Get(1218783)], true),
                    officephoneno = bllBase.String(r[Reports.StringTable.Get(1218794)], true),
                    cofficeextensionnumber = bllBase.String(r[Reports.StringTable.Get(1218821)], true),
                    fax = bllBase.String(r[Reports.StringTable.Get(1218866)], true),
                    homephoneno = bllBase.String(r[Reports.StringTable.Get(1218873)], true),
                    homefaxno = bllBase.String(r[Reports.StringTable.Get(1218896)], true),
                    mobileno = bllBase.String(r[Reports.StringTable.Get(1218915)], true),
                    occupation = bllBase.String(r[Reports.StringTable.Get(1218932)], true),
                    annualincome = bllBase.String(r[Reports.StringTable.Get(1218953)], true),
                    accountno = bllBase.String(r[Reports.StringTable.Get(1218978)], true),
                    accounttype = bllBase.String(r[Reports.StringTable.Get(1218997)], true),
                    bankname = bllBase.String(r[Reports.StringTable.Get(1096983)], true),
                    bankbranch = bllBase.String(r[Reports.StringTable.Get(1219020)], true),
                    bankbranchcode = bllBase.String(r[Reports.StringTable.Get(1219041)], true),
                    bankcity = bllBase.String(r[Reports.StringTable.Get(1219070)], true),
                    personalstatus = bllBase.String(r[Reports.StringTable.Get(1219087)], true),
                    taxstatus = bllBase.String(r[Reports.StringTable.Get(1219116)], true),
                    category = bllBase.String(r[Reports.StringTable.Get(1219135)], true),
                    depository = bllBase.String(r[Reports.StringTable.Get(1219152)], true),
                    dpname = bllBase.String(r[Reports.StringTable.Get(1219173)], true),
                    dpid = bllBase.String(r[Reports.StringTable.Get(771298)], true),
                    beneficiaryaccountno = bllBase.String(r[Reports.StringTable.Get(1219186)], true),
                    secondappname = bllBase.String(r[Reports.StringTable.Get(1219227)], true),
                    thirdappname = bllBase.String(r[Reports.StringTable.Get(1219254)], true),
                    dob1 = bllBase.DateTime(r[Reports.StringTable.Get(1219279)]),
                    dob2 = bllBase.DateTime(r[Reports.StringTable.Get(1219288)]),
                    dob3 = bllBase.DateTime(r[Reports.StringTable.Get(1219297)]),
                    panno1 = bllBase.String(r[Reports.StringTable.Get(1219306)], true),
                    panno2 = bllBase.String(r[Reports.StringTable.Get(1219319)], true),
                    panno3 = bllBase.String(r[Reports.StringTable.Get(1219332)], true),
                    minno1 = bllBase.String(r[Reports.StringTable.Get(1219345)], true),
                    minno2 = bllBase.String(r[Reports.StringTable.Get(1219358)], true),
                    minno3 = bllBase.String(r[Reports.StringTable.Get(1219371)], true),
                    ecsno = bllBase.String(r[Reports.StringTable.Get(1219384)], true),
                    uinno = bllBase.String(r[Reports.StringTable.Get(1219395)], true),
                    father_husbandname = bllBase.String(r[Reports.StringTable.Get(1219406)], true),
                    guardianname = bllBase.String(r[Reports.StringTable.Get(1219443)], true),
                    guardianrelationship = bllBase.String(r[Reports.StringTable.Get(1219468)], true),
                    guardiandob = bllBase.String(r[Reports.StringTable.Get(1219509)], true),
                    guardianpanno = bllBase.String(r[Reports.StringTable.Get(1219532)], true),
                    guardianminno = bllBase.String(r[Reports.StringTable.Get(1219559)], true),
                    nomineename = bllBase.String(r[Reports.StringTable.Get(1219586)], true),
                    nomineerelation = bllBase.String(r[Reports.StringTable.Get(1219609)], true),
                    nomineedob = bllBase.String(r[Reports.StringTable.Get(1219640)], true),
                    poa = bllBase.String(r[Reports.StringTable.Get(1219661)], true),
                    subbroker = bllBase.String(r[Reports.StringTable.Get(1219668)], true),
                    branchcode = bllBase.String(r[Reports.StringTable.Get(1219687)], true)
                };
            }

            /// <summary>
            /// Builds a paymentmov from one row. The transaction date is read with
            /// bllBase.DateTime, nDescripttype with bllBase.Int32, and the voucher, account,
            /// description and transfer fields as strings. Unlike most mappers here, this one
            /// converts numeric cells, so the row's column types matter as well as its column
            /// names. A cell that bllBase.Int32 or bllBase.Double cannot interpret fails the whole
            /// mapping, because everything is built in one initializer.
            /// </summary>
            internal Model.paymentmov MapPaymentMovement(DataRow r)
            {
                // The debit and credit fields are both read with bllBase.Double.
                // Anything that consumes the credit amount gets whatever bllBase.Double produces
                // from the cell, fraction included.
                return new Model.paymentmov
                {
                    dTransactiondate = bllBase.DateTime(r[Reports.StringTable.Get(276087)]),
                    cVouchernumber = bllBase.String(r[Reports.StringTable.Get(277738)], true),
                    cAccountcode = bllBase.String(r[Reports.StringTable.Get(277648)], true),
                    cAccountname = bllBase.String(r[Reports.StringTable.Get(277535)], true),
                    nDramount = bllBase.Double(r[Reports.StringTable.Get(1191158)]),
                    nCramount = bllBase.Double(r[Reports.StringTable.Get(1191158)]),
                    cDescript1 = bllBase.String(r[Reports.StringTable.Get(1191158)], true),
                    cDescript2 = bllBase.String(r[Reports.StringTable.Get(1191158)], true),
                    cDescript3 = bllBase.String(r[Reports.StringTable.Get(1191158)], true),
                    cDescript4 = bllBase.String(r[Reports.StringTable.Get(1191158)], true),
                    nDescripttype = bllBase.Int32(r[Reports.StringTable.Get(1191158)]),
                    cTransfercode = bllBase.String(r[Reports.StringTable.Get(1191158)], true),
                    cTransferclient = bllBase.String(r[Reports.StringTable.Get(1191158)], true),
                    cTransferbranchcode = bllBase.String(r[Reports.StringTable.Get(1191158)], true)
                };
            }

            /// <summary>
            /// Builds a physicalflag from one row using two styles of access. cInternalcode,
            /// cScripcode, cScripname, cSymbol and cStatus index the row directly and pass the cell
            /// to bllBase.String. CPHYSICAL, MULTIPLIER and dexpirydate instead hand the whole row
            /// and the column name to BLLConverter, so column lookup and conversion for those three
            /// happen inside that helper rather than at the DataRow indexer here.
            /// </summary>
            internal physicalflag MapPhysicalFlag(DataRow r)
            {
                // MULTIPLIER arrives as an Int32 and dexpirydate as a DateTime from BLLConverter.
                // How an empty or missing cell turns into a value for those two fields is
                // therefore decided by BLLConverter, not by the bllBase helpers used for the other
                // fields. Changing either field to a bllBase call would change that behaviour.
                return new physicalflag
                {
                    cInternalcode = bllBase.String(r[Reports.StringTable.Get(132365)], true),
                    cScripcode = bllBase.String(r[Reports.StringTable.Get(202699)], true),
                    cScripname = bllBase.String(r[Reports.StringTable.Get(796489)], true),
                    cSymbol = bllBase.String(r[Reports.StringTable.Get(1081285)], true),
                    CPHYSICAL = BLLConverter.GetString(r, Reports.StringTable.Get(1219708)),
                    MULTIPLIER = BLLConverter.GetInt32(r, Reports.StringTable.Get(525618)),
                    cStatus = bllBase.String(r[Reports.StringTable.Get(190424)], true),
                    dexpirydate = BLLConverter.GetDateTime(r, Reports.StringTable.Get(1219727))
                };
            }

            /// <summary>
            /// Builds the client terminal detail model from eleven string columns: client code and
            /// name, branch, family, the terminal, dealer, relationship, team leader and location
            /// codes, and two internet trading fields. Every field goes through bllBase.String with
            /// the same second argument, so no value is converted to a number or date here.
            /// </summary>
            internal kotak3tabdtls MapKotakTabDetails(DataRow r)
            {
                // CCLIENTCODE is read with the same lookup key that MapProductDetails uses for its
                // CCLIENTCODE. Both mappers therefore expect the client code under one column
                // name, whereas MapIpoFile reads clientcode through a different key. If the client
                // code column is renamed, the string table entry for that shared key covers both
                // mappers at once.
                return new kotak3tabdtls
                {
                    CCLIENTCODE = bllBase.String(r[Reports.StringTable.Get(31232)], true),
                    CCLEINTNAME = bllBase.String(r[Reports.StringTable.Get(1219750)], true),
                    CBRANCHCODE = bllBase.String(r[Reports.StringTable.Get(107871)], true),
                    CFAMILY = bllBase.String(r[Reports.StringTable.Get(257063)], true),
                    CTERMINALCODE = bllBase.String(r[Reports.StringTable.Get(205875)], true),
                    CDEALERCODE = bllBase.String(r[Reports.StringTable.Get(193145)], true),
                    CRELATIONSHIPCODE = bllBase.String(r[Reports.StringTable.Get(193567)], true),
                    CTEAMLEADER = bllBase.String(r[Reports.StringTable.Get(193513)], true),
                    CLOCATIONCODE = bllBase.String(r[Reports.StringTable.Get(1071676)], true),
                    CINTERNETSOFTWARETYPE = bllBase.String(r[Reports.StringTable.Get(1219773)], true),
                    CINTERNETTRADING = bllBase.String(r[Reports.StringTable.Get(1219816)], true)
                };
            }

            /// <summary>
            /// Builds a ProductDet that holds one text flag per product or upload permission for a
            /// single client, alongside its client code. All twenty-two fields go through
            /// bllBase.String with the same second argument, so no flag is turned into a bool here
            /// and callers must compare the text themselves. Adding a permission means adding a
            /// model property, a string table key and a line in this initializer.
            /// </summary>
            internal ProductDet MapProductDetails(DataRow r)
            {
                // Each key must resolve to a column name present in the row's table. If any one
                // name is absent, the DataRow indexer throws ArgumentException, and no ProductDet
                // is returned for that row even when all other permission columns exist.
                return new ProductDet
                {
                    CCLIENTCODE = bllBase.String(r[Reports.StringTable.Get(31232)], true),
                    CIPOALLOWED = bllBase.String(r[Reports.StringTable.Get(1219849)], true),
                    CMFALLOWED = bllBase.String(r[Reports.StringTable.Get(1219872)], true),
                    CGOIALLOWED = bllBase.String(r[Reports.StringTable.Get(1219893)], true),
                    CNCDALLOWED = bllBase.String(r[Reports.StringTable.Get(1219916)], true),
                    CFDALLOWED = bllBase.String(r[Reports.StringTable.Get(1219939)], true),
                    CPORTFOLIOTRACKERALLOWED = bllBase.String(r[Reports.StringTable.Get(1219960)], true),
                    CMFSSALLOWED = bllBase.String(r[Reports.StringTable.Get(1220009)], true),
                    CSTARMFALLOWED = bllBase.String(r[Reports.StringTable.Get(1220034)], true),
                    CINFRABONDSALLOWED = bllBase.String(r[Reports.StringTable.Get(1220063)], true),
                    COFSALLOWED = bllBase.String(r[Reports.StringTable.Get(1220100)], true),
                    CISBSEPHYALLOWED = bllBase.String(r[Reports.StringTable.Get(1220123)], true),
                    CISBSEDEMATALLOWED = bllBase.String(r[Reports.StringTable.Get(1220156)], true),
                    CISBSEMFIALLOWED = bllBase.String(r[Reports.StringTable.Get(1220193)], true),
                    CISBSEMFDALLOWED = bllBase.String(r[Reports.StringTable.Get(1220226)], true),
                    CSGBALLOWED = bllBase.String(r[Reports.StringTable.Get(1220259)], true),
                    CBUYBACK = bllBase.String(r[Reports.StringTable.Get(1220282)], true),
                    CUCCMFI = bllBase.String(r[Reports.StringTable.Get(1220299)], true),
                    CUCCMFD = bllBase.String(r[Reports.StringTable.Get(1220314)], true),
                    CFATCA = bllBase.String(r[Reports.StringTable.Get(1220329)], true),
                    CCKYCUPLOAD = bllBase.String(r[Reports.StringTable.Get(1220342)], true),
                    CIMAGEUPLOAD = bllBase.String(r[Reports.StringTable.Get(1220365)], true)
                };
            }
        }
    }
}
