/*
 * Handles the radar menu's button events for the two EBL/VRM pairs, the display orientation,
 * motion and position modes, and the target options: target type, history, CPA graphic, vector
 * settings and safe distance. Each handler reads the button's DomainData, writes the result into
 * the shared _TMng state or into SharedModuleManager.RadarTargetHandler, and then refreshes the
 * button text or selected child. The EBL/VRM handlers first call _TMng.EBLVRMSetCurrent with 0 or
 * 1, so that the SetEBL and SetVRM calls that follow act on that pair. Editing runs as Initialize
 * on the button click, Up/Down steps while adjusting, then OK or Cancel. The safe-distance slider
 * keeps the starting value in _OldSafeDistance so that Cancel or Close can put it back.
 */
using System;

using Torrimex.Toolkit.ExceptionManagement;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.Applications.Common;

namespace Torrimex.Obdatra.Applications.Radar
{
    public sealed partial class RadarController : ControllerBase
    {
        /// <summary>
        /// Rewrites the EBL1 adjust button's up-down text from _EBL1.Value. When _TMng.EBLRef is
        /// anything other than True, the "ns.Bearing.Var+u[000]" bearing format is used; when it is
        /// True, the BearingRel format is used. Returns without doing anything if the menu has no
        /// such button or _EBL1 is null.
        /// </summary>
        private void SetEBL1Button()
        {
            MultiButton btn = _pane.ApplicationMenu.GetButton( "VRMEBL1Panel", "btnAdjustEBL1" );
            if (btn==null || _EBL1==null) return;

            NauticalFormatProvider provider=NauticalFormatProvider.Instance;

            Angle ang=Angle.Deg((double)_EBL1.Value );

            btn.UpDownValue = (_TMng.EBLRef != EBLReferenceEnum.True ? string.Format( provider, "{0:ns.Bearing.Var+u[000]}", ang.InDeg ) : string.Format( provider, "{0:ns.BearingRel}", ang.InDeg ));
        }

        /// <summary>
        /// Same as SetEBL1Button, but for the second pair: it reads _EBL2 and updates the button on
        /// VRMEBL2Panel.
        /// </summary>
        private void SetEBL2Button()
        {
            MultiButton btn = _pane.ApplicationMenu.GetButton( "VRMEBL2Panel", "btnAdjustEBL2" );
            if (btn==null || _EBL2==null) return;

            NauticalFormatProvider provider=NauticalFormatProvider.Instance;

            Angle ang=Angle.Deg((double)_EBL2.Value );

            btn.UpDownValue = (_TMng.EBLRef != EBLReferenceEnum.True ? string.Format( provider, "{0:ns.Bearing.Var+u[000]}", ang.InDeg ) : string.Format( provider, "{0:ns.BearingRel}", ang.InDeg ));
        }

        /// <summary>
        /// Prepares one EBL value holder for editing. number 0 selects _EBL1 and any other value
        /// selects _EBL2. The starting bearing comes from _TMng.GetEBL(), which reads the pair
        /// chosen by the caller's earlier EBLVRMSetCurrent call. The holder's range is set to
        /// 0..359 in steps of 1, and the starting bearing is stored as PreservedValue, which is the
        /// value Cancel works from.
        /// </summary>
        private void InitializeEBL(int number)
        {
            NauticalFormatProvider provider=NauticalFormatProvider.Instance;

            Angle ang=Angle.Deg((double)_TMng.GetEBL() );
            ang.To360();
            MultiButton btn;

            if (number==0)
            {
                _EBL1.Max=359; _EBL1.Min=0; _EBL1.Fraction=1; 
                // The cast truncates the fraction, so for example a bearing of 123.9 is preserved
                // as 123.
                _EBL1.PreservedValue = (int)ang.InDeg;

                btn = _pane.ApplicationMenu.GetButton( "VRMEBL1Panel", "btnAdjustEBL1" );
                if (btn==null || _EBL1==null) return;

                btn.UpDownValue = (_TMng.EBLRef != EBLReferenceEnum.True ? string.Format( provider, "{0:ns.Bearing.Var+u[000]}", ang.InDeg ) : string.Format( provider, "{0:ns.BearingRel}", ang.InDeg ));
                
            }
            else
            {
                _EBL2.Max=359; _EBL2.Min=0; _EBL2.Fraction=1; 
                _EBL2.PreservedValue = (int)ang.InDeg;

                btn = _pane.ApplicationMenu.GetButton( "VRMEBL2Panel", "btnAdjustEBL2" );
                if (btn==null || _EBL1==null) return;

                btn.UpDownValue = (_TMng.EBLRef != EBLReferenceEnum.True ? string.Format( provider, "{0:ns.Bearing.Var+u[000]}", ang.InDeg ) : string.Format( provider, "{0:ns.BearingRel}", ang.InDeg ));
            }
        }

