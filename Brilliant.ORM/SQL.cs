using System.Data;

namespace Brilliant.ORM
{
	/// <summary>
	/// 一条SQL命令：命令文本、命令类型与参数
	/// </summary>
	public class SQL
	{
		public string CmdText { get; set; }

		/// <summary>
		/// Every provider sets this on its command; it starts as Text, since 0 is no command type.
		/// </summary>
		public CommandType CmdType { get; set; } = CommandType.Text;

		/// <summary>
		/// Null leaves the command without parameters.
		/// </summary>
		public IDataParameter[] Parameters { get; set; }
	}
}
