/*
 * Callback type that receives the project item it concerns.
 */
namespace Component.Survey
{
    public delegate void ItemHandler(PrjItem item);
}
