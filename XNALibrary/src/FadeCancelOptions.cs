/*
 * Names three options: Source, Target and Current.
 */
namespace XNALibrary
{
    public enum FadeCancelOptions
    {
        Source,
        Target,
        Current
    }
}
