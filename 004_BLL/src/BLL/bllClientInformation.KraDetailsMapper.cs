/*
 * Builds a Model.KraClientDetailsIISC object from one data row of client document details, copying
 * each text field and each date field by column name. Every field is guarded by a check that the
 * column exists in ClientTable, a member of the enclosing mapper, so a schema without a given
 * column still maps and that field takes a fallback. Text fields fall back to an empty string, and
 * date fields fall back to LastUpdated, another member of the mapper. The method reads those two
 * members and the row, and builds a new object on each call without changing any shared state.
 */
using System;
using System.Data;
using Model;
using DAL;
using System.Security.Principal;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        private sealed partial class ClientDetailsMapper
        {
            /// <summary>
            /// This method create a object from a given data row.
            /// </summary>
            internal Model.KraClientDetailsIISC MapClientDetails(System.Data.DataRow dr)
            {

                // A fresh model is created on each call, so repeated calls over many rows give
                // independent objects.
                Model.KraClientDetailsIISC modelInfo = new Model.KraClientDetailsIISC();
                // This is the pattern for every string field below. If ClientTable lacks the
                // column, the field is an empty string. If it has the column, the value goes
                // through bllBase.String with true as its second argument, and a null result is
                // replaced by an empty string, so this method never leaves a text property null.
                // The check is made on ClientTable, not on dr.Table, so dr must carry every column
                // ClientTable has, or the indexer dr[...] throws.
                modelInfo.Cleaseno = ClientTable.Columns.Contains("Cleaseno") ? bllBase.String(dr["Cleaseno"], true) ?? "" : "";
                modelInfo.Cplaceoflease = ClientTable.Columns.Contains("Cplaceoflease") ? bllBase.String(dr["Cplaceoflease"], true) ?? "" : "";
                // This is the pattern for every date field below. The value is converted with
                // bllBase.DateTime, and a result equal to DateTime.MinValue is replaced with
                // LastUpdated, as is a missing column. For example, if the Dtplacelease value
                // converts to DateTime.MinValue, Dtplacelease receives LastUpdated rather than the
                // minimum date. The conversion runs twice per field, once for the test and once
                // for the value. The cast to DateTime? gives the inner conditional a nullable
                // result type.
                modelInfo.Dtplacelease = ClientTable.Columns.Contains("Dtplacelease") ? bllBase.DateTime(dr["Dtplacelease"]) != DateTime.MinValue ? (DateTime?)bllBase.DateTime(dr["Dtplacelease"]) : LastUpdated : LastUpdated;
                modelInfo.Cagreementno = ClientTable.Columns.Contains("Cagreementno") ? bllBase.String(dr["Cagreementno"], true) ?? "" : "";
                modelInfo.Cplaceofagreement = ClientTable.Columns.Contains("Cplaceofagreement") ? bllBase.String(dr["Cplaceofagreement"], true) ?? "" : "";
                // The agreement number, place and date follow the same two patterns, and a dropped
                // column affects only its own property.
                modelInfo.Dtofagreement = ClientTable.Columns.Contains("Dtofagreement") ? bllBase.DateTime(dr["Dtofagreement"]) != DateTime.MinValue ? (DateTime?)bllBase.DateTime(dr["Dtofagreement"]) : LastUpdated : LastUpdated;
                modelInfo.Cgasprovider = ClientTable.Columns.Contains("Cgasprovider") ? bllBase.String(dr["Cgasprovider"], true) ?? "" : "";
                modelInfo.Cgasbillno = ClientTable.Columns.Contains("Cgasbillno") ? bllBase.String(dr["Cgasbillno"], true) ?? "" : "";
                modelInfo.Dtgasbilldate = ClientTable.Columns.Contains("Dtgasbilldate") ? bllBase.DateTime(dr["Dtgasbilldate"]) != DateTime.MinValue ? (DateTime?)bllBase.DateTime(dr["Dtgasbilldate"]) : LastUpdated : LastUpdated;
                modelInfo.Cinsurancecompanyname = ClientTable.Columns.Contains("Cinsurancecompanyname") ? bllBase.String(dr["Cinsurancecompanyname"], true) ?? "" : "";
                modelInfo.Cinsurancepolicyno = ClientTable.Columns.Contains("Cinsurancepolicyno") ? bllBase.String(dr["Cinsurancepolicyno"], true) ?? "" : "";
                // Dbilldate and Dtinsurancepolicy are read from separate columns, so either can
                // fall back to LastUpdated while the other holds a real date.
                modelInfo.Dbilldate = ClientTable.Columns.Contains("Dbilldate") ? bllBase.DateTime(dr["Dbilldate"]) != DateTime.MinValue ? (DateTime?)bllBase.DateTime(dr["Dbilldate"]) : LastUpdated : LastUpdated;
                modelInfo.Dtinsurancepolicy = ClientTable.Columns.Contains("Dtinsurancepolicy") ? bllBase.DateTime(dr["Dtinsurancepolicy"]) != DateTime.MinValue ? (DateTime?)bllBase.DateTime(dr["Dtinsurancepolicy"]) : LastUpdated : LastUpdated;
                modelInfo.Ctelserviceprovider = ClientTable.Columns.Contains("Ctelserviceprovider") ? bllBase.String(dr["Ctelserviceprovider"], true) ?? "" : "";
                modelInfo.Ctellbillno = ClientTable.Columns.Contains("Ctellbillno") ? bllBase.String(dr["Ctellbillno"], true) ?? "" : "";
                modelInfo.Dttellno = ClientTable.Columns.Contains("Dttellno") ? bllBase.DateTime(dr["Dttellno"]) != DateTime.MinValue ? (DateTime?)bllBase.DateTime(dr["Dttellno"]) : LastUpdated : LastUpdated;
                modelInfo.Celectricityprovider = ClientTable.Columns.Contains("Celectricityprovider") ? bllBase.String(dr["Celectricityprovider"], true) ?? "" : "";
                modelInfo.Celectricitybillno = ClientTable.Columns.Contains("Celectricitybillno") ? bllBase.String(dr["Celectricitybillno"], true) ?? "" : "";
                modelInfo.Dtelectricitybill = ClientTable.Columns.Contains("Dtelectricitybill") ? bllBase.DateTime(dr["Dtelectricitybill"]) != DateTime.MinValue ? (DateTime?)bllBase.DateTime(dr["Dtelectricitybill"]) : LastUpdated : LastUpdated;
                modelInfo.Cpassportno = ClientTable.Columns.Contains("Cpassportno") ? bllBase.String(dr["Cpassportno"], true) ?? "" : "";
                modelInfo.Cpassportplace = ClientTable.Columns.Contains("Cpassportplace") ? bllBase.String(dr["Cpassportplace"], true) ?? "" : "";
                // Passport issue and expiry dates are mapped independently. When both are missing
                // or equal to the minimum, both hold the same LastUpdated value.
                modelInfo.Dtpassportissue = ClientTable.Columns.Contains("Dtpassportissue") ? bllBase.DateTime(dr["Dtpassportissue"]) != DateTime.MinValue ? (DateTime?)bllBase.DateTime(dr["Dtpassportissue"]) : LastUpdated : LastUpdated;
                modelInfo.Dtpassportexpiry = ClientTable.Columns.Contains("Dtpassportexpiry") ? bllBase.DateTime(dr["Dtpassportexpiry"]) != DateTime.MinValue ? (DateTime?)bllBase.DateTime(dr["Dtpassportexpiry"]) : LastUpdated : LastUpdated;
                modelInfo.Cvoterid = ClientTable.Columns.Contains("Cvoterid") ? bllBase.String(dr["Cvoterid"], true) ?? "" : "";
                modelInfo.Cvoterplace = ClientTable.Columns.Contains("Cvoterplace") ? bllBase.String(dr["Cvoterplace"], true) ?? "" : "";
                modelInfo.Dtvoterissue = ClientTable.Columns.Contains("Dtvoterissue") ? bllBase.DateTime(dr["Dtvoterissue"]) != DateTime.MinValue ? (DateTime?)bllBase.DateTime(dr["Dtvoterissue"]) : LastUpdated : LastUpdated;
                modelInfo.Cdrivinglicno = ClientTable.Columns.Contains("Cdrivinglicno") ? bllBase.String(dr["Cdrivinglicno"], true) ?? "" : "";
                modelInfo.Cdrivissueplace = ClientTable.Columns.Contains("Cdrivissueplace") ? bllBase.String(dr["Cdrivissueplace"], true) ?? "" : "";
                // The licence issue and expiry dates behave the same way, each falling back to
                // LastUpdated on its own.
                modelInfo.Dtdrivlicnoissue = ClientTable.Columns.Contains("Dtdrivlicnoissue") ? bllBase.DateTime(dr["Dtdrivlicnoissue"]) != DateTime.MinValue ? (DateTime?)bllBase.DateTime(dr["Dtdrivlicnoissue"]) : LastUpdated : LastUpdated;
                modelInfo.Dtdrilicnovexpiry = ClientTable.Columns.Contains("Dtdrilicnovexpiry") ? bllBase.DateTime(dr["Dtdrilicnovexpiry"]) != DateTime.MinValue ? (DateTime?)bllBase.DateTime(dr["Dtdrilicnovexpiry"]) : LastUpdated : LastUpdated;
                modelInfo.Crationcardno = ClientTable.Columns.Contains("Crationcardno") ? bllBase.String(dr["Crationcardno"], true) ?? "" : "";
                modelInfo.Crationcardplace = ClientTable.Columns.Contains("Crationcardplace") ? bllBase.String(dr["Crationcardplace"], true) ?? "" : "";
                modelInfo.Dtrationcardissue = ClientTable.Columns.Contains("Dtrationcardissue") ? bllBase.DateTime(dr["Dtrationcardissue"]) != DateTime.MinValue ? (DateTime?)bllBase.DateTime(dr["Dtrationcardissue"]) : LastUpdated : LastUpdated;
                // The column name Regiplace lacks the C prefix that its neighbours carry, and the
                // lookup uses that exact name.
                modelInfo.Cregino = ClientTable.Columns.Contains("Cregino") ? bllBase.String(dr["Cregino"], true) ?? "" : "";
                modelInfo.Regiplace = ClientTable.Columns.Contains("Regiplace") ? bllBase.String(dr["Regiplace"], true) ?? "" : "";
                modelInfo.Dtregidate = ClientTable.Columns.Contains("Dtregidate") ? bllBase.DateTime(dr["Dtregidate"]) != DateTime.MinValue ? (DateTime?)bllBase.DateTime(dr["Dtregidate"]) : LastUpdated : LastUpdated;
                modelInfo.Cregiauthority = ClientTable.Columns.Contains("Cregiauthority") ? bllBase.String(dr["Cregiauthority"], true) ?? "" : "";
                // Each assignment reads only its own column, so the order of these lines does not
                // change the result.
                modelInfo.Cbillmaintno = ClientTable.Columns.Contains("Cbillmaintno") ? bllBase.String(dr["Cbillmaintno"], true) ?? "" : "";
                modelInfo.Cnameofsociety = ClientTable.Columns.Contains("Cnameofsociety") ? bllBase.String(dr["Cnameofsociety"], true) ?? "" : "";
                modelInfo.Dtbillmaint = ClientTable.Columns.Contains("Dtbillmaint") ? bllBase.DateTime(dr["Dtbillmaint"]) != DateTime.MinValue ? (DateTime?)bllBase.DateTime(dr["Dtbillmaint"]) : LastUpdated : LastUpdated;
                // These are the last two text fields. After them, every property set here holds a
                // non-null string or a date.
                modelInfo.COtherserviceprovider = ClientTable.Columns.Contains("COtherserviceprovider") ? bllBase.String(dr["COtherserviceprovider"], true) ?? "" : "";
                modelInfo.COtherbillno = ClientTable.Columns.Contains("COtherbillno") ? bllBase.String(dr["COtherbillno"], true) ?? "" : "";

                // Any property of KraClientDetailsIISC not set above keeps the default it gets
                // from that type.
                return modelInfo;
            }
        }
    }
}
