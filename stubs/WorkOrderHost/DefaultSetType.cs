// Stand-in for the work-order program's entity type: which default settings of an aircraft are
// asked for (the UAV selector asks for a task's).
namespace Component.UAV.Entity
{
    public enum DefaultSetType
    {
        Task
    }
}
