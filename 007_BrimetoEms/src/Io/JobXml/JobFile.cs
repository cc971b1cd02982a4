/*
 * In-memory model of a parsed JobXML file. JobFile is the root: Reductions holds computed points,
 * FieldBooks holds raw field-book records, and Environment holds the coordinate system and time
 * zone. All members are plain settable properties, so filling and checking them is left to the
 * code that reads or writes the file.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;

namespace Brimeto.Ems.Io.JobXml
{
  [Code(Developers.Seldaren)]
  public class TimeZone
  {
    public string ZoneName { get; set; }
    public int HoursToUTC { get; set; }
  }

  [Code(Developers.Seldaren)]
  public class Environment
  {
    public CoordinateSystemType CoordinateSystemType { get; set; }
    /// <summary>
    /// CoordinateSystem and CoordinateSystemDefault are separate ICrs instances, so the job's
    /// active system can differ from its default.
    /// </summary>
    public ICrs CoordinateSystem { get; set; }
    public ICrs CoordinateSystemDefault { get; set; }
    public TimeZone TimeZone { get; set; }
    public bool IsSouthAzimuthGridOnly { get; set; }
  }

  [Code(Developers.Seldaren)]
  public class JxlPoint
  {
    public IGeometry Geometry { get; set; }
    /// <summary>
    /// Attributes maps element names to their text values for this point; Index keeps the point's
    /// position from the source.
    /// </summary>
    public Dictionary<string, string> Attributes { get; set; }
    public int Index { get; set; }
  }

  [Code(Developers.Seldaren)]
  public class Reductions
  {
    public List<JxlPoint> Items { get; set; }
  }

  [Code(Developers.Seldaren)]
  public class JobFile
  {

    public Reductions Reductions { get; set; }

    /// <summary>
    /// The outer list has one entry per FieldBook. Each inner list holds that book's records in
    /// order, and each tuple pairs a node header with its child element values keyed by name.
    /// </summary>
    public List<List<Tuple<JxlNodeHeader, Dictionary<string, string>>>> FieldBooks { get; set; }

    public Environment Environment { get; set; }

    public string JobName { get; set; }

    public double VersionField { get; set; }

    public string ProductField { get; set; }

    public string ProductVersionField { get; set; }

    public string ProductDBVersionField { get; set;}

    public DateTime TimeStampField { get; set; }

    public string SchemaLocation { get; set; }

    public bool CoordinateFromGrid { get; set; }

    /// <summary>
    /// Lists, Environment and Reductions stay null until set; only JobName and VersionField get
    /// starting values.
    /// </summary>
    public JobFile()
    {
      JobName = "";
      // NaN marks a version that has not been read. Test it with double.IsNaN, because NaN == NaN
      // is false.
      VersionField = Double.NaN;
    }
  }
}
