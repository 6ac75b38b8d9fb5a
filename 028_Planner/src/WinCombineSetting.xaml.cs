/*
 * Edits one route set: its name and the ordered list of PlanTask entries it groups, kept in
 * Welkin.PlanDb. Render must run first, since name edits write straight into the PlanCombine field
 * it sets. Typed characters are filtered through CombineRule, the move buttons reorder ListTask,
 * and Confirm validates the set and writes it back with GroupIds taken from the list order.
 * CheckVoyage compares altitudes where each task hands over to the next. The two flags
 * _mCreateMode and _mIsChanged decide whether Confirm runs its checks, allots an Id and saves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Component.GIS;
using Component.Survey;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using MahApps.Metro.Controls;

namespace Planner
{
    public partial class WinCombineSetting : MetroWindow
    {
        /// <summary>
        /// Holds the set being edited; Render assigns it, and both OnNameChanged and Confirm write
        /// into it.
        /// </summary>
        public PlanCombine PlanCombine;
        private readonly List<string> _mSortItems;

        /// <summary>
        /// Fixed at construction; when true, Confirm always runs its checks and gives the set a new
        /// Id.
        /// </summary>
        private readonly bool _mCreateMode;

        private bool _mIsChanged;

        public WinCombineSetting(bool createMode)
        {
            _mCreateMode = createMode;
            InitializeComponent();

            _mSortItems = new List<string>
            {
                "无", "飞行距离",
                "数据采集点数", "预估数据量", "预估耗时"
            };
        }

        public void Render(PlanCombine pc)
        {
            // Must come before the next line, because setting Text raises OnNameChanged, which
            // writes PlanCombine.Name.
            PlanCombine = pc;
            TextName.Text = pc.Name;
            // Clears the flag that the TextChanged raised by the line above may set in edit mode,
            // so opening a set does not count as a rename.
            _mIsChanged = false;


            // Tasks appear in the order stored in GroupIds; ids with no matching group are dropped.
            var vs = Welkin.PlanDb.TaskGroup.Where(e => pc.GroupIds.Contains(e.Value.Name)).Select(e => e.Value)
                .OrderBy(t => Array.IndexOf(pc.GroupIds, t.Name));



            ListTask.Items.Clear();
            foreach (var task in vs)
                ListTask.Items.Add(task);
            TextName.Focus();
        }

        private void OnNameChanged(object sender, TextChangedEventArgs e)
        {
            // In edit mode any name edit sets the flag, so Confirm then runs the name-clash check
            // against the other sets and stores the set again under its Id with Save.
            _mIsChanged = !_mCreateMode;
            // Clearing the box calls Confirm, which only shows the empty-name tip and returns.
            if (TextName.Text.Length == 0)
                Confirm();
            else
            {
                // Only the last character is tested, which covers typing one key at a time at the
                // end.
                string len = TextName.Text.Substring(TextName.Text.Length - 1, 1);
                if (string.IsNullOrEmpty(len))
                    return;

                bool match = CombineRule.IsNameChar(len);
                if (!match)
                {
                    string text = TextName.Text.Substring(0, TextName.Text.Length - 1);
                    // Assigning Text raises this handler again with the shortened text.
                    TextName.Text = text;
                    TextName.CaretIndex = text.Length;
                }
                else
                {
                    PlanCombine.Name = TextName.Text;
                }
            }
        }

        private void OnBtnClick(object sender, RoutedEventArgs e)
        {
            // One handler serves every button and picks the action by comparing sender with each
            // button.
            if (sender.Equals(BtnMoveTop)) MoveTop();
            else if (sender.Equals(BtnMoveUp)) MoveUp();
            else if (sender.Equals(BtnMoveDown)) MoveDown();
            else if (sender.Equals(BtnMoveBottom)) MoveBottom();
            else if (sender.Equals(BtnConfirm)) Confirm();
            else if (sender.Equals(BtnCheck)) CheckVoyage();
        }

        private void Confirm()
        {

            if (String.IsNullOrEmpty(TextName.Text))
            {
                ToolTips.Helper.ShowTips("航线集名称不能为空！", TextName);
                return;
            }

            if (_mCreateMode || _mIsChanged)
            {
                // Excluding PlanCombine itself lets a set keep its own name without counting as a
                // clash.
                var combine = Welkin.PlanDb.PlanCombine.Where(e => e.Value.Name == TextName.Text && e.Value != PlanCombine).Select(e => e.Key).ToList();
                if (combine.Count > 0)
                {
                    ToolTips.Helper.ShowTips($"名称为《{TextName.Text}》的航线集已存在，请修改名称！", TextName);
                    return;
                }


                var taskNames = ListTask.Items;
                var names = taskNames.Cast<PlanTask>().Select(e => e.Name).ToList();
                // Tasks are compared by Name, the same value stored in GroupIds.
                if (names.Distinct().Count() != names.Count)
                {
                    WindowMessage.ShowMessage("提示", "添加的任务重复！");
                    return;
                }

                if (names.Count == 0)
                {
                    WindowMessage.ShowMessage("提示", "当前为空，请至少包含一个任务！");
                    return;
                }

                PlanCombine.Name = TextName.Text;
                PlanCombine.GroupIds = names.ToArray();

                // A new set takes the largest key plus one, or 0 for an empty store; keys {0, 3, 7}
                // give 8. A renamed set keeps its Id and replaces its entry.
                if (_mCreateMode)
                    PlanCombine.Id = Welkin.PlanDb.PlanCombine.Count > 0 ? Welkin.PlanDb.PlanCombine.Keys.Max(e => e) + 1 : 0;
                Welkin.PlanDb.PlanCombine[PlanCombine.Id] = PlanCombine;
                Welkin.PlanDb.Save();
            }
            else
            {
                // Edit mode with the name untouched: the checks are skipped, no Save is called,
                // and the entry is replaced only if its Id is already a key.
                PlanCombine.Name = TextName.Text;
                PlanCombine.GroupIds = ListTask.Items.Cast<PlanTask>().Select(e => e.Name).ToArray();

                int id = PlanCombine.Id;
                if (Welkin.PlanDb.PlanCombine.ContainsKey(id))
                    Welkin.PlanDb.PlanCombine[id] = PlanCombine;
            }

            // Setting DialogResult to true reports acceptance to a caller that opened the window
            // with ShowDialog.
            DialogResult = true;
            Close();
        }

        private void MoveTop()
        {
            if (ListTask.SelectedItems.Count < 1) return;

            // Nothing moves when the highest selected task is already first, even if other
            // selected tasks sit lower.
            bool continuous = ListTask.SelectedItems.Cast<PlanTask>().Min(h => ListTask.Items.IndexOf(h))
                                      .Equals(0);
            if (continuous) return;

            CombineRule.MoveTop(ListTask.Items, ListTask.SelectedItems);
            ListTask.Focus();
        }

        private void MoveUp()
        {
            if (ListTask.SelectedItems.Count < 1) return;

            bool continuous = ListTask.SelectedItems.Cast<PlanTask>().Min(h => ListTask.Items.IndexOf(h))
                                      .Equals(0);
            if (continuous) return;

            // Ascending order keeps neighbouring picks in order: with A B C D and C, D selected, C
            // moves first and the result is A C D B, whereas descending order would swap D past C
            // and then C back, leaving A B C D.
            foreach (PlanTask var in ListTask.SelectedItems.Cast<PlanTask>().ToList().OrderBy(h => ListTask.Items.IndexOf(h)).ToArray())
            {
                int idx = ListTask.Items.IndexOf(var);
                if (idx == 0) return;

                ListTask.Items.Remove(var);
                ListTask.Items.Insert(idx - 1, var);
            }
            ListTask.Focus();
        }

        private void MoveDown()
        {
            if (ListTask.SelectedItems.Count < 1) return;

            bool continuous = ListTask.SelectedItems.Cast<PlanTask>().Max(h => ListTask.Items.IndexOf(h)).Equals(
                ListTask.Items.Count - 1);
            if (continuous) return;

            // Descending order for the same reason as in MoveUp: the lowest pick moves first, so a
            // selected neighbour is never jumped over.
            foreach (PlanTask var in ListTask.SelectedItems.Cast<PlanTask>().ToList().OrderByDescending(h => ListTask.Items.IndexOf(h)).ToArray())
            {
                int idx = ListTask.Items.IndexOf(var);
                if (idx == ListTask.Items.Count - 1) return;

                // Inserting at idx + 1 after the removal moves the task one place down: removing B
                // from A B C D leaves A C D, and inserting at 2 gives A C B D.
                ListTask.Items.Remove(var);
                ListTask.Items.Insert(idx + 1, var);
            }
            ListTask.Focus();
        }

        private void MoveBottom()
        {
            if (ListTask.SelectedItems.Count < 1) return;

            bool continuous = ListTask.SelectedItems.Cast<PlanTask>().Max(h => ListTask.Items.IndexOf(h))
                                      .Equals(ListTask.Items.Count - 1);
            if (continuous) return;

            CombineRule.MoveBottom(ListTask.Items, ListTask.SelectedItems);
            ListTask.Focus();
        }


        private void CheckVoyage()
        {
            string text = "";
            // An empty list puts a fixed notice into text, so the failure tip is shown.
            if (ListTask.Items.Count < 1)
                text = "无航线";
            else
            {
                PlanTask[] trajectory = ListTask.Items.Cast<PlanTask>().ToArray();
                // Each adjacent pair is checked once; a single task gives no pairs and passes.
                for (int idx = 0; idx < trajectory.Length - 1; idx++)
                {
                    bool isClosed = true;
                    // The last Jump command is used only when the task has no other kind of command.
                    TaskCmd last = trajectory[idx].GetTaskCmds().LastOrDefault(e => e.Action == CmdAction.Jump);
                    last = trajectory[idx].GetTaskCmds().LastOrDefault(e => e.Action != CmdAction.Jump) ?? last;
                    // A closing Photo command is compared as AbsPos.Zero instead of its own
                    // position.
                    AbsPos lastPos = last.Action == CmdAction.Photo ? AbsPos.Zero : last.Pos;

                    var nextCmds = trajectory[idx + 1].GetTaskCmds();
                    // At most five commands of the next task are tried. With the last altitude at
                    // 100 and next commands Jump, alt 80, alt 100, the first pass drops the 80 and
                    // the second finds 100 and passes. Reaching a Photo, or running out of
                    // commands, fails the pair.
                    for (int i = 0; i < 5; i++)
                    {
                        var next = nextCmds.FirstOrDefault(e => e.Action != CmdAction.Jump);
                        if (next != null)
                        {
                            if (next.Action != CmdAction.Photo)
                            {
                                var absPos = next.Pos;
                                if (lastPos.Alt == absPos.Alt) break;
                            }
                            else
                            {
                                isClosed = false;
                                break;
                            }
                        }

                        // A null next means only Jump commands are left, so the first one is
                        // dropped; otherwise the mismatched command is dropped.
                        nextCmds.RemoveAt(next == null ? 0 : nextCmds.IndexOf(next));
                        if (nextCmds.Count == 0)
                        {
                            isClosed = false;
                            break;
                        }
                    }

                    // The earlier task of a failing pair is reported, one name per line.
                    if (isClosed == false) text += trajectory[idx].Name + "\n";
                }
            }

            if (string.IsNullOrEmpty(text))
                ToolTips.Helper.ShowTips("航线首航点上升段高度均与前一航线的末航点相同，满足航线集校验要求。", ListTask);
            else
                ToolTips.Helper.ShowTips("以下航线首航点上升段高度与前一航线的末航点不相同，不满足航线集校验要求。\n\n" + text, ListTask);
        }
    }
}
