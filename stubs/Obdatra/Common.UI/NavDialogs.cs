// Stand-in for the suite's pane dialogs (Torrimex.Obdatra.Common.UI): message and grid dialogs, written from the Radar application's calls.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torrimex.Toolkit.ExceptionManagement;

namespace Torrimex.Obdatra.Common.UI
{
    /// <summary>A dialog shown over a pane; the pane keeps the open ones, the top one gets the keys.</summary>
    public abstract class NavDialog : UserControl
    {
        protected NavDialog(string key)
        {
            Key = key;
            BorderStyle = BorderStyle.FixedSingle;
        }

        public string Key { get; private set; }

        /// <summary>The zoom keys (+/-) while this dialog is on top.</summary>
        public virtual void HandleZoomButton(Keys keyCode)
        {
        }
    }

    public class NavMessageResponseEventArgs : EventArgs
    {
        public NavMessageResponseEventArgs(bool confirmed, string response)
        {
            Confirmed = confirmed;
            Response = response;
        }

        /// <summary>True when the user chose the first (OK) answer.</summary>
        public bool Confirmed { get; private set; }

        /// <summary>The text of the answer the user chose.</summary>
        public string Response { get; private set; }
    }

    public delegate void NavMessageResponseDelegate(object sender, NavMessageResponseEventArgs e);

    /// <summary>A message with two answers; the answer goes to the callback.</summary>
    public sealed class NavMessageDialog : NavDialog
    {
        private readonly string _okText;
        private readonly string _cancelText;
        private readonly NavMessageResponseDelegate _response;

        public NavMessageDialog(string title, string message, string okText, string cancelText, NavMessageResponseDelegate response)
            : base(title)
        {
            _okText = okText;
            _cancelText = cancelText;
            _response = response;
            Size = new Size(320, 150);
            BackColor = SystemColors.Control;
            var titleLabel = new Label { Text = title, Dock = DockStyle.Top, Height = 26, Font = new Font(Font, FontStyle.Bold), TextAlign = ContentAlignment.MiddleCenter };
            var messageLabel = new Label { Text = message, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
            var answers = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 50, FlowDirection = FlowDirection.RightToLeft };
            answers.Controls.Add(AnswerButton(cancelText, false));
            answers.Controls.Add(AnswerButton(okText, true));
            Controls.Add(messageLabel);
            Controls.Add(answers);
            Controls.Add(titleLabel);
        }

        public void PressOK()
        {
            _response(this, new NavMessageResponseEventArgs(true, _okText));
        }

        public void PressCancel()
        {
            _response(this, new NavMessageResponseEventArgs(false, _cancelText));
        }

        private Button AnswerButton(string text, bool confirm)
        {
            var button = new Button { Text = text.Replace('|', '\n'), Size = new Size(120, 40) };
            button.Click += (sender, e) =>
            {
                try
                {
                    if (confirm)
                    {
                        PressOK();
                    }
                    else
                    {
                        PressCancel();
                    }
                }
                catch (Exception ex)
                {
                    ExceptionManager.Publish(ex);
                }
            };
            return button;
        }
    }

    public class GridRowSelectedEventArgs : EventArgs
    {
    }

    public delegate void GridRowClickedEventHandler(object sender, GridRowSelectedEventArgs e);

    /// <summary>A titled grid of rows, each found by its key, with its own soft-key menu on the right.</summary>
    public sealed class NavGridDialog : NavDialog
    {
        private readonly Label _title = new Label();
        private readonly ListView _grid = new ListView();
        private SoftKeyMenu _menu;

        public NavGridDialog(string key)
            : base(key)
        {
            Dock = DockStyle.Fill;
            BackColor = SystemColors.Window;
            _title.Dock = DockStyle.Top;
            _title.Height = 26;
            _title.TextAlign = ContentAlignment.MiddleCenter;
            _title.Font = new Font(Font, FontStyle.Bold);
            _grid.Dock = DockStyle.Fill;
            _grid.View = View.Details;
            _grid.FullRowSelect = true;
            _grid.HideSelection = false;
            _grid.SelectedIndexChanged += (sender, e) => OnGridRowSelected();
            Controls.Add(_grid);
            Controls.Add(_title);
        }

