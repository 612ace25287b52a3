/*
 * Checks unlock codes for purchases offline. AddData builds a device-bound key for each item and
 * restores paid status if the code saved under its save key matches. The key is digits drawn from
 * the device unique identifier, then mapped letters, up to a configured length, followed by the
 * item's pay key. Encode interleaves the key with a secret, AES-encrypts it in ECB mode,
 * Base64-encodes the result and returns the MD5 hex of that text. Pay accepts a code equal to
 * Encode of the item's PayKey and saves it in PlayerPrefs. Init must run before AddData, because
 * the length and strings are zero or empty until then.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;

using UnityEngine;

// 代码控制器
public class CodeControl : PayControl
{
    // 成员变量
    private int _random_size;
    private string _secret_key;
    private string _encrypt_str;
    /// <summary>
    /// Maps each lowercase letter to one digit so that non-digit identifier characters can still
    /// extend the key; characters not in the map are skipped.
    /// </summary>
    private static Dictionary<string, string> CharToInt = new Dictionary<string, string>
    {
        { "q", "0" }, { "w", "1" }, { "e", "2" }, { "r", "3" }, { "t", "4" },
        { "y", "5" }, { "u", "6" }, { "i", "7" }, { "o", "8" }, { "p", "9" },
        { "a", "0" }, { "s", "1" }, { "d", "2" }, { "f", "3" }, { "g", "4" },
        { "h", "5" }, { "j", "6" }, { "k", "7" }, { "l", "8" }, { "z", "9" },
        { "x", "0" }, { "c", "1" }, { "v", "2" }, { "b", "3" }, { "n", "4" },
        { "m", "5" }
    };

    // 生命周期
    private void Awake()
    {
        _random_size = 0;
        _secret_key = string.Empty;
        _encrypt_str = string.Empty;
    }

    // 初始化
    public void Init(int random_size, string secret_key, string encrypt_str)
    {
        Init();
        _random_size = random_size;
        _secret_key = secret_key;
        _encrypt_str = encrypt_str;
    }

    // 支付
    public void Pay(int id, string code)
    {
        // par
        PayData par = GetData(id);
        if (par == null)
        {
            DoCallback(id, PayResult.PayError);
            return;
        }

        // check
        bool flag = code == Encode(par.PayKey);
        if (flag)
        {
            // Only a matching code is saved, and AddData later compares this stored string with
            // the hex it derives for the device again.
            PlayerPrefs.SetString(par.SaveKey, code);
            PlayerPrefs.Save();
            par.IsPay = true;
            DoCallback(id, PayResult.Success);
        }
        else
        {
            DoCallback(id, PayResult.PayError);
        }
    }

    // 添加数据
    public override void AddData(int id, string save_key, string pay_key)
    {
        string rand_key = BuildKey(pay_key);
        // Paid status comes back only when the stored string equals the hex that Encode gives for
        // this device's key.
        bool flag = PlayerPrefs.GetString(save_key) == Encode(rand_key);
        PayData par = new PayData(id, flag, save_key, rand_key);
        _data_dict[par.ID] = par;
    }

    // 构建随机码
    private string BuildKey(string pay_key)
    {
        int k;
        string c;
        StringBuilder builder = new StringBuilder();

        // rand_size
        int rand_size = _random_size - pay_key.Length;
        string device_md5 = SystemInfo.deviceUniqueIdentifier.ToLower();
        List<string> p_list = new List<string>();
        List<string> n_list = new List<string>();
        // Splits the identifier into decimal digits and other characters, keeping the original
        // order of each.
        for (int i = 0; i < device_md5.Length; i++)
        {
            c = device_md5[i].ToString();
            if (Int32.TryParse(c, out k))
            {
                n_list.Add(c);
            }
            else
            {
                p_list.Add(c);
            }
        }
        for (int i = 0; i < n_list.Count; i++)
        {
            builder.Append(n_list[i]);
            if (builder.Length >= rand_size)
            {
                builder.Append(pay_key);
                return builder.ToString();
            }
        }
        // Letters are used only after every digit has been taken.
        for (int i = 0; i < p_list.Count; i++)
        {
            c = p_list[i];
            if (CharToInt.ContainsKey(c))
            {
                builder.Append(CharToInt[c]);
                if (builder.Length >= rand_size)
                {
                    builder.Append(pay_key);
                    return builder.ToString();
                }
            }
        }
        // If the identifier cannot supply enough digits, the key is just shorter; no padding is
        // added.
        builder.Append(pay_key);
        return builder.ToString();
    }

    // 编码
    private string Encode(string rand_code)
    {
        // init
        int i = 0;
        StringBuilder byte_str = new StringBuilder();

        // key
        for (i = 0; i < rand_code.Length; i++)
        {
            byte_str.Append(rand_code[i]);
            if (_secret_key.Length > i)
            {
                byte_str.Append(_secret_key[i]);
            }
        }
        for (; i < _secret_key.Length; i++)
        {
            byte_str.Append(_secret_key[i]);
        }

        // byte
        byte[] short_byte = Encoding.UTF8.GetBytes(_encrypt_str);
        byte[] closen_byte = Encoding.UTF8.GetBytes(byte_str.ToString());

        // rijndael
        RijndaelManaged rm = new RijndaelManaged();
        // The key is the UTF-8 bytes of the configured encrypt string, so it must be 16, 24 or 32
        // bytes long or setting Key throws.
        rm.Key = short_byte;
        // ECB uses no IV, so the same input always encrypts to the same bytes, which the equality
        // checks depend on.
        rm.Mode = CipherMode.ECB;
        rm.Padding = PaddingMode.PKCS7;

        // transform
        ICryptoTransform ict = rm.CreateEncryptor();
        byte[] result = ict.TransformFinalBlock(closen_byte, 0, closen_byte.Length);

        // string
        string encro_str = Convert.ToBase64String(result, 0, result.Length);

        // md5
        MD5 md5 = MD5.Create();
        byte[] md5_byte = md5.ComputeHash(Encoding.UTF8.GetBytes(encro_str));

        // encode_str
        byte_str = new StringBuilder();
        for (i = 0; i < md5_byte.Length; i++)
        {
            // Two lowercase hex digits per byte give 32 characters, and entered codes must match
            // that case exactly.
            byte_str.Append(md5_byte[i].ToString("x2"));
        }
        return byte_str.ToString();
    }
}
