// Stand-in for the suite's pane focus handling (Torrimex.Obdatra.Common.UI), written from the Radar application's calls.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Torrimex.Obdatra.Common.UI
{
    /// <summary>The order in which the focus moves through a pane's controls.</summary>
    public abstract class FocusPolicy
    {
        internal abstract IEnumerable<Control> Order(IEnumerable<Control> controls);
    }

    /// <summary>The focus moves top to bottom (a column of soft keys).</summary>
    public sealed class FocusPolicy1DVertical : FocusPolicy
    {
        internal override IEnumerable<Control> Order(IEnumerable<Control> controls)
        {
            return controls.OrderBy(c => c.Top).ThenBy(c => c.Left);
        }
    }

    /// <summary>Puts a pane's focusable controls in the tab order of its policy and moves the focus.</summary>
    public sealed class FocusManager
    {
        private FocusPolicy _policy = new FocusPolicy1DVertical();

        public void SetPolicy(FocusPolicy policy)
        {
            _policy = policy;
        }

        /// <summary>Orders the tab stops of the container's controls (and, if recursive, of theirs) by the policy.</summary>
        public void SetFocusableControls(bool recursive, Control container)
        {
            if (container == null)
            {
                return;
            }
            var controls = container.Controls.Cast<Control>().ToList();
            int index = 0;
            foreach (Control control in _policy.Order(controls))
            {
                control.TabIndex = index++;
                if (recursive)
                {
                    SetFocusableControls(true, control);
                }
            }
        }

        /// <summary>Gives the focus to the control; null leaves the focus where it is.</summary>
        public void SetFocus(Control control)
        {
            if (control != null)
            {
                control.Focus();
            }
        }
    }
}
