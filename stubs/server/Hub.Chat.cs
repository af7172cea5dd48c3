// Stand-in for the messenger's server (not the real one): the chat side. Rooms, text/file/call
// messages and their delivery, history, read receipts, invite/leave/rename/export, and the REST
// paths chatList, chatName and chatParticipantList.
using System.Text.Json.Nodes;

public partial class Hub
{
    readonly Dictionary<(string smi, string user), DateTime> readTimes = new();

    List<string> RoomMembers(string ci) => Rooms.TryGetValue(ci, out var r) ? r.Members : new();

    /// <summary>Members other than user; user alone for a room with only them.</summary>
    static List<string> RoomOthers(Room r, string user) => r.Members.Count > 1 ? r.Members.Where(u => u != user).ToList() : r.Members;

    string RoomTitle(Room r, string user) => r.NameChanged == 1 ? r.Name : string.Join(",", RoomOthers(r, user).Select(Nick));

    /// <summary>The text a list shows for a message (like CoreManager.getMessage).</summary>
    static string MsgShown(Msg m) => m.Type == 100 ? "음성" : m.Type == 777 ? "호출" : m.Type == 64 ? "파일" : m.Text;

    bool MarkRead(Msg m, string user)
    {
        if (!m.Unread.Remove(user)) return false;
        readTimes[(m.Smi, user)] = DateTime.Now;
        return true;
    }

    /*
    NotifyTextMessage (43) / NotifyCallMessage (44), also saf replays with saf 1:
    {"type":"S2CNotifyTextMessage","data":{"ci","crt","fr","nn","rl","mi","smi","mt","msg","ts","pc","ur","saf","ry","cm","ml","iy","dv","lsi","md","al","an","as","du"}}
    */
    public JsonObject MsgJson(Msg m, string forUser, int saf)
    {
        Rooms.TryGetValue(m.RoomId, out var r);
        var members = RoomMembers(m.RoomId);
        return new JsonObject
        {
            ["type"] = "S2CNotifyTextMessage",
            ["data"] = new JsonObject
            {
                ["ci"] = m.RoomId, ["crt"] = r?.Type ?? 0, ["fr"] = m.From, ["nn"] = Nick(m.From), ["rl"] = string.Join(",", members.Where(u => u != m.From)),
                ["mi"] = m.Mi, ["smi"] = m.Smi, ["mt"] = m.Type, ["msg"] = m.Text, ["ts"] = m.Ts, ["pc"] = members.Count, ["ur"] = m.Unread.Count,
                ["saf"] = saf, ["ry"] = m.Unread.Contains(forUser) ? 0 : 1, ["cm"] = m.ChatMessage, ["ml"] = m.Level,
                ["iy"] = m.Important.Contains(forUser) ? 1 : 0, ["dv"] = m.DirectView, ["lsi"] = m.LinkScreenID, ["md"] = m.MetaData,
                ["al"] = m.Url, ["an"] = m.FileName, ["as"] = m.FileSize, ["du"] = m.Duration
            }
        };
    }

    /// <summary>Stores m and pushes it (43, or 44 for a call) to every session of every member except sender.</summary>
    public void Deliver(Msg m, Session sender)
    {
        Msgs.Add(m);
        foreach (var u in RoomMembers(m.RoomId))
        {
            foreach (var s in SessionsOf(u)) if (s != sender) s.Event(m.Type == 777 ? 44 : 43, MsgJson(m, u, 0));
        }
    }

    /// <summary>Room ci; for ci "" the room of s.User and recipients (the existing 1:1 room of that pair, else a new one).</summary>
    public Room RoomFor(Session s, string ci, string recipients, int type)
    {
        if (ci != "") return Rooms.GetValueOrDefault(ci);
        var members = recipients.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Prepend(s.User).Distinct().ToList();
        var r = type == 0 ? Rooms.Values.FirstOrDefault(x => x.Type == 0 && !x.Id.StartsWith("ifm") && x.Members.Count == members.Count && members.All(x.Members.Contains)) : null;
        if (r == null) Rooms[(r = new Room { Id = NewId(), Type = type, Members = members }).Id] = r;
        return r;
    }

