/*
 * Converts one DataRow at a time into one of three model objects, reading each column through a
 * BLLConverter helper picked by the property's type, with the column name fetched from StringTable
 * by numeric key. The mapping methods sit on the private nested DelegateCache, keep no state of
 * their own and each call builds a fresh object, so they can be called in any order and per row.
 * The nested ControlSheetRowMapper part here only adds a public DataTable field.
 */
using System.Data;
using Model;
using Reports;

namespace BLL
{
    public partial class bllContractRegister : BllDisposable
    {
        private sealed partial class DelegateCache
        {
            /// <summary>
            /// Text columns go through GetString and every quantity or value column through
            /// GetDouble, including SQOFFQTY despite its missing N prefix. Keys are shared with the
            /// other mappers for the same field, for example 31232 gives CCLIENTCODE in all three,
            /// so changing what a key resolves to changes every mapper at once.
            /// </summary>
            internal ModSebiShortSave MapShortSave(DataRow row) => new ModSebiShortSave()
            {
                CCLIENTCODE = BLLConverter.GetString(row, StringTable.Get(31232)),
                CCLIENTNAME = BLLConverter.GetString(row, StringTable.Get(31255)),
                CBRANCHCODE = BLLConverter.GetString(row, StringTable.Get(107871)),
                CFAMILY = BLLConverter.GetString(row, StringTable.Get(257063)),
                CTERMCODE = BLLConverter.GetString(row, StringTable.Get(193189)),
                CSUBFAMILY = BLLConverter.GetString(row, StringTable.Get(193492)),
                CDEALERCODE = BLLConverter.GetString(row, StringTable.Get(193145)),
                CTEAMLEADER = BLLConverter.GetString(row, StringTable.Get(193513)),
                CINTRODUCERCODE = BLLConverter.GetString(row, StringTable.Get(193536)),
                CRELATIONSHIPCODE = BLLConverter.GetString(row, StringTable.Get(193567)),
                CSCRIPCODE = BLLConverter.GetString(row, StringTable.Get(204161)),
                CSCRIPNAME = BLLConverter.GetString(row, StringTable.Get(204140)),
                NNETQTY = BLLConverter.GetDouble(row, StringTable.Get(1110828)),
                NNETVALUE = BLLConverter.GetDouble(row, StringTable.Get(10277)),
                NRUNVALUE = BLLConverter.GetDouble(row, StringTable.Get(1033413)),
                NSQOFFVALUE = BLLConverter.GetDouble(row, StringTable.Get(1111409)),
                SQOFFQTY = BLLConverter.GetDouble(row, StringTable.Get(1207812))
            };

            /// <summary>
            /// Mixes three converters: GetInt32 for the contract number and the flag-like N
            /// columns, GetDateTime for the contract, acknowledgement and DIP/DIS dates, and
            /// GetString for the rest. Changing a model property's type means switching the
            /// matching converter call too.
            /// </summary>
            internal ModContractRegSC MapContractRegister(DataRow row) => new ModContractRegSC()
            {
                CCLIENTCODE = BLLConverter.GetString(row, StringTable.Get(31232)),
                CCLIENTNAME = BLLConverter.GetString(row, StringTable.Get(31255)),
                CSCRIPNAME = BLLConverter.GetString(row, StringTable.Get(204140)),
                NCONTRACT = BLLConverter.GetInt32(row, StringTable.Get(1110489)),
                DCONTRACTDATE = BLLConverter.GetDateTime(row, StringTable.Get(1116866)),
                NCONTRACTACKNOWLEDGE = BLLConverter.GetInt32(row, StringTable.Get(525556)),
                DACKNOWLEDGEMENTDATE = BLLConverter.GetDateTime(row, StringTable.Get(1207829)),
                NCANCELLED = BLLConverter.GetInt32(row, StringTable.Get(1207870)),
                CREASONFORREJECTION = BLLConverter.GetString(row, StringTable.Get(1207891)),
                CDIPDISNUMBER = BLLConverter.GetString(row, StringTable.Get(1207930)),
                DDIPDISDATE = BLLConverter.GetDateTime(row, StringTable.Get(1207957)),
                NOMGEOACKNOWLEDGE = BLLConverter.GetInt32(row, StringTable.Get(1207980)),
                NEXPORTSTP = BLLConverter.GetInt32(row, StringTable.Get(1208015)),
                NINSTITUTIONALMARKER = BLLConverter.GetInt32(row, StringTable.Get(204551)),
                CSCRIPCODE = BLLConverter.GetString(row, StringTable.Get(204161)),
                CEXCHCODE = BLLConverter.GetString(row, StringTable.Get(204031)),
                CBOOKTYPE = BLLConverter.GetString(row, StringTable.Get(204071)),
                NVALLAN = BLLConverter.GetInt32(row, StringTable.Get(205014)),
                CBOOKTYPECODE = BLLConverter.GetString(row, StringTable.Get(204090))
            };

            /// <summary>
            /// The branch code here is read from key 131578, while MapShortSave fills CBRANCHCODE
            /// from key 107871, and CFAMILY and CFAMILY1 come from two different keys (257063 and
            /// 1208036). Each property is bound to its own key, so copying lines between mappers
            /// needs each key checked.
            /// </summary>
            internal modSebiMtfSqrOff MapMtfSqrOff(DataRow row) => new modSebiMtfSqrOff()
            {
                CCLIENTCODE = BLLConverter.GetString(row, StringTable.Get(31232)),
                CCLIENTNAME = BLLConverter.GetString(row, StringTable.Get(31255)),
                CFAMILY = BLLConverter.GetString(row, StringTable.Get(257063)),
                CTERMCODE = BLLConverter.GetString(row, StringTable.Get(193189)),
                CBRCODE = BLLConverter.GetString(row, StringTable.Get(131578)),
                CSUBCODE = BLLConverter.GetString(row, StringTable.Get(480464)),
                CFAMILY1 = BLLConverter.GetString(row, StringTable.Get(1208036)),
                CSUBFAMILY = BLLConverter.GetString(row, StringTable.Get(193492)),
                CDEALERCODE = BLLConverter.GetString(row, StringTable.Get(193145)),
                CTEAMLEADER = BLLConverter.GetString(row, StringTable.Get(193513)),
                CINTRODUCERCODE = BLLConverter.GetString(row, StringTable.Get(193536)),
                CRELATIONSHIPCODE = BLLConverter.GetString(row, StringTable.Get(193567)),
                CSCRIPCODE = BLLConverter.GetString(row, StringTable.Get(204161)),
                CSCRIPNAME = BLLConverter.GetString(row, StringTable.Get(204140)),
                CSTKCODE = BLLConverter.GetString(row, StringTable.Get(293129)),
                CSYMBOL = BLLConverter.GetString(row, StringTable.Get(1033432)),
                CSERIES = BLLConverter.GetString(row, StringTable.Get(1033447)),
                NNETQTY = BLLConverter.GetDouble(row, StringTable.Get(1110828)),
                NMARKETRATE = BLLConverter.GetDouble(row, StringTable.Get(290186)),
                NNETVALUE = BLLConverter.GetDouble(row, StringTable.Get(10277)),
                NSELLQTY = BLLConverter.GetDouble(row, StringTable.Get(10516))
            };
        }

        private sealed partial class ControlSheetRowMapper
        {
            /// <summary>
            /// Public field with no initializer in this part, so any code holding the mapper can
            /// read or replace the table.
            /// </summary>
            public DataTable Table;
        }
    }
}
