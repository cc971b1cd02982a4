namespace Brimeto.Ems.App.SPSM.Droid
{
    /// <summary>
    /// The app's resources under the name the survey menu (SurveyManageActivity) reads them by: the same ids and values as
    /// App.Droid.Resource, whose nested classes this one inherits.
    /// </summary>
    public class Resource : global::App.Droid.Resource
    {
    }
}
