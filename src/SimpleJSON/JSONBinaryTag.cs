/*
 * Type byte that each node's Serialize writes first; for example, JSONClass writes Class, 2.
 */
namespace SimpleJSON
{
    public enum JSONBinaryTag
    {
        Array = 1,
        Class = 2,
        Value = 3
    }
}
