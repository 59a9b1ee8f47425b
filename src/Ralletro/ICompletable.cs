namespace Ralletro
{
    /// <summary>
    /// Something the visitor can complete once, such as a camera target or a tooltip.
    /// </summary>
    public interface ICompletable
    {
        bool Completed { get; }
        void Complete();
    }
}
