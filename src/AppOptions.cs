/*
 * Keeps the program's user settings as static properties backed by the per-user application-data
 * registry key. Each backing field is read once from the registry, with a string default, when the
 * class is first used. Each setter updates the field and writes the value back at once, so reads
 * come from memory and not from the registry. The window position and size key names are public
 * constants; the other key names stay private.
 */
using System;
using System.Windows.Forms;

namespace Pentasol {
	public class AppOptions {
		public const Edition EDITION = Edition.Standard;
		public const string LANGUAGE_DEFAULT = "Default";
		public const string LANGUAGE_SWEDISH = "Swedish";
		public const string LANGUAGE_GERMAN = "German";

		public const string APPLICATION_LEFT = "ApplicationLeft";
		public const string APPLICATION_TOP = "ApplicationTop";
		public const string APPLICATION_WIDTH = "ApplicationWidth";
		public const string APPLICATION_HEIGHT = "ApplicationHeight";
		public const string RUN_COUNTER = "RunCounter";
		private const string DISPLAY_POSSIBLE_MOVES = "DisplayPossibleMoves";
		private const string BACKGROUND_ANALYSIS = "BackgroundAnalysis";
		private const string BOARD_LAYOUT = "BoardLayout";
		private const string CURRENT_LANGUAGE = "CurrentLanguage";

		/// <summary>
		/// Values are stored as strings. bool.ToString writes "True" or "False", and
		/// Convert.ToBoolean reads either case, so a saved value reads back the same. A stored
		/// string that is neither makes this initializer throw when the class is first touched.
		/// </summary>
		private static bool bDisplayPossibleMoves = Convert.ToBoolean(Application.UserAppDataRegistry.GetValue(DISPLAY_POSSIBLE_MOVES, "true"));
		public static bool DisplayPossibleMoves {
			get {
				return bDisplayPossibleMoves;
			}
			// Every assignment writes to the registry, even when the value has not changed.
			set {
				bDisplayPossibleMoves = value;
				Application.UserAppDataRegistry.SetValue(DISPLAY_POSSIBLE_MOVES, bDisplayPossibleMoves.ToString());
			}
		}

		private static bool bBackgroundAnalysis = Convert.ToBoolean(Application.UserAppDataRegistry.GetValue(BACKGROUND_ANALYSIS, "true"));
		public static bool BackgroundAnalysis {
			get {
				return bBackgroundAnalysis;
			}
			set {
				bBackgroundAnalysis = value;
				Application.UserAppDataRegistry.SetValue(BACKGROUND_ANALYSIS, bBackgroundAnalysis.ToString());
			}
		}

		/// <summary>
		/// Draw treats 1 as the layout whose grid lines run half a square in and any other value as
		/// the other layout. The setter stores any int without a range check.
		/// </summary>
		private static int iBoardLayout = Convert.ToInt32(Application.UserAppDataRegistry.GetValue(BOARD_LAYOUT, "1"));
		public static int BoardLayout {
			get {
				return iBoardLayout;
			}
			set {
				iBoardLayout = value;
				Application.UserAppDataRegistry.SetValue(BOARD_LAYOUT, iBoardLayout.ToString());
			}
		}
		/// <summary>
		/// Starts at 0 when nothing is stored. The class only holds and persists the value, so any
		/// counting is done by whoever assigns it.
		/// </summary>
		private static int iRunCounter = Convert.ToInt32(Application.UserAppDataRegistry.GetValue(RUN_COUNTER, "0"));
		public static int RunCounter {
			get {
				return iRunCounter;
			}
			set {
				iRunCounter = value;
				Application.UserAppDataRegistry.SetValue(RUN_COUNTER, iRunCounter.ToString());
			}
		}
		/// <summary>
		/// With nothing stored, left and top start at 0 and width and height at 568 and 447. All
		/// four setters store any int unchecked.
		/// </summary>
		private static int iApplicationLeft = Convert.ToInt32(Application.UserAppDataRegistry.GetValue(APPLICATION_LEFT, "0"));
		public static int ApplicationLeft {
			get {
				return iApplicationLeft;
			}
			set {
				iApplicationLeft = value;
				Application.UserAppDataRegistry.SetValue(APPLICATION_LEFT, iApplicationLeft.ToString());
			}
		}
		private static int iApplicationTop = Convert.ToInt32(Application.UserAppDataRegistry.GetValue(APPLICATION_TOP, "0"));
		public static int ApplicationTop {
			get {
				return iApplicationTop;
			}
			set {
				iApplicationTop = value;
				Application.UserAppDataRegistry.SetValue(APPLICATION_TOP, iApplicationTop.ToString());
			}
		}
		private static int iApplicationWidth = Convert.ToInt32(Application.UserAppDataRegistry.GetValue(APPLICATION_WIDTH, "568"));
		public static int ApplicationWidth {
			get {
				return iApplicationWidth;
			}
			set {
				iApplicationWidth = value;
				Application.UserAppDataRegistry.SetValue(APPLICATION_WIDTH, iApplicationWidth.ToString());
			}
		}
		private static int iApplicationHeight = Convert.ToInt32(Application.UserAppDataRegistry.GetValue(APPLICATION_HEIGHT, "447"));
		public static int ApplicationHeight {
			get {
				return iApplicationHeight;
			}
			set {
				iApplicationHeight = value;
				Application.UserAppDataRegistry.SetValue(APPLICATION_HEIGHT, iApplicationHeight.ToString());
			}
		}
		/// <summary>
		/// Only the setter checks the name against the three known languages, so a name already in
		/// the registry is taken as it stands.
		/// </summary>
		private static string strCurrentLanguage = Convert.ToString(Application.UserAppDataRegistry.GetValue(CURRENT_LANGUAGE, LANGUAGE_DEFAULT));
		public static string CurrentLanguage {
			get {
				return strCurrentLanguage;
			}
			// Matching uses case-sensitive string.Equals, so "swedish" throws and the stored value
			// stays as it was. A null value throws NullReferenceException at the first Equals
			// call.
			set {
				// Only the three known names are accepted.
				if(value.Equals(LANGUAGE_DEFAULT) || value.Equals(LANGUAGE_SWEDISH) || value.Equals(LANGUAGE_GERMAN)) {
					strCurrentLanguage = value;
					Application.UserAppDataRegistry.SetValue(CURRENT_LANGUAGE, strCurrentLanguage);
				} else {
					throw new Exception("CurrentLanguage: Illegal language");
				}
			}
		}
	}
}
