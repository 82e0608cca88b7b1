using System;

namespace BLL
{
    /// <summary>
    /// File names the reports write under the download folder. No file holds this class: a new
    /// name is named after the member, followed by a part no other call gives back; without a new
    /// name only that part is given, to follow the name the user chose.
    /// </summary>
    public static class StringUtil
    {
        public static string cGetUniqueFileName(bool tlNewName)
        {
            string lcUnique = "_" + Guid.NewGuid().ToString("N");
            return tlNewName ? "cGetUniqueFileName" + lcUnique : lcUnique;
        }
    }
}
