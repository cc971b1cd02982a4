using Brimeto.Ems.Units.Base;

namespace Brimeto.Ems.Units
{
	/// <summary>
	/// 面积单位：平方米
	/// </summary>
	public partial class SquareMeter : UnitBase 
	{
	}
}
