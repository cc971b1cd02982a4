/*
 * Stores and reads the selected antenna settings as a serialized AntennaPoco under
 * ConfigTags.Antenna, and computes antenna height offsets from antenna definitions. Definitions
 * are fetched by type id from configManager and cached in antennaList by FindAntennaById, which
 * every id-based method goes through. GetAntenna falls back to a series-dependent default
 * definition and saves it, while SetAntenna adds or updates the stored value.
 * OnAntennaSettingsChanged is raised after a successful save or on request. The offset methods
 * return NaN when a definition is missing or the height does not reach the horizontal offset.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using System.Threading.Tasks;
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Utils;


using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
namespace App.Services.Services
{
    [Shared]
    [Export(typeof(IAntennaService))]
    public class AntennaService : ServiceBase, IAntennaService
    {
        #region Fields
        /// <summary>
        /// Serves as both the settings store and the source of antenna definitions.
        /// </summary>
        private IConfigureManager configManager;

        [ImportingConstructor]
        public AntennaService(IConfigureManager configManager)
        {
            this.configManager = configManager;
            // Must exist before any lookup, because FindAntennaById locks on this list and a lock
            // on null throws.
            antennaList = new List<IAntenna>();
        }
        #endregion

        /// <summary>
        /// Carries only the Antenna part of the settings, not the whole AntennaPoco.
        /// </summary>
        public event Action<Antenna> OnAntennaSettingsChanged;

        /// <summary>
        /// Returns the stored settings when the key exists; otherwise it builds a default, saves it
        /// and returns it. Returns null if the default definition is not found or saving fails.
        /// </summary>
        public AntennaPoco GetAntenna(InstrumentSeries serie)
        {
            string antennaJson;
            ReturnCode code = configManager.TryGetValue(ConfigTags.Antenna, out antennaJson);
            
            if (code.IsSuccess())
            {
                return ServiceMethod.DeserialContent<AntennaPoco>(antennaJson);
            }
            else
            {
                var antenna = default(IAntenna);
                // SP series defaults to type 557, every other series to 379.
                if (serie == InstrumentSeries.SP)
                {
                    antenna = FindAntennaById(557);
                }
                else
                {
                    antenna = FindAntennaById(379);
                }

                if (antenna != null)
                {
                    var antennaPoco = new AntennaPoco();
                    antennaPoco.antenna = new Antenna();
                    antennaPoco.antenna.AntennaModel = new AntennaModel(antenna);
                    // Indexing [0] requires the definition to list at least one measure method;
                    // that first method becomes the default.
                    antennaPoco.antenna.MeasureTo = antenna.MeasureMethod[0];
                    string content = ServiceMethod.SerialContent<AntennaPoco>(antennaPoco);
                    // Saving the default makes later calls take the success branch and read it
                    // back from config.
                    var ret = configManager.Add(ConfigTags.Antenna, content, false);
                    if (ret.IsSuccess())
                    {                     
                        return antennaPoco;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Builds the same default-method poco as GetAntenna but does not save it; returns null for
        /// an unknown id.
        /// </summary>
        public Task<AntennaPoco> FindAntennaInfoById(int id)
        {
           // Runs the lookup on a worker task; it shares the lock-guarded antennaList cache with
           // the synchronous callers.
           return Task.Factory.StartNew<AntennaPoco>(() => {
              var antenna= FindAntennaById(id);
            if (antenna != null)
            {
                    AntennaPoco antennaPoco = new AntennaPoco();
                    antennaPoco.antenna = new Antenna();
                    antennaPoco.antenna.AntennaModel = new AntennaModel(antenna);
                    antennaPoco.antenna.MeasureTo = antenna.MeasureMethod[0];
                    return antennaPoco;
            }
            return null;
           });
        }

        /// <summary>
        /// Holds definitions fetched so far and is also the lock object; entries are only added, so
        /// each type id is queried from config once at most.
        /// </summary>
        List<IAntenna> antennaList;
        private IAntenna FindAntennaById(int id)
        {
            lock (antennaList)
            {
            // Where is lazy, so the Count and ElementAt below each enumerate the list, both inside
            // the lock.
            var tmp = antennaList.Where(t => {
                return t.Type == id;

            });

            if (tmp.Count()==0)
            {
               
                var antennas = configManager.GetAntennasWithIds(new List<int> { id }).ToList();
                // Exactly one match is required; zero or several results return null without
                // caching, so the next call queries again.
                if (antennas.Count == 1)
                {
                    antennaList.Add(antennas[0]);
                    return antennas[0];
                    
                }
                else
                {
                    return null;
                }                     
            }
            else
            {
                return tmp.ElementAt<IAntenna>(0);
            }
            }
           
        }
        /// <summary>
        /// The TryGetValue result only chooses Add or Update; the old value is overwritten. The
        /// event fires only when the save succeeds.
        /// </summary>
        public bool SetAntenna(AntennaPoco antennaPoco)
        {
            string antropoco;
            ReturnCode ret ;
            if (!configManager.TryGetValue(ConfigTags.Antenna,out antropoco).IsSuccess())
            {
                antropoco = ServiceMethod.SerialContent<AntennaPoco>(antennaPoco);
                 ret=configManager.Add(ConfigTags.Antenna, antropoco,false);
            }
            else
            {
                antropoco = ServiceMethod.SerialContent<AntennaPoco>(antennaPoco);
               ret= configManager.Update(ConfigTags.Antenna, antropoco);
            }

            bool result=ret.IsSuccess();
            if (result && OnAntennaSettingsChanged != null)
            {
                OnAntennaSettingsChanged(antennaPoco.antenna);
            }

            return result;
        }

        /// <summary>
        /// Re-reads the current settings through GetAntenna, which may save a default, and raises
        /// the event only when there are subscribers.
        /// </summary>
        public void NotifyAntennaHeightUnitChanged(InstrumentSeries serie)
        {
            if (OnAntennaSettingsChanged != null)
            {
                OnAntennaSettingsChanged(GetAntenna(serie).antenna);
            }
        }

        /// <summary>
        /// Slope methods need the height strictly above the horizontal offset, others allow
        /// equality. With an offset of 0.1 and height 0.1, a slope method gives NaN while a
        /// vertical one gives a value. Results are negated.
        /// </summary>
        public double GetAntennaHeightOffset(int type, string method, double antennaHeight)
        {
            IAntenna antenna = FindAntennaById(type);

            if (antenna != null)
            {
                if (antenna.IsSlopeHeight(method))
                {
                    if (antennaHeight > antenna.GetHOffsetWithMethod(method))
                    {
                        return -antenna.GetAntennaHeightOffset(method, antennaHeight);
                    }
                }
                else
                {
                    if (antennaHeight >= antenna.GetHOffsetWithMethod(method))
                    {
                        return -antenna.GetAntennaHeightOffset(method, antennaHeight);
                    }
                }
            }

            return double.NaN;
        }

        /// <summary>
        /// With a model, uses the same rule as the type-based overload. HasModel without an
        /// AntennaModel returns the negated raw height. Without a model, negates the manual
        /// hOffset/vOffset formula. Null input or an unknown type gives NaN.
        /// </summary>
        public double GetAntennaHeightOffset(AntennaPoco antennaPoco)
        {            
            if (antennaPoco != null && antennaPoco.antenna != null)
            {
                if (antennaPoco.antenna.HasModel)
                {
                    if (antennaPoco.antenna.AntennaModel != null)
                    {
                        IAntenna antenna = FindAntennaById(antennaPoco.antenna.AntennaModel.TypeCode);

                        if (antenna != null)
                        {
                            if (antenna.IsSlopeHeight(antennaPoco.antenna.MeasureTo))
                            {
                                if (antennaPoco.antenna.AntennaHeight > antenna.GetHOffsetWithMethod(antennaPoco.antenna.MeasureTo))
                                {
                                    return -antenna.GetAntennaHeightOffset(antennaPoco.antenna.MeasureTo, antennaPoco.antenna.AntennaHeight);
                                }
                            }
                            else
                            {
                                if (antennaPoco.antenna.AntennaHeight >= antenna.GetHOffsetWithMethod(antennaPoco.antenna.MeasureTo))
                                {
                                    return -antenna.GetAntennaHeightOffset(antennaPoco.antenna.MeasureTo, antennaPoco.antenna.AntennaHeight);
                                }
                            }
                        }
                    }
                    else
                    {
                        return -antennaPoco.antenna.AntennaHeight;
                    }
                }
                else
                {
                    return -GetAntennaHeightOffset(antennaPoco.antenna.HOffset, antennaPoco.antenna.VOffset, antennaPoco.antenna.AntennaHeight);
                }
            }

            return double.NaN;
        }

        /// <summary>
        /// Treats the height as a slope and reduces it to vertical by Pythagoras. Example: height
        /// 0.5, hOffset 0.3, vOffset 0.1 gives sqrt(0.25 - 0.09) = 0.4, plus 0.1 = 0.5. A height
        /// smaller than hOffset makes Sqrt return NaN.
        /// </summary>
        public double GetAntennaHeightOffset(double hOffset, double vOffset, double antennaHeight)
        {
            if (Math.Abs(hOffset) > double.Epsilon)
            {
                antennaHeight = Math.Sqrt(Math.Pow(antennaHeight, 2.0) - Math.Pow(hOffset, 2.0));
            }

            return antennaHeight + vOffset;
        }

        /// <summary>
        /// NaN signals an unknown type id.
        /// </summary>
        public double GetHOffsetWithMethod(int type, string method)
        {
            IAntenna antenna = FindAntennaById(type);

            if (antenna != null)
            {
                return antenna.GetHOffsetWithMethod(method);
            }

            return double.NaN;
        }

        /// <summary>
        /// NaN signals an unknown type id.
        /// </summary>
        public double GetVOffsetWithMethod(int type, string method)
        {
            IAntenna antenna = FindAntennaById(type);

            if (antenna != null)
            {
                return antenna.GetVOffsetWithMethod(method);
            }

            return double.NaN;
        }

        /// <summary>
        /// An unknown type id counts as not slope.
        /// </summary>
        public bool IsSlopeHeight(int type, string method)
        {
            IAntenna antenna = FindAntennaById(type);

            if (antenna != null)
            {
                return antenna.IsSlopeHeight(method);
            }

            return false;
        }

        /// <summary>
        /// Same near-zero test that GetAntennaHeightOffset(double, double, double) uses to decide
        /// whether to apply the slope reduction.
        /// </summary>
        public bool IsSlopeHeight(double hOffset)
        {
            return Math.Abs(hOffset) > double.Epsilon;
        }
    }
}
