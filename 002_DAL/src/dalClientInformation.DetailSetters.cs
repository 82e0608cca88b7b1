/*
 * Each method here runs one stored procedure through DataService.ExecuteList, passing the caller's
 * DataTable, and turns the first returned row into a model object using the bllBase converters.
 * The same Datacheck table is both what goes to the procedure and, in two of the methods, the list
 * that decides which optional columns are read from the result. Select is lazy and FirstOrDefault
 * stops after one item, so only the first row is converted and any further rows are ignored. When
 * the procedure returns no rows, the type's default is returned. The methods share no state other
 * than DataService and can be called in any order.
 */
using Model;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Cryptography;
using Oracle.ManagedDataAccess.Client;

namespace DAL{
    public partial class dalClientInformation : DalDispose {
        #region get All Client Information. 

        /// <summary>
        /// Builds one OtherDetailsSC from the first row returned by Fap_parammaster_sp. Numeric
        /// settings go through bllBase.Int32, bllBase.Int64 or bllBase.Double. Most flag fields
        /// come back as text rather than numbers, even where the name starts with N, such as
        /// Nchargemtmmargin or Nriclient. So callers compare them as strings.
        /// </summary>
        public OtherDetailsSC Setotherdetails(DataTable Datacheck)
    {

        try
        {
          // Optional flag columns are looked up by name in Datacheck, the input table, not in the
          // result row. When Datacheck lacks the name, the property gets empty text and the row is
          // not read for it. When Datacheck has the name, the result row must also have that
          // column, or the indexer throws. Columns read without a check, such as Ntradingmember or
          // NEntityIdNo, must always be in the result. Nnbfcpaymentratio is read as a double, so
          // any fractional part is kept.
          return  DataService.ExecuteList("Fap_parammaster_sp", CommandType.StoredProcedure, Datacheck).AsEnumerable().Select(s => new OtherDetailsSC
            {
                Nnbfcpaymentratio = (double)bllBase.Double(s["Nnbfcpaymentratio"]),
                Cnbfcfinancialpickup = bllBase.String(s["Cnbfcfinancialpickup"]),
                Ntotalsanctionedlimit = bllBase.Int32(s["Ntotalsanctionedlimit"]),
                Nlimitpendingperscrip = bllBase.Int32(s["Nlimitpendingperscrip"]),
                Cprintcontract = bllBase.String(Datacheck.Columns.Contains("Cprintcontract") ? s["Cprintcontract"] : string.Empty),
                Cprintbill = bllBase.String(Datacheck.Columns.Contains("Cprintbill") ? s["Cprintbill"] : string.Empty),
                Cowntradingac = bllBase.String(Datacheck.Columns.Contains("Cowntradingac") ? s["Cowntradingac"] : string.Empty),
                Cinstitutionclient = bllBase.String(Datacheck.Columns.Contains("Cinstitutionclient") ? s["Cinstitutionclient"] : string.Empty),
                Cfiiclient = bllBase.String(Datacheck.Columns.Contains("Cfiiclient") ? s["Cfiiclient"] : string.Empty),
                Cwarehousingclient = bllBase.String(Datacheck.Columns.Contains("Cwarehousingclient") ? s["Cwarehousingclient"] : string.Empty),
                Nchargeextraspanmargin = bllBase.String(Datacheck.Columns.Contains("Nchargeextraspanmargin") ? s["Nchargeextraspanmargin"] : string.Empty),
                Cchargecarryforward = bllBase.String(Datacheck.Columns.Contains("Cchargecarryforward") ? s["Cchargecarryforward"] : string.Empty),
                Nchargemtmmargin = bllBase.String(Datacheck.Columns.Contains("Nchargemtmmargin") ? s["Nchargemtmmargin"] : string.Empty),
                Nstorenetratein4Digit = bllBase.String(Datacheck.Columns.Contains("Nstorenetratein4Digit") ? s["Nstorenetratein4Digit"] : string.Empty),
                Ntradingmember = bllBase.Int32(s["Ntradingmember"]),
                Cposttomarginaccount = bllBase.String(Datacheck.Columns.Contains("Cposttomarginaccount") ? s["Cposttomarginaccount"] : string.Empty),
                Cenableexchmarginrules = bllBase.String(Datacheck.Columns.Contains("Cenableexchmarginrules") ? s["Cenableexchmarginrules"] : string.Empty),
                Ccashperratio = bllBase.Int32(s["Ccashperratio"]),
                Cclientmapinid = bllBase.String(s["Cclientmapinid"]),
                Nconsolidate = bllBase.Int32(s["Nconsolidate"]),
                Nignoreofflineactivity = bllBase.String(Datacheck.Columns.Contains("Nignoreofflineactivity") ? s["Nignoreofflineactivity"] : string.Empty),
                Nsebimtfallowed = bllBase.String(Datacheck.Columns.Contains("Nsebimtfallowed") ? s["Nsebimtfallowed"] : string.Empty),
                Nleinapplicable = bllBase.String(Datacheck.Columns.Contains("Nleinapplicable") ? s["Nleinapplicable"] : string.Empty),
                Nbtstclient = bllBase.String(Datacheck.Columns.Contains("Nbtstclient") ? s["Nbtstclient"] : string.Empty),
                Nnbfctransfer = bllBase.String(Datacheck.Columns.Contains("Nnbfctransfer") ? s["Nnbfctransfer"] : string.Empty),
                Narbitageclient = bllBase.String(Datacheck.Columns.Contains("Narbitageclient") ? s["Narbitageclient"] : string.Empty),
                Cmaintainportfolio = bllBase.String(Datacheck.Columns.Contains("Cmaintainportfolio") ? s["Cmaintainportfolio"] : string.Empty),
                Neconfirmation = bllBase.String(Datacheck.Columns.Contains("Neconfirmation") ? s["Neconfirmation"] : string.Empty),
                Ninternettradingclient = bllBase.String(Datacheck.Columns.Contains("Ninternettradingclient") ? s["Ninternettradingclient"] : string.Empty),
                Nlasclient = bllBase.String(Datacheck.Columns.Contains("Nlasclient") ? s["Nlasclient"] : string.Empty),
                Cclientpaycategory = bllBase.String(s["Cclientpaycategory"]),
                Nclientriskprofile = bllBase.Int32(s["Nclientriskprofile"]),
                Cftpdir = bllBase.String(s["Cftpdir"]),
                NInternetsoftware = bllBase.Int32(s["NInternetsoftware"]),
                Nriclient = bllBase.String(Datacheck.Columns.Contains("Nriclient") ? s["Nriclient"] : string.Empty),
                NEFEFlag = bllBase.String(Datacheck.Columns.Contains("NEFEFlag") ? s["NEFEFlag"] : string.Empty),
                NEntityIdNo = bllBase.Int64(s["NEntityIdNo"]),
                NROclient = bllBase.String(Datacheck.Columns.Contains("NROclient") ? s["NROclient"] : string.Empty),
                nAsbaclient = bllBase.String(Datacheck.Columns.Contains("nAsbaclient") ? s["nAsbaclient"] : string.Empty),
                CRemiAcc = bllBase.String(Datacheck.Columns.Contains("CRemiAcc") ? s["CRemiAcc"] : string.Empty) 

            }).FirstOrDefault();    
        }
        catch (Exception ex)
        {
            // Any failure from the procedure call or from a column lookup goes to the caller, with
            // nothing logged or changed here.
            throw ex;
        }
        
    }

