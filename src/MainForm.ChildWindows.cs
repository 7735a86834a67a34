/*
 * Hosts the program's panels and grids inside eight non-top-level child forms embedded in the main
 * window, and handles their showing, hiding, focus, layout and Edit menu. InitForms must run
 * first: it calls SetRegions to work out the usable area, then builds each child once through
 * InitNewForm, moves an existing control into it and wires its closing, resize and click events.
 * Closing a child only hides it, so all eight form fields stay non-null for NumberOfOpenForms,
 * TileWindows and CascadeWindows, which act only on visible forms whose TopLevel is false. The
 * Show methods and the click handlers end in SelectEditPullDown, which shows the Edit item for the
 * focused child.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace DNPStack
{
    public partial class MainForm : Form
    {
        #region Form Events
        /// <summary>
        /// Cancelling the close keeps the Form object alive and only hides it through
        /// ShowTrendForm, which also unchecks the menu item. A real close would dispose the form,
        /// and InitForms would not rebuild it because it only checks for null.
        /// </summary>
        private void TrendFormIsClosing(object sender, FormClosingEventArgs e)
        {
            ShowTrendForm(false);
            e.Cancel = true;
        }

        /// <summary>
        /// Same hide-instead-of-close handling: the config form is hidden, its menu item unchecked
        /// and its status label hidden.
        /// </summary>
        private void ConfigFormIsClosing(object sender, FormClosingEventArgs e)
        {
            ShowConfigForm(false);
            e.Cancel = true;
        }
        private void PointViewFormIsClosing(object sender, FormClosingEventArgs e)
        {
            ShowPointViewForm(false);
            e.Cancel = true;
        }

        private void ChangeEventsFormIsClosing(object sender, FormClosingEventArgs e)
        {
            ShowChangeEventsForm(false);
            e.Cancel = true;
        }

        private void OutstationFormIsClosing(object sender, FormClosingEventArgs e)
        {
            ShowOutstationForm(false);
            e.Cancel = true;
        }
        
        private void MessagesFormIsClosing(object sender, FormClosingEventArgs e)
        {
            ShowMessagesForm(false);
            e.Cancel = true;
        }
        
        private void MasterFormIsClosing(object sender, FormClosingEventArgs e)
        {
            ShowMasterForm(false);
            e.Cancel = true;
        }

        /// <summary>
        /// After hiding, the remaining docked children are laid out again in the last chosen mode.
        /// This runs after ShowDNPForm(false), so NumberOfOpenForms no longer counts this form.
        /// </summary>
        private void DNPFormIsClosing(object sender, FormClosingEventArgs e)
        {
            ShowDNPForm(false);
            e.Cancel = true;
            TileOrCascade();
        }

        /// <summary>
        /// Builds a child form embedded in the main window and writes it into the caller's field
        /// through ref. The size pads the hosted control by 25 wide and 50 tall, so a 400x300 panel
        /// gives a 425x350 form. MaximumSize comes from CalculatedMaximumSize, so SetRegions must
        /// have run first. The form starts just below the menu strip, 10 pixels from the left.
        /// </summary>
        private void InitNewForm(ref Form frm, string str, System.Drawing.Size componentSize)
        {
            frm = new Form();
            frm.Text = str; 
            // Must be false before Controls.Add, because WinForms refuses to add a top-level form
            // as a child control.
            frm.TopLevel = false;
            frm.Size = new System.Drawing.Size(componentSize.Width + 25, componentSize.Height + 50);
            frm.MaximumSize = CalculatedMaximumSize;
            frm.AutoScroll = true;
            frm.FormBorderStyle = FormBorderStyle.Sizable;
            frm.Location = new System.Drawing.Point(10, BRAVIRAMenuStrip.Location.Y + BRAVIRAMenuStrip.Size.Height);
            this.Controls.Add(frm);
            // The form is shown once and then hidden at once; the caller decides later whether it
            // should be visible.
            frm.Show();
            frm.Visible = false;
        }

        /// <summary>
        /// Moves a checkbox into the messages form at horizontal position X, with its vertical
        /// centre on ScrollM's, and hooks it to MessagesCheckBoxChanged. For example, with ScrollM
        /// at Y 10 and 20 high and a 16-high box, Y = 10 + 10 - 8 = 12. The box needs its final
        /// Size before this call for the centring to hold.
        /// </summary>
        private void AddMessgesCheckBox(ref CheckBox cb, int X)
        {
            int Y;

            Y = ScrollM.Location.Y + ScrollM.Size.Height / 2 - cb.Size.Height / 2;
            MessagesForm.Controls.Add(cb);
            cb.Anchor = AnchorStyles.Left | AnchorStyles.Top;
            cb.Location = new System.Drawing.Point(X, Y);
            cb.CheckedChanged += new EventHandler(MessagesCheckBoxChanged);
        }

        // GotAMessage reads what to show from these, not from the boxes
        private void MessagesCheckBoxChanged(object sender, EventArgs e)
        {
            // Runs for each of the five boxes added through AddMessgesCheckBox, BlackWhite and
            // SaveMessages included, and copies all three flags whichever box changed.
            ShowDLChecked = ShowDL.Checked;
            ShowAPChecked = ShowApp.Checked;
            showOctetDetailsChecked = ShowOctet.Checked;
        }
        #endregion

        #region Form Events

        /// <summary>
        /// Each child's click handler is attached to both the form and the control it hosts, so a
        /// click anywhere raises that child. Focus is set before SelectEditPullDown because that
        /// method decides by reading Focused.
        /// </summary>
        private void TrendBorderClick(object sender, EventArgs e)
        {
            TrendForm.BringToFront();
            TrendForm.Focus();
            SelectEditPullDown();
        }

        private void ConfigBorderClick(object sender, EventArgs e)
        {
            ConfigForm.BringToFront();
            ConfigForm.Focus();
            SelectEditPullDown();
        }

        /// <summary>
        /// Also bound to DNPForm.GotFocus. The borders are redrawn here because bringing the form
        /// forward can repaint DNPPanel and wipe lines drawn through CreateGraphics.
        /// </summary>
        private void DNPBorderClick(object sender, EventArgs e)
        {
            DNPForm.BringToFront();
            DNPForm.Focus();
            DrawDNPPanelBorders();
            SelectEditPullDown();
        }

        private void MasterBorderClick(object sender, EventArgs e)
        {
            MasterForm.BringToFront();
            MasterForm.Focus();
            SelectEditPullDown();
        }

        private void OutstationBorderClick(object sender, EventArgs e)
        {
            OutstationForm.BringToFront();
            OutstationForm.Focus();
            SelectEditPullDown();
        }


        private void MessagesBorderClick(object sender, EventArgs e)
        {
            MessagesForm.BringToFront();
            MessagesForm.Focus();
            SelectEditPullDown();
        }

        private void ChangeEventsBorderClick(object sender, EventArgs e)
        {
            ChangeEventsForm.BringToFront();
            ChangeEventsForm.Focus();
            SelectEditPullDown();
        }
        private void PointViewBorderClick(object sender, EventArgs e)
        {
            PointViewForm.BringToFront();
            PointViewForm.Focus();
            SelectEditPullDown();
        }

        #endregion

        #region Initialize Form
        /// <summary>
        /// Draws the group frames on DNPPanel directly through CreateGraphics, so nothing is
        /// retained: any repaint of the panel erases them. That is why the show, click, focus and
        /// resize paths call this again. All coordinates come from the current positions of
        /// TopLine, MiddleLine, BottomLine, MasterSettingsPanel and several labels, so moving those
        /// controls moves the lines.
        /// </summary>
        private void DrawDNPPanelBorders()
        {
            int y, yy;
            System.Drawing.Pen myPen = new System.Drawing.Pen(System.Drawing.SystemColors.InfoText, 3);
            System.Drawing.Graphics dnpGraphics;

            dnpGraphics = DNPPanel.CreateGraphics();
            // y sits 10 pixels below AnalogDeadbandText and yy 10 below SubsetLevels. Both outer
            // vertical lines stop at yy.
            y = AnalogDeadbandText.Location.Y + AnalogDeadbandText.Height + 10;
            yy = SubsetLevels.Location.Y + SubsetLevels.Height + 10;
            dnpGraphics.DrawLine(myPen, TopLine.Location.X - 3, TopLine.Location.Y - 2, TopLine.Location.X + TopLine.Width + 3, TopLine.Location.Y - 2);
            dnpGraphics.DrawLine(myPen, TopLine.Location.X - 2, TopLine.Location.Y - 2, BottomLine.Location.X - 2, yy);
            dnpGraphics.DrawLine(myPen, BottomLine.Location.X - 3, y, BottomLine.Location.X + BottomLine.Width + 3, y);
            dnpGraphics.DrawLine(myPen, BottomLine.Location.X - 3, yy, BottomLine.Location.X + BottomLine.Width + 3, yy);
            dnpGraphics.DrawLine(myPen, BottomLine.Location.X - 3, BottomLine.Location.Y + 2, BottomLine.Location.X + BottomLine.Width + 3, BottomLine.Location.Y + 2);
            dnpGraphics.DrawLine(myPen, TopLine.Location.X + TopLine.Width + 1, TopLine.Location.Y - 2, BottomLine.Location.X + BottomLine.Width + 1, yy);
            dnpGraphics.DrawLine(myPen, MiddleLine.Location.X - 2, MiddleLine.Location.Y - 2, MiddleLine.Location.X + MiddleLine.Width + 1, MiddleLine.Location.Y - 2);

            // Four 3-pixel edges around MasterSettingsPanel.
            dnpGraphics.DrawLine(myPen, MasterSettingsPanel.Location.X, MasterSettingsPanel.Location.Y, MasterSettingsPanel.Location.X + MasterSettingsPanel.Width + 1, MasterSettingsPanel.Location.Y);
            dnpGraphics.DrawLine(myPen, MasterSettingsPanel.Location.X, MasterSettingsPanel.Location.Y, MasterSettingsPanel.Location.X, MasterSettingsPanel.Location.Y + MasterSettingsPanel.Height);
            dnpGraphics.DrawLine(myPen, MasterSettingsPanel.Location.X + MasterSettingsPanel.Width + 1, MasterSettingsPanel.Location.Y + MasterSettingsPanel.Height, MasterSettingsPanel.Location.X + MasterSettingsPanel.Width, MasterSettingsPanel.Location.Y);
            dnpGraphics.DrawLine(myPen, MasterSettingsPanel.Location.X + MasterSettingsPanel.Width, MasterSettingsPanel.Location.Y + MasterSettingsPanel.Height, MasterSettingsPanel.Location.X, MasterSettingsPanel.Location.Y + MasterSettingsPanel.Height);

            // The remaining dividers, under LabelEventsHeading and just above BinaryWithFlags, use
            // the same pen narrowed to 1 pixel.
            myPen.Width = 1;
            y = LabelEventsHeading.Location.Y + LabelEventsHeading.Height + 5;
            dnpGraphics.DrawLine(myPen, LabelEventsHeading.Location.X - 10, y, LabelEventsHeading.Location.X - 10, MiddleLine.Location.Y);
            dnpGraphics.DrawLine(myPen, TopLine.Location.X - 2, y, TopLine.Location.X + TopLine.Width + 1, y);
            dnpGraphics.DrawLine(myPen, StaticLabel.Location.X - 2, y, StaticLabel.Location.X - 2, MiddleLine.Location.Y);

            y = BinaryWithFlags.Location.Y - 3;
            dnpGraphics.DrawLine(myPen, TopLine.Location.X - 2, y, TopLine.Location.X + TopLine.Width + 1, y);
            // Both objects are created afresh on every call, so both are disposed before
            // returning.
            dnpGraphics.Dispose();
            myPen.Dispose();

            // Lays out ss1, ss2, ss3 and ssframe left to right after ssnone on ssnone's row, 10
            // pixels apart. Each X depends on the control before it, so these four lines must stay
            // in this order.
            ss1.Location = new System.Drawing.Point(ssnone.Location.X + ssnone.Width + 10, ssnone.Location.Y);
            ss2.Location = new System.Drawing.Point(ss1.Location.X + ss1.Width + 10, ssnone.Location.Y);
            ss3.Location = new System.Drawing.Point(ss2.Location.X + ss2.Width + 10, ssnone.Location.Y);
            ssframe.Location = new System.Drawing.Point(ss3.Location.X + ss3.Width + 10, ssnone.Location.Y);
        }

        /// <summary>
        /// Leaves room to the right of M for the column of status labels and text boxes, whose
        /// width is taken from MasterDLText, plus 40 pixels.
        /// </summary>
        private void SetMWidth()

        {
            M.Width = MessagesForm.Width - MasterDLText.Width - 40;
        }

        /// <summary>
        /// Integer arithmetic, with the multiplication done before the division so little is lost
        /// to truncation. A 1770-pixel M gives 250 - 2 = 248, and an 885-pixel M gives 125 - 2 =
        /// 123. It reads M.Width as last set by SetMWidth or by layout.
        /// </summary>
        public int CharactersPerMLine()
        {
            return ((M.Width*250)/1770 - 2);
        }

        /// <summary>
        /// Builds each child form only while its field is null, so calling this again leaves
        /// existing children alone. SetRegions runs first because InitNewForm caps each form with
        /// CalculatedMaximumSize. The final SelectEditPullDown sets the Edit menu for whatever now
        /// has focus.
        /// </summary>
        public void InitForms()
        {
            SetRegions();

            if (ConfigForm == null)
            {
                InitNewForm(ref ConfigForm, "Config", OpenConfig.Size);
                ConfigForm.Controls.Add(OpenConfig);
                OpenConfig.Location = new System.Drawing.Point(0, 0);
                OpenConfig.Visible = true;
                ConfigForm.FormClosing += new FormClosingEventHandler(ConfigFormIsClosing);
                ConfigForm.Resize += new EventHandler(ConfigFormSizeChanged);
                // Config is the only child visible at start, with its status label and menu check
                // set to match. Every other child below starts hidden, with its status label
                // hidden.
                ConfigForm.Visible = true;
                ConfigStatusLabel.Visible = true;
                configSettingsToolStripMenuItem.Checked = true;
                ConfigForm.Click += new EventHandler(ConfigBorderClick);
                OpenConfig.Click += new EventHandler(ConfigBorderClick);
            }

            if (DNPForm == null)
            {
                InitNewForm(ref DNPForm, "DNP3 Parameters", DNPPanel.Size);
                DNPForm.Controls.Add(DNPPanel);
                DNPPanel.Location = new System.Drawing.Point(0, 0);
                DNPPanel.Visible = true;
                DNPForm.FormClosing += new FormClosingEventHandler(DNPFormIsClosing);
                DNPForm.Resize += new EventHandler(DNPFormSizeChanged);
                DNPForm.Visible = false;
                DNPStatusLabel.Visible = false;
                DNPForm.Click += new EventHandler(DNPBorderClick);
                DNPPanel.Click += new EventHandler(DNPBorderClick);
                // Besides clicks, gaining focus also redraws the borders through DNPBorderClick.
                DNPForm.GotFocus += new EventHandler(DNPBorderClick);
                DrawDNPPanelBorders();
            }

            if (MasterForm == null)
            {
                InitNewForm(ref MasterForm, "Master Station Configuration", MessagesToSend.Size);
                MasterForm.Controls.Add(MessagesToSend);
                MessagesToSend.Location = new System.Drawing.Point(0, 0);
                MessagesToSend.Visible = true;
                MasterForm.FormClosing += new FormClosingEventHandler(MasterFormIsClosing);
                MasterForm.Resize += new EventHandler(MasterFormSizeChanged);
                MasterForm.Visible = false;
                MasterStatusLabel.Visible = false;
                // The menu offers Undock and hides Dock because the child starts embedded, with
                // TopLevel false.
                UndockMasterConfigToolStripMenuItem.Visible = true;
                DockMasterConfigToolStripMenuItem.Visible = false;
                MasterForm.Click += new EventHandler(MasterBorderClick);
                MessagesToSend.Click += new EventHandler(MasterBorderClick);
                // Column widths are set here once and again each time ShowMasterForm shows the
                // form.
                SetMessagesToSendColumnWidth();
            }

            if (OutstationForm == null)
            {
                InitNewForm(ref OutstationForm, "Outstation Configuration", RTUSimulation.Size);
                OutstationForm.Controls.Add(RTUSimulation);
                RTUSimulation.Location = new System.Drawing.Point(0, 0);
                RTUSimulation.Visible = true;
                OutstationForm.FormClosing += new FormClosingEventHandler(OutstationFormIsClosing);
                OutstationForm.Resize += new EventHandler(OutstationFormSizeChanged);
                OutstationForm.Visible = false;
                OutstationStatusLabel.Visible = false;
                UndockOutstationConfigToolStripMenuItem.Visible = true;
                DockOutstationConfigToolStripMenuItem.Visible = false;
                OutstationForm.Click += new EventHandler(OutstationBorderClick);
                RTUSimulation.Click += new EventHandler(OutstationBorderClick);
                SetRTUSimulationColumnWidth();
            }

            if (MessagesForm == null)
            {
                // The requested area is M's size plus 110 wide and 60 tall, which leaves room for
                // the checkbox row and the right-hand column. InitNewForm then adds its own 25 by
                // 50.
                InitNewForm(ref MessagesForm, "Communication Messages", new System.Drawing.Size(M.Size.Width + 110, M.Size.Height + 60));
                MessagesForm.Controls.Add(M);
                M.Anchor = AnchorStyles.Bottom;
                M.ReadOnly = true;
                MessagesForm.Controls.Add(ScrollGroupBox);
                ScrollGroupBox.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                ScrollGroupBox.Location = new System.Drawing.Point(0, 0);
                // The checkboxes run left to right, each X taken from the previous box's right
                // edge. There are 15 pixels after the scroll group box, 5 between the three
                // display options and BlackWhite, and 15 before SaveMessages.
                AddMessgesCheckBox(ref ShowDL, ScrollGroupBox.Location.X + ScrollGroupBox.Size.Width + 15);
                AddMessgesCheckBox(ref ShowApp, ShowDL.Location.X + ShowDL.Size.Width + 5);
                AddMessgesCheckBox(ref ShowOctet, ShowApp.Location.X + ShowApp.Size.Width + 5);
                AddMessgesCheckBox(ref BlackWhite, ShowOctet.Location.X + ShowOctet.Size.Width + 5);
                AddMessgesCheckBox(ref SaveMessages, BlackWhite.Location.X + BlackWhite.Size.Width + 15);

                MessagesForm.Controls.AddRange(new Control[] {
                    MasterDLLabel,
                    MasterDLText,
                    MasterAppLabel,
                    MasterAppText,
                    MasterErrorLabel,
                    MasterErrorText,
                    OutstationDLLabel,
                    OutstationDLText,
                    OutstationAppLabel,
                    OutstationAppText,
                    OutstationErrorLabel,
                    OutstationErrorText
                });

                // These X positions use M's width from before SetMWidth resizes M below. Anchoring
                // Top and Right then keeps the column at a fixed distance from the form's right
                // edge as the form is resized.
                MasterDLLabel.Location = new Point(M.Width + 5, 70);
                MasterDLLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                MasterDLText.Location = new Point(M.Width + 5, 90);
                MasterDLText.Anchor = AnchorStyles.Top | AnchorStyles.Right;

                MasterAppLabel.Location = new Point(M.Width + 5, 120);
                MasterAppLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                MasterAppText.Location = new Point(M.Width + 5, 140);
                MasterAppText.Anchor = AnchorStyles.Top | AnchorStyles.Right;

                MasterErrorLabel.Location = new Point(M.Width + 5, 170);
                MasterErrorLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                MasterErrorText.Location = new Point(M.Width + 5, 190);
                MasterErrorText.Anchor = AnchorStyles.Top | AnchorStyles.Right;

                OutstationDLLabel.Location = new Point(M.Width + 5, 230);
                OutstationDLLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                OutstationDLText.Location = new Point(M.Width + 5, 250);
                OutstationDLText.Anchor = AnchorStyles.Top | AnchorStyles.Right;

                OutstationAppLabel.Location = new Point(M.Width + 5, 280);
                OutstationAppLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                OutstationAppText.Location = new Point(M.Width + 5, 300);
                OutstationAppText.Anchor = AnchorStyles.Top | AnchorStyles.Right;

                OutstationErrorLabel.Location = new Point(M.Width + 5, 330);
                OutstationErrorLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                OutstationErrorText.Location = new Point(M.Width + 5, 350);
                OutstationErrorText.Anchor = AnchorStyles.Top | AnchorStyles.Right;

                // M is narrowed to fit beside the column only after the column is placed. It is
                // then moved down 50 pixels, below the band that holds the scroll group and
                // checkboxes.
                SetMWidth();
                M.Location = new System.Drawing.Point(0, 50);
                M.Visible = true;
                MessagesForm.FormClosing += new FormClosingEventHandler(MessagesFormIsClosing);
                MessagesForm.Resize += new EventHandler(MessagesFormSizeChanged);
                MessagesForm.Visible = false;
                MessagesStatusLabel.Visible = false;
                // See MFocusEvent: while ScrollM is unchecked, focus that lands on M is passed on
                // to ScrollM.
                M.GotFocus += new EventHandler(MFocusEvent);
                UndockCommunicationToolStripMenuItem.Visible = true;
                DockCommunicationToolStripMenuItem.Visible = false;
                MessagesForm.Click += new EventHandler(MessagesBorderClick);
                M.Click += new EventHandler(MessagesBorderClick);
            }

            if (ChangeEventsForm == null)
            {
                InitNewForm(ref ChangeEventsForm, "Change Events", ChangeEvents.Size);
                ChangeEventsForm.Controls.Add(ChangeEvents);
                ChangeEvents.Location = new System.Drawing.Point(0, 0);
                ChangeEvents.Visible = true;
                ChangeEventsForm.FormClosing += new FormClosingEventHandler(ChangeEventsFormIsClosing);
                ChangeEventsForm.Resize += new EventHandler(ChangeEventsFormSizeChanged);
                ChangeEventsForm.Visible = false;
                ChangeEventsStatusLabel.Visible = false;
                UndockChangeEventsToolStripMenuItem.Visible = true;
                DockChangeEventsToolStripMenuItem.Visible = false;
                ChangeEventsForm.Click += new EventHandler(ChangeEventsBorderClick);
                ChangeEvents.Click += new EventHandler(ChangeEventsBorderClick);
            }

            if (PointViewForm == null)
            {
                InitNewForm(ref PointViewForm, "Point Data", PointView.Size);
                PointViewForm.Controls.Add(PointView);
                PointView.Location = new System.Drawing.Point(0, 0);
                PointView.Visible = true;
                PointViewForm.FormClosing += new FormClosingEventHandler(PointViewFormIsClosing);
                PointViewForm.Resize += new EventHandler(PointViewFormSizeChanged);
                PointViewForm.Visible = false;
                PointDataStatusLabel.Visible = false;
                UndockPointDataToolStripMenuItem.Visible = true;
                DockPointDataToolStripMenuItem.Visible = false;
                PointViewForm.Click += new EventHandler(PointViewBorderClick);
                PointView.Click += new EventHandler(PointViewBorderClick);
            }

            if (TrendForm == null)
            {
                InitNewForm(ref TrendForm, "Trend", TrendPanel.Size);
                TrendForm.Controls.Add(TrendPanel);
                TrendPanel.Location = new System.Drawing.Point(0, 0);
                TrendPanel.Visible = true;
                TrendForm.FormClosing += new FormClosingEventHandler(TrendFormIsClosing);
                TrendForm.Resize += new EventHandler(TrendFormSizeChanged);
                TrendForm.Visible = false;
                TrendStatusLabel.Visible = false;
                UndockTrendToolStripMenuItem.Visible = true;
                DockTrendToolStripMenuItem.Visible = false;
                TrendForm.Click += new EventHandler(TrendBorderClick);
                TrendPanel.Click += new EventHandler(TrendBorderClick);
            }
            SelectEditPullDown();
        }

        /// <summary>
        /// While ScrollM is unchecked, any focus arriving at M goes straight to ScrollM, so M can
        /// only keep focus while ScrollM is checked.
        /// </summary>
        private void MFocusEvent(object sender, EventArgs e)
        {
            if (!ScrollM.Checked)
            {
                ScrollM.Focus();
            }
        }
        #endregion

        #region General Form Sizing Functions

        /// <summary>
        /// Counts children that are both visible and still embedded; hidden and undocked forms are
        /// ignored, so the result is 0 to 8. All eight fields are used without null checks, so
        /// InitForms must have run.
        /// </summary>
        private int NumberOfOpenForms()
        {
            int result = 0;

            if (ConfigForm.Visible && !ConfigForm.TopLevel)
            {
                result++;
            }
            if (DNPForm.Visible && !DNPForm.TopLevel)
            {
                result++;
            }
            if (MasterForm.Visible && !MasterForm.TopLevel)
            {
                result++;
            }
            if (OutstationForm.Visible && !OutstationForm.TopLevel)
            {
                result++;
            }
            if (MessagesForm.Visible && !MessagesForm.TopLevel)
            {
                result++;
            }
            if (ChangeEventsForm.Visible && !ChangeEventsForm.TopLevel)
            {
                result++;
            }
            if (PointViewForm.Visible && !PointViewForm.TopLevel)
            {
                result++;
            }
            if (TrendForm.Visible && !TrendForm.TopLevel)
            {
                result++;
            }

            return result;
        }

        /// <summary>
        /// Places frm at the running location and size, then moves the location on for the next
        /// form. Normally the next slot lies directly below. In the four-form grid, after the
        /// second form it moves up one row and right one column. With UpperLeft (10,40) and 300x200
        /// slots, forms go to (10,40), (10,240), (310,40) and (310,240).
        /// </summary>
        private void UpdatePosition(ref Form frm, ref System.Drawing.Point newLocation, ref System.Drawing.Size newSize, int total, int thisOne)
        {
            frm.Location = newLocation;
            frm.Size = newSize;
            if (thisOne == 2 && total == 4)
            {
                newLocation.Y -= newSize.Height;
                newLocation.X += newSize.Width;
            }
            else
            {
                newLocation.Y += newSize.Height;
            }
        }

        /// <summary>
        /// Tiling handles one to four embedded children. Four share a 2x2 grid, fewer are stacked
        /// at full width with equal heights, and more than four fall back to cascading. With none
        /// open, nothing moves.
        /// </summary>
        private void TileWindows()
        {
            int thisOne = 0;
            System.Drawing.Point newLocation = UpperLeft;
            System.Drawing.Size frmSize, newSize;
            int total = NumberOfOpenForms();

            if (total <= 0)
            {
                return;
            }
            if (total > 4)
            {
                CascadeWindows();
                return;
            }

            // The working height is reduced by 25 before splitting. An 800x625 maximum becomes
            // 800x600, giving four 400x300 tiles, or three 800x200 strips for three forms.
            frmSize = CalculatedMaximumSize;
            frmSize.Height -= 25;
            if (total == 4)
            {
                newSize = new System.Drawing.Size(frmSize.Width/2, frmSize.Height/2);
            }
            else
            {
                newSize = new System.Drawing.Size(frmSize.Width, frmSize.Height/total);
            }

            // These checks must use the same order and conditions as NumberOfOpenForms so that
            // thisOne reaches total. The pre-increment makes the first placed form number 1, which
            // UpdatePosition needs to spot the second of four.
            if (ConfigForm.Visible && !ConfigForm.TopLevel)
            {
                UpdatePosition(ref ConfigForm, ref newLocation, ref newSize, total, ++thisOne);
            }
            if (DNPForm.Visible && !DNPForm.TopLevel)
            {
                UpdatePosition(ref DNPForm, ref newLocation, ref newSize, total, ++thisOne);
            }
            if (MasterForm.Visible && !MasterForm.TopLevel)
            {
                UpdatePosition(ref MasterForm, ref newLocation, ref newSize, total, ++thisOne);
            }
            if (OutstationForm.Visible && !OutstationForm.TopLevel)
            {
                UpdatePosition(ref OutstationForm, ref newLocation, ref newSize, total, ++thisOne);
            }
            if (MessagesForm.Visible && !MessagesForm.TopLevel)
            {
                UpdatePosition(ref MessagesForm, ref newLocation, ref newSize, total, ++thisOne);
            }
            if (ChangeEventsForm.Visible && !ChangeEventsForm.TopLevel)
            {
                UpdatePosition(ref ChangeEventsForm, ref newLocation, ref newSize, total, ++thisOne);
            }
            if (PointViewForm.Visible && !PointViewForm.TopLevel)
            {
                UpdatePosition(ref PointViewForm, ref newLocation, ref newSize, total, ++thisOne);
            }
            if (TrendForm.Visible && !TrendForm.TopLevel)
            {
                UpdatePosition(ref TrendForm, ref newLocation, ref newSize, total, ++thisOne);
            }
        }


        /// <summary>
        /// Hides all five child-specific Edit items, then shows and enables each one whose child
        /// form or hosted control has focus. Config, DNP and Trend have no item here. The null
        /// checks let this run before InitForms has built every child.
        /// </summary>
        private void SelectEditPullDown()
        {
            bool mustSetEditEnabled = false;

            PointViewEditToolStripMenuItem.Visible = false;
            MasterEditToolStripMenuItem.Visible = false;
            OutstationEditToolStripMenuItem.Visible = false;
            ChangeEventsEditToolStripMenuItem.Visible = false;
            MessagesEditToolStripMenuItem.Visible = false;
            if (MasterForm != null)
            {
                if (MasterForm.Focused || MessagesToSend.Focused)
                {
                    MasterEditToolStripMenuItem.Visible = true;
                    MasterEditToolStripMenuItem.Enabled = true;
                    mustSetEditEnabled = true;
                }
            }
            if (OutstationForm != null)
            {
                if (OutstationForm.Focused || RTUSimulation.Focused)
                {
                    OutstationEditToolStripMenuItem.Visible = true;
                    OutstationEditToolStripMenuItem.Enabled = true;
                    mustSetEditEnabled = true;
                }
            }
            if (ChangeEventsForm != null)
            {
                if (ChangeEventsForm.Focused || ChangeEvents.Focused)
                {
                    ChangeEventsEditToolStripMenuItem.Visible = true;
                    ChangeEventsEditToolStripMenuItem.Enabled = true;
                    mustSetEditEnabled = true;
                }
            }
            if (MessagesForm != null)
            {
                if (MessagesForm.Focused || M.Focused)
                {
                    MessagesEditToolStripMenuItem.Visible = true;
                    MessagesEditToolStripMenuItem.Enabled = true;
                    mustSetEditEnabled = true;
                }
            }
            if (PointViewForm != null)
            {
                if (PointViewForm.Focused || PointView.Focused)
                {
                    PointViewEditToolStripMenuItem.Visible = true;
                    PointViewEditToolStripMenuItem.Enabled = true;
                    mustSetEditEnabled = true;
                }
            }

            // When no listed child has focus, the Master item stays visible but disabled, so the
            // Edit menu still shows one entry.
            if (!mustSetEditEnabled)
            {
                MasterEditToolStripMenuItem.Enabled = false;
                MasterEditToolStripMenuItem.Visible = true;
            }
        }

        /// <summary>
        /// Works out the area children may use. UpperLeft sits one margin in from the left edge and
        /// one margin below the menu strip. The maximum size reaches the right edge less the margin
        /// and the border allowance, and down to 10 pixels above PageTab. If the main form is below
        /// FormRegion.minimumSize in either dimension, the previous values are kept.
        /// </summary>
        private void SetRegions()
        {
            if ((Size.Width >= (int)FormRegion.minimumSize) && (Size.Height >= (int)FormRegion.minimumSize))
            {
                UpperLeft = new System.Drawing.Point((int)FormRegion.margin, BRAVIRAMenuStrip.Location.Y+ BRAVIRAMenuStrip.Size.Height + (int)FormRegion.margin);
                CalculatedMaximumSize = new System.Drawing.Size(Size.Width - UpperLeft.X - (int)FormRegion.margin - (int)FormRegion.adjutmentForBorder, PageTab.Location.Y - UpperLeft.Y - 10);
            }
        }

        /// <summary>
        /// Hidden or undocked forms are skipped without moving newLoc, so only placed forms shift
        /// the next position 50 pixels right and down.
        /// </summary>
        private void CascadeOneWindow(ref Form frm, ref System.Drawing.Point newLoc, System.Drawing.Size newSize)
        {
            if (frm.Visible && !frm.TopLevel)
            {
                frm.Location = newLoc;
                newLoc.Y += 50;
                newLoc.X += 50;
                frm.Size = newSize;
            }
        }

        /// <summary>
        /// Every cascaded form gets the same size, shrunk by 50 pixels per open form in each
        /// direction. The last one, offset by 50 times (total - 1), therefore still ends 50 pixels
        /// inside the working area. With 800x600 and three forms, each is 650x450, at offsets 0, 50
        /// and 100.
        /// </summary>
        private void CascadeWindows()
        {
            System.Drawing.Point newLoc = UpperLeft;
            int total = NumberOfOpenForms();
            System.Drawing.Size frmSize = CalculatedMaximumSize;
            System.Drawing.Size newSize = new System.Drawing.Size(frmSize.Width - 50 * total, frmSize.Height - 50 * total);

            CascadeOneWindow(ref ConfigForm, ref newLoc, newSize);
            CascadeOneWindow(ref DNPForm, ref newLoc, newSize);
            CascadeOneWindow(ref MasterForm, ref newLoc, newSize);
            CascadeOneWindow(ref OutstationForm, ref newLoc, newSize);
            CascadeOneWindow(ref MessagesForm, ref newLoc, newSize);
            CascadeOneWindow(ref ChangeEventsForm, ref newLoc, newSize);
            CascadeOneWindow(ref PointViewForm, ref newLoc, newSize);
            CascadeOneWindow(ref TrendForm, ref newLoc, newSize);
        }

        /// <summary>
        /// Applies whichever layout LastSelectionWasTile records.
        /// </summary>
        private void TileOrCascade()
        {
            if (LastSelectionWasTile)
            {
                TileWindows();
            }
            else
            {
                CascadeWindows();
            }
        }
        #endregion

        #region Specific Form Sizing Functions and Events

        /// <summary>
        /// The chained assignment sets the menu check first and then gives the form the same value,
        /// keeping the check in step with visibility. The menu click handlers toggle by passing the
        /// negated check.
        /// </summary>
        public void ShowMasterForm(bool Visible)
        {
            MasterForm.Visible = masterConfigToolStripMenuItem.Checked = Visible; MasterStatusLabel.Visible = Visible;
            if (Visible)
            {
                // An empty grid gets one row, set up by InitBottomRow(0), before the form is
                // brought forward.
                if (MessagesToSend.Rows.Count <= 0)
                {
                    MessagesToSend.Rows.Add();
                    InitBottomRow(0);
                }
                SetMessagesToSendColumnWidth();
                // Focus comes after BringToFront so that SelectEditPullDown, run last, finds this
                // form focused and shows the Master Edit item.
                MasterForm.BringToFront();
                MasterForm.Focus();
            }
            SelectEditPullDown();
        }

        public void ShowOutstationForm(bool Visible)
        {
            OutstationForm.Visible = outstationConfigToolStripMenuItem.Checked = Visible; 
            OutstationStatusLabel.Visible = Visible;

            if (Visible)
            {
                // Column widths are recalculated on each show, not only at creation.
                SetRTUSimulationColumnWidth();
                OutstationForm.BringToFront();
                OutstationForm.Focus();
            }
            SelectEditPullDown();
        }

        public void ShowPointViewForm(bool Visible)
        {
            PointViewForm.Visible = pointDataToolStripMenuItem.Checked = Visible; 
            PointDataStatusLabel.Visible = Visible;

            if (Visible)
            {
                // Column widths are recalculated on each show of the point view.
                SetPointViewColumnWidths();
                PointViewForm.BringToFront();
                PointViewForm.Focus();
            }
            SelectEditPullDown();
        }

        public void ShowTrendForm(bool Visible)
        {
            TrendForm.Visible = TrendToolStripMenuItem.Checked = Visible; TrendStatusLabel.Visible = Visible;

            if (Visible)
            {
                TrendForm.BringToFront();
                TrendForm.Focus();
                // The trend view is only refreshed when showing; hiding leaves it as it was.
                UpdateTrendView();
            }
            SelectEditPullDown();
        }

        public void ShowChangeEventsForm(bool Visible)
        {
            ChangeEventsForm.Visible = changeEventLogToolStripMenuItem.Checked = Visible; ChangeEventsStatusLabel.Visible = Visible;

            if (Visible)
            {
                ChangeEventsForm.BringToFront();
                // Focus goes to the hosted ChangeEvents control rather than the form;
                // SelectEditPullDown accepts either.
                ChangeEvents.Focus();
            }
            SelectEditPullDown();
        }

        #region Change Events Form Events

        private void changeEventLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A checked item hides the form and an unchecked one shows it.
            ShowChangeEventsForm(!changeEventLogToolStripMenuItem.Checked);
        }

        #endregion

        public void ShowConfigForm(bool Visible)
        {
            ConfigForm.Visible = configSettingsToolStripMenuItem.Checked = Visible;
            ConfigStatusLabel.Visible = Visible;

            if (Visible)
            {
                ConfigForm.BringToFront();
                ConfigForm.Focus();
            }
            SelectEditPullDown();
        }
        #endregion
        
        #region Messages Form Events

        public void ShowMessagesForm(bool Visible)
        {
            MessagesForm.Visible = communicationToolStripMenuItem.Checked = Visible; MessagesStatusLabel.Visible = Visible;
            // The search-up Edit item is disabled and hidden on every call, whether showing or
            // hiding.
            MessagesSearchUpToolStripMenuItem.Enabled = false;
            MessagesSearchUpToolStripMenuItem.Visible = false;

            if (Visible)
            {
                MessagesForm.BringToFront();
                // Focus goes to M, which MFocusEvent passes to ScrollM unless ScrollM is checked.
                M.Focus();
            }

            SelectEditPullDown();
        }

        private void communicationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowMessagesForm(!communicationToolStripMenuItem.Checked);
        }
        #endregion

        #region Configuration Form Events

        private void configToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowConfigForm(!configSettingsToolStripMenuItem.Checked);
        }

        private void ConfigStatusLabel_Click(object sender, EventArgs e)
        {
            // Status-label clicks only ever show their form, never toggle it.
            ShowConfigForm(true);
        }

        private void MessagesStatusLabel_Click(object sender, EventArgs e)
        {
            ShowMessagesForm(true);
        }

        #endregion

        #region DNP Parameters Form Events

        public void ShowDNPForm(bool Visible)
        {
            DNPForm.Visible = dNPParametersToolStripMenuItem.Checked = Visible; DNPStatusLabel.Visible = Visible;

            if (Visible)
            {
                DNPForm.BringToFront();
                DNPForm.Focus();
            }
            SelectEditPullDown();
            // Borders are redrawn after every visibility change, including when hiding.
            DrawDNPPanelBorders();
        }


        private void dNPParametersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowDNPForm(!dNPParametersToolStripMenuItem.Checked);
        }

        private void DNPStatusLabel_Click(object sender, EventArgs e)
        {
            ShowDNPForm(true);
        }
        #endregion
        #region SizeChanged Event Handlers

        /// <summary>
        /// A docked child is not allowed to maximize over the main window's client area. If
        /// maximized, it is set back to Normal and given the working area at UpperLeft; undocked
        /// forms keep their state. If setting Size raises Resize again, the re-entered call skips
        /// this branch because the state is already Normal.
        /// </summary>
        private void AdjustMaximizedForm(ref Form frm)
        {
            if (frm.WindowState == FormWindowState.Maximized && !frm.TopLevel)
            {
                frm.WindowState = FormWindowState.Normal;
                frm.Size = CalculatedMaximumSize;
                frm.Location = UpperLeft;
            }
            frm.BringToFront();
            frm.Focus();
            SelectEditPullDown();
        }

        private void DNPFormSizeChanged(object sender, EventArgs e)
        {
            AdjustMaximizedForm(ref DNPForm);
            // Resizing can repaint DNPPanel and erase the lines drawn through CreateGraphics, so
            // they are drawn again.
            DrawDNPPanelBorders();
        }
        #endregion
    }
}
