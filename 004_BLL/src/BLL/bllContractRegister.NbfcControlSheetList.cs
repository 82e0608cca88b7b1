/*
 * Converts the rows of a control-sheet DataTable into a list of ModNBFCControlSheetSC records, one
 * record per row, as part of the partial bllContractRegister class. GetNBFCControlSheettList
 * builds each record field by field through BLLConverter, and every column name it reads comes
 * from StringTable.Get. Columns that a given table may lack are tested with Columns.Contains and
 * replaced by String.Empty or 0, so the same method accepts tables with different column sets. The
 * method keeps no instance state and only reads the table it is given.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Data;
using System.Linq;
using System.Text;
using System.Drawing.Imaging;
using System.IO.Compression;
using Model;
using DAL;
using System.Web;
using System.Security.Cryptography;
using System.Net.Sockets;
using DocumentFormat.OpenXml.Wordprocessing;
using Microsoft.CSharp;
using DocumentFormat.OpenXml;
using System.Security.AccessControl;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Web.UI.HtmlControls;
using Microsoft.SqlServer.Server;
using DocumentFormat.OpenXml.Presentation;
using DocumentFormat.OpenXml.Drawing;
using Reports;

namespace BLL
{
    public partial class bllContractRegister : BllDisposable
    {

        /// <summary>
        /// Returns one record for every row of dtControlSheet, in the table's row order. For
        /// example, a table with 5 rows gives a list of 5 records, and a table with no rows gives
        /// an empty list. The caller must pass a non-null table, because AsEnumerable is called on
        /// it directly. The Columns.Contains tests sit inside the projection, so they run again for
        /// every row. For any one call they give the same answer on each row, unless the table's
        /// columns change before the query is materialised.
        /// </summary>
        public List<ModNBFCControlSheetSC> GetNBFCControlSheettList(DataTable dtControlSheet)
        {
                // The query is deferred: nothing is read from dtControlSheet until ToList runs at
                // the end of this method. Any change to the table's rows or columns made before
                // that point is therefore seen by the conversion. The range variable item is a
                // DataRow from AsEnumerable, so every BLLConverter call below reads one named cell
                // of the current row.
                var _objList = from item in dtControlSheet.AsEnumerable()
                               select new ModNBFCControlSheetSC
                               {
                                   // cExchange takes the same StringTable value on every record,
                                   // whatever the row holds. Guarded fields fall back to
                                   // String.Empty or 0. For example, if the table lacks the column
                                   // behind CSCRIPNAME, every record gets String.Empty there.
                                   // CBRANCHCODE is the one exception: when its own column is
                                   // absent, it reads the same column as CBRCODE, so both fields
                                   // then hold the same value. CBRCODE, NTOTALMARGIN, the charges
                                   // fields and most fields from nMtfbenfactor onward have no
                                   // Contains test. Their columns are read on every row exactly as
                                   // BLLConverter handles them.
                                   cExchange = StringTable.Get(384387),
                                   CSCRIPCODE = dtControlSheet.Columns.Contains(StringTable.Get(204161)) ? BLLConverter.GetString(item, StringTable.Get(204161)) : String.Empty,
                                   CSCRIPNAME = dtControlSheet.Columns.Contains(StringTable.Get(204140)) ? BLLConverter.GetString(item, StringTable.Get(204140)) : String.Empty,
                                   NMARKETRATE = dtControlSheet.Columns.Contains(StringTable.Get(290186)) ? BLLConverter.GetDouble(item, StringTable.Get(290186)) : 0,
                                   CCLIENTCODE = dtControlSheet.Columns.Contains(StringTable.Get(31232)) ? BLLConverter.GetString(item, StringTable.Get(31232)) : String.Empty,
                                   CCLIENTNAME= dtControlSheet.Columns.Contains(StringTable.Get(31255)) ? BLLConverter.GetString(item, StringTable.Get(31255)) : String.Empty,
                                   CBRANCHCODE = dtControlSheet.Columns.Contains(StringTable.Get(107871)) ? BLLConverter.GetString(item, StringTable.Get(107871)) : BLLConverter.GetString(item, StringTable.Get(131578)),
                                   CBRCODE = BLLConverter.GetString(item, StringTable.Get(131578)),
                                   CFAMILY = dtControlSheet.Columns.Contains(StringTable.Get(257063)) ? BLLConverter.GetString(item, StringTable.Get(257063)) : String.Empty,
                                   CTERMCODE = dtControlSheet.Columns.Contains(StringTable.Get(193189)) ? BLLConverter.GetString(item, StringTable.Get(193189)) : String.Empty,
                                   CSUBFAMILY = dtControlSheet.Columns.Contains(StringTable.Get(193492)) ? BLLConverter.GetString(item, StringTable.Get(193492)) : String.Empty,
                                   CDEALERCODE = dtControlSheet.Columns.Contains(StringTable.Get(193145)) ? BLLConverter.GetString(item, StringTable.Get(193145)) : String.Empty,
                                   CTEAMLEADER = dtControlSheet.Columns.Contains(StringTable.Get(193513)) ? BLLConverter.GetString(item, StringTable.Get(193513)) : String.Empty,
                                   CINTRODUCERCODE = dtControlSheet.Columns.Contains(StringTable.Get(193536)) ? BLLConverter.GetString(item, StringTable.Get(193536)) : String.Empty,
                                   CRELATIONSHIPCODE = dtControlSheet.Columns.Contains(StringTable.Get(193567)) ? BLLConverter.GetString(item, StringTable.Get(193567)) : String.Empty,
                                   CREGIONCODE = dtControlSheet.Columns.Contains(StringTable.Get(716597)) ? BLLConverter.GetString(item, StringTable.Get(716597)) : String.Empty,
                                   CREGIONNAME = dtControlSheet.Columns.Contains(StringTable.Get(716620)) ? BLLConverter.GetString(item, StringTable.Get(716620)) : String.Empty,
                                   CZONALCODE = dtControlSheet.Columns.Contains(StringTable.Get(717161)) ? BLLConverter.GetString(item, StringTable.Get(717161)) : String.Empty,
                                   CZONALNAME = dtControlSheet.Columns.Contains(StringTable.Get(717213)) ? BLLConverter.GetString(item, StringTable.Get(717213)) : String.Empty,
                                   CBRANCHNAME = dtControlSheet.Columns.Contains(StringTable.Get(306172)) ? BLLConverter.GetString(item, StringTable.Get(306172)) : String.Empty,
                                   CFAMILYNAME = dtControlSheet.Columns.Contains(StringTable.Get(719050)) ? BLLConverter.GetString(item, StringTable.Get(719050)) : String.Empty,
                                   CSUBFAMILYNAME = dtControlSheet.Columns.Contains(StringTable.Get(718982)) ? BLLConverter.GetString(item, StringTable.Get(718982)) : String.Empty,
                                   CDEALERNAME = dtControlSheet.Columns.Contains(StringTable.Get(608399)) ? BLLConverter.GetString(item, StringTable.Get(608399)) : String.Empty,
                                   CTEAMLEADERNAME = dtControlSheet.Columns.Contains(StringTable.Get(716674)) ? BLLConverter.GetString(item, StringTable.Get(716674)) : String.Empty,
                                   CINTRODUCERNAME = dtControlSheet.Columns.Contains(StringTable.Get(716705)) ? BLLConverter.GetString(item, StringTable.Get(716705)) : String.Empty,
                                   CRELATIONSHIPNAME = dtControlSheet.Columns.Contains(StringTable.Get(1034386)) ? BLLConverter.GetString(item, StringTable.Get(1034386)) : String.Empty,
                                   CNATIONALHEADCODE = dtControlSheet.Columns.Contains(StringTable.Get(1034421)) ? BLLConverter.GetString(item, StringTable.Get(1034421)) : String.Empty,

                                   CNATIONALHEADNAME = dtControlSheet.Columns.Contains(StringTable.Get(1034456)) ? BLLConverter.GetString(item, StringTable.Get(1034456)) : String.Empty,
                                   CREGIONALHEADCODE = dtControlSheet.Columns.Contains(StringTable.Get(1034491)) ? BLLConverter.GetString(item, StringTable.Get(1034491)) : String.Empty,

                                   CREGIONALHEADNAME = dtControlSheet.Columns.Contains(StringTable.Get(1034526)) ? BLLConverter.GetString(item, StringTable.Get(1034526)) : String.Empty,
                                   CREGIONALMANAGERCODE = dtControlSheet.Columns.Contains(StringTable.Get(1034561)) ? BLLConverter.GetString(item, StringTable.Get(1034561)) : String.Empty,
                                   CREGIONALMANAGERNAME = dtControlSheet.Columns.Contains(StringTable.Get(1034602)) ? BLLConverter.GetString(item, StringTable.Get(1034602)) : String.Empty,
                                   CAREAMANAGERCODE = dtControlSheet.Columns.Contains(StringTable.Get(1034643)) ? BLLConverter.GetString(item, StringTable.Get(1034643)) : String.Empty,

                                   CAREAMANAGERNAME = dtControlSheet.Columns.Contains(StringTable.Get(1034676)) ? BLLConverter.GetString(item, StringTable.Get(1034676)) : String.Empty,
                                   CBRANCHMANAGERCODE = dtControlSheet.Columns.Contains(StringTable.Get(1034709)) ? BLLConverter.GetString(item, StringTable.Get(1034709)) : String.Empty,
                                   CBRANCHMANAGERNAME = dtControlSheet.Columns.Contains(StringTable.Get(1034746)) ? BLLConverter.GetString(item, StringTable.Get(1034746)) : String.Empty,
                                   CCLUSTERHEADCODE = dtControlSheet.Columns.Contains(StringTable.Get(1034783)) ? BLLConverter.GetString(item, StringTable.Get(1034783)) : String.Empty,

                                   CCLUSTERHEADNAME = dtControlSheet.Columns.Contains(StringTable.Get(1034816)) ? BLLConverter.GetString(item, StringTable.Get(1034816)) : String.Empty,
                                   CTEAMMANAGERCODE = dtControlSheet.Columns.Contains(StringTable.Get(1034849)) ? BLLConverter.GetString(item, StringTable.Get(1034849)) : String.Empty,
                                   CTEAMMANAGERNAME = dtControlSheet.Columns.Contains(StringTable.Get(1034882)) ? BLLConverter.GetString(item, StringTable.Get(1034882)) : String.Empty,
                                   NMTFBALANCE = dtControlSheet.Columns.Contains(StringTable.Get(1208053)) ? BLLConverter.GetDouble(item, StringTable.Get(1208053)) : 0,

                                   NOTHERBALANCE = dtControlSheet.Columns.Contains(StringTable.Get(1208076)) ? BLLConverter.GetDouble(item, StringTable.Get(1208076)) : 0,
                                   NTOTALMARGIN = BLLConverter.GetDouble(item, StringTable.Get(965768)),
                                   nBuycharges = BLLConverter.GetDouble(item, StringTable.Get(1208103)),
                                   nSellcharges = BLLConverter.GetDouble(item, StringTable.Get(1208126)),
                                   NFINALBALANCE = dtControlSheet.Columns.Contains(StringTable.Get(290877)) ? BLLConverter.GetDouble(item, StringTable.Get(290877)) : 0,
                                   NSEBIMTFCOLLATERAL = dtControlSheet.Columns.Contains(StringTable.Get(1208151)) ? BLLConverter.GetDouble(item, StringTable.Get(1208151)) : 0,
                                   NSEBIMTFCOLLATBVAL = dtControlSheet.Columns.Contains(StringTable.Get(1208188)) ? BLLConverter.GetDouble(item, StringTable.Get(1208188)) : 0,
                                   NTODAYBILLMTFBALANCE = BLLConverter.GetDouble(item, StringTable.Get(1208225)),
                                   NSEBIMTFDEMATSTK = dtControlSheet.Columns.Contains(StringTable.Get(1208266)) ? BLLConverter.GetDouble(item, StringTable.Get(1208266)) : 0,
                                   NSEBIMTFDEMATBVAL = dtControlSheet.Columns.Contains(StringTable.Get(1208299)) ? BLLConverter.GetDouble(item, StringTable.Get(1208299)) : 0,
                                   NCOLLATERAL = dtControlSheet.Columns.Contains(StringTable.Get(228328)) ? BLLConverter.GetDouble(item, StringTable.Get(228328)) : 0,
                                   NCOLLATBVAL = dtControlSheet.Columns.Contains(StringTable.Get(1208334)) ? BLLConverter.GetDouble(item, StringTable.Get(1208334)) : 0,
                                   NDEMATSTK = dtControlSheet.Columns.Contains(StringTable.Get(1208357)) ? BLLConverter.GetDouble(item, StringTable.Get(1208357)) : 0,
                                   NDEMATSTKTRF = dtControlSheet.Columns.Contains(StringTable.Get(1208376)) ? BLLConverter.GetDouble(item, StringTable.Get(1208376)) : 0,
                                   NDEMATBVAL = dtControlSheet.Columns.Contains(StringTable.Get(1208401)) ? BLLConverter.GetDouble(item, StringTable.Get(1208401)) : 0,
                                   NTOTALMTFSTK = dtControlSheet.Columns.Contains(StringTable.Get(1208422)) ? BLLConverter.GetDouble(item, StringTable.Get(1208422)) : 0,
                                   NTOTALMTFBSTK = dtControlSheet.Columns.Contains(StringTable.Get(1208447)) ? BLLConverter.GetDouble(item, StringTable.Get(1208447)) : 0,
                                   NTOTALNORMALSTK = dtControlSheet.Columns.Contains(StringTable.Get(1208474)) ? BLLConverter.GetDouble(item, StringTable.Get(1208474)) : 0,
                                   NTOTALBNORMALSTK = dtControlSheet.Columns.Contains(StringTable.Get(1208505)) ? BLLConverter.GetDouble(item, StringTable.Get(1208505)) : 0,
                                   NTOTALSTK = dtControlSheet.Columns.Contains(StringTable.Get(1208538)) ? BLLConverter.GetDouble(item, StringTable.Get(1208538)) : 0,
                                   NTOTALBSTK = dtControlSheet.Columns.Contains(StringTable.Get(1208557)) ? BLLConverter.GetDouble(item, StringTable.Get(1208557)) : 0,
                                   NAPPPER = dtControlSheet.Columns.Contains(StringTable.Get(1208578)) ? BLLConverter.GetDouble(item, StringTable.Get(1208578)) : 0,
                                   NSHORTEXCESSPER = dtControlSheet.Columns.Contains(StringTable.Get(1208593)) ? BLLConverter.GetDouble(item, StringTable.Get(1208593)) : 0,
                                   NSHORTEXAMT = dtControlSheet.Columns.Contains(StringTable.Get(1208624)) ? BLLConverter.GetDouble(item, StringTable.Get(1208624)) : 0,
                                   NVARMARGIN = dtControlSheet.Columns.Contains(StringTable.Get(965726)) ? BLLConverter.GetDouble(item, StringTable.Get(965726)) : 0,
                                   NSEBIMTFCASHBALANCE = dtControlSheet.Columns.Contains(StringTable.Get(1208647)) ? BLLConverter.GetDouble(item, StringTable.Get(1208647)) : 0,
                                   NSHORTEXCESSMARGIN = dtControlSheet.Columns.Contains(StringTable.Get(1208686)) ? BLLConverter.GetDouble(item, StringTable.Get(1208686)) : 0,
                                   NBENFACTOR = dtControlSheet.Columns.Contains(StringTable.Get(968646)) ? BLLConverter.GetDouble(item, StringTable.Get(968646)) : 0,
                                   NELMRATE = dtControlSheet.Columns.Contains(StringTable.Get(1155774)) ? BLLConverter.GetDouble(item, StringTable.Get(1155774)) : 0,
                                   NFUNDEDQTY = BLLConverter.GetDouble(item, StringTable.Get(1208723)),
                                   NSEBIMTFQUANTITY = dtControlSheet.Columns.Contains(StringTable.Get(1208744)) ? BLLConverter.GetDouble(item, StringTable.Get(1208744)) : 0,
                                   NCOLLATQUANTITY = dtControlSheet.Columns.Contains(StringTable.Get(1208777)) ? BLLConverter.GetDouble(item, StringTable.Get(1208777)) : 0,
                                   NSEBIMTFTODEL = dtControlSheet.Columns.Contains(StringTable.Get(1208808)) ? BLLConverter.GetDouble(item, StringTable.Get(1208808)) : 0,
                                   NTODELIVER = dtControlSheet.Columns.Contains(StringTable.Get(1021125)) ? BLLConverter.GetDouble(item, StringTable.Get(1021125)) : 0,
                                   NSHORTFALLAMT = dtControlSheet.Columns.Contains(StringTable.Get(1208835)) ? BLLConverter.GetDouble(item, StringTable.Get(1208835)) : 0,
                                   nFundedstock = dtControlSheet.Columns.Contains(StringTable.Get(1072321)) ? BLLConverter.GetDouble(item, StringTable.Get(1072321)) : 0,
                                   NOSSTOCKAVG = dtControlSheet.Columns.Contains(StringTable.Get(1155489)) ? BLLConverter.GetDouble(item, StringTable.Get(1155489)) : 0,
                                   NFUNDEDSTOCKPER = dtControlSheet.Columns.Contains(StringTable.Get(1208862)) ? BLLConverter.GetDouble(item, StringTable.Get(1208862)) : 0,
                                   NSEBIMTFFUNDEDSTOCKPER = dtControlSheet.Columns.Contains(StringTable.Get(1208893)) ? BLLConverter.GetDouble(item, StringTable.Get(1208893)) : 0,
                                   NFUNDEDSTOCKATCOST = dtControlSheet.Columns.Contains(StringTable.Get(1208938)) ? BLLConverter.GetDouble(item, StringTable.Get(1208938)) : 0,
                                   nReversecollateral = dtControlSheet.Columns.Contains(StringTable.Get(1208975)) ? BLLConverter.GetDouble(item, StringTable.Get(1208975)) : 0,
                                   nReversefinance = dtControlSheet.Columns.Contains(StringTable.Get(1209012)) ? BLLConverter.GetDouble(item, StringTable.Get(1209012)) : 0,
                                   nSebiMtfPoaStk = dtControlSheet.Columns.Contains(StringTable.Get(1209043)) ? BLLConverter.GetDouble(item, StringTable.Get(1209043)) : 0,
                                   nSebiMtfPoabVal = dtControlSheet.Columns.Contains(StringTable.Get(1209072)) ? BLLConverter.GetDouble(item, StringTable.Get(1209072)) : 0,
                                   nPoaStk = dtControlSheet.Columns.Contains(StringTable.Get(1209103)) ? BLLConverter.GetDouble(item, StringTable.Get(1209103)) : 0,
                                   nPoabVal = dtControlSheet.Columns.Contains(StringTable.Get(1209118)) ? BLLConverter.GetDouble(item, StringTable.Get(1209118)) : 0,
                                   NSHORTDEMATSTK = dtControlSheet.Columns.Contains(StringTable.Get(1209135)) ? BLLConverter.GetDouble(item, StringTable.Get(1209135)) : 0,
                                   NSHORTPOASTOCK = dtControlSheet.Columns.Contains(StringTable.Get(1209164)) ? BLLConverter.GetDouble(item, StringTable.Get(1209164)) : 0,
                                   NSHORTLEDBALANCE = dtControlSheet.Columns.Contains(StringTable.Get(1209193)) ? BLLConverter.GetDouble(item, StringTable.Get(1209193)) : 0,
                                   nTodaycashbalance = dtControlSheet.Columns.Contains(StringTable.Get(1209226)) ? BLLConverter.GetDouble(item, StringTable.Get(1209226)) : 0,
                                   nTodayMtfbalance = dtControlSheet.Columns.Contains(StringTable.Get(1209261)) ? BLLConverter.GetDouble(item, StringTable.Get(1209261)) : 0,
                                   nMtfbenfactor = BLLConverter.GetDouble(item, StringTable.Get(1209294)),
                                   cClientmarginaccount = BLLConverter.GetString(item, StringTable.Get(1111758)),
                                   nBillMtfBalance = BLLConverter.GetDouble(item, StringTable.Get(1209321)),
                                   nRecpaymtfbalance = BLLConverter.GetDouble(item, StringTable.Get(1209352)),
                                   nTodayBillmtfbalance = BLLConverter.GetDouble(item, StringTable.Get(1209387)),
                                   nTodayrecpaymtfbalance = BLLConverter.GetDouble(item, StringTable.Get(1209428)),
                                   nBillInterest = BLLConverter.GetDouble(item, StringTable.Get(1209473)),
                                   nMtfInterest = BLLConverter.GetDouble(item, StringTable.Get(1209500)),
                                   NPROFITLOSS = BLLConverter.GetDouble(item, StringTable.Get(1209525)),
                                   nGrossProfitloss = BLLConverter.GetDouble(item, StringTable.Get(1209548)),
                                   nOpeningqty = BLLConverter.GetDouble(item, StringTable.Get(1209581)),
                                   nOpeningamt = BLLConverter.GetDouble(item, StringTable.Get(1209604)),
                                   nSelloffqty = BLLConverter.GetDouble(item, StringTable.Get(1209627)),
                                   nSelloffamt = BLLConverter.GetDouble(item, StringTable.Get(1209650)),
                                   NMAINACCOUNTBAL = BLLConverter.GetDouble(item, StringTable.Get(1209673)),
                                   NMARGINACCOUNTBAL = BLLConverter.GetDouble(item, StringTable.Get(1209704)),
                                   nMaxCollateral = BLLConverter.GetDouble(item, StringTable.Get(1209739)),
                                   cIsincode = BLLConverter.GetString(item, StringTable.Get(256556)),
                                   nTplus1payintransfer = BLLConverter.GetDouble(item, StringTable.Get(1209782)),
                                   nMtfPayinbalance = BLLConverter.GetDouble(item, StringTable.Get(1209823)),
                                   nMtfCollateral = BLLConverter.GetDouble(item, StringTable.Get(1209856)),
                                   nMtfmtmbalance = BLLConverter.GetDouble(item, StringTable.Get(1209885)),
                                   nMtmFigure = BLLConverter.GetDouble(item, StringTable.Get(1209914)),
                                   nMtmMarginaccountbal = BLLConverter.GetDouble(item, StringTable.Get(1209935)),
                                   nPayinMarginaccountbal = BLLConverter.GetDouble(item, StringTable.Get(1209976)),
                                   nCollateralMarginaccountbal = BLLConverter.GetDouble(item, StringTable.Get(1210021)),
                                   nTodayQuantity = BLLConverter.GetDouble(item, StringTable.Get(1210076)),
                                   nTodaymarketvalue = BLLConverter.GetDouble(item, StringTable.Get(1210105)),
                                   nBrokerage = BLLConverter.GetDouble(item, StringTable.Get(1167057)),
                                   nCharges = BLLConverter.GetDouble(item, StringTable.Get(1210140)),
                                   nMtmplusvar = BLLConverter.GetDouble(item, StringTable.Get(1210157)),
                                   nVarcollateralallocation = BLLConverter.GetDouble(item, StringTable.Get(1210180)),
                                   nFinanceallocation = BLLConverter.GetDouble(item, StringTable.Get(1210229)),
                                   nMtffinance = BLLConverter.GetDouble(item, StringTable.Get(1210266)),
                                   nMtfstocks = BLLConverter.GetDouble(item, StringTable.Get(1210289)),
                                   nTodayPayinqty = BLLConverter.GetDouble(item, StringTable.Get(1210310)),
                                   nTodaybrokerfundedqty = BLLConverter.GetDouble(item, StringTable.Get(1210339)),
                                   nPayinrel = BLLConverter.GetDouble(item, StringTable.Get(1210382)),
                                   nTodayVarmargin = BLLConverter.GetDouble(item, StringTable.Get(1210401)),
                                   CMODEOFTRANSFER = BLLConverter.GetString(item, StringTable.Get(1096270)),
                                   NAUTOCHEQUENO = BLLConverter.GetDouble(item, StringTable.Get(1210432)),
                                   cClientbank = BLLConverter.GetString(item, StringTable.Get(1078511)),
                                   cCliBankacctno = BLLConverter.GetString(item, StringTable.Get(1210459)),
                                   cIfsccode = BLLConverter.GetString(item, StringTable.Get(1153284)),
                                   cDefaultbankname = BLLConverter.GetString(item, StringTable.Get(229189)),
                                   nbrokerage = BLLConverter.GetDouble(item, StringTable.Get(1210488)),
                                   nMtmtodeduct = BLLConverter.GetDouble(item, StringTable.Get(1210509)),
                                   nBsePayindeductqty = BLLConverter.GetDouble(item, StringTable.Get(1210534)),
                                   nNsePayindeductqty = BLLConverter.GetDouble(item, StringTable.Get(1210571)),
                                   nNseBrkfundedqty = BLLConverter.GetDouble(item, StringTable.Get(1210608)),
                                   nBseBrkfundedqty = BLLConverter.GetDouble(item, StringTable.Get(1210641)),
                                   nNsePayinqty = BLLConverter.GetDouble(item, StringTable.Get(1210674)),
                                   nBsePayinqty = BLLConverter.GetDouble(item, StringTable.Get(1210699)),
                                   nnseFinanceallocation = BLLConverter.GetDouble(item, StringTable.Get(1210724)),
                                   nBseFinanceallocation = BLLConverter.GetDouble(item, StringTable.Get(1210767)),
                                   nMarginbalance = BLLConverter.GetDouble(item, StringTable.Get(1210810)),
                                   nMinbalancetransfer = BLLConverter.GetDouble(item, StringTable.Get(1210839)),
                              


                               };
                // Materialising here runs the whole conversion once and returns an independent
                // list. Later edits to the DataTable do not reach the returned records, and a
                // column read without a Contains guard surfaces any failure here rather than at
                // the caller's first enumeration.
                return _objList.ToList();
        }
    }
}
