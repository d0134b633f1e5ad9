/*
 * Keeps the radar menu buttons in step with radar handler values. Each handler receives a new sea
 * clutter mode, gain, gain mode, FTC level, range offset or bearing offset, stores it in a
 * controller field, and rewrites the matching MultiButton's slider or up-down value, display text
 * and domain data. The range rider flags read from SharedModuleManager.RadarHandler outrank the
 * mode passed in, so the two range rider toggles only choose a mode and delegate to
 * STCSeaModeChanged or GainModeChanged. Missing buttons are skipped, but any field set before the
 * button lookup is still updated.
 */
using System;
using System.Runtime.InteropServices;

using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.ClientChannelHandling;
using Torrimex.Obdatra.ClientChannels;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.SharedUI;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.GlobalEvent;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Toolkit.ExceptionManagement;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.Common.UnitConversion.Constants;
using Torrimex.Obdatra.ServerStatusTracking;

namespace Torrimex.Obdatra.Applications.Radar
{
	public sealed partial class RadarController : ControllerBase
	{
        #region Public Methods
		public void STCSeaModeChanged(int mode)
		{
            RadarHandler handler = SharedModuleManager.RadarHandler;
			_seaMode = (SeaModeEnum) mode;

			MultiButton btnSea = _pane.ApplicationMenu.GetButton( "btnSeaClutter" ) ;
			MultiButton btnSeaMode = _pane.ApplicationMenu.GetButton( "btnSeaClutterMode" ) ;

			if( btnSea != null )
			{
				// The handler's range rider flag wins over mode. The slider then shows the
				// handler's sea value as a percentage and the mode button reads Range Rider,
				// whatever mode was passed.
				if( handler.IsSeaRangeRiderSet )
				{				
					_seaClutter = btnSea.SliderValue = Conversion.BytesToPercentage( handler.STCSeaValue ) ;
					btnSea.AdditionalButtonText =
						btnSea.DomainData = string.Concat( btnSea.SliderValue, btnSea.SliderSmallTickSuffix ) ;

					MultiButton.SetValue( btnSeaMode, "Range Rider" ) ;
					return;
				}				

				// Underscores become spaces, so SEA_MODE_HARBOUR gives "SEA MODE HARBOUR", which
				// serves as both domain data and translation key. mode must name a SeaModeEnum
				// member, because GetName returns null for any other value.
				string domainString = Enum.GetName(typeof(SeaModeEnum), _seaMode).Replace('_', ' ');
					
				if( ( mode == (int)Torrimex.Obdatra.EventMediatorPublishableEvents.SeaModeEnum.SEA_MODE_AUTOMATIC ) ||
					( mode == (int)Torrimex.Obdatra.EventMediatorPublishableEvents.SeaModeEnum.SEA_MODE_HARBOUR ) )
				{
					// Automatic and harbour modes park the slider at seaAuto and show the
					// translated mode name instead of a number.
					_seaClutter = btnSea.SliderValue = seaAuto;
					btnSea.DomainData = domainString;
					btnSea.AdditionalButtonText = LT.Get( domainString );
				}
				else
				{											
					// The manual display text is the slider value plus the slider's small tick
					// suffix; for example, 40 with suffix "%" gives "40%".
					_seaClutter = btnSea.SliderValue = Conversion.BytesToPercentage( handler.STCSeaValue ) ;

					btnSea.AdditionalButtonText =
						btnSea.DomainData = string.Concat( btnSea.SliderValue, btnSea.SliderSmallTickSuffix ) ;
				}

				MultiButton.SetValue( btnSeaMode, domainString ) ;
			}
		}

		public void RangeOffsetChanged( int val )
		{
			try
			{
                // Nothing is stored or shown until _ZeroRangeOffset exists.
                if (_ZeroRangeOffset == null)
                {
                    return;
                }

                // The value is stored before the button lookup, so it is kept even when the
                // installation panel button isn't present.
                _ZeroRangeOffset.Value = val;

                MultiButton btnRangeOffset = _pane.ApplicationMenu.GetButton("InstallationPanel", "btnRangeOffset");

                if (btnRangeOffset == null)
                {
                    return;
                }

                // The offset is shown as the plain integer in the up-down value, button text and
                // domain data; for example, -12 gives "-12".
                string disString  = val.ToString();

                btnRangeOffset.UpDownValue = disString;
                btnRangeOffset.AdditionalButtonText = disString;
                btnRangeOffset.DomainData = btnRangeOffset.AdditionalButtonText;

                SetButtonCurrentChild(btnRangeOffset, disString);
			}
			catch
			{
			}
		}

		public void GainValueChanged( byte val )
		{
			RadarHandler handler = SharedModuleManager.RadarHandler;
			MultiButton btnGain = _pane.ApplicationMenu.GetButton( "AdjustRadarPanel", "btnGain" ) ;

			if( btnGain != null )
			{
				// With gain range rider set, or in manual mode, val itself becomes the slider
				// value and the text is val with a percent sign (55 gives "55%"). Only automatic
				// and harbour modes replace it with gainAuto and Auto.
				if( handler.IsGainRangeRiderSet )
				{										
					_gain = btnGain.SliderValue = val ;
					btnGain.AdditionalButtonText =
						btnGain.DomainData = string.Format( "{0}%", val ) ;
				}
				else if( ( handler.GainMode == (int)Torrimex.Obdatra.EventMediatorPublishableEvents.GainModeEnum.GAIN_MODE_AUTOMATIC || 
						handler.GainMode == (int)Torrimex.Obdatra.EventMediatorPublishableEvents.GainModeEnum.GAIN_MODE_HARBOUR ) )
				{
					_gain = btnGain.SliderValue = gainAuto;

                    btnGain.AdditionalButtonText = LT.Get( "Auto" ) ;
					btnGain.DomainData = "Auto";
				}
				else
				{
					_gain = btnGain.SliderValue = val ;
					btnGain.AdditionalButtonText =
						btnGain.DomainData = string.Format( "{0}%", val ) ;
				}
			}
		}

