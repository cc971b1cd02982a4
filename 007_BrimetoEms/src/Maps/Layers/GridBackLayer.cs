using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Brimeto.Ems.Base;
using Brimeto.Ems.Maps.Projections;
using Brimeto.Ems.Maps.Renderer.Elements;
using Brimeto.Ems.Maps.Renderer.Styles;
using Brimeto.Ems.Shapes;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Maps.Layers
{
    /// <summary>
    /// A map layer which draws grids on the map. 
    /// Make sure the layer provides a style sheet and it is added above the BGBasemapLayer.
    /// </summary>
    [Code(Developers.Melsatix)]
    public class GridBackLayer : BaseLayer
    {
        /// <summary>
        /// Grid lines per axis at the projection's minimum zoom level; the count doubles with each
        /// whole level above it.
        /// </summary>
        private readonly int MinLevelN;
        private EnvelopeD MaxExtent;

        /// <summary>
        /// Initialize the Grid layer
        /// </summary>
        /// <param name="styleSheet">Layer style sheet.</param>
        /// <param name="minLevelNum">When the zoom factor set to value of MinZomFactor of the projection, 
        /// The number of grid on each axis drawn is minLevelNum, each further zoom in doubles it.</param>
        public GridBackLayer(StyleSheet styleSheet, int minLevelNum = 16)
            : base("GridBack", styleSheet)
        {
            MinLevelN = minLevelNum;
        }

        public override LayerType Type
        {
            get { return LayerType.GridBack; }
        }

        /// <summary>
        /// Gets the minimum zoom level of the layer.
        /// Because the drawn grids dosen't match the zoom levels of maps, the grids will be visilbe independent of the zoom level.
        /// </summary>
        public override float MinZoomLevel
        {
            get { return float.MinValue; }
        }

        /// <summary>
        /// Gets the maximum zoom level of the layer.
        /// Because the drawn grids dosen't match the zoom levels of maps, the grids will be visilbe independent of the zoom level.
        /// </summary>
        public override float MaxZoomLevel
        {
            get { return float.MaxValue; }
        }

        internal override IEnumerable<Element> QueryElements(IProjection projection, float zoomLevel, ViewPort view)
        {
            //init grid numbers;

            if (MaxExtent == null)
                MaxExtent = projection.ToView(new EnvelopeLL(projection.MinGeoX, projection.MinGeoY, projection.MaxGeoX, projection.MaxGeoY));

            // Example: zoomLevel 3.7, MinZoomLevel 1, MinLevelN 16 gives (int)3.2 = 3, 2^(3-1)*16
            // = 64 lines per axis.
            var linesPerAxis = (int)(Math.Pow(2, ((int)(zoomLevel - 0.5) - projection.MinZoomLevel)) * MinLevelN);

            var widthGrid = MaxExtent.Width / linesPerAxis;
            var heightGrid = MaxExtent.Height / linesPerAxis;

            var ext = view.Extent;

            // Line indices come from the view's offset against the world extent's origin, so lines
            // stay fixed to world positions while panning.
            var xMin = (int)((ext.MinX - MaxExtent.MinX) / widthGrid);
            var yMin = (int)((ext.MinY - MaxExtent.MinY) / heightGrid);

            var xMax = (int)((ext.MaxX - MaxExtent.MinX) / widthGrid);
            var yMax = (int)((ext.MaxY - MaxExtent.MinY) / heightGrid);

            var elements = new List<Element>();

            for (int x = xMin; x <= xMax; x++)
            {
                var xE = MaxExtent.MinX + (widthGrid * x);
                // Vertical lines span only the visible height, not the whole world.
                elements.Add(new ELLine(new double[] { xE, xE }, new double[] { ext.MinY, ext.MaxY }));
            }

            for (int y = yMin; y <= yMax; y++)
            {
                var yE = MaxExtent.MinY + heightGrid * y;
                elements.Add(new ELLine(new double[] { ext.MinX, ext.MaxX }, new double[] { yE, yE }));
            }

            return elements;
        }
    }
}
