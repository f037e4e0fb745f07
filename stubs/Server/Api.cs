// Stand-in for the app's backend and CDN: in-memory users, skins, faces and friends, and the API routes.
using System.IO.Compression;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

class User
{
    public string Id = "", Nickname = "", Password = "", QQ = "", Phone = "", DeviceId = "", RegTime = "", LastLogin = "";
    public string CurSkin = "";
    public List<string> Skins = new();
    public List<Friend> Friends = new();                          // phone friends shown in the list
    public Dictionary<string, Friend> Pending = new();            // contacts without an avatar yet, by phone
}

class Friend { public string Id = "", Name = "", Phone = "", SkinId = "", Status = ""; }

class Skin { public string Id = "", Owner = ""; public Dictionary<string, string> Fields = new(); }

static class Store
{
    public static readonly object Lock = new();
    public static readonly string[] SkinFields = { "sex", "toufa_nan", "toufa_nv", "tou", "meimao", "shenti_nan", "shenti_nv",
        "yanjing", "zui", "toufa_color", "shenti_color", "yanjing_color", "huzi", "glass", "toushi", "maozi", "bizi" };
    public static readonly Dictionary<string, User> Users = new();
    public static readonly Dictionary<string, Skin> Skins = new();
    public static readonly Dictionary<string, byte[]> Faces = new();
    public static readonly List<Friend> Stars = new();
    public static readonly List<string> Catalogue = new();
    static int nextUser = 10000, nextSkin = 0, nextFriend = 50000;

    static Store()
    {
        // Built-in skins, values in SkinFields order (sex, parts "1".."3", colours "1".."3", ornaments "" or "1","2").
        string[] catalogue = {
            "nan,1,1,1,1,1,1,1,1,1,1,1,,,,,1",
            "nv,2,2,2,2,2,2,2,2,2,2,2,,1,,,2",
            "nan,3,3,3,3,3,3,3,3,3,3,3,1,,,1,3",
            "nv,1,3,2,3,1,2,3,1,2,3,1,,,2,,1" };
        foreach (var line in catalogue) Catalogue.Add(BuiltIn(line, 200, 180, 160).Id);
        Stars.Add(new Friend { Id = NextFriend(), Name = "萌星阿喵", Status = "1",
            SkinId = BuiltIn("nan,2,1,3,1,2,1,2,3,1,2,3,2,,1,,2", 240, 200, 60).Id });
        Stars.Add(new Friend { Id = NextFriend(), Name = "萌星阿汪", Status = "1",
            SkinId = BuiltIn("nv,3,2,1,2,3,3,1,2,3,1,2,,2,,2,3", 90, 160, 240).Id });
    }

    static Skin BuiltIn(string values, byte r, byte g, byte b)
    {
        var v = values.Split(',');
        var s = NewSkin("", k => v[Array.IndexOf(SkinFields, k)]);
        Faces[s.Id] = Png(r, g, b);
        return s;
    }

    public static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
    public static string NextFriend() => (++nextFriend).ToString();

    public static User NewUser()
    {
        var u = new User { Id = (++nextUser).ToString(), RegTime = Now() };
        Users[u.Id] = u;
        return u;
    }

    public static Skin NewSkin(string owner, Func<string, string> p)
    {
        var s = new Skin { Id = (++nextSkin).ToString(), Owner = owner };
        SetFields(s, p);
        Skins[s.Id] = s;
        return s;
    }

    public static void SetFields(Skin s, Func<string, string> p)
    {
        foreach (var k in SkinFields) s.Fields[k] = p(k);
    }

    public static User? UserById(string id) => Users.GetValueOrDefault(id);
    public static User? UserByPhone(string phone) => Users.Values.FirstOrDefault(u => u.Phone == phone);
    public static Skin? SkinById(string id) => Skins.GetValueOrDefault(id);

