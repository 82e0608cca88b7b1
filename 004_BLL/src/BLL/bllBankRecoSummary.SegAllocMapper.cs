/*
 * Turns one DataRow into a ModSegAlloc object, as one of the row-mapping helpers that
 * bllBankRecoSummary keeps in its private nested RowMappers class. RowMappers is private inside
 * bllBankRecoSummary, so only that class's code can call MapSegAlloc. Because both classes are
 * partial, other parts of them may hold more mappers and the code that supplies the rows. The
 * method keeps no state between calls: each call reads only the row it is given and returns a
 * fresh object, so rows can be mapped in any order. Column lookup and value conversion are left to
 * BLLConverter, keyed by members of ModSegAlloc.EnumDataKey rather than by column strings written
 * here.
 */
using System.Data;
using Model;
using DAL;
using System.Data;
using BLL;
namespace BLL
{
    public partial class bllBankRecoSummary:BllDisposable
    {
        private sealed partial class RowMappers
        {
            /// <summary>
            /// Returns a new ModSegAlloc whose properties are filled one by one from the same row.
            /// Each property is paired with the EnumDataKey member of the same name, so under this
            /// pattern a new column needs a member in that enum, a property on ModSegAlloc and a
            /// line here. A property left out of the initializer keeps whatever default ModSegAlloc
            /// gives it. Eight amounts, from NALLOCATIONAMOUNT through NSTOCKWITHTM, are read with
            /// GetDouble, and every other property with GetString. What a missing column or a
            /// DBNull value turns into depends on BLLConverter.
            /// </summary>
            internal ModSegAlloc MapSegAlloc(DataRow row)
            {
                // The object initializer runs the constructor first and then assigns the
                // properties in the order listed, top to bottom. NUPDOWNFLAG, F5 and F6 also go
                // through GetString, so they hold text, even though NUPDOWNFLAG starts with the
                // same N as the numeric amounts. To make one of them a number, switch its call to
                // GetDouble and change its property type on ModSegAlloc at the same time.
                return new ModSegAlloc
                {

                    CDATE = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CDATE),
                    CSEGMENT = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CSEGMENT),
                    CCMPANNO = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CCMPANNO),
                    CTMPANNO = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CTMPANNO),
                    CMEMBERSHIPCODE = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CMEMBERSHIPCODE),
                    CFUTURESCLEARINGCODE = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CFUTURESCLEARINGCODE),
                    CPCODE = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CPCODE),
                    CTERMCODE = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CTERMCODE),
                    CLIENTTYPE = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CLIENTTYPE),
                    NALLOCATIONAMOUNT = BLLConverter.GetDouble(row, ModSegAlloc.EnumDataKey.NALLOCATIONAMOUNT),
                    NLEDCLEARBAL = BLLConverter.GetDouble(row, ModSegAlloc.EnumDataKey.NLEDCLEARBAL),
                    NSTOCKCASH = BLLConverter.GetDouble(row, ModSegAlloc.EnumDataKey.NSTOCKCASH),
                    NSTOCKNONCASH = BLLConverter.GetDouble(row, ModSegAlloc.EnumDataKey.NSTOCKNONCASH),
                    NUNAPROVEDSTOCK = BLLConverter.GetDouble(row, ModSegAlloc.EnumDataKey.NUNAPROVEDSTOCK),
                    NCASHCMCC = BLLConverter.GetDouble(row, ModSegAlloc.EnumDataKey.NCASHCMCC),
                    NFDRBGCMCC = BLLConverter.GetDouble(row, ModSegAlloc.EnumDataKey.NFDRBGCMCC),
                    NSTOCKWITHTM = BLLConverter.GetDouble(row, ModSegAlloc.EnumDataKey.NSTOCKWITHTM),
                    F5 = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.F5),
                    F6 = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.F6),
                    NUPDOWNFLAG = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.NUPDOWNFLAG),
                    CCLIENTCODE = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CCLIENTCODE),
                    CCLIENTNAME = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CCLIENTNAME),
                    CFAMILYCODE = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CFAMILYCODE),
                    CBRANCHCODE=BLLConverter.GetString(row, ModSegAlloc .EnumDataKey.CBRANCHCODE),
                    CDEALERCODE = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CDEALERCODE),
                    CTEAMLEADER = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CTEAMLEADER),
                    CINTRODUCERCODE=BLLConverter.GetString(row, ModSegAlloc .EnumDataKey.CINTRODUCERCODE),
                     CRELATIONSHIPCODE=BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CRELATIONSHIPCODE),
                     CSUBFAMILY=BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CSUBFAMILY),
                    CREGIONCODE =BLLConverter.GetString(row,ModSegAlloc.EnumDataKey.CREGIONCODE),
                    CREGIONNAME = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CREGIONNAME),
                    CZONALCODE = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CZONALCODE),
                    CZONALNAME = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CZONALNAME),
                    CBRANCHNAME = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CBRANCHNAME),
                    CFAMILYNAME = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CFAMILYNAME),
                    CSUBFAMILYNAME=BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CSUBFAMILYNAME),
                    CDEALERNAME = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CDEALERNAME),
                    CTEAMLEADERNAME = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CTEAMLEADERNAME),
                    CINTRODUCERNAME = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CINTRODUCERNAME),
                    CRELATIONSHIPNAME = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CRELATIONSHIPNAME),
                    CNATIONALHEADCODE = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CNATIONALHEADCODE),
                    CNATIONALHEADNAME = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CNATIONALHEADNAME),
                    CREGIONALHEADCODE = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CREGIONALHEADCODE),
                    CREGIONALHEADNAME = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CREGIONALHEADNAME),
                    CREGIONALMANAGERCODE = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CREGIONALMANAGERCODE),
                    CREGIONALMANAGERNAME = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CREGIONALMANAGERNAME),
                    CAREAMANAGERCODE = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CAREAMANAGERCODE),
                    CAREAMANAGERNAME = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CAREAMANAGERNAME),
                    CBRANCHMANAGERCODE = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CBRANCHMANAGERCODE),
                    CBRANCHMANAGERNAME = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CBRANCHMANAGERNAME),
                    CCLUSTERHEADCODE = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CCLUSTERHEADCODE),
                    CCLUSTERHEADNAME = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CCLUSTERHEADNAME),
                    CTEAMMANAGERCODE = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CTEAMMANAGERCODE),
                    CTEAMMANAGERNAME = BLLConverter.GetString(row, ModSegAlloc.EnumDataKey.CTEAMMANAGERNAME),
                };
            }
        }
    
    }

}
