/*
 * Shows up to three audio waveform graphs, one per transducer colour, each in a row of a table
 * layout. OnNewSound stores the newest channel arrays as pending data and calls RedrawGraphs,
 * which passes a pending array to its graph only once more than the refresh interval has passed
 * since that graph last drew, then clears it. ShowGraphsFor hides every row and then gives a third
 * of the table height to each colour in the transducer list. The static time-axis arrays are built
 * once and shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Valmebex.Correlators.Entities;
using Valmebex.Correlators.Controls;
using Valmebex.EurekaDigital.Entities;



namespace Valmebex.EurekaDigital.Host
{
    public partial class AudioSignalsForm : UserControl
    {
        /// <summary>
        /// Lengths of the two static time-axis arrays, one entry per sample index.
        /// </summary>
        const int SCALE_SERIES_SIZE__RB = 644;
        const int SCALE_SERIES_SIZE__Y = 334;

        // RED & BLUE
        private static float[] m_fltScaleSeries_RedBlue = new float[SCALE_SERIES_SIZE__RB];

        // YELLOW
        private static float[] m_fltScaleSeries_Yellow = new float[SCALE_SERIES_SIZE__Y];

        // audio data waiting to be drawn
        private float[] m_fltRedAudioData;
        private float[] m_fltBlueAudioData;
        private float[] m_fltYellowAudioData;

        static AudioSignalsForm()
        {

            // RED & BLUE
            float t = 0;
            // Each entry is the time in seconds of its sample index: at a rate of 8000, tstep is
            // 0.000125 and entry 4 holds 0.0005. The values are built by repeated float addition,
            // so later entries can carry small rounding error.
            float tstep = 1f / Correlation.M_SampleRate;
            for (int i = 0; i < SCALE_SERIES_SIZE__RB; i++)
            {
                m_fltScaleSeries_RedBlue[i] = t;
                t += tstep;
            }
            // YELLOW
            t = 0;

            for (int i = 0; i < SCALE_SERIES_SIZE__Y; i++)
            {
                m_fltScaleSeries_Yellow[i] = t;
                t += tstep;
            }


        }

        // last time each graph was refreshed
        int m_MillisecondsBetweenRefreshs = 300;


        /// <summary>
        /// These start at construction time, so data arriving in the first 300 ms stays pending
        /// instead of being drawn.
        /// </summary>
        DateTime m_LastTimeRed = DateTime.Now;
        DateTime m_LastTimeBlue = DateTime.Now;
        DateTime m_LastTimeYellow = DateTime.Now;

        public AudioSignalsForm()
        {
            InitializeComponent();

            // Every graph gets a reference to the same static array, so changing its contents
            // changes the axis of every graph in every instance. The grid width set here replaces
            // the designer's value.
            m_objRedChannelGraph.ScaleSeries1 = m_fltScaleSeries_RedBlue;
            m_objRedChannelGraph.VerticalGridWidth = 0.05f;
            m_objRedChannelGraph.SetGradientFill(Program.LightGradientColor, Program.DarkGradientColor);
            m_objRedChannelGraph.OutlineBorderColor = Color.Black;

            m_objBlueChannelGraph.ScaleSeries1 = m_fltScaleSeries_RedBlue;
            m_objBlueChannelGraph.VerticalGridWidth = 0.05f;
            m_objBlueChannelGraph.SetGradientFill(Program.LightGradientColor, Program.DarkGradientColor);
            m_objBlueChannelGraph.OutlineBorderColor = Color.Black;

            m_objYellowChannelGraph.ScaleSeries1 = m_fltScaleSeries_RedBlue;
            m_objYellowChannelGraph.VerticalGridWidth = 0.05f;
            m_objYellowChannelGraph.SetGradientFill(Program.LightGradientColor, Program.DarkGradientColor);
            m_objYellowChannelGraph.OutlineBorderColor = Color.Black;
        }


        /// <summary>
        /// Redraw the grahps.  Invoked after each chunk of audio has been proccessed.
        /// </summary>
        public void RedrawGraphs()
        {
            // When called off the UI thread, the redraw is queued on the UI thread with
            // BeginInvoke and this call returns at once, without waiting for the drawing.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodWithNoArgumentsReturningVoid(this.RedrawGraphs));
                return;
            }

            try
            {
                if (m_fltRedAudioData != null)
                {

                    // If the interval has not yet passed, the pending array is left in place and
                    // only drawn by a later call. Because OnNewSound overwrites it, only the most
                    // recent array for each channel is ever drawn.
                    if ((DateTime.Now - m_LastTimeRed).TotalMilliseconds > m_MillisecondsBetweenRefreshs)
                    {
                        m_objRedChannelGraph.DataSeries1 = m_fltRedAudioData;
                        // Clearing the pending field stops the next call from redrawing the same
                        // data.
                        m_fltRedAudioData = null;
                        m_objRedChannelGraph.Refresh();

                        m_LastTimeRed = DateTime.Now;
                    }
                }

                if (m_fltBlueAudioData != null)
                {
                    if ((DateTime.Now - m_LastTimeBlue).TotalMilliseconds > m_MillisecondsBetweenRefreshs)
                    {
                        m_objBlueChannelGraph.DataSeries1 = m_fltBlueAudioData;
                        m_fltBlueAudioData = null;
                        m_objBlueChannelGraph.Refresh();

                        m_LastTimeBlue = DateTime.Now;
                    }                  
                }

                if (m_fltYellowAudioData != null)
                {
                    if ((DateTime.Now - m_LastTimeYellow).TotalMilliseconds > m_MillisecondsBetweenRefreshs)
                    {
                        m_objYellowChannelGraph.DataSeries1 = m_fltYellowAudioData;
                        m_fltYellowAudioData = null;
                        m_objYellowChannelGraph.Refresh();

                        m_LastTimeYellow = DateTime.Now;
                    }
                }
            }
            catch (Exception exc)
            {
                // Any exception is swallowed, so a failure in one graph also skips the graphs
                // after it for this call.
                exc.ToString();
            }
        }



        public void ShowGraphsFor(List<Transducer> transducers)
        {
            // This suspend nests with the one in ClearGraphs. Layout only resumes when the outer
            // ResumeLayout1 runs.
            SuspendLayout1();
            ClearGraphs();
            // Every row is collapsed first, so colours missing from the list stay hidden. A
            // repeated colour just sets the same height again.
            tableLayoutPanel1.RowStyles[0].Height = 0;
            tableLayoutPanel1.RowStyles[1].Height = 0;
            tableLayoutPanel1.RowStyles[2].Height = 0;
            foreach (Transducer transducer in transducers)
            {
                switch (transducer.colorId)
                {
                    case Transducer.ColorId.Red:
                        // Integer division: a 300-pixel table gives each visible row 100, and a
                        // 301-pixel one still gives 100.
                        tableLayoutPanel1.RowStyles[0].Height = tableLayoutPanel1.Height / 3;
                        break;
                    case Transducer.ColorId.Blue:
                        tableLayoutPanel1.RowStyles[1].Height = tableLayoutPanel1.Height / 3;
                        break;
                    case Transducer.ColorId.Yellow:
                        tableLayoutPanel1.RowStyles[2].Height = tableLayoutPanel1.Height / 3;
                        break;
                    default: // invalid
                        break;
                }
            }
            ResumeLayout1();
        }



        private void SuspendLayout1()
        {
            tableLayoutPanel1.SuspendLayout();
        }

        private void ResumeLayout1()
        {
            tableLayoutPanel1.ResumeLayout();
        }

        /// <summary>
        /// Resets all the graphs.
        /// </summary>
        public void ClearGraphs()
        {
            SuspendLayout1();
            m_objRedChannelGraph.DataSeries1 = null;
            m_objRedChannelGraph.Refresh();

            m_objBlueChannelGraph.DataSeries1 = null;
            m_objBlueChannelGraph.Refresh();

            m_objYellowChannelGraph.DataSeries1 = null;
            m_objYellowChannelGraph.Refresh();
            ResumeLayout1();
        }


        /// <summary>
        /// Invoked when correlating state changes.   Redraw the wave forms in the graph if they
        /// have been set (non null).
        /// </summary>
        public void OnCorrelatingChange(bool bCorrelating, bool bRealtime)
        {       
                // Both flags are ignored. The call only gives pending data a chance to be drawn.
                RedrawGraphs();
        }

        #region Implement SoundData Observer

        /// <summary>
        /// Invoked on a new sound.
        /// </summary>
        public void OnNewSound(SoundData soundData)
        {
            // A null channel leaves any earlier undrawn array for that channel pending.
            if (soundData.m_RedSound != null) m_fltRedAudioData = soundData.m_RedSound;
            if (soundData.m_YellowSound != null) m_fltYellowAudioData = soundData.m_YellowSound;
            if (soundData.m_BlueSound != null) m_fltBlueAudioData = soundData.m_BlueSound;



            RedrawGraphs();
        }

        #endregion
    }
}
