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

	public LyParam(string paramStr)
	{
		try
		{
			param = new Dictionary<string, string>();
			if (paramStr == null)
			{
				return;
			}
			int num = paramStr.Length;

			for (int i = 0; i < paramStr.Length; i++)
			{
				int num2 = paramStrFindIdentifier(paramStr, "&", i);
				int num3 = paramStrFindIdentifier(paramStr, "[", i);
				if ((num3 < num2 && num3 > 0) || (num2 == -1 && num3 > 0))
				{
					//array
					int num4 = paramStrFindIdentifier(paramStr, "]", num3);
					int num5 = paramStrFindIdentifier(paramStr, "=", i);
					string text = string.Empty;
					string text2 = string.Empty;
					if (num5 < num3)
					{
						text = paramStr.Substring(i, num5 - i);
						text2 = paramStr.Substring(num5 + 1, num4 - num5);
						if (text.Length > 0)
						{
							toRealStr(ref text);
							toRealStr(ref text2);
							param.Add(text, text2);
						}
						i = num4 + 1;
					}
					else
					{
						i = num4 + 1;
					}
				}
				else if ((num2 < num3 && num2 > 0) || (num3 == -1 && num2 > 0))
				{
					//not array
					int num4 = paramStrFindIdentifier(paramStr, "=", i);
					string text = string.Empty;
					string text2 = string.Empty;
					if (num4 < num2)
					{
						text = paramStr.Substring(i, num4 - i);
						text2 = paramStr.Substring(num4 + 1, num2 - num4 - 1);
						if (text.Length > 0)
						{
							toRealStr(ref text);
							toRealStr(ref text2);
							param.Add(text, text2);
						}
						i = num2;
					}
					else
					{
						i = num2;
					}
				}
				else
				{
					//no [ and &
					int num4 = paramStrFindIdentifier(paramStr, "=", i);
					string text = string.Empty;
					string text2 = string.Empty;
					if (num4 > 0 && num2 == -1 && num - num4 - 1 > 0)
					{
						text = paramStr.Substring(i, num4 - i);
						text2 = paramStr.Substring(num4 + 1, num - num4 - 1);
						if (text.Length > 0)
						{
							toRealStr(ref text);
							toRealStr(ref text2);
							param.Add(text, text2);
						}
						i = num2;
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

	private int paramStrFindIdentifier(string paramStr, string str, int startPos)
	{
		int num = startPos;
		while (true)
		{
			num = paramStr.IndexOf(str, num);
			if (num != -1)
			{
				if (num == 0)
				{
					return num;
				}
				int num2 = 0;
				for (int num3 = num - 1; num3 >= startPos; num3--)
				{
					if (paramStr[num3] == '\\')
					{
						num2++;
					}
					else
					{
						break;
					}
				}
				//str前有奇数个\
				if (num2 % 2 == 1)
				{
					num++;
				}
				else
				{
					return num;
				}
			}
			else
			{
				return num;
			}
		}
	}

	private void toRealStr(ref string str)
	{
		if (str.Length >= 2 && str[0] == '[' && str[str.Length - 1] == ']')
		{
			return;
		}
		int num = 0;
		while (true)
		{
			num = str.IndexOf('\\', num);
			if (num < str.Length - 1 && num >= 0)
			{
				str = str.Remove(num, 1);
				if (str[num] == '\\')
				{
					num++;
				}
			}
			else
			{
				break;
			}
		}
	}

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
			string text = item.Key;
			string text2 = item.Value;
			toStringCheck(ref text);
			toStringCheck(ref text2);
			if (stringBuilder.Length == 0)
			{
				stringBuilder.AppendFormat("{0}={1}", text, text2);
			}
			else
			{
				stringBuilder.AppendFormat("&{0}={1}", text, text2);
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

	public List<string> getArray(string key)
	{
		string text = getString(key);
		List<string> list = new List<string>();
		if (text.Length > 2 && text[0] == '[' && text[text.Length - 1] == ']')
		{
			int num;
			for (int i = 1; i < text.Length; i = num + 1)
			{
				num = paramStrFindIdentifier(text, ",", i);
				if (num == -1)
				{
					string text2 = text.Substring(i, text.Length - 1 - i);
					toRealStr(ref text2);
					list.Add(text2);
					break;
				}
				string text3 = text.Substring(i, num - i);
				toRealStr(ref text3);
				list.Add(text3);
			}
		}
		return list;
	}

	public List<string> getArrayOriginal(string key)
	{
		string text = getString(key);
		List<string> list = new List<string>();
		if (text.Length > 2 && text[0] == '[' && text[text.Length - 1] == ']')
		{
			int num;
			for (int i = 1; i < text.Length; i = num + 1)
			{
				num = paramStrFindIdentifier(text, ",", i);
				if (num == -1)
				{
					string item = text.Substring(i, text.Length - 1 - i);
					list.Add(item);
					break;
				}
				string item2 = text.Substring(i, num - i);
				list.Add(item2);
			}
		}
		return list;
	}

	public void setArray(string key, List<string> value)
	{
		if (key != null && key.Length != 0)
		{
			string text = "[";
			if (value != null && value.Count > 0)
			{
				for (int i = 0; i < value.Count; i++)
				{
					string text2 = value[i];
					toStringCheck(ref text2);
					text += text2;
					text += ',';
				}
				text = text.Remove(text.Length - 1, 1);
			}
			text += ']';
			setString(key, text);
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

	public void setArrayLyParam(string key, List<LyParam> value)
	{
		if (key != null && key.Length != 0)
		{
			string text = "[";
			if (value != null && value.Count > 0)
			{
				foreach (LyParam item in value)
				{
					string text2 = item.toString();
					if (text2.Length > 0)
					{
						text += text2;
						text += ',';
					}
				}
				if (text.Length > 1)
				{
					text = text.Remove(text.Length - 1, 1);
				}
			}
			text += ']';
			setString(key, text);
		}
	}
}
