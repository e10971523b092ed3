/*
 * Keeps a per-id table of string, int, float and bool values in PlayerPrefs, one cached store
 * object per id. Save writes a 16-byte MD5 of the payload, two magic bytes, a count and typed
 * entries, then scrambles the bytes and stores them as Base64. Load reverses these steps and
 * accepts the data only if the hash and the magic bytes match; otherwise it logs an error and
 * leaves the store empty. Set and Clear change only memory and mark the store dirty, so a caller
 * must call Save to persist.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

namespace BrariZa
{
	internal class PersistentStore : MonoBehaviour {
		
		private string _storeId;
		private bool _isDirty;
		/// <summary>
		/// Created on first use by either Save or Load.
		/// </summary>
		private MD5CryptoServiceProvider crypto;
		
		private Dictionary<string, object> _values = new Dictionary<string, object>();
		
		/// <summary>
		/// Tag byte written before each value so LoadFrom knows which reader call to make.
		/// </summary>
		private enum StoreValueType : byte {
			String		= 0x01,
			Integer		= 0x02,
			Float		= 0x03,
			Bool		= 0x04
		}
		
		private static readonly byte[] ScrambleKey = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
		/// <summary>
		/// Written right after the hash; Load rejects the data if these differ.
		/// </summary>
		private static readonly byte[] MagicBytes = new byte[] { (byte)'T', (byte)'f' };
		
		/// <summary>
		/// One store per id for the process, shared by every caller of GetInstance.
		/// </summary>
		private static Dictionary<string, PersistentStore> _cachedStores = new Dictionary<string, PersistentStore>();
		
		private PersistentStore(string pStoreId) {
			_storeId = pStoreId;
			Load ();
		}
		
		private string PlayerPrefsKey {
			get {
				return "com.quaravel.shibshibwar." + _storeId;
			}
		}
		
		/// <summary>
		/// The first request for an id loads it from PlayerPrefs; later requests return the same
		/// object without reloading.
		/// </summary>
		public static PersistentStore GetInstance(string pId) {
			PersistentStore store;
			if (!_cachedStores.TryGetValue(pId, out store)) {
				store = new PersistentStore(pId);
				_cachedStores.Add(pId, store);
			}
			return store;
		}
		
		public void Save() {
			// Writes nothing unless a Set or Clear has happened since the last save.
			if (!_isDirty) {
				return;
			}
			
			_isDirty = false;
			
			if (crypto == null) {
				crypto = new MD5CryptoServiceProvider();
			}
			
			using (MemoryStream stream = new MemoryStream())
			{
				using (var bw = new BinaryWriter(stream))
				{
					// Leaves the first 16 bytes empty for the hash, which is only known once the
					// payload is written.
					bw.Seek (16, SeekOrigin.Begin);
					bw.Write (MagicBytes);
					SaveTo (bw);

					// GetBuffer can be longer than the written data, so the range is bounded by
					// Length; it covers bytes 16 to the end.
					byte[] hash = crypto.ComputeHash (stream.GetBuffer (), 16, (int)stream.Length - 16);
					stream.Seek (0, SeekOrigin.Begin);
					// Overwrites the 16 placeholder bytes with the hash.
					bw.Write (hash);
				}

				byte[] storeData = stream.ToArray ();
				Scramble (storeData);
				SaveToNativeStorage (PlayerPrefsKey, storeData);
			}
		}
		
		public void Load() {
			if (crypto == null) {
				crypto = new MD5CryptoServiceProvider();
			}
			
			// Cleared first, so a missing or rejected store leaves no stale values.
			_values.Clear();
			
			byte[] storeData = LoadFromNativeStorage(PlayerPrefsKey);
			if (storeData != null) {
				// 22 is the smallest valid store: 16 hash, 2 magic and 4 count bytes.
				if (storeData.Length < 22) {
					Debug.LogError("Stream too short: Pstore " + _storeId + " is corrupted");
				} else {
					Unscramble (storeData);
					using (MemoryStream stream = new MemoryStream(storeData))
					{
						using (var br = new BinaryReader(stream))
						{
							byte[] foundHash = br.ReadBytes(16);
							// Same range Save hashed, taken after unscrambling.
							byte[] hash = crypto.ComputeHash(storeData, 16, (int)stream.Length - 16);
							if (!ArrayEquals(foundHash, hash)) {
								Debug.LogError("MD5 mismatch: Pstore " + _storeId + " is corrupted");
							} else {
								byte[] foundMagicBytes = br.ReadBytes(MagicBytes.Length);
								if (!ArrayEquals(foundMagicBytes, MagicBytes)) {
									Debug.LogError("Magic byte mismatch: Pstore " + _storeId + " is corrupted");
								} else {
									LoadFrom (br);
								}
							}
						}
					}
				}
			}
		}
		
		private void SaveTo(BinaryWriter pWriter) {
			// Per entry: length-prefixed key, type byte, then the value in the matching
			// BinaryWriter form.
			pWriter.Write(_values.Count);
			
			foreach (KeyValuePair<string, object> kvp in _values) {
				pWriter.Write(kvp.Key);
				if (kvp.Value is string) {
					pWriter.Write((byte)StoreValueType.String);
					pWriter.Write((string)kvp.Value);
				} else if (kvp.Value is int) {
					pWriter.Write((byte)StoreValueType.Integer);
					pWriter.Write((int)kvp.Value);
				} else if (kvp.Value is float) {
					pWriter.Write((byte)StoreValueType.Float);
					pWriter.Write((float)kvp.Value);
				} else if (kvp.Value is bool) {
					pWriter.Write((byte)StoreValueType.Bool);
					pWriter.Write((bool)kvp.Value);
				}
			}
		}

		private void LoadFrom(BinaryReader pReader) {
			int numValues = pReader.ReadInt32();
			while (numValues-- > 0) {
				string key = pReader.ReadString();
				object val = null;
				// A type byte outside the enum gives a null value; a repeated key throws from Add.
				StoreValueType valueType = (StoreValueType)pReader.ReadByte();
				if (valueType == StoreValueType.String) {
					val = pReader.ReadString();
				} else if (valueType == StoreValueType.Integer) {
					val = pReader.ReadInt32();
				} else if (valueType == StoreValueType.Float) {
					val = pReader.ReadSingle();
				} else if (valueType == StoreValueType.Bool) {
					val = pReader.ReadBoolean();
				}
				_values.Add(key, val);
			}
		}

		//NOT A VALID CRYPTOGRAPHIC ROUTINE - ONLY INTENDED TO DETER RAMPANT TAMPERING
		private void Scramble(byte[] pData) {
			// Byte 0 is XORed with the low byte of the length (44 for a 300-byte buffer) and key
			// byte 0; each later byte is XORed with the already scrambled byte before it.
			pData [0] ^= (byte)((pData.Length & 0xff) ^ ScrambleKey [0]);
			for (int i = 1; i < pData.Length; ++i) {
				pData [i] ^= (byte)(pData [i - 1] ^ ScrambleKey [i % ScrambleKey.Length]);
			}
		}

		//NOT A VALID CRYPTOGRAPHIC ROUTINE - ONLY INTENDED TO DETER RAMPANT TAMPERING
		private void Unscramble(byte[] pData) {
			// Runs from the end backwards so each step still sees the scrambled previous byte; a
			// forward pass would not invert Scramble.
			for (int i = pData.Length - 1; i >= 1; --i) {
				pData [i] ^= (byte)(pData [i - 1] ^ ScrambleKey [i % ScrambleKey.Length]);
			}
			pData [0] ^= (byte)((pData.Length & 0xff) ^ ScrambleKey [0]);
		}

		public void Clear() {
			_values.Clear();
			_isDirty = true;
		}

		public object Get(string pKey) {
			object value;
			// A missing key leaves value null.
			_values.TryGetValue(pKey, out value);
			return value;
		}

		public string GetString(string pKey) {
			object value = Get(pKey);
			if (value is string) {
				return (string)value;
			} else {
				// A missing key or a value of another type gives the default.
				return string.Empty;
			}
		}

		public int GetInt(string pKey) {
			object value = Get(pKey);
			if (value is int) {
				return (int)value;
			} else {
				return 0;
			}
		}

		public float GetFloat(string pKey) {
			object value = Get(pKey);
			if (value is float) {
				return (float)value;
			} else {
				return 0.0f;
			}
		}

		public bool GetBool(string pKey) {
			object value = Get(pKey);
			if (value is bool) {
				return (bool)value;
			} else {
				return false;
			}
		}
		
		public void Set(string pKey, string pValue) {
			// Marks the store dirty even when the value is unchanged.
			_values[pKey] = pValue;
			_isDirty = true;
		}

		public void Set(string pKey, int pValue) {
			_values[pKey] = pValue;
			_isDirty = true;
		}

		public void Set(string pKey, float pValue) {
			_values[pKey] = pValue;
			_isDirty = true;
		}

		public void Set(string pKey, bool pValue) {
			_values[pKey] = pValue;
			_isDirty = true;
		}
		
		public IEnumerable<string> Keys {
			get { return _values.Keys; }
		}
	
		private static byte[] LoadFromNativeStorage(string pKey) {

			// PlayerPrefs holds only strings, so the bytes are kept as Base64; a missing or empty
			// entry gives null.
			if (PlayerPrefs.HasKey (pKey)) {
				string base64str = PlayerPrefs.GetString(pKey);
				if (!string.IsNullOrEmpty(base64str)) {
					return Convert.FromBase64String(base64str);
				}
			}
			
			return null;
		}

		private static void SaveToNativeStorage(string pKey, byte[] pData) {
			PlayerPrefs.SetString (pKey, Convert.ToBase64String (pData, 0, pData.Length));
			PlayerPrefs.Save ();
		}

		public static bool ArrayEquals(byte[] pLeft, byte[] pRight) {
			// Arrays of different length are never equal.
			if (pLeft.Length != pRight.Length) {
				return false;
			}
			
			for (int i = 0; i < pLeft.Length; ++i) {
				if (pLeft [i] != pRight [i]) {
					return false;
				}
			}
			
			return true;
		}
	}
}
