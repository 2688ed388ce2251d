/*
 * Pairs a user's email with a purchase ID taken from a PurchaseOffer, and converts it to and from
 * JSON with DataContractJsonSerializer using the two DataMember properties. Equality and hashing
 * both rest on those same two values.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Calvalin.CoinKeeper.Protocol
{
	[DataContract]
	public class PaymentMetaInfo
	{
		public PaymentMetaInfo()
		{
		}

		/// <summary>
		/// Only the offer's PurchaseId is kept; a null offer throws NullReferenceException.
		/// </summary>
		public PaymentMetaInfo(PurchaseOffer offer, string userEmail)
		{
			Email = userEmail;
			PurchaseId = offer.PurchaseId;
		}

		[DataMember]
		public string Email { get; set; }

		[DataMember]
		public int PurchaseId { get; set; }

		public string ToJSON()
		{
			MemoryStream stream = new MemoryStream();
			StreamReader reader = new StreamReader(stream);
			DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(PaymentMetaInfo));
			serializer.WriteObject(stream, this);
			// Rewinds after writing so the reader starts at the first byte of the JSON.
			stream.Position = 0;

			var res = reader.ReadToEnd();

			stream.Close();
			reader.Close();

			return res;
		}

		public static PaymentMetaInfo FromJSON(string json)
		{
			try 
			{
				MemoryStream stream = new MemoryStream();
				StreamWriter writer = new StreamWriter(stream);
				DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(PaymentMetaInfo));
				writer.Write(json);
				// Flush pushes the buffered text into the stream before rewinding; without it
				// ReadObject would see an empty stream.
				writer.Flush();
				stream.Position = 0;

				var res = (PaymentMetaInfo)serializer.ReadObject(stream);

				stream.Close();
				writer.Close();

				return res;
			}
			catch (SerializationException)
			{
				// Malformed JSON yields null instead of an exception; other exception types still
				// propagate.
				return null;
			}
		}

		public override bool Equals (object obj)
		{
			var metaInfo = obj as PaymentMetaInfo;
			if (metaInfo == null) return false;

			return Email == metaInfo.Email && PurchaseId == metaInfo.PurchaseId;
		}

		public override int GetHashCode ()
		{
			// Hashes the same text that ToString builds, so instances equal under Equals get equal
			// hashes.
			return string.Format("[PaymentMetaInfo: Email={0}, PurchaseId={1}]", Email, PurchaseId).GetHashCode();
		}

		public override string ToString ()
		{
			return string.Format("[PaymentMetaInfo: Email={0}, PurchaseId={1}]", Email, PurchaseId);
		}
	}
}
