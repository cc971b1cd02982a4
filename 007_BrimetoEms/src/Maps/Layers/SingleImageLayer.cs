namespace Brimeto.Ems.Maps.Layers
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using Base;
	using Bsi.Files;
	using Cross;
	using Maps.Renderer;
	using Maps.Renderer.Elements;
	using Maps.Renderer.Styles;
	using Shapes;
	using Maps.Projections;
	using Units;

	/// <summary>
	/// SingleImageLayer class
	/// </summary>
	[Code(Developers.Peter)]
	public class SingleImageLayer : BaseLayer
	{
		private Brimeto.Ems.Maps.Renderer.Elements.ELImageTilted imageElement;
		private List<Element> elements;
		private float minZoomLevel;
		private float maxZoomLevel;
		private Brimeto.Ems.Units.Degree angleY;
		private Brimeto.Ems.Base.EnvelopeLL boundingBox;
		private const int MinSize = 40;
		private const int MaxFactor = 2;

		/// <summary>
		/// Initializes a new instance of the <see cref="SingleImageLayer" /> class.
		/// </summary>
		/// <param name="filename">The filename.</param>
		/// <param name="projection">The projection.</param>
		/// <param name="name">The name.</param>
		public SingleImageLayer(string filename, IProjection projection, string name = "")
			: base(name, null)
		{

			Requires.NotNullOrEmpty(filename, "filename");
			Requires.NotNull(projection, "projection");
			
			ICommonIOFile pio = PlatBase.GetDenpendency<ICommonIOFile>();
			Requires.ValidState(pio.FileExists(filename), "Can't find file " + filename);
			// The georeference is read from a sibling file with the same name and a .map
			// extension. For example, plan.png uses plan.map.
			string mapfilename = Path.ChangeExtension(filename, ".map");
			Requires.ValidState(pio.FileExists(mapfilename), "Can't find file " + mapfilename);
			// The range MinValue..MaxValue is only a starting value. An invalid map or a failed
			// zoom check inverts it to MaxValue..MinValue so that no zoom level matches.
			this.minZoomLevel = float.MinValue;
			this.maxZoomLevel = float.MaxValue;

			this.elements = new List<Element>();

			INativeImageFactory factory = PlatBase.GetDenpendency<INativeImageFactory>();
			
			INativeImage image = factory.CreateImageFromFile(filename);
			if (image != null)
			{
				var imap = new ImageMapFile(pio.FileReadAllText(mapfilename));
				if (!imap.Valid)
				{
					this.angleY = Degree.Zero;
					this.boundingBox = null;
					this.minZoomLevel = float.MaxValue;
					this.maxZoomLevel = float.MinValue;
					// If the map file is invalid, the constructor returns with no element and a
					// null bounding box, and the loaded image is not disposed.
					return;
				}

				double xMinW, yMinW, xMaxW, yMaxW;

				// Index 0 and index 2 of the map points are used as the two reference points.
				// Their pixel difference spans the image diagonal.
				double mapWidth = imap.PX[2] - imap.PX[0];
				double mapHeight = imap.PY[2] - imap.PY[0];

				double mapScalar = Length(mapWidth, mapHeight);

				projection.ToView(imap.PLon[0], imap.PLat[0], out xMinW, out yMinW);
				projection.ToView(imap.PLon[2], imap.PLat[2], out xMaxW, out yMaxW);
				
				double deltaX = xMaxW - xMinW;
				double deltaY = yMaxW - yMinW;
				// This is the angle of the reference diagonal in view space. The next two lines
				// use the length of that diagonal, so a purely horizontal or purely vertical
				// diagonal still gives a finite scale.
				double angle = Math.Atan2(deltaY, deltaX);

				// Calculating mapWidth and mapHeigth of the image map
				double wmapWidth = Length(deltaX, deltaY) / mapScalar;
				double wmapHeight = Length(deltaX, deltaY) / mapScalar;

				// Calculating angle between map width and east
				this.angleY = (Degree)Vector2D.Angle(new Vector2D(deltaX, deltaY), new Vector2D(mapWidth, mapHeight));
				
				double cosAngleY = angleY.Cos();
				double sinAngleY = angleY.Sin();
				
				int imageWidth = image.Width;
				int imageHeigth = image.Height;

				// Calculating the image width and height in world units
				double widthW = imageWidth * Length(cosAngleY * wmapWidth, sinAngleY * wmapHeight);
				double heightW = imageHeigth * Length(sinAngleY * wmapWidth, cosAngleY * wmapHeight);

				// Calculating the minimal and maximal zoom levels
				this.minZoomLevel = (float)projection.ToZoomLevel(MinSize / widthW);
				this.maxZoomLevel = (float)projection.ToZoomLevel((MaxFactor * imageWidth) / widthW);
				// The layer is rejected if the computed zoom range is NaN or does not overlap the
				// projection's range at all. The image is disposed before the throw.
				if (double.IsNaN(this.minZoomLevel) || double.IsNaN(this.maxZoomLevel) || this.maxZoomLevel < projection.MinZoomLevel || this.minZoomLevel > projection.MaxZoomLevel)
				{
					this.minZoomLevel = float.MaxValue;
					this.maxZoomLevel = float.MinValue;
					image.Dispose();
					image = null;
					throw new InvalidDataException("invalid data");
				}

				// This moves from the first reference point to the image's own corner, using the
				// pixel offset rotated by angleY. PY is measured from the top, so the offset
				// counts from the bottom row.
				double xImgMinW = xMinW + ((imageHeigth - imap.PY[0]) * sinAngleY - (imap.PX[0] * cosAngleY)) * wmapWidth;
				double yImgMinW = yMinW + ((imageHeigth - imap.PY[0]) * cosAngleY + (imap.PX[0] * sinAngleY)) * wmapHeight;
				var bboxtilted = new EnvelopeDTilted(xImgMinW, yImgMinW, widthW, heightW, this.angleY);
				this.imageElement = new ELImageTilted(bboxtilted, image, true);
				this.elements.Clear();
				this.elements.Add(this.imageElement);

				double xMaxW2 = xImgMinW + (widthW * cosAngleY);
				double yMaxW2 = yImgMinW - (widthW * sinAngleY);
				double xMinW2 = xImgMinW - (heightW * sinAngleY);
				double yMaxW3 = yImgMinW - (heightW * cosAngleY);
				double xMaxW2R = xMinW2 + (xMaxW2 - xImgMinW);
				double yMaxW3R = yMaxW3 + (yMaxW2 - yImgMinW);
				// The four corners of the rotated rectangle are listed here, so that the
				// geographic envelope covers the whole tilted image.
				var geobox = new EnvelopeD(new[] { xImgMinW, xMaxW2R, xMaxW2, xMinW2 }, new[] { yImgMinW, yMaxW3R, yMaxW2, yMaxW3 });
				this.boundingBox = projection.ToGeo(geobox);
			}
		}

		/// <summary>
		/// Gets the type.
		/// </summary>
		/// <value>
		/// The type .
		/// </value>
		public override LayerType Type { get { return LayerType.Basemap; } }

		/// <summary>
		/// Gets the minimum zoom level.
		/// </summary>
		/// <value>
		/// The minimum zoom level.
		/// </value>
		public override float MinZoomLevel { get { return this.minZoomLevel; } }

		/// <summary>
		/// Gets the maximum zoom level.
		/// </summary>
		/// <value>
		/// The maximum zoom level.
		/// </value>
		public override float MaxZoomLevel { get { return this.maxZoomLevel; } }

		/// <summary>
		/// Gets the bounding box.
		/// </summary>
		/// <value>
		/// The bounding box.
		/// </value>
		public override EnvelopeLL BoundingBox { get { return this.boundingBox; } }

		/// <summary>
		/// Queries the elements.
		/// </summary>
		/// <param name="projection">The projection.</param>
		/// <param name="zoomLevel">The zoom Level.</param>
		/// <param name="view">The view.</param>
		/// <returns>enumerable of elements</returns>
		internal override IEnumerable<Element> QueryElements(IProjection projection, float zoomLevel, ViewPort view)
		{
			return this.elements;
		}

		private double Length(double x, double y)
		{
			return Math.Sqrt(x * x + y * y);
		}

		/// <summary>
		/// Release managed resources.
		/// </summary>
		protected override void ReleaseManagedResources()
		{
			// The element owns the image, so disposing the element releases the image as well. The
			// list is cleared first so that QueryElements cannot return a disposed element.
			if (this.imageElement != null)
			{
				this.elements.Clear();
				this.imageElement.Dispose();
				this.imageElement = null;
			}
			
			base.ReleaseManagedResources();
		}
	}
}
