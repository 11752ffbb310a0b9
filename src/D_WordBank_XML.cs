/*
 * Writes word-bank rows to an XML file and creates the target folder first if it is missing. Each
 * DataRow becomes one Row element under a single Root element, with its WordCode, LanguageCode and
 * LanguageText values stored as attributes, and any other columns are dropped.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;

namespace UserAuthorityManagementWinform.DAL
{
    /// <summary>
    /// 多语言词库Xml数据处理类
    /// </summary>
    public class D_WordBank_XML
    {
        /// <summary>
        /// 把词库数据（WordCode, LanguageCode, LanguageText）写入Xml文件
        /// </summary>
        /// <param name="pFilePath">Xml文件路径</param>
        /// <param name="pDt">词库数据</param>
        public void _WriteDtToXmlMultiWordBank(string pFilePath, DataTable pDt) {
            try {
                string strFolder = Path.GetDirectoryName(pFilePath);
                if (!Directory.Exists(strFolder)) {// 文件夹不存在
                    Directory.CreateDirectory(strFolder); // 创建文件夹
                }
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-8", ""));
                XmlNode root = xmlDoc.CreateElement("Root");
                xmlDoc.AppendChild(root);
                foreach (DataRow dr in pDt.Rows) {// 每一行作为一个Row节点，列作为属性
                    XmlElement xe = xmlDoc.CreateElement("Row");
                    // A missing column makes the indexer throw ArgumentException, and a DBNull
                    // value is written as an empty attribute because its ToString gives an empty
                    // string.
                    xe.SetAttribute("WordCode", dr["WordCode"].ToString());
                    xe.SetAttribute("LanguageCode", dr["LanguageCode"].ToString());
                    xe.SetAttribute("LanguageText", dr["LanguageText"].ToString());
                    root.AppendChild(xe);
                }
                // Save replaces any existing file at pFilePath.
                xmlDoc.Save(pFilePath);
            } catch {
                throw;
            }
        }
    }
}
