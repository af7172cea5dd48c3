// Stand-in for the messenger's server (not the real one): voice messages (made from the kmxcommon
// stand-in's record start/stop, forwarded, held for recipients who were away), file upload/download
// and the saved box (seed notices, save list, message status, saving a chat message, live notices).
using System.Text.Json.Nodes;

public partial class Hub
{
    class Recording { public Msg M; public DateTime Start; public List<Session> Heard; }
    class PendingUpload { public string Ci, FileName; public MemoryStream Data = new(); }

    readonly Dictionary<Session, Recording> recordings = new();
    readonly HashSet<(string, string)> audioGot = new();    // (smi, user): the voice message reached the user
    readonly Dictionary<string, PendingUpload> pendingUploads = new();  // by mi
    readonly Dictionary<string, string> storedFiles = new();            // fid -> stored file
    const string FileUrl = "https://talk.hospital.example:443/channel/file/download?fid=";

    Room SaveBox(string user)
    {
        string id = "ifm" + user;
        if (!Rooms.ContainsKey(id)) Rooms[id] = new Room { Id = id, Members = { user } };
        return Rooms[id];
    }

    string RecipientList(Msg m) => string.Join(",", Rooms[m.RoomId].Members.Where(u => u != m.From));

    Msg NewAudio(Session s, Room room, string mi)
    {
        var m = new Msg { Smi = NewId(), RoomId = room.Id, From = s.User, Mi = mi, Type = 100, Text = "음성메시지", Ts = Now(), To = room.Members.Where(u => u != s.User).ToList() };
        m.Unread = new HashSet<string>(m.To);
        return m;
    }

    /*
    Audio_Begin (34): {"data":{"ci":room,"crt":roomType,"fr":from,"mi":clientMsgId,"nn":fromNick,"pc":memberCount,
     "rl":"members other than the sender","saf":0,"smi":serverMsgId,"ts":unixSeconds},"type":"S2CAudioBegin"}
    Audio_End (35): {"data":{"mi","smi","md":seconds,"ci"}}
    */
    JsonObject AudioBeginJson(Msg m) => new()
    {
        ["data"] = new JsonObject { ["ci"] = m.RoomId, ["crt"] = Rooms[m.RoomId].Type, ["fr"] = m.From, ["mi"] = m.Mi, ["nn"] = Nick(m.From),
            ["pc"] = Rooms[m.RoomId].Members.Count, ["rl"] = RecipientList(m), ["saf"] = 0, ["smi"] = m.Smi, ["ts"] = m.Ts },
        ["type"] = "S2CAudioBegin"
    };

    JsonObject AudioEndJson(Msg m) => new() { ["data"] = new JsonObject { ["mi"] = m.Mi, ["smi"] = m.Smi, ["md"] = m.Duration, ["ci"] = m.RoomId } };

    /*
    NotifyAudioSaf (38): {"data":{"ci","crt","fr","nn","mi","smi","ts","pc","rl","md":seconds,"ur":unreadCount,"ry":readByForUser 0|1}}
    */
    public JsonObject AudioSafJson(Msg m, string forUser) => new()
    {
        ["data"] = new JsonObject { ["ci"] = m.RoomId, ["crt"] = Rooms[m.RoomId].Type, ["fr"] = m.From, ["nn"] = Nick(m.From), ["mi"] = m.Mi,
            ["smi"] = m.Smi, ["ts"] = m.Ts, ["pc"] = Rooms[m.RoomId].Members.Count, ["rl"] = RecipientList(m), ["md"] = m.Duration,
            ["ur"] = m.Unread.Count, ["ry"] = m.Unread.Contains(forUser) ? 0 : 1 }
    };

