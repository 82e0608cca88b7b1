/*
 * Backs the NEAT terminal registration screen. getNEATeminalreg loads terminal rows through query
 * text from dalNEATterminal, maps them to NEATrminalSC sorted by computer, and returns them
 * compressed with the user's role buttons. ExProcNeatMast sends a save action to the DAL and
 * raises the DAL's error text as an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using AP = Addons.Properties;
using Model;
using System.Data.SqlClient;
using System.IO;
using DAL;
using BLL;
using Microsoft.VisualBasic;

namespace BLL
{
    public class bllNEATreaminal : BllDisposable
    {
        private Model.modUser CurrUserObj { get; set; }

        // Ctor
        public bllNEATreaminal(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Follows the same read path as the other master screens: DAL query text, LD_DataTable,
        /// row mapping, then one compressed collection.
        /// </summary>
        public Model.clsZipFile getNEATeminalreg(out string[] RoleButton)
        {
            DataTable dt = new DataTable();
            dalNEATterminal Obj_NEATTReaminal = new dalNEATterminal(CurrUserObj);
            string NEATTreaminal = Obj_NEATTReaminal.NEATrmQuiry();
            dt = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(NEATTreaminal, true);

            List<Model.NEATrminalSC> NEATreaminalValues = FillNEATrminalSC(dt);
            RoleButton = null;

            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck(AP.Resources.NeatTerminal, AP.Resources.DC, AP.Resources.AmendID);


            List<Model.ListContainer> Clist = new List<Model.ListContainer>();
            Clist = Compressor.AddCollection(new[] { Compressor.ExeByte(NEATreaminalValues, "") });
            return Compressor.Execute(Clist, true, false);
        }

        // Converts Datatable values to NEATrminalSC, ordered by computer
        private List<Model.NEATrminalSC> FillNEATrminalSC(DataTable mDataTable)
        {
            List<Model.NEATrminalSC> NEATreaminalValues = null;

            try
            {
                // Sorting runs on the mapped CCOMPUTER values with the default string comparer of
                // OrderBy, not on the raw column.
                NEATreaminalValues = mDataTable.Rows.Cast<DataRow>().Select(o => new Model.NEATrminalSC
                {
                    CCASHDERIVATIVES = bllBase.String(o[AP.Resources.CASHDERIVATIVES], true),
                    CCOMPUTER = bllBase.String(o[AP.Resources.COMPUTER], true),
                    CUSERID = bllBase.String(o[AP.Resources.USERID], true)
                }).OrderBy(o => o.CCOMPUTER).ToList();
            }
            finally { }

            return NEATreaminalValues;
        }

        // For Execute  NEAT treminal File passing parameter
        public string ExProcNeatMast(Model.NEATerminalParam vGetProcNeatParam, string UserAction)
        {
            string dbError = new dalNEATterminal(CurrUserObj).ExProcNeatermMast(vGetProcNeatParam, UserAction);
            // result starts empty because a DAL reply of exactly "S" skips HasError entirely. In
            // that case the caller gets an empty string rather than the status text; any other
            // reply goes through HasError as usual.
            string result = string.Empty;

            // Check if there is error from DAL
            if (dbError != "S" && ErrorHelper.HasError(dbError, out result))
            {
                throw new Exception(result);
            }

            return result;
        }
    }
}
