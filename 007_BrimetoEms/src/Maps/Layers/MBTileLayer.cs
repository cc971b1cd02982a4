namespace Brimeto.Ems.Maps.Layers
{
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using System.Threading.Tasks;
	using Cross;
	using Base;
	using Cross.Types;
	using Maps.Projections;
	using Maps.Renderer;
	using Maps.Renderer.Elements;
	using Maps.Tile;
	using Shapes;

	/// <summary>
	/// MBTileLayer class
	/// </summary>
	[Code(Developers.Peter)]
	public class MBTileLayer : BaseLayer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MBTileLayer" /> class.
		/// </summary>
		/// <param name="mbtiles">The mbtiles filename.</param>
		/// <param name="cacheSize">The cacheSize.</param>
		/// <param name="name">The name.</param>
		/// <exception cref="System.ArgumentNullException">
		/// System.ArgumentNullException
		/// or
		/// tileProvider
		/// </exception>
		public MBTileLayer(string mbtiles, int cacheSize = 40, string name = "")
			: base(name, null)
		{
			Requires.NotNullOrWhiteSpace(mbtiles, "mbtiles");
			// The check is cacheSize > 10, so 10 itself is rejected, although the message says the
			// value should be greater than 9.
			Requires.Argument(cacheSize > 10, "cacheSize", "the value of cacheSize should be greater than 9");
			this.tileProvider = PlatBase.GetDenpendency<ITileProvider>("MBTilesProvider");
			Requires.NotNull(this.tileProvider, "tileProvider");
			// An already opened provider is reused, and in that case the mbtiles path is not
			// opened again.
			Requires.Argument(this.tileProvider.IsOpened || this.tileProvider.Open(mbtiles), "tileProvider", "tileProvider can't be opened");

			tileCache = new LRUCache<TileIndex, ELImage>(cacheSize);

			this.imageFactory = PlatBase.GetDenpendency<INativeImageFactory>();
		}

		/// <summary>
		/// Gets the type.
		/// </summary>
		/// <value>
		/// The type .
		/// </value>
		public override LayerType Type { get { return LayerType.Basemap; } }

		/// <summary>
		/// Gets the bounding box.
		/// </summary>
		/// <value>
		/// The bounding box.
		/// </value>
		public override EnvelopeLL BoundingBox { get { return this.tileProvider.BoundingBox; } }

		/// <summary>
		/// Gets the minimum zoom level.
		/// </summary>
		/// <value>
		/// The minimum zoom level.
		/// </value>
		public override float MinZoomLevel
		{
			get
			{
				return this.tileProvider.MinLevel;
			}
		}

		/// <summary>
		/// Gets the maximum zoom level.
		/// </summary>
		/// <value>
		/// The maximum zoom level.
		/// </value>
		public override float MaxZoomLevel
		{
			get
			{
				return this.tileProvider.MaxLevel;
			}
		}

		/// <summary>
		/// Gets the tiles from the specified extent <see cref="EnvelopeD" />.
		/// </summary>
		/// <param name="projection">The projection.</param>
		/// <param name="level">The level.</param>
		/// <param name="view">The view.</param>
		/// <returns>
		/// enumerable of tiles
		/// </returns>
		private IEnumerable<TileInfo> GetTileInfos(IProjection projection, int level, ViewPort view)
		{
			// The view extent is clipped to the provider's coverage first, so no tiles are
			// requested outside the stored data.
			TileRange tileRange = WebMercator.ExtentToTileRange(projection.ToGeo(view.Extent).Intersection(this.tileProvider.BoundingBox), level);
			int size = tileRange.Count;
			// The cache is grown so that a whole screen of tiles fits at once, up to MaxBufferSize
			// (150). For example, 60 visible tiles with capacity 40 raises capacity to 60, and 200
			// tiles raises it only to 150. The capacity is never lowered.
			if (size > this.tileCache.Capacity)
			{
				this.tileCache.Capacity = size > MaxBufferSize ? MaxBufferSize : size;
			}
			foreach (TileIndex tileIndex in tileRange)
			{
				yield return new TileInfo {Index = tileIndex, BoundingBox = WebMercator.TileToBoundingBox(tileIndex)};
			}
		}

		/// <summary>
		/// Queries the elements.
		/// </summary>
		/// <param name="projection">The projection.</param>
		/// <param name="zoomLevel">The zoom level.</param>
		/// <param name="view">The view.</param>
		/// <returns>
		/// enumerable of elements
		/// </returns>
		internal override IEnumerable<Element> QueryElements(IProjection projection, float zoomLevel, ViewPort view)
		{
            // Because zoomMinOffset is 0.5, this works out to Math.Round(zoomLevel). For example,
            // 12.4 gives 12 and 12.6 gives 13. Math.Round uses banker's rounding, so 12.5 gives 12
            // and 13.5 gives 14. PreloadData must use the same formula so that it loads the tiles
            // that are later queried.
            var level = (int) Math.Round(zoomLevel + zoomMinOffset - 0.5);
			// A HashSet stops the same parent image from being added once for each of its four
			// missing children.
			var elements = new HashSet<Element>();
			lock (this.tileCache)
			{
			foreach (TileInfo t in this.GetTileInfos(projection, level, view))
			{
				ELImage image = this.tileCache[t.Index];
				// If a tile is missing, the parent at the lower zoom is tried first and the
				// children after that. If neither is cached, that area stays blank until
				// preloading fills it.
				if (image == null)
				{
					TileIndex parentIndex = t.Index.Parent;
					ELImage imageAlternative = this.tileCache[parentIndex];
					if (imageAlternative != null)
					{
					    elements.Add(imageAlternative);
					}
					else
					{
						var children = t.Index.Children;
						foreach (TileIndex childIndex in children)
						{
							ELImage imageAlternative2 = this.tileCache[childIndex];
							if (imageAlternative2 != null)
							{
                                elements.Add(imageAlternative2);
							}
						}
					}
				}
				else
				{
					elements.Add(image);
				}
			}
			}
			return elements;
		}

		/// <summary>
		/// Preloads the data.
		/// </summary>
		/// <param name="projection">The projection.</param>
		/// <param name="zoomLevel">The zoom Level.</param>
		/// <param name="center">The center.</param>
		/// <param name="view">The view.</param>
		/// <param name="token">The token.</param>
		/// <returns>
		/// The <see cref="Task" /> that represents the download operations.
		/// </returns>
		protected internal override Task PreloadData(IProjection projection, float zoomLevel, Coordinate center, ViewPort view, CancellationToken token)
		{
			return Task.Run(
				() =>
				{
                    var level = (int)Math.Round(zoomLevel + zoomMinOffset - 0.5);
                    foreach (TileInfo t in this.GetTileInfos(projection, level, view))
					{
						// Cancellation is checked before each tile, so a stale preload stops
						// between tile reads and never in the middle of one.
						if (token.IsCancellationRequested)
						{
							return;
						}

						ELImage image;
						lock (this.tileCache)
						{
							image = this.tileCache[t.Index];
						}
						if (image == null)
						{
							byte[] imageData = this.tileProvider.GetTile(t.Index);
							if (imageData != null)
							{
								var extentView = projection.ToView(t.BoundingBox);
								INativeImage nativeImage = Maps.Renderer.NativeImageFactoryExt.CreateImageFromBytes(this.imageFactory, imageData);
								image = new ELImage(extentView, nativeImage, true);
								// The write takes the same lock that QueryElements holds while
								// it reads the cache.
								lock (this.tileCache)
								{
									// A tile that is missing from the provider returns null and is
									// never cached, so every preload asks for it again.
									this.tileCache[t.Index] = image;
								}
							}
						}
					}
				}, 
				token);
		}

		/// <summary>
		/// Release managed resources.
		/// </summary>
		protected override void ReleaseManagedResources()
		{
			// This takes the same lock as the preload writes, so a running preload cannot insert a
			// tile during Purge.
			lock (this.tileCache)
			{
				this.tileCache.Purge();
			}
			base.ReleaseManagedResources();
		}

		private readonly LRUCache<TileIndex, ELImage> tileCache;
		private readonly ITileProvider tileProvider;
		private readonly INativeImageFactory imageFactory;
		private const int MaxBufferSize = 150;
		private const float zoomMinOffset = 0.5f;
	}
}
