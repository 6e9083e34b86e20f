/*
 * Positions each remote player's voice around the local listener. Every instance registers its
 * GameObject in a shared static map, but only the locally owned one does work in Update. For each
 * other player in PhotonEnginePeer's playerDict with an agoraVoiceUID property, it finds that
 * player's object by user id under PlayerInstanceList. It then passes Agora a pan from direction
 * and a gain from distance within that player's voice radius. A player with no registered object
 * gets pan 0 and gain 0.
 */
using agora_gaming_rtc;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpatialAudio : MonoBehaviour
{
    public static Dictionary<GameObject, SpatialAudio> spatialAudioFromOtherPlayers = new Dictionary<GameObject, SpatialAudio>();


    AgoraController agoraController;
    private float radius;
    IAudioEffectManager agoraAudioEffectManager;

    Transform playerInstanceList;
    void Start()
    {
        agoraController = GameObject.Find("AgoraController").GetComponent<AgoraController>();
        agoraAudioEffectManager = agoraController.GetRtcEngine().GetAudioEffectManager();
        spatialAudioFromOtherPlayers[gameObject] = this;

        playerInstanceList = GameObject.Find("PlayerInstanceList").transform;
    }

    void OnDestroy()
    {
        spatialAudioFromOtherPlayers.Remove(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        if (!GameView.IsMine(gameObject.name))
            return;
        #region 보이스체인져 AGORA 로직
        //not mine 게임오브젝트가 아닌 경우
        foreach (Common.PlayerData playerData in SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().playerDict.Values)
        {

            object AgoraVoiceUID;
            // The uid property must be a string holding a decimal number, since it is cast to
            // string and parsed as uint below.
            if (!playerData.IsMine(SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().userID) && playerData.CustomProperties.TryGetValue("agoraVoiceUID", out AgoraVoiceUID))
            {
                //isGM이 true면 gm의 voice radius를 가져가고 false면 일반유저 voice반경 적용. 
                radius = playerData.IsGameManager ? playerData.GMRadius : playerData.GeneralRadius;
                if (spatialAudioFromOtherPlayers.ContainsKey(FindChildGameObject.FindChildRecursively(playerInstanceList, playerData.UserID.ToString()).gameObject))
                {
                    SpatialAudio spatialAudio = spatialAudioFromOtherPlayers[FindChildGameObject.FindChildRecursively(playerInstanceList, playerData.UserID.ToString()).gameObject];
                    float gain = GetGain(spatialAudio.gameObject.transform.position);
                    float pan = GetPan(spatialAudio.gameObject.transform.position);
                    agoraAudioEffectManager.SetRemoteVoicePosition(uint.Parse((string)AgoraVoiceUID), pan, gain);
                }
                else
                {
                    //spatialAudio를 가진 object를 찾지 못하였을 경우
                    agoraAudioEffectManager.SetRemoteVoicePosition(uint.Parse((string)AgoraVoiceUID), 0, 0);
                }
            }
        }
        #endregion
    }

    private float GetGain(Vector3 otherPosition)
    {
        float distance = Vector3.Distance(transform.position, otherPosition);
        // Gain falls linearly to 0 at the radius and stays 0 beyond it, e.g. distance 5 with
        // radius 20 gives (1 - 0.25) * 100 = 75.
        return Mathf.Max(1 - (distance / radius), 0) * 100;
    }
    private float GetPan(Vector3 otherPosition)
    {
        Vector3 direction = otherPosition - transform.position;
        direction.Normalize();
        // The dot product with the listener's right axis gives 1 for a speaker directly to the
        // right, -1 directly left and 0 straight ahead or behind.
        return Vector3.Dot(transform.right, direction);
    }

}
