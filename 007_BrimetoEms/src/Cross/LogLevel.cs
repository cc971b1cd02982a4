/*
 * Log severities numbered upward from Debug (1) to Fatal (5), then None (6). Each Description
 * holds a one-letter tag, and Critical shares Fatal's value. No member has 0.
 */
namespace Brimeto.Ems.Cross
{
    [Code(Developers.Peter)]
    public enum LogLevel : byte
    {
        [Description("D")]
        Debug = 1,
        
        [Description("I")]
        Info,
        
        [Description("W")]
        Warn,
        
        [Description("E")]
        Error,
        
        [Description("F")]
        Fatal,
        
        [Description("N")]
        None,
        /// <summary>
        /// Critical is the app's name for Fatal.
        /// </summary>
        Critical = Fatal
    }
}
