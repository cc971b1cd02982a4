/*
 * Subclasses of SQLite.Net's DefaultAttribute, each fixing one column default so an entity
 * property can be tagged with a short attribute, as ProjectionGridEntity and ShiftGridEntity do
 * with DefaultBool on ReadOnly. Every constructor passes false plus its own value to the base
 * constructor, and the classes share no state.
 */
using Brimeto.Ems.CoreX;

namespace Brimeto.Ems.DomainModel.CoreX
{
  //Definition of custom attributes for use in Brimeto.Ems.DomainModel.CoreX
  //to give default column values for SQLite use

  #region "Constraints"
  
public class DefaultIDAttribute: SQLite.Net.Attributes.DefaultAttribute
{
  public DefaultIDAttribute():base(false, 0)
  { }
}

/// <summary>
/// NaN never equals itself, so code reading a column defaulted this way must test it with
/// double.IsNaN, not with ==.
/// </summary>
public class DefaultDoubleAttribute : SQLite.Net.Attributes.DefaultAttribute
{
  public DefaultDoubleAttribute()
    : base(false, double.NaN)
  { }
}

public class DefaultStringAttribute : SQLite.Net.Attributes.DefaultAttribute
{
  public DefaultStringAttribute()
    : base(false, "")
  { }
}

public class DefaultBoolAttribute : SQLite.Net.Attributes.DefaultAttribute
{
  public DefaultBoolAttribute() : base(false, false)
  {
  } 
}

public class DefaultOriginTypeAttribute : SQLite.Net.Attributes.DefaultAttribute
{
  public DefaultOriginTypeAttribute()
    : base(false, OriginType.None)
  {
  }
}

public class DefaultAzimuthTypeAttribute : SQLite.Net.Attributes.DefaultAttribute
{
  public DefaultAzimuthTypeAttribute()
    : base(false, AzimuthType.None)
  {
  }
}

public class DefaultDenmarkZoneTypeAttribute : SQLite.Net.Attributes.DefaultAttribute
{
  public DefaultDenmarkZoneTypeAttribute()
    : base(false, DenmarkZoneType.None )
  {
  }
}

/// <summary>
/// Unlike the other enum defaults, which use None or NoDatum, this one picks a real unit, so a row
/// with no stored value reads as Metres.
/// </summary>
public class DefaultLengthUnitsTypeAttribute : SQLite.Net.Attributes.DefaultAttribute
{
  public DefaultLengthUnitsTypeAttribute()
    : base(false, LengthUnitsType.Metres)
  {
  }
}
/// <summary>
/// This one also picks a real orientation, IncreasingNorthEast, rather than a None member.
/// </summary>
public class DefaultGridOrientTypeAttribute : SQLite.Net.Attributes.DefaultAttribute
{
  public DefaultGridOrientTypeAttribute()
    : base(false, GridOrientType.IncreasingNorthEast  )
  {
  }
}
public class DefaultDatumTypeAttribute : SQLite.Net.Attributes.DefaultAttribute
{
  public DefaultDatumTypeAttribute()
    : base(false, DatumType.NoDatum)
  {
  }
}

public class DefaultDatumDirectionTypeAttribute : SQLite.Net.Attributes.DefaultAttribute
{
  public DefaultDatumDirectionTypeAttribute()
    : base(false, DatumDirectionType.None)
  {
  }
}

public class DefaultProjectionTypeAttribute : SQLite.Net.Attributes.DefaultAttribute
{
  public DefaultProjectionTypeAttribute()
    : base(false, ProjectionType.None)
  {
  }
}


  #endregion

}
