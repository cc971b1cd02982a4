/*
 * Builds tile URLs from a text template. Column, row, level and quadkey placeholders are replaced
 * with values from a TileIndex on each call. The key and client id are written in once, when the
 * request is built. Server nodes are handed out in turn through a counter kept under a lock, so
 * concurrent callers share one rotation over the nodes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Maps.Tile
{
    [Code(Developers.Peter)]
    internal class BasicRequest : IRequest
    {
        private const string XTag = "{x}";
        private const string YTag = "{y}";
        private const string ZTag = "{z}";
        private const string ServerNodeTag = "{s}";
        private const string ApiKeyTag = "{k}";
        public const string QuadKeyTag = "{quadkey}";
        private const string ClientIdTag = "{clientid}";
        private readonly string _urlFormatter;
        /// <summary>
        /// Index of the next server node to hand out; it is read and advanced only inside the lock.
        /// </summary>
        private int _nodeCounter;
        private readonly List<string> _serverNodes;

        private readonly object _nodeCounterLock = new object();

        public BasicRequest(string urlFormatter, IEnumerable<string> serverNodes = null, string apiKey = null, string clientId = null)
        {
            _urlFormatter = urlFormatter;
            _serverNodes = serverNodes != null ? serverNodes.ToList() : null;

            // Positional placeholders {0}, {1} and {2} become the level, column and row tags, so
            // templates in either style go through the same replacement in GetUri. A null
            // urlFormatter throws at this first Replace.
            _urlFormatter = _urlFormatter.Replace("{0}", ZTag);
            _urlFormatter = _urlFormatter.Replace("{1}", XTag);
            _urlFormatter = _urlFormatter.Replace("{2}", YTag);
            // The key and client id are substituted here once; when they are not given, their tags
            // stay in the template as literal text.
            if (!string.IsNullOrEmpty(apiKey)) _urlFormatter = _urlFormatter.Replace(ApiKeyTag, apiKey);
            if (!string.IsNullOrWhiteSpace(clientId))
            {
                _urlFormatter = _urlFormatter.Replace(ClientIdTag, clientId);
            }
        }

        #region IRequest Members

        public Uri GetUri(TileIndex index)
        {
            var builder = new StringBuilder(_urlFormatter);
            // Numbers are written with the invariant culture so the URL text does not depend on
            // the current thread's culture settings.
            builder.Replace(XTag, index.X.ToString(CultureInfo.InvariantCulture));
            builder.Replace(YTag, index.Y.ToString(CultureInfo.InvariantCulture));
            builder.Replace(ZTag, index.Level.ToString(CultureInfo.InvariantCulture));
            builder.Replace(QuadKeyTag, index.QuadTree);

            InsertServerNode(builder, _serverNodes);
            return new Uri(builder.ToString());
        }

        #endregion

        /// <summary>
        /// With no nodes configured, the {s} tag is left untouched. Otherwise a node is drawn even
        /// when the template has no {s} tag, which still advances the rotation.
        /// </summary>
        private void InsertServerNode(StringBuilder baseUrl, IList<string> serverNodes)
        {
            if (serverNodes != null && serverNodes.Count > 0)
            {
                string node = GetNextServerNode();
                baseUrl.Replace(ServerNodeTag, node);
            }
        }

        private string GetNextServerNode()
        {
            lock (_nodeCounterLock)
            {
                // Round robin: with nodes a, b and c, successive calls return a, b, c, a, because
                // the counter goes back to zero once it reaches the node count.
                string node = _serverNodes[_nodeCounter++];
                if (_nodeCounter >= _serverNodes.Count)
                    _nodeCounter = 0;
                return node;
            }
        }

        /// <summary>
        /// Produces text such as [BasicRequest:template,("a","b")], listing nodes only when there
        /// are any.
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder("[BasicRequest:");
            builder.AppendFormat(CultureInfo.InvariantCulture, "{0}", _urlFormatter);
            if (_serverNodes != null && _serverNodes.Count > 0)
            {
                builder.AppendFormat(CultureInfo.InvariantCulture, ",(\"{0}\"", _serverNodes[0]);
                foreach (var serverNode in _serverNodes.Skip(1))
                    builder.AppendFormat(CultureInfo.InvariantCulture, ",\"{0}\"", serverNode);
                builder.Append(")");
            }

            builder.Append("]");

            return builder.ToString();
        }
    }
}
