// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverCommon.Interfaces.SensorProperties:
// the sensor properties feature base and the common properties. Written from the callers in this
// repository.
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces.SensorProperties;

namespace Brimeto.Ssi.DriverCommon.Interfaces.SensorProperties
{
    /// <summary>A sensor property of a given kind.</summary>
    public abstract class SensorProperty : ISensorProperty
    {
        protected SensorProperty(SensorPropertyType type)
        {
            Type = type;
        }

        public SensorPropertyType Type { get; private set; }
    }

    /// <summary>A sensor property with a value the driver sets.</summary>
    public abstract class SensorProperty<TValue> : SensorProperty, ISensorProperty<TValue>
    {
        protected SensorProperty(SensorPropertyType type) : base(type)
        {
        }

        public TValue Value { get; set; }
    }

    public class SensorNameProperty : SensorProperty<string>, ISensorNameProperty
    {
        public SensorNameProperty() : base(SensorPropertyType.Name) { }
    }

    public class SensorModelProperty : SensorProperty<string>, ISensorModelProperty
    {
        public SensorModelProperty() : base(SensorPropertyType.Model) { }
    }

    public class SensorSerialNumberProperty : SensorProperty<string>, ISensorSerialNumberProperty
    {
        public SensorSerialNumberProperty() : base(SensorPropertyType.SerialNumber) { }
    }

    public class SensorFirmwareProperty : SensorProperty<string>, ISensorFirmwareProperty
    {
        public SensorFirmwareProperty() : base(SensorPropertyType.Firmware) { }
    }

    /// <summary>Answers property requests from the properties the driver lists.</summary>
    public abstract class SsiSensorPropertiesBase : ISsiSensorProperties
    {
        public InterfaceType InterfaceType
        {
            get { return InterfaceType.SensorProperties; }
        }

        protected abstract IEnumerable<ISensorProperty> Properties { get; }

        public bool HasProperty(SensorPropertyType type)
        {
            return Find(type) != null;
        }

        /// <summary>The property of the given kind, or the default when the sensor has none.</summary>
        public TProperty GetProperty<TProperty>(SensorPropertyType type) where TProperty : ISensorProperty
        {
            var property = Find(type);
            return property is TProperty ? (TProperty)property : default(TProperty);
        }

        private ISensorProperty Find(SensorPropertyType type)
        {
            return Properties.OfType<SensorProperty>().FirstOrDefault(p => p.Type == type);
        }
    }
}
