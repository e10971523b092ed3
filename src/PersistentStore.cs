/*
 * Keeps a typed key-value map of strings, ints, floats and bools for each store id and persists it
 * as one base64 PlayerPrefs string. GetInstance caches one store per id, and creating it runs
 * Load; callers then Get and Set in memory and call Save to write. Save lays out a 16-byte MD5 of
 * everything after it, the two magic bytes, an entry count and the entries, then chains an XOR
 * over the whole buffer. Load undoes the XOR and checks the hash and magic bytes before decoding;
 * a failed check logs an error and leaves the map empty.
 */
using System;
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Security.Cryptography;

internal class PersistentStore : MonoBehaviour
{
	private enum StoreValueType : byte
	{
		String = 1,
		Integer = 2,
		Float = 3,
		Bool = 4
	}
	
	private string _storeId;
	
	private Dictionary<string, object> _values = new Dictionary<string, object>();
    /// <summary>
    /// Load leaves this flag untouched, so values set before a reload still count as unsaved even
    /// though Load discarded them.
    /// </summary>
    private bool _isDirty;
	
	/// <summary>
	/// Created on first use by Save or Load and reused for every later hash.
	/// </summary>
	private MD5CryptoServiceProvider crypto = null;
	
	/// <summary>
	/// Combined with each byte by its position modulo the key's length of eight in both Scramble
	/// and Unscramble.
	/// </summary>
	private static readonly byte[] ScrambleKey = { 0, 0, 0, 0, 0, 0, 0, 0 };
	/// <summary>
	/// Written right after the hash; Load rejects a buffer whose bytes at that position differ.
	/// </summary>
	private static readonly byte[] MagicBytes = { (byte)'T', (byte)'f' };
	/// <summary>
	/// Static, so one store object per id lasts for the whole process and is shared by every caller
	/// of GetInstance.
	/// </summary>
	private static Dictionary<string, PersistentStore> _cachedStores = new Dictionary<string, PersistentStore>();
	
	public static PersistentStore GetInstance(string pId)
	{
		PersistentStore lStore;
		if (!_cachedStores.TryGetValue(pId, out lStore))
		{
			lStore = new PersistentStore(pId);
			_cachedStores.Add(pId, lStore);
		}
		
		return lStore;
	}
	
	private PersistentStore(string pStoreId)
	{
		_storeId = pStoreId;
		Load();
	}
	
	/// <summary>
	/// The store id is appended to a fixed prefix, so each id is kept under its own PlayerPrefs
	/// entry.
	/// </summary>
	private string PlayerPrefsKey
	{
		get
		{
			return "com.quaravel.shibshibwar." + _storeId;
		}
	}
	
    /// <summary>
    /// Writes nothing unless a Set or Clear has happened since the last save.
    /// </summary>
    public void Save()
    {
        if (!_isDirty)
        {
            return;
        }
        _isDirty = false;

        if (crypto == null)
			crypto = new MD5CryptoServiceProvider ();

        using (MemoryStream lStream = new MemoryStream())
        {
            using (BinaryWriter lWriter = new BinaryWriter(lStream))
            {
                // Write to a buffer with the first 16 bytes left empty for the md5 sum
                lWriter.Seek(16, SeekOrigin.Begin);
				lWriter.Write(MagicBytes);
                // SaveTo appends the count and entries, and Length then covers everything written,
                // while GetBuffer may return a longer array; that is why the hash range ends at
                // Length rather than the buffer's end.
                SaveTo(lWriter);

                // Calculate the md5 sum of the data
                byte[] lHash = crypto.ComputeHash(lStream.GetBuffer(), 16, (int) lStream.Length - 16);

				// Rewinds and overwrites the 16 zero bytes left by the earlier Seek with the hash.
				lStream.Seek(0, SeekOrigin.Begin);
                lWriter.Write(lHash);
            }

            // Scramble the data so that it cannot be tampered
            byte[] lBuffer = lStream.ToArray();
            // Runs after the hash is in place, so the hash is scrambled too and Load must
            // unscramble before reading it.
            Scramble(lBuffer);

            // Insert the data into the game's persistent storage
            SaveToNativeStorage(PlayerPrefsKey, lBuffer);
        }
    }
	