        /// <summary>
        /// Makes pair 0 current before InitializeVRM(0) so the value it reads from _TMng belongs to
        /// VRM1. Any exception is passed to ExceptionManager.Publish and does not escape the click
        /// handler.
        /// </summary>
        private void DoAdjustVRM1ButtonClick( object sender, EventArgs e )
        {
            try
            {
                _TMng.EBLVRMSetCurrent(0);
                InitializeVRM(0);
            }
            catch( Exception ex )
            {
                ExceptionManager.Publish( ex );
            }
        }

        /// <summary>
        /// Selects pair 0 again because another pair may have become current since editing began.
        /// After _VRM1.Cancel(), whatever _VRM1.Value then holds is sent to _TMng, and the pair-1
        /// buttons are rebuilt.
        /// </summary>
        private void DoAdjustVRM1CancelClick(object sender, System.EventArgs e)
        {
            _TMng.EBLVRMSetCurrent(0);

            _VRM1.Cancel();
            _TMng.SetVRM( _VRM1.Value );
            SetUpRangeBearing1Buttons();
        }


        /// <summary>
        /// Commits the VRM1 edit. Pair 0 is made current, _VRM1.OK() is called, the resulting Value
        /// is sent to _TMng, and the pair-1 range/bearing buttons are refreshed.
        /// </summary>
        private void DoAdjustVRM1OKClick(object sender, System.EventArgs e)
        {
            _TMng.EBLVRMSetCurrent(0);

            _VRM1.OK();
            
            _TMng.SetVRM( _VRM1.Value );
            
            SetUpRangeBearing1Buttons();
        }
		

        /// <summary>
        /// Applies one or more steps to VRM1. The sender's DomainData holds "direction|count"; for
        /// example "DOWN|5" gives up=false and times=5. Any first field other than "UP" means down.
        /// Without a '|' the defaults give a single step up, and a count of zero or less runs no
        /// steps. A count that is not numeric makes Convert.ToInt32 throw, and this handler does
        /// not catch it.
        /// </summary>
        private void DoAdjustVRM1(object sender, MultiChangedEventArgs e)
        {
            _TMng.EBLVRMSetCurrent(0);

            string[] arg;
            int times = 1;
            bool up = true;

            arg = ((MultiButton)sender).DomainData.Split( '|' );
            if ( arg != null && arg.Length > 1 )
            {
                up	  = arg[0] == "UP";
                times = Convert.ToInt32( arg[1] );
            }

            for( int i = 0; i < times; ++i )
            {
                if( up )
                {
                    _VRM1.Up();
                }
                else
                {
                    _VRM1.Down();
                    // The clamp is applied after every down step, so the range never goes below
                    // zero, even partway through a multi-step move.
                    if( _VRM1.Value < 0 )
                    {
                        _VRM1.Value = 0;
                    }
                }
            }
            // The value is sent to _TMng only once, after all the steps, and then the button text
            // is refreshed.
            _TMng.SetVRM( _VRM1.Value );
            SetVRM1Button();
        }

        /// <summary>
        /// Makes pair 0 current and loads EBL1 for editing through InitializeEBL(0). Any exception
        /// is published rather than left to propagate.
        /// </summary>
        private void DoAdjustEBL1ButtonClick( object sender, EventArgs e )
        {
            try
            {
                _TMng.EBLVRMSetCurrent(0);
                InitializeEBL(0);
            }
            catch( Exception ex )
            {
                ExceptionManager.Publish( ex );
            }
        }

        /// <summary>
        /// Reselects pair 0, calls _EBL1.Cancel(), sends the resulting _EBL1.Value to _TMng, and
        /// rebuilds the pair-1 buttons.
        /// </summary>
        private void DoAdjustEBL1CancelClick(object sender, System.EventArgs e)
        {
            _TMng.EBLVRMSetCurrent(0);

            _EBL1.Cancel();
            _TMng.SetEBL( _EBL1.Value );
            SetUpRangeBearing1Buttons();
        }


        /// <summary>
        /// Reselects pair 0, accepts the edit with _EBL1.OK(), and sends the accepted value to
        /// _TMng before refreshing the buttons.
        /// </summary>
        private void DoAdjustEBL1OKClick(object sender, System.EventArgs e)
        {
            _TMng.EBLVRMSetCurrent(0);

            _EBL1.OK();
            _TMng.SetEBL( _EBL1.Value );
            
            SetUpRangeBearing1Buttons();
        }
		

