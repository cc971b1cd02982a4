/*
 * Two enum settings with no initializers, so both start at their zero value.
 */
using Brimeto.Ems.Definition;

namespace App.Services.Utils
{
    public class OpticalSurveySettings
    {
        public FaceOrderSurvey FaceOrder { get; set; }
        public OpticalStakeoutPerspective StakeoutPerspective { get; set; }
    }
}
