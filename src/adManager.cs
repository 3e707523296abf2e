/*
 * Static wrappers over Unity Advertisements placements. videoAd returns 1 only when the "video"
 * placement was ready and shown, and Player1 adds that to its ad counter.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class adManager : MonoBehaviour {


	public static int videoAd(){
		if(Advertisement.IsReady ("video")){
			Advertisement.Show ("video");
			return(1);
		}
		return 0;
	}

	public static void load(){
	}

	public static void rewardedVid(){
		if(Advertisement.IsReady("rewardedVideo")){
			Advertisement.Show("rewardedVideo");
		}
	}

	public static bool isReady(string ad){
		return Advertisement.IsReady (ad);
	}

	public static bool isShowing(){
		return Advertisement.isShowing;
	}
}