        /// <summary>
        /// Uses the same "direction|count" parsing as DoAdjustVRM1, but does not clamp at zero.
        /// Range handling is left to _EBL1, whose Min and Max InitializeEBL set to 0 and 359.
        /// </summary>
        private void DoAdjustEBL1(object sender, MultiChangedEventArgs e)
        {
            _TMng.EBLVRMSetCurrent(0);
            
            string[] arg;
            int times = 1;
            bool up = true;

            arg = ((MultiButton)sender).DomainData.Split( '|' );
            if ( arg != null && arg.Length > 1 )
            {
                up    = arg[0] == "UP";
                times = Convert.ToInt32( arg[1] );
            }

            for( int i = 0; i < times; ++i )
            {
                if( up )
                {
                    _EBL1.Up();
                }
                else
                {
                    _EBL1.Down();
                }
            }
            _TMng.SetEBL( _EBL1.Value );
            SetEBL1Button();
        }

        /// <summary>
        /// "On" turns off _TMng.EBLVRM1OffsetEnabled. "Off" and any other value leave _TMng
        /// unchanged. In every case the sender's selected child is set to the received DomainData.
        /// </summary>
        private void DoCentreEBL1(object sender, MultiChangedEventArgs e)
        {
            switch( e.EventTemplate.DomainData )
            {
                case "On":
                    _TMng.EBLVRM1OffsetEnabled=false;
                    break;
                case "Off":
                    break;
                default:
                    break;
            }
            UpdateButtonSelectedChild( sender, e.EventTemplate.DomainData );		
        }

        /// <summary>
        /// Update the EBL-VRM settings on menu buttons.
        /// </summary>
        /// <param name="number">Number of EBL-VRM</param>
        /// <param name="on">EBL flag</param>
        /// <param name="details">Details flag</param>
        /// <param name="ebl">EBL in degree</param>
        /// <param name="vrm">VRM in metres</param>
        public void UpdateVRMEBL(int number, bool on, bool details, double ebl, double vrm, EBLReferenceEnum eblref)
        {
            // number 0 writes the pair-1 properties and any other value writes pair 2. All four
            // values go into _TMng before any button is touched.
            if (number==0)
            {
                _TMng.EBLVRM1On=on;
                _TMng.EBLVRM1DetailsOn=details;
                _TMng.EBL1AngleInDeg = ebl;
                _TMng.VRM1DistanceInM = vrm;
            }
            else
            {
                _TMng.EBLVRM2On=on;
                _TMng.EBLVRM2DetailsOn=details;
                _TMng.EBL2AngleInDeg = ebl;
                _TMng.VRM2DistanceInM = vrm;
            }
            // Converts to the 1-based suffix used in button names: 0 becomes 1, giving
            // "VRMEBL1Panel" and "btnAdjustEBL1", and 1 becomes 2. Only a result of 1 selects
            // VRMEBL1Panel.
            number = number+0x01;

            // The toggle button is labelled with the localized "On" text on every call, whatever
            // the on argument is. The on argument only reaches the _TMng flag.
            string btnText = LT.Get( "On" );
            string panelName = number==1 ? "VRMEBL1Panel" : "VRMEBL2Panel";

			NauticalFormatProvider provider=NauticalFormatProvider.Instance;
			// The format is chosen from the eblref argument, not from _TMng.EBLRef, using the same
			// True/non-True split as SetEBL1Button.
			string eblText = (eblref != EBLReferenceEnum.True ? string.Format( provider, "{0:ns.Bearing.Var+u[000]}", ebl ) : string.Format( provider, "{0:ns.BearingRel}", ebl ));

			MultiButton btn=_pane.ApplicationMenu.GetButton( panelName, "btnAdjustEBL"+number );
			if (btn!=null)
			{
					// DomainData keeps the raw number, converted with the current culture's
					// ToString. The display text is kept separately in AdditionalButtonText.
					btn.DomainData = ebl.ToString();
					btn.State = ButtonState.Active;
					btn.AdditionalButtonText = eblText;
			}

			btn=_pane.ApplicationMenu.GetButton( panelName, "btnAdjustVRM"+number );
			if (btn!=null)
			{
					btn.DomainData = vrm.ToString();
					btn.State = ButtonState.Active;
					// NauticalFormatProvider.DistFmt picks the format string from the distance
					// itself, and the same value is then formatted with it.
					btn.AdditionalButtonText = string.Format( provider, NauticalFormatProvider.DistFmt(vrm), vrm );
			}

			btn=_pane.ApplicationMenu.GetButton( panelName, "btnVRMEBL"+number );
			if (btn!=null)
			{
					btn.AdditionalButtonText=btnText;
					// DomainData is made equal to the localized label so that
					// SetButtonCurrentChild can find the child with that text.
					btn.DomainData=btn.AdditionalButtonText;
					btn.State = ButtonState.Active;
					SetButtonCurrentChild( btn, btnText );
			}

			btn=_pane.ApplicationMenu.GetButton( panelName, "btnVRMEBL"+number+"Data" );
			if (btn!=null)
			{
					btn.AdditionalButtonText=LT.Get( details ? "On" : "Off" );
					btn.DomainData=btn.AdditionalButtonText;
					btn.State = ButtonState.Active;
					SetButtonCurrentChild( btn, btn.DomainData );
			}

			// This button only needs to be made active; its text and data are left unchanged.
			btn = _pane.ApplicationMenu.GetButton( panelName, "btnGoToFloatingEBL"+number+"Panel" );
			if (btn!=null)
			{
					btn.State = ButtonState.Active;
			}
		}

		
        /// <summary>
        /// Shows or hides pair 2. "On" activates the data button found by the name "btnVRMEBL2Data"
        /// and sets EBLVRM2On. "Off" deactivates the button and clears the flag. Any other value
        /// changes nothing. EnableVRMEBLButton2 and SetUpRangeBearing2Buttons then run in every
        /// case.
        /// </summary>
        private void DoShowVRMEBL2(object sender, MultiChangedEventArgs e)
        {
			
			MultiButton btn=_pane.ApplicationMenu.GetButton( "btnVRMEBL2Data" );

            switch( e.EventTemplate.DomainData )
            {
                case "On":
					btn.State=ButtonState.Active;
                   _TMng.EBLVRM2On=true;
                    break;
                case "Off":
					btn.State=ButtonState.Inactive;
                    _TMng.EBLVRM2On=false;
                    break;
                default:
                    break;
            }
            UpdateButtonSelectedChild( sender, e.EventTemplate.DomainData );
			EnableVRMEBLButton2();
            SetUpRangeBearing2Buttons();
        }

