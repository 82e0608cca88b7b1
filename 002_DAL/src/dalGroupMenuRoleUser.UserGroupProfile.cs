/*
 * Builds the text of an Oracle query that lists user groups with their submenus, parent modules,
 * roles, access and the date rights were last given, after first logging a "Select" option history
 * entry. The firm number "999" chooses one of two shapes. That firm reads rights straight from the
 * group rights mapping, filters out the group named 'SUPER USER' and groups the rows. Every other
 * firm reads through role profile mappings, keeps only role profiles not in status 'DF' or 'PA',
 * and is limited to its own firm. The query is only returned, not run.
 */
using System;
using Oracle.ManagedDataAccess.Client;

using System.Web;
using System.Text.RegularExpressions;

namespace DAL
{
    public partial class dalGroupMenuRoleUser
    {
        public string UserGroupProfQuiry()
        {
            // These shared fields are set before the history call so the logged entry names this
            // form, method and option id.
            OptionFormName = "dalGroupMenuRoleUser";
            OptionMethodName = "UserGroupProfQuiry";
            OptionId = 2157;
            new dalLDClassLibrary(CurrUserObj).OptionHistory(OptionFormName, OptionMethodName, OptionId, "Select", "", "", 0, true);

            string GroupMenuRoleUserSelectQuery = "";
            // Quoted aliases become the result column headers, and the fragment ends in a comma
            // because the role columns follow it directly.
            GroupMenuRoleUserSelectQuery += @"SELECT syu.user_group_id                       ""User GROUP Id"", 
                                               syu.user_group_name                             ""User Group Name"",
                                               SYSM.SUBMENU_ID                                 ""Sub Menu Id"",
                                               SYSM.SUBMENU_NAME                               ""Sub Menu Name"",
                                               SYSM.SUBMENU_CAPTION                            ""Sub Menu Caption"",
                                               SYSM.SUBMENU_DESCRIPTION                        ""Sub Menu Description"",";
            // For firm "999" the role id comes from the roles table; for other firms it comes from
            // the role profile table, which only that branch joins.
            if (CurrUserObj.FirmNumber == "999")
                GroupMenuRoleUserSelectQuery += @"SYSR.ROLE_ID                                    ""Role Id"",
                                               SYSR.ROLE_NAME                                  ""Role Name"",";
            else
                GroupMenuRoleUserSelectQuery += @"RFP.ROLE_ID                                     ""Role Id"",
                                               SYSR.ROLE_NAME                                  ""Role Name"",";          
            GroupMenuRoleUserSelectQuery += @"   DECODE(SYSA.ACCESS_NAME, '------', ''         ) ""Access Name"", 
                                               DECODE(SYSA.ACCESS_VALUE, '------', ''         ) ""Access Value"",
                                               SYSM.PARENT_SUBMENU_ID                          as ""Module ID"",
                                               (SELECT SYSM1.SUBMENU_NAME
                                              FROM NEW_SYSUSER_SUBMENUS_TBL SYSM1
                                             WHERE SYSM1.SUBMENU_ID = SYSM.PARENT_SUBMENU_ID) AS ""Module Name"",
                                               RMSM.MENU_TYPE                                  as ""Menu Type""";

            if (CurrUserObj.FirmNumber == "999")
            {
                // Left joins from the group table keep groups that have no rights mapped, with
                // null menu, role and access columns.
                GroupMenuRoleUserSelectQuery += @",R_M_M_U.DATE_TIME  AS ""Last Rights Provided On""
                                              FROM NEW_SYSUSER_USER_GROUP_TBL syu 
                                              LEFT JOIN NEW_SYSUSER_RIGHTS_MAPP_USRGRP_TBL R_M_M_U
                                              ON syu.FIRM_NUMBER = R_M_M_U.FIRM_NUMBER
                                              AND syu.USER_GROUP_ID = R_M_M_U.USER_GROUP_ID 
                                              LEFT JOIN NEW_SYSUSER_ROLES_MAPP_SUBMENU_TBL RMSM
                                              ON R_M_M_U.ROLE_ID = RMSM.ROLE_ID
                                              LEFT JOIN NEW_SYSUSER_SUBMENUS_TBL SYSM
                                              ON RMSM.SUBMENU_ID = SYSM.SUBMENU_ID
                                              LEFT JOIN NEW_SYSUSER_ROLES_TBL SYSR
                                              ON R_M_M_U.ROLE_ID = SYSR.ROLE_ID 
                                              LEFT JOIN NEW_SYSUSER_ACCESS_TBL syA
                                              ON R_M_M_U.ACCESS_ID = syA.ACCESS_ID ";
            }
            else
            {
                // The inner join to role profiles drops mappings that have no matching profile,
                // and the WHERE clause also drops profiles in status 'DF' or 'PA'.
                GroupMenuRoleUserSelectQuery += @",RGPM.CREATED_DATE_TIME AS ""Last Rights Provided On"" 
                                              FROM NEW_SYSUSER_USER_GROUP_TBL          syu
                                              LEFT JOIN NEW_SYSDASH_ROLES_GRP_PROF_MAPP_TBL    RGPM
                                              ON syu.FIRM_NUMBER = RGPM.FIRM_NUMBER
                                              AND syu.USER_GROUP_ID = RGPM.USER_GROUP_ID
                                              LEFT JOIN NEW_SYSUSER_ROLES_MAPP_SUBMENU_TBL     RMSM
                                              ON RGPM.ROLE_ID = RMSM.ROLE_ID
                                              LEFT JOIN NEW_SYSUSER_SUBMENUS_TBL               SYSM
                                              ON RMSM.SUBMENU_ID = SYSM.SUBMENU_ID
                                              INNER JOIN NEW_SYSDASH_ROLE_PROFILE_TBL          RFP
                                              on RGPM.ROLE_PROFILE_ID = RFP.ROLE_PROFILE_ID
                                              LEFT JOIN NEW_SYSUSER_ROLES_TBL                  SYSR
                                              ON RGPM.ROLE_ID = SYSR.ROLE_ID
                                              LEFT JOIN NEW_SYSUSER_ACCESS_TBL                 syA
                                              ON RGPM.ACCESS_ID = syA.ACCESS_ID
                                              WHERE RFP.ROLE_PROFILE_STATUS<>'DF'
                                              AND RFP.ROLE_PROFILE_STATUS<>'PA' ";
                // Single quotes in the firm number are doubled so the value stays inside the
                // string literal. It starts with AND because this branch already has a WHERE.
                GroupMenuRoleUserSelectQuery += @" AND syu.FIRM_NUMBER = '" + CurrUserObj.FirmNumber.Replace("'", "''") + "' ";
            }
            if (CurrUserObj.FirmNumber.Equals("999"))
            {
                // The "999" branch has no WHERE yet, so it starts one here. Since the firm number
                // is "999", the quote doubling below leaves it unchanged.
                GroupMenuRoleUserSelectQuery += @" WHERE syU.USER_GROUP_NAME != 'SUPER USER' ";
                GroupMenuRoleUserSelectQuery += @" AND syu.FIRM_NUMBER = '" + CurrUserObj.FirmNumber.Replace("'", "''") + "' ";
            }
            if (CurrUserObj.FirmNumber.Equals("999"))
            {
                // GROUP BY names every selected column of the "999" branch, the date included, so
                // identical rows collapse into one. Any column added to that SELECT must be added
                // here too. The other branch has no GROUP BY and keeps repeated rows.
                GroupMenuRoleUserSelectQuery += @" GROUP BY syu.USER_GROUP_ID,syu.user_group_name,SYSM.SUBMENU_ID,SYSM.SUBMENU_NAME,
                                            SYSM.SUBMENU_CAPTION,SYSM.SUBMENU_DESCRIPTION,SYSR.ROLE_ID,SYSR.ROLE_NAME,SYSA.ACCESS_NAME,";
                GroupMenuRoleUserSelectQuery += @"
                                            SYSA.ACCESS_VALUE,SYSM.PARENT_SUBMENU_ID,RMSM.MENU_TYPE,R_M_M_U.DATE_TIME ";
            }

            return GroupMenuRoleUserSelectQuery;
        }
    }
}
