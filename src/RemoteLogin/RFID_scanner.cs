/*
 * Reads text stored on an RFID tag through a Bluetooth reader and uses that text as the address of
 * the login web service. RFID_scanner owns the reader driver: LoadDrivers wires up its events,
 * Connect toggles the link, and on activation the reader is put into data mode. A button press
 * reads blocks 0 to 31. Utils joins the bytes of those blocks into ASCII text, and the text
 * becomes LoginImplService.Url before login is called with Form1's credentials. Utils also offers
 * the reverse path, which cuts text into lists of zero-padded 4-byte blocks.
 */
using System;
using System.Collections;
using System.Text;
using RemoteLogin.WebReference;

namespace RemoteLogin
{
    class Utils
    {
        public static string GetStringFromArrayList(ArrayList data)
        {
            String txt = "";
            ASCIIEncoding encoder = new ASCIIEncoding();

            // Every item must be a driver Block. The bytes of each block are decoded as ASCII and
            // appended in order, so a 16-block list yields up to 64 characters.
            foreach (Cathexis.IDBlue.Block b in data)
            {
                txt = txt + encoder.GetString(b.Data, 0, b.Data.Length);
            }

            // Blocks are zero-padded, as in CreateArrayListFromString, so the text ends at the
            // first zero byte. When there is no zero byte, the whole text is returned.
            int i = txt.IndexOf('\0');
            if (i != -1)
                return txt.Substring(0, txt.IndexOf('\0'));
            else
                return txt;
        }

        /// <summary>
        /// Recursively cuts txt into chunks of 4*nrOfBlocksPrList characters and returns one block
        /// list per chunk, in order. With 16 blocks per list, 100 characters give a 64-character
        /// chunk (16 blocks) followed by a 36-character chunk (9 blocks). The 252-character cap
        /// limits the result to 63 blocks in total. Empty text gives one empty list.
        /// nrOfBlocksPrList must be positive; with 0, non-empty text recurses without end.
        /// </summary>
        public static ArrayList SplitAndCreateArrayList(string txt, int nrOfBlocksPrList)
        {
            // we cut off after 252 characters 
            if (txt.Length > 252)
                txt = txt.Substring(0, 252);

            if (txt.Length <= 4 * nrOfBlocksPrList)
            {
                ArrayList result = new ArrayList();

                result.Insert(0, CreateArrayListFromString(txt));
                return result;
            }
                
            ArrayList al = SplitAndCreateArrayList(txt.Substring(4 * nrOfBlocksPrList), nrOfBlocksPrList);
            al.Insert(0, CreateArrayListFromString(txt.Substring(0, 4 * nrOfBlocksPrList)));
            return al;
        }

        public static ArrayList CreateArrayListFromString(string txt)
        {
            ArrayList byteList = new ArrayList();
            byte[] bytes = new byte[4];
            
            // make sure length is for total blocks
            int newLength = txt.Length;
            // Rounds the length up to a multiple of 4, so 5 characters become 8.
            if (txt.Length % 4 != 0)
                newLength = txt.Length + (4 - txt.Length % 4);
            
            for(int i = 0; i < newLength; i++)
            {
                if (i % 4 == 0)
                {
                    bytes = new byte[4];
                }

                // Positions past the text become zero bytes. Each char is cast to byte, so only
                // its low 8 bits are kept.
                if (i >= txt.Length)
                    bytes[i % 4] = 0;
                else
                    bytes[i % 4] = (byte)txt[i];

                // A block is added only after its fourth byte has been filled.
                if (i % 4 == 3)
                {
                    byteList.Add(new Cathexis.IDBlue.Block(bytes));
                }
            }

            return byteList;
        }

    }

    /// <summary>
    /// Summary description for RFID_scanner.
    /// </summary>
    class RFID_scanner
    {
        Form1 mother;
        private Cathexis.IDBlue.IDBlueNET _driver;

        public RFID_scanner(Form1 mother)
        {
            this.mother = mother;
            LoadDrivers();
        }

