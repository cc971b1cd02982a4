namespace App.Services.Utils
{
    public class JxlExportInfo
    {
        /// <summary>
        /// 作业名称
        /// </summary>
        public string JobName { get; set; }
        /// <summary>
        ///  生产商产品序列号
        /// </summary>
        public string ProductName { get; set; }
        /// <summary>
        ///  生产商产品版本详细型号
        /// </summary>
        public string ProductVersion { get; set; }
        /// <summary>
        ///  时区名称
        /// </summary>
        public string TimeZoneName { get; set; }
        /// <summary>
        ///  jxl文件对应的与世界时之间的差距
        /// </summary>
        public int TimeZoneHoursToUTC { get; set; }
        /// <summary>
        /// 使用的纯crs Id，未选择作业crs或工程默认crs则-1
        /// </summary>
        public int crsId { get; set; }
        /// <summary>
        /// 使用的工程默认crs Id，若当前作业crs与工程crs实际相同，jxl所有坐标按照工程crs导出，属性取纯crs属性
        /// </summary>
        public int crsDefaultId { get; set; }
        /// <summary>
        /// 需要导出的数据集列表Ids
        /// </summary>
        public int[] DatasetIds { get; set; }
        /// <summary>
        /// 只包含以grid平面坐标为输入但输出grid的方位角的数据集
        /// </summary>
        public bool IsSouthAzimuthGridOnly { get; set; }
        /// <summary>
        /// 坐标系统类型（地理、地心等等）
        /// </summary>
        public Brimeto.Ems.Definition.CoordinateSystemType CoordinateSystemType { get; set; }
        /// <summary>
        /// 投影转换的文件存放位置
        /// </summary>
        public string RtdFileName { set; get; }
    }
}
