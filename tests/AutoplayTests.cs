/*
 * Plays random games on Autoplay and checks its bookkeeping. Each game must end with no moves
 * left. The game count, the histogram total, the best length and the stored best moves must all
 * agree. Replaying the best moves must rebuild that game on the board.
 */
using System.Collections;
using Pentasol;
using Xunit;

public class AutoplayTests
{
	[Fact]
	public void PlayRandomGameURecordsHistogramAndLongestGame()
	{
		Autoplay autoplay = new Autoplay();
		int longest = 0;
		for (int i = 0; i < 20; i++)
		{
			int moves = autoplay.PlayRandomGameU();
			Assert.Equal(moves, autoplay.board.noOfMoves);
			Assert.Empty(autoplay.board.GetAllMoves());
			longest = System.Math.Max(longest, moves);
		}
		long sum = 0;
		foreach (long n in autoplay.gamesHistogramData)
			sum += n;
		Assert.Equal(20, autoplay.GamesCount);
		// Each game adds one to exactly one histogram bucket, so the buckets sum to the number of
		// games.
		Assert.Equal(20, sum);
		Assert.Equal(longest, autoplay.bestGameNoOfMoves);
		Assert.Equal(longest, autoplay.BestGameMoves.Count);
	}

	[Fact]
	public void ReplayBestMovesReplaysTheBestGameToItsEnd()
	{
		Autoplay autoplay = new Autoplay();
		for (int i = 0; i < 5; i++)
			autoplay.PlayRandomGameU();
		ArrayList best = autoplay.bestGameMoves;
		autoplay.ReplayBestMoves();
		Assert.Equal(autoplay.bestGameNoOfMoves, autoplay.board.noOfMoves);
		// The replayed board history must match the stored best moves item by item.
		Assert.Equal(best, autoplay.board.HistoryMoves);
		Assert.Empty(autoplay.board.GetAllMoves());
	}
}