    /*
    ChatRoomListResponse (9) and GET /channel/msg/chatList?unm=: rooms with messages, newest first
    {"result":{"rst":0,"rm":""},"data":{"chatRoomList":[{"ci","crt","cn","ncc","nmc","lmt" (yyyyMMddHHmmssfff),"lmc","lmy","lm","pl" (others, comma),"pc"}]}}
    */
    JsonObject ChatList(string user)
    {
        var list = new JsonArray();
        foreach (var (r, last) in Rooms.Values.Where(r => !r.Id.StartsWith("ifm") && r.Members.Contains(user))
            .Select(r => (r, last: Msgs.LastOrDefault(m => m.RoomId == r.Id && !m.Deleted.Contains(user)))).Where(x => x.last != null).OrderByDescending(x => Msgs.IndexOf(x.last)))
        {
            list.Add(new JsonObject
            {
                ["ci"] = r.Id, ["crt"] = r.Type, ["cn"] = RoomTitle(r, user), ["ncc"] = r.NameChanged,
                ["nmc"] = Msgs.Count(m => m.RoomId == r.Id && m.Unread.Contains(user) && !m.Deleted.Contains(user)),
                ["lmt"] = DateTimeOffset.FromUnixTimeSeconds(last.Ts).LocalDateTime.ToString("yyyyMMddHHmmssfff"), ["lmc"] = last.Type == 100 ? 5093 : 4099,
                ["lmy"] = last.Type, ["lm"] = MsgShown(last), ["pl"] = string.Join(",", RoomOthers(r, user)), ["pc"] = r.Members.Count
            });
        }
        return Ok(new JsonObject { ["chatRoomList"] = list });
    }

    public void KmxSendChatRoomList(Session s, JsonArray a) => s.Event(9, ChatList(s.User));

    [Http("/channel/msg/chatList")]
    public object HttpChatList(Dictionary<string, string> q) => ChatList(q["unm"]).ToJsonString();

    /* {"result":"OK","chatRoomName":name or the other members' nicknames} / {"result":"FAIL"} */
    [Http("/channel/msg/chatName")]
    public object HttpChatName(Dictionary<string, string> q) => (Rooms.TryGetValue(q["cri"], out var r)
        ? new JsonObject { ["result"] = "OK", ["chatRoomName"] = RoomTitle(r, q["unm"]) } : new JsonObject { ["result"] = "FAIL" }).ToJsonString();

    /* {"result":"OK","users":[every member]} / {"result":"FAIL"} */
    [Http("/channel/msg/chatParticipantList")]
    public object HttpChatParticipantList(Dictionary<string, string> q) => (Rooms.TryGetValue(q["cri"], out var r)
        ? new JsonObject { ["result"] = "OK", ["users"] = new JsonArray(r.Members.Select(u => (JsonNode)u).ToArray()) } : new JsonObject { ["result"] = "FAIL" }).ToJsonString();

    /* CreateChatRoomResponse (17): {"result":..,"data":{"ci":room,"crt":type,"pl":"others, comma"}} */
    public void KmxSendCreateChatRoom(Session s, JsonArray a)
    {
        var r = RoomFor(s, "", (string)a[0], (int)a[1]);
        s.Event(17, Ok(new JsonObject { ["ci"] = r.Id, ["crt"] = r.Type, ["pl"] = string.Join(",", RoomOthers(r, s.User)) }));
    }

    /*
    TextMessageResponse (10): {"result":..,"data":{"ci","mi","smi","ts","ur"}}; no such room or not a member: rst 1, data {"ci"}
    CallEcho (19): {"result":..,"data":<MsgJson's data>}
    */
    void SendInRoom(Session s, string ci, string recipients, int type, Msg m, int evt)
    {
        var r = RoomFor(s, ci, recipients, type);
        if (r == null || !r.Members.Contains(s.User)) { var fail = Fail(1, "대화방이 없습니다."); fail["data"]["ci"] = ci; s.Event(evt, fail, 1); return; }
        m.Smi = NewId();
        m.RoomId = r.Id;
        m.From = s.User;
        m.Ts = Now();
        m.To = r.Members.Where(u => u != s.User).ToList();
        m.Unread = m.To.ToHashSet();
        s.Event(evt, evt == 19 ? Ok((JsonObject)MsgJson(m, s.User, 0)["data"].DeepClone())
            : Ok(new JsonObject { ["ci"] = r.Id, ["mi"] = m.Mi, ["smi"] = m.Smi, ["ts"] = m.Ts, ["ur"] = m.Unread.Count }));
        Deliver(m, s);
    }

    public void KmxSendTextMessageUM(Session s, JsonArray a) =>
        SendInRoom(s, (string)a[2], (string)a[0], (int)a[5], new Msg { Mi = (string)a[3], Text = (string)a[1], Type = (int)a[6], Level = (int)a[7] }, 10);