    #endregion

    #region GetProductMaster 

        /// <summary>
        /// Returns the product code, name and optional flag from the first row of
        /// Fa_productmaster_sp, or the type's default when there are no rows.
        /// </summary>
        public ProductMasterDetailSC Setproductmaster(DataTable Datacheck)
        {
            try
            {
                // As in Setotherdetails, Cprodflag is read from the row only when Datacheck has a
                // column of that name. The trailing ?? turns a null from bllBase.String into empty
                // text, so Cprodflag is never null after this line. The other two properties have
                // no such guard, and Productcode and Productname must always be in the result.
                return DataService.ExecuteList("Fa_productmaster_sp", CommandType.StoredProcedure, Datacheck).AsEnumerable().Select(s => new ProductMasterDetailSC
            {

                Productcode = bllBase.Int32(s["Productcode"]),
                Productname = bllBase.String(s["Productname"]),
                Cprodflag = bllBase.String(Datacheck.Columns.Contains("Cprodflag") ? s["Cprodflag"] : string.Empty)??string.Empty

            }).FirstOrDefault();
            }
            catch (Exception ex)
            {
                // Failures reach the caller unchanged in type, so a missing column shows up as the
                // indexer's exception.
                throw ex;
            }
            
        }

        # endregion 

        #region Get RemissierDetail 

