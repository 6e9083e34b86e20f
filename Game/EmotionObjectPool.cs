/*
 * Keeps a queue of inactive emotion effect objects per integer ID, in a singleton that survives
 * scene loads. MyStart must run first: it fills poolList from the prefabs in the emotionPrefab
 * bundle, taking each ID from the prefab name, and creates poolDictionary. GetFromPool hands out a
 * queued object, or instantiates one when the queue is empty, and ReturnPool deactivates an object
 * and parks it under parentPosition. Callers set currentEmotionID and waitTime before GetFromPool,
 * because a newly created Emotion reads them in its Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class EmotionObjectPool : SingletonMonobehaviourPeer<EmotionObjectPool>
{
    public List<Pool> poolList = new List<Pool>();
    //物件池集合
    public Dictionary<int,Queue<GameObject>> poolDictionary;
    //父空間位置
    public Transform parentPosition;
    //目前預製物ID
    public int currentEmotionID;
    //目前預製物播放時間
    public int waitTime;
    /// <summary>
    /// While false, Update subtracts frame time from timer and sets this back to true once timer
    /// reaches zero, resetting timer to 6.
    /// </summary>
    public bool isReady = true;
    //冷卻時間
    private float timer = 6;
    protected override void Awake()
    {
        base.Awake();

        DontDestroyOnLoad(gameObject);

        if (GetInstance() != this)
        {
            Destroy(gameObject);

            return;
        }
    }
    public void MyStart() 
    {
        // int.Parse throws on a prefab whose name is not an integer, and two prefabs with the same
        // name make poolDictionary.Add throw; Emotion is added to the prefab asset itself, so
        // every instance carries it.
        List<GameObject> emotionPrefabs = AssetBundleManager.GetInstance().LoadAll<GameObject>("emotionPrefab");
        for (int i = 0; i < emotionPrefabs.Count; i++) 
        {
            emotionPrefabs[i].AddComponent<Emotion>();
            poolList.Add
            (
                new Pool() 
                    {
                        emotionID = int.Parse(emotionPrefabs[i].name),
                        emotionName = emotionPrefabs[i].name,
                        prefab = emotionPrefabs[i],
                        size = 0
                    }
            );
        }
        poolDictionary = new Dictionary<int,Queue<GameObject>>();
        foreach (Pool pool in poolList)
        {
            Queue<GameObject> poolQueue = new Queue<GameObject>();
            for (int i = 0; i < pool.size; i++)
            {
                GameObject gameObject = Instantiate(pool.prefab);
                gameObject.SetActive(false);
                poolQueue.Enqueue(gameObject);
            }
            poolDictionary.Add(pool.emotionID, poolQueue);
        }
    }
    //取得物件並放到傳入進來的position
    public GameObject GetFromPool(int emotionID, Transform createPosition)
    {
        if (!poolDictionary.ContainsKey(emotionID)) 
        {
            return null;
        }
        // Empty queue: a fresh instance is created and pushed through ReturnPool, so the Dequeue
        // below gets it already inactive and parented like any pooled object.
        if (poolDictionary[emotionID].Count == 0) 
        {
            GameObject gameObject = Instantiate(poolList.Find(pool => pool.emotionID.Equals(emotionID)).prefab);
            ReturnPool(emotionID,gameObject);
        }
        GameObject returnGameObject = poolDictionary[emotionID].Dequeue();
        // An entry destroyed while pooled compares equal to null in Unity, so it is discarded and
        // the lookup is retried.
        if (returnGameObject == null) 
        {
            return GetFromPool(emotionID,createPosition);
        }
        returnGameObject.transform.SetPositionAndRotation(createPosition.position,createPosition.rotation);
        returnGameObject.transform.SetParent(createPosition);
        returnGameObject.SetActive(true);
        return returnGameObject;
    }
    //回收物件
    public void ReturnPool(int emotionID,GameObject gameObject)
    {
        poolDictionary[emotionID].Enqueue(gameObject);
        gameObject.SetActive(false);
        gameObject.transform.SetParent(parentPosition);
    }
    
    private void Update() 
    {
        if (!isReady) 
        {
            timer = timer - Time.deltaTime;
            if (timer <= 0) 
            {
                timer = 6;
                isReady = true;
            }
        }
    }
    public class Pool 
    {
        public int emotionID;
        public string emotionName;
        public GameObject prefab;
        public int size;
    }
}
