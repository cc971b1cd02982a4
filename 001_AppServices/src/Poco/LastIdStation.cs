/*
 * Pairs an id with a station value; Id starts at -1 until assigned.
 */
namespace App.Services.Poco
{
    public class LastIdStation
    {
        public int Id { get; set; } = -1;

        public double Station { get; set; }
    }
}
