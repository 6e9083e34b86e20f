/*
 * Owns one xLua LuaEnv for the app, created by Init and kept on a persistent singleton. Lua code
 * runs through require, and the loader registered in Init resolves each required module to a
 * TextAsset in the "lua" asset bundle through AssetBundleManager. Global exposes the Lua global
 * table for C# lookups once Init has run.
 */
using UnityEngine;
using XLua;
using System.IO;

public class LuaManager : SingletonMonobehaviourPeer<LuaManager>
{
    private LuaEnv luaEnv;

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(base.gameObject);
        if (this != SingletonMonobehaviourPeer<LuaManager>.GetInstance())
        {
            Destroy(base.gameObject);
        }
    }


    /// <summary>
    /// Throws NullReferenceException when read before Init or after Dispose, because luaEnv is null
    /// then.
    /// </summary>
    public LuaTable Global
    {
        get
        {
            return luaEnv.Global;
        }
    }

    /// <summary>
    /// lua解析器初始化
    /// </summary>
    public void Init()
    {
        // Repeated calls are ignored, so only one LuaEnv and one loader registration exist.
        if (luaEnv != null)
            return;
        luaEnv = new LuaEnv();
        luaEnv.AddLoader(MyCustomAssetBundleLoader);
    }

    private void DoString(string str)
    {
        if (luaEnv == null)
        {
            Debug.Log("解析器不存在，需初始化");
            return;
        }
        luaEnv.DoString(str);
    }

    /// <summary>
    /// 加载lua文件，不需要文件后缀
    /// </summary>
    /// <param name="fileName"></param>
    public void DoLuaFile(string fileName)
    {
        // For example, DoLuaFile("Main") runs require('Main'), which the bundle loader resolves to
        // the asset Main.lua.
        string str = string.Format("require('{0}')", fileName);
        DoString(str);
    }

    public void Tick()
    {
        if (luaEnv == null)
        {
            Debug.Log("解析器不存在，需初始化");
            return;
        }
        luaEnv.Tick();
    }

    /// <summary>
    /// After Dispose, luaEnv is null again, so Init can build a fresh environment.
    /// </summary>
    public void Dispose()
    {
        if (luaEnv == null)
        {
            Debug.Log("解析器不存在，需初始化");
            return;
        }
        luaEnv.Dispose();
        luaEnv = null;
    }

    /// <summary>
    /// lua加载器重定向，自定义CustomLoader 
    /// </summary>
    /// <param name="filePath">名称</param>
    /// <returns></returns>
    private byte[] MyCustomLoader(ref string filePath)
    {
        // Resolves a module name against a Lua folder under Application.dataPath, e.g. Main
        // becomes dataPath + "/Lua/Main.lua"; null means the file isn't there.
        string path = Application.dataPath + "/Lua/" + filePath + ".lua";
        if (File.Exists(path))
        {
            return File.ReadAllBytes(path);
        }
        else
        {
            Debug.Log("重定向失败，文件名：" + filePath);
        }
        return null;
    }

    /// <summary>
    /// lua加载器重定向，自定义CustomLoader 
    /// </summary>
    /// <param name="filePath">名称</param>
    /// <returns></returns>
    private byte[] MyCustomAssetBundleLoader(ref string filePath)
    {
        // A null return lets xLua try its other loaders, and require fails if none of them finds
        // the module.
        TextAsset textAsset = SingletonMonobehaviourPeer<AssetBundleManager>.GetInstance().LoadRes<TextAsset>("lua", filePath + ".lua");
        if (textAsset != null)
        {
            return textAsset.bytes;
        }
        else
        {
            Debug.Log("重定向AssetBundle加载失败，文件名：" + filePath);
        }
        return null;
    }
}