	public void Load()
	{
		if (crypto == null)
			crypto = new MD5CryptoServiceProvider ();
		// Cleared first, so every early return below leaves the store empty rather than holding
		// stale values.
		_values.Clear();

        // Retrieve the data from the game's persistent storage
        byte[] lBuffer = LoadFromNativeStorage(PlayerPrefsKey);
        // A missing entry or an empty string counts as a fresh store and logs nothing.
        if (lBuffer == null)
        {
            return;
        }

		// 22 is the smallest valid layout: 16 hash bytes, 2 magic bytes and the 4-byte count of an
		// empty store.
		if (lBuffer.Length < 22)
		{
			UnityEngine.Debug.LogError("Stream too short: Pstore " + _storeId + " is corrupted");
			return;
		}

        // "Unscramble" the byte array that was obfuscated in Save()
        Unscramble(lBuffer);

        using (MemoryStream lStream = new MemoryStream(lBuffer))
        {
            using (BinaryReader lReader = new BinaryReader(lStream))
            {
                // Generate the md5 sum of the data and check for tampering
                byte[] lExpectedHash = lReader.ReadBytes(16);
                // Hashes from byte 16 to the end, the same range Save hashed, which starts with
                // the magic bytes.
                byte[] lActualHash = crypto.ComputeHash(lBuffer, 16, (int) lStream.Length - 16);
                if (!ArrayEquals(lExpectedHash, lActualHash))
                {
                    UnityEngine.Debug.LogError("MD5 mismatch: Pstore " + _storeId + " is corrupted");
                    return;
                }
				
				byte[] lMagicBytes = lReader.ReadBytes(MagicBytes.Length);
				if (!ArrayEquals(lMagicBytes, MagicBytes))
				{
                    UnityEngine.Debug.LogError("Magic byte mismatch: Pstore " + _storeId + " is corrupted");
					return;
				}
				
				LoadFrom(lReader);
			}
		}
	}
	
    /// <summary>
    /// Each entry is the key as a length-prefixed string, one type tag byte, then the value; the
    /// count written first tells LoadFrom how many entries follow.
    /// </summary>
    private void SaveTo(BinaryWriter pWriter)
    {
        // Write all of the data
        pWriter.Write(_values.Count);
        foreach (KeyValuePair<string, object> it in _values)
        {
            pWriter.Write(it.Key);
            if (it.Value is string)
            {
                pWriter.Write((byte) StoreValueType.String);
                pWriter.Write((string) it.Value);
            }
            else if (it.Value is int)
            {
                pWriter.Write((byte) StoreValueType.Integer);
                pWriter.Write((int) it.Value);
            }
            else if (it.Value is float)
            {
                pWriter.Write((byte) StoreValueType.Float);
                pWriter.Write((float) it.Value);
            }
            else if (it.Value is bool)
            {
                pWriter.Write((byte) StoreValueType.Bool);
                pWriter.Write((bool) it.Value);
            }
        }
    }
	
	private void LoadFrom(BinaryReader pReader)
	{
		int lCount = pReader.ReadInt32();
		while (lCount-- > 0)
		{
			string lKey = pReader.ReadString();
            object lValue = null;
			
            // A tag outside the four known values reads nothing more for that entry and stores
            // null.
            StoreValueType lType = (StoreValueType) pReader.ReadByte();
			if (lType == StoreValueType.String)
            {
                lValue = pReader.ReadString();
            }
			else if (lType == StoreValueType.Integer)
            {
                lValue = pReader.ReadInt32();
            }
			else if (lType == StoreValueType.Float)
            {
                lValue = pReader.ReadSingle();
            }
			else if (lType == StoreValueType.Bool)
            {
                lValue = pReader.ReadBoolean();
            }

            // Add throws on a repeated key; keys written by SaveTo come from a dictionary and so
            // are distinct.
            _values.Add(lKey, lValue);
		}
	}
	
