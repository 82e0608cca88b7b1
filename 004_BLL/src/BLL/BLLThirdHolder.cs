/*
 * Loads the third holder details of one client and returns them packed as a clsZipFile.
 * getThirdholder asks a dalKRADetails, built with the constructor's user, for the client's third
 * holder rows, maps each row to a Model.SecondHolder with the same column mapping as the second
 * holder class, and passes the list to Compressor.Execute. The user set in the constructor is the
 * only state.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static BLL.bllBase;

namespace BLL
{
    public class bllThirdHolder : BLL.BllDisposable
    {
        #region First page of entry form

        #region properties

        /// <summary>
        /// Private user passed to each dalKRADetails created here; only the constructor assigns it.
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get;
            set;
        }
        #endregion

        #region constructors
        public bllThirdHolder(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        #endregion


        #region Fill generic list from IList
        /// <summary>
        /// Third holder rows are mapped into the SecondHolder model, one object per row in row
        /// order. A null table gives null, an empty table gives an empty list, and a missing column
        /// throws ArgumentException from the DataRow indexer, which the empty finally lets through.
        /// </summary>
        private List<Model.SecondHolder> fillSecondHolder(DataTable dtSecondHolder)
        {
            List<Model.SecondHolder> obj = null;

            try
            {
                if (dtSecondHolder != null)
                {
                    // Cast<DataRow>() gives the untyped Rows collection a type LINQ can select
                    // from.
                    obj = (from r in dtSecondHolder.Rows.Cast<DataRow>()
                           select new Model.SecondHolder
                           {
                               // Names must match the columns of the table returned by
                               // ThirdHolderDetail exactly; isd_no is read through Int64 while
                               // every other field goes through String, and the organization name
                               // key includes its surrounding double quotes.
                               ccorraddproof = String(r["correspondence_address_proof"], true),
                               ccorrRefid = String(r["correspondence_ref_id"], true),
                               ccorraddproofdt = String(r["correspondence_address_proof_date"], true),
                               ccorrcountry = String(r["correspondence_country"], true),
                               ccorrstate = String(r["correspondence_state"], true),

                               cperaddproof = String(r["permanent_address_proof"], true),
                               cperaddproofdt = String(r["permanent_address_proof_date"], true),
                               cperRefid = String(r["permanent_ref_id"], true),
                               cpercountry = String(r["permanent_country"], true),
                               cperstate = String(r["permanent_state"], true),
                               cresistatus = String(r["residential_status"], true),
                               cnriresistate = String(r["non_resident_indian_ind"], true),
                               cmaritalstatus = String(r["marital_status"], true),
                               cnetworth = String(r["networth"], true),
                               cnetworthdt = String(r["networth_date"], true),
                               cpoliticalconn = String(r["politically_exposed"], true),
                               cdocsubmitted = String(r["document_submitted"], true),
                               cgender = String(r["gender"], true),
                               cregno = String(r["register_number"], true),
                               cfathername = String(r["Father_Name"], true),
                               coccupation = String(r["occupation"], true),
                               coccupationdet = String(r["occupation_others_desc"], true),
                               cpanenclose = String(r["pan_enclose_ind"], true),
                               cidproof = String(r["id_proof_document"], true),
                               cispanexempt = String(r["pan_nonenclose_ind"], true),
                               cexemptcat = String(r["pan_exempt_reason"], true),
                               cnationality = String(r["nationality"], true),
                               cothers = String(r["others"], true),
                               cadharno = String(r["adhar_number"], true),
                               nisdno = Int64(r["isd_no"]),
                               nstdno = String(r["std_no"], true),
                               nresino = String(r["rno"], true),
                               nofficeno = String(r["ono"], true),
                               nmobileno = String(r["mobile_no"], true),
                               nfaxno = String(r["fax_no"], true),
                               cinperverify = String(r["ipv_by"], true),
                               cipvdt = String(r["ipv_dt"], true),
                               cnameofper = String(r["name_of_person"], true),
                               cnameofdesig = String(r["people_designation"], true),
                               cnameoforg = String(r["\"organization_name\""], true)

                           }).ToList();
                }
            }
            finally
            {
            }

            // Null here means no table came back, not that the client had no rows.
            return obj;
        }
        #endregion

        /// <summary>
        /// Returns the client's third holder rows, mapped and compressed by Compressor.Execute,
        /// using the client code exactly as passed.
        /// </summary>
        public clsZipFile getThirdholder(string tcClientCode)
        {
            DataTable dt = new DataTable();
            // Each call builds its own dalKRADetails with the stored user, and the query result
            // replaces the empty table made above.
            dt = (new dalKRADetails(CurrUserObj)).ThirdHolderDetail(tcClientCode);
            return Compressor.Execute(fillSecondHolder(dt), true, false, "");
        }

        #endregion
    }
}
