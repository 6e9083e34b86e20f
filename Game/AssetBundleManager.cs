/*
 * Loads assets from AssetBundle files in the streaming assets folder and keeps each opened bundle
 * in a dictionary keyed by bundle name. Every load path first calls LoadAssetBundle, which opens
 * the manifest bundle once, then any missing dependencies, then the requested bundle, so the
 * dictionary lookups that follow succeed. The sync loaders and the coroutine-based async loaders
 * then read an asset from that bundle and clone GameObjects before handing them back. UnLoad
 * closes one bundle, and ClearAssetBundle unloads everything and resets the manifest so the next
 * load starts over.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;

public class AssetBundleManager : SingletonMonobehaviourPeer<AssetBundleManager>
{
    /// <summary>
    /// Holds the manifest bundle; while it is null, LoadAssetBundle opens it and reads the manifest
    /// again.
    /// </summary>
    private AssetBundle mainAssetBundle;
    private AssetBundleManifest assetBundleManifest;
    /// <summary>
    /// Every bundle opened so far, dependencies included, keyed by the exact name the manifest or
    /// the caller used; an entry here means that file is not opened again.
    /// </summary>
    private Dictionary<string, AssetBundle> assetBundleDictonary = new Dictionary<string, AssetBundle>();
    private string url;
    
    /// <summary>
    /// Bundle files are read directly from streaming assets, so the path ends with a slash and the
    /// bundle name is appended as is, e.g. streamingAssetsPath + "/" + "lua".
    /// </summary>
    private string AssetBundlePathUrl
    {
        get
        {
            return Application.streamingAssetsPath + "/";
        }
    }

    /// <summary>
    /// File name of the bundle holding the AssetBundleManifest, read from the same folder as the
    /// other bundles.
    /// </summary>
    private string MainAssetBundleName
    {
        get
        {
            return "StandaloneWindows";
        }
    }

    /// <summary>
    /// DontDestroyOnLoad runs before the check, and any instance that isn't the one GetInstance
    /// returns destroys its own GameObject, so one manager survives across scenes.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(base.gameObject);
        if (this != SingletonMonobehaviourPeer<AssetBundleManager>.GetInstance())
        {
            Destroy(base.gameObject);
        }
    }

    /// <summary>
    /// Makes sure the named bundle and all its dependencies are open, loading them synchronously
    /// from disk; it returns nothing, and callers then index assetBundleDictonary with the same
    /// name. Dependencies are opened first so assets that reference them can resolve.
    /// </summary>
    public void LoadAssetBundle(string assetBundleName)
    {
        // The manifest bundle is opened lazily on the first call and again after ClearAssetBundle;
        // the manifest is needed to list dependencies.
        if (mainAssetBundle == null)
        {
            mainAssetBundle = AssetBundle.LoadFromFile(AssetBundlePathUrl + MainAssetBundleName);
            assetBundleManifest = mainAssetBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
        }
        AssetBundle assetBundle = null;
        // GetAllDependencies returns direct and indirect dependencies, so one pass covers the
        // whole chain; an empty array skips the loop.
        string[] dependencyDatas = assetBundleManifest.GetAllDependencies(assetBundleName);//獲取依赖
        for (int i = 0; i < dependencyDatas.Length; i++)//第四步，加载所有依赖AB包
        {
            // A bundle shared by several assets is opened once; Unity refuses to load the same
            // bundle file again while it is still loaded.
            if (!assetBundleDictonary.ContainsKey(dependencyDatas[i]))
            {
                assetBundle = AssetBundle.LoadFromFile(AssetBundlePathUrl + dependencyDatas[i]);
                assetBundleDictonary.Add(dependencyDatas[i], assetBundle);//防止重复加载
            }
        }
        // The target may already be in the dictionary, for example as a dependency of an earlier
        // load, and then nothing more is opened.
        if (!assetBundleDictonary.ContainsKey(assetBundleName))
        {
            assetBundle = AssetBundle.LoadFromFile(AssetBundlePathUrl + assetBundleName);//第五步，加载资源的AB包
            assetBundleDictonary.Add(assetBundleName, assetBundle);
        }
    }

    /// <summary>
    /// 同步加載AB包
    /// </summary>
    /// <param name="assetBundleName"></param>
    /// <returns></returns>
    public List<T> LoadAll<T>(string assetBundleName) where T : UnityEngine.Object
    {
        LoadAssetBundle(assetBundleName);//加载目标AB包和依赖AB包
        // Every asset in the bundle is loaded and cast with as, so an asset that isn't a T becomes
        // a null entry instead of being skipped: a bundle with 3 assets, 1 of them a T, yields a
        // list of 3 with 2 nulls.
        UnityEngine.Object[] LoadAssets = assetBundleDictonary[assetBundleName].LoadAllAssets();
        List<T> unityEngineObjectList = new List<T>();
        for (int i = 0; i < LoadAssets.Length; i++)
        {
            unityEngineObjectList.Add(LoadAssets[i] as T);
        }
        return unityEngineObjectList;
    }

    #region Load

    /// <summary>
    /// 同步加載AB包的主要資源
    /// </summary>
    /// <param name="assetBundleName">AB包的名稱</param>
    /// <param name="assetName">AB包主要資源的名稱</param>
    /// <returns>返回可實例化對象</returns>
    public UnityEngine.Object LoadRes(string assetBundleName, string assetName)
    {
        LoadAssetBundle(assetBundleName);//第一步，加载目的Asset所在的assetBundle文件
        // An asset name not found in the bundle gives null, which falls through to the else branch
        // and is returned as null.
        UnityEngine.Object unityEngineObject = assetBundleDictonary[assetBundleName].LoadAsset(assetName);//第二步，根据Asset名称获取Asset
        // A GameObject is a prefab, so the caller gets a new scene instance; any other asset type
        // is returned as loaded, without a copy.
        if (unityEngineObject is GameObject)//判断资源的类型并进行实例化操作
        {
            return UnityEngine.Object.Instantiate(unityEngineObject);
        }
        else
        {
            return unityEngineObject;
        }
    }

    /// <summary>
    /// 同步加載AB包的主要資源(有歧異時，用此方法過濾)
    /// </summary>
    /// <param name="assetBundleName"></param>
    /// <param name="assetName"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public UnityEngine.Object LoadRes(string assetBundleName, string assetName, Type type)
    {
        LoadAssetBundle(assetBundleName);//第一步，加载目的Asset所在的assetBundle文件
        // Passing a type restricts the lookup to assets of that type, which tells apart assets
        // that share one name inside the bundle.
        UnityEngine.Object unityEngineObject = assetBundleDictonary[assetBundleName].LoadAsset(assetName, type);//第二步，根据Asset名称获取Asset
        if (unityEngineObject is GameObject)//判断资源的类型并进行实例化操作
        {
            return UnityEngine.Object.Instantiate(unityEngineObject);
        }
        else
        {
            return unityEngineObject;
        }
    }

    /// <summary>
    /// 同步加載AB包的主要資源(有歧異時，用此方法過濾)
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="assetBundleName"></param>
    /// <param name="assetName"></param>
    /// <returns></returns>
    public T LoadRes<T>(string assetBundleName, string assetName) where T : UnityEngine.Object
    {
        LoadAssetBundle(assetBundleName);//第一步，加载目的Asset所在的assetBundle文件
        // LoadAsset<T> filters by T in the same way; the GameObject check below can only match
        // when T is GameObject or a base type of it.
        T unityEngineObject = assetBundleDictonary[assetBundleName].LoadAsset<T>(assetName);//第二步，根据Asset名称获取Asset
        if (unityEngineObject is GameObject)//判断资源的类型并进行实例化操作
        {
            return UnityEngine.Object.Instantiate(unityEngineObject);
        }
        else
        {
            return unityEngineObject;
        }
    }

    /// <summary>
    /// 異步加載AB包的主要資源
    /// </summary>
    /// <param name="assetBundleName"></param>
    /// <param name="assetName"></param>
    /// <param name="callBack"></param>
    public void LoadResAsync(string assetBundleName, string assetName, Action<UnityEngine.Object> callBack)
    {
        // Returns at once; the asset arrives through callBack on a later frame from a coroutine
        // run by this manager, so destroying the manager's GameObject stops pending loads.
        StartCoroutine(ReallyLoadResAsync(assetBundleName, assetName, callBack));
    }


    /// <summary>
    /// 異步加載延遲實例化
    /// </summary>
    /// <param name="assetBundleName"></param>
    /// <param name="assetName"></param>
    /// <param name="callBack"></param>
    /// <returns></returns>
    private IEnumerator ReallyLoadResAsync(string assetBundleName, string assetName, Action<UnityEngine.Object> callBack)
    {
        // The bundle itself is still opened synchronously here; only the asset read below is
        // asynchronous.
        LoadAssetBundle(assetBundleName);//第一步，加载目的Asset所在的assetBundle文件
        AssetBundleRequest assetBundleRequest = assetBundleDictonary[assetBundleName].LoadAssetAsync(assetName);//第二步，异步加载资源
        // Yielding the request suspends the coroutine until the asset has finished loading.
        yield return assetBundleRequest;

        // Same rule as LoadRes: prefabs are instantiated before the callback, other assets are
        // passed as loaded, and a missing asset reaches the callback as null.
        if (assetBundleRequest.asset is GameObject)//第三步，判断资源的类型并回调给用户
        {
            callBack(UnityEngine.Object.Instantiate(assetBundleRequest.asset));
        }
        else
        {
            callBack(assetBundleRequest.asset);
        }
    }

    /// <summary>
    /// 異步加載AB包的主要資源(有歧異時，用此方法過濾)
    /// </summary>
    /// <param name="assetBundleName"></param>
    /// <param name="assetName"></param>
    /// <param name="type"></param>
    /// <param name="callBack"></param>
    public void LoadResAsync(string assetBundleName, string assetName, Type type, Action<UnityEngine.Object> callBack)
    {
        StartCoroutine(ReallyLoadResAsync(assetBundleName, assetName, type, callBack));
    }

    /// <summary>
    /// 異步加載延遲實例化(有歧異時，用此方法過濾)
    /// </summary>
    /// <param name="assetBundleName"></param>
    /// <param name="assetName"></param>
    /// <param name="type"></param>
    /// <param name="callBack"></param>
    /// <returns></returns>
    private IEnumerator ReallyLoadResAsync(string assetBundleName, string assetName, Type type, Action<UnityEngine.Object> callBack)
    {
        LoadAssetBundle(assetBundleName);//第一步，加载目的Asset所在的assetBundle文件
        // The type argument filters same-named assets as in the synchronous overload.
        AssetBundleRequest assetBundleRequest = assetBundleDictonary[assetBundleName].LoadAssetAsync(assetName, type);//第二步，异步加载资源
        yield return assetBundleRequest;

        if (assetBundleRequest.asset is GameObject)//第三步，判断资源的类型并回调给用户
        {
            callBack(UnityEngine.Object.Instantiate(assetBundleRequest.asset));
        }
        else
        {
            callBack(assetBundleRequest.asset);
        }
    }

    /// <summary>
    /// 異步加載AB包的資源
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="assetBundleName"></param>
    /// <param name="assetName"></param>
    /// <param name="callBack"></param>
    public void LoadResAsync<T>(string assetBundleName, string assetName, Action<T> callBack) where T : UnityEngine.Object
    {
        // Because callBack is an Action<T>, overload resolution picks the generic coroutine with T
        // inferred from it.
        StartCoroutine(ReallyLoadResAsync(assetBundleName, assetName, callBack));
    }

    /// <summary>
    /// 異步加載延遲實例化
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="assetBundleName"></param>
    /// <param name="assetName"></param>
    /// <param name="callBack"></param>
    /// <returns></returns>
    private IEnumerator ReallyLoadResAsync<T>(string assetBundleName, string assetName, Action<T> callBack) where T : UnityEngine.Object
    {
        LoadAssetBundle(assetBundleName);//第一步，加载目的Asset所在的assetBundle文件
        AssetBundleRequest assetBundleRequest = assetBundleDictonary[assetBundleName].LoadAssetAsync<T>(assetName);//第二步，异步加载资源
        yield return assetBundleRequest;
        // The as T casts below turn a result that can't be cast into null rather than throwing.
        if (assetBundleRequest.asset is GameObject)//第三步，判断资源的类型并回调给用户
        {
            callBack(UnityEngine.Object.Instantiate(assetBundleRequest.asset) as T);
        }
        else
        {
            callBack(assetBundleRequest.asset as T);
        }
    }
    #endregion

    /// <summary>
    /// Unload(false) closes the bundle but leaves assets already loaded or instantiated from it
    /// alive; its dependencies stay open and stay in the dictionary.
    /// </summary>
    public void UnLoad(string assetBundleName)
    {
        if (assetBundleDictonary.ContainsKey(assetBundleName))
        {
            assetBundleDictonary[assetBundleName].Unload(false);
            assetBundleDictonary.Remove(assetBundleName);
        }
    }

    /// <summary>
    /// Unloads every loaded bundle, the manifest bundle included, again keeping loaded assets;
    /// nulling the manifest fields makes the next LoadAssetBundle reopen the manifest before
    /// anything else.
    /// </summary>
    public void ClearAssetBundle()
    {
        AssetBundle.UnloadAllAssetBundles(false);
        assetBundleDictonary.Clear();
        mainAssetBundle = null;
        assetBundleManifest = null;
    }
}
