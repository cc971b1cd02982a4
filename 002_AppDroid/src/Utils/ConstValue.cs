namespace App.Droid.Utils
{
    /// <summary>
    /// At density 1.5 one dp is 1.5 px, and at 3 it is 3 px, so a 40 dp item spans 60 px and 120
    /// px. The XXX to CCC tokens are three-letter placeholders, so any text that contains those
    /// letters naturally would match them as well. Each character of InvalidCharInFileName is a
    /// separate forbidden character, and both slash kinds, the double quote and the apostrophe are
    /// included.
    /// </summary>
    public class ConstValue
    {
        /// <summary>
        /// 低分辨率的显示密度
        /// </summary>
        public static readonly double lowDisplayDensity = 1.5;
        /// <summary>
        /// 高分辨率的显示密度
        /// </summary>
        public static readonly double highDisplayDensity = 3d;

        /// <summary>
        /// 向前跳转的键
        /// </summary>
        public static readonly string NavToKey = "NavToKey";
        /// <summary>
        /// 返回的键
        /// </summary>
        public static readonly string NavBackKey = "NavBackKey";

        /// <summary>
        /// 替换英文方向指北上面的X
        /// </summary>
        public static readonly string StringReplaceX = "XXX";

        /// <summary>
        /// 替换英文方向指北上面的Y
        /// </summary>
        public static readonly string StringReplaceY = "YYY";

        /// <summary>
        /// 替换英文方向指北上面的Z
        /// </summary>
        public static readonly string StringReplaceZ = "ZZZ";

        /// <summary>
        /// 替换英文方向指北上面的A
        /// </summary>
        public static readonly string StringReplaceA = "AAA";

        /// <summary>
        /// 替换英文方向指北上面的B
        /// </summary>
        public static readonly string StringReplaceB = "BBB";

        /// <summary>
        /// 替换英文方向指北上面的C
        /// </summary>
        public static readonly string StringReplaceC = "CCC";

        /// <summary>
        /// 文件名中无效的字符
        /// </summary>
        public static readonly string InvalidCharInFileName = "|\\?*<\":>+[]/'";

        /// <summary>
        /// The value is "ReadOnly" with a capital O; comparisons use this text, not the field name.
        /// </summary>
        public static readonly string Readonly = "ReadOnly";
    }
}
