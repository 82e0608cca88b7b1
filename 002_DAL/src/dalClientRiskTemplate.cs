using System;
using System.Data.Common;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using Model;
using DAL;
using System.Collections.Generic;

namespace DAL
{
    /// <summary>
    /// Data access for client risk templates and their client assignments. Writes and the two grid
    /// queries use ldcon.gcConn, while the simple reads use the Enterprise Library
    /// currentDatabase.
    /// </summary>
    public partial class dalClientRiskTemplate
    {


        #region client risk template setup - browse
        //GetClientRiskTemplatedal
        #endregion

        #region Market Type
        //getMarginType
        #endregion

        #region set - Client ReskTemplate
        //SetClientRiskTemplate
        #endregion

        #region Risk template ID
        //GetRiskID
        #endregion

        #region get - risk template code
        //GetRiskTemplateCd
        #endregion

        #region get - risk template details
        //GetRiskTemplateDetail
        #endregion
        #region Set ClientRisk Details
        //SetClientRiskDetails
        #endregion
        #region Client Risk Browse
        //GetClientDetails
        #endregion
        #region GetClientRiskDetailsBrowse
        #endregion
        #region Get Data For Navigation
        //GetDataForNavigation
        #endregion Get Data For Navigation
    }
}
