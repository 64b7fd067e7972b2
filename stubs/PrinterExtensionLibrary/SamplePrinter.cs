// Stand-in for the print system's printer queue, print ticket and capabilities: one sample printer,
// loaded from the plain files in SamplePrinter/ (Printer.xml: queue with its port, property bags and
// bidi answers; PrintCapabilities.xml; PrintTicket.xml: the printer's default ticket). It keeps the
// queue and user property bags and the committed ticket for the life of the process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using VALLANOR.PrinterExtensionLibrary.Types;

namespace VALLANOR.PrinterExtensionLibrary
{
    public class SamplePrinter
    {
        internal static readonly XNamespace Psf = "http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework";
        private static SamplePrinter _loaded;

        /// <summary>
        /// The folder of the sample printer's files: SamplePrinter/ next to this assembly where it was
        /// installed (CodeBase: a shadow copy of the assembly leaves the files behind).
        /// </summary>
        public static string DataFolder
        {
            get { return Path.Combine(Path.GetDirectoryName(new Uri(typeof(SamplePrinter).Assembly.CodeBase).LocalPath), "SamplePrinter"); }
        }

        /// <summary>The sample printer, loaded once per process, so its bags and committed ticket are kept.</summary>
        public static SamplePrinter Load()
        {
            if (_loaded == null)
                _loaded = new SamplePrinter(DataFolder);
            return _loaded;
        }

        public SamplePrinter(string folder)
        {
            XElement printer = XDocument.Load(Path.Combine(folder, "Printer.xml")).Root;
            CapabilitiesXml = File.ReadAllText(Path.Combine(folder, "PrintCapabilities.xml"));
            DefaultTicketXml = File.ReadAllText(Path.Combine(folder, "PrintTicket.xml"));
            CommittedTicketXml = DefaultTicketXml;
            DriverProperties = new PropertyBag(printer.Element("DriverProperties"));
            UserProperties = new PropertyBag(printer.Element("UserProperties"));
            Queue = new PrinterQueue((string)printer.Attribute("name"), new PropertyBag(printer.Element("QueueProperties")),
                printer.Element("Bidi").Elements("Schema").ToList());
        }

        public string CapabilitiesXml { get; private set; }
        public string DefaultTicketXml { get; private set; }
        /// <summary>The ticket the last commit handed back; a new event starts from it.</summary>
        public string CommittedTicketXml { get; internal set; }
        public PrinterQueue Queue { get; private set; }
        public PropertyBag DriverProperties { get; private set; }
        public PropertyBag UserProperties { get; private set; }

        public IPrintSchemaTicket CreateTicket()
        {
            return new PrintSchemaTicket(this, CommittedTicketXml);
        }
    }

    /// <summary>A property bag of strings, numbers, flags and streams (kept as text).</summary>
    public class PropertyBag : IPrinterPropertyBag
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public PropertyBag(XElement data)
        {
            if (data == null)
                return;
            foreach (XElement p in data.Elements("Property"))
            {
                string type = (string)p.Attribute("type") ?? "string";
                string value = p.Value;
                if (type == "int")
                    _values[(string)p.Attribute("name")] = int.Parse(value);
                else if (type == "bool")
                    _values[(string)p.Attribute("name")] = bool.Parse(value);
                else
                    _values[(string)p.Attribute("name")] = value;
            }
        }

        private object Get(string name)
        {
            object value;
            if (!_values.TryGetValue(name, out value))
                throw new ArgumentException("No property " + name);
            return value;
        }

        public string GetString(string name) { return Convert.ToString(Get(name)); }
        public void SetString(string name, string value) { _values[name] = value; }
        public int GetInt32(string name) { return Convert.ToInt32(Get(name)); }
        public void SetInt32(string name, int value) { _values[name] = value; }
        public bool GetBool(string name) { return Convert.ToBoolean(Get(name)); }