    public void KmxAttachFileSendMessageUM(Session s, JsonArray a) =>
        SendInRoom(s, (string)a[4], (string)a[0], (int)a[7], new Msg { Mi = (string)a[5], Url = (string)a[1], FileName = (string)a[2], FileSize = (int)a[3], Type = (int)a[8], Level = (int)a[9] }, 10);

    public void KmxSendCallMessage(Session s, JsonArray a) =>
        SendInRoom(s, (string)a[1], (string)a[0], (int)a[3], new Msg { Mi = (string)a[2], Text = "호출", Type = 777 }, 19);

    /*
    History: the last numberOfMessage messages (before lastMessageID, containing searchString) oldest first as 43/44 with
    saf 1 (voice as 38), then SafListResponse (11): {"result":..,"data":{"ci","cnt"}}
    */
    public void KmxSendSafList(Session s, JsonArray a)
    {
        string ci = (string)a[0], last = (string)a[1], search = (string)a[2];
        if (!RoomMembers(ci).Contains(s.User)) { s.Event(11, Fail(1, "대화방이 없습니다."), 1); return; }
        var list = Msgs.Where(m => m.RoomId == ci && !m.Deleted.Contains(s.User)).ToList();
        int cut = last == "" ? -1 : list.FindIndex(m => m.Smi == last || m.Mi == last);
        var shown = list.Take(cut < 0 ? list.Count : cut).Where(m => search == "" || m.Text.Contains(search)).TakeLast((int)a[4]).ToList();
        foreach (var m in shown)
        {
            if (m.Type == 100) s.Event(38, AudioSafJson(m, s.User));
            else s.Event(m.Type == 777 ? 44 : 43, MsgJson(m, s.User, 1));
        }
        s.Event(11, Ok(new JsonObject { ["ci"] = ci, ["cnt"] = shown.Count }));
    }

    /*
    CheckMessageEcho (20) to the reader: {"result":..,"data":{"ci","cmi"}}
    NotifyCheckMessage (45) to every member's sessions but the reading one (it counts for itself) when it changed: {"data":{"ci","cmi" (smi),"to" (reader),"ur"}}
    */
    public void KmxSendCheckMessage(Session s, JsonArray a)
    {
        string smi = (string)a[1];
        var m = Msgs.FirstOrDefault(x => x.Smi == smi);
        bool changed = m != null && MarkRead(m, s.User);
        s.Event(20, Ok(new JsonObject { ["ci"] = (string)a[0], ["cmi"] = smi }));
        if (!changed) return;
        var note = new JsonObject { ["data"] = new JsonObject { ["ci"] = m.RoomId, ["cmi"] = smi, ["to"] = s.User, ["ur"] = m.Unread.Count } };
        foreach (var u in RoomMembers(m.RoomId)) ToUser(u, 45, note, s);
    }

    /*
    CheckMessageResponse (52) to the reader: {"result":..,"data":{"ci"}}
    NotifyCheckMessageResponse (53) to every member's sessions when any changed: {"result":{"rst":0,"rm":"","ci","to"},"data":[{"cmi","ur"}]}
    */
    public void KmxSendCheckMessageChatRoom(Session s, JsonArray a)
    {
        string ci = (string)a[0];
        var changed = Msgs.Where(m => m.RoomId == ci).ToList().Where(m => MarkRead(m, s.User)).ToList();
        s.Event(52, Ok(new JsonObject { ["ci"] = ci }));
        if (changed.Count == 0) return;
        var note = new JsonObject
        {
            ["result"] = new JsonObject { ["rst"] = 0, ["rm"] = "", ["ci"] = ci, ["to"] = s.User },
            ["data"] = new JsonArray(changed.Select(m => (JsonNode)new JsonObject { ["cmi"] = m.Smi, ["ur"] = m.Unread.Count }).ToArray())
        };
        foreach (var u in RoomMembers(ci)) ToUser(u, 53, note);
    }

    /* MessageReadRecipientResponse (24): {"result":..,"data":{"ci","smi","readList":[{"unm","nn","ry" (Y/N),"rt" (yyyy-MM-dd HH:mm:ss or "")}]}} */
    public void KmxSendMessageReadRecipient(Session s, JsonArray a)
    {
        var m = Msgs.FirstOrDefault(x => x.Smi == (string)a[0]);
        if (m == null) { s.Event(24, Fail(1, "메시지가 없습니다."), 1); return; }
        var list = new JsonArray(m.To.Select(u => (JsonNode)new JsonObject
        {
            ["unm"] = u, ["nn"] = Nick(u), ["ry"] = m.Unread.Contains(u) ? "N" : "Y",
            ["rt"] = readTimes.TryGetValue((m.Smi, u), out var t) ? t.ToString("yyyy-MM-dd HH:mm:ss") : ""
        }).ToArray());
        s.Event(24, Ok(new JsonObject { ["ci"] = m.RoomId, ["smi"] = m.Smi, ["readList"] = list }));
    }

