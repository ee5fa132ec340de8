/*
 * Marks runs of consecutive primary bars whose volume exceeds a multiple of the 15-bar average,
 * colouring those bars and, once a run reaches three bars, drawing a box over its price range
 * labelled with its net ask-minus-bid delta. Each primary call first settles the previous bar
 * (adding its delta, drawing the box, or clearing the zone if that bar failed) and then tests the
 * current bar. A 1-tick series and OnMarketData tally ask-side and bid-side volume that the
 * primary series reads and zeroes each bar; in realtime the delta comes from an order-flow
 * cumulative delta indicator instead. All zone state lives in shared fields.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript.DrawingTools;

namespace NinjaTrader.NinjaScript.Indicators.OBVIVAN
{
    [Gui.CategoryOrder("Template", 1)]
	public class MelneVex : Indicator
	{
        /// <summary>
        /// Number of qualifying bars in the current zone; the box is drawn only once it exceeds 2,
        /// and it goes back to 0 on the first tick after a bar that failed both volume tests.
        /// </summary>
        private int nHighVolumeBarsCount;
        /// <summary>
        /// Set when the current bar passes either volume test and cleared on every new primary bar,
        /// so at the first-tick step it tells whether the bar just finished qualified; it also
        /// stops a bar that passes both tests from being counted twice.
        /// </summary>
        private bool bHighVolumeActivated;
        /// <summary>
        /// Highest high and lowest low across the zone's bars; 0 means unset, so the first
        /// qualifying bar always overwrites them.
        /// </summary>
        private double dHighPriceOfBar;
        private double dLowPriceOfBar;
        /// <summary>
        /// Left edge of the box: the time of the zone's first qualifying bar.
        /// </summary>
        private DateTime tStartRectangleTime = DateTime.Now;
        /// <summary>
        /// Right edge of the box: the current bar's time, or the start time plus the hours-ahead
        /// setting when extending.
        /// </summary>
        private DateTime tEndRectangleTime = DateTime.Now;
        /// <summary>
        /// Seeded with the clock time so the first zone's start time normally differs from it and
        /// sets nZoneStartBar.
        /// </summary>
        private DateTime tLastStartTime = DateTime.Now;
        /// <summary>
        /// Bar index used in the drawing tags, so every redraw of one zone replaces the same
        /// rectangle and text instead of adding new ones.
        /// </summary>
        private int nZoneStartBar;
        /// <summary>
        /// Box colour for the current draw; always reassigned from the delta sign before it is
        /// used.
        /// </summary>
        private Brush pBIDASKCOLOR = Brushes.Gray;
        private Gui.Tools.SimpleFont deltaFont = new Gui.Tools.SimpleFont("Arial", 10) { Size = 10, Bold = true };
        /// <summary>
        /// Running net delta of the zone, summed bar by bar and cleared together with the zone.
        /// </summary>
        private long lVolumeDelta;
        /// <summary>
        /// Ask-side and bid-side volume of the current primary bar, filled by the tick series and
        /// OnMarketData and zeroed at each new primary bar.
        /// </summary>
        private long lAskDelta;
        private long lBidDelta;
        /// <summary>
        /// Order-flow cumulative delta in BidAsk mode with a per-bar period; the realtime delta is
        /// read from it.
        /// </summary>
        private OrderFlowCumulativeDelta cumulativeDelta;
        protected override void OnStateChange()
		{
			if (State == State.SetDefaults) 
			{
				Description									= @"Enter the description for your new custom Indicator here.";
				Name										= "MelneVex";
				Calculate									= Calculate.OnBarClose;
				IsOverlay									= true;
				DisplayInDataBox							= true;		
				DrawOnPricePanel							= true;
				DrawHorizontalGridLines						= true;
				DrawVerticalGridLines						= true;
				PaintPriceMarkers							= true;
				ScaleJustification							= NinjaTrader.Gui.Chart.ScaleJustification.Right;
				//Disable this property if your indicator requires custom values that cumulate with each new market data event. 
				IsSuspendedWhileInactive					= true;
                string strLicenseCode = "ABC123SingleIndicator";
                string strVendorName = "ABC123Trader";
                string strSupportEMail = "support@vendor.example";
                string strWebSite = "https://vendor.example";
                VendorLicense(strVendorName, strLicenseCode, strWebSite, strSupportEMail);

            } else if (State == State.Configure) 
			{
                Name = "";
                // Adds the 1-tick series that becomes BarsInProgress 1 and drives the bid/ask
                // tallies and the updates of cumulativeDelta.
                AddDataSeries(Data.BarsPeriodType.Tick, 1);
            } else if (State == State.DataLoaded) 
			{		
				// Created at DataLoaded, after the added tick series exists; the last argument is
				// its size filter, 0 here.
				cumulativeDelta = OrderFlowCumulativeDelta(CumulativeDeltaType.BidAsk, CumulativeDeltaPeriod.Bar, 0);
            }
		}

		protected override void OnBarUpdate()
		{
			// Applies to both series, so until the primary series has 10 bars no ticks are tallied
			// either.
			if (CurrentBars[0] < 10)
			{
				return;
			}
            if (BarsInProgress == 0)
            {

                if (BarsInProgress == 0)
                {

                    // With Calculate.OnBarClose this is true on each primary call, so the block
                    // below settles the previous bar's results before the current bar is tested.
                    if (IsFirstTickOfBar)
                    {

                        // checl if the volume bar was activated
                        if (bHighVolumeActivated && State == State.Realtime)
                        {
                            // calculate delta from the Order Flow Indicator
                            lVolumeDelta = lVolumeDelta + (long)(cumulativeDelta.DeltaClose[0] - cumulativeDelta.DeltaOpen[0]);
                            Print("Delta Net: " + lVolumeDelta);
                        }
                        else if (bHighVolumeActivated)
                        {
                            // Outside realtime the tallies of the 1-tick series are used;
                            // ask-side volume counts positive and bid-side negative, as in realtime.
                            lVolumeDelta = lVolumeDelta + lAskDelta - lBidDelta;
                        }

                        // rectangle volume bar

                        if (nHighVolumeBarsCount > 2 && bHighVolumeActivated)
                        {
                            // Reached once at least three consecutive bars have qualified: with
                            // three, the box first appears on the call for the bar after them and
                            // is then redrawn under the same tags on each further qualifying bar.
                            if (bExtendHighVolumeBox)
                            {
                                // Example: a zone starting at 10:00 with Hours Ahead 24 ends at
                                // 10:00 the following day, whatever the current bar.
                                tEndRectangleTime = tStartRectangleTime.AddHours(nHighVolumeHoursAhead);
                            }
                            else
                            {
                                // Without extension the box ends at the current bar, so it grows
                                // by one bar with each qualifying bar.
                                tEndRectangleTime = Time[0];
                            }
                          
                            // A positive net delta (more ask-side volume) takes the Bid Color
                            // setting and a negative one the Ask Color; exactly zero uses the
                            // neutral colour.
                            if (lVolumeDelta > 0)
                            {
                                pBIDASKCOLOR = pBidRectangleColor;
                            }
                            else if (lVolumeDelta < 0)
                            {
                                pBIDASKCOLOR = pAskRectangleColor;
                            }
                            else
                            {
                                pBIDASKCOLOR = pNeutralDeltaColor;
                            }

                            if (bDisplayVolumeBox)
                            {
                                // The opacity setting is passed as the rectangle's fill opacity.
                                Draw.Rectangle(this, "BarIs" + nZoneStartBar.ToString(), false, tStartRectangleTime, dHighPriceOfBar, tEndRectangleTime, dLowPriceOfBar, pBIDASKCOLOR, pBIDASKCOLOR, nVolumeBoxOpacity);

                            }
                            // The label is drawn even when the box is hidden, at the zone's start
                            // time and midpoint price, so a high of 101 and a low of 99 place it
                            // at 100.
                            Draw.Text(this, "DeltaIs" + nZoneStartBar.ToString(), false, lVolumeDelta.ToString(), tStartRectangleTime,(dHighPriceOfBar + dLowPriceOfBar) / 2, 0, Brushes.White, deltaFont, TextAlignment.Center, Brushes.Transparent, Brushes.Transparent, 0);

                        }


                        // after change bar
                        if (bHighVolumeActivated == false)
                        {
                            // The zone is cleared only after a bar that failed both tests, so a
                            // single quiet bar ends the run.
                            nHighVolumeBarsCount = 0;
                            dHighPriceOfBar = 0d;
                            dLowPriceOfBar = 0d;
                            lVolumeDelta = 0;
                        }
                        // deactivate after change bar
                        bHighVolumeActivated = false;
                        // The tick tallies restart here, so at the next first-tick step they hold
                        // only what arrived after this call.
                        lBidDelta = 0;
                        lAskDelta = 0;
                    }

                }
                // Starts the 15-bar average with the current bar's volume from the hosted VOL
                // indicator.
                double MyVol = VOL()[0];
                // Needs 15 bars of volume history for the loop below; the first-tick step above
                // still runs for bars 10 to 15.
                if (CurrentBar < 16)
                {
                    return;
                }
                // The starting value is index 0, so the loop adds indexes 1 to 14: 15 values
                // divided by 15.
                for (int i = 1; i < 15; i++)
                {
                    MyVol = MyVol + VOL()[i];
                }

                // Example: volumes summing to 15,000 give an average of 1,000, so with the default
                // multiplier of 2 a bar needs more than 2,000 to qualify; the current bar is part
                // of its own average.
                MyVol = MyVol / 15.0;
                if (this.VOL()[0] > MyVol * dVolume44)
                {
                    // Colours the bar; when the extreme test below also passes, its colour
                    // replaces this one.
                    BarBrush = this.pVolume4Color;
                    if (dHighPriceOfBar == 0 || dHighPriceOfBar < High[0])
                    {
                        dHighPriceOfBar = High[0];
                    }
                    if (dLowPriceOfBar == 0 || dLowPriceOfBar > Low[0])
                    {

                        dLowPriceOfBar = Low[0];
                    }

                    // The flag set here also blocks the same branch in the second test, so a bar
                    // passing both tests is counted once.
                    if (!bHighVolumeActivated)
                    {
                        if (nHighVolumeBarsCount == 0)
                        {

                            // Only the first bar of a zone sets the start time; later bars keep
                            // it.
                            tStartRectangleTime = Time[0];
                            // nZoneStartBar changes only when a new start time is seen, keeping the
                            // drawing tags stable for one zone.
                            if (tStartRectangleTime != tLastStartTime)
                            {
                                nZoneStartBar = CurrentBar;

                            }

                            tLastStartTime = tStartRectangleTime;
                        }
                        nHighVolumeBarsCount = (nHighVolumeBarsCount + 1);
                        bHighVolumeActivated = true;
                    }
                }

                // Same zone logic with a higher threshold; with the defaults 4 and 2, a bar
                // passing this test has already passed the first, so only its colour changes here.
                if (this.VOL()[0] > MyVol * dVolume55)
                {
                    BarBrush = this.pVolume5Color;
                    if (dHighPriceOfBar == 0 || dHighPriceOfBar < High[0])
                    {
                        dHighPriceOfBar = High[0];
                    }
                    if (dLowPriceOfBar == 0 || dLowPriceOfBar > Low[0])
                    {

                        dLowPriceOfBar = Low[0];
                    }

                    if (!bHighVolumeActivated)
                    {
                        if (nHighVolumeBarsCount == 0)
                        {

                            tStartRectangleTime = Time[0];
                            if (tStartRectangleTime != tLastStartTime)
                            {
                                nZoneStartBar = CurrentBar;

                            }

                            tLastStartTime = tStartRectangleTime;
                        }
                        nHighVolumeBarsCount = (nHighVolumeBarsCount + 1);
                        bHighVolumeActivated = true;
                    }
                }
            }
            else if (BarsInProgress == 1)
            {
                // Keeps the order-flow indicator's 1-tick series in step, and tallies each tick by the
                // bid and ask it traded against.
                cumulativeDelta.Update(cumulativeDelta.BarsArray[1].Count - 1, 1);
                // A trade at or above the ask counts as ask-side volume and one at or below the
                // bid as bid-side; trades strictly inside the spread are not counted.
                if (Close[0] >= BarsArray[1].GetAsk(CurrentBar))
                {
                    lAskDelta = lAskDelta + (long)Volume[0];
                }
                else if (Close[0] <= BarsArray[1].GetBid(CurrentBar))
                {
                    lBidDelta = lBidDelta + (long)Volume[0];
                }
            }

        }

        protected override void OnMarketData(MarketDataEventArgs e)
        {
            // Only trade prints are tallied, with the same ask/bid rule as the tick series, into
            // the counters that the primary series reads and clears.
            if (e.MarketDataType == MarketDataType.Last)
            {
                
                    if (e.Price >= e.Ask)
                    {
                        lAskDelta = lAskDelta + e.Volume;
                    }
                    else if (e.Price <= e.Bid)
                    {

                        lBidDelta = lBidDelta + e.Volume;
                    }
                
            }

        }

        #region Properties

        /// <summary>
        /// Brushes are kept out of XML; each has a string twin, hidden from the property grid, that
        /// saves and restores it through Gui.Serialize.
        /// </summary>
        [XmlIgnore]
        [NinjaScriptProperty]
        [Display(ResourceType = typeof(Custom.Resource), Name = "High Volume Color", GroupName = "Volume", Order = 1)]
        public Brush Volume4Color
        {
            get { return pVolume4Color; }
            set { pVolume4Color = value; }
        }

        [Browsable(false)]
        public string pVolume4ColorSerialize
        {
            get { return Gui.Serialize.BrushToString(pVolume4Color); }
            set { pVolume4Color = Gui.Serialize.StringToBrush(value); }
        }
        private Brush pVolume4Color = Brushes.Blue;

        [XmlIgnore]
        [NinjaScriptProperty]
        [Display(ResourceType = typeof(Custom.Resource), Name = "Extreme Volume Color", GroupName = "Volume", Order = 3)]
        public Brush Volume5Color
        {
            get { return pVolume5Color; }
            set { pVolume5Color = value; }
        }

        [Browsable(false)]
        public string pVolume5ColorSerialize
        {
            get { return Gui.Serialize.BrushToString(pVolume5Color); }
            set { pVolume5Color = Gui.Serialize.StringToBrush(value); }
        }
        private Brush pVolume5Color = Brushes.Maroon;

        // INPUTS DISPLAY VOLUME BOX

        [Display(ResourceType = typeof(Custom.Resource), Name = "Display Volume Box", GroupName = "Volume Box", Order = 0)]
        public bool DisplayVolumeBox
        {
            get { return bDisplayVolumeBox; }
            set { bDisplayVolumeBox = value; }
        }
        private bool bDisplayVolumeBox = true;

        /// <summary>
        /// When true, the box runs Hours Ahead past the zone start instead of stopping at the
        /// current bar.
        /// </summary>
        [Display(ResourceType = typeof(Custom.Resource), Name = "Extend  Box", GroupName = "Volume Box", Order = 0)]
        public bool ExtendHighVolumeBox
        {
            get { return bExtendHighVolumeBox; }
            set { bExtendHighVolumeBox = value; }
        }
        private bool bExtendHighVolumeBox = true;

        [NinjaScriptProperty]
        [Display(Name = "Hours Ahead", Description = "", GroupName = "Volume Box", Order = 1)]
        public int HighVolumeHoursAhead
        {
            get { return nHighVolumeHoursAhead; }
            // Clamped to at least 1 hour.
            set { nHighVolumeHoursAhead = Math.Max(1, value); }
        }
        private int nHighVolumeHoursAhead = 24;

        // INPUTS BAR VOLUME

        [NinjaScriptProperty]
        [Display(Name = "High Volume Percent * 100", Description = "", GroupName = "Volume", Order = 2)]
        public double Volume44
        {
            get { return dVolume44; }
            // Used as a multiplier of the 15-bar average volume, so 2 means more than twice the
            // average; values below 0.01 become 0.01.
            set { dVolume44 = Math.Max(.01, value); }
        }
        private double dVolume44 = 2;


        [NinjaScriptProperty]
        [Display(Name = "High Volume Percent * 100", Description = "", GroupName = "Volume", Order = 4)]
        public double Volume55
        {
            get { return dVolume55; }
            // Multiplier for the extreme-volume test, clamped the same way.
            set { dVolume55 = Math.Max(.01, value); }
        }
        private double dVolume55 = 4;

        [XmlIgnore]
        [NinjaScriptProperty]
        [Display(ResourceType = typeof(Custom.Resource), Name = "Bid Color", GroupName = "Volume Box", Order = 10)]
        public Brush BidRectangleColor
        {
            get { return pBidRectangleColor; }
            set { pBidRectangleColor = value; }
        }

        [Browsable(false)]
        public string pBidRectangleColorSerialize
        {
            get { return Gui.Serialize.BrushToString(pBidRectangleColor); }
            set { pBidRectangleColor = Gui.Serialize.StringToBrush(value); }
        }
        private Brush pBidRectangleColor = Brushes.Green;

        [XmlIgnore]
        [NinjaScriptProperty]
        [Display(ResourceType = typeof(Custom.Resource), Name = "Ask Color", GroupName = "Volume Box", Order = 10)]
        public Brush AskRectangleColor
        {
            get { return pAskRectangleColor; }
            set { pAskRectangleColor = value; }
        }

        [Browsable(false)]
        public string pAskRectangleColorSerialize
        {
            get { return Gui.Serialize.BrushToString(pAskRectangleColor); }
            set { pAskRectangleColor = Gui.Serialize.StringToBrush(value); }
        }
        private Brush pAskRectangleColor = Brushes.Red;

        [XmlIgnore]
        [NinjaScriptProperty]
        [Display(ResourceType = typeof(Custom.Resource), Name = "Neutral Color", GroupName = "Volume Box", Order = 10)]
        public Brush NeutralDeltaColor
        {
            get { return pNeutralDeltaColor; }
            set { pNeutralDeltaColor = value; }
        }

        [Browsable(false)]
        public string pNeutralDeltaColorSerialize
        {
            get { return Gui.Serialize.BrushToString(pNeutralDeltaColor); }
            set { pNeutralDeltaColor = Gui.Serialize.StringToBrush(value); }
        }
        private Brush pNeutralDeltaColor = Brushes.Tan;

        [NinjaScriptProperty]
        [Display(Name = "Box Opacity (0 - 100)", Description = "", GroupName = "Volume Box", Order = 1)]
        public int VolumeBoxOpacity
        {
            get { return nVolumeBoxOpacity; }
            // Raised to at least 1 and passed to Draw.Rectangle as the fill opacity.
            set { nVolumeBoxOpacity = Math.Max(1, value); }
        }
        private int nVolumeBoxOpacity = 10;
        #endregion
    }
}
