using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Leaderboard sign-in, kept across scenes. Others set CallLeaderBoard to show the board.
/// </summary>
public class GameCenterController : MonoBehaviour
{
    public static int rank;
    public static bool isLogin;
    public static bool CallLeaderBoard;
    static GameCenterController instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        Social.localUser.Authenticate(success => isLogin = success);
    }

    void Update()
    {
        if (!CallLeaderBoard)
            return;
        CallLeaderBoard = false;
        if (isLogin)
        {
            Social.ShowLeaderboardUI();
            return;
        }
        Social.localUser.Authenticate(success =>
        {
            isLogin = success;
            if (success)
                Social.ShowLeaderboardUI();
        });
    }

    /// <summary>
    /// Posts the best score on the next frame, once the results have saved it, then hands the
    /// local user's rank to the open results.
    /// </summary>
    public void DoPostScore()
    {
        StartCoroutine(PostScore());
    }

    IEnumerator PostScore()
    {
        yield return null;
        Social.ReportScore(Data.GetValue("highscore"), "highscore", posted =>
            Social.LoadScores("highscore", scores =>
            {
                foreach (IScore score in scores)
                {
                    if (score.userID == Social.localUser.id)
                        rank = score.rank;
                }
                GameOver gameOver = FindObjectOfType<GameOver>();
                if (gameOver != null)
                    gameOver.GetPlayerRank();
            }));
    }
}
