/*
 * Stores game data as encrypted strings, each under a named key, both in Unity PlayerPrefs and in
 * a text file named after that key under the platform data path. The DataManager constructor
 * builds one nested DataHandler per key, and the class exposes load and save pairs for them. The
 * game-slot methods send each call to the Story handler or the Eldtl handler, depending on
 * GameControl's current GameMode. On save a handler encrypts and writes both stores. On load it
 * reads PlayerPrefs first, falls back to the file, then decrypts.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

public class DataManager {
    /// <summary>
    /// This is the slot number that indexed handlers read on every call through their parameterless
    /// methods, not once at construction. It starts at -1.
    /// </summary>
    private int _data_ident;
    private DataHandler _born_handler;
    private DataHandler _story_handler;
    private DataHandler _elsmp_handler;
    private DataHandler _eldtl_handler;
    private DataHandler _achiev_handler;
    private DataHandler _legend_handler;
    private DataHandler _onfile_handler;

    public DataManager() {
        _data_ident = -1;

        // The path is joined directly to the key and the extension. It must therefore already end
        // with a directory separator.
        string data_path = PlatformTool.DataPath;
        _born_handler = new DataHandler(false, "Born", data_path, this);
        _story_handler = new DataHandler(false, "Story", data_path, this);
        // Elsmp and Eldtl are the two indexed handlers. With a _data_ident of 2, Eldtl would use
        // key "Eldtl2" and file "Eldtl2.txt".
        _elsmp_handler = new DataHandler(true, "Elsmp", data_path, this);
        _eldtl_handler = new DataHandler(true, "Eldtl", data_path, this);
        _achiev_handler = new DataHandler(false, "Achiev", data_path, this);
        _legend_handler = new DataHandler(false, "Legend", data_path, this);
        _onfile_handler = new DataHandler(false, "Onfile", data_path, this);
    }

    /// <summary>
    /// Only Story and Endless modes have a slot, so any other mode reports no save. Check looks at
    /// PlayerPrefs only, so a file with no matching PlayerPrefs entry reads as absent here even
    /// though LoadGame would still find it.
    /// </summary>
    public bool CheckGame() {
        switch (GameControl.Instance.GameMode) {
            case GameMode.Story: return _story_handler.Check();
            case GameMode.Endless: return _eldtl_handler.Check();
            default: return false;
        }
    }

    /// <summary>
    /// Any other mode deletes nothing.
    /// </summary>
    public void DeleteGame() {
        switch (GameControl.Instance.GameMode) {
            case GameMode.Story: _story_handler.Delete(); break;
            case GameMode.Endless: _eldtl_handler.Delete(); break;
        }
    }

    /// <summary>
    /// Returns null for any other mode, and also when neither store holds the slot.
    /// </summary>
    public string LoadGame() {
        switch (GameControl.Instance.GameMode) {
            case GameMode.Story: return _story_handler.Load();
            case GameMode.Endless: return _eldtl_handler.Load();
            default: return null;
        }
    }

    /// <summary>
    /// A save in any other mode is dropped without notice.
    /// </summary>
    public void SaveGame(string data) {
        switch (GameControl.Instance.GameMode) {
            case GameMode.Story: _story_handler.Save(data); break;
            case GameMode.Endless: _eldtl_handler.Save(data); break;
        }
    }

    public string LoadBorn() {
        return _born_handler.Load();
    }

    public void SaveBorn(string data) {
        _born_handler.Save(data);
    }

    public string LoadAchiev() {
        return _achiev_handler.Load();
    }

    public void SaveAchiev(string data) {
        _achiev_handler.Save(data);
    }

    public string LoadLegend() {
        return _legend_handler.Load();
    }

    public void SaveLegend(string data) {
        _legend_handler.Save(data);
    }

    public string LoadOnfile() {
        return _onfile_handler.Load();
    }

    public void SaveOnfile(string data) {
        _onfile_handler.Save(data);
    }

    /// <summary>
    /// Owns one storage key. It works out the key, optionally with the manager's slot appended, and
    /// maps Check, Delete, Load and Save onto PlayerPrefs plus a .txt file of the same name. Each
    /// parameterless overload picks the index (the slot, or 0) and forwards it to the int overload.
    /// Non-indexed handlers ignore the index.
    /// </summary>
    private class DataHandler {
        private bool _index_flag;
        private string _data_key;
        private string _data_path;
        private DataManager _manager;

        public DataHandler(bool index_flag, string data_key, string data_path, DataManager manager) {
            _manager = manager;
            _data_key = data_key;
            _data_path = data_path;
            _index_flag = index_flag;
        }

        public bool Check() {
            if (_index_flag) {
                return Check(_manager._data_ident);
            } else {
                return Check(0);
            }
        }

        /// <summary>
        /// The same key rule is repeated in every int overload and must stay identical in all four.
        /// Otherwise a save would land under a key that Load and Delete never look at.
        /// </summary>
        public bool Check(int index) {
            string data_key;
            if (_index_flag) {
                data_key = _data_key + index;
            } else {
                data_key = _data_key;
            }
            return PlayerPrefs.HasKey(data_key);
        }

        public void Delete() {
            if (_index_flag) {
                Delete(_manager._data_ident);
            } else {
                Delete(0);
            }
        }

        /// <summary>
        /// Removes the PlayerPrefs entry and flushes PlayerPrefs, then deletes the file.
        /// File.Delete does nothing when the file does not exist.
        /// </summary>
        public void Delete(int index) {
            string data_key;
            if (_index_flag) {
                data_key = _data_key + index;
            } else {
                data_key = _data_key;
            }
            PlayerPrefs.DeleteKey(data_key);
            PlayerPrefs.Save();
            File.Delete(_data_path + data_key + ".txt");
        }

        public string Load() {
            if (_index_flag) {
                return Load(_manager._data_ident);
            } else {
                return Load(0);
            }
        }

        public string Load(int index) {
            string data_key;
            if (_index_flag) {
                data_key = _data_key + index;
            } else {
                data_key = _data_key;
            }
            string data = null;
            // The PlayerPrefs entry wins when it exists; the file is read only as a fallback.
            if (PlayerPrefs.HasKey(data_key)) {
                data = PlayerPrefs.GetString(data_key);
            } else {
                string data_path = _data_path + data_key + ".txt";
                if (File.Exists(data_path)) {
                    StreamReader reader = File.OpenText(data_path);
                    data = reader.ReadToEnd();
                    reader.Close();
                }
            }

            // Neither store had the key, so null is returned without attempting decryption.
            if (data == null) {
                return null;
            }

            // The stored text is Base64 ciphertext. If it is not valid Base64 or fails the padding
            // check, the exception reaches the caller.
            data = RijndaelDecrypt(data, "PLACEHOLDER_KEY_0123456789ABCDEF");
            return data;
        }

        public void Save(string data) {
            if (_index_flag) {
                Save(_manager._data_ident, data);
            } else {
                Save(0, data);
            }
        }

        public void Save(int index, string data) {
            string data_key;
            if (_index_flag) {
                data_key = _data_key + index;
            } else {
                data_key = _data_key;
            }

            // The same ciphertext goes to both stores, so Load can read either one.
            data = RijndaelEncrypt(data, "PLACEHOLDER_KEY_0123456789ABCDEF");
            PlayerPrefs.SetString(data_key, data);
            PlayerPrefs.Save();

            // File.CreateText overwrites any existing file for this key.
            string data_path = _data_path + data_key + ".txt";
            StreamWriter writer = File.CreateText(data_path);
            writer.Write(data);
            writer.Flush();
            writer.Close();
            writer.Dispose();
        }

        /// <summary>
        /// Uses Rijndael in ECB mode with PKCS7 padding, keyed with the UTF-8 bytes of the given
        /// string, and returns Base64 so the result can be stored as text. ECB uses no IV, which is
        /// why none is set or stored.
        /// </summary>
        private string RijndaelEncrypt(string data, string key) {
            byte[] key_array = Encoding.UTF8.GetBytes(key);
            byte[] data_array = Encoding.UTF8.GetBytes(data);
            RijndaelManaged manager = new RijndaelManaged();
            manager.Key = key_array;
            manager.Mode = CipherMode.ECB;
            manager.Padding = PaddingMode.PKCS7;
            ICryptoTransform encrypto = manager.CreateEncryptor();
            byte[] cipher_array = encrypto.TransformFinalBlock(data_array, 0, data_array.Length);
            return Convert.ToBase64String(cipher_array, 0, cipher_array.Length);
        }

        /// <summary>
        /// Reverses RijndaelEncrypt: it Base64-decodes the text, decrypts with the same mode,
        /// padding and key, and reads the bytes back as UTF-8.
        /// </summary>
        private string RijndaelDecrypt(string data, string key) {
            byte[] key_array = Encoding.UTF8.GetBytes(key);
            byte[] data_array = Convert.FromBase64String(data);
            RijndaelManaged manager = new RijndaelManaged();
            manager.Key = key_array;
            manager.Mode = CipherMode.ECB;
            manager.Padding = PaddingMode.PKCS7;
            ICryptoTransform encrypto = manager.CreateDecryptor();
            return Encoding.UTF8.GetString(encrypto.TransformFinalBlock(data_array, 0, data_array.Length));
        }
    }
}
