/*
 * Wraps a deserialized BrimetoRoad and copies its tagged entries into typed fields, which are
 * exposed through read-only properties. Each element of the Items array is tagged by the element
 * at the same position in ItemsElementName. The static factory rejects a null road or null Items.
 * The private constructor then runs Init once. Init pulls single values through GetBrimetoRoadItem
 * and repeated records through GetBrimetoRoadItems. Fields are assigned only during Init, so later
 * changes to which entries the arrays hold are not picked up.
 */
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ems.IoImpl.RoadXML.Schema;

namespace Brimeto.Ems.IoImpl.RoadXML
{
    public class BrimetoRoadModelHelper
    {
        /// <summary>
        /// Source road read by the two lookup methods; Init reads it only while the object is being
        /// constructed.
        /// </summary>
        BrimetoRoad BrimetoRoad;

        #region Properties
        private string name;

        private string code;

        private double stationInterval;

        private double roadScaleFactor;

        private definitionType type;

        private HorizontalAlignment horizontalAlignment;

        private HorizontalAlignmentPIs horizontalAlignmentPIs;

        private VerticalAlignment verticalAlignment;

        private TemplatePositioning templatePositioning;

        private SuperelevationAndWidening superelevationAndWidening;

        private List<TemplateRecord> templateRecord;

        private List<StationEquations> stationEquations;

        private List<AdditionalPoints> additionalPoints;
        #endregion

        /// <summary>
        /// Returns null instead of throwing when the road or its Items array is missing, so callers
        /// must check the result before using it.
        /// </summary>
        public static BrimetoRoadModelHelper CreateBrimetoRoadModel(BrimetoRoad tr)
        {
            if (tr != null && tr.Items != null)
            {
                return new BrimetoRoadModelHelper(tr);
            }
            return null;
        }

        private BrimetoRoadModelHelper(BrimetoRoad brimetoRoad)
        {
            BrimetoRoad = brimetoRoad;

            Init();
        }

        private void Init()
        {
            #region Base

            // Each single-valued entry is looked up by its tag. When the tag is absent, the field
            // keeps its default, which is null for reference types.
            object ob = GetBrimetoRoadItem(ItemsChoiceType2.Name);
            if (ob != null)
            {
                name = ob as string;
            }

            ob = GetBrimetoRoadItem(ItemsChoiceType2.Code);
            if (ob != null)
            {
                code = ob as string;
            }

            ob = GetBrimetoRoadItem(ItemsChoiceType2.StationInterval);
            if (ob != null)
            {
                // Unboxes the stored double; this cast throws if the entry under this tag holds a
                // value of another type.
                stationInterval = (double)ob;
            }
            else
            {
                // NaN marks an absent interval, so callers can tell it apart from a real zero,
                // which is what a default double would give.
                stationInterval = double.NaN;
            }

            ob = GetBrimetoRoadItem(ItemsChoiceType2.RoadScaleFactor);
            if (ob != null)
            {
                roadScaleFactor = (double)ob;
            }
            else
            {
                roadScaleFactor = double.NaN;
            }

            // When no Type entry exists, type stays at the enum's default value.
            ob = GetBrimetoRoadItem(ItemsChoiceType2.Type);
            if (ob != null)
            {
                type = (definitionType)ob;
            }
            #endregion

            #region HorizontalAlignment
            ob = GetBrimetoRoadItem(ItemsChoiceType2.HorizontalAlignment);
            if (ob != null)
            {
                horizontalAlignment = ob as HorizontalAlignment;
            }

            ob = GetBrimetoRoadItem(ItemsChoiceType2.HorizontalAlignmentPIs);
            if (ob != null)
            {
                horizontalAlignmentPIs = ob as HorizontalAlignmentPIs;
            }
            #endregion

            #region VerticalAlignment
            ob = GetBrimetoRoadItem(ItemsChoiceType2.VerticalAlignment);
            if (ob != null)
            {
                verticalAlignment = ob as VerticalAlignment;
            }
            #endregion

            #region TemplateRecord
            ob = GetBrimetoRoadItem(ItemsChoiceType2.TemplatePositioning);
            if (ob != null)
            {
                templatePositioning = ob as TemplatePositioning;
            }

            ob = GetBrimetoRoadItem(ItemsChoiceType2.SuperelevationAndWidening);
            if (ob != null)
            {
                superelevationAndWidening = ob as SuperelevationAndWidening;
            }

            // Entries with a repeated tag are gathered in document order. When none match, the
            // list stays null rather than empty, so the TemplateRecord property can return null.
            var tObjects = GetBrimetoRoadItems(ItemsChoiceType2.TemplateRecord);
            if (tObjects != null && tObjects.Length != 0)
            {
                templateRecord = new List<TemplateRecord>();
                // The as cast turns any entry of another type into a null element instead of
                // throwing.
                templateRecord.AddRange(tObjects.Select(t => t as TemplateRecord));
            }
            #endregion

            #region StationEquations
            tObjects = GetBrimetoRoadItems(ItemsChoiceType2.StationEquations);
            if (tObjects != null && tObjects.Length != 0)
            {
                stationEquations = new List<StationEquations>();
                stationEquations.AddRange(tObjects.Select(t => t as StationEquations));
            }
            #endregion

            #region AdditionalPoints
            tObjects = GetBrimetoRoadItems(ItemsChoiceType2.AdditionalPoints);
            if (tObjects != null && tObjects.Length != 0)
            {
                additionalPoints = new List<AdditionalPoints>();
                additionalPoints.AddRange(tObjects.Select(t => t as AdditionalPoints));
            }
            #endregion
        }

