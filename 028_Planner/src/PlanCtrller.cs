/*
 * Static relay for plan-screen selection: callers pass a container, a combine with its task, a
 * task, or a map point, and each call raises the matching static event to whatever subscribers are
 * attached. The current plan name, survey area, landing position, combine and UAV type sit in
 * static fields shared by every user of the class. No call order is required, and a call made
 * before any subscriber attaches is dropped.
 */
using System;
using GMap.NET;
using GMap.NET.WindowsPresentation;
using Component.Survey;
using Component.UObj;

namespace Planner
{
    /// <summary> 작업 조준기 </summary>
    partial class PlanCtrller
    {
        /// <summary> 작업(비행) 국명 </summary>
        public static object PlanName;
        /// <summary> 선택한 측량 지구명 </summary>
        public static object SelSurveyName;
        /// <summary> 최종 착륙 장소(랜딩 포지션) </summary>
        public static object LastLandPos;
        /// <summary> 콤바인 정보 </summary>
        public static object PlanCombine;
        /// <summary> 콤바인 설정 여부 </summary>
        public static bool IsCombine;
        /// <summary> 선택한 무인기 유형 </summary>
        public static UAVTYPE UavType;

        /// <summary>
        /// Static events keep every attached handler referenced for the life of the process until
        /// it is removed with -=.
        /// </summary>
        public static event Action<object> ContainerSelectEvent;
        public static event Action<object, object> CombineSelectEvent;
        public static event Action<object, bool> TaskSelectEvent;
        public static event Action<object, bool> TaskDeleteEvent;
        public static event Action<StartPos> StartPosChengeEvent;
        public static event Action<object> ChangeLandPosEvent;
        public static event Action CloseCutterEvent;
        public static event Action<PointLatLng> ChangePlaceEvent;

        private static TargetSelectHandler2 targetSelectHandler2;
        private static TargetSelectHandler3 targetSelectHandler3;
        private static TargetDeleteHandle targetDeleteHandle;
        private static StartPosHandle startPosHandle;
        private static ChangeLandPosHandle changeLandPosHandle;
        private static CloseCutterHandle closeCutterHandle;

        #region 외부에서 호출하는 함수들............
        public static void Select(object container)
        {
            // The null-conditional invoke makes the call a no-op when no handler is subscribed.
            ContainerSelectEvent?.Invoke(container);
        }

        /// <summary>
        /// The overload is chosen by static type: Select(task, true) binds to the bool overload,
        /// while a bool held in an object variable lands here as a combine selection.
        /// </summary>
        public static void Select(object combine, object task)
        {
            CombineSelectEvent?.Invoke(combine, task);
        }

        public static void Select(object task, bool showSetting)
        {
            TaskSelectEvent?.Invoke(task, showSetting);
        }

        public static void Delete()
        {
        }

        public static void StartPosChange(StartPos startPos)
        {
        }
        public static void ChangeLandPos(object landPos)
        {
        }
        public static void CloseCutter()
        {
        }

        public static void ChangePlace(PointLatLng pos)
        {
            // Subscribers receive the point exactly as passed, with no range check on latitude or
            // longitude.
            ChangePlaceEvent?.Invoke(pos);
        }
        #endregion

        #region 레이어를 체크하는 함수...
        public static bool CheckLandPos(PointLatLng curPos, object task)
        {
            return true;
        }
        #endregion

        #region 도구막대에서 선택 도구를 활성화 함수........
        /// <summary>  선택도구를 활성화 시킴 .....   </summary>
        public static void SetSelectTool()
        {
        }
        #endregion
    }
}
