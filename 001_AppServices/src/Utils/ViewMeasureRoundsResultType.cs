/*
 * RoundsResult and Totalstation equal MeasureRounds (0), and MeasureTraverse equals Traverse (1).
 */
namespace App.Services.Utils {
    public enum ViewMeasureRoundsResultType {
        MeasureRounds,
        Traverse,
        RoundsResult = MeasureRounds,
        Totalstation = MeasureRounds,
        MeasureTraverse = Traverse
    }
}
