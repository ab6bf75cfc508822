/*
 * Loads achievement definitions once, grouped by chapter id, and reports the first one whose
 * condition an event meets through Unity's Social API. Chapter events are matched against the
 * chapter currently set in EscapeGameManager, and global events against the group keyed 0.
 * matchFound checks a time limit, an element state, or saved per-chapter totals, and calls
 * reportAchievment when the check passes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AchievmentManager : MonoBehaviour {

	public static AchievmentManager instance;

	/// <summary>
	/// Maps a chapter id to its list of AchievmentData; key 0 is the list that reportGlobalAction
	/// reads.
	/// </summary>
	Dictionary<int, ArrayList> achievments;

	void Awake () {
		if(instance == null) {
			instance = this;
		} else {
			Destroy(this.gameObject);
		}

		achievments = new Dictionary<int, ArrayList>();

		// Assets that share an idChapter end up in one list, in load order.
		AchievmentData[] res = Resources.LoadAll<AchievmentData>("GameData/Achievment/");

		foreach(AchievmentData ad in res) {
			if(achievments.ContainsKey(ad.idChapter)) {
				achievments[ad.idChapter].Add(ad);
			} else {
				ArrayList liste =  new ArrayList();
				liste.Add(ad);
				achievments.Add(ad.idChapter, liste);
			} 
		}
	}

	public void reportAction(AchievmentType type, int target, string arg1) {
		// The indexer throws if the current chapter has no achievements. The loop stops after the
		// first report, so one call reports at most one achievement.
		ArrayList achiev = achievments[EscapeGameManager.instance.idChapter];
		foreach(AchievmentData ad in achiev) {
			if(ad.type == type) {
				if(matchFound(ad, target, arg1)) {
				return;
				}
			}
		}
	}

	public void reportGlobalAction(AchievmentType type, int target, string arg1) {
		ArrayList achiev = achievments[0];
		foreach(AchievmentData ad in achiev) {
			if(ad.type == type) {
				if(matchFound(ad, target, arg1)) {
				return;
				}
			}
		}
	}

	bool matchFound(AchievmentData ad, int target, string arg1) {
		switch(ad.type) {
		// Passes when the elapsed time is below argInt: with argInt 600 and a time of 540, the
		// achievement is reported.
		case AchievmentType.GAME_END :
			if(GameManager.instance.calculateCurrentTime() < ad.argInt) {
				reportAchievment(ad);
				return true;
			}
			return false;
		case AchievmentType.IE_STATE_TIME :
			// Also needs the reported target id and the string argument to match the asset.
			if(ad.target == target && ad.argString == arg1 && GameManager.instance.calculateCurrentTime() < ad.argInt) {
				reportAchievment(ad);
				return true;
			}
			return false;
		case AchievmentType.ALL_CRISTALS :
			EscapeConfigData ecd = Resources.Load<EscapeConfigData>("EscapeGameData");
			// Every configured chapter must have a saved maximum of exactly 5. A missing key fails
			// the check, and an empty chapter list reports at once.
			foreach(int id in ecd.idChapters) {
				if(ES2.Exists("chapter" + id + "maxCrystals")) {
					Debug.Log("id " + id);
					if(ES2.Load<int>("chapter" + id + "maxCrystals") != 5) {
						Debug.Log("what?");
						return false;
					}
				} else {
					return false;
				}
			}
			reportAchievment(ad);
			return true;
		case AchievmentType.ALL_LETTERS :
			EscapeConfigData ecd2 = Resources.Load<EscapeConfigData>("EscapeGameData");
			foreach(int id in ecd2.idChapters) {
				if(ES2.Exists("chapter" + id + "maxLetters")) {
					Debug.Log("id " + id);
					if(ES2.Load<int>("chapter" + id + "maxLetters") != 3) {
						Debug.Log("what?");
						return false;
					}
				} else {
					return false;
				}
			}
			reportAchievment(ad);
			return true;
		default : 
			return false;
		}
	}
		
	public void reportScore (string id, int value) {
		Debug.Log("Updating LDB : " + id + " #score : " + value);
	}

	public void reportAchievment(AchievmentData ad) {
		// Reports 100 percent progress under GCId and ignores the result.
		Social.ReportProgress(ad.GCId, 100, (bool success) => {});
	}

}
