/*
 * Exposes the CrsUnits angle and length conversions through IUnitService as a shared composition
 * export; each method passes its arguments on unchanged and returns the library's result.
 */
using App.Services.Interface;
using System.Composition;
using Brimeto.Ems.Lsi;

namespace App.Services.Services
{
    [Export(typeof(IUnitService))]
    [Shared]
    public class UnitService : ServiceBase, IUnitService
    {
        public string ToDms(double degree)
        {
            return CrsUnits.ToDms(degree);
        }
        public double ToDegree(string dms)
        {
            return CrsUnits.ToDegree(dms);
        }

        /// <summary>
        /// A fromUnit left out is passed on as null, leaving its meaning to CrsUnits.
        /// </summary>
        public double ToRadian(double angle, CrsUnit fromUnit=null)
        {
            return CrsUnits.ToRadian(angle, fromUnit);
        }

        public double ToDegree(double angle, CrsUnit fromUnit = null)
        {
            return CrsUnits.ToDegree(angle, fromUnit);
        }

        public double ToMeter(double length, CrsUnit fromUnit)
        {
            return CrsUnits.ToMeter(length, fromUnit);
        }

        public double ToYard(double length, CrsUnit fromUnit)
        {
            return CrsUnits.ToYard(length, fromUnit);
        }

        public double ToFoot(double length, CrsUnit fromUnit)
        {
            return CrsUnits.ToFoot(length, fromUnit);
        }

        public double Convert(double value, CrsUnit fromUnit, CrsUnit toUnit)
        {
            return CrsUnits.Convert(value, fromUnit, toUnit);
        }
    }
}
