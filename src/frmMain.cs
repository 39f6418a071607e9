/*
 * Runs the main window of a Morpion Solitaire game: it draws the current FastBoard in a picture
 * box and lets the user play moves by hovering and clicking on the board or by choosing them from
 * a list. It also supports undo, saving the game, and switching the interface among three
 * languages. The board-related fields (board, moves, potMoves, highlightMove) are shared by the
 * paint, mouse and list handlers. After every change to the board, UpdateControls rebuilds both
 * lists and resets the highlight so that these fields stay consistent. When the
 * background-analysis option is on, a lowest-priority thread plays random games with its own
 * Autoplay object. It reports through ResultCallback, which hands each update to the UI thread
 * before the form's labels and the analysis dialog are refreshed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace Pentasol
{
	/// <summary>
	/// Except for the analysis thread's calls into ResultCallback, every member runs on the UI
	/// thread.
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
		// The analysis thread
			private System.Threading.Thread analysisThread;

		// Form for displaying detailed analysis results
			private frmAutoplay _frmAutoplay;

		// Autoplay object, created at application startup
			private delegate int MyDelegate( );
			/// <summary>
			/// Starts as the Autoplay created in the constructor; ResultCallback later replaces it
			/// with the object the analysis thread keeps playing games on.
			/// </summary>
			public Autoplay autoplay;

			/// <summary>
			/// Stores the given Autoplay, refreshes the best-game and games-analyzed labels, and
			/// always returns 0.
			/// </summary>
			private int FrmCallback(Autoplay autoplayThread)
			{
				autoplay = autoplayThread;
				UpdateAutoplayControls();
				return 0;   
			}

		// The game board object of the current game
			public FastBoard board;

		// Stuff for controlling what is painted on the board
			public enum DisplayBoard
			{
				Manual,
				Autoplay
			};

			DisplayBoard displayBoard;

			/// <summary>
			/// Filled by board.GetMovesOpt for the square under the mouse and passed to board.Draw;
			/// it is rebuilt only when the cursor reaches a different square.
			/// </summary>
			ArrayList moves;				// Possible moves at square under cursor
			/// <summary>
			/// Replaced by board.GetAllMoves in UpdateControls, and the list view rows are added in
			/// the same order, so a selected row index is also an index into this list.
			/// </summary>
			ArrayList potMoves;				// Possible moves in list box

			/// <summary>
			/// Is -1 when there is no highlighted move; right-clicks step it through moves.
			/// </summary>
			int highlightIndex;				// Current highlighting index into the moves array
			/// <summary>
			/// Comes either from moves (mouse) or from potMoves (list selection); null means
			/// nothing is highlighted or playable by left-click.
			/// </summary>
			Move highlightMove;				// Move to be highlighted

		// Has the current game been saved to disk?
			bool currentGameNotSaved;

		// Strings for change of language functionality
			ResourceManager currentResource = null;
			/// <summary>
			/// The three managers are created in the constructor, and currentResource points at one
			/// of them once SetLanguage has run.
			/// </summary>
			ResourceManager resourceDefault = null;
			ResourceManager resourceSwedish = null;
			ResourceManager resourceGerman = null;

		// Stores the x,y position under the cursor
			int oldX, oldY;

		// Cursor with a plus sign, shown where there are two or more moves
			Cursor cursorPlusSign;

		#region Windows Form Designer generated code
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Panel pnlStatus;
		private System.Windows.Forms.Panel pnlBoard;
		private System.Windows.Forms.PictureBox picBoard;
		private System.Windows.Forms.MenuItem mnuFile;
		private System.Windows.Forms.MenuItem mnuNew;
		private System.Windows.Forms.MenuItem mnuExit;
		private System.Windows.Forms.Label lblPositionHeader;
		private System.Windows.Forms.Label lblMoves;
		private System.Windows.Forms.Label lblPosition;
		private System.Windows.Forms.Label lblPossibleMovesHeader;
		private System.Windows.Forms.MenuItem mnuTools;
		private System.Windows.Forms.MenuItem mnuOptions;
		private System.Windows.Forms.Button btnDoMove;
		private System.Windows.Forms.MenuItem mnuSaveAs;
		private System.Windows.Forms.MenuItem mnuAbout;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuItem mnuUndo;
		private System.Windows.Forms.ListView lswPossibleMoves;
		private System.Windows.Forms.ColumnHeader colXY;
		private System.Windows.Forms.ColumnHeader colDir;
		private System.Windows.Forms.ColumnHeader colOffset;
		private System.Windows.Forms.ColumnHeader colBorn;
		private System.Windows.Forms.ListView lswHistory;
		private System.Windows.Forms.ColumnHeader HistColXY;
		private System.Windows.Forms.ColumnHeader HistColDir;
		private System.Windows.Forms.ColumnHeader HistColOffset;
		private System.Windows.Forms.Label lblHistoryHeader;
		private System.Windows.Forms.Label lblMovesHeader;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.MenuItem mnuSwedish;
		private System.Windows.Forms.MenuItem mnuGerman;
		private System.Windows.Forms.MenuItem mnuEnglish;
		private System.Windows.Forms.MenuItem mnuSeparator;
		private System.Windows.Forms.MenuItem mnuHelp;
		private System.Windows.Forms.MenuItem mnuAutoplay;
		private System.Windows.Forms.MenuItem mnuPlayGame;
		private System.Windows.Forms.MenuItem mnuDisplayBestGame;
		private System.Windows.Forms.Panel pnlAnalyze;
		private System.Windows.Forms.ColumnHeader HistColOrdinal;
		private System.Windows.Forms.MenuItem mnuAnalyze;
		private System.Windows.Forms.MenuItem mnuEdit;
		private System.Windows.Forms.Label lblAutoplay;
		private System.Windows.Forms.Label lblGamesAnalyzed;
		private System.Windows.Forms.Label lblBestGame;
		private System.Windows.Forms.Label lblLabelGames;
		private System.Windows.Forms.Label lblLabelBest;
		#endregion

		// ANALYSIS
			public Autoplay analyzeAutoplay	// Getter
			{
				// Returns the same object as the autoplay field, so it changes whenever
				// ResultCallback replaces that field.
				get
				{
					return autoplay;
				}
			}

		/// <summary>
		/// The order of the steps matters: the resource managers must exist before SetLanguage
		/// reads currentResource, and InitializeNewGame must create the board before UpdateControls
		/// reads it.
		/// </summary>
		public frmMain()
		{
			InitializeComponent();

			// Check if application has been started for the first time;
			// If so, display it at default position
			if(AppOptions.RunCounter == 0)
			{
				// Even on a first run, frmMain_Load later sets the bounds from AppOptions.
				this.StartPosition = System.Windows.Forms.FormStartPosition.WindowsDefaultBounds;
			}
			AppOptions.RunCounter++;

			// Initialize strings for change of language functionality
			resourceDefault = new ResourceManager("Pentasol.frmMainStrings",
				this.GetType().Assembly);
			resourceSwedish = new ResourceManager("Pentasol.frmMainStringsSwe",
				this.GetType().Assembly);
			resourceGerman = new ResourceManager("Pentasol.frmMainStringsGer",
				this.GetType().Assembly);
			// Loaded from a resource embedded next to this type; picBoard shows this cursor
			// whenever a square offers more than one move.
			cursorPlusSign = new Cursor(this.GetType(), "ArrowWithPlusSign.cur");

			// Set the language according to user options
			SetLanguage(AppOptions.CurrentLanguage);

			// Initialize a new game
			InitializeNewGame();

			// Update the controls
			UpdateControls();

			// Instantiate the autoplay object
			autoplay = new Autoplay();

			// Enable analysis menu if analysis mode is active
			if(AppOptions.BackgroundAnalysis) 
				mnuAnalyze.Enabled = true;
		
			// Start or abort analysis thread
			HandleBackgroundAnalysis();
		}

		/// <summary>
		/// Only resets the state: callers run UpdateControls afterwards to rebuild the move lists
		/// and clear the highlight.
		/// </summary>
		private void InitializeNewGame()
		{
			// Initialize variables
			displayBoard = DisplayBoard.Manual;

			board = new FastBoard();
			moves = new ArrayList();
			lswHistory.Items.Clear();
			lblPosition.Text = "--";

			// Init game not saved
			this.currentGameNotSaved = false;
		}

		/// <summary>
		/// Update string resources
		/// </summary>
		private void UpdateFormWithCurrentLanguage()
		{
			// Each key is the control name followed by ".Text", looked up in whichever resource
			// set SetLanguage selected.
			mnuFile.Text = currentResource.GetString("mnuFile.Text");
			mnuNew.Text = currentResource.GetString("mnuNew.Text");
			mnuSaveAs.Text = currentResource.GetString("mnuSaveAs.Text");
			mnuExit.Text = currentResource.GetString("mnuExit.Text");
			mnuEdit.Text = currentResource.GetString("mnuEdit.Text");
			mnuUndo.Text = currentResource.GetString("mnuUndo.Text");
			mnuTools.Text = currentResource.GetString("mnuTools.Text");
			mnuOptions.Text = currentResource.GetString("mnuOptions.Text");
			mnuHelp.Text = currentResource.GetString("mnuHelp.Text");
			mnuAbout.Text = currentResource.GetString("mnuAbout.Text");
			mnuAutoplay.Text = currentResource.GetString("mnuAutoplay.Text");
			mnuPlayGame.Text = currentResource.GetString("mnuPlayGame.Text");
			mnuDisplayBestGame.Text = currentResource.GetString("mnuDisplayBestGame.Text");
			mnuAnalyze.Text = currentResource.GetString("mnuAnalyze.Text");
			lblPositionHeader.Text = currentResource.GetString("lblPositionHeader.Text");
			// The two leading spaces match the padding of the header labels' designer text.
			lblHistoryHeader.Text = "  " + currentResource.GetString("lblHistoryHeader.Text");
			lblPossibleMovesHeader.Text = "  " + currentResource.GetString("lblPossibleMovesHeader.Text");
			lblMovesHeader.Text = currentResource.GetString("lblMovesHeader.Text");
			lblAutoplay.Text = "  " + currentResource.GetString("lblAutoplay.Text");
			lblLabelBest.Text = currentResource.GetString("lblLabelBest.Text");
			lblLabelGames.Text = currentResource.GetString("lblLabelGames.Text");
			btnDoMove.Text = currentResource.GetString("btnDoMove.Text");
			colBorn.Text = currentResource.GetString("colBorn.Text");
			// The board tooltip is translated as well; Paint decides when it is active.
			toolTip1.SetToolTip(this.picBoard, currentResource.GetString("picBoardTooltipAlternatebutton"));
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Make sure the background analysis thread is no longer running
				if(analysisThread != null)
				{
					// Abort on a suspended thread throws ThreadStateException, so the thread is
					// resumed first.
					if((analysisThread.ThreadState & System.Threading.ThreadState.Suspended) != 0) 
						analysisThread.Resume();
					analysisThread.Abort();
				}

				// Resources generated by the designer
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmMain));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mnuFile = new System.Windows.Forms.MenuItem();
			this.mnuNew = new System.Windows.Forms.MenuItem();
			this.mnuSaveAs = new System.Windows.Forms.MenuItem();
			this.mnuExit = new System.Windows.Forms.MenuItem();
			this.mnuEdit = new System.Windows.Forms.MenuItem();
			this.mnuUndo = new System.Windows.Forms.MenuItem();
			this.mnuAutoplay = new System.Windows.Forms.MenuItem();
			this.mnuPlayGame = new System.Windows.Forms.MenuItem();
			this.mnuDisplayBestGame = new System.Windows.Forms.MenuItem();
			this.mnuAnalyze = new System.Windows.Forms.MenuItem();
			this.mnuTools = new System.Windows.Forms.MenuItem();
			this.mnuOptions = new System.Windows.Forms.MenuItem();
			this.mnuSeparator = new System.Windows.Forms.MenuItem();
			this.mnuEnglish = new System.Windows.Forms.MenuItem();
			this.mnuGerman = new System.Windows.Forms.MenuItem();
			this.mnuSwedish = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mnuAbout = new System.Windows.Forms.MenuItem();
			this.pnlStatus = new System.Windows.Forms.Panel();
			this.pnlAnalyze = new System.Windows.Forms.Panel();
			this.lblLabelBest = new System.Windows.Forms.Label();
			this.lblAutoplay = new System.Windows.Forms.Label();
			this.lblGamesAnalyzed = new System.Windows.Forms.Label();
			this.lblBestGame = new System.Windows.Forms.Label();
			this.lblLabelGames = new System.Windows.Forms.Label();
			this.lswHistory = new System.Windows.Forms.ListView();
			this.HistColOrdinal = new System.Windows.Forms.ColumnHeader();
			this.HistColXY = new System.Windows.Forms.ColumnHeader();
			this.HistColDir = new System.Windows.Forms.ColumnHeader();
			this.HistColOffset = new System.Windows.Forms.ColumnHeader();
			this.btnDoMove = new System.Windows.Forms.Button();
			this.lblPosition = new System.Windows.Forms.Label();
			this.lblPositionHeader = new System.Windows.Forms.Label();
			this.lblHistoryHeader = new System.Windows.Forms.Label();
			this.lblPossibleMovesHeader = new System.Windows.Forms.Label();
			this.lblMoves = new System.Windows.Forms.Label();
			this.lblMovesHeader = new System.Windows.Forms.Label();
			this.lswPossibleMoves = new System.Windows.Forms.ListView();
			this.colXY = new System.Windows.Forms.ColumnHeader();
			this.colDir = new System.Windows.Forms.ColumnHeader();
			this.colOffset = new System.Windows.Forms.ColumnHeader();
			this.colBorn = new System.Windows.Forms.ColumnHeader();
			this.pnlBoard = new System.Windows.Forms.Panel();
			this.picBoard = new System.Windows.Forms.PictureBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.pnlStatus.SuspendLayout();
			this.pnlAnalyze.SuspendLayout();
			this.pnlBoard.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuFile,
																					  this.mnuEdit,
																					  this.mnuAutoplay,
																					  this.mnuTools,
																					  this.mnuHelp});
			// 
			// mnuFile
			// 
			this.mnuFile.Index = 0;
			this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuNew,
																					this.mnuSaveAs,
																					this.mnuExit});
			this.mnuFile.Text = "&File";
			// 
			// mnuNew
			// 
			this.mnuNew.Index = 0;
			this.mnuNew.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.mnuNew.Text = "&New";
			this.mnuNew.Click += new System.EventHandler(this.mnuNew_Click);
			// 
			// mnuSaveAs
			// 
			this.mnuSaveAs.Index = 1;
			this.mnuSaveAs.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.mnuSaveAs.Text = "&Save As...";
			this.mnuSaveAs.Click += new System.EventHandler(this.mnuSaveAs_Click);
			// 
			// mnuExit
			// 
			this.mnuExit.Index = 2;
			this.mnuExit.Text = "E&xit";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// mnuEdit
			// 
			this.mnuEdit.Index = 1;
			this.mnuEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuUndo});
			this.mnuEdit.Text = "&Edit";
			// 
			// mnuUndo
			// 
			this.mnuUndo.Index = 0;
			this.mnuUndo.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
			this.mnuUndo.Text = "Undo move";
			this.mnuUndo.Click += new System.EventHandler(this.MnuUndo_Click);
			// 
			// mnuAutoplay
			// 
			this.mnuAutoplay.Index = 2;
			this.mnuAutoplay.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.mnuPlayGame,
																						this.mnuDisplayBestGame,
																						this.mnuAnalyze});
			this.mnuAutoplay.Text = "Autoplay";
			// 
			// mnuPlayGame
			// 
			this.mnuPlayGame.Index = 0;
			this.mnuPlayGame.Text = "Single random game";
			this.mnuPlayGame.Click += new System.EventHandler(this.mnuPlayGame_Click);
			// 
			// mnuDisplayBestGame
			// 
			this.mnuDisplayBestGame.Index = 1;
			this.mnuDisplayBestGame.Text = "Display best game";
			this.mnuDisplayBestGame.Click += new System.EventHandler(this.mnuDisplayBestGame_Click);
			// 
			// mnuAnalyze
			// 
			this.mnuAnalyze.Index = 2;
			this.mnuAnalyze.Text = "Analysis details...";
			this.mnuAnalyze.Click += new System.EventHandler(this.mnuAnalyze_Click);
			// 
			// mnuTools
			// 
			this.mnuTools.Index = 3;
			this.mnuTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.mnuOptions,
																					 this.mnuSeparator,
																					 this.mnuEnglish,
																					 this.mnuGerman,
																					 this.mnuSwedish});
			this.mnuTools.Text = "&Tools";
			// 
			// mnuOptions
			// 
			this.mnuOptions.Index = 0;
			this.mnuOptions.Text = "&Options...";
			this.mnuOptions.Click += new System.EventHandler(this.mnuOptions_Click);
			// 
			// mnuSeparator
			// 
			this.mnuSeparator.Index = 1;
			this.mnuSeparator.Text = "-";
			// 
			// mnuEnglish
			// 
			this.mnuEnglish.Index = 2;
			this.mnuEnglish.ShowShortcut = false;
			this.mnuEnglish.Text = "English";
			this.mnuEnglish.Click += new System.EventHandler(this.mnuLanguage_Click);
			// 
			// mnuGerman
			// 
			this.mnuGerman.Index = 3;
			this.mnuGerman.Text = "Deutsch";
			this.mnuGerman.Click += new System.EventHandler(this.mnuLanguage_Click);
			// 
			// mnuSwedish
			// 
			this.mnuSwedish.Index = 4;
			this.mnuSwedish.Text = "Svenska";
			this.mnuSwedish.Click += new System.EventHandler(this.mnuLanguage_Click);
			// 
			// mnuHelp
			// 
			this.mnuHelp.Index = 4;
			this.mnuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuAbout});
			this.mnuHelp.Text = "&Help";
			// 
			// mnuAbout
			// 
			this.mnuAbout.Index = 0;
			this.mnuAbout.Text = "&About...";
			this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
			// 
			// pnlStatus
			// 
			this.pnlStatus.BackColor = System.Drawing.SystemColors.Control;
			this.pnlStatus.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.lblMoves,
																					this.pnlAnalyze,
																					this.lswHistory,
																					this.btnDoMove,
																					this.lblPosition,
																					this.lblPositionHeader,
																					this.lblHistoryHeader,
																					this.lblPossibleMovesHeader,
																					this.lblMovesHeader,
																					this.lswPossibleMoves});
			this.pnlStatus.Dock = System.Windows.Forms.DockStyle.Right;
			this.pnlStatus.Location = new System.Drawing.Point(400, 0);
			this.pnlStatus.Name = "pnlStatus";
			this.pnlStatus.Size = new System.Drawing.Size(160, 400);
			this.pnlStatus.TabIndex = 1;
			// 
			// pnlAnalyze
			// 
			this.pnlAnalyze.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.lblLabelBest,
																					  this.lblAutoplay,
																					  this.lblGamesAnalyzed,
																					  this.lblBestGame,
																					  this.lblLabelGames});
			this.pnlAnalyze.Location = new System.Drawing.Point(0, 240);
			this.pnlAnalyze.Name = "pnlAnalyze";
			this.pnlAnalyze.Size = new System.Drawing.Size(160, 80);
			this.pnlAnalyze.TabIndex = 18;
			this.pnlAnalyze.Visible = false;
			// 
			// lblLabelBest
			// 
			this.lblLabelBest.Location = new System.Drawing.Point(14, 24);
			this.lblLabelBest.Name = "lblLabelBest";
			this.lblLabelBest.Size = new System.Drawing.Size(90, 16);
			this.lblLabelBest.TabIndex = 18;
			this.lblLabelBest.Text = "Best game:";
			// 
			// lblAutoplay
			// 
			this.lblAutoplay.BackColor = System.Drawing.Color.Olive;
			this.lblAutoplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblAutoplay.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.lblAutoplay.Location = new System.Drawing.Point(8, 0);
			this.lblAutoplay.Name = "lblAutoplay";
			this.lblAutoplay.Size = new System.Drawing.Size(148, 18);
			this.lblAutoplay.TabIndex = 22;
			this.lblAutoplay.Text = "  Autoplay";
			this.lblAutoplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblGamesAnalyzed
			// 
			this.lblGamesAnalyzed.Location = new System.Drawing.Point(14, 56);
			this.lblGamesAnalyzed.Name = "lblGamesAnalyzed";
			this.lblGamesAnalyzed.Size = new System.Drawing.Size(138, 16);
			this.lblGamesAnalyzed.TabIndex = 21;
			this.lblGamesAnalyzed.Text = "0";
			this.lblGamesAnalyzed.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblBestGame
			// 
			this.lblBestGame.Location = new System.Drawing.Point(104, 24);
			this.lblBestGame.Name = "lblBestGame";
			this.lblBestGame.Size = new System.Drawing.Size(48, 16);
			this.lblBestGame.TabIndex = 20;
			this.lblBestGame.Text = "0";
			this.lblBestGame.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblLabelGames
			// 
			this.lblLabelGames.Location = new System.Drawing.Point(14, 40);
			this.lblLabelGames.Name = "lblLabelGames";
			this.lblLabelGames.Size = new System.Drawing.Size(138, 16);
			this.lblLabelGames.TabIndex = 19;
			this.lblLabelGames.Text = "Games analyzed:";
			// 
			// lswHistory
			// 
			this.lswHistory.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						 this.HistColOrdinal,
																						 this.HistColXY,
																						 this.HistColDir,
																						 this.HistColOffset});
			this.lswHistory.FullRowSelect = true;
			this.lswHistory.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lswHistory.Location = new System.Drawing.Point(8, 184);
			this.lswHistory.MultiSelect = false;
			this.lswHistory.Name = "lswHistory";
			this.lswHistory.Size = new System.Drawing.Size(148, 40);
			this.lswHistory.TabIndex = 11;
			this.lswHistory.View = System.Windows.Forms.View.Details;
			// 
			// HistColOrdinal
			// 
			this.HistColOrdinal.Text = "";
			this.HistColOrdinal.Width = 30;
			// 
			// HistColXY
			// 
			this.HistColXY.Text = "";
			this.HistColXY.Width = 45;
			// 
			// HistColDir
			// 
			this.HistColDir.Text = "";
			this.HistColDir.Width = 20;
			// 
			// HistColOffset
			// 
			this.HistColOffset.Text = "";
			this.HistColOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.HistColOffset.Width = 25;
			// 
			// btnDoMove
			// 
			this.btnDoMove.BackColor = System.Drawing.SystemColors.InactiveBorder;
			this.btnDoMove.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnDoMove.Location = new System.Drawing.Point(8, 120);
			this.btnDoMove.Name = "btnDoMove";
			this.btnDoMove.Size = new System.Drawing.Size(104, 24);
			this.btnDoMove.TabIndex = 1;
			this.btnDoMove.Text = "Make move";
			this.btnDoMove.Click += new System.EventHandler(this.btnDoMove_Click);
			// 
			// lblPosition
			// 
			this.lblPosition.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblPosition.Location = new System.Drawing.Point(88, 16);
			this.lblPosition.Name = "lblPosition";
			this.lblPosition.Size = new System.Drawing.Size(64, 16);
			this.lblPosition.TabIndex = 10;
			this.lblPosition.Text = "lblPosition";
			this.lblPosition.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblPositionHeader
			// 
			this.lblPositionHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.lblPositionHeader.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblPositionHeader.Location = new System.Drawing.Point(8, 16);
			this.lblPositionHeader.Name = "lblPositionHeader";
			this.lblPositionHeader.Size = new System.Drawing.Size(88, 16);
			this.lblPositionHeader.TabIndex = 9;
			this.lblPositionHeader.Text = "Position:";
			// 
			// lblHistoryHeader
			// 
			this.lblHistoryHeader.BackColor = System.Drawing.Color.Olive;
			this.lblHistoryHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)));
			this.lblHistoryHeader.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.lblHistoryHeader.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblHistoryHeader.Location = new System.Drawing.Point(8, 160);
			this.lblHistoryHeader.Name = "lblHistoryHeader";
			this.lblHistoryHeader.Size = new System.Drawing.Size(148, 18);
			this.lblHistoryHeader.TabIndex = 8;
			this.lblHistoryHeader.Text = "  History";
			this.lblHistoryHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblPossibleMovesHeader
			// 
			this.lblPossibleMovesHeader.BackColor = System.Drawing.Color.Olive;
			this.lblPossibleMovesHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)));
			this.lblPossibleMovesHeader.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.lblPossibleMovesHeader.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblPossibleMovesHeader.Location = new System.Drawing.Point(8, 48);
			this.lblPossibleMovesHeader.Name = "lblPossibleMovesHeader";
			this.lblPossibleMovesHeader.Size = new System.Drawing.Size(148, 18);
			this.lblPossibleMovesHeader.TabIndex = 7;
			this.lblPossibleMovesHeader.Text = "  Possible moves";
			this.lblPossibleMovesHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblMoves
			// 
			this.lblMoves.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblMoves.Location = new System.Drawing.Point(120, 0);
			this.lblMoves.Name = "lblMoves";
			this.lblMoves.Size = new System.Drawing.Size(32, 16);
			this.lblMoves.TabIndex = 1;
			this.lblMoves.Text = "lblMoves";
			this.lblMoves.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblMovesHeader
			// 
			this.lblMovesHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.lblMovesHeader.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblMovesHeader.Location = new System.Drawing.Point(8, 0);
			this.lblMovesHeader.Name = "lblMovesHeader";
			this.lblMovesHeader.Size = new System.Drawing.Size(112, 16);
			this.lblMovesHeader.TabIndex = 0;
			this.lblMovesHeader.Text = "Number of moves:";
			// 
			// lswPossibleMoves
			// 
			this.lswPossibleMoves.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							   this.colXY,
																							   this.colDir,
																							   this.colOffset,
																							   this.colBorn});
			this.lswPossibleMoves.FullRowSelect = true;
			this.lswPossibleMoves.Location = new System.Drawing.Point(8, 72);
			this.lswPossibleMoves.MultiSelect = false;
			this.lswPossibleMoves.Name = "lswPossibleMoves";
			this.lswPossibleMoves.Size = new System.Drawing.Size(148, 40);
			this.lswPossibleMoves.TabIndex = 0;
			this.lswPossibleMoves.View = System.Windows.Forms.View.Details;
			this.lswPossibleMoves.DoubleClick += new System.EventHandler(this.lswPossibleMoves_DoubleClick);
			this.lswPossibleMoves.SelectedIndexChanged += new System.EventHandler(this.lswPossibleMoves_SelectedIndexChanged);
			this.lswPossibleMoves.Enter += new System.EventHandler(this.lswPossibleMoves_Enter);
			this.lswPossibleMoves.Leave += new System.EventHandler(this.lswPossibleMoves_Leave);
			// 
			// colXY
			// 
			this.colXY.Text = "X, Y";
			this.colXY.Width = 40;
			// 
			// colDir
			// 
			this.colDir.Text = "";
			this.colDir.Width = 20;
			// 
			// colOffset
			// 
			this.colOffset.Text = "";
			this.colOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.colOffset.Width = 25;
			// 
			// colBorn
			// 
			this.colBorn.Text = "Born";
			this.colBorn.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.colBorn.Width = 40;
			// 
			// pnlBoard
			// 
			this.pnlBoard.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlBoard.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.picBoard});
			this.pnlBoard.Dock = System.Windows.Forms.DockStyle.Left;
			this.pnlBoard.Name = "pnlBoard";
			this.pnlBoard.Size = new System.Drawing.Size(400, 400);
			this.pnlBoard.TabIndex = 2;
			// 
			// picBoard
			// 
			this.picBoard.BackColor = System.Drawing.SystemColors.Window;
			this.picBoard.Dock = System.Windows.Forms.DockStyle.Fill;
			this.picBoard.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.picBoard.Name = "picBoard";
			this.picBoard.Size = new System.Drawing.Size(396, 396);
			this.picBoard.TabIndex = 1;
			this.picBoard.TabStop = false;
			this.toolTip1.SetToolTip(this.picBoard, "Click alternate mouse button to change move.");
			this.picBoard.Paint += new System.Windows.Forms.PaintEventHandler(this.picBoard_Paint);
			this.picBoard.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picBoard_MouseDown);
			this.picBoard.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picBoard_MouseMove);
			// 
			// toolTip1
			// 
			this.toolTip1.Active = false;
			this.toolTip1.AutomaticDelay = 1000;
			this.toolTip1.AutoPopDelay = 4000;
			this.toolTip1.InitialDelay = 2000;
			this.toolTip1.ReshowDelay = 2000;
			// 
			// frmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(560, 400);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pnlBoard,
																		  this.pnlStatus});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.Name = "frmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Pentasol - Morpion Solitaire";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMain_Closing);
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.pnlStatus.ResumeLayout(false);
			this.pnlAnalyze.ResumeLayout(false);
			this.pnlBoard.ResumeLayout(false);
			this.ResumeLayout(false);
		
		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Runs the message loop until this form closes.
			Application.Run(new frmMain());
		}

		#region Event handlers

		/// <summary>
		/// The tooltip about the alternate button only matters when a move is highlighted and more
		/// than one move is available to cycle through.
		/// </summary>
		private void picBoard_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			board.Draw(e.Graphics, picBoard.ClientSize.Width, picBoard.ClientSize.Height, moves, highlightMove);
			toolTip1.Active = highlightMove != null && moves.Count > 1;
		}

		/// <summary>
		/// A left-click plays the highlighted move; a right-click advances to the next move at the
		/// same square.
		/// </summary>
		private void picBoard_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left) 
			{
				// Make a move
				if (moves.Count > 0 && highlightMove != null)
					DoMove(highlightMove);
			}
			else if(e.Button == MouseButtons.Right) 
			{
				// Change highlighted move			
				if(moves.Count > 0)
				{
					// Wraps around: with 3 moves and the index at 2, the next index is 0.
					highlightIndex = (highlightIndex < moves.Count-1) ? highlightIndex+1 : 0;
					highlightMove = moves.Count > 0 ? (Move)moves[highlightIndex] : null;
					picBoard.Invalidate();
				}
			}
		}

		private void picBoard_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// GetPosition returns board coordinates, and a negative value is shown as "--".
			int	x, y;
			
			// Update moves array if mouse has moved
			board.GetPosition(e.X-picBoard.Left, e.Y-picBoard.Top, picBoard.ClientSize.Width, picBoard.ClientSize.Height, out x, out y);
			lblPosition.Text = (x < 0 || y < 0) ? "--" : "(" + x +", "+ y + ")";
			// Recomputing only when the square changes keeps a right-click selection from being
			// reset by small mouse movements within one square.
			if (x != oldX || y != oldY) 
			{
				moves.Clear();
				// Moves are looked up only inside the board's search bounds; outside them the list
				// stays empty.
				if(x >= board.SearchMinX && x <= board.SearchMaxX && y >= board.SearchMinY && y <= board.SearchMaxY) // Check if requests moves inside search border
					board.GetMovesOpt(x, y, moves);

				// Select first highlighted move
				highlightIndex = (moves.Count > 0) ? 0 : -1;
		
				// Highlighted move is first move if there is a first move, else no highlighted move
				highlightMove = (moves.Count > 0) ? (Move)moves[highlightIndex] : null;			

				// Insert plus sign in cursor if there are two or more moves
				picBoard.Cursor = (moves.Count > 1) ? cursorPlusSign : Cursors.Default;

				// Repaints so that the new highlight and move markers appear.
				picBoard.Invalidate();
			}
			// Update old position
			oldX = x; oldY = y;
		}

		/// <summary>
		/// Positions the lower panel controls
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			// Relayout runs after the base handler so that Height already holds the new size.
			base.OnResize (e);
			PositionPanelControls();
			// pnlStatus is docked right, so its Left is the width left over for the board.
			pnlBoard.Width = pnlStatus.Left;
			Invalidate(true);
		}

		/// <summary>
		/// Splits the spare window height between the two list views, 4/7 to the possible-moves
		/// list and the rest to history. For example, with the analysis panel visible and Height
		/// 500: the spare height is 140, the top block gets 80 and the bottom 60, so the lists
		/// become 120 and 100 pixels high.
		/// </summary>
		private void PositionPanelControls() 
		{
			int					heightTopEditBlock, heightBottomEditBlock;
			
			// The fixed threshold is larger when the analysis panel is shown, because that panel
			// sits below the history list.
			if(pnlAnalyze.Visible) 
			{
				if(Height <= 360) 
				{
					heightTopEditBlock = 0; 
					heightBottomEditBlock = 0; 
				} 
				else 
				{
					heightTopEditBlock = 4 * (Height - 360) / 7;
					// The bottom block is computed by subtraction, so the remainder from integer
					// division goes to it.
					heightBottomEditBlock = Height - 360 - heightTopEditBlock; 
				} 
			} 
			else 
			{
				if(Height <= 272) 
				{
					heightTopEditBlock = 0; 
					heightBottomEditBlock = 0;
				} 
				else 
				{
					heightTopEditBlock = 4 * (Height - 272) / 7; 
					heightBottomEditBlock = Height - 272 - heightTopEditBlock;
				}
			}

			// First edit block
			lswPossibleMoves.Height = 40 + heightTopEditBlock;
			// The controls below the list are stacked from its bottom edge, so changing its height
			// moves everything beneath it.
			btnDoMove.Top = lswPossibleMoves.Bottom + 8;
			lblHistoryHeader.Top = btnDoMove.Bottom + 16;
			lswHistory.Top = lblHistoryHeader.Bottom + 8;

			// Second edit block
			lswHistory.Height = 40 + heightBottomEditBlock;
			// The analysis panel follows the history list, 16 pixels below it.
			pnlAnalyze.Top = lswHistory.Bottom + 16;
		}

		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			Close ();
		}
	
		private void mnuNew_Click(object sender, System.EventArgs e)
		{
			// Returns without change when the user declines to discard an unsaved game.
			if(!ConfirmOverwrite())
				return ;

			// Start new game
			InitializeNewGame();

			// Update info panel
			UpdateControls();
		}

		/// <summary>
		/// Displays save dialog and saves current game to specified filename
		/// </summary>
		private void mnuSaveAs_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog	saveFileDialog = new SaveFileDialog();

				// The filter text comes from the current language resources.
				saveFileDialog.Filter = currentResource.GetString("strSaveDialogFilter");
				saveFileDialog.FilterIndex = 1 ;
				saveFileDialog.RestoreDirectory = true ;

			
				if(saveFileDialog.ShowDialog() == DialogResult.OK)
				{
					try
					{
						board.Save(saveFileDialog.InitialDirectory + saveFileDialog.FileName);
						// The saved flag is cleared only when Save returns without throwing; a
						// failure shows the exception text instead.
						this.currentGameNotSaved = false;
					}
					catch(Exception err)
					{
						MessageBox.Show(this, err.ToString(), currentResource.GetString("strSaveError"));
					}
				}
		}

		/// <summary>
		/// Options may toggle background analysis, so after the modal dialog closes the thread and
		/// panel state are re-evaluated and the board is repainted.
		/// </summary>
		private void mnuOptions_Click(object sender, System.EventArgs e)
		{
			frmOptions	o;

			o = new frmOptions();
			o.ShowDialog(this);
			o.Hide();
			o.Dispose();
			HandleBackgroundAnalysis();
			picBoard.Invalidate();
		}

		private void mnuAbout_Click(object sender, System.EventArgs e)
		{
			MessageBox.Show(this, 
				"Pentasol - Morpion Solitaire" + '\n' + '\n' +
				String.Format(currentResource.GetString("strVersion"), Application.ProductVersion) + '\n' + '\n' +
				currentResource.GetString("strAboutText"),
				currentResource.GetString("strAboutTitle"));
		}

		/// <summary>
		/// Throws when no row is selected; normally the button is enabled only while a selection
		/// exists.
		/// </summary>
		private void btnDoMove_Click(object sender, System.EventArgs e)
		{
			if (lswPossibleMoves.SelectedIndices.Count == 0)
				throw new Exception("btnDoMove_Click: No move selected");
			DoMove((Move)potMoves[lswPossibleMoves.SelectedIndices[0]]);
		}

		/// <summary>
		/// UpdateControls runs after MakeMove, so both lists, the move count and the highlight
		/// reflect the new position.
		/// </summary>
		private void DoMove(Move newMove) 
		{
			board.MakeMove(newMove);
			UpdateControls();
			this.currentGameNotSaved = true;
		}

		private void lstPotMoves_Enter(object sender, System.EventArgs e)
		{
			// Makes the Enter key press the move button while this control has focus.
			this.AcceptButton = btnDoMove;
		}

		private void lstPotMoves_Leave(object sender, System.EventArgs e)
		{
			this.AcceptButton = null;
		}

		private void MnuUndo_Click(object sender, System.EventArgs e)
		{
			UndoMove();
		}

		private void UndoMove() 
		{
			// Throws when there is nothing to undo; UpdateControls disables the Undo menu at zero
			// moves.
			if(board.noOfMoves > 0) 
			{
				board.UndoMove();
				// Undoing back to an empty board leaves nothing to lose, so the unsaved flag is
				// cleared.
				if(board.noOfMoves == 0)
					this.currentGameNotSaved = false;
				UpdateControls();
			} 
			else
				throw new Exception("UndoMove: No move to undo");
		}

		/// <summary>
		/// Rebuilds all move-dependent UI from the board. It must run after every board change,
		/// because potMoves and the list rows have to stay index-aligned.
		/// </summary>
		private void UpdateControls() 
		{
			lblMoves.Text = board.noOfMoves.ToString();
			mnuUndo.Enabled = board.noOfMoves > 0;

			// Create a list of all moves and add them to the pot moves list
			lswPossibleMoves.Items.Clear();
			potMoves = board.GetAllMoves();
			foreach(Move m in potMoves) 
			{
				lswPossibleMoves.Items.Add("(" + m.x + "," + m.y + ")");
				// The sub-items are added in column order: direction, offset, born time.
				lswPossibleMoves.Items[lswPossibleMoves.Items.Count-1].SubItems.Add(m.orientation);
				lswPossibleMoves.Items[lswPossibleMoves.Items.Count-1].SubItems.Add(m.offsetToCenter);
				lswPossibleMoves.Items[lswPossibleMoves.Items.Count-1].SubItems.Add(m.bornTime.ToString());
			}

			// Update the history list
			lswHistory.Items.Clear();
			foreach(Move m in board.HistoryMoves) 
			{
				// The history rows are numbered from 1, as in "1:", "2:".
				lswHistory.Items.Add((lswHistory.Items.Count + 1) + ":");
				lswHistory.Items[lswHistory.Items.Count-1].SubItems.Add("(" + m.x + "," + m.y + ")");
				lswHistory.Items[lswHistory.Items.Count-1].SubItems.Add(m.orientation);
				lswHistory.Items[lswHistory.Items.Count-1].SubItems.Add(m.offsetToCenter);
			}

			highlightMove = null; highlightIndex = -1;
			// Setting the old position to -1 makes the next mouse move recompute the moves under
			// the cursor for the new position.
			oldX = -1; oldY = -1;
			// Disabled because the list was just cleared and has no selection.
			btnDoMove.Enabled = false;
			picBoard.Invalidate();
		}

		private void lswPossibleMoves_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			btnDoMove.Enabled = lswPossibleMoves.SelectedIndices.Count > 0;
			// Uses the row index directly into potMoves, which relies on the order built by
			// UpdateControls.
			highlightMove = (lswPossibleMoves.SelectedIndices.Count > 0) ? (Move)(potMoves[lswPossibleMoves.SelectedIndices[0]]) : null;
			picBoard.Invalidate(true);
		}

		private void lswPossibleMoves_Enter(object sender, System.EventArgs e)
		{
			this.AcceptButton = btnDoMove;
		}

		private void lswPossibleMoves_Leave(object sender, System.EventArgs e)
		{
			this.AcceptButton = null;
		}

		/// <summary>
		/// A double-click plays the selected move, like the button; it throws if no row is
		/// selected.
		/// </summary>
		private void lswPossibleMoves_DoubleClick(object sender, System.EventArgs e)
		{
			if (lswPossibleMoves.SelectedIndices.Count == 0)
				throw new Exception("lswPossibleMoves_DoubleClick: No move selected");
			DoMove((Move)potMoves[lswPossibleMoves.SelectedIndices[0]]);
		}

		private void mnuLanguage_Click(object sender, System.EventArgs e)
		{
			if (sender == mnuEnglish) 
			{
				SetLanguage(AppOptions.LANGUAGE_DEFAULT);
			} 
			else if (sender == mnuSwedish) 
			{
				SetLanguage(AppOptions.LANGUAGE_SWEDISH);
			} 
			else if(sender == mnuGerman) 
			{
				SetLanguage(AppOptions.LANGUAGE_GERMAN);
			}
		}

		/// <summary>
		/// Saves the choice to AppOptions first. A language string that matches none of the three
		/// constants leaves currentResource and the check marks unchanged.
		/// </summary>
		private void SetLanguage(string language) 
		{
			// Update config file
			AppOptions.CurrentLanguage = language;

			// Change the selection mark in the Languages menu
			if(language.Equals(AppOptions.LANGUAGE_DEFAULT)) 
			{
				// Exactly one language menu item ends up checked.
				currentResource = resourceDefault;
				mnuEnglish.Checked = true;
				mnuSwedish.Checked = false;
				mnuGerman.Checked = false;
			} 
			else if(language.Equals(AppOptions.LANGUAGE_SWEDISH)) 
			{
				currentResource = resourceSwedish;
				mnuEnglish.Checked = false;
				mnuSwedish.Checked = true;
				mnuGerman.Checked = false;
			}
			else if(language.Equals(AppOptions.LANGUAGE_GERMAN))
			{
				currentResource = resourceGerman;
				mnuEnglish.Checked = false;
				mnuSwedish.Checked = false;
				mnuGerman.Checked = true;
			}
			
			// Update the info panel while the language resources are freshly stored
			UpdateFormWithCurrentLanguage();
		}
		#endregion

		#region Autoplay code

		// Single random autoplay game
		private void mnuPlayGame_Click(object sender, System.EventArgs e)
		{
			// The local autoplay hides the form's field, so the analysis results are untouched.
			// The finished game's board replaces the current one and is not marked unsaved.
			if(ConfirmOverwrite()) 
			{
				Autoplay autoplay = new Autoplay();
				autoplay.PlayRandomGame();
				board = autoplay.board;    
				UpdateControls();

				this.currentGameNotSaved = false;
			}
		}

		// Analyze games
		private void mnuAnalyze_Click(object sender, System.EventArgs e)
		{
			// The dialog is given the current Autoplay. _frmAutoplay stays assigned after the
			// dialog closes, so ResultCallback keeps refreshing it.
			_frmAutoplay = new frmAutoplay();
			_frmAutoplay.autoplay = this.autoplay;
			_frmAutoplay.ShowDialog(this);
			_frmAutoplay.Hide();
		}

		#region Game management

		/// <summary>
		/// Checks if the current game has been saved
		/// </summary>
		/// <returns>True if the user wants to discard the current game anyway</returns>
		private bool ConfirmOverwrite() 
		{
			// Only Yes allows discarding the game; No and Cancel both return false.
			DialogResult answer;

			if(this.currentGameNotSaved) 
			{
				answer = MessageBox.Show(this, currentResource.GetString("strUnsavedGame"), "Pentasol", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				if(answer != DialogResult.Yes) 
				{
					return false;
				}
				else
					return true;
			}
			return true;
		}

		#endregion

		// Result callback from the analysis thread, used to 
		// update the GUI.
		public void ResultCallback(Autoplay autoplay2) 
		{
			// Called on the analysis thread; the update is handed on to the UI thread
			if(InvokeRequired)
			{
				// BeginInvoke posts the call to the UI thread without blocking, so the analysis
				// thread continues straight away.
				BeginInvoke(new ResultsCallback(ResultCallback), new object[] { autoplay2 });
				return ;
			}

			// autoplay2 is the same object the thread keeps playing on, so this field refers to
			// live, changing data.
			autoplay = autoplay2;
			UpdateAutoplayControls();

			if(_frmAutoplay != null) 
			{
				_frmAutoplay.autoplay = this.autoplay;
				_frmAutoplay.UpdateControls();
			}
		}

		/// <summary>
		/// Restores the saved bounds and then lays out the side panel for the restored height.
		/// </summary>
		private void frmMain_Load(object sender, System.EventArgs e)
		{
			// Position and size the window (at startup, this is done in Designer, and is
			// equal to the default position and size); this is done even at first startup,
			// as the location won't be set until after first session of a locally changed
			// version. It is done on Load, after the form's auto-scaling, so the saved size is
			// not scaled again.
			this.Left = AppOptions.ApplicationLeft;
			this.Top = AppOptions.ApplicationTop;
			this.Width = AppOptions.ApplicationWidth;
			this.Height = AppOptions.ApplicationHeight;

			PositionPanelControls();
		}

		private void UpdateAutoplayControls() 
		{
			lblBestGame.Text = autoplay.BestGameMoves.Count.ToString();
			// The "n0" format groups digits, so 12345 appears as "12,345" in an English culture.
			lblGamesAnalyzed.Text = autoplay.GamesCount.ToString("n0");
		}

		/// <summary>
		/// Stops the analysis thread and stores the window bounds for the next start.
		/// </summary>
		private void frmMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
		// Abort background analysis thread if it exists
			if(analysisThread != null)
				analysisThread.Abort();

		// Write location and size to options file
			AppOptions.ApplicationLeft = this.Left;
			AppOptions.ApplicationTop = this.Top;
			AppOptions.ApplicationWidth = this.Width;
			AppOptions.ApplicationHeight = this.Height;
		}

		/// <summary>
		/// Replays autoplay.bestGameMoves onto a fresh board, so the best game found so far can be
		/// inspected.
		/// </summary>
		private void mnuDisplayBestGame_Click(object sender, System.EventArgs e)
		{
			if(ConfirmOverwrite()) 
			{
				InitializeNewGame();

				// Build the board
				foreach ( Move m in autoplay.bestGameMoves )
				{
					// Moves are generated before each MakeMove so that the born times are
					// recorded, as in Autoplay.ReplayBestMoves.
					board.GetAllMoves();
					// The moves are applied in their stored order, starting from the fresh board
					// made by InitializeNewGame.
					board.MakeMove(m);
				}

				// Update info panel
				UpdateControls();

				// Ensure that the user won't be asked to save the board
				currentGameNotSaved = false;
			}
		}
		/// <summary>
		/// Matches the UI and the thread to the BackgroundAnalysis option. The panel and menus are
		/// toggled only on a change, and then relaid out. A thread is started when none exists or
		/// the previous one has ended, and a live thread is aborted when the option is off.
		/// </summary>
		public void HandleBackgroundAnalysis() 
		{
			if(AppOptions.BackgroundAnalysis) 
			{
				if(!pnlAnalyze.Visible) 
				{
					mnuDisplayBestGame.Enabled = true;
					mnuAnalyze.Enabled = true;
					pnlAnalyze.Visible = true;
					PositionPanelControls();
				}

				if(analysisThread == null) 
				{
					StartThread();
					return ;
				}
				else if(!analysisThread.IsAlive) 
				{
					StartThread();
					return ;
				}			
			} 
			else 
			{
				if(pnlAnalyze.Visible) 
				{
					mnuDisplayBestGame.Enabled = false;
					mnuAnalyze.Enabled = false;
					pnlAnalyze.Visible = false;
					PositionPanelControls();
				}
				if((analysisThread != null) && analysisThread.IsAlive)
					analysisThread.Abort();
			}
		}

		/// <summary>
		/// The thread runs at the lowest priority and as a background thread, so it does not keep
		/// the process alive after the main form exits.
		/// </summary>
		private void StartThread()
		{
			ThreadWithState	tws;
			System.Threading.ThreadStart		ts;
			tws = new ThreadWithState("Future string", 424242, new ResultsCallback(this.ResultCallback));
			ts = new System.Threading.ThreadStart(tws.BackgroundAnalysis);
			analysisThread = new System.Threading.Thread(ts);
			analysisThread.Name = "Analysis thread";
			analysisThread.Priority = System.Threading.ThreadPriority.Lowest;
			analysisThread.IsBackground = true;
			analysisThread.Start();
		}

		// Delegate that is passed to the thread start object and corresponds to a method 
		// in the main thread; it provides a way for the starting thread to be notified when 
		// the task has completed.
		public delegate void ResultsCallback(Autoplay autoplay);
		/// <summary>
		/// Carries the callback into the analysis thread, whose entry point is BackgroundAnalysis.
		/// </summary>
		public class ThreadWithState
		{
			// State information used in the task.
			private string FutureParm;
			private int value2;
			
			// Delegate used to execute the callback where results are syncronized
			private ResultsCallback callback;

			// The constructor obtains the state information and the results callback delegate.
			public ThreadWithState( string text, int number, ResultsCallback callbackDelegate)
			{
				FutureParm = text;
				value2 = number;
				callback = callbackDelegate;
			}

			/// <summary>
			/// Loops until the thread is aborted. Each pass reports to the callback and then plays
			/// 1000 random games, so the first report arrives before any game has been played.
			/// </summary>
			public void BackgroundAnalysis()
			{
				int	i = 1;
				Autoplay	autoplay = new Autoplay();
				autoplay.AnalysisStarted = System.DateTime.Now;
				while(true)
				{	
					// Callback to main form updates the effects of the background analysis
					if (callback != null) 
					{
						// ResultCallback hands the update on to the UI thread.
						callback(autoplay);
					}

					// The 1000-game batch sets how often the UI is refreshed.
					for(int b = 0; b < 1000; b++)
					{
						// The lock is taken on this ThreadWithState instance. Nothing else locks
						// it, so it does not order these games against the main form reading the
						// shared Autoplay.
						lock(this)
						{
								autoplay.PlayRandomGameU();
						}
					}
					// Writes the batch number to the console: 1, 2, 3 and so on.
					Console.WriteLine(i++);
				}
			}	
		}
		#endregion
	}
}
