/*
 * Declares native crash-reporting calls in the WELVABEX_LIB library: logging text at an int
 * priority, tagging the current user scene, and reporting an exception as category, type, message
 * and traceback.
 */
using System;
using System.Runtime.InteropServices;

using UnityEngine;

namespace welvabex
{
	internal class LyCrash_native
	{
		//LyCrash
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern void Welvabex_LyCrash_printLog(int priority, string text);
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern void Welvabex_LyCrash_setUserSceneTag(string userSceneTag);
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern void Welvabex_LyCrash_reportException(int category, String type, String msg, String traceback);
		/// <summary>
		/// Adds a flag telling the native side whether to end the program after the report.
		/// </summary>
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern void Welvabex_LyCrash_reportException2(int category, String type, String msg, String traceback, bool quitProgram);

	}
}
