// Stand-in of the LV map service, not the real one: a console program that answers SOAP 1.1 on a loopback
// address for the operations that RefWs calls, and only those, from its own small data file (LvData.txt).
// Features live in memory while it runs. Numbers are read and written with '.' whatever the culture.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

namespace LvWS
{
    public class Program
    {
        /// <summary>
        /// Listens on the address in its first argument, or else on the LvRemoteAddress of its .config.
        /// </summary>
        public static void Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["LvRemoteAddress"];
            LvServer server = new LvServer(LvServer.DataFile);
            server.Start(address);
            Console.WriteLine("LV stand-in listening on " + address);
            Thread.Sleep(Timeout.Infinite);
        }
    }

    public class LvServer : IDisposable
    {
        public static readonly string DataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LvData.txt");
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Lv = "http://www.ellatra.se/LvWS/";

        private readonly HttpListener _listener = new HttpListener();
        private readonly string[] _user;
        private readonly HashSet<string> _featureTypes = new HashSet<string>();
        private readonly List<Link> _links = new List<Link>();
        private readonly List<string[]> _addresses = new List<string[]>();
        private readonly HashSet<int> _sessions = new HashSet<int>();
        // Session ids and ObjectIds are handed out from this one counter.
        private int _nextId = 1;

        public LvServer(string dataFile)
        {
            Features = new Dictionary<int, XElement>();
            foreach (string line in File.ReadAllLines(dataFile, Encoding.UTF8))
            {
                if (line.Trim() == "" || line.StartsWith("#"))
                    continue;
                string[] f = line.Split('|');
                if (f[0] == "USER")
                    _user = f;
                if (f[0] == "FEATURETYPE")
                    _featureTypes.Add(f[1]);
                if (f[0] == "LINK")
                    _links.Add(new Link(int.Parse(f[1]), f[2], int.Parse(f[3]), f[4].Split(',').Select(point).ToArray()));
                if (f[0] == "ADDRESS")
                    _addresses.Add(f.Skip(1).ToArray());
            }
        }

        /// <summary>
        /// The features in LV, by ObjectId, as the LvFeature XML they were last created or updated with.
        /// </summary>
        public Dictionary<int, XElement> Features { get; private set; }

        public void Start(string address)
        {
            _listener.Prefixes.Add(new Uri(address).GetLeftPart(UriPartial.Authority) + "/");
            _listener.Start();
            new Thread(serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                XElement content;
                try
                {
                    XElement call = XDocument.Load(context.Request.InputStream).Descendants(Soap + "Body").Single().Elements().First();
                    string op = call.Name.LocalName;
                    content = new XElement(Lv + (op + "Response"), new XElement(Lv + (op + "Result"), answer(op, call)));
                }
                catch (Exception e)
                {
                    context.Response.StatusCode = 500;
                    content = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", e.Message));
                }
                XElement envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", content));
                byte[] body = Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private XElement answer(string op, XElement call)
        {
            Func<string, string> arg = name => (string)call.Elements().FirstOrDefault(e => e.Name.LocalName == name);
            Func<string, double> num = name => double.Parse(arg(name), CultureInfo.InvariantCulture);
            // The links of the asked traffic types whose street name matches the pattern.
            Func<IEnumerable<Link>> streetLinks = () => _links.Where(l => (l.Mask & int.Parse(arg("trafficTypes"))) != 0 && like(l.Name, arg("streetNamePattern")));
            // The addresses whose fields, in order, match the patterns in the named arguments.
            Func<string[], IEnumerable<string[]>> addresses = names => _addresses.Where(a => names.Select((name, i) => like(a[i], arg(name))).All(m => m));
            if (op == "Login")
            {
                if (arg("userName") != _user[1] || arg("password") != _user[2])
                    return message("Login failed for user " + arg("userName"));
                _sessions.Add(_nextId);
                return new XElement(Lv + "Root", _nextId++);
            }
            if (!new[] { "GetNearestLinks", "ProjectPoint", "CreateFeature", "UpdateFeature", "RemoveFeatures", "GetFeatures",
                         "GetFeatureListForSearchConditions", "GetStreetNames", "GetAddresses", "GetLinksForStreetName" }.Contains(op))
                throw new NotSupportedException("The LV stand-in does not answer " + op);
            if (!_sessions.Contains(int.Parse(arg("session"))))
                return message("Invalid session " + arg("session"));

            switch (op)
            {
                case "GetNearestLinks":
                    return root(streetLinks()
                        .Select(l => new { Link = l, Projection = l.project(num("easting"), num("northing")) })
                        .Where(x => x.Projection.Distance <= num("maxDistance"))
                        .OrderBy(x => x.Projection.Distance).Take(int.Parse(arg("maxNrOfResults")))
                        .Select(x => el("Link", el("LinkId", x.Link.Id), el("Name", x.Link.Name), el("Distance", text(x.Projection.Distance)))));
                case "ProjectPoint":
                    {
                        Link link = _links.FirstOrDefault(l => l.Id == int.Parse(arg("linkId")));
                        if (link == null)
                            return message("Unknown link " + arg("linkId"));
                        Projection p = link.project(num("easting"), num("northing"));
                        return root(el("LinkId", link.Id), el("Position", text(p.Position)), el("LateralPosition", p.Side),
                                    el("LateralDist", text(p.Distance)), el("WKT", "POINT (" + text(p.Easting) + " " + text(p.Northing) + ")"));
                    }
                case "CreateFeature":
                case "UpdateFeature":
                    {
                        XElement feature = XDocument.Parse(arg("feature")).Root;
                        string type = child(feature, "FeatureTypeName");
                        string linkId = feature.Descendants().Where(e => e.Name.LocalName == "LinkId").Select(e => e.Value).FirstOrDefault();
                        if (!_featureTypes.Contains(type))
                            return message("Unknown feature type " + type);
                        if (!_links.Any(l => l.Id.ToString() == linkId))
                            return message("Unknown link " + linkId);
                        int id = op == "CreateFeature" ? _nextId++ : int.Parse(child(feature, "ObjectId"));
                        if (!Features.ContainsKey(id) && op == "UpdateFeature")
                            return message("Unknown feature " + id);
                        feature.Elements().First(e => e.Name.LocalName == "ObjectId").Value = id.ToString();
                        Features[id] = feature;
                        return root(el("ObjectId", id));
                    }
                case "RemoveFeatures":
                    {
                        List<int> ids = XDocument.Parse(arg("featureVersions")).Descendants().Where(e => e.Name.LocalName == "ObjectId")
                            .Select(e => int.Parse(e.Value)).ToList();
                        if (ids.Any(i => !Features.ContainsKey(i)))
                            return message("Unknown feature " + ids.First(i => !Features.ContainsKey(i)));
                        ids.ForEach(i => Features.Remove(i));
                        return root(el("RemovedFeatures", ids.Select(i => el("FeatureVersion", el("ObjectId", i)))));
                    }
                case "GetFeatures":
                    return root(arg("objectIds").Split(';', ',').Select(s => s.Trim()).Where(s => s != "" && Features.ContainsKey(int.Parse(s)))
                        .Select(s => new XElement(Features[int.Parse(s)])));
                case "GetFeatureListForSearchConditions":
                    {
                        XElement condition = XDocument.Parse(arg("searchConditionsXmlString")).Descendants().First(e => e.Name.LocalName == "FeatureCondition");
                        string type = (string)condition.Attribute("FeatureTypeName");
                        if (!_featureTypes.Contains(type))
                            return message("Unknown feature type " + type);
                        IEnumerable<KeyValuePair<int, XElement>> hits = Features.Where(f => child(f.Value, "FeatureTypeName") == type);
                        foreach (XElement c in condition.Descendants().Where(e => e.Name.LocalName == "AttributeValueCondition"))
                        {
                            string relation = (string)c.Attribute("RelationalOperator");
                            if (relation != "equals" && relation != "notequals")
                                throw new NotSupportedException("The LV stand-in does not search with " + relation);
                            bool wanted = (relation == "equals") != ((string)c.Attribute("Negating") == "true");
                            hits = hits.Where(f => (attribute(f.Value, (string)c.Attribute("AttributeName")) == (string)c.Attribute("Value")) == wanted).ToList();
                        }
                        return root(hits.Select(f => el("Feature", el("ObjectId", f.Key), el("FeatureTypeName", type))));
                    }
                case "GetStreetNames":
                    return root(addresses(new[] { "optionalMunicipality", "optionalPostalArea", "optionalPostalCode", "streetNamePattern" })
                        .Select(a => a[3]).Distinct().OrderBy(s => s).Select(s => el("Street", el("StreetName", s))));
                case "GetAddresses":
                    return root(addresses(new[] { "municipalityPattern", "postalAreaPattern", "postalCodePattern", "streetNamePattern", "streetNumPattern" })
                        .Select(a => el("Address", el("Municipality", a[0]), el("PostalArea", a[1]), el("PostalCode", a[2]),
                                        el("StreetName", a[3]), el("StreetNum", a[4]), el("WKT", "POINT (" + a[5] + ")"))));
                default: // GetLinksForStreetName
                    return root(streetLinks()
                        .Take(int.Parse(arg("maxNrOfResults"))).Select(l => el("Link", el("LinkId", l.Id), el("Name", l.Name))));
            }
        }

        private static XElement el(string name, params object[] content)
        {
            return new XElement(Lv + name, content);
        }

        private static XElement root(params object[] content)
        {
            return el("Root", content);
        }

        private static XElement message(string text)
        {
            return root(el("Message", text));
        }

        private static string child(XElement e, string name)
        {
            return e.Elements().Where(c => c.Name.LocalName == name).Select(c => c.Value).FirstOrDefault();
        }

        /// <summary>
        /// The value of a feature's attribute, found by its AttributeName; "" when the feature has none.
        /// </summary>
        public static string attribute(XElement feature, string name)
        {
            return feature.Descendants().Where(e => e.Name.LocalName == "AttributeValue" && child(e, "AttributeName") == name)
                .Select(e => child(e, "Value")).FirstOrDefault() ?? "";
        }

        /// <summary>
        /// An empty pattern matches everything; '*' stands for any text.
        /// </summary>
        private static bool like(string value, string pattern)
        {
            return string.IsNullOrEmpty(pattern)
                || Regex.IsMatch(value, "^" + Regex.Escape(pattern).Replace(@"\*", ".*") + "$", RegexOptions.IgnoreCase);
        }

        private static string text(double d)
        {
            return d.ToString("0.######", CultureInfo.InvariantCulture);
        }

        private static double[] point(string en)
        {
            return en.Trim().Split(' ').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        }

        private class Projection
        {
            public double Position, Distance, Easting, Northing;
            public string Side;
        }

        private class Link
        {
            public readonly int Id;
            public readonly string Name;
            public readonly int Mask;
            private readonly double[][] _line;

            public Link(int id, string name, int mask, double[][] line)
            {
                Id = id;
                Name = name;
                Mask = mask;
                _line = line;
            }

            /// <summary>
            /// The point of the line nearest to (e, n): how far along the line it lies (0..1), on which side
            /// of the line's direction (e, n) is, and how far from it in metres.
            /// </summary>
            public Projection project(double e, double n)
            {
                Projection best = null;
                double walked = 0;
                for (int i = 1; i < _line.Length; i++)
                {
                    double[] a = _line[i - 1], b = _line[i];
                    double de = b[0] - a[0], dn = b[1] - a[1], length = Math.Sqrt(de * de + dn * dn);
                    double t = Math.Max(0, Math.Min(1, ((e - a[0]) * de + (n - a[1]) * dn) / (length * length)));
                    Projection p = new Projection { Easting = a[0] + t * de, Northing = a[1] + t * dn, Position = walked + t * length };
                    p.Distance = Math.Sqrt(Math.Pow(e - p.Easting, 2) + Math.Pow(n - p.Northing, 2));
                    double cross = de * (n - a[1]) - dn * (e - a[0]);
                    p.Side = cross > 0 ? "Left" : cross < 0 ? "Right" : "Middle";
                    if (best == null || p.Distance < best.Distance)
                        best = p;
                    walked += length;
                }
                best.Position /= walked;
                return best;
            }
        }
    }
}
