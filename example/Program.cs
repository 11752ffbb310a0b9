/*
 * Console demo that builds a D_Common, prints the current user group, the default group and the
 * row counts of the shared tables, then prints each command-line argument with its two converted
 * forms.
 */
using System;
using UserAuthorityManagementWinform.Common;
using UserAuthorityManagementWinform.DAL;

namespace Example
{
    /// <summary>
    /// 示例：初始化权限数据表，输出当前用户组、默认用户组及菜单权限数据行数，并做简繁转换
    /// </summary>
    internal class Program
    {
        private static void Main(string[] args) {
            D_Common dCommon = new D_Common();
            Console.WriteLine("UserGroupNo: " + Mtd.UserGroupNo);
            Console.WriteLine("DefaultGroup: " + dCommon.GetDefaultGroup());
            // Mtd never assigns these three tables itself, so they must be filled before this
            // line, or reading Rows throws NullReferenceException.
            Console.WriteLine("Menus: {0}, Authorities: {1}, MenuAuthorities: {2}", Mtd.dtMenu.Rows.Count, Mtd.dtAuthority.Rows.Count, Mtd.dtMenuAuth.Rows.Count);
            foreach (string arg in args) {
                Console.WriteLine(arg + "\t" + dCommon.StringConvertToTraditional(arg) + "\t" + dCommon.StringConvertToSimplified(arg));
            }
        }
    }
}
