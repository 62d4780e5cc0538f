namespace WelnoVex.Flightsim.Interface
{
    /// <summary>
    /// Defines an interface protocl for undoing or redoing the execution of method calls.
    /// </summary>
    /// <remarks>This became necessary when the Fix! action was undergoing re-engineering to avoid
    /// the problem of "completing the partial misspelled country name" - food for thought!
    /// </remarks>
    public interface IUndoRedo
    {
        /// <summary>
        /// The cascade argument is passed to every step, so related objects can follow the same
        /// operation.
        /// </summary>
        void Do(bool cascade);

        void Undo(bool cascade);

        void Redo(bool cascade);

        /// <summary>
        /// SaveState and RestoreState form a pair around an operation.
        /// </summary>
        void SaveState();

        void RestoreState();
    }
}
