/*
 * Fetches client-import outcome rows and depository (DP) master rows through the DAL, maps each
 * DataTable row to a model object, and hands the resulting list to Compressor.Execute, whose
 * clsZipFile is returned to the caller. Every DAL object is built with the user given to the
 * constructor. getClientImport relies on the public static getClientData for its row mapping.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public class bllClientMasterImport : BllDisposable
    {
        /// <summary>
        /// Set once by the constructor and passed to every DAL object and to
        /// bllCommon.filedirectory below.
        /// </summary>
        private modUser CurrUserObj { get; set; }
        public bllClientMasterImport(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public clsZipFile getClientImport(string tcFilename, int tnEmailstatus,string tcBendpcode,string tcBendpid,int tcTotalRec,int tcSucessRec,decimal tcRecPrec)
        {
            DataTable dt = new DataTable();
            // The DAL receives the import parameters plus the directory that
            // bllCommon.filedirectory derives for the current user.
            dt = new dalClientMasterImport(CurrUserObj).getClientimport(tcFilename, tnEmailstatus,tcBendpcode,tcBendpid,tcTotalRec,tcSucessRec,tcRecPrec, bllCommon.filedirectory(CurrUserObj));
            var Blist = getClientData(dt);
            List<ListContainer> _Container = new List<ListContainer>();

            // The mapped list goes through Compressor.ExeByte first, and that result is wrapped by
            // AddCollection into the container list that Execute expects.
            _Container = Compressor.AddCollection
               (Compressor.ExeByte(Blist));
            return Compressor.Execute(_Container, true, false, E.CommandLanguage);
        }
        public clsZipFile GetDpDetails(Int32? vRecordnumber, bool AllRecords, out Int32 vCount, out string[] RoleButton)
        {
            RoleButton = null;
            // Role buttons are looked up only when no record number is given. When one is
            // supplied, RoleButton stays null.
            if (!vRecordnumber.HasValue)
                RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("Navigation", "DpMaster", "false");
            DataSet dt = new dalDpMaster(CurrUserObj).getDpMaster(vRecordnumber, AllRecords, out vCount);
            // If the DataSet carries a second table, the first cell of its first row replaces the
            // count set by the DAL. That table must then have at least one row, or Rows[0] throws.
            if (dt.Tables.Count > 1)
            {
                vCount = Convert.ToInt32(dt.Tables[1].Rows[0][0]);
            }
            return Compressor.Execute(
                 Getdp(dt.Tables[0]), true, false, Model.E.CommandLanguage);
        }
        /// <summary>
        /// Each row becomes one DpMasterSC, and an empty table yields an empty list. Every named
        /// column must be present, or the row indexer throws.
        /// </summary>
        private List<DpMasterSC> Getdp(DataTable dt)
        {
            List<DpMasterSC> list = null;
            try
            {
                list = (from DataRow dr in dt.Rows

                        select new DpMasterSC()
                        {
                            // Text columns go through bllBase.String with true. PinCode and
                            // NROWNUMBER go through bllBase.Int32.
                            FirmNumber = bllBase.String(dr["FIRMNUMBER"], true),
                            InternalCode = bllBase.String(dr["INTERNALCODE"], true),
                            DepositoryName = bllBase.String(dr["DepositoryName"], true),
                            DpCode = bllBase.String(dr["DPCODE"], true),
                            ContactPerson1 = bllBase.String(dr["ContactPerson1"], true),
                            ContactPerson2 = bllBase.String(dr["ContactPerson2"], true),
                            Address1 = bllBase.String(dr["Address1"], true),
                            Address2 = bllBase.String(dr["Address2"], true),
                            Address3 = bllBase.String(dr["Address3"], true),
                            City = bllBase.String(dr["City"], true),
                            State = bllBase.String(dr["State"], true),
                            PinCode = bllBase.Int32(dr["PinCode"]),
                            OfficeTelephone1 = bllBase.String(dr["OfficeTelephone1"], true),
                            OfficeTelephone2 = bllBase.String(dr["OfficeTelephone2"], true),
                            OfficeTelephone3 = bllBase.String(dr["OfficeTelephone3"], true),
                            Fax = bllBase.String(dr["Fax"], true),
                            Mobile = bllBase.String(dr["Mobile"], true),
                            Pager = bllBase.String(dr["Pager"], true),
                            Depository = bllBase.String(dr["Depository"], true),
                            NROWNUMBER = bllBase.Int32(dr["NROWNUMBER"])

                        }).ToList();
            }
            finally
            {
            }
            return list;
        }

        /// <summary>
        /// Column names come from the Enmimportexp member names, so Enmimportexp.Result.ToString()
        /// reads the column "Result". Renaming a member therefore changes which column is read.
        /// </summary>
        public static List<ClientMasterImportList> getClientData(DataTable vDatatable)
        {
            List<ClientMasterImportList> list = null;
            try
            {
                list = (from DataRow dr in vDatatable.Rows
                        select new ClientMasterImportList()
                        {
                            Result = bllBase.String(dr[Enmimportexp.Result.ToString()], true),
                            Reason = bllBase.String(dr[Enmimportexp.Reason.ToString()], true),
                            ClientCode = bllBase.String(dr[Enmimportexp.ClientCode.ToString()], true),
                            ClientName = bllBase.String(dr[Enmimportexp.ClientName.ToString()], true),
                            TableName = bllBase.String(dr[Enmimportexp.TABLENAME.ToString()], true)
                        }).ToList();
            }
            finally
            {
            }
            return list;
        }
    }
}
