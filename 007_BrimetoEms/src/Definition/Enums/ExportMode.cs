namespace Brimeto.Ems.Definition.Enums {
	using Brimeto.Ems.Cross;

	/// <summary>
	/// 导出模式。
	/// </summary>
	[Code(Developers.Joshua)]
	public enum ExportMode : byte {
		/// <summary>
		/// 忽略错误，继续导出，保存日志。
		/// </summary>
		SkipErrors = 0,
		/// <summary>
		/// 发生错误后停止导出。
		/// </summary>
		StopOnError = 1
	}
}
