/*
 * Radar pane that hosts a RadarCanvas under a six-panel status bar and routes zoom, pan,
 * visibility, menu-mode and panel-click events to the canvas, the RadarController and the shared
 * radar handler. The constructor builds and attaches the canvas and subscribes to the event
 * mediator; Dispose unsubscribes before detaching and freeing the canvas. The canvas's PPI is
 * detached when the pane is hidden and re-attached when it is shown, and both hiding and
 * activating the pane reset the controller's default interaction handler. A single properties form
 * for test values can be opened over the PPI and is forgotten when it closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.Common.Enumerations;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.EventMediator;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Toolkit.SettingsPanel;

namespace Torrimex.Obdatra.Applications.Radar
{
    public sealed class RadarPaneForm : PaneBaseControl
    {
        #region Variables
        /// <summary>
        /// Created in the constructor and set to null by Dispose; OnVisibleChanged checks it for
        /// null, while most other members use it directly.
        /// </summary>
        public RadarCanvas _Canvas;
        /// <summary>
        /// At most one properties form is held: ShowTestValuesInputform closes any earlier one
        /// before creating another, and the form's Closed handler clears this field.
        /// </summary>
        PropertiesForm _PropertiesForm;
        public InfoStatusBar infoStatusBar1;
        private StatusBarPanel RangePanel;
        private StatusBarPanel RingsPanel;
        private StatusBarPanel OrientationPanel;
        private StatusBarPanel MotionPanel;
        private StatusBarPanel StatusPanel;
        private StatusBarPanel CursorRangeBearingPanel;
        private System.ComponentModel.IContainer components;
        #endregion Variables

        #region Constructor/Destructor
        public RadarPaneForm()
        {
            // The designer layout must run first so that pnlPane and the status bar exist before
            // the canvas is added to the panel.
            InitializeComponent();

            _Canvas = new RadarCanvas();
            _Canvas.Location = new Point(0, 26);
            _Canvas.Name = "RadarCanvas";
            _Canvas.Dock = DockStyle.Fill;
            _Canvas.ForeColor = System.Drawing.Color.Black;
            _Canvas.BackColor = Color.Black;
            pnlPane.ForeColor = Color.Black;
            pnlPane.BackColor = Color.Black;
            pnlPane.Controls.Add(_Canvas);
            // Child index 0 puts the canvas at the front of the z-order, so it is docked last and,
            // with DockStyle.Fill, takes the space left below the top-docked status bar.
            pnlPane.Controls.SetChildIndex(_Canvas, 0);
            // The PPI is attached at construction; OnVisibleChanged later detaches and re-attaches
            // it as the pane is hidden and shown.
            _Canvas.AttachPPI();
            _Canvas.PaneBaseForm = this;
            this.SetHelpTopic("300.htm");
            // This subscription is undone in Dispose, where Unsubscribe sits inside the canvas
            // null check.
            EventMediatorFacade.Subscribe(this, true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Owned resources are released only when disposing is true; base.Dispose runs last
                // in every case.
                if (Controller != null)
                {
                    Controller.Dispose();
                }
                if (_Canvas != null)
                {
                    // Unsubscribing comes before the canvas is detached and disposed, and setting
                    // the field to null keeps a second Dispose call from repeating these steps.
                    EventMediatorFacade.Unsubscribe(this);

                    _Canvas.DetachPPI();
                    _Canvas.Dispose();
                    _Canvas = null;
                }
                if (_PropertiesForm != null)
                {
                    _PropertiesForm.Dispose();
                    _PropertiesForm = null;
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        public override void ShowTestValuesInputform()
        {
            if (_PropertiesForm != null)
            {
                _PropertiesForm.Close();
            }

            // The new form is bound to the canvas's PPI and its peak buffer controller plus the
            // shared test pattern generator and spoke handler; the string arguments are passed
            // through as given.
            _PropertiesForm = new PropertiesForm(_Canvas.PPI, _Canvas.PPI.PeakBufferController,
               SharedModuleManager.RadarTestPatternGenerator,
               SharedModuleManager.RadarSpokeHandler,
               "SharedLocal",
               "RCommon", "RImage", "RTest", "RProperties", "RConfig", "RDebug", "GuardZones");
            // The Closed handler clears the field so that Cleanup and Dispose do not act on a form
            // that has already closed.
            _PropertiesForm.Closed += new EventHandler(_PropertiesForm_Closed);
            _PropertiesForm.Show();
        }
        #endregion Constructor/Destructor

        #region Properties
        public override bool CacheThisPane
        {
            get { return false; }
        }
        #endregion Properties

        #region Form Designer/Events
        /// <summary>
        /// Designer-generated layout: a status bar docked at the top of pnlPane with six borderless
        /// panels, the last of which springs to fill the remaining width; panel clicks go to
        /// _InfoBar_PanelClick.
        /// </summary>
        private void InitializeComponent()
        {
            this.infoStatusBar1 = new Torrimex.Obdatra.Common.UI.InfoStatusBar();
            this.RangePanel = new System.Windows.Forms.StatusBarPanel();
            this.RingsPanel = new System.Windows.Forms.StatusBarPanel();
            this.OrientationPanel = new System.Windows.Forms.StatusBarPanel();
            this.MotionPanel = new System.Windows.Forms.StatusBarPanel();
            this.StatusPanel = new System.Windows.Forms.StatusBarPanel();
            this.CursorRangeBearingPanel = new System.Windows.Forms.StatusBarPanel();
            this.pnlPane.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RangePanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RingsPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OrientationPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MotionPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StatusPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CursorRangeBearingPanel)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlPane
            // 
            this.pnlPane.Controls.Add(this.infoStatusBar1);
            this.pnlPane.Name = "pnlPane";
            this.pnlPane.Size = new System.Drawing.Size(592, 624);
            this.pnlPane.Controls.SetChildIndex(this.pnlBorderRight, 0);
            this.pnlPane.Controls.SetChildIndex(this.pnlBorderTop, 0);
            this.pnlPane.Controls.SetChildIndex(this.pnlBorderBottom, 0);
            this.pnlPane.Controls.SetChildIndex(this.pnlBorderLeft, 0);
            this.pnlPane.Controls.SetChildIndex(this.infoStatusBar1, 0);
            // 
            // pnlBorderLeft
            // 
            this.pnlBorderLeft.Name = "pnlBorderLeft";
            this.pnlBorderLeft.Size = new System.Drawing.Size(4, 616);
            // 
            // pnlBorderRight
            // 
            this.pnlBorderRight.Location = new System.Drawing.Point(588, 0);
            this.pnlBorderRight.Name = "pnlBorderRight";
            this.pnlBorderRight.Size = new System.Drawing.Size(4, 624);
            // 
            // pnlBorderTop
            // 
            this.pnlBorderTop.Name = "pnlBorderTop";
            this.pnlBorderTop.Size = new System.Drawing.Size(588, 4);
            // 
            // pnlBorderBottom
            // 
            this.pnlBorderBottom.Location = new System.Drawing.Point(0, 620);
            this.pnlBorderBottom.Name = "pnlBorderBottom";
            this.pnlBorderBottom.Size = new System.Drawing.Size(588, 4);
            // 
            // infoStatusBar1
            // 
            this.infoStatusBar1.BorderColor = System.Drawing.Color.White;
            this.infoStatusBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.infoStatusBar1.Font = new System.Drawing.Font("NewsGoth BT", 10F, (System.Drawing.FontStyle.Bold));
            this.infoStatusBar1.LineAlignment = System.Drawing.StringAlignment.Near;
            this.infoStatusBar1.Location = new System.Drawing.Point(4, 4);
            this.infoStatusBar1.Name = "infoStatusBar1";
            this.infoStatusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.RangePanel,
            this.RingsPanel,
            this.OrientationPanel,
            this.MotionPanel,
            this.StatusPanel,
            this.CursorRangeBearingPanel});
            this.infoStatusBar1.ShowPanels = true;
            this.infoStatusBar1.Size = new System.Drawing.Size(592, 26);
            this.infoStatusBar1.SizingGrip = false;
            this.infoStatusBar1.StringAlignment = System.Drawing.StringAlignment.Near;
            this.infoStatusBar1.StringFormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            this.infoStatusBar1.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.infoStatusBar1.TabIndex = 10;
            this.infoStatusBar1.PanelClick += new System.Windows.Forms.StatusBarPanelClickEventHandler(this._InfoBar_PanelClick);
            // 
            // RangePanel
            // 
            this.RangePanel.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
            this.RangePanel.Width = 130;
            this.RangePanel.Name = "RangePanel";
            // 
            // RingsPanel
            // 
            this.RingsPanel.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
            this.RingsPanel.Width = 134;
            this.RingsPanel.Name = "RingsPanel";
            // 
            // OrientationPanel
            // 
            this.OrientationPanel.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
            this.OrientationPanel.Width = 50;
            this.OrientationPanel.Name = "OrientationPanel";
            // 
            // MotionPanel
            // 
            this.MotionPanel.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
            this.MotionPanel.Width = 50;
            this.MotionPanel.Name = "MotionPanel";
            // 
            // StatusPanel
            // 
            this.StatusPanel.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
            this.StatusPanel.Width = 80;
            this.StatusPanel.Name = "StatusPanel";
            // 
            // CursorRangeBearingPanel
            // 
            this.CursorRangeBearingPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.CursorRangeBearingPanel.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
            this.CursorRangeBearingPanel.Name = "CursorRangeBearingPanel";
            // 
            // RadarPaneForm
            // 
            this.Name = "RadarPaneForm";
            this._HelpProvider.SetShowHelp(this, false);
            this.Size = new System.Drawing.Size(592, 624);
            this.pnlPane.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.RangePanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RingsPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OrientationPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MotionPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StatusPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CursorRangeBearingPanel)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion Form Designer/Events

        #region Overrides
        /// <summary>
        /// Acts only when the controller is a RadarController: if the current interaction handler
        /// is the floating-EBL handler the EBL is recentred, otherwise, including when there is no
        /// view handler or no current handler, the canvas restores its position mode.
        /// </summary>
        public override void ShowBoat()
        {
            RadarController radarController = Controller as RadarController;
            if (radarController != null)
            {
                if ((_Canvas.ViewHandler != null) &&
                    (_Canvas.ViewHandler.CurrentInteractionHandler != null))
                {
                    if (_Canvas.ViewHandler.CurrentInteractionHandler is RadarFloatingEBLIH)
                        radarController.RecenterEBL();
                    else
                    {
                        _Canvas.RestorePositionMode();
                    }
                }
                else
                {
                    _Canvas.RestorePositionMode();
                }
            }
        }

        ///<summary>
        ///Handle Zoom In and Zoom out key events on the ApplicationContainer. Return true if the event was consumed
        ///by the control implementing this method
        ///(i.e. it handled the event, and the event should not be passed back to ApplicationContainer)
        ///and return false if the event was NOT handled, and the event should be passed back to ApplicationContainer to
        ///process as normal.<br>
        ///When a Zoom event is received by the ApplicationContainer, it checks to see if there are any open dialogs and then calls this method.<br>
        ///It is good practice that any time that a pane is showing a dialog it implements this method and passes the event to the dialog<br>
        ///but can also allow the pane itself to handle the event if the globe view has the focus.
        ///</summary>
        ///<param name="keyCode">KeyPressed</param>
        public override bool ZoomEvent(Keys keyCode)
        {
            // With a dialog on top, the key goes to that dialog and the event counts as handled,
            // whatever the dialog does with it.
            if (HasOpenDialogs)
            {
                TopDialog.HandleZoomButton(keyCode);
            }
            else
            {
                // Without the network the key is not consumed and is passed back to the container.
                if (NetworkAvailabilityHandler.Instance.IsNetworkAvailable)
                {
                    // Which key lowers the range depends on the product: for X1 the Add key means
                    // range down, for other products Subtract does; any key that is not the
                    // range-down key, including the other one, raises the range.
                    bool isRangeDownKey = ((AppSettingsHelper.Product == ProductCode.X1) ? keyCode == Keys.Add : keyCode == Keys.Subtract);
                    if (isRangeDownKey)
                        SharedModuleManager.RadarHandler.RangeDown();
                    else
                        SharedModuleManager.RadarHandler.RangeUp();
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Keys the base class accepts never reach the code below. Arrow keys either move the
        /// floating EBL centre in the key's direction when the floating-EBL handler is current, or
        /// move the canvas offset in the opposite direction; for example, Left calls OffsetMoved
        /// with MOVE_RIGHT.
        /// </summary>
        public override bool PanEvent(Keys keyCode)
        {
            if (base.PanEvent(keyCode))
            {
                return true;
            }

            // Without a view handler or current interaction handler the arrow keys do nothing, but
            // the event is still reported as handled.
            if ((_Canvas.ViewHandler != null) && ( _Canvas.ViewHandler.CurrentInteractionHandler != null)
                && (_Canvas.ViewHandler.CurrentInteractionHandler != null))
            {
                switch (keyCode)
                {
                    // Left moves the floating EBL centre left or otherwise moves the offset right;
                    // the Right, Up and Down cases follow the same pattern with their own
                    // directions.
                    case Keys.Left:
                         if (_Canvas.ViewHandler.CurrentInteractionHandler is RadarFloatingEBLIH)
                            {
                                // The EBL/VRM list symbol is found on its layer by type; if there
                                // is none, the key has no effect.
                                VRMEBLListSymbol symbol = _Canvas.GetLayer(RadarLayerEnum.EBLVRM.ToString()).FindFirst(new SearchBySymbolType(typeof(VRMEBLListSymbol))) as VRMEBLListSymbol;
                                if (symbol != null)
                                {
                                    // The symbol is moved first, then the controller is told of
                                    // the same move, then the canvas is redrawn to show it.
                                    symbol.CenterMove(MoveEnum.MOVE_LEFT);
                                    (Controller as RadarController).CenterMoveByKey(MoveEnum.MOVE_LEFT);
                                    _Canvas.Redraw();
                                }
                            }
                            else
                                _Canvas.OffsetMoved(MoveEnum.MOVE_RIGHT);
                        break;
                    case Keys.Right:
                            if (_Canvas.ViewHandler.CurrentInteractionHandler is RadarFloatingEBLIH)
                            {//Check for floating EBL repositoning move, 
                                VRMEBLListSymbol symbol = _Canvas.GetLayer(RadarLayerEnum.EBLVRM.ToString()).FindFirst(new SearchBySymbolType(typeof(VRMEBLListSymbol))) as VRMEBLListSymbol;
                                if (symbol != null)
                                {
                                    symbol.CenterMove(MoveEnum.MOVE_RIGHT);
                                    (Controller as RadarController).CenterMoveByKey(MoveEnum.MOVE_RIGHT);
                                    _Canvas.Redraw();
                                }
                            }
                            else
                                _Canvas.OffsetMoved(MoveEnum.MOVE_LEFT);
                        break;
                    case Keys.Up:
                            if (_Canvas.ViewHandler.CurrentInteractionHandler is RadarFloatingEBLIH)
                            {//Check for floating EBL repositoning move, 
                                VRMEBLListSymbol symbol = _Canvas.GetLayer(RadarLayerEnum.EBLVRM.ToString()).FindFirst(new SearchBySymbolType(typeof(VRMEBLListSymbol))) as VRMEBLListSymbol;
                                if (symbol != null)
                                {
                                    symbol.CenterMove(MoveEnum.MOVE_UP);
                                    (Controller as RadarController).CenterMoveByKey(MoveEnum.MOVE_UP);
                                    _Canvas.Redraw();
                                }
                            }
                            else
                                _Canvas.OffsetMoved(MoveEnum.MOVE_DOWN);
                        break;
                    case Keys.Down:
                            if (_Canvas.ViewHandler.CurrentInteractionHandler is RadarFloatingEBLIH)
                            {//Check for floating EBL repositoning move, 
                                VRMEBLListSymbol symbol = _Canvas.GetLayer(RadarLayerEnum.EBLVRM.ToString()).FindFirst(new SearchBySymbolType(typeof(VRMEBLListSymbol))) as VRMEBLListSymbol;
                                if (symbol != null)
                                {
                                    symbol.CenterMove(MoveEnum.MOVE_DOWN);
                                    (Controller as RadarController).CenterMoveByKey(MoveEnum.MOVE_DOWN);
                                    _Canvas.Redraw();
                                }
                            }
                            else
                                _Canvas.OffsetMoved(MoveEnum.MOVE_UP);
                        break;
                    default:
                        break;
                }
            }

            // Returns true even for keys that match no case, so the container never handles a pan
            // key once the base class has declined it.
            return true;
        }

        public override void Cleanup()
        {
            if (_PropertiesForm != null)
            {
                // The form is only hidden, not closed, so the field keeps its reference and
                // Dispose releases the form later.
                _PropertiesForm.Hide();
            }

            base.Cleanup();
        }
        #endregion Overrides

        #region Protected Methods
        protected override void InitialisePaneChild()
        {
            _ApplicationType = ApplicationType.Radar;
        }

        protected override void RefreshTheme()
        {
            base.RefreshTheme();

            // The base theme refresh runs first, then the status bar takes its colours and font
            // from the current theme, with the border reusing the foreground colour.
            infoStatusBar1.ForeColor = _currentTheme.GetColor("StatusBarForeColor");
            infoStatusBar1.BackColor = _currentTheme.GetColor("StatusBarBackColor");
            infoStatusBar1.Font = _currentTheme.GetFont("StatusBarFont");

            this.infoStatusBar1.BorderColor = _currentTheme.GetColor("StatusBarForeColor");
        }

        public override void ActivatePane()
        {
            base.ActivatePane();
            RadarController radarController = Controller as RadarController;
            if (radarController != null)
            {
                // Activating the pane returns the controller to its default interaction handler,
                // as hiding the pane does in OnVisibleChanged.
                radarController.ResetDefaultIH();
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                // The IsPPIActive checks keep attach and detach from running twice, such as when
                // the pane first becomes visible after the constructor has already attached the
                // PPI.
                if (_Canvas != null && !_Canvas.IsPPIActive())
                {
                    _Canvas.AttachPPI();
                }
            }
            else
            {
                if (_Canvas != null && _Canvas.IsPPIActive())
                {
                    _Canvas.DetachPPI();
                }

                // Hiding the pane also resets the controller's default interaction handler, as
                // ActivatePane does.
                RadarController radarController = Controller as RadarController;
                if (radarController != null)
                {
                    radarController.ResetDefaultIH();
                }
            }
        }
        #endregion Protected Methods

        #region Event Handlers
        private void _PropertiesForm_Closed(object sender, EventArgs e)
        {
            // Clearing the field lets ShowTestValuesInputform, Cleanup and Dispose skip a form
            // that has already closed.
            _PropertiesForm = null;
        }


        private void _InfoBar_PanelClick(object sender, StatusBarPanelClickEventArgs e)
        {
            // Panels are told apart by Name, which the designer sets to the field name; clicks on
            // the other four panels do nothing.
            switch (e.StatusBarPanel.Name)
            {
                case "StatusPanel":
                    // Clicking the status panel flips the shared radar handler's IsMARPASupported
                    // flag.
                    SharedModuleManager.RadarHandler.IsMARPASupported = !SharedModuleManager.RadarHandler.IsMARPASupported;

                    break;
                case "CursorRangeBearingPanel":

                    RadarController radarController = Controller as RadarController;
                    if (radarController != null)
                    {
                        // Clicking the cursor panel tells the controller that the cursor view has
                        // changed; with no RadarController the click is ignored.
                        radarController.CursorViewChanged();
                    }
                    
                    break;
            }
        }

        #endregion Event Handlers

        public override void  AppUIModeChanged(UIMode newMode)
        {
            // The view handler is told whether menu mode is on; in menu mode focus returns to the
            // last focused control of the current menu panel, otherwise focus is cleared.
            _Canvas.ViewHandler.SetMenuMode(newMode == UIMode.Menu);
            if (newMode == UIMode.Menu)
            {
                _PaneFocusManager.SetFocus(_ApplicationMenu.CurrentPanel.LastFocus);
            }
            else
            {
                _PaneFocusManager.SetFocus(null);
            }
        }

        protected override void SetFocusableControls()
        {
            // With a dialog open, the base class decides focus; otherwise only the application
            // menu is focusable, under a one-dimensional vertical policy, and its focus is
            // initialised.
            if (HasOpenDialogs)
            {
                base.SetFocusableControls();
            }
            else
            {
                _PaneFocusManager.SetPolicy(new FocusPolicy1DVertical());
                _PaneFocusManager.SetFocusableControls(true, _ApplicationMenu);
                _ApplicationMenu.InitFocus();
            }
        }

        public override Canvas GetCanvas()
        {
            // Returns the radar canvas, which is null once Dispose has run.
            return _Canvas;
        }

        /// <summary>
        /// Checks if the visible application panel displays the main menu.
        /// The current application menu indicates the root panel 
        /// and no subpanel is open.
        /// </summary>
        /// <returns>True if the top panel is hte main menu and no subpanel is open</returns>
        protected override bool ShowsMainMenu()
        {
            // The comparison is by name, so the root panel must be named exactly MainPanel for
            // this to return true.
            return _ApplicationMenu.CurrentPanel.Name == "MainPanel" && _ApplicationMenu.HasSubpanel == false;
        }



    }
}
