// Stand-in for the messenger's server (not the real one): sessions, the call dispatch and the
// shared in-memory model. Each area's calls and REST paths are in the other Hub.*.cs files.
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

[AttributeUsage(AttributeTargets.Method)]
public class HttpAttribute(string path) : Attribute { public string Path = path; }
[AttributeUsage(AttributeTargets.Method)]
public class OnLoginAttribute : Attribute { }
[AttributeUsage(AttributeTargets.Method)]
public class OnLogoutAttribute : Attribute { }

public class Dept { public string deptCd, deptName, fullDeptName, parentDeptCd, deptLevel, updateDate; public int displayOrder, useYn; }
public class User
{
    public string userName, password, nickName, phoneNum, corpPhone, corpMobile, rank, rankCd, deptCd, entComYear = "",
        picturlUrl = "", statusMsg = "", updateDate;
    public int autoReply, accountStatus;
}
public class Org { public string deptCd, userName, rooCd, rooName, updateDate; public int displayOrder, mammYn, useYn; }
public class Notice { public string to, from, text, linkScreenID = "", metaData = ""; public int important, read, directView; }
public class Seed { public List<Dept> depts = new(); public List<User> users = new(); public List<Org> orgs = new(); public List<Notice> notices = new(); }

public class Room { public string Id; public int Type; public string Name = ""; public int NameChanged; public List<string> Members = new(); }
public class Msg
{
    public string Smi, RoomId, From, Mi = "", Text = "", Url = "", FileName = "", LinkScreenID = "", MetaData = "";
    public int Type = 1, ChatMessage, Duration, FileSize, DirectView, Level;
    public long Ts;
    public List<string> To = new();
    public HashSet<string> Unread = new(), Important = new(), Deleted = new();
}
public class Group { public long Id; public string Name, UpdateDate; public int Deleted; public List<Member> Members = new(); }
public class Member { public long Id; public string UserName, UpdateDate; public int Deleted; }

public class Session
{
    static int lastId;
    public int Id = Interlocked.Increment(ref lastId);
    public string User = "", Version = "";
    public bool LoggedIn;
    public int Presence = 1, ServerType;
    public TcpClient Client;
    readonly object writeLock = new();

    public void Line(string line)
    {
        try
        {
            var bytes = Encoding.UTF8.GetBytes(line + "\n");
            lock (writeLock) Client.GetStream().Write(bytes);
        }
        catch (Exception) { }
    }

    public void Event(int evt, JsonNode data, int rst = 0) => Line($"EVENT {evt} {rst} {data.ToJsonString()}");
    public void Close() { try { Client.Close(); } catch (Exception) { } }
}

public partial class Hub
{
    public readonly object Lock = new();
    public Seed Seed;
    public string FilesDir;
    public List<Session> Sessions = new();
    public Dictionary<string, Room> Rooms = new();
    public List<Msg> Msgs = new();
    public Dictionary<string, Dictionary<long, Group>> Groups = new();
    static long lastId = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() * 1000;
    static readonly JsonSerializerOptions seedOptions = new() { IncludeFields = true, PropertyNameCaseInsensitive = true };

