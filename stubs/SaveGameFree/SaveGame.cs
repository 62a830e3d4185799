// Stand-in for SaveGameFree's SaveGame: one file per identifier under the chosen save path.
using System;
using System.IO;
using System.Text;
using BayatGames.SaveGameFree.Encoders;
using BayatGames.SaveGameFree.Serializers;
using UnityEngine;

namespace BayatGames.SaveGameFree
{
    public enum SaveGamePath { PersistentDataPath = 0, DataPath = 1 }

    public static class SaveGame
    {
        public static string EncodePassword { get; set; } = "SaveGameFree";
        public static ISaveGameSerializer Serializer { get; set; } = new SaveGameJsonSerializer();
        public static ISaveGameEncoder Encoder { get; set; } = new SaveGameSimpleEncoder();
        public static Encoding DefaultEncoding { get; set; } = Encoding.UTF8;

        // Encoded, the file holds the encoder's text of the serialized bytes (as Base64, so binary data survives).
        public static void Save<T>(string identifier, T obj, bool encode, string password, ISaveGameSerializer serializer,
            ISaveGameEncoder encoder, Encoding encoding, SaveGamePath savePath)
        {
            serializer ??= Serializer;
            encoder ??= Encoder;
            encoding ??= DefaultEncoding;
            // A null or empty identifier is not checked here, where SaveGameFree throws
            // ArgumentNullException.
            string file = FilePath(identifier, savePath);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using var stream = new MemoryStream();
            serializer.Serialize(obj, stream, encoding);
            if (encode)
                File.WriteAllText(file, encoder.Encode(Convert.ToBase64String(stream.ToArray()), password));
            else
                File.WriteAllBytes(file, stream.ToArray());
        }

        // The default value when nothing is saved under the identifier.
        public static T Load<T>(string identifier, T defaultValue, bool encode, string password, ISaveGameSerializer serializer,
            ISaveGameEncoder encoder, Encoding encoding, SaveGamePath savePath)
        {
            serializer ??= Serializer;
            encoder ??= Encoder;
            encoding ??= DefaultEncoding;
            string file = FilePath(identifier, savePath);
            if (!File.Exists(file)) return defaultValue;
            byte[] data = encode
                ? Convert.FromBase64String(encoder.Decode(File.ReadAllText(file), password))
                : File.ReadAllBytes(file);
            using var stream = new MemoryStream(data);
            return serializer.Deserialize<T>(stream, encoding);
        }

        static string FilePath(string identifier, SaveGamePath savePath)
        {
            string root = savePath == SaveGamePath.DataPath ? Application.dataPath : Application.persistentDataPath;
            return Path.Combine(root, identifier);
        }
    }
}
