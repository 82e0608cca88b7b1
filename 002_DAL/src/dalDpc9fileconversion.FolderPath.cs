/*
 * Joins a file name onto a base folder and rejects any name that resolves outside that folder.
 */
using System;
using System.Linq;
using Ldcommon;
using Model;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using DematInsertion;
using Oracle.ManagedDataAccess.Client;
namespace DAL
{
    public partial class dalDpc9fileconversion : DalDispose
    {
        string _strErrorMessage;


        private static string CombineWithinFolder(string baseFolder, string fileName)
        {
            string combined = baseFolder + "\\" + fileName;
            // The trailing separator keeps a sibling such as C:\data2 from matching root C:\data\.
            string root = System.IO.Path.GetFullPath(baseFolder + "\\");
            string full = System.IO.Path.GetFullPath(combined);
            if (!full.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new Exception("Invalid file name.");
            // Returns the joined path as built, not its normalised form.
            return combined;
        }
    }
}
