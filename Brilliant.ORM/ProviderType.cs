namespace Brilliant.ORM
{
	/// <summary>
	/// 数据库类型
	/// </summary>
	public enum ProviderType
	{
		/// <summary>
		/// Lists the supported database products; order sets each member's underlying value.
		/// </summary>
		Access,
		MySql,
		Oracle,
		SQLite,
		SqlServer
	}
}
