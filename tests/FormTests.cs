/*
 * Drives the real forms as a user would. Tests show frmMain, read private controls and fields
 * through reflection, and invoke handlers with hand-built event arguments. They cover localized
 * texts from resource sets, window placement stored in the registry, and playing moves by mouse
 * and list. They also cover undo and new game behind a confirmation box, language switching, the
 * options dialog, the background analysis thread, and a single random game. Tests change static
 * AppOptions and registry values and put them back in finally blocks.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Pentasol;
using Xunit;

// The forms' handlers are private, so the tests reach them as the designer wires them, by name
public class FormTests
{
	/// <summary>
	/// Finds instance fields whether public or not; a misspelt name yields no FieldInfo, so
	/// GetValue throws a NullReferenceException.
	/// </summary>
	static object Get(object form, string name)
	{
		return form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);
	}

	static T Control<T>(object form, string name)
	{
		return (T)Get(form, name);
	}

	/// <summary>
	/// Any exception thrown inside the handler arrives wrapped in a TargetInvocationException.
	/// </summary>
	static void Call(object form, string name, params object[] args)
	{
		form.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(form, args);
	}

	static ResourceManager Strings(string name)
	{
		// Resource sets are embedded as "Pentasol." plus the set name in the assembly that holds
		// frmMain.
		return new ResourceManager("Pentasol." + name, typeof(frmMain).Assembly);
	}

	static frmMain NewMain()
	{
		frmMain form = new frmMain();
		// DoEvents lets the Load handler and pending messages run before the tests read the
		// controls.
		form.Show();
		Application.DoEvents();
		return form;
	}

	// Answers the message box that the next handler opens, as a user would
	static void Answer(DialogResult answer)
	{
		// Must be started before the handler call. This Windows Forms timer ticks on the UI thread
		// while the handler's modal loop pumps messages. The first tick that finds a modal form
		// sets its DialogResult and disposes the timer, so it answers only once.
		Timer timer = new Timer { Interval = 100 };
		timer.Tick += delegate
		{
			foreach (Form open in Application.OpenForms)
				if (open.Modal)
				{
					timer.Dispose();
					open.DialogResult = answer;
					return;
				}
		};
		timer.Start();
	}

	/// <summary>
	/// Each name is checked against the resource key made of the name plus ".Text".
	/// </summary>
	static readonly string[] menus = { "mnuFile", "mnuNew", "mnuSaveAs", "mnuExit", "mnuEdit", "mnuUndo", "mnuTools", "mnuOptions", "mnuHelp", "mnuAbout", "mnuAutoplay", "mnuPlayGame", "mnuDisplayBestGame", "mnuAnalyze" };
	static readonly string[] labels = { "lblPositionHeader", "lblMovesHeader", "lblLabelBest", "lblLabelGames", "btnDoMove" };

	static void AssertTexts(frmMain form, ResourceManager strings)
	{
		foreach (string name in menus)
			Assert.Equal(strings.GetString(name + ".Text"), Control<MenuItem>(form, name).Text);
		foreach (string name in labels)
			Assert.Equal(strings.GetString(name + ".Text"), Control<System.Windows.Forms.Control>(form, name).Text);
		// These three labels show their resource text after two leading spaces.
		foreach (string name in new[] { "lblHistoryHeader", "lblPossibleMovesHeader", "lblAutoplay" })
			Assert.Equal("  " + strings.GetString(name + ".Text"), Control<Label>(form, name).Text);
		// The tooltip uses its own key rather than the name plus ".Text".
		Assert.Equal(strings.GetString("picBoardTooltipAlternatebutton"), Control<ToolTip>(form, "toolTip1").GetToolTip(Control<PictureBox>(form, "picBoard")));
		Assert.Equal(strings.GetString("colBorn.Text"), Control<ColumnHeader>(form, "colBorn").Text);
	}

	[Fact]
	public void MainFormStartsInEnglishWithTheCrossAndKeepsItsPlace()
	{
		// Forces the default language so the texts compare with the English resource set.
		AppOptions.CurrentLanguage = AppOptions.LANGUAGE_DEFAULT;
		frmMain form = NewMain();
		AssertTexts(form, Strings("frmMainStrings"));
		Assert.Equal("&File", Control<MenuItem>(form, "mnuFile").Text);
		Assert.Equal(28, Control<ListView>(form, "lswPossibleMoves").Items.Count);
		Assert.Equal("0", Control<Label>(form, "lblMoves").Text);
		// The starting cross has 36 marked squares and offers 28 moves.
		Assert.Equal(36, CountMarks(form.board));

		form.SetBounds(40, 30, 600, 480);
		// Closing stores the bounds in AppOptions and in the registry, where the width is written
		// as the string "600".
		form.Close();
		Assert.Equal(new[] { 40, 30, 600, 480 }, new[] { AppOptions.ApplicationLeft, AppOptions.ApplicationTop, AppOptions.ApplicationWidth, AppOptions.ApplicationHeight });
		Assert.Equal("600", Application.UserAppDataRegistry.GetValue(AppOptions.APPLICATION_WIDTH));
		frmMain next = NewMain();
		// A second main form reads the stored bounds back and opens in the same place.
		Assert.Equal(new[] { 40, 30, 600, 480 }, new[] { next.Left, next.Top, next.Width, next.Height });
		next.Dispose();
	}

	static int CountMarks(FastBoard board)
	{
		int marks = 0;
		// Reads the board's private square array and counts the squares that carry a mark.
		foreach (Square square in (Square[,])Get(board, "arrBoard"))
			if (square.HasMark())
				marks++;
		return marks;
	}

	/// <summary>
	/// Inverts the board mapping: 30 columns fill the middle 80% of the picture box, and the
	/// pointer lands on the square's centre. On a 300-pixel box each square is 8 pixels wide from
	/// 30, so x = 14 gives 30 + 14.5 * 8 = 146.
	/// </summary>
	static MouseEventArgs Pointer(frmMain form, MouseButtons button, int x, int y)
	{
		PictureBox picBoard = Control<PictureBox>(form, "picBoard");
		float width = picBoard.ClientSize.Width, height = picBoard.ClientSize.Height;
		return new MouseEventArgs(button, 1, (int)(0.1f * width + (x + 0.5f) * 0.8f * width / 30), (int)(0.1f * height + (y + 0.5f) * 0.8f * height / 30), 0);
	}

	[Fact]
	public void MouseHighlightsCyclesAndPlaysTheMovesOfASquare()
	{
		frmMain form = NewMain();
		try
		{
			// (15,13) has the moves - +2 and, after (14,13) - -2, also - +1
			Call(form, "picBoard_MouseMove", null, Pointer(form, MouseButtons.None, 14, 13));
			Assert.Equal("(14, 13)", Control<Label>(form, "lblPosition").Text);
			Assert.Equal("(14,13) - -2", Get(form, "highlightMove").ToString());
			// A left click plays the highlighted move and adds it to the history list.
			Call(form, "picBoard_MouseDown", null, Pointer(form, MouseButtons.Left, 14, 13));
			Assert.Equal("1", Control<Label>(form, "lblMoves").Text);
			Assert.Single(Control<ListView>(form, "lswHistory").Items);

			Call(form, "picBoard_MouseMove", null, Pointer(form, MouseButtons.None, 15, 13));
			Assert.Equal(2, ((ArrayList)Get(form, "moves")).Count);
			// With two moves under the pointer, the cursor is no longer the default one.
			Assert.NotSame(Cursors.Default, Control<PictureBox>(form, "picBoard").Cursor);
			Assert.Equal("(15,13) - +1", Get(form, "highlightMove").ToString());
			// A right click steps to the square's next move and wraps from the last move back to
			// the first.
			Call(form, "picBoard_MouseDown", null, Pointer(form, MouseButtons.Right, 15, 13));
			Assert.Equal("(15,13) - +2", Get(form, "highlightMove").ToString());
			Call(form, "picBoard_MouseDown", null, Pointer(form, MouseButtons.Right, 15, 13));
			Assert.Equal("(15,13) - +1", Get(form, "highlightMove").ToString());

			// Pixel (1,1) lies in the margin, so the position shows "--" and nothing is
			// highlighted.
			Call(form, "picBoard_MouseMove", null, new MouseEventArgs(MouseButtons.None, 0, 1, 1, 0));
			Assert.Equal("--", Control<Label>(form, "lblPosition").Text);
			Assert.Null(Get(form, "highlightMove"));
		}
		finally
		{
			form.Dispose();
		}
	}

	[Fact]
	public void ListMakesMovesUndoTakesThemBackAndNewStartsOver()
	{
		frmMain form = NewMain();
		try
		{
			ListView list = Control<ListView>(form, "lswPossibleMoves");
			Button btnDoMove = Control<Button>(form, "btnDoMove");
			Assert.False(btnDoMove.Enabled);
			Assert.False(Control<MenuItem>(form, "mnuUndo").Enabled);
			// Selecting a row enables the do-move button and highlights that move, whose square
			// the row text shows as "(x,y)".
			list.Items[0].Selected = true;
			Assert.True(btnDoMove.Enabled);
			Assert.Equal(list.Items[0].Text, "(" + ((Move)Get(form, "highlightMove")).x + "," + ((Move)Get(form, "highlightMove")).y + ")");
			Call(form, "btnDoMove_Click", null, EventArgs.Empty);
			Assert.Equal(1, form.board.noOfMoves);
			// History rows start with the move number and a colon.
			Assert.Equal("1:", Control<ListView>(form, "lswHistory").Items[0].Text);
			Assert.True(Control<MenuItem>(form, "mnuUndo").Enabled);

			list.Items[0].Selected = true;
			Call(form, "lswPossibleMoves_DoubleClick", null, EventArgs.Empty);
			Assert.Equal("2", Control<Label>(form, "lblMoves").Text);

			Call(form, "MnuUndo_Click", null, EventArgs.Empty);
			Assert.Equal(1, form.board.noOfMoves);
			Assert.Single(Control<ListView>(form, "lswHistory").Items);
			// Answering No keeps the game; answering Yes below resets to the starting 28 moves and
			// disables undo.
			Answer(DialogResult.No);
			Call(form, "mnuNew_Click", null, EventArgs.Empty);
			Assert.Equal(1, form.board.noOfMoves);
			Answer(DialogResult.Yes);
			Call(form, "mnuNew_Click", null, EventArgs.Empty);
			Assert.Equal(0, form.board.noOfMoves);
			Assert.Equal(28, list.Items.Count);
			Assert.False(Control<MenuItem>(form, "mnuUndo").Enabled);
		}
		finally
		{
			form.Dispose();
		}
	}

	[Fact]
	public void LanguageMenuSwitchesTextsAndStoresTheChoice()
	{
		ResourceManager english = Strings("frmMainStrings");
		// Every key in the English set must have non-empty text in the Swedish and German sets,
		// and the failure message names the set and the key.
		foreach (DictionaryEntry entry in english.GetResourceSet(System.Globalization.CultureInfo.InvariantCulture, true, true))
			foreach (string set in new[] { "frmMainStringsSwe", "frmMainStringsGer" })
				Assert.False(string.IsNullOrEmpty(Strings(set).GetString((string)entry.Key)), set + " " + entry.Key);

		frmMain form = NewMain();
		try
		{
			// The handler decides the language from the menu item passed as sender.
			Call(form, "mnuLanguage_Click", Get(form, "mnuGerman"), EventArgs.Empty);
			AssertTexts(form, Strings("frmMainStringsGer"));
			Assert.Equal(AppOptions.LANGUAGE_GERMAN, AppOptions.CurrentLanguage);
			Assert.True(Control<MenuItem>(form, "mnuGerman").Checked);
			Assert.False(Control<MenuItem>(form, "mnuEnglish").Checked);
			Call(form, "mnuLanguage_Click", Get(form, "mnuSwedish"), EventArgs.Empty);
			AssertTexts(form, Strings("frmMainStringsSwe"));
			// The registry value CurrentLanguage holds the chosen language by name.
			Assert.Equal("Swedish", Application.UserAppDataRegistry.GetValue("CurrentLanguage"));
		}
		finally
		{
			// Switches back to English so later tests start in the default language.
			Call(form, "mnuLanguage_Click", Get(form, "mnuEnglish"), EventArgs.Empty);
			form.Dispose();
		}
	}

	[Fact]
	public void OptionsDialogShowsTheLanguageAndWritesTheOptions()
	{
		bool possibleMoves = AppOptions.DisplayPossibleMoves;
		int layout = AppOptions.BoardLayout;
		// The language is set before the dialog is built so that it loads the Swedish texts.
		AppOptions.CurrentLanguage = AppOptions.LANGUAGE_SWEDISH;
		frmOptions options = new frmOptions();
		try
		{
			options.Show();
			ResourceManager swedish = Strings("frmOptionsStringsSwe");
			Assert.Equal(swedish.GetString("$this.Text"), options.Text);
			foreach (string name in new[] { "btnOk", "btnCancel", "chkDisplayPotMoves", "chkBackgroundAnalysis", "grpLayout", "radLayout1", "radLayout2" })
				Assert.Equal(swedish.GetString(name + ".Text"), Control<System.Windows.Forms.Control>(options, name).Text);

			Control<CheckBox>(options, "chkDisplayPotMoves").Checked = !possibleMoves;
			Control<RadioButton>(options, "radLayout2").Checked = true;
			// OK writes the checkbox and the chosen layout to AppOptions, where radLayout2 gives
			// layout 2.
			Call(options, "btnOk_Click", null, EventArgs.Empty);
			Assert.Equal(!possibleMoves, AppOptions.DisplayPossibleMoves);
			Assert.Equal(2, AppOptions.BoardLayout);
			Assert.Equal(DialogResult.OK, options.DialogResult);
		}
		finally
		{
			options.Dispose();
			AppOptions.DisplayPossibleMoves = possibleMoves;
			AppOptions.BoardLayout = layout;
			AppOptions.CurrentLanguage = AppOptions.LANGUAGE_DEFAULT;
		}
	}

	[Fact]
	public void BackgroundAutoplayRunsStopsAndFeedsBestGameAndDetails()
	{
		// Set before the form is created so the analysis thread is already running once the form
		// is shown.
		AppOptions.BackgroundAnalysis = true;
		frmMain form = NewMain();
		try
		{
			System.Threading.Thread thread = (System.Threading.Thread)Get(form, "analysisThread");
			Assert.True(thread.IsAlive);
			Assert.True(Control<Panel>(form, "pnlAnalyze").Visible);
			Assert.True(Control<MenuItem>(form, "mnuAnalyze").Visible);
			Label games = Control<Label>(form, "lblGamesAnalyzed");
			ArrayList updaters = new ArrayList();
			// Records which thread changes the games label; the assert below requires every change
			// to happen on the test's UI thread.
			games.TextChanged += delegate { updaters.Add(System.Threading.Thread.CurrentThread); };
			// Waits at most 600 times 100 ms, pumping messages so that updates posted to the UI
			// thread can run.
			for (int i = 0; i < 600 && games.Text == "0"; i++)
			{
				System.Threading.Thread.Sleep(100);
				Application.DoEvents();
			}
			Assert.NotEqual("0", games.Text);
			Assert.Equal(new[] { System.Threading.Thread.CurrentThread }, updaters.ToArray());
			Assert.NotEqual("0", Control<Label>(form, "lblBestGame").Text);

			AppOptions.BackgroundAnalysis = false;
			// With the option off, the thread must end within 5 seconds, the panel is hidden and
			// the analysis menus are disabled.
			form.HandleBackgroundAnalysis();
			Assert.True(thread.Join(5000));
			Assert.False(Control<Panel>(form, "pnlAnalyze").Visible);
			Assert.False(Control<MenuItem>(form, "mnuDisplayBestGame").Enabled);
			Assert.False(Control<MenuItem>(form, "mnuAnalyze").Enabled);

			Autoplay autoplay = form.autoplay;
			// Loads the best game's moves into the board and fills the history list with one row
			// per move.
			Call(form, "mnuDisplayBestGame_Click", null, EventArgs.Empty);
			Assert.Equal(autoplay.bestGameMoves, form.board.HistoryMoves);
			Assert.Equal(form.board.noOfMoves, Control<ListView>(form, "lswHistory").Items.Count);

			frmAutoplay details = new frmAutoplay();
			// Assigned before Show because the dialog's Load handler reads it.
			details.autoplay = autoplay;
			details.Show();
			Assert.Equal(autoplay.bestGameNoOfMoves.ToString(), Control<Label>(details, "lblBest").Text);
			Assert.Equal(autoplay.GamesCount.ToString("n0"), Control<Label>(details, "lblGames").Text);
			details.Dispose();

			AppOptions.BackgroundAnalysis = true;
			// Turning the option back on starts a new thread, so the field is read again.
			form.HandleBackgroundAnalysis();
			Assert.True(((System.Threading.Thread)Get(form, "analysisThread")).IsAlive);
			Assert.True(Control<MenuItem>(form, "mnuAnalyze").Enabled);
		}
		finally
		{
			// Leaves background analysis switched on for the tests that follow.
			AppOptions.BackgroundAnalysis = true;
			form.Dispose();
		}
	}

	[Fact]
	public void SingleRandomGamePlaysToTheEnd()
	{
		frmMain form = NewMain();
		try
		{
			// Plays random moves until none remain, leaving the possible-moves list empty.
			Call(form, "mnuPlayGame_Click", null, EventArgs.Empty);
			Assert.True(form.board.noOfMoves > 0);
			Assert.Empty(form.board.GetAllMoves());
			Assert.Empty(Control<ListView>(form, "lswPossibleMoves").Items);
			Assert.Equal(form.board.noOfMoves.ToString(), Control<Label>(form, "lblMoves").Text);
		}
		finally
		{
			form.Dispose();
		}
	}
}
