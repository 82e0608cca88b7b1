/*
 * Loads and saves three kinds of master data for one user: categories, approved persons and
 * cheque-return statuses. getCategoryDetails picks one kind by its option string, runs the query
 * that dalCategoryMaster builds through dalLDClassLibrary, maps the rows into model lists, looks
 * up the matching role buttons, and packs all three lists into one zip result. The write methods
 * pass their arguments to dalCategoryMaster. Category writes also record an option-history entry
 * first and turn a reported error into an exception.
 */
using Model;
using DAL;
using System.Collections.Generic;
using System.Data;
using System;
using System.Linq;

namespace BLL
{
    public class bllCategoryMaster : BllDisposable
    {
        /// <summary>
        /// Set once by the constructor and passed to every DAL object this class creates.
        /// </summary>
        private modUser CurrUserObj { get; set; }
        public bllCategoryMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public clsZipFile getCategoryDetails(string Option, out string[] RoleButton)
        {
            // All three lists start empty, so the packed result always holds three lists in the
            // same order. Only the list that matches Option gets filled; an unmatched option
            // returns three empty lists.
            List<CategoryMasterSC> objCategoryMasterSCList = new List<CategoryMasterSC>();
            List<ModApprovedpersonSC> objApprovedpersonSCList = new List<ModApprovedpersonSC>();
            List<ModChequeStatusSC> ModChequeStatusSCList = new List<ModChequeStatusSC>();
            DataTable dtResult = new DataTable();
            dalCategoryMaster lodalCategoryMaster = new dalCategoryMaster(CurrUserObj);
            string strQuery = string.Empty;
            // Stays null if Option matches none of the three kinds.
            RoleButton = null;

            if (Option.Equals(EnumMaster.CategoryMasterType.ExCategory.ToString()))
            {
                strQuery = lodalCategoryMaster.CategoryQuiry();
                dtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(strQuery, true);
                objCategoryMasterSCList = CategoryMaster(dtResult);
                // The three role names passed here are the add, delete and edit buttons for
                // categories.
                RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck(EnumRoles.RollOperation.BTNCATEGORYMASTER.ToString(),
                    EnumRoles.RollOperation.BTNDELETECATEGORY.ToString(), EnumRoles.RollOperation.BTNEDITCATEGORY.ToString());          
            }
            else if (Option.Equals(EnumMaster.CategoryMasterType.APPROVEDPERSON.ToString()))
            {
                strQuery = lodalCategoryMaster.getApprovedPerson();
                dtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(strQuery, true);
                objApprovedpersonSCList = ApprovedPersonMaster(dtResult);
                // The approved-person view checks the same category button roles as the category
                // view.
                RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck(EnumRoles.RollOperation.BTNCATEGORYMASTER.ToString(),
                  EnumRoles.RollOperation.BTNDELETECATEGORY.ToString(), EnumRoles.RollOperation.BTNEDITCATEGORY.ToString());
            }
            else if (Option.Equals(EnumMaster.CategoryMasterType.CHEQUERETMASTER.ToString()))
            {
                strQuery = lodalCategoryMaster.getChequeStatus();
                dtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(strQuery, true);
                ModChequeStatusSCList = FillChequeStatus(dtResult);
                // Cheque-return statuses use their own add, delete and edit roles.
                RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck(EnumRoles.RollOperation.BTNCHEQUERETURN.ToString(),
                  EnumRoles.RollOperation.BTNDELETECHQRETMASTER.ToString(), EnumRoles.RollOperation.BTNEDITCHEQUERETURN.ToString());
            }

            List<ListContainer> lstXMLList = new List<ListContainer>();
            // The array order (category, approved person, cheque status) sets each list's position
            // in the container.
            lstXMLList = Compressor.AddCollection(new byte[][] {
                Compressor.ExeByte(objCategoryMasterSCList, ""),
                Compressor.ExeByte(objApprovedpersonSCList, ""),
                Compressor.ExeByte(ModChequeStatusSCList, "")});
            return Compressor.Execute(lstXMLList, true, false, "");
        }

        /// <summary>
        /// Builds one ModApprovedpersonSC per row, so an empty table gives an empty list. If a
        /// named column is missing, the DataRow indexer throws and the exception reaches the
        /// caller.
        /// </summary>
        private List<ModApprovedpersonSC> ApprovedPersonMaster(DataTable vDatatable)
        {
            List<ModApprovedpersonSC> _result = null;
            try
            {
                _result = vDatatable.Rows.Cast<DataRow>().Select(row => new ModApprovedpersonSC
                {
                    NOPTIONPROVIDER = bllBase.Int32(row["NOPTIONPROVIDER"]),
                    CREGIONHEAD = bllBase.String(row["CREGIONHEAD"], true),
                    CRMCHEAD = bllBase.String(row["CRMCHEAD"], true),
                    CCEOHEAD = bllBase.String(row["CCEOHEAD"], true),
                    CSTOCKHEAD = bllBase.String(row["CSTOCKHEAD"], true),
                }).ToList();
            }
            finally
            {
            }
            return _result;
            
        }