    /* InviteChatroomResponse (14) to the caller, NotifyInviteChatroom (15) to the members' other sessions: {"result":..,"data":{"ci","apl" (added),"pl" (all)}} */
    public void KmxSendInviteChatRoom(Session s, JsonArray a)
    {
        var r = Rooms.GetValueOrDefault((string)a[0]);
        if (r == null || !r.Members.Contains(s.User)) { s.Event(14, Fail(1, "대화방이 없습니다."), 1); return; }
        var added = ((string)a[1]).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Distinct().Where(u => !r.Members.Contains(u)).ToList();
        r.Members.AddRange(added);
        if (r.Members.Count > 2) r.Type = 2;
        var data = Ok(new JsonObject { ["ci"] = r.Id, ["apl"] = string.Join(",", added), ["pl"] = string.Join(",", r.Members) });
        s.Event(14, data);
        foreach (var u in r.Members) ToUser(u, 15, data, s);
    }

    /* LeaveChatroomResponse (18) to the leaver's sessions: {"result":..,"data":{"ci"}}; NotifyLeaveChatroom (46) to the rest: {"data":{"ci","unm"}} */
    public void KmxSendLeaveChatRoom(Session s, JsonArray a)
    {
        string ci = (string)a[0];
        var r = Rooms.GetValueOrDefault(ci);
        if (r == null || !r.Members.Remove(s.User)) { s.Event(18, Fail(1, "대화방이 없습니다."), 1); return; }
        foreach (var m in Msgs.Where(m => m.RoomId == ci)) m.Unread.Remove(s.User);
        ToUser(s.User, 18, Ok(new JsonObject { ["ci"] = ci }));
        foreach (var u in r.Members) ToUser(u, 46, new JsonObject { ["data"] = new JsonObject { ["ci"] = ci, ["unm"] = s.User } });
        if (r.Members.Count == 0)
        {
            Rooms.Remove(ci);
            Msgs.RemoveAll(m => m.RoomId == ci);
        }
    }

    /* ChatroomNameUpdateResponse (54) to the caller: {"result":..,"data":{"ci","cn"}}; NotifyChatroomNameUpdateResponse (55) to the other sessions: {"data":{"ci","cn"}} */
    public void KmxSendChatRoomNameUpdate(Session s, JsonArray a)
    {
        var r = Rooms.GetValueOrDefault((string)a[0]);
        if (r == null || !r.Members.Contains(s.User)) { s.Event(54, Fail(1, "대화방이 없습니다."), 1); return; }
        r.Name = (string)a[1];
        r.NameChanged = 1;
        s.Event(54, Ok(new JsonObject { ["ci"] = r.Id, ["cn"] = r.Name }));
        foreach (var u in r.Members) ToUser(u, 55, new JsonObject { ["data"] = new JsonObject { ["ci"] = r.Id, ["cn"] = r.Name } }, s);
    }

    /* ExportChatRoomResponse (29): {"result":..,"data":{"ci","fn" (full path of the text file)}}; not a member: rst 1, data {"ci"} */
    public void KmxSendExportChatRoom(Session s, JsonArray a)
    {
        string ci = (string)a[0];
        if (!RoomMembers(ci).Contains(s.User)) { var fail = Fail(1, "대화방이 없습니다."); fail["data"]["ci"] = ci; s.Event(29, fail, 1); return; }
        string fn = Path.Combine(FilesDir, "export", ci + "_" + Stamp() + ".txt");
        Directory.CreateDirectory(Path.GetDirectoryName(fn));
        File.WriteAllLines(fn, Msgs.Where(m => m.RoomId == ci && !m.Deleted.Contains(s.User))
            .Select(m => $"[{DateTimeOffset.FromUnixTimeSeconds(m.Ts).LocalDateTime:yyyy-MM-dd HH:mm}] {Nick(m.From)}: {MsgShown(m)}"));
        s.Event(29, Ok(new JsonObject { ["ci"] = ci, ["fn"] = fn }));
    }

    /* ParticipantListResponse (30): {"data":{"ci","pl" (all members, comma)}} */
    public void KmxSendParticipantList(Session s, JsonArray a) =>
        s.Event(30, new JsonObject { ["data"] = new JsonObject { ["ci"] = (string)a[0], ["pl"] = string.Join(",", RoomMembers((string)a[0])) } });
}
