/*
 * Event payload types: two empty classes that signal gold or stamina changes by their type alone,
 * and structs carrying leaderboard results, the user's own rank, a panel refresh request, a
 * successful login and a score to push.
 */
using System.Collections.Generic;
using LeaderBoardSystem.Models;

namespace GameEvents
{
	public class ModifyGoldEvent
	{
		public ModifyGoldEvent()
		{
		}
	}

	public class ModifyStaminaEvent
	{
		public ModifyStaminaEvent()
		{
		}
	}

    public struct LBEventOnGetListPlayerRankData
    {
        /// <summary>
        /// The list is stored as passed, so receivers share the sender's list rather than a copy.
        /// </summary>
        public List<LBPlayerData> dataList;
        public bool isContainOwnUserData;
        public bool IsMerge;
        public LBEventOnGetListPlayerRankData(List<LBPlayerData> dataList, bool isContainOwnUserData, bool isMerge)
        {
            this.dataList = dataList;
            this.isContainOwnUserData = isContainOwnUserData;
            this.IsMerge = isMerge;
        }
        
    }

    public struct LBEventOnGetUserRankData
    {
        public LBPlayerData playerRankData;
        public LBEventOnGetUserRankData(LBPlayerData playerRankData)
        {
            this.playerRankData = playerRankData;
        }
    }

    public struct LBEventRefreshPanel
    {
        public bool IsAddNextPageData;
        public LBEventRefreshPanel(bool isAddNextPageData)
        {
            this.IsAddNextPageData = isAddNextPageData;
        }
    }

    public struct LBEventOnLoginGGsuccess
    {
        public LBPlayerData UserData;

        public LBEventOnLoginGGsuccess(LBPlayerData userData)
        {
            UserData = userData;
        }
    }

    public struct LBEventPushUserScore
    {
        /// <summary>
        /// Held as a long, so scores beyond the int range fit.
        /// </summary>
        public long score;
        public LBEventPushUserScore(long score)
        {
            this.score = score;
        }
    }
}
