/*
 * Runs a calibration dialog that drives a device through a serial port with a line-based text
 * protocol. On load the port is opened with the saved port name and speed; if that fails the form
 * closes, and on closing the port is closed. The buttons send commands through sendMyCommand,
 * which records the command in currentCommand. The receive handler splits incoming text into
 * lines, logs each line, and uses the reply together with currentCommand to enable or disable the
 * buttons and group boxes, moving the UI between the start, settings, weight and sonar stages.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using Scales.Properties;

namespace Scales 
{
	public partial class FormCalibration : Form
	{
		// buffer to join data
		string buffer = "";
		/// <summary>
		/// Last command sent; the receive handler reads each reply in terms of this value.
		/// </summary>
		string currentCommand = "";
				
		public FormCalibration()
		{
			InitializeComponent();
		}
		
		void FormCalibration_Load(object sender, EventArgs e)
		{
			try
			{
				serialPort.PortName = Settings.Default.com_port;
				serialPort.BaudRate = Settings.Default.com_speed;
				
				// If Open throws, the catch shows the error and closes the form from within Load.
				serialPort.Open();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Ошибка порта", MessageBoxButtons.OK, MessageBoxIcon.Error);
				Close();
			}
		}

		void FormCalibration_FormClosing(object sender, FormClosingEventArgs e)
		{
			// The port may still be closed here if Load failed to open it.
			if (serialPort.IsOpen)
			{
				try
				{
					serialPort.Close();
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "Ошибка порта", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
		
		/// <summary>
		/// Empties the driver's buffers so stale bytes are not taken as the answer to this command,
		/// then terminates the command, e.g. "WEIGHT" is written as "WEIGHT;\n".
		/// </summary>
		void sendMyCommand(string cmd)
		{
			try
			{
				serialPort.DiscardInBuffer();
				serialPort.DiscardOutBuffer();
				currentCommand = cmd;
				serialPort.Write(cmd+";\n");
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Ошибка порта", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		
		void buttonSettings_Click(object sender, EventArgs e)
		{
			sendMyCommand("SETTINGS");
		}
		
		void buttonCancel_Click(object sender, EventArgs e)
		{
			sendMyCommand("CANCEL");
		}
		
		void buttonWeight_Click(object sender, EventArgs e)
		{
			sendMyCommand("WEIGHT");
		}
		
		void buttonSetWeight_Click(object sender, EventArgs e)
		{
			if (textBoxWeight.Text.Length > 0)
			{
				// Sent only if text was typed, with no further check, e.g. "12.5" gives "WEIGHT
				// SET W:12.5".
				sendMyCommand("WEIGHT SET W:"+textBoxWeight.Text);
			}
		}
		
		void buttonSonars_Click(object sender, EventArgs e)
		{
			sendMyCommand("SONARS");
		}
		
		void buttonSetSonars_Click(object sender, EventArgs e)
		{
			if (textBoxSonar1.Text.Length > 0 && textBoxSonar2.Text.Length > 0 && textBoxSonar3.Text.Length > 0)
			{
				// With 1, 2 and 3 typed, this sends "SONARS SET k1:1;k2:2;k3:3".
				sendMyCommand("SONARS SET k1:"+textBoxSonar1.Text+";k2:"+textBoxSonar2.Text+";k3:"+textBoxSonar3.Text);
			}
		}
		
		/// <summary>
		/// Data may arrive split across events or with several lines at once, so it is collected in
		/// buffer and only complete '\n'-terminated lines are handled. The port raises this on a
		/// thread of its own; the handler runs again on the UI thread, which owns the controls.
		/// </summary>
		void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new SerialDataReceivedEventHandler(serialPort_DataReceived), sender, e);
				return;
			}
			// append data to buffer
			buffer += serialPort.ReadExisting();

			// have we got anything?
			while (buffer.Length > 0 && buffer.Contains("\n"))
			{
				// find end of line
				int index = buffer.IndexOf('\n');

				// parse line from the buffer
				string command = buffer.Substring(0, index);

				// remove possible rudiment
				command = command.TrimEnd('\r', '\n');
				
				// The newest line goes on top; "hh" is a 12-hour clock without AM/PM.
				textBoxLog.Text = DateTime.Now.ToString("hh:mm:ss")+": "+command+" (current "+currentCommand+")"+Environment.NewLine+textBoxLog.Text;
				
				// Any line containing "OK" counts as success for currentCommand: SETTINGS unlocks
				// the weight and sonar buttons, WEIGHT or SONARS opens its group box, and MAIN or
				// CANCEL restores the start state.
				if (command.Contains("OK"))
				{
					if (currentCommand.Equals("SETTINGS"))
					{
						buttonSettings.Enabled = false;
						buttonWeight.Enabled = true;
						buttonSonars.Enabled = true;
					}
					else if (currentCommand.Equals("WEIGHT"))
					{
						buttonWeight.Enabled = false;
						buttonSonars.Enabled = false;
						groupBoxWeight.Enabled = true;
					}
					else if (currentCommand.Equals("SONARS"))
					{
						buttonWeight.Enabled = false;
						buttonSonars.Enabled = false;
						groupBoxSonars.Enabled = true;
					}
					
					if (currentCommand.Equals("MAIN"))
					{
						buttonSettings.Enabled = true;
						buttonWeight.Enabled = false;
						buttonSonars.Enabled = false;
						groupBoxWeight.Enabled = false;
						groupBoxSonars.Enabled = false;
					}
					
					if (currentCommand.Equals("CANCEL"))
					{
						buttonSettings.Enabled = true;
						buttonWeight.Enabled = false;
						buttonSonars.Enabled = false;
						groupBoxWeight.Enabled = false;
						groupBoxSonars.Enabled = false;
					}
				}
				else if (currentCommand.Equals("CANCEL") || currentCommand.Equals("MAIN"))
				{
					// After CANCEL or MAIN, a line with five or more ';' fields, e.g. "a;b;c;d;e",
					// also restores the start state.
					string[] lineparts = command.Split(';');
					if (lineparts.Length > 4)
					{
						buttonSettings.Enabled = true;
						buttonWeight.Enabled = false;
						buttonSonars.Enabled = false;
						groupBoxWeight.Enabled = false;
						groupBoxSonars.Enabled = false;
					}
				}
				
				// Drops the handled line and its '\n'; a trailing partial line stays for the next
				// event.
				buffer = buffer.Substring(index+1);
			}
		}
		
		void buttonMain_Click(object sender, EventArgs e)
		{
			sendMyCommand("MAIN");
		}
		
		void buttonCancel1_Click(object sender, EventArgs e)
		{
			sendMyCommand("CANCEL");
		}
		
		void buttonCancel2_Click(object sender, EventArgs e)
		{
			sendMyCommand("CANCEL");
		}
	}
}
