/*
 * Undo and redo contract; CopyState can also clear the redo stack.
 */
namespace WelnoVex.Flightsim.Scenery
{
    public interface IUndoableObject
    {
        void CopyState(bool clearRedoStack);

        void UndoChanges();

        void RedoChanges();
    }
}
