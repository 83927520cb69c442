/*
 * Holds string key/value pairs and converts them to and from flat text such as a=1&b=[x,y], where
 * a backslash escapes the separators , [ ] & = and itself. The string constructor finds unescaped
 * separators with paramStrFindIdentifier and unescapes with toRealStr, while toString and the
 * array setters escape with toStringCheck. Bracketed values keep their inner escapes when stored,
 * so getArray can split them later on unescaped commas and getArrayLyParam can feed each item back
 * to the string constructor.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class LyParam
{
	public Dictionary<string, string> param;

	public LyParam()
	{
		param = new Dictionary<string, string>();
	}

	public LyParam(Dictionary<string, string> param)
	{
		if (param != null)
		{
			this.param = param;
		}
		else
		{
			this.param = new Dictionary<string, string>();
		}
	}

	/// <summary>
	/// Each pass takes text from i up to the next unescaped &amp; or [, whichever comes first. For
	/// a=1&amp;b=[x,y], the first pass stops at the &amp; at 3 and stores a=1, the loop's i++ steps
	/// over it, and the second pass reads b up to the ] at 10. Any exception, including the one Add
	/// throws on a repeated key, clears everything parsed so far.
	/// </summary>
	public LyParam(string paramStr)
	{
		try
		{
			param = new Dictionary<string, string>();
			if (paramStr == null)
			{
				return;
			}
			for (int i = 0; i < paramStr.Length; i++)
			{
				int ampPos = paramStrFindIdentifier(paramStr, "&", i);
				int bracketPos = paramStrFindIdentifier(paramStr, "[", i);
				if ((bracketPos < ampPos && bracketPos > 0) || (ampPos == -1 && bracketPos > 0))
				{
					//array
					int closePos = paramStrFindIdentifier(paramStr, "]", bracketPos);
					int equalPos = paramStrFindIdentifier(paramStr, "=", i);
					string key = string.Empty;
					string value = string.Empty;
					if (equalPos < bracketPos)
					{
						key = paramStr.Substring(i, equalPos - i);
						// Length closePos - equalPos keeps both brackets, so the stored value is
						// the whole [..] text, which toRealStr leaves escaped.
						value = paramStr.Substring(equalPos + 1, closePos - equalPos);
						if (key.Length > 0)
						{
							toRealStr(ref key);
							toRealStr(ref value);
							param.Add(key, value);
						}
						i = closePos + 1;
					}
					else
					{
						i = closePos + 1;
					}
				}
				else if ((ampPos < bracketPos && ampPos > 0) || (bracketPos == -1 && ampPos > 0))
				{
					//not array
					int equalPos = paramStrFindIdentifier(paramStr, "=", i);
					string key = string.Empty;
					string value = string.Empty;
					if (equalPos < ampPos)
					{
						key = paramStr.Substring(i, equalPos - i);
						value = paramStr.Substring(equalPos + 1, ampPos - equalPos - 1);
						if (key.Length > 0)
						{
							toRealStr(ref key);
							toRealStr(ref value);
							param.Add(key, value);
						}
						i = ampPos;
					}
					else
					{
						i = ampPos;
					}
				}
				else
				{
					//no [ and &
					int equalPos = paramStrFindIdentifier(paramStr, "=", i);
					string key = string.Empty;
					string value = string.Empty;
					// Taken only for a last pair with no & left and at least one character after
					// =, so a trailing a= is dropped.
					if (equalPos > 0 && ampPos == -1 && paramStr.Length - equalPos - 1 > 0)
					{
						key = paramStr.Substring(i, equalPos - i);
						value = paramStr.Substring(equalPos + 1, paramStr.Length - equalPos - 1);
						if (key.Length > 0)
						{
							toRealStr(ref key);
							toRealStr(ref value);
							param.Add(key, value);
						}
						i = ampPos;
					}
					break;
				}
			}
		}
		catch
		{
			param.Clear();
		}
	}

	/// <summary>
	/// Returns the first str at or after startPos that is preceded by an even number of
	/// backslashes, or -1: in a\&amp;b the &amp; is passed over, in a\\&amp;b it is returned.
	/// Backslashes are counted back only as far as startPos.
	/// </summary>
	private int paramStrFindIdentifier(string paramStr, string str, int startPos)
	{
		int pos = startPos;
		while (true)
		{
			pos = paramStr.IndexOf(str, pos);
			if (pos != -1)
			{
				if (pos == 0)
				{
					return pos;
				}
				int backslashCount = 0;
				for (int j = pos - 1; j >= startPos; j--)
				{
					if (paramStr[j] == '\\')
					{
						backslashCount++;
					}
					else
					{
						break;
					}
				}
				//str前有奇数个\
				if (backslashCount % 2 == 1)
				{
					pos++;
				}
				else
				{
					return pos;
				}
			}
			else
			{
				return pos;
			}
		}
	}

	/// <summary>
	/// Drops each escaping backslash and keeps the second of a pair, so x\&amp;y becomes x&amp;y
	/// and x\\y becomes x\y, while a lone final backslash stays. Bracketed text is returned
	/// unchanged.
	/// </summary>
	private void toRealStr(ref string str)
	{
		if (str.Length >= 2 && str[0] == '[' && str[str.Length - 1] == ']')
		{
			return;
		}
		int pos = 0;
		while (true)
		{
			pos = str.IndexOf('\\', pos);
			if (pos < str.Length - 1 && pos >= 0)
			{
				str = str.Remove(pos, 1);
				if (str[pos] == '\\')
				{
					pos++;
				}
			}
			else
			{
				break;
			}
		}
	}

	/// <summary>
	/// Inverse of toRealStr, so a=b becomes a\=b; null and bracketed text pass through, since array
	/// items were already escaped when the array was built.
	/// </summary>
	private void toStringCheck(ref string str)
	{
		if (str == null)
		{
			return;
		}
		if (str.Length >= 2 && str[0] == '[' && str[str.Length - 1] == ']')
		{
			return;
		}
		for (int i = 0; i < str.Length; i++)
		{
			if (str[i] == ',' || str[i] == '[' || str[i] == ']' || str[i] == '&' || str[i] == '=' || str[i] == '\\')
			{
				str = str.Insert(i, "\\");
				i++;
			}
		}
	}

	public string toString()
	{
		StringBuilder stringBuilder = new StringBuilder();
		foreach (KeyValuePair<string, string> item in param)
		{
			string key = item.Key;
			string value = item.Value;
			toStringCheck(ref key);
			toStringCheck(ref value);
			if (stringBuilder.Length == 0)
			{
				stringBuilder.AppendFormat("{0}={1}", key, value);
			}
			else
			{
				stringBuilder.AppendFormat("&{0}={1}", key, value);
			}
		}
		return stringBuilder.ToString();
	}

	public string getString(string key)
	{
		if (param.ContainsKey(key))
		{
			try
			{
				return param[key];
			}
			catch
			{
			}
		}
		return string.Empty;
	}

	public void setString(string key, string value)
	{
		if (key != null && key.Length != 0)
		{
			param[key] = value;
		}
	}

	/// <summary>
	/// A missing key, or a value that int.Parse rejects, such as abc or a null stored by setString,
	/// gives defValue.
	/// </summary>
	public int getInt(string key, int defValue = 0)
	{
		if (param.ContainsKey(key))
		{
			string value = param[key];
			try
			{
				return int.Parse(value);
			}
			catch
			{
			}
		}
		return defValue;
	}

	public void setInt(string key, int value)
	{
		if (key != null && key.Length != 0)
		{
			param[key] = value.ToString();
		}
	}

	/// <summary>
	/// Length must exceed 2, so [] gives an empty list. For [a,b\,c], the comma at 2 splits off a,
	/// the escaped comma at 5 is passed over, and the last item b\,c runs to just before ] and is
	/// unescaped to b,c.
	/// </summary>
	public List<string> getArray(string key)
	{
		string arrayStr = getString(key);
		List<string> list = new List<string>();
		if (arrayStr.Length > 2 && arrayStr[0] == '[' && arrayStr[arrayStr.Length - 1] == ']')
		{
			int commaPos;
			for (int i = 1; i < arrayStr.Length; i = commaPos + 1)
			{
				commaPos = paramStrFindIdentifier(arrayStr, ",", i);
				if (commaPos == -1)
				{
					string lastItem = arrayStr.Substring(i, arrayStr.Length - 1 - i);
					toRealStr(ref lastItem);
					list.Add(lastItem);
					break;
				}
				string item = arrayStr.Substring(i, commaPos - i);
				toRealStr(ref item);
				list.Add(item);
			}
		}
		return list;
	}

	/// <summary>
	/// Same split as getArray, but items keep their escapes, which the string constructor needs
	/// when an item is itself a parameter string.
	/// </summary>
	public List<string> getArrayOriginal(string key)
	{
		string arrayStr = getString(key);
		List<string> list = new List<string>();
		if (arrayStr.Length > 2 && arrayStr[0] == '[' && arrayStr[arrayStr.Length - 1] == ']')
		{
			int commaPos;
			for (int i = 1; i < arrayStr.Length; i = commaPos + 1)
			{
				commaPos = paramStrFindIdentifier(arrayStr, ",", i);
				if (commaPos == -1)
				{
					string lastItem = arrayStr.Substring(i, arrayStr.Length - 1 - i);
					list.Add(lastItem);
					break;
				}
				string item = arrayStr.Substring(i, commaPos - i);
				list.Add(item);
			}
		}
		return list;
	}

	public void setArray(string key, List<string> value)
	{
		if (key != null && key.Length != 0)
		{
			string arrayStr = "[";
			if (value != null && value.Count > 0)
			{
				for (int i = 0; i < value.Count; i++)
				{
					string item = value[i];
					toStringCheck(ref item);
					arrayStr += item;
					arrayStr += ',';
				}
				arrayStr = arrayStr.Remove(arrayStr.Length - 1, 1);
			}
			arrayStr += ']';
			setString(key, arrayStr);
		}
	}

	public List<LyParam> getArrayLyParam(string key)
	{
		List<string> arrayOriginal = getArrayOriginal(key);
		List<LyParam> list = new List<LyParam>();
		if (arrayOriginal.Count > 0)
		{
			foreach (string item in arrayOriginal)
			{
				LyParam lyParam = new LyParam(item);
				if (lyParam.param.Count > 0)
				{
					list.Add(lyParam);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Items whose toString is empty are skipped, and the last comma is removed only if something
	/// was written, so a list of empty sets stores [].
	/// </summary>
	public void setArrayLyParam(string key, List<LyParam> value)
	{
		if (key != null && key.Length != 0)
		{
			string arrayStr = "[";
			if (value != null && value.Count > 0)
			{
				foreach (LyParam item in value)
				{
					string itemStr = item.toString();
					if (itemStr.Length > 0)
					{
						arrayStr += itemStr;
						arrayStr += ',';
					}
				}
				if (arrayStr.Length > 1)
				{
					arrayStr = arrayStr.Remove(arrayStr.Length - 1, 1);
				}
			}
			arrayStr += ']';
			setString(key, arrayStr);
		}
	}
}
