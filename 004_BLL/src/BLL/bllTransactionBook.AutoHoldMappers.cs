/*
 * Turns single DataRow records into model objects for two kinds of result rows, one shaped as
 * getotpnonconfirmationsqoff and one as ModAutoholdsettlSC, which has a plain and a wider shortage
 * variant. Each mapper builds one object per call from one row and holds no state between calls.
 * The column keys come from the varname holder returned by var.getvar, and the typed reads go
 * through BLLConverter's GetString, GetInt32, GetInt64 and GetDouble helpers. The caller chooses
 * the mapper that fits the columns its row carries, because each mapper asks for a different set
 * of keys.
 */
using System.Data;
using System.Data.SqlClient;
using DAL;

namespace BLL
{
    public partial class bllTransactionBook : BllDisposable
    {
        private sealed partial class DelegateCache
        {
            /// <summary>
            /// Builds one getotpnonconfirmationsqoff from a row. The client, scrip and hierarchy
            /// codes are read as strings. The position quantities (opening, today's purchase, the
            /// position named Tdaypluspos, the non-confirmed quantity and the square-off quantity)
            /// are read as 64-bit integers. The purchase value is read as a double and the
            /// settlement number as a 32-bit integer.
            /// </summary>
            internal Model.getotpnonconfirmationsqoff MapOtpNonConfirmation(DataRow drA)
            {
                // The members of A act as the keys passed to BLLConverter, so a member renamed in
                // varname changes which column every mapper in this class reads.
                varname A = var.getvar;
                // ROWSTATE is the one field taken straight from A and not read from drA, so it
                // does not vary from row to row. NSETTLEMENT reads the NSETTLEMENTNO key, and
                // CBOOKTYPECODE reads the CBOOKTYPE key, not a CBOOKTYPECODE key.
                return new Model.getotpnonconfirmationsqoff
                {
                    ROWSTATE = A.ROWSTATE,
                    cClientcode = BLLConverter.GetString(drA, A.cClientcode),
                    cClientname = BLLConverter.GetString(drA, A.cClientname),
                    cScripcode = BLLConverter.GetString(drA, A.cScripcode),
                    cScripname = BLLConverter.GetString(drA, A.cScripname),
                    cBrcode = BLLConverter.GetString(drA, A.cBrcode),
                    cFamily = BLLConverter.GetString(drA, A.cFamily),
                    cSubfamily = BLLConverter.GetString(drA, A.cSubfamily),
                    cSubcode = BLLConverter.GetString(drA, A.cSubcode),
                    ctermcode = BLLConverter.GetString(drA, A.ctermcode),
                    cDealercode = BLLConverter.GetString(drA, A.cDealercode),
                    cIntroducercode = BLLConverter.GetString(drA, A.cIntroducercode),
                    cTeamleader = BLLConverter.GetString(drA, A.cTeamleader),
                    cRelationshipcode = BLLConverter.GetString(drA, A.cRelationshipcode),
                    cNSesymbol = BLLConverter.GetString(drA, A.cNSesymbol),
                    cNSeseries = BLLConverter.GetString(drA, A.cNSeseries),
                    cBsestkcode = BLLConverter.GetString(drA, A.cBsestkcode),
                    nOpening = BLLConverter.GetInt64(drA, A.nOpening),
                    nTdaypurch = BLLConverter.GetInt64(drA, A.nTdaypurch),
                    nTdaypluspos = BLLConverter.GetInt64(drA, A.nTdaypluspos),
                    nOtpnonconfqty = BLLConverter.GetInt64(drA, A.nOtpnonconfqty),
                    nSQoffqty = BLLConverter.GetInt64(drA, A.nSQoffqty),
                    nTdaypurchvalue = BLLConverter.GetDouble(drA, A.nTdaypurchvalue),
                    NSETTLEMENT = BLLConverter.GetInt32(drA, A.NSETTLEMENTNO),
                    CEXCHCODE = BLLConverter.GetString(drA, A.CEXCHCODE),
                    CBOOKTYPECODE = BLLConverter.GetString(drA, A.CBOOKTYPE)
                };
            }