        public event GridRowClickedEventHandler GridRowSelected;

        public string DialogTitle
        {
            get { return _title.Text; }
            set { _title.Text = value; }
        }

        public SoftKeyMenu DialogMenu
        {
            get { return _menu; }
            set
            {
                if (_menu != null)
                {
                    Controls.Remove(_menu);
                }
                _menu = value;
                if (_menu != null)
                {
                    _menu.Dock = DockStyle.Right;
                    Controls.Add(_menu);
                }
            }
        }

        /// <summary>Sets the number of columns, and the rows the grid shows without scrolling.</summary>
        public void GridInitialise(int columns, int rows)
        {
            _grid.Columns.Clear();
            for (int i = 0; i < columns; i++)
            {
                _grid.Columns.Add(string.Empty, 64);
            }
            MinimumSize = new Size(0, _title.Height + (rows + 1) * (Font.Height + 6));
        }

        public void GridAddHeaderRow(string key, string[] cells)
        {
            for (int i = 0; i < cells.Length && i < _grid.Columns.Count; i++)
            {
                _grid.Columns[i].Text = cells[i];
            }
        }

        public void GridAddRow(string key, string[] cells)
        {
            _grid.Items.Add(new ListViewItem(cells) { Name = key });
        }

        /// <summary>Replaces the cells of the row with that key, or adds the row.</summary>
        public void GridUpdateRow(string key, string[] cells)
        {
            int index = _grid.Items.IndexOfKey(key);
            if (index < 0)
            {
                GridAddRow(key, cells);
                return;
            }
            ListViewItem row = _grid.Items[index];
            row.SubItems.Clear();
            row.Text = cells.Length > 0 ? cells[0] : string.Empty;
            foreach (string cell in cells.Skip(1))
            {
                row.SubItems.Add(cell);
            }
        }

        public void GridDeleteRow(string key)
        {
            int index = _grid.Items.IndexOfKey(key);
            if (index >= 0)
            {
                _grid.Items.RemoveAt(index);
                OnGridRowSelected();
            }
        }

        public void GridDeleteAllRows()
        {
            _grid.Items.Clear();
            OnGridRowSelected();
        }

        /// <summary>The keys of the selected rows.</summary>
        public string[] GridSelectedRowCodes()
        {
            return _grid.Items.Cast<ListViewItem>().Where(row => row.Selected).Select(row => row.Name).ToArray();
        }

        public int GridCurrentSelectedRowIndex()
        {
            ListViewItem selected = _grid.Items.Cast<ListViewItem>().FirstOrDefault(row => row.Selected);
            return selected == null ? -1 : selected.Index;
        }

        /// <summary>The user selects the row with that key alone, as a click on it does.</summary>
        public void GridSelectRow(string key)
        {
            foreach (ListViewItem row in _grid.Items)
            {
                row.Selected = row.Name == key;
            }
            OnGridRowSelected();
        }

        /// <summary>The zoom keys move the selection up (+) and down (-) the rows.</summary>
        public override void HandleZoomButton(Keys keyCode)
        {
            if (_grid.Items.Count == 0)
            {
                return;
            }
            int index = GridCurrentSelectedRowIndex() + (keyCode == Keys.Add ? -1 : 1);
            index = Math.Max(0, Math.Min(_grid.Items.Count - 1, index));
            GridSelectRow(_grid.Items[index].Name);
        }

        private void OnGridRowSelected()
        {
            GridRowClickedEventHandler handler = GridRowSelected;
            if (handler != null)
            {
                handler(this, new GridRowSelectedEventArgs());
            }
        }
    }
}