        /// <summary>
        /// Sets or clears _TMng.EBLVRM2DetailsOn for "On" or "Off" and leaves it unchanged for any
        /// other value. The button's selected child always follows the received DomainData.
        /// </summary>
        private void DoVRMEBL2Data(object sender, MultiChangedEventArgs e)
        {
            switch( e.EventTemplate.DomainData )
            {
                case "On":
                    _TMng.EBLVRM2DetailsOn=true;
                    break;
                case "Off":
                    _TMng.EBLVRM2DetailsOn=false;
                    break;
                default:
                    break;
            }
            UpdateButtonSelectedChild( sender, e.EventTemplate.DomainData );
        }

        /// <summary>
        /// Makes pair 1 (the second pair) current and loads VRM2 for editing. Any exception is
        /// published and not rethrown.
        /// </summary>
        private void DoAdjustVRM2ButtonClick( object sender, EventArgs e )
        {
            try
            {
                _TMng.EBLVRMSetCurrent(1);
                InitializeVRM(1);
            }
            catch( Exception ex )
            {
                ExceptionManager.Publish( ex );
            }
        }

        /// <summary>
        /// Reselects pair 1 and calls _VRM2.Cancel(). Unlike the VRM1 handler, it sends
        /// _VRM2.PreservedValue, not Value, to _TMng before rebuilding the pair-2 buttons.
        /// </summary>
        private void DoAdjustVRM2CancelClick(object sender, System.EventArgs e)
        {
            _TMng.EBLVRMSetCurrent(1);

            _VRM2.Cancel();
            _TMng.SetVRM( _VRM2.PreservedValue );
            SetUpRangeBearing2Buttons();
        }


        /// <summary>
        /// Reselects pair 1 and calls _VRM2.OK(). It then sends _VRM2.PreservedValue to _TMng, the
        /// same property the cancel handler uses.
        /// </summary>
        private void DoAdjustVRM2OKClick(object sender, System.EventArgs e)
        {
            _TMng.EBLVRMSetCurrent(1);

            _VRM2.OK();
            
            _TMng.SetVRM( _VRM2.PreservedValue );
            
            SetUpRangeBearing2Buttons();
        }
		

