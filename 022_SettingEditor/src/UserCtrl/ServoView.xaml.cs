/*
 * Shows the minimum, maximum and neutral values of four servos in a grid and writes edits back.
 * The constructor builds a four-row string DataTable bound to GridCtrl. Render fills it from the
 * administrator's ConfigData keys d_SERVO[0] to d_SERVO[3] and sets which columns may be edited,
 * and Update converts the cells back and stores them under the same keys.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using Component.UObj;

namespace SettingEditor.UserCtrl
{
    /// <summary>
    ///     ServoView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ServoView
    {
        private readonly DataTable _mServoTable;

        public ServoView()
        {
            InitializeComponent();

            _mServoTable = new DataTable("Servo");
            _mServoTable.Columns.Add(new DataColumn("Index", typeof(string)));
            _mServoTable.Columns.Add(new DataColumn("Min", typeof(string)));
            _mServoTable.Columns.Add(new DataColumn("Max", typeof(string)));
            _mServoTable.Columns.Add(new DataColumn("Neutral", typeof(string)));

            // Columns are not generated from the table, so the grid must already define four
            // columns for the index lookups below.
            GridCtrl.AutoGenerateColumns = false;
            GridCtrl.ItemsSource = _mServoTable.DefaultView;

            GridCtrl.Columns[0].Header = "Ac";
            GridCtrl.Columns[1].Header = "Min";
            GridCtrl.Columns[2].Header = "Max";
            GridCtrl.Columns[3].Header = "Neutral";

            GridCtrl.Columns[0].Width = 40;
            GridCtrl.Columns[1].Width = 40;
            GridCtrl.Columns[2].Width = 40;
            GridCtrl.Columns[3].Width = 60;

            // Four empty rows are made once here so Render and Update can address Rows[0] to
            // Rows[3] directly.
            _mServoTable.Rows.Add(string.Empty);
            _mServoTable.Rows.Add(string.Empty);
            _mServoTable.Rows.Add(string.Empty);
            _mServoTable.Rows.Add(string.Empty);
        }

        internal IBasePage OwnerPage { get; set; }

        public void Render(UObjAdmin admin)
        {
            var data = admin.ConfigData;
            for (var i = 0; i < 4; ++i)
            {
                // The first column counts from one while the key uses the zero-based index, so row
                // 0 shows 1 and reads d_SERVO[0].
                _mServoTable.Rows[i][0] = (i + 1).ToString();
                _mServoTable.Rows[i][1] = data.Get<int>("d_SERVO[" + i + "].wdMin").ToString();
                _mServoTable.Rows[i][2] = data.Get<int>("d_SERVO[" + i + "].wdMax").ToString();
                _mServoTable.Rows[i][3] = data.Get<int>("d_SERVO[" + i + "].wdNeutral").ToString();
            }

            GridCtrl.Columns[0].IsReadOnly = true;

            if (!admin.IsReadOnly)
            {
                GridCtrl.Columns[1].IsReadOnly = false;
                GridCtrl.Columns[2].IsReadOnly = false;
                GridCtrl.Columns[3].IsReadOnly = false;
            }
            else
            {
                GridCtrl.Columns[1].IsReadOnly = true;
                GridCtrl.Columns[2].IsReadOnly = true;
                GridCtrl.Columns[3].IsReadOnly = true;
            }
        }

        public void Update(UObjAdmin admin)
        {
            var data = admin.ConfigData;
            for (var i = 0; i < 4; ++i)
            {
                // Convert.ToUInt16 throws on an empty or non-numeric cell or a value outside 0 to
                // 65535, and servos written before it keep their new values.
                data.Set("d_SERVO[" + i + "].wdMin", Convert.ToUInt16(_mServoTable.Rows[i][1]));
                data.Set("d_SERVO[" + i + "].wdMax", Convert.ToUInt16(_mServoTable.Rows[i][2]));
                data.Set("d_SERVO[" + i + "].wdNeutral", Convert.ToUInt16(_mServoTable.Rows[i][3]));
            }
        }
    }
}
