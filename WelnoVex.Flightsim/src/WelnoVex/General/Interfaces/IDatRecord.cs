namespace WelnoVex.General.Interfaces
{
    /// <summary>
    /// Marks a record that a data repository holds.
    /// </summary>
    public interface IDatRecord
    {
    }
}
