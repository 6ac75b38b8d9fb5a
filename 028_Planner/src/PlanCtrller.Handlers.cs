using Component.Survey;

namespace Planner
{
    // Shapes of PlanCtrller's handler fields: the same arguments as its events.
    delegate void TargetSelectHandler2(object task, bool showSetting);
    delegate void TargetSelectHandler3(object combine, object task);
    delegate void TargetDeleteHandle(object task, bool showSetting);
    delegate void StartPosHandle(StartPos startPos);
    delegate void ChangeLandPosHandle(object landPos);
    delegate void CloseCutterHandle();
}
