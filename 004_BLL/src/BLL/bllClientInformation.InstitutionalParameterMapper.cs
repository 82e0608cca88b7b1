/*
 * Turns one result row into a Model.InstitutionalParameterSC, reading each column only when the
 * context's Table contains it, so a single mapper serves queries that return different subsets of
 * columns. Text columns pass through bllBase.String, except the acronym, which goes through
 * bllBase.StringWithoutTrim. Whole numbers pass through bllBase.Int32, and the three reporting
 * values through bllBase.Double. Four flags are handed to the owning bllClientInformation's
 * HasAcceptableColumnValue with the same column name, table and row. Table and Owner are
 * dereferenced on every call, so both must be set before CreateInstitutionalParameter runs, and a
 * second nested context holds the same pair of fields for contract mapping.
 */
using System;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        private sealed partial class InstitutionalParameterContext
        {
            /// <summary>
            /// Builds the parameter model from one row of Table, which must be the row's own table
            /// since column presence is checked there; a column absent from Table yields "" for
            /// strings, 0 for numbers and the flag helper's result for flags, so partial result
            /// sets still map.
            /// </summary>
            internal Model.InstitutionalParameterSC CreateInstitutionalParameter(DataRow row)
            {
                // The "?? \"\"" after each bllBase.String call keeps string properties non-null
                // even when that call returns null, so callers can compare without null checks.
                Model.InstitutionalParameterSC newItmModel = new Model.InstitutionalParameterSC
                {
                    Line1 = Table.Columns.Contains("varline1add") ? bllBase.String(row["varline1add"], true) ?? "" : "",
                    Line2 = Table.Columns.Contains("varline2add") ? bllBase.String(row["varline2add"], true) ?? "" : "",
                    Line3 = Table.Columns.Contains("varline3add") ? bllBase.String(row["varline3add"], true) ?? "" : "",
                    Line4 = Table.Columns.Contains("varline4Add") ? bllBase.String(row["varline4Add"], true) ?? "" : "",
                    Line5 = Table.Columns.Contains("varline5Add") ? bllBase.String(row["varline5Add"], true) ?? "" : "",
                    Cbsecustodian = Table.Columns.Contains("CHRcbsecustodian") ? bllBase.String(row["CHRcbsecustodian"], true) ?? "" : "",
                    Cnsecustodian = Table.Columns.Contains("nsecustodian") ? bllBase.String(row["nsecustodian"], true) ?? "" : "",
                    Parentscheme = Table.Columns.Contains("schmcode") ? bllBase.Int32(row["schmcode"]) : 0,
                    Backofficecode = Table.Columns.Contains("funcode") ? bllBase.String(row["funcode"], true) ?? "" : "",
                    Ctaxesallinclusive = Owner.HasAcceptableColumnValue("ctaxesallinclusive", Table, row),
                    Cbankcode = Table.Columns.Contains("CHRbankid") ? bllBase.String(row["CHRbankid"], true) ?? "" : "",
                    Cbsefocustodian = Table.Columns.Contains("bsecustodian") ? bllBase.String(row["bsecustodian"], true) ?? "" : "",
                    Cnsefocustodian = Table.Columns.Contains("nsefocustodian") ? bllBase.String(row["nsefocustodian"], true) ?? "" : "",
                    Ccmcxcashparticipant = Table.Columns.Contains("MCXcustodian") ? bllBase.String(row["MCXcustodian"], true) ?? "" : "",
                    Ccmcxcashfoparticipant = Table.Columns.Contains("mcxfocustodian") ? bllBase.String(row["mcxfocustodian"], true) ?? "" : "",
                    CNseCurrparticipant = BLLConverter.GetString(row, "Ccurrparticipant"),
                    CBseCurrparticipant = BLLConverter.GetString(row, "Ccsecurrparticipant"),
                    Ccstpprovider = Table.Columns.Contains("STPname") ? bllBase.String(row["STPname"], true) ?? "" : "",
                    Clientexchangecode = Table.Columns.Contains("exchangeid") ? bllBase.String(row["exchangeid"], true) ?? "" : "",
                    Custodiansebiregno = Table.Columns.Contains("sebicusregno") ? bllBase.String(row["sebicusregno"], true) ?? "" : "",
                    Comgeoacronym = Table.Columns.Contains("acronym") ? bllBase.StringWithoutTrim(row["acronym"], true) ?? "" : "",
                    Stptradebreakup = Owner.HasAcceptableColumnValue("stptradebreakup", Table, row),
                    Sebiregistration = Table.Columns.Contains("sebiregno") ? bllBase.String(row["sebiregno"], true) ?? "" : "",
                    Nmarginalclient = Table.Columns.Contains("nmarginalclient") ? bllBase.Int32(row["nmarginalclient"]) : 0,
                    Nomegoclient = Table.Columns.Contains("nomegoclient") ? bllBase.Int32(row["nomegoclient"]) : 0,
                    CFundManagerCode = Table.Columns.Contains("CbunitId") ? bllBase.String(row["CbunitId"], true) ?? "" : "",
                    CDomicile = Table.Columns.Contains("domicile") ? bllBase.String(row["domicile"], true) ?? "" : "",
                    COutputflag = Owner.HasAcceptableColumnValue("coutputflag", Table, row),
                    InstPageBreak = Owner.HasAcceptableColumnValue("InstPageBreak", Table, row),
                    nTdsonbrokerage = Table.Columns.Contains("nTdsonbrokerage") ? bllBase.Int32(row["nTdsonbrokerage"]) : 0,
                    nShowinclgstval = Table.Columns.Contains("nShowinclgstval") ? bllBase.Double(row["nShowinclgstval"]) : 0,
                    nShowinclstampval = Table.Columns.Contains("nShowinclstampval") ? bllBase.Double(row["nShowinclstampval"]) : 0,
                    nInstreporting = Table.Columns.Contains("nInstreporting") ? bllBase.Double(row["nInstreporting"]) : 0
                };

                // Each call builds a fresh object and keeps nothing, so mapping the same row twice
                // gives two separate models. Column presence is tested on Table but values are
                // read from row. If Table has a column that the row's own table lacks, row[name]
                // throws ArgumentException, and a column that only the row's table has is left at
                // its default. The two currency participant fields call BLLConverter.GetString
                // with the row and a column name and are not guarded by a Contains check here.
                return newItmModel;
            }
        }

        private sealed partial class ContractParameterContext
        {
            /// <summary>
            /// Holds the table whose column set decides which row values are read.
            /// </summary>
            public DataTable Table;
            /// <summary>
            /// Back-reference to the enclosing bllClientInformation instance. A nested class gets
            /// no implicit link to an outer object, so whoever creates the context must assign this
            /// field, and Table, before any member that reads them runs. Both are plain public
            /// fields with no null check.
            /// </summary>
            public bllClientInformation Owner;
        }
    }//Class bllClientInformation
}//namespace BLL
