// SQL Server 的替身（stand-in）：命令，用 SqlBatch 执行 T-SQL 批处理，读取器来自 DataTable.CreateDataReader。
using System;
using System.Data;
using System.Data.Common;

namespace SqlServerStandIn
{
    /// <summary>
    /// 替身命令：不支持参数；事务外执行后立即写回文件
    /// </summary>
    public sealed class StandInCommand : DbCommand
    {
        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbTransaction DbTransaction { get; set; }
        protected override DbParameterCollection DbParameterCollection {
            get { throw new NotSupportedException("The stand-in takes no parameters."); }
        }

        public override int ExecuteNonQuery() {
            // Only inserts add to the count, so a batch without inserts returns 0 here, where
            // SqlCommand returns -1.
            return Run().RowsAffected;
        }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) {
            return (Run().Result ?? new DataTable()).CreateDataReader();
        }
        private SqlBatch Run() {
            StandInConnection conn = (StandInConnection)DbConnection;
            SqlBatch batch = new SqlBatch(conn.Data, CommandText);
            try {
                batch.Execute();
            } finally {
                if (conn.Transaction == null) {// 事务外，每条命令自动提交
                    conn.Save();
                }
            }
            return batch;
        }
        /// <summary>
        /// Unlike SqlCommand, which returns the first column of the first row, this throws.
        /// </summary>
        public override object ExecuteScalar() {
            throw new NotSupportedException();
        }
        protected override DbParameter CreateDbParameter() {
            throw new NotSupportedException("The stand-in takes no parameters.");
        }
        public override void Cancel() {
            throw new NotSupportedException();
        }
        public override void Prepare() {
            throw new NotSupportedException();
        }
    }
}
