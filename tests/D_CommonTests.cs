/*
 * Exercises D_Common's first and later construction against the on-disk database and menu Xml,
 * reading results back with plain SQL through the helpers below. The tests share state through
 * static Mtd fields and files in the program directory. For that reason the constructor resets
 * both, and Mtd.UseXml is restored in a finally block. HasAuth compares every value as a string,
 * so an int AuthType of 0 matches a stored 0 whatever the column type.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using UserAuthorityManagementWinform.Common;
using UserAuthorityManagementWinform.DAL;
using UserAuthorityManagementWinform.dbHelper;
using Xunit;

namespace UserAuthorityManagementWinform.Tests
{
    /// <summary>
    /// D_Common 初始化及简繁转换的测试；每个测试都从没有数据库文件、没有 Xml 文件夹开始
    /// </summary>
    public class D_CommonTests
    {
        private static readonly string BaseDir = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// xUnit builds a new instance for every test, so this reset runs before each one.
        /// File.Delete does not throw on a missing file, but Directory.Delete does, hence the
        /// Exists check.
        /// </summary>
        public D_CommonTests() {
            File.Delete(Path.Combine(BaseDir, "AuthorityDb.xml"));
            if (Directory.Exists(Path.Combine(BaseDir, "Xml"))) {
                Directory.Delete(Path.Combine(BaseDir, "Xml"), true);
            }
            // These fields are static and outlive a test, so they are cleared here; otherwise a
            // test could see menus loaded by an earlier one.
            Mtd.dtMenu = null;
            Mtd.dtAuthority = null;
            Mtd.dtMenuAuth = null;
            Mtd.UserGroupNo = null;
        }
        private static DataRow[] Rows(string pSql) {
            return new DB().ExecuteDataTable(pSql).Rows.Cast<DataRow>().ToArray();
        }
        private static int Count(string pTable) {
            // count(*) comes back as a one-row, one-column table, and Convert.ToInt32 accepts
            // whatever numeric type that cell holds.
            return Convert.ToInt32(Rows("select count(*) from " + pTable)[0][0]);
        }
        private static DataRow[] AuthRows(string pUserGroupNo) {
            // Every authority row is fetched and then filtered by group in LINQ; a group with no
            // rows gives an empty array.
            return Rows("select UserGroupNo,MenuNo,AuthNo,AuthType from t_SYS_UserGroupAuthority")
                .Where(dr => dr["UserGroupNo"].ToString() == pUserGroupNo).ToArray();
        }
        private static bool HasAuth(DataRow[] pRows, object pMenuNo, object pAuthNo, object pAuthType) {
            return pRows.Any(dr => dr["MenuNo"].ToString() == pMenuNo.ToString() && dr["AuthNo"].ToString() == pAuthNo.ToString()
                && dr["AuthType"].ToString() == pAuthType.ToString());
        }

        [Fact]
        public void FirstConstructionSeedsGroupsUsersXmlAndAuthorities() {
            D_Common dCommon = new D_Common();

            DataRow[] groups = Rows("select UserGroupNo,IsDefault from t_SYS_UserGroup");
            // The ordinal sort makes the check independent of row order and culture, e.g.
            // "default" < "level-1" < "sa" by character code.
            Assert.Equal(new[] { "default", "level-1", "level-2", "level-3", "sa" }, groups.Select(dr => dr["UserGroupNo"].ToString()).OrderBy(s => s, StringComparer.Ordinal));
            Assert.Equal(new[] { "default" }, groups.Where(dr => (bool)dr["IsDefault"]).Select(dr => dr["UserGroupNo"].ToString()));
            Assert.Equal("default", dCommon.GetDefaultGroup());
            Assert.Equal("default", Mtd.UserGroupNo);

            DataRow[] users = Rows("select UserName,Password from t_SYS_User");
            // Pins Mtd.md5 to a fixed 32-character lowercase hex string for one input, so the
            // password checks below rest on a known encoding.
            Assert.Equal("81dc9bdb52d04dc20036dbd8313ed055", Mtd.md5("1234"));
            Assert.All(new[] { "level-1", "level-2", "level-3" }, s => Assert.Equal(Mtd.md5("7391"), users.Single(dr => dr["UserName"].ToString() == s)["Password"]));
            Assert.Contains(Rows("select UserName,UserGroupNo from t_SYS_UserGroupMapping"),
                dr => dr["UserName"].ToString() == "level-1" && dr["UserGroupNo"].ToString() == "level-1");

            Assert.True(File.Exists(Mtd.xmlFilePathAuthority));
            Assert.True(File.Exists(Mtd.xmlFilePathMenuAuth));
            XmlDocument xmlMenu = new XmlDocument();
            xmlMenu.Load(Mtd.xmlFilePathMenu);
            Assert.Equal(xmlMenu.GetElementsByTagName("Row").Count, Mtd.dtMenu.Rows.Count);
            Assert.Contains(Mtd.dtMenu.Rows.Cast<DataRow>(), dr => dr["MenuNo"].ToString() == "M001");

            DataRow[] sa = AuthRows("sa");
            // The expected sa rows are one menu-level row per menu, one per menu authority, and
            // two per user (M038 and M039 with AuthType 1). For example, 40 menus, 10 menu
            // authorities and 4 users give 40 + 10 + 8 = 58.
            Assert.Equal(Mtd.dtMenu.Rows.Count + Mtd.dtMenuAuth.Rows.Count + 2 * users.Length, sa.Length);
            // Menu-level rows carry an empty AuthNo and AuthType 0.
            Assert.All(Mtd.dtMenu.Rows.Cast<DataRow>(), dr => Assert.True(HasAuth(sa, dr["MenuNo"], "", 0)));
            Assert.All(Mtd.dtMenuAuth.Rows.Cast<DataRow>(), dr => Assert.True(HasAuth(sa, dr["MenuNo"], dr["AuthNo"], dr["AuthType"])));
            Assert.All(users, dr => Assert.True(HasAuth(sa, "M038", dr["UserName"], 1) && HasAuth(sa, "M039", dr["UserName"], 1)));
            Assert.True(HasAuth(AuthRows("level-3"), "M033", "", 0));
        }

        [Fact]
        public void SecondConstructionAddsNoRowsAndReadsMenusFromXml() {
            new D_Common();
            string[] tables = { "t_SYS_User", "t_SYS_UserGroup", "t_SYS_UserGroupAuthority", "t_SYS_UserGroupMapping" };
            int[] counts = tables.Select(Count).ToArray();
            int menus = Mtd.dtMenu.Rows.Count;
            XmlDocument xmlMenu = new XmlDocument();
            xmlMenu.Load(Mtd.xmlFilePathMenu);
            // Removing one menu from the file shows whether the second construction rereads the
            // Xml. If M041 is absent, row is null and the next line throws NullReferenceException,
            // failing the test.
            XmlNode row = xmlMenu.SelectSingleNode("/Root/Row[@MenuNo='M041']");
            row.ParentNode.RemoveChild(row);
            xmlMenu.Save(Mtd.xmlFilePathMenu);

            new D_Common();

            Assert.Equal(counts, tables.Select(Count).ToArray());
            Assert.Equal(menus - 1, Mtd.dtMenu.Rows.Count);
            Assert.DoesNotContain(Mtd.dtMenu.Rows.Cast<DataRow>(), dr => dr["MenuNo"].ToString() == "M041");
            // IsValid must come out typed bool even though it is read from Xml attribute text.
            Assert.Equal(typeof(bool), Mtd.dtMenu.Columns["IsValid"].DataType);
        }

        [Fact]
        public void FailingStatementRollsBackTheWholeList() {
            new D_Common();
            int groups = Count("t_SYS_UserGroup");
            // The list holds a valid insert, an empty string and a select on a missing table; the
            // failure of the last is expected to undo the first.
            ArrayList sqlList = new ArrayList {
                "insert into t_SYS_UserGroup ([UserGroupNo],[IsDefault]) values ('rolled-back',0)",
                "",
                "select id from t_SYS_NoSuchTable"
            };

            Exception ex = Assert.ThrowsAny<Exception>(() => new DB().ExecuteSqlTran_1(sqlList));

            // The message matches SQL Server's wording for an unknown object, so the error is
            // expected to surface unchanged.
            Assert.Equal("Invalid object name 't_SYS_NoSuchTable'.", ex.Message);
            Assert.Equal(groups, Count("t_SYS_UserGroup"));
            Assert.Equal("default", new D_Common().GetDefaultGroup());
        }

        [Fact]
        public void WithoutXmlMenusAndAuthoritiesComeFromTheMenuTables() {
            // UseXml is static, so it is set back in finally even when an assertion fails; leaving
            // it false would change every later test.
            Mtd.UseXml = false;
            try {
                Exception ex = Assert.ThrowsAny<Exception>(() => new D_Common());
                Assert.Equal("Invalid object name 't_SYS_Menu'.", ex.Message);
                // Removes any database file left by the failed construction so the menu tables are
                // created in a fresh one.
                File.Delete(Path.Combine(BaseDir, "AuthorityDb.xml"));

                // M037 has a row in t_SYS_MenuAuthority but none in t_SYS_Menu, so the sa check
                // below shows that menu authorities are granted apart from menus.
                new DB().ExecuteSqlTran_1(new ArrayList {
                    File.ReadAllText(Path.Combine(BaseDir, "Sql", "MenuTables.sql")),
                    @"insert into t_SYS_Menu ([MenuNo],[ParentMenuNo],[MenuText],[MenuType],[Sort],[IsValid]) values ('M001','0',N'基本资料',0,'M01',1)
                      insert into t_SYS_Menu ([MenuNo],[ParentMenuNo],[MenuText],[MenuType],[Sort],[IsValid]) values ('M005','M001',N'退出',3,'M0106',1)
                      insert into t_SYS_MenuAuthority ([MenuNo],[AuthNo],[AuthType]) values ('M037','Reset',0)"
                });

                new D_Common();

                // Only the two inserted menus are expected, in the order M001 then M005.
                Assert.Equal(new[] { "M001", "M005" }, Mtd.dtMenu.Rows.Cast<DataRow>().Select(dr => dr["MenuNo"].ToString()));
                Assert.False(File.Exists(Mtd.xmlFilePathMenu));
                DataRow[] sa = AuthRows("sa");
                Assert.True(HasAuth(sa, "M001", "", 0) && HasAuth(sa, "M005", "", 0) && HasAuth(sa, "M037", "Reset", 0));
            } finally {
                Mtd.UseXml = true;
            }
        }

        [Fact]
        public void ConvertsBetweenSimplifiedAndTraditional() {
            D_Common dCommon = new D_Common();

            // Characters map one to one, e.g. 户 to 戶 and 权 to 權, while 用, 限, 管 and 理 stay
            // unchanged.
            Assert.Equal("用戶權限管理", dCommon.StringConvertToTraditional("用户权限管理"));
            Assert.Equal("用户权限管理", dCommon.StringConvertToSimplified("用戶權限管理"));
            // Empty input must come back as an empty string, not null.
            Assert.Equal("", dCommon.StringConvertToTraditional(""));
        }
    }
}