        /// <summary>
        /// Uses the same "direction|count" stepping as DoAdjustVRM1, applied to _VRM2. Each down
        /// step is clamped at zero, and the total is sent to _TMng once, after the loop.
        /// </summary>
        private void DoAdjustVRM2(object sender, MultiChangedEventArgs e)
        {
            _TMng.EBLVRMSetCurrent(1);

            string[] arg;
            int times = 1;
            bool up = true;

            arg = ((MultiButton)sender).DomainData.Split( '|' );
            if ( arg != null && arg.Length > 1 )
            {
                up	  = arg[0] == "UP";
                times = Convert.ToInt32( arg[1] );
            }

            for( int i = 0; i < times; ++i )
            {
                if( up )
                {
                    _VRM2.Up();
                }
                else
                {
                    _VRM2.Down();
                    if( _VRM2.Value < 0 )
                    {
                        _VRM2.Value = 0;
                    }
                }
            }
            _TMng.SetVRM( _VRM2.Value );
            SetVRM2Button();
        }

        /// <summary>
        /// Makes pair 1 current and initializes EBL2 through InitializeEBL(1). Any exception is
        /// published.
        /// </summary>
        private void DoAdjustEBL2ButtonClick( object sender, EventArgs e )
        {
            try
            {
                _TMng.EBLVRMSetCurrent(1);
                InitializeEBL(1);
            }
            catch( Exception ex )
            {
                ExceptionManager.Publish( ex );
            }
        }

        /// <summary>
        /// Reselects pair 1, calls _EBL2.Cancel(), sends the resulting _EBL2.Value to _TMng, and
        /// refreshes the pair-2 buttons.
        /// </summary>
        private void DoAdjustEBL2CancelClick(object sender, System.EventArgs e)
        {
            _TMng.EBLVRMSetCurrent(1);

            _EBL2.Cancel();
            _TMng.SetEBL( _EBL2.Value );
            SetUpRangeBearing2Buttons();
        }


        /// <summary>
        /// Reselects pair 1, accepts with _EBL2.OK(), and sends the accepted value to _TMng.
        /// </summary>
        private void DoAdjustEBL2OKClick(object sender, System.EventArgs e)
        {
            _TMng.EBLVRMSetCurrent(1);

            _EBL2.OK();
            _TMng.SetEBL( _EBL2.Value );
            
            SetUpRangeBearing2Buttons();
        }
		

        /// <summary>
        /// Parses the input like DoAdjustEBL1, but tests the direction once and then runs a
        /// single-direction loop. The number of Up or Down calls is the same as in the per-step
        /// form.
        /// </summary>
        private void DoAdjustEBL2(object sender, MultiChangedEventArgs e)
        {
            _TMng.EBLVRMSetCurrent(1);

            string[] arg;
            int times = 1;
            bool up = true;

            arg = ((MultiButton)sender).DomainData.Split( '|' );
            if ( arg != null && arg.Length > 1 )
            {
                up	  = arg[0] == "UP";
                times = Convert.ToInt32( arg[1] );
            }

            if( up )
            {
                for( int i = 0; i < times; ++i )
                {
                    _EBL2.Up();
                }
            }
            else
            {
                for( int i = 0; i < times; ++i )
                {
                    _EBL2.Down();
                }
            }
            _TMng.SetEBL( _EBL2.Value );
            SetEBL2Button();
        }

        /// <summary>
        /// Same as DoCentreEBL1, but for pair 2: "On" clears EBLVRM2OffsetEnabled and every other
        /// value changes nothing except the selected child.
        /// </summary>
        private void DoCentreEBL2(object sender, MultiChangedEventArgs e)
        {
            switch( e.EventTemplate.DomainData )
            {
                case "On":
                    _TMng.EBLVRM2OffsetEnabled=false;
                    break;
                case "Off":
                    break;
                default:                    break;
            }
            UpdateButtonSelectedChild( sender, e.EventTemplate.DomainData );
        }

        /// <summary>
        /// Maps "HeadUp", "CourseUp" and "NorthUp" to _TMng.Orientation and ignores any other
        /// value. The button is then set from the Orientation that _TMng holds after the
        /// assignment, not from the incoming text, and it gets null when that value matches none of
        /// the three.
        /// </summary>
        private void DoRadarOrientation(object sender, MultiChangedEventArgs e)
        {
            MultiButton btn = sender as MultiButton;

            if( null == sender )
            {
                return;
            }

            switch( e.EventTemplate.DomainData )
            {
                case "HeadUp":
                    _TMng.Orientation = OrientationEnum.HeadUp;
                    break;
                case "CourseUp":
                    _TMng.Orientation = OrientationEnum.CourseUp;
                    break;
                case "NorthUp":
                    _TMng.Orientation = OrientationEnum.NorthUp;
                    break;
                default:
                    break;
            }

            switch( _TMng.Orientation )
            {
                case OrientationEnum.CourseUp:
                    btn.SetValue( "CourseUp" );
                    break;
                case OrientationEnum.HeadUp:
                    btn.SetValue( "HeadUp" );
                    break;
                case OrientationEnum.NorthUp:
                    btn.SetValue( "NorthUp" );
                    break;
                default:
                    btn.SetValue( null );
                    break;
            }
        }

