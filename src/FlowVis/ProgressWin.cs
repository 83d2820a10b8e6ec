/*
 * Shows a small fixed tool window, centred on screen, with a description, a progress bar and a
 * percent label for reporting the progress of work. Callers can advance the bar by its step, jump
 * it to the maximum, or reset it with a new title and description. Each of these updates repaints
 * the window at once through Refresh. Closing the window clears an activity flag that callers can
 * poll through isWindowActive.
 */
namespace FlowVis
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class ProgressWin : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lab_ProgressDescription2;
		private System.Windows.Forms.Label lab_ProgressDisplay;
		private System.Windows.Forms.ProgressBar prb_Progress;
		private System.Windows.Forms.Label lab_ProgessbarDescritpion;

        /// <summary>
        /// True from construction until the Closed event fires; nothing sets it back to true
        /// afterwards.
        /// </summary>
        private bool m_IsActive;
		private System.ComponentModel.Container components;

        #region Konstruktoren/Destruktoren
            private ProgressWin()
            {
                InitializeComponent();
                this.m_IsActive = true;
            }
        
            /// <summary>
            /// Both constructors are private; this one also sets the window title and the text
            /// shown above the bar.
            /// </summary>
            private ProgressWin(string n_Title, string n_Description)
            {
                InitializeComponent();
                this.Text = n_Title;
                this.lab_ProgessbarDescritpion.Text = n_Description;
                this.m_IsActive = true;
            }
        #endregion;

        #region InitializeComponents
            // Die zuweisung der Labels, der Progressbar sowie der vorhandenen "handler"
            private void InitializeComponent()
            {
                this.lab_ProgressDescription2 = new System.Windows.Forms.Label();
                this.lab_ProgressDisplay = new System.Windows.Forms.Label();
                this.prb_Progress = new System.Windows.Forms.ProgressBar();
                this.lab_ProgessbarDescritpion = new System.Windows.Forms.Label();
                base.SuspendLayout();

                //
                // lab_ProgessDescription2
                //
                this.lab_ProgressDescription2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
                this.lab_ProgressDescription2.Location = new System.Drawing.Point(4, 31);
                this.lab_ProgressDescription2.Name = "lab_ProgressDescription2";
                this.lab_ProgressDescription2.Size = new System.Drawing.Size(312, 16);
                this.lab_ProgressDescription2.TabIndex = 7;
                this.lab_ProgressDescription2.Text = "Please wait for process finished...";
                //
                // lab_ProgressDisplay
                //
                this.lab_ProgressDisplay.ImeMode = System.Windows.Forms.ImeMode.NoControl;
                this.lab_ProgressDisplay.Location = new System.Drawing.Point(276, 55);
                this.lab_ProgressDisplay.Name = "lab_ProgressDisplay";
                this.lab_ProgressDisplay.Size = new System.Drawing.Size(40, 16);
                this.lab_ProgressDisplay.TabIndex = 6;
                //
                // prb_Progress
                //
                this.prb_Progress.ImeMode = System.Windows.Forms.ImeMode.NoControl;
                this.prb_Progress.Location = new System.Drawing.Point(4, 55);
                this.prb_Progress.Name = "prb_Progress";
                this.prb_Progress.Size = new System.Drawing.Size(256, 16);
                this.prb_Progress.Step = 1;
                this.prb_Progress.TabIndex = 5;
                //
                // lab_ProgressDescription
                //
                this.lab_ProgessbarDescritpion.ImeMode = System.Windows.Forms.ImeMode.NoControl;
                this.lab_ProgessbarDescritpion.Location = new System.Drawing.Point(4, 7);
                this.lab_ProgessbarDescritpion.Name = "lab_ProgessbarDescritpion";
                this.lab_ProgessbarDescritpion.Size = new System.Drawing.Size(312, 16);
                this.lab_ProgessbarDescritpion.TabIndex = 4;
                //
                // ProgressWin
                //

                this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
                this.ClientSize = new System.Drawing.Size(320, 78);
                base.Controls.Add(this.lab_ProgressDescription2);
                base.Controls.Add(this.lab_ProgressDisplay);
                base.Controls.Add(this.prb_Progress);
                base.Controls.Add(this.lab_ProgessbarDescritpion);
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
                this.Name = "ProgressWin";
                this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                this.Closed += new System.EventHandler(this.ProgressWin_Closed);
                base.ResumeLayout(false);
            }
        #endregion;

        #region Disposed-Event/windows form designer
            // Bereinigt sämtliche benötigten dinge.
            protected override void Dispose(bool disposing)
            {
                // The designer components are released only on explicit disposal, while base
                // disposal runs in both cases.
                if( disposing )
                {
                    if( components != null )
                    {
                        components.Dispose();
                    }
                }
                base.Dispose( disposing );
            }
        #endregion;

        #region Getter/Setter
            // Verändert die Beschreibung über der Progressbar.
            public string Description
            {
                set { this.lab_ProgessbarDescritpion.Text = value; this.Refresh(); }
            }
            // Verändert den Fenstertitel.
            public string Title
            {
                set { this.Text = value; this.Refresh(); }
            }

        #endregion;

        #region - Methoden zur Beeinflussung der Fortschrittsanzeige -

            public void setProgressbarStep()
            {
                // PerformStep adds Step to Value and stops at Maximum, and the label prints the
                // raw Value. It therefore reads as a percent only with the default range of 0 to
                // 100; for example, with Step 1, 25 calls give "25 %".
                this.prb_Progress.PerformStep();
                this.lab_ProgressDisplay.Text = Convert.ToString(this.prb_Progress.Value) + " %";
                // Refresh repaints at once, so the window updates even while the calling thread is
                // busy with work.
                this.Refresh();
            }

            public void setProgressbarToMaximum()
            {
                this.prb_Progress.Value = this.prb_Progress.Maximum;
                this.lab_ProgressDisplay.Text = Convert.ToString(this.prb_Progress.Value) + " %";
                this.Refresh();
            }

            public void setProgressbarStepRange(int n_StepRange)
            {
                // Only changes the increment used by later setProgressbarStep calls; neither the
                // bar nor the label is redrawn here.
                this.prb_Progress.Step = n_StepRange;
            }

            // Prüft ob das Fenster noch aktiv ist/
            public bool isWindowActive()
            {
                // Becomes false once the window has been closed, so a caller can tell when to stop
                // reporting progress.
                return this.m_IsActive;
            }

            // Reset des Statusbars auf den Minimalwert.
            public void resetGUIItems(string n_Title, string n_Description)
            {
                this.Text = n_Title;
                this.lab_ProgessbarDescritpion.Text = n_Description;
                this.lab_ProgressDisplay.Text = "";
                // Value goes back to Minimum, which is 0 by default, and the label then shows that
                // minimum, e.g. "0 %".
                this.prb_Progress.Value = this.prb_Progress.Minimum;
                this.lab_ProgressDisplay.Text = Convert.ToString(this.prb_Progress.Minimum) + " %";
                this.Refresh();
            }
        #endregion;

        /// <summary>
        /// Wired to the form's Closed event in InitializeComponent.
        /// </summary>
        private void ProgressWin_Closed(object sender, System.EventArgs e)
        {
            this.m_IsActive = false;
        }
    }
}
