using NLua;

/// <summary>
/// LuaからUnityEngineなどのCLRを使えるようにする
/// </summary>
public class UnityExpand {
	public static void LoadUnityExpand(Lua aLua){
		// luanet resolves namespaces only once the CLR package is loaded.
		aLua.LoadCLRPackage();
	}
}
