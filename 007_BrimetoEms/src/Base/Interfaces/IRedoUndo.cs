using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Base.Interfaces
{
    /// <summary>
    /// A list that <see cref="CommandManager"/> edits: both return the index used, or -1 on failure.
    /// </summary>
    [Code(Developers.Peter)]
    public interface IRedoUndo
    {
        int Insert(object obj, int position);
        int Remove(object obj);
    }

    /// <summary>
    /// Carries out or reverts one edit.
    /// </summary>
    public delegate bool ActionDelegate(ActionArgs param);

    /// <summary>
    /// Kinds of edit kept in the undo history.
    /// </summary>
    [Code(Developers.Peter)]
    public enum ActionType
    {
        Add,
        Remove,
        Update
    }
}
