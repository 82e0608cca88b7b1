/*
 * Reads per-account client settings from database tables into model lists (extra margin values,
 * additional charges, additional details, WAP login settings and client access passwords), plus
 * three lists of active exchange IP records. Each method builds a SQL string, passes it to
 * objBase.GetDataTable and turns every DataRow into a model object using the bllBase converters or
 * GetIntColumnValue, which is also handed the table. Exceptions are caught, only their message is
 * written through objBase.WriteErrorLog, and the method returns null, or false in the case of
 * PassDetails. PassDetails calls ClientAccessPassword first and relies on its null result for "no
 * rows or error" before it runs its own joined query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Model;


namespace DAL
{
    public partial class dalClientInformation : DalDispose
    {

        /// <summary>
        /// Returns one SABExtraChargesVal per sabextramargin row for the account. Unlike the other
        /// per-account readers there is no null or row-count check. An empty table yields an empty
        /// list, not null. A null table makes AsEnumerable throw, which lands in the catch and
        /// returns null.
        /// </summary>
        public List<SABExtraChargesVal> GetSABExtraCharges(int Accid)
        {
            try
            {
                // The account id is appended here as a bare number, while the other per-account
                // queries in this class wrap it in single quotes.
                string strSql = ("Select * from sabextramargin Where accid = " + Accid + "");
                DataTable dt = objBase.GetDataTable(strSql);

                // Every column is read by name through the row indexer, so a column missing from
                // the result throws ArgumentException and the whole call returns null rather than
                // a partial list. ToList runs the projection inside the try; a deferred query
                // would throw outside the catch when the caller enumerated it.
                List<SABExtraChargesVal> objChargeList = dt.AsEnumerable().Select(
                    dr => new SABExtraChargesVal()
                    {
                        bcspirtvalue = bllBase.Double(dr["bcspirtvalue"]),
                        csspirtvalue = bllBase.Double(dr["csspirtvalue"]),
                        Oth1spirtvalue = bllBase.Double(dr["Oth1spirtvalue"]),
                        Oth2spirtvalue = bllBase.Double(dr["Oth2spirtvalue"]),
                        bcsafevalue = bllBase.Double(dr["bcsafevalue"]),
                        cssafevalue = bllBase.Double(dr["cssafevalue"]),
                        Oth1safevalue = bllBase.Double(dr["Oth1safevalue"]),
                        Oth2safevalue = bllBase.Double(dr["Oth2safevalue"]),
                        Others1 = bllBase.Double(dr["Others1"]),
                        Others2 = bllBase.Double(dr["Others2"]),
                        Others3 = bllBase.Double(dr["Others3"]),
                        Additionalmargindes = bllBase.String(dr["Additionalmargindes"]),
                        NIbtdiet = bllBase.String(dr["NIbtdiet"]),
                        NIbtWebportal = bllBase.String(dr["NIbtWebportal"]),
                        NIbtmobile = bllBase.String(dr["NIbtmobile"]),
                        NIbtablet = bllBase.String(dr["NIbtablet"]),
                        entrytime = bllBase.DateTime(dr["entrytime"]),
                        Amendmenttime = bllBase.DateTime(dr["Amendmenttime"]),
                        usertype = bllBase.String(dr["usertype"]),
                        userid = bllBase.String(dr["userid"]),
                        locationcode = bllBase.String(dr["locationcode"]),
                        companycode = bllBase.String(dr["companycode"]),
                        status = bllBase.String(dr["status"]),
                        createdby = bllBase.String(dr["createdby"]),
                        createdate = bllBase.DateTime(dr["createdate"]),
                        changedby = bllBase.String(dr["changedby"]),
                        changedate = bllBase.DateTime(dr["changedate"]),
                        recordno = bllBase.String(dr["recordno"]),
                        ipaddress = bllBase.String(dr["ipaddress"])

                    }).ToList();
                // Callers get a fully built list here and null only from the catch, so a null
                // result from this method always means an exception was logged.
                return objChargeList;
            }
            catch (Exception e)
            {
                // Only the exception message reaches the log, so the failing column or query text
                // must be worked out from the message alone.
                objBase.WriteErrorLog(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Reads additionalcharges rows for the account into ExtraChargesSC objects. Most flag-like
        /// columns go through GetIntColumnValue, while OneSideOn, Cbuytrades, Csaletrades,
        /// cOrderpercentagehighlow and Roundpoffby are read directly and converted with bllBase.
        /// </summary>
        public List<ExtraChargesSC> GetExtraCharges(int sAccId)
        {
            try
            {
                string strSqlStatement = "SELECT * FROM additionalcharges where accid ='" + sAccId + "' ";
                DataTable dt = objBase.GetDataTable(strSqlStatement);
                // A null table and a table with zero rows are treated alike, so the caller
                // receives null both when the account has no charges row and when the query
                // failed.
                if (dt != null && dt.Rows.Count > 0)
                {
                    // The direct dr["..."] reads throw if their columns are absent, which sends
                    // the call to the catch. This differs from the columns passed to
                    // GetIntColumnValue, whose handling of the table is left to that helper.
                    List<ExtraChargesSC> exlist = dt.AsEnumerable().Select(
                        dr => new ExtraChargesSC()
                        {
                            Conesidebrok = GetIntColumnValue("Conesidebrok", dt, dr),
                            Cdeliverybrok = GetIntColumnValue("Cdeliverybrok", dt, dr),
                            Cashturnoverbrok = GetIntColumnValue("Cashturnoverbrok", dt, dr),
                            Cfobrokerage = GetIntColumnValue("Cfobrokerage", dt, dr),
                            Cenablewriterbrok = GetIntColumnValue("Cenablewriterbrok", dt, dr),
                            Cfutcontractbrok = GetIntColumnValue("Cfutcontractbrok", dt, dr),
                            Coptioncontractbrok = GetIntColumnValue("Coptioncontractbrok", dt, dr),
                            Cexasapplydelbrok = GetIntColumnValue("Cexasapplydelbrok", dt, dr),
                            Corderbrokerage = GetIntColumnValue("Corderbrokerage", dt, dr),
                            Cpassonlotwisebrok = GetIntColumnValue("Cpassonlotwisebrok", dt, dr),
                            Cchargebrokcess = GetIntColumnValue("Cchargebrokcess", dt, dr),
                            Chargeservicetax = GetIntColumnValue("Chargeservicetax", dt, dr),
                            Chargeturnovertax = GetIntColumnValue("Chargeturnovertax", dt, dr),
                            Cstampcharges = GetIntColumnValue("Cstampcharges", dt, dr),
                            Cothercharges = GetIntColumnValue("Cothercharges", dt, dr),
                            Chargestttax = GetIntColumnValue("Chargestttax", dt, dr),
                            OneSideOn = bllBase.String(dr["OneSideOn"]),
                            Cbuytrades = bllBase.String(dr["Cbuytrades"]),
                            Csaletrades = bllBase.String(dr["Csaletrades"]),
                            Parentbrok = GetIntColumnValue("Parentbrok", dt, dr),
                            Mailinglistincl = GetIntColumnValue("Mailinglistincl", dt, dr),
                            Brokerageroundoff = GetIntColumnValue("Brokerageroundoff", dt, dr),
                            Roundpoffby = bllBase.Double(dr["Roundpoffby"]),
                            cOrderpercentagehighlow = bllBase.String(dr["cOrderpercentagehighlow"]),
                            Conlineorderbrok = GetIntColumnValue("Conlineorderbrok", dt, dr),
                            Cdeorderbrokerage = GetIntColumnValue("Cdeorderbrokerage", dt, dr),
                            cMinintradaybrok = GetIntColumnValue("cMinintradaybrok", dt, dr)
                        }).ToList();
                    return exlist;
                }
                // Null here means "no rows", not an error; only the catch logs anything.
                return null;
            }
            catch (Exception e)
            {
                objBase.WriteErrorLog(e.Message);
                return null;
            }
        }

        //Additionaldetails


        public List<IpValue> ExchangeCMIPFetchForAdditionaldetails()
        {
            // Returns every active CM IP record, with ipdesc taken from ipicclid and ipindex from
            // recordno, ordered by closedate so list position follows that column.
            try
            {
                string QueryString = "Select * from nicmipaddr Where Status = 'A' ORDER BY closedate";
                DataTable dt = objBase.GetDataTable(QueryString);
                // Only a null table is rejected. An empty result gives an empty list, unlike the
                // per-account readers, which return null when there are no rows.
                if (dt == null)
                {
                    return null;
                }
                List<IpValue> iplist = dt.AsEnumerable().Select(
                    dr => new IpValue()
                    {
                        ipdesc = bllBase.String(dr["ipicclid"]),
                        ipindex = bllBase.String(dr["recordno"])
                    }).ToList();

                return iplist;
            }
            catch (Exception e)
            {
                objBase.WriteErrorLog(e.Message);
                return null;
            }
        }
        //Additionaldetails

        public List<IpValue> ExchangeCurrencyIPFetchForAdditionaldetails()
        {
            try
            {
                // Same shape as the CM fetch, but it filters on CurrencyStatus and takes ipdesc
                // from the ipfo column of nicseipaddr.
                string QueryString = "Select * from nicseipaddr Where CurrencyStatus = 'A' ORDER BY closedate";
                DataTable dt = objBase.GetDataTable(QueryString);
                if (dt == null)
                {
                    return null;
                }
                List<IpValue> iplist = dt.AsEnumerable().Select(
                    dr => new IpValue()
                    {
                        ipdesc = bllBase.String(dr["ipfo"]),
                        ipindex = bllBase.String(dr["recordno"])
                    }).ToList();

                return iplist;
            }
            catch (Exception e)
            {
                objBase.WriteErrorLog(e.Message);
                return null;
            }
        }
        //Additionaldetails

        public List<IpValue> ExchangeFOIPFetchForAdditionaldetails()
        {
            try
            {
                // Filters nicfoipaddr on FOStatus and, like the currency fetch, reads ipdesc from
                // ipfo; the three fetches differ only in table, status column and description
                // column.
                string QueryString = "Select * from nicfoipaddr Where FOStatus = 'A' ORDER BY closedate";
                DataTable dt = objBase.GetDataTable(QueryString);
                if (dt == null)
                {
                    return null;
                }
                List<IpValue> iplist = dt.AsEnumerable().Select(
                    dr => new IpValue()
                    {
                        ipdesc = bllBase.String(dr["ipfo"]),
                        ipindex = bllBase.String(dr["recordno"])
                    }).ToList();

                return iplist;
            }
            catch (Exception e)
            {
                objBase.WriteErrorLog(e.Message);
                return null;
            }
        }
        /// <summary>
        /// Reads additionaldetails rows for the account into ExtraDetailsSC objects, returning null
        /// for a null table, zero rows or any exception.
        /// </summary>
        public List<ExtraDetailsSC> FetchClient(int sAccId)
        {
            try
            {
                string strSqlStatement = "SELECT * FROM additionaldetails where accid ='" + sAccId + "' ";
                DataTable dt = objBase.GetDataTable(strSqlStatement);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Nsebi10000 and Externalinvac are converted with bllBase.Int32 straight from
                    // the row, while ActiveClient and the NIbt, NAgeingclient, NMargin,
                    // NMarginplus, NPtst and NOmegoAuto columns go through GetIntColumnValue.
                    // Moving a column from one path to the other changes how a missing or odd
                    // value is handled.
                    List<ExtraDetailsSC> adlist = dt.AsEnumerable().Select(
                        dr => new ExtraDetailsSC()
                        {
                            Nspaninterest = bllBase.Double(dr["Nspaninterest"]),
                            Nifyspanbenifit = bllBase.Double(dr["Nifyspanbenifit"]),
                            Oracleefinancialcode = bllBase.String(dr["Oracleefinancialcode"]),
                            Clientmapping = bllBase.String(dr["Clientmapping"]),
                            Cdomicile = bllBase.String(dr["Cdomicile"]),
                            Atlasid = bllBase.String(dr["Atlasid"]),
                            Stateoforigin = bllBase.String(dr["Stateoforigin"]),
                            Spanintereston = bllBase.String(dr["Spanintereston"]),
                            Nsebi10000 = bllBase.Int32(dr["Nsebi10000"]),
                            Externalinvac = bllBase.Int32(dr["Externalinvac"]),
                            Positionheld = bllBase.String(dr["Positionheld"]),
                            ActiveClient = GetIntColumnValue("ActiveClient", dt, dr),
                            Nameofnonindclient = bllBase.String(dr["Nameofnonindclient"]),
                            Nameofcontactperson = bllBase.String(dr["Nameofcontactperson"]),
                            Agreementdate = bllBase.DateTime(dr["Agreementdate"]),
                            closuredate = bllBase.DateTime(dr["Closuredate"]),
                            dateofbirth = bllBase.DateTime(dr["Dateofbirth"]),
                            NIbtdiet = GetIntColumnValue("NIbtdiet", dt, dr),
                            NIbtWebportal = GetIntColumnValue("NIbtWebportal", dt, dr),
                            NIbtmobile = GetIntColumnValue("NIbtmobile", dt, dr),
                            NIbtablet = GetIntColumnValue("NIbtablet", dt, dr),
                            NAgeingclient = GetIntColumnValue("NAgeingclient", dt, dr),
                            NMargin = GetIntColumnValue("NMargin", dt, dr),
                            NMarginplus = GetIntColumnValue("NMarginplus", dt, dr),
                            NPtst = GetIntColumnValue("NPtst", dt, dr),
                            NOmegoAuto = GetIntColumnValue("NOmegoAuto", dt, dr)
                        }).ToList();

                    return adlist;
                }
                return null;
            }
            catch (Exception e)
            {
                objBase.WriteErrorLog(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Reads waplogin rows for the account: three incoming numbers, the WAP password and its
        /// confirmation as strings, and two flags through GetIntColumnValue.
        /// </summary>
        public List<WapServiceDetailsSC> WapDetails(int sAccId)
        {
            try
            {
                string strSqlStatement = "SELECT * FROM waplogin where accid ='" + sAccId + "' ";
                DataTable dt = objBase.GetDataTable(strSqlStatement);
                // As with the other per-account readers, no rows and a null table both lead to a
                // null return.
                if (dt != null && dt.Rows.Count > 0)
                {
                    List<WapServiceDetailsSC> adlist = dt.AsEnumerable().Select(
                        dr => new WapServiceDetailsSC()
                        {
                            Incomingno1 = bllBase.String(dr["Incomingno1"]),
                            Incomingno2 = bllBase.String(dr["Incomingno2"]),
                            Incomingno3 = bllBase.String(dr["Incomingno3"]),
                            Wappassword = bllBase.String(dr["Wappassword"]),
                            Wapconfirmpassword = bllBase.String(dr["Wapconfirmpassword"]),
                            Csendstockprice = GetIntColumnValue("Csendstockprice", dt, dr),
                            Cenablereports = GetIntColumnValue("Cenablereports", dt, dr)
                        }).ToList();
                    return adlist;
                }
                return null;
            }
            catch (Exception e)
            {
                objBase.WriteErrorLog(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Reads passdetails rows for the account into ClientAccessPasswordSC objects. PassDetails
        /// uses this method's null result to stop early, so a change to its empty-result rule
        /// changes PassDetails too.
        /// </summary>
        public List<ClientAccessPasswordSC> ClientAccessPassword(int sAccId)
        {
            try
            {
                string strSqlStatement = "SELECT * FROM passdetails where accId = '" + sAccId + "' ";
                DataTable dt = objBase.GetDataTable(strSqlStatement);
                // Both password columns are returned as stored, and Enableclientaccess goes
                // through GetIntColumnValue.
                if (dt != null && dt.Rows.Count > 0)
                {
                    List<ClientAccessPasswordSC> adlist = dt.AsEnumerable().Select(
                        dr => new ClientAccessPasswordSC()
                        {
                            Clientlevelpassword = bllBase.String(dr["Clientlevelpassword"]),
                            Confirmclientpassword = bllBase.String(dr["Confirmclientpassword"]),
                            Enableclientaccess = GetIntColumnValue("Enableclientaccess", dt, dr)
                        }).ToList();

                    return adlist;
                }
                return null;
            }
            catch (Exception e)
            {
                objBase.WriteErrorLog(e.Message);
                return null;
            }
        }

        /// <summary>
        /// True only when passdetails rows exist for the account and the joined query returns a
        /// row; false on no rows or any error.
        /// </summary>
        public bool PassDetails(int Accid)
        {
            try
            {
                // A null here covers both "no passdetails rows" and "the read threw", and either
                // one ends the check with false before the joined query runs.
                List<ClientAccessPasswordSC> objpassdetails = ClientAccessPassword(Accid);
                if (objpassdetails == null)
                {
                    return false;
                }
                // The inner joins need a clientmaster row, a web_clientmaster row with
                // PWDsupersession '1' and a passdetails row, all for the same accid. Example: an
                // account with a passdetails row but PWDsupersession '0' passes the first step,
                // the join returns zero rows, and the method returns false.
                string QueryString = "select a.username ,p.* from clientmaster a inner join web_clientmaster w "
                                   + "on a.accid = w.accid inner join passdetails p on a.accid = p.accid "
                                   + "where w.PWDsupersession = '1' and a.accid ='" + Accid + "'";
                DataTable dt = objBase.GetDataTable(QueryString);
                // A null table or a table with zero rows counts as failure, so the
                // PWDsupersession filter decides the result.
                if (dt == null || dt.Rows.Count == 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                // Any exception, from either query or from the call to ClientAccessPassword, is
                // logged and reported as false, the same answer as "no rows".
                objBase.WriteErrorLog(e.Message);
                return false;
            }
        }
    }
}
