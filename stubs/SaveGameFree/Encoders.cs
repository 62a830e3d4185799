// Stand-in for SaveGameFree's encoders: ISaveGameEncoder and the simple encoder (AES with the caller's password).
using System;
using System.Security.Cryptography;
using System.Text;

namespace BayatGames.SaveGameFree.Encoders
{
    public interface ISaveGameEncoder
    {
        string Encode(string input, string password);
        string Decode(string input, string password);
    }

    // Base64 of salt (16 bytes) + IV (16 bytes) + AES-256-CBC ciphertext; the key is PBKDF2-SHA256 of the password.
    public class SaveGameSimpleEncoder : ISaveGameEncoder
    {
        const int SaltSize = 16;
        const int Iterations = 10000;

        public string Encode(string input, string password)
        {
            byte[] salt = RandomNumberGenerator.GetBytes(SaltSize);
            using Aes aes = Aes.Create();
            aes.Key = Key(password, salt);
            aes.GenerateIV();
            byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(input ?? ""), aes.IV);
            byte[] output = new byte[SaltSize + aes.IV.Length + cipher.Length];
            salt.CopyTo(output, 0);
            aes.IV.CopyTo(output, SaltSize);
            cipher.CopyTo(output, SaltSize + aes.IV.Length);
            return Convert.ToBase64String(output);
        }

        public string Decode(string input, string password)
        {
            byte[] data = Convert.FromBase64String(input);
            using Aes aes = Aes.Create();
            aes.Key = Key(password, data.AsSpan(0, SaltSize).ToArray());
            byte[] iv = data.AsSpan(SaltSize, 16).ToArray();
            return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(SaltSize + 16), iv));
        }

        static byte[] Key(string password, byte[] salt) =>
            Rfc2898DeriveBytes.Pbkdf2(password ?? "", salt, Iterations, HashAlgorithmName.SHA256, 32);
    }
}
