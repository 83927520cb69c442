using System;
using System.Runtime.InteropServices;

namespace welvabex
{
    ///  <summary>
    /// 本地键值保存
    /// </summary>
    internal class GamePreferences_native
    {
        /// <summary>
        /// key对应的int数据，如果key未设置过，则返回defaultValue
        /// </summary>
        [DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        internal static extern int Welvabex_GamePreferences_getInt(String key, int defaultValue);

        /// <summary>
        /// 保存key键值为value
        /// </summary>
        /// <param name="flush">true为立刻保存，false为增加到待保存队列中</param>
        [DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        internal static extern void Welvabex_GamePreferences_setInt(String key, int value, bool flush);

        /// <summary>
        /// key对应的float数据，如果key未设置过，则返回defaultValue
        /// </summary>
        [DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        internal static extern float Welvabex_GamePreferences_getFloat(String key, float defaultValue);

        /// <summary>
        /// 保存key键值为value
        /// </summary>
        /// <param name="flush">true为立刻保存，false为增加到待保存队列中</param>
        [DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        internal static extern void Welvabex_GamePreferences_setFloat(String key, float value, bool flush);

        /// <summary>
        /// key对应的string数据，如果key未设置过，则返回defaultValue
        /// </summary>
        [DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        internal static extern string Welvabex_GamePreferences_getString(String key, String defaultValue, LyUtil.CreateStringDelegate stringDelegate);

        /// <summary>
        /// 保存key键值为value
        /// </summary>
        /// <param name="flush">true为立刻保存，false为增加到待保存队列中</param>
        [DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        internal static extern void Welvabex_GamePreferences_setString(String key, String value, bool flush);

        /// <summary>
        /// 刷新到文件
        /// </summary>
        [DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        internal static extern void Welvabex_GamePreferences_flush();

        /// <summary>
        /// 是否有key
        /// </summary>
        [DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        internal static extern bool Welvabex_GamePreferences_hasKey(String key);

        /// <summary>
        /// 删除key
        /// </summary>
        [DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        internal static extern void Welvabex_GamePreferences_deleteKey(String key, bool flush);
    }
}
