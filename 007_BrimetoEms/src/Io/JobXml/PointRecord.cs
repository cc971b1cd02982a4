/*
 * Holds one point record as an ID plus a name-to-value dictionary, which the constructor creates
 * empty after checking the ID.
 */
using Brimeto.Ems.Bsi;
using Brimeto.Ems.Cross;
using System.Collections.Generic;
using Brimeto.Ems.Lsi;

namespace Brimeto.Ems.Io.JobXml
{
  [Code(Developers.Seldaren)]
  internal class PointRecord
  {
    public PointRecord(string id)
    {
      Requires.NotNullOrEmpty(id, "PointRecord");

      ID = id;
      Information = new Dictionary<string, string>();
    }

    public string ID { get; set; }

    public Dictionary<string, string> Information { get; set; }
  }
}
