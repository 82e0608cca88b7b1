/*
 * Loads eKYC helper option rows through the data layer and returns them as a compressed file
 * object, and also saves one helper-file record. GetEkychelperfile fetches a table, maps its rows
 * to detail objects, turns that list into bytes, wraps the bytes in a container list and packages
 * them with Compressor. Both data-layer calls are built with the stored user.
 */
using System.Collections.Generic;
using System.Data;
using BLL;
using DAL;
using System.Data.SqlClient;
using System.Linq;

using Model;
using Newtonsoft.Json;
namespace BLL
{
    public class bllEkycHelperfile : BllDisposable
    {
        /// <summary>
        /// Set once by the constructor and passed to each data-layer object this class creates.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        private string downloadPath = BLL.bllBase.getDownloadPath();
        public bllEkycHelperfile(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }
        public Model.clsZipFile GetEkychelperfile()
        {
            DataTable dt = new DataTable();

            List<Model.ListContainer> fileListContainer = new List<Model.ListContainer>();
            dt = new DAL.dalEkycHelperfile(CurrUserObj).GetEkychelperfileDetails();
            List<Model.Ekychelperfiledetails> Result = GetEkychelperfileDetails(dt);
            // The mapped list is first turned into bytes, and those bytes are then added to the
            // container collection that Execute packages.
            fileListContainer = Compressor.AddCollection(Compressor.ExeByte<List<Model.Ekychelperfiledetails>>(Result));
            return Compressor.Execute<List<Model.ListContainer>>(fileListContainer, true, false);
        }
        public static List<Model.Ekychelperfiledetails> GetEkychelperfileDetails(DataTable vDatatable)
        {
            List<Model.Ekychelperfiledetails> lstEkychelperfiledetails = null;

            try
            {

                // Each column is looked up by its model property's name through nameof, so the
                // query's column names must match exactly. An empty table gives an empty list.
                lstEkychelperfiledetails = vDatatable.Rows.Cast<DataRow>().Select(row => new Model.Ekychelperfiledetails
                {
                    COPTION = row.GetString(nameof(Model.Ekychelperfiledetails.COPTION)),
                    NPARENTID = row.GetInt32(nameof(Model.Ekychelperfiledetails.NPARENTID)),
                    CSUBOPTION = row.GetString(nameof(Model.Ekychelperfiledetails.CSUBOPTION)),
                    NSUBOPTIONID = row.GetInt32(nameof(Model.Ekychelperfiledetails.NSUBOPTIONID)),
                    CDESCRIPTION = row.GetString(nameof(Model.Ekychelperfiledetails.CDESCRIPTION)),
                }).ToList();
            }
            finally
            {

            }

            return lstEkychelperfiledetails;
        }
        public string saveEkychelperfiledetails(Model.Ekychelperfiledetails param)
        {
            string RPAStatus = string.Empty;


            // Whatever status string the data layer returns is passed back unchanged.
            RPAStatus = new DAL.dalEkycHelperfile(CurrUserObj).saveEkychelperfiledetails(param);


            return RPAStatus;
        }
    }
}
