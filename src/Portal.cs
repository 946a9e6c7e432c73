/*
 * Links a serial port to a byte-at-a-time frame parser: received bytes go through Parser.Process,
 * and each complete record raises NewRecord with a copy of its bytes before the parser is reset.
 * Write frames outgoing bytes with the same escaping and sends them. A frame is 0x11 0x12, an ID
 * byte, data with each 0x11 sent as 0x11 0x14, then 0x11 0x13, and the XOR of the ID and data must
 * be zero. Parser state is static, so every Portal instance shares it.
 */
namespace Mivavan {
	using System;
	using System.IO.Ports;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	
	public class Portal : UserControl {

		/// <summary>
		/// Scratch space for one read; its 4096 bytes cap how much each read takes.
		/// </summary>
		private byte[] buffer = new byte[4096];
    	private IContainer components;
		private SerialPort serialPort;
		private Label lNotify;
        /// <summary>
        /// Running total of bytes received; the local count in serialPort_DataReceived is one
        /// read's count.
        /// </summary>
        private int count = 0;

        public class RecordEventArgs : EventArgs {
            private byte id;
            private byte[] data;
            private uint length;
            /// <summary>
            /// length is the number of data bytes received; data is the whole parser buffer, whose
            /// bytes past length are zero because Reset clears it.
            /// </summary>
            public RecordEventArgs(byte id, byte[] data, uint length) {
                this.id = id;
                this.length = length;
                // A copy of the whole record buffer: the parser's is cleared for the next record.
                this.data = new byte[data.Length];
                data.CopyTo(this.data, 0);
            }
            public int ID {
                get { return id; }
            }
            public uint Length {
                get { return length; }
            }
            public byte[] Data {
                get { return data; }
            }
        }

        public delegate void RecordEventHandler(object sender, RecordEventArgs e);
        public event RecordEventHandler NewRecord;

        protected virtual void OnNewRecord(RecordEventArgs e) {
            if (NewRecord != null)
                NewRecord(this, e);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.serialPort = new System.IO.Ports.SerialPort(this.components);
            this.lNotify = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // serialPort
            // 
            this.serialPort.BaudRate = 57600;
            this.serialPort.PortName = "COM1";
            this.serialPort.RtsEnable = true;
            // 
            // lNotify
            // 
            this.lNotify.ForeColor = System.Drawing.Color.White;
            this.lNotify.Location = new System.Drawing.Point(20, 48);
            this.lNotify.Name = "lNotify";
            this.lNotify.Size = new System.Drawing.Size(100, 20);
            // 
            // Portal
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "Portal";
            this.ResumeLayout(false);

        }

