/*
 * Loads three report row sets for one process identifier by running a stored procedure in the
 * Fn4_Marginseq database and turning each returned row into a typed model. The three methods share
 * one pattern: they send the same six parameters through the class's dalHelper, with only
 * PROCESSID coming from the caller, then map columns by name, with text through bllBase.String and
 * numbers through bllBase.Double. They share no state with each other and need no particular call
 * order; each call is its own database round trip. All three rowsets carry the same client and
 * hierarchy text columns and differ only in their numeric columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class bllBillSummary : BllDisposable
    {
        /// <summary>
        /// Returns one SEBIMTFNormalStock per row that SP_SEBIMTF_BILL_NORMALSTOCK returns for the
        /// given process identifier. The result is built eagerly by ToList, so the whole result set
        /// is read and converted before the method returns. A procedure that returns no rows gives
        /// an empty list rather than null. Apart from the shared client, hierarchy and scrip text,
        /// this rowset's numbers are market rate, quantity, valuation factor, collateral, ELM rate,
        /// NTTIMES and a non-collateral figure.
        /// </summary>
        public List<Model.SEBIMTFNormalStock> SEBIMTFNormalStock(string dt)
        {
            // EXCHANGE, SEGMENT, PROCESS_INIT, RMS_PROCESSID and UCC are fixed literals here; only
            // dt varies. So a call with dt = "X" sends PROCESSID = "X", EXCHANGE = "NSE", SEGMENT
            // = "CM", PROCESS_INIT = 1, RMS_PROCESSID = "0" and an empty UCC. Every column named
            // in the initializer below must be in the procedure's result set. DataRow's string
            // indexer throws ArgumentException for an unknown column, so a renamed or dropped
            // column fails the whole call instead of leaving one field empty. Columns the
            // procedure adds but the mapping doesn't name are ignored.
            return dalHelper.DataTable("Fn4_Marginseq.dbo.[SP_SEBIMTF_BILL_NORMALSTOCK]",
             dalHelper.CreateParameter("EXCHANGE", "NSE"),
            dalHelper.CreateParameter("SEGMENT", "CM"),
            dalHelper.CreateParameter("PROCESSID", dt),
            dalHelper.CreateParameter("PROCESS_INIT", 1),
            dalHelper.CreateParameter("RMS_PROCESSID", "0"),
            dalHelper.CreateParameter("UCC", "")
            
            ).AsEnumerable().Select(dr => new Model.SEBIMTFNormalStock
            {

                CCLIENTCODE = bllBase.String(dr["CCLIENTCODE"], true),
                CCLIENTNAME = bllBase.String(dr["CCLIENTNAME"], true),
                CBRANCHCODE = bllBase.String(dr["CBRANCHCODE"], true),
                CFAMILY = bllBase.String(dr["CFAMILY"], true),
                CTERMCODE = bllBase.String(dr["CTERMCODE"], true),
                CSUBFAMILY = bllBase.String(dr["CSUBFAMILY"], true),
                CDEALERCODE = bllBase.String(dr["CDEALERCODE"], true),
                CTEAMLEADER = bllBase.String(dr["CTEAMLEADER"], true),
                CINTRODUCERCODE = bllBase.String(dr["CINTRODUCERCODE"], true),
                CRELATIONSHIPCODE = bllBase.String(dr["CRELATIONSHIPCODE"], true),
                CREGIONCODE = bllBase.String(dr["CREGIONCODE"], true),
                CREGIONNAME = bllBase.String(dr["CREGIONNAME"], true),
                CZONALCODE = bllBase.String(dr["CZONALCODE"], true),
                CZONALNAME = bllBase.String(dr["CZONALNAME"], true),
                CBRANCHNAME = bllBase.String(dr["CBRANCHNAME"], true),
                CFAMILYNAME = bllBase.String(dr["CFAMILYNAME"], true),
                CSUBFAMILYNAME = bllBase.String(dr["CSUBFAMILYNAME"], true),
                CDEALERNAME = bllBase.String(dr["CDEALERNAME"], true),
                CTEAMLEADERNAME = bllBase.String(dr["CTEAMLEADERNAME"], true),
                CINTRODUCERNAME = bllBase.String(dr["CINTRODUCERNAME"], true),
                CRELATIONSHIPNAME = bllBase.String(dr["CRELATIONSHIPNAME"], true),
                CNATIONALHEADCODE = bllBase.String(dr["CNATIONALHEADCODE"], true),
                CNATIONALHEADNAME = bllBase.String(dr["CNATIONALHEADNAME"], true),
                CREGIONALHEADCODE = bllBase.String(dr["CREGIONALHEADCODE"], true),
                CREGIONALHEADNAME = bllBase.String(dr["CREGIONALHEADNAME"], true),
                CREGIONALMANAGERCODE = bllBase.String(dr["CREGIONALMANAGERCODE"], true),
                CREGIONALMANAGERNAME = bllBase.String(dr["CREGIONALMANAGERNAME"], true),
                CAREAMANAGERCODE = bllBase.String(dr["CAREAMANAGERCODE"], true),
                CAREAMANAGERNAME = bllBase.String(dr["CAREAMANAGERNAME"], true),
                CBRANCHMANAGERCODE = bllBase.String(dr["CBRANCHMANAGERCODE"], true),
                CBRANCHMANAGERNAME = bllBase.String(dr["CBRANCHMANAGERNAME"], true),
                CCLUSTERHEADCODE = bllBase.String(dr["CCLUSTERHEADCODE"], true),
                CCLUSTERHEADNAME = bllBase.String(dr["CCLUSTERHEADNAME"], true),
                CTEAMMANAGERCODE = bllBase.String(dr["CTEAMMANAGERCODE"], true),
                CTEAMMANAGERNAME = bllBase.String(dr["CTEAMMANAGERNAME"], true),
                CSCRIPCODE = bllBase.String(dr["CSCRIPCODE"], true),
                CSCRIPNAME = bllBase.String(dr["CSCRIPNAME"], true),
                NMARKETRATE = bllBase.Double(dr["NMARKETRATE"]),
                NQUANTITY = bllBase.Double(dr["NQUANTITY"]),
                NVALFACTOR = bllBase.Double(dr["NVALFACTOR"]),
                NCOLLATERAL = bllBase.Double(dr["NCOLLATERAL"]),
                NELMRATE = bllBase.Double(dr["NELMRATE"]),
                NTTIMES = bllBase.Double(dr["NTTIMES"]),
                NNONCOLLATERAL = bllBase.Double(dr["NNONCOLLATERAL"])
            }).ToList();
        }

        /// <summary>
        /// Returns one SEBIMTFCollateral per row of SP_SEBIMTF_BILL_COLLATERAL for the given
        /// process identifier. Its parameters and text mapping match SEBIMTFNormalStock exactly.
        /// The numbers differ: this rowset drops the non-collateral figure and adds separate stock
        /// and FD collateral columns next to the overall collateral value. An empty result gives an
        /// empty list.
        /// </summary>
        public List<Model.SEBIMTFCollateral> SEBIMTFCollateral(string dt)
        {
            // Sends the same six parameters, in the same order and with the same fixed values, as
            // the other two loaders, so a change to the exchange, segment or initialisation flag
            // has to be made in all three places to keep the reports consistent. Every listed
            // column, including NSTOCKCOLLATERAL and NFDCOLLATERAL, must be present or the row
            // indexer throws. Numeric columns go through bllBase.Double, so each of these fields
            // ends up as a double whatever SQL numeric type the procedure returns.
            return dalHelper.DataTable("Fn4_Marginseq.dbo.[SP_SEBIMTF_BILL_COLLATERAL]",
             dalHelper.CreateParameter("EXCHANGE", "NSE"),
            dalHelper.CreateParameter("SEGMENT", "CM"),
            dalHelper.CreateParameter("PROCESSID", dt),
            dalHelper.CreateParameter("PROCESS_INIT", 1),
            dalHelper.CreateParameter("RMS_PROCESSID", "0"),
            dalHelper.CreateParameter("UCC", "")
            
            ).AsEnumerable().Select(dr => new Model.SEBIMTFCollateral
            {

                CCLIENTCODE = bllBase.String(dr["CCLIENTCODE"], true),
                CCLIENTNAME = bllBase.String(dr["CCLIENTNAME"], true),
                CBRANCHCODE = bllBase.String(dr["CBRANCHCODE"], true),
                CFAMILY = bllBase.String(dr["CFAMILY"], true),
                CTERMCODE = bllBase.String(dr["CTERMCODE"], true),
                CSUBFAMILY = bllBase.String(dr["CSUBFAMILY"], true),
                CDEALERCODE = bllBase.String(dr["CDEALERCODE"], true),
                CTEAMLEADER = bllBase.String(dr["CTEAMLEADER"], true),
                CINTRODUCERCODE = bllBase.String(dr["CINTRODUCERCODE"], true),
                CRELATIONSHIPCODE = bllBase.String(dr["CRELATIONSHIPCODE"], true),
                CREGIONCODE = bllBase.String(dr["CREGIONCODE"], true),
                CREGIONNAME = bllBase.String(dr["CREGIONNAME"], true),
                CZONALCODE = bllBase.String(dr["CZONALCODE"], true),
                CZONALNAME = bllBase.String(dr["CZONALNAME"], true),
                CBRANCHNAME = bllBase.String(dr["CBRANCHNAME"], true),
                CFAMILYNAME = bllBase.String(dr["CFAMILYNAME"], true),
                CSUBFAMILYNAME = bllBase.String(dr["CSUBFAMILYNAME"], true),
                CDEALERNAME = bllBase.String(dr["CDEALERNAME"], true),
                CTEAMLEADERNAME = bllBase.String(dr["CTEAMLEADERNAME"], true),
                CINTRODUCERNAME = bllBase.String(dr["CINTRODUCERNAME"], true),
                CRELATIONSHIPNAME = bllBase.String(dr["CRELATIONSHIPNAME"], true),
                CNATIONALHEADCODE = bllBase.String(dr["CNATIONALHEADCODE"], true),
                CNATIONALHEADNAME = bllBase.String(dr["CNATIONALHEADNAME"], true),
                CREGIONALHEADCODE = bllBase.String(dr["CREGIONALHEADCODE"], true),
                CREGIONALHEADNAME = bllBase.String(dr["CREGIONALHEADNAME"], true),
                CREGIONALMANAGERCODE = bllBase.String(dr["CREGIONALMANAGERCODE"], true),
                CREGIONALMANAGERNAME = bllBase.String(dr["CREGIONALMANAGERNAME"], true),
                CAREAMANAGERCODE = bllBase.String(dr["CAREAMANAGERCODE"], true),
                CAREAMANAGERNAME = bllBase.String(dr["CAREAMANAGERNAME"], true),
                CBRANCHMANAGERCODE = bllBase.String(dr["CBRANCHMANAGERCODE"], true),
                CBRANCHMANAGERNAME = bllBase.String(dr["CBRANCHMANAGERNAME"], true),
                CCLUSTERHEADCODE = bllBase.String(dr["CCLUSTERHEADCODE"], true),
                CCLUSTERHEADNAME = bllBase.String(dr["CCLUSTERHEADNAME"], true),
                CTEAMMANAGERCODE = bllBase.String(dr["CTEAMMANAGERCODE"], true),
                CTEAMMANAGERNAME = bllBase.String(dr["CTEAMMANAGERNAME"], true),
                CSCRIPCODE = bllBase.String(dr["CSCRIPCODE"], true),
                CSCRIPNAME = bllBase.String(dr["CSCRIPNAME"], true),
                NMARKETRATE = bllBase.Double(dr["NMARKETRATE"]),
                NQUANTITY = bllBase.Double(dr["NQUANTITY"]),
                NVALFACTOR = bllBase.Double(dr["NVALFACTOR"]),
                NCOLLATERAL = bllBase.Double(dr["NCOLLATERAL"]),
                NSTOCKCOLLATERAL = bllBase.Double(dr["NSTOCKCOLLATERAL"]),
                NELMRATE = bllBase.Double(dr["NELMRATE"]),
                NTTIMES = bllBase.Double(dr["NTTIMES"]),
                NFDCOLLATERAL  = bllBase.Double(dr["NFDCOLLATERAL"])
            }).ToList();
        }

        /// <summary>
        /// Returns one SEBIMTFFundedStock per row of SP_SEBIMTF_BILL_FUNDEDSTOCK for the given
        /// process identifier. It carries the same client, hierarchy and scrip text columns as the
        /// other two loaders. Its numbers are different: it has no market rate, quantity, valuation
        /// factor or collateral, and instead reads funded stock, NOSSTOCK, NOSSTOCKAVG and a VAR
        /// margin value. The list is fully materialised before it is returned, and an empty result
        /// gives an empty list.
        /// </summary>
        public List<Model.SEBIMTFFundedStock> SEBIMTFFundedStock(string dt)
        {
            // Uses the same fixed parameter set as the other loaders, with dt passed through
            // unchanged as PROCESSID. The mapping needs the four numeric columns NFUNDEDSTOCK,
            // NOSSTOCK, NOSSTOCKAVG and NVARMARGIN, plus every text column, to be in the result
            // set; if any one is missing, the DataRow indexer throws and no list is returned. Each
            // text value goes through bllBase.String with the same second argument of true that
            // the other two methods pass, so all three reports receive identically treated text
            // fields.
            return dalHelper.DataTable("Fn4_Marginseq.dbo.[SP_SEBIMTF_BILL_FUNDEDSTOCK]",
             dalHelper.CreateParameter("EXCHANGE", "NSE"),
            dalHelper.CreateParameter("SEGMENT", "CM"),
            dalHelper.CreateParameter("PROCESSID", dt),
            dalHelper.CreateParameter("PROCESS_INIT", 1),
            dalHelper.CreateParameter("RMS_PROCESSID", "0"),
            dalHelper.CreateParameter("UCC", "")
            
            ).AsEnumerable().Select(dr => new Model.SEBIMTFFundedStock
            {

                CCLIENTCODE = bllBase.String(dr["CCLIENTCODE"], true),
                CCLIENTNAME = bllBase.String(dr["CCLIENTNAME"], true),
                CBRANCHCODE = bllBase.String(dr["CBRANCHCODE"], true),
                CFAMILY = bllBase.String(dr["CFAMILY"], true),
                CTERMCODE = bllBase.String(dr["CTERMCODE"], true),
                CSUBFAMILY = bllBase.String(dr["CSUBFAMILY"], true),
                CDEALERCODE = bllBase.String(dr["CDEALERCODE"], true),
                CTEAMLEADER = bllBase.String(dr["CTEAMLEADER"], true),
                CINTRODUCERCODE = bllBase.String(dr["CINTRODUCERCODE"], true),
                CRELATIONSHIPCODE = bllBase.String(dr["CRELATIONSHIPCODE"], true),
                CREGIONCODE = bllBase.String(dr["CREGIONCODE"], true),
                CREGIONNAME = bllBase.String(dr["CREGIONNAME"], true),
                CZONALCODE = bllBase.String(dr["CZONALCODE"], true),
                CZONALNAME = bllBase.String(dr["CZONALNAME"], true),
                CBRANCHNAME = bllBase.String(dr["CBRANCHNAME"], true),
                CFAMILYNAME = bllBase.String(dr["CFAMILYNAME"], true),
                CSUBFAMILYNAME = bllBase.String(dr["CSUBFAMILYNAME"], true),
                CDEALERNAME = bllBase.String(dr["CDEALERNAME"], true),
                CTEAMLEADERNAME = bllBase.String(dr["CTEAMLEADERNAME"], true),
                CINTRODUCERNAME = bllBase.String(dr["CINTRODUCERNAME"], true),
                CRELATIONSHIPNAME = bllBase.String(dr["CRELATIONSHIPNAME"], true),
                CNATIONALHEADCODE = bllBase.String(dr["CNATIONALHEADCODE"], true),
                CNATIONALHEADNAME = bllBase.String(dr["CNATIONALHEADNAME"], true),
                CREGIONALHEADCODE = bllBase.String(dr["CREGIONALHEADCODE"], true),
                CREGIONALHEADNAME = bllBase.String(dr["CREGIONALHEADNAME"], true),
                CREGIONALMANAGERCODE = bllBase.String(dr["CREGIONALMANAGERCODE"], true),
                CREGIONALMANAGERNAME = bllBase.String(dr["CREGIONALMANAGERNAME"], true),
                CAREAMANAGERCODE = bllBase.String(dr["CAREAMANAGERCODE"], true),
                CAREAMANAGERNAME = bllBase.String(dr["CAREAMANAGERNAME"], true),
                CBRANCHMANAGERCODE = bllBase.String(dr["CBRANCHMANAGERCODE"], true),
                CBRANCHMANAGERNAME = bllBase.String(dr["CBRANCHMANAGERNAME"], true),
                CCLUSTERHEADCODE = bllBase.String(dr["CCLUSTERHEADCODE"], true),
                CCLUSTERHEADNAME = bllBase.String(dr["CCLUSTERHEADNAME"], true),
                CTEAMMANAGERCODE = bllBase.String(dr["CTEAMMANAGERCODE"], true),
                CTEAMMANAGERNAME = bllBase.String(dr["CTEAMMANAGERNAME"], true),
                CSCRIPCODE = bllBase.String(dr["CSCRIPCODE"], true),
                CSCRIPNAME = bllBase.String(dr["CSCRIPNAME"], true),
                NFUNDEDSTOCK = bllBase.Double(dr["NFUNDEDSTOCK"]),
                NOSSTOCK = bllBase.Double(dr["NOSSTOCK"]),
                NOSSTOCKAVG = bllBase.Double(dr["NOSSTOCKAVG"]),
                NVARMARGIN = bllBase.Double(dr["NVARMARGIN"])
            }).ToList();
        }
    }
    }
