/*
 * Keeps best high and low scores per leaderboard id, with separate calls to set each best and to
 * submit it.
 */
namespace Root 
{
	public interface IScoreService
	{
		int GetBestHighScore (string leaderBoardID);
		int GetBestLowScore (string leaderBoardID);
		void SetNewBestHighScore (int score, string leaderBoardID);
		void SetNewBestLowScore (int score, string leaderBoardID);
		void SubmitBestHighScore (string leaderBoardID);
		void SubmitBestLowScore (string leaderBoardID);
	}
}