        /// <summary>
        /// Maps each row's four text columns into a CategoryMasterSC, one object per row, keeping
        /// the table's row order.
        /// </summary>
        private List<CategoryMasterSC> CategoryMaster(DataTable vDatatable)
        {
            List<CategoryMasterSC> _result = null;
            try
            {
                _result = vDatatable.Rows.Cast<DataRow>().Select(row => new CategoryMasterSC
                {
                    CCATEGORYCODE = bllBase.String(row["CCATEGORYCODE"], true),
                    CSUBCATEGORYCODE = bllBase.String(row["CSUBCATEGORYCODE"], true),
                    CSCHEME = bllBase.String(row["CSCHEME"], true),
                    CCATEGORYDESCRIPTION = bllBase.String(row["CCATEGORYDESCRIPTION"], true),
                }).ToList();
            }
            finally
            {
            }
            return _result;
        }

        /// <summary>
        /// Static, unlike the other mappers, so it can be called without an instance. NDEFAULT is
        /// read as an integer and the status columns as strings.
        /// </summary>
        public static List<ModChequeStatusSC> FillChequeStatus(DataTable vDatatable)
        {
            List<ModChequeStatusSC> _result = new List<ModChequeStatusSC>();
            try
            {

                _result = vDatatable.Rows.Cast<DataRow>().Select(row => new ModChequeStatusSC
                {
                    CCHQRETCODE = bllBase.String(row["CCHQRETCODE"], true),
                    CFIRSTSTATUS = bllBase.String(row["CFIRSTSTATUS"], true),
                    CSECONDSTATUS = bllBase.String(row["CSECONDSTATUS"], true),
                    CTHIRDSTATUS = bllBase.String(row["CTHIRDSTATUS"], true),
                    CFINALSTATUS = bllBase.String(row["CFINALSTATUS"], true),
                    NDEFAULT = bllBase.Int32(row["NDEFAULT"]),
                }).ToList();
            }
            finally
            { }
            return _result;
        }

        public string ExProcCategoryMast(CategoryParam vGetProcCategoryParam, string UserAction)
        {
            // Builds the history text from the action code. For example, code "C01" with "sv1004"
            // gives "ICCATEGORYCODE:C01xACTIONxUPDATE". Any code other than sv1002 or sv1004 is
            // labelled DELETE.
            string vAction = "ICCATEGORYCODE:" + vGetProcCategoryParam.iccategorycode + "xACTIONx" + ((UserAction == "sv1002") ? "ADD" : ((UserAction == "sv1004") ? "UPDATE" : "DELETE"));
            // The history entry is written before the DAL call, so it is recorded even when the
            // procedure then fails.
            new dalLDClassLibrary(CurrUserObj).OptionHistory("CATEGORYMASTER", vAction, 1934);
            string retparamBL = new dalCategoryMaster(CurrUserObj).ExProcCategoryMast(vGetProcCategoryParam, UserAction);

            string strError = string.Empty;
            // A "SUCCESS" result skips the error check and returns an empty string. Otherwise
            // ErrorHelper decides whether the text is an error, and if it is, its message is
            // thrown.
            if (retparamBL != "SUCCESS" && ErrorHelper.HasError(retparamBL, out strError))
            {
                throw new Exception(strError);
            }
            return strError;

        }

        public string InsertUpdateAppPerson(int Noptionprovider, string Cregionhead, string Crmchead, string Cceohead, string Cstockhead, string UserAction)
        {
            string strResult = string.Empty; 
            // Returns the DAL result unchanged, with no history entry or error check, unlike
            // category writes.
            strResult = new dalCategoryMaster(CurrUserObj).InsertUpdateAppPerson(Noptionprovider, Cregionhead, Crmchead, Cceohead, Cstockhead, UserAction);
            return strResult;
        }

        public string InsertUpdateChqRetMaster(string returncode, string statusI, string statusII, string statusIII, string Finalstatus, int DefaultStatus, string UserAction)
        {
            string strResult = string.Empty;
            // Also returns the DAL result unchanged; DefaultStatus is passed as an integer flag
            // alongside the four status texts.
            strResult = new dalCategoryMaster(CurrUserObj).InsertUpdateChqRetMaster(returncode, statusI, statusII, statusIII,Finalstatus, DefaultStatus, UserAction);
            return strResult;
        }

    }
}
