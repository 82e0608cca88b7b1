/*
 * Loads risk profiles with their haircut levels, saves a risk profile, and prints the profile
 * list. A list load with no record number also returns button permissions. Printing logs option
 * history and splits the caller's file name string into an output name and two security values. It
 * then writes either GUID-named XML for Excel or a DOS report, and zips the result. Saves throw
 * when the DAL's message is an error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using DAL;

namespace BLL
{
public class bllRiskProfileMaster : BllDisposable
{
    public bllRiskProfileMaster(modUser vCurrUserObj)
    {
        currUserobj = vCurrUserObj;
	}

    public modUser currUserobj { get; set; }

    public clsZipFile GetRiskProfile(int? RecordNum, bool AllRecords, string tcCalledFor, out int vcount, out string[] RoleButton)
    {
        RoleButton = null;

        // Permissions are fetched only when no record number is given, meaning a list load. For a
        // single-record fetch RoleButton stays null.
        if (!RecordNum.HasValue)    RoleButton = new DAL.dalLDClassLibrary(currUserobj).RolesCheck("BUTTON1,BUTTON3", "M00156", "Risk Profile Save Button");            

        DataSet Ds = new dalRiskProfileMaster(currUserobj).GetRiskProfile(RecordNum, AllRecords, tcCalledFor, out vcount);

        if (Ds.Tables.Count > 1)
        {
            // A second table's first cell replaces the count from the DAL out parameter.
            vcount = Convert.ToInt32(Ds.Tables[1].Rows[0][0]);
        }

        List<getRiskProfileMaster> _RiskProfile = this.fillGetRiskProfileMaster(Ds.Tables[0]);

        List<ListContainer> _Collection = new List<ListContainer>();
        // The single list is still wrapped in a collection, so the receiver unpacks it the same
        // way as multi-list bundles.
        _Collection = Compressor.AddCollection(Compressor.ExeByte<List<getRiskProfileMaster>>(_RiskProfile,string.Empty));
        return Compressor.Execute(_Collection, true, false, string.Empty);
    }

    private List<getRiskProfileMaster> fillGetRiskProfileMaster(DataTable mtable)
    {
        List<getRiskProfileMaster> _List = null;
        try
        {
            _List = (from rw in mtable.AsEnumerable()

                     select new getRiskProfileMaster()
                     {
                         RiskProfileCode = Convert.ToInt32(rw["nriskcode"]),
                         BHaircutLevel1 = Math.Round(Convert.ToDouble(rw["nbhlevel1"]), 4),
                         BHaircutLevel2 = Math.Round(Convert.ToDouble(rw["nbhlevel2"]), 4),
                         BHaircutLevel3 = Math.Round(Convert.ToDouble(rw["nbhlevel3"]), 4),
                         AHaircutLevel1 = Math.Round(Convert.ToDouble(rw["nahlevel1"]), 4),
                         AHaircutLevel2 = Math.Round(Convert.ToDouble(rw["nahlevel2"]), 4),
                         AHaircutLevel3 = Math.Round(Convert.ToDouble(rw["nahlevel3"]), 4),
                         NROWNUMBER = bllBase.Int32(rw["NROWNUMBER"]),
                     }).ToList();
        }
        finally
        {
        }

        return _List;
    }

    public clsZipFile getRiskProfileDosFile(string ctxtFilename, string p_OutputType, int tnCopies, string companyName)
    {
        string tcIdvalue = "LDToolbarLabel" + "Risk Profile Print" + ".ToolTipText";
        string vIRight = "D";
        int lccategorycode = 1467;
        new DAL.dalLDClassLibrary(currUserobj).OptionHistory(vIRight, tcIdvalue, lccategorycode, "CW00", "", "", 0, true, 1);      

        DataSet Ds = new DataSet();
        // ctxtFilename must be in the form "name~first|second". For example, "Risk~X|Y" gives
        // output "Risk.dos" and passes X and Y to PrintBody. A string without '~' or '|' throws
        // IndexOutOfRangeException.
        string[] FileName = ctxtFilename.Split('~');

        string[] tableSecurity = FileName[1].Split('|');

        Ds = new dalRiskProfileMaster(currUserobj).getRisKProfileDOSDetails();

        // FOR EXCEL REPORT ****************************************************************----------------------------
        if(p_OutputType == "EXCEL")
        {
            // Tables[0] is read before any null check on its rows, so the result set must contain
            // at least one table.
            if (Ds != null && Ds.Tables[0].Rows.Count != 0)
            {
                string gcPath = "";
                gcPath = System.Guid.NewGuid().ToString();
                XmlFileWriter.DataTableToXml(Ds.Tables[0].DefaultView.ToTable(), gcPath, true);
                p_OutputType = gcPath;
                return ServerZip.fnZipData(gcPath);
            }
            else
                return null;
        }
        else    //***************************FOR DOS *************************--------------------------------
        {
            dosRiskProfileMaster objRiskProfileDosXml = new dosRiskProfileMaster();
            // For DOS output, p_OutputType itself is the report template name handed to the
            // printer.
            objRiskProfileDosXml.tcReportselect = p_OutputType;
            // An empty name before '~' falls back to bllBase.getFileName(); ".dos" is always
            // appended.
            objRiskProfileDosXml.tcOutputfile = (string.IsNullOrWhiteSpace(FileName[0]) ? bllBase.getFileName() : FileName[0]) + ".dos";
            objRiskProfileDosXml.tnTotcopies = tnCopies;
            objRiskProfileDosXml.tnEntireexchange = 0;
            objRiskProfileDosXml.gcFinancialyear = currUserobj.FinancialYear;
            objRiskProfileDosXml.gcFirmname = companyName;

            objRiskProfileDosXml.PrintBody(Ds.Tables[0], tableSecurity[0], tableSecurity[1]);
            return ServerZip.fnZipData(objRiskProfileDosXml.tcOutputfile);
        }
    }

    /// <summary>
    /// A null DAL message is returned without any error check. A non-null message is thrown when
    /// ErrorHelper finds an error, and is otherwise returned as is.
    /// </summary>
    public string SetRiskProfile(int RiskProfileCode, double BHairCutlevel1, double BHairCutlevel2, double BHairCutlevel3, 
       double AHairCutlevel1, double AHairCutlevel2, double AHairCutlevel3, string UserAction)
    {

        string gMessage = string.Empty;
        
        string vErrmsg = new dalRiskProfileMaster(currUserobj).SetRiskProfile(RiskProfileCode, BHairCutlevel1, BHairCutlevel2, BHairCutlevel3,
             AHairCutlevel1, AHairCutlevel2, AHairCutlevel3, UserAction);
        if(vErrmsg != null)
        {
            if (ErrorHelper.HasError(vErrmsg, out gMessage))
            {
                throw new Exception(gMessage);
            }                      
        }
        return vErrmsg;
    }

    /// <summary>
    /// Returns the first table of the DOS detail query unchanged, without logging option history.
    /// </summary>
    public DataTable getRiskProfilePrinting()
    {
        DataSet Ds = new dalRiskProfileMaster(currUserobj).getRisKProfileDOSDetails();      
        return Ds.Tables[0];
    }
	
}
}