        public Stream GetReadStream(string name)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(GetString(name)));
        }
    }

    public class PrinterQueue : IPrinterQueue
    {
        private readonly PropertyBag _properties;
        private readonly List<XElement> _bidiSchemas;

        public PrinterQueue(string name, PropertyBag properties, List<XElement> bidiSchemas)
        {
            Name = name;
            _properties = properties;
            _bidiSchemas = bidiSchemas;
        }

        public string Name { get; private set; }
        public event EventHandler<PrinterQueueEventArgs> OnBidiResponseReceived;

        public IPrinterPropertyBag GetProperties()
        {
            return _properties;
        }

        /// <summary>Answers with every schema of the printer's data at or under the queried path.</summary>
        public void SendBidiQuery(string bidiQuery)
        {
            // Answers come from the schemas read from Printer.xml, matched by name prefix, and
            // arrive before SendBidiQuery returns, unlike the print system, which asks the device
            // and answers asynchronously.
            var answer = new XElement("BidiResponse",
                _bidiSchemas.Where(s => ((string)s.Attribute("name")).StartsWith(bidiQuery, StringComparison.Ordinal)));
            EventHandler<PrinterQueueEventArgs> handler = OnBidiResponseReceived;
            if (handler != null)
                handler(this, new PrinterQueueEventArgs(answer.ToString(), answer.HasElements ? 0 : unchecked((int)0x80070490)));
        }
    }

    public class PrintSchemaTicket : IPrintSchemaTicket
    {
        private readonly SamplePrinter _printer;

        public PrintSchemaTicket(SamplePrinter printer, string xml)
        {
            _printer = printer;
            Xml = xml;
        }

        public string Xml { get; private set; }

        public Stream GetReadStream()
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(Xml));
        }

        public Stream GetWriteStream()
        {
            return new TicketWriteStream(this);
        }

        public IPrintSchemaCapabilities GetCapabilities()
        {
            return new PrintSchemaCapabilities(_printer.CapabilitiesXml);
        }

        /// <summary>
        /// Validation here only swaps options that the capabilities lack and clamps integer
        /// parameters to their bounds, checking no constraints between features, unlike the print
        /// system, which validates the ticket through the driver.
        /// </summary>
        public IPrintSchemaAsyncOperation ValidateAsync()
        {
            return new PrintSchemaAsyncOperation(() =>
            {
                bool resolved;
                string validated = Validate(out resolved);
                return new PrintSchemaAsyncOperationEventArgs(new PrintSchemaTicket(_printer, validated),
                    resolved ? PrintSchemaAsyncOperationEventArgs.S_PT_CONFLICT_RESOLVED : PrintSchemaAsyncOperationEventArgs.S_PT_NO_CONFLICT);
            });
        }

        /// <summary>
        /// The commit is kept only in this process's SamplePrinter and also overwrites this
        /// ticket's XML, unlike the print system, which stores the committed ticket as the user's
        /// default for the queue.
        /// </summary>
        public IPrintSchemaAsyncOperation CommitAsync(IPrintSchemaTicket printTicketCommit)
        {
            return new PrintSchemaAsyncOperation(() =>
            {
                using (var reader = new StreamReader(printTicketCommit.GetReadStream()))
                {
                    Xml = reader.ReadToEnd();
                }
                _printer.CommittedTicketXml = Xml;
                return new PrintSchemaAsyncOperationEventArgs(this, 0);
            });
        }

        /// <summary>
        /// Options the capabilities lack are replaced by the printer's default option, and numbers out of a
        /// parameter's range by its nearest bound. Features the capabilities do not list are the driver's own
        /// and stay as they are.
        /// </summary>
        private string Validate(out bool resolved)
        {
            resolved = false;
            XDocument ticket = XDocument.Parse(Xml);
            XElement caps = XDocument.Parse(_printer.CapabilitiesXml).Root;
            XElement defaults = XDocument.Parse(_printer.DefaultTicketXml).Root;

            foreach (XElement feature in ticket.Root.Elements(SamplePrinter.Psf + "Feature"))
            {
                string name = (string)feature.Attribute("name");
                XElement capFeature = caps.Elements(SamplePrinter.Psf + "Feature").FirstOrDefault(f => (string)f.Attribute("name") == name);
                XElement option = feature.Element(SamplePrinter.Psf + "Option");
                if (capFeature == null || option == null)
                    continue;
                string optionName = (string)option.Attribute("name");
                if (capFeature.Elements(SamplePrinter.Psf + "Option").Any(o => (string)o.Attribute("name") == optionName))
                    continue;
                XElement defaultFeature = defaults.Elements(SamplePrinter.Psf + "Feature").FirstOrDefault(f => (string)f.Attribute("name") == name);
                XElement defaultOption = defaultFeature == null ? null : defaultFeature.Element(SamplePrinter.Psf + "Option");
                if (defaultOption == null)
                    defaultOption = capFeature.Element(SamplePrinter.Psf + "Option");
                option.ReplaceWith(new XElement(defaultOption));
                resolved = true;
            }

            foreach (XElement init in ticket.Root.Elements(SamplePrinter.Psf + "ParameterInit"))
            {
                XElement def = caps.Elements(SamplePrinter.Psf + "ParameterDef").FirstOrDefault(d => (string)d.Attribute("name") == (string)init.Attribute("name"));
                XElement value = init.Element(SamplePrinter.Psf + "Value");
                int number;
                if (def == null || value == null || !int.TryParse(value.Value, out number))
                    continue;
                int min = ParameterBound(def, "psf:MinValue", int.MinValue);
                int max = ParameterBound(def, "psf:MaxValue", int.MaxValue);
                if (number < min || number > max)
                {
                    value.Value = Math.Max(min, Math.Min(max, number)).ToString();
                    resolved = true;
                }
            }
            return ticket.ToString();
        }

        private static int ParameterBound(XElement def, string property, int none)
        {
            XElement p = def.Elements(SamplePrinter.Psf + "Property").FirstOrDefault(x => (string)x.Attribute("name") == property);
            return p == null ? none : int.Parse(p.Element(SamplePrinter.Psf + "Value").Value);
        }

        private class TicketWriteStream : MemoryStream
        {
            private readonly PrintSchemaTicket _ticket;

            public TicketWriteStream(PrintSchemaTicket ticket)
            {
                _ticket = ticket;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    // The reader drops a byte order mark the writer put first.
                    using (var reader = new StreamReader(new MemoryStream(ToArray()), Encoding.UTF8, true))
                    {
                        _ticket.Xml = reader.ReadToEnd();
                    }
                }
                base.Dispose(disposing);
            }
        }
    }

    public class PrintSchemaCapabilities : IPrintSchemaCapabilities
    {
        private readonly string _xml;

        public PrintSchemaCapabilities(string xml)
        {
            _xml = xml;
        }

        public Stream GetReadStream()
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(_xml));
        }

        public IPrintSchemaFeature GetFeature(string featureName, string xmlNamespace)
        {
            XElement root = XDocument.Parse(_xml).Root;
            foreach (XElement feature in root.Elements(SamplePrinter.Psf + "Feature"))
            {
                string[] parts = ((string)feature.Attribute("name")).Split(':');
                XNamespace ns = feature.GetNamespaceOfPrefix(parts[0]);
                if (parts[1] == featureName && ns != null && ns.NamespaceName == xmlNamespace)
                {
                    XElement display = feature.Elements(SamplePrinter.Psf + "Property").FirstOrDefault(p => (string)p.Attribute("name") == "psk:DisplayName");
                    return new PrintSchemaFeature(featureName, xmlNamespace, display == null ? featureName : display.Element(SamplePrinter.Psf + "Value").Value);
                }
            }
            return null;
        }
    }

    public class PrintSchemaFeature : IPrintSchemaFeature
    {
        public PrintSchemaFeature(string name, string xmlNamespace, string displayName)
        {
            Name = name;
            XmlNamespace = xmlNamespace;
            DisplayName = displayName;
        }

        public string Name { get; private set; }
        public string XmlNamespace { get; private set; }
        public string DisplayName { get; private set; }
    }

    /// <summary>Runs its work when started and reports it through Completed.</summary>
    public class PrintSchemaAsyncOperation : IPrintSchemaAsyncOperation
    {
        private readonly Func<PrintSchemaAsyncOperationEventArgs> _work;
        private bool _cancelled;

        public PrintSchemaAsyncOperation(Func<PrintSchemaAsyncOperationEventArgs> work)
        {
            _work = work;
        }

        public event EventHandler<PrintSchemaAsyncOperationEventArgs> Completed;

        /// <summary>
        /// Start runs the work on the calling thread and raises Completed before it returns, unlike
        /// the print system's operations, which complete asynchronously; a Cancel after Start
        /// therefore changes nothing.
        /// </summary>
        public void Start()
        {
            if (_cancelled)
                return;
            PrintSchemaAsyncOperationEventArgs result = _work();
            EventHandler<PrintSchemaAsyncOperationEventArgs> handler = Completed;
            if (handler != null)
                handler(this, result);
        }

        public void Cancel()
        {
            _cancelled = true;
        }
    }
}
