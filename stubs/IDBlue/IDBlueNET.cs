// Stand-in for the .NET driver of the Cathexis IDBlue Bluetooth RFID reader, a device that can't be had here.
// While connected, each line read from standard input is one press of the reader's button with a tag in its
// field that holds the line's text as ASCII bytes, zero-filled, in 64 blocks of 4 bytes; an empty line is a
// press with no tag in the field.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Threading;

namespace Cathexis.IDBlue
{
    public delegate void DeviceEvent();
    public delegate void DeviceActivated();
    public delegate void DeviceDeactivated();
    public delegate void ButtonPressed();
    public delegate void AsyncTagID();

    public enum IDBlueConnectionMethod { BLUETOOTH }

    public enum ErrorCode { NOERROR, FAILED }

    public enum ConnectedOpMode { ID, DATA }

    public class Block
    {
        public byte[] Data;

        public Block(byte[] data)
        {
            Data = data;
        }
    }

    public class SelectMediaObject
    {
        public string MediaID;
    }

    public class AsyncTagData
    {
        public string TagId;
    }

    public class IDBlueNET : IDisposable
    {
        const int BlockCount = 64, BlockSize = 4;

        private byte[] _tag;
        private string _tagId;
        private int _presses;
        private ConnectedOpMode _mode = ConnectedOpMode.ID;
        private Thread _buttonThread;
        private bool _disposed;

        public event DeviceEvent OnConnectFailed;
        public event DeviceActivated OnDeviceActivated;
        public event DeviceDeactivated OnDeviceDeactivated;
        public event ButtonPressed OnAsyncButtonPress;
        public event AsyncTagID OnAsyncTagID;

        public string Device { get; set; }
        public bool IsConnected { get; private set; }
        public DateTime Timestamp { get; set; }
        public bool ContinuousScanEnabled { get; set; }
        public AsyncTagData AsyncData { get; private set; }

        public IDBlueNET(IDBlueConnectionMethod method)
        {
        }

        public ErrorCode BeginConnection()
        {
            if (_disposed)
                throw new ObjectDisposedException("IDBlueNET");
            if (Device == null)
            {
                OnConnectFailed?.Invoke();
                return ErrorCode.FAILED;
            }
            IsConnected = true;
            if (_buttonThread == null)
            {
                TextReader input = Console.In;
                _buttonThread = new Thread(() => ReadButtonPresses(input)) { IsBackground = true };
                _buttonThread.Start();
            }
            OnDeviceActivated?.Invoke();
            return ErrorCode.NOERROR;
        }

        public void Disconnect()
        {
            bool wasConnected = IsConnected;
            IsConnected = false;
            if (wasConnected)
                OnDeviceDeactivated?.Invoke();
        }

        public void Dispose()
        {
            Disconnect();
            _disposed = true;
        }

        public void SetConnectedMode(ConnectedOpMode mode)
        {
            _mode = mode;
        }

        private void ReadButtonPresses(TextReader input)
        {
            string line;
            while (!_disposed && (line = input.ReadLine()) != null)
            {
                if (!IsConnected)
                    continue;
                lock (this)
                {
                    _tag = null;
                    if (line.Length > 0)
                    {
                        _tag = new byte[BlockCount * BlockSize];
                        Encoding.ASCII.GetBytes(line, 0, Math.Min(line.Length, _tag.Length), _tag, 0);
                        _tagId = (++_presses).ToString("X16");
                    }
                }
                if (_mode == ConnectedOpMode.DATA)
                    OnAsyncButtonPress?.Invoke();
                else if (_tag != null)
                {
                    AsyncData = new AsyncTagData { TagId = _tagId };
                    OnAsyncTagID?.Invoke();
                }
            }
        }

        // Between BeginCommands and EndCommands no press changes the tag in the field.
        public void BeginCommands()
        {
            Monitor.Enter(this);
        }

        public void EndCommands(bool aborted)
        {
            Monitor.Exit(this);
        }

        public ErrorCode ScanMediaId(out SelectMediaObject media)
        {
            media = new SelectMediaObject();
            if (!IsConnected || _tag == null)
                return ErrorCode.FAILED;
            media.MediaID = _tagId;
            return ErrorCode.NOERROR;
        }

        public ErrorCode ReadBlocks(string mediaId, int firstBlock, int count, out ArrayList blocks)
        {
            blocks = new ArrayList();
            if (_tag == null || mediaId != _tagId || firstBlock < 0 || count < 0 || firstBlock + count > BlockCount)
                return ErrorCode.FAILED;
            for (int i = firstBlock; i < firstBlock + count; i++)
            {
                byte[] data = new byte[BlockSize];
                Array.Copy(_tag, i * BlockSize, data, 0, BlockSize);
                blocks.Add(new Block(data));
            }
            return ErrorCode.NOERROR;
        }
    }
}
