using App.Services.Interface;
using App.Services.Poco;
using App.Services.Utils;
using Brimeto.Ems;
using Brimeto.Ems.Definition;
using Xunit;

namespace Tests
{
    // SurveyOpticalActivity's measurement on one face or both (AtomPositionMethods.MeasureWithFace).
    public partial class OpticalSurveyTests
    {
        // A station at 100 N, 200 E, oriented to grid north, at 20 C and 1013.25 hPa.
        private static OpticalStation Station()
        {
            App.Droid.Utils.PlateauService.opticalAlgorithService = PlatBase.GetService<IOpticalAlgorithmService>();
            var station = new OpticalStation { InstrumentHeight = 0, BacksightAzimuth = 0, station = new PointPoco { North = 100, East = 200, Elevation = 10 } };
            station.Backsight.BacksightPointMeasured = new PointPoco { HA = 0 };
            station.StationCorrections.Temperature = 20;
            station.StationCorrections.Pressure = 101325;
            return station;
        }

        // SurveyOpticalActivity's distance offset: each shot comes with face order Face1ThenF2 and face F1, and is
        // saved as one sighting; no second face is asked for.
        [Fact]
        public void OffsetShot_IsSavedFromItsSingleFace()
        {
            var station = Station();
            PointPoco f1 = null, saved = null;
            int measured = 0, turned = 0;
            App.Droid.Methods.AtomPositionMethods.MeasureWithFace(null, new PointPoco { HA = 90, VA = 90, SD = 10 }, MeasurementType.AnglesAndDistance,
                () => measured++, p => saved = p, FaceOrderSurvey.Face1ThenF2, FaceType.F1, () => turned++, ref f1, 0, 0, station);
            Assert.Equal((0, 0), (measured, turned));
            Assert.Equal(100, saved.North, 6);
            Assert.Equal(210, saved.East, 3);
        }

        // Both faces (the settings' face order): the shot on face 2 is averaged with the face-1 shot, the
        // instrument turns back to face 1, and the mean is saved.
        [Fact]
        public void SecondFaceShot_IsAveragedWithTheFirst()
        {
            var station = Station();
            var f1 = new PointPoco { HA = 90.002, VA = 90, SD = 10 };
            PointPoco saved = null;
            int turned = 0;
            App.Droid.Methods.AtomPositionMethods.MeasureWithFace(null, new PointPoco { HA = 269.998, VA = 270, SD = 10.002 }, MeasurementType.AnglesAndDistance,
                () => { }, p => saved = p, FaceOrderSurvey.F1F2, FaceType.F2, () => turned++, ref f1, 0, 0, station);
            Assert.Equal(1, turned);
            Assert.Equal(90, saved.HA, 6);
            Assert.Equal(10.001, saved.SD, 3);
        }
    }
}
