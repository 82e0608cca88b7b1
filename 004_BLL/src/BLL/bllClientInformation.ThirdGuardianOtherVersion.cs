/*
 * Turns tables fetched through BllHelper into typed lists for one client: third guardian contact
 * details, and jobbing and delivery brokerage entries. Each method fetches one table by client id,
 * maps every row to a model object through the shared conversion helpers (String, Int32, DateTime,
 * StringPropCase) and returns the list. An empty table yields null rather than an empty list, so
 * callers must test for null. Most columns are read only if the table contains them and otherwise
 * fall back to FieldManager empty or zero values, so a narrower result set still maps without
 * error.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        /// <summary>
        /// Maps each third guardian row. PAN and mobile are each copied twice, once as read and
        /// once into a Masked property whose content depends on the masking switch read before the
        /// fetch.
        /// </summary>
        public List<ThirdGuardiandetails> Get3rdGuardianClientInformation(long ClientId)
        {
            try
            {
                // Read once per call and applied to every row. When false, the Masked properties
                // get the output of MaskPANNumber or MaskMobileNumber; when true, they get the
                // value as read, without the empty-string fallback.
                bool IsMaskDisplay = NSE_API.Service.Connection.IMaskLedgerBalance();
                var dt = BllHelper.Get3rdGuardianClientInformation_dal(ClientId);
                // A table with zero rows gives null here, and the ternary below then returns null
                // instead of an empty list.
                var dr = dt.Rows.Count > 0 ? dt.AsEnumerable() : null;
                // State and city are each written to two properties from the same column
                // (c3rdgudianstate and guardianstate23txt, c3rdgudiancity and Cguardiancity23txt).
                // A date of birth for which the DateTime helper returns DateTime.MinValue is
                // stored as null. Pincode falls back to FieldManager.intZero when its column is
                // absent.
                return dr != null ? dr.Select(row => new ThirdGuardiandetails()
                {
                    C3rdguardianprefix = dt.Columns.Contains(FieldManager.C3rdguardianprefix) ? StringPropCase(row[FieldManager.C3rdguardianprefix]) ?? FieldManager.strEmpty : FieldManager.strEmpty,
                    c3rdgudianname = dt.Columns.Contains(FieldManager.C3rdgudianname) ? String(row[FieldManager.C3rdgudianname],true) ?? FieldManager.strEmpty : FieldManager.strEmpty,
                    c3rdgudianpanno = dt.Columns.Contains(FieldManager.C3rdgudianpanno) ? String(row[FieldManager.C3rdgudianpanno],true) ?? FieldManager.strEmpty : FieldManager.strEmpty,
                    Masked3rdnmguarpan = dt.Columns.Contains(FieldManager.C3rdgudianpanno) ? !IsMaskDisplay ? MaskPANNumber(String(row[FieldManager.C3rdgudianpanno],true), 2, 3) ?? FieldManager.strEmpty : String(row[FieldManager.C3rdgudianpanno],true): FieldManager.strEmpty ,
                    Dt3rdguardiandob = dt.Columns.Contains(FieldManager.Dt3rdguardiandob) ? DateTime(row[FieldManager.Dt3rdguardiandob]) != System.DateTime.MinValue ? (DateTime?)DateTime(row[FieldManager.Dt3rdguardiandob]) : null : null,
                    c3rdgudianaddress1 = dt.Columns.Contains(FieldManager.C3rdgudianaddress1) ? String(row[FieldManager.C3rdgudianaddress1],true) ?? FieldManager.strEmpty : FieldManager.strEmpty,
                    c3rdgudianaddress2 = dt.Columns.Contains(FieldManager.C3rdgudianaddress2) ? String(row[FieldManager.C3rdgudianaddress2],true) ?? FieldManager.strEmpty : FieldManager.strEmpty,
                    c3rdgudianaddress3 = dt.Columns.Contains(FieldManager.C3rdgudianaddress3) ? String(row[FieldManager.C3rdgudianaddress3],true) ?? FieldManager.strEmpty : FieldManager.strEmpty,
                    C3rdguardianpincode = dt.Columns.Contains(FieldManager.C3rdguardianpincode) ? Int32(row[FieldManager.C3rdguardianpincode]) : FieldManager.intZero,
                    c3rdgudiancity = dt.Columns.Contains(FieldManager.C3rdgudiancity) ? String(row[FieldManager.C3rdgudiancity],true) ?? FieldManager.strEmpty : FieldManager.strEmpty,
                    c3rdgudianstate = dt.Columns.Contains(FieldManager.C3rdgudianstate) ? String(row[FieldManager.C3rdgudianstate],true) ?? FieldManager.strEmpty : FieldManager.strEmpty,
                    guardianstate23txt = dt.Columns.Contains(FieldManager.C3rdgudianstate) ? String(row[FieldManager.C3rdgudianstate],true) ?? FieldManager.strEmpty : FieldManager.strEmpty,
                    Cguardiancity23txt = dt.Columns.Contains(FieldManager.C3rdgudiancity) ? String(row[FieldManager.C3rdgudiancity],true) ?? FieldManager.strEmpty : FieldManager.strEmpty,
                    c3rdgudiancountry = dt.Columns.Contains(FieldManager.C3rdgudiancountry) ? String(row[FieldManager.C3rdgudiancountry],true) ?? FieldManager.strEmpty : FieldManager.strEmpty,
                    c3rdgudianmobile1 = dt.Columns.Contains(FieldManager.C3rdgudianmobile1) ? String(row[FieldManager.C3rdgudianmobile1],true) ?? FieldManager.strEmpty : FieldManager.strEmpty,
                    Masked3rdnmguarmobile = dt.Columns.Contains(FieldManager.C3rdgudianmobile1) ? !IsMaskDisplay ? MaskMobileNumber(String(row[FieldManager.C3rdgudianmobile1], true),1,2) ?? FieldManager.strEmpty : String(row[FieldManager.C3rdgudianmobile1], true) : FieldManager.strEmpty,
                    c3rdgudianpager = dt.Columns.Contains(FieldManager.C3rdgudianpager) ? String(row[FieldManager.C3rdgudianpager],true) ?? FieldManager.strEmpty : FieldManager.strEmpty,
                    c3rdgudiantel1 = dt.Columns.Contains(FieldManager.C3rdgudiantel1) ? String(row[FieldManager.C3rdgudiantel1],true) ?? FieldManager.strEmpty : FieldManager.strEmpty,
                    c3rdgudiantel2 = dt.Columns.Contains(FieldManager.C3rdgudiantel2) ? String(row[FieldManager.C3rdgudiantel2],true) ?? FieldManager.strEmpty : FieldManager.strEmpty,
                    c3rdgudiantel3 = dt.Columns.Contains(FieldManager.C3rdgudiantel3) ? String(row[FieldManager.C3rdgudiantel3],true) ?? FieldManager.strEmpty : FieldManager.strEmpty,
                    c3rdgudianfaxno = dt.Columns.Contains(FieldManager.C3rdgudianfaxno) ? String(row[FieldManager.C3rdgudianfaxno],true) ?? FieldManager.strEmpty : FieldManager.strEmpty,
                    c3rdgudianEmailid = dt.Columns.Contains(FieldManager.C3rdgudianEmailid) ? String(row[FieldManager.C3rdgudianEmailid],true) ?? FieldManager.strEmpty : FieldManager.strEmpty,
                    c3rdgudianvid = dt.Columns.Contains(FieldManager.C3rdgudianvid) ? String(row[FieldManager.C3rdgudianvid],true) ?? FieldManager.strEmpty : FieldManager.strEmpty,
                }).ToList() : null;
            }
            catch (Exception)
            {
                // The bare throw rethrows the original exception with its stack trace intact;
                // nothing is logged or translated here.
                throw;
            }
        }

        /// <summary>
        /// Builds the jobbing brokerage entries for a client and numbers them in table order.
        /// </summary>
        public List<JobbingBrokSC> GetJobbingBrok_SC(long clientId)
        {
            try
            {
                var dt = BllHelper.GetJobbingBrok_SC_dal(clientId);
                // As in the guardian method, an empty table ends in a null result rather than an
                // empty list.
                var dr = dt.Rows.Count > 0 ? dt.AsEnumerable() : null;
                // The lambda captures this counter and increments it once per row. ToList
                // enumerates the rows once, in order, so three rows get Rowid 0, 1 and 2. The
                // counter starts again from zero on each call.
                int i = 0;
                // Unlike the other columns, Dtjobvalidupto and the broker transaction number are
                // read without a Contains check. The table must therefore carry both columns, or
                // the DataRow indexer throws ArgumentException, which the catch below rethrows.
                return dr != null ? dr.Select(row => new JobbingBrokSC()
                {
                    Rowid = i++,
                    Cexchange = dt.Columns.Contains(FieldManager.strcexchange) ? String(row[FieldManager.strcexchange], true) ?? FieldManager.strEmpty : FieldManager.strEmpty,
                    Cbooktypecode = dt.Columns.Contains(FieldManager.CBooktypeCode) ? String(row[FieldManager.CBooktypeCode], true) ?? FieldManager.strEmpty : FieldManager.strEmpty,
                    Cbooktype = dt.Columns.Contains(FieldManager.Cbooktype) ? String(row[FieldManager.Cbooktype], true) ?? FieldManager.strEmpty : FieldManager.strEmpty,
                    BrokCode = dt.Columns.Contains(FieldManager.strBrokCode) ? String(row[FieldManager.strBrokCode], true) ?? FieldManager.strEmpty : FieldManager.strEmpty,
                    Dtjobvalidupto = DateTime(row[FieldManager.Dtjobvalidupto]),
                    NBroktransno = Int32(row[FieldManager.strnbroktransno]),
                    Cproddesc = dt.Columns.Contains(FieldManager.strCproddesc) ? String(row[FieldManager.strCproddesc],true) ?? FieldManager.strEmpty : FieldManager.strEmpty,
                    NProductcode = dt.Columns.Contains(FieldManager.strNProductcode) ? Int32(row[FieldManager.strNProductcode]) : FieldManager.intZero
                }).ToList() : null;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Mirrors GetJobbingBrok_SC for delivery brokerage: same column fallbacks, same null on an
        /// empty table and same Rowid numbering from zero. The validity date comes from the
        /// delivery column instead.
        /// </summary>
        public List<DeliveryBrokSC> GetDeliveryBrok_SC(long clientId)
        {
            try
            {
                var dt = BllHelper.GetDeliveryBrok_SC_dal(clientId);
                var dr = dt.Rows.Count > 0 ? dt.AsEnumerable() : null;
                // Restarts at zero for each call, so Rowid is only unique within one returned list
                // and not across the jobbing and delivery lists.
                int i = 0;
                // Here the delivery validity date and the transaction number are the columns that
                // must exist. Every other column falls back to an empty string or zero when it is
                // missing.
                return dr != null ? dr.Select(row => new DeliveryBrokSC()
                {
                    Rowid = i++,
                    Cexchange = dt.Columns.Contains(FieldManager.strcexchange) ? String(row[FieldManager.strcexchange], true) ?? FieldManager.strEmpty : FieldManager.strEmpty,
                    Cbooktypecode = dt.Columns.Contains(FieldManager.CBooktypeCode) ? String(row[FieldManager.CBooktypeCode], true) ?? FieldManager.strEmpty : FieldManager.strEmpty,
                    Cbooktype = dt.Columns.Contains(FieldManager.Cbooktype) ? String(row[FieldManager.Cbooktype], true) ?? FieldManager.strEmpty : FieldManager.strEmpty,
                    BrokCode = dt.Columns.Contains(FieldManager.strBrokCode) ? String(row[FieldManager.strBrokCode], true) ?? FieldManager.strEmpty : FieldManager.strEmpty,
                    Dtdelvalidupto = DateTime(row[FieldManager.strDtdelvalidupto]),
                    NBroktransno = Int32(row[FieldManager.strnbroktransno]),
                    Cproddesc = dt.Columns.Contains(FieldManager.strCproddesc) ? String(row[FieldManager.strCproddesc], true) ?? FieldManager.strEmpty : FieldManager.strEmpty,
                    NProductcode = dt.Columns.Contains(FieldManager.strNProductcode) ? Int32(row[FieldManager.strNProductcode]) : FieldManager.intZero
                }).ToList() : null;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
