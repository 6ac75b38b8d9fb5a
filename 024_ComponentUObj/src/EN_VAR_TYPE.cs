/*
 * Type of a three-axis object member's value; float is the only kind.
 */
namespace Component.UObj
{
    public enum EN_VAR_TYPE
    {
        Float
    }
}
