/*
 * Keeps a per-user score cache and answers score queries from it, falling back to a GetScores
 * fetch when an entry is missing or too old. Every fetch writes all returned positive scores into
 * the cache, so one request can serve later lookups for other users. GetScoredFriends takes the
 * friend list, and optionally the current user, from the IFacebook provider. It returns cached
 * scores only when every member is cached and fresh, and otherwise fetches everything again.
 * Results are sorted highest first.
 */
using Facebook.MiniJSON;
using Facebook.Unity;
using BrataRen.Framework.Context;
using BrataRen.Framework.Services.Database;
using BrataRen.Framework.Services.SocialNetwork;
using BrataRen.Framework.Services.SocialNetwork.Facebook;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.Framework.Services.SocialNetwork.Facebook {
	public class ScoreImplementation {
		/// <summary>
		/// Entries expire when the difference between two TimeUtils.GetTime() readings reaches
		/// 3600.
		/// </summary>
		private const long SCORE_CACHE_EXPIRATION_DURATION = 1 * 60 * 60; // 1 hour timeout

		private readonly Dictionary<string, ScoreCache> _scoreCache = new Dictionary<string, ScoreCache>();

		public void WarmupCache(IFacebook fb) {
			// Passing includeSelf true with no-op callbacks means any uncached member, the current
			// user included, triggers a fetch that fills the cache.
			GetScoredFriends(fb, true, delegate (ScoredFBUser[] res) { }, delegate () { });
		}

		public void SetScore(long score, Action successCallback, Action failureCallback) {
			new SetScore(score,
				delegate {
					// The current user's entry is updated only after SetScore reports success.
					// UpdateCache ignores non-positive values, so a score of 0 is never cached.
					UpdateCache(AccessToken.CurrentAccessToken.UserId, score);
					successCallback();
					ServiceLocator.Instance.GetService<IFacebook>().UpdateFBScore();
				}, failureCallback);
		}

		public void GetMyScore(Action<long> successCallback, Action failureCallback) {
			var cachedOwnScore = GetCached(AccessToken.CurrentAccessToken.UserId);
			if (cachedOwnScore != null) {
				successCallback(cachedOwnScore.Score);
			} else {
				new GetScores(
					delegate (Dictionary<string, long> results) {
						UpdateCachesFromDictionary(results);
						// A key present with score 0 still reaches successCallback with 0, but is
						// not cached, so the next call fetches again.
						if (results.ContainsKey(AccessToken.CurrentAccessToken.UserId)) {
							var score = results[AccessToken.CurrentAccessToken.UserId];
							UpdateCache(AccessToken.CurrentAccessToken.UserId, score);
							successCallback(score);
						} else {
							failureCallback();
						}
					}, failureCallback);
			}
		}

		public void GetScore(string facebookId, Action<long> successCallback, Action failureCallback) {
			var cachedFriend = GetCached(facebookId);
			if (cachedFriend != null) {
				successCallback(cachedFriend.Score);
			} else {
				new GetScores(
					delegate (Dictionary<string, long> results) {
						UpdateCachesFromDictionary(results);
						if (results.ContainsKey(facebookId)) {
							var score = results[facebookId];
							UpdateCache(facebookId, score);
							successCallback(score);
						} else {
							failureCallback();
						}
					}, failureCallback);
			}
		}

		public void GetScoredFriends(IFacebook fbProvider, bool includeSelf, Action<ScoredFBUser[]> successCallback, Action failureCallback) {
			var everythingCached = true;
			var friends = fbProvider.GetFriends();
			if (friends == null)
				friends = new FBUser[0];
			var res = new List<ScoredFBUser>();
			// When GetMe() returns null, the current user is left out even if includeSelf is true.
			if (includeSelf && fbProvider.GetMe() != null) {
				var friendsAndSelf = new FBUser[friends.Length + 1];
				for (int i = 0; i < friends.Length; i++) {
					friendsAndSelf[i] = friends[i];
				}
				// The current user goes in the last slot; the order does not matter because the
				// result is sorted afterwards.
				friendsAndSelf[friendsAndSelf.Length - 1] = fbProvider.GetMe();
				friends = friendsAndSelf;
			}
			for (int i = 0; i < friends.Length; i++) {
				var cachedFriend = GetCached(friends[i].Id);
				if (cachedFriend != null) {
					var friendRes = new ScoredFBUser();
					friendRes.Id = friends[i].Id;
					friendRes.Name = friends[i].Name;
					friendRes.Score = cachedFriend.Score;
					res.Add(friendRes);
				} else {
					everythingCached = false;
					break;
				}
			}
			if (everythingCached) {
				res.Sort(new ScoreComparer());
				successCallback(res.ToArray());
			} else {
				res.Clear();
				new GetScores(
					delegate (Dictionary<string, long> results) {
						UpdateCachesFromDictionary(results);
						foreach (KeyValuePair<string, long> entry in results) {
							var userId = entry.Key;
							var score = entry.Value;
							ScoredFBUser userInfo = null;
							// Result entries are matched to the friend list by id with a linear
							// search. Users in the result who are not in the list are dropped, and
							// listed friends with no result entry are left out of the output.
							for (int i = 0; i < friends.Length; i++) {
								if (friends[i].Id == userId) {
									userInfo = new ScoredFBUser();
									userInfo.Id = friends[i].Id;
									userInfo.Name = friends[i].Name;
									break;
								}
							}
							if (userInfo != null) {
								userInfo.Score = score;
								res.Add(userInfo);
							}
						}
						res.Sort(new ScoreComparer());
						successCallback(res.ToArray());
					}, failureCallback);
			}
		}

		private void UpdateCachesFromDictionary(Dictionary<string, long> scores) {
			foreach (KeyValuePair<string, long> entry in scores) {
				if (entry.Value > 0)
					UpdateCache(entry.Key, entry.Value);
			}
		}

		private void UpdateCache(string userId, long score) {
			if (score > 0) {
				// An existing entry is updated in place, with a new timestamp.
				if (_scoreCache.ContainsKey(userId)) {
					_scoreCache[userId].Score = score;
					_scoreCache[userId].Timestamp = TimeUtils.GetTime();
				} else {
					var cachedScore = new ScoreCache {
						Score = score,
						Timestamp = TimeUtils.GetTime()
					};
					_scoreCache.Add(userId, cachedScore);
				}
			}
		}

		private ScoreCache GetCached(string userId) {
			ScoreCache cached = null;
			// Expired entries stay in the dictionary but are reported as missing until UpdateCache
			// refreshes them.
			if (_scoreCache.ContainsKey(userId) && IsStillValid(_scoreCache[userId])) {
				cached = _scoreCache[userId];
			}
			return cached;
		}

		private bool IsStillValid(ScoreCache cachedScore) {
			// Example: with a timestamp of 1000, a reading of 4599 gives 3599, which is still
			// valid; a reading of 4600 gives 3600, which has expired.
			return TimeUtils.GetTime() - cachedScore.Timestamp < SCORE_CACHE_EXPIRATION_DURATION;
		}

		/// <summary>
		/// Orders users by descending score, so 50 sorts before 20. List.Sort is not stable, so
		/// users with equal scores may come out in any order.
		/// </summary>
		private class ScoreComparer : IComparer<ScoredFBUser> {
			public int Compare(ScoredFBUser x, ScoredFBUser y) {
				if (x.Score > y.Score)
					return -1;
				else if (x.Score < y.Score)
					return 1;

				return 0;
			}
		}

		private class ScoreCache {
			public long Score;
			public long Timestamp;
		}
	}

	public class ScoredFBUser : FBUser {
		public long Score;
	}

	public class FBUser {
		public string Name;
		public string Id;
		public string RawData;

		/// <summary>
		/// Compares against the user id of the current access token, so a token must exist when
		/// this is called.
		/// </summary>
		public bool IsSelf() {
			return Id == global::Facebook.Unity.AccessToken.CurrentAccessToken.UserId;
		}
	}
}
