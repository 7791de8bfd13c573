using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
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
        public readonly BlockingCollection<string> Lines = new BlockingCollection<string>();

        public override string ReadLine()
        {
            return Lines.Take();
        }
    }

    static T Wait<T>(Func<T> find) where T : class
    {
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
        return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }

    // Runs Program.Main on a thread of its own, as the program starts, and gives the window it opens.
    static Form1 Start(TypedInput input)
    {
        Console.SetIn(input);
        Thread main = new Thread(() => typeof(Form1).Assembly.EntryPoint.Invoke(null, null)) { IsBackground = true };
        main.Start();
        return Wait(() => Application.OpenForms.OfType<Form1>().FirstOrDefault(f => f.IsHandleCreated));
    }

    static Button Click(Form1 window)
    {
        Button connect = (Button)window.Controls["connectButton"];
        window.Invoke(new MethodInvoker(connect.PerformClick));
        return connect;
    }

    [Fact]
    public void ConnectDisconnectAndCloseDriveTheReader()
    {
        Form1 window = Start(new TypedInput());
        IDBlueNET reader = (IDBlueNET)Field(Field(window, "rfid"), "_driver");
        Assert.Equal("Remote login", window.Text);

        Button connect = Click(window);
        Assert.True(reader.IsConnected);
        Assert.Equal(ConnectedOpMode.DATA, Field(reader, "_mode"));
        Assert.Equal("Disconnect", connect.Text);
        Click(window);
        Assert.False(reader.IsConnected);
        Assert.Equal("Connect", connect.Text);

        Click(window);
        window.Invoke(new MethodInvoker(window.Close));
        Assert.False(reader.IsConnected);
        Assert.Throws<ObjectDisposedException>(() => reader.BeginConnection());
    }
}
