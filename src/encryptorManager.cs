using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System;

public class encryptorManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Triple DES in ECB mode with PKCS7 padding. The key is the 16-byte MD5 hash of the UTF-8 key
    /// string, so a key string of any length works. The result is Base64.
    /// </summary>
    public static string EncryptString(string Message, string key)
    {
        byte[] Results;
        UTF8Encoding UTF8 = new UTF8Encoding();
        //On utilise la methode de hashage
        MD5CryptoServiceProvider HashProvider = new MD5CryptoServiceProvider();
        //On hashe notre cle et on recupere le resultat
        byte[] TDESKey = HashProvider.ComputeHash(UTF8.GetBytes(key));
        //On passe a l'algo de cryptage
        TripleDESCryptoServiceProvider TDESAlgorithm = new TripleDESCryptoServiceProvider();
        //On lui donne notre cle generer
        TDESAlgorithm.Key = TDESKey;
        //On specifie le mode de cryptage
        TDESAlgorithm.Mode = CipherMode.ECB;
        //Paragraphe de remplissage
        TDESAlgorithm.Padding = PaddingMode.PKCS7;
        // ECB uses no IV, so the same message and key always give the same output.
        byte[] DataToEncrypt = UTF8.GetBytes(Message);
        try
        {
            // Start the crypting process.
            ICryptoTransform Encryptor = TDESAlgorithm.CreateEncryptor();
            // An empty message still yields one padded 8-byte block.
            Results = Encryptor.TransformFinalBlock(DataToEncrypt, 0, DataToEncrypt.Length );
        }
        finally
        {
            // Clear the TripleDes and Hashprovider services of any sensitive information
            TDESAlgorithm.Clear();
            HashProvider.Clear();
        }
        // Return the encrypted data into unreadable string format
        return Convert.ToBase64String(Results);
    }

    /// <summary>
    /// Needs the same key string that EncryptString used. A non-Base64 message throws
    /// FormatException before decryption, and a wrong key or altered text can throw
    /// CryptographicException.
    /// </summary>
    public static string DecryptString(string Message, string key)
    {
        byte[] Results;
        UTF8Encoding UTF8 = new UTF8Encoding();
        MD5CryptoServiceProvider HashProvider = new MD5CryptoServiceProvider();
        byte[] TDESKey = HashProvider.ComputeHash(UTF8.GetBytes(key));
        TripleDESCryptoServiceProvider TDESAlgorithm = new TripleDESCryptoServiceProvider();
        TDESAlgorithm.Key = TDESKey;
        TDESAlgorithm.Mode = CipherMode.ECB;
        TDESAlgorithm.Padding = PaddingMode.PKCS7;
        byte[] DataToDecrypt = Convert.FromBase64String(Message);
        try
        {
            ICryptoTransform Decryptor = TDESAlgorithm.CreateDecryptor();
            Results = Decryptor.TransformFinalBlock(DataToDecrypt, 0, DataToDecrypt.Length);
        }
        finally
        {
            // Clear runs even when decryption throws.
            TDESAlgorithm.Clear();
            HashProvider.Clear();
        }
        return UTF8.GetString(Results);
    }
}
