/*
 * Outcome of a jxl import: data set, coordinate system, success flag, good and bad point counts,
 * and bad point indices.
 */
using System.Collections.Generic;
using Brimeto.Ems.Lsi;

namespace App.Services.Utils
{
    public class ImportJxlResult
    {
        public IDataSetMetadata dataSet;
        public ICrs crs;
        public bool isSuccess = false;
        public int correctPointCount = 0;
        public int errorPointCount = 0;
        public bool CoordinateFromGrid = false;
        public List<int> errorPointIndex = new List<int>();
    }
}
