using System;
using System.Collections;

namespace Pentasol {
	/// <summary>
	/// Plays whole games with uniformly random move choice; a fresh FastBoard is created per game
	/// so games never share state.
	/// </summary>
	public class Autoplay {
		public FastBoard board;
		private ArrayList currentGameMoves;
		private ArrayList potMoves;
		public ArrayList bestGameMoves;
		private Random random;
		public int bestGameNoOfMoves;
		private long gamesPlayed;
		public DateTime AnalysisStarted;
		public long[] gamesHistogramData;

		public Autoplay() {
			SetupNewAutoplay();
		}

		public void SetupNewAutoplay() {
			random = new Random();
			board = new FastBoard();
			// Holds 300 counters, one per game length; PlayRandomGameU fills it.
			gamesHistogramData = new long[300];
			gamesPlayed = 0;
			bestGameMoves = new ArrayList();
		}

		public ArrayList BestGameMoves {
			get {
				return bestGameMoves;
			}
		}

		public long GamesCount {
			get {
				return gamesPlayed;
			}
		}

		// Returns number of moves made
		public int PlayRandomGame() {
			board = new FastBoard();
			potMoves = board.GetAllMoves();
			Move move;
			int n = potMoves.Count;
			// Assumes the starting position has at least one move; with zero moves random.Next(0)
			// returns 0 and the index into an empty list throws.
			do {
				move = (Move)potMoves[random.Next(n)];
				board.MakeMove(move);
				potMoves = board.GetAllMoves();
				n = potMoves.Count;
			} while(n > 0);
			gamesPlayed++;
			return board.noOfMoves;
		}

		/// <summary>
		/// Plays one random game and records it in the histogram and, when it is the longest so
		/// far, as the best game. Returns number of moves made.
		/// </summary>
		public int PlayRandomGameU() {
			int noOfMoves = PlayRandomGame();
			gamesHistogramData[noOfMoves]++;
			if(noOfMoves > bestGameNoOfMoves) {
				bestGameNoOfMoves = noOfMoves;
				bestGameMoves = board.HistoryMoves;
			}
			return noOfMoves;
		}

		/// <summary>
		/// Replays bestGameMoves on a fresh board in stored order.
		/// </summary>
		public void ReplayBestMoves() {
			board = new FastBoard();
			foreach(Move move in bestGameMoves) {
				// Move generation records when each move first appeared, so skipping this call
				// before MakeMove would leave those times unset on replay.
				board.GetAllMoves(); // Must generate prior moves - needed for bornTime
				board.MakeMove(move);
			}
		}
	}
}