    // A 4x4 RGB PNG of one colour.
    public static byte[] Png(byte r, byte g, byte b)
    {
        var raw = new byte[4 * 13];
        for (int y = 0; y < 4; y++)
            for (int x = 0; x < 4; x++) { int o = y * 13 + 1 + x * 3; raw[o] = r; raw[o + 1] = g; raw[o + 2] = b; }
        var z = new MemoryStream();
        using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw);
        var png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        Chunk(png, "IHDR", new byte[] { 0, 0, 0, 4, 0, 0, 0, 4, 8, 2, 0, 0, 0 });
        Chunk(png, "IDAT", z.ToArray());
        Chunk(png, "IEND", Array.Empty<byte>());
        return png.ToArray();
    }

    static void Chunk(MemoryStream png, string type, byte[] data)
    {
        var body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
        BigEndian(png, (uint)data.Length);
        png.Write(body);
        uint c = 0xFFFFFFFF;
        foreach (var b in body)
        {
            c ^= b;
            for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
        }
        BigEndian(png, ~c);
    }

    static void BigEndian(MemoryStream s, uint v)
    {
        for (int k = 3; k >= 0; k--) s.WriteByte((byte)(v >> (8 * k)));
    }
}

static class Api
{
    public static readonly JsonSerializerOptions JsonOptions = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    // Returns a JsonObject reply, PNG bytes, or null for 404.
    public static object? Handle(string route, Func<string, string> p, byte[]? face)
    {
        User? u;
        Skin? s;
        switch (route)
        {
            case "user/regUserInfo":
            {
                string phone = p("phone");
                if (phone == "") return Msg(7);
                if (Store.UserByPhone(phone) != null) return Msg(2);
                u = Store.NewUser();
                u.Phone = phone; u.Password = p("password"); u.QQ = p("qq"); u.DeviceId = p("deviceid");
                u.Nickname = p("nickname") != "" ? p("nickname") : "用户" + phone.Substring(Math.Max(0, phone.Length - 4));
                return Login(u);
            }
            case "init/PhoneLogin":
                if (p("phone") == "") return Msg(7);
                u = Store.UserByPhone(p("phone"));
                if (u == null) return Msg(3);
                if (u.Password != p("password")) return Msg(4);
                return Login(u);
            case "init/QQLogin":
            {
                string openid = p("openid");
                if (openid == "") return Msg(7);
                u = Store.Users.Values.FirstOrDefault(x => x.QQ == openid);
                if (u == null) { u = Store.NewUser(); u.Nickname = "QQ用户"; u.QQ = openid; }
                if (p("deviceid") != "") u.DeviceId = p("deviceid");
                return Login(u);
            }
            case "user/modifyNickName":
                if ((u = Store.UserById(p("id"))) == null) return Msg(3);
                if (p("nickname") == "") return Msg(7);
                u.Nickname = p("nickname");
                return Msg(1);
            case "user/modifyPhone":
                if ((u = Store.UserById(p("id"))) == null) return Msg(3);
                if (p("phone") == "") return Msg(7);
                var holder = Store.UserByPhone(p("phone"));
                if (holder != null && holder != u) return Msg(2);
                u.Phone = p("phone");
                return Msg(1);
            case "user/modifyQQ":
                if ((u = Store.UserById(p("id"))) == null) return Msg(3);
                if (p("openid") == "") return Msg(7);
                u.QQ = p("openid");
                if (p("deviceid") != "") u.DeviceId = p("deviceid");
                return Msg(1);
            case "skin/addSkinInfo":
                if ((u = Store.UserById(p("userid"))) == null) return Msg(p("userid") == "" ? 7 : 3);
                s = Store.NewSkin(u.Id, p);
                u.Skins.Add(s.Id);
                u.CurSkin = s.Id;
                return Msg(1, s.Id);
            case "skin/saveSkinInfo":
                if ((s = Store.SkinById(p("id"))) == null) return Msg(5);
                Store.SetFields(s, p);
                if ((u = Store.UserById(s.Owner)) != null) u.CurSkin = s.Id;
                return Msg(1);
            case "skin/saveSkinFace":
                if ((s = Store.SkinById(p("id"))) == null) return Msg(5);
                if (face == null) return Msg(6);
                Store.Faces[s.Id] = face;
                return Msg(1);
            case "skin/getSkinInfoById":
                if ((s = Store.SkinById(p("id"))) == null) return Msg(5);
                return Msg(1, SkinJson(s));
            case "skin/getSkinListByUserId":
                if ((u = Store.UserById(p("userid"))) == null) return Msg(3);
                return Msg(1, SkinList(u));
            case "skin/getSkinFace":
                return Store.Faces.GetValueOrDefault(p("id"));
            case "upload/getMatchSkin":
            {
                if (face == null) return Msg(6);
                var o = Msg(1);
                // Templates without an id: saving a matched skin adds one of the user's own.
                o["skinlists"] = new JsonArray(Store.Catalogue.Select(id => { var j = SkinJson(Store.Skins[id]); j["id"] = ""; return (JsonNode)j; }).ToArray());
                return o;
            }
            case "friend/getFriendList":
                if ((u = Store.UserById(p("userid"))) == null) return Msg(3);
                return Msg(1, new JsonObject
                {
                    ["star"] = FriendArray(Store.Stars),
                    ["phone"] = FriendArray(u.Friends),
                    ["qq"] = new JsonArray(),
                    ["weibo"] = new JsonArray(),
                });
            case "friend/judgePhoneFriend":
            {
                if ((u = Store.UserById(p("userid"))) == null) return Msg(3);
                string phone = p("phone");
                if (phone == "") return Msg(7);
                var existing = u.Friends.Find(f => f.Phone == phone);
                var other = Store.UserByPhone(phone);
                if (other != null && other.CurSkin != "")
                {
                    var f = existing ?? new Friend { Id = other.Id };
                    if (existing == null) u.Friends.Add(f);
                    f.Name = p("name") != "" ? p("name") : other.Nickname;
                    f.Phone = phone; f.SkinId = other.CurSkin; f.Status = "1";
                    u.Pending.Remove(phone);
                    return Msg(1, FriendJson(f));
                }
                if (existing != null) return Msg(1, FriendJson(existing));
                if (!u.Pending.TryGetValue(phone, out var pending))
                    u.Pending[phone] = pending = new Friend { Id = Store.NextFriend(), Phone = phone, Status = "0" };
                pending.Name = p("name") != "" ? p("name") : phone;
                return Msg(1, FriendJson(pending));
            }
            case "friend/saveFriendSkin":
            {
                if ((u = Store.UserById(p("userid"))) == null) return Msg(3);
                string phone = p("phone");
                if (phone == "") return Msg(7);
                if (face == null) return Msg(6);
                s = Store.NewSkin("", p);
                Store.Faces[s.Id] = face;
                var f = u.Friends.Find(x => x.Phone == phone);
                if (f == null)
                {
                    if (!u.Pending.Remove(phone, out f)) f = new Friend { Id = Store.NextFriend(), Name = phone, Status = "0" };
                    u.Friends.Add(f);
                }
                if (p("name") != "") f.Name = p("name");
                f.Phone = phone; f.SkinId = s.Id;
                return Msg(1, s.Id);
            }
        }
        return null;
    }