        /// <summary>
        /// Only "Relative" and "True" change the motion mode. MotionModeChanged is called on every
        /// event with the mode _TMng now holds, even when nothing changed.
        /// </summary>
        private void DoMotionMode(object sender, MultiChangedEventArgs e)
        {
            switch( e.EventTemplate.DomainData )
            {
                case "Relative":
                    _TMng.MotionMode = MotionEnum.Relative;
                    break;
                case "True":
                    _TMng.MotionMode = MotionEnum.True;
                    break;
                default:
                    break;
            }

            MotionModeChanged(_TMng.MotionMode);
        }

        /// <summary>
        /// Resets the true-motion position on the canvas only when the pane is a RadarPaneForm. For
        /// any other pane type the event does nothing.
        /// </summary>
        private void DoResetTMPosition(object sender, MultiChangedEventArgs e)
        {
            RadarPaneForm form = _pane as RadarPaneForm;
            if (form != null)
            {
                form._Canvas.ResetTrueMotionMode();
            }
        }

        /// <summary>
        /// Shows _TMng.PositionMode on the Position button. Offset can be shown here, and a value
        /// outside the three known modes sets the button to null.
        /// </summary>
        public void SetPositionMode()
        {
            MultiButton btn = _pane.ApplicationMenu.GetButton( "OrientationPanel", "btnPosition" );

            if (btn==null) return;

			string s;
			
			switch( _TMng.PositionMode )
			{
				case PositionEnum.Center:
					s="Center";
					break;
				case PositionEnum.LookAhead:
					s="LookAhead";
					break;
				case PositionEnum.Offset:
					s="Offset";
					break;
				default:
					s=null;
					break;
			}
			
            btn.SetValue( s );
        }

        /// <summary>
        /// Only "Center" and "LookAhead" can be chosen from this button, so Offset cannot be set
        /// here. The text is then read back from _TMng.PositionMode with the same mapping as
        /// SetPositionMode, so the button can still show "Offset".
        /// </summary>
        private void DoPosition(object sender, MultiChangedEventArgs e)
        {
            MultiButton btn = sender as MultiButton;
            if (btn == null)
            {
                return;
            }

            switch( e.EventTemplate.DomainData )
            {
                case "Center":
                    _TMng.PositionMode = PositionEnum.Center;
                    break;
                case "LookAhead":
                    _TMng.PositionMode = PositionEnum.LookAhead;
                    break;
                default:
                    break;
            }

			string s;
			
			switch( _TMng.PositionMode )
			{
				case PositionEnum.Center:
					s="Center";
					break;
				case PositionEnum.LookAhead:
					s="LookAhead";
					break;
				case PositionEnum.Offset:
					s="Offset";
					break;
				default:
					s=null;
					break;
			}
			
            btn.SetValue( s );
        }

        /// <summary>
        /// The assignment inside each call both stores the type in _TMng.TargetType and passes it
        /// to the handler. This happens only while the view's interaction handler is a
        /// RadarAcquireTargetIH. Otherwise _TMng is unchanged, but the button still selects the
        /// received child. The incoming value for the storm type is "Storm Centre", with a space.
        /// </summary>
        private void DoTargetType(object sender, MultiChangedEventArgs e)
        {
			RadarAcquireTargetIH handler=_View.InteractionHandler as RadarAcquireTargetIH;
			
            if( null != handler )
            {
                switch( e.EventTemplate.DomainData )
                {
                    case "Normal":
						handler.SetAquiredTargetType( _TMng.TargetType = TargetTypeEnum.Normal );
                        break;
                    case "Storm Centre":
						handler.SetAquiredTargetType( _TMng.TargetType = TargetTypeEnum.StormCentre );
					break;
                    default:
                        break;
                }
            }
            
            UpdateButtonSelectedChild( sender, e.EventTemplate.DomainData );
        }
        #region Target Trail
        	#region Show Target History
		/// <summary>
		/// "On" and "Off" set _TMng.ShowTargetHistory and any other value leaves it unchanged. The
		/// selected child is updated in all cases.
		/// </summary>
		private void DoShowTargetHistory( object sender, MultiChangedEventArgs e )
        {
            switch( e.EventTemplate.DomainData )
            {
            case "On":
                _TMng.ShowTargetHistory = true;
                break;
            case "Off":
                _TMng.ShowTargetHistory = false;
                break;
            default:
                break;
            }
            
            UpdateButtonSelectedChild( sender, e.EventTemplate.DomainData );
        }
        #endregion


