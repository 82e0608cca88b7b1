/*
 * Reads client data for the current user through the DAL view class, turns the table rows into
 * model objects and returns them compressed in a clsZipFile. getClientView returns a code-and-name
 * entry for every client row. getClientDetailView takes one chosen client and returns a single
 * detail record. Each public call creates a fresh DAL object that gets the user captured by the
 * constructor, so that user is what every query runs with.
 */
using System;
using System.Data;

using Model;


using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Microsoft.VisualBasic;

namespace BLL
{
    /// <summary>
    /// Summary description for BLLDalvezoCMView
    /// </summary>
    public class BLLDalvezoCMView: BllDisposable
    {
        /// <summary>
        /// Set only by the constructor and handed to every DAL object this class creates.
        /// </summary>
        Model.modUser currUserObj = null;
        public BLLDalvezoCMView(Model.modUser currUser)
        {
            currUserObj = currUser;
        }

        /// <summary>
        /// An empty table gives an empty list, which is still compressed and returned rather than
        /// null.
        /// </summary>
        public Model.clsZipFile getClientView()
        {
            List<Model.ModClient> clientList = new List<Model.ModClient>();

            DataTable dtTable = new DAL.DalDalvezoCMView(currUserObj).getClientView();
            clientList = ConvertCliDataTable(dtTable);

            return Compressor.Execute<List<Model.ModClient>>(clientList, true); ;

        }
        /// <summary>
        /// Keeps only CLIENT_CODE and CLIENT_NAME from each row, and the list follows the
        /// DataTable's row order.
        /// </summary>
        private List<ModClient> ConvertCliDataTable(DataTable dt)
        {
            List<ModClient> data = null;

            data = dt.Rows.Cast<DataRow>().Select(row => new ModClient
            {
                clientCode = bllBase.String(row["CLIENT_CODE"], true),
                clientName = bllBase.String(row["CLIENT_NAME"], true)
            }).ToList();

            return data;
        }
        /// <summary>
        /// The client argument goes unchanged to the DAL query, and this method only maps and
        /// compresses what comes back.
        /// </summary>
        public Model.clsZipFile getClientDetailView(Model.ModClient client)
        {
            Model.ModDalvezoCMView clientDetailList = new Model.ModDalvezoCMView();

            DataTable dtTable = new DAL.DalDalvezoCMView(currUserObj).getClientDetailView(client);
            clientDetailList = ConvertCliDetailDataTable(dtTable);

            return Compressor.Execute<Model.ModDalvezoCMView>(clientDetailList, true);

        }
        /// <summary>
        /// Builds the record from the first row only through FirstOrDefault, so any further rows
        /// are ignored and an empty table yields null, which is then what gets compressed.
        /// </summary>
        private Model.ModDalvezoCMView ConvertCliDetailDataTable(DataTable dt)
        {
            Model.ModDalvezoCMView data = null;

            // ACTIVE_FLAG and Internet_Login become booleans by exact comparison with "A", so any
            // other value reads as false. Dates and rates go through the bllBase DateTime and
            // Double helpers, and everything else stays as a string.
            data = dt.Rows.Cast<DataRow>().Select(row => new Model.ModDalvezoCMView
            {   
                branchCode = bllBase.String(row["BRANCH_CODE"], true),
                branchName = bllBase.String(row["BRANCH_NAME"], true),
                clientCode = bllBase.String(row["CLIENT_CODE"], true),
                clientName = bllBase.String(row["CLIENT_NAME"], true),
                address1 = bllBase.String(row["ADDRESS1"], true),
                address2 = bllBase.String(row["ADDRESS2"], true),
                address3 = bllBase.String(row["ADDRESS3"], true),
                city = bllBase.String(row["CITY"], true),
                state = bllBase.String(row["STATE_NAME"], true),
                country = bllBase.String(row["COUNTRY_NAME"], true),
                pinCode = bllBase.String(row["PINCODE"], true),
                STDCode = bllBase.String(row["STD_CODE"], true),
                telephone1 = bllBase.String(row["TELEPHONE1"], true),
                telephone2 = bllBase.String(row["TELEPHONE2"], true),
                telephone3 = bllBase.String(row["TELEPHONE3"], true),
                fax = bllBase.String(row["FAX"], true),
                mobileNo = bllBase.String(row["MOBILE"], true),
                panNo = bllBase.String(row["PANNO"], true),
                primaryEmail = bllBase.String(row["PRIMARY_EMAIL"], true),
                secondaryEmail = bllBase.String(row["SECONDARY_EMAIL"], true),
                accountOpDate = bllBase.DateTime(row["ACCOUNTOPENINGDATE"]),
                DOB = bllBase.DateTime(row["DOB"]),
                normalDPCRate = bllBase.Double(row["NORMAL_DPC_RATE"]),
                spanDPCRate = bllBase.Double(row["VAR_SPAN_DPC_CASH"]),
                clientStatus = bllBase.String(row["ACTIVE_FLAG"], true) == "A" ? true : false,
                runningAccAuthorization = bllBase.String(row["IsActiveCode"], true),
                authorizationDate = bllBase.DateTime(row["UPDATED_ON"]),
                internetTradingClient = bllBase.String(row["Internet_Login"], true) == "A" ? true : false
            }).FirstOrDefault();

            return data;
        }
    }
}
