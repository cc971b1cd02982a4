using SQLite.Net.Attributes;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.DomainModel.CoreX
{
  /// <summary>
  /// See http://sqlite.net/wintrt/
  /// </summary>
  [TableAttribute("Entity_Crs_ProjectionGrid")]
  [Code(Developers.Peter)]
  internal class ProjectionGridEntity : IReadOnlyEntity
  {
    /// <summary>
    /// Name is the primary key, so two projection grid records can never share a name; it must be
    /// set before the row is inserted.
    /// </summary>
    [PrimaryKey(), NotNull, ColumnAttribute("Name")]
    public string Name { get; set; }
    /// <summary>
    /// The grid file name is required and indexed so records can be looked up by the file they
    /// point at.
    /// </summary>
    [Indexed(), NotNull, ColumnAttribute("ProjectionGridFile")]
    public string ProjectionGridFile { get; set; }
    /// <summary>
    /// Gets or sets whether the instance is read-only.
    /// </summary>
    /// <value><c>true</c> if the object is read-only, otherwise, <c>false</c>.</value>
    [Indexed, ColumnAttribute("ReadOnly"), DefaultBool]
    public bool ReadOnly { get; set; }
    
  }
}
