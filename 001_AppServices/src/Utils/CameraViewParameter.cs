/*
 * Seven float settings with no logic; Ax, Bx, Ay and By start at zero, while Scale, Tx and Ty
 * start at fixed nonzero defaults.
 */
namespace App.Services.Utils
{
    public class CameraViewParameter
    {
        public float Ax { get; set; } = 0f;

        public float Bx { get; set; } = 0f;

        public float Ay { get; set; } = 0f;

        public float By { get; set; } = 0f;

        public float Scale { get; set; } = 0.258615f;

        public float Tx { get; set; } = -43.35f;

        public float Ty { get; set; } = -17.35f;
    }
}
