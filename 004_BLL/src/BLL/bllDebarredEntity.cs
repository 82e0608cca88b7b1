/*
 * Reads debarred-entity records through dalDebarredEntity, maps each result row to a
 * DebarredEnitity, and returns the list packed into a clsZipFile by Compressor.Execute. It also
 * forwards updates to the same data layer. Each call builds a new data-access object from the user
 * stored at construction, and that user is the only state the methods share. GetDebarredDetails
 * and GetDebarredAccCriteria both use getDebarredData for the mapping, and UpdateDebarredEntity
 * turns a non-success result string into an exception.
 */
using Model;
using Model.Paramaters;
using DAL;
using Reports;
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
namespace BLL
{
    public class bllDebarredEntity : BllDisposable
    {
        /// <summary>
        /// Passed to every data-access object this class creates; set once in the constructor.
        /// </summary>
        private modUser CurrUserObj;
        public bllDebarredEntity(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// vCount is first filled by the data layer. If the returned set has a second table, the
        /// first cell of that table replaces it. RoleButton stays null whenever a record number is
        /// given.
        /// </summary>
        public clsZipFile GetDebarredDetails(int? vRecordnumber, bool AllRecords, string tcOptionType, out int vCount, out string[] RoleButton)
        {
            RoleButton = null;
            // Role buttons are looked up only for list requests, where no record number is given.
            if (vRecordnumber.HasValue == false) RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck(StringTable.Get(540309), StringTable.Get(540356), StringTable.Get(540405));
            DataSet vDataSet = new dalDebarredEntity(CurrUserObj).getDebarredEntity(vRecordnumber, AllRecords, tcOptionType, out vCount);
            if (vDataSet.Tables.Count > 1)
            {
                // This throws if the second table has no rows.
                vCount = Convert.ToInt32(vDataSet.Tables[1].Rows[0][0]);
            }
            // Only the first table is mapped to entities.
            return Compressor.Execute<List<DebarredEnitity>>(getDebarredData(vDataSet.Tables[0]), true, false, "");
        }
        private List<DebarredEnitity> getDebarredData(DataTable dt)
        {
            List<DebarredEnitity> entities = null;
            try
            {
                // Column names come from StringTable. PinCode is kept as text only when its
                // integer value is nonzero, so a pin code read as 0 becomes an empty string. An
                // empty table gives an empty list, not null.
                entities = dt.Rows.Cast<DataRow>().Select(row => new DebarredEnitity
                {
                    FirmNumber = bllBase.String(row[StringTable.Get(414841)], true),
                    FirstName = bllBase.String(row[StringTable.Get(608116)], true),
                    MiddleName = bllBase.String(row[StringTable.Get(608137)], true),
                    LastName = bllBase.String(row[StringTable.Get(608160)], true),
                    AccountName = bllBase.String(row[StringTable.Get(539577)], true),
                    Address1 = bllBase.String(row[StringTable.Get(480589)], true),
                    Address2 = bllBase.String(row[StringTable.Get(480608)], true),
                    Address3 = bllBase.String(row[StringTable.Get(480627)], true),
                    City = bllBase.String(row[StringTable.Get(278138)], true),
                    PinCode = bllBase.Int32(row[StringTable.Get(278149)]) != 0 ? bllBase.String(row[StringTable.Get(278149)], true) : string.Empty,
                    Phone1 = bllBase.String(row[StringTable.Get(608047)], true),
                    Phone2 = bllBase.String(row[StringTable.Get(608070)], true),
                    StartDate = bllBase.DateTime(row[StringTable.Get(1138626)]),
                    EndDate = bllBase.DateTime(row[StringTable.Get(1138647)]),
                    PANNumber = bllBase.String(row[StringTable.Get(316588)], true),
                    Reason = bllBase.String(row[StringTable.Get(1216350)], true),
                    NROWNUMBER = bllBase.Int32(row[StringTable.Get(1073215)]),
                    DebarredCode = bllBase.String(row[StringTable.Get(1216387)], true),
                    debarmentactionby = bllBase.String(row[StringTable.Get(1216414)], true),
                    otherdebarmentactionby = bllBase.String(row[StringTable.Get(1216451)], true),
                    debarredentrybasis = bllBase.String(row[StringTable.Get(1216498)], true),
                    ordersource = bllBase.String(row[StringTable.Get(1216537)], true),
                    orderno = bllBase.String(row[StringTable.Get(1216562)], true),
                    orderdate = bllBase.DateTime(row[StringTable.Get(1216579)]),
                    penalty = bllBase.String(row[StringTable.Get(1216600)], true),
                    clientcode = bllBase.String(row[StringTable.Get(31232)], true),
                    bankaccountnumber = bllBase.String(row[StringTable.Get(176185)], true),
                    registrationnumber = bllBase.String(row[StringTable.Get(1216617)], true),
                    dateofbirth = bllBase.DateTime(row[StringTable.Get(607970)]),
                    raisedby = bllBase.String(row[StringTable.Get(1216656)], true),
                    approvedby = bllBase.String(row[StringTable.Get(1098788)], true),
                    remarks = bllBase.String(row[StringTable.Get(229340)], true)
                }).ToList();
            }
            finally
            {
            }
            // The finally block is empty, so an exception from a missing column or a bad value
            // reaches the caller.
            return entities;
        }
        public string UpdateDebarredEntity(DebarredEntityParam vDebarredParam, string UserAction)
        {
            var nRes = new dalDebarredEntity(CurrUserObj).UpdateDebarredEntity(vDebarredParam, UserAction);
            string vMessage = string.Empty;
            // The exact text "Properly executed." skips ErrorHelper and leaves vMessage empty, so
            // that case returns "". Any other result is checked, and a detected error is thrown
            // with ErrorHelper's message.
            if (nRes != "Properly executed." && ErrorHelper.HasError(nRes, out vMessage))
            {
                throw new Exception(vMessage);
            }
            // When ErrorHelper finds no error, whatever message it set is returned.
            return vMessage;
        }
        public clsZipFile GetDebarredAccCriteria(string strSearchCriteria)
        {
            DataSet vDataSet = new dalDebarredEntity(CurrUserObj).getDebarredAccCriteria(strSearchCriteria);

            // Unlike GetDebarredDetails, no count is read and any second table is ignored.
            return Compressor.Execute<List<DebarredEnitity>>(getDebarredData(vDataSet.Tables[0]), true, false, "");
        }
    }
} 
