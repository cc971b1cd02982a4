/*
 * Bundles a measurement type with an optional set of parameters, keyed by parameter type.
 */
namespace Brimeto.Ssi.Interfaces.TotalStation.Observations
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class MeasurementSettings
    {
        /// <summary>
        /// This empty default is what MeasurementParameters returns when the single-argument
        /// constructor is used, so the property is never null.
        /// </summary>
        readonly IEnumerable<IMeasurementParameter> _parameterList = Enumerable.Empty<IMeasurementParameter>();

        public MeasurementSettings(MeasurementType measurementType)
        {
            this.MeasurementType = measurementType;
        }

        public MeasurementSettings(MeasurementType measurementType, IEnumerable<IMeasurementParameter> parameters) : this(measurementType)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("Parameters");
            }
            // The input is copied to an array so a lazy sequence is enumerated only once and later
            // changes to the caller's collection are not seen.
            var enumerable = parameters.ToArray();
            // Rejects duplicate types. For parameters of types A, B and A, there are 2 distinct
            // types against 3 items, so the constructor throws.
            if (enumerable.Select(p => p.Type).Distinct().Count() != enumerable.Count())
            {
                throw new ArgumentException("Only one parameter per IMeasurementParameterType allowed.", "parameters");
            }
            this._parameterList = enumerable;
        }

        public MeasurementType MeasurementType { get; private set; }

        public IEnumerable<IMeasurementParameter> MeasurementParameters
        {
            get
            {
                return this._parameterList;
            }
        }
    }
}
