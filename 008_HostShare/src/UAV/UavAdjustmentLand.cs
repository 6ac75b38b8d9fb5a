/*
 * Tracks a six-direction displacement count for manual landing adjustment of a UAV, sends joystick
 * direction bytes over a TPLink, and reports changes through two events. The constructor stores
 * the link and subscribes to connection-list changes. Each change re-attaches one PropertyChanged
 * handler per UAV; that handler raises PauseLandChage when a distance-to-home value differs from
 * DisUp by more than 0.2. SetJoy sends the direction byte and, when DisChange has subscribers,
 * queues a one-shot timer. The timer moves the six Dis counters by one step and raises DisChange
 * with all of them, so the counters are changed on thread-pool threads.
 */
using Component.UAV;
using HostShare.Service;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using static HostShare.UAV.UavAdjustmentLand;

namespace HostShare.UAV
{
    public partial class UavAdjustmentLand
    {
        /// <summary>
        /// The UAV whose distance-to-home change last got past the 0.2 filter.
        /// </summary>
        private Component.UAV.UAVItem _mAttachUav;
        /// <summary>
        /// Remembers the handler attached to each UAV so it can be detached on the next
        /// connection-list change; without this, a UAV that stays connected would collect one more
        /// handler per change.
        /// </summary>
        private readonly Dictionary<Component.UAV.UAVItem, System.ComponentModel.PropertyChangedEventHandler> _mUavHandlers = new Dictionary<Component.UAV.UAVItem, System.ComponentModel.PropertyChangedEventHandler>();
        public event DisChangeHandle DisChange;
        public event PauseLandChageHandle PauseLandChage;
        /// <summary>
        /// The Dis values start at 0 and are changed only by AccountDis, always by whole steps of
        /// 1.
        /// </summary>
        public float DisNorth { get; private set; }
        public float DisSouth { get; private set; }
        public float DisWest { get; private set; }
        public float DisEast { get; private set; }
        public float DisUp { get; private set; }
        public float DisDown { get; private set; }
        /// <summary>
        /// Starts true and changes only through PauseLand.
        /// </summary>
        public bool IsPauseLand { get; private set; } = true;

        //遙控器對時
        private Component.TPLinkNS.TPLink _mTpLink;
        private DateTime mTimestamp;

        /// <summary>
        /// The link is stored before subscribing because every later connection-list change reads
        /// its UAV list.
        /// </summary>
        public UavAdjustmentLand(Component.TPLinkNS.TPLink tPLink)
        {
            _mTpLink = tPLink;


            AttachUav();
        }

        private void AttachUav()
        {
            // The handler is an anonymous lambda, so this subscription cannot be removed
            // afterwards. The UAV list comes from _mTpLink, not from the event argument.
            UavEvent.FireConnectionListChanged += (link) =>
            {
                // Every old handler is detached before clearing, so a UAV still in the list ends
                // up with exactly one handler.
                foreach (var old in _mUavHandlers)
                    old.Key.PropertyChanged -= old.Value;
                _mUavHandlers.Clear();
                // Copying into a new list means later changes to the link's collection do not
                // affect this loop.
                var items = new List<Component.UAV.UAVItem>(_mTpLink.Uavtems);
                foreach (var it in items)
                {
                    var attachUav = it;
                    System.ComponentModel.PropertyChangedEventHandler handler = (sender, e) =>
                    {
                        // Filters on the UAV's own property-type field, not on e.PropertyName;
                        // every other kind of change is ignored.
                        if (MavlinkTypeEnum.PROPERTY_DISTANCE_TO_HOME == it._PropertyType)
                        {
                            // For example, with DisUp 0, a distance of 0.15 differs by 0.15 and is
                            // ignored; a distance of 0.3 passes.
                            var isLowErr = Math.Abs(DisUp - it.PropertyDistanceToHome) <= 0.2;//差0.2內是為高度合理值
                            if (isLowErr)
                                return;

                            _mAttachUav = attachUav;
                            // This raises PauseLandChage with the name "DisUp"; DisUp itself is
                            // not modified here.
                            OnPropertyChanged("DisUp");
                        }
                    };
                    attachUav.PropertyChanged += handler;
                    _mUavHandlers[attachUav] = handler;
                }
            };
        }

