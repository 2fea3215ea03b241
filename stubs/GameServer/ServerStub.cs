// Stand-in for the game's server: an in-process server keeping one account, and its map record, in
// a file under a save folder. It answers login with the player message CLocalPlayerData.ReadPlayerData
// reads and the map request with the message ReadMapData reads. No network. Not the real server.
using System;
using System.IO;
using System.Text.Json;
using USocket.Messages;

namespace GameServer
{
    /// <summary>
    /// The account lives in server_account.json under the save folder: read when the server is made,
    /// written on each change (account creation, map save, logout).
    /// </summary>
    public class ServerStub
    {
        /// <summary>The account file's name inside the save folder.</summary>
        public const string AccountFileName = "server_account.json";

        /// <summary>Starting values of a new account.</summary>
        public const long StartingCoins = 1000;
        public const byte StartingMapId = 1;

        readonly string accountPath;
        Account account;

        /// <summary>The server's clock; UTC. Tests may replace it.</summary>
        public Func<DateTime> Clock { get; set; } = () => DateTime.UtcNow;

        /// <param name="saveFolder">The folder holding the account file; made if missing.</param>
        public ServerStub(string saveFolder)
        {
            if (string.IsNullOrEmpty(saveFolder))
                throw new ArgumentException("a save folder is needed", nameof(saveFolder));
            Directory.CreateDirectory(saveFolder);
            accountPath = Path.Combine(saveFolder, AccountFileName);
            if (File.Exists(accountPath))
                account = JsonSerializer.Deserialize<Account>(File.ReadAllText(accountPath));
        }

        /// <summary>
        /// Logs the player in, making the account on the first login, and answers with the player
        /// message, in the order ReadPlayerData reads it: name (string), player ID (uint), sex (byte),
        /// coins (long), diamonds (uint), income buff flags (uint), current map ID (byte), offline
        /// seconds (long). Offline seconds are 0 for a new account or one never logged out, otherwise
        /// the whole seconds from the last logout to now (never below 0).
        /// </summary>
        public UMessage Login()
        {
            long offlineSeconds = 0;
            if (account == null)
            {
                uint id = (uint)Random.Shared.Next(100000, int.MaxValue);
                account = new Account
                {
                    PlayerId = id,
                    Name = "Player" + id,
                    Sex = 0,
                    Coins = StartingCoins,
                    Diamonds = 0,
                    IncomeBuff = 0,
                    MapId = StartingMapId,
                };
                Save();
            }
            else if (account.LastLogoutUtc.HasValue)
            {
                offlineSeconds = (long)Math.Floor((Clock() - account.LastLogoutUtc.Value).TotalSeconds);
                if (offlineSeconds < 0)
                    offlineSeconds = 0;
            }

            UMessage message = new UMessage();
            message.WriteString(account.Name);
            message.WriteUInt(account.PlayerId);
            message.WriteByte(account.Sex);
            message.WriteLong(account.Coins);
            message.WriteUInt(account.Diamonds);
            message.WriteUInt(account.IncomeBuff);
            message.WriteByte(account.MapId);
            message.WriteLong(offlineSeconds);
            return new UMessage(message.ToArray());
        }

        /// <summary>
        /// The map message ReadMapData reads: the map record the client last saved, byte for byte, or a
        /// lone map ID 0 while none has been saved.
        /// </summary>
        public UMessage GetMap()
        {
            if (account != null && account.MapRecord != null && account.MapRecord.Length > 0)
                return new UMessage(account.MapRecord);
            UMessage empty = new UMessage();
            empty.WriteByte(0);
            return new UMessage(empty.ToArray());
        }

        /// <summary>
        /// Stores the bytes of the client's map record as they are (all bytes written, whatever has been
        /// read): map ID (byte); task count (byte), task IDs (ushort each); building count (byte), then
        /// per building its ID (byte), furniture count (byte) and per furniture ID (ushort) and level
        /// (byte).
        /// </summary>
        public void SaveMap(UMessage record)
        {
            if (record == null)
                throw new ArgumentNullException(nameof(record));
            RequireAccount();
            account.MapRecord = record.ToArray();
            Save();
        }

        /// <summary>Records now as the logout time.</summary>
        public void Logout()
        {
            RequireAccount();
            account.LastLogoutUtc = Clock();
            Save();
        }

        void RequireAccount()
        {
            if (account == null)
                throw new InvalidOperationException("ServerStub: no account yet; Login first");
        }

        void Save()
        {
            string temp = accountPath + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(account, new JsonSerializerOptions { WriteIndented = true }));
            File.Move(temp, accountPath, true);
        }

        /// <summary>The stored account.</summary>
        sealed class Account
        {
            public uint PlayerId { get; set; }
            public string Name { get; set; }
            public byte Sex { get; set; }
            public long Coins { get; set; }
            public uint Diamonds { get; set; }
            public uint IncomeBuff { get; set; }
            public byte MapId { get; set; }
            public DateTime? LastLogoutUtc { get; set; }
            /// <summary>The client's map record; serialized as base64.</summary>
            public byte[] MapRecord { get; set; }
        }
    }
}
