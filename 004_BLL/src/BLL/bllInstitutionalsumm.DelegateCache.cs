/*
 * Turns DataRow results into report model objects for the institutional summary reports, one
 * stateless mapping method per result shape, and builds the grouping key and per-group summary
 * used for the same model. Each column is found by a name that Reports.StringTable.Get returns for
 * a numeric id, and the raw value is converted with bllBase.String, Int64, Int32 or Double, or
 * with the BLLConverter helpers. CreateGroupKey and BuildGroupSummary work as a pair: records
 * grouped by that key get one summary object, which holds the key's values again. The methods
 * share no state, so they can be called in any order.
 */
using System;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class bllInstitutionalsumm : BllDisposable
    {
        private sealed partial class DelegateCache
        {
            /// <summary>
            /// Reads sixteen columns into an Institutionalsumm, using Int64 for inVallan and both
            /// quantities and Int32 for the three flag-like counts. Because columns are fetched
            /// with the DataRow string indexer, a column name missing from the row's table throws
            /// instead of yielding a default. _RowState is not read from the row but always set to
            /// the same looked-up string.
            /// </summary>
            internal Model.Institutionalsumm MapInstitutionalSumm(DataRow row) => new Model.Institutionalsumm()
            { icExchCode = bllBase.String(row[Reports.StringTable.Get(852596)], true), icBooktype = bllBase.String(row[Reports.StringTable.Get(369782)], true), icBooktypecode = bllBase.String(row[Reports.StringTable.Get(202624)], true), inVallan = bllBase.Int64(row[Reports.StringTable.Get(369801)]), icClientcode = bllBase.String(row[Reports.StringTable.Get(103447)], true), icClientname = bllBase.String(row[Reports.StringTable.Get(203136)], true), icScripcode = bllBase.String(row[Reports.StringTable.Get(202699)], true), icScripname = bllBase.String(row[Reports.StringTable.Get(796489)], true), inQuantity = bllBase.Int64(row[Reports.StringTable.Get(1104782)]), inMarkupQty = bllBase.Int64(row[Reports.StringTable.Get(1104801)]), inInstMark = bllBase.Int32(row[Reports.StringTable.Get(211376)]), inInstitutionlot = bllBase.Int32(row[Reports.StringTable.Get(202793)]), inBlockdeal = bllBase.Int32(row[Reports.StringTable.Get(202847)]), icExchOperation = bllBase.String(row[Reports.StringTable.Get(852615)], true), icSelected = bllBase.String(row[Reports.StringTable.Get(1104822)], true), cClearexchoperation = bllBase.String(row[Reports.StringTable.Get(1104849)], true), _RowState = Reports.StringTable.Get(109942) };
            /// <summary>
            /// The key holds exchange code, book type code, inVallan and exchange operation, so two
            /// records fall in one group only when all four match. inVallan is an Int64 here and is
            /// widened to double by the key's third type argument.
            /// </summary>
            internal Reports.GroupKey3<string, string, double, string> CreateGroupKey(Model.Institutionalsumm item) => new Reports.GroupKey3<string, string, double, string>(item.icExchCode, item.icBooktypecode, item.inVallan, item.icExchOperation);
            /// <summary>
            /// Sets only the four key fields from group.Key. The grouped records are not read here,
            /// so no totals or other columns reach the summary object.
            /// </summary>
            internal Model.Institutionalsumm BuildGroupSummary(IGrouping<Reports.GroupKey3<string, string, double, string>, Model.Institutionalsumm> group) => new Model.Institutionalsumm()
            { icExchCode = group.Key.icExchCode, icBooktypecode = group.Key.icBooktypecode, inVallan = group.Key.inVallan, icExchOperation = group.Key.icExchOperation };
            /// <summary>
            /// Reads only the batch number into an otherwise empty OrderTradeDet.
            /// </summary>
            internal Model.OrderTradeDet MapOrderBatch(DataRow row) => new Model.OrderTradeDet()
            { nBatchnumber = bllBase.Int32(row[Reports.StringTable.Get(1104880)]) };
            /// <summary>
            /// Reads a net rate and a client name. The client name comes from the same column id
            /// that MapClientList uses for FIBSACCT.
            /// </summary>
            internal Model.OrderTradeDet MapOrderRate(DataRow row) => new Model.OrderTradeDet()
            { Netrate = bllBase.Double(row[Reports.StringTable.Get(196824)]), cClientname = bllBase.String(row[Reports.StringTable.Get(31255)], true) };
            /// <summary>
            /// Maps six string columns of a client list row. CODE and FIBSACCT use the same column
            /// ids that MapRoundOffTrade uses for client code and client name.
            /// </summary>
            internal Model.getClientlisttable MapClientList(DataRow row) => new Model.getClientlisttable()
            { CODE = bllBase.String(row[Reports.StringTable.Get(31232)], true), FIBSACCT = bllBase.String(row[Reports.StringTable.Get(31255)], true), SUBCODE = bllBase.String(row[Reports.StringTable.Get(480991)], true), BRCODE = bllBase.String(row[Reports.StringTable.Get(198031)], true), CTERMCODE = bllBase.String(row[Reports.StringTable.Get(193189)], true), State = bllBase.String(row[Reports.StringTable.Get(481408)], true) };
            /// <summary>
            /// Reads the same columns as MapOrderTradeSummary plus Instlot and cInstcpcode.
            /// cInstcpcode and Terminalcode go through BLLConverter.GetString on the row and name,
            /// while the other text columns use the indexer with bllBase.String.
            /// </summary>
            internal Model.OrderTradeDet MapOrderTradeDetail2(DataRow row) => new Model.OrderTradeDet()
            { Ordernumber = bllBase.String(row[Reports.StringTable.Get(206114)], true), cScripname = bllBase.String(row[Reports.StringTable.Get(204140)], true), cScripcode = bllBase.String(row[Reports.StringTable.Get(204161)], true), Quantity = bllBase.Double(row[Reports.StringTable.Get(10432)]), Netrate = bllBase.Double(row[Reports.StringTable.Get(10554)]), Marketrate = bllBase.Double(row[Reports.StringTable.Get(1104903)]), Instlot = bllBase.Int32(row[Reports.StringTable.Get(204661)]), cInstcpcode = BLLConverter.GetString(row, Reports.StringTable.Get(1104924)), Terminalcode = BLLConverter.GetString(row, Reports.StringTable.Get(205875)), sTerminal = bllBase.String(row[Reports.StringTable.Get(1104947)], true) };
            /// <summary>
            /// Same as MapOrderTradeDetail2 without the Instlot and cInstcpcode columns, so rows
            /// from a query that lacks those two columns can still be mapped.
            /// </summary>
            internal Model.OrderTradeDet MapOrderTradeSummary(DataRow row) => new Model.OrderTradeDet()
            { Ordernumber = bllBase.String(row[Reports.StringTable.Get(206114)], true), cScripname = bllBase.String(row[Reports.StringTable.Get(204140)], true), cScripcode = bllBase.String(row[Reports.StringTable.Get(204161)], true), Quantity = bllBase.Double(row[Reports.StringTable.Get(10432)]), Netrate = bllBase.Double(row[Reports.StringTable.Get(10554)]), Marketrate = bllBase.Double(row[Reports.StringTable.Get(1104903)]), Terminalcode = BLLConverter.GetString(row, Reports.StringTable.Get(205875)), sTerminal = bllBase.String(row[Reports.StringTable.Get(1104947)], true) };
            /// <summary>
            /// Every field is read through BLLConverter on the row and column name, with numbers
            /// read as doubles and the transaction date as a DateTime. Several ids are shared with
            /// the order mappers, such as quantity, net rate, order number and scrip code.
            /// </summary>
            internal Model.RoundOffClientTrade MapRoundOffTrade(DataRow row) => new Model.RoundOffClientTrade()
            { CCLIENTCODE = BLLConverter.GetString(row, Reports.StringTable.Get(31232)), CSCRIPCODE = BLLConverter.GetString(row, Reports.StringTable.Get(204161)), CCLIENTNAME = BLLConverter.GetString(row, Reports.StringTable.Get(31255)), CSCRIPNAME = BLLConverter.GetString(row, Reports.StringTable.Get(204140)), CORDERNUMBER = BLLConverter.GetString(row, Reports.StringTable.Get(206114)), CTRADENUMBER = BLLConverter.GetString(row, Reports.StringTable.Get(213756)), CTRADTIME = BLLConverter.GetString(row, Reports.StringTable.Get(1104966)), CCTCLORDERNUMBER = BLLConverter.GetString(row, Reports.StringTable.Get(1104985)), CCTCLTERMINALID = BLLConverter.GetString(row, Reports.StringTable.Get(1105018)), CTERMINALID = BLLConverter.GetString(row, Reports.StringTable.Get(1040379)), NINSTITUTIONALMARKER = BLLConverter.GetDouble(row, Reports.StringTable.Get(204551)), NSTRIKEPRICE = BLLConverter.GetDouble(row, Reports.StringTable.Get(207370)), NPRODUCTCODE = BLLConverter.GetDouble(row, Reports.StringTable.Get(483689)), DTRANSACTIONDATE = BLLConverter.GetDateTime(row, Reports.StringTable.Get(317026)), COPTIONTYPE = BLLConverter.GetString(row, Reports.StringTable.Get(207420)), TERMMINALNUMBER = BLLConverter.GetDouble(row, Reports.StringTable.Get(1105049)), BROKPERCONTRACT = BLLConverter.GetDouble(row, Reports.StringTable.Get(1105080)), NQUANTITY = BLLConverter.GetDouble(row, Reports.StringTable.Get(10432)), NMARKETRATE = BLLConverter.GetDouble(row, Reports.StringTable.Get(290186)), NNETRATE = BLLConverter.GetDouble(row, Reports.StringTable.Get(10554)), NTRANSACTION = BLLConverter.GetDouble(row, Reports.StringTable.Get(1095392)), NSUBTRANSACTION = BLLConverter.GetDouble(row, Reports.StringTable.Get(1100837)), NBROKERAGE = BLLConverter.GetDouble(row, Reports.StringTable.Get(10319)), NROUNDBROKERAGE = BLLConverter.GetDouble(row, Reports.StringTable.Get(1105111)), cBuysell = BLLConverter.GetString(row, Reports.StringTable.Get(212347)), NRANK = BLLConverter.GetDouble(row, Reports.StringTable.Get(829744)) };
            /// <summary>
            /// OOWNCODE takes the column id that MapClientList uses for CODE. FAMILY takes the id
            /// that MapFamilyMaster reads into its own OOWNCODE.
            /// </summary>
            internal Model.getClientlisttable MapOwnClient(DataRow row) => new Model.getClientlisttable()
            { OOWNCODE = bllBase.String(row[Reports.StringTable.Get(31232)], true), FIBSACCT = bllBase.String(row[Reports.StringTable.Get(31255)], true), BRCODE = bllBase.String(row[Reports.StringTable.Get(107871)], true), FAMILY = bllBase.String(row[Reports.StringTable.Get(193469)], true) };
            /// <summary>
            /// Maps scrip code and name from the same column ids used by the order and round-off
            /// mappers.
            /// </summary>
            internal Model.instsumscriplist MapScripList(DataRow row) => new Model.instsumscriplist()
            { SCRIPCODE = bllBase.String(row[Reports.StringTable.Get(204161)], true), SCRIPNAME = bllBase.String(row[Reports.StringTable.Get(204140)], true) };
            /// <summary>
            /// OOWNCODE here is filled from the column id that MapOwnClient uses for FAMILY, and
            /// BRCODE from the same id as in MapOwnClient.
            /// </summary>
            internal Model.GetFamilyMaster MapFamilyMaster(DataRow row) => new Model.GetFamilyMaster()
            { OOWNCODE = bllBase.String(row[Reports.StringTable.Get(193469)], true), FIBSACCT = bllBase.String(row[Reports.StringTable.Get(719050)], true), BRCODE = bllBase.String(row[Reports.StringTable.Get(107871)], true) };
        }
    }
}
