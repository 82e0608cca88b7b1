/*
 * Loads the second holder details of one client and returns them packed as a clsZipFile.
 * getsecondholder asks a dalKRADetails, built with the user passed to the constructor, for the
 * client's rows, fillSecondHolder turns each row into a Model.SecondHolder, and the resulting list
 * goes to Compressor.Execute. The stored user is the only state, and it is set once when the
 * object is built.
 */
#region Using derectives

using System;
using System.Data;
using System.Linq;
using Model;
using System.Collections.Generic;
using DAL;
using static BLL.bllBase;

#endregion

namespace BLL
{
    public class bllSecondHolder : BLL.BllDisposable
    {
        #region First page of entry form

        #region properties

        /// <summary>
        /// User handed to every dalKRADetails this class creates; both accessors are private, so it
        /// is assigned only in the constructor.
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get;
            set;
        }
        #endregion

        #region constructors
        public bllSecondHolder(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        #endregion


        #region Fill generic list from IList
        /// <summary>
        /// Maps the table to a list with one SecondHolder per row, in row order; a null table
        /// returns null and an empty table returns an empty list. Any column named below that the
        /// table lacks makes the DataRow indexer throw ArgumentException, which passes straight out
        /// because the finally block does nothing.
        /// </summary>
        private List<Model.SecondHolder> fillSecondHolder(DataTable dtSecondHolder)
        {
            List<Model.SecondHolder> obj = null;

            try
            {
                if (dtSecondHolder != null)
                {
                    // Rows is an untyped collection, so Cast<DataRow>() is needed before LINQ can
                    // project each row.
                    obj = (from r in dtSecondHolder.Rows.Cast<DataRow>()
                           select new Model.SecondHolder
                           {
                               // Column names on the right must match the table exactly. nisdno is
                               // the single field read through Int64 instead of String, and the
                               // organization name column is looked up with literal double quotes
                               // as part of its name.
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

            // Callers get null, not an empty list, when no table came back.
            return obj;
        }
        #endregion

        /// <summary>
        /// Fetches the second holder rows for the client code as given and returns the mapped list
        /// compressed by Compressor.Execute.
        /// </summary>
        public clsZipFile getsecondholder(string tcClientCode)
        {
            DataTable dt = new DataTable();
            // A new dalKRADetails is built on each call with the stored user, and its result
            // replaces the empty table created above.
            dt = (new dalKRADetails(CurrUserObj)).SecondHolderDetail(tcClientCode);
            return Compressor.Execute(fillSecondHolder(dt), true, false, "");
        }

        #endregion

    }
}
