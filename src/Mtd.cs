/*
 * Holds process-wide settings and shared state: flags and defaults read from appSettings, fixed
 * XML file paths under the application's Xml folder, the menu, authority and menu-authority
 * tables, and the current user group. The static initializers run once, before first use, so a
 * setting is read only once per process. The three tables and UserGroupNo are not assigned in this
 * class and stay null until other code sets them. md5 is a standalone hashing helper.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UserAuthorityManagementWinform.Common
{
    /// <summary>
    /// 公共变量及方法类
    /// </summary>
    public static class Mtd
    {
        /// <summary>
        /// 是否用Xml保存菜单及权限数据，配置项UseXml为Y时是
        /// </summary>
        public static bool UseXml = ConfigurationManager.AppSettings["UseXml"] != null && ConfigurationManager.AppSettings["UseXml"].ToString().Trim() == "Y";
        /// <summary>
        /// 初始用户level-1、level-2、level-3的密码，取自配置项DefaultUserPassword，未配置时为1234
        /// </summary>
        public static string DefaultUserPassword = ConfigurationManager.AppSettings["DefaultUserPassword"] ?? "1234";
        /// <summary>
        /// 菜单Xml文件路径
        /// </summary>
        public static string xmlFilePathMenu = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Xml", "Menu.xml");
        /// <summary>
        /// 权限Xml文件路径
        /// </summary>
        public static string xmlFilePathAuthority = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Xml", "Authority.xml");
        /// <summary>
        /// 菜单权限Xml文件路径
        /// </summary>
        public static string xmlFilePathMenuAuth = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Xml", "MenuAuth.xml");
        /// <summary>
        /// 菜单权限多语言词库Xml文件路径
        /// </summary>
        public static string filePathWordBankMenuAuth = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Xml", "WordBankMenuAuth.xml");
        /// <summary>
        /// 菜单数据
        /// </summary>
        public static DataTable dtMenu;
        /// <summary>
        /// 权限数据
        /// </summary>
        public static DataTable dtAuthority;
        /// <summary>
        /// 菜单权限数据
        /// </summary>
        public static DataTable dtMenuAuth;
        /// <summary>
        /// 当前用户的用户组
        /// </summary>
        public static string UserGroupNo;

        /// <summary>
        /// MD5加密
        /// </summary>
        /// <param name="pStr">要加密的字符串</param>
        /// <returns>32位小写十六进制字符串</returns>
        public static string md5(string pStr) {
            try {
                using (MD5 md5Hash = MD5.Create()) {
                    // The hash is taken over the UTF-8 bytes, so Chinese text hashes differently
                    // than it would under a legacy code page, and a null pStr makes GetBytes throw
                    // ArgumentNullException.
                    byte[] bytes = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(pStr));
                    StringBuilder sb = new StringBuilder();
                    foreach (byte b in bytes) {
                        // x2 writes each of the 16 hash bytes as two lowercase hex digits, which
                        // gives 32 characters; for example, byte 0x0A becomes "0a", not "a".
                        sb.Append(b.ToString("x2"));
                    }
                    return sb.ToString();
                }
            } catch {
                throw;
            }
        }
    }
}
