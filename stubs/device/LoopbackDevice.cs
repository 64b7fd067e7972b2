// Stand-in for the printer device on the network: answers the OpenAPI requests the program sends
// (HTTP GET /OpenAPI/DeviceDescription/ on port 80, then SOAP AppReqLogin, AppReqLogout and
// AppReqGetFileInfo[ForDriver] on the port the description names) from the device data file
// stubs/device-data.txt, on the address that file gives (127.0.0.1). Each listener serves a
// bounded number of requests, one connection each ("Connection: Close").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace VALLANOR.Stubs.Device
{
    public sealed class LoopbackDevice : IDisposable
    {
        private const int MaxRequests = 200;
        private const int HttpPort = 80;

        private readonly List<KeyValuePair<string, string>> _data = new List<KeyValuePair<string, string>>();
        private readonly HashSet<string> _authKeys = new HashSet<string>();
        private readonly List<TcpListener> _listeners = new List<TcpListener>();
        private volatile bool _stopped;
        private int _nextKey;

        public LoopbackDevice(string dataFile)
        {
            foreach (var line in File.ReadAllLines(dataFile))
            {
                int eq = line.IndexOf('=');
                if (!line.StartsWith("#") && eq > 0)
                {
                    _data.Add(new KeyValuePair<string, string>(line.Substring(0, eq), line.Substring(eq + 1)));
                }
            }
        }

        public string Address { get { return Get("address"); } }

        public void Start()
        {
            Listen(HttpPort, DeviceDescription);
            Listen(int.Parse(Get("oapi.port")), Soap);
        }

        public void Dispose()
        {
            _stopped = true;
            foreach (var listener in _listeners)
            {
                listener.Stop();
            }
        }

        private string Get(string key)
        {
            return _data.Where(p => p.Key == key).Select(p => p.Value).FirstOrDefault() ?? "";
        }

        private IEnumerable<string[]> Items(string key)
        {
            return _data.Where(p => p.Key == key).Select(p => p.Value.Split('|'));
        }

        private void Listen(int port, Func<string, string, string> answer)
        {
            var listener = new TcpListener(IPAddress.Parse(Address), port);
            // Another run may still hold the port for a moment.
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    listener.Start();
                    break;
                }
                catch (SocketException) when (attempt < 50)
                {
                    Thread.Sleep(100);
                }
            }
            _listeners.Add(listener);
            var thread = new Thread(() =>
            {
                for (int served = 0; served < MaxRequests && !_stopped; served++)
                {
                    try
                    {
                        using (var client = listener.AcceptTcpClient())
                        {
                            Serve(client, answer);
                        }
                    }
                    catch (SocketException)
                    {
                    }
                    catch (IOException)
                    {
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Reads a request only as a header up to the first blank line plus as many further bytes
        /// as Content-Length gives, or none without that line; unlike an HTTP/1.1 server, this stub
        /// does not assemble a chunked request body.
        /// </summary>
        private static void Serve(TcpClient client, Func<string, string, string> answer)
        {
            var stream = client.GetStream();
            stream.ReadTimeout = 5000;
            var received = new MemoryStream();
            var buffer = new byte[8192];
            int headerEnd = -1, contentLength = 0;
            while (headerEnd < 0 || received.Length < headerEnd + contentLength)
            {
                int n = stream.Read(buffer, 0, buffer.Length);
                if (n == 0)
                {
                    break;
                }
                received.Write(buffer, 0, n);
                string text = Encoding.UTF8.GetString(received.ToArray());
                if (headerEnd < 0 && (headerEnd = text.IndexOf("\r\n\r\n")) >= 0)
                {
                    headerEnd += 4;
                    var length = text.Substring(0, headerEnd).Split('\n')
                        .FirstOrDefault(l => l.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase));
                    contentLength = length == null ? 0 : int.Parse(length.Substring(15).Trim());
                }
            }
            string request = Encoding.UTF8.GetString(received.ToArray());
            int split = Math.Max(headerEnd, 0);
            byte[] reply = Encoding.UTF8.GetBytes(answer(request.Substring(0, split), request.Substring(split)));
            stream.Write(reply, 0, reply.Length);
        }

        private static string Response(string status, string body)
        {
            return "HTTP/1.1 " + status + "\r\nContent-Type: text/xml; charset=utf-8\r\nContent-Length: "
                + Encoding.UTF8.GetByteCount(body) + "\r\nConnection: close\r\n\r\n" + body;
        }

        private string DeviceDescription(string header, string body)
        {
            if (!header.StartsWith("GET /OpenAPI/DeviceDescription"))
            {
                return Response("404 Not Found", "");
            }
            var description = new XElement("DeviceDescription",
                new XElement("OpenApiConfiguration",
                    new XElement("Ssl", Get("oapi.ssl")),
                    new XElement("PortNo", Get("oapi.port"))),
                new XElement("Version",
                    new XElement("Major", Get("oapi.major")),
                    new XElement("Minor", Get("oapi.minor"))));
            return Response("200 OK", "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + description);
        }

        private static string Value(XElement root, string name)
        {
            var element = root.Descendants().FirstOrDefault(e => e.Name.LocalName == name);
            return element == null ? "" : element.Value;
        }

        private string Soap(string header, string body)
        {
            XElement operation;
            try
            {
                var envelope = XElement.Parse(body.Substring(body.IndexOf('<')));
                operation = envelope.Elements().First(e => e.Name.LocalName == "Body").Elements().First();
            }
            catch (Exception)
            {
                return Fault("IllegalRequest", "The request is not a SOAP envelope.");
            }
            switch (operation.Name.LocalName)
            {
                case "AppReqLogin":
                    return Login(operation);
                case "AppReqLogout":
                    lock (_authKeys)
                    {
                        _authKeys.Remove(Value(operation, "AuthKey"));
                    }
                    return Envelope(new XElement("AppResLogout", Ack()));
                case "AppReqGetFileInfoForDriver":
                    return FileInfo(operation);
                case "AppReqGetFileInfo":
                    lock (_authKeys)
                    {
                        if (!_authKeys.Contains(Value(operation, "AuthKey")))
                        {
                            return Fault("AuthKeyInvalid", "The authentication key is not valid.");
                        }
                    }
                    return FileInfo(operation);
                default:
                    return Fault("IllegalRequest", "Unknown operation " + operation.Name.LocalName + ".");
            }
        }

        private string Login(XElement operation)
        {
            string userName = Value(operation, "UserName");
            bool isPublic = Value(operation, "UserType") == "Public" || userName == "";
            if (isPublic && Get("auth.publicUser") != "true")
            {
                return Fault("AuthIllegalAccount", "Public users may not use the device.");
            }
            if (!isPublic)
            {
                var user = Items("user").FirstOrDefault(u => u[0] == userName);
                if (user == null)
                {
                    return Fault("AuthIllegalAccount", "Unknown user " + userName + ".");
                }
                if (user.Length < 2 || user[1] != Value(operation, "Password"))
                {
                    return Fault("AuthIllegalPassword", "Wrong password.");
                }
            }
            string key;
            lock (_authKeys)
            {
                key = "AUTH" + (++_nextKey).ToString("D8");
                _authKeys.Add(key);
            }
            return Envelope(new XElement("AppResLogin", Ack(), new XElement("AuthKey", key)));
        }

        private string FileInfo(XElement operation)
        {
            if (Value(operation, "RequestItem") != "IccProfile")
            {
                return Fault("IllegalRequestItem", "Only IccProfile is served.");
            }
            int start, length;
            int.TryParse(Value(operation, "Start"), out start);
            int.TryParse(Value(operation, "Length"), out length);
            var profiles = Items("icc").Skip(Math.Max(start, 1) - 1).Take(Math.Min(length, 20)).Select(p =>
                new XElement("IccProfile",
                    new XElement("Name", p[1]),
                    new XElement("FileName", p[0]),
                    new XElement("Source", p[2]),
                    new XElement("ColorSpace", p[3])));
            return Envelope(new XElement(operation.Name.LocalName.Replace("AppReq", "AppRes"), Ack(),
                new XElement("IccProfileList", new XElement("ArraySize", profiles.Count()), profiles)));
        }

        private static XElement Ack()
        {
            return new XElement("Result", new XElement("ResultInfo", "Ack"));
        }

        private static string Envelope(XElement content)
        {
            XNamespace e = "http://schemas.xmlsoap.org/soap/envelope/";
            var envelope = new XElement(e + "Envelope", new XAttribute(XNamespace.Xmlns + "e", e.NamespaceName),
                new XElement(e + "Body", content));
            return Response("200 OK", "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + envelope.ToString(SaveOptions.DisableFormatting));
        }

        private static string Fault(string details, string description)
        {
            XNamespace e = "http://schemas.xmlsoap.org/soap/envelope/";
            var envelope = new XElement(e + "Envelope", new XAttribute(XNamespace.Xmlns + "e", e.NamespaceName),
                new XElement(e + "Body",
                    new XElement(e + "Fault",
                        new XElement("faultcode", "e:Client"),
                        new XElement("faultstring", description),
                        new XElement("detail",
                            new XElement("ErrorDetails", details),
                            new XElement("ErrorDescription", description)))));
            return Response("500 Internal Server Error", "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + envelope.ToString(SaveOptions.DisableFormatting));
        }
    }
}
