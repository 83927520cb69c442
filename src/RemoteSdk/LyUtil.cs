/*
 * Holds the native library name shared by every DllImport and starts the SDK: SdkLoader.init sets
 * up main-thread dispatch, runs the native init, then starts crash handling.
 */
using System.Runtime.InteropServices;

using UnityEngine;

namespace welvabex
{
	public class LyUtil
	{
		public const string WELVABEX_LIB = "welvabex";

        internal delegate string CreateStringDelegate(string str);

        static string CreateString(string cString)
        {
            return cString;
        }

        /// <summary>
        /// One static delegate instance keeps the callback handed to native string getters
        /// referenced; CreateString returns the marshaled text unchanged.
        /// </summary>
        internal static CreateStringDelegate createStringDelegate = new CreateStringDelegate(CreateString);
    }

    public class SdkLoader
    {
        [DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        static extern void Welvabex_SdkLoader_init();

        [DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        static extern void Welvabex_SdkLoader_addSearchPath(string path);

        public static void init()
        {
            LyThread.init();
            Welvabex_SdkLoader_init();

            LyCrash.init();
        }
    }
}
