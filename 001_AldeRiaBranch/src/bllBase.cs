using System;
namespace AldeRia.Branch
{
    /// <summary>
    /// 描 述: 自定义相关方法
    /// </summary>
    public class bllBase
    {
        #region 附件共获方法
        /// <summary>
        /// 附件服务器物理路径
        /// </summary>
        /// <returns></returns>
        public static string getDownloadPath()
        {            
            // Relies on BaseDirectory ending in a separator; the trailing "/" lets callers append
            // file names.
            return string.Format("{0}IncForm/Upload/",AppDomain.CurrentDomain.BaseDirectory);
        }
        #endregion
    }
}