        public bool LoadDrivers()
        {
            // The rest of the class assumes _driver is set. It is created in the constructor and
            // disposed only in DisconnectAndClose.
            _driver = new Cathexis.IDBlue.IDBlueNET(Cathexis.IDBlue.IDBlueConnectionMethod.BLUETOOTH);

            _driver.OnConnectFailed +=
                new Cathexis.IDBlue.DeviceEvent(_driver_OnConnectFailed);
            _driver.OnDeviceActivated +=
                new Cathexis.IDBlue.DeviceActivated(_driver_OnDeviceActivated);
            _driver.OnDeviceDeactivated +=
                new Cathexis.IDBlue.DeviceDeactivated(_driver_OnDeviceDeactivated);
            _driver.OnAsyncButtonPress +=
                new Cathexis.IDBlue.ButtonPressed(_driver_OnAsyncButtonPress);
            _driver.OnAsyncTagID +=
                new Cathexis.IDBlue.AsyncTagID(_driver_OnAsyncTagID);

            return (true);
        }

        /// <summary>
        /// BeginConnection only starts the link. A successful activation is reported later through
        /// OnDeviceActivated.
        /// </summary>
        public bool Connect()
        {
            if (_driver.IsConnected)
            {
                _driver.Disconnect();
                return false;
            }
            else
            {
                _driver.Device = "00:A0:96:0B:D5:71";

                Cathexis.IDBlue.ErrorCode error = _driver.BeginConnection();

                if (error != Cathexis.IDBlue.ErrorCode.NOERROR)
                {
                    System.Windows.Forms.MessageBox.Show("Error: could not initiate connection to device");
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Exceptions are caught and ignored, so they never reach Form1_Closing. If Disconnect
        /// throws, Dispose is not reached.
        /// </summary>
        public void DisconnectAndClose()
        {
            try
            {
                _driver.Disconnect();
                _driver.Dispose();
            }
            catch (Exception)
            {
               
            }
        }

        public void SetInDataMode()
        {
            // Press the button behaviour
            _driver.ContinuousScanEnabled = false;
            // Set data mode for endpoint 0
            _driver.SetConnectedMode(Cathexis.IDBlue.ConnectedOpMode.DATA);
        }

        public void SetInIdMode()
        {
            // Press the button behaviour
            _driver.ContinuousScanEnabled = false;
            // Set ID mode for endpoint 0
            _driver.SetConnectedMode(Cathexis.IDBlue.ConnectedOpMode.ID);
        }

        private void _driver_OnConnectFailed()
        {
        }

        /// <summary>
        /// Runs on each activation and puts the reader into data mode before any button press is
        /// handled.
        /// </summary>
        private void _driver_OnDeviceActivated()
        {
            _driver.Timestamp = System.DateTime.Now;

            SetInDataMode();
        }

        private void _driver_OnDeviceDeactivated()
        {

        }

        private void _driver_OnAsyncButtonPress()
        {
            Cathexis.IDBlue.SelectMediaObject media = new Cathexis.IDBlue.SelectMediaObject();

            // Commands are bracketed by BeginCommands and EndCommands. Every exit path below calls
            // EndCommands, passing true after an error and false after both reads succeed.
            _driver.BeginCommands();
            Cathexis.IDBlue.ErrorCode error = _driver.ScanMediaId(out media);

            if (error != Cathexis.IDBlue.ErrorCode.NOERROR)
            {               
                _driver.EndCommands(true);
                return;
            }

            //read every block, from block 0 to 31
            ArrayList result = new ArrayList();
            ArrayList blockData = new ArrayList();
            // Runs twice, reading 16 blocks starting at block 0 and then at block 16, for 32
            // blocks of 4 bytes.
            for (int i = 0; i < 32; i = i + 16)
            {
                blockData = new ArrayList();
                error = _driver.ReadBlocks(media.MediaID, i, 16, out blockData);
                if (error != Cathexis.IDBlue.ErrorCode.NOERROR)
                {
                    _driver.EndCommands(true);
                    return;
                }
                result.Add(blockData);
            }
            _driver.EndCommands(false);

            // Each 16-block group is cut at its own first zero byte before joining. A zero in the
            // first group therefore does not drop the text of the second group.
            string txt = "";
            foreach (ArrayList data in result)
            {
                txt = txt +
                Utils.GetStringFromArrayList(data);
            }

            try
            {
                LoginImplService service = new LoginImplService();
                // The tag text replaces the default address that the LoginImplService constructor
                // sets.
                service.Url = txt;

                String returnText = service.login(Form1.Username, Form1.Password);
                System.Windows.Forms.MessageBox.Show(returnText);
            }
            catch (System.Web.Services.Protocols.SoapException)
            {
                System.Windows.Forms.MessageBox.Show("Could not log in");
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("Unknown Exception");
            }
        }

        private void _driver_OnAsyncTagID()
        {
            String asyncTagId = _driver.AsyncData.TagId;
        }
	}

}
