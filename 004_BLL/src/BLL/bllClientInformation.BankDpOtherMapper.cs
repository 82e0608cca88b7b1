/*
 * Builds a BankandDpOtherDetailsSC from one DataRow of a client query result. Most fields read
 * their column only when the context's Table has it, so missing columns give 0 or null instead of
 * an error. Numeric values go through bllBase converters and text through bllBase.String. Two
 * flags are resolved by the owning bllClientInformation, and the four DDPI fields are read through
 * BLLConverter. Table and Owner must be set on the context before mapping.
 */
using Model;
using System;
using System.Data;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        private sealed partial class BankAndDpOtherDetailsContext
        {
            /// <summary>
            /// The column checks look at the context's Table, not at row.Table. The row must
            /// therefore carry every column Table has, or the indexer fails. Each call returns a
            /// new object, so repeated calls on one row give separate copies.
            /// </summary>
            internal BankandDpOtherDetailsSC MapBankDetails(DataRow row)
            {
                // Most rates and cost minimums use Double2Dig, but ngraceperiod and nholdingcost
                // use plain Double. lcNsdlPoaDpcode is the only text read without trimming. The
                // "?? default(string)" adds nothing, since default(string) is null, so a missing
                // column and a null result both leave the property null. Ninterexchangeiv and
                // CHrtClient take whatever Owner.HasAcceptableColumnValue returns for that column,
                // with no Contains check here. The four DDPI properties at the end also have no
                // Contains guard here and depend on BLLConverter.GetString.
                return new BankandDpOtherDetailsSC
                {
                    Ninterestrate = Table.Columns.Contains("ninterestrate") ? bllBase.Double2Dig(row["ninterestrate"]) : 0d,
                    Ngraceperiod = Table.Columns.Contains("ngraceperiod") ? bllBase.Double(row["ngraceperiod"]) : 0d,
                    Ncreditinterest = Table.Columns.Contains("ncreditinterest") ? bllBase.Double2Dig(row["ncreditinterest"]) : 0d,
                    Ndrcostmin = Table.Columns.Contains("ndrcostmin") ? bllBase.Double2Dig(row["ndrcostmin"]) : 0d,
                    Ndrcostminpercent = Table.Columns.Contains("ndrcostminpercent") ? bllBase.Double2Dig(row["ndrcostminpercent"]) : 0d,
                    Ncrcostmin = Table.Columns.Contains("ncrcostmin") ? bllBase.Double2Dig(row["ncrcostmin"]) : 0d,

                    Ncrcostminpercent = Table.Columns.Contains("ncrcostminpercent") ? bllBase.Double2Dig(row["ncrcostminpercent"]) : 0d,
                    Nholdingcost = Table.Columns.Contains("nholdingcost") ? bllBase.Double(row["nholdingcost"]) : 0d,

                    Npledgecostmin = Table.Columns.Contains("npledgecostmin") ? bllBase.Double2Dig(row["npledgecostmin"]) : 0d,
                    Npledgecostminpercent = Table.Columns.Contains("npledgecostminpercent") ? bllBase.Double2Dig(row["npledgecostminpercent"]) : 0d,
                    Nunpledgecostmin = Table.Columns.Contains("nunpledgecostmin") ? bllBase.Double2Dig(row["nunpledgecostmin"]) : 0d,
                    Nunpledgecostminpercent = Table.Columns.Contains("nunpledgecostminpercent") ? bllBase.Double2Dig(row["nunpledgecostminpercent"]) : 0d,
                    Cpayoutstatus = Table.Columns.Contains("cpayoutstatus") ? (bllBase.String(row["cpayoutstatus"], true) ?? default(string)) : default(string),
                    Cinterestfrequency = Table.Columns.Contains("cinterestfrequency") ? (bllBase.String(row["cinterestfrequency"], true) ?? default(string)) : default(string),
                    Cmsbank = Table.Columns.Contains("cmsbank") ? (bllBase.String(row["cmsbank"], true) ?? default(string)) : default(string),
                    PriorityGrade = Table.Columns.Contains("pg") ? (bllBase.String(row["pg"], true) ?? default(string)) : default(string),
                    Ninterexchangeiv = Owner.HasAcceptableColumnValue("ninterexchangeiv", Table, row),
                    cchequprintname = Table.Columns.Contains("cchequprintname") ? (bllBase.String(row["cchequprintname"], true) ?? default(string)) : default(string),
                    Nsdpid = Table.Columns.Contains("nsdpid") ? (bllBase.String(row["nsdpid"], true) ?? default(string)) : default(string),
                    lcNsdlPoaDpcode = Table.Columns.Contains("lcNsdlPoaDpcode") ? (bllBase.StringWithoutTrim(row["lcNsdlPoaDpcode"], true) ?? default(string)) : default(string),
                    Csdpid = Table.Columns.Contains("csdpid") ? (bllBase.String(row["csdpid"], true) ?? default(string)) : default(string),
                    lcCdslPoaDpcode = Table.Columns.Contains("lcCdslPoaDpcode") ? (bllBase.String(row["lcCdslPoaDpcode"], true) ?? default(string)) : default(string),
                    NBankInvestClient = Table.Columns.Contains("NBankInvestClient") ? bllBase.Int32(row["NBankInvestClient"]) : 0,
                    CHrtClient = Owner.HasAcceptableColumnValue("CHrtClient", Table, row),
                    nFointerestrate = Table.Columns.Contains("nFointerestrate") ? bllBase.Double2Dig(row["nFointerestrate"]) : 0d,
                    nCurinterestrate = Table.Columns.Contains("nCurinterestrate") ? bllBase.Double2Dig(row["nCurinterestrate"]) : 0d,
                    NCahmargin = Table.Columns.Contains("NCahmargin") ? bllBase.Int32(row["NCahmargin"]) : 0,
                    NPledgebenefit = Table.Columns.Contains("NPledgebenefit") ? bllBase.Int32(row["NPledgebenefit"]) : 0,
                    NEpibenefit = Table.Columns.Contains("NEpibenefit") ? bllBase.Int32(row["NEpibenefit"]) : 0,
                    nBenefitpercentage = Table.Columns.Contains("nBenefitpercentage") ? bllBase.Int32(row["nBenefitpercentage"]) : 0,
                    cNsdlddpiDpId = BLLConverter.GetString(row, "cNsdlddpiDpId"),
                    cNsdlddpiDpcode = BLLConverter.GetString(row, "cNsdlddpiDpcode"),
                    cCdslddpiDpId = BLLConverter.GetString(row, "cCdslddpiDpId"),
                    cCdslddpiDpcode = BLLConverter.GetString(row, "cCdslddpiDpcode"),
                };
            }
        }

        private sealed partial class InstitutionalParameterContext
        {
            /// <summary>
            /// Public field that the caller fills in directly. It holds the result table whose
            /// column set the context checks against.
            /// </summary>
            public DataTable Table;
            /// <summary>
            /// The bllClientInformation that created this context. It lets the nested context call
            /// the owner's instance helpers.
            /// </summary>
            public bllClientInformation Owner;
        }
    }
}
