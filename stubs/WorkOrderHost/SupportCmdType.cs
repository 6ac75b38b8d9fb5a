// Stand-in for the work-order program's entity type: the devices its host may hold a command for
// (TPLink: the battery's power switch).
namespace Component.GIS.Entity
{
    public enum SupportCmdType
    {
        TPLink
    }
}
