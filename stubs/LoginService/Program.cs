// Stand-in for the Axis login service that src/RemoteLogin/WebReference/LoginImplService.cs
// calls, a server that can't be had here. It holds one account and answers the SOAP 1.1 RPC/encoded `login`
// call at http://127.0.0.1:PORT/axis/services/loginService.
// Usage: mono LoginService.exe PORT USERNAME PASSWORD
using System;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;

namespace LoginService
{
    class Program
    {
        const string Path = "/axis/services/loginService";
        const string Envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\""
            + " xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">{0}</soap:Envelope>";

        static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("Listening at http://127.0.0.1:" + args[0] + Path);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                if (context.Request.Url.AbsolutePath != Path)
                    context.Response.StatusCode = 404;
                else
                    Answer(context, args[1], args[2]);
                context.Response.Close();
            }
        }

        static void Answer(HttpListenerContext context, string username, string password)
        {
            string body;
            try
            {
                XmlDocument request = new XmlDocument();
                request.Load(context.Request.InputStream);
                XmlElement login = (XmlElement)request.GetElementsByTagName("login", "http://osgi.selvitor.no")[0];
                if (login == null)
                    throw new ArgumentException("Only login is served here");
                if (login["username"].InnerText != username || login["password"].InnerText != password)
                    throw new ArgumentException("Wrong user name or password");
                body = "<soap:Body soap:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\">"
                    + "<ns1:loginResponse xmlns:ns1=\"http://localhost:8080/axis/services/loginService\">"
                    + "<loginReturn xsi:type=\"xsd:string\">" + SecurityElement.Escape(username + " is logged in") + "</loginReturn>"
                    + "</ns1:loginResponse></soap:Body>";
            }
            catch (Exception e)
            {
                context.Response.StatusCode = 500;
                body = "<soap:Body><soap:Fault><faultcode>soap:Client</faultcode><faultstring>"
                    + SecurityElement.Escape(e.Message) + "</faultstring></soap:Fault></soap:Body>";
            }
            byte[] answer = Encoding.UTF8.GetBytes(string.Format(Envelope, body));
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(answer, 0, answer.Length);
        }
    }
}
