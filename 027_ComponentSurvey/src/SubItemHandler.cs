/*
 * Declares a callback that receives a single item name string.
 */
namespace Component.Survey
{
    public delegate void SubItemHandler(string name);
}
