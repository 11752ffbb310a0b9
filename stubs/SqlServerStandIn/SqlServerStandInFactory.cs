// SQL Server 的替身（stand-in）：ADO.NET 提供程序工厂，在 App.config 的 DbProviderFactories 中注册。
using System.Data.Common;

namespace SqlServerStandIn
{
    /// <summary>
    /// 替身提供程序工厂，DbProviderFactories 通过静态字段 Instance 取得
    /// </summary>
    public sealed class SqlServerStandInFactory : DbProviderFactory
    {
        public static readonly SqlServerStandInFactory Instance = new SqlServerStandInFactory();

        public override DbConnection CreateConnection() {
            return new StandInConnection();
        }
    }
}
