/*
 * Names two operations, Load and Save, as enum values.
 */
namespace XNALibrary
{
    public enum Operation
    {
        Load,
        Save
    }
}