        /// <summary>
        /// Reads the first row of Fap_getremmidetail_sp into a RemissierDetailSC. The row holds one
        /// exchange code, one validity date and four sub-broker slots. Each slot has a jobbing,
        /// delivery, futures and option rate (each read as a double), a type text for each rate,
        /// and a cvolbrok text. Every column is read without a check, so the procedure must return
        /// all of them.
        /// </summary>
        public RemissierDetailSC Setremissierdetail(DataTable Datacheck)
        {
            try
            {
                // Dtvalidupto is turned into a nullable date. If bllBase.DateTime gives
                // DateTime.MinValue, the property is null. Otherwise it holds the converted date,
                // so callers test HasValue rather than compare with MinValue. The column is
                // converted twice, once for the test and once for the value. Slots 3 and 4 read
                // their sub-broker code from Subrok3 and Subrok4, while slots 1 and 2 use Csubrok1
                // and Csubrok2. The cvolbrok1 column is asked for as Cvolbrok1. DataRow lookups by
                // name fall back to a case-insensitive match, so it still finds a column spelled
                // in either case.
                return DataService.ExecuteList("Fap_getremmidetail_sp", CommandType.StoredProcedure, Datacheck).AsEnumerable().Select(s => new RemissierDetailSC
            {
                Exchcode = bllBase.String(s["Exchcode"]),
                Csubrok1 = bllBase.String(s["Csubrok1"]),
                Dtvalidupto = bllBase.DateTime(s["Dtvalidupto"]) == DateTime.MinValue ? (DateTime?)null : bllBase.DateTime(s["Dtvalidupto"]),
                Jobbingrate1 = bllBase.Double(s["Jobbingrate1"]),
                Jobbingtype1 = bllBase.String(s["Jobbingtype1"]),
                Deliveryrate1 = bllBase.Double(s["Deliveryrate1"]),
                Deltype1 = bllBase.String(s["Deltype1"]),
                Futuresrate1 = bllBase.Double(s["Futuresrate1"]),
                Futtype1 = bllBase.String(s["Futtype1"]),
                Optionrate1 = bllBase.Double(s["Optionrate1"]),
                Opttype1 = bllBase.String(s["Opttype1"]),
                Csubrok2 = bllBase.String(s["Csubrok2"]),
                Jobbingrate2 = bllBase.Double(s["Jobbingrate2"]),
                Jobbingtype2 = bllBase.String(s["Jobbingtype2"]),
                Deliveryrate2 = bllBase.Double(s["Deliveryrate2"]),
                Deltype2 = bllBase.String(s["Deltype2"]),
                Futuresrate2 = bllBase.Double(s["Futuresrate2"]),
                Futtype2 = bllBase.String(s["Futtype2"]),
                Optionrate2 = bllBase.Double(s["Optionrate2"]),
                Opttype2 = bllBase.String(s["Opttype2"]),
                Subrok3 = bllBase.String(s["Subrok3"]),
                Jobbingrate3 = bllBase.Double(s["Jobbingrate3"]),
                Jobbingtype3 = bllBase.String(s["Jobbingtype3"]),
                Deliveryrate3 = bllBase.Double(s["Deliveryrate3"]),
                Deltype3 = bllBase.String(s["Deltype3"]),
                Futuresrate3 = bllBase.Double(s["Futuresrate3"]),
                Futtype3 = bllBase.String(s["Futtype3"]),
                Optionrate3 = bllBase.Double(s["Optionrate3"]),
                Opttype3 = bllBase.String(s["Opttype3"]),
                Subrok4 = bllBase.String(s["Subrok4"]),
                Jobbingrate4 = bllBase.Double(s["Jobbingrate4"]),
                Jobbingtype4 = bllBase.String(s["Jobbingtype4"]),
                Deliveryrate4 = bllBase.Double(s["Deliveryrate4"]),
                Deltype4 = bllBase.String(s["Deltype4"]),
                Futuresrate4 = bllBase.Double(s["Futuresrate4"]),
                Futtype4 = bllBase.String(s["Futtype4"]),
                Optionrate4 = bllBase.Double(s["Optionrate4"]),
                Opttype4 = bllBase.String(s["Opttype4"]),
                cvolbrok1 = bllBase.String(s["Cvolbrok1"]),
                cvolbrok2 = bllBase.String(s["cvolbrok2"]),
                cvolbrok3 = bllBase.String(s["cvolbrok3"]),
                cvolbrok4 = bllBase.String(s["cvolbrok4"]),
            }).FirstOrDefault();    
            }
            catch (Exception ex)
            {
                // Errors from the procedure call or from any of the unchecked column reads above
                // are passed straight on to the caller.
                throw ex;
            }

            
        }

        #endregion 

    }
}