        /// <summary>
        /// Despite the name, this raises PauseLandChage, not
        /// INotifyPropertyChanged.PropertyChanged.
        /// </summary>
        private void OnPropertyChanged(string name)
            => PauseLandChage?.Invoke(this, name);

        /// <summary>
        /// Needs at least six comma-separated fields and ignores field 0. For "x,1,2,3,4,5" it
        /// returns [3,4,1,2,5]. A non-numeric field makes Convert.ToInt32 throw, and fewer than six
        /// fields throws an index exception.
        /// </summary>
        private List<int> AnalysisDis(string msg)
        {
            var arr = msg.Split(',');
            return new List<int>()
            {
                Convert.ToInt32(arr[3])
               ,Convert.ToInt32(arr[4])
               ,Convert.ToInt32(arr[1])
               ,Convert.ToInt32(arr[2])
               ,Convert.ToInt32(arr[5])
            };
        }

        /// <summary>
        /// Every call is logged, but only the flag is updated; no event is raised.
        /// </summary>
        public void PauseLand(bool isPause)
        {
            LogHelper.WriteLog(LogHelper.LogType.Error, $"Sdk暫停降落{ isPause }");
            if (isPause != IsPauseLand)
            {
                IsPauseLand = isPause;
            }
        }

        /// <summary>
        /// Up is dropped entirely, with no byte sent and nothing counted, once DisUp exceeds 0.5.
        /// Because the counters move in whole steps, that means once DisUp is 1 or more.
        /// </summary>
        public void SetJoy(AdjustmentCtrlType type)
        {
            if (type == AdjustmentCtrlType.Up && DisUp > 0.5) return;

            var bt = JoyType2Byte(type);
            // Each call sends exactly one direction byte over the link.
            _mTpLink.SendDataAP(0x01, new byte[] { bt }, 1);

            // Counting happens only when DisChange has a subscriber, so without one the Dis values
            // never change.
            if (DisChange != null)
                AccountDis(type);
        }

        /// <summary>
        /// 方向轉換
        /// </summary>
        public byte JoyType2Byte(AdjustmentCtrlType type)
        {
            Byte bt = 0x00;
            switch (type)
            {
                case AdjustmentCtrlType.Idle:
                    {
                        bt = 0x01;
                        break;
                    }
                case AdjustmentCtrlType.Up:
                    {
                        bt = 0x02;
                        break;
                    }
                case AdjustmentCtrlType.Down:
                    {
                        bt = 0x04;
                        break;
                    }
                case AdjustmentCtrlType.East:
                    {
                        bt = 0x10;
                        break;
                    }
                case AdjustmentCtrlType.West:
                    {
                        bt = 0x20;
                        break;
                    }
                case AdjustmentCtrlType.South:
                    {
                        bt = 0x40;
                        break;
                    }
                case AdjustmentCtrlType.North:
                    {
                        bt = 0x80;
                        break;
                    }
            }
            return bt;
        }

        /// <summary>
        /// Writes every value on its own line in a single Info entry; an empty list logs an empty
        /// message.
        /// </summary>
        private void LoggingDisData(List<int> displacement)
        {
            var msg = "";
            var msgArr = new string[displacement.Count];
            for (int i = 0; i < displacement.Count; i++)
            {
                msgArr[i] = displacement[i].ToString();
            }
            msg = string.Join("\r\n", msgArr);
            LogHelper.WriteLog(LogHelper.LogType.Info, msg);
        }

