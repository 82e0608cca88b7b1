/*
 * Turns a DataTable of audit rows into a list of AuditFrontEndLimitSC objects, one per row, in the
 * order of dT.Rows. Every property is filled from the column of the same name. Most pairs come as
 * NOLD and NNEW values of one setting, and each side is copied on its own, with no comparison
 * between them. Columns the table lacks fall back to a default, so one mapper serves queries that
 * select different column sets, as long as DMODDATE is among them. The class is partial, and this
 * part holds only the mapping.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL;
using Model;

namespace BLL
{
    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        /// <summary>
        /// Takes any DataTable whose column names match the model's property names, and returns a
        /// fully built list. An empty table gives an empty list. A null table fails at dT.Rows
        /// before any mapping is done. The list is built by ToList, so all rows are read during
        /// this call. Nothing stays tied to the table afterwards, and later changes to dT do not
        /// reach the returned objects. Each row maps on its own, so the same client code appearing
        /// twice gives two separate entries.
        /// </summary>
        public List<AuditFrontEndLimitSC> ToModellist(DataTable dT)
        {
            // For each column, a check against dT.Columns picks the converter or the default.
            // String columns go through bllBase.String with true, and a missing one becomes "".
            // NPERIODICITY is the one numeric read through bllBase.Int32, and every other numeric
            // goes through bllBase.Double; a missing numeric becomes 0. So a missing column and a
            // stored zero look alike in the result. For example, a table with only CCLIENTCODE and
            // DMODDATE gives objects with that code and date, "" for every other string and 0 for
            // every number. DMODDATE has no Contains guard, so the table must hold that column for
            // any row to map.
            return dT.Rows.Cast<DataRow>().Select(rw => new AuditFrontEndLimitSC()
            {
                CCLIENTCODE = dT.Columns.Contains("CCLIENTCODE") == true ? bllBase.String(rw["CCLIENTCODE"], true) : "",
                CCLIENTNAME = dT.Columns.Contains("CCLIENTNAME") == true ? bllBase.String(rw["CCLIENTNAME"], true) : "",
                NPERIODICITY = dT.Columns.Contains("NPERIODICITY") == true ? bllBase.Int32(rw["NPERIODICITY"]) : 0,
                NOLDGROSSEXPOSUREMULTIPLIER = dT.Columns.Contains("NOLDGROSSEXPOSUREMULTIPLIER") == true ? bllBase.Double(rw["NOLDGROSSEXPOSUREMULTIPLIER"]) : 0,
                NNEWGROSSEXPOSUREMULTIPLIER = dT.Columns.Contains("NNEWGROSSEXPOSUREMULTIPLIER") == true ? bllBase.Double(rw["NNEWGROSSEXPOSUREMULTIPLIER"]) : 0,
                NOLDNETEXPOSUREMULTIPLIER = dT.Columns.Contains("NOLDNETEXPOSUREMULTIPLIER") == true ? bllBase.Double(rw["NOLDNETEXPOSUREMULTIPLIER"]) : 0,
                NNEWNETEXPOSUREMULTIPLIER = dT.Columns.Contains("NNEWNETEXPOSUREMULTIPLIER") == true ? bllBase.Double(rw["NNEWNETEXPOSUREMULTIPLIER"]) : 0,
                NOLDNETSALEMULTIPLIER = dT.Columns.Contains("NOLDNETSALEMULTIPLIER") == true ? bllBase.Double(rw["NOLDNETSALEMULTIPLIER"]) : 0,
                NNEWNETSALEMULTIPLIER = dT.Columns.Contains("NNEWNETSALEMULTIPLIER") == true ? bllBase.Double(rw["NNEWNETSALEMULTIPLIER"]) : 0,
                NOLDTURNOVERMULTIPLIER = dT.Columns.Contains("NOLDTURNOVERMULTIPLIER") == true ? bllBase.Double(rw["NOLDTURNOVERMULTIPLIER"]) : 0,
                NNEWTURNOVERMULTIPLIER = dT.Columns.Contains("NNEWTURNOVERMULTIPLIER") == true ? bllBase.Double(rw["NNEWTURNOVERMULTIPLIER"]) : 0,
                NOLDPENDINGORDERMULTIPLIER = dT.Columns.Contains("NOLDPENDINGORDERMULTIPLIER") == true ? bllBase.Double(rw["NOLDPENDINGORDERMULTIPLIER"]) : 0,
                NNEWPENDINGORDERMULTIPLIER = dT.Columns.Contains("NNEWPENDINGORDERMULTIPLIER") == true ? bllBase.Double(rw["NNEWPENDINGORDERMULTIPLIER"]) : 0,
                NOLDMTMORDERMULTIPLIER = dT.Columns.Contains("NOLDMTMORDERMULTIPLIER") == true ? bllBase.Double(rw["NOLDMTMORDERMULTIPLIER"]) : 0,
                NNEWMTMORDERMULTIPLIER = dT.Columns.Contains("NNEWMTMORDERMULTIPLIER") == true ? bllBase.Double(rw["NNEWMTMORDERMULTIPLIER"]) : 0,
                NOLDNETPOSITIONMULTIPLIER = dT.Columns.Contains("NOLDNETPOSITIONMULTIPLIER") == true ? bllBase.Double(rw["NOLDNETPOSITIONMULTIPLIER"]) : 0,
                NNEWNETPOSITIONMULTIPLIER = dT.Columns.Contains("NNEWNETPOSITIONMULTIPLIER") == true ? bllBase.Double(rw["NNEWNETPOSITIONMULTIPLIER"]) : 0,
                NOLDNETQUANTITYLIMIT = dT.Columns.Contains("NOLDNETQUANTITYLIMIT") == true ? bllBase.Double(rw["NOLDNETQUANTITYLIMIT"]) : 0,
                NNEWNETQUANTITYLIMIT = dT.Columns.Contains("NNEWNETQUANTITYLIMIT") == true ? bllBase.Double(rw["NNEWNETQUANTITYLIMIT"]) : 0,
                NOLDSINGLETRANSACTIONLIMIT = dT.Columns.Contains("NOLDSINGLETRANSACTIONLIMIT") == true ? bllBase.Double(rw["NOLDSINGLETRANSACTIONLIMIT"]) : 0,
                NNEWSINGLETRANSACTIONLIMIT = dT.Columns.Contains("NNEWSINGLETRANSACTIONLIMIT") == true ? bllBase.Double(rw["NNEWSINGLETRANSACTIONLIMIT"]) : 0,
                NOLDSINGLETRANSACTIONQTY = dT.Columns.Contains("NOLDSINGLETRANSACTIONQTY") == true ? bllBase.Double(rw["NOLDSINGLETRANSACTIONQTY"]) : 0,
                NNEWSINGLETRANSACTIONQTY = dT.Columns.Contains("NNEWSINGLETRANSACTIONQTY") == true ? bllBase.Double(rw["NNEWSINGLETRANSACTIONQTY"]) : 0,
                NOLDRETAINMULTIPLIER = dT.Columns.Contains("NOLDRETAINMULTIPLIER") == true ? bllBase.Double(rw["NOLDRETAINMULTIPLIER"]) : 0,
                NNEWRETAINMULTIPLIER = dT.Columns.Contains("NNEWRETAINMULTIPLIER") == true ? bllBase.Double(rw["NNEWRETAINMULTIPLIER"]) : 0,
                NOLDINCLUDEMTMP = dT.Columns.Contains("NOLDINCLUDEMTMP") == true ? bllBase.Double(rw["NOLDINCLUDEMTMP"]) : 0,
                NNEWINCLUDEMTMP = dT.Columns.Contains("NNEWINCLUDEMTMP") == true ? bllBase.Double(rw["NNEWINCLUDEMTMP"]) : 0,
                NOLDINITIALMARGINMULTIPLIER = dT.Columns.Contains("NOLDINITIALMARGINMULTIPLIER") == true ? bllBase.Double(rw["NOLDINITIALMARGINMULTIPLIER"]) : 0,
                NNEWINITIALMARGINMULTIPLIER = dT.Columns.Contains("NNEWINITIALMARGINMULTIPLIER") == true ? bllBase.Double(rw["NNEWINITIALMARGINMULTIPLIER"]) : 0,
                NOLDGROSSCHECK = dT.Columns.Contains("NOLDGROSSCHECK") == true ? bllBase.Double(rw["NOLDGROSSCHECK"]) : 0,
                NNEWGROSSCHECK = dT.Columns.Contains("NNEWGROSSCHECK") == true ? bllBase.Double(rw["NNEWGROSSCHECK"]) : 0,
                NOLDCLEANLIMIT = dT.Columns.Contains("NOLDCLEANLIMIT") == true ? bllBase.Double(rw["NOLDCLEANLIMIT"]) : 0,
                NNEWCLEANLIMIT = dT.Columns.Contains("NNEWCLEANLIMIT") == true ? bllBase.Double(rw["NNEWCLEANLIMIT"]) : 0,
                NOLDINCLUDENETPREMIUM = dT.Columns.Contains("NOLDINCLUDENETPREMIUM") == true ? bllBase.Double(rw["NOLDINCLUDENETPREMIUM"]) : 0,
                NNEWINCLUDENETPREMIUM = dT.Columns.Contains("NNEWINCLUDENETPREMIUM") == true ? bllBase.Double(rw["NNEWINCLUDENETPREMIUM"]) : 0,
                NOLDINCLUDEEXPOSUREMARGIN = dT.Columns.Contains("NOLDINCLUDEEXPOSUREMARGIN") == true ? bllBase.Double(rw["NOLDINCLUDEEXPOSUREMARGIN"]) : 0,
                NNEWINCLUDEEXPOSUREMARGIN = dT.Columns.Contains("NNEWINCLUDEEXPOSUREMARGIN") == true ? bllBase.Double(rw["NNEWINCLUDEEXPOSUREMARGIN"]) : 0,
                NOLDMINIMUMORDERQTY = dT.Columns.Contains("NOLDMINIMUMORDERQTY") == true ? bllBase.Double(rw["NOLDMINIMUMORDERQTY"]) : 0,
                NNEWMINIMUMORDERQTY = dT.Columns.Contains("NNEWMINIMUMORDERQTY") == true ? bllBase.Double(rw["NNEWMINIMUMORDERQTY"]) : 0,
                NOLDMINIMUMORDERVALUE = dT.Columns.Contains("NOLDMINIMUMORDERVALUE") == true ? bllBase.Double(rw["NOLDMINIMUMORDERVALUE"]) : 0,
                NNEWMINIMUMORDERVALUE = dT.Columns.Contains("NNEWMINIMUMORDERVALUE") == true ? bllBase.Double(rw["NNEWMINIMUMORDERVALUE"]) : 0,
                COLDUSEMULTIPLIER = dT.Columns.Contains("COLDUSEMULTIPLIER") == true ? bllBase.String(rw["COLDUSEMULTIPLIER"], true) : "",
                CNEWUSEMULTIPLIER = dT.Columns.Contains("CNEWUSEMULTIPLIER") == true ? bllBase.String(rw["CNEWUSEMULTIPLIER"], true) : "",
                NOLDGEALERT1PERCENT = dT.Columns.Contains("NOLDGEALERT1PERCENT") == true ? bllBase.Double(rw["NOLDGEALERT1PERCENT"]) : 0,
                NNEWGEALERT1PERCENT = dT.Columns.Contains("NNEWGEALERT1PERCENT") == true ? bllBase.Double(rw["NNEWGEALERT1PERCENT"]) : 0,
                NOLDGEALERT2PERCENT = dT.Columns.Contains("NOLDGEALERT2PERCENT") == true ? bllBase.Double(rw["NOLDGEALERT2PERCENT"]) : 0,
                NNEWGEALERT2PERCENT = dT.Columns.Contains("NNEWGEALERT2PERCENT") == true ? bllBase.Double(rw["NNEWGEALERT2PERCENT"]) : 0,
                NOLDGEALERT3PERCENT = dT.Columns.Contains("NOLDGEALERT3PERCENT") == true ? bllBase.Double(rw["NOLDGEALERT3PERCENT"]) : 0,
                NNEWGEALERT3PERCENT = dT.Columns.Contains("NNEWGEALERT3PERCENT") == true ? bllBase.Double(rw["NNEWGEALERT3PERCENT"]) : 0,
                NOLDNEALERT1PERCENT = dT.Columns.Contains("NOLDNEALERT1PERCENT") == true ? bllBase.Double(rw["NOLDNEALERT1PERCENT"]) : 0,
                NNEWNEALERT1PERCENT = dT.Columns.Contains("NNEWNEALERT1PERCENT") == true ? bllBase.Double(rw["NNEWNEALERT1PERCENT"]) : 0,
                NOLDNEALERT2PERCENT = dT.Columns.Contains("NOLDNEALERT2PERCENT") == true ? bllBase.Double(rw["NOLDNEALERT2PERCENT"]) : 0,
                NNEWNEALERT2PERCENT = dT.Columns.Contains("NNEWNEALERT2PERCENT") == true ? bllBase.Double(rw["NNEWNEALERT2PERCENT"]) : 0,
                NOLDNEALERT3PERCENT = dT.Columns.Contains("NOLDNEALERT3PERCENT") == true ? bllBase.Double(rw["NOLDNEALERT3PERCENT"]) : 0,
                NNEWNEALERT3PERCENT = dT.Columns.Contains("NNEWNEALERT3PERCENT") == true ? bllBase.Double(rw["NNEWNEALERT3PERCENT"]) : 0,
                NOLDMTMALERT1PERCENT = dT.Columns.Contains("NOLDMTMALERT1PERCENT") == true ? bllBase.Double(rw["NOLDMTMALERT1PERCENT"]) : 0,
                NNEWMTMALERT1PERCENT = dT.Columns.Contains("NNEWMTMALERT1PERCENT") == true ? bllBase.Double(rw["NNEWMTMALERT1PERCENT"]) : 0,
                NOLDMTMALERT2PERCENT = dT.Columns.Contains("NOLDMTMALERT2PERCENT") == true ? bllBase.Double(rw["NOLDMTMALERT2PERCENT"]) : 0,
                NNEWMTMALERT2PERCENT = dT.Columns.Contains("NNEWMTMALERT2PERCENT") == true ? bllBase.Double(rw["NNEWMTMALERT2PERCENT"]) : 0,
                NOLDMTMALERT3PERCENT = dT.Columns.Contains("NOLDMTMALERT3PERCENT") == true ? bllBase.Double(rw["NOLDMTMALERT3PERCENT"]) : 0,
                NNEWMTMALERT3PERCENT = dT.Columns.Contains("NNEWMTMALERT3PERCENT") == true ? bllBase.Double(rw["NNEWMTMALERT3PERCENT"]) : 0,
                NOLDTURNALERT1PERCENT = dT.Columns.Contains("NOLDTURNALERT1PERCENT") == true ? bllBase.Double(rw["NOLDTURNALERT1PERCENT"]) : 0,
                NNEWTURNALERT1PERCENT = dT.Columns.Contains("NNEWTURNALERT1PERCENT") == true ? bllBase.Double(rw["NNEWTURNALERT1PERCENT"]) : 0,
                NOLDTURNALERT2PERCENT = dT.Columns.Contains("NOLDTURNALERT2PERCENT") == true ? bllBase.Double(rw["NOLDTURNALERT2PERCENT"]) : 0,
                NNEWTURNALERT2PERCENT = dT.Columns.Contains("NNEWTURNALERT2PERCENT") == true ? bllBase.Double(rw["NNEWTURNALERT2PERCENT"]) : 0,
                NOLDTURNALERT3PERCENT = dT.Columns.Contains("NOLDTURNALERT3PERCENT") == true ? bllBase.Double(rw["NOLDTURNALERT3PERCENT"]) : 0,
                NNEWTURNALERT3PERCENT = dT.Columns.Contains("NNEWTURNALERT3PERCENT") == true ? bllBase.Double(rw["NNEWTURNALERT3PERCENT"]) : 0,
                NOLDPENALERT1PERCENT = dT.Columns.Contains("NOLDPENALERT1PERCENT") == true ? bllBase.Double(rw["NOLDPENALERT1PERCENT"]) : 0,
                NNEWPENALERT1PERCENT = dT.Columns.Contains("NNEWPENALERT1PERCENT") == true ? bllBase.Double(rw["NNEWPENALERT1PERCENT"]) : 0,
                NOLDPENALERT2PERCENT = dT.Columns.Contains("NOLDPENALERT2PERCENT") == true ? bllBase.Double(rw["NOLDPENALERT2PERCENT"]) : 0,
                NNEWPENALERT2PERCENT = dT.Columns.Contains("NNEWPENALERT2PERCENT") == true ? bllBase.Double(rw["NNEWPENALERT2PERCENT"]) : 0,
                NOLDPENALERT3PERCENT = dT.Columns.Contains("NOLDPENALERT3PERCENT") == true ? bllBase.Double(rw["NOLDPENALERT3PERCENT"]) : 0,
                NNEWPENALERT3PERCENT = dT.Columns.Contains("NNEWPENALERT3PERCENT") == true ? bllBase.Double(rw["NNEWPENALERT3PERCENT"]) : 0,
                NOLDSALEEXPOSUREALERT1PERCENT = dT.Columns.Contains("NOLDSALEEXPOSUREALERT1PERCENT") == true ? bllBase.Double(rw["NOLDSALEEXPOSUREALERT1PERCENT"]) : 0,
                NNEWSALEEXPOSUREALERT1PERCENT = dT.Columns.Contains("NNEWSALEEXPOSUREALERT1PERCENT") == true ? bllBase.Double(rw["NNEWSALEEXPOSUREALERT1PERCENT"]) : 0,
                NOLDSALEEXPOSUREALERT2PERCENT = dT.Columns.Contains("NOLDSALEEXPOSUREALERT2PERCENT") == true ? bllBase.Double(rw["NOLDSALEEXPOSUREALERT2PERCENT"]) : 0,
                NNEWSALEEXPOSUREALERT2PERCENT = dT.Columns.Contains("NNEWSALEEXPOSUREALERT2PERCENT") == true ? bllBase.Double(rw["NNEWSALEEXPOSUREALERT2PERCENT"]) : 0,
                NOLDSALEEXPOSUREALERT3PERCENT = dT.Columns.Contains("NOLDSALEEXPOSUREALERT3PERCENT") == true ? bllBase.Double(rw["NOLDSALEEXPOSUREALERT3PERCENT"]) : 0,
                NNEWSALEEXPOSUREALERT3PERCENT = dT.Columns.Contains("NNEWSALEEXPOSUREALERT3PERCENT") == true ? bllBase.Double(rw["NNEWSALEEXPOSUREALERT3PERCENT"]) : 0,
                NOLDPENDINGORDERLIMIT = dT.Columns.Contains("NOLDPENDINGORDERLIMIT") == true ? bllBase.Double(rw["NOLDPENDINGORDERLIMIT"]) : 0,
                NNEWPENDINGORDERLIMIT = dT.Columns.Contains("NNEWPENDINGORDERLIMIT") == true ? bllBase.Double(rw["NNEWPENDINGORDERLIMIT"]) : 0,
                NOLDMTMLIMITINCLUSION = dT.Columns.Contains("NOLDMTMLIMITINCLUSION") == true ? bllBase.Double(rw["NOLDMTMLIMITINCLUSION"]) : 0,
                NNEWMTMLIMITINCLUSION = dT.Columns.Contains("NNEWMTMLIMITINCLUSION") == true ? bllBase.Double(rw["NNEWMTMLIMITINCLUSION"]) : 0,
                NOLDMAREXPLIMITINCLUSION = dT.Columns.Contains("NOLDMAREXPLIMITINCLUSION") == true ? bllBase.Double(rw["NOLDMAREXPLIMITINCLUSION"]) : 0,
                NNEWMAREXPLIMITINCLUSION = dT.Columns.Contains("NNEWMAREXPLIMITINCLUSION") == true ? bllBase.Double(rw["NNEWMAREXPLIMITINCLUSION"]) : 0,
                NOLDOPTIONLIMITINCLUSION = dT.Columns.Contains("NOLDOPTIONLIMITINCLUSION") == true ? bllBase.Double(rw["NOLDOPTIONLIMITINCLUSION"]) : 0,
                NNEWOPTIONLIMITINCLUSION = dT.Columns.Contains("NNEWOPTIONLIMITINCLUSION") == true ? bllBase.Double(rw["NNEWOPTIONLIMITINCLUSION"]) : 0,
                NOLDOPTIONPREMULTIPLIER = dT.Columns.Contains("NOLDOPTIONPREMULTIPLIER") == true ? bllBase.Double(rw["NOLDOPTIONPREMULTIPLIER"]) : 0,
                NNEWOPTIONPREMULTIPLIER = dT.Columns.Contains("NNEWOPTIONPREMULTIPLIER") == true ? bllBase.Double(rw["NNEWOPTIONPREMULTIPLIER"]) : 0,
                NOLDOPTIONWRITERMULTIPLIER = dT.Columns.Contains("NOLDOPTIONWRITERMULTIPLIER") == true ? bllBase.Double(rw["NOLDOPTIONWRITERMULTIPLIER"]) : 0,
                NNEWOPTIONWRITERMULTIPLIER = dT.Columns.Contains("NNEWOPTIONWRITERMULTIPLIER") == true ? bllBase.Double(rw["NNEWOPTIONWRITERMULTIPLIER"]) : 0,
                NOLDMULTIPLIER = dT.Columns.Contains("NOLDMULTIPLIER") == true ? bllBase.Double(rw["NOLDMULTIPLIER"]) : 0,
                NNEWMULTIPLIER = dT.Columns.Contains("NNEWMULTIPLIER") == true ? bllBase.Double(rw["NNEWMULTIPLIER"]) : 0,
                NOLDMARGINORDERALLOWED = dT.Columns.Contains("NOLDMARGINORDERALLOWED") == true ? bllBase.Double(rw["NOLDMARGINORDERALLOWED"]) : 0,
                NNEWMARGINORDERALLOWED = dT.Columns.Contains("NNEWMARGINORDERALLOWED") == true ? bllBase.Double(rw["NNEWMARGINORDERALLOWED"]) : 0,
                NOLDDELIVERYORDERALLOWED = dT.Columns.Contains("NOLDDELIVERYORDERALLOWED") == true ? bllBase.Double(rw["NOLDDELIVERYORDERALLOWED"]) : 0,
                NNEWDELIVERYORDERALLOWED = dT.Columns.Contains("NNEWDELIVERYORDERALLOWED") == true ? bllBase.Double(rw["NNEWDELIVERYORDERALLOWED"]) : 0,
                NOLDMARGINPERCENT = dT.Columns.Contains("NOLDMARGINPERCENT") == true ? bllBase.Double(rw["NOLDMARGINPERCENT"]) : 0,
                NNEWMARGINPERCENT = dT.Columns.Contains("NNEWMARGINPERCENT") == true ? bllBase.Double(rw["NNEWMARGINPERCENT"]) : 0,
                NOLDDELIVERYPERCENT = dT.Columns.Contains("NOLDDELIVERYPERCENT") == true ? bllBase.Double(rw["NOLDDELIVERYPERCENT"]) : 0,
                NNEWDELIVERYPERCENT = dT.Columns.Contains("NNEWDELIVERYPERCENT") == true ? bllBase.Double(rw["NNEWDELIVERYPERCENT"]) : 0,
                NOLDALLOWEDPOAQTY = dT.Columns.Contains("NOLDALLOWEDPOAQTY") == true ? bllBase.Double(rw["NOLDALLOWEDPOAQTY"]) : 0,
                NNEWALLOWEDPOAQTY = dT.Columns.Contains("NNEWALLOWEDPOAQTY") == true ? bllBase.Double(rw["NNEWALLOWEDPOAQTY"]) : 0,
                NOLDALLOWSQUAREOFMARPOS = dT.Columns.Contains("NOLDALLOWSQUAREOFMARPOS") == true ? bllBase.Double(rw["NOLDALLOWSQUAREOFMARPOS"]) : 0,
                NNEWALLOWSQUAREOFMARPOS = dT.Columns.Contains("NNEWALLOWSQUAREOFMARPOS") == true ? bllBase.Double(rw["NNEWALLOWSQUAREOFMARPOS"]) : 0,
                NOLDCOLLSTOCKFORDELIVERYSELL = dT.Columns.Contains("NOLDCOLLSTOCKFORDELIVERYSELL") == true ? bllBase.Double(rw["NOLDCOLLSTOCKFORDELIVERYSELL"]) : 0,
                NNEWCOLLSTOCKFORDELIVERYSELL = dT.Columns.Contains("NNEWCOLLSTOCKFORDELIVERYSELL") == true ? bllBase.Double(rw["NNEWCOLLSTOCKFORDELIVERYSELL"]) : 0,
                NOLDMAXOPTIONCFS = dT.Columns.Contains("NOLDMAXOPTIONCFS") == true ? bllBase.Double(rw["NOLDMAXOPTIONCFS"]) : 0,
                NNEWMAXOPTIONCFS = dT.Columns.Contains("NNEWMAXOPTIONCFS") == true ? bllBase.Double(rw["NNEWMAXOPTIONCFS"]) : 0,
                NOLDMAXCOLLATRAL = dT.Columns.Contains("NOLDMAXCOLLATRAL") == true ? bllBase.Double(rw["NOLDMAXCOLLATRAL"]) : 0,
                NNEWMAXCOLLATRAL = dT.Columns.Contains("NNEWMAXCOLLATRAL") == true ? bllBase.Double(rw["NNEWMAXCOLLATRAL"]) : 0,
                NOLDMAXCFS = dT.Columns.Contains("NOLDMAXCFS") == true ? bllBase.Double(rw["NOLDMAXCFS"]) : 0,
                NNEWMAXCFS = dT.Columns.Contains("NNEWMAXCFS") == true ? bllBase.Double(rw["NNEWMAXCFS"]) : 0,
                CCLIENTTYPE = dT.Columns.Contains("CCLIENTTYPE") == true ? bllBase.String(rw["CCLIENTTYPE"], true) : "",
                CMODULE = dT.Columns.Contains("CMODULE") == true ? bllBase.String(rw["CMODULE"], true) : "",
                CINTERNALACTION = dT.Columns.Contains("CINTERNALACTION") == true ? bllBase.String(rw["CINTERNALACTION"], true) : "",
                CMACHINEIP = dT.Columns.Contains("CMACHINEIP") == true ? bllBase.String(rw["CMACHINEIP"], true) : "",
                DMODDATE = bllBase.DateTime(rw["DMODDATE"]),
                CUSERNAME = dT.Columns.Contains("CUSERNAME") == true ? bllBase.String(rw["CUSERNAME"], true) : ""
            }).ToList();
        }
    }
}
