using Component.UAV;

namespace GISView.Wizard
{
    /// <summary>
    /// The last speed writes of the speed page, for whoever follows them.
    /// </summary>
    public static class StatusDefs
    {
        public static TransactBase WriteQ0Var;

        public static TransactBase WriteQ26Var;
    }
}
