/*
 * Forwards LyAnalytics calls to LyAnalytics_native, with each overload going to its own numbered
 * native entry point and its arguments kept in the same order. Only the two dictionary overloads
 * do work of their own: they turn the attributes into one string with LyParam before the call.
 * Nothing is cached or checked on the managed side.
 */
using System;
using System.Collections.Generic;

namespace welvabex
{
	public class LyAnalytics
	{
		public static void profileSignIn(string uid)
		{
			LyAnalytics_native.Welvabex_Analytics_profileSignIn(uid);
		}

		/// <summary>
		/// The provider form goes to the separate profileSignIn2 entry point.
		/// </summary>
		public static void profileSignIn(string provider, string uid)
		{
			LyAnalytics_native.Welvabex_Analytics_profileSignIn2(provider, uid);
		}

		public static void profileSignOff()
		{
			LyAnalytics_native.Welvabex_Analytics_profileSignOff();
		}

		public static void setPlayerLevel(int level)
		{
			LyAnalytics_native.Welvabex_Analytics_setPlayerLevel(level);
		}

		public static void pay(int money, double coin, string payType)
		{
			LyAnalytics_native.Welvabex_Analytics_pay(money, coin, payType);
		}

		/// <summary>
		/// The item-level variant is routed to pay2, while the three-argument form sends only
		/// money, coin and payType.
		/// </summary>
		public static void pay(int money, string item, int number, double price, string payType)
		{
			LyAnalytics_native.Welvabex_Analytics_pay2(money, item, number, price, payType);
		}

		public static void buy(string item, int number, double price)
		{
			LyAnalytics_native.Welvabex_Analytics_buy(item, number, price);
		}

		public static void use(string item, int number, double price)
		{
			LyAnalytics_native.Welvabex_Analytics_use(item, number, price);
		}

		public static void bonus(double coin, int trigger)
		{
			LyAnalytics_native.Welvabex_Analytics_bonus(coin, trigger);
		}

		public static void bonus(string item, int number, double price, int trigger)
		{
			LyAnalytics_native.Welvabex_Analytics_bonus2(item, number, price, trigger);
		}

		public static void startLevel(string level)
		{
			LyAnalytics_native.Welvabex_Analytics_startLevel(level);
		}

		public static void finishLevel(string level, string score = "")
		{
			LyAnalytics_native.Welvabex_Analytics_finishLevel(level, score);
		}

		public static void failLevel(string level, string score = "")
		{
			LyAnalytics_native.Welvabex_Analytics_failLevel(level, score);
		}
		
		/// <summary>
		/// Events have four routes, each to a different native function: id only, id with label, id
		/// with attributes, and eventValue, which adds a duration.
		/// </summary>
		public static void eventNum(string eventId)
		{
			LyAnalytics_native.Welvabex_Analytics_event(eventId);
		}

		public static void eventNum(string eventId, string label)
		{
			LyAnalytics_native.Welvabex_Analytics_event2(eventId, label);
		}

		public static void eventNum (string eventId, Dictionary<string, string> attributes)
		{
			// Attributes are flattened by LyParam.toString before crossing to native code; the
			// dictionary itself is never passed.
			String attrStr = new LyParam (attributes).toString (); 
			LyAnalytics_native.Welvabex_Analytics_event3 (eventId, attrStr); 
		}

		public static void eventValue (string eventId, Dictionary<string, string> attributes, int duration)
		{
			String attrStr = new LyParam (attributes).toString (); 
			// The duration travels as an int beside the same flattened attribute string.
			LyAnalytics_native.Welvabex_Analytics_event4 (eventId, attrStr, duration); 
		}
	}
}