    /// <summary>A finished voice message reaches its recipients: sessions that had its 34 get 35, their other
    /// live sessions 38; recipients with no live session get 38 at their next login.</summary>
    void AudioArrive(Msg m, List<Session> heard)
    {
        foreach (var u in m.To)
        {
            foreach (var r in SessionsOf(u))
            {
                if (heard.Contains(r)) r.Event(35, AudioEndJson(m));
                else r.Event(38, AudioSafJson(m, u));
                audioGot.Add((m.Smi, u));
            }
        }
    }

    /*
    Audio_BeginResponse (33): {"result":{"rst":0,"rm":""},"data":{"ci","crt","fl":"<smi>.amr","mi","rl","smi","ts"}}
    */
    public void KmxStartAudioRecord(Session s, JsonArray a)
    {
        var room = RoomFor(s, (string)a[2], (string)a[0], (int)a[3]);
        var m = NewAudio(s, room, (string)a[1]);
        Msgs.Add(m);    // stored now: a recipient whose window is open reads it on 34 (CheckMessage needs it)
        recordings[s] = new Recording { M = m, Start = DateTime.UtcNow, Heard = m.To.SelectMany(SessionsOf).ToList() };
        s.Event(33, Ok(new JsonObject { ["ci"] = room.Id, ["crt"] = room.Type, ["fl"] = m.Smi + ".amr", ["mi"] = m.Mi, ["rl"] = RecipientList(m), ["smi"] = m.Smi, ["ts"] = m.Ts }));
        foreach (var r in recordings[s].Heard) r.Event(34, AudioBeginJson(m));
    }

    /*
    Audio_Done (36) to the recording session: {"data":{"mi","smi","md":seconds}}
    */
    public void KmxStopRecording(Session s, JsonArray a)
    {
        if (!recordings.Remove(s, out var rec)) return;
        var m = rec.M;
        m.Duration = Math.Max(1, (int)(DateTime.UtcNow - rec.Start).TotalSeconds);
        AudioArrive(m, rec.Heard);
        s.Event(36, new JsonObject { ["data"] = new JsonObject { ["mi"] = m.Mi, ["smi"] = m.Smi, ["md"] = m.Duration } });
    }

    [OnLogin]
    void AudioLogin(Session s)
    {
        foreach (var m in Msgs.Where(m => m.Type == 100 && m.Unread.Contains(s.User) && Rooms[m.RoomId].Members.Contains(s.User)).ToList())
        {
            if (audioGot.Add((m.Smi, s.User))) s.Event(38, AudioSafJson(m, s.User));
        }
    }

    /*
    ForwardAudioMessageResponse (16): {"result":{"rst":0,"rm":""},"data":{"ci":room,"smi":the new message}}
    The other members get 34 and 35, the caller's sessions 38.
    */
    public void KmxSendForwardAudioMessage(Session s, JsonArray a)
    {
        var src = Msgs.FirstOrDefault(m => m.Smi == (string)a[0]);
        if (src == null) { s.Event(16, Fail(1, "음성메시지가 없습니다."), 1); return; }
        var room = RoomFor(s, (string)a[1], (string)a[2], (int)a[3]);
        var m = NewAudio(s, room, NewId());
        m.Duration = src.Duration;
        Msgs.Add(m);
        s.Event(16, Ok(new JsonObject { ["ci"] = room.Id, ["smi"] = m.Smi }));
        var heard = m.To.SelectMany(SessionsOf).ToList();
        foreach (var r in heard) r.Event(34, AudioBeginJson(m));
        AudioArrive(m, heard);
        foreach (var r in SessionsOf(s.User)) r.Event(38, AudioSafJson(m, s.User));
    }

    /*
    SafAudioResponse (13): {"result":{"rst":0,"rm":""},"data":{"smi","md":seconds}}
    */
    public void KmxSendAudioSAFQuery(Session s, JsonArray a)
    {
        var m = Msgs.FirstOrDefault(m => m.Smi == (string)a[0]);
        if (m == null) s.Event(13, Fail(1, "음성메시지가 없습니다."), 1);
        else s.Event(13, Ok(new JsonObject { ["smi"] = m.Smi, ["md"] = m.Duration }));
    }