            /// <summary>
            /// Builds the plain ModAutoholdsettlSC from a row. It covers the client, exchange,
            /// scrip and book type, the settlement number, the product code, the quantities and the
            /// depository and power-of-attorney fields, but none of the branch or management
            /// hierarchy fields.
            /// </summary>
            internal Model.ModAutoholdsettlSC MapAutoHoldSettlement(DataRow drA)
            {
                // It uses the same varname holder as the other mappers, so the key names are
                // shared with them.
                varname A = var.getvar;
                // CBENDPCODE and CBENDPID are filled from the keys CBEPNCODE and CBEPNID, whose
                // spelling differs from the property names, so a search by property name will not
                // find these columns. All the quantity fields (NPURDELQTY, the three sale
                // quantities, NRETAINQTY and TOTALSALE) are read as doubles, while the settlement
                // number and product code are read as 32-bit integers.
                return new Model.ModAutoholdsettlSC
                {
                    CCLIENTCODE = BLLConverter.GetString(drA, A.CCLIENTCODE),
                    CCLIENTNAME = BLLConverter.GetString(drA, A.CCLIENTNAME),
                    CEXCHCODE = BLLConverter.GetString(drA, A.CEXCHCODE),
                    CSCRIPCODE = BLLConverter.GetString(drA, A.CSCRIPCODE),
                    CSCRIPNAME = BLLConverter.GetString(drA, A.CSCRIPNAME),
                    CBOOKTYPE = BLLConverter.GetString(drA, A.CBOOKTYPE),
                    CBOOKTYPECODE = BLLConverter.GetString(drA, A.CBOOKTYPECODE),
                    NSETTLEMENT = BLLConverter.GetInt32(drA, A.NSETTLEMENTNO),
                    NPRODUCTCODE = BLLConverter.GetInt32(drA, A.NPRODUCTCODE),
                    NPURDELQTY = BLLConverter.GetDouble(drA, A.NPURDELQTY),
                    CBENDPCODE = BLLConverter.GetString(drA, A.CBEPNCODE),
                    CBENDPID = BLLConverter.GetString(drA, A.CBEPNID),
                    CGIVDEPOSITORY = BLLConverter.GetString(drA, A.CGIVDEPOSITORY),
                    NSALEQTY1 = BLLConverter.GetDouble(drA, A.NSALEQTY1),
                    NSALEQTY2 = BLLConverter.GetDouble(drA, A.NSALEQTY2),
                    NSALEQTY3 = BLLConverter.GetDouble(drA, A.NSALEQTY3),
                    NRETAINQTY = BLLConverter.GetDouble(drA, A.NRETAINQTY),
                    TOTALSALE = BLLConverter.GetDouble(drA, A.TOTALSALE),
                    cPowerofattorney = BLLConverter.GetString(drA, A.cPowerofattorney),

                };
            }

