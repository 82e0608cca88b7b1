/*
 * Reads and saves application configuration key/value pairs from the sysAppWebConfig table through
 * DAL objects built with the user given to the constructor. The two getWebConfigColl overloads
 * query the table directly: one returns every pair for software type 1, the other returns one
 * value looked up by key without regard to case. GetAppWebConfig fetches rows through
 * dalAppWebConfig, maps them to modAppWebConfig items and returns them packed by Compressor.
 * SetAppWebConfig saves each item, writes the outcome into its cStatus, and packs the list the
 * same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.ServiceModel;
using DAL;
using Model;
using Model.SystemSupport;
using DAL.SystemSupport;

namespace BLL
{
    public class bllAppWebConfig : BllDisposable
    {
        /// <summary>
        /// Passed to every DAL object this class creates.
        /// </summary>
        private modUser CurrUserObj { get; set; }

        public bllAppWebConfig(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public Dictionary<string, string> getWebConfigColl()
        {
            Dictionary<string, string> vRetResult = new Dictionary<string, string>();

            dalLDClassLibrary _dalCommonDB = new dalLDClassLibrary(CurrUserObj);

            // Only rows with nSoftwareType = 1 are read, and Dictionary.Add throws if two rows
            // share the same c_key.
            DataTable _dataTable = _dalCommonDB.LD_DataTable("SELECT c_key, c_value , nSoftwareType FROM sysAppWebConfig WITH(NOLOCK) WHERE nSoftwareType = 1 ", true);

            foreach (DataRow _dr in _dataTable.Rows)
            {
                vRetResult.Add(Convert.ToString(_dr["c_key"]), Convert.ToString(_dr["c_value"]));
            }

            return vRetResult;
        }

        public string getWebConfigColl(string _param)
        {
            string vRetResult = string.Empty;

            dalLDClassLibrary _dalCommonDB = new dalLDClassLibrary(CurrUserObj);

            // Both sides are upper-cased, so "mykey" matches "MYKEY". A null key throws on
            // ToUpper.
            DataTable _dataTable = _dalCommonDB.LD_DataTable("SELECT c_key, c_value , nSoftwareType FROM sysAppWebConfig WITH(NOLOCK) WHERE Upper(c_key) = '" + _param.ToUpper().Replace("'", "''") + "'", true);

            // When several rows match, the first row's value wins. When none match, the result is
            // an empty string.
            if (_dataTable != null && _dataTable.Rows.Count > 0)
            {
                vRetResult = Convert.ToString(_dataTable.Rows[0]["c_value"]);
            }

            return vRetResult;
        }

        public clsZipFile GetAppWebConfig(int nSoftwareType, string cKey)
        {
            DataTable vRetResult = new DataTable();
            List<modAppWebConfig> ModAppWebConfigCollection = null;
            
            // The accepted range is 0 to 12 inclusive. For example, -1 or 13 throws before any
            // query runs.
            if (!(nSoftwareType >= 0 && nSoftwareType <= 12))
                throw new Exception("Software Type is Changed. Unused Software Type Used.");

            vRetResult = new dalAppWebConfig(CurrUserObj).GetAppWebConfig(nSoftwareType.ToString(), cKey);

            // A null or empty result raises an exception that names the key, so callers never
            // receive an empty packed list.
            if (vRetResult != null && vRetResult.Rows.Count > 0)
                ModAppWebConfigCollection = SetModAppWebConfigCollection(vRetResult);
            else
                throw new Exception("No Web configuartion Found for the given Key:" + cKey);

            return Compressor.Execute<List<modAppWebConfig>>(ModAppWebConfigCollection, true, false, "");
        }

        private List<modAppWebConfig> SetModAppWebConfigCollection(DataTable dtAppWebConfig)
        {
            List<modAppWebConfig> _Collection = null;

            try
            {
                // Each item starts with a blank cStatus and cIsModified set to "N". A missing
                // column or an unconvertible value makes the mapping throw.
                _Collection = dtAppWebConfig.Rows.Cast<DataRow>().Select(r => new modAppWebConfig()
                {
                    cDescription = bllBase.String(r["CDESCRIPTION"], true),
                    cKey = bllBase.String(r["CKEY"], true),
                    cValue = bllBase.String(r["CVALUE"], true),
                    nSoftwareType = bllBase.Int32(r["CSOFWARETYPE"]),
                    cStatus = "",
                    cIsModified = "N"
                }).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return _Collection;

        }

        public clsZipFile SetAppWebConfig(List<modAppWebConfig> UpdateDataSource)
        {


            if (UpdateDataSource != null && UpdateDataSource.Count > 0)
            {
                string vRetResult = string.Empty;

                dalAppWebConfig dalAppConfig = new dalAppWebConfig(CurrUserObj);

                foreach (var AppConfig in UpdateDataSource)
                {
                    // Makes one DAL call per item, in list order, and the item's cAction is passed
                    // through.
                    vRetResult = dalAppConfig.SetAppWebConfig(AppConfig.nSoftwareType.ToString(),
                    AppConfig.cKey,
                    AppConfig.cValue,
                    AppConfig.cDescription,
                    AppConfig.cAction);

                    // A reply that starts with CheckStatus stores the remainder as the status. Any
                    // other reply gets the CheckFailStatus prefix, with SaveFailStatus stripped
                    // out.
                    if (vRetResult.StartsWith(SP_VAR.CheckStatus))
                        AppConfig.cStatus = vRetResult.Replace(SP_VAR.CheckStatus, "");
                    else
                        AppConfig.cStatus = SP_VAR.CheckFailStatus + vRetResult.Replace(SP_VAR.SaveFailStatus, "");


                }
            }


            // A null or empty list skips the saving step and is still packed and returned.
            return Compressor.Execute<List<modAppWebConfig>>(UpdateDataSource, true, false, "");
        }


    }




}
