/*
 * Static key-value settings store that forwards every call to GamePreferences_native, passing each
 * getter's default along with its key. Each setter and deleteKey takes a flush flag that defaults
 * to true. To batch writes, pass false to each of them and then call flush once.
 */
namespace welvabex
{
	// 游戏配置
	public class GamePreferences
	{
		public static int getInt(string key, int defaultValue = 0)
		{
			return GamePreferences_native.Welvabex_GamePreferences_getInt(key, defaultValue);
		}
		
		public static void setInt(string key, int value, bool flush = true)
		{
			GamePreferences_native.Welvabex_GamePreferences_setInt(key, value, flush);
		}
		
		public static float getFloat(string key, float defaultValue = 0)
		{
			return GamePreferences_native.Welvabex_GamePreferences_getFloat(key, defaultValue);
		}
		
		public static void setFloat(string key, float value, bool flush = true)
		{
			GamePreferences_native.Welvabex_GamePreferences_setFloat(key, value, flush);
		}
		
		public static string getString(string key, string defaultValue = "")
		{
			// Unlike the int and float getters, this one also passes LyUtil.createStringDelegate
			// to the native call.
			return GamePreferences_native.Welvabex_GamePreferences_getString(key, defaultValue, LyUtil.createStringDelegate);
		}

		public static void setString(string key, string value, bool flush = true)
		{
			GamePreferences_native.Welvabex_GamePreferences_setString(key, value, flush);
		}

		// 强制写入文件
		public static void flush()
		{
			GamePreferences_native.Welvabex_GamePreferences_flush();
		}
		
		// 判断一个键值是否存在
		public static bool hasKey(string key)
		{
			return GamePreferences_native.Welvabex_GamePreferences_hasKey(key);
		}
		
		// 删除键值
		public static void deleteKey(string key, bool flush = true)
		{
			GamePreferences_native.Welvabex_GamePreferences_deleteKey(key, flush);
		}
	}
}// WelvaBex