            /// <summary>
            /// Builds the same ModAutoholdsettlSC type but for rows that also carry shortage and
            /// hierarchy columns. It adds NACTUALRETAIN and NSHORTAGE plus branch, dealer, family,
            /// region, zone and manager codes and names. It leaves out CBENDPCODE, CBENDPID,
            /// CGIVDEPOSITORY and cPowerofattorney, so those properties are never set here and keep
            /// whatever value the model gives them.
            /// </summary>
            internal Model.ModAutoholdsettlSC MapAutoHoldSettlementWithShortage(DataRow drA)
            {
                // The key holder is looked up again for this call, just as in the other two
                // mappers.
                varname A = var.getvar;
                // Some columns fill two properties each. A.cRelationshipname fills both
                // CRELATIONSHIPNAME and Crelationshipname, and A.cTeamleadername fills both
                // CTEAMLEADERNAME and Cteamleadername, so each pair always holds the same value.
                // Cteammanagername reads the key spelled cTeamManagarername, and NACTUALRETAIN
                // reads the mixed-case key NActualRetain.
                return new Model.ModAutoholdsettlSC
                {
                    CCLIENTCODE = BLLConverter.GetString(drA, A.CCLIENTCODE),
                    CCLIENTNAME = BLLConverter.GetString(drA, A.CCLIENTNAME),
                    CEXCHCODE = BLLConverter.GetString(drA, A.CEXCHCODE),
                    CSCRIPCODE = BLLConverter.GetString(drA, A.CSCRIPCODE),
                    CSCRIPNAME = BLLConverter.GetString(drA, A.CSCRIPNAME),
                    CBOOKTYPE = BLLConverter.GetString(drA, A.CBOOKTYPE),
                    CBOOKTYPECODE = BLLConverter.GetString(drA, A.CBOOKTYPECODE),
                    NSETTLEMENT = BLLConverter.GetInt32(drA, A.NSETTLEMENTNO),
                    NPRODUCTCODE = BLLConverter.GetInt32(drA, A.NPRODUCTCODE),
                    NPURDELQTY = BLLConverter.GetDouble(drA, A.NPURDELQTY),
                    NSALEQTY1 = BLLConverter.GetDouble(drA, A.NSALEQTY1),
                    NSALEQTY2 = BLLConverter.GetDouble(drA, A.NSALEQTY2),
                    NSALEQTY3 = BLLConverter.GetDouble(drA, A.NSALEQTY3),
                    NRETAINQTY = BLLConverter.GetDouble(drA, A.NRETAINQTY),
                    TOTALSALE = BLLConverter.GetDouble(drA, A.TOTALSALE),
                    NACTUALRETAIN = BLLConverter.GetDouble(drA, A.NActualRetain),
                    NSHORTAGE = BLLConverter.GetDouble(drA, A.NSHORTAGE),
                    CBRANCHCODE = BLLConverter.GetString(drA, A.CBRANCHCODE),
                    CBRANCHNAME = BLLConverter.GetString(drA, A.CBRANCHNAME),
                    CDEALERCODE = BLLConverter.GetString(drA, A.CDEALERCODE),
                    CINTRODUCERCODE = BLLConverter.GetString(drA, A.CINTRODUCERCODE),
                    CRELATIONSHIPNAME = BLLConverter.GetString(drA, A.cRelationshipname),
                    CFAMILYCODE = BLLConverter.GetString(drA, A.CFAMILYCODE),
                    CTEAMLEADERCODE = BLLConverter.GetString(drA, A.cTeamleadercode),
                    CTEAMLEADERNAME = BLLConverter.GetString(drA, A.cTeamleadername),
                    CTERMINALCODE = BLLConverter.GetString(drA, A.cTerMinalCode),
                    CSUBCODE = BLLConverter.GetString(drA, A.CSUBCODE),
                    Cfamilyname = BLLConverter.GetString(drA, A.cFamilyname),
                    Csubfamilyname = BLLConverter.GetString(drA, A.cSubfamilyname),
                    Cdealername = BLLConverter.GetString(drA, A.cDealername),
                    Cteamleadername = BLLConverter.GetString(drA, A.cTeamleadername),
                    Cintroducername = BLLConverter.GetString(drA, A.cIntroducername),
                    Crelationshipname = BLLConverter.GetString(drA, A.cRelationshipname),
                    Cnationalheadcode = BLLConverter.GetString(drA, A.cNationalheadcode),
                    Cnationalheadname = BLLConverter.GetString(drA, A.cNationalheadname),
                    Cregionalheadcode = BLLConverter.GetString(drA, A.cRegionalheadcode),
                    Cregionalheadname = BLLConverter.GetString(drA, A.cRegionalheadname),
                    Cregionalmanagercode = BLLConverter.GetString(drA, A.cRegionalmanagercode),
                    Cregionalmanagername = BLLConverter.GetString(drA, A.cRegionalmanagername),
                    Careamanagercode = BLLConverter.GetString(drA, A.cAreamanagercode),
                    Careamanagername = BLLConverter.GetString(drA, A.cAreamanagername),
                    Cbranchmanagercode = BLLConverter.GetString(drA, A.cBranchmanagercode),
                    Cbranchmanagername = BLLConverter.GetString(drA, A.cBranchmanagername),
                    Cclusterheadcode = BLLConverter.GetString(drA, A.cClusterheadcode),
                    Cclusterheadname = BLLConverter.GetString(drA, A.cClusterheadname),
                    Cteammanagercode = BLLConverter.GetString(drA, A.cTeamManagercode),
                    Cteammanagername = BLLConverter.GetString(drA, A.cTeamManagarername),
                    CROCODE = BLLConverter.GetString(drA, A.CROCODE),
                    CZOCODE = BLLConverter.GetString(drA, A.CZOCODE),
                    CRONAME = BLLConverter.GetString(drA, A.CRONAME),
                    CZONAME = BLLConverter.GetString(drA, A.CZONAME),
                };
            }
        }
    }
}
