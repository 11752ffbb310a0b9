/*
 * Sets up the user, group and permission store the rest of the program relies on, and fills the
 * shared menu and permission tables held in fields of Mtd. The constructor sends SQL in three
 * ExecuteSqlTran_1 calls. The first creates the four t_SYS_ user and permission tables when
 * absent, the second seeds the sa, level-1, level-2 and level-3 groups (each with one user and a
 * mapping) plus a default group, and the third grants menus and permissions to the built-in groups
 * that did not exist when it started. Between the second and third call the menu, permission and
 * menu-permission tables are loaded, either from XML files (generated from built-in rows the first
 * time) or from database tables, because the sa grants are copied from them. The XML helpers write
 * a DataTable as Row elements whose attributes are the columns, and read it back the same way. The
 * public methods return the default group number and convert Chinese text between simplified and
 * traditional script.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using System.Data;
using UserAuthorityManagementWinform.dbHelper;
using UserAuthorityManagementWinform.DAL;
using UserAuthorityManagementWinform.Common;
using System.IO;
using System.Xml;
using Microsoft.VisualBasic;
using System.Configuration;

namespace UserAuthorityManagementWinform.DAL
{
    /// <summary>
    /// 公共方法数据处理类
    /// </summary>
    public class D_Common
    {
        /// <summary>
        /// Looks up the group flagged IsDefault=1 and returns its UserGroupNo, or an empty string
        /// when there is no such row or no table at all. When several groups carry the flag, the
        /// select has no ORDER BY, so whichever row comes back first is returned. The constructor
        /// calls it twice: before its seed batch runs, to decide whether to insert a group named
        /// default, and at the very end, to fill Mtd.UserGroupNo once that group can exist.
        /// </summary>
        public string GetDefaultGroup() {
            try {
                StringBuilder sbSql = new StringBuilder();
                sbSql.AppendLine(@"
 select UserGroupNo from t_SYS_UserGroup where IsDefault=1
");
                DataTable dtTemp = new DB().ExecuteDataTable(sbSql.ToString());
                // A null table and an empty table are handled alike, so callers only ever need to
                // test the returned string for blank.
                if (dtTemp != null && dtTemp.Rows.Count > 0) {
                    // Only the first row is read, and through ToString, so a NULL UserGroupNo
                    // stored in the database also comes back as an empty string, which the
                    // constructor's IsNullOrWhiteSpace test treats the same as having no default
                    // group.
                    return dtTemp.Rows[0]["UserGroupNo"].ToString();
                } else {
                    return "";
                }
            } catch {
                // The bare throw rethrows with the original stack trace. Every helper in the class
                // uses the same catch pattern, so database, file and XML errors reach whoever
                // constructed the object or called the public method, unchanged.
                throw;
            }
        }
        #region 初始化
        #region xml相关
        /// <summary>
        /// Writes a file holding only an XML declaration and an empty Root element, creating the
        /// parent folder first when it is missing; an existing file is left as it is. In the
        /// constructor it is always followed by _SaveDtToXml on the same path, which deletes and
        /// rewrites the file when the table has rows. The empty file therefore remains only when
        /// the table to save is empty, and a later _ReadXmlToDt on it yields a table with no
        /// columns and no rows.
        /// </summary>
        private void _CreateXmlFile(string pFilePath) {
            try {
                if (!File.Exists(pFilePath)) {// xml文件不存在的时候
                    string strFolder = Path.GetDirectoryName(pFilePath);
                    if (!Directory.Exists(strFolder)) {// 文件夹不存在
                        Directory.CreateDirectory(strFolder); // 创建文件夹
                    }
                    if (Directory.Exists(strFolder)) {
                        XmlDocument xmlDoc = new XmlDocument();
                        //1.xml的头部申明
                        XmlNode node = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "");
                        xmlDoc.AppendChild(node);
                        //2.创建根节点
                        XmlNode root = xmlDoc.CreateElement("Root");
                        xmlDoc.AppendChild(root);
                        //3. 保存到文件
                        xmlDoc.Save(pFilePath);
                    }
                }
            } catch {
                throw;
            }
        }
        /// <summary>
        /// Serialises a DataTable to pFilePath as a Root element with one Row child per DataRow,
        /// each column becoming an attribute named after the column and holding the cell's ToString
        /// text. For example a menu row with MenuNo M001 and IsValid true becomes a Row element
        /// whose MenuNo attribute is M001 and whose IsValid attribute is True. A null or empty
        /// table returns before anything is touched, so an existing file is kept. Otherwise the
        /// file is replaced in full; nothing is merged with its previous content.
        /// </summary>
        protected void _SaveDtToXml(string pFilePath, DataTable pDt) {
            try {
                // Returning here also means that, in the constructor, the empty skeleton written
                // by _CreateXmlFile is what stays on disk and is read back on the next run.
                if (pDt == null || pDt.Rows.Count < 1) {
                    return;
                }
                // The old file is removed before the new content is built, so an exception
                // part-way through leaves no file at all; the next constructor run then finds no
                // file and takes the generate-and-save branch again.
                if (File.Exists(pFilePath)) { // 如果文件已存在，先删除
                    File.Delete(pFilePath);
                }
                string strFolder = Path.GetDirectoryName(pFilePath);
                if (!Directory.Exists(strFolder)) {// 文件夹不存在
                    Directory.CreateDirectory(strFolder); // 创建文件夹
                }
                // The new document is built from scratch with its own declaration and root, so
                // nothing of the deleted file is carried over.
                if (Directory.Exists(strFolder)) {
                    XmlDocument xmlDoc = new XmlDocument();
                    //1.xml的头部申明
                    XmlNode node = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "");
                    xmlDoc.AppendChild(node);
                    //2.创建根节点
                    XmlNode root = xmlDoc.CreateElement("Root");
                    xmlDoc.AppendChild(root);

                    XmlNode xmlNode;
                    // Rows are written in the table's current order and _ReadXmlToDt reads them
                    // back in document order, so row order survives a save and reload.
                    foreach (DataRow dr in pDt.Rows) {//3.数据导入
                        //使用CreateNode函数创建节点，要求节点类型为Element(元素节点)
                        xmlNode = xmlDoc.CreateNode(XmlNodeType.Element, "Row", null);
                        // 以每一行作为节点的属性名，列作为属性的值
                        foreach (DataColumn dc in pDt.Columns) {
                            ((XmlElement)xmlNode).SetAttribute(dc.ColumnName, dr[dc.ColumnName].ToString());
                        }
                        //将节点添加到根节点中
                        root.AppendChild(xmlNode);
                    }
                    //4. 保存Xml到文件
                    xmlDoc.Save(pFilePath);
                }
            } catch {
                throw;
            }
        }
        /// <summary>
        /// Rebuilds a DataTable from a file in the shape _SaveDtToXml writes. The columns come from
        /// the attribute names of the first Row element found: an attribute named IsValid becomes a
        /// bool column and every other one a string column. Each Row element then becomes one
        /// DataRow, filled attribute by attribute. A missing file leaves the caller with a new
        /// empty table, not null and not its previous table.
        /// </summary>
        protected void _ReadXmlToDt(string pFilePath, ref DataTable pDt) {
            try {
                // Because pDt is a ref parameter, this assignment replaces the caller's field at
                // once, e.g. Mtd.dtMenu. Data held there before is dropped even if the file is
                // missing or reading fails later with an exception.
                pDt = new DataTable();
                if (File.Exists(pFilePath)) {// 如果文件已存在，创建Xml对象
                    XmlDocument xmlDoc = new XmlDocument();
                    // Load parses the whole file; malformed XML throws here and the exception is
                    // rethrown to the constructor.
                    xmlDoc.Load(pFilePath);// 装载文件到Xml对象
                    if (xmlDoc != null) {
                        // The flag turns from 0 to 1 after the first element has been processed,
                        // so the column set is fixed by that element alone and is never widened by
                        // later rows.
                        int intFlag = 0;// 申明变量，用于判断是否是第一行，0为第一行；1为当前行。
                        // 取出有'Row'标识的行。
                        XmlNodeList nodeList = xmlDoc.DocumentElement.GetElementsByTagName("Row");
                        XmlElement xe;
                        XmlAttribute xmlAttr;
                        DataColumn dc;
                        foreach (XmlNode xn in nodeList) {
                            xe = xn as XmlElement;
                            // Nodes that are not elements are skipped. If the first Row element
                            // has no attributes, the table ends up with no columns, and any later
                            // Row that does have attributes fails at the indexer below.
                            if (xe != null) {
                                if (intFlag == 0) {// 判断变量值是否为0，是则为第一行，否则不是。依次用于确定是否创建列。
                                    foreach (var item in xe.Attributes) {
                                        xmlAttr = item as XmlAttribute;
                                        // The name test is case-sensitive, so only an attribute
                                        // spelt exactly IsValid becomes a bool column. This
                                        // matches the column _GenMenuData creates, and the strings
                                        // True and False written by _SaveDtToXml are converted
                                        // back to bool when assigned to the row.
                                        if (xmlAttr.Name == "IsValid") {
                                            dc = new DataColumn("IsValid");
                                            dc.DataType = typeof(bool);
                                            pDt.Columns.Add(dc);
                                        } else {
                                            // Columns.Add with a name creates a string column;
                                            // every value read back, including numbers such as
                                            // MenuType or AuthType, is therefore text.
                                            pDt.Columns.Add(xmlAttr.Name);
                                        }
                                    }
                                    intFlag = 1;
                                }
                                // NewRow creates a row that follows the table's columns but is not
                                // yet part of the table until Rows.Add below.
                                DataRow dr = pDt.NewRow();// 每一行存储成DataRow对象
                                foreach (var item in xe.Attributes) {
                                    xmlAttr = item as XmlAttribute;
                                    // Cells are matched by attribute name, not position. A later
                                    // Row element carrying an attribute the first one lacked makes
                                    // the DataRow indexer throw an ArgumentException, while an
                                    // attribute it omits leaves that cell DBNull.
                                    dr[xmlAttr.Name] = xe.GetAttribute(xmlAttr.Name);
                                }
                                // Rows are added in document order; no duplicate or key check is
                                // made, so repeated rows in the file are kept as repeated rows.
                                pDt.Rows.Add(dr);
                            }
                        }
                    }
                }
            } catch {
                throw;
            }
        }
        #endregion xml相关
        /// <summary>
        /// Builds the built-in menu table used only when the XML menu file is created for the first
        /// time: 40 rows giving MenuNo, its parent (0 for a top-level entry), display text,
        /// MenuType, target form and a parameter for it, a click parameter, a Sort key and a bool
        /// IsValid. The Sort keys grow by two digits per level, e.g. top-level M01, its child
        /// M0102, and the language entry M210201 under M2102. All columns except IsValid are
        /// strings, so every literal is stored as written.
        /// </summary>
        private void _GenMenuData(ref DataTable pDtMenu) {
            try {
                // A new table replaces whatever the ref argument held; the constructor calls this
                // only when Mtd.dtMenu is null or has no rows.
                pDtMenu = new DataTable();
                pDtMenu.Columns.Add("MenuNo");
                pDtMenu.Columns.Add("ParentMenuNo");
                pDtMenu.Columns.Add("MenuText");
                pDtMenu.Columns.Add("MenuType");
                pDtMenu.Columns.Add("TargetForm");
                pDtMenu.Columns.Add("TargetFormParameter");
                pDtMenu.Columns.Add("ClickEventParameter");
                pDtMenu.Columns.Add("Sort");
                // IsValid is typed bool so that _SaveDtToXml writes True or False and
                // _ReadXmlToDt, which types a column of this exact name as bool, restores the same
                // column type.
                DataColumn dc = new DataColumn("IsValid");
                dc.DataType = typeof(bool);
                pDtMenu.Columns.Add(dc);

                // Rows.Add takes its values in column order, so inserting a column above would
                // shift the meaning of every literal row in this method.
                pDtMenu.Rows.Add("M001", "0", "基本资料", "0", "", "", "", "M01", true);
                // Entries with MenuType 2 carry a value in TargetFormParameter besides the target
                // form, here MaterialAndBucket; the other MenuType 1 entries leave it empty.
                pDtMenu.Rows.Add("M003", "M001", "原料和料桶", "2", "AutoScale.Forms.frm_MaterialAndBucket", "MaterialAndBucket", "", "M0102", true);
                pDtMenu.Rows.Add("M004", "M001", "配方及参数", "1", "AutoScale.Forms.frm_Formula", "", "", "M0103", true);
                // MenuType 3 entries have no target form and put their action in
                // ClickEventParameter, here exit, and later login, logout, culture codes and
                // configuration click names.
                pDtMenu.Rows.Add("M005", "M001", "退出", "3", "", "", "exit", "M0106", true);
                pDtMenu.Rows.Add("M006", "0", "原料管理", "0", "", "", "", "M06", true);
                pDtMenu.Rows.Add("M007", "M006", "原料条码管理", "1", "AutoScale.Forms.frm_MaterialBarcode", "", "", "M0601", true);
                pDtMenu.Rows.Add("M008", "M006", "料桶存量调整", "2", "AutoScale.Forms.frm_BucketStockAdjust", "BucketStock", "", "M0602", true);
                pDtMenu.Rows.Add("M009", "0", "生产管理", "0", "", "", "", "M09", true);
                pDtMenu.Rows.Add("M010", "M009", "工单管理", "1", "AutoScale.Forms.frm_WorkOrder", "", "", "M0901", true);
                pDtMenu.Rows.Add("M011", "M009", "工单完工上报", "1", "AutoScale.Forms.frm_FinishWorkOrder", "", "", "M0902", true);
                pDtMenu.Rows.Add("M012", "0", "报表查询", "0", "", "", "", "M12", true);
                pDtMenu.Rows.Add("M013", "M012", "称量记录查询", "1", "AutoScale.Forms.frm_Rpt_WeighingRecord", "", "", "M1201", true);
                pDtMenu.Rows.Add("M014", "M012", "批次条码追溯", "1", "AutoScale.Forms.frm_WeighingBarcode", "", "", "M1202", true);
                pDtMenu.Rows.Add("M015", "M012", "异常记录查询", "1", "AutoScale.Forms.frm_Rpt_ErrorLog", "", "", "M1203", true);
                pDtMenu.Rows.Add("M016", "M012", "料桶存量调整记录", "1", "AutoScale.Forms.frm_Rpt_BucketStockAdjust", "", "", "M1204", true);
                pDtMenu.Rows.Add("M017", "M012", "工单耗用统计", "1", "AutoScale.Forms.frm_Rpt_WorkOrderCostAnalysis", "", "", "M1205", true);
                pDtMenu.Rows.Add("M018", "M012", "料桶入料记录", "1", "AutoScale.Forms.frm_Rpt_BucketStockInRecord", "", "", "M1206", true);
                // M019 and M020 are added with IsValid false and no target form. They still count
                // in the constructor's sa grants, whose loop over Mtd.dtMenu does not look at
                // IsValid.
                pDtMenu.Rows.Add("M019", "M012", "原料耗用查询", "1", "", "", "", "M1207", false);
                pDtMenu.Rows.Add("M020", "M012", "手动称量查询", "1", "", "", "", "M1208", false);
                pDtMenu.Rows.Add("M021", "0", "系统设置", "0", "", "", "", "M21", true);
                // The password, user, role and role-permission forms name types in the
                // UserAuthorityManagementWinform.FormsStyle2 namespace, while the production forms
                // are named in another namespace.
                pDtMenu.Rows.Add("M022", "M021", "修改密码", "1", "UserAuthorityManagementWinform.FormsStyle2.frm_UserChangePassword", "", "", "M2101", true);
                pDtMenu.Rows.Add("M023", "M021", "语言", "0", "", "", "", "M2102", true);
                // The language entries sit under M023 and give culture names in
                // ClickEventParameter; _MultiLanguageGenXml uses four of these codes, zh-CN,
                // zh-TW, en-US and id-ID, when it builds word-bank rows.
                pDtMenu.Rows.Add("M024", "M023", "简体中文", "3", "", "", "zh-CN", "M210201", true);
                pDtMenu.Rows.Add("M025", "M023", "繁體中文", "3", "", "", "zh-TW", "M210202", true);
                pDtMenu.Rows.Add("M026", "M023", "English", "3", "", "", "en-US", "M210203", true);
                pDtMenu.Rows.Add("M027", "M023", "Indonesia", "3", "", "", "id-ID", "M210204", true);
                pDtMenu.Rows.Add("M028", "M023", "TiếngViệt", "3", "", "", "vi-VN", "M210205", true);
                // M029 and M030 are MenuType 3 items whose ClickEventParameter names a click
                // handler rather than a culture or a built-in action.
                pDtMenu.Rows.Add("M029", "M021", "磅秤参数设置", "3", "", "", "WeighingParaConfClick", "M2103", true);
                pDtMenu.Rows.Add("M030", "M021", "出厂参数设置", "3", "", "", "FactoryParaConfClick", "M2104", true);
                // M031 and M032 are listed after M030 although their Sort keys place them inside
                // the M001 branch; row order here does not follow Sort.
                pDtMenu.Rows.Add("M031", "M001", "注销", "3", "", "", "logout", "M0105", true);
                pDtMenu.Rows.Add("M032", "M001", "登录", "3", "", "", "login", "M0104", true);
                pDtMenu.Rows.Add("M033", "M021", "用户权限管理", "0", "", "", "", "M2105", true);
                // M038 is added before M034 even though its Sort key M210501 puts it first under
                // M033; M038 and M039 are also the menus under which the constructor grants sa
                // AuthType 1 rows per user.
                pDtMenu.Rows.Add("M038", "M033", "用户管理", "1", "UserAuthorityManagementWinform.FormsStyle2.frm_User", "", "", "M210501", true);
                pDtMenu.Rows.Add("M034", "M033", "角色管理", "1", "UserAuthorityManagementWinform.FormsStyle2.frm_UserGroup", "", "", "M210502", true);
                pDtMenu.Rows.Add("M039", "M033", "用户、角色对应关系管理", "1", "UserAuthorityManagementWinform.FormsStyle2.frm_UserGroupMapping", "", "", "M210503", true);
                pDtMenu.Rows.Add("M035", "M033", "角色权限管理", "1", "UserAuthorityManagementWinform.FormsStyle2.frm_GroupAuthUserWinform", "", "", "M210504", true);

                // M036 and M037 use MenuType 4, and M037's TargetForm holds ucFuncButton rather
                // than a form type name. The button permissions Reset, Switch and Finish are
                // attached under M037 in _GenMenuAuthData and in the level-3 seed block.
                pDtMenu.Rows.Add("M036", "0", "其他权限", "4", "", "", "", "M36", true);
                pDtMenu.Rows.Add("M037", "M036", "功能按钮", "4", "ucFuncButton", "", "", "M3601", true);

                // M040 and M041 are appended last, so table order does not follow MenuNo or Sort;
                // the sa grants in the constructor insert menus in exactly this row order.
                pDtMenu.Rows.Add("M040", "M012", "批次称量报表", "1", "AutoScale.Forms.frm_Rpt_BatchReport", "", "", "M1200", true);
                pDtMenu.Rows.Add("M041", "M006", "料桶手工入料", "2", "AutoScale.Forms.frm_TankStorageAdd", "BucketStock", "", "M0601", true);
            } catch {
                throw;
            }
        }
        /// <summary>
        /// Builds the permission catalogue used only when the XML authority file is first created:
        /// AuthNo, Notes and AuthType for eleven named operations with AuthType 0, menu numbers
        /// each listed once with AuthType 0 and once with 3, and then two rows per group found in
        /// t_SYS_UserGroup, with AuthType 0 and 2. The group rows come from a live query, so the
        /// result depends on which groups exist at that moment. The constructor calls it only after
        /// its seed batch has run, so sa, level-1, level-2, level-3 and a freshly inserted default
        /// group are included.
        /// </summary>
        private void _GenAuthData(ref DataTable pDtAuth) {
            try {
                // A new table replaces the ref argument, which in the constructor is
                // Mtd.dtAuthority.
                pDtAuth = new DataTable();
                pDtAuth.Columns.Add("AuthNo");
                pDtAuth.Columns.Add("Notes");
                // AuthType is a string column. Its numbers follow the description attached to
                // t_SYS_UserGroupAuthority.AuthType in the creation script, where 0 is other, 1
                // ordinary form permission, 2 user group and 3 navigation menu.
                pDtAuth.Columns.Add("AuthType");

                // Operation names such as Add or Reset share the AuthNo column with menu numbers
                // such as M001, and a menu number appears once per AuthType, so an entry is
                // identified by the pair of AuthNo and AuthType.
                pDtAuth.Rows.Add("Add", "新增", "0");
                pDtAuth.Rows.Add("Delete", "删除", "0");
                pDtAuth.Rows.Add("Save", "保存", "0");
                pDtAuth.Rows.Add("Modify", "编辑", "0");
                pDtAuth.Rows.Add("Query", "查询", "0");
                pDtAuth.Rows.Add("Report", "报表", "0");
                pDtAuth.Rows.Add("Assign", "派工", "0");
                pDtAuth.Rows.Add("ResetPassword", "重设密码", "0");
                pDtAuth.Rows.Add("Reset", "复归", "0");
                pDtAuth.Rows.Add("Switch", "插单", "0");
                pDtAuth.Rows.Add("Finish", "结束工单", "0");

                // The AuthType 0 block lists the menu numbers in roughly MenuNo order with M041
                // and M040 placed after M007; M036 and M037 are added separately below.
                pDtAuth.Rows.Add("M001", "基本资料", "0");
                pDtAuth.Rows.Add("M003", "原料和料桶", "0");
                pDtAuth.Rows.Add("M004", "配方及参数", "0");
                pDtAuth.Rows.Add("M005", "退出", "0");
                pDtAuth.Rows.Add("M006", "原料管理", "0");
                pDtAuth.Rows.Add("M007", "原料条码管理", "0");
                pDtAuth.Rows.Add("M041", "料桶手工入料", "0");
                pDtAuth.Rows.Add("M040", "批次称量报表", "0");
                pDtAuth.Rows.Add("M008", "料桶存量调整", "0");
                pDtAuth.Rows.Add("M009", "生产管理", "0");
                pDtAuth.Rows.Add("M010", "工单管理", "0");
                pDtAuth.Rows.Add("M011", "工单完工上报", "0");
                pDtAuth.Rows.Add("M012", "报表查询", "0");
                pDtAuth.Rows.Add("M013", "称量记录查询", "0");
                pDtAuth.Rows.Add("M014", "批次条码追溯", "0");
                pDtAuth.Rows.Add("M015", "异常记录查询", "0");
                pDtAuth.Rows.Add("M016", "料桶存量调整记录", "0");
                pDtAuth.Rows.Add("M017", "工单耗用统计", "0");
                pDtAuth.Rows.Add("M018", "料桶入料记录", "0");
                pDtAuth.Rows.Add("M019", "原料耗用查询", "0");
                pDtAuth.Rows.Add("M020", "手动称量查询", "0");
                pDtAuth.Rows.Add("M021", "系统设置", "0");
                pDtAuth.Rows.Add("M022", "修改密码", "0");
                pDtAuth.Rows.Add("M023", "语言", "0");
                pDtAuth.Rows.Add("M024", "简体中文", "0");
                pDtAuth.Rows.Add("M025", "繁體中文", "0");
                pDtAuth.Rows.Add("M026", "English", "0");
                pDtAuth.Rows.Add("M027", "Indonesia", "0");
                pDtAuth.Rows.Add("M028", "TiếngViệt", "0");
                pDtAuth.Rows.Add("M029", "磅秤参数设置", "0");
                pDtAuth.Rows.Add("M030", "出厂参数设置", "0");
                pDtAuth.Rows.Add("M031", "注销", "0");
                pDtAuth.Rows.Add("M032", "登录", "0");
                pDtAuth.Rows.Add("M033", "用户权限管理", "0");
                pDtAuth.Rows.Add("M034", "用户、用户组管理", "0");
                pDtAuth.Rows.Add("M035", "用户组权限管理", "0");
                // The AuthType 3 block repeats the same menu numbers in the same order, so every
                // number above has a matching navigation-menu entry.
                pDtAuth.Rows.Add("M001", "基本资料", "3");
                pDtAuth.Rows.Add("M003", "原料和料桶", "3");
                pDtAuth.Rows.Add("M004", "配方及参数", "3");
                pDtAuth.Rows.Add("M005", "退出", "3");
                pDtAuth.Rows.Add("M006", "原料管理", "3");
                pDtAuth.Rows.Add("M007", "原料条码管理", "3");
                pDtAuth.Rows.Add("M041", "料桶手工入料", "3");
                pDtAuth.Rows.Add("M040", "批次称量报表", "3");
                pDtAuth.Rows.Add("M008", "料桶存量调整", "3");
                pDtAuth.Rows.Add("M009", "生产管理", "3");
                pDtAuth.Rows.Add("M010", "工单管理", "3");
                pDtAuth.Rows.Add("M011", "工单完工上报", "3");
                pDtAuth.Rows.Add("M012", "报表查询", "3");
                pDtAuth.Rows.Add("M013", "称量记录查询", "3");
                pDtAuth.Rows.Add("M014", "批次条码追溯", "3");
                pDtAuth.Rows.Add("M015", "异常记录查询", "3");
                pDtAuth.Rows.Add("M016", "料桶存量调整记录", "3");
                pDtAuth.Rows.Add("M017", "工单耗用统计", "3");
                pDtAuth.Rows.Add("M018", "料桶入料记录", "3");
                pDtAuth.Rows.Add("M019", "原料耗用查询", "3");
                pDtAuth.Rows.Add("M020", "手动称量查询", "3");
                pDtAuth.Rows.Add("M021", "系统设置", "3");
                pDtAuth.Rows.Add("M022", "修改密码", "3");
                pDtAuth.Rows.Add("M023", "语言", "3");
                pDtAuth.Rows.Add("M024", "简体中文", "3");
                pDtAuth.Rows.Add("M025", "繁體中文", "3");
                pDtAuth.Rows.Add("M026", "English", "3");
                pDtAuth.Rows.Add("M027", "Indonesia", "3");
                pDtAuth.Rows.Add("M028", "TiếngViệt", "3");
                pDtAuth.Rows.Add("M029", "磅秤参数设置", "3");
                pDtAuth.Rows.Add("M030", "出厂参数设置", "3");
                pDtAuth.Rows.Add("M031", "注销", "3");
                pDtAuth.Rows.Add("M032", "登录", "3");
                pDtAuth.Rows.Add("M033", "用户权限管理", "3");
                pDtAuth.Rows.Add("M034", "用户、用户组管理", "3");
                pDtAuth.Rows.Add("M035", "用户组权限管理", "3");
                // M036 and M037 get their own pair of rows, AuthType 0 and 3, after both blocks,
                // giving them the same shape as the other menu numbers.
                pDtAuth.Rows.Add("M036", "其他权限", "0");
                pDtAuth.Rows.Add("M036", "其他权限", "3");
                pDtAuth.Rows.Add("M037", "功能按钮", "0");
                pDtAuth.Rows.Add("M037", "功能按钮", "3");

                //获取所有权限组，新增对应的数据
                DataTable dtTemp = new DB().ExecuteDataTable(@"
    select UserGroupNo,UserGroupNameText from t_SYS_UserGroup
");
                // A null or empty result simply adds no group rows; the static rows above are kept
                // either way.
                if (dtTemp != null && dtTemp.Rows.Count > 0) {
                    foreach (DataRow dr in dtTemp.Rows) {
                        // The int arguments 0 and 2 are stored as the strings 0 and 2 in the
                        // string AuthType column, matching the literal rows. UserGroupNameText
                        // fills Notes, so a NULL name becomes an empty string.
                        pDtAuth.Rows.Add(dr["UserGroupNo"].ToString(), dr["UserGroupNameText"].ToString(), 0);
                        pDtAuth.Rows.Add(dr["UserGroupNo"].ToString(), dr["UserGroupNameText"].ToString(), 2);
                    }
                }
            } catch {
                throw;
            }
        }
        /// <summary>
        /// Builds the menu-to-permission table used only when the XML menu-authority file is first
        /// created: which AuthNo entries, of which AuthType, a given menu offers. M035 lists the
        /// menu numbers, apart from M038 and M039, with AuthType 0 and 3; M037 lists the Reset,
        /// Switch and Finish buttons; and each group in t_SYS_UserGroup adds one M034 row of
        /// AuthType 2 plus M035 rows of AuthType 0 and 2. The constructor copies every row of this
        /// table into sa's grants.
        /// </summary>
        private void _GenMenuAuthData(ref DataTable pDtMenuAuth) {
            try {
                // A new table replaces the ref argument, which in the constructor is
                // Mtd.dtMenuAuth.
                pDtMenuAuth = new DataTable();
                pDtMenuAuth.Columns.Add("MenuNo");
                pDtMenuAuth.Columns.Add("AuthNo");
                pDtMenuAuth.Columns.Add("AuthType");

                //角色权限管理
                pDtMenuAuth.Rows.Add("M035", "M001  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M003  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M004  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M005  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M006  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M007  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M041", "0");
                pDtMenuAuth.Rows.Add("M035", "M040", "0");
                pDtMenuAuth.Rows.Add("M035", "M008  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M009  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M010  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M011  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M012  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M013  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M014  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M015  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M016  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M017  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M018  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M019  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M021  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M020  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M022  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M024  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M025  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M026  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M027  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M028  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M029  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M030  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M031  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M032  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M033  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M034  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M035  ", "0");
                pDtMenuAuth.Rows.Add("M035", "M023  ", "0");

                // The same list repeated with AuthType 3, mirroring the pairs of AuthType 0 and 3
                // in _GenAuthData.
                pDtMenuAuth.Rows.Add("M035", "M001  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M003  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M004  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M005  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M006  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M007  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M041", "3");
                pDtMenuAuth.Rows.Add("M035", "M040", "3");
                pDtMenuAuth.Rows.Add("M035", "M008  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M009  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M010  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M011  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M012  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M013  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M014  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M015  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M016  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M017  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M018  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M019  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M021  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M020  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M022  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M024  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M025  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M026  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M027  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M028  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M029  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M030  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M031  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M032  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M033  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M034  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M035  ", "3");
                pDtMenuAuth.Rows.Add("M035", "M023  ", "3");
                // M036 and M037 are added to M035's list in both AuthTypes after the padded
                // entries, without trailing spaces.
                pDtMenuAuth.Rows.Add("M035", "M036", "0");
                pDtMenuAuth.Rows.Add("M035", "M036", "3");
                pDtMenuAuth.Rows.Add("M035", "M037", "0");
                pDtMenuAuth.Rows.Add("M035", "M037", "3");

                //功能按钮权限
                pDtMenuAuth.Rows.Add("M037", "Reset", "0");
                pDtMenuAuth.Rows.Add("M037", "Switch", "0");
                pDtMenuAuth.Rows.Add("M037", "Finish", "0");

                //获取所有权限组，新增对应的数据
                DataTable dtTemp = new DB().ExecuteDataTable(@"
    select UserGroupNo,UserGroupNameText from t_SYS_UserGroup
");
                // With no groups returned the table keeps only the static rows; with sa, level-1,
                // level-2, level-3 and default present, the loop adds fifteen rows.
                if (dtTemp != null && dtTemp.Rows.Count > 0) {
                    foreach (DataRow dr in dtTemp.Rows) {
                        // Each group yields three rows: one under M034 with AuthType 2 and two
                        // under M035 with AuthType 0 and 2.
                        pDtMenuAuth.Rows.Add("M034", dr["UserGroupNo"].ToString(),"2");
                        pDtMenuAuth.Rows.Add("M035", dr["UserGroupNo"].ToString(), "0");
                        pDtMenuAuth.Rows.Add("M035", dr["UserGroupNo"].ToString(), "2");
                    }
                }
            } catch {
                throw;
            }
        }
        /// <summary>
        /// Database-mode source of the menu table: reads t_SYS_Menu with the nine columns
        /// _GenMenuData defines, keeping only rows with IsValid=1. t_SYS_Menu, like
        /// t_SYS_UserAuthority and t_SYS_MenuAuthority read below, is not in the constructor's
        /// creation script, so it has to exist already or the query throws and the exception leaves
        /// the constructor.
        /// </summary>
        private void _GetMenuData(ref DataTable pDtMenu) {
            try {
                StringBuilder sbSql = new StringBuilder();
                sbSql.AppendLine(@"select MenuNo,ParentMenuNo,MenuText,MenuType,TargetForm,TargetFormParameter,ClickEventParameter,Sort,IsValid
    from t_SYS_Menu where IsValid=1");
                // The returned table is assigned straight to the ref parameter, which the
                // constructor passes as Mtd.dtMenu.
                pDtMenu = new DB().ExecuteDataTable(sbSql.ToString());
            } catch {
                throw;
            }
        }
        /// <summary>
        /// Database-mode source of the permission catalogue: reads every row of
        /// t_SYS_UserAuthority, with no filter, into the same three columns _GenAuthData builds.
        /// </summary>
        private void _GetAuthData(ref DataTable pDtAuth) {
            try {
                StringBuilder sbSql = new StringBuilder();
                sbSql.AppendLine(@"select AuthNo,Notes,AuthType from t_SYS_UserAuthority");
                pDtAuth = new DB().ExecuteDataTable(sbSql.ToString());
            } catch {
                throw;
            }
        }
        /// <summary>
        /// Database-mode source of the menu-permission rows: reads all of t_SYS_MenuAuthority. The
        /// constructor's sa seeding copies each returned row, so in this mode that table decides
        /// which non-menu grants sa receives.
        /// </summary>
        private void _GetMenuAuthData(ref DataTable pDtMenuAuth) {
            try {
                StringBuilder sbSql = new StringBuilder();
                sbSql.AppendLine(@"select MenuNo,AuthNo,AuthType from t_SYS_MenuAuthority");
                pDtMenuAuth = new DB().ExecuteDataTable(sbSql.ToString());
            } catch {
                throw;
            }
        }

        /// <summary>
        /// 初始化，判断sql中是否存在相应的数据表，如果不存在，新建
        /// </summary>
        public D_Common() {
            // strSqlList collects SQL scripts, and each of the three ExecuteSqlTran_1 calls is
            // handed the list as it stands at that moment. The list is cleared only after the
            // second call, so the second call receives the table-creation script again ahead of
            // the seed scripts; the existence guards in that script make the repeat create
            // nothing.
            ArrayList strSqlList = new ArrayList();
            #region 表是否存在
            StringBuilder sbSql = new StringBuilder();
            // Each CREATE TABLE is wrapped in a sysobjects existence test, so running the script
            // on a database that already has the tables changes nothing. Default constraints set
            // IsValid to 1 for users and groups, IsDefault to 0 for groups and AuthType to 0 for
            // authority rows; CreateTime and UpdateTime have no default.
            sbSql.AppendLine(@"
if (select count(*) from sysobjects where id = object_id('dbo.t_SYS_User')) < 1
begin
	CREATE TABLE [dbo].[t_SYS_User](
		[id] [int] IDENTITY(1,1) NOT NULL,
		[UserNo] [nvarchar](50) NULL,
		[UserName] [nvarchar](50) NULL,
		[Password] [nvarchar](100) NULL,
		[UserNickName] [nvarchar](50) NULL,
		[UserGroupNo] [nvarchar](50) NULL,
		[Notes] [nvarchar](200) NULL,
		[CreateTime] [datetime] NULL,
		[UpdateTime] [datetime] NULL,
		[IsValid] [bit] NULL,
        [CardNo] [nvarchar](50) NULL,
	 CONSTRAINT [PK_t_SYS_User_1] PRIMARY KEY CLUSTERED 
	(
		[id] ASC
	)WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
	) ON [PRIMARY]
	ALTER TABLE [dbo].[t_SYS_User] ADD  CONSTRAINT [DF_t_SYS_User_IsValid]  DEFAULT ((1)) FOR [IsValid]
end

if (select count(*) from sysobjects where id = object_id('dbo.t_SYS_UserGroup')) < 1
begin
	CREATE TABLE [dbo].[t_SYS_UserGroup](
	    [id] [int] IDENTITY(1,1) NOT NULL,
	    [UserGroupNo] [nvarchar](50) NULL,
	    [UserGroupName] [nvarchar](50) NULL,
	    [UserGroupNameText] [nvarchar](50) NULL,
	    [Notes] [nvarchar](200) NULL,
	    [CreateTime] [datetime] NULL,
	    [UpdateTime] [datetime] NULL,
	    [IsValid] [bit] NULL,
	    [IsDefault] [bit] NULL,
     CONSTRAINT [PK_t_SYS_UserGroup_1] PRIMARY KEY CLUSTERED 
    (
	    [id] ASC
    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
    ) ON [PRIMARY]
    ALTER TABLE [dbo].[t_SYS_UserGroup] ADD  CONSTRAINT [DF_t_SYS_UserGroup_IsValid]  DEFAULT ((1)) FOR [IsValid]
    ALTER TABLE [dbo].[t_SYS_UserGroup] ADD  CONSTRAINT [DF_t_SYS_UserGroup_IsDefault]  DEFAULT ((0)) FOR [IsDefault]
end

if (select count(*) from sysobjects where id = object_id('dbo.t_SYS_UserGroupAuthority')) < 1
begin
	CREATE TABLE [dbo].[t_SYS_UserGroupAuthority](
	    [id] [int] IDENTITY(1,1) NOT NULL,
	    [UserGroupNo] [nvarchar](50) NULL,
	    [MenuNo] [nvarchar](50) NULL,
	    [AuthNo] [nvarchar](50) NULL,
	    [Notes] [nvarchar](200) NULL,
	    [CreateTime] [datetime] NULL,
	    [AuthType] [tinyint] NULL,
     CONSTRAINT [PK_t_SYS_UserGroupAuthority_1] PRIMARY KEY CLUSTERED 
    (
	    [id] ASC
    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
    ) ON [PRIMARY]
    ALTER TABLE [dbo].[t_SYS_UserGroupAuthority] ADD  CONSTRAINT [DF_t_SYS_UserGroupAuthority_AuthType]  DEFAULT ((0)) FOR [AuthType]
    EXEC sys.sp_addextendedproperty @name=N'MS_Description', @value=N'0其他，1普通窗体权限，2用户组，3导航菜单' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'TABLE',@level1name=N't_SYS_UserGroupAuthority', @level2type=N'COLUMN',@level2name=N'AuthType'
end

if (select count(*) from sysobjects where id = object_id('dbo.t_SYS_UserGroupMapping')) < 1
begin
    CREATE TABLE [dbo].[t_SYS_UserGroupMapping](
	    [id] [int] IDENTITY(1,1) NOT NULL,
	    [UserName] [nvarchar](50) NULL,
	    [UserGroupNo] [nvarchar](50) NULL,
	    [CreateTime] [datetime] NULL,
	    [UpdateTime] [datetime] NULL,
     CONSTRAINT [PK_t_SYS_UserGroupMapping_1] PRIMARY KEY CLUSTERED 
    (
	    [id] ASC
    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
    ) ON [PRIMARY]
end
");
            // The tables are created in a call of their own before anything reads them, because
            // the group checks below query t_SYS_UserGroup and would fail on a fresh database.
            strSqlList.Add(sbSql.ToString());
            new DB().ExecuteSqlTran_1(strSqlList);
            #endregion
            #region 判断各用户组是否存在
            // The four flags record which built-in groups existed before this constructor seeds
            // anything. They are read only after the seed batch has run, so that the authority
            // grants further down go to groups created in this run, and a group that already
            // existed gets no second set from its own block.
            bool isSaExist = true;
            sbSql.AppendLine(@"
 select id from t_SYS_UserGroup where UserGroupNo = 'sa'
");
            // An empty or null result marks sa as missing, which later triggers its full grant
            // set.
            DataTable dtTemp = new DB().ExecuteDataTable(sbSql.ToString());
            if (dtTemp == null || dtTemp.Rows.Count < 1) {
                isSaExist = false;
            }
            // Each following check clears sbSql, selects only id for one group number and marks
            // that group missing on a null or empty result.
            sbSql.Clear();
            bool isUserLevel1Exist = true;
            sbSql.AppendLine(@"
 select id from t_SYS_UserGroup where UserGroupNo = 'level-1'
");
            dtTemp = new DB().ExecuteDataTable(sbSql.ToString());
            if (dtTemp == null || dtTemp.Rows.Count < 1) {
                isUserLevel1Exist = false;
            }
            sbSql.Clear();
            bool isUserLevel2Exist = true;
            sbSql.AppendLine(@"
 select id from t_SYS_UserGroup where UserGroupNo = 'level-2'
");
            dtTemp = new DB().ExecuteDataTable(sbSql.ToString());
            if (dtTemp == null || dtTemp.Rows.Count < 1) {
                isUserLevel2Exist = false;
            }
            sbSql.Clear();
            bool isUserLevel3Exist = true;
            sbSql.AppendLine(@"
 select id from t_SYS_UserGroup where UserGroupNo = 'level-3'
");
            dtTemp = new DB().ExecuteDataTable(sbSql.ToString());
            if (dtTemp == null || dtTemp.Rows.Count < 1) {
                isUserLevel3Exist = false;
            }
            sbSql.Clear();
            #endregion
            #region 初始化用户组、用户及对应关系
            sbSql.Clear();
            // AppendFormat replaces {0} with the value returned by Mtd.md5, so any literal brace
            // added to this SQL has to be doubled or AppendFormat throws a FormatException. The
            // three inserts are each guarded by their own count test, so the sa group, its
            // built-in user and their mapping are created independently; a database that already
            // has the user but no mapping gets only the mapping.
            sbSql.AppendFormat(@"
    if (select count(*) from t_SYS_UserGroup where UserGroupNo = 'sa') < 1
    begin
        -- 不存在用户组sa，新建sa用户组
        insert into t_SYS_UserGroup (
            [UserGroupNo]
            ,[UserGroupName]
            ,[UserGroupNameText]
            ,[Notes]
            ,[CreateTime]
            ,[UpdateTime]
            ,[IsValid]
            ,[IsDefault]) values 
        (
            'sa'
            ,'sa'
            ,'开发者权限'
            ,''
            ,getdate()
            ,getdate()
            ,1
            ,0
        )
    end

    --if (select count(*) from t_SYS_User where UserNo='LanteBex') < 1
    if (select count(*) from t_SYS_User where UserName='LanteBex') < 1
    begin
        -- 不存在用户LanteBex，新建
        insert into t_SYS_User (
            [UserNo]
            ,[UserName]
            ,[Password]
            ,[UserNickName]
            --,[UserGroupNo]
            ,[Notes]
            ,[CreateTime]
            ,[UpdateTime]
            ,[IsValid]
        ) values (
            'LanteBex'
            ,'LanteBex'
            ,'{0}'
            ,'LanteBex'
            --,'sa'
            ,'',getdate(),getdate(),1
        )
    end

    if (select count(*) from [t_SYS_UserGroupMapping] where UserName='LanteBex' and UserGroupNo='sa') < 1
    begin
        -- 不存在用户lantebex和开发者权限组 sa的对应关系，新建
        insert into t_SYS_UserGroupMapping (
        [UserName]
      ,[UserGroupNo]
      ,[CreateTime]
      ,[UpdateTime] ) values (
            'LanteBex','sa',getdate(),getdate()
        )
    end
", Mtd.md5("<DEFAULT_ADMIN_PASSWORD>"));
            // The script is added to the list but not run yet; all seed scripts go to the database
            // together in the call after the default-group check.
            strSqlList.Add(sbSql.ToString());
            sbSql.Clear();
            // Same three guarded inserts for level-1: the group, a user named level-1 and the
            // mapping between them, with the password column filled from Mtd.md5 of
            // Mtd.DefaultUserPassword. Users are matched by UserName, and the user-to-group link
            // exists only in t_SYS_UserGroupMapping because the UserGroupNo column of t_SYS_User
            // is left out of the insert.
            sbSql.AppendFormat(@"
    if (select count(*) from t_SYS_UserGroup where UserGroupNo = 'level-1') < 1
    begin
        -- 不存在用户组level-1，新建level-1用户组
        insert into t_SYS_UserGroup (
            [UserGroupNo]
            ,[UserGroupName]
            ,[UserGroupNameText]
            ,[Notes]
            ,[CreateTime]
            ,[UpdateTime]
            ,[IsValid]
            ,[IsDefault]) values 
        (
            'level-1'
            ,'level-1'
            ,'level-1'
            ,''
            ,getdate()
            ,getdate()
            ,1
            ,0
        )
    end

    --if (select count(*) from t_SYS_User where UserNo='level-1') < 1
    if (select count(*) from t_SYS_User where UserName='level-1') < 1
    begin
        -- 不存在用户level-1，新建
        insert into t_SYS_User (
            [UserNo]
            ,[UserName]
            ,[Password]
            ,[UserNickName]
            --,[UserGroupNo]
            ,[Notes]
            ,[CreateTime]
            ,[UpdateTime]
            ,[IsValid]
        ) values (
            'level-1'
            ,'level-1'
            ,'{0}'
            ,'level-1'
            --,'level-1'
            ,'',getdate(),getdate(),1
        )
    end

    if (select count(*) from [t_SYS_UserGroupMapping] where UserName='level-1' and UserGroupNo='level-1') < 1
    begin
        -- 不存在用户level-1和权限组level-1的对应关系，新建
        insert into t_SYS_UserGroupMapping (
        [UserName]
      ,[UserGroupNo]
      ,[CreateTime]
      ,[UpdateTime] ) values (
            'level-1','level-1',getdate(),getdate()
        )
    end
", Mtd.md5(Mtd.DefaultUserPassword));
            strSqlList.Add(sbSql.ToString());
            sbSql.Clear();
            // level-2 gets the same guarded group, user and mapping inserts as level-1, with the
            // same password value.
            sbSql.AppendFormat(@"
    if (select count(*) from t_SYS_UserGroup where UserGroupNo = 'level-2') < 1
    begin
        -- 不存在用户组level-2，新建level-2用户组
        insert into t_SYS_UserGroup (
            [UserGroupNo]
            ,[UserGroupName]
            ,[UserGroupNameText]
            ,[Notes]
            ,[CreateTime]
            ,[UpdateTime]
            ,[IsValid]
            ,[IsDefault]) values 
        (
            'level-2'
            ,'level-2'
            ,'level-2'
            ,''
            ,getdate()
            ,getdate()
            ,1
            ,0
        )
    end

    --if (select count(*) from t_SYS_User where UserNo='level-2') < 1
    if (select count(*) from t_SYS_User where UserName='level-2') < 1
    begin
        -- 不存在用户level-2，新建
        insert into t_SYS_User (
            [UserNo]
            ,[UserName]
            ,[Password]
            ,[UserNickName]
            --,[UserGroupNo]
            ,[Notes]
            ,[CreateTime]
            ,[UpdateTime]
            ,[IsValid]
        ) values (
            'level-2'
            ,'level-2'
            ,'{0}'
            ,'level-2'
            --,'level-2'
            ,'',getdate(),getdate(),1
        )
    end

    if (select count(*) from [t_SYS_UserGroupMapping] where UserName='level-2' and UserGroupNo='level-2') < 1
    begin
        -- 不存在用户level-1和权限组level-1的对应关系，新建
        insert into t_SYS_UserGroupMapping (
        [UserName]
      ,[UserGroupNo]
      ,[CreateTime]
      ,[UpdateTime] ) values (
            'level-2','level-2',getdate(),getdate()
        )
    end
", Mtd.md5(Mtd.DefaultUserPassword));
            strSqlList.Add(sbSql.ToString());
            sbSql.Clear();
            // level-3 likewise; it is the group whose grants may include the user and permission
            // management menus, depending on the IsLevel3ManageAuth setting further down.
            sbSql.AppendFormat(@"
    if (select count(*) from t_SYS_UserGroup where UserGroupNo = 'level-3') < 1
    begin
        -- 不存在用户组level-3，新建level-3用户组
        insert into t_SYS_UserGroup (
            [UserGroupNo]
            ,[UserGroupName]
            ,[UserGroupNameText]
            ,[Notes]
            ,[CreateTime]
            ,[UpdateTime]
            ,[IsValid]
            ,[IsDefault]) values 
        (
            'level-3'
            ,'level-3'
            ,'level-3'
            ,''
            ,getdate()
            ,getdate()
            ,1
            ,0
        )
    end

    --if (select count(*) from t_SYS_User where UserNo='level-3') < 1
    if (select count(*) from t_SYS_User where UserName='level-3') < 1
    begin
        -- 不存在用户level-3，新建
        insert into t_SYS_User (
            [UserNo]
            ,[UserName]
            ,[Password]
            ,[UserNickName]
            --,[UserGroupNo]
            ,[Notes]
            ,[CreateTime]
            ,[UpdateTime]
            ,[IsValid]
        ) values (
            'level-3'
            ,'level-3'
            ,'{0}'
            ,'level-3'
            --,'level-3'
            ,'',getdate(),getdate(),1
        )
    end

    if (select count(*) from [t_SYS_UserGroupMapping] where UserName='level-3' and UserGroupNo='level-3') < 1
    begin
        -- 不存在用户level-1和权限组level-1的对应关系，新建
        insert into t_SYS_UserGroupMapping (
        [UserName]
      ,[UserGroupNo]
      ,[CreateTime]
      ,[UpdateTime] ) values (
            'level-3','level-3',getdate(),getdate()
        )
    end
", Mtd.md5(Mtd.DefaultUserPassword));
            strSqlList.Add(sbSql.ToString());
            #endregion

            // 如果数据库中没有默认权限组，自动插件默认的花机权限
            if (string.IsNullOrWhiteSpace(GetDefaultGroup())) {
                sbSql.Clear();
                // The default group's notes describe it as the permission set for users who are
                // not logged in; its grants below cover basic data and exit, settings and the
                // language entries, login, and the report menus M012 to M018.
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroup (
        [UserGroupNo]
      ,[UserGroupName]
      ,[UserGroupNameText]
      ,[Notes]
      ,[CreateTime]
      ,[UpdateTime]
      ,[IsValid]
      ,[IsDefault]) values 
    (
        'default'
      ,'default'
      ,'默认用户组'
      ,'未登录的默认权限'
      ,getdate()
      ,getdate()
      ,1
      ,1
    )
");
                // The grant inserts carry no guard of their own; they can only run together with
                // the group insert above, since both depend on the same no-default test. Each uses
                // AuthType 0 with a null AuthNo, the shape used for plain menu grants throughout
                // the constructor.
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'default' ,'M001' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'default' ,'M005' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'default' ,'M021' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'default' ,'M023' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'default' ,'M024' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'default' ,'M025' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'default' ,'M026' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'default' ,'M027' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'default' ,'M028' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'default' ,'M032' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'default' ,'M012' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'default' ,'M013' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'default' ,'M014' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'default' ,'M015' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'default' ,'M016' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'default' ,'M017' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'default' ,'M018' ,null,getdate(),0
    ) ");
                // Only in the no-default case is this script added; the four group scripts above
                // are added on every construction.
                strSqlList.Add(sbSql.ToString());
            }

            // Runs the seed batch: the creation script again, the four group, user and mapping
            // scripts, and the default-group script when present. Everything after this point sees
            // the seeded groups and users, which matters for the group rows _GenAuthData and
            // _GenMenuAuthData query and for the sa grants built from t_SYS_User.
            new DB().ExecuteSqlTran_1(strSqlList);

            #region 如果用Xml，从Xml中获取数据，Xml数据处理/不用xml，直接从数据库获取相关数据
            // Mtd.UseXml decides where the three lookup tables come from. In XML mode each file is
            // generated from the built-in rows when absent and read back when present, so an
            // existing file wins over later edits to _GenMenuData and its siblings. In database
            // mode each table is loaded only while its Mtd field is null, so a second construction
            // reuses tables already loaded.
            if (Mtd.UseXml) {
                // First run for this file: an empty skeleton is written, then filled from
                // Mtd.dtMenu. A table already in memory with rows is saved as it is rather than
                // regenerated.
                if (!File.Exists(Mtd.xmlFilePathMenu)) {// Xml数据文件不主存在，需要新建Xml文件
                    _CreateXmlFile(Mtd.xmlFilePathMenu);
                    if (Mtd.dtMenu == null || Mtd.dtMenu.Rows.Count < 1) {
                        _GenMenuData(ref Mtd.dtMenu);
                    }
                    _SaveDtToXml(Mtd.xmlFilePathMenu,Mtd.dtMenu);
                } else {
                    // When the file exists, its content replaces Mtd.dtMenu even if the field
                    // already held data.
                    _ReadXmlToDt(Mtd.xmlFilePathMenu, ref Mtd.dtMenu);
                }
                if (!File.Exists(Mtd.xmlFilePathAuthority)) {// Xml数据文件不主存在，需要新建Xml文件
                    _CreateXmlFile(Mtd.xmlFilePathAuthority);
                    if (Mtd.dtAuthority == null || Mtd.dtAuthority.Rows.Count < 1) {
                        // _GenAuthData queries t_SYS_UserGroup, so the generated file records the
                        // groups present right now; groups added later reach the file only after
                        // it is deleted and rebuilt.
                        _GenAuthData(ref Mtd.dtAuthority);
                    }
                    // Saving straight after generation means later constructions take the read
                    // branch and no longer query the groups for this table.
                    _SaveDtToXml(Mtd.xmlFilePathAuthority, Mtd.dtAuthority);
                } else {
                    _ReadXmlToDt(Mtd.xmlFilePathAuthority, ref Mtd.dtAuthority);
                }
                if (!File.Exists(Mtd.xmlFilePathMenuAuth)) {// Xml数据文件不主存在，需要新建Xml文件
                    _CreateXmlFile(Mtd.xmlFilePathMenuAuth);
                    if (Mtd.dtMenuAuth == null || Mtd.dtMenuAuth.Rows.Count < 1) {
                        // Like the authority file, the generated menu-authority file fixes its
                        // per-group M034 and M035 rows to the groups present at this moment.
                        _GenMenuAuthData(ref Mtd.dtMenuAuth);
                    }
                    _SaveDtToXml(Mtd.xmlFilePathMenuAuth, Mtd.dtMenuAuth);
                } else {
                    // Read back from the file; the rows copied into sa's grants later come from
                    // this content.
                    _ReadXmlToDt(Mtd.xmlFilePathMenuAuth, ref Mtd.dtMenuAuth);
                }
            } else {
                // Only a null field triggers loading, so an empty table left there earlier is kept
                // and not queried again.
                if (Mtd.dtMenu == null) {
                    _GetMenuData(ref Mtd.dtMenu);
                }
                if (Mtd.dtAuthority == null ) {
                    _GetAuthData(ref Mtd.dtAuthority);
                }
                if (Mtd.dtMenuAuth == null) {
                    _GetMenuAuthData(ref Mtd.dtMenuAuth);
                }
            }

            #endregion //Xml数据处理
            // Clearing drops the two batches already run, so the last call gets only the grants
            // built in the blocks below, which is an empty list when every built-in group already
            // existed.
            strSqlList.Clear();

            #region 如果表sa不存在，初始化sa用户
            // sTemp gathers sa's grant inserts: one AuthType 0 row with null AuthNo for each menu
            // row, then one row per menu-permission row copying MenuNo, AuthNo and AuthType. With
            // the 40 generated menu rows sa receives 40 menu grants; in database mode only the
            // IsValid=1 rows of t_SYS_Menu count.
            string sTemp = "";
            if (!isSaExist) {
                // The loop reads Mtd.dtMenu without checking IsValid, so entries added with
                // IsValid false in the generated table, such as M019, are granted too.
                foreach (DataRow drMenu in Mtd.dtMenu.Rows) {//菜单导航树
                    // Single quotes are doubled by Replace because the values are pasted into SQL
                    // string literals; a MenuNo of O'K would be written as 'O''K'.
                    sTemp += string.Format(@"
insert into [t_SYS_UserGroupAuthority] (
        [UserGroupNo]
      ,[MenuNo]
      ,[AuthNo]
      ,[AuthType] ) values (
            'sa','{0}',null,0
        )
",drMenu["MenuNo"].ToString().Replace("'", "''"));
                }
                // Every menu-permission row is copied as it stands, including the trailing spaces
                // some generated AuthNo values carry.
                foreach (DataRow dr in Mtd.dtMenuAuth.Rows) {
                    // AuthType is written as a quoted literal such as '3', which SQL Server
                    // converts to the tinyint column on insert; a non-numeric AuthType in the
                    // source table would make this script fail.
                    sTemp += string.Format(@"
insert into [t_SYS_UserGroupAuthority] (
        [UserGroupNo]
      ,[MenuNo]
      ,[AuthNo]
      ,[AuthType] ) values (
            'sa','{0}','{1}','{2}'
        )
", dr["MenuNo"].ToString().Replace("'", "''"), dr["AuthNo"].ToString().Replace("'", "''"), dr["AuthType"].ToString().Replace("'", "''"));
                }
                // All of sa's single-row inserts go into the list as one script string.
                strSqlList.Add(sTemp);

                sbSql.Clear();
                // Each INSERT...SELECT gives sa one AuthType 1 row per user in t_SYS_User, under
                // M038 and then under M039, with the user's name in AuthNo. With only the four
                // seeded users present that is eight rows; users added after this run get none
                // from here.
                sbSql.AppendLine(@"
    insert into [t_SYS_UserGroupAuthority] (
        [UserGroupNo]
      ,[MenuNo]
      ,[AuthNo]
      ,[AuthType] ) select 'sa','M038',UserName,1 from t_SYS_User 
");
                sbSql.AppendLine(@"
insert into [t_SYS_UserGroupAuthority] (
        [UserGroupNo]
      ,[MenuNo]
      ,[AuthNo]
      ,[AuthType] ) select 'sa','M039',UserName,1 from t_SYS_User
");
                strSqlList.Add(sbSql.ToString());
            }
            #endregion
            #region 如果表level-1不存在，初始化level-1用户
            // level-1 receives plain menu grants only, all AuthType 0 with null AuthNo: basic data
            // with exit and logout, material management including M041, production, reports
            // including M040, settings with the language entries and password change, plus M036
            // and M037. Its Reset, Switch and Finish button rows come from the level-3 block
            // instead.
            if (!isUserLevel1Exist) {
                sbSql.Clear();
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' ,'M001' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' ,'M005' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' ,'M031' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' ,'M006' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' ,'M007' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' ,'M041' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' ,'M036' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' ,'M037' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' ,'M040' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' ,'M008' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' ,'M009' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' ,'M010' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' ,'M011' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' ,'M012' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' ,'M013' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' ,'M014' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' ,'M015' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' ,'M016' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' ,'M017' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' ,'M018' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' ,'M021' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' ,'M023' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' ,'M024' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' ,'M025' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' ,'M026' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' ,'M027' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' ,'M028' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' ,'M022' ,null,getdate(),0
    ) ");
                
                // The whole level-1 script becomes one list entry.
                strSqlList.Add(sbSql.ToString());

            }
            #endregion
            #region 如果表level-2不存在，初始化level-2用户
            // level-2 gets level-1's menus plus M004 and M038, the latter with null AuthNo; its
            // button rows under M037 are likewise added in the level-3 block.
            if (!isUserLevel2Exist) {
                sbSql.Clear();
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' ,'M001' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' ,'M005' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' ,'M004' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' ,'M031' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' ,'M006' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' ,'M007' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' ,'M041' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' ,'M040' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' ,'M008' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' ,'M038' ,null,getdate(),0
    ) ");
                    sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' ,'M009' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' ,'M010' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' ,'M011' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' ,'M012' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' ,'M013' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' ,'M014' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' ,'M015' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' ,'M016' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' ,'M017' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' ,'M018' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' ,'M021' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' ,'M023' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' ,'M024' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' ,'M025' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' ,'M026' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' ,'M027' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' ,'M028' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' ,'M022' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' ,'M036' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' ,'M037' ,null,getdate(),0
    ) ");
                // The whole level-2 script becomes one list entry.
                strSqlList.Add(sbSql.ToString());
            }
            #endregion
            #region 如果用户组level-3不存在，初始化level-3用户组
            // level-3 receives the broadest built-in set: level-2's menus without M038 but with
            // M003 and M029, optionally the management menus, AuthType 3 rows under M035 naming
            // menu numbers, AuthType 2 rows naming level-1 and level-2 under M034 and M035, and
            // the M037 button grants. The same block also inserts Reset, Switch and Finish for
            // level-2 and level-1.
            if (!isUserLevel3Exist) {
                sbSql.Clear();
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M001' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M005' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M003' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M004' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M031' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M006' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M007' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M041' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M040' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M008' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M009' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M010' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M011' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M012' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M013' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M014' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M015' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M016' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M017' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M018' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M021' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M023' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M024' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M025' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M026' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M027' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M028' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M029' ,null,getdate(),0
    ) ");
                // The app setting IsLevel3ManageAuth must equal Y exactly after trimming, case
                // included. Any other value, or an absent key, leaves level-3 without M033, M034,
                // M035, M038 and M039 as menus and without the AuthType 1 rows for the users
                // level-1 and level-2.
                if (ConfigurationManager.AppSettings["IsLevel3ManageAuth"] != null && ConfigurationManager.AppSettings["IsLevel3ManageAuth"].ToString().Trim() == "Y") {
                    sbSql.AppendLine(@"
                        insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
                            'level-3' ,'M033' ,null,getdate(),0
                        ) ");
                    sbSql.AppendLine(@"
                        insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
                            'level-3' ,'M034' ,null,getdate(),0
                        ) ");
                    sbSql.AppendLine(@"
                        insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
                            'level-3' ,'M035' ,null,getdate(),0
                        ) ");
                    sbSql.AppendLine(@"
                        insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
                            'level-3' ,'M038' ,null,getdate(),0
                        ) ");
                    sbSql.AppendLine(@"
                        insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
                            'level-3' ,'M039' ,null,getdate(),0
                        ) ");
                    // These AuthType 1 rows follow the pattern of sa's M038 and M039 rows, where
                    // AuthNo holds a user name, here the users named level-1 and level-2. They
                    // omit CreateTime, which then stays NULL because that column has no default.
                    sbSql.AppendLine(@"
                        insert into [t_SYS_UserGroupAuthority] (
                            [UserGroupNo]
                          ,[MenuNo]
                          ,[AuthNo]
                          ,[AuthType] ) values ( 'level-3','M038','level-1',1 )
                        ");
                    sbSql.AppendLine(@"
                        insert into [t_SYS_UserGroupAuthority] (
                            [UserGroupNo]
                          ,[MenuNo]
                          ,[AuthNo]
                          ,[AuthType] ) values ( 'level-3','M038','level-2',1 )
                         ");
                    sbSql.AppendLine(@"
                        insert into [t_SYS_UserGroupAuthority] (
                            [UserGroupNo]
                          ,[MenuNo]
                          ,[AuthNo]
                          ,[AuthType] ) values ( 'level-3','M039','level-1',1 
                        ) ");
                    sbSql.AppendLine(@"
                        insert into [t_SYS_UserGroupAuthority] (
                            [UserGroupNo]
                          ,[MenuNo]
                          ,[AuthNo]
                          ,[AuthType] ) values ( 'level-3','M039','level-2',1 
                        ) ");
                }
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M022' ,null,getdate(),0
    ) ");
                // From here the AuthType 3 rows under M035 name menu numbers, in the same form as
                // the M035 rows of _GenMenuAuthData, covering the menus level-3 itself is granted
                // above.
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M035','M001',getdate(),3
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M035' ,'M005' ,getdate(),3
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M035' ,'M003' ,getdate(),3
                    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M035' ,'M004' ,getdate(),3
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M035' ,'M031' ,getdate(),3
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M035' ,'M006' ,getdate(),3
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M035' ,'M007' ,getdate(),3
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M041' ,null,getdate(),3
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M040' ,null,getdate(),3
    ) ");                
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M035' ,'M041',getdate(),3
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M035' ,'M040',getdate(),3
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M035' ,'M008' ,getdate(),3
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M035' ,'M009' ,getdate(),3
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M035' ,'M010' ,getdate(),3
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M035' ,'M011' ,getdate(),3
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M035' ,'M012' ,getdate(),3
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M035' ,'M013' ,getdate(),3
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M035' ,'M014' ,getdate(),3
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M035' ,'M015' ,getdate(),3
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M035' ,'M016' ,getdate(),3
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M035' ,'M017' ,getdate(),3
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M035' ,'M018' ,getdate(),3
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M035' ,'M021' ,getdate(),3
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M035' ,'M023' ,getdate(),3
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M035' ,'M024' ,getdate(),3
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M035' ,'M025' ,getdate(),3
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M035' ,'M026' ,getdate(),3
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M035' ,'M027' ,getdate(),3
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M035' ,'M028' ,getdate(),3
    ) ");
                // AuthType 2 rows give level-3 the group entries level-1 and level-2 under M035
                // and M034, the same form as the per-group rows _GenMenuAuthData adds.
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M035' ,'level-1' ,getdate(),2
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M035' ,'level-2' ,getdate(),2
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M034' ,'level-1' ,getdate(),2
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M034' ,'level-2' ,getdate(),2
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M035' ,'M036' ,getdate(),3
    ) ");
                //功能按钮权限
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M035' ,'M037' ,getdate(),3
    ) ");
                // Button grants: level-3, then level-2, then level-1 each receive Reset, Switch
                // and Finish under M037 with AuthType 0, mirroring the M037 rows of
                // _GenMenuAuthData.
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M037' ,'Reset' ,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M037' ,'Switch' ,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' , 'M037' ,'Finish' ,getdate(),0
    ) ");
                // Although inside the level-3 block, these rows belong to level-2 and level-1, so
                // they are added only in a run where level-3 did not yet exist, whatever the state
                // of those two groups.
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' , 'M037' ,'Reset' ,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' , 'M037' ,'Switch' ,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-2' , 'M037' ,'Finish' ,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' , 'M037' ,'Reset' ,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' , 'M037' ,'Switch' ,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-1' , 'M037' ,'Finish' ,getdate(),0
    ) ");
                // The plain menu grants for M036 and M037 come last, after the button rows that
                // sit under M037.
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M036' ,null,getdate(),0
    ) ");
                sbSql.AppendLine(@"
    insert into t_SYS_UserGroupAuthority ( [UserGroupNo]   ,[MenuNo]     ,[AuthNo]      ,[CreateTime]      ,[AuthType] ) values (
        'level-3' ,'M037' ,null,getdate(),0
    ) ");

                // The whole level-3 script, including the level-1 and level-2 button rows, becomes
                // one list entry.
                strSqlList.Add(sbSql.ToString());
            }
            #endregion

            // Third call: runs whichever sa and level grant scripts were added after the list was
            // cleared.
            new DB().ExecuteSqlTran_1(strSqlList);

            // Mtd.UserGroupNo is set only when blank, so a group chosen elsewhere is kept;
            // GetDefaultGroup now also sees a default group inserted by this run.
            if (string.IsNullOrWhiteSpace(Mtd.UserGroupNo)) {
                Mtd.UserGroupNo = GetDefaultGroup();
            }
        }
        /// <summary>
        /// Builds word-bank rows for every menu in Mtd.dtMenu, one per language code: zh-CN with
        /// the menu text, zh-TW with that text passed through StringConvertToTraditional, and en-US
        /// and id-ID with the same unconverted text. Menu numbers and texts are trimmed first. With
        /// the 40 generated menus this gives 160 rows, handed to _WriteDtToXmlMultiWordBank of
        /// D_WordBank_XML for Mtd.filePathWordBankMenuAuth. Mtd.dtMenu has to be loaded already, as
        /// the constructor does.
        /// </summary>
        private void _MultiLanguageGenXml() {
            D_WordBank_XML dbWordBankXML = new D_WordBank_XML();
            // 菜单导航树
            DataTable dtMenuAuthWord = new DataTable();
            dtMenuAuthWord.Columns.Add("WordCode");
            dtMenuAuthWord.Columns.Add("LanguageCode");
            dtMenuAuthWord.Columns.Add("LanguageText");
            foreach (DataRow dr in Mtd.dtMenu.Rows) {
                dtMenuAuthWord.Rows.Add(dr["MenuNo"].ToString().Trim(), "zh-CN", dr["MenuText"].ToString().Trim());
                // Example: a menu text 简体中文 becomes 簡體中文 for zh-TW, while text with no simplified
                // characters, such as English, comes back unchanged.
                dtMenuAuthWord.Rows.Add(dr["MenuNo"].ToString().Trim(), "zh-TW", StringConvertToTraditional(dr["MenuText"].ToString().Trim()));
                dtMenuAuthWord.Rows.Add(dr["MenuNo"].ToString().Trim(), "en-US", dr["MenuText"].ToString().Trim());
                dtMenuAuthWord.Rows.Add(dr["MenuNo"].ToString().Trim(), "id-ID", dr["MenuText"].ToString().Trim());
            }

            dbWordBankXML._WriteDtToXmlMultiWordBank(Mtd.filePathWordBankMenuAuth, dtMenuAuthWord);
        }
        #endregion
        
        /// <summary>
        /// 繁体转换
        /// </summary>
        /// <param name="pStr">要转换为繁体的字符串</param>
        /// <returns></returns>
        public string StringConvertToTraditional(string pStr) {
            // Converts simplified Chinese characters to their traditional forms with
            // Strings.StrConv from Microsoft.VisualBasic. Characters with no other form, Latin
            // letters included, pass through as they are, and any exception from StrConv is
            // rethrown.
            try {
                return Strings.StrConv(pStr, VbStrConv.TraditionalChinese, 0);    // vbSimplifiedChinese,vbTraditionalChinese 双字节
            } catch {
                throw;
            }
        }
        /// <summary>
        /// 简体转换
        /// </summary>
        /// <param name="pStr">要转换为简体的字符串</param>
        /// <returns></returns>
        public string StringConvertToSimplified(string pStr) {
            // The reverse conversion through VbStrConv.SimplifiedChinese, e.g. 繁體中文 becomes 繁体中文;
            // like its counterpart it rethrows whatever StrConv throws.
            try {
                return Strings.StrConv(pStr, VbStrConv.SimplifiedChinese, 0); // vbSimplifiedChinese,vbTraditionalChinese 双字节
            } catch {
                throw;
            }

        }
    }
}
