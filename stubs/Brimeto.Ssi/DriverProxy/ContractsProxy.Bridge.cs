// Stand-in for the instrument maker's contracts-proxy bridge (namespace Brimeto.ContractsProxy.Bridge),
// through which the vision proxy (028) reaches the SDK's mapping table and reads the native camera
// contract properties. Each property keeps the values it read from its native proxy until
// UpdateFromProxy reads them again.
using System;
using System.Linq;
using Brimeto.Contracts.SpatialImaging;
using Brimeto.ContractsProxy.Contracts;

namespace Brimeto.ContractsProxy.Bridge
{
    /// <summary>The SDK's two-way mapping between a portable value and its native proxy value.</summary>
    public abstract class MappingTable<TMap, TKey, TValue> : Brimeto.Ssi.DriverCommon.MappingTable<TMap, TKey, TValue>
        where TMap : MappingTable<TMap, TKey, TValue>, new()
    {
    }

    /// <summary>A contract property whose values the native proxy hands out by index.</summary>
    public abstract class IndexedContractProperty<T>
    {
        private readonly Func<int, T> read;
        private readonly int count;

        protected IndexedContractProperty(Func<int, T> read, int count)
        {
            this.read = read;
            this.count = count;
            UpdateFromProxy();
        }

        protected T[] Values { get; private set; }

        public virtual void UpdateFromProxy()
        {
            Values = Enumerable.Range(0, count).Select(read).ToArray();
        }
    }

    /// <summary>The camera's pixel size.</summary>
    public class CameraProperty
    {
        private readonly CameraPropertyProxy proxy;

        public CameraProperty(CameraPropertyProxy proxy)
        {
            this.proxy = proxy;
            UpdateFromProxy();
        }

        public double PixelSize { get; private set; }

        public void UpdateFromProxy()
        {
            PixelSize = proxy.getPixelSize();
        }
    }

    /// <summary>The camera's position and rotation relative to the telescope.</summary>
    public class ExtrinsicCameraRelativeToTelescopeProperty : IndexedContractProperty<double>
    {
        public ExtrinsicCameraRelativeToTelescopeProperty(ExtrinsicCameraRelativeToTelescopePropertyProxy proxy) : base(proxy.getValue, 6)
        {
        }

        public double CameraPositionX { get { return Values[0]; } }

        public double CameraPositionY { get { return Values[1]; } }

        public double CameraPositionZ { get { return Values[2]; } }

        public double CameraRotationX { get { return Values[3]; } }

        public double CameraRotationY { get { return Values[4]; } }

        public double CameraRotationZ { get { return Values[5]; } }
    }

    /// <summary>The telescope's position and rotation relative to the instrument.</summary>
    public class ExtrinsicTelescopeRelativeToInstrumentProperty : IndexedContractProperty<double>
    {
        public ExtrinsicTelescopeRelativeToInstrumentProperty(ExtrinsicTelescopeRelativeToInstrumentPropertyProxy proxy) : base(proxy.getValue, 6)
        {
        }

        public double PositionX { get { return Values[0]; } }

        public double PositionY { get { return Values[1]; } }

        public double PositionZ { get { return Values[2]; } }

        public double RotationX { get { return Values[3]; } }

        public double RotationY { get { return Values[4]; } }

        public double RotationZ { get { return Values[5]; } }
    }

    /// <summary>The intrinsic calibration: sensor size, principal distance and principal point in pixels.</summary>
    public class IntrinsicProperty
    {
        private readonly IntrinsicPropertyProxy proxy;

        public IntrinsicProperty(IntrinsicPropertyProxy proxy)
        {
            this.proxy = proxy;
            UpdateFromProxy();
        }

        public int WidthInPixel { get; private set; }

        public int HeightInPixel { get; private set; }

        public double PrincipalDistanceInPixel { get; private set; }

        public double PrincipalPointColumnInPixel { get; private set; }

        public double PrincipalPointRowInPixel { get; private set; }

        public void UpdateFromProxy()
        {
            WidthInPixel = proxy.getWidthInPixel();
            HeightInPixel = proxy.getHeightInPixel();
            PrincipalDistanceInPixel = proxy.getPrincipalDistanceInPixel();
            PrincipalPointColumnInPixel = proxy.getPrincipalPointColumnInPixel();
            PrincipalPointRowInPixel = proxy.getPrincipalPointRowInPixel();
        }
    }

    /// <summary>The lens type, angular magnification and distortion coefficients.</summary>
    public class IntrinsicDistortionProperty : IndexedContractProperty<double>
    {
        private readonly IntrinsicDistortionPropertyProxy proxy;

        public IntrinsicDistortionProperty(IntrinsicDistortionPropertyProxy proxy) : base(proxy.getValue, 7)
        {
            this.proxy = proxy;
            Lens = proxy.getLens();
        }

        public LensType Lens { get; private set; }

        public double AngularMagnification { get { return Values[0]; } }

        public double Symmetric2 { get { return Values[1]; } }

        public double Symmetric4 { get { return Values[2]; } }

        public double Symmetric6 { get { return Values[3]; } }

        public double Symmetric8 { get { return Values[4]; } }

        public double AsymmetricRow { get { return Values[5]; } }

        public double AsymmetricCol { get { return Values[6]; } }

        public override void UpdateFromProxy()
        {
            base.UpdateFromProxy();
            if (proxy != null)
                Lens = proxy.getLens();
        }
    }

    /// <summary>The image size and the window on the sensor it was taken from, in pixels.</summary>
    public class ImageProperty : IndexedContractProperty<int>
    {
        public ImageProperty(ImagePropertyProxy proxy) : base(proxy.getValue, 6)
        {
        }

        public int ImageWidth { get { return Values[0]; } }

        public int ImageHeight { get { return Values[1]; } }

        public int SourceColumnInPixel { get { return Values[2]; } }

        public int SourceRowInPixel { get { return Values[3]; } }

        public int SourceWidthInPixel { get { return Values[4]; } }

        public int SourceHeightInPixel { get { return Values[5]; } }
    }
}
