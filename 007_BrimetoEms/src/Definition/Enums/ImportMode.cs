namespace Brimeto.Ems.Definition.Enums {
	using Brimeto.Ems.Cross;

	/// <summary>
	/// 导入模式。
	/// </summary>
	[Code(Developers.Joshua)]
	public enum ImportMode : byte {
		/// <summary>
		/// 跳过错误，继续执行。
		/// </summary>
		SkipErrors = 0,
		/// <summary>
		/// 如果发生错误，回退数据
		/// </summary>
		ErrorRollBack = 1
	}
}
