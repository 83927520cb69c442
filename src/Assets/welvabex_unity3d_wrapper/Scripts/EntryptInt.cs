/*
 * Keeps an int as a per-instance random number, an encoded value and a hash, with every encode,
 * decode and check done by the native welvabex library. Setting a value encodes it with mRandom
 * into mEncryptInt and mHash. Reading decodes them back, and verify asks the native side whether
 * the three still agree. The conversions and operators decode to plain ints, compute, and either
 * return a plain result or encode the result again.
 */
using System;
using System.Runtime.InteropServices; 

namespace welvabex
{
    /*
     * 防止GameGuardian修改C#里的内存
     */
	public struct EntryptInt {
        /// <summary>
        /// Bound by P/Invoke to the native library named welvabex; if that library cannot be found,
        /// the first call throws DllNotFoundException.
        /// </summary>
        [DllImport("welvabex")]
		internal static extern void Welvabex_EntryptInt_encryptValue(int value, int random, ref int encryptInt, ref int hash);

        [DllImport("welvabex")]
		internal static extern void Welvabex_EntryptInt_decryptValue(int encryptInt, int random, int hash, ref int value);

        [DllImport("welvabex")]
		internal static extern int Welvabex_EntryptInt_computeHash(int encryptInt, int random);

        [DllImport("welvabex")]
		internal static extern bool Welvabex_EntryptInt_verify(int encryptInt, int random, int hash);
        
        private int mRandom;	    // 随机数
        private int mEncryptInt;	// 加密后的值
		private int mHash;		    // 散列值
		
		/// <summary>
		/// Next(1, 1000) picks mRandom from 1 to 999. The other fields are zeroed before setValue
		/// runs, because a struct constructor must assign every field before calling instance
		/// methods. A default(EntryptInt) skips this constructor and leaves all three fields zero.
		/// </summary>
		public EntryptInt(int value = 0)
        {
            mRandom = new System.Random().Next(1, 1000);
			mEncryptInt = 0;
			mHash = 0;
			setValue(value);
		}
        
		/// <summary>
		/// Every get is a native decode and every set a native encode, so each read of v costs one
		/// native call.
		/// </summary>
		public int v
        {
			get
            {
				return getValue();
			}
			set
            {
				setValue(value);
			}
		}

		/// <summary>
		/// Checks mEncryptInt and mHash against each other using mRandom; the stored value is not
		/// changed.
		/// </summary>
		public bool verify()
        {
			return Welvabex_EntryptInt_verify(mEncryptInt, mRandom, mHash);
		}
		
		private int getValue()
        {
			int value = 0;
			Welvabex_EntryptInt_decryptValue(mEncryptInt, mRandom, mHash, ref value);
			return value;
		}
		
		private void setValue(int value)
        {
			Welvabex_EntryptInt_encryptValue(value, mRandom, ref mEncryptInt, ref mHash);
		}
		
		public static implicit operator EntryptInt(int value)
        {
			return new EntryptInt (value);
		}

		public static implicit operator int(EntryptInt value)
        {
			return value.v;
		}
		
		/// <summary>
		/// The operand is a copy of the struct. It is re-encoded with its existing mRandom and
		/// returned, and C# then assigns the result back to the variable for both x++ and ++x.
		/// </summary>
		public static EntryptInt operator ++(EntryptInt input)
        {
			input.setValue (input.v + 1);
			return input;
		}

		public static EntryptInt operator --(EntryptInt input)
        {
			input.setValue (input.v - 1);
			return input;
		}

		/// <summary>
		/// Decodes both sides, adds them as plain ints and encodes the sum into a new instance with
		/// a fresh mRandom; for example, 7 + 5 gives a new EntryptInt holding 12.
		/// </summary>
		public static EntryptInt operator + (EntryptInt a, EntryptInt b)
        {
			return new EntryptInt (a.v + b.v);
		}

		public static EntryptInt operator - (EntryptInt a, EntryptInt b)
        {
			return new EntryptInt (a.v - b.v);
		}

		public static EntryptInt operator * (EntryptInt a, EntryptInt b)
        {
			return new EntryptInt (a.v * b.v);
		}

		/// <summary>
		/// Integer division truncates toward zero, so 7 / 2 gives 3; a zero divisor throws
		/// DivideByZeroException before any new instance is made.
		/// </summary>
		public static EntryptInt operator / (EntryptInt a, EntryptInt b)
        {
			return new EntryptInt (a.v / b.v);
		}
		
		public static EntryptInt operator + (EntryptInt a, int b)
        {
			return new EntryptInt (a.v + b);
		}

		public static EntryptInt operator - (EntryptInt a, int b)
        {
			return new EntryptInt (a.v - b);
		}

		public static EntryptInt operator * (EntryptInt a, int b)
        {
			return new EntryptInt (a.v * b);
		}

		public static EntryptInt operator / (EntryptInt a, int b)
        {
			return new EntryptInt (a.v / b);
		}
		
		public static EntryptInt operator + (int a, EntryptInt b)
        {
			return new EntryptInt (a + b.v);
		}

		public static EntryptInt operator - (int a, EntryptInt b)
        {
			return new EntryptInt (a - b.v);
		}

		public static EntryptInt operator * (int a, EntryptInt b)
        {
			return new EntryptInt (a * b.v);
		}

		public static EntryptInt operator / (int a, EntryptInt b)
        {
			return new EntryptInt (a / b.v);
		}
		
		/// <summary>
		/// Returns a plain int, not an EntryptInt: 10 * 0.25f is 2.5f, and the cast truncates that
		/// to 2.
		/// </summary>
		public static int operator * (EntryptInt a, float b)
        {
			return (int)((float)a.v * b);
		}
		
		/// <summary>
		/// Each comparison decodes both sides anew and compares the plain values.
		/// </summary>
		public static bool operator < (EntryptInt a, EntryptInt b)
        {
			return a.v < b.v;
		}

		public static bool operator <= (EntryptInt a, EntryptInt b)
        {
			return a.v <= b.v;
		}

		public static bool operator > (EntryptInt a, EntryptInt b)
        {
			return a.v > b.v;
		}

		public static bool operator >= (EntryptInt a, EntryptInt b)
        {
			return a.v >= b.v;
		}

		public static bool operator < (EntryptInt a, int b)
        {
			return a.v < b;
		}

		public static bool operator <= (EntryptInt a, int b)
        {
			return a.v <= b;
		}
		
		public static bool operator > (EntryptInt a, int b)
        {
			return a.v > b;
		}
		
		public static bool operator >= (EntryptInt a, int b)
        {
			return a.v >= b;
		}

		/// <summary>
		/// Equality compares decoded values only, so two instances with different mRandom and
		/// encodings but the same value are equal; GetHashCode follows the same value.
		/// </summary>
		public override bool Equals(Object o)
        {
			if(o is EntryptInt) {
				return v == ((EntryptInt)o).v;
			}
			return false;
		}

		public bool Equals(EntryptInt b)
        {
			return (b == null) ? false : (v == b.v);
		}

		public override int GetHashCode()
        {
			return v.GetHashCode();
		}
		
		/// <summary>
		/// Formats the decoded value, never the encoded field.
		/// </summary>
		public override string ToString()
        {
			return v.ToString();
		}
	
		public string ToString(string format)
        {
			return v.ToString(format);
		}
	}
}// WelvaBex
