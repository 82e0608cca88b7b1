/*
 * Turns the contract-note register rows that the data layer returns for a given filter into a list
 * of ModContractRegSC records. The one method in this part of bllContractRegister passes its
 * clsContractRegister argument unchanged to objdalContractRegister. It then takes the first table
 * of the returned DataSet and projects each row into a record with a LINQ query. Column names are
 * never written as literals: each one comes from Reports.StringTable.GetText by numeric id, so the
 * mapping only works while those texts match the columns the data layer produces. Apart from the
 * shared data-layer object, nothing is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Model;
using System.Data;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows.Forms;
using System.Linq;
using System.Xml.Serialization;
using DocumentFormat.OpenXml;
namespace BLL
{
    public partial class bllContractRegister : BllDisposable
    {

        /// <summary>
        /// Returns one ModContractRegSC per row of the first result table, in the order the data
        /// layer supplies them. The query ends with ToList, so the rows are read and converted here
        /// rather than lazily when the caller enumerates. If the first table reference is null, the
        /// method returns a new empty list instead of null, so callers can iterate the result
        /// without a null check. A table that exists but has no rows also gives an empty list.
        /// </summary>
        public List<ModContractRegSC> GetContractNoteRegiserListForSp(clsContractRegister pobjCommon)
        {
            try
            {
                // The filter object goes to the data layer as it is, and this method does no
                // validation of its own. Any exception raised while the DataSet is built reaches
                // the caller, because the surrounding try has only an empty finally and no catch.
                // The same is true of conversion errors thrown later inside the projection.
                DataSet dsContractRegiserListforsp = objdalContractRegister.GetContractNoteRegiserListForSp(pobjCommon);
                // Each row is mapped field by field. A property reads the column whose name
                // GetText returns for its id and converts the value through bllBase.String, Int32,
                // Int64, Double or DateTime. The DataRow string indexer throws ArgumentException
                // for a column that is not in the table, so every column read this way must be
                // present. Only three are first tested with Columns.Contains: the product code
                // falls back to 0, the product description to the text for id 8730, and
                // CSTPPROVIDER to an empty string. A new optional column needs the same guard, or
                // a missing column fails the whole call.
                return (dsContractRegiserListforsp.Tables[0] != null) ? ((from DataRow item in dsContractRegiserListforsp.Tables[0].AsEnumerable()
                                                                          select new ModContractRegSC
                                                                          {
                                                                              // NSERVICETAX, further down, is not read from one
                                                                              // column. It adds the four columns that are also
                                                                              // stored on their own in NCGSTCHARGES, NIGSTCHARGES,
                                                                              // NSGSTCHARGES and NUGSTCHARGES. For example, values
                                                                              // 9.0, 0, 9.0 and 0 give 18.0 in NSERVICETAX, with
                                                                              // the four parts kept beside it, so changing one of
                                                                              // those column ids means editing both places.
                                                                              // CUSERDEFINED, CUSERDEFINED1, CUCCCLIENTCATEGORY,
                                                                              // cIrnnumber, dIrndate, CLASTTRADETIME and
                                                                              // CFIRSTTRADETIME go through BLLConverter, which
                                                                              // takes the row and the column name, instead of the
                                                                              // row indexer. CINVOICENUMBER and NSERVICE, the last
                                                                              // two fields, use the indexer again, so their
                                                                              // columns must exist like the others.
                                                                              CCLIENTCODE = bllBase.String(item[Reports.StringTable.GetText(31232)], true),
                                                                              CCLIENTNAME = bllBase.String(item[Reports.StringTable.GetText(31255)], true),
                                                                              nProductcode = (dsContractRegiserListforsp.Tables[0].Columns.Contains(Reports.StringTable.GetText(176359))) ? bllBase.Int32(item[Reports.StringTable.GetText(176359)]) : 0,
                                                                              cProductdescription = (dsContractRegiserListforsp.Tables[0].Columns.Contains(Reports.StringTable.GetText(203287))) ? bllBase.String(item[Reports.StringTable.GetText(203287)], true) : Reports.StringTable.GetText(8730),
                                                                              CSCRIPCODE = bllBase.String(item[Reports.StringTable.GetText(204161)], true),
                                                                              CSCRIPNAME = bllBase.String(item[Reports.StringTable.GetText(204140)], true),
                                                                              CEXCHCODE = bllBase.String(item[Reports.StringTable.GetText(204031)], true),
                                                                              CBOOKTYPE = bllBase.String(item[Reports.StringTable.GetText(204071)], true),
                                                                              NVALLAN = bllBase.Int64(item[Reports.StringTable.GetText(205014)]),
                                                                              CCONTRACT = bllBase.String(item[Reports.StringTable.GetText(204182)], true),
                                                                              NQUANTITY = bllBase.Double(item[Reports.StringTable.GetText(10432)]),
                                                                              CBUYSELL = bllBase.String(item[Reports.StringTable.GetText(205829)], true),
                                                                              NMARKET = bllBase.Double(item[Reports.StringTable.GetText(10237)]),
                                                                              NMARKETVALUE = bllBase.Double(item[Reports.StringTable.GetText(10252)]),
                                                                              NNETRATE = bllBase.Double(item[Reports.StringTable.GetText(10554)]),
                                                                              NNETVALUE = bllBase.Double(item[Reports.StringTable.GetText(10277)]),
                                                                              FAMILY = bllBase.String(item[Reports.StringTable.GetText(203447)], true),
                                                                              CDOWNLOADCODE = bllBase.String(item[Reports.StringTable.GetText(525110)], true),
                                                                              NTOTBROK = bllBase.Double(item[Reports.StringTable.GetText(204711)]),
                                                                              NBROKPERSHARE = bllBase.Double(item[Reports.StringTable.GetText(525137)]),
                                                                              NFINALEVALUE = bllBase.Double(item[Reports.StringTable.GetText(213902)]),
                                                                              NSTT = bllBase.Int64(item[Reports.StringTable.GetText(525164)]),
                                                                              NTURNTAX = bllBase.Double(item[Reports.StringTable.GetText(525338)]),
                                                                              NSTAMPTAX = bllBase.Double(item[Reports.StringTable.GetText(525190)]),
                                                                              NOTHERTAX = bllBase.Double(item[Reports.StringTable.GetText(286352)]),
                                                                              CINCLSTT = bllBase.String(item[Reports.StringTable.GetText(525173)], true),
                                                                              CINCLSTAX = bllBase.String(item[Reports.StringTable.GetText(525355)], true),
                                                                              CINCLTTAX = bllBase.String(item[Reports.StringTable.GetText(525374)], true),
                                                                              CINCLSTAMP = bllBase.String(item[Reports.StringTable.GetText(525393)], true),
                                                                              CCUSTODIAN = bllBase.String(item[Reports.StringTable.GetText(525414)], true),
                                                                              NINSTITUTIONALMARKER = bllBase.Int32(item[Reports.StringTable.GetText(204551)]),
                                                                              CBOOKTYPECODE = bllBase.String(item[Reports.StringTable.GetText(204090)], true),
                                                                              CBLOOMBERGCODE = bllBase.String(item[Reports.StringTable.GetText(525435)], true),
                                                                              CCUSIPCODE = bllBase.String(item[Reports.StringTable.GetText(525464)], true),
                                                                              CSEEDOLCODE = bllBase.String(item[Reports.StringTable.GetText(525485)], true),
                                                                              CREUTERSCODE = bllBase.String(item[Reports.StringTable.GetText(525508)], true),
                                                                              CINSTRUMENT = bllBase.String(item[Reports.StringTable.GetText(525533)], true),
                                                                              DEXPIRYDATE = bllBase.DateTime(item[Reports.StringTable.GetText(292538)]),
                                                                              NCONTRACTACKNOWLEDGE = bllBase.Int32(item[Reports.StringTable.GetText(525556)]),
                                                                              DTRANDATE = bllBase.DateTime(item[Reports.StringTable.GetText(525091)]),
                                                                              NSTRIKEPRICE = bllBase.Double(item[Reports.StringTable.GetText(207370)]),
                                                                              COPTIONTYPE = bllBase.String(item[Reports.StringTable.GetText(207420)], true),
                                                                              CSAUDATYPE = bllBase.String(item[Reports.StringTable.GetText(525597)], true),
                                                                              NMULTIPLIER = bllBase.Double(item[Reports.StringTable.GetText(525618)]),
                                                                              CSERVICETAX = bllBase.String(item[Reports.StringTable.GetText(481243)], true),
                                                                              CSTAMPCHARGE = bllBase.String(item[Reports.StringTable.GetText(525641)], true),
                                                                              CTURNOVERTAX = bllBase.String(item[Reports.StringTable.GetText(481266)], true),
                                                                              COTHERCHARGES = bllBase.String(item[Reports.StringTable.GetText(481318)], true),
                                                                              CSTPPROVIDER = (dsContractRegiserListforsp.Tables[0].Columns.Contains(Reports.StringTable.GetText(481090))) ? bllBase.String(item[Reports.StringTable.GetText(481090)], true) : "",
                                                                              NSERVICETAX = bllBase.Double(item[Reports.StringTable.GetText(524991)]) + bllBase.Double(item[Reports.StringTable.GetText(525041)]) + bllBase.Double(item[Reports.StringTable.GetText(525016)]) + bllBase.Double(item[Reports.StringTable.GetText(525066)]),
                                                                              NNETBROK = bllBase.Double(item[Reports.StringTable.GetText(525209)]),
                                                                              CSELECTEDFLAG = bllBase.String(item[Reports.StringTable.GetText(257344)], true),
                                                                              CEXCLUDESTT = bllBase.String(item[Reports.StringTable.GetText(525666)], true),
                                                                              NSELECTFORCB = bllBase.Double(item[Reports.StringTable.GetText(525689)]),
                                                                              NGSBRKLESSSTTST = bllBase.Double(item[Reports.StringTable.GetText(525714)]),
                                                                              CPAYMENTRECEIPT = bllBase.String(item[Reports.StringTable.GetText(525745)], true),
                                                                              CVOUCHERNUMBER = bllBase.String(item[Reports.StringTable.GetText(131879)], true),
                                                                              CBRCODE = bllBase.String(item[Reports.StringTable.GetText(131578)], true),
                                                                              NSAUDATYPE = bllBase.Double(item[Reports.StringTable.GetText(525776)]),
                                                                              CDEALERCODE = bllBase.String(item[Reports.StringTable.GetText(193145)], true),
                                                                              CTEAMLEADER = bllBase.String(item[Reports.StringTable.GetText(193513)], true),
                                                                              CINTRODUCERCODE = bllBase.String(item[Reports.StringTable.GetText(193536)], true),
                                                                              CISINCODE = bllBase.String(item[Reports.StringTable.GetText(204532)], true),
                                                                              NTOTALTURNOVER = bllBase.Double(item[Reports.StringTable.GetText(525226)]),
                                                                              NCESSCHARGES = bllBase.Double(item[Reports.StringTable.GetText(525284)]),
                                                                              NKKCESSCHARGES = bllBase.Double(item[Reports.StringTable.GetText(525309)]),
                                                                              CRELATIONSHIPCODE = bllBase.String(item[Reports.StringTable.GetText(193567)], true),
                                                                              CSUBFAMILY = bllBase.String(item[Reports.StringTable.GetText(193492)], true),
                                                                              CUSERDEFINED = BLLConverter.GetString(item, Reports.StringTable.GetText(525797)),
                                                                              CUSERDEFINED1 = BLLConverter.GetString(item, Reports.StringTable.GetText(525822)),
                                                                              CUCCCLIENTCATEGORY = BLLConverter.GetString(item, Reports.StringTable.GetText(228206)),
                                                                              NCGSTCHARGES = bllBase.Double(item[Reports.StringTable.GetText(524991)]),
                                                                              NIGSTCHARGES = bllBase.Double(item[Reports.StringTable.GetText(525041)]),
                                                                              NSGSTCHARGES = bllBase.Double(item[Reports.StringTable.GetText(525016)]),
                                                                              NUGSTCHARGES = bllBase.Double(item[Reports.StringTable.GetText(525066)]),
                                                                              cIrnnumber = BLLConverter.GetString(item, Reports.StringTable.GetText(1211789)),
                                                                              dIrndate = BLLConverter.GetDateTime(item, Reports.StringTable.GetText(1211810)),
                                                                              CLASTTRADETIME = BLLConverter.GetString(item, Reports.StringTable.GetText(1211827)),
                                                                              CFIRSTTRADETIME = BLLConverter.GetString(item, Reports.StringTable.GetText(1211856)),
                                                                              CINVOICENUMBER = bllBase.String(item[Reports.StringTable.GetText(525255)], true),
                                                                              NSERVICE = bllBase.Double(item[Reports.StringTable.GetText(286277)]),

                                                                          }).ToList()) : (new List<ModContractRegSC>());
            }
            finally
            {
            }
        }
    }
}
