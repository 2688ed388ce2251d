/*
 * Serializes an error report into protocol-buffers wire format by hand. ToByteArray writes each
 * set field in field order, either as a tag byte followed by a length-prefixed UTF-8 string or as
 * a tag byte followed by a varint. Unset fields are skipped: null or empty strings, and a
 * CreateDate equal to DateTime.MinValue. A report with nothing set therefore yields an empty
 * array.
 */
using System;
using System.IO;
using System.Text;
using Proto.Files;

namespace Calvalin.CoinKeeper.Logic {

public class ErrorRequest {
	/// <summary>
	/// Protocol-buffers wire type codes; only LengthDelimited and Varint are written here.
	/// </summary>
	public enum WireType : uint {
		Varint = 0,
		Fixed64 = 1,
		LengthDelimited = 2,
		StartGroup = 3,
		EndGroup = 4,
		Fixed32 = 5,
	}

	/// <summary> AppName </summary>
	public string AppName { get; set; }
	public bool HasAppName { get { return (string.IsNullOrEmpty( AppName) == false); } }

	/// <summary> Version </summary>
	public string Version { get; set; }
	public bool HasVersion { get { return (string.IsNullOrEmpty( Version) == false); } }

	/// <summary> DeviceModel </summary>
	public string DeviceModel { get; set; }
	public bool HasDeviceModel { get { return (string.IsNullOrEmpty( DeviceModel) == false); } }

	/// <summary> OsVersion </summary>
	public string OsVersion { get; set; }
	public bool HasOsVersion { get { return (string.IsNullOrEmpty( OsVersion) == false); } }

	/// <summary> Trace </summary>
	public string Trace { get; set; }
	public bool HasTrace { get { return (string.IsNullOrEmpty( Trace) == false); } }

	/// <summary> Name </summary>
	public string Name { get; set; }
	public bool HasName { get { return (string.IsNullOrEmpty( Name) == false); } }

	/// <summary> CreateDate </summary>
	public DateTime CreateDate { get; set; }
	/// <summary>
	/// A DateTime that was never assigned equals MinValue, so such a report omits field 8.
	/// </summary>
	public bool HasCreateDate { get { return (CreateDate != DateTime.MinValue); } }

	public byte[] ToByteArray() {

		using(var ms = new MemoryStream()) {

			if (HasAppName) {
				WriteString( ms, 1, AppName);
			}

			if (HasVersion) {
				WriteString( ms, 2, Version);
			}

			if (HasDeviceModel) {
				WriteString( ms, 3, DeviceModel);
			}

			if (HasOsVersion) {
				WriteString( ms, 4, OsVersion);
			}

			if (HasTrace) {
				WriteString( ms, 5, Trace);
			}

			if (HasName) {
				WriteString( ms, 6, Name);
			}

			if (HasCreateDate) {
				// Ticks are never negative, so the ulong cast keeps the value and the varint takes
				// at most nine bytes.
				WriteInt64(ms, 8, CreateDate.Ticks);
			}

			return ms.ToArray();
		}

	}

	private void WriteString( Stream buffer, uint tag, string value) {
		WriteTag( buffer, tag, WireType.LengthDelimited);
		var bytes = Encoding.UTF8.GetBytes( value);
		// The prefix is the UTF-8 byte count, not the character count; "é" counts as two.
		WriteRawVarint32( buffer, (uint)bytes.Length);
		buffer.Write( bytes, 0, bytes.Length);
	}

	private void WriteInt64( Stream buffer, uint tag, long value) {
		WriteTag( buffer, tag, WireType.Varint);
		WriteRawVarint64( buffer, (ulong)value);
	}

	private void WriteTag( Stream buffer, uint tag, WireType type) {
		// Field number and wire type share one byte, which holds for field numbers up to 15. Field
		// 1 as a string gives (1<<3)|2 = 10.
		buffer.WriteByte( (byte)((tag << 3) | (uint)type));
	}

	/// <summary>
	/// Writes seven bits per byte, low bits first, and sets the high bit on every byte but the
	/// last; 300 becomes 0xAC then 0x02.
	/// </summary>
	private void WriteRawVarint32( Stream buffer, uint value) {
		while (true) {
			if ((value & ~0x7F) == 0) {
				buffer.WriteByte( (byte)value);
				return;
			}
			buffer.WriteByte( (byte)((value & 0x7F) | 0x80));
			value >>= 7;
		}
	}

	private void WriteRawVarint64( Stream buffer, ulong value) {
		while (true) {
			if ((value & ~0x7FUL) == 0) {
				buffer.WriteByte( (byte)value);
				return;
			}
			// Casting to uint before masking keeps the same low seven bits.
			buffer.WriteByte( (byte)((((uint)value) & 0x7F) | 0x80));
			value >>= 7;
		}
	}
}

}