    static JsonObject Msg(int msg, JsonNode? result = null)
    {
        var o = new JsonObject { ["msg"] = msg };
        if (result != null) o["result"] = result;
        return o;
    }

    static JsonObject Login(User u)
    {
        u.LastLogin = Store.Now();
        var o = Msg(1);
        o["userinfo"] = new JsonObject
        {
            ["id"] = u.Id, ["nickname"] = u.Nickname, ["password"] = u.Password, ["qq"] = u.QQ,
            ["phone"] = u.Phone, ["deviceid"] = u.DeviceId, ["regtime"] = u.RegTime, ["lastlogin"] = u.LastLogin,
        };
        var cur = Store.SkinById(u.CurSkin);
        o["skininfo"] = cur != null ? SkinJson(cur) : "";
        o["skinlist"] = u.Skins.Count > 0 ? SkinList(u) : "";
        return o;
    }

    static JsonObject SkinJson(Skin s)
    {
        var o = new JsonObject { ["id"] = s.Id };
        foreach (var k in Store.SkinFields) o[k] = s.Fields.GetValueOrDefault(k, "");
        return o;
    }

    static JsonArray SkinList(User u) =>
        new JsonArray(u.Skins.Select((id, i) => (JsonNode)new JsonObject { ["id"] = id, ["name"] = u.Nickname + " " + (i + 1) }).ToArray());

    static JsonObject FriendJson(Friend f) => new JsonObject
    {
        ["id"] = f.Id, ["name"] = f.Name, ["phone"] = f.Phone, ["skinid"] = f.SkinId, ["status"] = f.Status,
    };

    static JsonArray FriendArray(List<Friend> list) => new JsonArray(list.Select(f => (JsonNode)FriendJson(f)).ToArray());
}
