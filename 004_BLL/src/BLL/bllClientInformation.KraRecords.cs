/*
 * Turns the rows of a DataTable into an observable collection of KRA client detail models, one
 * model per row in table order. Nearly every property is filled only when its source column exists
 * in the table, so tables with only some of the columns still map. A missing column or a null
 * result becomes an empty string for text fields and null for date fields. Date fields also become
 * null when bllBase.DateTime returns DateTime.MinValue for the cell.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        /// <summary>
        /// Builds the whole collection from tbl in a single pass, and an empty table gives an empty
        /// collection. The table must contain the cmasterpancode and cmasterpanrelation columns,
        /// because those two cells are read without a Contains check. Several properties read the
        /// same column: Cresdistatus copies cresdstatusdesc, Maskedaddressproofrefid copies
        /// Caddressproofrefid, Maskedpfraddressproofrefid copies cpfraddressproofrefid, and both
        /// address proof descriptions come from caddressproofdesc. CCoraddressproofcode reads
        /// cperaddressproofcode, and Dpfraddressproofdate1 reads dpfraddressproofdate2.
        /// </summary>
        private ObservableCollection<Model.KraClientDetailsSC> getRecords(DataTable tbl)
        {
            // Each text field follows one pattern: Contains check, then bllBase.String(cell,
            // true), then ?? "". Cnationalityothers and cmasterpanrelation use StringPropCase
            // instead. Each date field calls bllBase.DateTime twice, once to compare with MinValue
            // and once for the value, so a MinValue result such as one for an empty Dtstatement
            // becomes null. CPoliticalExposed is "Y" only when the cell is exactly "Y", is "N" for
            // any other value when the column exists, and is "" when the column is absent.
            // cdocipvcode works the other way round: it is "N" when the column is absent and "Y"
            // only when bllBase.String returns null. CPoliticalRelation is left to
            // HasAcceptableColumnValue.
            return new ObservableCollection<Model.KraClientDetailsSC>(tbl.AsEnumerable().Select(row => new Model.KraClientDetailsSC
            {
                Centitycode = tbl.Columns.Contains("Centitycode") ?  bllBase.String(row["Centitycode"], true)?? "" : "",
                Centitydesc = tbl.Columns.Contains("Centitydesc") ? bllBase.String(row["Centitydesc"], true) ?? "":"",
                Capplicationnumber = tbl.Columns.Contains("Capplicationnumber") ? bllBase.String(row["Capplicationnumber"], true) ?? "":"",
                Dtstatement = tbl.Columns.Contains("Dtstatement") ? bllBase.DateTime(row["Dtstatement"]) != DateTime.MinValue ? (DateTime?)bllBase.DateTime(row["Dtstatement"]) : null : null,
                Dapplicationdate = tbl.Columns.Contains("Dapplicationdate") ? bllBase.DateTime(row["Dapplicationdate"]) != DateTime.MinValue ? (DateTime?)bllBase.DateTime(row["Dapplicationdate"]) : null : null,
                dtbusinessdt = tbl.Columns.Contains("dtbusinessdt") ? bllBase.DateTime(row["dtbusinessdt"]) != DateTime.MinValue ? (DateTime?)bllBase.DateTime(row["dtbusinessdt"]) : null : null,
                Cpancopyenclosed = tbl.Columns.Contains("cpancopyenclosed") ? bllBase.String(row["cpancopyenclosed"], true)??"":"",
                Cpanexempted = tbl.Columns.Contains("cpanexempted") ? bllBase.String(row["cpanexempted"], true) ?? "":"",
                Cpanexemptcode = tbl.Columns.Contains("cpanexemptcode") ? bllBase.String(row["cpanexemptcode"], true) ?? "":"",
                Cpanexemptdesc = tbl.Columns.Contains("cpanexemptdesc") ? bllBase.String(row["cpanexemptdesc"], true) ?? "":"",
                Cfatherhusbandname = tbl.Columns.Contains("cfatherhusbandname") ? bllBase.String(row["cfatherhusbandname"], true) ??"":"",
                Cnationalitycode = tbl.Columns.Contains("cnationalitycode") ? bllBase.String(row["cnationalitycode"], true) ?? "":"",
                Cnationalitydesc = tbl.Columns.Contains("cnationalitydesc") ? bllBase.String(row["cnationalitydesc"], true) ?? "":"",
                Cothercountrycode = tbl.Columns.Contains("cothercountrycode") ? bllBase.String(row["cothercountrycode"], true) ?? "":"",
                Cnationalityothers = tbl.Columns.Contains("cnationalityothers") ? bllBase.StringPropCase(row["cnationalityothers"])?? "":"",
                Othernationality = tbl.Columns.Contains("Othernationality") ? bllBase.String(row["Othernationality"], true)??"":"",
                Cresdstatuscode = tbl.Columns.Contains("cresdstatuscode") ? bllBase.String(row["cresdstatuscode"], true) ?? "":"",
                Cresdstatusdesc = tbl.Columns.Contains("cresdstatusdesc") ? bllBase.String(row["cresdstatusdesc"], true) ??"":"",
                Cresdistatus = tbl.Columns.Contains("cresdstatusdesc") ? bllBase.String(row["cresdstatusdesc"], true)??"":"",
                Coccupationcode = tbl.Columns.Contains("coccupationcode") ? bllBase.String(row["coccupationcode"], true) ??"":"",
                Coccupationdesc = tbl.Columns.Contains("coccupationdesc") ? bllBase.String(row["coccupationdesc"], true) ??"":"",
                Coccupationothers = tbl.Columns.Contains("coccupationothers") ? bllBase.String(row["coccupationothers"], true)??"":"",
                Cplaceofincorporation =tbl.Columns.Contains("cplaceofincorporation") ?  bllBase.String(row["cplaceofincorporation"], true)??"":"",
                Canyotherinformation = tbl.Columns.Contains("canyotherinformation") ? bllBase.String(row["canyotherinformation"], true)??"":"",
                Caddressproofcode =tbl.Columns.Contains("caddressproofcode") ?  bllBase.String(row["caddressproofcode"], true)??"":"",
                CCoraddressproofdesc = tbl.Columns.Contains("caddressproofdesc") ? bllBase.String(row["caddressproofdesc"], true) ?? "" :"",
                Caddressproofrefid = tbl.Columns.Contains("Caddressproofrefid") ? bllBase.String(row["Caddressproofrefid"], true)??"":"",
                Maskedaddressproofrefid = tbl.Columns.Contains("Caddressproofrefid") ? bllBase.String(row["Caddressproofrefid"], true)??"":"",
                Cpfraddressproofrefid = tbl.Columns.Contains("cpfraddressproofrefid") ? bllBase.String(row["cpfraddressproofrefid"], true) ?? "" :"",
                Maskedpfraddressproofrefid = tbl.Columns.Contains("cpfraddressproofrefid") ? bllBase.String(row["cpfraddressproofrefid"], true)??"":"",
                Cperaddressproofcode =tbl.Columns.Contains("cperaddressproofcode") ?  bllBase.String(row["cperaddressproofcode"], true)??"":"",
                Caddressproofdesc = tbl.Columns.Contains("caddressproofdesc") ? bllBase.String(row["caddressproofdesc"], true) ?? "" :"",
                Dpfraddressproofdate = tbl.Columns.Contains("dpfraddressproofdate") ? bllBase.DateTime(row["dpfraddressproofdate"]) != DateTime.MinValue ? (DateTime?)bllBase.DateTime(row["dpfraddressproofdate"]) : null : null,
                Daddressproofdate = tbl.Columns.Contains("daddressproofdate") ? bllBase.DateTime(row["daddressproofdate"]) != DateTime.MinValue ? (DateTime?)bllBase.DateTime(row["daddressproofdate"]) : null : null,
                Dpfraddressproofdate1 = tbl.Columns.Contains("dpfraddressproofdate2") ? bllBase.DateTime(row["dpfraddressproofdate2"]) != DateTime.MinValue ? (DateTime?)bllBase.DateTime(row["dpfraddressproofdate2"]) : null : null,
                Cdocsubmissioncode = tbl.Columns.Contains("cdocsubmissioncode") ? bllBase.String(row["cdocsubmissioncode"], true) ??"":"",
                Cdocsubmissiondesc = tbl.Columns.Contains("cdocsubmissiondesc") ? bllBase.String(row["cdocsubmissiondesc"], true) ?? "":"",
                Personivp = tbl.Columns.Contains("cpersonivp") ? bllBase.String(row["cpersonivp"], true) ?? "":"",
                Ivppersondesig = tbl.Columns.Contains("civppersondesig") ? bllBase.String(row["civppersondesig"], true) ?? "": "",
                Ivporgname = tbl.Columns.Contains("civporgname") ? bllBase.String(row["civporgname"], true) ?? "":"",
                CAmlcategory = tbl.Columns.Contains("CAmlcategory") ? bllBase.String(row["CAmlcategory"], true) ?? "":"",
                Cnriproofdesc = tbl.Columns.Contains("cnriproofdesc") ? bllBase.String(row["cnriproofdesc"], true)??"":"",
                CPoliticalExposed = tbl.Columns.Contains("cpoliticalexpose") ? (bllBase.String(row["cpoliticalexpose"], true)=="Y"?"Y":"N") ?? "" :"",
                CPoliticalRelation = HasAcceptableColumnValue("CPoliticalRelation", tbl, row),
                cmasterpancode = bllBase.String(row["cmasterpancode"], true),
                cmasterpanrelation = bllBase.StringPropCase(row["cmasterpanrelation"]),
                CNameasperPan = tbl.Columns.Contains("CNameasperPan") ? bllBase.String(row["CNameasperPan"], true) ?? "":"",
                Corpcinno = tbl.Columns.Contains("corpcinno") ? bllBase.String(row["corpcinno"], true)??"":"",
                CorpCinFlag = tbl.Columns.Contains("corpCinFlag") ? bllBase.String(row["corpCinFlag"], true)??"":"",
                Ccompanydesc= tbl.Columns.Contains("ccompanydesc") ? bllBase.String(row["ccompanydesc"], true) ??"":"",
                Ccompanycode= tbl.Columns.Contains("ccompanycode") ? bllBase.String(row["ccompanycode"], true)??"":"",
                Cpepstatuscode= tbl.Columns.Contains("cpepstatuscode") ? bllBase.String(row["cpepstatuscode"], true)??"":"",
                Cpepstatusdesc= tbl.Columns.Contains("cpepstatusdesc") ? bllBase.String(row["cpepstatusdesc"], true) ??"":"",
                Cidproofdesc = tbl.Columns.Contains("cidproofdesc") ? bllBase.String(row["cidproofdesc"], true) ??"":"",
                Cidproofcode = tbl.Columns.Contains("cidproofcode") ? bllBase.String(row["cidproofcode"], true) ?? "": "",
                CCoraddressproofcode = tbl.Columns.Contains("cperaddressproofcode") ? bllBase.String(row["cperaddressproofcode"], true) ??"":"",
                CFatherSpouse = tbl.Columns.Contains("cfatherspouse") ? bllBase.String(row["cfatherspouse"], true)??"":"",
                CPreFix = tbl.Columns.Contains("cprefix") ? bllBase.String(row["cprefix"], true)??"":"",
                cKRAstatuscode = tbl.Columns.Contains("ckrastatuscode") ? bllBase.String(row["ckrastatuscode"], true) ?? "":"",
                cKRAstatusdesc = tbl.Columns.Contains("ckrastatusdesc") ? bllBase.String(row["ckrastatusdesc"], true)??"":"",
                dKRAstatusdate = tbl.Columns.Contains("dkrastatusdate") ? bllBase.DateTime(row["dkrastatusdate"]) != DateTime.MinValue ? (DateTime?)bllBase.DateTime(row["dkrastatusdate"]) : null : null,
                ckrastatusmodifiedcode = tbl.Columns.Contains("ckrastatusmodifiedcode") ? bllBase.String(row["ckrastatusmodifiedcode"], true) ?? "":"",
                ckrastatusmodifieddesc = tbl.Columns.Contains("ckrastatusmodifieddesc") ? bllBase.String(row["ckrastatusmodifieddesc"], true) ?? "":"",
                cdocipvcode = tbl.Columns.Contains("cdocipvcode") ? bllBase.String(row["cdocipvcode"], true) ?? "Y" :"N",
            }));
        }
    }
}
