/*
 * Shows a modal options dialog that reads the display, autoplay and board layout settings from the
 * static AppOptions on load, and writes them back only when OK is pressed. The constructor loads
 * three resource managers up front. The Load handler picks one of them by the current language and
 * relabels every control from it, replacing the English text set in InitializeComponent. Cancel
 * carries DialogResult.Cancel, so it closes the dialog without touching AppOptions.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;

namespace Pentasol
{  
	public class frmOptions : Form
	{
		private System.ComponentModel.Container components = null;

		#region Generated Fields

		private Button btnOk;
		private Button btnCancel;
		private CheckBox chkDisplayPotMoves;
		private RadioButton radLayout1;
		private RadioButton radLayout2;
		private GroupBox grpLayout;
		private CheckBox chkBackgroundAnalysis;
		
		#endregion

		#region Constructor

		public frmOptions() : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			resourceDefault = new ResourceManager("Pentasol.frmOptionsStrings", this.GetType().Assembly);
			resourceSwedish = new ResourceManager("Pentasol.frmOptionsStringsSwe", this.GetType().Assembly);
			resourceGerman = new ResourceManager("Pentasol.frmOptionsStringsGer", this.GetType().Assembly);
		}

		#endregion

		#region Properties

		private ResourceManager resourceDefault;
		private ResourceManager resourceSwedish;
		private ResourceManager resourceGerman;
		private ResourceManager currentResource;

		#endregion

		#region Methods

		/// <summary>
		/// currentResource must already be set, as frmOptions_Load does first. Each key is the
		/// control name plus ".Text", and "$this.Text" holds the window title.
		/// </summary>
		private void UpdateFormWithCurrentLanguage()
		{
			this.btnOk.Text = currentResource.GetString("btnOk.Text");
			this.btnCancel.Text = currentResource.GetString("btnCancel.Text");
			this.chkDisplayPotMoves.Text = currentResource.GetString("chkDisplayPotMoves.Text");
			this.chkBackgroundAnalysis.Text = currentResource.GetString("chkBackgroundAnalysis.Text");
			this.grpLayout.Text = currentResource.GetString("grpLayout.Text");
			this.radLayout1.Text = currentResource.GetString("radLayout1.Text");
			this.radLayout2.Text = currentResource.GetString("radLayout2.Text");
			this.Text = currentResource.GetString("$this.Text");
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmOptions));
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.chkDisplayPotMoves = new System.Windows.Forms.CheckBox();
			this.grpLayout = new System.Windows.Forms.GroupBox();
			this.radLayout2 = new System.Windows.Forms.RadioButton();
			this.radLayout1 = new System.Windows.Forms.RadioButton();
			this.chkBackgroundAnalysis = new System.Windows.Forms.CheckBox();
			this.grpLayout.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOk
			// 
			this.btnOk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnOk.Location = new System.Drawing.Point(152, 136);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(72, 24);
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnCancel.Location = new System.Drawing.Point(232, 136);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(72, 24);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			// 
			// chkDisplayPotMoves
			// 
			this.chkDisplayPotMoves.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.chkDisplayPotMoves.Location = new System.Drawing.Point(8, 88);
			this.chkDisplayPotMoves.Name = "chkDisplayPotMoves";
			this.chkDisplayPotMoves.Size = new System.Drawing.Size(168, 16);
			this.chkDisplayPotMoves.TabIndex = 2;
			this.chkDisplayPotMoves.Text = "Display possible moves";
			// 
			// grpLayout
			// 
			this.grpLayout.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.radLayout2,
																					this.radLayout1});
			this.grpLayout.Location = new System.Drawing.Point(8, 8);
			this.grpLayout.Name = "grpLayout";
			this.grpLayout.Size = new System.Drawing.Size(296, 72);
			this.grpLayout.TabIndex = 6;
			this.grpLayout.TabStop = false;
			this.grpLayout.Text = "Game board layout";
			// 
			// radLayout2
			// 
			this.radLayout2.Location = new System.Drawing.Point(16, 40);
			this.radLayout2.Name = "radLayout2";
			this.radLayout2.TabIndex = 6;
			this.radLayout2.Text = "Center style";
			// 
			// radLayout1
			// 
			this.radLayout1.Location = new System.Drawing.Point(16, 16);
			this.radLayout1.Name = "radLayout1";
			this.radLayout1.Size = new System.Drawing.Size(168, 24);
			this.radLayout1.TabIndex = 5;
			this.radLayout1.Text = "Paperlook";
			// 
			// chkBackgroundAnalysis
			// 
			this.chkBackgroundAnalysis.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.chkBackgroundAnalysis.Location = new System.Drawing.Point(8, 112);
			this.chkBackgroundAnalysis.Name = "chkBackgroundAnalysis";
			this.chkBackgroundAnalysis.Size = new System.Drawing.Size(168, 16);
			this.chkBackgroundAnalysis.TabIndex = 7;
			this.chkBackgroundAnalysis.Text = "Background autoplay";
			// 
			// frmOptions
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(314, 175);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.chkBackgroundAnalysis,
																		  this.grpLayout,
																		  this.chkDisplayPotMoves,
																		  this.btnCancel,
																		  this.btnOk});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmOptions";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Options";
			this.Load += new System.EventHandler(this.frmOptions_Load);
			this.grpLayout.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handlers

		private void frmOptions_Load(Object sender, EventArgs e)
		{
			// If the language matches none of the three constants, currentResource is left
			// unassigned before the relabelling call.
			if (AppOptions.CurrentLanguage.Equals(AppOptions.LANGUAGE_DEFAULT))
			{
				this.currentResource = resourceDefault;
			}
			else if (AppOptions.CurrentLanguage.Equals(AppOptions.LANGUAGE_SWEDISH))
			{
				this.currentResource = resourceSwedish;
			}
			else if (AppOptions.CurrentLanguage.Equals(AppOptions.LANGUAGE_GERMAN))
			{
				this.currentResource = resourceGerman;
			}

			UpdateFormWithCurrentLanguage();

			// Speciell options
			chkDisplayPotMoves.Checked = AppOptions.DisplayPossibleMoves;
			chkBackgroundAnalysis.Checked = AppOptions.BackgroundAnalysis;
			
			// Layout
			if (AppOptions.BoardLayout == 1)
				radLayout1.Checked = true;
			if (AppOptions.BoardLayout == 2)
				radLayout2.Checked = true;
		}

		private void btnOk_Click(Object sender, EventArgs e)
		{
			// Speciella options
			AppOptions.DisplayPossibleMoves = chkDisplayPotMoves.Checked;
			AppOptions.BackgroundAnalysis = chkBackgroundAnalysis.Checked;

			// Layout
			if(radLayout1.Checked)
				AppOptions.BoardLayout = 1 ;
			if(radLayout2.Checked)
				AppOptions.BoardLayout = 2 ;
			
			// Setting DialogResult closes the modally shown dialog and returns OK to the caller.
			this.DialogResult = DialogResult.OK;
		}
		#endregion
	}
}
