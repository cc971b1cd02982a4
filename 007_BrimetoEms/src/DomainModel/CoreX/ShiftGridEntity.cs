using SQLite.Net.Attributes;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.DomainModel.CoreX
{
  [Code(Developers.Peter)]
  /// <summary>
  /// See http://sqlite.net/wintrt/
  /// </summary>
  [TableAttribute("Entity_Crs_ShiftGrid")]
  internal class ShiftGridEntity : IReadOnlyEntity
  {
    /// <summary>
    /// Name is the primary key, so each shift grid record is stored once under its name and must be
    /// set before insert.
    /// </summary>
    [PrimaryKey(), NotNull, ColumnAttribute("Name")]
    public string Name { get; set; }
    /// <summary>
    /// The property is stored in a column named ProjectionGridFile, so queries written against the
    /// table must use that column name rather than the property name.
    /// </summary>
    [Indexed(), NotNull, ColumnAttribute("ProjectionGridFile")]
    public string ShiftGridFileName { get; set; }
    /// <summary>
    /// Gets or sets whether the instance is read-only.
    /// </summary>
    /// <value><c>true</c> if the object is read-only, otherwise, <c>false</c>.</value>
    [Indexed, ColumnAttribute("ReadOnly"), DefaultBool]
    public bool ReadOnly { get; set; }
  }
}