	private void Scramble(byte[] pData)
	{
		// Byte 0 is keyed by the buffer length: a 300-byte buffer gives 300 & 255 = 44, so the
		// same content at another length scrambles differently.
		pData[0] ^= (byte) (((uint) pData.Length & 255) ^ ScrambleKey[0]);
		for (int i = 1; i < pData.Length; i++)
		{
			// Each byte is XORed with the already scrambled byte before it, so a change early in
			// the buffer alters every later byte.
			pData[i] ^= (byte) (pData[i - 1] ^ ScrambleKey[i % ScrambleKey.Length]);
		}
	}
	
	private void Unscramble(byte[] pData)
	{
		// Walks backwards so that pData[i - 1] is still the scrambled byte Scramble used for index
		// i; walking forwards would read bytes already restored.
		for (int i = pData.Length - 1; i >= 1; i--)
		{
			pData[i] ^= (byte) (pData[i - 1] ^ ScrambleKey[i % ScrambleKey.Length]);
		}
		// Byte 0 is restored last because every other step reads its scrambled value.
		pData[0] ^= (byte) (((uint) pData.Length & 255) ^ ScrambleKey[0]);
	}
	
	public void Clear()
	{
		_values.Clear();
		_isDirty = true;
	}
	
	public object Get(string pKey)
	{
		object lValue;
		_values.TryGetValue(pKey, out lValue);
		return lValue;
	}
	
	/// <summary>
	/// A missing key or a value of another type gives the default: an empty string here, 0 or false
	/// in the getters below.
	/// </summary>
	public string GetString(string pKey)
	{
		object lValue = Get(pKey);
		return lValue is string ? (string) lValue : string.Empty;
	}
	
	public int GetInt(string pKey)
	{
		object lValue = Get(pKey);
		return lValue is int ? (int) lValue : 0;
	}
	
	public float GetFloat(string pKey)
	{
		object lValue = Get(pKey);
		return lValue is float ? (float) lValue : 0;
	}
	
	public bool GetBool(string pKey)
	{
		object lValue = Get(pKey);
		return lValue is bool ? (bool) lValue : false;
	}
	
	/// <summary>
	/// Replaces a value of any type under the key, so GetInt on a key last set as a string returns
	/// 0.
	/// </summary>
	public void Set(string pKey, string pValue)
	{
		_values[pKey] = pValue;
		_isDirty = true;
	}
	
	public void Set(string pKey, int pValue)
	{
		_values[pKey] = pValue;
		_isDirty = true;
	}
	
	public void Set(string pKey, float pValue)
	{
		_values[pKey] = pValue;
		_isDirty = true;
	}
	
	public void Set(string pKey, bool pValue)
	{
		_values[pKey] = pValue;
		_isDirty = true;
	}
	
	/// <summary>
	/// Returns the live key collection, so calling Set or Clear while enumerating it makes the
	/// enumeration throw.
	/// </summary>
	public IEnumerable<string> Keys
	{
		get
		{
			return _values.Keys;
		}
	}
	
	private static byte[] LoadFromNativeStorage(string pKey)
	{
        if (PlayerPrefs.HasKey(pKey))
        {
            string lString = PlayerPrefs.GetString(pKey);
            if (!string.IsNullOrEmpty(lString))
            {
                // Text that is not valid base64 makes Convert throw rather than return null.
                return Convert.FromBase64String(lString);
            }
        }

        return null;
	}
	
	private static void SaveToNativeStorage(string pKey, byte[] pData)
	{
        // PlayerPrefs.Save writes to disk now instead of waiting for the application to quit.
        PlayerPrefs.SetString(pKey, Convert.ToBase64String(pData, 0, pData.Length));
		PlayerPrefs.Save();
	}

	public static bool ArrayEquals(byte[] pLeft, byte[] pRight)
	{
		if (pLeft.Length != pRight.Length)
			return false;
		
		for (int i=0;i<pLeft.Length;i++)
		{
			if (pLeft[i] != pRight[i])
				return false;
		}
		return true;
	}
}
