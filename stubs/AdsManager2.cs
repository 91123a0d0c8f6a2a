// Stand-in for the AdsManager2 video-ad service: logs each video it is asked to play. It pays and
// rewards nothing.
using UnityEngine;

public class AdsManager2
{
    public enum VIDEO_TYPE_INDEX { VIDEO_INDEX0, VIDEO_INDEX1 }

    public static readonly AdsManager2 Instance = new AdsManager2();

    public void playVideoAds(GameObject caller, string tag, VIDEO_TYPE_INDEX index)
        => Debug.Log("[AdsManager2] playVideoAds " + index);
    public void playFullVideoAds(GameObject caller, string tag, int index)
        => Debug.Log("[AdsManager2] playFullVideoAds " + index);
}
