/*
 * Stores, reads and deletes geo features and dataset metadata through one SQLite CRUD provider,
 * and can announce each change through invalidation events. Writes accept only the concrete
 * GeoFeature and DataSetMetadata wrappers. They stamp UpdatedUtc on the wrapped entity, hand that
 * entity to the provider, and publish an event only when the provider reports success. Queries are
 * built as SQL text from optional filters (dataset ids, geometry types, flag bits, a LIKE pattern,
 * ordering and paging), and the rows read back are rewrapped. Events go out only while
 * EnabledInvalidated is true, and RemoveFeaturesOfDataSet reads the ids it must report before it
 * deletes them.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Brimeto.Ems.Bsi.Data;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Handler;
using Brimeto.Ems.Definition;
using Brimeto.Ems.DomainModel;
using Brimeto.Ems.Geometries;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Lsl.Internal;

namespace Brimeto.Ems.Lsl
{
	/// <summary>
	/// Exported as a shared part under both IDataManager and IDataManagerWithMonitor, so importers
	/// of either contract share one instance and the same event subscribers.
	/// </summary>
	[Shared]
	[Export(typeof(IDataManager))]
	[Code(Developers.Peter)]
	[Export(typeof(IDataManagerWithMonitor))]
	internal class DataManager : ManagerBase, IDataManager, IDataManagerWithMonitor
	{
		/// <summary>
		/// The single storage backend for every read and write in this class; it is set once in the
		/// constructor.
		/// </summary>
		private readonly ICrudProvider crud;

		[ImportingConstructor]
		public DataManager(ICrudProviderFactory crudProviderFactory)
		{
			Requires.NotNull(crudProviderFactory, nameof(crudProviderFactory));
			// Asks the factory for a SQLite provider and throws during construction if none comes
			// back, so later methods can use crud without a null check.
			crud = crudProviderFactory.GetOrCreate(CrudProviderType.SQLite, "");
			Requires.NotNull(crud, "crudProvider");
		}

		#region Feature
		public ReturnCode AddFeature(IGeoFeature feature)
		{
			Requires.NotNull(feature, nameof(feature));
			var dbGeo = feature as GeoFeature;
			Requires.Argument(dbGeo != null, nameof(feature), "The type of feature is invalid");
			// Only new features are accepted: the id must still be the default, so this path
			// cannot create a feature that is already stored.
			Requires.Argument(Defaults.IsDefaultId(feature.Id), nameof(feature), "The id of feature is invalid");

			dbGeo.Entity.UpdatedUtc = DateTime.UtcNow;

			// The event fires only after a successful create; a failed code is returned unchanged
			// and nothing is published.
			var ret = crud.LogicCreate(dbGeo.Entity);
			if (ret.IsSuccess())
				OnFeatureInvalidated(dbGeo.DataSetId, dbGeo.Id);
			return ret;
		}

		public ReturnCode AddFeature(IEnumerable<IGeoFeature> features)
		{
			Requires.NotNull(features, "feature");

			// Every element is validated and stamped before the batch write, so a wrong type or a
			// non-default id throws before anything is stored.
			for (int i = 0; i < features.Count(); i++)
			{
				var dbGeo = features.ElementAt(i) as GeoFeature;
				Requires.Argument(dbGeo != null, "feature", "The type of feature is invalid");
				Requires.Argument(Defaults.IsDefaultId(features.ElementAt(i).Id), "feature", "The id of feature is invalid");
				dbGeo.Entity.UpdatedUtc = DateTime.UtcNow;
			}

			var ret = crud.LogicCreate(features.Select(x => ((GeoFeature)x).Entity));
			if (ret.IsSuccess())
				OnFeaturesInvalidated(features.ElementAt(0).DataSetId, features.Select(x => x.Id).ToList());
			return ret;
		}

		public ReturnCode UpdateFeature(IGeoFeature feature)
		{
			Requires.NotNull(feature, nameof(feature));
			var dbGeo = feature as GeoFeature;
			Requires.Argument(dbGeo != null, nameof(feature), "The type of feature is invalid");

			dbGeo.Entity.UpdatedUtc = DateTime.UtcNow;

			var ret = crud.LogicUpdate(dbGeo.Entity);
			if (ret.IsSuccess())
				OnFeatureInvalidated(dbGeo.DataSetId, dbGeo.Id);
			return ret;
		}

		public ReturnCode UpdateFeature(IEnumerable<IGeoFeature> features)
		{
			Requires.NotNull(features, "feature");
			for (int i = 0; i < features.Count(); i++)
			{
				var dbGeo = features.ElementAt(i) as GeoFeature;
				Requires.Argument(dbGeo != null, "feature", "The type of feature is invalid");
				dbGeo.Entity.UpdatedUtc = DateTime.UtcNow;
			}

			var ret = crud.LogicUpdate(features.Select(x => ((GeoFeature)x).Entity));
			if (ret.IsSuccess())
				OnFeaturesInvalidated(features.ElementAt(0).DataSetId, features.Select(x => x.Id).ToList());
			return ret;
		}

		public ReturnCode TryGetFeature(int id, out IGeoFeature feature)
		{
			Requires.Argument(!Defaults.IsDefaultId(id), nameof(id), "The id is invalid");

			FeatureEntity entity;
			// The return code comes from the provider, while feature is set to null whenever no
			// entity came back, whatever that code is.
			var ret = crud.LogicTryGet<FeatureEntity>(id, out entity);

			feature = entity == null ? null : new GeoFeature(entity);
			return ret;
		}

		public ReturnCode RemoveFeature(int id, int dataSetId)
		{
			Requires.Argument(!Defaults.IsDefaultId(id), nameof(id), "The id is invalid");
			// dataSetId is used only for the event; the delete itself needs just the feature id.
			var ret = crud.LogicDelete<FeatureEntity>(id);
			if (ret.IsSuccess())
				OnFeatureInvalidated(dataSetId, id);
			return ret;
		}

		public IGeoFeature CreateFeature(int datasetId, FeatureFlag flags)
		{
			// The feature exists only in memory and has a default id; passing it to AddFeature
			// stores it.
			return new GeoFeature(new FeatureEntity
			{
				DataSetId = datasetId,
				Flags = (short)flags,
				CreatedUtc = DateTime.UtcNow,
			});
		}

		public IEnumerable<IGeoFeature> GetFeatures(IEnumerable<int> datasetIds,
													IEnumerable<GeometryType> types,
													FeatureFlag flags,
													FlagRelation flagRelation,
													string propPattern = null,
													bool descend = false,
													int take = -1,
													int skip = -1)
		{
			var existWaring = BuildFeatureQuerySQL(datasetIds, types, flags, flagRelation, propPattern, descend, take, skip);

			return crud.ReadMany<FeatureEntity>(existWaring).Select(x => new GeoFeature(x));
		}

		public int CountFeatures(IEnumerable<int> datasetIds,
								 IEnumerable<GeometryType> types,
								 FeatureFlag flags,
								 FlagRelation flagRelation,
								 string propPattern = null,
								 bool descend = false,
								 int take = -1,
								 int skip = -1)
		{
			var cond = BuildFeatureQuerySQL(datasetIds, types, flags, flagRelation, propPattern, descend, take, skip);
			// Wrapping the whole query, LIMIT and OFFSET included, makes the count match what
			// GetFeatures returns for the same arguments; for example, take 10 over 25 matching
			// rows counts 10.
			cond = "SELECT COUNT(*) from (" + cond + ")";
			return crud.ExecuteScalar<int>(cond);
		}

		private static string BuildFeatureQuerySQL(IEnumerable<int> datasetIds,
													IEnumerable<GeometryType> types,
													FeatureFlag flags,
													FlagRelation flagRelation,
													string propPattern,
													bool descend,
													int take,
													int skip)
		{
			var condEntries = new List<string>(3);

			// A single id produces an equality test and several ids produce an IN list; a null or
			// empty list adds no dataset filter at all.
			if (datasetIds != null && datasetIds.Count() > 0)
			{
				if (datasetIds.Count() > 1)
				{
					condEntries.Add("DATASETID IN (" + string.Join(",", datasetIds.Select(id => id.ToInvariantString())) + ")");
				}
				else if (datasetIds.Count() > 0)
				{
					condEntries.Add("DATASETID==" + datasetIds.First().ToInvariantString());
				}
			}

			if (types != null && types.Count() > 0)
			{
				if (types.Count() > 1)
					condEntries.Add("TYPE IN (" + string.Join(",", types.Select(t => ((byte)t).ToInvariantString())) + ")");
				else if (types.Count() > 0)
					condEntries.Add("TYPE==" + ((byte)types.First()).ToInvariantString());
			}

			// FeatureFlag.All turns flag filtering off. In SQLite, & binds tighter than ==, so
			// each test compares the masked value. With flags 6 and a stored FLAGS of 2: Contains
			// holds (2&6 is 2), Within fails (2 is not 6), Intersects holds (2 is not 0) and
			// Equals fails. An unlisted relation adds no condition.
			if (flags != FeatureFlag.All)
			{
				switch (flagRelation)
				{
					case FlagRelation.Contains:
						condEntries.Add($"FLAGS&{(int)flags}==FLAGS");
						break;
					case FlagRelation.Within:
						condEntries.Add($"FLAGS&{(int)flags}=={(int)flags}");
						break;
					case FlagRelation.Intersects:
						condEntries.Add($"FLAGS&{(int)flags}!={0}");
						break;
					case FlagRelation.Equals:
						condEntries.Add($"FLAGS=={(int)flags}");
						break;
				}
			}

			if (!string.IsNullOrWhiteSpace(propPattern))
			{
				// The pattern must pass this regex, and single quotes are doubled so that the
				// value stays inside the SQL string literal.
				Requires.Argument(Regex.IsMatch(propPattern, @"^(%[\w\:\+-_\t \""]+%)|(%[\w\:\+-_\t \""]+)|([\w\:\+-_\t \""]+%)$"),
					"pattern", "the pattern parameter is invalid");
				condEntries.Add("PROPERTIES LIKE '" + propPattern.Replace("'", "''") + "'");
			}

			// Conditions are joined with AND; with no conditions the query selects the whole
			// table.
			string cond = "SELECT * FROM " + typeof(FeatureEntity).GetTableName();
			string source = string.Join(" AND ", condEntries);
			if (condEntries.Count > 0)
				cond += " WHERE " + source;

			if (descend)
				cond += " ORDER BY ID DESC";

			// OFFSET is emitted only together with LIMIT, so skip is ignored when take is zero or
			// negative.
			if (take > 0)
			{
				cond += " LIMIT " + take.ToInvariantString();
				if (skip > 0)
				{
					cond += " OFFSET " + skip.ToInvariantString();
				}
			}
			return cond;
		}

		#endregion

		#region DataSet
		public ReturnCode AddDataSet(IDataSetMetadata dataset)
		{
			Requires.NotNull(dataset, nameof(dataset));
			var dbDataset = dataset as DataSetMetadata;
			Requires.Argument(dbDataset != null, nameof(dataset), "The type of dataset is invalid");
			// As with features, only a dataset with a default id can be added, while UpdateDataSet
			// requires a non-default one.
			Requires.Argument(Defaults.IsDefaultId(dbDataset.Id), nameof(dataset), "The id of dataset is invalid");

			dbDataset.Entity.UpdatedUtc = DateTime.UtcNow;

			var ret = crud.LogicCreate(dbDataset.Entity);
			if (ret.IsSuccess())
				OnDataSetInvalidated(dbDataset.Id);
			return ret;
		}

		public ReturnCode UpdateDataSet(IDataSetMetadata dataset)
		{
			Requires.NotNull(dataset, nameof(dataset));
			var dbDataset = dataset as DataSetMetadata;
			Requires.Argument(dbDataset != null, nameof(dataset), "The type of dataset is invalid");
			Requires.Argument(!Defaults.IsDefaultId(dbDataset.Id), nameof(dataset), "The id of dataset is invalid");

			dbDataset.Entity.UpdatedUtc = DateTime.UtcNow;

			var ret = crud.LogicUpdate(dbDataset.Entity);
			if (ret.IsSuccess())
				OnDataSetInvalidated(dbDataset.Id);
			return ret;
		}

		public ReturnCode TryGetDataSet(int id, out IDataSetMetadata dataset)
		{
			Requires.Argument(!Defaults.IsDefaultId(id), nameof(id), "The id is invalid");

			DataSetEntity entity;
			var ret = crud.LogicTryGet(id, out entity);

			dataset = entity == null ? null : new DataSetMetadata(entity);
			return ret;
		}

		public ReturnCode RemoveDataSet(int id)
		{
			Requires.Argument(!Defaults.IsDefaultId(id), nameof(id), "The id is invalid");
			var ret = crud.LogicDelete<DataSetEntity>(id);
			if (ret.IsSuccess())
				OnDataSetInvalidated(id);
			return ret;
		}

		public ReturnCode RemoveDataSetWithFeatures(int id)
		{
			Requires.Argument(!Defaults.IsDefaultId(id), nameof(id), "The id is invalid");

			// Features are removed first; if that fails, the dataset row is left in place and the
			// failure code is returned.
			var ret = RemoveFeaturesOfDataSet(id);
			if (ret.IsSuccess())
				ret = RemoveDataSet(id);
			return ret;
		}

		public ReturnCode RemoveFeaturesOfDataSet(int id)
		{
			Requires.Argument(!Defaults.IsDefaultId(id), nameof(id), "The id is invalid");

			List<int> idList = new List<int>();
			// The ids are read before the DELETE because they can no longer be queried afterwards;
			// when events are off the read is skipped and the list stays empty.
			if (EnabledInvalidated)
			{
				idList = crud.ReadMany<IdClass>(

					                "SELECT ID FROM " + typeof(FeatureEntity).GetTableName() + " WHERE DATASETID=?",

					id).Select(x => x.Id).ToList();
			}

			var ret = crud.ExecuteScalar<int>(
				          "DELETE FROM " + typeof(FeatureEntity).GetTableName() + " WHERE DATASETID=?",
				          id);

			// Any non-negative scalar counts as success, and the event then carries the ids
			// gathered above.
			if (ret >= 0)
			{
				OnFeaturesInvalidated(id, idList);
				return ReturnCode.Ok;
			}

			return ReturnCode.Error_Internal_OperationFailed;
		}

		public IDataSetMetadata CreateDataSet(string name, int srid = Defaults.Id, DataSetType type = DataSetType.Vector)
		{
			// The name must be non-blank; srid defaults to the default id and the type to Vector.
			// The entity stays in memory until it is passed to AddDataSet.
			Requires.NotNullOrWhiteSpace(name, nameof(name));

			return new DataSetMetadata(new DataSetEntity
			{
				Name = name,
				Srid = srid,
				Type = (byte)type,
				CreatedUtc = DateTime.UtcNow,
			});
		}

		public IEnumerable<IDataSetMetadata> GetDataSets(IEnumerable<int> datasetIds, DataSetType type, string namePattern)
		{
			var condEntries = new List<string>(2);

			if (datasetIds != null && datasetIds.Count() > 0)
			{
				if (datasetIds.Count() > 1)
				{
					condEntries.Add("ID IN (" + string.Join(",", datasetIds.Select(id => id.ToInvariantString())) + ")");
				}
				else if (datasetIds.Count() > 0)
				{
					condEntries.Add("ID==" + datasetIds.First().ToInvariantString());
				}
			}

			// The type is compared as its byte value, and DataSetType.All turns this filter off.
			if (type != DataSetType.All)
				condEntries.Add($"TYPE={(byte)type}");

			// Only null skips the name filter; unlike propPattern, an empty or blank string is
			// still checked against the regex, which it fails.
			if (namePattern != null)
			{
				Requires.Argument(Regex.IsMatch(namePattern, @"^(%[\w\:\+-_\t \""]+%)|(%[\w\:\+-_\t \""]+)|([\w\:\+-_\t \""]+%)$"),
					"pattern", "the pattern parameter is invalid");
				condEntries.Add("NAME LIKE '" + namePattern.Replace("'", "''") + "'");
			}

			var cond = "SELECT * FROM " + typeof(DataSetEntity).GetTableName();
			if (condEntries.Count > 0)
				cond += " WHERE " + string.Join(" AND ", condEntries);
			return crud.ReadMany<DataSetEntity>(cond).Select(x => new DataSetMetadata(x));
		}

		#endregion

		#region Monitor
		/// <summary>
		/// Each of these helpers is the only gate for its event: nothing is published while
		/// EnabledInvalidated is false, which is its default.
		/// </summary>
		private void OnFeatureInvalidated(int datasetId, int id)
		{
			if (EnabledInvalidated)
				FeatureInvalidated.Publish(datasetId, id);
		}
		private void OnFeaturesInvalidated(int datasetId, List<int> ids)
		{
			if (EnabledInvalidated)
				FeaturesInvalidated.Publish(datasetId, ids);

		}
		private void OnDataSetInvalidated(int id)
		{
			if (EnabledInvalidated)
				DataSetInvalidated.Publish(id);
		}

		/// <summary>
		/// This flag also decides whether RemoveFeaturesOfDataSet spends a query collecting the ids
		/// it reports.
		/// </summary>
		public bool EnabledInvalidated { get; set; }
		public event ProtectedEventHandler<int, int> FeatureInvalidated;
		public event ProtectedEventHandler<int, List<int>> FeaturesInvalidated;
		public event ProtectedEventHandler<int> DataSetInvalidated;
		#endregion

		public double[] GetBoundingBox(int datasetId)
		{
			// MIN and MAX over the dataset's features are joined into one comma-separated string.
			// If the dataset has no features, the aggregates are NULL, the concatenation is NULL
			// too, and the method returns null.
			var str = crud.ExecuteScalar<string>(
				"SELECT MIN(MinX) || ',' || MIN(MinY) || ',' || MAX(MaxX) || ',' || MAX(MaxY) FROM " + typeof(FeatureEntity).GetTableName() + " WHERE DATASETID=?",
				datasetId);

			if (string.IsNullOrWhiteSpace(str))
				return null;

			// Components are parsed with the invariant culture to match SQLite's dot decimals;
			// "0,1.5,10,20" becomes minX 0, minY 1.5, maxX 10, maxY 20.
			double[] ret = new double[4];
			var comps = str.Split(',');
			for (int i = 0; i < comps.Length; i++)
				ret[i] = double.Parse(comps[i], CultureInfo.InvariantCulture);

			return ret;
		}

		/// <summary>
		/// A feature matches when its box overlaps the query box: MinX is at most maxx and MaxX at
		/// least minx, and likewise for Y. That is why the arguments are passed as maxx, minx,
		/// maxy, miny. The optional filter receives each feature id and is applied in memory after
		/// the rows are read.
		/// </summary>
		public IEnumerable<IGeoFeature> GetFeatures(double minx, double miny, double maxx, double maxy, int datasetId, Func<int, bool> filter)
		{
			if (filter != null)
				return crud.ReadMany<FeatureEntity>(
					"SELECT * FROM " + typeof(FeatureEntity).GetTableName() + " WHERE DATASETID=? AND MinX <= ? AND MaxX >= ? AND MinY <= ? AND MaxY >= ?",
					datasetId, maxx, minx, maxy, miny).Where((x) => filter(x.Id)).Select((f) => (IGeoFeature)new GeoFeature(f));
			return crud.ReadMany<FeatureEntity>(
				"SELECT * FROM " + typeof(FeatureEntity).GetTableName() + " WHERE DATASETID=? AND MinX <= ? AND MaxX >= ? AND MinY <= ? AND MaxY >= ?",
				datasetId, maxx, minx, maxy, miny).Select((f) => (IGeoFeature)new GeoFeature(f));
		}

		#region IdClass
		/// <summary>
		/// Row type for ReadMany when only the ID column is selected.
		/// </summary>
		internal class IdClass
		{
			public IdClass()
			{
			}
			public int Id { get; set; }
		}
		#endregion
	}
}