    public Hub(string seedPath, string filesDir)
    {
        Seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(seedPath), seedOptions);
        FilesDir = filesDir;
        Directory.CreateDirectory(FilesDir);
        foreach (var m in GetType().GetMethods().Where(m => m.Name.StartsWith("Init") && m.GetParameters().Length == 0)) m.Invoke(this, null);
    }

    public static long Now() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    public static string Stamp() => DateTime.Now.ToString("yyyyMMddHHmmssfff");
    public string NewId() => Interlocked.Increment(ref lastId).ToString();
    public User FindUser(string userName) => Seed.users.FirstOrDefault(u => u.userName == userName);
    public string Nick(string userName) => FindUser(userName)?.nickName ?? userName;
    public IEnumerable<Session> SessionsOf(string user) => Sessions.Where(s => s.LoggedIn && s.User == user).ToList();

    public void ToUser(string user, int evt, JsonNode data, Session except = null)
    {
        foreach (var s in SessionsOf(user)) if (s != except) s.Event(evt, data.DeepClone());
    }

    public static JsonObject Ok(JsonObject data = null) => new() { ["result"] = new JsonObject { ["rst"] = 0, ["rm"] = "" }, ["data"] = data ?? new JsonObject() };
    public static JsonObject Fail(int rst, string rm) => new() { ["result"] = new JsonObject { ["rst"] = rst, ["rm"] = rm }, ["data"] = new JsonObject() };

    public Session Open(TcpClient client)
    {
        var s = new Session { Client = client };
        lock (Lock) Sessions.Add(s);
        return s;
    }

    /// <summary>Reads the session's call lines until its connection ends, then ends the session.</summary>
    public void Serve(Session s)
    {
        try
        {
            using var reader = new StreamReader(s.Client.GetStream(), new UTF8Encoding(false));
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.Length > 0) Dispatch(s, line);
            }
        }
        catch (Exception) { }
        lock (Lock) End(s);
    }

    void Dispatch(Session s, string line)
    {
        JsonObject call;
        try { call = JsonNode.Parse(line).AsObject(); }
        catch (Exception) { Console.WriteLine("bad line: " + line); return; }
        string fn = (string)call["fn"];
        var method = GetType().GetMethod(fn, new[] { typeof(Session), typeof(JsonArray) });
        if (method == null) { Console.WriteLine("unknown call " + fn); return; }
        if (!s.LoggedIn && fn != "KmxLogInServerUM" && fn != "KmxLogInServer") { Console.WriteLine("call before login " + fn); return; }
        lock (Lock)
        {
            try { method.Invoke(this, new object[] { s, call["args"]?.AsArray() ?? new JsonArray(), }); }
            catch (Exception e) { Console.WriteLine(fn + " failed: " + (e.InnerException ?? e)); }
        }
    }

    void RunHooks<T>(Session s) where T : Attribute
    {
        foreach (var m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.GetCustomAttribute<T>() != null))
        {
            try { m.Invoke(this, new object[] { s }); }
            catch (Exception e) { Console.WriteLine(m.Name + " failed: " + (e.InnerException ?? e)); }
        }
    }

    /// <summary>Ends a session once: its hooks run while it still counts, then it is closed and removed.</summary>
    public void End(Session s)
    {
        if (!Sessions.Contains(s)) return;
        if (s.LoggedIn) RunHooks<OnLogoutAttribute>(s);
        s.LoggedIn = false;
        Sessions.Remove(s);
        s.Close();
    }

    public void KmxLogInServer(Session s, JsonArray a) => KmxLogInServerUM(s, new JsonArray((string)a[0], (string)a[1], (string)a[2], "", (int)a[3], (int)a[4]));

    /*
    LoginResponse (49): {"result":{"rst":0,"rm":""},"data":{"unm":userName,"nn":nickName,"si":sessionId}}
    A wrong id or password: LOGIN 5 and LoginResponse with rst 1.
    */
    public void KmxLogInServerUM(Session s, JsonArray a)
    {
        string id = (string)a[0], password = (string)a[1];
        var user = FindUser(id);
        if (user == null || user.password != password || user.accountStatus != 0)
        {
            s.Line("LOGIN 5");
            s.Event(49, Fail(1, "아이디 또는 비밀번호가 올바르지 않습니다."), 1);
            return;
        }
        s.User = id;
        s.Version = (string)a[3];
        s.ServerType = (int)a[5];
        s.Presence = 1;
        s.LoggedIn = true;
        s.Line("LOGIN 0");
        s.Event(49, Ok(new JsonObject { ["unm"] = id, ["nn"] = user.nickName, ["si"] = s.Id }));
        RunHooks<OnLoginAttribute>(s);
    }

    public void KmxLogout(Session s, JsonArray a)
    {
        s.Line("LOGOUT 0");
        End(s);
    }

    /*
    UnReadMessageCountResponse (26): {"result":{"rst":0,"rm":""},"data":{"ccnt":unread chat messages,"scnt":unread saved-box messages}}
    */
    public void KmxSendUnReadMessageCount(Session s, JsonArray a) => s.Event(26, Ok(new JsonObject { ["ccnt"] = Unread(s.User, false), ["scnt"] = Unread(s.User, true) }));

    public int Unread(string user, bool box) => Msgs.Count(m => m.RoomId.StartsWith("ifm") == box && m.Unread.Contains(user) && !m.Deleted.Contains(user));
}
