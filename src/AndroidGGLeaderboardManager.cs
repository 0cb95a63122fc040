using Common.Utilities;
using GameEvents;
using UniRx;
using UnityEngine;

/// <summary>
/// Signs the player in to the platform leaderboard and reports every score pushed on the broker.
/// </summary>
public class AndroidGGLeaderboardManager : Singleton<AndroidGGLeaderboardManager>
{
    [SerializeField]
    private string leaderboardId = "leaderboard_high_score";

    public void WarmUp()
    {
        Social.localUser.Authenticate(success => Debug.Log("Leaderboard sign-in: " + success));
        MessageBroker.Default.Receive<LBEventPushUserScore>().Subscribe(OnPushUserScore).AddTo(this);
    }

    private void OnPushUserScore(LBEventPushUserScore @event)
    {
        Social.ReportScore(@event.score, leaderboardId, success => Debug.Log("Leaderboard report " + @event.score + ": " + success));
    }
}
