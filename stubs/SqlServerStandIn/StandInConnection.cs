// SQL Server 的替身（stand-in）：连接，数据库是 Data Source 所指 Xml 文件中的 DataSet。
using System;
using System.Data;
using System.Data.Common;
using System.IO;

namespace SqlServerStandIn
{
    /// <summary>
    /// 替身连接：Open 时从文件装载数据，Save 时连同结构写回文件
    /// </summary>
    public sealed class StandInConnection : DbConnection
    {
        private ConnectionState _state = ConnectionState.Closed;
        internal DataSet Data;
        internal StandInTransaction Transaction;

        public override string ConnectionString { get; set; }
        /// <summary>
        /// Always gives an empty string here, unlike SqlConnection, which gives the name of the
        /// current or configured database.
        /// </summary>
        public override string Database { get { return ""; } }
        public override string DataSource { get { return FilePath; } }
        public override string ServerVersion { get { return "stand-in"; } }
        public override ConnectionState State { get { return _state; } }

        /// <summary>
        /// 数据文件路径，相对路径取程序所在目录
        /// </summary>
        internal string FilePath {
            get {
                DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = ConnectionString };
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, builder["Data Source"].ToString());
            }
        }
        public override void Open() {
            // Opening a connection that is already open simply reloads the file here, unlike
            // SqlConnection, which throws InvalidOperationException.
            try {
                Load();
                _state = ConnectionState.Open;
            } catch {
                throw;
            }
        }
        public override void Close() {
            Data = null;
            Transaction = null;
            _state = ConnectionState.Closed;
        }
        internal void Load() {
            try {
                Data = new DataSet("AuthorityDb");
                if (File.Exists(FilePath)) {
                    Data.ReadXml(FilePath, XmlReadMode.ReadSchema);
                }
            } catch {
                throw;
            }
        }
        internal void Save() {
            try {
                Data.WriteXml(FilePath, XmlWriteMode.WriteSchema);
            } catch {
                throw;
            }
        }
        public override void ChangeDatabase(string databaseName) {
            // Always throws in this stub, whereas SqlConnection.ChangeDatabase switches an open
            // connection to the named database.
            throw new NotSupportedException();
        }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) {
            Transaction = new StandInTransaction(this, isolationLevel);
            return Transaction;
        }
        protected override DbCommand CreateDbCommand() {
            return new StandInCommand { Connection = this };
        }
    }

    /// <summary>
    /// 替身事务：Commit 写回文件，Rollback 丢弃改动（重新从文件装载）
    /// </summary>
    public sealed class StandInTransaction : DbTransaction
    {
        private readonly StandInConnection _connection;
        private readonly IsolationLevel _isolationLevel;

        internal StandInTransaction(StandInConnection pConnection, IsolationLevel pIsolationLevel) {
            _connection = pConnection;
            _isolationLevel = pIsolationLevel;
        }
        protected override DbConnection DbConnection { get { return _connection; } }
        public override IsolationLevel IsolationLevel { get { return _isolationLevel; } }

        public override void Commit() {
            _connection.Save();
            _connection.Transaction = null;
        }
        public override void Rollback() {
            _connection.Load();
            _connection.Transaction = null;
        }
    }
}
