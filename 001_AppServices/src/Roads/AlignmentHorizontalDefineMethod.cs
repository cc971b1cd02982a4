namespace App.Services.Roads {
    /// <summary>
    /// None is the default value 0, so an unset alignment reads as undefined.
    /// </summary>
    public enum AlignmentHorizontalDefineMethod {
        None,
        PI,
        Element
    }
}
