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
        // Other names the callers use.
        Face1 = F1,
        Face2 = F2,
        Unknown = None,
        FaceLeft = F1,
        FaceRight = F2,
        FaceNone = None,
        FaceFL = F1,
        FaceFR = F2,
        Normal = F1,
        Inverted = F2,
        F1F2 = 3
    }

}
