namespace Brimeto.Ems.Definition
{
    /// <summary>
    /// Face type for a theodollite.
    /// </summary>
    public enum FaceType
    {
        /// <summary>
        /// First face.
        /// </summary>
        F1,
        /// <summary>
        /// Second face.
        /// </summary>
        F2,
        /// <summary>
        /// No face.
        /// </summary>
        None,
        // Other names the callers use. The two-face measurement (002 MeasureWithFace) takes the
        // first face as FaceNone (none measured yet) and the second as FaceFL.
        Face1 = F1,
        Face2 = F2,
        Unknown = None,
        FaceLeft = F1,
        FaceRight = F2,
        FaceNone = F1,
        FaceFL = F2,
        FaceFR = F2,
        Normal = F1,
        Inverted = F2,
        F1F2 = 3
    }

}
