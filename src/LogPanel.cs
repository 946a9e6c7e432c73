/*
 * A WinForms panel with record, pause and stop buttons, a file-name box and a byte counter that
 * writes a binary log file. Record opens the named file for appending and writes a header record
 * built from BAG's serial number, firmware version and band table. It then sets Logging, after
 * which the owner calls Log to add records. Pause, Stop and Dispose close the writer and clear
 * Logging.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO.Ports;
using System.IO;

namespace Mivavan
{
    #region LogPanel
    /// <summary>
    /// Panel that records, pauses and stops a binary log file. Logging is true, and the file
    /// open, only from Record until Pause or Stop.
    /// </summary>
    public class LogPanel : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.IO.Ports.SerialPort serialPort1;
        private System.Windows.Forms.PictureBox pbRecord;
        private System.Windows.Forms.PictureBox pbPause;
        private System.Windows.Forms.PictureBox pbStop;
        private System.Windows.Forms.Label lSize;
        private System.Windows.Forms.ImageList ilLog;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.TextBox tbLogFile;

        /// <summary>
        /// Public so the owner can check it before calling Log, which writes through LogFile
        /// without checking.
        /// </summary>
        public bool Logging;

        /// <summary>
        /// Wraps fs, and every record goes through it; closing it also closes fs.
        /// </summary>
        BinaryWriter LogFile;
        FileStream fs;

        #region Designer Code
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (null != components)
                {
                    components.Dispose();
                }
                // A recording still open is closed with the panel.
                if (Logging) LogFile.Close();
                Logging = false;
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogPanel));
            this.serialPort1 = new System.IO.Ports.SerialPort(this.components);
            this.pbRecord = new System.Windows.Forms.PictureBox();
            this.pbPause = new System.Windows.Forms.PictureBox();
            this.pbStop = new System.Windows.Forms.PictureBox();
            this.lSize = new System.Windows.Forms.Label();
            this.ilLog = new System.Windows.Forms.ImageList();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.tbLogFile = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // pbRecord
            // 
            this.pbRecord.Location = new System.Drawing.Point(3, 2);
            this.pbRecord.Name = "pbRecord";
            this.pbRecord.Size = new System.Drawing.Size(20, 20);
            this.pbRecord.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbRecord.Click += new System.EventHandler(this.pbRecord_Click);
            // 
            // pbPause
            // 
            this.pbPause.Location = new System.Drawing.Point(29, 2);
            this.pbPause.Name = "pbPause";
            this.pbPause.Size = new System.Drawing.Size(20, 20);
            this.pbPause.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbPause.Click += new System.EventHandler(this.pbPause_Click);
            // 
            // pbStop
            // 
            this.pbStop.Location = new System.Drawing.Point(55, 2);
            this.pbStop.Name = "pbStop";
            this.pbStop.Size = new System.Drawing.Size(20, 20);
            this.pbStop.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbStop.Click += new System.EventHandler(this.pbStop_Click);
            // 
            // lSize
            // 
            this.lSize.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lSize.Location = new System.Drawing.Point(81, 3);
            this.lSize.Name = "lSize";
            this.lSize.Size = new System.Drawing.Size(153, 17);
            this.lSize.Text = "0 bytes";
            this.lSize.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ilLog
            // 
            this.ilLog.ImageSize = new System.Drawing.Size(78, 78);
            this.ilLog.Images.Clear();
            this.ilLog.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.ilLog.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            this.ilLog.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
            this.ilLog.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
            this.ilLog.Images.Add(((System.Drawing.Image)(resources.GetObject("resource4"))));
            this.ilLog.Images.Add(((System.Drawing.Image)(resources.GetObject("resource5"))));
            this.ilLog.Images.Add(((System.Drawing.Image)(resources.GetObject("resource6"))));
            this.ilLog.Images.Add(((System.Drawing.Image)(resources.GetObject("resource7"))));
            this.ilLog.Images.Add(((System.Drawing.Image)(resources.GetObject("resource8"))));
            this.ilLog.Images.Add(((System.Drawing.Image)(resources.GetObject("resource9"))));
            this.ilLog.Images.Add(((System.Drawing.Image)(resources.GetObject("resource10"))));
            this.ilLog.Images.Add(((System.Drawing.Image)(resources.GetObject("resource11"))));
            // 
            // btnBrowse
            // 
            this.btnBrowse.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.btnBrowse.Location = new System.Drawing.Point(164, 20);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(72, 18);
            this.btnBrowse.TabIndex = 5;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.FileName = "log.bag";
            this.saveFileDialog.Filter = "BAG Log Files|*.bag";
            // 
            // tbLogFile
            // 
            this.tbLogFile.BackColor = System.Drawing.SystemColors.Control;
            this.tbLogFile.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbLogFile.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
            this.tbLogFile.Location = new System.Drawing.Point(5, 23);
            this.tbLogFile.Name = "tbLogFile";
            this.tbLogFile.Size = new System.Drawing.Size(153, 19);
            this.tbLogFile.TabIndex = 6;
            this.tbLogFile.Text = "log.bag";
            // 
            // LogPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tbLogFile);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.lSize);
            this.Controls.Add(this.pbStop);
            this.Controls.Add(this.pbPause);
            this.Controls.Add(this.pbRecord);
            this.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
            this.Name = "LogPanel";
            this.Size = new System.Drawing.Size(240, 40);
            this.ResumeLayout(false);
        }

        #endregion

        #region Control Constructor
        /// <summary>
        /// Places the panel on c at l, t. The closing Stop call sets the stop image, and because
        /// Logging starts false it closes nothing.
        /// </summary>
        public LogPanel(System.Windows.Forms.Control c, int l, int t)
        {
            InitializeComponent();

            Parent = c;
            Left = l;
            Top = t;

            EnableRecord();
            DisablePause();
            EnableStop();
            Stop();
        }
        #endregion

        #region Log Method
        /// <summary>
        /// Writes one record: the id byte, then the length as two little-endian bytes, then the
        /// first bytes bytes of data. The label then shows the whole file length. For a header of
        /// len 55 the record starts 0, 55, 0 and is followed by 55 payload bytes.
        /// </summary>
        public void Log(byte id, byte[] data, uint bytes)
        {
            LogFile.Write(id);
            LogFile.Write((UInt16)bytes);
            LogFile.Write(data, 0, (int)bytes);

            lSize.Text = fs.Length.ToString();
        }
        #endregion

        #region Private Methods
        private void EnableRecord()
        {
            pbRecord.Image = ilLog.Images[3];
            pbRecord.Enabled = true;
        }

        private void DisableRecord()
        {
            pbRecord.Image = ilLog.Images[4];
            pbRecord.Enabled = false;
        }

        private void EnablePause()
        {
            pbPause.Image = ilLog.Images[6];
            pbPause.Enabled = true;
        }

        private void DisablePause()
        {
            pbPause.Image = ilLog.Images[7];
            pbPause.Enabled = false;
        }

        private void EnableStop()
        {
            pbStop.Image = ilLog.Images[9];
            pbStop.Enabled = true;
        }

        private void DisableStop()
        {
            pbStop.Image = ilLog.Images[10];
            pbStop.Enabled = false;
        }

        /// <summary>
        /// Opens the file for appending, so a kept file grows by a new header. The click handler
        /// deletes the file first when overwriting is chosen.
        /// </summary>
        private void Record()
        {
            pbRecord.Image = ilLog.Images[5];
            pbPause.Image = ilLog.Images[6];

            EnablePause();

            fs = new FileStream(tbLogFile.Text, FileMode.Append);
            LogFile = new BinaryWriter(fs);

            // The header is 31 fixed bytes plus 8 per band; with 3 bands len is 55, and the bands
            // fill bytes 31 to 54.
            uint len = 31u + (BAG.Rf.CBands * 8u);
            byte[] b = new byte[len];

            //Header
            b[0] = (byte)'B'; b[1] = (byte)'V'; b[2] = (byte)'S'; b[3] = (byte)'B';
            // Bytes 0 to 5 hold the six ASCII letters, and byte 6 holds header version 1.
            b[4] = (byte)'A'; b[5] = (byte)'G'; b[6] = 1;

            for (int i = 0; i < 6; i++)
            {
                b[7 + i] = (byte)BAG.chSerialNumber[i];
            }

            for (int i = 0; i < 16; i++)
            {
                b[13 + i] = (byte)BAG.chFirmwareVersion[i];
            }

            // Bytes 29 and 30 are left for the band count, so the first band starts at 31.
            Toolbox.ToBytes(BAG.Rf.CBands, ref b, 29);

            Int16 offset = 31;
            for (int i = 0; i < BAG.Rf.CBands; i++)
            {
                Toolbox.ToBytes(BAG.Rf.CBand[i].Start, ref b, offset);
                offset += 4;

                Toolbox.ToBytes(BAG.Rf.CBand[i].Stop, ref b, offset);
                offset += 4;
            }

            Log(0, b, len);

            Logging = true;
        }

        /// <summary>
        /// Closes the file but keeps its name, so a later Record asks about overwriting because the
        /// file now exists.
        /// </summary>
        private void Pause()
        {
            pbPause.Image = ilLog.Images[8];
            pbRecord.Image = ilLog.Images[3];

            LogFile.Close();
            Logging = false;
        }

        private void Stop()
        {
            pbStop.Image = ilLog.Images[11];

            DisablePause();

            // The check lets Stop run from the constructor, when no file has been opened.
            if (Logging) LogFile.Close();
            Logging = false;
        }
        #endregion

        #region EventHandlers
        private void pbRecord_Click(object sender, EventArgs e)
        {
            DialogResult result;

            // The log file is already open while recording.
            if (Logging) return;

            FileInfo f = new FileInfo(tbLogFile.Text);
            // No keeps the file and appends to it, Yes deletes it so Record starts a new one, and
            // Cancel leaves without recording.
            if (f.Exists)
            {
                result = MessageBox.Show("Overwrite?", "File Exists", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                switch (result)
                {
                    case DialogResult.No:
                        {
                            break;
                        }
                    case DialogResult.Yes:
                        {
                            f.Delete();
                            break;
                        }
                    case DialogResult.Cancel:
                        {
                            return;
                        }
                }
            }

            Record();
        }

        private void pbPause_Click(object sender, EventArgs e)
        {
            Pause();
        }

        private void pbStop_Click(object sender, EventArgs e)
        {
            Stop();
        }

        private void btnBrowse_Click(object sender, System.EventArgs e)
        {
            // The text box takes the dialog's FileName whichever button closed the dialog.
            saveFileDialog.ShowDialog();
            tbLogFile.Text = saveFileDialog.FileName;
        }
        #endregion
    }
    #endregion
}