		public void GainRangeRiderModeChanged( bool toSet )
		{
			// Turning range rider off falls back to the handler's current gain mode.
			// GainModeChanged still checks the handler's range rider flag, and that flag decides
			// the display.
			GainModeEnum mode = toSet 
				? GainModeEnum.GAIN_MODE_RANGE_RIDER 
				: (GainModeEnum) SharedModuleManager.RadarHandler.GainMode;

            GainModeChanged( (int)mode ) ;
		}

		public void SeaRangeRiderModeChanged( bool toSet )
		{
			// Uses the same fallback as the gain toggle, but with the handler's STC sea mode.
			SeaModeEnum mode = toSet 
				? SeaModeEnum.SEA_MODE_RANGE_RIDER 
				: (SeaModeEnum) SharedModuleManager.RadarHandler.STCSeaMode;

			STCSeaModeChanged( (int)mode ) ;
		}

		public void GainModeChanged( int mode )
		{
			_gainMode = (GainModeEnum) mode;
			RadarHandler handler = SharedModuleManager.RadarHandler;

			MultiButton btnGain = _pane.ApplicationMenu.GetButton( "AdjustRadarPanel", "btnGain" ) ;
			MultiButton btnGainMode = _pane.ApplicationMenu.GetButton( "AdjustRadarPanel", "btnGainMode" ) ;

			if( btnGain != null )
			{
				// As with sea clutter, the handler's range rider flag outranks mode, and the
				// slider shows the handler's gain converted by BytesToPercentage.
				if( handler.IsGainRangeRiderSet )
				{						
					_gain = btnGain.SliderValue = Conversion.BytesToPercentage( handler.GainValue ) ;
					btnGain.AdditionalButtonText =
						btnGain.DomainData = string.Concat( btnGain.SliderValue, btnGain.SliderSmallTickSuffix ) ;

					if( btnGainMode != null )
					{
						btnGainMode.SetValue( "Range Rider" ) ;
                    }
				}
				else if( ( mode == (int)GainModeEnum.GAIN_MODE_AUTOMATIC || 
					mode == (int)GainModeEnum.GAIN_MODE_HARBOUR ) )
				{
                    // DomainData is set first because the translated button text is looked up from
                    // it.
                    btnGain.DomainData = "Auto";
                    btnGain.AdditionalButtonText = LT.Get(btnGain.DomainData);

					_gain = btnGain.SliderValue = gainAuto;

					if( btnGainMode != null )
					{
						btnGainMode.SetValue( "Auto" );
					}
				}
				else
				{										
					_gain = btnGain.SliderValue = Conversion.BytesToPercentage( handler.GainValue ) ;
					btnGain.AdditionalButtonText =
						btnGain.DomainData = string.Concat( btnGain.SliderValue, btnGain.SliderSmallTickSuffix ) ;

					if( btnGainMode != null )
					{
						btnGainMode.SetValue( "Manual" ) ;
					}
				}
			}
		}

		public void FTCValueChanged( byte val )
		{
			// The level is stored even when the FTC button is missing. The text is val with a
			// percent sign, so 30 gives "30%".
			_FTCLevel = val;

			MultiButton btnFTC = _pane.ApplicationMenu.GetButton( "AdjustRadarPanel", "btnFTCLevel" ) ;

			if( btnFTC != null )
			{
				btnFTC.SliderValue = (float) val ;
                btnFTC.AdditionalButtonText = string.Format( "{0}%", val );
			}
		}

        public void LocalBearingOffsetChanged( ushort offset )
		{
            try
            {
                if (_BearingAlignment == null)
                {
                    return;
                }

                _BearingAlignment.Value = offset;

                MultiButton btnBearingAlignment = _pane.ApplicationMenu.GetButton("InstallationPanel", "btnBearingAlignment");

                if (btnBearingAlignment == null)
                {
                    return;
                }

                // offset is divided by ten in integer arithmetic before the degree symbol is
                // appended, so 1234 is shown as 123 followed by the symbol.
                int bearing = Convert.ToInt32(offset / 10);
                string disString = bearing.ToString() + Conversion.DegreesSymbol;

                btnBearingAlignment.UpDownValue = disString;
                btnBearingAlignment.AdditionalButtonText = disString;
                btnBearingAlignment.DomainData = btnBearingAlignment.AdditionalButtonText;

                SetButtonCurrentChild(btnBearingAlignment, disString);
            }
            catch
            {
            }
		}

		#endregion


        #region Nested Classes

        /// <summary>
        /// Signatures for passing a target's key with its data strings, and for removing a target
        /// by key.
        /// </summary>
        public delegate void DelegateUpdateTargetData(string key, string[] data);
        public delegate void DelegateRemoveTargetData(string key);

        #endregion
    }
}
