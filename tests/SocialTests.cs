using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Social rooms, from the start of the game; the other player is a raw TCP client of the server stand-in,
/// since the engine is one world a process.
/// </summary>
public class SocialTests : GameTest
{
    [Fact]
    public void ARoomIsMadeJoinedLeftJoinedAgainAndStartedForBothPlayers()
    {
        StartMenu(true);
        Do("tap SocialButton");
        Do("tap OpenCreateRoom");
        Do("tap CreateRoom");
        Assert.True(RunUntil(() => PopupMessage() == "Please Enter a Room Name."));
        Do("tap Button1");
        Do("type CreateRoomName party");
        Do("type CreateRoomName");
        Do("tap CreateRoom");
        Assert.True(RunUntil(() => BaseUIManager.Instance.CurrentMenu == EMenu.socialWaiting));
        Do("tap Share");
        Assert.True(Asked("\"Group\":\"socialInvite\""));

        using var friend = new Friend(Ports.Tcp);
        friend.Join("party");
        Assert.True(RunUntil(() => FriendCard() == friend.Name));
        friend.Send(205);
        Assert.True(RunUntil(() => FriendCard() == "Waiting"));
        friend.Join("party");
        Assert.True(RunUntil(() => FriendCard() == friend.Name));

        Do("tap StartRoom");
        Assert.Contains("\"type\":\"game-ready\"", friend.Read(207));
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().buildIndex == 2));
    }

    [Fact]
    public void AnInviteLinkJoinsItsRoomAgainAfterALeaveAndTheOwnerLeavingClosesIt()
    {
        StartMenu(true);
        // A link's room is acted on once the player has chosen a name.
        Do("type NickInputField Joiner");
        Do("tap DoneButton");
        using var friend = new Friend(Ports.Tcp);
        friend.Send(306, "{\"name\":\"party\",\"size\":3,\"gametype\":1,\"mapid\":\"2\"}");

        Do("open http://link.game.example/?room=party");
        Assert.True(RunUntil(() => BaseUIManager.Instance.CurrentMenu == EMenu.socialWaiting && FriendCard() == friend.Name));
        Do("tap CommonButton");
        Assert.True(Asked("-> 205"));
        EngineLoop.Run(1);

        // Joined again, the joiner's panel opens its cards again: its own, the owner's and the empty place's invite.
        Do("open http://link.game.example/?room=party");
        Assert.True(RunUntil(() => Shown("PlayerCard/Name") == "Joiner" && Shown("Opponent1/Name") == friend.Name
            && Host.Commands.Visible(((SocialOpponentCard)Card(2)).ShareButton.gameObject)));
        friend.Send(205);
        Assert.True(RunUntil(() => PopupMessage() == "Room has been destroyed!"));
        Do("tap Button1");
        Assert.Equal(EMenu.social, BaseUIManager.Instance.CurrentMenu);
    }

    static string PopupMessage() => UnityEngine.Object.FindObjectOfType<PopupBase>()?.MessageText.text;

    static CharacterCardUIObject Card(int index) => UnityEngine.Object.FindObjectOfType<FriendsWaitingPanelManager>().CharacterCards[index];

    static string FriendCard() => Card(1).PlayerName.text;

    /// <summary>
    /// The other player, speaking the client's framing (int32 action | byte format | int32 length | payload): the
    /// handshake, then the login (150, AES JSON with the key the game's socket uses).
    /// </summary>
    internal sealed class Friend : IDisposable
    {
        static readonly byte[] Key = Encoding.ASCII.GetBytes("AES_KEY_16_CHARS");
        readonly TcpClient tcp;
        readonly Stream stream;
        public readonly string Name;

        public Friend(int port)
        {
            tcp = new TcpClient("127.0.0.1", port);
            stream = tcp.GetStream();
            stream.ReadTimeout = 10000;
            Read(1);
            Send(0);
            Read(0);
            Write(150, 4, AESManager.EncryptStringToBytes_Aes("{\"username\":\"\",\"devicetype\":2,\"appVersion\":100}", Key));
            Name = (string)JsonNode.Parse(AESManager.DecryptStringFromBytes_Aes(Encoding.Latin1.GetBytes(Read(150)), Key))["username"];
        }

        /// <summary>By name, as the join view does: find the room (307), then join it by its iid (308).</summary>
        public void Join(string room)
        {
            Send(307, "{\"name\":\"" + room + "\"}");
            Send(308, "{\"iid\":\"" + JsonNode.Parse(Read(307))["iid"] + "\"}");
            Assert.Contains("\"status\":\"ok\"", Read(308));
        }

        public void Send(int action, string json = "") => Write(action, 3, Encoding.ASCII.GetBytes(json));

        void Write(int action, byte format, byte[] payload)
        {
            var frame = new byte[9 + payload.Length];
            BitConverter.GetBytes(action).CopyTo(frame, 0);
            frame[4] = format;
            BitConverter.GetBytes(payload.Length).CopyTo(frame, 5);
            payload.CopyTo(frame, 9);
            stream.Write(frame);
        }

        /// <summary>The payload of the next frame of this action; frames of other actions are passed over.</summary>
        public string Read(int action)
        {
            var header = new byte[9];
            while (true)
            {
                stream.ReadExactly(header);
                var payload = new byte[BitConverter.ToInt32(header, 5)];
                stream.ReadExactly(payload);
                if (BitConverter.ToInt32(header, 0) == action)
                {
                    return Encoding.Latin1.GetString(payload);
                }
            }
        }

        public void Dispose() => tcp.Close();
    }
}
