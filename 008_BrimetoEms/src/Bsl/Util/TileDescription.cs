/*
 * Data classes that mirror the tile service's JSON catalogue. They hold a paged wrapper, one entry
 * per tile source with its zoom range, bounds and URL templates, and a layer description. Property
 * names keep the JSON key spelling so Newtonsoft binds them without attributes.
 */
using System;
using System.Collections.Generic;

namespace Brimeto.Ems.Bsl.Util
{
    public class TileDescription
    {
        /// <summary>
        /// Holds the entries for the page given by current_page, while total_entries and
        /// total_pages describe the whole catalogue.
        /// </summary>
        public List<TileDescriptionItem> items { get; set; }
        public int current_page { get; set; }
        public int per_page { get; set; }
        public int total_entries { get; set; }
        public int total_pages { get; set; }
    }

    public class TileDescriptionItem
    {
        public string image_format { get; set; }
        public int image_size { get; set; }
        public int display_size { get; set; }
        public string content_type { get; set; }
        public int num_zooms { get; set; }
        public int start_zoom { get; set; }
        public int end_zoom { get; set; }
        public int zoom_offset { get; set; }
        /// <summary>
        /// The tile source's bounding box, with epsg naming the coordinate reference system it is
        /// expressed in.
        /// </summary>
        public Double north { get; set; }
        public Double south { get; set; }
        public Double east { get; set; }
        public Double west { get; set; }
        public bool wrap_dateline { get; set; }
        public bool spherical_mercator { get; set; }
        public string token { get; set; }
        public string name { get; set; }
        public string attribution { get; set; }
        public string attribution_text { get; set; }
        public string epsg { get; set; }
        public string usage_url { get; set; }
        public string protocol { get; set; }
        /// <summary>
        /// Both a list of URL templates and a single template are carried. url_template_expires_at
        /// is kept as the raw string from the response.
        /// </summary>
        public List<string> tile_url_templates { get; set; }
        public string tile_url_template { get; set; }
        public string url_template_expires_at { get; set; }


        //online or tms
        public TileDescriptionLayer TileDescriptionLayer { get; set; }
    }

    public class TileDescriptionLayer
    {
        /// <summary>
        /// Uses camel-case names, unlike the snake_case properties of TileDescriptionItem, so it
        /// binds to JSON keys in that form.
        /// </summary>
        public bool sphericalMercator { get; set; }
        public int zoomOffset { get; set; }
        public double[] maxExtent { get; set; }
        public int numZoomLevels { get; set; }
        public List<string> urls { get; set; }
    }
}