    /*
    Upload: KmxAttachFileUpload [fileName,path,ci,mi], KmxUploadChunk [mi,base64]..., then KmxUploadEnd [mi]
    -> `UPLOADED <ci> <mi> <url>`, or KmxUploadCancel [mi] -> dropped, no answer.
    */
    public void KmxAttachFileUpload(Session s, JsonArray a) => pendingUploads[(string)a[3]] = new PendingUpload { FileName = Path.GetFileName((string)a[0]), Ci = (string)a[2] };

    public void KmxUploadChunk(Session s, JsonArray a) => pendingUploads[(string)a[0]].Data.Write(Convert.FromBase64String((string)a[1]));

    public void KmxUploadCancel(Session s, JsonArray a) => pendingUploads.Remove((string)a[0]);

    public void KmxUploadEnd(Session s, JsonArray a)
    {
        if (!pendingUploads.Remove((string)a[0], out var up)) return;
        string fid = NewId(), path = Path.Combine(FilesDir, fid, up.FileName);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, up.Data.ToArray());
        storedFiles[fid] = path;
        s.Line($"UPLOADED {up.Ci} {a[0]} {FileUrl}{fid}");
    }

    [Http("/channel/file/download")]
    public object FileDownload(Dictionary<string, string> q) => storedFiles.TryGetValue(q.GetValueOrDefault("fid", ""), out var path) ? (object)File.ReadAllBytes(path) : "";

    /*
    Download: KmxAttachFileDownLoad [url,fullFilePathName,ci,mi] -> `DLCHUNK <mi> <done> <total> <base64>` per
    32768 bytes, then `DOWNLOADED 1 <ci> <mi>` (`DOWNLOADED 0 <ci> <mi>` for an unknown fid).
    */
    public void KmxAttachFileDownLoad(Session s, JsonArray a)
    {
        string ci = (string)a[2], mi = (string)a[3];
        if (!storedFiles.TryGetValue(((string)a[0]).Split("fid=").Last(), out var path)) { s.Line($"DOWNLOADED 0 {ci} {mi}"); return; }
        var bytes = File.ReadAllBytes(path);
        for (int done = 0, n; done < bytes.Length; done += n)
        {
            n = Math.Min(32768, bytes.Length - done);
            s.Line($"DLCHUNK {mi} {done + n} {bytes.Length} {Convert.ToBase64String(bytes, done, n)}");
        }
        s.Line($"DOWNLOADED 1 {ci} {mi}");
    }

    /// <summary>Every chunk is already sent inside KmxAttachFileDownLoad: nothing is left to stop.</summary>
    public void KmxDownloadCancel(Session s, JsonArray a) { }

    /// <summary>Seed notices become messages in each addressee's saved box.</summary>
    public void InitNotices()
    {
        foreach (var n in Seed.notices)
        {
            var m = new Msg { Smi = NewId(), RoomId = SaveBox(n.to).Id, From = n.from, To = { n.to }, Text = n.text, Ts = Now(), ChatMessage = 1,
                DirectView = n.directView, LinkScreenID = n.linkScreenID, MetaData = n.metaData };
            if (n.important == 1) m.Important.Add(n.to);
            if (n.read == 0) m.Unread.Add(n.to);
            Msgs.Add(m);
        }
    }

    /*
    The caller's saved-box messages, newest first, as NotifyTextMessage (43) with saf 1, then
    SaveListResponse (12): {"result":{"rst":0,"rm":""},"data":{"cnt":messages sent}}
    args: lastMessageID, numberOfMessage, startDate, endDate, searchString, searchType, save, read (-1 all, 0 unread,
    1 read), importantYn (-1 all, 1 important, 0 not), messageLevel
    */
    public void KmxSendSaveList(Session s, JsonArray a)
    {
        string box = "ifm" + s.User, search = (string)a[4];
        int read = (int)a[7], important = (int)a[8];
        long.TryParse((string)a[0], out long before);
        var list = Msgs.Where(m => m.RoomId == box && !m.Deleted.Contains(s.User)
                && (read == -1 || m.Unread.Contains(s.User) == (read == 0))
                && (important == -1 || m.Important.Contains(s.User) == (important == 1))
                && (search == "" || m.Text.Contains(search))
                && (before == 0 || long.Parse(m.Smi) < before))
            .OrderByDescending(m => long.Parse(m.Smi)).Take((int)a[1]).ToList();
        foreach (var m in list) s.Event(43, MsgJson(m, s.User, 1));
        s.Event(12, Ok(new JsonObject { ["cnt"] = list.Count }));
    }

    /*
    ChangeMessageStatusResponse (23) to the caller, NotifyChangeMessageStatus (47) to its other sessions:
    {"result":{"rst":0,"rm":""},"data":{"smi","ms":"I" important|"R" not important|"E" deleted|"S" saved,"ci"}}
    */
    public void KmxSendChangeMessageStatus(Session s, JsonArray a)
    {
        string smi = (string)a[0], ms = (string)a[1];
        var m = Msgs.FirstOrDefault(m => m.Smi == smi);
        if (m == null) { s.Event(23, Fail(1, "메시지가 없습니다."), 1); return; }
        if (ms == "I") m.Important.Add(s.User);
        else if (ms == "R") m.Important.Remove(s.User);
        else if (ms == "E") m.Deleted.Add(s.User);
        var data = Ok(new JsonObject { ["smi"] = smi, ["ms"] = ms, ["ci"] = m.RoomId });
        s.Event(23, data);
        ToUser(s.User, 47, data, s);
    }

    /*
    GET /channel/msg/saveMsg?unm=&smi= : copies a chat message of a room unm belongs to into unm's saved box, read.
    -> {"code":"000","msg":""} | {"code":"100","msg":reason}
    */
    [Http("/channel/msg/saveMsg")]
    public object SaveMsg(Dictionary<string, string> q)
    {
        string user = q.GetValueOrDefault("unm", "");
        var m = Msgs.FirstOrDefault(m => m.Smi == q.GetValueOrDefault("smi", ""));
        string reason = m == null ? "메시지가 없습니다." : !Rooms[m.RoomId].Members.Contains(user) ? "대화방 참여자가 아닙니다." : "";
        if (reason == "")
        {
            Msgs.Add(new Msg { Smi = NewId(), RoomId = SaveBox(user).Id, From = m.From, To = { user }, Mi = m.Mi, Type = m.Type, Text = m.Text, Ts = m.Ts,
                Url = m.Url, FileName = m.FileName, FileSize = m.FileSize, Duration = m.Duration, Level = m.Level, ChatMessage = 1 });
        }
        return new JsonObject { ["code"] = reason == "" ? "000" : "100", ["msg"] = reason }.ToJsonString();
    }

    /*
    Live notice (the server-side command): GET /admin/notice?to=&from=&text=[&dv=1&lsi=screen id]
    -> {"result":"OK","smi":serverMsgId}; a new unread saved-box message pushed as 43 (saf 0, cm 1).
    */
    [Http("/admin/notice")]
    public object AdminNotice(Dictionary<string, string> q)
    {
        string to = q["to"];
        var m = new Msg { Smi = NewId(), RoomId = SaveBox(to).Id, From = q["from"], To = { to }, Unread = { to }, Text = q["text"], Ts = Now(), ChatMessage = 1,
            DirectView = q.GetValueOrDefault("dv") == "1" ? 1 : 0, LinkScreenID = q.GetValueOrDefault("lsi", "") };
        Deliver(m, null);
        return new JsonObject { ["result"] = "OK", ["smi"] = m.Smi }.ToJsonString();
    }
}
