/*
 * Turns loosely shaped DataTables into new tables built from typed model rows. Each static method
 * projects every source row into a model object and converts each cell with the String, Int32,
 * Double or StringWithoutTrim helpers. CopyToDataTable then turns the sequence of model objects
 * into the table that is returned. Columns guarded by dt.Columns.Contains are optional and get a
 * fixed default when absent, while unguarded columns must exist in the input. The methods share no
 * state and can be called in any order.
 */
using System;
using System.Data;
using System.Linq;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Collections.Concurrent;
using System.Net.Http;

namespace BLL
{
    public partial class bllCommon : BLL.BllDisposable
    {
        /// <summary>
        /// Builds the client-list table for inputs whose schema varies. All eighteen fields are
        /// optional, so a source that carries only CODE and FAMILY still yields one row per input
        /// row, with empty strings in the other sixteen fields.
        /// </summary>
        public static DataTable getClientListFromDatatable(DataTable dt)
        {
            // The column checks sit inside the projection, so they run once per field for every
            // row. They give the same answer for every row because dt's schema does not change
            // while the query runs.
            DataTable dtclientlist = (from DataRow dr in dt.AsEnumerable()
                                      select new Model.getClientlisttable()
                                      {
                                          // OOWNCODE alone goes through StringWithoutTrim, while
                                          // every other column here uses String. Changing the
                                          // helper on this line changes how only this one value is
                                          // converted.
                                          OOWNCODE = dt.Columns.Contains("OOWNCODE") ? StringWithoutTrim(dr["OOWNCODE"]) : "",
                                          FIBSACCT = dt.Columns.Contains("FIBSACCT") ? String(dr["FIBSACCT"]) : "",
                                          BRCODE = dt.Columns.Contains("BRCODE") ? String(dr["BRCODE"]) : "",
                                          CTERMCODE = dt.Columns.Contains("CTERMCODE") ? String(dr["CTERMCODE"]) : "",
                                          FIBSTYPE = dt.Columns.Contains("FIBSTYPE") ? String(dr["FIBSTYPE"]) : "",
                                          CODE = dt.Columns.Contains("CODE") ? String(dr["CODE"]) : "",
                                          FAMILY = dt.Columns.Contains("FAMILY") ? String(dr["FAMILY"]) : "",
                                          SUBCODE = dt.Columns.Contains("SUBCODE") ? String(dr["SUBCODE"]) : "",
                                          GROUPCODE = dt.Columns.Contains("GROUPCODE") ? String(dr["GROUPCODE"]) : "",
                                          SUBFAMILY = dt.Columns.Contains("SUBFAMILY") ? String(dr["SUBFAMILY"]) : "",
                                          Address1 = dt.Columns.Contains("Address1") ? String(dr["Address1"]) : "",
                                          Address2 = dt.Columns.Contains("Address2") ? String(dr["Address2"]) : "",
                                          Address3 = dt.Columns.Contains("Address3") ? String(dr["Address3"]) : "",
                                          CityName = dt.Columns.Contains("CityName") ? String(dr["CityName"]) : "",
                                          State = dt.Columns.Contains("State") ? String(dr["State"]) : "",
                                          PinCode = dt.Columns.Contains("PinCode") ? String(dr["PinCode"]) : "",
                                          Country = dt.Columns.Contains("Country") ? String(dr["Country"]) : "",
                                          PANNumber = dt.Columns.Contains("PANNumber") ? String(dr["PANNumber"]) : ""
                                      }).CopyToDataTable();

            // Nothing is caught in this method, so a conversion failure reaches the caller as the
            // original exception, unlike GetClientlistFromDatatable.
            return dtclientlist;
        }
        /// <summary>
        /// Product master rows require the NPRODUCTCODE and CPRODUCTDESCRIPTION columns. Only
        /// CPRODTYPE is optional, and it defaults to an empty string.
        /// </summary>
        public static DataTable getProductmasterFromDatatable(DataTable dt)
        {
            DataTable dtProductmaster = (from DataRow dr in dt.AsEnumerable()
                                         select new Model.ProductMaster()
                                         {
                                             // Indexing dr by a column name that is not in the
                                             // table throws ArgumentException. A source without
                                             // NPRODUCTCODE therefore fails the whole call rather
                                             // than producing a default value.
                                             NPRODUCTCODE = Int32(dr["NPRODUCTCODE"]),
                                             CPRODUCTDESCRIPTION = String(dr["CPRODUCTDESCRIPTION"]),
                                             CPRODTYPE = dt.Columns.Contains("CPRODTYPE") ? String(dr["CPRODTYPE"]) : ""
                                         }).CopyToDataTable();

            return dtProductmaster;
        }
        /// <summary>
        /// Maps margining limit rows. Apart from Multiplier, every column read here must be
        /// present, so the input needs the full limit schema, including productName, POValue and
        /// the five inclusion and option multiplier columns at the end.
        /// </summary>
        public static DataTable getMarginingParameterFromDatatable(DataTable dt)
        {
            // Two fields never depend on the source row alone: IsSelected is set to false for
            // every row, and Multiplier becomes 0 whenever the table has no Multiplier column.
            DataTable dtmarginingParameter = (from DataRow dr in dt.AsEnumerable()
                                              select new Model.MarginParameterLimits()
                                              {
                                                  // cPeriodicity reads the column spelled
                                                  // "Cperiodicity". GrossCheck is read twice, once
                                                  // into GrossCheck and once into grossCheck, so for
                                                  // any row the two properties hold the same converted
                                                  // value.
                                                  periodicity = Int32(dr["periodicity"]),
                                                  cPeriodicity = String(dr["Cperiodicity"]),
                                                  ClientLimit = Double(dr["ClientLimit"]),
                                                  GEMultiplier = Double(dr["GEMultiplier"]),
                                                  GrossCheck = Int32(dr["GrossCheck"]),
                                                  IEMargin = Double(dr["IEMargin"]),
                                                  IMMultiplier = Double(dr["IMMultiplier"]),
                                                  IncludeMTMP = Double(dr["IncludeMTMP"]),
                                                  INPremium = Double(dr["INPremium"]),
                                                  MOQuantity = Double(dr["MOQuantity"]),
                                                  MOValue = Double(dr["MOValue"]),
                                                  MTMOrderMultiplier = Double(dr["MTMOrderMultiplier"]),
                                                  NEMultiplier = Double(dr["NEMultiplier"]),
                                                  NPMultiplier = Double(dr["NPMultiplier"]),
                                                  NSMultiplier = Double(dr["NSMultiplier"]),
                                                  NQLimit = Double(dr["NQLimit"]),
                                                  POrderMultiplier = Double(dr["POrderMultiplier"]),
                                                  RetainMultiplier = Double(dr["RetainMultiplier"]),
                                                  SingleTrnLimit = Double(dr["SingleTrnLimit"]),
                                                  SingleTrnQty = Double(dr["SingleTrnQty"]),
                                                  TurnOverMultiplier = Double(dr["TurnOverMultiplier"]),
                                                  BEMultiplier = Double(dr["BEMultiplier"]),
                                                  GEAlertPercent1 = Double(dr["GEAlertPercent1"]),
                                                  GEAlertPercent2 = Double(dr["GEAlertPercent2"]),
                                                  GEAlertPercent3 = Double(dr["GEAlertPercent3"]),
                                                  MTMAlertPercent1 = Double(dr["MTMAlertPercent1"]),
                                                  MTMAlertPercent2 = Double(dr["MTMAlertPercent2"]),
                                                  MTMAlertPercent3 = Double(dr["MTMAlertPercent3"]),
                                                  NEAlertPercent1 = Double(dr["NEAlertPercent1"]),
                                                  NEAlertPercent2 = Double(dr["NEAlertPercent2"]),
                                                  NEAlertPercent3 = Double(dr["NEAlertPercent3"]),
                                                  PenAlertPercent1 = Double(dr["PenAlertPercent1"]),
                                                  PenAlertPercent2 = Double(dr["PenAlertPercent2"]),
                                                  PenAlertPercent3 = Double(dr["PenAlertPercent3"]),
                                                  SEAlertPercent1 = Double(dr["SEAlertPercent1"]),
                                                  SEAlertPercent2 = Double(dr["SEAlertPercent2"]),
                                                  SEAlertPercent3 = Double(dr["SEAlertPercent3"]),
                                                  TurnAlertPercent1 = Double(dr["TurnAlertPercent1"]),
                                                  TurnAlertPercent2 = Double(dr["TurnAlertPercent2"]),
                                                  TurnAlertPercent3 = Double(dr["TurnAlertPercent3"]),
                                                  UseMultiplier = String(dr["UseMultiplier"]),
                                                  Multiplier = dt.Columns.Contains("Multiplier") ? Int32(dr["Multiplier"]) : 0,
                                                  IsSelected = false,
                                                  productName = String(dr["productName"]),
                                                  grossCheck = Int32(dr["GrossCheck"]),
                                                  POValue = Double(dr["POValue"]),
                                                  NMAREXPLIMITINCLUSION = Double(dr["NMAREXPLIMITINCLUSION"]),
                                                  NMTMLIMITINCLUSION = Double(dr["NMTMLIMITINCLUSION"]),
                                                  NOPTIONLIMITINCLUSION = Double(dr["NOPTIONLIMITINCLUSION"]),
                                                  NOPTIONPREMULTIPLIER = Double(dr["NOPTIONPREMULTIPLIER"]),
                                                  NOPTIONWRITERMULTIPLIER = Double(dr["NOPTIONWRITERMULTIPLIER"]),
                                              }).CopyToDataTable();

            return dtmarginingParameter;
        }
        /// <summary>
        /// Differs from getClientListFromDatatable by requiring eleven columns, CLIENTCODE through
        /// CRELATIONSHIPCODE. Only cParent is optional, and it defaults to "N". For example, a
        /// table with the eleven columns but no cParent yields rows whose cParent is always "N".
        /// </summary>
        public static DataTable GetClientlistFromDatatable(DataTable dt)
        {
            // The try covers both the per-row projection and the table copy, so a failure in
            // either step ends up in the same catch.
            try
            {
                DataTable dtclientlist = dt.AsEnumerable().Select(dr => new Model.Clientlist
                {
                    CLIENTCODE = String(dr["CLIENTCODE"]),
                    CLIENTNAME = String(dr["CLIENTNAME"]),
                    BRCODE = String(dr["BRCODE"]),
                    FAMILY = String(dr["FAMILY"]),
                    SUBFAMILY = String(dr["SUBFAMILY"]),
                    SUBCODE = String(dr["SUBCODE"]),
                    CTERMCODE = String(dr["CTERMCODE"]),
                    DEALERCODE = String(dr["DEALERCODE"]),
                    CINTRODUCERCODE = String(dr["CINTRODUCERCODE"]),
                    CTEAMLEADER = String(dr["CTEAMLEADER"]),
                    CRELATIONSHIPCODE = String(dr["CRELATIONSHIPCODE"]),
                    cParent = dt.Columns.Contains("cParent") ? String(dr["cParent"]) : "N"
                }).CopyToDataTable();
                return dtclientlist;

            }
            catch (Exception ex)
            {
                // Any failure, such as a missing required column, is rethrown as a plain Exception
                // whose message is the text returned by bllBase.ErrorHandling. ex is not passed as
                // the inner exception, so callers receive only that message and not the original
                // exception type.
                throw new Exception(bllBase.ErrorHandling(ex));

            }
        }
    }
}
