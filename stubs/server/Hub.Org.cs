// Stand-in for the messenger server's organization side (not the real one): user profiles, the profile
// update (status message, main department, auto reply) and presence with its batched notices.
using System.Text.Json.Nodes;

public partial class Hub
{
    // Live sessions, the most recently logged-in or changed last: a user's presence is that of their last one.
    readonly List<Session> presenceOrder = new();
    // Users whose presence changed since the last flush, with the session that caused the last change.
    readonly Dictionary<string, Session> presenceQueue = new();
    Timer presenceTimer;

    (int ps, int ol) PresenceOf(string user)
    {
        var last = presenceOrder.LastOrDefault(x => x.User == user && x.LoggedIn);
        return last == null ? (0, 0) : (last.Presence, 1);
    }

    JsonObject PresenceJson(string user, string key = "unm")
    {
        var (ps, ol) = PresenceOf(user);
        return new JsonObject { [key] = user, ["ps"] = ps, ["ol"] = ol };
    }

    void PresenceChanged(string user, Session cause)
    {
        if (presenceQueue.Count == 0) presenceTimer = new Timer(_ => { lock (Lock) FlushPresence(); }, null, 300, Timeout.Infinite);
        presenceQueue[user] = cause;
    }

    /*
    NotifyPresenceUpdate (48), one changed user, to every logged-in session but the one that caused it:
      {"data":{"cu":userName,"ps":presence,"ol":online}}
    NotifyBatchPresenceUpdate (50), several users, to every logged-in session:
      {"data":{"psList":[{"unm":userName,"ps":presence,"ol":online},...]}}
    presence: 1 available, 8 away; 0 with online 0 when the user has no session.
    */
    void FlushPresence()
    {
        var live = Sessions.Where(x => x.LoggedIn).ToList();
        if (presenceQueue.Count == 1)
        {
            var (user, cause) = presenceQueue.First();
            var data = new JsonObject { ["data"] = PresenceJson(user, "cu") };
            foreach (var x in live) if (x != cause) x.Event(48, data);
        }
        else
        {
            var data = new JsonObject { ["data"] = new JsonObject { ["psList"] = new JsonArray(presenceQueue.Keys.Select(u => (JsonNode)PresenceJson(u)).ToArray()) } };
            foreach (var x in live) x.Event(50, data);
        }
        presenceQueue.Clear();
    }

    [OnLogin]
    void PresenceLogin(Session s)
    {
        presenceOrder.Remove(s);
        presenceOrder.Add(s);
        PresenceChanged(s.User, s);
    }

    [OnLogout]
    void PresenceLogout(Session s)
    {
        var before = PresenceOf(s.User);
        presenceOrder.Remove(s);
        if (PresenceOf(s.User) != before) PresenceChanged(s.User, s);
    }

    /*
    PresenceUpdate (31), to the caller: {"result":{"rst":0,"rm":""},"data":{"unm":userName,"ps":presence,"ol":1}}
    */
    public void KmxSendPresenceUpdate(Session s, JsonArray a)
    {
        s.Presence = (int)a[0];
        presenceOrder.Remove(s);
        presenceOrder.Add(s);
        s.Event(31, Ok(PresenceJson(s.User)));
        PresenceChanged(s.User, s);
    }

    /*
    AllPresenceUpdate (32): {"result":{"rst":0,"rm":""},"data":{"psList":[{"unm":userName,"ps":presence,"ol":online},...]}}
    */
    public void KmxSendAllPresence(Session s, JsonArray a) =>
        s.Event(32, Ok(new JsonObject { ["psList"] = new JsonArray(Seed.users.Select(u => (JsonNode)PresenceJson(u.userName)).ToArray()) }));

    /*
    UserProfile (22) and GET /channel/msg/profile?unm=: {"result":{"rst":0,"rm":""},"data":{"unm":userName,"nn":nickName,
      "rk":rank,"rn":rooName of the main department,"dn":its deptName,"pn":phoneNum,"cp":corpPhone,"cm":corpMobile,
      "sm":statusMsg,"ar":autoReply 0|1,"pu":picture url,"pud":picture update date,"ps":presence,"ol":online}}
    An unknown user: rst 1.
    */
    JsonObject ProfileJson(string userName)
    {
        var u = FindUser(userName);
        if (u == null) return Fail(1, "사용자 정보가 없습니다.");
        var o = Seed.orgs.FirstOrDefault(x => x.userName == userName && x.mammYn == 1);
        var (ps, ol) = PresenceOf(userName);
        return Ok(new JsonObject
        {
            ["unm"] = u.userName, ["nn"] = u.nickName, ["rk"] = u.rank, ["rn"] = o?.rooName ?? "",
            ["dn"] = Seed.depts.FirstOrDefault(d => d.deptCd == (o?.deptCd ?? u.deptCd))?.deptName ?? "",
            ["pn"] = u.phoneNum, ["cp"] = u.corpPhone, ["cm"] = u.corpMobile, ["sm"] = u.statusMsg, ["ar"] = u.autoReply,
            ["pu"] = u.picturlUrl, ["pud"] = u.updateDate, ["ps"] = ps, ["ol"] = ol
        });
    }

    [Http("/channel/msg/profile")]
    public object ProfileHttp(Dictionary<string, string> q) => ProfileJson(q.GetValueOrDefault("unm", "")).ToJsonString();

    public void KmxSendUserProfile(Session s, JsonArray a)
    {
        var p = ProfileJson((string)a[0]);
        s.Event(22, p, (int)p["result"]["rst"]);
    }

    /*
    UserProfileUpdate (21), to the caller: {"result":{"rst":0,"rm":""},"data":{"sm":statusMsg,"dc":main deptCd,"ar":autoReply}}
    departmentCode becomes the main membership (mammYn 1, the others 0, all with a new updateDate); a department
    the user does not belong to: rst 1 and nothing is stored.
    */
    public void KmxSendUserProfileUpdate(Session s, JsonArray a)
    {
        string sm = (string)a[0], dc = (string)a[1];
        int ar = (int)a[2];
        var mine = Seed.orgs.Where(o => o.userName == s.User).ToList();
        if (!mine.Any(o => o.deptCd == dc))
        {
            s.Event(21, Fail(1, "소속 부서가 아닙니다."), 1);
            return;
        }
        var u = FindUser(s.User);
        u.statusMsg = sm;
        u.autoReply = ar;
        foreach (var o in mine)
        {
            o.mammYn = o.deptCd == dc ? 1 : 0;
            o.updateDate = Stamp();
        }
        s.Event(21, Ok(new JsonObject { ["sm"] = sm, ["dc"] = dc, ["ar"] = ar }));
    }
}
