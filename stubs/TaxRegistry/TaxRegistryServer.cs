// Stand-in for the tax registry's SOAP service RgWsPublic2 (version info and ΑΦΜ lookup), answering on 127.0.0.1 from a data file.
using System.Globalization;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace TaxRegistry
{
    public class TaxRegistryServer : IDisposable
    {
        static readonly XNamespace Env = "http://www.w3.org/2003/05/soap-envelope";
        static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";
        static readonly XNamespace Srvc = "http://rgwspublic2/RgWsPublic2Service";
        static readonly XNamespace Rg = "http://rgwspublic2/RgWsPublic2";
        static readonly XNamespace Wsse = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";

        // The fields of basic_rec, in the order the registry sends them.
        static readonly string[] BasicFields =
        {
            "afm", "doy", "doy_descr", "i_ni_flag_descr", "deactivation_flag", "deactivation_flag_descr", "firm_flag_descr",
            "onomasia", "commer_title", "legal_status_descr", "postal_address", "postal_address_no", "postal_zip_code",
            "postal_area_description", "regist_date", "stop_date", "normal_vat_system_flag"
        };

        readonly HttpListener listener = new();
        readonly XElement registry;
        long callSeq;

        public TaxRegistryServer(int port, string dataFile)
        {
            registry = XElement.Load(dataFile);
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        public void Start()
        {
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await listener.GetContextAsync(); }
                    catch (Exception) { break; }
                    _ = Task.Run(() => Handle(context));
                }
            });
        }

        public void Dispose() => listener.Close();

        void Handle(HttpListenerContext context)
        {
            XElement answer;
            int status = 200;
            try
            {
                var envelope = XDocument.Load(context.Request.InputStream).Root;
                var call = envelope.Element(Env + "Body")?.Elements().FirstOrDefault();
                answer = call?.Name == Srvc + "rgWsPublic2VersionInfo" ? VersionInfo()
                       : call?.Name == Srvc + "rgWsPublic2AfmMethod" ? AfmMethod(envelope.Element(Env + "Header"), call)
                       : throw new InvalidOperationException("Unknown operation " + call?.Name);
            }
            catch (Exception ex)
            {
                status = 500;
                answer = new XElement(Env + "Fault",
                    new XElement(Env + "Code", new XElement(Env + "Value", "env:Sender")),
                    new XElement(Env + "Reason", new XElement(Env + "Text", new XAttribute(XNamespace.Xml + "lang", "en"), ex.Message)));
            }
            var doc = new XElement(Env + "Envelope",
                new XAttribute(XNamespace.Xmlns + "env", Env), new XAttribute(XNamespace.Xmlns + "xsi", Xsi),
                new XElement(Env + "Header"), new XElement(Env + "Body", answer));
            var bytes = new UTF8Encoding(false).GetBytes("<?xml version='1.0' encoding='UTF-8'?>" + doc.ToString(SaveOptions.DisableFormatting));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/soap+xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// The version returned is whatever the data file's root carries in its version attribute,
        /// not a version of the real service.
        /// </summary>
        XElement VersionInfo() =>
            new XElement(Srvc + "rgWsPublic2VersionInfoResponse", new XAttribute(XNamespace.Xmlns + "srvc", Srvc), new XAttribute("xmlns", Rg),
                new XElement(Srvc + "result", (string)registry.Attribute("version")));

        XElement AfmMethod(XElement header, XElement call)
        {
            var input = call.Element(Srvc + "INPUT_REC");
            string Input(string name) => Value(input?.Element(Rg + name));
            var token = header?.Element(Wsse + "Security")?.Element(Wsse + "UsernameToken");
            string username = Value(token?.Element(Wsse + "Username")), password = Value(token?.Element(Wsse + "Password"));
            var asOnDate = Input("as_on_date") ?? DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

            // Credentials are checked by plain comparison against the user elements of the data
            // file, so only users listed there with the same password get past the authentication
            // errors.
            var user = registry.Elements("user").FirstOrDefault(u => (string)u.Attribute("username") == username);
            var calledBy = Input("afm_called_by") ?? (string)user?.Attribute("afm");
            // Only firms listed in the data file exist here, so any other ΑΦΜ, even one the real
            // registry knows, gets RG_WS_PUBLIC_WRONG_AFM.
            var firm = registry.Elements("firm").FirstOrDefault(f => (string)f.Attribute("afm") == Input("afm_called_for"));
            var error = username == null ? Error("RG_WS_PUBLIC_TOKEN_USERNAME_NOT_DEFINED", "Δεν ορίσθηκε ο χρήστης που καλεί την υπηρεσία.")
                      : user == null || (string)user.Attribute("password") != password
                        ? Error("RG_WS_PUBLIC_TOKEN_USERNAME_NOT_AUTHENTICATED", "Ο συνδυασμός χρήστη/κωδικού πρόσβασης που δόθηκε δεν είναι έγκυρος.")
                      : firm == null ? Error("RG_WS_PUBLIC_WRONG_AFM", "O Α.Φ.Μ. για τον οποίο ζητούνται πληροφορίες δεν είναι έγκυρος.")
                      : null;
            if (error != null)
                user = firm = null;

            var result = new XElement(Rg + "rg_ws_public2_result_rtType",
                new XElement(Rg + "call_seq_id", Interlocked.Increment(ref callSeq)),
                error ?? new XElement(Rg + "error_rec", Field("error_code", null), Field("error_descr", null)),
                new XElement(Rg + "afm_called_by_rec",
                    Field("token_username", (string)user?.Attribute("username")),
                    Field("token_afm", (string)user?.Attribute("afm")),
                    Field("token_afm_fullname", (string)user?.Attribute("fullname")),
                    Field("afm_called_by", user == null ? null : calledBy),
                    Field("afm_called_by_fullname", user == null ? null : NameOf(calledBy)),
                    Field("as_on_date", asOnDate)),
                new XElement(Rg + "basic_rec", BasicFields.Select(f => Field(f, (string)firm?.Attribute(f)))));
            if (firm != null)
                result.Add(new XElement(Rg + "firm_act_tab", firm.Elements("activity").Select(a => new XElement(Rg + "item",
                    Field("firm_act_code", (string)a.Attribute("code")),
                    Field("firm_act_descr", (string)a.Attribute("descr")),
                    Field("firm_act_kind", (string)a.Attribute("kind")),
                    Field("firm_act_kind_descr", (string)a.Attribute("kind") == "1" ? "ΚΥΡΙΑ" : "ΔΕΥΤΕΡΕΥΟΥΣΑ")))));

            return new XElement(Srvc + "rgWsPublic2AfmMethodResponse", new XAttribute(XNamespace.Xmlns + "srvc", Srvc), new XAttribute("xmlns", Rg),
                new XElement(Srvc + "result", result));
        }

        string NameOf(string afm) =>
            (string)registry.Elements("firm").FirstOrDefault(f => (string)f.Attribute("afm") == afm)?.Attribute("onomasia")
            ?? (string)registry.Elements("user").FirstOrDefault(u => (string)u.Attribute("afm") == afm)?.Attribute("fullname");

        static XElement Error(string code, string descr) =>
            new XElement(Rg + "error_rec", Field("error_code", code), Field("error_descr", descr));

        static XElement Field(string name, string value) =>
            value == null ? new XElement(Rg + name, new XAttribute(Xsi + "nil", "true")) : new XElement(Rg + name, value);

        static string Value(XElement element) =>
            element == null || (string)element.Attribute(Xsi + "nil") == "true" || element.Value.Trim().Length == 0 ? null : element.Value.Trim();
    }
}
