// Stand-in for the messenger server's sign-in side (not the real one): the organization chart sync
// GET /channel/ifm/orgList, the concurrent-session list and disconnect (events 27, 28), and the
// loopback-only admin path /admin/serverNotification that sends the server notification (51).
using System.Text.Json;
using System.Text.Json.Nodes;

public partial class Hub
{
    /*
    GET /channel/ifm/orgList?ud=<yyyyMMddHHmmssfff or empty>: rows changed after ud (all when empty)
    {"result":{"rst":0,"rm":""},"data":{
     "deptList":[{"deptCd","deptName","fullDeptName","parentDeptCd","deptLevel","displayOrder","useYn","updateDate"}],
     "userList":[{"userName","nickName","phoneNum","corpPhone","corpMobile","rank","rankCd","deptCd","virtualUser","realUser",
                  "entComYear","selDeptLevel","picturlUrl","picturlPath","presence","online","accountStatus","updateDate","pictureUpdateDate"}],
     "orgList":[{"deptCd","userName","displayOrder","rooCd","rooName","useYn","updateDate","mammYn"}]}}
    presence/online as PresenceOf (Hub.Org.cs): the user's session's presence and 1 when signed in, else 0 and 0.
    */
    [Http("/channel/ifm/orgList")]
    public object HttpOrgList(Dictionary<string, string> q)
    {
        string since = q.GetValueOrDefault("ud", "");
        var depts = Seed.depts.Where(d => After(d.updateDate, since)).Select(d => JsonSerializer.SerializeToNode(d, seedOptions));
        var orgs = Seed.orgs.Where(o => After(o.updateDate, since)).Select(o => JsonSerializer.SerializeToNode(o, seedOptions));
        var users = Seed.users.Where(u => After(u.updateDate, since)).Select(u =>
        {
            var (ps, ol) = PresenceOf(u.userName);
            return (JsonNode)new JsonObject
            {
                ["userName"] = u.userName, ["nickName"] = u.nickName, ["phoneNum"] = u.phoneNum, ["corpPhone"] = u.corpPhone,
                ["corpMobile"] = u.corpMobile, ["rank"] = u.rank, ["rankCd"] = u.rankCd, ["deptCd"] = u.deptCd, ["virtualUser"] = 0,
                ["realUser"] = "", ["entComYear"] = u.entComYear, ["selDeptLevel"] = "", ["picturlUrl"] = u.picturlUrl, ["picturlPath"] = "",
                ["presence"] = ps, ["online"] = ol, ["accountStatus"] = u.accountStatus,
                ["updateDate"] = u.updateDate, ["pictureUpdateDate"] = u.updateDate
            };
        });
        return Ok(new JsonObject { ["deptList"] = new JsonArray(depts.ToArray()), ["userList"] = new JsonArray(users.ToArray()), ["orgList"] = new JsonArray(orgs.ToArray()) }).ToJsonString();
    }

    /*
    SessionListResponse (27): {"result":{"rst":0,"rm":""},"data":{"sessionList":[{"si":sessionId,"snm":name,"st":serverType,"so":1 for the asking session else 0}]}}
    SessionDisconnectResponse (28): {"result":{"rst":0,"rm":""},"data":{"si":sessionId}}; not another session of the same user: rst 1.
    The ended session is sent LOGOUT 0 before its connection closes.
    */
    public void KmxSendSessionList(Session s, JsonArray a)
    {
        var list = SessionsOf(s.User).Select(x => (JsonNode)new JsonObject { ["si"] = x.Id, ["snm"] = $"PC (버전 {x.Version})", ["st"] = x.ServerType, ["so"] = x == s ? 1 : 0 });
        s.Event(27, Ok(new JsonObject { ["sessionList"] = new JsonArray(list.ToArray()) }));
    }

    public void KmxSendSessionDisconnect(Session s, JsonArray a)
    {
        int si = (int)a[0];
        var target = SessionsOf(s.User).FirstOrDefault(x => x.Id == si && x != s);
        if (target == null) { s.Event(28, Fail(1, "종료할 수 없는 세션입니다."), 1); return; }
        target.Line("LOGOUT 0");
        End(target);
        s.Event(28, Ok(new JsonObject { ["si"] = si }));
    }

    /*
    GET /admin/serverNotification?unm=<user>[&msg=<text>]: ServerNotification (51) {"data":{"msg":text}} to every session of
    the user; answers {"result":"OK","sent":sessionCount}.
    */
    [Http("/admin/serverNotification")]
    public object HttpServerNotification(Dictionary<string, string> q)
    {
        var sessions = SessionsOf(q.GetValueOrDefault("unm", "")).ToList();
        string msg = q.GetValueOrDefault("msg", "서버 점검 안내: 서버 점검으로 접속이 종료됩니다. 점검 후 다시 로그인해 주세요.");
        foreach (var x in sessions) x.Event(51, new JsonObject { ["data"] = new JsonObject { ["msg"] = msg } });
        return new JsonObject { ["result"] = "OK", ["sent"] = sessions.Count }.ToJsonString();
    }
}
