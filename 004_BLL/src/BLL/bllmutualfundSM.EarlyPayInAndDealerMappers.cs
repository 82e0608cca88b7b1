/*
 * Converts ADO.NET DataRow results into model objects for an early pay-in report and a dealer
 * record. The nested RowMapper, part of bllmutualfundSM, has two methods that each take one row
 * and return a new object built from it. Neither method keeps state between calls, so they can be
 * called in any order and repeatedly. Column names are never written inline; each is fetched from
 * Reports.StringTable by a numeric id, so the incoming row must carry columns whose names match
 * those entries. Typed reads for the report row go through BLLConverter, while the dealer row uses
 * the DataRow indexer together with bllBase.String.
 */
using System;
using System.Data;
using System.Text;
using Model;
using System.Data.Common;
using LDLicence;
using System.Security.Cryptography;

namespace BLL
{
    public partial class bllmutualfundSM : BllDisposable
    {
        #region Member Variables
        #endregion

        #region Constructor
        #endregion

        #region Public Functions
        #endregion

        #region Private Functions
        #endregion

        private sealed partial class RowMapper
        {
            /// <summary>
            /// Maps one row of the early pay-in result set, and every property initializer reads
            /// its own column, so the row's table must supply each looked-up name. Client, branch,
            /// family, the hierarchy from dealer up to national head, exchange and scrip fields are
            /// read as strings. The transaction date is read as a date. Quantity, average value,
            /// total amount and finance value are read as doubles, while the settlement number is
            /// read as a string.
            /// </summary>
            internal earlypyainutility3 MapEarlyPayIn2(DataRow row)
            {
                // Each property is assigned once from its own column, and no property depends on
                // another, so the entries can be reordered without changing the result.
                return new earlypyainutility3()
                {
                    DTRANSACTIONDATE = BLLConverter.GetDateTime(row, Reports.StringTable.Get(317026)),
                    CCLIENTCODE = BLLConverter.GetString(row, Reports.StringTable.Get(31232)),
                    CCLIENTNAME = BLLConverter.GetString(row, Reports.StringTable.Get(31255)),
                    CBRCODE = BLLConverter.GetString(row, Reports.StringTable.Get(131578)),
                    CFAMILYCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193469)),
                    CDEALERCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193145)),
                    CTEAMLEADER = BLLConverter.GetString(row, Reports.StringTable.Get(193513)),
                    CINTRODUCERCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193536)),
                    CRELATIONSHIPCODE = BLLConverter.GetString(row, Reports.StringTable.Get(193567)),
                    CSUBFAMILY = BLLConverter.GetString(row, Reports.StringTable.Get(193492)),
                    CTERMINALCODE = BLLConverter.GetString(row, Reports.StringTable.Get(205875)),
                    CBRANCHNAME = BLLConverter.GetString(row, Reports.StringTable.Get(306172)),
                    CROCODE = BLLConverter.GetString(row, Reports.StringTable.Get(333257)),
                    CRONAME = BLLConverter.GetString(row, Reports.StringTable.Get(333225)),
                    CZOCODE = BLLConverter.GetString(row, Reports.StringTable.Get(683835)),
                    CZONAME = BLLConverter.GetString(row, Reports.StringTable.Get(683850)),
                    CFAMILYNAME = BLLConverter.GetString(row, Reports.StringTable.Get(719050)),
                    CSUBFAMILYNAME = BLLConverter.GetString(row, Reports.StringTable.Get(718982)),
                    CDEALERNAME = BLLConverter.GetString(row, Reports.StringTable.Get(608399)),
                    CTEAMLEADERNAME = BLLConverter.GetString(row, Reports.StringTable.Get(716674)),
                    CINTRODUCERNAME = BLLConverter.GetString(row, Reports.StringTable.Get(716705)),
                    CRELATIONSHIPNAME = BLLConverter.GetString(row, Reports.StringTable.Get(1034386)),
                    CNATIONALHEADCODE = BLLConverter.GetString(row, Reports.StringTable.Get(1034421)),
                    CNATIONALHEADNAME = BLLConverter.GetString(row, Reports.StringTable.Get(1034456)),
                    CREGIONALHEADCODE = BLLConverter.GetString(row, Reports.StringTable.Get(1034491)),
                    CREGIONALHEADNAME = BLLConverter.GetString(row, Reports.StringTable.Get(1034526)),
                    CREGIONALMANAGERCODE = BLLConverter.GetString(row, Reports.StringTable.Get(1034561)),
                    CREGIONALMANAGERNAME = BLLConverter.GetString(row, Reports.StringTable.Get(1034602)),
                    CAREAMANAGERCODE = BLLConverter.GetString(row, Reports.StringTable.Get(1034643)),
                    CAREAMANAGERNAME = BLLConverter.GetString(row, Reports.StringTable.Get(1034676)),
                    CBRANCHMANAGERCODE = BLLConverter.GetString(row, Reports.StringTable.Get(1034709)),
                    CBRANCHMANAGERNAME = BLLConverter.GetString(row, Reports.StringTable.Get(1034746)),
                    CCLUSTERHEADCODE = BLLConverter.GetString(row, Reports.StringTable.Get(1034783)),
                    CCLUSTERHEADNAME = BLLConverter.GetString(row, Reports.StringTable.Get(1034816)),
                    CTEAMMANAGERCODE = BLLConverter.GetString(row, Reports.StringTable.Get(1034849)),
                    CTEAMMANAGERNAME = BLLConverter.GetString(row, Reports.StringTable.Get(1034882)),
                    CEXCHCODE = BLLConverter.GetString(row, Reports.StringTable.Get(204031)),
                    CSCRIPCODE = BLLConverter.GetString(row, Reports.StringTable.Get(204161)),
                    CSCRIPNAME = BLLConverter.GetString(row, Reports.StringTable.Get(204140)),
                    CSYMBOL = BLLConverter.GetString(row, Reports.StringTable.Get(1033432)),
                    CSERIES = BLLConverter.GetString(row, Reports.StringTable.Get(1033447)),
                    NSETTLEMENTNO = BLLConverter.GetString(row, Reports.StringTable.Get(1133378)),
                    NQUANTITY = BLLConverter.GetDouble(row, Reports.StringTable.Get(10432)),
                    NAVGVALUE = BLLConverter.GetDouble(row, Reports.StringTable.Get(1221574)),
                    NTOTALAMOUNT = BLLConverter.GetDouble(row, Reports.StringTable.Get(217122)),
                    CRECORDTYPE = BLLConverter.GetString(row, Reports.StringTable.Get(291452)),
                    cIsincode = BLLConverter.GetString(row, Reports.StringTable.Get(204532)),
                    NFINANCEVALUE = BLLConverter.GetDouble(row, Reports.StringTable.Get(1221593))
                };
            }

            /// <summary>
            /// Maps a row to a dealerpsw, and only its client code and comment are set here.
            /// </summary>
            internal dealerpsw MapDealerPassword(DataRow row)
            {
                // Unlike MapEarlyPayIn2, values are taken with the DataRow string indexer, which
                // throws ArgumentException when the named column is absent from the row's table.
                // Each value is then passed to bllBase.String with its second argument set to
                // true.
                return new dealerpsw()
                {
                    clientcode = bllBase.String(row[Reports.StringTable.Get(103447)], true),
                    cComment = bllBase.String(row[Reports.StringTable.Get(615056)], true)
                };
            }
        }
    }
}
