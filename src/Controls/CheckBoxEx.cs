/*
 * Adds a cancellable BeforeCheck event to a check box: a click that would check an unchecked box
 * first asks subscribers, and any other click goes to the base behavior.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace torneTec.PlatformObjects.Controls
{
    internal class CheckBoxEx : CheckBox
    {
        public event EventHandler<CancelEventArgs> BeforeCheck;

        protected override void OnClick(EventArgs e)
        {
            if (AutoCheck == true)
            {
                switch (CheckState)
                {
                    case CheckState.Unchecked:
                        {
                            CancelEventArgs cArgs = new CancelEventArgs(false);
                            if (BeforeCheck != null)
                                BeforeCheck(this, cArgs);
                            // Setting CheckState directly replaces the base toggle, so on this
                            // path base.OnClick is not called and Click handlers are not raised.
                            if (cArgs.Cancel == false)
                                CheckState = CheckState.Checked;
                        }
                        break;
                    default:
                        base.OnClick(e);
                        break;
                }
            }
        }
    }
}