        /// <summary>
        /// Due time 0 with an infinite period makes the callback run once, as soon as possible, on
        /// a thread-pool thread. Callbacks from quick successive SetJoy calls may therefore run in
        /// any order.
        /// </summary>
        private void AccountDis(AdjustmentCtrlType type)
        {
            // t is declared first so the callback can capture and dispose it. The null check
            // matters because with due time 0 the callback can start before the assignment
            // completes.
            System.Threading.Timer t = null;

            t = new System.Threading.Timer(x =>
              {
                  switch (type)
                  {
                      // Idle changes no counter but still raises DisChange below.
                      case AdjustmentCtrlType.Idle:
                          break;
                      // If both Up and Down are positive, Down drops by 1 when Down ≥ Up,
                      // otherwise Up gains 1 (Up=2, Down=3 gives Down=2). If neither is positive
                      // or they are equal, the larger of West/East gains 1, West on a tie.
                      // Otherwise Up gains 1 (Down=2, Up=0 gives Up=1).
                      case AdjustmentCtrlType.Up:
                          {
                              //如果無人機有下降就把下降扣掉以及把下降多的加上上升的總和地為上升
                              if (DisDown > 0 && DisUp > 0)
                              {
                                  if (DisDown >= DisUp)
                                      DisDown -= 1;
                                  else if (DisUp >= DisDown)
                                      DisUp += 1;
                              }
                              //第一次上升數值為0,或是遙控器搖桿在校正所以會傳上升下降剛好抵消
                              else if ((!(DisUp > 0) && !(DisDown > 0)) || DisUp == DisDown)
                              {
                                  if (DisWest >= DisEast)
                                      DisWest += 1;
                                  else if (DisEast >= DisWest)
                                      DisEast += 1;
                              }
                              else
                                  DisUp += 1;
                              break;
                          }
                      // Mirror of Up: with both positive, Up drops by 1 when Up ≥ Down, otherwise
                      // Down gains 1. If neither is positive or they are equal, the larger of
                      // East/West gains 1, East on a tie. Otherwise Down gains 1.
                      case AdjustmentCtrlType.Down:
                          {
                              //如果無人機有上升就把上升扣掉以及把上升多的加下降的總和地為下降
                              if (DisDown > 0 && DisUp > 0)
                              {
                                  if (DisUp >= DisDown)
                                      DisUp -= 1;
                                  else if (DisDown >= DisUp)
                                      DisDown += 1;
                              }
                              //第一次下降數值為0,或是遙控器搖桿在校正所以會傳上升下降剛好抵消
                              else if ((!(DisUp > 0) && !(DisDown > 0)) || DisUp == DisDown)
                              {
                                  if (DisEast >= DisWest)
                                      DisEast += 1;
                                  else if (DisWest >= DisEast)
                                      DisWest += 1;
                              }
                              else
                                  DisDown += 1;
                              break;
                          }
                      // Tests the North/South pair. With both positive, North drops by 1 when
                      // North ≥ South, otherwise South gains 1. If neither is positive or they are
                      // equal, the larger of West/East gains 1, West on a tie. Otherwise East
                      // gains 1.
                      case AdjustmentCtrlType.East:
                          {
                              //如果無人機有北邊就把北邊扣掉以及把北邊多的加上東邊的總和等為北側
                              if (DisNorth > 0 && DisSouth > 0)
                              {
                                  if (DisNorth >= DisSouth)
                                      DisNorth -= 1;
                                  else if (DisSouth >= DisNorth)
                                      DisSouth += 1;
                              }
                              //第一次上升數值為0,或是遙控器搖桿在校正所以會傳上升下降剛好抵消
                              else if ((!(DisNorth > 0) && !(DisSouth > 0)) || DisNorth == DisSouth)
                              {
                                  if (DisWest >= DisEast)
                                      DisWest += 1;
                                  else if (DisEast >= DisWest)
                                      DisEast += 1;
                              }
                              else
                                  DisEast += 1;
                              break;
                          }
                      // With North and South both positive, South drops by 1 when South ≥ North,
                      // otherwise North gains 1. If neither is positive or they are equal, the
                      // larger of East/West gains 1, East on a tie. Otherwise West gains 1.
                      case AdjustmentCtrlType.West:
                          {
                              //如果無人機有南邊就把南邊扣掉以及把南邊多的加上西邊的總和等為南側
                              if (DisNorth > 0 && DisSouth > 0)
                              {
                                  if (DisSouth >= DisNorth)
                                      DisSouth -= 1;
                                  else if (DisNorth >= DisSouth)
                                      DisNorth += 1;
                              }
                              //第一次上升數值為0,或是遙控器搖桿在校正所以會傳上升下降剛好抵消
                              else if ((!(DisNorth > 0) && !(DisSouth > 0)) || DisNorth == DisSouth)
                              {
                                  if (DisEast >= DisWest)
                                      DisEast += 1;
                                  else if (DisWest >= DisEast)
                                      DisWest += 1;
                              }
                              else
                                  DisWest += 1;
                              break;
                          }
                      // Tests the East/West pair. With both positive, West drops by 1 when West ≥
                      // East, otherwise East gains 1. If neither is positive or they are equal,
                      // the smaller of North/South gains 1, North on a tie (South=3, North=1 gives
                      // North=2). Otherwise South gains 1.
                      case AdjustmentCtrlType.South:
                          {
                              //如果無人機有東邊就把東邊扣掉以及把西邊多的加上南邊的總和等為東側
                              if (DisEast > 0 && DisWest > 0)
                              {
                                  if (DisWest >= DisEast)
                                      DisWest -= 1;
                                  else if (DisEast >= DisWest)
                                      DisEast += 1;
                              }
                              //第一次上升數值為0,或是遙控器搖桿在校正所以會傳上升下降剛好抵消
                              else if ((!(DisEast > 0) && !(DisWest > 0)) || DisEast == DisWest)
                              {
                                  if (DisSouth >= DisNorth)
                                      DisNorth += 1;
                                  else if (DisNorth >= DisSouth)
                                      DisSouth += 1;
                              }
                              else
                                  DisSouth += 1;
                              break;
                          }
                      // With East and West both positive, East drops by 1 when East ≥ West,
                      // otherwise West gains 1. If neither is positive or they are equal, the
                      // smaller of North/South gains 1, North on a tie. Otherwise North gains 1.
                      case AdjustmentCtrlType.North:
                          {
                              //如果無人機有西邊就把西邊扣掉以及把東邊多的加上北邊的總和等為西側
                              if (DisEast > 0 && DisWest > 0)
                              {
                                  if (DisEast >= DisWest)
                                      DisEast -= 1;
                                  else if (DisWest >= DisEast)
                                      DisWest += 1;
                              }
                              //第一次上升數值為0,或是遙控器搖桿在校正所以會傳上升下降剛好抵消
                              else if ((!(DisEast > 0) && !(DisWest > 0)) || DisEast == DisWest)
                              {
                                  if (DisSouth >= DisNorth)
                                      DisNorth += 1;
                                  else if (DisNorth >= DisSouth)
                                      DisSouth += 1;
                              }
                              else
                                  DisNorth += 1;

                              break;
                          }
                      default:
                          break;
                  }
                  // Runs on the timer's thread-pool thread and passes all six current values, even
                  // for Idle.
                  DisChange?.Invoke(this, new DisValueArgs()
                  {
                      UpDis = DisUp,
                      DownDis = DisDown,
                      WestDis = DisWest,
                      EastDis = DisEast,
                      NorthDis = DisNorth,
                      SouthDis = DisSouth
                  });
                  // Disposing after the event releases each call's timer once its single run is
                  // done.
                  t?.Dispose();
              }, null, 0, System.Threading.Timeout.Infinite);
        }
    }
}
