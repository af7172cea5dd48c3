// Stand-in for the messenger server's "my list" service (not the real one): a user's contact groups
// and their members, the list events 3-8, the notices 39-42 to the user's other sessions, and the
// REST paths /channel/msg/groupList and /channel/msg/groupUserList.
using System.Text.Json.Nodes;

public partial class Hub
{
    Dictionary<long, Group> GroupsOf(string user)
    {
        if (!Groups.TryGetValue(user, out var groups)) Groups[user] = groups = new();
        return groups;
    }

    static JsonObject GroupJson(Group g) => new() { ["gid"] = g.Id, ["gnm"] = g.Name, ["st"] = g.Deleted, ["ud"] = g.UpdateDate };
    static JsonObject MemberJson(Group g, Member m) => new() { ["guid"] = m.Id, ["gid"] = g.Id, ["unm"] = m.UserName, ["st"] = m.Deleted, ["ud"] = m.UpdateDate };
    static bool After(string date, string since) => string.IsNullOrEmpty(since) || string.CompareOrdinal(date, since) > 0;

    /*
    GroupListResponse (3) and GET /channel/msg/groupList?unm=&ud=:
      {"result":{"rst":0,"rm":""},"data":{"groupList":[{"gid":groupId,"gnm":name,"st":deleted 0|1,"ud":updateDate}]}}
    GroupUserListResponse (7) and GET /channel/msg/groupUserList?unm=&ud=&gid= (gid 0 = every group):
      {"result":{"rst":0,"rm":""},"data":{"userList":[{"guid":memberId,"gid":groupId,"unm":userName,"st":deleted 0|1,"ud":updateDate}]}}
    Only rows changed after ud (all when ud is empty), deleted ones included with st 1.
    */
    JsonObject GroupList(string user, string since) => Ok(new JsonObject { ["groupList"] = new JsonArray(GroupsOf(user).Values.Where(g => After(g.UpdateDate, since)).Select(g => (JsonNode)GroupJson(g)).ToArray()) });

    JsonObject GroupUserList(string user, string gid, string since)
    {
        long id = string.IsNullOrEmpty(gid) ? 0 : long.Parse(gid);
        var rows = GroupsOf(user).Values.Where(g => id == 0 || g.Id == id).SelectMany(g => g.Members.Where(m => After(m.UpdateDate, since)).Select(m => (JsonNode)MemberJson(g, m)));
        return Ok(new JsonObject { ["userList"] = new JsonArray(rows.ToArray()) });
    }

    public void KmxSendGroupList(Session s, JsonArray a) => s.Event(3, GroupList(s.User, (string)a[0]));

    public void KmxSendGroupUserList(Session s, JsonArray a) => s.Event(7, GroupUserList(s.User, (string)a[0], (string)a[1]));

    [Http("/channel/msg/groupList")]
    public object HttpGroupList(Dictionary<string, string> q) => GroupList(q.GetValueOrDefault("unm", ""), q.GetValueOrDefault("ud", "")).ToJsonString();

    [Http("/channel/msg/groupUserList")]
    public object HttpGroupUserList(Dictionary<string, string> q) => GroupUserList(q.GetValueOrDefault("unm", ""), q.GetValueOrDefault("gid", ""), q.GetValueOrDefault("ud", "")).ToJsonString();

    bool NameTaken(string user, string name, long except) => GroupsOf(user).Values.Any(g => g.Deleted == 0 && g.Id != except && g.Name == name);

    /*
    GroupAddResponse (4) / GroupUpdateResponse (5): {"result":{"rst":0,"rm":""},"data":{"gid","gnm","st":0,"ud"}};
      a name the owner already uses: rst 1 "이미 사용중인 그룹명입니다.". Other sessions: NotifyGroupAdd (40) / NotifyGroupUpdate (41) {"data":{"gid","gnm","st","ud"}}.
    GroupDeleteResponse (6): {"result":...,"data":{"gid","ud"}}; other sessions: NotifyGroupDelete (42) {"data":{"gid","ud"}}.
    */
    public void KmxSendGroupAdd(Session s, JsonArray a)
    {
        string name = (string)a[0];
        if (NameTaken(s.User, name, 0)) { s.Event(4, Fail(1, "이미 사용중인 그룹명입니다."), 1); return; }
        var g = new Group { Id = long.Parse(NewId()), Name = name, UpdateDate = Stamp() };
        GroupsOf(s.User)[g.Id] = g;
        s.Event(4, Ok(GroupJson(g)));
        ToUser(s.User, 40, new JsonObject { ["data"] = GroupJson(g) }, s);
    }

    Group FindGroup(Session s, JsonNode gid) => GroupsOf(s.User).TryGetValue(long.Parse((string)gid), out var g) && g.Deleted == 0 ? g : null;

    public void KmxSendGroupUpdate(Session s, JsonArray a)
    {
        var g = FindGroup(s, a[0]);
        string name = (string)a[1];
        if (g == null) { s.Event(5, Fail(2, "그룹이 존재하지 않습니다."), 2); return; }
        if (NameTaken(s.User, name, g.Id)) { s.Event(5, Fail(1, "이미 사용중인 그룹명입니다."), 1); return; }
        g.Name = name;
        g.UpdateDate = Stamp();
        s.Event(5, Ok(GroupJson(g)));
        ToUser(s.User, 41, new JsonObject { ["data"] = GroupJson(g) }, s);
    }

    public void KmxSendGroupDelete(Session s, JsonArray a)
    {
        var g = FindGroup(s, a[0]);
        if (g == null) { s.Event(6, Fail(2, "그룹이 존재하지 않습니다."), 2); return; }
        g.Deleted = 1;
        g.UpdateDate = Stamp();
        foreach (var m in g.Members.Where(m => m.Deleted == 0)) { m.Deleted = 1; m.UpdateDate = g.UpdateDate; }
        var data = new JsonObject { ["gid"] = g.Id, ["ud"] = g.UpdateDate };
        s.Event(6, Ok(data));
        ToUser(s.User, 42, new JsonObject { ["data"] = data.DeepClone() }, s);
    }

    /*
    GroupUserUpdateResponse (8): {"result":{"rst":0,"rm":""},"data":{"userList":[member rows as in 7, removed ones st 1]}}
    NotifyGroupUserUpdate (39) to the other sessions: {"data":{"userList":[...]}}
    args: groupID, addList, deleteList (comma-separated userNames), addGroupID, groupType (unused here)
    */
    public void KmxSendGroupUserUpdate(Session s, JsonArray a)
    {
        var g = FindGroup(s, a[0]);
        if (g == null) { s.Event(8, Fail(2, "그룹이 존재하지 않습니다."), 2); return; }
        string ud = Stamp();
        var changed = new JsonArray();
        foreach (var unm in ((string)a[1]).Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            if (g.Members.Any(m => m.Deleted == 0 && m.UserName == unm)) continue;
            var m = new Member { Id = long.Parse(NewId()), UserName = unm, UpdateDate = ud };
            g.Members.Add(m);
            changed.Add(MemberJson(g, m));
        }
        foreach (var unm in ((string)a[2]).Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            foreach (var m in g.Members.Where(m => m.Deleted == 0 && m.UserName == unm))
            {
                m.Deleted = 1;
                m.UpdateDate = ud;
                changed.Add(MemberJson(g, m));
            }
        }
        s.Event(8, Ok(new JsonObject { ["userList"] = changed }));
        ToUser(s.User, 39, new JsonObject { ["data"] = new JsonObject { ["userList"] = changed.DeepClone() } }, s);
    }
}
