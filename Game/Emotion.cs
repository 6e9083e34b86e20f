/*
 * Pooled emotion effect: it captures the pool's current emotion ID and wait time once in Awake,
 * then on every enable waits that many seconds and hands itself back to the pool.
 */
using System.Collections;
using UnityEngine;

public class Emotion : MonoBehaviour
{
    private int emotionID;
    private int waitTime;
    private void Awake()
    {
        waitTime = EmotionObjectPool.GetInstance().waitTime;
        emotionID = EmotionObjectPool.GetInstance().currentEmotionID;
    }
    private void OnEnable() 
    {
        StartCoroutine(WaitTime(this.waitTime));
    }
    IEnumerator WaitTime(int waitTime) 
    {
        yield return new WaitForSeconds(waitTime);
        ReturnPool();
    }

    private void ReturnPool()
    {
        EmotionObjectPool.GetInstance().ReturnPool(this.emotionID,this.gameObject);
    }
}
