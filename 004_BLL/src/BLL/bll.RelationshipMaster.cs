/*
 * Passes relationship master saves to the DAL and raises an exception when the returned text is an
 * error. It loads relationship records for one record number or for all, records option history
 * first, and returns the list as a compressed file with the total count.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Model;
using DAL;

namespace BLL
{
public class  bllRelationshipMaster : BllDisposable
{
    public bllRelationshipMaster(modUser vCurrUserObj)
    {
         CurrUserObj = vCurrUserObj; 
	}

    #region Property

    private modUser CurrUserObj { get; set; }

    #endregion Property

    #region Methods    

    /// <summary>
    /// Returns the DAL message unchanged. A message ending in " Succesfully!" skips error parsing;
    /// any other message that ErrorHelper flags is thrown using its extracted title.
    /// </summary>
    public string SetRelationshipMaster(GetRelationshipMaster vRelationshipParam, string UserAction, out string gMessage)
    {
        string gMessageTitle = string.Empty;
        gMessage = string.Empty;
        string vErrmsg = new dalRelationshipMaster(CurrUserObj).SetRelationshipMaster(vRelationshipParam, UserAction);
        if (!vErrmsg.EndsWith(" Succesfully!") && DAL.ErrorHelper.HasError(vErrmsg, out gMessageTitle))
        {
            throw new Exception(gMessageTitle);
        }
        return vErrmsg;
    }

    /// <summary>
    /// Option history is written before the data query, so every load is logged even when the query
    /// then fails.
    /// </summary>
    public Model.clsZipFile GetRelationshipMaster(int? vRecordnumber, bool AllRecords, string vCourierCode, string tcOptionType, out int vCount)
    {
        if (string.IsNullOrWhiteSpace(tcOptionType))    tcOptionType = "LFToolBarLabel";              
        
        // The prefix is always prepended, so the default option type gives
        // "LFToolBarLabelLFToolBarLabel.ToolTipText".
        string tcIdvalue = "LFToolBarLabel" + tcOptionType + ".ToolTipText";
        short lccategorycode = 1821;
        new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("D", tcIdvalue, lccategorycode, "CW00", "", "", 0, true, 1);     

        vCount = 0;
        ListContainer _ListConta = new ListContainer();
        DataSet ds = new dalRelationshipMaster(CurrUserObj).GetRelationshipMaster(vRecordnumber, AllRecords, out vCount);

        if (ds.Tables.Count >= 0)
        {
            if (ds.Tables.Count > 1)
            {
                // When a second table comes back, its first cell replaces the count set by the DAL
                // out parameter.
                vCount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            }

            List<GetRelationshipMaster> _Branch = bllCommon.FillGetRelationshipMasterSC(ds.Tables[0]);
            // Only the relationship list is compressed here, not wrapped in a ListContainer
            // collection.
            return Compressor.Execute(_Branch, true, false, string.Empty);
        }
        else
            return null;
    }


    #endregion Methods  
}
}
