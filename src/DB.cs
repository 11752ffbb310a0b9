/*
 * Runs SQL text against the database named by the ConnStr connection string, using the ADO.NET
 * provider that the entry's ProviderName selects. Each public method opens its own connection
 * through _CreateConnection and disposes it on return. ExecuteDataTable returns a query's first
 * result set, and ExecuteSqlTran_1 applies a list of statements all-or-nothing in one transaction.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.Common;

namespace UserAuthorityManagementWinform.dbHelper
{
    /// <summary>
    /// 数据库操作类，连接取自配置项ConnStr
    /// </summary>
    public class DB
    {
        private DbConnection _CreateConnection() {
            try {
                ConnectionStringSettings connSetting = ConfigurationManager.ConnectionStrings["ConnStr"];
                // The provider is looked up by its invariant name in the DbProviderFactories
                // registration, and the connection comes back unopened, so each caller must call
                // Open.
                DbConnection conn = DbProviderFactories.GetFactory(connSetting.ProviderName).CreateConnection();
                conn.ConnectionString = connSetting.ConnectionString;
                return conn;
            } catch {
                throw;
            }
        }
        /// <summary>
        /// 执行sql，返回第一个结果集
        /// </summary>
        /// <param name="pSql">sql语句</param>
        /// <returns></returns>
        public DataTable ExecuteDataTable(string pSql) {
            try {
                using (DbConnection conn = _CreateConnection()) {
                    conn.Open();
                    using (DbCommand cmd = conn.CreateCommand()) {
                        cmd.CommandText = pSql;
                        DataTable dt = new DataTable();
                        using (DbDataReader reader = cmd.ExecuteReader()) {
                            // Load consumes only the reader's first result set, so any further
                            // result sets that a batch produces are not read.
                            dt.Load(reader);
                        }
                        return dt;
                    }
                }
            } catch {
                throw;
            }
        }
        /// <summary>
        /// 在一个事务中执行多条sql，全部成功才提交，否则回滚
        /// </summary>
        /// <param name="pSqlList">sql语句列表</param>
        public void ExecuteSqlTran_1(ArrayList pSqlList) {
            try {
                using (DbConnection conn = _CreateConnection()) {
                    conn.Open();
                    using (DbTransaction tran = conn.BeginTransaction()) {
                        try {
                            foreach (object item in pSqlList) {
                                // Null items and blank or whitespace-only strings are skipped, so
                                // an empty list just commits an empty transaction.
                                string strSql = item == null ? "" : item.ToString();
                                if (strSql.Trim().Length > 0) {
                                    using (DbCommand cmd = conn.CreateCommand()) {
                                        cmd.Transaction = tran;
                                        cmd.CommandText = strSql;
                                        cmd.ExecuteNonQuery();
                                    }
                                }
                            }
                            tran.Commit();
                        } catch {
                            // The first failing statement stops the loop, and the rollback undoes
                            // every earlier statement before the original exception propagates to
                            // the caller.
                            tran.Rollback();
                            throw;
                        }
                    }
                }
            } catch {
                throw;
            }
        }
    }
}
