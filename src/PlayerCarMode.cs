/*
 * Poses a replay model from one recorded frame: first the body's world position and rotation, then
 * each wheel's local rotation and position by index. The wheels array must therefore follow the
 * recorded wheel order.
 */
using UnityEngine;

public class PlayerCarMode : MonoBehaviour {
    public Transform[] wheels;

    /// <summary>
    /// 用回放信息设置录像模型
    /// </summary>
    public void SetReplayInfo(ReplayInformation replayInfo)
    {
        this.transform.position = replayInfo.playerCarBadyInfo.position;
        this.transform.rotation = replayInfo.playerCarBadyInfo.rotation;
        for (int i = 0; i < replayInfo.wheelsRotation.Length; i++)
        {
            this.wheels[i].localRotation = replayInfo.wheelsRotation[i].rotation;
            this.wheels[i].localPosition = replayInfo.wheelsRotation[i].position;
        }
    }
}
