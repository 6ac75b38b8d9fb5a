/*
 * A WPF card for one project item, built from the PrjItem passed to the constructor, whose name
 * sits in a read-only text box. Double-clicking the name makes it editable; Enter or losing focus
 * commits it through Mission.External.SetPrjName, while Escape restores the last committed name.
 * Single and double clicks on the card raise the two events with the committed name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace HostShare.Survey
{
    public partial class PrjItemCtrl : UserControl
    {
        public string ItemName
        {
            get => _mItemName;
            set => _mItemName = value;
        }
        public Component.Survey.PrjItem Data => _mPrjItem;

        public PrjItemCtrl()
        {
        }

        private void OnPrjItemDoubleClick(object sender, RoutedEventArgs e)
        {
            // Sends the committed name, not text still being typed in the box.
            _mPrjItemDoubleClick?.Invoke(this, ItemName);
        }

        private void OnPrjItemClick(object sender, RoutedEventArgs e)
        {
            _mPrjItemClick?.Invoke(this, ItemName);
        }

        public event PrjItemClickHandler PrjItemClickEvent
        {
            add { _mPrjItemClick = (PrjItemClickHandler)Delegate.Combine(_mPrjItemClick, value); }
            remove { _mPrjItemClick = (PrjItemClickHandler)Delegate.Remove(_mPrjItemClick, value); }
        }

        public event PrjItemDoubleClickHandler PrjItemDoubleClickEvent
        {
            add { _mPrjItemDoubleClick = (PrjItemDoubleClickHandler)Delegate.Combine(_mPrjItemDoubleClick, value); }
            remove { _mPrjItemDoubleClick = (PrjItemDoubleClickHandler)Delegate.Remove(_mPrjItemDoubleClick, value); }
        }

        private void OnPrjNameDoubleClick(object sender, RoutedEventArgs e)
        {
            // Unlocks the box and selects all its text, so typing replaces the whole name.
            LabPrjName.IsReadOnly = false;
            LabPrjName.SelectAll();
        }

        public PrjItemCtrl(Component.Survey.PrjItem item)
        {
            _mPrjItem = item;
            _mItemName = item.Name;
            // LabPrjName exists only after InitializeComponent, so the box is filled and wired
            // here, after the name is stored.
            InitializeComponent();
            LabPrjName.Text = _mItemName;
            LabPrjName.PreviewKeyDown += OnPreviewKeyDown;
            LabPrjName.GotFocus += OnPrjNameGotFocus;
            LabPrjName.LostFocus += OnPrjNameLostFocus;
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Keys are ignored unless a rename is in progress.
            if (LabPrjName.IsReadOnly) return;
            if (e.Key == Key.Enter)
                CommitPrjName();
            else if (e.Key == Key.Escape)
            {
                // Escape drops the typed text without calling SetPrjName.
                LabPrjName.Text = _mItemName;
                LabPrjName.IsReadOnly = true;
            }
        }

        private void OnPrjNameGotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void OnPrjNameLostFocus(object sender, RoutedEventArgs e)
        {
            // Clicking away commits like Enter; after Enter or Escape the box is already
            // read-only, so nothing runs twice.
            if (!LabPrjName.IsReadOnly) CommitPrjName();
        }

        /// <summary>
        /// Read-only first, so the message box taking the focus commits nothing twice.
        /// </summary>
        private void CommitPrjName()
        {
            LabPrjName.IsReadOnly = true;
            // SetPrjName gets the old name, the typed text, the character set and a callback that
            // shows its message; whatever it returns becomes the stored name.
            _mItemName = Mission.External.SetPrjName(_mItemName, LabPrjName.Text, mSpecChars,
                msg => MessageBox.Show(msg, "系统提示信息"));
            // Shows the returned name, so the box matches what was stored.
            LabPrjName.Text = _mItemName;
        }

        private void OnUpload_Click(object sender, RoutedEventArgs e)
        {
        }

        private static bool CheckLogin() => true;
        private static string GetThumbnail() => null;

        /// <summary>
        /// A plain flag with no link to the card's display here.
        /// </summary>
        public bool IsCheck
        {
            get => _mIsCheck;
            set => _mIsCheck = value;
        }

        public bool EditMode
        {
            // Always reads true; the setter discards its value.
            get => true;
            set => _ = value;
        }

        /// <summary>
        /// The card's project details, when the card is reused for another project.
        /// </summary>
        public DateTime CreateTime { get; set; }
        public DateTime ModifyTime { get; set; }
        public string SurveyPlatform { get; set; }
        public string Description { get; set; }
        public string PrjImage { get; set; }

        /// <summary>
        /// Passed to SetPrjName with every rename.
        /// </summary>
        private readonly string mSpecChars = "*><\"?/|";
        private string _mItemName;
        private readonly Component.Survey.PrjItem _mPrjItem;
        private bool _mIsCheck;

        private PrjItemClickHandler _mPrjItemClick;
        private PrjItemDoubleClickHandler _mPrjItemDoubleClick;
    }
}
