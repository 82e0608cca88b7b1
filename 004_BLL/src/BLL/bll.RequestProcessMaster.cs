/*
 * Reads the request process master settings and maps each row's eight numeric columns to
 * ProcessMasterSC. The list is returned as a compressed file. Inserts and updates pass the
 * settings and firm number to the DAL, and a role check reports which buttons the user may use on
 * this screen.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using DAL;

namespace BLL
{
public class bllRequestProcessMaster : BllDisposable
{
    public bllRequestProcessMaster(modUser vCurrUserObj)
    {
        currUserobj = vCurrUserObj;
	}

    public modUser currUserobj { get; set; }
    public clsZipFile GetData()
    {
        DataSet Ds;
        Ds = new dalRequestProcessMaster(currUserobj).GetData();
        // Only the first table of the result set is mapped; any further tables are ignored.
        List<ProcessMasterSC> _ProcDetails = this.FillRequestProcess(Ds.Tables[0]);
        return Compressor.Execute(_ProcDetails, true, false, string.Empty);
    }

    public List<ProcessMasterSC> FillRequestProcess(DataTable mtable)
    {
        List<ProcessMasterSC> _List = null;
        try
        {
            _List = (from rw in mtable.AsEnumerable()

                     select new ProcessMasterSC()
                     {
                         lnminleg = Convert.ToDouble(rw["NMINLEG"]),
                         lnadddebitper = Convert.ToDouble(rw["NADDDEBITPER"]),
                         lnnetmargin = Convert.ToDouble(rw["NNETMARGIN"]),
                         lnnetmarbhaircut = Convert.ToDouble(rw["NNETMARBHAIRCUT"]),
                         lnossaleper = Convert.ToDouble(rw["NOSSALEPER"]),
                         lnaddspanper = Convert.ToDouble(rw["NADDSPANPER"]),
                         lnaddstockper = Convert.ToDouble(rw["NADDSTOCKPER"]),
                         lnaddinterper = Convert.ToDouble(rw["NADDINTERPER"]),
                     }).ToList();
        }
        finally
        {
        }
        return _List;
    }

    /// <summary>
    /// Returns the DAL result text unchanged; because there is no catch, exceptions go straight to
    /// the caller.
    /// </summary>
    public string InsertRequestprocMas(ProcessMasterSC _listobj, string tcFirmnumber, string useraction)
    {
        string x = string.Empty;
        try
        {
            x = new dalRequestProcessMaster(currUserobj).InsertRequestprocMas(_listobj, tcFirmnumber, useraction);

        }
        finally
        {

        }

        return x;
    }

    /// <summary>
    /// The same permission array is given back both through the out parameter and as the return
    /// value.
    /// </summary>
    public string[] RoleCheck(out string[] RoleButton)
    {
        RoleButton = new DAL.dalLDClassLibrary(currUserobj).RolesCheck("BUTTON1,BUTTON4,BUTTON6,BUTTON9,BUTTON11", "M00273", "Request Process Role Check");
        return RoleButton;
    }
}
}