        #endregion

        /// <summary>
        /// Deletes every target through the shared RadarTargetHandler. The event arguments are not
        /// read.
        /// </summary>
        private void DoCancelAllTargets( object sender, MultiChangedEventArgs e)
        {
            SharedModuleManager.RadarTargetHandler.DeleteAllTargets();
        }

        /// <summary>
        /// Asks _TMng to hide the target details. The button data is not read.
        /// </summary>
        private void DoHideMARPAData( object sender, MultiChangedEventArgs e )
        {
            _TMng.HideTargetdetails();
        }

        #region Show CPA Graphic
        /// <summary>
        /// Sets _TMng.ShowCPA from "On" or "Off", then shows or hides the CPA graphic from the flag
        /// itself. An unrecognized value therefore re-applies the current setting. The graphic is
        /// only touched while a view exists and its interaction handler is a RadarTargetDataIH.
        /// </summary>
        private void DoShowCPAGraphic( object sender, MultiChangedEventArgs e )
        {
			switch( e.EventTemplate.DomainData )
			{
				case "On":
					_TMng.ShowCPA = true;
					break;
				case "Off":
					_TMng.ShowCPA = false;
					break;
				default:
					break;
            }
			RadarTargetDataIH handler;
			if( _View != null )
			{
				handler = _View.InteractionHandler as RadarTargetDataIH;
				if( handler != null )
				{
					if( _TMng.ShowCPA )
					{
						handler.ShowCPA();
					}
					else
					{
						handler.HideCPA();
					}
				}
			}

            UpdateButtonSelectedChild( sender, e.EventTemplate.DomainData );			
        }
		#endregion

        /// <summary>
        /// Maps "Relative", "True" and "Match Motion" to VectorRefEnum, where "Match Motion"
        /// becomes Match. If the sender is not a MultiButton, the handler returns before changing
        /// anything.
        /// </summary>
        private void DoVectorReference(object sender, MultiChangedEventArgs e)
        {
            MultiButton btn = sender as MultiButton;
            if (btn == null)
            {
                return;
            }

            switch( e.EventTemplate.DomainData)
            {
            case "Relative":
                _TMng.VectorRef = VectorRefEnum.Relative;
                break;
            case "True":
                _TMng.VectorRef = VectorRefEnum.True;
                break;
            case "Match Motion":
                _TMng.VectorRef = VectorRefEnum.Match;
                break;
            default:
                break;
            }
            
            UpdateButtonSelectedChild( sender, e.EventTemplate.DomainData );
        }

        #region VectorLength

        /// <summary>
        /// Pulls VectorLength from the shared RadarTargetHandler into
        /// _VectorDuration.PreservedValue. It then writes that number, as text, into the button's
        /// DomainData and selects the child with the same text.
        /// </summary>
        public void UpdateVectorLengthButton()
        {
            string text;
            MultiButton btn;
            
            _VectorDuration.PreservedValue = SharedModuleManager.RadarTargetHandler.VectorLength;

            text = _VectorDuration.PreservedValue.ToString();
            btn = _pane.ApplicationMenu.GetButton( "MARPAOptionsPanel", "btnVectorLength" );
            if( btn != null )
            {
                btn.DomainData = _VectorDuration.PreservedValue.ToString();

                SetButtonCurrentChild( btn, text );
            }
        }
		
        /// <summary>
        /// Parses DomainData as an integer and writes it to both VectorLength and HistoryLength, so
        /// the two always match; for example "6" sets both to 6. A non-numeric value makes
        /// Convert.ToInt32 throw before either one is set.
        /// </summary>
        private void DoVectorLength(object sender, MultiChangedEventArgs e)
        {
            int time;
            time = Convert.ToInt32( e.EventTemplate.DomainData );
            
            SharedModuleManager.RadarTargetHandler.VectorLength = time;
            SharedModuleManager.RadarTargetHandler.HistoryLength = time;

            UpdateButtonSelectedChild( sender, e.EventTemplate.DomainData );
        }
        #endregion
		
		#region Set Safe Distance

