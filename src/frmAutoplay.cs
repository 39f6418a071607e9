/*
 * Shows a fixed-size dialog with the background analysis start time, the number of games played,
 * the best game length, and a bar chart of game lengths. The Load handler and any later caller go
 * through UpdateControls. UpdateControls fills the labels and invalidates the picture box, and the
 * picture box's Paint handler then redraws the bars from the autoplay histogram. The autoplay
 * field is read on every load, update and paint, so each of them fails with a
 * NullReferenceException if it is null.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Pentasol
{  
	public class frmAutoplay : Form
	{
		private System.ComponentModel.Container components = null;

		#region Generated Fields

		private Button btnClose;
		private Label lblStartedHeader;
		private Label lblStarted;
		private Label lblGamesHeader;
		private Label lblGames;
		private Label lblBestHeader;
		private Label lblBest;
		private PictureBox picHistogram;

		#endregion

		#region Constructor

		/// <summary>
		/// Analysis details dialog: shows the figures of the background analysis and the
		/// histogram of game lengths; frmMain sets autoplay before it is shown.
		/// </summary>
		public frmAutoplay() : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Public field holding the analysis whose figures are shown; this form only reads from it.
		/// </summary>
		public Autoplay autoplay;

		#endregion

		#region Methods

		/// <summary>
		/// Refreshes the figures and the histogram; called after each batch of games while open.
		/// </summary>
		public void UpdateControls()
		{
			this.lblStarted.Text = autoplay.AnalysisStarted.ToString();
			// The "n0" format adds group separators and no decimals in the current culture, so
			// 12345 shows as "12,345" in English.
			this.lblGames.Text = autoplay.GamesCount.ToString("n0");
			this.lblBest.Text = autoplay.bestGameNoOfMoves.ToString();
			// Only queues a repaint; the bars are drawn later in picHistogram_Paint.
			this.picHistogram.Invalidate();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.btnClose = new System.Windows.Forms.Button();
			this.lblStartedHeader = new System.Windows.Forms.Label();
			this.lblStarted = new System.Windows.Forms.Label();
			this.lblGamesHeader = new System.Windows.Forms.Label();
			this.lblGames = new System.Windows.Forms.Label();
			this.lblBestHeader = new System.Windows.Forms.Label();
			this.lblBest = new System.Windows.Forms.Label();
			this.picHistogram = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(232, 232);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(72, 24);
			this.btnClose.TabIndex = 0;
			this.btnClose.Text = "Close";
			// 
			// lblStartedHeader
			// 
			this.lblStartedHeader.Location = new System.Drawing.Point(8, 8);
			this.lblStartedHeader.Name = "lblStartedHeader";
			this.lblStartedHeader.Size = new System.Drawing.Size(120, 16);
			this.lblStartedHeader.TabIndex = 1;
			this.lblStartedHeader.Text = "Analysis started:";
			// 
			// lblStarted
			// 
			this.lblStarted.Location = new System.Drawing.Point(136, 8);
			this.lblStarted.Name = "lblStarted";
			this.lblStarted.Size = new System.Drawing.Size(168, 16);
			this.lblStarted.TabIndex = 2;
			this.lblStarted.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblGamesHeader
			// 
			this.lblGamesHeader.Location = new System.Drawing.Point(8, 28);
			this.lblGamesHeader.Name = "lblGamesHeader";
			this.lblGamesHeader.Size = new System.Drawing.Size(120, 16);
			this.lblGamesHeader.TabIndex = 3;
			this.lblGamesHeader.Text = "Games analyzed:";
			// 
			// lblGames
			// 
			this.lblGames.Location = new System.Drawing.Point(136, 28);
			this.lblGames.Name = "lblGames";
			this.lblGames.Size = new System.Drawing.Size(168, 16);
			this.lblGames.TabIndex = 4;
			this.lblGames.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblBestHeader
			// 
			this.lblBestHeader.Location = new System.Drawing.Point(8, 48);
			this.lblBestHeader.Name = "lblBestHeader";
			this.lblBestHeader.Size = new System.Drawing.Size(120, 16);
			this.lblBestHeader.TabIndex = 5;
			this.lblBestHeader.Text = "Best game:";
			// 
			// lblBest
			// 
			this.lblBest.Location = new System.Drawing.Point(136, 48);
			this.lblBest.Name = "lblBest";
			this.lblBest.Size = new System.Drawing.Size(168, 16);
			this.lblBest.TabIndex = 6;
			this.lblBest.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// picHistogram
			// 
			this.picHistogram.BackColor = System.Drawing.SystemColors.Window;
			this.picHistogram.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.picHistogram.Location = new System.Drawing.Point(8, 72);
			this.picHistogram.Name = "picHistogram";
			this.picHistogram.Size = new System.Drawing.Size(296, 152);
			this.picHistogram.TabIndex = 7;
			this.picHistogram.TabStop = false;
			this.picHistogram.Paint += new System.Windows.Forms.PaintEventHandler(this.picHistogram_Paint);
			// 
			// frmAutoplay
			// 
			this.AcceptButton = this.btnClose;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(314, 266);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.picHistogram,
																		  this.lblBest,
																		  this.lblBestHeader,
																		  this.lblGames,
																		  this.lblGamesHeader,
																		  this.lblStarted,
																		  this.lblStartedHeader,
																		  this.btnClose});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAutoplay";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Analysis details";
			this.Load += new System.EventHandler(this.frmAutoplay_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handlers

		private void frmAutoplay_Load(Object sender, EventArgs e)
		{
			// Fills the labels before the dialog first appears, since the designer leaves them
			// empty.
			UpdateControls();
		}

		/// <summary>
		/// One bar per game length, up to the best game, scaled to the most frequent length.
		/// </summary>
		private void picHistogram_Paint(Object sender, PaintEventArgs e)
		{
			long[] histogram = autoplay.gamesHistogramData;
			// Bars cover the lengths 0 through the best game inclusive, so a best game of 5 gives
			// 6 bars; the histogram must have at least that many entries.
			int lengths = autoplay.bestGameNoOfMoves + 1;
			// Starting at 1 keeps the division below from being by zero when every count is 0; all
			// bars then have height 0.
			long highest = 1;
			for (int i = 0; i < lengths; i++)
				highest = Math.Max(highest, histogram[i]);
			// Float widths make the bars fill the box exactly; for example, a width of 290 with 6
			// lengths gives 48.33 pixels per bar.
			float barWidth = (float)picHistogram.ClientSize.Width / lengths;
			float height = picHistogram.ClientSize.Height;
			for (int i = 0; i < lengths; i++)
			{
				// For example, a count of 50 against a highest count of 200 in a height of 148
				// gives 37 pixels, and the bar is drawn up from the bottom edge.
				float barHeight = height * histogram[i] / highest;
				e.Graphics.FillRectangle(Brushes.Olive, i * barWidth, height - barHeight, barWidth, barHeight);
			}
		}
		#endregion
	}
}
