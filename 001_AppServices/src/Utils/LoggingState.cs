/*
 * Holds whether a jxl log is being recorded and the instrument survey type.
 */
namespace App.Services.Utils
{
    public class LoggingState
    {
        /// <summary>
        /// 当前是否记录jxl文件，false表示还未进行测量
        /// </summary>
        public bool IsLogging { set; get; }
        /// <summary>
        /// 仪器类型，此处为全站仪类型、GNSS类型、基站类型等总称
        /// </summary>
        public string SurveyType { set; get; }

    }

}
