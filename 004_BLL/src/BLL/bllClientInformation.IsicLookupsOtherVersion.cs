/*
 * Each method asks a data-access object for a DataSet and projects the rows of its first table
 * into model objects, whose string fields fall back to "NA" when a column is missing. A new
 * data-access object is created for each call, so no state is shared between methods. The lookups
 * (ISIC codes, holder types, KRA statuses) pass a search term through to the data layer. The FATCA
 * details and record template methods keep only the first row and return an empty model instead of
 * null when the table has no rows. Every method reads ds.Tables[0] without checking, so it relies
 * on the data layer returning at least one table.
 */
using System;
using System.Linq;
using System.Data;

namespace BLL
{
	public partial class bllClientInformation : BllDisposable 
    {

        /// <summary>
        /// The term is passed unchanged to dalPageProcess.getISICLocal; any filtering or matching
        /// happens in the data layer.
        /// </summary>
        public Model.getISICLocalSC getIsicLocal(string term)
        {
            LDAdmin.dal.dalPageProcess obj = new LDAdmin.dal.dalPageProcess();

            DataSet ds = new DataSet();
            ds = obj.getISICLocal(term);

            Model.getISICLocalSC objnew = new Model.getISICLocalSC();

            // Per row, the column is looked up by name in the table schema; if it is absent, or
            // bllBase.String yields null, the field becomes "NA". For example, a table with
            // CISIC_CODE but no vdesc gives every row a real code and a description of "NA".
            var ISICSC = ds.Tables[0].AsEnumerable().Select(dataRow => new Model.getISICLocalSC
            {
                cLocalIsicCode = ds.Tables[0].Columns.Contains("CISIC_CODE") ? bllBase.String(dataRow["CISIC_CODE"], true) ?? "NA" : "NA",
                cLocalIsicDesc = ds.Tables[0].Columns.Contains("vdesc") ? bllBase.String(dataRow["vdesc"], true) ?? "NA" : "NA"
            }).ToList();

            return objnew;
        }


        /// <summary>
        /// Mirrors the local lookup with the same CISIC_CODE and vdesc column names; only the
        /// data-layer call and the target field names differ.
        /// </summary>
        public Model.getISICGlobalSC getIsicGlobel(string term)
        {
            LDAdmin.dal.dalPageProcess obj = new LDAdmin.dal.dalPageProcess();

            DataSet ds = new DataSet();
            ds = obj.getISICGlobal(term);

            Model.getISICGlobalSC objnew = new Model.getISICGlobalSC();

            var ISICSC = ds.Tables[0].AsEnumerable().Select(dataRow => new Model.getISICGlobalSC
            {
                cGlobalIsicCode = ds.Tables[0].Columns.Contains("CISIC_CODE") ? bllBase.String(dataRow["CISIC_CODE"], true) ?? "NA" : "NA",
                cGlobalIsicDesc = ds.Tables[0].Columns.Contains("vdesc") ? bllBase.String(dataRow["vdesc"], true) ?? "NA" : "NA"
            }).ToList();

            return objnew;
        }

        /// <summary>
        /// Holder types use the same "NA" rule on the CHOLDERTYPECODE and CHOLDERTYPEDESC columns.
        /// </summary>
        public Model.getHolderTypeSC GetClientTypes(string term)
        {
            LDAdmin.dal.dalPageProcess getclnt = new LDAdmin.dal.dalPageProcess();

            DataSet ds = new DataSet();

            ds = getclnt.GetClientTypes(term);
            
            Model.getHolderTypeSC objnew = new Model.getHolderTypeSC();

            var ClientTypeSC = ds.Tables[0].AsEnumerable().Select(dataRow => new Model.getHolderTypeSC
            {
                Choldertypecode = ds.Tables[0].Columns.Contains("CHOLDERTYPECODE") ? bllBase.String(dataRow["CHOLDERTYPECODE"], true) ?? "NA" : "NA",
                Choldertypedesc = ds.Tables[0].Columns.Contains("CHOLDERTYPEDESC") ? bllBase.String(dataRow["CHOLDERTYPEDESC"], true) ?? "NA" : "NA"
            }).ToList();

            return objnew;
        }

