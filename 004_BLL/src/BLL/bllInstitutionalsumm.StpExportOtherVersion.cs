/*
 * Turns the results of two data-access calls into lists of model objects for export. GetSTPexport
 * passes its filter arguments to daInstituSumm.Getinstistpsum. It then checks a status value in
 * the first row of the first returned table, and either returns a single object carrying an error
 * message or maps every row of that table into an STPExport. GETFilepath calls
 * daInstituSumm.GETFilepath and maps each row into a Filepathname holding three strings. No column
 * name appears literally; each is fetched through StringTable.Get by number, and neither method
 * stores anything on the instance between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

using Model;
using Reports;

namespace BLL
{
    public partial class bllInstitutionalsumm : BllDisposable
    {
        /// <summary>
        /// Success and failure both come back as List&lt;STPExport&gt;. On failure the list holds
        /// one object with only icErromsg set and every other property at its default, so callers
        /// tell the two cases apart by inspecting icErromsg rather than by an exception or an empty
        /// list.
        /// </summary>
        public List<STPExport> GetSTPexport(Double startRow, Double maxrows, Double IBlank, string OPTION, DateTime IDFROM, DateTime IDTO, string FXB1)
        {

            // All seven arguments are forwarded unchanged and in the same order. This method
            // applies no checks of its own to the date range, the row values or the option
            // strings, so any meaning they have is decided by the data call.
            DataSet ds = daInstituSumm.Getinstistpsum(startRow, maxrows, IBlank, OPTION, IDFROM, IDTO, FXB1);
            // The status is read from Rows[0] of Tables[0] before anything else, so the call must
            // return at least one table with at least one row. The value is converted with
            // bllBase.String and compared against "0000" followed by the StringTable text for key
            // 1107922. string.Equals here is ordinal and case-sensitive, so only an exact match
            // counts as success; a value differing only in letter case still takes the error
            // branch.
            if (!("0000" + StringTable.Get(1107922)).Equals(bllBase.String(ds.Tables[0].Rows[0][StringTable.Get(29295)])))
            {
                // Error branch: the message comes from the first row's column at StringTable key
                // 0. No data rows are mapped on this path, even if the table holds more than one
                // row.
                return new List<STPExport>() { new STPExport() { icErromsg = bllBase.String(ds.Tables[0].Rows[0][StringTable.Get(0)]) } };
            }
            // Success branch: every row of the first table becomes one STPExport in table order,
            // including the row that carried the status. Many columns are read twice: once through
            // bllBase into the mixed-case properties, and again through BLLConverter into the
            // upper-case ones. The two reads sometimes convert to different types. Key 1103899
            // feeds ininstlot as Int32 and NBATCHNUMBER as Double. Key 204551 feeds inInstMark as
            // Int32 and NINSTITUTIONALMARKER as Int16. Key 1106594 feeds nTotalcontract as Int32
            // and NTOTALCONTRACT as Double. Changing a column key therefore means updating every
            // property that reads it.
            return ds.Tables[0].AsEnumerable().Select(row => new STPExport()
            {
                icExcode = bllBase.String(row[StringTable.Get(1106573)], true),
                icClientcode = bllBase.String(row[StringTable.Get(482067)], true),
                icClientname = bllBase.String(row[StringTable.Get(203993)], true),
                icExchCode = bllBase.String(row[StringTable.Get(204031)], true),
                icBooktypecode = bllBase.String(row[StringTable.Get(1104595)], true),
                icBooktype = bllBase.String(row[StringTable.Get(204071)], true),
                inVallan = bllBase.Int32(row[StringTable.Get(477292)]),
                Ordernumber = bllBase.String(row[StringTable.Get(206114)], true),
                Ordertime = bllBase.String(row[StringTable.Get(292473)], true),
                idtrandate = bllBase.DateTime(row[StringTable.Get(287338)]),
                icTradenumber = bllBase.String(row[StringTable.Get(213756)], true),
                Tradedatetime = bllBase.String(row[StringTable.Get(292494)], true),
                icProvider = bllBase.String(row[StringTable.Get(481090)], true),
                icSebno = bllBase.String(row[StringTable.Get(204437)], true),
                cCustodiansebiregno = bllBase.String(row[StringTable.Get(481051)], true),
                ExchSebiregnnumber = bllBase.String(row[StringTable.Get(1035726)], true),
                icStpcustodian = bllBase.String(row[StringTable.Get(205931)], true),
                cAddress1 = bllBase.String(row[StringTable.Get(480589)], true),
                cAddress2 = bllBase.String(row[StringTable.Get(480608)], true),
                cAddress3 = bllBase.String(row[StringTable.Get(480627)], true),
                inInstMark = bllBase.Int32(row[StringTable.Get(204551)]),
                icPartcode = bllBase.String(row[StringTable.Get(204471)], true),
                PayoutDate = bllBase.DateTime(row[StringTable.Get(942451)]),
                icContract = bllBase.String(row[StringTable.Get(204182)], true),
                nTotalcontract = bllBase.Int32(row[StringTable.Get(1106594)]),
                inMarketrat = bllBase.Double(row[StringTable.Get(1106623)]),
                nBrokpshar = bllBase.Double(row[StringTable.Get(204307)]),
                icTrantype = bllBase.String(row[StringTable.Get(204403)], true),
                inQuantity = bllBase.Double(row[StringTable.Get(10432)]),
                nMarketValue = bllBase.Double(row[StringTable.Get(1106644)]),
                nSttAmount = bllBase.Double(row[StringTable.Get(1106671)]),
                nServiceTax = bllBase.Double(row[StringTable.Get(286277)]),
                nTurnOverTax = bllBase.Double(row[StringTable.Get(286300)]),
                nStampCharge = bllBase.Double(row[StringTable.Get(1035936)]),
                nNetValue = bllBase.Double(row[StringTable.Get(10277)]),
                icIsincode = bllBase.String(row[StringTable.Get(204532)], true),
                icScripcode = bllBase.String(row[StringTable.Get(204161)], true),
                icScripname = bllBase.String(row[StringTable.Get(204140)], true),
                ininstlot = bllBase.Int32(row[StringTable.Get(1103899)]),
                nCGSTpercent = bllBase.Double(row[StringTable.Get(1106446)]),
                nSGSTpercent = bllBase.Double(row[StringTable.Get(1106471)]),
                nIGSTpercent = bllBase.Double(row[StringTable.Get(1106496)]),
                nUGSTpercent = bllBase.Double(row[StringTable.Get(1106521)]),
                nOthercharges = bllBase.Double(row[StringTable.Get(1106692)]),
                NCGSTTURNOVERTAX = BLLConverter.GetDouble(row, StringTable.Get(1106719)),
                NSGSTTURNOVERTAX = BLLConverter.GetDouble(row, StringTable.Get(1106752)),
                NIGSTTURNOVERTAX = BLLConverter.GetDouble(row, StringTable.Get(1106785)),
                NUGSTTURNOVERTAX = BLLConverter.GetDouble(row, StringTable.Get(1106818)),
                NCGSTOTHERTAX = BLLConverter.GetDouble(row, StringTable.Get(1106851)),
                NSGSTOTHERTAX = BLLConverter.GetDouble(row, StringTable.Get(1106878)),
                NIGSTOTHERTAX = BLLConverter.GetDouble(row, StringTable.Get(1106905)),
                NUGSTOTHERTAX = BLLConverter.GetDouble(row, StringTable.Get(1106932)),
                CISINCODE = BLLConverter.GetString(row, StringTable.Get(204532)),

                CORDERTIME = BLLConverter.GetString(row, StringTable.Get(292473)),
                DDTOFTRAN = BLLConverter.GetDateTime(row, StringTable.Get(287338)),
                CTRADENUMBER = BLLConverter.GetString(row, StringTable.Get(213756)),
                CTRADETIME = BLLConverter.GetString(row, StringTable.Get(292494)),
                CBUYSELL = BLLConverter.GetString(row, StringTable.Get(205829)),
                CTRADEBREAKUP = BLLConverter.GetString(row, StringTable.Get(481366)),
                CINCLUDESERVICETAX = BLLConverter.GetString(row, StringTable.Get(205500)),
                COPERATION = BLLConverter.GetString(row, StringTable.Get(205958)),
                CSTPPROVIDER = BLLConverter.GetString(row, StringTable.Get(481090)),
                CCUSTODIANSEBIREGNO = BLLConverter.GetString(row, StringTable.Get(481051)),
                CSTPCUSTODIAN = BLLConverter.GetString(row, StringTable.Get(205931)),
                CSEBNO = BLLConverter.GetString(row, StringTable.Get(204437)),
                CSEBIREGISTRATIONNUMBER = BLLConverter.GetString(row, StringTable.Get(1035726)),
                CADDRESS1 = BLLConverter.GetString(row, StringTable.Get(480589)),
                CADDRESS2 = BLLConverter.GetString(row, StringTable.Get(480608)),
                CADDRESS3 = BLLConverter.GetString(row, StringTable.Get(480627)),
                NINSTITUTIONALMARKER = BLLConverter.GetInt16(row, StringTable.Get(204551)),
                CPARTCODE = BLLConverter.GetString(row, StringTable.Get(204471)),
                PAYOUT_DATE_S = BLLConverter.GetDateTime(row, StringTable.Get(942451)),
                NSHOWINCLGSTVAL = BLLConverter.GetDouble(row, StringTable.Get(1106959)),
                NSHOWINCLSTAMPVAL = BLLConverter.GetDouble(row, StringTable.Get(1106990)),
                NTOTALCONTRACT = BLLConverter.GetDouble(row, StringTable.Get(1106594)),
                NMARKETRAT = BLLConverter.GetDouble(row, StringTable.Get(1106623)),
                NBROKPSHAR = BLLConverter.GetDouble(row, StringTable.Get(204307)),
                CTRANTYPE = BLLConverter.GetString(row, StringTable.Get(204403)),
                NQUANTITY = BLLConverter.GetDouble(row, StringTable.Get(10432)),
                NMARKET_VALUE = BLLConverter.GetDouble(row, StringTable.Get(1106644)),
                NTOTALBRKG = BLLConverter.GetDouble(row, StringTable.Get(1107025)),
                NSTTAMOUNT = BLLConverter.GetDouble(row, StringTable.Get(1106671)),
                NSERVICETAX = BLLConverter.GetDouble(row, StringTable.Get(286277)),
                NCGSTTAX = BLLConverter.GetDouble(row, StringTable.Get(1107046)),
                NSGSTTAX = BLLConverter.GetDouble(row, StringTable.Get(1107063)),
                NIGSTTAX = BLLConverter.GetDouble(row, StringTable.Get(1107080)),
                NUGSTTAX = BLLConverter.GetDouble(row, StringTable.Get(1107097)),
                NTURNOVERTAX = BLLConverter.GetDouble(row, StringTable.Get(286300)),
                NINCLUDECGSTTURNOVERTAX = BLLConverter.GetDouble(row, StringTable.Get(1107114)),
                NINCLUDESGSTTURNOVERTAX = BLLConverter.GetDouble(row, StringTable.Get(1107161)),
                NINCLUDEIGSTTURNOVERTAX = BLLConverter.GetDouble(row, StringTable.Get(1107208)),
                NINCLUDEUGSTTURNOVERTAX = BLLConverter.GetDouble(row, StringTable.Get(1107255)),
                NINCLUDECGSTOTHERTAX = BLLConverter.GetDouble(row, StringTable.Get(1107302)),
                NINCLUDESGSTOTHERTAX = BLLConverter.GetDouble(row, StringTable.Get(1107343)),
                NINCLUDEIGSTOTHERTAX = BLLConverter.GetDouble(row, StringTable.Get(1107384)),
                NINCLUDEUGSTOTHERTAX = BLLConverter.GetDouble(row, StringTable.Get(1107425)),
                NINCLUDESTAMP = BLLConverter.GetDouble(row, StringTable.Get(1107466)),
                NINCLUDETAXES = BLLConverter.GetDouble(row, StringTable.Get(1107493)),
                NSTAMPCHARGE = BLLConverter.GetDouble(row, StringTable.Get(1035936)),
                NNETVALUE = BLLConverter.GetDouble(row, StringTable.Get(10277)),
                NBATCHNUMBER = BLLConverter.GetDouble(row, StringTable.Get(1103899)),
                NBLOCKDEAL = BLLConverter.GetInt16(row, StringTable.Get(204812)),
                CGSTNUMBER = BLLConverter.GetString(row, StringTable.Get(1107520)),
                NTOTALBRKGPER = BLLConverter.GetDouble(row, StringTable.Get(1107541)),
                NCESSTAX = BLLConverter.GetDouble(row, StringTable.Get(1107568)),
                NKKCESSTAX = BLLConverter.GetDouble(row, StringTable.Get(1107585)),
                NTDSAMOUNT = BLLConverter.GetDouble(row, StringTable.Get(1107606)),
                CTERMCODE = BLLConverter.GetString(row, StringTable.Get(193189)),
                CCONTRACT = BLLConverter.GetString(row, StringTable.Get(204182)),
                NINCLUDEGSTTOTAL = BLLConverter.GetDouble(row, StringTable.Get(1107627)),
                NSTRIKEPRICE = BLLConverter.GetDouble(row, StringTable.Get(207370)),
                COPTIONTYPE = BLLConverter.GetString(row, StringTable.Get(207420)),
                CINSTRUTYP = BLLConverter.GetString(row, StringTable.Get(1100647)),
                NSERVTAXONTURN = BLLConverter.GetDouble(row, StringTable.Get(484494)),

                NINCLUDECGST = BLLConverter.GetDouble(row, StringTable.Get(1106013)),
                NINCLUDESGST = BLLConverter.GetDouble(row, StringTable.Get(1106125)),
                NINCLUDEIGST = BLLConverter.GetDouble(row, StringTable.Get(1106038)),
                NINCLUDEUGST = BLLConverter.GetDouble(row, StringTable.Get(1106150)),
                NINCLUDESTTAMOUNT = BLLConverter.GetDouble(row, StringTable.Get(484459)),
                NINCLUDETURNOVERTAX = BLLConverter.GetDouble(row, StringTable.Get(484523)),
                NINCLUDEOTHERCHARGES = BLLConverter.GetDouble(row, StringTable.Get(484628)),
                NINCLUDECGSTOTHERCHARGES = BLLConverter.GetDouble(row, StringTable.Get(1107660)),
                NINCLUDESGSTOTHERCHARGES = BLLConverter.GetDouble(row, StringTable.Get(1107709)),
                NINCLUDEIGSTOTHERCHARGES = BLLConverter.GetDouble(row, StringTable.Get(1107758)),
                NINCLUDEUGSTOTHERCHARGES = BLLConverter.GetDouble(row, StringTable.Get(1107807)),
                NINCLUDESTAMPCHARGES = BLLConverter.GetDouble(row, StringTable.Get(1105225)),



            }).ToList();
        }

        /// <summary>
        /// Takes no arguments and, unlike GetSTPexport, performs no status check on the returned
        /// data. Every row of the first table becomes one Filepathname, so the caller decides which
        /// row to use when there is more than one.
        /// </summary>
        public List<Filepathname> GETFilepath()
        {
            // Only Tables[0] is read, and it must exist. No row is accessed by index here, so an
            // empty table yields an empty list rather than an error.
            DataSet ds = daInstituSumm.GETFilepath();

            // Each row supplies three strings, each read through bllBase.String with the same
            // second argument used for the text columns in GetSTPexport. Nothing here combines,
            // compares or checks the three values, so they reach the caller exactly as converted.
            // An empty string from one column has no effect on the other two.
            return ds.Tables[0].AsEnumerable().Select(row => new Filepathname()
            {
                cFilepathforFT = bllBase.String(row[StringTable.Get(1107856)], true),
                cFilepathforNSDL = bllBase.String(row[StringTable.Get(1107877)], true),
                cFilepathforNSEIT = bllBase.String(row[StringTable.Get(1107902)], true),

            }).ToList();
        }
    }
}
