using System;
using System.Collections.Generic;
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Utils;
using Brimeto.Ems;
using Brimeto.Ems.Definition;
using Xunit;

namespace Tests
{
    // Measure rounds, traverse and stakeout on the mock total station, as OpticalSurveyTests sets it up.
    public partial class OpticalSurveyTests
    {
        // Two rounds, each on face 1 then face 2 (the instrument turned by ChangeFaceAsync): the face-2 reading is
        // the face-1 one turned by 180 degrees, so by hand the 2C is near 0 and the mean is the face-1 reading.
        [Fact]
        public void TwoRoundsOnBothFaces_Give2CNearZeroAndTheMeanOfTheFace1Readings()
        {
            var survey = ConnectTotalStation();
            var algorithm = PlatBase.GetService<IOpticalAlgorithmService>();
            var measure = new OpticalMeasureParam { MeasurementType = MeasurementType.AnglesAndDistance };
            List<double> f1 = new List<double>(), f2 = new List<double>();
            for (int round = 0; round < 2; round++)
            {
                f1.Add(Done(survey.MeasureAsync(measure)).HA);
                Assert.Equal(ReturnCode.Success, Done(survey.ChangeFaceAsync()));
                var onFace2 = Done(survey.MeasureAsync(measure));
                Assert.Equal(FaceType.F2, algorithm.GetFace(onFace2.VA));
                f2.Add(onFace2.HA);
                Assert.Equal(ReturnCode.Success, Done(survey.ChangeFaceAsync()));

                // A circle reading, as an instrument gives it.
                Assert.InRange(f1[round], 0, 360);
                Assert.InRange(algorithm.Calc2C(algorithm.TransformHAF2ToHAF1(f2[round]), f1[round]), 0, 0.001);
            }
            var mean = algorithm.CalcHAF1F2MultipleRounds(f1, f2);
            Assert.InRange(Math.IEEERemainder(mean - f1[0], 360), -0.001, 0.001);
        }

        // The traverse's default rounds settings (SurveyService.CreateTraverseSettings) measure on face 1 only, the
        // order the rounds screen calls Face1ThenF2: TraverseActivity's rounds step through it (as Face1) from the
        // backsight to the foresight.
        [Fact]
        public void TraverseDefaultRoundsSettings_AreAnOrderTheTraverseMeasures()
        {
            var settings = PlatBase.GetService<IAtomSurveyService>().GetTraverseSettings().MeasRoundsSettings;
            Assert.Equal(FaceOrderMeasureRounds.Face1, settings.FaceOrder);
        }
    }
}