		/// <summary>
		/// The port is opened here, so construction fails if the port cannot be opened. The parser
		/// is reset before the handler is attached so the first byte begins a fresh frame.
		/// </summary>
		public Portal() {

			InitializeComponent();
			Parser.Reset();
		    serialPort.DataReceived+=new System.IO.Ports.SerialDataReceivedEventHandler(serialPort_DataReceived);
		    serialPort.Open();
		    // Mono's SerialPort never raises DataReceived, so one background loop reads instead.
		    if (Type.GetType("Mono.Runtime") != null) {
		        System.Threading.Thread reader = new System.Threading.Thread(ReadLoop);
		        reader.IsBackground = true;
		        reader.Start();
		    }
		}
		/// <summary>
		/// Polls every 10 ms while the port is open; an exception is swallowed only when the port
		/// has already been closed.
		/// </summary>
		private void ReadLoop() {
		    try {
		        while (serialPort.IsOpen) {
		            if (serialPort.BytesToRead > 0) serialPort_DataReceived(serialPort, null);
		            else System.Threading.Thread.Sleep(10);
		        }
		    }
		    catch (Exception) when (!serialPort.IsOpen) { }  // Closed while reading.
		}
		/// <summary>
		/// Format builds the frame in Parser.RecordOut and only that many bytes are sent; nothing
		/// is sent while the port is closed.
		/// </summary>
		public void Write(byte[] b,uint length) {
			Parser.Format(b, length);
		    if (serialPort.IsOpen) serialPort.Write(Parser.RecordOut, 0, (int) Parser.RecordOutLength); 
		}
		/// <summary>
		/// SerialPort raises DataReceived on a worker thread, so NewRecord handlers run off the UI
		/// thread.
		/// </summary>
		private void serialPort_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e) {
		    if (serialPort.BytesToRead > 4096) MessageBox.Show("BTR=" + serialPort.BytesToRead.ToString());
		    // Reads at most 4096 bytes, the size of the buffer; any remaining bytes are read on
		    // a later event.
		    int count = serialPort.Read(buffer, 0, ((serialPort.BytesToRead < 4096)?serialPort.BytesToRead:4096));
            this.count += count;
			for (int i = 0; i < count; i++) {
	        	Parser.Process(buffer[i]);
	        	// Completion is checked after every byte, so when a record ends partway through
	        	// the buffer, the bytes after it go into the next frame.
	        	if(Parser.RecordComplete()) {
		            OnNewRecord(new RecordEventArgs(Parser.RecordID, Parser.RecordData, Parser.RecordLength)); 
		         	Parser.Reset();
                }
		 	}
		}
		/// <summary>
		/// RTS is dropped before closing; once the port is closed ReadLoop leaves its loop.
		/// </summary>
		public void Close() {
	        serialPort.RtsEnable = false;
		    serialPort.Close();
		}
	}
	#region Parser

	#region DETAIL PHILOSOPHY and FOCUS OF DEVELOPMENT
	// (1) High Speed
	// (2) Low Memory Consumption
	#endregion

	// Software FSM Parser

	// ESC   = 0x11
	// START = 0x12
	// END   = 0x13
	// TRANSPARENCY = 0x14
	
	// 0x11, 0x12, [ID] 
	//			|(Escaped ESC  = 0x11, 0x14)
	//			|... Data  |...
	// 0x11, 0x13

	internal static class Parser {

		/// <summary>
		/// States of the frame parser; START waits for 0x11 and COMPLETE holds a finished record
		/// until Reset.
		/// </summary>
		private const int START = 1;
		private const int TRIGGER1 = 2;
		private const int TRIGGER2 = 3;
		private const int ID_EXCEPTION = 4;
		private const int ID = 5;
		private const int ENDTRIGGER1 = 6;
		private const int COMPLETE = 7;
		/// <summary>
		/// Caps both received data and formatted output at 4096 bytes.
		/// </summary>
		private const int MAXRECLEN = 4096;

		private static int RecordState = START;
		public static uint RecordLength = 0;
		public static byte RecordID = 0;
		public static byte[] RecordData = new byte[MAXRECLEN];

        // Format for responses
        public static uint RecordOutLength = 0;
        public static byte[] RecordOut = new byte[MAXRECLEN];
    
		private static uint cs_count=0;
		
		/// <summary>
		/// Clears all 4096 bytes each time, so any byte past RecordLength reads as zero.
		/// </summary>
		public static void Reset() {
			// Reset the FSM
			RecordState = START;
			RecordLength = 0;
			for (short i = 0; i < MAXRECLEN; i++) RecordData[i]=0;   
		}
		
	    /// <summary>
	    /// Feeds one byte to the parser and always returns 0. Example: 11 12 05 41 44 11 13 passes
	    /// START, TRIGGER1 and TRIGGER2 (ID 5), stores 41 and 44, and on 13 the checksum 05^41^44
	    /// is 0, so the state becomes COMPLETE.
	    /// </summary>
	    public static int Process(byte data) {
			switch (RecordState) {
	 		case START:
				if (data == 0x11)   RecordState = TRIGGER1;
				break;
			case TRIGGER1:
				if (data == 0x12)   RecordState = TRIGGER2;
				else                RecordState = START;
				break;
			case TRIGGER2:
				// An ID equal to 0x11 must arrive escaped as 0x11 0x14; the ID is stored as 0x11.
				RecordID = data;
				if (RecordID == 0x11)  RecordState = ID_EXCEPTION;
				else                   RecordState = ID;
				break;
			case ID_EXCEPTION:
				if (data == 0x14)	   RecordState = ID;
				else				   RecordState = START;	
				break;
			// 0x11 inside data never stores directly: it starts either an escape or the end
			// marker.
			case ID:
				if (data == 0x11)     RecordState = ENDTRIGGER1;
				else {
					RecordData[RecordLength++] = data;
		            // A record that fills 4096 bytes is dropped and the parser waits for a new
		            // start.
		            if (RecordLength == MAXRECLEN)RecordState = START;  // Overrun
				}
				break;
			case ENDTRIGGER1:
				if (data == 0x13) {
				    RecordState = COMPLETE;  
        			// A record whose checksum is not zero is dropped here and cleared by the Reset
        			// below.
        			if (Checksum() != 0) RecordState = START;  // Checksum failure
				}
				else if (data == 0x14) {
			        	RecordState = ID;				    // ESC^0x14 --> ESC
					    RecordData[RecordLength++] = 0x11;
		            if (RecordLength == MAXRECLEN) RecordState = START;  // Overrun
				}
				else				   RecordState = START;
				break;
			// Further bytes are ignored until Reset, which Portal calls right after raising
			// NewRecord.
			case COMPLETE:
				break;
			}
			// Every path back to START clears the length and buffer, so a dropped frame leaves no
			// data behind.
			if (RecordState == START) { 
				Reset();
			}
			return 0;
	    }
	    /// <summary>
	    /// XORs the ID with every data byte; 0 means the record is valid, -1 that it is not.
	    /// </summary>
	    private static short Checksum() {
            byte checksum = RecordID;
	    	for (short i = 0; i < RecordLength; i++) checksum ^= RecordData[i];
	    	if (checksum != 0) return -1;
	    	else               return 0;
	        }

	    public static bool RecordComplete() {
	    	if (RecordState == COMPLETE) return true;
	    	else                         return false;
	    	}

    /// <summary>
    /// No ID or checksum byte is added: inrec is framed as it is, so the caller supplies both. Each
    /// 0x11 becomes two bytes, so an input made only of 0x11 needs 2 * inlen + 4 bytes, which fits
    /// 4096 only for inlen up to 2046.
    /// </summary>
    public static void Format(byte[] inrec, uint inlen) {
        uint k = 0;

        // Construct Record
        RecordOut[k++] = 0x11;
        RecordOut[k++] = 0x12;
        for (uint i = 0; i < inlen; i++) {
            if (inrec[i] == 0x11) {
                RecordOut[k++] = 0x11;
                RecordOut[k++] = 0x14;
            }
            else {
                RecordOut[k++] = inrec[i];
            }
        }
        RecordOut[k++] = 0x11;
        RecordOut[k++] = 0x13;
        RecordOutLength = k;
    }
}
#endregion
}
