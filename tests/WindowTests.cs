using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Cathexis.IDBlue;
using RemoteLogin;
using Xunit;

public class WindowTests
{
    // The program's standard input: each line given to it is a line typed for the stand-in reader.
    class TypedInput : TextReader
    {
        /// <summary>
        /// ReadLine blocks in Take until a test adds a line, so the reader's thread waits instead
        /// of seeing end of input; lines come out in the order added.
        /// </summary>
        public readonly BlockingCollection<string> Lines = new BlockingCollection<string>();

        public override string ReadLine()
        {
            return Lines.Take();
        }
    }

    // The stand-in login service on a free loopback port, holding the program's user name and the given password.
    class LoginService : IDisposable
    {
        readonly Process process;
        public readonly string Url = "http://127.0.0.1:" + FreePort() + "/axis/services/loginService";

        public LoginService(string password)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LoginService.exe");
            ProcessStartInfo start = new ProcessStartInfo("mono", string.Format("\"{0}\" {1} {2} \"{3}\"",
                exe, new Uri(Url).Port, Form1.Username, password)) { UseShellExecute = false, RedirectStandardOutput = true };
            process = Process.Start(start);
            // The service prints one line after its listener starts; reading it keeps the test
            // from connecting before the service accepts requests.
            process.StandardOutput.ReadLine();
        }

        public void Dispose()
        {
            // The service loops forever, so it only ends when killed.
            process.Kill();
        }
    }

    static int FreePort()
    {
        // Port 0 lets the system pick an unused port; its number is read after Start, then the
        // listener is stopped so the service can bind it.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    static T Wait<T>(Func<T> find) where T : class
    {
        // Polls 200 times with 50 ms sleeps, about 10 seconds, before TimeoutException; find must
        // return null until ready.
        for (int i = 0; i < 200; i++)
        {
            T found = find();
            if (found != null)
                return found;
            Thread.Sleep(50);
        }
        throw new TimeoutException();
    }

    static object Field(object owner, string name)
    {
        // If no non-public instance field of that name exists on the runtime type, GetField gives
        // null and GetValue throws NullReferenceException.
        return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }

    // Runs Program.Main on a thread of its own, as the program starts, and gives the window it opens.
    static Form1 Start(TypedInput input)
    {
        Console.SetIn(input);
        Thread main = new Thread(() => typeof(Form1).Assembly.EntryPoint.Invoke(null, null)) { IsBackground = true };
        main.Start();
        // Waiting for the handle makes Invoke on the window usable.
        return Wait(() => Application.OpenForms.OfType<Form1>().FirstOrDefault(f => f.IsHandleCreated));
    }

    static Button Click(Form1 window)
    {
        Button connect = (Button)window.Controls["connectButton"];
        // Invoke blocks until the click handler returns, so asserts after Click see its result.
        window.Invoke(new MethodInvoker(connect.PerformClick));
        return connect;
    }

    // Reads the text of the message box that the program shows, and closes it.
    static string ShownText()
    {
        Form box = Wait(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is Form1) && f.IsHandleCreated));
        string text = (string)Field(box, "msgbox_text");
        box.Invoke(new MethodInvoker(box.Close));
        // Waiting until the box is gone keeps the next ShownText from finding this same box.
        Wait(() => Application.OpenForms.Cast<Form>().Contains(box) ? null : box);
        return text;
    }

    [Fact]
    public void ConnectDisconnectAndCloseDriveTheReader()
    {
        Form1 window = Start(new TypedInput());
        IDBlueNET reader = (IDBlueNET)Field(Field(window, "rfid"), "_driver");
        Assert.Equal("Remote login", window.Text);

        Button connect = Click(window);
        Assert.True(reader.IsConnected);
        // In DATA mode a press raises OnAsyncButtonPress rather than OnAsyncTagID.
        Assert.Equal(ConnectedOpMode.DATA, Field(reader, "_mode"));
        Assert.Equal("Disconnect", connect.Text);
        Click(window);
        Assert.False(reader.IsConnected);
        Assert.Equal("Connect", connect.Text);

        Click(window);
        window.Invoke(new MethodInvoker(window.Close));
        Assert.False(reader.IsConnected);
        // Closing the window while connected disconnects and disposes the reader, so a new
        // connection throws.
        Assert.Throws<ObjectDisposedException>(() => reader.BeginConnection());
    }

    [Fact]
    public void TagWithTheServiceUrlLogsIn()
    {
        using (LoginService service = new LoginService(Form1.Password))
        {
            TypedInput input = new TypedInput();
            Form1 window = Start(input);
            Click(window);
            // longer than 64 characters: the URL spans both reads of 16 blocks
            input.Lines.Add(service.Url.Replace("/axis/services/", "/axis/services/../../axis/services/"));
            // The URL is 69 characters with a 5-digit port, more than the 64 bytes of 16 four-byte
            // blocks; Uri collapses the dot segments, so the request still reaches the service
            // path.
            Assert.Equal(Form1.Username + " is logged in", ShownText());
            window.Invoke(new MethodInvoker(window.Close));
        }
    }

    [Fact]
    public void NoTagRefusedLoginAndUnreachableService()
    {
        using (LoginService service = new LoginService("another password"))
        {
            TypedInput input = new TypedInput();
            Form1 window = Start(input);
            Click(window);
            input.Lines.Add("");
            input.Lines.Add(service.Url);
            // The service holds another password than the program sends, so the login is refused.
            Assert.Equal("Could not log in", ShownText());
            // A fresh free port has no listener, so the connection fails.
            input.Lines.Add("http://127.0.0.1:" + FreePort() + "/axis/services/loginService");
            Assert.Equal("Unknown Exception", ShownText());
            window.Invoke(new MethodInvoker(window.Close));
        }
    }

    [Fact]
    public void TagTextIsCutAtTheFirstZeroAndJoinsAcrossBlockLists()
    {
        string url = "http://127.0.0.1:8080/axis/services/../../axis/services/loginService";
        // These 68 characters exceed one list of 64 bytes, so two lists are expected and joining
        // them must restore the URL.
        ArrayList lists = Utils.SplitAndCreateArrayList(url, 16);
        Assert.Equal(2, lists.Count);
        Assert.Equal(url, Utils.GetStringFromArrayList((ArrayList)lists[0]) + Utils.GetStringFromArrayList((ArrayList)lists[1]));
        // Text stops at the first zero byte, as in the zero-filled tag.
        Assert.Equal("ab", Utils.GetStringFromArrayList(Utils.CreateArrayListFromString("ab\0d")));
    }
}
