/*
 * Shows a single Connect button that starts or stops an RFID_scanner's Bluetooth connection, and
 * holds the static credentials that the scanner sends to the login service. The scanner is created
 * right after the controls are built, and it is disconnected and disposed when the form closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace RemoteLogin
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
        /// <summary>
        /// RFID_scanner reads these static fields directly when it calls login.
        /// </summary>
        public static string Username = "demo_user";
        public static string Password = "<password>";
        private RFID_scanner rfid;

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Button connectButton;
		private System.ComponentModel.IContainer components = null;

		public Form1()
		{
			InitializeComponent();
            rfid = new RFID_scanner(this);
		}

		private void connectButton_Click(object sender, System.EventArgs e)
		{
            // Connect returns true only when a new connection attempt was started. When the reader
            // is already connected, Connect disconnects it and returns false, so the label goes
            // back to Connect.
            if (rfid.Connect())
                connectButton.Text = "Disconnect";
            else
                connectButton.Text = "Connect";
		}

        private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            rfid.DisconnectAndClose();
        }


        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}


#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.connectButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // connectButton
            // 
            this.connectButton.Location = new System.Drawing.Point(83, 116);
            this.connectButton.Name = "connectButton";
            this.connectButton.Size = new System.Drawing.Size(72, 20);
            this.connectButton.TabIndex = 0;
            this.connectButton.Text = "Connect";
            this.connectButton.Click += new System.EventHandler(this.connectButton_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.connectButton);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.Text = "Remote login";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
            this.ResumeLayout(false);
        }
		#endregion
    }
}
