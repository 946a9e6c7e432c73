/*
 * Checks the static Parser's framing: the start pair, 0x11 0x14 escaping, the checksum and
 * dropping a record that is too long. Feed resets the parser, pushes bytes one at a time and
 * reports whether the last byte completed a record. Parser and BAG are static, so the assembly
 * attribute runs the tests one after another.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Mivavan.Tests
{
	public class ParserTests
	{
		internal static bool Feed(byte[] bytes)
		{
			Parser.Reset();
			bool complete = false;
			foreach (byte b in bytes)
			{
				Parser.Process(b);
				// Only the state after the last byte counts, so a record completed earlier and
				// followed by more bytes would report false.
				complete = Parser.RecordComplete();
			}
			return complete;
		}

		[Fact]
		public void EscapedRecordIsUnescapedAndChecked()
		{
			// id 1, data 0x11 0x22 and the checksum 0x32 (1 ^ 0x11 ^ 0x22).
			Assert.True(Feed(new byte[] { 0x11, 0x12, 0x01, 0x11, 0x14, 0x22, 0x32, 0x11, 0x13 }));
			Assert.Equal(1, Parser.RecordID);
			Assert.Equal(3u, Parser.RecordLength);
			Assert.Equal(new byte[] { 0x11, 0x22, 0x32 }, new byte[] { Parser.RecordData[0], Parser.RecordData[1], Parser.RecordData[2] });
		}

		[Fact]
		public void RecordEventKeepsItsDataAfterTheParserResets()
		{
			Assert.True(Feed(Device.Frame(1, 0x41, 0x42)));
			// As Portal raises NewRecord and then resets the parser for the next record.
			Portal.RecordEventArgs e = new Portal.RecordEventArgs(Parser.RecordID, Parser.RecordData, Parser.RecordLength);
			Parser.Reset();
			Assert.Equal(new byte[] { 0x41, 0x42 }, new byte[] { e.Data[0], e.Data[1] });
		}

		[Fact]
		public void BadChecksumDropsTheRecord()
		{
			// The only byte before the end pair, 0x22, is taken as the checksum, but the XOR of id
			// 1 with no data is 0x01, so the record is dropped.
			Assert.False(Feed(new byte[] { 0x11, 0x12, 0x01, 0x22, 0x11, 0x13 }));
			Assert.Equal(0u, Parser.RecordLength);
		}

		[Fact]
		public void OverrunDropsTheRecord()
		{
			// 4096 bytes of 0x20 need no escaping; this length is expected to overrun the parser,
			// which then keeps nothing.
			byte[] data = new byte[4096];
			for (int i = 0; i < data.Length; i++) data[i] = 0x20;
			byte[] frame = Device.Frame(3, data);
			Assert.False(Feed(frame));
			Assert.Equal(0u, Parser.RecordLength);
		}

		[Fact]
		public void FormatEscapesTheCommand()
		{
			Parser.Format(new byte[] { 4, 0x11, 0x30 }, 3);
			// Format escapes the 0x11 and adds start and end pairs but no checksum byte beyond the
			// three bytes it was given.
			Assert.Equal(new byte[] { 0x11, 0x12, 4, 0x11, 0x14, 0x30, 0x11, 0x13 }, Device.Out());
		}
	}
}