        private object GetBrimetoRoadItem(ItemsChoiceType2 item)
        {
            // IndexOf gives only the first matching position, so a tag that occurs twice yields
            // its earlier item and the later one is ignored. The position found is used directly
            // as an index into Items.
            int r = BrimetoRoad.ItemsElementName.ToList().IndexOf(item);
            if (r >= 0)
            {
                return BrimetoRoad.Items[r];
            }
            return null;
        }

        private object[] GetBrimetoRoadItems(ItemsChoiceType2 item)
        {
            List<object> obs = new List<object>();

            // The loop is bounded by Items.Length and reads ItemsElementName at each index, so the
            // two arrays are treated as parallel. For example, tags [Name, TemplateRecord, Code,
            // TemplateRecord] return the items at positions 1 and 3.
            for (int i = 0; i < BrimetoRoad.Items.Length; i++)
            {
                if (BrimetoRoad.ItemsElementName[i].Equals(item))
                {
                    obs.Add(BrimetoRoad.Items[i]);
                }
            }
            
            // Always returns an array, which is empty when nothing matches.
            return obs.ToArray();
        }
        #region Property
        public string Name
        {
            get { return this.name; }
        }

        public string Code
        {
            get { return this.code; }
        }

        public double StationInterval
        {
            get { return this.stationInterval; }
        }

        public double RoadScaleFactor
        {
            get { return this.roadScaleFactor; }
        }

        public definitionType Type
        {
            get { return this.type; }
        }

        public HorizontalAlignment HorizontalAlignment
        {
            get { return this.horizontalAlignment; }
        }

        public HorizontalAlignmentPIs HorizontalAlignmentPIs
        {
            get { return this.horizontalAlignmentPIs; }
        }

        public VerticalAlignment VerticalAlignment
        {
            get { return this.verticalAlignment; }
        }

        public TemplatePositioning TemplatePositioning
        {
            get { return this.templatePositioning; }
        }

        public List<TemplateRecord> TemplateRecord
        {
            get { return this.templateRecord; }
        }
        #endregion

        /// <summary>
        /// 通过 Index 获取 object 值
        /// </summary>
        /// <typeparam name="T">泛型参数</typeparam>
        /// <param name="obs">参数数据</param>
        /// <param name="index">Index</param>
        /// <returns>泛型数据，如未取到则为其默认值</returns>
        public T GetFiledByIndex<T>(object[] obs, int index)
        {
            // A null array, or an index outside 0 to Length-1, returns default(T). For example,
            // obs of length 3 with index 3 gives default(T). Within range, the cast throws when
            // the element is not a T.
            if (obs != null && obs.Length > index && index >= 0)
            {
                return (T)obs[index];
            }
            return default(T);
        }

        public override string ToString()
        {
            // Returns null when the road had no Name entry, or when that entry was not a string.
            return this.name;
        }
    }
}
