/*
 * Builds one Model.Ageing from a DataRow by reading each field from a column whose name comes from
 * StringTable, passing text values through bllBase.String and the two net amounts through
 * bllBase.Double. SourceTable must be assigned before CreateAgeing is called, because only the
 * branch code column is checked for presence.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using Model;
using DAL;

using Newtonsoft.Json;
using System.Data.SqlClient;
using Reports;

namespace BLL
{
    public partial class BLLFTOdinMarginUpload : BllDisposable
    {
        private sealed class AgeingBuilder
        {
            public DataTable SourceTable;

            /// <summary>
            /// Every column other than the branch code must exist in the row's table, or the
            /// DataRow indexer throws ArgumentException.
            /// </summary>
            internal Model.Ageing CreateAgeing(DataRow row)
            {
                // The branch code falls back to a second column when SourceTable lacks the first
                // one; a null SourceTable throws here.
                return new Model.Ageing
                {
                    cBranchcode = SourceTable.Columns.Contains(StringTable.GetString(131593))
                        ? bllBase.String(row[StringTable.GetString(131593)], true)
                        : bllBase.String(row[StringTable.GetString(131578)], true),
                    cClientcode = bllBase.String(row[StringTable.GetString(103447)], true),
                    cClientname = bllBase.String(row[StringTable.GetString(203136)], true),
                    cDealercode = bllBase.String(row[StringTable.GetString(796620)], true),
                    cFamily = bllBase.String(row[StringTable.GetString(1079035)], true),
                    cIntroducercode = bllBase.String(row[StringTable.GetString(796566)], true),
                    cSubFamily = bllBase.String(row[StringTable.GetString(1080603)], true),
                    cTeamleader = bllBase.String(row[StringTable.GetString(796597)], true),
                    cRelationshipcode = bllBase.String(row[StringTable.GetString(796531)], true),
                    nNetFinaldrcr1 = bllBase.Double(row[StringTable.GetString(103470)]),
                    nNetOnlydrcr1 = bllBase.Double(row[StringTable.GetString(1441741)])
                };
            }
        }
    }
}