        /// <summary>
        /// Makes the MARPA panel button active or inactive to match enabled. Any exception,
        /// including one from the menu lookup, is swallowed.
        /// </summary>
        public void RadarTTEnabledChanged(bool enabled)
        {
            try
            {
                MultiButton btn = _pane.ApplicationMenu.GetButton( "MainPanel", "btnGoToMARPAPanel" );
                if( btn != null )
                {
                    btn.State = enabled ? ButtonState.Active : ButtonState.Inactive;
                }
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Closing the slider puts the danger zone back to _OldSafeDistance. That value is the
        /// snapshot taken in DoSafeDistanceClick, or the last value accepted by OK.
        /// </summary>
        private void DoSafeDistanceClose(object sender, System.EventArgs e)
        {
            SharedModuleManager.RadarTargetHandler.DangerZoneInM = _OldSafeDistance;
        }
		
		
        /// <summary>
        /// Reads the slider value in the current "DistanceLarge" display unit: NauticalMiles and
        /// any unrecognized unit go through Distance.NM, Miles through Distance.SM and Kilometers
        /// through Distance.KM. Metres are rounded with Convert.ToInt32, which rounds halves to
        /// even, so 1234.5 becomes 1234 and 1235.5 becomes 1236. The result is stored both in the
        /// handler and in _OldSafeDistance, so a later Close keeps it.
        /// </summary>
        private void DoSafeDistanceOkClick(object sender, System.EventArgs e)
        {
            Distance d;

            MultiButton btn = _pane.ApplicationMenu.GetButton( "MARPAOptionsPanel", "btnSafeDistance" );
            if( btn == null )
            {
                return;
            }

            NauticalFormatProvider provider=NauticalFormatProvider.Instance;

            IUnitConversionInformation info = provider.GetUnitInfo( "DistanceLarge" );

            switch( info.CurrentDisplayUnit )
            {
                case "NauticalMiles":
                default:
                    d = Distance.NM(Convert.ToDouble( btn.SliderValue ));
                    break;

                case "Miles":
                    d = Distance.SM(Convert.ToDouble( btn.SliderValue ));
                    break;

                case "Kilometers":
                    d = Distance.KM(Convert.ToDouble( btn.SliderValue ));
                    break;
			}
            SharedModuleManager.RadarTargetHandler.DangerZoneInM = _OldSafeDistance = Convert.ToInt32( d.InMeters );
        }

        /// <summary>
        /// Stops the slider, redraws the safe zone at the saved radius, and restores that radius in
        /// the shared handler, undoing any previews.
        /// </summary>
        private void DoSafeDistanceCancelClick(object sender, System.EventArgs e)
        {
            base.CancelSlider();
            ChangeSafeZoneValues(_OldSafeDistance);
            SharedModuleManager.RadarTargetHandler.DangerZoneInM = _OldSafeDistance;
        }

        /// <summary>
        /// Starts the slider, then snapshots the current DangerZoneInM before any preview. Cancel
        /// and Close depend on this snapshot to restore the starting value.
        /// </summary>
        private void DoSafeDistanceClick(object sender, System.EventArgs e)
        {
            base.StartSlider();
            _OldSafeDistance = SharedModuleManager.RadarTargetHandler.DangerZoneInM;
            ChangeSafeZoneValues(_OldSafeDistance);
        }
		
		
        /// <summary>
        /// Previews a slider move while it is still active. The new value goes through the same
        /// unit mapping and rounding as OK, but only reaches _TMng.SafeZoneRadiusChanged.
        /// RadarTargetHandler.DangerZoneInM is not written until OK.
        /// </summary>
        private void DoSafeDistanceChanged(object sender, ValueChangedEventArgs e)
        {
            Distance d;

            if( base.SliderStillActive( e ) )
            {
                MultiButton btn = _pane.ApplicationMenu.GetButton( "MARPAOptionsPanel", "btnSafeDistance" );
                if( btn == null )
                {
                    return;
                }
                                
                NauticalFormatProvider provider=NauticalFormatProvider.Instance;

                IUnitConversionInformation info = provider.GetUnitInfo( "DistanceLarge" );

                switch( info.CurrentDisplayUnit )
                {
                    case "NauticalMiles":
                    default:
                        d = Distance.NM(Convert.ToDouble( e.NewValue ));
                        break;

                    case "Miles":
                        d = Distance.SM(Convert.ToDouble( e.NewValue ));
                        break;

                    case "Kilometers":
                        d = Distance.KM(Convert.ToDouble( e.NewValue ));
                        break;
				}
                _TMng.SafeZoneRadiusChanged( Convert.ToInt32( d.InMeters ) );

            }
        }
        #endregion
    }
}
