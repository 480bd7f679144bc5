/*
 * Sets VideoRewardFlg once a video reward is reported. Each setter skips the reward for the two
 * listed values. Any other value sets the flag, and so does null, because a null string falls
 * through to the default case.
 */
using UnityEngine;

public class VideoReward : MonoBehaviour
{

    public void setVideoRewardUnity(string strUnityGameID = null)
    {
        switch (strUnityGameID)
        {
            case "0000":
                break;

            case "9999":
                break;

            default:
                setVideoReward();
                break;
        }
    }


    public void setVideoRewardAP(string strSecretKey = null)
    {
        switch (strSecretKey)
        {
            case "0000":
                break;

            case "9999":
                break;

            default:
                setVideoReward();
                break;
        }

    }


    // Read by the game to give the reward.
    public bool VideoRewardFlg = false;

    public void setVideoReward()
    {
        VideoRewardFlg = true;
    }


    private void APWebDataReward(string APresponseText)
    {
        string strRewardAmount = null;
        string strRewardUnit = null;
        string strUserID = null;

        // Each TryGetValue leaves its string null when the key is missing.
        var result = APUnityPlugin.parseObjectToDictionary(APresponseText);  //Javaのjsonオブジェクト辞書類はUnityで使うのに手間がかかる
        result.TryGetValue("RewardAmount", out strRewardAmount);
        result.TryGetValue("RewardUnit", out strRewardUnit);
        result.TryGetValue("USERID", out strUserID);
    }


}