        /// <summary>
        /// Both the KRA pin and the entity code go to dalViewCSV rather than dalPageProcess, which
        /// serves the other methods here.
        /// </summary>
        public Model.NonIndFatcaDetailsSC GetNonIndFatEntityDetails(string cClientKRAPin, int nEntityCode)
        {
            LDAdmin.dal.dalViewCSV sio = new LDAdmin.dal.dalViewCSV();
            
            DataSet ds = new DataSet();

            ds = sio.GetNonIndFatEntityDetails(cClientKRAPin, nEntityCode);

            Model.NonIndFatcaDetailsSC objnew = new Model.NonIndFatcaDetailsSC();

            // FirstOrDefault keeps only the first row, so any further rows for the same pin and
            // entity are ignored.
            var ClientFatcaSC = ds.Tables[0].AsEnumerable().Select(dataRow => new Model.NonIndFatcaDetailsSC
            {
                cCoutryofRegistration = ds.Tables[0].Columns.Contains("cCoutryofRegistration") ? bllBase.String(dataRow["cCoutryofRegistration"], true) ?? "NA" : "NA",
                cNonIndFFIflag = ds.Tables[0].Columns.Contains("cNonIndFFIflag") ? bllBase.String(dataRow["cNonIndFFIflag"], true) ?? "NA" : "NA",
                cNonIndFIICategory = ds.Tables[0].Columns.Contains("cNonIndFIICategory") ? bllBase.String(dataRow["cNonIndFIICategory"], true) ?? "NA" : "NA",
                cNonIndEntityType = ds.Tables[0].Columns.Contains("cNonIndEntityType") ? bllBase.String(dataRow["cNonIndEntityType"], true) ?? "NA" : "NA",
                cNonIndEntityCat = ds.Tables[0].Columns.Contains("cNonIndEntityCat") ? bllBase.String(dataRow["cNonIndEntityCat"], true) ?? "NA" : "NA",
                cNonIndGIINNo = ds.Tables[0].Columns.Contains("cNonIndGIINNo") ? bllBase.String(dataRow["cNonIndGIINNo"], true) ?? "NA" : "NA",
                cFatcaStatus = ds.Tables[0].Columns.Contains("cFatcaStatus") ? bllBase.String(dataRow["cFatcaStatus"], true) ?? "NA" : "NA",
                W8BenE = HasAcceptableColumnValue("nW8BenEcode", ds.Tables[0], dataRow),
                SubUSOwnerPassive = HasAcceptableColumnValue("nSubUSOwnerCode", ds.Tables[0], dataRow),
                cNonIndLocalISICCode = ds.Tables[0].Columns.Contains("cNonIndLocalISICCode") ? bllBase.String(dataRow["cNonIndLocalISICCode"], true) ?? "NA" : "NA",
                cNonIndGlobalISICCode = ds.Tables[0].Columns.Contains("cNonIndGlobalISICCode") ? bllBase.String(dataRow["cNonIndGlobalISICCode"], true) ?? "NA" : "NA"
            }).FirstOrDefault();

            // With zero rows FirstOrDefault yields null, so the caller gets a freshly constructed
            // NonIndFatcaDetailsSC instead of null.
            return ClientFatcaSC ?? objnew;
        }

        #region Send Reports

        /// <summary>
        /// Takes no search term, so whatever the data layer returns first is treated as the
        /// template.
        /// </summary>
        public Model.ChargeLabelPair GetRecordTemplate()
        {
            LDAdmin.dal.dalPageProcess obj = new LDAdmin.dal.dalPageProcess();

            DataSet ds = new DataSet();
            ds = obj.GetRecordTemplate();

            Model.ChargeLabelPair objnew = new Model.ChargeLabelPair();

            // Unlike the other methods there is no ?? "NA" here: only a missing column gives "NA",
            // and whatever bllBase.String returns for a present column is kept as is.
            var TblLDSC = ds.Tables[0].AsEnumerable().Select(dataRow => new Model.ChargeLabelPair
            {
                Str1 = ds.Tables[0].Columns.Contains("vString1") ? bllBase.String(dataRow["vString1"], true) : "NA",
                Str2 = ds.Tables[0].Columns.Contains("vString2") ? bllBase.String(dataRow["vString2"], true) : "NA",
                Str3 = ds.Tables[0].Columns.Contains("vString3") ? bllBase.String(dataRow["vString3"], true) : "NA"
            }).FirstOrDefault();

            // Same empty-table fallback as the FATCA details, so callers never receive null.
            return TblLDSC ?? objnew;
        }

        #endregion

        public Model.getKRAStatusSC GetKRAStatus(string term)
        {
            LDAdmin.dal.dalPageProcess getclnt = new LDAdmin.dal.dalPageProcess();

            DataSet ds = new DataSet();

            ds = getclnt.GetKRAStatus(term);

            Model.getKRAStatusSC objnew = new Model.getKRAStatusSC();

            // The modified code and description read the same CKRAstatuscode and CKRAstatusdesc
            // columns, so each row starts with its modified pair equal to its current pair.
            var KraSC = ds.Tables[0].AsEnumerable().Select(dataRow => new Model.getKRAStatusSC
            {
                cKRAstatuscode = ds.Tables[0].Columns.Contains("CKRAstatuscode") ? bllBase.String(dataRow["CKRAstatuscode"], true) : "NA",
                cKRAstatusdesc = ds.Tables[0].Columns.Contains("CKRAstatusdesc") ? bllBase.String(dataRow["CKRAstatusdesc"], true) : "NA",
                ckrastatusmodifiedcode = ds.Tables[0].Columns.Contains("CKRAstatuscode") ? bllBase.String(dataRow["CKRAstatuscode"], true) : "NA",
                ckrastatusmodifieddesc = ds.Tables[0].Columns.Contains("CKRAstatusdesc") ? bllBase.String(dataRow["CKRAstatusdesc"], true) : "NA"
            }).ToList();

            return objnew;
        }
    }
}
